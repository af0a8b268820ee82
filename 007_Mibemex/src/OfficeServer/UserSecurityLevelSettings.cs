/*
 * Defines one named security setting and holds the rows for each level that say whether the
 * setting is selected. The constructor starts that collection empty.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class UserSecurityLevelSettings : iUserSecurityLevelSettingsData
    {
        /// <summary>
        /// The setter casts to ICollection&lt;UserSecurityLevelSettingData&gt;. A HashSet or List
        /// of that type passes, and any other object throws InvalidCastException.
        /// </summary>
        object iUserSecurityLevelSettingsData.UserSecurityLevelSettingData { get => UserSecurityLevelSettingData; set => UserSecurityLevelSettingData = (ICollection<UserSecurityLevelSettingData>)value; }

        public UserSecurityLevelSettings()
        {
            // An empty set rather than null lets callers add rows to a new instance without a null
            // check. Loading may later replace the set.
            UserSecurityLevelSettingData = new HashSet<UserSecurityLevelSettingData>();
        }

        [Key]
        [StringLength(50)]
        public string UserSecurityLevelSettingID { get; set; }

        [Required]
        [StringLength(150)]
        public string UserSecurityLevelSettingName { get; set; }

        public virtual ICollection<UserSecurityLevelSettingData> UserSecurityLevelSettingData { get; set; }
    }
}
