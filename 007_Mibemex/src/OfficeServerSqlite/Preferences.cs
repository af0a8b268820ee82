/*
 * Maps one named preference row. PreferenceName is the key, so each name appears at most once, and
 * PreferenceValue must be non-null to pass validation.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.ComponentModel.DataAnnotations;

    public class Preferences : iOfficePreferences
    {
        [Key]
        [StringLength(int.MaxValue)]
        public string PreferenceName { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string PreferenceValue { get; set; }
        /// <summary>
        /// Nothing here updates Revision or RevisionDate, so callers must set them when saving.
        /// </summary>
        public int Revision { get; set; }
        public System.DateTime? RevisionDate { get; set; }
        [StringLength(int.MaxValue)]
        public string DisplayName { get; set; }
        [StringLength(int.MaxValue)]
        public string Description { get; set; }
    }
}
