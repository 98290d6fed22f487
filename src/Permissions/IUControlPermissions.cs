/*
 * PermissionsExtensions fills the nullable CodeEnabled and CodeVisible once from a control, then
 * applies permissions through UEnabled, UVisible and the SetPerm calls.
 */
using System.Windows.Forms;

namespace Normevio.Permissions
{
    public interface IUControlPermissions
    {
        bool UEnabled { get; set; }
        bool UVisible { get; set; }
        bool? CodeEnabled { get; set; }
        bool? CodeVisible { get; set; }
        void SetPermEnabled(bool enabled);
        void SetPermVisible(bool visible);
        bool ResetStateEvenIfNoPermsSet { get; set; }
        void ResetOriginalState();
    }
}
