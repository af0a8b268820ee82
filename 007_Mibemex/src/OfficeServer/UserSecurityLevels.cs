/*
 * Describes one security level: its name, two serialized settings blobs, a revision stamp, the
 * users assigned to it and the rows recording which settings are selected. The constructor creates
 * both collections empty so a new level can take members at once. The explicit interface members
 * hand the same collections out as object and cast them back on set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class UserSecurityLevels : Mibemex.DataAccess.Office.iUserSecurityLevels
    {
        object Mibemex.DataAccess.Office.iUserSecurityLevels.Users { get => Users; set => Users = (ICollection<Users>)value; }
        object Mibemex.DataAccess.Office.iUserSecurityLevels.UserSecurityLevelSettingData { get => UserSecurityLevelSettingData; set => UserSecurityLevelSettingData = (ICollection<UserSecurityLevelSettingData>)value; }

        public UserSecurityLevels()
        {
            // Both collections are created here. Without them, calling Add on a newly constructed
            // level would throw NullReferenceException.
            Users = new HashSet<Users>();
            UserSecurityLevelSettingData = new HashSet<UserSecurityLevelSettingData>();
        }

        [Key]
        [StringLength(50)]
        public string UserSecurityLevelID { get; set; }

        [Required]
        [StringLength(50)]
        public string UserSecurityLevelName { get; set; }

        /// <summary>
        /// Both blobs use the SQL Server image column type and hold raw bytes. Nothing in this
        /// class reads their layout.
        /// </summary>
        [Column(TypeName = "image")]
        public byte[] UserSecuritySettings { get; set; }

        [Column(TypeName = "image")]
        public byte[] UserSecuritySettingsData { get; set; }

        /// <summary>
        /// Revision and RevisionDate are plain values, and no logic in this class increments them.
        /// </summary>
        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        public virtual ICollection<Users> Users { get; set; }

        public virtual ICollection<UserSecurityLevelSettingData> UserSecurityLevelSettingData { get; set; }
    }
}
