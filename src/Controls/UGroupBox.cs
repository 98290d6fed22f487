/*
 * Group box that keeps apart the state code asks for and the state permissions impose. The Enabled
 * and Visible setters record the requested value in CodeEnabled and CodeVisible, while
 * SetPermEnabled and SetPermVisible change the base control without touching those records. Every
 * state change calls PerformLayout, and OnLayout runs SetDefaultCodeProperties before the base
 * layout and SetTPermissions after it, so permissions are applied again on each layout pass.
 * ResetOriginalState restores the recorded code state and rearms the first-paint layout.
 */
using System.Windows.Forms;
using Normevio.Permissions;

namespace Normevio.Controls
{
    public class UGroupBox : GroupBox, IUControlPermissions
    {
        bool paintedOnce = false;

        public UGroupBox()
        {
            InitializeComponent();
            ResetStateEvenIfNoPermsSet = true;
        }

        private void UGroupBox_Paint(object sender, PaintEventArgs e)
        {
            // The first paint after construction, or after ResetOriginalState, forces one layout
            // pass so that permissions are applied once the control is drawn.
            if (!paintedOnce)
            {
                paintedOnce = true;
                PerformLayout();
            }
        }


        protected override void OnLayout(LayoutEventArgs e)
        {
            this.SetDefaultCodeProperties(this);

            base.OnLayout(e);


            this.SetTPermissions(this);
        }

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Disabling always goes through, but enabling reaches the base control only when
                // UEnabled is true; with UEnabled false, Enabled = true leaves the control
                // disabled yet still stores true in CodeEnabled.
                if (value == false || UEnabled == true)
                    bEnabled = base.Enabled = value;
                CodeEnabled = value;
                PerformLayout();
            }
        }
        bool bEnabled;

        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                bVisible = base.Visible = value;
                CodeVisible = value;
                PerformLayout();
            }
        }
        bool bVisible;

        public bool UEnabled
        {
            get;
            set;
        }

        public bool UVisible
        {
            get;
            set;
        }

        public bool? CodeEnabled
        {
            get;
            set;
        }
        public bool? CodeVisible
        {
            get;
            set;
        }

        public bool ResetStateEvenIfNoPermsSet
        {
            get;
            set;
        }

        public void SetPermEnabled(bool enabled)
        {
            bEnabled = base.Enabled = enabled;
            PerformLayout();
        }
        public void SetPermVisible(bool visible)
        {
            bVisible = base.Visible = visible;
            PerformLayout();
        }

        public void ResetOriginalState()
        {
            // CodeEnabled and CodeVisible must both hold a value here, or Value throws
            // InvalidOperationException.
            bEnabled = base.Enabled = CodeEnabled.Value;//this has been checked
            bVisible = base.Visible = CodeVisible.Value;
            paintedOnce = false;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UGroupBox
            // 
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UGroupBox_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
