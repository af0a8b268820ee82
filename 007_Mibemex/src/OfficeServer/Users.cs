/*
 * Holds one user account row: identity, names, credential fields, lockout and login tracking, the
 * machine last used, and links to report options, offices, preferences, a security level and
 * visits. The constructor creates the four collections empty. UserPreferences and
 * UserSecurityLevels stay null until they are set or loaded. Five navigation properties are also
 * exposed to the interface as object and cast back to their concrete types on set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace OfficeServer
{
    public class Users : Mibemex.DataAccess.Office.iUsers
    {
        object Mibemex.DataAccess.Office.iUsers.ReportOptions { get => ReportOptions; set => ReportOptions = (ICollection<ReportOptions>)value; }
        object Mibemex.DataAccess.Office.iUsers.UserOffices { get => UserOffices; set => UserOffices = (ICollection<UserOffices>)value; }
        /// <summary>
        /// UserPreferences and UserSecurityLevels are single references, so these casts target the
        /// entity type rather than a collection, and null is accepted.
        /// </summary>
        object Mibemex.DataAccess.Office.iUsers.UserPreferences { get => UserPreferences; set => UserPreferences = (UserPreferences)value; }
        object Mibemex.DataAccess.Office.iUsers.UserSecurityLevels { get => UserSecurityLevels; set => UserSecurityLevels = (UserSecurityLevels)value; }
        object Mibemex.DataAccess.Office.iUsers.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }

        public Users()
        {
            // VisitAuditPrep also gets an empty set here, even though none of the interface
            // members above expose it.
            ReportOptions = new HashSet<ReportOptions>();
            UserOffices = new HashSet<UserOffices>();
            VisitAuditPrep = new HashSet<VisitAuditPrep>();
            VisitMaster = new HashSet<VisitMaster>();
        }

        [Key]
        [StringLength(50)]
        public string UserID { get; set; }

        /// <summary>
        /// There is a length cap but no [Required], so a user row may exist with no security level
        /// ID.
        /// </summary>
        [StringLength(50)]
        public string UserSecurityLevelID { get; set; }

        [StringLength(50)]
        public string FirstName { get; set; }

        [StringLength(50)]
        public string LastName { get; set; }

        [StringLength(50)]
        public string Password { get; set; }

        public bool Archive { get; set; }

        [StringLength(50)]
        public string CredentialID { get; set; }

        public DateTime? PasswordAssignedDate { get; set; }

        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        /// <summary>
        /// FailedLogins, LastFailedLogin, LockedOut and UnlockTime only store lockout state. This
        /// class has no logic that changes them, so callers must keep them consistent.
        /// </summary>
        public int FailedLogins { get; set; }

        public DateTime? LastSeen { get; set; }

        public bool LoggedIn { get; set; }

        public bool LockedOut { get; set; }

        public DateTime? LastFailedLogin { get; set; }

        public DateTime? UnlockTime { get; set; }

        [StringLength(50)]
        public string Machine { get; set; }

        [StringLength(50)]
        public string MachineUser { get; set; }

        public virtual ICollection<ReportOptions> ReportOptions { get; set; }

        public virtual ICollection<UserOffices> UserOffices { get; set; }

        public virtual UserPreferences UserPreferences { get; set; }

        public virtual UserSecurityLevels UserSecurityLevels { get; set; }

        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
