/*
 * Upgrades an office database to schema version 74 in one local SQL Server transaction. build74
 * creates the VisitAMADecision table if it is absent, links it to VisitMaster with a cascading
 * foreign key, and redefines the SendVisits stored procedure so that sent visits also carry their
 * VisitAMADecision rows. It then stamps DatabaseVersion as 74.0. Every statement runs on the same
 * SqlCommand bound to upgradeTransaction, so either all four changes land together or a failure
 * rolls them all back and rethrows to the caller.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// The connection must already be open, because BeginTransaction is called on it directly.
        /// It must also have no other local transaction pending, since SqlConnection allows only
        /// one at a time. The method returns nothing; success is signalled by returning normally,
        /// and failure by the exception rethrown from the catch block.
        /// </summary>
        private void build74(SqlConnection connection)
        {
            // The transaction is started before the try block, so it exists for the Rollback in
            // the catch handler. Every command below must be created with this transaction.
            // SqlClient rejects commands on a connection with a pending local transaction unless
            // they are enlisted in it.
            SqlTransaction upgradeTransaction = connection.BeginTransaction();
            // The IF NOT EXISTS guard makes the table creation a no-op when VisitAMADecision is
            // already present, so rerunning this step after a partial earlier attempt does not
            // fail here. VisitID is the clustered primary key, so each visit can have at most one
            // row. The twelve count columns are int NOT NULL and the three flags are bit NOT NULL,
            // so every insert must supply them. Risk is the only nullable column.
            String command = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'VisitAMADecision')
                           BEGIN
                           CREATE TABLE [dbo].[VisitAMADecision](
	                           [VisitID] [varchar](50) COLLATE SQL_Latin1_General_CP1_CI_AS NOT NULL,
                               [SelfLimited] [int] NOT NULL,
                               [StableChronic] [int] NOT NULL,
                               [AcuteUncomplicated] [int] NOT NULL,
                               [ChronicExacerbated] [int] NOT NULL,
                               [UndiagnosedNew] [int] NOT NULL,
                               [AcuteSystemic] [int] NOT NULL,
                               [AcuteComplicated] [int] NOT NULL,
                               [ChronicSevere] [int] NOT NULL,
                               [AcuteThreat] [int] NOT NULL,
                               [NoteReview] [int] NOT NULL,
                               [TestReview] [int] NOT NULL,
                               [TestOrder] [int] NOT NULL,
                               [Historian] [bit] NOT NULL,
                               [Interpretation] [bit] NOT NULL,
                               [Discussion] [bit] NOT NULL,
	                           [Risk] [image] NULL,
                           PRIMARY KEY CLUSTERED 
                           (
	                           [VisitID] ASC
                           )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                           ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                           END";
            // Everything from the first ExecuteNonQuery through the version update sits in this
            // try. Any SqlException, or any other exception, reaches the single rollback path.
            try
            {
                // One SqlCommand object is reused for all statements by swapping CommandText. This
                // keeps the connection and transaction binding set once instead of on each new
                // command.
                SqlCommand sqlCommandCreate = new SqlCommand(command, connection, upgradeTransaction);
                // Runs the guarded CREATE TABLE batch. No rows are affected, and the return value
                // is not used.
                sqlCommandCreate.ExecuteNonQuery();
                // The foreign key ties VisitAMADecision.VisitID to VisitMaster.VisitID. With ON
                // DELETE CASCADE, deleting a visit removes its AMA row. With ON UPDATE CASCADE,
                // changing a visit's ID rewrites the AMA row to match. WITH CHECK makes SQL Server
                // validate any existing rows against VisitMaster while adding the constraint, so
                // an orphaned VisitID would make this statement fail.
                sqlCommandCreate.CommandText = @"ALTER TABLE [dbo].[VisitAMADecision] WITH CHECK ADD FOREIGN KEY([VisitID])
                                      REFERENCES [dbo].[VisitMaster] ([VisitID])
                                      ON UPDATE CASCADE
                                      ON DELETE CASCADE";
                // Adds the constraint inside the same transaction as the table creation. A failure
                // here therefore also undoes a freshly created table.
                sqlCommandCreate.ExecuteNonQuery();
                command = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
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
	
	            INSERT INTO VisitAMADecision
		            SELECT targetVisitID AS VisitID
			            ,amaSource.SelfLimited
			            ,amaSource.StableChronic
			            ,amaSource.AcuteUncomplicated
			            ,amaSource.ChronicExacerbated
			            ,amaSource.UndiagnosedNew
			            ,amaSource.AcuteSystemic
			            ,amaSource.AcuteComplicated
			            ,amaSource.ChronicSevere
			            ,amaSource.AcuteThreat
			            ,amaSource.NoteReview
			            ,amaSource.TestReview
			            ,amaSource.TestOrder
			            ,amaSource.Historian
			            ,amaSource.Interpretation
			            ,amaSource.Discussion
			            ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE amaSource.Risk END AS Risk 
		            FROM VisitAMADecision AS amaSource
		            INNER JOIN #VisitIDs AS visitIDs
		            ON VisitIDs.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
		            LEFT JOIN #oldToNew as oldToNew
		            ON oldToNew.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

	            INSERT INTO VisitNoteMacros 
		            SELECT DISTINCT targetVisitID AS VisitID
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
                // Reuses the same command object, so the ALTER runs under upgradeTransaction like
                // the two statements before it.
                sqlCommandCreate.CommandText = command;
                // Because the procedure change is inside the upgrade transaction, a later failure
                // restores the previous SendVisits definition along with the rest of the schema.
                // That earlier definition does not copy VisitAMADecision rows.
                sqlCommandCreate.ExecuteNonQuery();
                // The version stamp is written last. DatabaseVersion reads 74.0 only if the table,
                // the key and the procedure change all succeeded, because all four commit together
                // below.
                sqlCommandCreate.CommandText = "UPDATE DatabaseVersion SET Version='74', SubVersion='0';";
                // This UPDATE has no WHERE clause, so it sets Version and SubVersion on every row
                // of DatabaseVersion.
                sqlCommandCreate.ExecuteNonQuery();
                // The commit makes the new table, the foreign key, the new SendVisits body and the
                // version stamp visible together. Until this point, other sessions see none of
                // them.
                upgradeTransaction.Commit();
            }
            catch (Exception m_error)
            {
                // Rolls back whatever ran before the failure: a newly created table, an added
                // constraint or an altered procedure. The database is left at its prior version,
                // so the same step can be attempted again.
                upgradeTransaction.Rollback();
                // The original exception is rethrown after rollback, so the caller still sees the
                // failure and the upgrade does not continue as if version 74 had been applied.
                throw m_error;
            }
        }
    }
}
