/*
 * Moves the database schema from version 57.1 through sub-versions 2, 3 and 4 by running T-SQL
 * batches that redefine stored procedures and rebuild foreign keys. Each method opens a
 * transaction on the caller's connection and runs every batch through one SqlCommand bound to that
 * transaction. It then writes its own sub-version into DatabaseVersion and commits. On any
 * exception it rolls back and rethrows, so a failed step leaves both the procedures and the
 * recorded version unchanged. The methods share no fields, only the connection, which must already
 * be open and have no pending transaction.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Replaces six stored procedures (lockout check, failed-login counting, audit-prep sync,
        /// reference nulling, fee schedule copy and replace, audit log query) and records version
        /// 57.2. All six ALTERs and the version write share one transaction, so a later ALTER that
        /// fails also undoes the earlier ones.
        /// </summary>
        private void build57Sub2(SqlConnection connection)
        {
            // BeginTransaction runs before the try, so if it throws (closed connection, or a
            // transaction already pending) there is nothing to roll back and the exception goes
            // straight to the caller.
            SqlTransaction tran = (SqlTransaction) connection.BeginTransaction();
            // The lockout check reads the AttemptsLimit preference and counts the user as locked
            // only if LockedOut=1 and UnlockTime is still in the future. When the user is not
            // locked, or the limit is negative, it clears the lockout fields once UnlockTime has
            // passed or the last failure is over a day old, and it returns 0. Otherwise it returns
            // 1. Example: with LockedOut=1 and UnlockTime five minutes ahead it returns 1, and six
            // minutes later it resets the row and returns 0.
            string sql =("ALTER PROCEDURE [dbo].[CheckUserLockedOut] \r\n"
                                        + "                                        @UserID varchar(50)\r\n"
                                        + "                                    AS \r\n"
                                        + "                                        SET NOCOUNT OFF;\r\n"
                                        + "                                        declare @TimeoutNum int;\r\n"
                                        + "                                        declare @FailureLimit int;\r\n"
                                        + "                                        declare @locked int;\r\n"
                                        + "                                        declare @CurrentUTCDate datetime;\r\n"
                                        + "                                        declare @UnlockTime datetime;\r\n"
                                        + "                                        declare @LastFailedLogin datetime;\r\n"
                                        + "                                        select @TimeoutNum=CONVERT(int,PreferenceValue) from Preferences where PreferenceName='AccountUnlockTime';\r\n"
                                        + "                                        select @FailureLimit=CONVERT(int,PreferenceValue) from Preferences where PreferenceName='AttemptsLimit';\r\n"
                                        + "                                        set @CurrentUTCDate=GETUTCDATE();\r\n"
                                        + "                                        select @locked= COUNT(*) from Users u  where (u.LockedOut=1 and u.UnlockTime > @CurrentUTCDate)  and u.UserID=@UserID;\r\n"
                                        + "                                        select @UnlockTime=UnlockTime,@LastFailedLogin=LastFailedLogin from Users where UserID=@UserID;\r\n"
                                        + "                                        if(@locked<1 or @FailureLimit <0)\r\n"
                                        + "\t\t                                    begin\r\n"
                                        + "\t\t\t                                    if(@UnlockTime<@CurrentUTCDate or @LastFailedLogin< DATEADD(day,-1,getutcdate()))\r\n"
                                        + "\t\t\t\t                                    begin\r\n"
                                        + "\t\t\t\t\t                                    update Users set LockedOut=0, FailedLogins=0,LastFailedLogin=null,UnlockTime=null where UserID=@UserID;\r\n"
                                        + "\t\t\t\t                                    end\r\n"
                                        + "\t\t\t\t                                    select cast(0 as bit);\r\n"
                                        + "\t\t                                    end\r\n"
                                        + "                                        else\r\n"
                                        + "\t\t                                    begin\r\n"
                                        + "\t\t\t                                    select cast(1 as bit);\r\n"
                                        + "\t\t                                    end");

            // Every statement from here on runs inside the try, so a failure in any batch reaches
            // the rollback below.
            try
            {
                // The command must carry the transaction, because SqlClient refuses to run a
                // command without it on a connection that has a pending local transaction. The
                // same command object is reused for each later batch by swapping CommandText.
                SqlCommand cmd = new SqlCommand(sql, connection, tran);
                // ALTER PROCEDURE has to be the only statement in its batch, so each procedure is
                // sent as its own ExecuteNonQuery call.
                cmd.ExecuteNonQuery();
                // The audit-prep query returns an office's VisitAuditPrep rows where the row
                // itself, or any joined patient, provider, payor or fee schedule, changed after
                // @RevDate. A null @RevDate returns every row. The reported RevisionDate is the
                // latest of the six dates, built with a VALUES row constructor, and MAX skips
                // NULLs from unmatched left joins. Example: if only the payor changed after
                // @RevDate, the row is returned and its RevisionDate is the payor's date.
                sql = ("ALTER PROCEDURE [dbo].[getAuditPrep] \r\n"
                       + "                                            @RevDate datetime, \r\n"
                       + "                                            @officeID varchar(50)\r\n"
                       + "                                        AS \r\n"
                       + "\r\n"
                       + "                                            SET NOCOUNT ON;\r\n"
                       + "                                            SELECT v.[VisitAuditPrepID]\r\n"
                       + "                                              ,v.[PatientID]\r\n"
                       + "                                              ,v.[AttendingProviderID]\r\n"
                       + "                                              ,v.[RequestingProviderID]\r\n"
                       + "                                              ,v.[UserID]\r\n"
                       + "                                              ,v.[VisitDate]\r\n"
                       + "                                              ,v.[FeeScheduleID]\r\n"
                       + "                                              ,v.[PayorID]\r\n"
                       + "                                              ,v.[Notes]\r\n"
                       + "                                              ,v.[OfficeID]\r\n"
                       + "                                              ,v.[PatientStatus]\r\n"
                       + "                                              ,v.[RVUFacility]\r\n"
                       + "                                              ,v.[Procedures]\r\n"
                       + "                                              ,v.[Modifiers]\r\n"
                       + "                                              ,v.[Diagnosis]\r\n"
                       + "                                              ,v.[NoteMacros]\r\n"
                       + "                                              ,v.[AuditedDocumentID]\r\n"
                       + "                                              ,(SELECT Max(vals) \r\n"
                       + "                                           FROM (VALUES (v.RevisionDate), (a.RevisionDate), (r.RevisionDate),(pa.RevisionDate),(f.RevisionDate),(p.RevisionDate)) AS value(vals)) as RevisionDate\r\n"
                       + "                                              ,v.[Revision]\r\n"
                       + "                                          FROM VisitAuditPrep v left join Patients p on p.PatientID=v.PatientID and p.OfficeID=v.OfficeID\r\n"
                       + "                                          left join ProvidersAttending a on a.ProviderID=v.AttendingProviderID and a.OfficeID=v.OfficeID\r\n"
                       + "                                          left join ProvidersRequesting r on r.ProviderID=v.RequestingProviderID and r.OfficeID=v.OfficeID\r\n"
                       + "                                          left join Payors pa on pa.PayorID=v.PayorID and pa.OfficeID=v.OfficeID\r\n"
                       + "                                          left join FeeSchedules f on f.FeeScheduleID=v.FeeScheduleID and f.OfficeID=v.OfficeID\r\n"
                       + "                                          where v.OfficeID=@officeID and (v.RevisionDate > @RevDate or p.RevisionDate>@RevDate or a.RevisionDate>@RevDate or r.RevisionDate>@RevDate or pa.RevisionDate>@RevDate or f.RevisionDate>@RevDate or @RevDate is null)");
                // Replaces the procedure text only; the result set shape that callers read is
                // defined inside the SQL above.
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // The failed-login procedure runs only when AttemptsLimit is above 0. The counter
                // is incremented if the previous failure was within the last day, and otherwise it
                // restarts at 1. A NULL LastFailedLogin makes the comparison unknown, so it also
                // restarts at 1. Each failure pushes UnlockTime forward by AccountUnlockTime
                // seconds. Example: with a limit of 3 and two failures earlier today, the next
                // call sets FailedLogins to 3, sets LockedOut to 1 and returns 1. With the limit
                // at 0 or below, it only clears LastFailedLogin and returns 0.
                sql = ("ALTER PROCEDURE [dbo].[UpdateFailedLogins] \r\n"
                       + "                            @UserID varchar(50)\r\n"
                       + "                        AS \r\n"
                       + "                            SET NOCOUNT OFF;\r\n"
                       + "                            DECLARE @LockoutTime int;\r\n"
                       + "                            declare @FailedLogins int;\r\n"
                       + "                            declare @FailureLimit int;\r\n"
                       + "                            declare @LastFailedLogin datetime;\r\n"
                       + "                            declare @unlockTime datetime;\r\n"
                       + "                            declare @increment int;\r\n"
                       + "                            set @increment=1;\r\n"
                       + "                            select @LockoutTime=CAST(PreferenceValue as int) from Preferences where PreferenceName='AccountUnlockTime';\r\n"
                       + "                            select @FailureLimit=CAST(PreferenceValue as int) from Preferences where PreferenceName='AttemptsLimit';\r\n"
                       + "                            select @LastFailedLogin=LastFailedLogin,@unlockTime=UnlockTime from Users where UserID=@UserID;\r\n"
                       + "\t                        if(@FailureLimit >0)\r\n"
                       + "\t\t                        begin\r\n"
                       + "\t\t\t                        if( @LastFailedLogin > DATEADD(day,-1,getutcdate()) )\r\n"
                       + "\t\t\t\t                        update Users set LastFailedLogin=getutcdate(), UnlockTime=DATEADD(SECOND,@LockoutTime,GETUTCDATE()),FailedLogins=FailedLogins+1,@FailedLogins=FailedLogins+1 where UserID=@UserID;\r\n"
                       + "\t\t\t                        else\r\n"
                       + "\t\t\t\t                        update Users set LastFailedLogin=getutcdate(), UnlockTime=DATEADD(SECOND,@LockoutTime,GETUTCDATE()),FailedLogins=1,@FailedLogins=1 where UserID=@UserID;\r\n"
                       + "\t\t\t                        if(@FailedLogins>=@FailureLimit)\r\n"
                       + "\t\t\t\t                        begin\r\n"
                       + "\t\t\t\t\t                        update Users set LockedOut=1 where UserID=@UserID;\r\n"
                       + "\t\t\t\t\t                        select cast(1 as bit);\r\n"
                       + "\t\t\t\t                        end\r\n"
                       + "\t\t\t                        else\r\n"
                       + "\t\t\t\t                        begin\r\n"
                       + "\t\t\t\t\t                        update Users set LockedOut=0 where UserID=@UserID;\r\n"
                       + "\t\t\t\t                        select cast(0 as bit);\r\n"
                       + "\t\t\t\t                        end\r\n"
                       + "\t\t                        end\r\n"
                       + "\t                        else\r\n"
                       + "\t\t                        begin\r\n"
                       + "\t\t\t                        update Users set LastFailedLogin=null where UserID=@UserID;\r\n"
                       + "\t\t\t                        select cast(0 as bit);\r\n"
                       + "\t\t                        end");
                // The UPDATE in that procedure assigns @FailedLogins in the same statement that
                // writes FailedLogins, so the lock decision uses the count just stored rather than
                // a second read.
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // The reference-nulling procedure lists, from INFORMATION_SCHEMA, every
                // foreign-key column that points at @TableName.@ColumnName, leaving out OfficeID
                // columns. It loops over them by identity number. Columns that are not nullable
                // are skipped, except in the two note-macro tables. In tables with an OfficeID
                // column, the matching value is set to NULL for that office only. Otherwise the
                // note-macro tables have their rows deleted and other tables are nulled by ID
                // alone. If no foreign keys match, MAX(num) sets @maxRow to NULL and the loop
                // never runs.
                sql = ("ALTER PROCEDURE [dbo].[sp_BeforeMangementRowDelete_Set_Null]\r\n"
                             + "                                             @ID varchar(255), --ID of the item to be set to null\r\n"
                             + "                                             @OfficeID varchar(50), --OfficeID of Office that said item belongs to\r\n"
                             + "                                             @TableName varchar(255), --name of the main table for this item (for example, an attending provider would need 'ProvidersAttending' passed in here)\r\n"
                             + "                                             @ColumnName varchar(255) --name of the column that holds the ID in the main table (in above example, 'ProviderID')\r\n"
                             + "                                            AS\r\n"
                             + "                                             SET NOCOUNT ON;\r\n"
                + "                \r\n"
                + "                \t                            DECLARE @temp TABLE\r\n"
                + "                \t                            (\r\n"
                + "                \t\t                            num int PRIMARY KEY IDENTITY(1,1),\r\n"
                + "                \t\t                            columnName varchar(50),\r\n"
                + "                \t\t                            tableName varchar(50)\r\n"
                + "                \t                            )\r\n"
                + "                \r\n"
                + "                \t                            INSERT INTO @temp\r\n"
                + "                \t                            SELECT DISTINCT kcu.COLUMN_NAME, kcu.TABLE_NAME\r\n"
                + "                \t                            FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as kcu\r\n"
                + "                \t                            left join (SELECT kcu1.TABLE_NAME as COLUMN_TABLE_ORIGIN, kcu1.COLUMN_NAME as COLUMN_REFERENTIAL_NAME, rc1.CONSTRAINT_NAME\r\n"
                + "                \t\t\t\t                            FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as kcu1\r\n"
                + "                \t\t\t\t                            join INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as rc1\r\n"
                + "                \t\t\t\t\t                            on kcu1.CONSTRAINT_NAME = rc1.UNIQUE_CONSTRAINT_NAME\r\n"
                + "                \t\t\t\t                            WHERE rc1.UNIQUE_CONSTRAINT_NAME is not null\r\n"
                + "                \t\t\t\t                            ) as rc_kcu\r\n"
                + "                \t\t                            on rc_kcu.CONSTRAINT_NAME = kcu.CONSTRAINT_NAME\r\n"
                + "                \t                            WHERE rc_kcu.COLUMN_TABLE_ORIGIN = @TableName\r\n"
                + "                \t\t                            AND rc_kcu.COLUMN_REFERENTIAL_NAME = @ColumnName\r\n"
                + "                \t\t                            AND kcu.COLUMN_NAME <> 'OfficeID'\r\n"
                + "                \r\n"
                + "                \t                            DECLARE @maxRow int = 1, @num int = 1;\r\n"
                + "                \t                            SELECT @maxRow=MAX(num) FROM @temp;\r\n"
                + "                \t                            while @num <= @maxRow\r\n"
                + "                \t                            BEGIN\r\n"
                + "                \t\t                            SELECT @ColumnName=columnName, @TableName=tableName FROM @temp WHERE num = @num;\r\n\r\n"
                + "\t\t\t\t\t\t                            IF EXISTS\r\n"
                + "\t\t\t\t\t\t\t                            (SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n"
                + "\t\t\t\t\t\t\t                            WHERE COLUMN_NAME = @ColumnName\r\n"
                + "\t\t\t\t\t\t\t                            AND TABLE_NAME = @TableName\r\n"
                + "\t\t\t\t\t\t\t                            AND (IS_NULLABLE = 'YES' OR TABLE_NAME = 'VisitNoteMacros' OR TABLE_NAME = 'VisitAuditPrepNoteMacros')\r\n"
                + "\t\t\t\t\t\t\t                            )\r\n"
                + "\t\t\t\t\t\t                            BEGIN\r\n\r\n"
                + "\t\t\t\t\t\t\t                            IF EXISTS\r\n"
                + "\t\t\t\t\t\t\t\t                            (SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n"
                + "\t\t\t\t\t\t\t\t                            WHERE COLUMN_NAME = 'OfficeID'\r\n"
                + "\t\t\t\t\t\t\t\t                            AND TABLE_NAME = @TableName\r\n"
                + "\t\t\t\t\t\t\t\t                            )\r\n"
                + "\t\t\t\t\t\t\t\t                            IF EXISTS(SELECT * FROM   INFORMATION_SCHEMA.COLUMNS WHERE  TABLE_NAME = @TableName AND COLUMN_NAME = 'Revision')\r\n"
                + "\t\t\t\t\t\t\t\t\t                            EXEC('UPDATE ' + @TableName + ' \r\n"
                + "                \t\t\t\t\t\t                            SET ' + @ColumnName + ' = NULL, RevisionDate=DATEADD(MILLISECOND,-DATEPART(millisecond, GETUTCDATE()),GETUTCDATE()), Revision=Revision+1 \r\n"
                + "                \t\t\t\t\t\t                            WHERE ' + @ColumnName + ' = ''' + REPLACE(@ID, '''', '''''') + ''' AND\r\n"
                + "                \t\t\t\t\t\t                            OfficeID = ''' + REPLACE(@OfficeID, '''', '''''') + '''');\r\n"
                + "                \t\t\t\t                            else\r\n"
                + "                \t\t\t\t\t                            EXEC('UPDATE ' + @TableName + ' \r\n"
                + "                \t\t\t\t\t\t                            SET ' + @ColumnName + ' = NULL \r\n"
                + "                \t\t\t\t\t\t                            WHERE ' + @ColumnName + ' = ''' + REPLACE(@ID, '''', '''''') + ''' AND\r\n"
                + "                \t\t\t\t\t\t                            OfficeID = ''' + REPLACE(@OfficeID, '''', '''''') + '''');\r\n"
                + "\t\t\t\t\t\t\t                            ELSE\r\n"
                + "\t\t\t\t\t\t\t\t                            IF @TableName = 'VisitNoteMacros'\r\n"
                + "\t\t\t\t\t\t\t\t\t                            EXEC('DELETE FROM ' + @TableName + ' \r\n"
                + "                \t\t\t\t\t\t                            WHERE ' + @ColumnName + ' = ''' + REPLACE(@ID, '''', '''''') + '''');\r\n"
                + "                \t\t\t\t                            else IF @TableName = 'VisitAuditPrepNoteMacros'\r\n"
                + "\t\t\t\t\t\t\t\t\t                            EXEC('DELETE FROM ' + @TableName + ' \r\n"
                + "                \t\t\t\t\t\t                            WHERE ' + @ColumnName + ' = ''' + REPLACE(@ID, '''', '''''') + '''');\r\n"
                + "\t\t\t\t\t\t\t\t                            ELSE\r\n"
                + "\t\t\t\t\t\t\t\t                            IF EXISTS(SELECT * FROM   INFORMATION_SCHEMA.COLUMNS WHERE  TABLE_NAME = @TableName AND COLUMN_NAME = 'Revision') \r\n"
                + "\t\t\t\t\t\t\t\t\t                            EXEC('UPDATE ' + @TableName + ' \r\n"
                + "                \t\t\t\t\t\t                            SET ' + @ColumnName + ' = NULL, RevisionDate=DATEADD(MILLISECOND,-DATEPART(millisecond, GETUTCDATE()),GETUTCDATE()), Revision=Revision+1 \r\n"
                + "                \t\t\t\t\t\t                            WHERE ' + @ColumnName + ' = ''' + REPLACE(@ID, '''', '''''') + '''');\r\n"
                + "                \t\t\t\t                            else\r\n"
                + "                \t\t\t\t                            EXEC('UPDATE ' + @TableName + ' \r\n"
                + "                \t\t\t\t\t\t                            SET ' + @ColumnName + ' = NULL \r\n"
                + "                \t\t\t\t\t\t                            WHERE ' + @ColumnName + ' = ''' + REPLACE(@ID, '''', '''''') + '''');\r\n"
                               + "\t\t\t\t\t\t                            END\r\n"
                               + "                \t\t                            SET @num = @num + 1;\r\n"
                               + "                \t                            END");
                // Inside that loop, @TableName and @ColumnName are overwritten with each
                // referencing table and column. @ID and @OfficeID have single quotes doubled
                // before being placed into the dynamic SQL. Where a Revision column exists,
                // Revision is bumped and RevisionDate is set to the current UTC time with its
                // milliseconds subtracted. Example: 12:00:00.437 becomes 12:00:00.000.
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // The fee schedule copy inserts one FeeSchedules header under @newFeeScheduleID
                // for the target office, with Revision 1. It then copies every FeeScheduleData row
                // of the old schedule under the new ID. The header lookup matches only on
                // FeeScheduleID, and if no header matches, no header is inserted but the data rows
                // are still copied.
                sql = "ALTER PROCEDURE [dbo].[CopyFeeSchedule]\r\n"
                        + "                                    @baseOfficeID varchar(50),\r\n"
                        + "                                    @targetOfficeID varchar(50),\r\n"
                        + "                                    @newFeeScheduleID varchar(50),\r\n"
                        + "                                    @oldFeeScheduleID varchar(50)\r\n"
                        + "                                AS\r\n"
                        + "                                    INSERT INTO FeeSchedules (FeeScheduleID, OfficeID, FeeScheduleName, Revision, RevisionDate)\r\n"
                        + "                                    SELECT @newFeeScheduleID as FeeScheduleID, @targetOfficeID as OfficeID, fs.FeeScheduleName, 1 as Revision, GETUTCDATE() as RevisionDate\r\n"
                        + "                                    FROM FeeSchedules as fs\r\n"
                        + "                                    WHERE FeeScheduleID = @oldFeeScheduleID\r\n"
                        + "                                    \r\n"
                        + "                                    INSERT INTO FeeScheduleData (FeescheduleID, Code, FacilityFee, FacilityPERVU, FacilityTotalRVU, MalpracticeRVU, Modifier, NonFacilityFee, NonFacilityPERVU, NonFacilityTotalRVU, WorkRVU)\r\n"
                        + "                                    SELECT @newFeeScheduleID as FeescheduleID, fsd.Code, fsd.FacilityFee, fsd.FacilityPERVU, fsd.FacilityTotalRVU, fsd.MalpracticeRVU, fsd.Modifier, fsd.NonFacilityFee, fsd.NonFacilityPERVU, fsd.NonFacilityTotalRVU, fsd.WorkRVU\r\n"
                        + "                                    FROM FeeScheduleData as fsd\r\n"
                                        + "                                    WHERE fsd.FeescheduleID = @oldFeeScheduleID";
                // Runs the ALTER that redefines the copy procedure; nothing in the data changes
                // until that procedure is later called.
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // The copy-replace procedure bumps the target schedule's Revision and
                // RevisionDate. It overwrites target rows that match a base row on Code and
                // Modifier, then inserts base rows whose Code+Modifier concatenation is not yet in
                // the target. Example: base has 99213/25 and 99214 with an empty modifier, and
                // target has 99213/25. The first row is updated in place and the second is
                // inserted. Target rows missing from the base are left untouched.
                sql = "ALTER PROCEDURE [dbo].[CopyReplaceFeeSchedule]\r\n"
                    + "                    \t@baseOfficeID varchar(50),\r\n"
                    + "                    \t@targetOfficeID varchar(50),\r\n"
                    + "                    \t@targetFeeScheduleID varchar(50),\r\n"
                    + "                    \t@baseFeeScheduleID varchar(50)\r\n"
                    + "                    AS\r\n"
                    + "                    \tUpdate FeeSchedules\r\n"
                    + "                    \tSET Revision = Revision + 1, RevisionDate = GETUTCDATE()\r\n"
                    + "                    \tWHERE FeeScheduleID = @targetFeeScheduleID\r\n"
                    + "                    \r\n"
                    + "                    \tUPDATE [target]\r\n"
                    + "                    \tSET [target].FacilityFee = base.FacilityFee,\r\n"
                    + "                    \t[target].FacilityPERVU = base.FacilityPERVU,\r\n"
                    + "                    \t[target].FacilityTotalRVU = base.FacilityTotalRVU,\r\n"
                    + "                    \t[target].MalpracticeRVU = base.MalpracticeRVU,\r\n"
                    + "                    \t[target].Modifier = base.Modifier,\r\n"
                    + "                    \t[target].NonFacilityFee = base.NonFacilityFee,\r\n"
                    + "                    \t[target].NonFacilityPERVU = base.NonFacilityPERVU,\r\n"
                    + "                    \t[target].NonFacilityTotalRVU = base.NonFacilityTotalRVU,\r\n"
                    + "                    \t[target].WorkRVU = base.WorkRVU\r\n"
                    + "                    \tFROM FeeScheduleData as base\r\n"
                    + "                    \tjoin FeeScheduleData as [target]\r\n"
                    + "                    \ton base.Code = [target].Code\r\n"
                    + "                    \tand base.FeescheduleID = @baseFeeScheduleID\r\n"
                    + "                    \tand base.Modifier = [target].Modifier\r\n"
                    + "                    \tWHERE [target].FeescheduleID = @targetFeeScheduleID\r\n"
                    + "                    \r\n"
                    + "                    \tINSERT INTO FeeScheduleData (FeescheduleID, Code, FacilityFee, FacilityPERVU, FacilityTotalRVU, MalpracticeRVU, Modifier, NonFacilityFee, NonFacilityPERVU, NonFacilityTotalRVU, WorkRVU)\r\n"
                    + "                    \tSELECT @targetFeeScheduleID as FeescheduleID, fsd.Code, fsd.FacilityFee, fsd.FacilityPERVU, fsd.FacilityTotalRVU, fsd.MalpracticeRVU, fsd.Modifier, fsd.NonFacilityFee, fsd.NonFacilityPERVU, fsd.NonFacilityTotalRVU, fsd.WorkRVU\r\n"
                    + "                    \tFROM FeeScheduleData as fsd\r\n"
                    + "                    \tWHERE fsd.FeescheduleID = @baseFeeScheduleID\r\n"
                                + "                    \tAND fsd.Code + fsd.Modifier not in (SELECT fsd2.Code + fsd2.Modifier FROM FeeScheduleData fsd2 WHERE fsd2.FeescheduleID = @targetFeeScheduleID)";
                // Runs the ALTER that redefines the copy-replace procedure; this is the last fee
                // schedule change before the audit log query.
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // The audit log query parses @officeID as XML with sp_xml_preparedocument. OPENXML
                // with flag 2 reads officeID child elements of each /table/row as the allowed
                // office list. Rows must fall strictly between the two timestamps. Entries whose
                // office is null always pass. An empty @UserID, an @actionID or @areaID of -1, or
                // an empty or null @VisitIDs turns that filter off. Visit IDs are split on commas
                // by SplitStrings_CTE and matched through vwAuditLogMasterCrossVisit. Results are
                // sorted by the revision and visitID in AffectedIds, then by timestamp.
                sql = ("ALTER PROCEDURE [dbo].[getAuditLog] \r\n"
                       + "                                        @beginDate datetime, \r\n"
                       + "                                        @endDate datetime,\r\n"
                       + "                                        @UserID nvarchar(50),\r\n"
                       + "                                        @actionID int,\r\n"
                       + "                                        @areaID int,\r\n"
                       + "                                        @officeID ntext,\r\n"
                       + "                                        @VisitIDs nvarchar(max)\r\n"
                       + "                                    AS \r\n"
                       + "                                        SET NOCOUNT ON;\r\n"
                       + "                                        DECLARE @DocHandle int\r\n"
                       + "                                        EXEC sp_xml_preparedocument @DocHandle OUTPUT, @officeID\r\n"
                       + "                                    SELECT *\r\n"
                       + "                                      FROM [dbo].[AuditTrail] where [timestamp]>@beginDate and [timestamp]<@endDate and (@UserID=UserXML.value('(table/row[1]/UserID[1]/text())[1]','nvarchar(50)') or @UserID='') \r\n"
                       + "                                        and (OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') IN (\r\n"
                       + "                                          SELECT officeID FROM OPENXML (@DocHandle, '/table/row', 2)\r\n"
                       + "                                          WITH (officeID nvarchar(50))) or OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null) \r\n"
                       + "                                          and (@actionID = ActionID or @actionID=-1) \r\n"
                       + "                                          and (AreaID=@areaID or @areaID=-1) \r\n"
                       + "                                          and (@VisitIDs='' or @VisitIDs is null or LogMasterID in (Select LogMasterID from vwAuditLogMasterCrossVisit where VisitID in (Select * from SplitStrings_CTE(@VisitIDs,','))))\r\n                                          order by AffectedIds.value('(table/row[1]/revision[1]/text())[1]','nvarchar(255)'),AffectedIds.value('(table/row[1]/visitID[1]/text())[1]','nvarchar(255)'),[timestamp]");
                // Runs the last procedure ALTER of this step; only the version write follows.
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // The version row is written last, inside the same transaction, so it reads 57.2
                // only if every ALTER above succeeded.
                sql = "UPDATE DatabaseVersion SET Version='57', SubVersion='2';";
                cmd.CommandText = sql; 
                cmd.ExecuteNonQuery();

                // Commit makes all six procedure changes and the version write durable together.
                tran.Commit();
            }

            catch (Exception ex)
            {
                // Rollback undoes every batch already run in this method, including procedures
                // that were altered successfully before the failing one.
                tran.Rollback();
                throw ex;
            }

        }

        /// <summary>
        /// Rebuilds the two foreign keys on VisitDiagnosis that include VisitID and records version
        /// 57.3. Afterwards the composite key to VisitProcedures deletes in cascade, and the plain
        /// key to VisitMaster is re-created without a delete rule.
        /// </summary>
        private void build57Sub3(SqlConnection connection)
        {
            // As in the other steps, the transaction starts before the try, so only failures after
            // it are rolled back here.
            SqlTransaction tran = (SqlTransaction)connection.BeginTransaction();
            // The two constraints have no fixed names, so they are found through
            // INFORMATION_SCHEMA by table, by the VisitID column and by delete rule. The composite
            // key also matches on VisitID, because CONSTRAINT_COLUMN_USAGE lists each of its
            // columns. If several constraints match, the SELECT assignment keeps one of them.
            // Dropping goes through EXEC because ALTER TABLE cannot take a constraint name from a
            // variable. The new keys are added without names, so SQL Server generates them.
            string sql = ("DECLARE @visitID_constraint_name varchar(255)\r\n"
                    + "                    DECLARE @compositeFK_constraint_name varchar(255)\r\n"
                    + "                    \r\n"
                    + "                    SELECT @visitID_constraint_name = tc.CONSTRAINT_NAME\r\n"
                    + "                    FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS as tc\r\n"
                    + "                    join INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE as ccu\r\n"
                    + "                    on tc.CONSTRAINT_NAME = ccu.CONSTRAINT_NAME\r\n"
                    + "                    and tc.TABLE_NAME = ccu.TABLE_NAME\r\n"
                    + "                    join INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as rc\r\n"
                    + "                    on tc.CONSTRAINT_NAME = rc.CONSTRAINT_NAME\r\n"
                    + "                    WHERE tc.CONSTRAINT_TYPE = 'FOREIGN KEY'\r\n"
                    + "                    AND tc.TABLE_NAME = 'VisitDiagnosis'\r\n"
                    + "                    AND ccu.COLUMN_NAME = 'VisitID'\r\n"
                    + "                    AND DELETE_RULE = 'CASCADE'\r\n"
                    + "                    \r\n"
                    + "                    SELECT @compositeFK_constraint_name = tc.CONSTRAINT_NAME\r\n"
                    + "                    FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS as tc\r\n"
                    + "                    join INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE as ccu\r\n"
                    + "                    on tc.CONSTRAINT_NAME = ccu.CONSTRAINT_NAME\r\n"
                    + "                    and tc.TABLE_NAME = ccu.TABLE_NAME\r\n"
                    + "                    join INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as rc\r\n"
                    + "                    on tc.CONSTRAINT_NAME = rc.CONSTRAINT_NAME\r\n"
                    + "                    WHERE tc.CONSTRAINT_TYPE = 'FOREIGN KEY'\r\n"
                    + "                    AND tc.TABLE_NAME = 'VisitDiagnosis'\r\n"
                    + "                    AND ccu.COLUMN_NAME = 'VisitID'\r\n"
                    + "                    AND DELETE_RULE = 'NO ACTION'\r\n"
                    + "                    \r\n"
                    + "                    EXEC('ALTER TABLE VisitDiagnosis DROP CONSTRAINT ' + @visitID_constraint_name);\r\n"
                    + "                    EXEC('ALTER TABLE VisitDiagnosis DROP CONSTRAINT ' + @compositeFK_constraint_name);\r\n"
                    + "                    ALTER TABLE VisitDiagnosis ADD FOREIGN KEY(VisitID) REFERENCES VisitMaster(VisitID);\r\n"
                        + "                    ALTER TABLE VisitDiagnosis  ADD FOREIGN KEY(VisitID, ProcedureCode, Ordinal, Provider) REFERENCES VisitProcedures (VisitID, Code, Ordinal, Provider) ON DELETE CASCADE;"
            );
            // The constraint batch and the version write run under one transaction, so a failed
            // drop or add leaves VisitDiagnosis keys as they were.
            try
            {
                // The DDL above runs as a single batch, since variables declared in it must stay
                // in scope for the EXEC calls.
                SqlCommand cmd = new SqlCommand(sql, connection, tran);
                cmd.ExecuteNonQuery();
                // Reuses the command, which is still bound to the transaction, to record 57.3 only
                // after the keys were rebuilt.
                sql = "UPDATE DatabaseVersion SET Version='57', SubVersion='3';";
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // Commit applies the dropped and re-added constraints and the version change at
                // once.
                tran.Commit();
            }
            catch (Exception ex)
            {
                // Rollback restores the original constraints if any drop or add failed, then the
                // rethrow stops the upgrade at this step.
                tran.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Redefines DeletePatients and records version 57.4.
        /// </summary>
        private void build57Sub4(SqlConnection connection)
        {
            // Same pattern as the previous steps: the transaction comes from the caller's open
            // connection and is committed or rolled back within this method.
            SqlTransaction tran = (SqlTransaction)connection.BeginTransaction();
            // DeletePatients takes @p as a comma-separated list of PatientIDs and @o as the
            // office. It matches a row when the list wrapped in commas is LIKE '%,' + PatientID +
            // ',%'. Brackets, percent signs and hyphens in PatientID are escaped into bracket
            // classes so they match literally. Example: @p 'A1,B2' becomes ',A1,B2,', which
            // matches B2 but not B. Visits are deleted and audit-prep rows are unlinked (with a
            // Revision bump) before the patients themselves. @@ROWCOUNT then returns the number of
            // patient rows deleted.
            string sql = ("ALTER PROCEDURE [dbo].[DeletePatients] \r\n                                            @p varchar(MAX), \r\n                                            @o varchar(50)\r\n                                        AS \r\n\r\n                                            SET NOCOUNT OFF;\r\n    \r\n                                          delete from VisitMaster where ',' + @p + ',' like '%,'+ REPLACE(REPLACE(REPLACE(PatientID,'[','[[]'),'%','[%]'),'-','[-]') +',%'  and @o=OfficeID;\r\n                                          update VisitAuditPrep set PatientID=null, RevisionDate=DATEADD(MILLISECOND,-DATEPART(millisecond, GETUTCDATE()),GETUTCDATE()), Revision=Revision+1 where ',' + @p + ',' like '%,'+ REPLACE(REPLACE(REPLACE(PatientID,'[','[[]'),'%','[%]'),'-','[-]') +',%'  and @o=OfficeID;\r\n                                          delete from Patients where ',' + @p + ',' like '%,'+ REPLACE(REPLACE(REPLACE(PatientID,'[','[[]'),'%','[%]'),'-','[-]') +',%'  and OfficeID=@o;\r\n                                          select @@ROWCOUNT;");
            try
            {
                // The ALTER is the only statement in this first batch, as ALTER PROCEDURE
                // requires.
                SqlCommand cmd = new SqlCommand(sql, connection, tran);
                cmd.ExecuteNonQuery();
                // The version write follows the ALTER in the same transaction, so 57.4 is recorded
                // only once the procedure has been replaced.
                sql = "UPDATE DatabaseVersion SET Version='57', SubVersion='4';";
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // Commit makes the new DeletePatients definition and the version row permanent
                // together.
                tran.Commit();
            }
            catch (Exception ex)
            {
                // Rollback keeps the previous DeletePatients definition and the 57.3 version if
                // either statement failed.
                tran.Rollback();
                throw ex;
            }
        }
    }
}
