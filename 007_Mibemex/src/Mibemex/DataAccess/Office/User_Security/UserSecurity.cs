/*
 * Passes each call through to clsUserSecurity. The constructor creates one clsOffice and hands it
 * to a new clsUserSecurity. Every public method forwards its argument unchanged and returns that
 * object's result. All calls on one instance therefore share the same office object.
 */
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.User_Security
{
    public class UserSecurity
    {
        clsOffice cls_Office;
        clsUserSecurity cls_UserSecurity;

        public UserSecurity()
        { 
            cls_Office = new clsOffice();
            cls_UserSecurity = new clsUserSecurity(cls_Office);
        }

        /// <summary>
        /// The sequence overload goes to the plural AddUserSecurityLevels, and the single-item
        /// overload below goes to AddUserSecurityLevel.
        /// </summary>
        public void AddUserSecurityLevels(IEnumerable<clsUserSecurityData> USLData)
        {
            cls_UserSecurity.AddUserSecurityLevels(USLData);
        }
        public void AddUserSecurityLevels(clsUserSecurityData USLData)
        {
            cls_UserSecurity.AddUserSecurityLevel(USLData);
        }
        public void UpdateUserSecurityLevel(clsUserSecurityData USData)
        {
            cls_UserSecurity.UpdateUserSecurityLevel(USData);
        }
        public List<string> GetUserSecurityLevelNames()
        {
            return cls_UserSecurity.GetUserSecurityLevelNames();
        }
        public IEnumerable<clsUserSecurityData> GetUserSecurityLevels()
        {
            return cls_UserSecurity.GetUserSecurityLevels();
        }
        public List<clsUserSecurityData> GetUserSecurityLevel(string securitLevelName)
        {
            return cls_UserSecurity.GetUserSecurityLevel(securitLevelName);
        }
        public void DeleteUserSecurityLevel(clsUserSecurityData SecurityData)
        {
            cls_UserSecurity.DeleteUserSecurityLevel(SecurityData);
        }
        public void RenameUserSecurityLevel(clsUserSecurityData SecurityData)
        {
            cls_UserSecurity.RenameUserSecurityLevel(SecurityData);
        }
    }
}
