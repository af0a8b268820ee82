/*
 * Stores a named password setting, keyed by PasswordSettingID, with an optional three-state
 * Selected flag.
 */
using System;


namespace OfficeServerSqlite
{
    using System;
    
    public class PasswordSettings : global::Mibemex.DataAccess.Office.iPasswordSettings 
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PasswordSettingID { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PasswordSettingName { get; set; }
        /// <summary>
        /// AllowEmptyStrings=true lets validation accept an empty value while still rejecting null.
        /// The name above uses plain Required and rejects both.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PasswordSettingValue { get; set; }
        public Nullable<bool> Selected { get; set; }
    }
    
}
