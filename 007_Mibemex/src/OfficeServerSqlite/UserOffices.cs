/*
 * Links a user to an office and keeps per-link visibility, last-seen and logged-in state. The
 * explicit iUserOffices members give out the navigations as object and cast assigned values back.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class UserOffices : iUserOffices
    {
        /// <summary>
        /// Assigning anything other than an Offices or null throws InvalidCastException. A null
        /// cast passes and clears the link.
        /// </summary>
        object iUserOffices.Offices
        {
            get
            {
                return this.Offices;
            }
            set
            {
                this.Offices = (Offices)value;
            }
        }

        object iUserOffices.Users
        {
            get
            {
                return this.Users;
            }
            set
            {
                this.Users = (Users)value;
            }
        }
        /// <summary>
        /// UserID and OfficeID together form the key, so a user can be attached to a given office
        /// only once.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string UserID { get; set; }
        [Key]
        [Column(Order = 1)]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        public Nullable<bool> Visible { get; set; }
        public Nullable<System.DateTime> LastSeen { get; set; }
        public bool LoggedIn { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual Users Users { get; set; }
    }
}
