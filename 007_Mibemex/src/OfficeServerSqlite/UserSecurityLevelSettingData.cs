/*
 * Joins one security level to one setting and records in Selected whether that setting is on for
 * the level. Both foreign ids are required, and the two navigations reach the matching level and
 * setting rows.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// The Table attribute fixes the table name instead of leaving it to naming convention.
    /// </summary>
    [Table("UserSecurityLevelSettingData")]
    public class UserSecurityLevelSettingData : iUserSecurityLevelSettingsDataData
    {
        /// <summary>
        /// The cast accepts only a UserSecurityLevels or null. Any other object throws
        /// InvalidCastException.
        /// </summary>
        object iUserSecurityLevelSettingsDataData.UserSecurityLevels
        {
            get
            {
                return this.UserSecurityLevels;
            }
            set
            {
                this.UserSecurityLevels = (UserSecurityLevels)value;
            }
        }

        object iUserSecurityLevelSettingsDataData.UserSecurityLevelSettings
        {
            get
            {
                return this.UserSecurityLevelSettings;
            }
            set
            {
                this.UserSecurityLevelSettings = (UserSecurityLevelSettings)value;
            }
        }
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelSettingDataID { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelID { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelSettingID { get; set; }
        /// <summary>
        /// Selected is a plain bool, so a row that was never set reads as false.
        /// </summary>
        public bool Selected { get; set; }

        public virtual UserSecurityLevels UserSecurityLevels { get; set; }
        public virtual UserSecurityLevelSettings UserSecurityLevelSettings { get; set; }
    }
}
