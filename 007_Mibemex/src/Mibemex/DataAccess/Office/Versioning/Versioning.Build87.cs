/*
 * Runs step 87 of the database upgrade sequence by assembling SQL text and handing it, with the
 * number 87, to RunCommands. The statements rebuild the rows of VisitOtherQuestions with
 * QuestionTypeID 35 to 41 from five separate question tables, redefine the SendVisits stored
 * procedure, and drop three routines if they exist. Nothing touches the database while the list is
 * being built, so all work happens inside the RunCommands call. The delete must come before the
 * re-insert so that the rebuilt rows replace the old ones instead of being added next to them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    /// <summary>
    /// DAL Version number must be updated as DB changes
    /// </summary>
    public partial class Versioning
    {
        /// <summary>
        /// The connection is only passed through to RunCommands; this method opens, closes and
        /// queries nothing itself. Its one job is to fill the list with statements in dependency
        /// order and pass them on under the number 87.
        /// </summary>
        private void build87(System.Data.SqlClient.SqlConnection conn)
        {
            // The statements are appended in the order they must run. The first two form a pair:
            // the delete clears the target question types, and the insert refills them. Swapping
            // them would leave those types empty. The remaining statements do not depend on either
            // of them.
            List<string> versionStrings = new List<string>();
            // BETWEEN is inclusive, so this removes every row whose QuestionTypeID is 35, 36, 37,
            // 38, 39, 40 or 41, across all visits. Because the next statement re-inserts exactly
            // those types, this makes the pair repeatable: running it twice leaves the same rows
            // rather than doubling each visit's answers. It also drops any rows of those types
            // that no longer have a matching source row.
            versionStrings.Add("DELETE FROM VisitOtherQuestions WHERE QuestionTypeID between 35 and 41");
            // The insert has no column list, so the SELECT columns must line up with
            // VisitOtherQuestions in the order VisitID, QuestionTypeID, QuestionNumber, Continue.
            // For VisitWelcomeToMedicare rows, the type comes from the visit's ServiceTypeID:
            // 28003870 gives 35, 28003880 gives 36, and because the WHERE keeps only the three
            // listed IDs, the ELSE 37 applies only to 28003890. Welcome rows on visits with any
            // other service type are skipped. Consult, IncidentTo, PreventiveSplitVisit and
            // TeachingPhysician rows become 38, 39, 40 and 41. UNION collapses identical rows into
            // one.
            versionStrings.Add(@"INSERT INTO VisitOtherQuestions 
                SELECT q.VisitID, (CASE WHEN m.ServiceTypeID = 28003870 THEN 35 ELSE CASE WHEN m.ServiceTypeID = 28003880 THEN 36 ELSE 37 END END) as QuestionTypeID, q.QuestionNumber, q.[Continue]
                FROM VisitWelcomeToMedicare q JOIN VisitMaster m on m.VisitID = q.VisitID
                WHERE m.ServiceTypeID in (28003870,28003880,28003890)
                UNION
                SELECT VisitID, 38 as QuestionTypeID, QuestionNumber, [Continue]
                FROM VisitConsult 
                UNION
                SELECT VisitID, 39 as QuestionTypeID, QuestionNumber, [Continue]
                FROM VisitIncidentTo 
                UNION
                SELECT VisitID, 40 as QuestionTypeID, QuestionNumber, [Continue]
                FROM VisitPreventiveSplitVisit 
                UNION
                SELECT VisitID, 41 as QuestionTypeID, QuestionNumber, [Continue]
                FROM VisitTeachingPhysician");

            // The ALTER requires the procedure to exist already. XACT_ABORT ON makes any runtime
            // error roll back the whole VisitSend transaction, so no half-copied visit remains.
            // Each source visit gets a new lowercase 32-character ID (NEWID with dashes removed).
            // Visits already in the receiving office are removed from the list first. ChildVisitID
            // is remapped to the child's new ID when the child is sent too; otherwise the subquery
            // yields NULL. Revision defaults to 1 when null. Mapped IDs replace source IDs only
            // when non-null, and FeeScheduleID becomes NULL without a mapping. Note macros without
            // a mapping row are not copied. Joins compare IDs case-sensitively.
            versionStrings.Add(@"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office

                                       @sourceVisits StringList READONLY, --Table valued parameter list of 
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
	                               SELECT Item as sourceVisitID, LOWER(REPLACE(NEWID(), '-', '')) as targetVisitID

                                   FROM @sourceVisits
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
                                           , COALESCE(vmSource.Revision, 1) as Revision
                                           , GETUTCDATE() as RevisionDate
                                           , CASE WHEN oldToNew.newAdditionalProviderID is not null THEN oldToNew.newAdditionalProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AdditionalProviderID END AS AdditionalProviderID
                                           , vmSource.SplitSharedCode
								           , vmSource.ADUserSID
								           , vmSource.ReviewerName
								           , vmSource.OriginalReviewerName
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

                    COMMIT TRANSACTION VisitSend;

                    --Return the new IDs and the source visit ID
                    SELECT #VisitIDs.sourceVisitID AS SourceVisitID
			                               , VisitMaster.VisitID AS TargetVisitID
			                               , VisitMaster.VisitSecondaryID AS TargetSecondaryID
                                   FROM VisitMaster
                                   INNER JOIN #VisitIDs
	                               ON #VisitIDs.targetVisitID = VisitMaster.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS");
            // The drop runs only if INFORMATION_SCHEMA.ROUTINES lists GetDeletedObject as a
            // procedure in the dbo schema. Without this guard, DROP PROCEDURE raises an error when
            // the object is absent, for example on a database where it was never created or where
            // this statement has already run. The check matches on specific_name and schema
            // together, so a routine with the same name in another schema is left in place and
            // does not trigger the drop.
            versionStrings.Add(@"IF EXISTS (select 1 FROM INFORMATION_SCHEMA.ROUTINES WHERE Routine_type = 'PROCEDURE' and specific_schema = 'dbo' and specific_name = 'GetDeletedObject')
                            BEGIN
	                            DROP PROCEDURE dbo.GetDeletedObject 
                            END");
            // Same existence guard as the statement above, but for a routine whose ROUTINE_TYPE is
            // FUNCTION. ROUTINES reports both scalar and table-valued functions under that single
            // type, so either kind named SplitStrings_CTE in dbo is dropped. SQL Server refuses to
            // drop a function that a schema-bound object still references, and that error would
            // surface from this statement rather than being skipped.
            versionStrings.Add(@"IF EXISTS (select 1 FROM INFORMATION_SCHEMA.ROUTINES WHERE Routine_type = 'FUNCTION' and specific_schema = 'dbo' and specific_name = 'SplitStrings_CTE')
                            BEGIN
	                            DROP FUNCTION dbo.SplitStrings_CTE 
                            END");
            // Drops dbo.fnCleanXML under the same FUNCTION-type guard, so the statement succeeds
            // whether or not the function is present. It is independent of the two drops before
            // it, so the order among the three does not matter. It is placed after the SendVisits
            // definition, and that procedure's text does not call any of the three dropped
            // routines.
            versionStrings.Add(@"IF EXISTS (select 1 FROM INFORMATION_SCHEMA.ROUTINES WHERE Routine_type = 'FUNCTION' and specific_schema = 'dbo' and specific_name = 'fnCleanXML')
                            BEGIN
	                            DROP FUNCTION dbo.fnCleanXML 
                            END");
            // Everything built above runs from here. The connection, the build number 87 (which
            // matches this method's name), the literal 0, the full list of statements and null are
            // passed to RunCommands. An exception thrown inside that call propagates out of this
            // method, because no try block surrounds it here.
            RunCommands(conn, 87, 0, versionStrings, null);
        }
    }
}
