namespace Mibemex.DataAccess.Office.User
{
	public enum LoginResult
	{
		/// <summary>
		/// The first three outcomes take their numbers from LogAction (13, 14, 15), so renumbering
		/// those LogAction members changes these login results too.
		/// </summary>
		Success = (int)Audit_Trail.LogAction.Suceeded,
		PasswordFail = (int)Audit_Trail.LogAction.Failed,
		ConcurrentUserFail = (int)Audit_Trail.LogAction.FailedConcurrent,
		/// <summary>
		/// From here on the values are plain numbers, not LogAction casts: LockOut is 16 and
		/// LogFailure is 17.
		/// </summary>
		LockOut = 16, //No change needs to be made to this as it is not a log action
		LogFailure = 17,
		/// <summary>
		/// Each member is chained from the one before it, giving PasswordExpired 18, PasswordUpdate
		/// 19, PasswordNearExpiry 20 and OtherFailure 21.
		/// </summary>
		PasswordExpired = LogFailure + 1,
		PasswordUpdate = PasswordExpired + 1,
		PasswordNearExpiry = PasswordUpdate + 1,
		OtherFailure=PasswordNearExpiry+1
	}	
}
