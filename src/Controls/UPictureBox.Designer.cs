namespace Normevio.Controls
{
    partial class UPictureBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.rtb = new System.Windows.Forms.RichTextBox();
            this.btnSavePic = new System.Windows.Forms.Button();
            this.btnDelPic = new System.Windows.Forms.Button();
            this.pb = new System.Windows.Forms.PictureBox();
            this.gbMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb)).BeginInit();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            this.gbMain.Controls.Add(this.pb);
            this.gbMain.Controls.Add(this.btnDelPic);
            this.gbMain.Controls.Add(this.btnSavePic);
            this.gbMain.Controls.Add(this.rtb);
            this.gbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMain.Location = new System.Drawing.Point(0, 0);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(282, 234);
            this.gbMain.TabIndex = 0;
            this.gbMain.TabStop = false;
            this.gbMain.Text = "Изображение";
            // 
            // rtb
            // 
            this.rtb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtb.Location = new System.Drawing.Point(6, 212);
            this.rtb.MaxLength = 500;
            this.rtb.Multiline = false;
            this.rtb.Name = "rtb";
            this.rtb.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtb.Size = new System.Drawing.Size(267, 20);
            this.rtb.TabIndex = 1;
            this.rtb.Text = "";
            this.rtb.WordWrap = false;
            this.rtb.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtb_LinkClicked);
            this.rtb.TextChanged += new System.EventHandler(this.rtb_TextChanged);
            this.rtb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.rtb_MouseClick);
            // 
            // btnSavePic
            // 
            this.btnSavePic.Location = new System.Drawing.Point(225, 20);
            this.btnSavePic.Name = "btnSavePic";
            this.btnSavePic.Size = new System.Drawing.Size(52, 23);
            this.btnSavePic.TabIndex = 2;
            this.btnSavePic.Text = "Запис";
            this.btnSavePic.UseVisualStyleBackColor = true;
            this.btnSavePic.Click += new System.EventHandler(this.btnSavePic_Click);
            // 
            // btnDelPic
            // 
            this.btnDelPic.Location = new System.Drawing.Point(225, 54);
            this.btnDelPic.Name = "btnDelPic";
            this.btnDelPic.Size = new System.Drawing.Size(52, 23);
            this.btnDelPic.TabIndex = 3;
            this.btnDelPic.Text = "Изтрий";
            this.btnDelPic.UseVisualStyleBackColor = true;
            this.btnDelPic.Click += new System.EventHandler(this.btnDelPic_Click);
            // 
            // pb
            // 
            this.pb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pb.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pb.ErrorImage = global::Normevio.Properties.Resources.Error;
            this.pb.InitialImage = global::Normevio.Properties.Resources.Loading;
            this.pb.Location = new System.Drawing.Point(6, 12);
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(217, 200);
            this.pb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb.TabIndex = 4;
            this.pb.TabStop = false;
            this.pb.DoubleClick += new System.EventHandler(this.pb_DoubleClick);
            // 
            // UPictureBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMain);
            this.Name = "UPictureBox";
            this.Size = new System.Drawing.Size(282, 234);
            this.gbMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pb)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.Button btnSavePic;
        private System.Windows.Forms.RichTextBox rtb;
        private System.Windows.Forms.Button btnDelPic;
        private System.Windows.Forms.PictureBox pb;
    }
}
