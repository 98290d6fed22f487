/*
 * Two tool-strip items, a text box and a drop-down button, carry the same IUControlPermissions
 * logic, written out twice. Each hides Enabled and Visible so that every assignment from code is
 * recorded in CodeEnabled and CodeVisible. SetPermEnabled and SetPermVisible change the real state
 * directly and leave those records untouched. OnLayout runs SetDefaultCodeProperties and
 * SetTPermissions on every layout pass, and ResetOriginalState later restores the recorded code
 * values.
 */
using System.Windows.Forms;
using Normevio.Permissions;

namespace Normevio.Controls
{
    /// <summary>
    /// Custom <see cref="ToolStripTextBox"/>.
    /// </summary>
    public class UToolStripTextBox : ToolStripTextBox, IUControlPermissions
    {
        private bool bEnabled = false;
        private bool bVisible = false;

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            this.SetDefaultCodeProperties(this);
            this.SetTPermissions(this);
        }

        public new bool Enabled
        {
            get => base.Enabled;

            set
            {
                // Disabling always applies, but enabling reaches the base item only while UEnabled
                // is true. For example, with UEnabled false, Enabled = true leaves the item
                // disabled yet still stores true in CodeEnabled.
                if (value == false || this.UEnabled)
                {
                    bEnabled = base.Enabled = value;
                }

                this.CodeEnabled = value;
            }
        }

        public new bool Visible
        {
            get => base.Visible;

            set
            {
                // Unlike Enabled, a visibility set from code is applied without any check of
                // UVisible.
                bVisible = base.Visible = value;
                this.CodeVisible = value;
            }
        }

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
        }

        public void SetPermVisible(bool visible)
        {
            bVisible = base.Visible = visible;
        }

        public void ResetOriginalState()
        {
            // Both CodeEnabled and CodeVisible must hold values here, because reading Value on an
            // empty nullable throws InvalidOperationException.
            bEnabled = base.Enabled = CodeEnabled.Value;
            bVisible = base.Visible = CodeVisible.Value;
        }
    }

    /// <summary>
    /// Custom <see cref="ToolStripDropDownButton"/>, that produce single dropdown element.
    /// </summary>
    public class UToolStripDropDownButton : ToolStripDropDownButton, IUControlPermissions
    {
        private bool bEnabled = false;
        private bool bVisible = false;

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Here SetDefaultCodeProperties runs before base.OnLayout, while the text box calls it
            // after; in both, SetTPermissions comes last.
            this.SetDefaultCodeProperties(this);
            base.OnLayout(e);
            this.SetTPermissions(this);
        }

        public new bool Enabled
        {
            get => base.Enabled;

            set
            {
                // Same rule as the text box: a request to enable is applied only when UEnabled is
                // true, and CodeEnabled records the request either way.
                if (value == false || this.UEnabled)
                {
                    bEnabled = base.Enabled = value;
                }

                this.CodeEnabled = value;
            }
        }

        public new bool Visible
        {
            get => base.Visible;

            set
            {
                bVisible = base.Visible = value;
                this.CodeVisible = value;
            }
        }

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
        }

        public void SetPermVisible(bool visible)
        {
            bVisible = base.Visible = visible;
        }

        public void ResetOriginalState()
        {
            bEnabled = base.Enabled = CodeEnabled.Value;
            bVisible = base.Visible = CodeVisible.Value;
        }
    }
}
