/*
 * Holds one named password setting with a value and an optional selected flag, keyed by
 * PasswordSettingID.
 */
using Mibemex.DataAccess.Office;
using System.ComponentModel.DataAnnotations;

namespace OfficeServer
{
    public class PasswordSettings : iPasswordSettings
    {
        [Key]
        [StringLength(50)]
        public string PasswordSettingID { get; set; }
        [Required]
        [StringLength(100)]
        public string PasswordSettingName { get; set; }
        /// <summary>
        /// AllowEmptyStrings lets an empty value pass validation, while null still fails.
        /// </summary>
        [StringLength(50)]
        [Required(AllowEmptyStrings = true)]
        public string PasswordSettingValue { get; set; }
        public bool? Selected { get; set; }
    }
}
