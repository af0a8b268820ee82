/*
 * Describes one named security setting. Its UserSecurityLevelSettingData collection holds the join
 * rows that tie the setting to each level.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class UserSecurityLevelSettings : iUserSecurityLevelSettingsData
    {
        object iUserSecurityLevelSettingsData.UserSecurityLevelSettingData
        {
            get
            {
                return this.UserSecurityLevelSettingData;
            }
            set
            {
                // The value must be an ICollection of UserSecurityLevelSettingData, or the cast
                // throws InvalidCastException.
                this.UserSecurityLevelSettingData = (ICollection<UserSecurityLevelSettingData>)value;
            }
        }

        /// <summary>
        /// The collection starts empty, so callers can add join rows right away without a null
        /// check.
        /// </summary>
        public UserSecurityLevelSettings()
        {
            this.UserSecurityLevelSettingData = new HashSet<UserSecurityLevelSettingData>();
        }
        [Key]
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelSettingID { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelSettingName { get; set; }

        public virtual ICollection<UserSecurityLevelSettingData> UserSecurityLevelSettingData { get; set; }
    }
}
