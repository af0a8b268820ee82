/*
 * Holds one user account: identity, names, credential fields, login and lockout state, and the
 * machine last used. It also has navigations to the user's report options, office links,
 * preferences, security level, audit-prep rows and visits. The explicit iUsers members give out
 * these navigations as object and cast incoming values back to the concrete types. Callers working
 * through the interface must therefore pass the exact entity or collection type, or get
 * InvalidCastException.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess;
    using Mibemex.DataAccess.Office;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class Users : iUsers
    {
        object iUsers.ReportOptions
        {
            get
            {
                return this.ReportOptions;
            }
            set
            {
                ReportOptions = (ICollection<ReportOptions>)value;
            }
        }

        object iUsers.UserOffices
        {
            get
            {
                return this.UserOffices;
            }
            set
            {
                UserOffices = (ICollection<UserOffices>)value;
            }
        }

        object iUsers.UserPreferences
        {
            get
            {
                return this.UserPreferences;
            }
            set
            {
                UserPreferences = (UserPreferences)value;
            }
        }

        object iUsers.UserSecurityLevels
        {
            get
            {
                return this.UserSecurityLevels;
            }
            set
            {
                UserSecurityLevels = (UserSecurityLevels)value;
            }
        }

        object iUsers.VisitMaster
        {
            get
            {
                return this.VisitMaster;
            }
            set
            {
                this.VisitMaster = (ICollection<VisitMaster>)value;
            }
        }

        /// <summary>
        /// Four collection navigations start empty. UserPreferences and UserSecurityLevels are
        /// single references and stay null until they are assigned.
        /// </summary>
        public Users()
        {
            this.ReportOptions = new HashSet<ReportOptions>();
            this.UserOffices = new HashSet<UserOffices>();
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }

        [Key]
        [StringLength(int.MaxValue)]
        public string UserID { get; set; }
        /// <summary>
        /// UserSecurityLevelID has no Required attribute, so validation lets a user exist without a
        /// security level.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string UserSecurityLevelID { get; set; }
        [StringLength(int.MaxValue)]
        public string FirstName { get; set; }
        [StringLength(int.MaxValue)]
        public string LastName { get; set; }
        [StringLength(int.MaxValue)]
        public string Password { get; set; }
        /// <summary>
        /// Archive is a plain bool, so a new user is not archived unless it is set.
        /// </summary>
        public bool Archive { get; set; }
        [StringLength(int.MaxValue)]
        public string CredentialID { get; set; }
        /// <summary>
        /// The nullable dates stay null until set, while the int and bool fields start at 0 and
        /// false.
        /// </summary>
        public System.DateTime? PasswordAssignedDate { get; set; }
        public int Revision { get; set; }
        public System.DateTime? RevisionDate { get; set; }
        /// <summary>
        /// The lockout fields are stored exactly as given, and this class does no counting or
        /// unlocking. Code that updates FailedLogins, LockedOut, LastFailedLogin and UnlockTime
        /// must keep them consistent with each other.
        /// </summary>
        public int FailedLogins { get; set; }
        public System.DateTime? LastSeen { get; set; }
        public bool LoggedIn { get; set; }
        public bool LockedOut { get; set; }
        public System.DateTime? LastFailedLogin { get; set; }
        public System.DateTime? UnlockTime { get; set; }
        [StringLength(int.MaxValue)]
        public string Machine { get; set; }
        [StringLength(int.MaxValue)]
        public string MachineUser { get; set; }

        public virtual ICollection<ReportOptions> ReportOptions { get; set; }
        public virtual ICollection<UserOffices> UserOffices { get; set; }
        public virtual UserPreferences UserPreferences { get; set; }
        public virtual UserSecurityLevels UserSecurityLevels { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
