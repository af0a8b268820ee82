/*
 * Each method applies one step of a database schema or data upgrade through the given open
 * connection. Each step starts its own transaction, sends one or more SQL batches with commands
 * bound to that transaction, and commits. If any statement throws, it rolls back and rethrows, so
 * a failed step leaves no partial changes. The methods up to build46 return, without running it,
 * the statement that stamps the new number in DatabaseVersion. From build48 on, each method runs
 * that stamp inside its own transaction and returns nothing. Steps that ALTER a procedure, trigger
 * or table need that object to exist already, so each step depends on the ones before it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Returns an empty string and does not use the connection, so this step changes nothing in
        /// the database.
        /// </summary>
        private String build32(SqlConnection connection)
        {

            return "";
        }
        private String build42(SqlConnection connection) //removes constraint on BilledFrequency table
        {
            // The transaction covers only the constraint drop; the version stamp returned below is
            // not part of it.
            SqlTransaction transaction = connection.BeginTransaction();
            // Looks up the name of a constraint on BilledFrequency.SpecialtyID and drops it with
            // dynamic SQL, because the name can't be written into the ALTER TABLE statement
            // directly. If no constraint is found, the variable stays NULL and nothing runs, so
            // running the step again does no harm. If several constraints use the column, the
            // variable holds only one of their names, so only that one is dropped.
            string sql = @"DECLARE @constraint_name nvarchar(200)
                        SELECT @constraint_name = CONSTRAINT_NAME
                        FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE
                        WHERE TABLE_NAME = 'BilledFrequency' AND COLUMN_NAME = 'SpecialtyID'
                        IF @constraint_name IS NOT NULL EXEC('ALTER TABLE BilledFrequency DROP CONSTRAINT ' + @constraint_name);";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
            // The stamp is returned rather than run here, so the version changes only if the code
            // that receives this string executes it.
            return "UPDATE DatabaseVersion SET Version='42.0', SubVersion='0';";
        }


        private String build43(SqlConnection connection) //Upgrades Pro office dbs from master version 42 to 43
        {
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                // Redefines the procedure that clears references before a row is deleted. It lists
                // every foreign-key column, other than OfficeID, that points at
                // @TableName.@ColumnName, then loops over them by the identity number in @temp. A
                // column is handled only if it is nullable, or if it belongs to one of the two
                // macro tables. For tables with an OfficeID column, the update is limited to the
                // given office. For the macro tables without OfficeID, the matching rows are
                // deleted. Any other table has the column set to NULL. When a table has a Revision
                // column, Revision is also increased by one and RevisionDate is set to the current
                // UTC time with its milliseconds removed, so 10:15:07.483 becomes 10:15:07.000.
                string sql = @"/****** Object:  StoredProcedure [dbo].[sp_BeforeMangementRowDelete_Set_Null]    Script Date: 6/2/2016 9:32:04 AM ******/
                        --********DYNAMIC STORED PROCEDURE*****--pass in parent table and primary key column name, and it finds all tables that reference it and sets fields to null
                            ALTER PROCEDURE [dbo].[sp_BeforeMangementRowDelete_Set_Null]
                             @ID varchar(255), --ID of the item to be set to null
                             @OfficeID varchar(50), --OfficeID of Office that said item belongs to
                             @TableName varchar(255), --name of the main table for this item (for example, an attending provider would need 'ProvidersAttending' passed in here)
                             @ColumnName varchar(255) --name of the column that holds the ID in the main table (in above example, 'ProviderID')
                            AS
                             SET NOCOUNT ON;
                            
                            	DECLARE @temp TABLE
                            	(
                            		num int PRIMARY KEY IDENTITY(1,1),
                            		columnName varchar(50),
                            		tableName varchar(50)
                            	)
                            
                            	INSERT INTO @temp
                            	SELECT DISTINCT kcu.COLUMN_NAME, kcu.TABLE_NAME
                            	FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as kcu
                            	left join (SELECT kcu1.TABLE_NAME as COLUMN_TABLE_ORIGIN, kcu1.COLUMN_NAME as COLUMN_REFERENTIAL_NAME, rc1.CONSTRAINT_NAME
                            				FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as kcu1
                            				join INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as rc1
                            					on kcu1.CONSTRAINT_NAME = rc1.UNIQUE_CONSTRAINT_NAME
                            				WHERE rc1.UNIQUE_CONSTRAINT_NAME is not null
                            				) as rc_kcu
                            		on rc_kcu.CONSTRAINT_NAME = kcu.CONSTRAINT_NAME
                            	WHERE rc_kcu.COLUMN_TABLE_ORIGIN = @TableName
                            		AND rc_kcu.COLUMN_REFERENTIAL_NAME = @ColumnName
                            		AND kcu.COLUMN_NAME <> 'OfficeID'
                            
                            	DECLARE @maxRow int = 1, @num int = 1;
                            	DECLARE @dynsql nvarchar(max);
                            	SELECT @maxRow=MAX(num) FROM @temp;
                            	while @num <= @maxRow
                            	BEGIN
                            		SELECT @ColumnName=columnName, @TableName=tableName FROM @temp WHERE num = @num;

			            	IF EXISTS
			            			(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
			            			WHERE COLUMN_NAME = @ColumnName
			            			AND TABLE_NAME = @TableName
			            			AND (IS_NULLABLE = 'YES' OR TABLE_NAME = 'VisitNoteMacros' OR TABLE_NAME = 'VisitAuditPrepNoteMacros')
			            			)
			            		BEGIN

			            			IF EXISTS
			            				(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
			            				WHERE COLUMN_NAME = 'OfficeID'
			            				AND TABLE_NAME = @TableName
			            				)
			            				IF EXISTS(SELECT * FROM   INFORMATION_SCHEMA.COLUMNS WHERE  TABLE_NAME = @TableName AND COLUMN_NAME = 'Revision')
			            					SET @dynsql = N'UPDATE ' + QUOTENAME(@TableName) + N' 
                            					SET ' + QUOTENAME(@ColumnName) + N' = NULL, RevisionDate=DATEADD(MILLISECOND,-DATEPART(millisecond, GETUTCDATE()),GETUTCDATE()), Revision=Revision+1 
                            					WHERE ' + QUOTENAME(@ColumnName) + N' = @ID AND
                            					OfficeID = @OfficeID';
            					else
            						SET @dynsql = N'UPDATE ' + QUOTENAME(@TableName) + N' 
                            					SET ' + QUOTENAME(@ColumnName) + N' = NULL 
                            					WHERE ' + QUOTENAME(@ColumnName) + N' = @ID AND
                            					OfficeID = @OfficeID';
			            			ELSE
			            				IF @TableName = 'VisitNoteMacros'
			            					SET @dynsql = N'DELETE FROM ' + QUOTENAME(@TableName) + N' 
                            					WHERE ' + QUOTENAME(@ColumnName) + N' = @ID';
                            			else IF @TableName = 'VisitAuditPrepNoteMacros'
			            					SET @dynsql = N'DELETE FROM ' + QUOTENAME(@TableName) + N' 
                            					WHERE ' + QUOTENAME(@ColumnName) + N' = @ID';
			            				ELSE
			            					IF EXISTS(SELECT * FROM   INFORMATION_SCHEMA.COLUMNS WHERE  TABLE_NAME = @TableName AND COLUMN_NAME = 'Revision')
			            						SET @dynsql = N'UPDATE ' + QUOTENAME(@TableName) + N' 
                            					SET ' + QUOTENAME(@ColumnName) + N' = NULL, RevisionDate=DATEADD(MILLISECOND,-DATEPART(millisecond, GETUTCDATE()),GETUTCDATE()), Revision=Revision+1 
                            					WHERE ' + QUOTENAME(@ColumnName) + N' = @ID';
                            				else
                            					SET @dynsql = N'UPDATE ' + QUOTENAME(@TableName) + N' 
                            					SET ' + QUOTENAME(@ColumnName) + N' = NULL 
                            					WHERE ' + QUOTENAME(@ColumnName) + N' = @ID';
			            			EXEC sp_executesql @dynsql, N'@ID varchar(255), @OfficeID varchar(50)', @ID = @ID, @OfficeID = @OfficeID;
			            		END
                            		SET @num = @num + 1;
                            	END";
                // SQL Server requires an ALTER PROCEDURE to be the only statement in its batch, so
                // the column change is sent as a separate command on the same transaction.
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                // Widens Modifiers.Description to varchar(1056) and allows NULLs in it.
                sql = "ALTER TABLE Modifiers ALTER COLUMN Description varchar(1056) NULL";
                command.CommandText = sql;
                command.ExecuteNonQuery();
                // Both changes commit together. If the column change fails, the procedure change
                // is rolled back as well.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
            return "UPDATE DatabaseVersion SET Version='43.0', SubVersion='0';";
        }

        private String build44(SqlConnection connection) //Upgrades Pro office dbs from master version 43 to 44
        {
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                // Creates HandleOrphanData, which deletes hidden child Documents that no
                // VisitMaster row points to and Images that no Pages row uses. This is CREATE and
                // not ALTER, so the batch fails if the procedure already exists, and the whole
                // step is then rolled back.
                string sql = @"/****** Object:  StoredProcedure [dbo].[HandleOrphanData]    Script Date: 6/9/2016 8:33:20 AM ******/
                            CREATE PROCEDURE [dbo].[HandleOrphanData]
                        AS 
                            SET NOCOUNT OFF;
                            DELETE FROM Documents WHERE DocumentParentID is not null AND Visible = 0 AND DocumentID not in (SELECT DocumentID FROM VisitMaster) --deleting visits leaves orphaned
                            DELETE FROM Images WHERE ImageID not in (SELECT ImageID FROM Pages) --deletion of office, documents, pages, and visits do not cascade to the images table";
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                // Redefines the delete trigger on AuditTrail. It saves every deleted row of the
                // statement as one XML document under a 'table' root, together with the login name
                // and the label 'Deleted', as one row in dbo.one.
                sql = @"ALTER TRIGGER [dbo].[trgAfterDelete] ON [dbo].[AuditTrail] 
                                       FOR DELETE
                                    AS
	                                    declare @UID nvarchar(128);
	                                    declare @Content xml;
	                                    declare @audit_action varchar(100);
	                                    select @UID=SUSER_NAME();	
	                                    set @Content= (select  *  from DELETED for xml path, root('table'));	
	                                    set @audit_action='Deleted';
	                                    insert into dbo.one([UID],Content,DB_Action) values (@UID,@Content,@audit_action);
	                                    ";
                // Each trigger definition must also be alone in its batch, so the same command
                // object is reused with new text.
                command.CommandText = sql;
                command.ExecuteNonQuery();
                // The update trigger works the same way, but it captures the new values from the
                // inserted rows and labels them 'Updated'.
                sql = @"ALTER TRIGGER [dbo].[trgAfterUpdate] ON [dbo].[AuditTrail] 
                                      FOR UPDATE
                                    AS
	                                    declare @UID nvarchar(128);
	                                    declare @Content xml;
	                                    declare @audit_action varchar(100);
	                                    select @UID=SUSER_NAME();	
	                                    set @Content= (select  *  from inserted for xml path, root('table'));	
	                                    set @audit_action='Updated';
	                                    insert into dbo.one([UID],Content,DB_Action) values (@UID,@Content,@audit_action);
	                                    ";
                command.CommandText = sql;
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
            return "UPDATE DatabaseVersion SET Version='44.0', SubVersion='0';";
        }

        private String build46(SqlConnection connection) //Upgrades Pro office dbs from master version 44 to 46
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Redefines GetDeletedObject. @keys is XML whose /table/keys nodes each hold a key
            // element. For every node, the string value of the whole node is compared with the
            // @primKey values in @tableName. If the value is not found, the procedure returns the
            // node's key passed through dbo.fnCleanXML. Table and column names are placed into the
            // dynamic SQL text, while the XML is passed in as a parameter. The COLLATE clause
            // makes the match case-sensitive, so a key 'abc' counts as deleted even when the table
            // holds 'ABC'.
            String sql = @"ALTER PROCEDURE [dbo].[GetDeletedObject]
                        @tableName varchar(50),
                        @keys nvarchar(max),
                        @primKey varchar(1000)
                        AS
                        BEGIN
                         DECLARE @dynsql nvarchar(max)  
                        
                            set @dynsql=N'
                            DECLARE @xml XML;
                        SET @xml = CAST(@keys AS XML);
                        SELECT dbo.fnCleanXML([key])
                        FROM
                        
                         (
                         SELECT s.value(''(key)[1]'',''nvarchar(50)'') as [key], s.value(''.'',''NVARCHAR(100)'') AS [composKey], s.query(''.'') AS nod
                         FROM @xml.nodes(''/table/keys'') AS t(s)
                         ) A  
                        WHERE A.[composKey] not in(select '+@primKey+' COLLATE SQL_Latin1_General_CP1_CS_AS from '+@tableName+');';
                        exec sp_executesql @dynsql, N'@keys nvarchar(max)',@keys=@keys;
                        END;";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
            // This stamp has no '.0' in the version text, unlike the ones before it.
            return "UPDATE DatabaseVersion SET Version='46', SubVersion='0';";
        }

        /// <summary>
        /// From this step on, the version stamp runs inside the step's own transaction, so the
        /// method returns nothing.
        /// </summary>
        private void build48(SqlConnection connection) //Upgrades Pro office dbs from master version 46 to 48
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Redefines DeleteUsers. It sets the user's VisitAuditPrep rows to NULL, removes the
            // user's UserOffices, VisitMaster and ReportOptions rows, and deletes the Users row
            // last.
            String sql = @"ALTER PROCEDURE [dbo].[DeleteUsers] 
                        @UserID varchar(50)
                        AS 
                        SET NOCOUNT OFF;
	                    UPDATE VisitAuditPrep SET UserID = NULL WHERE UserID = @UserID
	                    DELETE FROM UserOffices WHERE UserID = @UserID
	                    DELETE FROM VisitMaster WHERE UserID = @UserID
	                    DELETE FROM ReportOptions WHERE UserID = @UserID
	                    DELETE FROM Users WHERE UserID = @UserID";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                // Changes question type 5 to 7 for the other-questions of visits that have the one
                // service type named here. Visits of any other service type are left as they are.
                sql = @"UPDATE VisitOtherQuestions 
                        SET QuestionTypeID = 7 
                        WHERE QuestionTypeID = 5 AND VisitID IN (SELECT VisitID FROM VisitMaster WHERE ServiceTypeID = 35003545)";
                command.CommandText = sql;
                command.ExecuteNonQuery();
                // Running the stamp in the same transaction means the version moves to 48 only if
                // both changes above succeed.
                command.CommandText = "UPDATE DatabaseVersion SET Version='48', SubVersion='0';";
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
        }


        private void build49(SqlConnection connection) //Upgrades Pro office dbs from master version 48 to 49
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Gives each office its own copy of any fee schedule that its visits use but another
            // office owns. The temp table holds one row for each pair of source schedule and visit
            // office, grouped so that each pair gets exactly one new 32-character ID, made from
            // NEWID with its hyphens removed. The copied schedule and its data rows are inserted
            // under that new ID with Revision 1. Then each VisitFinal row is pointed at the copy
            // for its own visit's office. For example, if schedule S belongs to office A and is
            // used by visits in offices B and C, two copies are made, and B's visits point only to
            // B's copy.
            String sql = @"--insert fee schedule main info into temp table for later use
                           select vm.OfficeID as VisitOfficeID, fs.OfficeID as FSOfficeID, vf.FeeScheduleID as SourceOfficeFeeScheduleID, REPLACE(NEWID(), '-','') as NewFeeScheduleID
                           INTO #insertedFeeSchedules
                           FROM FeeSchedules as fs
                           join VisitFinal as vf
                           on fs.FeeScheduleID = vf.FeeScheduleID
                           join VisitMaster as vm
                           on vm.VisitID = vf.VisitID
                           WHERE vm.OfficeID <> fs.OfficeID
                           GROUP BY vf.FeeScheduleID, FeeScheduleName, vm.OfficeID, fs.OfficeID
                           
                           --insert fee schedule to new office
                           INSERT INTO FeeSchedules (FeeScheduleID, OfficeID, FeeScheduleName, Revision, RevisionDate)
                           SELECT fs1.NewFeeScheduleID as FeeScheduleID, fs1.OfficeID as OfficeID, fs.FeeScheduleName, 1 as Revision, GETUTCDATE() as RevisionDate
                           FROM FeeSchedules as fs
                           join (SELECT SourceOfficeFeeScheduleID, NewFeeScheduleID, VisitOfficeID as OfficeID
                           	FROM #insertedFeeSchedules
                           	) as fs1
                           on fs.FeeScheduleID = fs1.SourceOfficeFeeScheduleID
                           WHERE fs.FeeScheduleID in
                           (
                           	SELECT SourceOfficeFeeScheduleID
                           	FROM #insertedFeeSchedules
                           )
                           
                           --insert fee schedule data to new office
                           INSERT INTO FeeScheduleData (FeeScheduleID, Code, NonFacilityFee, MalpracticeRVU, NonFacilityPERVU, WorkRVU, NonFacilityTotalRVU, Modifier, FacilityFee, FacilityPERVU, FacilityTotalRVU)
                           SELECT fs1.NewFeeScheduleID, fsd.Code, fsd.NonFacilityFee, fsd.MalpracticeRVU, fsd.NonFacilityPERVU, fsd.WorkRVU, fsd.NonFacilityTotalRVU, fsd.Modifier, fsd.FacilityFee, fsd.FacilityPERVU, fsd.FacilityTotalRVU
                           FROM FeeScheduleData as fsd
                           join (SELECT SourceOfficeFeeScheduleID, NewFeeScheduleID, VisitOfficeID as OfficeID
                           	FROM #insertedFeeSchedules
                           	) as fs1
                           on fsd.FeeScheduleID = fs1.SourceOfficeFeeScheduleID
                           WHERE FeeScheduleID in
                           (
                           	SELECT SourceOfficeFeeScheduleID
                           	FROM #insertedFeeSchedules
                           )
                           
                           --make visits reference the new fee schedule ID
                           UPDATE VisitFinal SET FeeScheduleID = ifs.NewFeeScheduleID
                           --SELECT * FROM VisitFinal
                           --SELECT vf.*, ifs.NewFeeScheduleID as newFSID
                           FROM VisitFinal as vf
                           join #insertedFeeSchedules as ifs
                           on vf.FeeScheduleID = ifs.SourceOfficeFeeScheduleID
                           join VisitMaster as vm
                           on vf.VisitID = vm.VisitID
                           and vm.OfficeID = ifs.VisitOfficeID";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                // The fee schedule copy and the version stamp commit together.
                command.CommandText = "UPDATE DatabaseVersion SET Version='49', SubVersion='0';";
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex; 
            }
        }

        private void build50(SqlConnection connection) //Upgrades Pro office dbs from master version 49 to 50
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // NOT NULL with a default fills every existing row with 0 when the column is added.
            String sql = @"ALTER TABLE VisitFinal ADD TimeBased bit not null default 0";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                // The new column is referenced in a separate batch because a batch that adds a
                // column can't use it. After this update, every row that existed before the
                // upgrade is marked TimeBased = 1, while rows inserted later get the default 0.
                sql = "UPDATE VisitFinal SET TimeBased = 1";
                command.CommandText = sql;
                command.ExecuteNonQuery();
                command.CommandText = "UPDATE DatabaseVersion SET Version='50', SubVersion='0';";
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
        }

        private void build51(SqlConnection connection) //Upgrades Pro office dbs from master version 50 to 51
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Redefines CheckUserLoggedIn to return a count. The count is nonzero when the user is
            // flagged as logged in, was seen within ServerTimeout + 1 seconds, and is on a
            // different machine name or machine user. For example, with a ServerTimeout of 30,
            // LastSeen must be within the last 31 seconds. If the ServerTimeout preference is
            // missing, the cutoff is NULL, the comparison never holds, and the count is 0.
            String sql = @"ALTER PROCEDURE [dbo].[CheckUserLoggedIn] 
                            @UserID varchar(50),
	                        @MachineName varchar(255),
	                        @MachineUser varchar(255)
                        AS 

                            SET NOCOUNT OFF;
                            declare @TimeoutNum int;
                            select @TimeoutNum=CONVERT(int,PreferenceValue) from Preferences where PreferenceName='ServerTimeout';

                            select COUNT(*)
	                        from Users u 
	                        where u.LoggedIn=1
	                        and u.LastSeen > DATEADD(second,(@TimeoutNum + 1)*-1,getutcdate())
	                        and u.UserID=@UserID
	                        and (u.Machine <> @MachineName
	                        or u.MachineUser <> @MachineUser) --if machine or user logged into the machine either one do not match, then user should not be able to log in. If both machine name and machine user are matches, this is the same person as far as we can tell so let them in.
                        ";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                command.CommandText = "UPDATE DatabaseVersion SET Version='51', SubVersion='0';";
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
        }

        private void build52(SqlConnection connection) //Upgrades Pro office dbs from master version 51 to 52
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Redefines the AuditTrail delete trigger with SET NOCOUNT ON before its insert, so
            // the trigger's own insert does not send an extra row-count message back for the
            // statement that fired it.
            String sql = @"ALTER TRIGGER [dbo].[trgAfterDelete] ON [dbo].[AuditTrail] 
                                       FOR DELETE
                                    AS
	                                    declare @UID nvarchar(128);
	                                    declare @Content xml;
	                                    declare @audit_action varchar(100);
	                                    select @UID=SUSER_NAME();	
	                                    set @Content= (select  *  from DELETED for xml path, root('table'));	
	                                    set @audit_action='Deleted';
										SET NOCOUNT ON
	                                    insert into dbo.one([UID],Content,DB_Action) values (@UID,@Content,@audit_action);";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                // Makes the same NOCOUNT change to the update trigger. It runs in its own batch
                // for the same one-definition-per-batch rule.
                command.CommandText = @"ALTER TRIGGER [dbo].[trgAfterUpdate] ON [dbo].[AuditTrail] 
                                      FOR UPDATE
                                    AS
	                                    declare @UID nvarchar(128);
	                                    declare @Content xml;
	                                    declare @audit_action varchar(100);
	                                    select @UID=SUSER_NAME();	
	                                    set @Content= (select  *  from inserted for xml path, root('table'));	
	                                    set @audit_action='Updated';
										SET NOCOUNT ON
	                                    insert into dbo.one([UID],Content,DB_Action) values (@UID,@Content,@audit_action);";
                command.ExecuteNonQuery();
                command.CommandText = "UPDATE DatabaseVersion SET Version='52', SubVersion='0';";
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
        }

        private void build53(SqlConnection connection) //Upgrades Pro office dbs from master version 52 to 53
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Adds Revision and RevisionDate to UserSecurityLevels. Because Revision is NOT NULL
            // with a default, existing rows get Revision 1, while RevisionDate stays NULL.
            String sql = @"ALTER TABLE UserSecurityLevels ADD RevisionDate datetime NULL, Revision int NOT NULL DEFAULT 1;";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                command.CommandText = "UPDATE DatabaseVersion SET Version='53', SubVersion='0';";
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
        }

        private void build54(SqlConnection connection) //Upgrades Pro office dbs from master version 53 to 54
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Redefines UpdateFailedLogins. The lockout length in seconds and the attempts limit
            // are read from Preferences. When the limit is above zero, the failure count goes up
            // by one if the last failure was within the past day, and otherwise restarts at 1.
            // UnlockTime is set to now plus the lockout seconds. The procedure returns 1 and sets
            // LockedOut when the count reaches the limit. For example, with a limit of 3 and 2
            // failures in the past day, the count becomes 3 and the user is locked. A NULL
            // LastFailedLogin takes the restart branch. A limit of zero or less, or a missing
            // limit, only clears LastFailedLogin and returns 0.
            String sql = @"ALTER PROCEDURE [dbo].[UpdateFailedLogins] 
                            @UserID varchar(50)
                        AS 
                            SET NOCOUNT OFF;
                            DECLARE @LockoutTime int;
                            declare @FailedLogins int;
                            declare @FailureLimit int;
                            declare @LastFailedLogin datetime;
                            declare @unlockTime datetime;
                            declare @increment int;
                            set @increment=1;
                            select @LockoutTime=CAST(PreferenceValue as int) from Preferences where PreferenceName='AccountUnlockTime';
                            select @FailureLimit=CAST(PreferenceValue as int) from Preferences where PreferenceName='AttemptsLimit';
                            select @LastFailedLogin=LastFailedLogin,@unlockTime=UnlockTime from Users where UserID=@UserID;
	                        if(@FailureLimit >0)
		                        begin
			                        if( @LastFailedLogin > DATEADD(day,-1,getutcdate()) )
				                        update Users set LastFailedLogin=getutcdate(), UnlockTime=DATEADD(SECOND,@LockoutTime,GETUTCDATE()),FailedLogins=FailedLogins+1,@FailedLogins=FailedLogins+1 where UserID=@UserID;
			                        else
				                        update Users set LastFailedLogin=getutcdate(), UnlockTime=DATEADD(SECOND,@LockoutTime,GETUTCDATE()),FailedLogins=1,@FailedLogins=1 where UserID=@UserID;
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
		                        end";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                command.ExecuteNonQuery();
                command.CommandText = "UPDATE DatabaseVersion SET Version='54', SubVersion='0';";
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
        }

        private void build55(SqlConnection connection) //Upgrades Pro office dbs from master version 54 to 55
        {
            SqlTransaction transaction = connection.BeginTransaction();
            string sql = "SELECT * FROM UserSecurityLevels";
            try
            {
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                // All security level IDs are read into a list first, and the reader is closed
                // before anything else runs. The connection can't run another command while this
                // reader is still open.
                SqlDataReader reader = command.ExecuteReader();
                List<string> lstSecLevelIDs = new List<string>();
                while (reader.Read())
                {
                    lstSecLevelIDs.Add(reader["UserSecurityLevelID"].ToString());
                }
                // The reader must be closed here. Otherwise the inserts below would fail on the
                // same connection.
                reader.Close();
                // Adds the three new setting definitions once, before any level gets data rows
                // that point to them by ID.
                command.CommandText = @"INSERT INTO UserSecurityLevelSettings (UserSecurityLevelSettingID, UserSecurityLevelSettingName) VALUES ('afbd43ae691c435f91c5c498fba10306', 'Archive Visits')
                                      INSERT INTO UserSecurityLevelSettings (UserSecurityLevelSettingID, UserSecurityLevelSettingName) VALUES ('c0263cac6af245fc85c64544c9791ea4', 'View Visit History')
                                      INSERT INTO UserSecurityLevelSettings (UserSecurityLevelSettingID, UserSecurityLevelSettingName) VALUES ('8fe9ad52ae4d49ac884628d081e4903a', 'Send Visits')";
                command.ExecuteNonQuery();
                // Each existing security level gets one data row for each of the three settings.
                // If UserSecurityLevels is empty, only the definitions above are added.
                foreach (string usercodeID in lstSecLevelIDs)
                {
                    // The defaults are archive off, view history off and send visits on. The three
                    // level IDs checked below override these defaults.
                    string viewHx = "0";
                    string archive = "0";
                    string sendVisits = "1";
                    // For example, the level with the first listed ID ends up with all three
                    // settings on. The third listed ID keeps archive and history off and turns
                    // send off.
                    if (usercodeID == "8ed647c9ce3f45f5b253ae7e916fc4e3")
                    {
                        viewHx = "1";
                        archive = "1";
                    }
                    else if (usercodeID == "a340daa8ddfc4479ac84907b9cc2c15d")
                    {
                        archive = "1";
                    }
                    else if (usercodeID == "55159b970bce405fb1ca399360e23ef2")
                    {
                        sendVisits = "0";
                    }
                    // The same command object is reused for every level, so the previous level's
                    // parameter is cleared before @SecLevelID is added again.
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@SecLevelID", usercodeID);
                    // Each row gets a fresh GUID in "N" format, which is 32 hex digits with no
                    // hyphens. The Selected flags are added as the literal digits 0 or 1 built
                    // above, and the level ID is passed as a parameter.
                    command.CommandText = "INSERT INTO UserSecurityLevelSettingData (UserSecurityLevelSettingDataID,UserSecurityLevelID,UserSecurityLevelSettingID,Selected) VALUES ('" + Guid.NewGuid().ToString("N") +
                                        "', @SecLevelID, 'afbd43ae691c435f91c5c498fba10306', " + archive +
                                        ")\r\n                                        " + "INSERT INTO UserSecurityLevelSettingData (UserSecurityLevelSettingDataID,UserSecurityLevelID,UserSecurityLevelSettingID,Selected) VALUES ('" +
                                        Guid.NewGuid().ToString("N") + "', @SecLevelID" +
                                        ", 'c0263cac6af245fc85c64544c9791ea4', " + viewHx + ")\r\n                                        " +
                                        "INSERT INTO UserSecurityLevelSettingData (UserSecurityLevelSettingDataID,UserSecurityLevelID,UserSecurityLevelSettingID,Selected) VALUES ('" +
                                        Guid.NewGuid().ToString("N") + "', @SecLevelID" +
                                        ", '8fe9ad52ae4d49ac884628d081e4903a', " + sendVisits + ")";
                    command.ExecuteNonQuery();
                }
                // The definitions, all per-level rows and the stamp to 55 commit together or are
                // all rolled back.
                command.CommandText = "UPDATE DatabaseVersion SET Version='55', SubVersion='0';";
                command.ExecuteNonQuery();

                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }
        }
    }
}
