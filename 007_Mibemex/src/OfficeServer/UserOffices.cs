/*
 * Links one user to one office as an Entity Framework row and records visibility, last-seen time
 * and login state for that pair. The interface sees the two navigation references as plain
 * objects.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class UserOffices : iUserOffices
    {
        /// <summary>
        /// The interface setter casts the object back. A value that is not an Offices throws
        /// InvalidCastException, while null passes through.
        /// </summary>
        object iUserOffices.Offices { get => Offices; set => Offices = (Offices)value; }
        object iUserOffices.Users { get => Users; set => Users = (Users)value; }

        /// <summary>
        /// UserID and OfficeID together form the key, in order 0 then 1, so a user appears at most
        /// once per office.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string UserID { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(50)]
        public string OfficeID { get; set; }

        public bool? Visible { get; set; }

        public DateTime? LastSeen { get; set; }

        public bool LoggedIn { get; set; }

        public virtual Offices Offices { get; set; }

        public virtual Users Users { get; set; }
    }
}
