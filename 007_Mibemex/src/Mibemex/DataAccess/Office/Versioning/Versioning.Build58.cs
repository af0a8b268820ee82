/*
 * Upgrades the database to version 58 by redefining two existing stored procedures that read the
 * audit trail, all inside one transaction on the given connection. build58 runs three statements
 * in order on a single SqlCommand: it alters getAuditLog, then alters getAuditLogByVisitID, then
 * writes 58.0 into DatabaseVersion. After the change, getAuditLog hands any request that names
 * visit IDs to getAuditLogByVisitID, which gathers the entries of related visits before it
 * filters. Any failure rolls back all three steps and rethrows, so the version number moves only
 * when both procedure bodies are in place.
 */
using System;
using System.Linq;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// 20230922 Adding Show History
        /// </summary>
        private void build58(SqlConnection connection)
        {
            // The connection must already be open. Every command below is enlisted in this
            // transaction.
            SqlTransaction transaction = connection.BeginTransaction();
            // getAuditLog keeps its parameter list but now branches. A non-empty @VisitIDs is
            // forwarded unchanged to getAuditLogByVisitID; otherwise the procedure filters
            // AuditTrail directly. On that direct path the date bounds are exclusive, and an empty
            // @UserID or an @actionID or @areaID of -1 matches everything. @officeID is an XML
            // document whose /table/row/officeID values form the allowed office list, and rows
            // with no OfficeID in OfficeXML always pass the office test. Results are ordered by
            // AffectedIds revision, then visitID, then timestamp.
            string sql = @"ALTER PROCEDURE [dbo].[getAuditLog] 
                                @beginDate datetime, 
                                @endDate datetime,
                                @UserID nvarchar(50),
                                @actionID int,
                                @areaID int,
                                @officeID ntext,
                                @VisitIDs nvarchar(max)
                            AS 
                                SET NOCOUNT ON;
                                DECLARE @DocHandle int
                                EXEC sp_xml_preparedocument @DocHandle OUTPUT, @officeID
                            
                            IF @VisitIDs <> '' AND @VisitIDs is not null
                            BEGIN
                            	EXEC getAuditLogByVisitID @beginDate = @beginDate, @endDate = @endDate, @UserID = @UserID, @actionID = @actionID, @areaID = @areaID, @officeID = @officeID, @VisitIDs = @VisitIDs
                            END
                            ELSE
                            BEGIN
                            	SELECT *
                            	FROM [dbo].[AuditTrail] where [timestamp]>@beginDate and [timestamp]<@endDate and (@UserID=UserXML.value('(table/row[1]/UserID[1]/text())[1]','nvarchar(50)') or @UserID='') 
                            	and (OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') IN (
                            	SELECT officeID FROM OPENXML (@DocHandle, '/table/row', 2)
                            	WITH (officeID nvarchar(50))) or OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null) 
                            	and (@actionID = ActionID or @actionID=-1) 
                            	and (AreaID=@areaID or @areaID=-1) 
                            	and (@VisitIDs='' or @VisitIDs is null or LogMasterID in (Select LogMasterID from vwAuditLogMasterCrossVisit where VisitID in (Select * from SplitStrings_CTE(@VisitIDs,','))))
                            	order by AffectedIds.value('(table/row[1]/revision[1]/text())[1]','nvarchar(255)'),AffectedIds.value('(table/row[1]/visitID[1]/text())[1]','nvarchar(255)'),[timestamp]
                            END";

            // ALTER PROCEDURE requires both procedures to already exist in the database. If either
            // is missing, the command throws and everything is rolled back.
            try
            {
                // One command object is reused for all three statements, and only CommandText
                // changes, so each statement keeps the same connection and transaction.
                SqlCommand cmd = new SqlCommand(sql, connection, transaction);
                cmd.ExecuteNonQuery();

                // getAuditLogByVisitID first copies into #auditLog every AuditTrail row that
                // matches the office list and the requested visits. The date, user, action and
                // area filters are applied only in the final SELECT, so linked entries outside the
                // date range can still lead to further visits. When visits were given, the
                // procedure then repeats a pass: each unsearched row with AreaID 1 and ActionID 6
                // yields another visit ID, an office and a timestamp. Those visits are appended to
                // @VisitIDs, and their AuditTrail rows for that office, or with no office, up to
                // that timestamp are added to #auditLog. The loop stops when a pass finds no such
                // rows.
                cmd.CommandText = @"ALTER PROCEDURE [dbo].[getAuditLogByVisitID] 
                                        @beginDate datetime, 
                                        @endDate datetime,
                                        @UserID nvarchar(50),
                                        @actionID int,
                                        @areaID int,
                                        @officeID ntext,
                                        @VisitIDs nvarchar(max)
                                    AS 
                                        SET NOCOUNT ON;
                                        DECLARE @DocHandle int
                                        EXEC sp_xml_preparedocument @DocHandle OUTPUT, @officeID
                                    --MAIN SECTION!!!!
                                    SELECT * INTO #auditLog
                                    FROM [dbo].[AuditTrail]
                                    where (OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') IN (
                                    SELECT officeID FROM OPENXML (@DocHandle, '/table/row', 2)
                                    WITH (officeID nvarchar(50))) or OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null) 
                                    and (@VisitIDs='' or @VisitIDs is null or LogMasterID in (Select LogMasterID from vwAuditLogMasterCrossVisit where VisitID in (Select * from SplitStrings_CTE(@VisitIDs,','))))
                                    order by AffectedIds.value('(table/row[1]/revision[1]/text())[1]','nvarchar(255)'),AffectedIds.value('(table/row[1]/visitID[1]/text())[1]','nvarchar(255)'),[timestamp]
                                    
                                    --if this is a 'Show History' not an Admin Panel > Audit Log request then try to add full history for received visits
                                    IF @VisitIDs <> '' AND @VisitIDs is not null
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
                                    				WHEN AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)') in (Select * from SplitStrings_CTE(@VisitIDs,',')) THEN -- we want the OTHER visit ID, not the current office's visit ID..
                                    					AffectedIds.value('(table/row[3]/visitID[1]/text())[1]','nvarchar(50)')
                                    				WHEN AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)') = PrimaryIds.value('(table/row[1]/UID[1]/text())[1]','nvarchar(50)') THEN
                                    					AffectedIds.value('(table/row[3]/visitID[1]/text())[1]','nvarchar(50)')
                                    				ELSE
                                    					AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)')
                                    			END,
                                    			officeIDToUse = AffectedIds.value('(table/row[1]/officeID[1]/text())[1]','nvarchar(50)'),
                                    			sentDate = [timestamp]
                                    		FROM #auditLog
                                    		WHERE LogMasterID not in (SELECT logID FROM @tblLogsAlreadySearched)
                                    		AND AreaID = 1 AND ActionID = 6
                                    
                                    		IF NOT EXISTS (SELECT * FROM @tblVisitsToAdd)
                                    		BEGIN
                                    			SET @continueLooping = 0 --if above yields no results, stop looping..
                                    		END
                                    
                                    		IF @continueLooping = 1
                                    		BEGIN
                                    			SELECT @VisitIDs = @VisitIDs + ',' + visitToAdd
                                    			FROM @tblVisitsToAdd
                                    			--WHERE visitToAdd not in (Select * from SplitStrings_CTE(@VisitIDs,',')) --this saves space, but Generate Tree View is 20-30 ms faster without this

                                    			INSERT INTO @tblLogsAlreadySearched
                                    			SELECT LogMasterID FROM #auditLog
                                    			--WHERE LogMasterID not in (SELECT logID FROM @tblLogsAlreadySearched) --this saves space, but Generate Tree View is 20-30 ms faster without this
                                    			
                                    			WHILE (SELECT COUNT(*) FROM @tblVisitsToAdd) > 0
                                    			BEGIN
                                    				DECLARE @officeIDToUse varchar(50) = '', @visitToAdd varchar(50) = '', @sentDate datetime = null
                                    				SELECT TOP 1 @officeIDToUse = officeIDToUse, @visitToAdd = visitToAdd, @sentDate = sentDate
                                    				FROM @tblVisitsToAdd
                                    
                                    				INSERT INTO #auditLog
                                    				SELECT * FROM [dbo].[AuditTrail]
                                    				WHERE ((OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') = @officeIDToUse AND @officeIDToUse <> '') or OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null)
                                    				and (LogMasterID in (Select LogMasterID from vwAuditLogMasterCrossVisit where VisitID = @visitToAdd AND @visitToAdd <> ''))
                                    				and ([timestamp] <= @sentDate AND @sentDate is not null) --do not list any visit changes after it was sent to this office..
                                    				order by AffectedIds.value('(table/row[1]/revision[1]/text())[1]','nvarchar(255)'),AffectedIds.value('(table/row[1]/visitID[1]/text())[1]','nvarchar(255)'),[timestamp]
                                    				DELETE FROM @tblVisitsToAdd WHERE (visitToAdd = @visitToAdd OR (visitToAdd is null AND @visitToAdd is null)) AND (officeIDToUse = @officeIDToUse OR (officeIDToUse is null AND @officeIDToUse is null))
                                    			END --while loop through visits to add
                                    		END --if
                                    	END --while
                                    END
                                    
                                    SELECT * FROM #auditLog
                                    where [timestamp]>@beginDate and [timestamp]<@endDate
                                    and (@UserID=UserXML.value('(table/row[1]/UserID[1]/text())[1]','nvarchar(50)') or @UserID=UserXML.value('(table/row[1]/UID[1]/text())[1]','nvarchar(50)') or @UserID='')
                                    and (@actionID = ActionID or @actionID=-1) 
                                    and (AreaID=@areaID or @areaID=-1) 
                                    order by [timestamp]
                                    DROP TABLE #auditLog";
                // Example: with @VisitIDs 'A', take a qualifying row whose AffectedIds row 1 has
                // officeID 'X', row 2 has visitID 'A' and row 3 has visitID 'B'. It picks 'B',
                // because row 2 is already requested. @VisitIDs becomes 'A,B', and visit B's
                // entries for office X stamped no later than that row are added. Every LogMasterID
                // then in #auditLog is marked as searched, so the next pass looks only at the
                // newly added rows. The final SELECT also accepts a user match on UID, sorts by
                // timestamp only and drops the temp table.
                cmd.ExecuteNonQuery();

                //update db version
                cmd.CommandText = "UPDATE DatabaseVersion SET Version='58', SubVersion='0';";
                // The UPDATE has no WHERE clause, so every row of DatabaseVersion is set to 58.0.
                // It runs last so the version changes only if both ALTERs succeeded.
                cmd.ExecuteNonQuery();

                // Only here do the procedure changes and the version update become permanent,
                // together.
                transaction.Commit();
            }
            catch (Exception e)
            {
                // Rollback undoes whichever ALTERs already ran, leaving both procedures and the
                // version as they were before.
                transaction.Rollback();
                // After the rollback the exception is passed on, so the caller sees that the
                // upgrade to 58 failed.
                throw e;
            }
        }
    }
}
