/*
 * Holds one link between a security level and a setting, keyed by string IDs.
 */
using System;


namespace ProvidedServer
{
    public partial class UserSecurityLevelSettingData
    {
    
        public string UserSecurityLevelSettingDataID { get; set; }
        public string UserSecurityLevelID { get; set; }
        public string UserSecurityLevelSettingID { get; set; }
        /// <summary>
        /// Three-state flag: true, false or null.
        /// </summary>
        public Nullable<bool> Selected { get; set; }

    }
}
