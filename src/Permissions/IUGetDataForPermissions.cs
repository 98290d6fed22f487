using System.Collections.Generic;

namespace Normevio.Permissions
{
    public interface IUGetDataForPermissions
    {
        /// <summary>
        /// Tries to find an user in the database and if found returns him
        /// </summary>
        /// <param name="pass">Users password</param>
        /// <param name="error">Error message</param>
        /// <param name="IsRealDB">Bool value to indicate if working with real or dummy DB</param>
        /// <returns>Returns user if he exists in the DB</returns>
        TUser GetUser(string pass, ref string error, bool IsRealDB);

        /// <summary>
        /// Returns all permissions as a list for a
        /// given user role if such does not exists
        /// returns an empty list
        /// </summary>
        /// <param name="roleID">ID of the user role</param>
        /// <returns>Returns permission list if role with the given ID exists in the DB</returns>
        List<TPermission> GetPermissions(int roleID);
    }
}
