/*
 * Upgrades the database schema through builds 81.1, 81.2, 81.3, 82 and 83. Each method collects
 * T-SQL batches in a list and passes them, with its build number and sub-step, to RunCommands on
 * the given connection. The build 81 steps rework the two user-deletion procedures so a deleted
 * user's display name is copied onto VisitMaster, add an Archive flag to FeeSchedules, and rebuild
 * three VisitMaster indexes with a per-command timeout. Build 82 widens fee schedule names and
 * build 83 rewrites the audit-log queries. Steps that ALTER a procedure need it to exist already,
 * so build81Sub2 relies on build81Sub1 having created DeleteADUsers.
 */
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Recreates DeleteADUsers, redefines DeleteUsers and adds FeeSchedules.Archive; each batch
        /// is guarded or replaces a definition, so running this step again leaves the same result.
        /// </summary>
        private void build81Sub1(SqlConnection conn)
        {
            List<string> commands = new List<string>();
            // Dropping first lets the following CREATE succeed on a database that already has the
            // procedure, since CREATE PROCEDURE fails when the name exists; the CREATE is kept in
            // its own string because SQL Server requires it to be the first statement of a batch.
            commands.Add(@"IF EXISTS (SELECT 1 FROM sys.procedures where name = 'DeleteADUsers')
                  BEGIN
	                  DROP PROCEDURE DeleteADUsers
                  END");
            // The name is read before ADUserData is deleted, and the dependent rows are cleared or
            // removed before the parent row. Name examples: LastName ' Smith ' with FirstName
            // 'Ann' gives 'Smith, Ann'; a blank LastName with FirstName 'Ann' gives 'Ann'; both
            // NULL gives ''. If no ADUserData row matches @SID, @UserName stays NULL and
            // ReviewerName is set to NULL. VisitMaster is matched on the @SDDL string rather than
            // the binary @SID.
            commands.Add(@"CREATE PROCEDURE [dbo].[DeleteADUsers] 
                    @SID varbinary(85),
	                @SDDL varchar(256)
                AS 
                    SET NOCOUNT OFF;

	                --Find the user's name at time of delete
	                DECLARE @UserName varchar(258)
	                SELECT @UserName = 
	                CASE WHEN LastName is null or LTRIM(RTRIM(LastName)) = '' 
	                THEN 
		                CASE WHEN FirstName is not null 
		                THEN LTRIM(RTRIM(FirstName))
		                ELSE '' 
		                END
	                ELSE 
		                CASE WHEN FirstName is null or LTRIM(RTRIM(FirstName)) = '' 
		                THEN LTRIM(RTRIM(LastName))
		                ELSE LTRIM(RTRIM(LastName)) + ', ' + LTRIM(RTRIM(FirstName))
		                END 
	                END
	                FROM ADUserData WHERE UserSID = @SID;

	                UPDATE VisitAuditPrep SET ADUserSID = NULL WHERE ADUserSID = @SID;
	                --Update name, but leave ID intact because it's not a FK
	                UPDATE VisitMaster SET ReviewerName = @UserName WHERE ADUserSID = @SDDL;
	                DELETE FROM ADUserOffices WHERE UserSID = @SID;
	                DELETE FROM ReportOptions WHERE ADUserSID = @SID;
	                DELETE FROM ADUserData WHERE UserSID = @SID;");

            // Uses the same name rules as DeleteADUsers but reads from Users. Unlike the AD
            // variant, VisitMaster.UserID is also cleared, so visits keep only the copied
            // ReviewerName.
            commands.Add(@"ALTER PROCEDURE [dbo].[DeleteUsers] 
                    @UserID varchar(50)
                AS 

                    SET NOCOUNT OFF;

	                --Find the user's name at time of delete
	                DECLARE @UserName varchar(102) --2x50 fields plus
	                SELECT @UserName = 
	                CASE WHEN LastName is null or LTRIM(RTRIM(LastName)) = '' 
	                THEN 
		                CASE WHEN FirstName is not null 
		                THEN LTRIM(RTRIM(FirstName))
		                ELSE '' 
		                END
	                ELSE 
		                CASE WHEN FirstName is null or LTRIM(RTRIM(FirstName)) = '' 
		                THEN LTRIM(RTRIM(LastName))
		                ELSE LTRIM(RTRIM(LastName)) + ', ' + LTRIM(RTRIM(FirstName))
		                END 
	                END
	                FROM Users WHERE UserID = @UserID;

	                UPDATE VisitAuditPrep SET UserID = NULL WHERE UserID = @UserID;
	                UPDATE VisitMaster SET UserID = NULL, ReviewerName = @UserName WHERE UserID = @UserID;
	                DELETE FROM UserOffices WHERE UserID = @UserID;
	                DELETE FROM ReportOptions WHERE UserID = @UserID;
	                DELETE FROM Users WHERE UserID = @UserID;");

            // Because the new column is NOT NULL with a default, SQL Server fills existing
            // FeeSchedules rows with 0. The INFORMATION_SCHEMA check keeps a rerun from failing on
            // a duplicate column.
            commands.Add(@"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'FeeSchedules' and COLUMN_NAME = 'Archive')
                BEGIN
	                ALTER TABLE FeeSchedules ADD Archive bit not null default 0;
                END");

            RunCommands(conn, 81, 1, commands);
        }

        /// <summary>
        /// Re-applies both deletion procedures with ALTER and the same logic as build81Sub1; ALTER
        /// fails unless both procedures already exist.
        /// </summary>
        private void build81Sub2(SqlConnection conn)
        {
            List<string> commands = new List<string>();
            commands.Add(@"ALTER PROCEDURE [dbo].[DeleteADUsers] 
                    @SID varbinary(85),
	                @SDDL varchar(256)
                AS 
                    SET NOCOUNT OFF;

	                --Find the user's name at time of delete
	                DECLARE @UserName varchar(258)
	                SELECT @UserName = 
	                CASE WHEN LastName is null or LTRIM(RTRIM(LastName)) = '' 
	                THEN 
		                CASE WHEN FirstName is not null 
		                THEN LTRIM(RTRIM(FirstName))
		                ELSE '' 
		                END
	                ELSE 
		                CASE WHEN FirstName is null or LTRIM(RTRIM(FirstName)) = '' 
		                THEN LTRIM(RTRIM(LastName))
		                ELSE LTRIM(RTRIM(LastName)) + ', ' + LTRIM(RTRIM(FirstName))
		                END 
	                END
	                FROM ADUserData WHERE UserSID = @SID;

	                UPDATE VisitAuditPrep SET ADUserSID = NULL WHERE ADUserSID = @SID;
	                --Update name, but leave ID intact because it's not a FK
	                UPDATE VisitMaster SET ReviewerName = @UserName WHERE ADUserSID = @SDDL;
	                DELETE FROM ADUserOffices WHERE UserSID = @SID;
	                DELETE FROM ReportOptions WHERE ADUserSID = @SID;
	                DELETE FROM ADUserData WHERE UserSID = @SID;");

            commands.Add(@"ALTER PROCEDURE [dbo].[DeleteUsers] 
                    @UserID varchar(50)
                AS 
                    SET NOCOUNT OFF;

	                --Find the user's name at time of delete
	                DECLARE @UserName varchar(102) --2x50 fields plus
	                SELECT @UserName = 
	                CASE WHEN LastName is null or LTRIM(RTRIM(LastName)) = '' 
	                THEN 
		                CASE WHEN FirstName is not null 
		                THEN LTRIM(RTRIM(FirstName))
		                ELSE '' 
		                END
	                ELSE 
		                CASE WHEN FirstName is null or LTRIM(RTRIM(FirstName)) = '' 
		                THEN LTRIM(RTRIM(LastName))
		                ELSE LTRIM(RTRIM(LastName)) + ', ' + LTRIM(RTRIM(FirstName))
		                END 
	                END
	                FROM Users WHERE UserID = @UserID;

	                UPDATE VisitAuditPrep SET UserID = NULL WHERE UserID = @UserID;
	                UPDATE VisitMaster SET UserID = NULL, ReviewerName = @UserName WHERE UserID = @UserID;
	                DELETE FROM UserOffices WHERE UserID = @UserID;
	                DELETE FROM ReportOptions WHERE UserID = @UserID;
	                DELETE FROM Users WHERE UserID = @UserID;");
            RunCommands(conn, 81, 2, commands);
        }

        private void build81Sub3(SqlConnection conn)
        {
            List<string> commands = new List<string>();
            // Maps a command's zero-based position in the list to the timeout RunCommands is given
            // for it.
            Dictionary<int, int> timeouts = new Dictionary<int, int>();
            // Reading commands.Count before Add yields the index the next command will get; here
            // that is 0, then 1 and 2 for the later entries, so every index batch gets
            // INDEX_TIMEOUT.
            timeouts[commands.Count] = INDEX_TIMEOUT;
            // The existence check lets the batch run on databases with or without the old index.
            // The keys support filtering by office, Deleted and Archive, and the long INCLUDE list
            // lets such queries read the listed visit columns from the index itself.
            commands.Add(@"IF EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'idxMasterFilter')
            BEGIN
                DROP INDEX [idxMasterFilter] ON [dbo].[VisitMaster]
            END
            CREATE NONCLUSTERED INDEX [idxMasterFilter] ON [dbo].[VisitMaster]
            (
	            [OfficeID] ASC,
	            [Deleted] ASC,
	            [Archive] ASC
            )
            INCLUDE([VisitID],[ChildVisitID],[PatientID],[VisitDate],[AuditDate],[Status],[AttendingProviderID],[RequestingProviderID],[AdditionalProviderID],[UserID],[ADUserSID],[ReviewerName],[OriginalReviewerName],[PayorID],[ServiceTypeID],[SubServiceTypeID],[Notes],[MetConsultRequirements],[MetIncidentToRequirements],[ResidentID],[TeachingCode],[SplitSharedCode],[RVUFacility],[EditedVisitID],[FeeConversionFactor],[AuditedDocumentID],[Revision],[RevisionDate],[VisitSecondaryID])");
            timeouts[commands.Count] = INDEX_TIMEOUT;
            // Keys on office, Deleted and the two dates, with provider columns and Archive
            // included, for queries that filter visits by date and read those columns.
            commands.Add(@"IF EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'idxVisitMasterAttending')
            BEGIN
                DROP INDEX [idxVisitMasterAttending] ON [dbo].[VisitMaster]
            END
            CREATE NONCLUSTERED INDEX [idxVisitMasterAttending]
            ON [dbo].[VisitMaster] ([OfficeID],[Deleted],[VisitDate],[AuditDate])
            INCLUDE ([AttendingProviderID],[Archive],[AdditionalProviderID])");
            timeouts[commands.Count] = INDEX_TIMEOUT;
            // Same pattern keyed by office and patient, so per-patient visit lookups can filter on
            // Deleted and dates and read Archive from the index.
            commands.Add(@"IF EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'idxVisitMasterPatient')
            BEGIN
                DROP INDEX [idxVisitMasterPatient] ON [dbo].[VisitMaster]
            END
            CREATE NONCLUSTERED INDEX [idxVisitMasterPatient]
            ON [dbo].[VisitMaster] ([OfficeID],[PatientID],[Deleted],[VisitDate],[AuditDate])
            INCLUDE ([Archive])");

            RunCommands(conn, 81, 3, commands, timeouts);
        }

        /// <summary>
        /// No guard is needed because altering the column to the same definition again succeeds;
        /// the ALTER fails if any existing FeeScheduleName is NULL or longer than 255 characters.
        /// </summary>
        public void build82(SqlConnection conn)
        {
            List<string> commands = new List<string>();
            commands.Add("ALTER TABLE FeeSchedules ALTER COLUMN FeeScheduleName varchar(255) not null");

            RunCommands(conn, 82, 0, commands);
        }

        /// <summary>
        /// Rewrites getAuditLogByVisitID before getAuditLog, which calls it; both must already
        /// exist for ALTER to succeed.
        /// </summary>
        public void build83(SqlConnection conn)
        {
            List<string> commands = new List<string>();
            // Loads matching entries into #auditLog: those with no OfficeID, or linked to a
            // requested office, and linked to a requested visit. While unsearched entries with
            // AreaID 1 and ActionID 6 remain, it takes each one's other visit ID from AffectedIds
            // row 3 when row 2 is already requested or equals the PrimaryIds UID, otherwise from
            // row 2. It adds that ID to the set and pulls entries for it stamped no later than the
            // source entry, limited to the row-1 office or entries without one. Duplicates by
            // LogMasterID are then deleted.
            commands.Add(@"ALTER PROCEDURE [dbo].[getAuditLogByVisitID] 
						@beginDate datetime, 
						@endDate datetime,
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
								sentDate datetime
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

            // With visit IDs this delegates to getAuditLogByVisitID and returns its result.
            // Otherwise one query applies the same filters directly to AuditTrail: the office
            // rule, -1 as any action or area, and @UserID '' as any user. Otherwise the user must
            // equal the first element of UserXML row 1, or, for areas other than 16 and 17 with
            // that element empty, the PrimaryIds UID. Both date bounds are exclusive, so an entry
            // stamped exactly at @beginDate is dropped. CROSS APPLY drops entries whose UserXML
            // row 1 has no child element.
            commands.Add(@"ALTER PROCEDURE [dbo].[getAuditLog] 
						@beginDate datetime, 
						@endDate datetime,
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
            // Both procedure batches are sent as build 83, sub-step 0, with getAuditLogByVisitID
            // first in the list.
            RunCommands(conn, 83, 0, commands);
        }
    }
}
