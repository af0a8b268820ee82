/*
 * Upgrades the database to build 72 subversion 1 by rebuilding three covering indexes, on
 * VisitFinal, VisitDiagnosis and VisitProcedures, and then stamping the new version. All four
 * statements run on one command bound to one transaction, so either every index and the version
 * row change together or none does. A failure rolls back and rethrows to the caller.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        #region Build 72 Subversion 1
        /// <summary>
        /// The connection must already be open, since a transaction is begun on it directly.
        /// </summary>
        private void build72Sub1(SqlConnection connection)
        {
            SqlTransaction transaction = connection.BeginTransaction();
            // Dropping any existing index of the same name first lets this step run again and
            // replaces an older definition with this column list. The index is unique on VisitID,
            // so its creation fails, and the whole upgrade rolls back, if VisitFinal holds two
            // rows for one visit.
            string cmd = @"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxFinalCover' AND object_id = OBJECT_ID('[dbo].[VisitFinal]'))
                                      BEGIN
                                          DROP INDEX [idxFinalCover] ON [dbo].[VisitFinal]
                                      END
                                      CREATE UNIQUE NONCLUSTERED INDEX[idxFinalCover] ON[dbo].[VisitFinal]
                                      (

                                         [VisitID] ASC
                                      )
                                      INCLUDE([FaceToFaceTime],[CounselingTime],[ProviderCode],[ProviderModifiers],[UserCode],[UserModifiers],[FeeScheduleID],[Variance],[HistoryLevel],[ExamTypeID],[ExamLevel],[DecisionTypeID],[DecisionLevel],[DC],[PsychTime],[ProlongedTime],[isNeonatalTransport],[isHypothermic],[DaysHypothermic],[Area],[ProviderEMFee],[ReviewerEMFee],[ProviderOtherFee],[ReviewerOtherFee],[ProviderEMRVU],[ReviewerEMRVU],[ProviderOtherRVU],[ReviewerOtherRVU],[ProcedureTotal],[ProcedureAccurate],[DiagnosisTotal],[DiagnosisAccurate],[TimeBased],[HistoryTypeID],[MDMRequired],[PreferTime],[MultipleHPI])";
            try
            {
                // The command is bound to the transaction, and INDEX_TIMEOUT applies to every
                // statement below because only CommandText changes afterwards.
                SqlCommand sqlCmd = new SqlCommand(cmd, connection, transaction)
                {
                    CommandTimeout = INDEX_TIMEOUT
                };
                sqlCmd.ExecuteNonQuery();
                // Keyed by visit, ordinal, provider and diagnosis ordinal but not unique, so
                // repeated key combinations do not stop the build.
                sqlCmd.CommandText = @"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxDiagnosisCover' AND object_id = OBJECT_ID('[dbo].[VisitDiagnosis]'))
                                      BEGIN
                                          DROP INDEX [idxDiagnosisCover] ON [dbo].[VisitDiagnosis]
                                      END
                                      CREATE NONCLUSTERED INDEX [idxDiagnosisCover] ON [dbo].[VisitDiagnosis]
                                      (
	                                      [VisitID] ASC,
	                                      [Ordinal] ASC,
	                                      [Provider] ASC,
	                                      [DiagnosisOrdinal] ASC
                                      )
                                      INCLUDE([ProcedureCode],[DiagnosisCode],[DiagnosisDescription],[Version])";
                sqlCmd.ExecuteNonQuery();
                sqlCmd.CommandText = @"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxProcedureCover' AND object_id = OBJECT_ID('[dbo].[VisitProcedures]'))
                                      BEGIN
                                          DROP INDEX [idxProcedureCover] ON [dbo].[VisitProcedures]
                                      END
                                      CREATE NONCLUSTERED INDEX [idxProcedureCover] ON [dbo].[VisitProcedures]
                                      (
	                                    [VisitID] ASC,
	                                    [Ordinal] ASC,
	                                    [Provider] ASC
                                      )
                                      INCLUDE([Code],[Description],[modifier],[fee],[RVU])";
                sqlCmd.ExecuteNonQuery();
                // The version is written last, so it advances only after all three indexes are
                // built.
                sqlCmd.CommandText = "UPDATE DatabaseVersion SET Version='72', SubVersion='1';";
                sqlCmd.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // The rollback undoes any index already rebuilt in this step before the exception
                // reaches the caller.
                transaction.Rollback();
                throw ex;
            }

        }
        #endregion
    }
}
