/*
 * Tab control that keeps users off tab pages for which IsTabPageEnabled returns false, both when a
 * user selects a page and when the control becomes visible with such a page already selected.
 */
using System;
using System.Windows.Forms;
using Normevio.Permissions;

namespace Normevio.Controls
{
    public class UTabControl : TabControl
    {
        public UTabControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The check runs only on becoming visible and before base raises VisibleChanged, so
        /// handlers already see the corrected selection.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
                CheckPermissionForCurrTabAndChangeIfNeeded();

            base.OnVisibleChanged(e);
        }

        private void CheckPermissionForCurrTabAndChangeIfNeeded()
        {
            // Scans TabPages in order and moves to the first other enabled page; if none is
            // enabled, the disabled selection is left as it is.
            if (SelectedTab != null && !SelectedTab.IsTabPageEnabled())
            {
                TabPage ToSet = null;
                foreach (TabPage tp in TabPages)
                    if (tp != SelectedTab && tp.IsTabPageEnabled())
                    {
                        ToSet = tp;
                        break;
                    }

                if (ToSet != null)
                    SelectedTab = ToSet;
            }
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            // Cancelling and returning before base.OnSelecting keeps the Selecting event from
            // reaching subscribers for a page that will not be shown.
            if (!e.TabPage.IsTabPageEnabled())
            {
                e.Cancel = true;
                return;
            }
            base.OnSelecting(e);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
