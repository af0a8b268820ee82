/*
 * Converts a fixed set of date columns in the office database to datetime2(3) and re-issues the
 * stored procedures that read or compare those values, as one ordered command list for build 87,
 * step 1. build87Sub1 first has AddIndexCreationCommands record the indexes on each column it will
 * change. GetIndexDropAdd then turns that record into drop statements and re-create statements.
 * Commands are queued as index drops, one ALTER COLUMN batch, index re-creates, then five ALTER
 * PROCEDURE scripts. The list goes to RunCommands with a map from list position to timeout, which
 * only the index statements get.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
		#region build 87
		/// <summary>
		/// Builds the whole command list first and runs nothing until the final RunCommands call,
		/// so the order of the Add calls below is the order of execution.
		/// </summary>
		private void build87Sub1(SqlConnection conn)
		{
			// Shared accumulator keyed by table name. Every AddIndexCreationCommands call below
			// writes into this one instance, and GetIndexDropAdd reads it afterwards.
			Dictionary<string, Dictionary<string, string>> tablesWithIndexes = new Dictionary<string, Dictionary<string, string>>();

			// The table and column pairs passed here match the ALTER COLUMN batch below, so the
			// indexes on each retyped column are captured before that column changes.
			AddIndexCreationCommands(tablesWithIndexes, conn, "VisitMaster", new string[] { "VisitDate", "AuditDate", "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "ADUserData", new string[] { "LastSeen" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "ADUserData", new string[] { "LastSeen" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "ADUserOffices", new string[] { "LastSeen" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "AuditTrail", new string[] { "timestamp" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Checksum", new string[] { "timestamp" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Documents", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "FeeSchedules", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Modifiers", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "NoteMacros", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Offices", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "One", new string[] { "Timestamp" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Patients", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Payors", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Preferences", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "ProvidersAttending", new string[] { "RevisionDate", "ReauditDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "ProvidersRequesting", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Residents", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "RiskElements", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Specialties", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "UserOffices", new string[] { "LastSeen" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "Users", new string[] { "PasswordAssignedDate", "RevisionDate", "LastSeen", "LastFailedLogin", "UnlockTime" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "UserSecurityLevels", new string[] { "RevisionDate" });
			AddIndexCreationCommands(tablesWithIndexes, conn, "VisitAuditPrep", new string[] { "VisitDate", "RevisionDate" });
			List<string> indexDrop;
			List<string> indexCreate;
			// Splits the collected index data into statements that remove the indexes and
			// statements that rebuild them. The two lists are queued on either side of the column
			// changes.
			GetIndexDropAdd(out indexDrop, out indexCreate, tablesWithIndexes);

			// Maps a position in commands to a timeout. Only the positions of index statements get
			// an entry; the column batch and procedure scripts are added without one.
			Dictionary<int, int> timeouts = new Dictionary<int, int>();
			List<string> commands = new List<string>();

			foreach(var command in indexDrop)
			{
				// commands.Count read before the Add is the index the command will get. For
				// example, with two drops queued, the third drop lands at position 2 and its
				// timeout is stored under key 2.
				timeouts[commands.Count] = INDEX_TIMEOUT;
				commands.Add(command);
			}

			// SQL Server rejects ALTER COLUMN on a column that an index depends on, which is why
			// this batch sits after the drops and before the re-creates. All changes go to
			// datetime2(3), which keeps millisecond precision.
			commands.Add(@"ALTER TABLE dbo.[VisitMaster] ALTER COLUMN VisitDate datetime2(3) null
                           ALTER TABLE dbo.[VisitMaster] ALTER COLUMN AuditDate datetime2(3) null
                           ALTER TABLE dbo.[VisitMaster] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[ADUserData] ALTER COLUMN LastSeen datetime2(3) null
                           ALTER TABLE dbo.[ADUserOffices] ALTER COLUMN LastSeen datetime2(3) null
                           ALTER TABLE dbo.[AuditTrail] ALTER COLUMN timestamp datetime2(3)
                           ALTER TABLE dbo.[Checksum] ALTER COLUMN Timestamp datetime2(3) null
                           ALTER TABLE dbo.[Documents] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[FeeSchedules] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[Modifiers] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[NoteMacros] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[Offices] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[One] ALTER COLUMN Timestamp datetime2(3) null
                           ALTER TABLE dbo.[Patients] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[Payors] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[Preferences] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[ProvidersAttending] ALTER COLUMN ReauditDate datetime2(3) null
                           ALTER TABLE dbo.[ProvidersAttending] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[ProvidersRequesting] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[Residents] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[RiskElements] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[Specialties] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[UserOffices] ALTER COLUMN LastSeen datetime2(3) null
                           ALTER TABLE dbo.[Users] ALTER COLUMN PasswordAssignedDate datetime2(3) null
                           ALTER TABLE dbo.[Users] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[Users] ALTER COLUMN LastSeen datetime2(3) null
                           ALTER TABLE dbo.[Users] ALTER COLUMN LastFailedLogin datetime2(3) null
                           ALTER TABLE dbo.[Users] ALTER COLUMN UnlockTime datetime2(3) null
                           ALTER TABLE dbo.[UserSecurityLevels] ALTER COLUMN RevisionDate datetime2(3) null
                           ALTER TABLE dbo.[VisitAuditPrep] ALTER COLUMN VisitDate datetime2(3) null
                           ALTER TABLE dbo.[VisitAuditPrep] ALTER COLUMN RevisionDate datetime2(3) null");

			// Re-creates the indexes removed above, now on the retyped columns. The same
			// position-keyed timeout scheme applies.
			foreach(var command in indexCreate)
			{
				timeouts[commands.Count] = INDEX_TIMEOUT;
				commands.Add(command);
			}

			// Lockout check. AccountUnlockTime is read as seconds, with -1 meaning no timed
			// unlock, and AttemptsLimit is the failure limit. With -1, only the LockedOut flag
			// counts. With no stored UnlockTime, the user is locked while LastFailedLogin plus the
			// timeout is still ahead; for example, timeout 300 with a failure at 12:00, checked at
			// 12:03, gives 12:05 > 12:03, so the result is locked. When the user is not locked,
			// the counters reset once the unlock time has passed or the last failure is over a day
			// old, and 0 is returned. When locked, a missing UnlockTime is filled in and 1 is
			// returned.
			commands.Add(@"ALTER PROCEDURE [dbo].[CheckUserLockedOut] 
                @UserID varchar(50)
            AS 

                SET NOCOUNT OFF;
                declare @TimeoutNum int;
                declare @FailureLimit int;
                declare @locked int;
                declare @CurrentUTCDate datetime2(3);
                declare @UnlockTime datetime2(3);
                declare @LastFailedLogin datetime2(3);
                select @TimeoutNum=CONVERT(int,PreferenceValue) from Preferences where PreferenceName='AccountUnlockTime';
                select @FailureLimit=CONVERT(int,PreferenceValue) from Preferences where PreferenceName='AttemptsLimit';
                set @CurrentUTCDate=GETUTCDATE();

                select @UnlockTime=UnlockTime,@LastFailedLogin=LastFailedLogin from Users where UserID=@UserID;
	            if (@TimeoutNum = -1)
                    begin
	                  select @locked= COUNT(*) from Users u  where u.LockedOut=1 and u.UserID = @UserID;
                    end
	            else
                    begin
			            if (@UnlockTime is null) --If UnlockTime is null and TimeoutNum isn't -1, unlock time was recently-ish enabled. Use last failed login to tell if it should be locked
				            begin
					            select @locked= COUNT(*) from Users u  where u.UserID=@UserID and (u.LockedOut=1 and LastFailedLogin is not null and DATEADD(second,@TimeoutNum,LastFailedLogin) > @CurrentUTCDate);
					            if (@locked = 0)
						            begin
							            select @UnlockTime=DATEADD(second,@TimeoutNum,LastFailedLogin) from Users u  where u.UserID=@UserID --Needs this to correctly update other lockout variables if not locked out
						            end
				            end
			            else
				            begin
					            select @locked= COUNT(*) from Users u  where u.UserID=@UserID and (u.LockedOut=1 and u.UnlockTime > @CurrentUTCDate);
				            end
                    end
                if(@locked<1 or @FailureLimit <0)
	                begin
	                    if(@UnlockTime<@CurrentUTCDate or @LastFailedLogin< DATEADD(day,-1,getutcdate()))
	                        begin
	                            update Users set LockedOut=0, FailedLogins=0,LastFailedLogin=null,UnlockTime=null where UserID=@UserID;
	                        end
	                    select cast(0 as bit);
	                end
                else
	                begin
			            if (@TimeoutNum <> -1 and @UnlockTime is null) -- It's locked and the unlock time wasn't set, but the timed unlock is enabled, so set the unlock time based on the last failed login.
				            begin
					            Update Users set UnlockTime = DATEADD(SECOND,@TimeoutNum,LastFailedLogin) WHERE UserID=@UserID;
				            end
	                    select cast(1 as bit);
	                end");
			// Hands off to getAuditLogByVisitID when any visit IDs are passed. Otherwise it
			// filters AuditTrail in one query. User matches the first element of UserXML or, for
			// areas other than 16 and 17 with no user text, the UID in PrimaryIds; an empty
			// @UserID matches everyone. An action or area of -1 means any. Rows with no OfficeID
			// always pass; other rows need a requested office in vwAuditLogMasterCrossOffice, so
			// an empty office list keeps only office-less rows. Timestamps are strictly between
			// the two dates, and CROSS APPLY drops rows whose UserXML has no first element.
			commands.Add(@"ALTER PROCEDURE [dbo].[getAuditLog] 
						@beginDate datetime2(3), 
						@endDate datetime2(3),
						@UserID nvarchar(50),
						@actionID int,
						@areaID int,
						@officeID StringList READONLY,
						@VisitIDs StringList READONLY
					AS 
						SET NOCOUNT ON;
					DECLARE @HasOffices bit = CASE WHEN (SELECT COUNT(1) FROM @OfficeID) > 0 THEN 1 ELSE 0 END
					DECLARE @HasVisits bit = CASE WHEN (SELECT COUNT(1) FROM @VisitIDs) > 0 THEN 1 ELSE 0 END

					IF @HasVisits = 1
						BEGIN
							EXEC getAuditLogByVisitID @beginDate = @beginDate, @endDate = @endDate, @UserID = @UserID, @actionID = @actionID, @areaID = @areaID, @officeID = @officeID, @VisitIDs = @VisitIDs
						END
						ELSE
						BEGIN
							--Select from all of the AT tables so we don't have to make extra trips.
							SELECT AT.[LogMasterID]
									,AT.[AreaID]
									,AT.[AffectedIds]
									,AT.[ActionID]
									,AT.[UserXML]
									,AT.[OfficeXML]
									,AT.[ElementName]
									,AT.[timestamp]
									,AT.[AuditedXMLID]
									,AT.[ReasonID]
									,AT.[ActionType]
									,AT.[CheckSum] as ATCheckSum
									,AT.[PrimaryIds]
									,AT.[Columns] as ATColumns
									,AT.[test]
									,ATR.[Reason]
									,ATR.[checksum] as ATRCheckSum
									,ATR.[Columns] as ATRColumns 
							FROM [dbo].[AuditTrail] AT
							LEFT JOIN AuditTrailReason ATR
							ON AT.ReasonID = ATR.ReasonID
							OUTER APPLY OfficeXML.nodes('/table/row[1]/OfficeID[1]') as OX(N)
							CROSS APPLY UserXML.nodes('/table/row[1]/*[1]') as UX(N)
							WHERE 
							(@UserID='' 
								or (@UserID=UX.N.value('(text())[1]','nvarchar(50)'))
								or ((AreaID<>16 and AreaID<>17) and UX.N.value('(text())[1]','nvarchar(50)') is null and @UserID=PrimaryIds.value('(PrimaryIds/table/row[1]/UID[1]/text())[1]','nvarchar(50)'))
							)
							and (@actionID=-1 or @actionID = ActionID) 
							and (@areaID=-1 or AreaID=@areaID) 
							and (OX.N.value('(text())[1]','nvarchar(50)') is null 
									--Query against the temp table and AuditLog-OfficeID view to find logs that belong to the queried offices.
									or Exists(SELECT 1 FROM @officeID WHERE item IN (SELECT OfficeID FROM vwAuditLogMasterCrossOffice vwo WHERE vwo.LogMasterID = AT.LogMasterID))
								)
							and [timestamp]>@beginDate and [timestamp]<@endDate 
						END");
			// First collects into #auditLog the rows passing the office rule that are tied to a
			// requested visit through vwAuditLogMasterCrossVisit. Then it loops over rows with
			// area 1 and action 6 that have not been searched yet. Each row yields the other visit
			// ID from AffectedIds rows 2 and 3, the office from row 1, and its timestamp. Entries
			// for that visit at or before the timestamp, in that office or with no office, are
			// appended. Each pass marks every current row as searched, so later passes look only
			// at new rows, and the loop ends when none qualify. Duplicates are then removed by
			// LogMasterID. The date, action, area and user filters apply only to the final set.
			commands.Add(@"ALTER PROCEDURE [dbo].[getAuditLogByVisitID] 
						@beginDate datetime2(3), 
						@endDate datetime2(3),
						@UserID nvarchar(50),
						@actionID int,
						@areaID int,
						@officeID StringList READONLY,
						@VisitIDs StringList READONLY
					AS 
						SET NOCOUNT ON;

					DECLARE @HasOffices bit = CASE WHEN (SELECT COUNT(1) FROM @OfficeID) > 0 THEN 1 ELSE 0 END
					DECLARE @HasVisits bit = CASE WHEN (SELECT COUNT(1) FROM @VisitIDs) > 0 THEN 1 ELSE 0 END
					SELECT * INTO #tmpVisitIDs FROM (SELECT item FROM @VisitIDs) as IDs

					--MAIN SECTION!!!!
					SELECT AT.[LogMasterID]
							,AT.[AreaID]
							,AT.[AffectedIds]
							,AT.[ActionID]
							,AT.[UserXML]
							,AT.[OfficeXML]
							,AT.[ElementName]
							,AT.[timestamp]
							,AT.[AuditedXMLID]
							,AT.[ReasonID]
							,AT.[ActionType]
							,AT.[CheckSum] as ATCheckSum
							,AT.[PrimaryIds]
							,AT.[Columns] as ATColumns
							,AT.[test]
							,ATR.[Reason]
							,ATR.[checksum] as ATRCheckSum
							,ATR.[Columns] as ATRColumns
							INTO #auditLog
					FROM [dbo].[AuditTrail] AT
					LEFT JOIN AuditTrailReason ATR
					ON AT.ReasonID = ATR.ReasonID
					OUTER APPLY OfficeXML.nodes('/table/row[1]/OfficeID[1]') as OX(N)
					where 
					(OX.N.value('(text())[1]','nvarchar(50)') is null 
					--Query against the temp table and AuditLog-OfficeID view to find logs that belong to the queried offices.
					or Exists(SELECT 1 FROM @officeID WHERE item IN (SELECT OfficeID FROM vwAuditLogMasterCrossOffice vwo WHERE vwo.LogMasterID = AT.LogMasterID))
					)
					and (@HasVisits = 0 or EXISTS (SELECT LogMasterID FROM vwAuditLogMasterCrossVisit vcv WHERE EXISTS ( SELECT 1 FROM #tmpVisitIDs WHERE item = vcv.VisitID) AND vcv.LogMasterID = AT.LogMasterID))

					IF @HasVisits = 1 
					BEGIN
						DECLARE @tblLogsAlreadySearched TABLE
						(
							logID varchar(50)
						)
						DECLARE @continueLooping bit = 1
						WHILE @continueLooping = 1
						BEGIN --while
							DECLARE @tblVisitsToAdd TABLE
							(
								rowID int IDENTITY(1,1),
								visitToAdd varchar(50),
								officeIDToUse varchar(50),
								sentDate datetime2(3)
							)
							INSERT INTO @tblVisitsToAdd
							SELECT visitToAdd =
								CASE
									WHEN Exists( SELECT 1 from #tmpVisitIDs WHERE item =  AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)')) THEN  -- we want the OTHER visit ID, not the current office's visit ID..
										AffectedIds.value('(table/row[3]/visitID[1]/text())[1]','nvarchar(50)')
									WHEN AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)') = PrimaryIds.value('(table/row[1]/UID[1]/text())[1]','nvarchar(50)') THEN
										AffectedIds.value('(table/row[3]/visitID[1]/text())[1]','nvarchar(50)')
									ELSE
										AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)')
								END,
								officeIDToUse = AffectedIds.value('(table/row[1]/officeID[1]/text())[1]','nvarchar(50)'),
								sentDate = [timestamp]
							FROM #auditLog
							WHERE NOT EXISTS (SELECT 1 FROM @tblLogsAlreadySearched WHERE LogMasterID = logID)
							AND AreaID = 1 AND ActionID = 6

							IF NOT EXISTS (SELECT * FROM @tblVisitsToAdd)
							BEGIN
								SET @continueLooping = 0 --if above yields no results, stop looping..
							END

							IF @continueLooping = 1
							BEGIN
								INSERT INTO #tmpVisitIDs SELECT visitToAdd FROM @tblVisitsToAdd
								INSERT INTO @tblLogsAlreadySearched
								SELECT LogMasterID FROM #auditLog

								WHILE (SELECT COUNT(*) FROM @tblVisitsToAdd) > 0
								BEGIN

									INSERT INTO #auditLog
									SELECT AT.[LogMasterID]
											,AT.[AreaID]
											,AT.[AffectedIds]
											,AT.[ActionID]
											,AT.[UserXML]
											,AT.[OfficeXML]
											,AT.[ElementName]
											,AT.[timestamp]
											,AT.[AuditedXMLID]
											,AT.[ReasonID]
											,AT.[ActionType]
											,AT.[CheckSum] as ATCheckSum
											,AT.[PrimaryIds]
											,AT.[Columns] as ATColumns
											,AT.[test]
											,ATR.[Reason]
											,ATR.[checksum] as ATRCheckSum
											,ATR.[Columns] as ATRColumns
									FROM [dbo].[AuditTrail] AT
									LEFT JOIN AuditTrailReason ATR
									ON AT.ReasonID = ATR.ReasonID
									OUTER APPLY OfficeXML.nodes('/table/row[1]/OfficeID[1]') as OX(N)
									JOIN @tblVisitsToAdd tblVar
									ON (tblVar.sentDate is not null AND [timestamp] <= tblVar.sentDate)
									AND (tblVar.visitToAdd <> '' and Exists((Select TOP 1 1 from vwAuditLogMasterCrossVisit vw where vw.VisitID = tblVar.visitToAdd and vw.LogMasterID = AT.LogMasterID)))
									AND ((tblVar.officeIDToUse <> '' AND Exists(Select TOP 1 1 from vwAuditLogMasterCrossOffice vw where vw.LogMasterID = AT.LogMasterID AND vw.OfficeID = tblVar.officeIDToUse)) or OX.N.value('(text())[1]','nvarchar(50)') is null)
									--Clear the joined table variable
									DELETE FROM @tblVisitsToAdd WHERE 1=1
								END --while loop through visits to add
							END --if
						END --while
					END
					;
					--Get rid of duplicates.
					WITH CTE (LogMasterID, RN) AS
					(SELECT LogMasterID,RN=ROW_NUMBER() OVER(PARTITION BY LogMasterID ORDER BY LogMasterID) FROM #auditLog)
					DELETE FROM CTE WHERE RN > 1

					SELECT  [LogMasterID]
							,[AreaID]
							,[AffectedIds]
							,[ActionID]
							,[UserXML]
							,[OfficeXML]
							,[ElementName]
							,[timestamp]
							,[AuditedXMLID]
							,[ReasonID]
							,[ActionType]
							,ATCheckSum
							,[PrimaryIds]
							,ATColumns
							,[test]
							,[Reason]
							,ATRCheckSum
							,ATRColumns
					FROM #auditLog
					CROSS APPLY UserXML.nodes('/table/row[1]/*[1]') as UX(N)
					where [timestamp]>@beginDate and [timestamp]<@endDate
					and (@actionID=-1 or @actionID = ActionID) 
					and (@areaID=-1 or AreaID=@areaID) 
					and (@UserID='' 
							or (@UserID=UX.N.value('(text())[1]','nvarchar(50)'))
							or ((AreaID<>16 and AreaID<>17) and UX.N.value('(text())[1]','nvarchar(50)') is null and @UserID=PrimaryIds.value('(PrimaryIds/table/row[1]/UID[1]/text())[1]','nvarchar(50)'))
						)
					DROP TABLE #auditLog
					DROP TABLE #tmpVisitIDs");
			// Returns one office's audit-prep rows, each with a RevisionDate equal to the latest
			// among the row itself and its joined patient, attending and requesting providers,
			// payor and fee schedule. MAX over VALUES skips NULLs from joins that found nothing. A
			// row is returned when any of those dates is after @RevDate. For example, an unchanged
			// visit whose payor was revised after @RevDate is returned, carrying the payor's date.
			// A NULL @RevDate returns every row for the office.
			commands.Add(@"ALTER PROCEDURE [dbo].[getAuditPrep] 
    @RevDate datetime2(3), 
    @officeID varchar(50)
AS 

    SET NOCOUNT ON;
    SELECT v.[VisitAuditPrepID]
      ,v.[PatientID]
      ,v.[AttendingProviderID]
      ,v.[RequestingProviderID]
      ,v.[UserID]
      ,v.[VisitDate]
      ,v.[FeeScheduleID]
      ,v.[PayorID]
      ,v.[Notes]
      ,v.[OfficeID]
      ,v.[PatientStatus]
      ,v.[RVUFacility]
      ,v.[Procedures]
      ,v.[Modifiers]
      ,v.[Diagnosis]
      ,v.[NoteMacros]
      ,v.[AuditedDocumentID]
      ,(SELECT Max(vals) 
   FROM (VALUES (v.RevisionDate), (a.RevisionDate), (r.RevisionDate),(pa.RevisionDate),(f.RevisionDate),(p.RevisionDate)) AS value(vals)) as RevisionDate
      ,v.[Revision]
  FROM VisitAuditPrep v left join Patients p on p.PatientID=v.PatientID and p.OfficeID=v.OfficeID
  left join ProvidersAttending a on a.ProviderID=v.AttendingProviderID and a.OfficeID=v.OfficeID
  left join ProvidersRequesting r on r.ProviderID=v.RequestingProviderID and r.OfficeID=v.OfficeID
  left join Payors pa on pa.PayorID=v.PayorID and pa.OfficeID=v.OfficeID
  left join FeeSchedules f on f.FeeScheduleID=v.FeeScheduleID and f.OfficeID=v.OfficeID
  where v.OfficeID=@officeID and (v.RevisionDate > @RevDate or p.RevisionDate>@RevDate or a.RevisionDate>@RevDate or r.RevisionDate>@RevDate or pa.RevisionDate>@RevDate or f.RevisionDate>@RevDate or @RevDate is null)
  ");
			// Records a failed login when AttemptsLimit is above 0. The count increments if the
			// previous failure was within the last day and restarts at 1 otherwise, including when
			// there was no previous failure. In the UPDATE, @FailedLogins=FailedLogins+1 reads the
			// pre-update column, so the variable equals the stored new count. For example, a limit
			// of 3 with 2 recent failures becomes 3, sets LockedOut=1 and returns 1. UnlockTime
			// becomes now plus AccountUnlockTime seconds, or NULL for -1. An unknown user leaves
			// @FailedLogins NULL, so the comparison fails and 0 is returned. A limit of 0 or below
			// only clears LastFailedLogin and returns 0.
			commands.Add(@"ALTER PROCEDURE [dbo].[UpdateFailedLogins] 
    @UserID varchar(50)
AS 
    SET NOCOUNT OFF;
    DECLARE @LockoutTime int;
    declare @FailedLogins int;
    declare @FailureLimit int;
    declare @LastFailedLogin datetime2(3);
    declare @unlockTime datetime2(3);
    declare @increment int;
    set @increment=1;
    select @LockoutTime=CAST(PreferenceValue as int) from Preferences where PreferenceName='AccountUnlockTime';
    select @FailureLimit=CAST(PreferenceValue as int) from Preferences where PreferenceName='AttemptsLimit';
    select @LastFailedLogin=LastFailedLogin,@unlockTime=UnlockTime from Users where UserID=@UserID;
	if(@FailureLimit >0)
		begin
			if( @LastFailedLogin > DATEADD(day,-1,getutcdate()) )
				update Users set LastFailedLogin=getutcdate(), UnlockTime=Case WHEN @LockoutTime=-1 THEN NULL ELSE DATEADD(SECOND,@LockoutTime,GETUTCDATE()) END,FailedLogins=FailedLogins+1,@FailedLogins=FailedLogins+1 where UserID=@UserID;
			else
				update Users set LastFailedLogin=getutcdate(), UnlockTime=Case WHEN @LockoutTime=-1 THEN NULL ELSE DATEADD(SECOND,@LockoutTime,GETUTCDATE()) END,FailedLogins=1,@FailedLogins=1 where UserID=@UserID;
			if(@FailedLogins>=@FailureLimit)
				begin
					update Users set LockedOut=1 where UserID=@UserID;
					select cast(1 as bit);
				end
			else
				begin
					update Users set LockedOut=0 where UserID=@UserID;
				select cast(0 as bit);
				end
		end
	else
		begin
			update Users set LastFailedLogin=null where UserID=@UserID;
			select cast(0 as bit);
		end");

			// Passes the full ordered list with build number 87 and step 1. The timeouts map
			// applies only to the positions recorded above.
			RunCommands(conn, 87, 1, commands, timeouts);
        }
        #endregion
    }
}
