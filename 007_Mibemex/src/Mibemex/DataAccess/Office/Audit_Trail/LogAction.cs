namespace Mibemex.DataAccess.Office.Audit_Trail
{
	/// <summary>
	/// Succeeded, Failed and FailedConcurrent (13, 14, 15) are reused as LoginResult values, so
	/// keep their numbers fixed.
	/// </summary>
	public enum LogAction
	{
		Opened = 1,
		Closed = 2,
        Edited = 3,
		Created = 4,
		Sent = 5,
		Received = 6,
		Merged = 7,
		Deleted = 8,
		Added = 9,
        Removed = 10,
        Started = 11,
        Stopped = 12,
		Suceeded = 13,
		Failed = 14,
		FailedConcurrent = 15, //the last edit date did not match
        Archived = 16,
        MoveDeleted = 17, //deleted for a move (physical or logical)
        RestoreArchived = 18,
        RestoreDeleted = 19,
        Imported = 20,
		Exported = 21,
		DeleteFailed = 22
    }
}
