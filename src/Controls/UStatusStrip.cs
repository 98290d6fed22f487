/*
 * A status strip whose Enabled and Visible setters record the value code requested in CodeEnabled
 * and CodeVisible, while the SetPerm methods change the shown state without touching those
 * records. Each layout pass calls the permission helpers before and after the base layout, and
 * ResetOriginalState reapplies the recorded values.
 */
using System.Windows.Forms;
using Normevio.Permissions;

namespace Normevio.Controls
{
	public class UStatusStrip : StatusStrip, IUControlPermissions
	{
		private System.ComponentModel.IContainer components = null;
		private bool bEnabled;
		private bool bVisible;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

		public UStatusStrip()
		{
			InitializeComponent();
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
				// Disabling always applies, but enabling applies only when UEnabled is true:
				// Enabled = true with UEnabled false leaves the strip disabled while CodeEnabled
				// becomes true.
				if (!value || UEnabled)
				{
					bEnabled = base.Enabled = value;
				}
				CodeEnabled = value;
			}
		}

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
			}
		}

		public bool UEnabled { get; set; }
		public bool UVisible { get; set; }

		public bool? CodeEnabled { get; set; }
		public bool? CodeVisible { get; set; }
		public bool ResetStateEvenIfNoPermsSet { get; set; }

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
			// CodeEnabled and CodeVisible must both be set first, because reading Value on a null
			// bool? throws InvalidOperationException.
			bEnabled = base.Enabled = CodeEnabled.Value;
			bVisible = base.Visible = CodeVisible.Value;
		}
	}
}
