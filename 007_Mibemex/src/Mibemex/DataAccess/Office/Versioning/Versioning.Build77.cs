/*
 * Upgrades an office database from schema build 76 to 77 as one step of the partial Versioning
 * class. The build77 method opens a transaction on the caller's connection. It then adds a
 * non-null bit column SingleProcedure to VisitProcedures when that column is absent. Next it
 * redefines the SendVisits stored procedure so that copying visits to another office carries the
 * new column along. Last it stamps DatabaseVersion as 77.0. The three statements share one
 * SqlCommand and one transaction, so either all of them take effect or, on an exception, they are
 * rolled back and the exception goes back to the caller.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        #region Build 76 to 77 Changes
        /// <summary>
        /// Applies the build 77 changes over a connection that the caller opened and still owns; it
        /// is never closed here. The ALTER PROCEDURE below fails unless SendVisits and the
        /// VisitSendUpdates and NoteMacroChanges table types already exist, so this step depends on
        /// the earlier builds having created them.
        /// </summary>
        private void build77(SqlConnection connection)
        {
            // BeginTransaction needs the connection to be open already. Every command below must
            // be given this transaction, because SqlClient refuses to run a command that lacks it
            // while a local transaction is pending on the connection.
            SqlTransaction transaction = connection.BeginTransaction();
            // The IF NOT EXISTS check on INFORMATION_SCHEMA.COLUMNS lets the upgrade be run a
            // second time without failing on a duplicate column. NOT NULL together with DEFAULT 0
            // lets the column be added to a table that already holds rows, because SQL Server
            // fills each existing row with 0.
            string sql = @"IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitProcedures' AND COLUMN_NAME = 'SingleProcedure')
                           BEGIN
                                ALTER TABLE VisitProcedures ADD SingleProcedure bit not null default 0;
                           END";
            // The try covers everything from the column add through the version stamp, so a
            // failure in any statement undoes the ones that ran before it.
            try
            {
                // One command object serves all three statements. Later steps only swap
                // CommandText, so this command keeps the connection and transaction bound here.
                SqlCommand command = new SqlCommand(sql, connection, transaction);
                // The column has to exist first. The procedure defined next selects
                // procSource.SingleProcedure, and SQL Server checks the column names of existing
                // tables when it compiles ALTER PROCEDURE, so these two steps cannot be swapped.
                command.ExecuteNonQuery();
                // SendVisits copies the visits named in a comma-separated list to one receiving
                // office. Each listed ID gets a fresh target ID built from NEWID with its dashes
                // removed and then lower-cased. IDs the receiving office already owns are first
                // deleted from #VisitIDs, so sending a visit to its own office copies nothing. The
                // VisitMaster copy takes the patient, provider, requester, payor, resident and
                // audited-document IDs from the matching @oldToNewParam row when that value is
                // non-null, and otherwise keeps the source value. Revision resets to 1,
                // RevisionDate gets the UTC time, and every ID comparison uses a case-sensitive
                // collation.
                sql = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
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
			            ,vfSource.ClinicalStaffTime
						,vfSource.ProlongedClinicalStaffTime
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
                        ,cmsSource.OptionLevel
                        ,cmsSource.DataLevel
                        ,cmsSource.RiskLevel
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
                        ,amaSource.ProblemLevel
                        ,amaSource.DataLevel
                        ,amaSource.RiskLevel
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
                        ,procSource.SingleProcedure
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
                // ALTER PROCEDURE has to be the first statement in its batch, so the definition
                // runs as its own command and is not joined to the column SQL. Inside the
                // procedure, XACT_ABORT ON makes a runtime error roll back the whole VisitSend
                // transaction. After the commit, the procedure returns one row per copied visit
                // with the source ID, the new ID and the new row's VisitSecondaryID.
                command.CommandText = sql;
                // This only stores the new definition and copies no data now. When the procedure
                // is called, it remaps ChildVisitID to the child's new target ID, or sets it to
                // NULL when the child is not in the same send. For example, if visits A and B are
                // sent and B is A's child, A's copy points at B's new ID; if A is sent alone, A's
                // copy gets NULL. VisitFinal takes FeeScheduleID only from the mapping, otherwise
                // NULL. The three decision tables take newRisk when it is given. Note macros are
                // copied only where a mapping row with a non-null target exists. Every other child
                // table is copied as is under the new visit ID.
                command.ExecuteNonQuery();
                // The version is stamped inside the same transaction, so it moves to 77 only when
                // the column and procedure changes have both succeeded. Version and SubVersion are
                // written as strings.
                command.CommandText = "UPDATE DatabaseVersion SET Version='77', SubVersion='0';";
                // If this statement fails, control also reaches the catch, which rolls back the
                // column and procedure changes made before it.
                command.ExecuteNonQuery();

                // All three changes become visible together at this commit. Before it, none of
                // them is committed.
                transaction.Commit();
            }
            catch (Exception e)
            {
                // This rolls back whichever statements had already run, leaving the schema, the
                // procedure and the recorded version as they were before build77 was called.
                transaction.Rollback();
                // The exception is rethrown so the caller learns that the upgrade failed. The
                // transaction is finished at this point, but the connection is not closed here.
                throw e;
            }
        }
        #endregion
    }
}
