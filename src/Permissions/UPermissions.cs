/*
 * Holds the logged-in user, the role and that role's permissions, all loaded through the static
 * GetDbDataClass, and answers permission queries for each control by its tag. Controls that
 * receive a restriction, or that ask to be reset regardless, are remembered. This lets
 * ResetControlsState return them to their code-set state when the login is cleared.
 */
namespace Normevio.Permissions
{
	using System.Linq;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Normevio.Instruments;

	///<summary>За всеки потребител с роля се създава клас, който се създава при логин
	///с тази информация попълваме перимсионите при създаване и ресайзване на формата</summary>
	public class UPermissions
	{
		public string Password { get; set; }
		public int UserID { get; set; }
		public int RoleID { get; set; }
		public TUser User { get; set; }
		public TRole Role { get; set; }
		public string Error { get; set; }
		public List<TPermission> AllPermisions { get; set; }
        public static IUGetDataForPermissions GetDbDataClass { get; set; }

		private List<IUControlPermissions> controlsWithPermissions = new System.Collections.Generic.List<IUControlPermissions>();

        /// <summary>
        /// GetDbDataClass must be assigned before construction. When no user is found, Error takes
        /// the lookup message, UserID stays 0 and HasUser is false.
        /// </summary>
        public UPermissions(string sPass, bool IsRealDB)
		{
			GetDbDataClass.ExcIfNull();
			AllPermisions = new List<TPermission>();
			Error = string.Empty;
			Password = sPass;
			string sError = string.Empty;
            User = GetDbDataClass.GetUser(sPass, ref sError, IsRealDB);
			if (User != null)
			{
				UserID = User.OperatorCode;
				Role = User.Role;
				RoleID = Role.ID;
                AllPermisions = GetDbDataClass.GetPermissions(RoleID);
			}
			else Error = sError;
		}
		
		/// <summary>Върща пермисиите за контрол от текще логнат потребител</summary>
		/// <param name="oTag">Tag-а на контрола</param>
		/// <returns>Структура с пермисиите "ReadOnly" и "Hидден"</returns>
		public Perms GetCtlPerms(object oTag)
		{
			Perms p;
			if (HasUser && HasPermissions)
			{
				p = new Perms();
				// Matching compares strings, so a tag "12" matches a control whose ID is 12. If
				// several permissions match, the flags of the last one win.
				var ps = from p2 in AllPermisions
						 where p2.Control.ID.ToString() == oTag.ToString()
						 select p2;
				foreach (TPermission pm in ps) { p.ReadOnly = pm.ReadOnly; p.Hidden = pm.Hidden; }
			}
			else p = new Perms { Hidden = false };
			return p;
		}

        public Perms GetCtlPerms(object oTag, object uiCtrl)
        {
            Perms p = GetCtlPerms(oTag);
            IUControlPermissions uiControlPermissions = uiCtrl as IUControlPermissions;
            if(uiControlPermissions == null) { throw Tools.NewNormevioException("Не можа да парсне контрол към такъв с роли (IUControlPermissions)."); }
            // A control is listed once, and only if it is restricted or flagged, so an
            // unrestricted ordinary control is not reset later.
            if (p.ReadOnly || p.Hidden || uiControlPermissions.ResetStateEvenIfNoPermsSet )
            {
                if(!controlsWithPermissions.Contains(uiControlPermissions))
                    controlsWithPermissions.Add(uiControlPermissions);
            }
            return p;
        }

		public bool HasPermissions { get { return AllPermisions.Count > 0; } }
		public bool HasUser { get { return UserID > 0; } }

        public void Reload()
        {
            // Uses the current RoleID, which is 0 after ResetControlsState.
            AllPermisions = GetDbDataClass.GetPermissions(this.RoleID);
        }

        public void ResetControlsState()
        {
            this.AllPermisions = new List<TPermission>();
            this.User = null;
            this.UserID = this.RoleID = 0;
            this.Role = null;
            this.AllPermisions = new List<TPermission>();
            this.Error = this.Password = string.Empty;
            // Each remembered control goes back to its code state, and then the list is emptied so
            // that a new login registers controls afresh.
            for (int i = 0; i < controlsWithPermissions.Count; i++)
            {
                controlsWithPermissions[i].ResetOriginalState();
            }
            controlsWithPermissions = new List<IUControlPermissions>();
        }
    }
}
