/*
 * Records whether one setting is selected for one security level, joining a UserSecurityLevels row
 * to a UserSecurityLevelSettings row by their IDs.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    /// <summary>
    /// The table name is fixed here so that Entity Framework's pluralizing table-name convention
    /// does not rename the table.
    /// </summary>
    [Table("UserSecurityLevelSettingData")]
    public class UserSecurityLevelSettingData : iUserSecurityLevelSettingsDataData
    {
        /// <summary>
        /// Each interface setter casts to its entity type. Null passes, and any other type throws
        /// InvalidCastException.
        /// </summary>
        object iUserSecurityLevelSettingsDataData.UserSecurityLevels { get => UserSecurityLevels; set => UserSecurityLevels = (UserSecurityLevels)value; }
        object iUserSecurityLevelSettingsDataData.UserSecurityLevelSettings { get => UserSecurityLevelSettings; set => UserSecurityLevelSettings = (UserSecurityLevelSettings)value; }

        /// <summary>
        /// No [Key] attribute is needed because Entity Framework takes a property named after the
        /// class plus ID as the key by convention.
        /// </summary>
        [StringLength(50)]
        public string UserSecurityLevelSettingDataID { get; set; }

        [Required]
        [StringLength(50)]
        public string UserSecurityLevelID { get; set; }

        [Required]
        [StringLength(50)]
        public string UserSecurityLevelSettingID { get; set; }

        public bool Selected { get; set; }

        public virtual UserSecurityLevels UserSecurityLevels { get; set; }

        public virtual UserSecurityLevelSettings UserSecurityLevelSettings { get; set; }
    }
}
