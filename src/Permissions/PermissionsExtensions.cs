using System.Windows.Forms;

namespace Normevio.Permissions
{
    internal static class PermissionsExtensions
    {
        public static void SetDefaultCodeProperties(this IUControlPermissions ui, Control ctrl)
        {
            ui.SetDefaultCodeProperties(ctrl.Enabled, ctrl.Visible);
        }

        public static void SetDefaultCodeProperties(this IUControlPermissions ui, ToolStripItem ctrl)
        {
            // Available is the item's own state; Visible is false while the item has no shown owner.
            ui.SetDefaultCodeProperties(ctrl.Enabled, ctrl.Available);
        }

        /// <summary>
        /// Captures the designer or code state only the first time, while either remembered value
        /// is still null; later calls keep that first snapshot.
        /// </summary>
        private static void SetDefaultCodeProperties(this IUControlPermissions ui, bool enabled, bool visible)
        {
            if (ui.CodeEnabled == null || ui.CodeVisible == null)
            {
                ui.CodeEnabled = enabled;
                ui.CodeVisible = visible;

                // ui.UEnabled should be set to true in the beginning because it will disable the control
                // if this property is false even if a control does not have permissions set to it
                ui.UEnabled = true;
                ui.UVisible = true;
            }

        }

        public static void SetTPermissions(this IUControlPermissions ui, Control ctrl)
        {
            SetControlPermissions(ui, ctrl);
        }

        public static void SetTPermissions(this IUControlPermissions ui, ToolStripItem ctrl)
        {
            SetControlPermissions(ui, ctrl);
        }

        /// <summary>
        /// Null gives false; a page without a tag, without a permissionable top-level form or on a
        /// form with no permission set yet gives true.
        /// </summary>
        public static bool IsTabPageEnabled(this TabPage page)
        {
            bool isEnabled = true;
            if (page == null)
            {
                isEnabled = false;
            }
            else if (page.Tag != null && page.Tag.ToString().Length > 0 && page.TopLevelControl is IPermissionable)
            {
                var IPForm = page.TopLevelControl as IPermissionable;
                var perms = IPForm.Permissions;
                if (perms != null)
                {
                    var ctrlPerms = perms.GetCtlPerms(page.Tag);
                    // The page counts as enabled unless it is both hidden and read-only.
                    isEnabled = !ctrlPerms.Hidden || !ctrlPerms.ReadOnly;
                }
            }
            return isEnabled;
        }

        private static void SetControlPermissions(this IUControlPermissions ui, ToolStripItem ctrl)
        {
            // Permissions apply only to items with a non-empty tag whose owner's top-level control
            // is IPermissionable.
            if (ctrl.Tag != null && ctrl.Tag.ToString().Length > 0 && ctrl.Owner.TopLevelControl is IPermissionable)
            {
                var IPForm = ctrl.Owner.TopLevelControl as IPermissionable;
                var perms = IPForm.Permissions;
                SetPermissions(ui, perms, ctrl.Tag, ctrl);
            }
        }

        private static void SetControlPermissions(this IUControlPermissions ui, Control ctrl)
        {
            if (ctrl.Tag != null && ctrl.Tag.ToString().Length > 0 && ctrl.TopLevelControl is IPermissionable)
            {
                var IPForm = ctrl.TopLevelControl as IPermissionable;
                var perms = IPForm.Permissions;
                SetPermissions(ui, perms, ctrl.Tag, ctrl);
            }
        }

        private static void SetPermissions(IUControlPermissions ui, UPermissions ps, object tag, object ctrl)
        {
            // With no permission set, the control keeps its current state.
            if (ps != null)
            {
                var ctrlPerms = ps.GetCtlPerms(tag, ctrl);
                // Permission can only show a control again if code had it visible; hidden
                // permission always wins.
                if (ctrlPerms.Hidden)
                    ui.SetPermVisible(false);
                else if (ui.CodeVisible == true) ui.SetPermVisible(true);

                // Permission can only re-enable a control if code had it enabled; read-only
                // permission always wins.
                if (ctrlPerms.ReadOnly)
                    ui.SetPermEnabled(false);
                else if (ui.CodeEnabled == true) ui.SetPermEnabled(true);

                // Stored after applying, so later code sees what permissions allow.
                ui.UVisible = !ctrlPerms.Hidden;
                ui.UEnabled = !ctrlPerms.ReadOnly;
            }
        }
    }
}
