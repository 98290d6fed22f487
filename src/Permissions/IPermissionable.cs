/*
 * Contract for top-level forms whose Permissions PermissionsExtensions reads, plus a BeginWork
 * method taking a Boolean.
 */
namespace Normevio.Permissions
{
    internal interface IPermissionable
    {
        UPermissions Permissions { get; set; }
        void BeginWork(bool b);
    }
}
