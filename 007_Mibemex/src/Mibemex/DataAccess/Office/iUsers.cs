/*
 * Describes a stored user account. It holds names, security level, credential and password fields,
 * an archive flag and revision data. Lockout is tracked by a failed-login count, the last failure
 * time, a lock flag and an unlock time.
 */
using System;

namespace Mibemex.DataAccess.Office
{
	public interface iUsers
	{
		string UserID { get; set; }
		string UserSecurityLevelID { get; set; }
		string FirstName { get; set; }
		string LastName { get; set; }
		string Password { get; set; }
		bool Archive { get; set; }
		string CredentialID { get; set; }
		/// <summary>
		/// The password, failure and unlock dates are nullable, so null means no value was set.
		/// </summary>
		DateTime? PasswordAssignedDate { get; set; }
		int Revision { get; set; }
		DateTime? RevisionDate { get; set; }
		int FailedLogins { get; set; }
		DateTime? LastFailedLogin { get; set; }
		bool LockedOut { get; set; }
		DateTime? UnlockTime { get; set; }
		object ReportOptions { get; set; }
		object UserOffices { get; set; }
		object UserPreferences { get; set; }
		object UserSecurityLevels { get; set; }
		object VisitMaster { get; set; }
	}
}
