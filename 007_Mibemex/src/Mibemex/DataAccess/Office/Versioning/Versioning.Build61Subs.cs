/*
 * Applies the schema upgrade steps for database build 61, as methods of the partial Versioning
 * class, each working on a connection the caller has already opened. Each step opens its own
 * transaction on that connection, runs its SQL commands in order and commits, or rolls back and
 * rethrows on any exception. build61Sub1 only stamps DatabaseVersion with version 61, subversion
 * 1. build61Sub2 creates a view that gives one office row per audit log entry, alters two
 * audit-log stored procedures, and only then stamps 61.2. The stamp runs inside the same
 * transaction as the schema changes, so it is recorded only when all of them succeed.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {

        #region Builds
        #region 61
        /// <summary>
        /// Version-only step: the UPDATE has no WHERE clause, so it rewrites Version and SubVersion
        /// on every row of DatabaseVersion. Both are written as string literals, '61' and '1'.
        /// </summary>
        private void build61Sub1(SqlConnection connection)
        {
            // The command has to be given this transaction. SqlClient refuses to run a command on
            // a connection that has a pending local transaction unless the command is enlisted in
            // it, and throws InvalidOperationException instead.
            SqlTransaction sqlTransaction = connection.BeginTransaction();
            string sqlCommandString = "UPDATE DatabaseVersion SET Version='61', SubVersion='1';";

            try
            {
                SqlCommand sqlCommand = new SqlCommand(sqlCommandString, connection, sqlTransaction);
                sqlCommand.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (Exception ex)
            {
                // Rollback undoes the version update, then the exception goes back to the caller,
                // so a failed step never looks like it succeeded.
                sqlTransaction.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Runs four statements on one SqlCommand inside one transaction: create the view, alter
        /// getAuditLog, alter getAuditLogByVisitID, stamp the version. Reusing the command keeps
        /// every statement enlisted in the same transaction. The view has to exist before
        /// getAuditLog is altered, because that procedure reads it.
        /// </summary>
        private void build61Sub2(SqlConnection connection)
        {
            SqlTransaction sqlTransaction = connection.BeginTransaction();
            // CROSS APPLY over OfficeXML.nodes('/table/row') yields one output row per row
            // element. For example, a LogMasterID of 7 whose OfficeXML holds rows with OfficeID A
            // and B gives (7, A) and (7, B). A row element without OfficeID gives a NULL OfficeID,
            // and an entry with no row elements gives no output at all. SQL Server requires CREATE
            // VIEW to be the only statement in its batch, which is why it is run by itself.
            string sqlCommandString =
                    @"CREATE VIEW [dbo].[vwAuditLogMasterCrossOffice] AS 
                            SELECT LogMasterID,
                             AT.value('(OfficeID/text())[1]','varchar(50)') as OfficeID
                            FROM
                              AuditTrail CROSS APPLY
                              OfficeXML.nodes('/table/row') AS foo(AT)";
            try
            {
                // The command is built with the transaction, and the later statements reuse it by
                // changing CommandText.
                SqlCommand sqlCommand = new SqlCommand(sqlCommandString, connection, sqlTransaction);
                sqlCommand.ExecuteNonQuery();

                // getAuditLog is altered after the view is created and before getAuditLogByVisitID
                // is altered, inside the same transaction. With VisitIDs set it only hands off to
                // getAuditLogByVisitID, and with VisitIDs empty or null it runs its own query that
                // reads vwAuditLogMasterCrossOffice. The office filter keeps rows whose OfficeXML
                // has no OfficeID, and otherwise matches every OfficeID the view returns for the
                // log against the temp table of requested offices. The OPENXML call reads
                // officeID as an element because of flag 2, so @officeID must be shaped like
                // table/row/officeID. A UserID of '' and an actionID or areaID of -1 each mean no
                // filter on that column. Both date bounds are exclusive.
                sqlCommand.CommandText =
                    @"ALTER PROCEDURE [dbo].[getAuditLog] 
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
                                            --Drop the office ID parameter into a temp table. Temp table will hold the IDs of queried offices
                                            SELECT * INTO #tmpOffices FROM (
                                                SELECT officeID as officeID FROM OPENXML (@DocHandle, '/table/row', 2)
                                                WITH (officeID nvarchar(50))) as OfficeID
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
                                            WHERE 
                                            (@UserID='' or @UserID=UserXML.value('(table/row[1]/UserID[1]/text())[1]','nvarchar(50)')) 
                                            and (@actionID=-1 or @actionID = ActionID) 
                                            and (@areaID=-1 or AreaID=@areaID) 
                                            and (OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null
                                                    --Query against the temp table and AuditLog-OfficeID view to find logs that belong to the queried offices.
                                                    or Exists(SELECT 1 FROM #tmpOffices WHERE officeID IN (SELECT OfficeID FROM vwAuditLogMasterCrossOffice vwo WHERE vwo.LogMasterID = AT.LogMasterID))
                                                )
                                            and (@VisitIDs='' or @VisitIDs is null or AT.LogMasterID in (Select LogMasterID from vwAuditLogMasterCrossVisit where VisitID in (Select * from SplitStrings_CTE(@VisitIDs,','))))
                                            and[timestamp]>@beginDate and [timestamp]<@endDate 
                                            order by AffectedIds.value('(table/row[1]/revision[1]/text())[1]','nvarchar(255)'),AffectedIds.value('(table/row[1]/visitID[1]/text())[1]','nvarchar(255)'),[timestamp]
                                        END";
                // ALTER PROCEDURE fails if getAuditLog does not already exist. Any failure here
                // rolls back the view created above as well.
                sqlCommand.ExecuteNonQuery();

                // getAuditLogByVisitID first copies into #auditLog every entry that passes only
                // two filters. The office filter checks just the first OfficeID in OfficeXML
                // against the offices in @officeID, or accepts entries that have no OfficeID. The
                // visit filter uses vwAuditLogMasterCrossVisit when @VisitIDs is set. Date, user,
                // action and area are not checked at this stage. They are applied only in the
                // final SELECT, so history pulled in by the expansion loop is filtered the same
                // way. If @officeID holds no rows, only entries without an OfficeID pass the first
                // filter.
                sqlCommand.CommandText =
                    @"ALTER PROCEDURE [dbo].[getAuditLogByVisitID] 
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
                // When @VisitIDs is set, the stored procedure keeps expanding #auditLog. Example:
                // @VisitIDs='V1' and an entry with AreaID 1 and ActionID 6 whose AffectedIds rows
                // are officeID O2, visitID V1, visitID V9, with timestamp T. Row 2 is in the list,
                // so V9 becomes visitToAdd, O2 becomes officeIDToUse and T becomes sentDate. The
                // loop then inserts the V9 entries whose first OfficeID is O2, or which have none,
                // timestamped at or before T. All IDs already in #auditLog are marked as searched
                // first, so the next pass looks only at newly added entries. The loop stops when a
                // pass finds nothing to add.
                sqlCommand.ExecuteNonQuery();

                // The stamp comes last in the transaction. If any earlier statement throws,
                // rollback leaves DatabaseVersion at its previous value, and the view and both
                // procedures also stay as they were.
                sqlCommand.CommandText = "UPDATE DatabaseVersion SET Version='61', SubVersion='2';";
                sqlCommand.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (Exception ex)
            {
                // SQL Server DDL is transactional, so this rollback also removes the view and
                // undoes any procedure ALTER that has already run.
                sqlTransaction.Rollback();
                throw ex;
            }
        }
        #endregion
        #endregion
    }
}
