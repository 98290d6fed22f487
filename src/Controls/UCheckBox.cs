/*
 * A check box that merges the states set by code with the states imposed by role permissions. The
 * Enabled and Visible setters record what the code asked for in CodeEnabled and CodeVisible. The
 * first paint forces a layout, and OnLayout applies the code defaults and then the permissions.
 * ResetOriginalState restores the recorded code state and re-arms that first-paint layout. When
 * the box is data bound, a parsed value marks the current item of the BindingSource as changed.
 */
namespace Normevio.Controls
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using Normevio.Permissions;
	//
	/// <summary>
	/// Summary description for CheckBox.
	/// </summary>
	public class UCheckBox : CheckBox, IUControlPermissions, IUResetBinding
	{
        private bool paintedOnce;
		private bool bEnabled;
		private bool bVisible;
		private System.ComponentModel.IContainer components;

		#region Коструктори и деструктори  
		public UCheckBox()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Only check boxes built through a container set this flag, so UPermissions registers them
        /// even when no permission restricts them, and a later reset restores them as well.
        /// </summary>
        public UCheckBox(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			ResetStateEvenIfNoPermsSet = true;
		}
		#endregion


        #region Т П Р  свойства

        #region IUControlPermissions  
        /// <summary>
        /// Disabling always applies, but enabling applies only when UEnabled allows it, and
        /// CodeEnabled keeps the requested value either way. These properties hide the base ones
        /// rather than override them, so a caller holding a CheckBox or Control reference bypasses
        /// this logic.
        /// </summary>
        public bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                if (!value || UEnabled)
                {
                    bEnabled = base.Enabled = value;
                }
                CodeEnabled = value;
                PerformLayout();
            }
        }

        public bool Visible
        {
            get { return base.Visible; }
            set
            {
                bVisible = base.Visible = value;
                CodeVisible = value;
                PerformLayout();
            }
        }

        public bool UEnabled { get; set; }
        public bool UVisible { get; set; }
        public bool? CodeEnabled { get; set; }
        public bool? CodeVisible { get; set; }
		public bool ResetStateEvenIfNoPermsSet { get; set; }

        //***************

        public void SetPermEnabled(bool enabled)
        {
            bEnabled = base.Enabled = enabled;
            this.PerformLayout(); 
        }

        public void SetPermVisible(bool visible)
        {
            bVisible = base.Visible = visible;
            this.PerformLayout();
        }

        public void ResetOriginalState()
        {
            // CodeEnabled and CodeVisible must hold values, because reading Value on an empty
            // nullable throws. Clearing paintedOnce makes the next paint run the layout again.
            bEnabled = base.Enabled = CodeEnabled.Value;
            bVisible = base.Visible = CodeVisible.Value;
            paintedOnce = false;
        }
        #endregion

        #region IUResetBinding  
        #region TOnValidatingEvent  
        public void ResetBindingValue()
        {
            UResetBinding.ResetBindingValue(BindingObject);
        }
        #endregion
        #endregion
        #endregion


		#region Dispose
		protected override void Dispose(bool disposing)
		{
            if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			SuspendLayout();
			Paint += new System.Windows.Forms.PaintEventHandler(UCheckBox_Paint);
            ResumeLayout(false);
		}
		#endregion

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (DataBindings.Count > 0)
            {
                DataBind = DataBindings[0];
                // Only the first binding is used. With OnValidation the source is written when the
                // control validates, and that write raises Parse.
                DataBind.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
                DataBind.Parse += DataBind_Parse;
                // Stays null when the data source is not a BindingSource.
                BindingObject = DataBind.DataSource as BindingSource;
            }
        }

        private void DataBind_Parse(object sender, ConvertEventArgs e)
        {
            // Because the argument is typed BindingSource, this call picks the BindingSource
            // overload, which marks the current item.
            Changeable.SetIsChanged(BindingObject, true);
        }

        private void UCheckBox_Paint(object sender, PaintEventArgs e)
        {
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
        #region Properties  
        public Binding DataBind
        {
            get;
            set;
        }

        public BindingSource BindingObject
        {
            get;
            set;
        }
        #endregion
    }
}
