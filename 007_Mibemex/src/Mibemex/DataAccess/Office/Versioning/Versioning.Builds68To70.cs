/*
 * Applies database upgrade steps that change schema, data and stored procedures, each on a
 * caller-supplied connection that must already be open for BeginTransaction to succeed. Each
 * method opens its own transaction and runs its statements through one SqlCommand, swapping only
 * its CommandText. It then writes its own Version and SubVersion into DatabaseVersion as the last
 * statement of that same transaction. The recorded version therefore advances only when every
 * statement of the step succeeds. On any exception the step rolls back and rethrows, leaving both
 * data and version as they were.
 */
using System;
using System.Linq;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Gives the Specialty column of both Specialties and ReportOptions the type varchar(255)
        /// and records version 68, subversion 0, all in one transaction.
        /// </summary>
        private void build68(System.Data.SqlClient.SqlConnection connection)
        {
            // Every command on this connection must carry this transaction; SqlClient rejects
            // commands on a connection with a pending local transaction unless the command is
            // enlisted in it.
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();

            string sql = "ALTER TABLE dbo.Specialties ALTER COLUMN Specialty VARCHAR(255);";
            
            try
            {
                // This command object is reused for each later statement by changing CommandText,
                // so the connection and transaction set here stay bound to all of them.
                System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(sql, connection, transaction);
                insertCommand.ExecuteNonQuery();

                insertCommand.CommandText = "ALTER TABLE dbo.ReportOptions ALTER COLUMN Specialty varchar(255);";
                insertCommand.ExecuteNonQuery();

                // The version stamp is written last, so it is committed only if both ALTER
                // statements above succeeded.
                insertCommand.CommandText = "UPDATE DatabaseVersion SET Version='68', SubVersion='0';";
                insertCommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception error)
            {
                // SQL Server DDL is transactional, so rolling back also undoes any ALTER TABLE
                // that already ran before the failure.
                transaction.Rollback();
                throw error;
            }
        }

        /// <summary>
        /// Applies to visits dated on or after a fixed cutoff: removes their teaching-physician
        /// rows, appends an asterisk to the teaching codes GC and GE, and records version 69,
        /// subversion 1.
        /// </summary>
        private void build69Sub1(System.Data.SqlClient.SqlConnection connection)
        {
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();

            // In this T-SQL DELETE form, rows are removed only from VisitTeachingPhysician (alias
            // tp); VisitMaster is joined only to filter by visit date, so visits before the cutoff
            // keep their rows.
            string sql = @"DELETE tp
                           FROM VisitTeachingPhysician tp
                           JOIN VisitMaster vm on vm.visitid = tp.visitid
                           WHERE vm.VisitDate >= '2019-01-01 00:00:00.000'";

            try
            {
                System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(sql, connection, transaction);
                insertCommand.ExecuteNonQuery();

                // Only rows whose code is exactly 'GC' match, so a row already holding 'GC*' is
                // skipped and a rerun does not produce 'GC**'. For example, 'GC' becomes 'GC*' and
                // 'GC*' stays as it is.
                insertCommand.CommandText = @"UPDATE VisitMaster Set TeachingCode = 'GC*'
                                      WHERE TeachingCode = 'GC' and VisitDate >= '2019-01-01 00:00:00.000'";
                insertCommand.ExecuteNonQuery();
                // Same rule for 'GE', which becomes 'GE*' only for visits on or after the cutoff.
                insertCommand.CommandText = @"UPDATE VisitMaster Set TeachingCode = 'GE*'
                                      WHERE TeachingCode = 'GE' and VisitDate >= '2019-01-01 00:00:00.000'";
                insertCommand.ExecuteNonQuery();
                insertCommand.CommandText = @"UPDATE DatabaseVersion SET Version='69', SubVersion='1';";
                insertCommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception error)
            {
                transaction.Rollback();
                throw error;
            }
        }

        /// <summary>
        /// Sets historyElementValue to 1 for HistoryItemID 1 through 8, and records version 70,
        /// subversion 0.
        /// </summary>
        private void build70(System.Data.SqlClient.SqlConnection connection)
        {
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();

            // BETWEEN includes both ends, so items 1 and 8 are affected. A non-null value becomes
            // 1 and NULL stays NULL; for example, item 3 with value 0 becomes 1, while item 9 is
            // untouched.
            string sql = @"UPDATE VisitHistory 
                           SET historyElementValue = 1 
                           WHERE (HistoryItemID BETWEEN 1 and 8) and historyElementValue is not null";

            try
            {
                System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(sql, connection, transaction);
                insertCommand.ExecuteNonQuery();
                insertCommand.CommandText = @"UPDATE DatabaseVersion SET Version='70', SubVersion='0';";
                insertCommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception error)
            {
                transaction.Rollback();
                throw error;
            }
        }
        
        /// <summary>
        /// Redefines the stored procedures getAuditLog and getAuditLogByVisitID with ALTER
        /// PROCEDURE, so both must already exist, and records version 70, subversion 1 in the same
        /// transaction.
        /// </summary>
        private void build70Sub1(System.Data.SqlClient.SqlConnection connection)
        {
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();

            // getAuditLog hands the whole request to getAuditLogByVisitID whenever the @VisitIDs
            // list has any rows, passing every parameter through. Otherwise it returns, in one
            // query, AuditTrail rows joined to their AuditedXML document and AuditTrailReason
            // text. LEFT JOINs keep audit rows that have no document or reason.
            string sql = @"ALTER PROCEDURE [dbo].[getAuditLog] 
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
                                                  ,AXML.[Document]
                                                  ,AXML.[XMLVersion]
                                                  ,AXML.[diff]
                                                  ,AXML.[checksum] as AXMLCheckSum
                                                  ,AXML.[Columns] as AXMLColumns
                                                  ,ATR.[Reason]
                                                  ,ATR.[checksum] as ATRCheckSum
                                                  ,ATR.[Columns] as ATRColumns 
                                            FROM [dbo].[AuditTrail] AT
                                            LEFT JOIN AuditedXML AXML
                                            ON AT.AuditedXMLID = AXML.AuditedXMLID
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
                                        END";

            try
            {
                // In the getAuditLog query, an empty @UserID, or -1 for action or area, disables
                // that filter. The user matches the first child of the first UserXML row; outside
                // areas 16 and 17, when that value is null, it matches the PrimaryIds UID instead.
                // CROSS APPLY drops rows whose UserXML has no such node. Rows without an OfficeID
                // in OfficeXML always pass the office test. Other rows need an office from
                // @officeID in vwAuditLogMasterCrossOffice, so an empty list excludes them.
                // Timestamps must lie strictly between the two dates.
                System.Data.SqlClient.SqlCommand insertCommand = new System.Data.SqlClient.SqlCommand(sql, connection, transaction);
                insertCommand.ExecuteNonQuery();

                // getAuditLogByVisitID copies the visit IDs into #tmpVisitIDs, which grows as the
                // search runs, then fills #auditLog with rows that pass the office test. With no
                // visits given, the visit test is skipped. Given visits, it loops over unsearched
                // AreaID 1, ActionID 6 rows and takes the other visit ID from AffectedIds. That is
                // row 3 if row 2's visit is already tracked or equals the PrimaryIds UID,
                // otherwise row 2. It adds rows for that visit stamped at or before the source
                // row, for its office or with no office.
                insertCommand.CommandText = @"ALTER PROCEDURE [dbo].[getAuditLogByVisitID] 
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
                              ,AXML.[Document]
                              ,AXML.[XMLVersion]
                              ,AXML.[diff]
                              ,AXML.[checksum] as AXMLCheckSum
                              ,AXML.[Columns] as AXMLColumns
                              ,ATR.[Reason]
                              ,ATR.[checksum] as ATRCheckSum
                              ,ATR.[Columns] as ATRColumns
                              INTO #auditLog
                        FROM [dbo].[AuditTrail] AT
                        LEFT JOIN AuditedXML AXML
                        ON AT.AuditedXMLID = AXML.AuditedXMLID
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
					                          ,AXML.[Document]
					                          ,AXML.[XMLVersion]
					                          ,AXML.[diff]
					                          ,AXML.[checksum] as AXMLCheckSum
					                          ,AXML.[Columns] as AXMLColumns
					                          ,ATR.[Reason]
					                          ,ATR.[checksum] as ATRCheckSum
					                          ,ATR.[Columns] as ATRColumns
			                            FROM [dbo].[AuditTrail] AT
				                        LEFT JOIN AuditedXML AXML
				                        ON AT.AuditedXMLID = AXML.AuditedXMLID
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
					            ,[Document]
					            ,[XMLVersion]
					            ,[diff]
					            , AXMLCheckSum
					            ,AXMLColumns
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
                        DROP TABLE #tmpVisitIDs";

                // The @tblVisitsToAdd table is declared inside the loop, but T-SQL keeps table
                // variables for the whole batch, so the DELETE empties it for the next pass. Each
                // pass marks every current LogMasterID as searched, and the loop stops once a pass
                // finds no unsearched qualifying row. Dates, user, action and area are filtered
                // only after this expansion, so the search may follow older links while returning
                // only in-range rows. ROW_NUMBER keeps one arbitrary row per LogMasterID.
                insertCommand.ExecuteNonQuery();
                // Stamps version 70, subversion 1 in the same transaction as both procedure
                // changes.
                insertCommand.CommandText = @"UPDATE DatabaseVersion SET Version='70', SubVersion='1';";
                insertCommand.ExecuteNonQuery();
                transaction.Commit();

            }
            catch (Exception error)
            {
                // Rolling back restores both previous procedure definitions and the previous
                // version row together.
                transaction.Rollback();
                throw error;
            }
        }
    }
}
