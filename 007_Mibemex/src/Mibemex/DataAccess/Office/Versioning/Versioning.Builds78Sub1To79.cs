/*
 * Applies three schema migration steps to a SQL Server database of visits, procedures, diagnoses
 * and users. Each method builds an ordered list of T-SQL batches and hands it to RunCommands along
 * with a build number and sub-number. Step 78.1 renumbers diagnosis rows whose DiagnosisOrdinal
 * repeats within a visit, provider and ordinal. Step 79 then widens code columns, rebuilds keys
 * and indexes, and links diagnoses to procedures; its unique clustered index would fail on the
 * duplicates that 78.1 removes. Step 79.1 replaces the stored procedure that records logins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.Versioning
{
    using System.Data.SqlClient;

    


    public partial class Versioning
    {
        

        /// <summary>
        /// For each (VisitID, Provider, Ordinal) group where some DiagnosisOrdinal occurs more than
        /// once, the whole group is copied into #tmpDx with a fresh ROW_NUMBER ordinal, deleted,
        /// and reinserted. For example, ordinals 1, 1, 2 become 1, 2, 3, ordered by old ordinal,
        /// then code, then description.
        /// </summary>
        private void build78Sub1(SqlConnection connection)
        {
            var scripts = new List<string>();


            // INSERT ... SELECT * maps columns by position, so this select list must stay in the
            // same column order as VisitDiagnosis.
            scripts.Add($@"IF (OBJECT_ID('#tmpDx') IS NOT NULL)
                BEGIN
                    DROP TABLE #tmpDx;
                END

                SELECT 
                 dx.VisitID
                ,dx.Provider
                ,dx.Ordinal
                ,dx.ProcedureCode
                ,dx.DiagnosisCode
                ,dx.DiagnosisDescription
                ,dx.Version
                ,ROW_NUMBER() OVER(PARTITION BY dx.VisitID, dx.Provider, dx.Ordinal ORDER BY DiagnosisOrdinal, DiagnosisCode, DiagnosisDescription) as DiagnosisOrdinal into #tmpDx 
                FROM VisitDiagnosis dx 
                INNER JOIN (
	                SELECT DISTINCT VisitID, Provider, Ordinal
	                FROM VisitDiagnosis
	                GROUP BY VisitID, Provider, Ordinal, DiagnosisOrdinal
	                HAVING COUNT(1) > 1
                ) conflict
                on conflict.VisitID  = dx.VisitID
                and conflict.Provider = dx.Provider 
                and conflict.Ordinal = dx.Ordinal
                order by provider, ordinal, DiagnosisOrdinal, DiagnosisCode, DiagnosisDescription

                DELETE dx FROM VisitDiagnosis dx
                join #tmpDx t 
                on t.VisitID = dx.VisitID
                and t.Provider = dx.Provider
                and t.Ordinal = dx.Ordinal
                
                INSERT INTO VisitDiagnosis SELECT * FROM #tmpDx

                DROP TABLE #tmpDx");

            // Registered as build 78, sub-step 1; null means no script gets a longer timeout.
            this.RunCommands(connection, 78, 1, scripts, null);

        }

        private void build79(SqlConnection connection)
        {
            // Keys are positions in scripts. Writing scripts.Count just before an Add targets the
            // script added next: with n scripts already queued, key n is that script.
            var index_timeout_overrides = new Dictionary<int, int>();
            var scripts = new List<string>();
            // Constraints on these columns are dropped first, because SQL Server refuses ALTER
            // COLUMN on columns that constraints depend on. The covering indexes below are dropped
            // for the same reason.
            AddDropConstraintCommands(scripts, "VisitDiagnosis", "ProcedureCode", "DiagnosisCode", "DiagnosisDescription");
            AddDropConstraintCommands(scripts, "VisitProcedures", "Code", "Description");
            scripts.Add($@"IF EXISTS(select 1 from sys.indexes where object_id = OBJECT_ID('VisitProcedures') and name = 'idxProcedureCover')
                           BEGIN
                               DROP INDEX[idxProcedureCover] ON [VisitProcedures]
                           END");
            scripts.Add($@"IF EXISTS (select 1 from sys.indexes where object_id = OBJECT_ID('VisitDiagnosis') and name = 'idxDiagnosisCover')
                           BEGIN
                               DROP INDEX[idxDiagnosisCover] ON [VisitDiagnosis]
                           END");

            // Changing to NOT NULL fails if any existing row holds NULL in that column.
            scripts.Add($@"ALTER TABLE [VisitProcedures] ALTER COLUMN [Code] NVarChar(255) not null");
            scripts.Add($@"ALTER TABLE [VisitProcedures] ALTER COLUMN [Description] NVarChar(255) not null");
            scripts.Add($@"ALTER TABLE [VisitDiagnosis] ALTER COLUMN [ProcedureCode] NVarChar(255) not null");
            scripts.Add($@"ALTER TABLE [VisitDiagnosis] ALTER COLUMN [DiagnosisCode] NVarChar(255) not null");
            scripts.Add($@"ALTER TABLE [VisitDiagnosis] ALTER COLUMN [DiagnosisDescription] NVarChar(255) not null");
            // These defaults replace the ones removed by the constraint drops above.
            scripts.Add($@"ALTER TABLE [VisitProcedures] ADD DEFAULT('') FOR [Code]");
            scripts.Add($@"ALTER TABLE [VisitProcedures] ADD DEFAULT('') FOR [Description]");
            // The clustered primary key rebuilds the table, so it gets INDEX_TIMEOUT.
            index_timeout_overrides[scripts.Count] = INDEX_TIMEOUT;
            scripts.Add($@"ALTER TABLE [VisitProcedures] ADD PRIMARY KEY CLUSTERED 
                           (
	                           [VisitID] ASC,
	                           [Code] ASC,
	                           [Ordinal] ASC,
	                           [Provider] ASC
                           )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
            // Marks the covering index script as a long-running step.
            index_timeout_overrides[scripts.Count] = INDEX_TIMEOUT;

            scripts.Add($@"CREATE NONCLUSTERED INDEX [idxProcedureCover] ON [dbo].[VisitProcedures]
                           (
                           [VisitID] ASC,
                           [Ordinal] ASC,
                           [Provider] ASC
                           )
                           INCLUDE([Code],[Description],[modifier],[fee],[RVU]) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
            // Diagnosis defaults are restored. ProcedureCode gets no default here.
            scripts.Add($@"ALTER TABLE [dbo].[VisitDiagnosis] ADD  DEFAULT ('') FOR [DiagnosisCode]");
            scripts.Add($@"ALTER TABLE [dbo].[VisitDiagnosis] ADD  DEFAULT ('') FOR [DiagnosisDescription]");
            index_timeout_overrides[scripts.Count] = INDEX_TIMEOUT;
            // This primary key includes DiagnosisOrdinal, so it relies on the ordinals renumbered
            // in build78Sub1.
            scripts.Add($@"ALTER TABLE [dbo].[VisitDiagnosis] ADD PRIMARY KEY NONCLUSTERED 
                           (
	                           [VisitID] ASC,
	                           [ProcedureCode] ASC,
	                           [DiagnosisCode] ASC,
	                           [Ordinal] ASC,
	                           [Provider] ASC,
	                           [DiagnosisOrdinal] ASC
                           )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
            index_timeout_overrides[scripts.Count] = INDEX_TIMEOUT;

            // The referenced VisitProcedures columns must already be unique, which the primary key
            // added above provides. WITH CHECK validates existing rows, so a diagnosis without a
            // matching procedure makes this fail. ON DELETE CASCADE removes a procedure's
            // diagnoses when the procedure is deleted.
            scripts.Add($@"ALTER TABLE [VisitDiagnosis]  WITH CHECK ADD FOREIGN KEY([VisitID], [ProcedureCode], [Ordinal], [Provider])
                           REFERENCES [VisitProcedures] ([VisitID], [Code], [Ordinal], [Provider])
                           ON DELETE CASCADE");
            index_timeout_overrides[scripts.Count] = INDEX_TIMEOUT;
            // The clustered index is recreated as unique on visit, ordinal, provider and diagnosis
            // ordinal. Any remaining duplicate in that key makes the create fail.
            scripts.Add($@"IF EXISTS (select 1 from sys.indexes where object_id = OBJECT_ID('VisitDiagnosis') and name = 'idxDiagnosisCluster')
                           BEGIN
	                           DROP INDEX [idxDiagnosisCluster] ON [VisitDiagnosis]
                           END
                           CREATE UNIQUE CLUSTERED INDEX [idxDiagnosisCluster] ON [dbo].[VisitDiagnosis]
                           (
	                           [VisitID] ASC,
	                           [Ordinal] ASC,
	                           [Provider] ASC,
	                           [DiagnosisOrdinal] ASC
                           )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");


            // Only build 79 passes timeout overrides; all other scripts use the default timeout.
            this.RunCommands(connection, 79, 0, scripts, index_timeout_overrides);

        }

        private void build79Sub1(SqlConnection conn) {
            var scripts = new List<string>();
            scripts.Add(@"ALTER PROCEDURE [dbo].[UpdateLoggedIn] 
    @UserID varchar(50),
    @OfficeID varchar(50),
    @LoggedIn bit,
    @MachineName varchar(255),
    @MachineUser varchar(255)
AS

    SET NOCOUNT OFF;
            IF(@LoggedIn = 1)

    BEGIN
        UPDATE Users SET

         LastSeen = DATEADD(MILLISECOND, -DATEPART(millisecond, GETUTCDATE()), GETUTCDATE())
		,LoggedIn = @LoggedIn
		,Machine = @MachineName
		,MachineUser = @MachineUser
		,FailedLogins = 0

        WHERE UserID = @UserID;
    END
    ELSE

    BEGIN
        UPDATE Users SET

         LastSeen = DATEADD(MILLISECOND, -DATEPART(millisecond, GETUTCDATE()), GETUTCDATE())
		,LoggedIn = @LoggedIn
		,Machine = @MachineName
		,MachineUser = @MachineUser

        WHERE UserID = @UserID;
    END
    UPDATE UserOffices SET

     LastSeen = DATEADD(MILLISECOND, -DATEPART(millisecond, GETUTCDATE()), GETUTCDATE())
	,LoggedIn = @LoggedIn

     WHERE UserID = @UserID and OfficeID = @OfficeID; ");
            // Registered as build 79, sub-step 1, with no timeout overrides.
            RunCommands(conn, 79, 1, scripts, null);
        }
    }
}
