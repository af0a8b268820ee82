/*
 * Adds nonclustered indexes to the visit, provider, preference and audit tables, then stamps the
 * schema version as 60.0, all inside one SQL Server transaction on the caller's connection. Every
 * statement runs through a single reused SqlCommand bound to that transaction. If any statement
 * fails, the transaction is rolled back, so no index and no version change from this step remain.
 * The exception is then passed back to the caller. The connection must already be open, and it is
 * left open afterwards.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Upgrade step for version 60. It makes no check for indexes that already exist, so
        /// running it a second time fails on the first CREATE INDEX and rolls back.
        /// </summary>
        private void build60(SqlConnection connection)
        {
            // The transaction is started before the try block, so a failure here (for example a
            // closed connection) propagates without any rollback attempt.
            SqlTransaction transaction = connection.BeginTransaction();
            string strSql = "CREATE INDEX idxChildVisitID ON [dbo].[VisitMaster] (ChildVisitID)";

            try
            {
                // The command is created with the transaction because SqlClient rejects commands
                // on a connection with a pending local transaction unless they are enlisted in it;
                // each later statement only swaps CommandText and keeps that binding.
                var cmd = new SqlCommand(strSql, connection, transaction);
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxOfficeID ON [dbo].[VisitMaster] (OfficeID)";
                cmd.ExecuteNonQuery();

                // Composite indexes lead with the provider, patient or payor column and end with
                // OfficeID, so they can serve lookups on that column alone or on that column
                // together with an office.
                cmd.CommandText = "CREATE INDEX idxPatientOfficeID ON [dbo].[VisitMaster] (PatientID, OfficeID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxUserID ON [dbo].[VisitMaster] (UserID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxAPOfficeID ON [dbo].[VisitMaster] (AttendingProviderID, OfficeID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxRPOfficeID ON [dbo].[VisitMaster] (RequestingProviderID, OfficeID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxResidentOfficeID ON [dbo].[VisitMaster] (ResidentID, OfficeID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxPayorOfficeID ON [dbo].[VisitMaster] (PayorID, OfficeID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxAuditedDocumentID ON [dbo].[VisitMaster] (AuditedDocumentID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxArchive ON [dbo].[VisitMaster] (Archive)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxDeleted ON [dbo].[VisitMaster] (Deleted)";
                cmd.ExecuteNonQuery();

                // From here on, the indexes cover the tables linked to visits rather than
                // VisitMaster itself.
                cmd.CommandText = "CREATE INDEX idxFeeScheduleID ON [dbo].[VisitFinal] (FeeScheduleID)";
                cmd.ExecuteNonQuery();

                // The name idxVisitID is repeated on several tables. SQL Server scopes index names
                // per table, so these do not collide.
                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitDiagnosis] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitProcedures] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitNoteMacros] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxNoteMacroID ON [dbo].[VisitNoteMacros] (NoteMacroID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitHistory] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitHistoryLevels] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitHistoryUnobtainable] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitExamElements] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitCMSDecision] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitTrailblazerDecision] (VisitID)";
                cmd.ExecuteNonQuery();

                // For each question table, QuestionNumber and VisitID get separate single-column
                // indexes rather than one composite index.
                cmd.CommandText = "CREATE INDEX idxQuestionNumber ON [dbo].[VisitConsult] (QuestionNumber)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitConsult] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxQuestionNumber ON [dbo].[VisitIncidentTo] (QuestionNumber)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitIncidentTo] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxQuestionNumber ON [dbo].[VisitMedicalNecessity] (QuestionNumber)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitMedicalNecessity] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxQuestionNumber ON [dbo].[VisitOtherQuestions] (QuestionNumber)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitOtherQuestions] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxQuestionNumber ON [dbo].[VisitPreventiveSplitVisit] (QuestionNumber)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitPreventiveSplitVisit] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxQuestionNumber ON [dbo].[VisitTeachingPhysician] (QuestionNumber)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitTeachingPhysician] (VisitID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxQuestionNumber ON [dbo].[VisitWelcomeToMedicare] (QuestionNumber)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxVisitID ON [dbo].[VisitWelcomeToMedicare] (VisitID)";
                cmd.ExecuteNonQuery();

                // A composite index on the attending providers table, led by specialty and
                // narrowed by office.
                cmd.CommandText = "CREATE INDEX idxSpecialtyOfficeID ON [dbo].[ProvidersAttending] (SpecialtyID, OfficeID)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxPPOfficeID ON [dbo].[PointPreferences] (OfficeID)";
                cmd.ExecuteNonQuery();

                // Bracketed column names behave the same as the unbracketed ones used above.
                cmd.CommandText = "CREATE INDEX idxAction ON [dbo].[AuditTrail]([ActionID])";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX idxArea ON [dbo].[AuditTrail]([AreaID])";
                cmd.ExecuteNonQuery();

                // The version stamp runs last in the same transaction, so version 60 is recorded
                // only together with every index above.
                cmd.CommandText = "UPDATE DatabaseVersion SET Version='60', SubVersion='0';";
                cmd.ExecuteNonQuery();

                // Nothing is visible to other sessions as done until this commit succeeds.
                transaction.Commit();
            }
            catch (Exception exc)
            {
                // Rollback undoes any indexes already created by this step before the exception is
                // passed on.
                transaction.Rollback();
                throw exc;
            }
        }

    }
}
