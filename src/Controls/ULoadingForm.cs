using System.Windows.Forms;

namespace Normevio.Controls
{
    /// <summary>
    /// Модален прозорец със съобщение, който се показва, докато работи операция във фонов режим.
    /// </summary>
    public class ULoadingForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lMessage;

        public ULoadingForm(string sMessage)
        {
            InitializeComponent();
            lMessage.Text = sMessage;
        }

        /// <summary>
        /// Затваря прозореца, когато операцията приключи.
        /// </summary>
        public void CloseForm()
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lMessage
            // 
            this.lMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lMessage.Font = new System.Drawing.Font("Tahoma", 14F);
            this.lMessage.Name = "lMessage";
            this.lMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ULoadingForm
            // 
            this.ClientSize = new System.Drawing.Size(300, 80);
            this.ControlBox = false;
            this.Controls.Add(this.lMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ULoadingForm";
            this.ShowInTaskbar = false;
            this.Text = "";
            this.ResumeLayout(false);
        }
    }
}
