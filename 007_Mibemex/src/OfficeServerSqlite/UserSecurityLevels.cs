/*
 * Represents a named security level. It holds the users assigned to it, the join rows that select
 * its settings, two byte-array payloads and revision fields. The navigations are given to the
 * interface as object and cast back on assignment.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class UserSecurityLevels : iUserSecurityLevels
    {
        object iUserSecurityLevels.Users
        {
            get
            {
                return this.Users;
            }
            set
            {
                // Any ICollection of Users satisfies the cast, and a Users array does too. Other
                // types throw InvalidCastException.
                this.Users = (ICollection<Users>)value;
            }
        }

        object iUserSecurityLevels.UserSecurityLevelSettingData
        {
            get
            {
                return this.UserSecurityLevelSettingData;
            }
            set
            {
                this.UserSecurityLevelSettingData = (ICollection<UserSecurityLevelSettingData>)value;
            }
        }

        /// <summary>
        /// Both collections start empty, so a new level reports zero users and zero settings
        /// instead of null.
        /// </summary>
        public UserSecurityLevels()
        {
            this.Users = new HashSet<Users>();
            this.UserSecurityLevelSettingData = new HashSet<UserSecurityLevelSettingData>();
        }
        [Key]
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelID { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelName { get; set; }
        /// <summary>
        /// MaxLength(int.MaxValue) sets no practical size limit. Neither array is Required, so
        /// validation allows null.
        /// </summary>
        [MaxLength(int.MaxValue)]
        public byte[] UserSecuritySettings { get; set; }
        [MaxLength(int.MaxValue)]
        public byte[] UserSecuritySettingsData { get; set; }
        public int Revision { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }

        public virtual ICollection<Users> Users { get; set; }
        public virtual ICollection<UserSecurityLevelSettingData> UserSecurityLevelSettingData { get; set; }
    }
}
