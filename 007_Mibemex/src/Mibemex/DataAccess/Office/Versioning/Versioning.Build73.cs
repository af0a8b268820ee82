/*
 * Upgrades a SQL Server office database to schema version 73 inside one transaction on the given
 * connection. It adds a Units column to VisitProcedures and redefines the SendVisits procedure so
 * copied procedure rows carry Units. It then removes eight fee and RVU columns from VisitFinal:
 * the view v_VisitSummaries is dropped, the columns' default constraints are dropped, the
 * idxFinalCover index is rebuilt without them, and the columns themselves are dropped. The insert
 * trigger on VisitFinal is redefined to match the new column set, and the version row is stamped
 * last. Every step shares one SqlCommand, so any failure rolls back all of them together.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Transactions;
using System.Security.Policy;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices.ComTypes;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Runs each upgrade statement in a fixed order on one transaction and one command, and
        /// commits only after the version stamp succeeds. The connection must already be open,
        /// because SqlConnection.BeginTransaction throws on a closed connection. If any statement
        /// throws, the catch block rolls back everything, including the schema changes, and passes
        /// the exception on to the caller, so a failed upgrade leaves the database at its previous
        /// version.
        /// </summary>
        private void build73(SqlConnection connection)
        {
            // SQL Server DDL is transactional, so the column add, the procedure and trigger
            // changes, the index rebuild and the column drops can all be undone by one rollback.
            // SqlClient rejects any command run on this connection while this local transaction is
            // pending unless the command is given the transaction, which is why the single command
            // below is built with it.
            SqlTransaction trans = connection.BeginTransaction();
            // The INFORMATION_SCHEMA check makes the column add safe to repeat: if Units already
            // exists, nothing changes. Because the column is NOT NULL with DEFAULT 1, SQL Server
            // fills every existing VisitProcedures row with 1 when it adds the column. For
            // example, a procedure row saved before this build reads back with Units = 1. ALTER
            // TABLE ADD places the new column last in the table, and the positional INSERT in
            // SendVisits below depends on that position.
            string sql = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE Table_Name = 'VisitProcedures' and COLUMN_NAME = 'Units')
                           BEGIN
                               ALTER TABLE VisitProcedures ADD Units int NOT NULL DEFAULT 1;
                           END";
            // Each statement from here to the version stamp runs in sequence. The first exception
            // skips every later step and goes straight to the rollback in the catch block.
            try
            {
                // One command object is built here and reused for every step. Only CommandText
                // changes, so every statement keeps the same connection and transaction, and
                // settings made later, such as CommandTimeout, stay in effect for all following
                // steps.
                SqlCommand cmd = new SqlCommand(sql, connection, trans);
                // This has to run before the procedure is altered. SQL Server checks column names
                // against tables that already exist when it compiles ALTER PROCEDURE, so the
                // procUnits reference in SendVisits would fail if Units were not present yet.
                cmd.ExecuteNonQuery();

                // SendVisits copies visits into another office. It splits the CSV of source visit
                // IDs and gives each one a new ID, which is NEWID with the hyphens removed and
                // lowercased, making a 32-character string. It deletes pairs whose source visit
                // already belongs to the receiving office, then copies VisitMaster and every child
                // table to the new IDs. Each non-null replacement in the mapping table overrides
                // the source value. For example, with 'a,b' where b already belongs to the
                // receiving office, only a is copied. ChildVisitID is remapped only when that
                // child was sent in the same batch; otherwise the subquery yields NULL.
                cmd.CommandText = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
	                                           @sourceVisits nvarchar(max),  --this contains CSV with visitIDs being sent
	                                           @receivingOfficeID varchar(50),
	                                           @oldToNewParam VisitSendUpdates READONLY,--Table value parameter. Columns are sourceVisitID, oldItemOfficeID, targetOfficeID, newPatientID, newProviderID, newRequesterID, newPayorID, newResidentID, newDocumentID, newFeeScheduleID, newRisk.
	                                           @oldToNewNoteMacros NoteMacroChanges READONLY--Table value parameter. Columns are sourceVisitID, sourceNoteMacroID, targetNoteMacroID
	                                       AS
	                                       SET NOCOUNT OFF;
	                                       SET XACT_ABORT ON;
	                                      
	                                       BEGIN TRANSACTION VisitSend;
	                                      
	                                       SELECT * INTO #oldToNew FROM (SELECT * FROM @oldToNewParam) AS oldToNew --Throw the table parameter into a temp table.
	                                       SELECT * INTO #oldToNewNoteMacros FROM (SELECT * FROM @oldToNewNoteMacros) AS VNMChanges --Throw the table parameter into a temp table.
	                                      
	                                       CREATE TABLE #VisitIDs
	                                       (
	                                        sourceVisitID varchar(50),
	                                        targetVisitID varchar(50)
	                                       )
	                                       INSERT INTO #VisitIDs --Fill the table with source - target visit IDs. Create a new GUID for each sent visit
	                                       SELECT Split.Item as sourceVisitID, LOWER(REPLACE(NEWID(), '-', '')) as targetVisitID
	                                       FROM SplitStrings_CTE(@sourceVisits,',') as Split
	                                       DELETE visitIDs FROM #VisitIDs AS visitIDs INNER JOIN VisitMaster AS vmSource ON visitIDs.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS WHERE vmSource.OfficeID = @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                       --Insert new rows based on existing visits, replacing some IDs. The underlying items should have already been copied by Mibemex
	                                       INSERT INTO VisitMaster
	                                           SELECT targetVisitID AS VisitID
		                                           ,@receivingOfficeID AS OfficeID
		                                           ,CASE WHEN oldToNew.newPatientID is not null THEN oldToNew.newPatientID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PatientID END AS PatientID 
		                                           ,vmSource.VisitDate
		                                           ,vmSource.AuditDate
		                                           ,vmSource.Status
		                                           ,CASE WHEN oldToNew.newProviderID is not null THEN oldToNew.newProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AttendingProviderID END AS AttendingProviderID
		                                           ,CASE WHEN oldToNew.newRequesterID is not null THEN oldToNew.newRequesterID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.RequestingProviderID END AS RequestingProviderID
		                                           ,vmSource.UserID
		                                           ,CASE WHEN oldToNew.newPayorID is not null THEN oldToNew.newPayorID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PayorID END AS PayorID
		                                           ,vmSource.ServiceTypeID
		                                           ,vmSource.SubServiceTypeID
		                                           ,vmSource.Notes
		                                           ,vmSource.Archive
		                                           ,vmSource.Deleted
		                                           ,CASE WHEN vmSource.ChildVisitID is not null THEN (SELECT targetVisitID FROM #VisitIDs WHERE sourceVisitID = vmSource.ChildVisitID COLLATE SQL_Latin1_General_CP1_CS_AS) COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS ChildVisitID
		                                           ,vmSource.MetConsultRequirements
		                                           ,vmSource.MetIncidentToRequirements
		                                           ,CASE WHEN oldToNew.newResidentID is not null THEN oldToNew.newResidentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.ResidentID END AS ResidentID
		                                           ,vmSource.TeachingCode
		                                           ,vmSource.RVUFacility
		                                           ,vmSource.EditedVisitID
		                                           ,vmSource.FeeConversionFactor
		                                           ,CASE WHEN oldToNew.newDocumentID is not null THEN oldToNew.newDocumentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AuditedDocumentID END AS AuditedDocumentID
		                                           ,1 as Revision
		                                           ,GETUTCDATE() as RevisionDate
	                                           FROM VisitMaster vmSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           LEFT JOIN #oldToNew AS oldToNew
	                                           ON oldToNew.oldItemOfficeID = vmSource.OfficeID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           AND oldToNew.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           WHERE vmSource.OfficeID <> @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitFinal
	                                           SELECT targetVisitID AS VisitID
	                                                  ,vfSource.FaceToFaceTime
	                                                  ,vfSource.CounselingTime
	                                                  ,vfSource.ProviderCode
	                                                  ,vfSource.ProviderModifiers
		                                              ,vfSource.UserCode
	                                                  ,vfSource.UserModifiers
	                                                  ,CASE WHEN oldToNew.newFeeScheduleID is not null THEN oldToNew.newFeeScheduleID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS FeeScheduleID --Don't send the fee schedule ID, that's office-specific
	                                                  ,vfSource.Variance
	                                                  ,vfSource.HistoryLevel
	                                                  ,vfSource.ExamTypeID
	                                                  ,vfSource.ExamLevel
	                                                  ,vfSource.DecisionTypeID
	                                                  ,vfSource.DecisionLevel
	                                                  ,vfSource.DC
	                                                  ,vfSource.PsychTime
	                                                  ,vfSource.ProlongedTime
	                                                  ,vfSource.isNeonatalTransport
	                                                  ,vfSource.isHypothermic
	                                                  ,vfSource.DaysHypothermic
	                                                  ,vfSource.Area
	                                                  ,vfSource.ProcedureTotal
	                                                  ,vfSource.ProcedureAccurate
	                                                  ,vfSource.DiagnosisTotal
	                                                  ,vfSource.DiagnosisAccurate
	                                                  ,vfSource.TimeBased
			                                          ,vfSource.HistoryTypeID
			                                          ,vfSource.MDMRequired
													  ,vfSource.PreferTime
                                                      ,vfSource.MultipleHPI
	                                           FROM VisitFinal AS vfSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vfSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           LEFT JOIN #oldToNew AS oldToNew
	                                           ON oldToNew.sourceVisitID = vfSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitCMSDecision
	                                           SELECT targetVisitID AS VisitID
	                                                 ,cmsSource.NumberOfDiagnosis
	                                                 ,cmsSource.EstablishedImproved
	                                                 ,cmsSource.EstablishedFailing
	                                                 ,cmsSource.NewNoAdditionalWork
	                                                 ,cmsSource.NewAdditionalWork
	                                                 ,cmsSource.ReviewLabTests
	                                                 ,cmsSource.ReviewRadiology
	                                                 ,cmsSource.ReviewMedicine
	                                                 ,cmsSource.DiscussTests
	                                                 ,cmsSource.IndependentReview
	                                                 ,cmsSource.DiscussOldRecords
	                                                 ,cmsSource.ReviewOldRecords
	                                                 ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE cmsSource.Risk END AS Risk 
	                                           FROM VisitCMSDecision AS cmsSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = cmsSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           LEFT JOIN #oldToNew as oldToNew
	                                           ON oldToNew.sourceVisitID = cmsSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitTrailBlazerDecision
	                                           SELECT targetVisitID AS VisitID
	                                                 ,vtbDecisionSource.ProblemsEvident
	                                                 ,vtbDecisionSource.OpenProcedure
	                                                 ,vtbDecisionSource.PhysicalTherapy
	                                                 ,vtbDecisionSource.ClosedTreatment
	                                                 ,vtbDecisionSource.IVFluids
	                                                 ,vtbDecisionSource.ComplexInsulin
	                                                 ,vtbDecisionSource.ConservativeMeasures
	                                                 ,vtbDecisionSource.RadiationTherapy
	                                                 ,vtbDecisionSource.JointInjection
	                                                 ,vtbDecisionSource.PatientEducation
	                                                 ,vtbDecisionSource.AdmitHospital
	                                                 ,vtbDecisionSource.DiscussCaseManagement_Options
	                                                 ,vtbDecisionSource.Other
	                                                 ,vtbDecisionSource.LabProcedures
	                                                 ,vtbDecisionSource.RadiologyProcedures
	                                                 ,vtbDecisionSource.MedicalProcedures
	                                                 ,vtbDecisionSource.IndependentVisualizations
	                                                 ,vtbDecisionSource.DiscussTestResults
	                                                 ,vtbDecisionSource.DiscussCaseDataReviewed
	                                                 ,vtbDecisionSource.PhysiologicMonitoring
	                                                 ,vtbDecisionSource.OrderNoSummary
	                                                 ,vtbDecisionSource.OrderSummary
	                                                 ,vtbDecisionSource.DecisionProblems
	                                                 ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE vtbDecisionSource.DecisionRisk END AS DecisionRisk
	                                           FROM VisitTrailblazerDecision AS vtbDecisionSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           LEFT JOIN #oldToNew as oldToNew
	                                           ON oldToNew.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitNoteMacros 
	                                           SELECT targetVisitID AS VisitID
	                                             ,NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID 
	                                             --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID
	                                           FROM VisitNoteMacros AS nmSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           INNER JOIN #oldToNewNoteMacros AS NMChange
	                                           ON NMChange.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           WHERE NMChange.targetNoteMacroID is not null --Shouldn't ever be null, but if it is, don't insert
	                                      
	                                       INSERT INTO VisitProcedures
	                                           SELECT targetVisitID AS VisitID
	                                                 ,procSource.Provider
	                                                 ,procSource.Ordinal
	                                                 ,procSource.Code
	                                                 ,procSource.Description
	                                                 ,procSource.modifier
	                                                 ,procSource.fee
	                                                 ,procSource.RVU
                                                     ,procSource.Units
	                                           FROM VisitProcedures AS procSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = procSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitDiagnosis
	                                           SELECT targetVisitID AS VisitID
	                                                 ,diagSource.Provider
	                                                 ,diagSource.Ordinal
	                                                 ,diagSource.ProcedureCode
	                                                 ,diagSource.DiagnosisCode
	                                                 ,diagSource.DiagnosisDescription
	                                                 ,diagSource.Version
	                                                 ,diagSource.DiagnosisOrdinal
	                                           FROM VisitDiagnosis AS diagSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = diagSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitConsult
	                                           SELECT targetVisitID AS VisitID
	                                             ,consultSource.QuestionNumber
	                                             ,consultSource.[Continue]
	                                           FROM VisitConsult AS consultSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = consultSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitExamElements
	                                           SELECT targetVisitID AS VisitID
	                                                 ,examSource.ExamTypeID
	                                                 ,examSource.ExamElementID
	                                           FROM VisitExamElements AS examSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = examSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitHistory
	                                           SELECT targetVisitID AS VisitID
	                                                 ,historySource.HistoryItemID
	                                                 ,historySource.historyElementValue
	                                           FROM VisitHistory AS historySource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitHistoryLevels
	                                           SELECT targetVisitID AS VisitID
	                                                 ,historySource.HPILevel
	                                                 ,historySource.ROSLevel
	                                                 ,historySource.PFSHLevel
	                                           FROM VisitHistoryLevels AS historySource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitHistoryUnobtainable
	                                           SELECT targetVisitID AS VisitID
	                                             ,historySource.HistoryUnobtainableLevel
	                                             ,historySource.HistoryUnobtainableReason
	                                           FROM VisitHistoryUnobtainable AS historySource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitIncidentTo
	                                           SELECT targetVisitID AS VisitID
	                                             ,incidentToSource.QuestionNumber
	                                             ,incidentToSource.[Continue]
	                                           FROM VisitIncidentTo AS incidentToSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = incidentToSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitMedicalNecessity 
	                                           SELECT targetVisitID AS VisitID
	                                             ,vmnSource.QuestionNumber
	                                             ,vmnSource.Selection
	                                           FROM VisitMedicalNecessity AS vmnSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vmnSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitOtherQuestions
	                                           SELECT targetVisitID AS VisitID 
	                                             ,questionSource.QuestionTypeID
	                                             ,questionSource.QuestionNumber
	                                             ,questionSource.[Continue]
	                                           FROM VisitOtherQuestions AS questionSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = questionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitPreventiveSplitVisit
	                                           SELECT targetVisitID AS VisitID
	                                             ,splitSource.QuestionNumber
	                                             ,splitSource.[Continue]
	                                           FROM VisitPreventiveSplitVisit AS splitSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = splitSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitTeachingPhysician
	                                           SELECT targetVisitID AS VisitID
	                                             ,tpSource.QuestionNumber
	                                             ,tpSource.[Continue]
	                                           FROM VisitTeachingPhysician AS tpSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = tpSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitWelcomeToMedicare
	                                           SELECT targetVisitID AS VisitID
	                                             ,wtmSource.QuestionNumber
	                                             ,wtmSource.[Continue]
	                                           FROM VisitWelcomeToMedicare AS wtmSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = wtmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       COMMIT TRANSACTION VisitSend;
	                                      
	                                       --Return the new IDs and the source visit ID
	                                       SELECT #VisitIDs.sourceVisitID AS SourceVisitID
	                                               , VisitMaster.VisitID AS TargetVisitID
	                                               , VisitMaster.VisitSecondaryID AS TargetSecondaryID
	                                       FROM VisitMaster
	                                       INNER JOIN #VisitIDs
	                                       ON #VisitIDs.targetVisitID = VisitMaster.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS";

                // Running ALTER PROCEDURE only stores the new definition and sends no visits.
                // ALTER requires SendVisits to exist already; if it does not, this throws and the
                // upgrade rolls back. Inside the procedure, XACT_ABORT ON together with the
                // VisitSend transaction means a runtime error during any of its copies cancels the
                // whole send. Its INSERT ... SELECT statements give no column lists, so each
                // SELECT must match its table's column order. That is why procUnits comes last,
                // matching where the new column was added.
                cmd.ExecuteNonQuery();

                // Dropping the view only if it exists keeps this step from failing on a database
                // where the view is already absent. The view is removed before the VisitFinal
                // columns are dropped, and this method does not recreate it.
                cmd.CommandText = @"IF exists (select 1 from sys.views where name = 'v_VisitSummaries')
                                      BEGIN
	                                      DROP VIEW [dbo].[v_VisitSummaries]
                                      END";
                // Runs the conditional view drop inside the shared transaction, so a later failure
                // restores the view along with everything else.
                cmd.ExecuteNonQuery();

                // SQL Server refuses to drop a column while a default constraint is bound to it.
                // The names of such constraints can be system-generated, so they are looked up
                // rather than hard-coded. The query joins sys.default_constraints to sys.columns
                // on the parent column and keeps only the eight VisitFinal columns being removed.
                // The cursor then appends one ALTER TABLE ... DROP CONSTRAINT statement per name,
                // and a single exec runs them all. For example, two matches named X and Y produce
                // the text for dropping X followed by the text for dropping Y. The temp table is
                // dropped at the end.
                cmd.CommandText = @"SELECT d.name AS Name
                                      INTO #constraints 
                                      FROM sys.default_constraints d 
                                      join sys.columns c on c.object_id = d.parent_object_id and c.column_id = d.parent_column_id
                                      WHERE 
                                      d.parent_object_id = object_id('dbo.VisitFinal')and c.name in 
                                      ('ProviderEMFee', 
                                      'ReviewerEMFee', 
                                      'ProviderOtherFee', 
                                      'ReviewerOtherFee', 
                                      'ProviderEMRVU', 
                                      'ReviewerEMRVU', 
                                      'ProviderOtherRVU', 
                                      'ReviewerOtherRVU'
                                      ) 
                                      
                                      DECLARE @ConstraintName nvarchar(1000)
                                      DECLARE @statement nvarchar(max) = ''
                                      DECLARE cur cursor for SELECT Name FROM #constraints
                                      OPEN cur
                                      
                                      FETCH cur into @ConstraintName
                                      
                                      WHILE @@FETCH_STATUS = 0
                                      BEGIN
	                                      SELECT @statement = @statement + 'ALTER TABLE [dbo].[VisitFinal] DROP CONSTRAINT [' + @ConstraintName + '];'
	                                      FETCH cur into @ConstraintName
                                      END
                                      CLOSE cur
                                      DEALLOCATE cur
                                      exec (@statement)
                                      DROP TABLE #constraints";
                // This must finish before the column drop further down. Any default constraint
                // left on those eight columns would make that ALTER TABLE DROP COLUMN fail and
                // roll back the upgrade.
                cmd.ExecuteNonQuery();

                // Replaces the default command timeout for the index rebuild. Because the command
                // is reused, this longer limit also applies to every statement that follows, up to
                // the commit.
                cmd.CommandTimeout = INDEX_TIMEOUT;
                // Drops idxFinalCover if it exists on VisitFinal and recreates it as a unique
                // index keyed on VisitID. The INCLUDE list names only columns that remain after
                // this build and leaves out all eight fee and RVU columns. SQL Server will not
                // drop a column that an index still references, so rebuilding the index here lets
                // the column drop succeed. Because the index is UNIQUE, creating it fails if any
                // VisitID appears twice in VisitFinal, and that failure rolls back the whole
                // build.
                cmd.CommandText = @"IF EXISTS (SELECT 1 from sys.indexes where name = 'idxFinalCover' AND object_id = OBJECT_ID('[dbo].[VisitFinal]'))
                                      BEGIN
                                          DROP INDEX [idxFinalCover] ON [dbo].[VisitFinal]
                                      END
                                      CREATE UNIQUE NONCLUSTERED INDEX [idxFinalCover] ON [dbo].[VisitFinal]
                                      (
	                                      [VisitID] ASC
                                      )
                                      INCLUDE([FaceToFaceTime],[CounselingTime],[ProviderCode],[ProviderModifiers],[UserCode],[UserModifiers],[FeeScheduleID],[Variance],[HistoryLevel],[ExamTypeID],[ExamLevel],[DecisionTypeID],[DecisionLevel],[DC],[PsychTime],[ProlongedTime],[isNeonatalTransport],[isHypothermic],[DaysHypothermic],[Area],[ProcedureTotal],[ProcedureAccurate],[DiagnosisTotal],[DiagnosisAccurate],[TimeBased],[HistoryTypeID],[MDMRequired],[PreferTime],[MultipleHPI])";
                // Builds the index over every VisitFinal row, which is why the longer timeout was
                // set just before. A timeout here counts as a failure and rolls back every earlier
                // step.
                cmd.ExecuteNonQuery();

                // Removes all eight columns in one statement. This runs only after their default
                // constraints are gone and the covering index no longer includes them. The
                // statement has no existence check like the one used for Units, so it errors if
                // any of the eight columns is already absent, and the error sends control to the
                // rollback.
                cmd.CommandText = @"ALTER TABLE VisitFinal DROP COLUMN ProviderEMFee, ReviewerEMFee, ProviderOtherFee, ReviewerOtherFee, ProviderEMRVU, ReviewerEMRVU, ProviderOtherRVU, ReviewerOtherRVU;";
                // After this runs, VisitFinal has exactly the columns named in the trigger's
                // insert list below. Any code that still reads or writes the removed fee and RVU
                // columns of VisitFinal will fail against the upgraded schema.
                cmd.ExecuteNonQuery();

                // The INSTEAD OF INSERT trigger copies the inserted rows into a temp table. It
                // sets FeeScheduleID to NULL when that ID is not found in FeeSchedules, then
                // inserts the rows with an explicit column list that matches the table after the
                // drop. For example, a row arriving with a FeeScheduleID missing from FeeSchedules
                // is stored with NULL, while a known ID is kept. SQL Server does not fire an
                // INSTEAD OF trigger again for the insert made inside it, so the final insert
                // reaches the table directly. SendVisits' VisitFinal copy also passes through this
                // trigger.
                cmd.CommandText = @"ALTER TRIGGER [dbo].[tr_VisitFinalInsert] ON [dbo].[VisitFinal]
                                        INSTEAD OF INSERT
                                        AS
                                        BEGIN
                                            SELECT * INTO #tmp from inserted
                                            UPDATE #tmp
                                            SET FeeScheduleID =
    	                                        CASE WHEN FeeScheduleID is not null THEN --if provider ID not null, check if it still exists
    		                                        CASE WHEN FeeScheduleID not in (SELECT FeeScheduleID FROM FeeSchedules) THEN --Office ID may be important, but Final doesn't have it to compare and FSID is a GUID anyway
    			                                        NULL
    		                                        ELSE
    			                                        FeeScheduleID
    		                                        END
    	                                        ELSE
    		                                        NULL
    	                                        END
                                            INSERT INTO VisitFinal (VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, 
	                                        FeeScheduleID, Variance, HistoryTypeID, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, 
	                                        isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, 
	                                        DiagnosisAccurate, TimeBased, MDMRequired, PreferTime, MultipleHPI)
	                                        SELECT VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, 
	                                        FeeScheduleID, Variance, HistoryTypeID, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, 
	                                        isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, 
	                                        DiagnosisAccurate, TimeBased, MDMRequired, PreferTime, MultipleHPI
	                                        FROM #tmp
                                            DROP TABLE #tmp
                                        END";
                // ALTER TRIGGER changes the existing tr_VisitFinalInsert and throws if that
                // trigger is missing. It has to run after the column drop, because its column list
                // names only columns that still exist and would not compile while the table still
                // had the old set.
                cmd.ExecuteNonQuery();

                // The version stamp runs last and in the same transaction as the schema work.
                // Version becomes '73' and SubVersion '0' only when every earlier statement has
                // succeeded, so the stored version never claims changes that were rolled back.
                cmd.CommandText = @"UPDATE DatabaseVersion SET Version='73', SubVersion='0';";
                // Updates every row of DatabaseVersion, since the statement has no WHERE clause.
                cmd.ExecuteNonQuery();

                // Makes the column add, the procedure, view, constraint, index, column and trigger
                // changes, and the version stamp permanent together. Nothing becomes visible as
                // committed before this point.
                trans.Commit();
            }
            catch (Exception ex)
            {
                // Undoes every statement run so far in this build, including DDL such as the Units
                // column and any dropped constraints or columns, and returns the schema and
                // version row to their state before the call.
                trans.Rollback();
                // Passes the failure on to whoever called this method once the rollback is done,
                // so the caller can stop or report the upgrade rather than carry on as if version
                // 73 had been applied.
                throw ex;
            }

        }
    }
}
