using System.Windows.Forms;
using Normevio.Permissions;

namespace Normevio.Controls
{
    public class UToolStripSplitButton : ToolStripSplitButton, IUControlPermissions
    {
        #region override
        protected override void OnLayout(LayoutEventArgs e)
        {
            // Defaults are applied before base layout and permissions after it, so permissions
            // have the last word.
            this.SetDefaultCodeProperties(this);
            base.OnLayout(e);
            this.SetTPermissions(this);
        }
        #endregion

        //Кодово дефинени !!! свойства !!
        #region Properties

        private bool bEnabled;
        private bool bVisible;

        /// <summary>
        /// This hides the base property. Code holding the item as a plain ToolStripItem bypasses
        /// these setters.
        /// </summary>
        new public bool Enabled
        {
            get { return base.Enabled; }
            // Disabling always applies, while enabling applies only when UEnabled is set. The
            // requested value is still recorded in CodeEnabled.
            set
            {
                //при ResetOriginalState вика, че Enabled e disable ако зададем незадължително да се вика или преди ресет-а
                if (!value || this.UEnabled) { this.bEnabled = base.Enabled = value; }
                CodeEnabled = value;
            }
        }
        new public bool Visible
        {
            get { return base.Visible; }
            set { this.bVisible = base.Visible = value; CodeVisible = value; }
        }

        //Конкретни !!! Permission-и (разрешения) за този компонент:
        public bool UEnabled { get; set; }
        public bool UVisible { get; set; }

        //С каква стойност от кода е инициализиран (по избор) този компонент:
        public bool? CodeEnabled { get; set; }
        public bool? CodeVisible { get; set; }

        //При рестартиране на контроли, да се езета ли предишен permission, или не =)
        public bool ResetStateEvenIfNoPermsSet { get; set; }
        #endregion

        // Public and protected methods:
        #region  public and protected methods

        public void SetPermEnabled(bool enabled)
        {
            this.bEnabled = base.Enabled = enabled;
        }

        public void SetPermVisible(bool visible)
        {
            this.bVisible = base.Visible = visible;
        }

        /// <summary>
        /// Recovers the initial state of the controll.
        /// </summary>
        public void ResetOriginalState()
        {
            // CodeEnabled and CodeVisible must both have values, or Value throws
            // InvalidOperationException.
            this.bEnabled = base.Enabled = this.CodeEnabled.Value;
            this.bVisible = base.Visible = this.CodeVisible.Value;
        }

        #endregion
    }
}
