/*
 * Applies the database schema upgrades for version 71 in two steps that each run inside their own
 * transaction on a caller-supplied open connection. build71Sub1 adds indexes and widens a column,
 * then stamps version 71 subversion 1. build71Sub2 adds covering indexes, drops a set of older
 * indexes and rebuilds idxChildVisitID, then stamps subversion 2. In each method, one SqlCommand
 * is reused for every statement by swapping its CommandText. A failure at any statement rolls back
 * all the work of that step and rethrows, so the version row only advances when every statement of
 * the step succeeded.
 */
#region

using System;
using System.Data.SqlClient;

#endregion

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Requires an open connection with no transaction already pending on it, since
        /// BeginTransaction is called directly; the statements are idempotent index checks except
        /// the column change and the version stamp.
        /// </summary>
        private void build71Sub1(SqlConnection connection)
        {
            // SQL Server DDL is transactional, so an index created here is removed again if a
            // later statement fails and the rollback runs.
            var transaction = connection.BeginTransaction();
            // The existence check looks the index up by both name and table, so an index of the
            // same name on another table does not stop this one from being created.
            var indexCommants =
            $@"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'idxModifierOffice' AND object_id = OBJECT_ID('[dbo].[Modifiers]'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX [idxModifierOffice] ON [dbo].[Modifiers]
                            (
	                            [OfficeID] ASC
                            )
                            INCLUDE([Modifier],[Description],[ModifierID],[Revision],[RevisionDate])
                        END";

            try
            {
                // The CommandTimeout set here stays on the command when CommandText is reassigned
                // below, so every statement in this method, including the plain UPDATE, gets the
                // INDEX_TIMEOUT limit.
                var adminCommand = new SqlCommand(indexCommants, connection, transaction){ CommandTimeout = INDEX_TIMEOUT };
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                $@"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'idxSpecialtyName' AND object_id = OBJECT_ID('[dbo].[Specialties]'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX [idxSpecialtyName] ON [dbo].[Specialties]
                            (
	                                 [Specialty] ASC
                            )
                            INCLUDE([SpecialtyNumber],[OfficeID],[SpecialtyID])
                        END";
                adminCommand.ExecuteNonQuery();
                // Unlike the index statements, this ALTER has no existence guard; it runs on every
                // call. If any existing NoteMacro value is longer than 100 characters, SQL Server
                // rejects the change and the whole step rolls back.
                adminCommand.CommandText =
                $@"ALTER TABLE dbo.ReportOptions ALTER COLUMN NoteMacro varchar(100)";
                adminCommand.ExecuteNonQuery();
                // The version stamp runs last and inside the same transaction, so a database left
                // at an earlier version means none of this step's changes were kept.
                adminCommand.CommandText = $@"UPDATE DatabaseVersion SET Version='71', SubVersion='1';";
                adminCommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception exception)
            {
                // Rollback undoes every statement that already ran in this step, including any
                // indexes created before the failing one.
                transaction.Rollback();
                throw exception;
            }
        }

        /// <summary>
        /// Runs the same way as build71Sub1 with its own transaction. New covering indexes are
        /// created first, then older indexes are dropped, then idxChildVisitID is rebuilt and the
        /// version is stamped.
        /// </summary>
        private void build71Sub2(SqlConnection connection)
        {
            // Each upgrade step opens its own transaction, so the changes from build71Sub1 are
            // already committed and are not undone if this step fails.
            var transaction = connection.BeginTransaction();
            var indexCommants =
                $@"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'idxAttendingOffice' AND object_id = OBJECT_ID('[dbo].[ProvidersAttending]'))
                           BEGIN
                               CREATE NONCLUSTERED INDEX [idxAttendingOffice] ON [dbo].[ProvidersAttending]
                               (
	                               [OfficeID] ASC
                               )
                               INCLUDE([LastName],[FirstName],[SpecialtyID],[ExamTypeID],[FeeScheduleID],[PayorID],[Notes],[PhysicianAssistant],[Archive],[ReauditDate],[Revision],[RevisionDate])
                           END";
            try
            {
                // The command is bound to this transaction; every later statement reuses it, which
                // keeps them all in the one unit of work.
                var adminCommand = new SqlCommand(indexCommants, connection, transaction) { CommandTimeout = INDEX_TIMEOUT };
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'idxPatientOffice' AND object_id = OBJECT_ID('[dbo].[Patients]'))
                                      BEGIN
                                          CREATE NONCLUSTERED INDEX [idxPatientOffice] ON [dbo].[Patients]
                                          (
	                                          [OfficeID] ASC
                                          )
                                          INCLUDE([PatientID],[LastName],[FirstName],[DOB],[Gender],[Revision],[RevisionDate])
                                      END ";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF NOT EXISTS (SELECT 1 from sys.indexes where name = 'idxFinalReaudit' AND object_id = OBJECT_ID('[dbo].[VisitFinal]'))
                                      BEGIN
                                          CREATE NONCLUSTERED INDEX [idxFinalReaudit] ON [dbo].[VisitFinal]
                                          (
	                                          [VisitID] ASC
                                          )
                                          INCLUDE([ProviderCode],[UserCode],[Variance],[ProcedureTotal],[ProcedureAccurate],[DiagnosisTotal],[DiagnosisAccurate])
                                      END";
                adminCommand.ExecuteNonQuery();
                // The key is OfficeID, Deleted, Archive in that order, so lookups that filter on
                // OfficeID can seek on it. The long INCLUDE list lets such queries read the listed
                // VisitMaster columns from the index alone.
                adminCommand.CommandText =
                    $@"IF NOT EXISTS (SELECT 1 from sys.indexes where name = 'idxMasterFilter' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          CREATE NONCLUSTERED INDEX [idxMasterFilter] ON [dbo].[VisitMaster]
                                          (
                                      	      [OfficeID] ASC,
                                      	      [Deleted] ASC,
                                      	      [Archive] ASC
                                          )
                                          INCLUDE([VisitID],[ChildVisitID],[PatientID],[VisitDate],[AuditDate],[Status],[AttendingProviderID],[RequestingProviderID],[UserID],[PayorID],[ServiceTypeID],[SubServiceTypeID],[Notes],[MetConsultRequirements],[MetIncidentToRequirements],[ResidentID],[TeachingCode],[RVUFacility],[EditedVisitID],[FeeConversionFactor],[AuditedDocumentID],[Revision],[RevisionDate],[VisitSecondaryID])
                                      END";
                adminCommand.ExecuteNonQuery();
                // This index leads with Deleted and Archive rather than OfficeID, so it serves
                // filters on those two flags that give no office.
                adminCommand.CommandText =
                    $@"IF NOT EXISTS (SELECT 1 from sys.indexes where name = 'idxVisitState' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
	                                  BEGIN
		                                  CREATE NONCLUSTERED INDEX [idxVisitState] ON [dbo].[VisitMaster]
		                                  (
			                                  [Deleted] ASC,
			                                  [Archive] ASC
		                                  )
		                                  INCLUDE([OfficeID])
	                                  END";
                adminCommand.ExecuteNonQuery();
                // Because this index is UNIQUE, its creation fails if VisitHistory already holds
                // two rows with the same HistoryItemID and VisitID pair. That failure rolls back
                // every change made so far in this step.
                adminCommand.CommandText =
                    $@"IF NOT EXISTS (SELECT 1 from sys.indexes where name = 'idxHistoryCover' AND object_id = OBJECT_ID('[dbo].[VisitHistory]'))
                                      BEGIN
                                          CREATE UNIQUE NONCLUSTERED INDEX [idxHistoryCover] ON [dbo].[VisitHistory]
                                          (
	                                          [HistoryItemID] ASC,
	                                          [VisitID] ASC
                                          )
                                          INCLUDE ([historyElementValue])
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF NOT EXISTS (SELECT 1 from sys.indexes where name = 'idxTime_Type' AND object_id = OBJECT_ID('[dbo].[AuditTrail]'))
                                      BEGIN
                                          CREATE NONCLUSTERED INDEX [idxTime_Type] ON [dbo].[AuditTrail]
                                          (
	                                          [timestamp] ASC,
	                                          [AreaID] ASC,
	                                          [ActionID] ASC
                                          )
                                          INCLUDE([LogMasterID])
                                      END";
                adminCommand.ExecuteNonQuery();
                // From here on the statements only drop indexes, each guarded by IF EXISTS, so a
                // missing index is skipped rather than raising an error. They run after the new
                // VisitMaster and AuditTrail indexes have been created, within the same
                // transaction.
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxVisitID' AND object_id = OBJECT_ID('[dbo].[VisitDiagnosis]'))
                                      BEGIN
                                          DROP INDEX [idxVisitID] ON [dbo].[VisitDiagnosis]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxVisitID' AND object_id = OBJECT_ID('[dbo].[VisitProcedures]'))
                                      BEGIN
                                          DROP INDEX [idxVisitID] ON [dbo].[VisitProcedures]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxOfficeID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxOfficeID] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxAPOfficeID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxAPOfficeID] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxArchive' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxArchive] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxDeleted' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxDeleted] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxPatientOfficeID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxPatientOfficeID] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxPayorOfficeID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxPayorOfficeID] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxResidentOfficeID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxResidentOfficeID] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxRPOfficeID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxRPOfficeID] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxUserID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
                                          DROP INDEX [idxUserID] ON [dbo].[VisitMaster]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxAction' AND object_id = OBJECT_ID('[dbo].[AuditTrail]'))
                                      BEGIN
                                          DROP INDEX [idxAction] ON [dbo].[AuditTrail]
                                      END";
                adminCommand.ExecuteNonQuery();
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxArea' AND object_id = OBJECT_ID('[dbo].[AuditTrail]'))
                                      BEGIN
                                          DROP INDEX [idxArea] ON [dbo].[AuditTrail]
                                      END";
                adminCommand.ExecuteNonQuery();
                // Unlike the other statements, the CREATE here sits outside the IF block. Any
                // existing idxChildVisitID is dropped, and the index is always recreated with the
                // ChildVisitID, OfficeID key and the VisitID include, whatever its earlier
                // definition was.
                adminCommand.CommandText =
                    $@"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxChildVisitID' AND object_id = OBJECT_ID('[dbo].[VisitMaster]'))
                                      BEGIN
	                                      DROP INDEX [idxChildVisitID] ON [dbo].[VisitMaster];
                                      END 
                                      CREATE NONCLUSTERED INDEX [idxChildVisitID] ON [dbo].[VisitMaster]
                                      (
	                                      [ChildVisitID] ASC,
	                                      [OfficeID] ASC
                                      )
                                      INCLUDE([VisitID])";
                adminCommand.ExecuteNonQuery();
                // Stamps subversion 2 only after every create and drop above has succeeded.
                // Version stays 71, so this step assumes the version row was left by build71Sub1.
                adminCommand.CommandText = $@"UPDATE DatabaseVersion SET Version='71', SubVersion='2';";
                adminCommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception exception)
            {
                // On failure the database is left as it was after build71Sub1: none of this step's
                // index creations or drops remain, and the subversion stays 1.
                transaction.Rollback();
                throw exception;
            }
        }
    }
}
