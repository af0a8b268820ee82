/*
 * Gives callers a narrow entry point for user security level settings: the constructor makes one
 * clsOffice and hands it to a clsUserSecurityLevelSetting, and every public method passes its
 * arguments straight to the matching method there, so all calls share that same clsOffice.
 */
using Mibemex.DataAccess.Office.UserSecurityLevelSetting;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.UserSecurityLevelSetting
{
    public class UserSecurityLevelSetting
    {
        private clsOffice cls_Office;
        private clsUserSecurityLevelSetting cls_UserSecurityLevelSetting;


        public UserSecurityLevelSetting()
        {
            // Created first because the worker built on the next line receives it.
            this.cls_Office = new clsOffice();
            this.cls_UserSecurityLevelSetting = new clsUserSecurityLevelSetting(cls_Office);
        }
        public void AddUserSecurityLevelSetting(string _UserSecurityLevelSettingName)
        {
            cls_UserSecurityLevelSetting.AddUserSecurityLevelSetting(_UserSecurityLevelSettingName);
        }
        public void UpdateUserSecurityLevelSetting(string _UserSecurityLevelSettingID, string _UserSecurityLevelSettingName)
        {
            cls_UserSecurityLevelSetting.UpdateUserSecurityLevelSetting(_UserSecurityLevelSettingID, _UserSecurityLevelSettingName);
        }
        public void DeleteUserSecurityLevelSetting(string _UserSecurityLevelSettingID)
        {
            cls_UserSecurityLevelSetting.DeleteUserSecurityLevelSetting(_UserSecurityLevelSettingID);
        }
        public IEnumerable<clsUserSecurityLevelSettingData> GetUserSecurityLevelSetting()
        {
            return cls_UserSecurityLevelSetting.GetUserSecurityLevelSetting();
        }

    }
}
