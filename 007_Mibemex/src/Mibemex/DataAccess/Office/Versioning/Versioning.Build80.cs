/*
 * Updates the schema and stored procedures for database build 80 in two steps, each held in a list
 * of SQL scripts handed to RunCommands with the build number and a step number. build80 adds three
 * integer columns to VisitAMADecision and then redefines SendVisits. SendVisits copies whole
 * visits from one office to another under new IDs, and its copy of VisitAMADecision includes the
 * three new columns. The column script is added to the list first, so the columns exist before the
 * procedure that uses them. build80Sub1 redefines CopyReplaceFeeSchedule, which overwrites one fee
 * schedule's rows with a copy of another's.
 */
using Mibemex.DataAccess;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Step 0 of build 80. It builds two scripts and passes them on in list order. The
        /// procedure text in the second script names VisitAMADecision.StableAcute,
        /// AcuteUncomplicatedHospital and MultipleMorbidities, so it depends on the first script
        /// having added those columns.
        /// </summary>
        private void build80(SqlConnection conn)
        {
            // List order is the order the scripts are added here: the schema change comes first,
            // then the procedure that reads the new columns.
            List<string> scripts = new List<string>();

            // Each column is added only when INFORMATION_SCHEMA.COLUMNS does not list it, so
            // running the script again changes nothing. SQL Server will not add a NOT NULL column
            // to a table that has rows unless a default fills them. The named constraint (TempSA,
            // TempAUH, TempMM) gives every existing row 0 and is dropped at once. Example: a table
            // with 500 rows gets StableAcute = 0 in all 500. Because no default is left on the
            // column, every later insert must supply its own value. ALTER TABLE ADD puts the
            // columns at the end of the table, which is where SendVisits' column-order insert
            // expects them.
            scripts.Add(@"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitAMADecision' AND COLUMN_NAME = 'StableAcute')
                           BEGIN
	                           ALTER TABLE VisitAMADecision ADD StableAcute int not null CONSTRAINT TempSA default(0);
                               ALTER TABLE VisitAMADecision DROP TempSA;
                           END
                           IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitAMADecision' AND COLUMN_NAME = 'AcuteUncomplicatedHospital')
                           BEGIN
	                           ALTER TABLE VisitAMADecision ADD AcuteUncomplicatedHospital int not null CONSTRAINT TempAUH default(0);
                               ALTER TABLE VisitAMADecision DROP TempAUH;
                           END
                           IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitAMADecision' AND COLUMN_NAME = 'MultipleMorbidities')
                           BEGIN
	                           ALTER TABLE VisitAMADecision ADD MultipleMorbidities int not null CONSTRAINT TempMM default(0);
                               ALTER TABLE VisitAMADecision DROP TempMM;
                           END");

            // Redefines SendVisits. ALTER PROCEDURE fails if the procedure does not already exist.
            // With XACT_ABORT ON, any runtime error rolls back the whole VisitSend transaction, so
            // no partial copy of a visit set is left. The CSV is split into #VisitIDs, and each
            // source ID gets a new target ID: NEWID with its dashes removed, lowercased, which
            // gives 32 hex characters. Source visits that already belong to the receiving office
            // are deleted from #VisitIDs, so they are neither copied nor returned. Every ID
            // comparison uses a case-sensitive collation, so IDs that differ only in letter case
            // do not match. The inserts give no column lists. Each SELECT therefore has to list
            // columns in the target table's exact order, and adding a column to any of these
            // tables means updating the matching SELECT here.
            scripts.Add(@"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office

                               @sourceVisits nvarchar(max), --this contains CSV with visitIDs being sent

                               @receivingOfficeID varchar(50),
                               @oldToNewParam VisitSendUpdates READONLY, --Table value parameter.Columns are sourceVisitID, oldItemOfficeID, targetOfficeID, newPatientID, newProviderID, newRequesterID, newPayorID, newResidentID, newDocumentID, newFeeScheduleID, newRisk.

                               @oldToNewNoteMacros NoteMacroChanges READONLY--Table value parameter.Columns are sourceVisitID, sourceNoteMacroID, targetNoteMacroID

                           AS

                           SET NOCOUNT OFF;
                           SET XACT_ABORT ON;

            BEGIN TRANSACTION VisitSend;

            SELECT* INTO #oldToNew FROM (SELECT * FROM @oldToNewParam) AS oldToNew --Throw the table parameter into a temp table.
	                       SELECT* INTO #oldToNewNoteMacros FROM (SELECT * FROM @oldToNewNoteMacros) AS VNMChanges --Throw the table parameter into a temp table.
	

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
                                   , vmSource.VisitDate
			                       ,vmSource.AuditDate
			                       ,vmSource.Status
			                       ,CASE WHEN oldToNew.newProviderID is not null THEN oldToNew.newProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AttendingProviderID END AS AttendingProviderID
                                   , CASE WHEN oldToNew.newRequesterID is not null THEN oldToNew.newRequesterID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.RequestingProviderID END AS RequestingProviderID
                                    , vmSource.UserID
			                       ,CASE WHEN oldToNew.newPayorID is not null THEN oldToNew.newPayorID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PayorID END AS PayorID
                                   , vmSource.ServiceTypeID
			                       ,vmSource.SubServiceTypeID
			                       ,vmSource.Notes
			                       ,vmSource.Archive
			                       ,vmSource.Deleted
			                       ,CASE WHEN vmSource.ChildVisitID is not null THEN(SELECT targetVisitID FROM #VisitIDs WHERE sourceVisitID = vmSource.ChildVisitID COLLATE SQL_Latin1_General_CP1_CS_AS) COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS ChildVisitID
			                       , vmSource.MetConsultRequirements
                                   , vmSource.MetIncidentToRequirements
                                   , CASE WHEN oldToNew.newResidentID is not null THEN oldToNew.newResidentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.ResidentID END AS ResidentID
                                   , vmSource.TeachingCode
                                   , vmSource.RVUFacility
                                   , vmSource.EditedVisitID
                                   , vmSource.FeeConversionFactor
                                   , CASE WHEN oldToNew.newDocumentID is not null THEN oldToNew.newDocumentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AuditedDocumentID END AS AuditedDocumentID
                                   , 1 as Revision
                                   , GETUTCDATE() as RevisionDate
                                   , CASE WHEN oldToNew.newAdditionalProviderID is not null THEN oldToNew.newAdditionalProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AdditionalProviderID END AS AdditionalProviderID
                                   , vmSource.SplitSharedCode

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
                                   , cmsSource.OptionLevel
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
			                       ,amaSource.StableAcute
			                       ,amaSource.AcuteUncomplicatedHospital
			                       ,amaSource.MultipleMorbidities
                               FROM VisitAMADecision AS amaSource
                               INNER JOIN #VisitIDs AS visitIDs
		                       ON VisitIDs.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

                               LEFT JOIN #oldToNew as oldToNew
		                       ON oldToNew.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

            INSERT INTO VisitNoteMacros
                SELECT DISTINCT targetVisitID AS VisitID
                , NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID
                 --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID

                               FROM VisitNoteMacros AS nmSource

                               INNER JOIN #VisitIDs AS visitIDs
		                       ON VisitIDs.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

                               INNER JOIN #oldToNewNoteMacros AS NMChange
		                       ON NMChange.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

                               AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS

                               WHERE NMChange.targetNoteMacroID is not null--Shouldn't ever be null, but if it is, don't insert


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
	                       ON #VisitIDs.targetVisitID = VisitMaster.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS");

            // Passes the two scripts as build 80, step 0. The trailing null is the fifth argument
            // as given here.
            RunCommands(conn, 80, 0, scripts, null);
        }

        /// <summary>
        /// Step 1 of build 80. It redefines CopyReplaceFeeSchedule so that a target fee schedule's
        /// data becomes a copy of a base schedule's data.
        /// </summary>
        private void build80Sub1(SqlConnection conn)
        {
            // Holds a single script. It is passed as step 1 of build 80, the step after build80's
            // step 0.
            List<string> scripts = new List<string>();

            // The steps run in a fixed order. The target's Revision goes up by 1 and RevisionDate
            // is set to now, all of the target's FeeScheduleData rows are deleted, and then the
            // base schedule's rows are inserted under the target ID. Example: a target at revision
            // 3 with 200 rows and a base with 150 rows ends at revision 4 with those 150 rows. If
            // the base has no rows, the target still gets a new revision and is left empty. The
            // explicit column list means the insert does not depend on the table's column order.
            // No transaction wraps the three statements here.
            scripts.Add(@"ALTER PROCEDURE [dbo].[CopyReplaceFeeSchedule]
                    	@baseOfficeID varchar(50),
                    	@targetOfficeID varchar(50),
                    	@targetFeeScheduleID varchar(50),
                    	@baseFeeScheduleID varchar(50)
                    AS
						--Update Main data
                    	UPDATE FeeSchedules
                    	SET Revision = Revision + 1, RevisionDate = GETUTCDATE()
                    	WHERE FeeScheduleID = @targetFeeScheduleID
						--Remove existing data in target
						DELETE FROM FeeScheduleData WHERE FeescheduleID = @targetFeeScheduleID;
						--Add sent/copied FS data.
                    	INSERT INTO FeeScheduleData (FeescheduleID, Code, FacilityFee, FacilityPERVU, FacilityTotalRVU, MalpracticeRVU, Modifier, NonFacilityFee, NonFacilityPERVU, NonFacilityTotalRVU, WorkRVU)
                    	SELECT @targetFeeScheduleID as FeescheduleID, fsd.Code, fsd.FacilityFee, fsd.FacilityPERVU, fsd.FacilityTotalRVU, fsd.MalpracticeRVU, fsd.Modifier, fsd.NonFacilityFee, fsd.NonFacilityPERVU, fsd.NonFacilityTotalRVU, fsd.WorkRVU
                    	FROM FeeScheduleData as fsd
                    	WHERE fsd.FeescheduleID = @baseFeeScheduleID");

            // Passes the script as build 80, step 1, with the same null fifth argument as step 0.
            RunCommands(conn, 80, 1, scripts, null);
        }
    }
}
