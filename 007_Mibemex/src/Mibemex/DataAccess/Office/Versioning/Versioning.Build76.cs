/*
 * Upgrades an existing office database to schema version 76 inside a single SQL transaction. It
 * adds stored level columns to the AMA and CMS decision tables and redefines the SendVisits
 * procedure so copied visits carry those columns. It then fills the new columns for every existing
 * row from the per-item answers, caps them at 4, and stamps the version row. All of these commands
 * share one SqlCommand and one transaction, so the whole upgrade commits together or rolls back
 * together.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Runs every version-76 step on the caller's connection, which must already be open
        /// because BeginTransaction is called on it directly. Each command after the first reuses
        /// one SqlCommand, so the transaction set at construction carries through to the commit.
        /// Any failure rolls back every step, including the DDL, because SQL Server DDL is
        /// transactional, and the exception is thrown again. The database version therefore moves
        /// to 76 only when everything succeeds.
        /// </summary>
        private void build76(SqlConnection connection)
        {
            // Begun before the try so the catch block can reach it to roll back. SqlClient refuses
            // to run a command on this connection while the transaction is pending unless that
            // command is bound to it.
            SqlTransaction transaction = connection.BeginTransaction();

            // Each IF NOT EXISTS tests only the first new column of its table, ProblemLevel or
            // OptionLevel, and then adds all three columns together, so a rerun skips the ALTER
            // instead of failing on duplicate columns. The columns are nullable, so existing rows
            // take them without a default until the backfill below fills them. ALTER TABLE ADD
            // appends columns at the end of the table. That is where the positional INSERTs in
            // SendVisits expect them.
            string queryString =
            @"IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitAMADecision' AND COLUMN_NAME = 'ProblemLevel')
                           BEGIN
                               ALTER TABLE VisitAMADecision
			                   ADD 
			                   ProblemLevel tinyint null,
			                   DataLevel tinyint null,
			                   RiskLevel tinyint null;
                           END
                           IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitCMSDecision' AND COLUMN_NAME = 'OptionLevel')
                           BEGIN
                               ALTER TABLE VisitCMSDecision
			                   ADD 
			                   OptionLevel tinyint null,
			                   DataLevel tinyint null,
			                   RiskLevel tinyint null;
                           END";
            // Everything from the first command to the commit sits in this try, so any
            // SqlException from any step reaches the rollback.
            try
            {
                // The transaction is passed here once. Later steps only swap CommandText, so they
                // all run under it.
                SqlCommand command = new SqlCommand(queryString, connection, transaction);
                // Runs the column additions as their own batch. The procedure text and the UPDATE
                // batches below name the new columns, and a single batch is compiled before an
                // ALTER inside it adds them, so this step must run and finish first.
                command.ExecuteNonQuery();

                queryString =
@"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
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
                // ALTER PROCEDURE has to be the only statement in its batch, so it gets its own
                // CommandText on the same transaction-bound command.
                command.CommandText = queryString;
                // If the body names a column missing from an existing table, this call fails and
                // the rollback also undoes the column additions.
                command.ExecuteNonQuery();

                // A timeout of 0 removes the ADO.NET time limit. The backfill that follows has no
                // WHERE clause and touches every row of both decision tables, so it can run well
                // past the default timeout on large databases. The setting stays on the shared
                // command for the remaining steps.
                command.CommandTimeout = 0;
                // Recomputes the levels from the stored answers for every row. In CMS OptionLevel,
                // NULL counts become 0 through COALESCE or a failed "> 0" test. For example,
                // NumberOfDiagnosis=5 gives 2, EstablishedImproved=1 adds 1, EstablishedFailing=1
                // adds 2, and NewNoAdditionalWork=1 adds 3, for a raw total of 8. CMS DataLevel
                // adds 1 for each of five review flags above 0 and 2 each for IndependentReview
                // and ReviewOldRecords, so it can reach 9. AMA ProblemLevel checks tiers from 4
                // down. For example, StableChronic=2 gives 3, StableChronic=1 gives 2, and only
                // SelfLimited=1 gives 1. AMA DataLevel first turns
                // "NoteReview+TestReview+TestOrder+Historian at least 3" into one point and adds
                // Discussion and Interpretation. A total of 2 or more gives 4 and a total of 1
                // gives 3.
                command.CommandText = @"UPDATE VisitCMSDecision SET 
                                        OptionLevel = ((CASE WHEN NumberOfDiagnosis > 2 THEN 2 ELSE COALESCE(NumberOfDiagnosis,0) END) --2pt each, max 2
	                                        + COALESCE(EstablishedImproved,0) --1pt each
	                                        + (2 * COALESCE(EstablishedFailing,0)) --2pt each
	                                        + (CASE WHEN NewNoAdditionalWork > 0 THEN 3 ELSE 0 END) --3pt, max 1
	                                        + (CASE WHEN NewAdditionalWork > 0 THEN 4 ELSE 0 END) --4pt each.
                                        ),
                                        DataLevel = ((CASE WHEN ReviewLabTests > 0 THEN 1 ELSE 0 END)
	                                        + (CASE WHEN ReviewRadiology > 0 THEN 1 ELSE 0 END)
	                                        + (CASE WHEN ReviewMedicine > 0 THEN 1 ELSE 0 END)
	                                        + (CASE WHEN DiscussTests > 0 THEN 1 ELSE 0 END)
	                                        + (CASE WHEN DiscussOldRecords > 0 THEN 1 ELSE 0 END)
	                                        + (CASE WHEN IndependentReview > 0 THEN 2 ELSE 0 END)
	                                        + (CASE WHEN ReviewOldRecords > 0 THEN 2 ELSE 0 END)
                                        );

                                        UPDATE VisitAMADecision	SET
                                        ProblemLevel = (CASE WHEN ChronicSevere > 0 or AcuteThreat > 0 THEN 4 
                                        ELSE CASE WHEN StableChronic > 1 or ChronicExacerbated > 0 or UndiagnosedNew > 0 or AcuteSystemic > 0 or AcuteComplicated > 0 THEN 3
                                        ELSE CASE WHEN SelfLimited > 1 or StableChronic = 1 or AcuteUncomplicated > 0 THEN 2
                                        ELSE CASE WHEN Selflimited = 1 THEN 1 
                                        ELSE 0 END END END END
                                        ),
                                        DataLevel = (CASE WHEN 2 <= CAST(Discussion as smallint) + CAST(Interpretation as smallint) + (CASE WHEN 3 <= NoteReview + TestReview + TestOrder + CAST(Historian as smallint) THEN 1 ELSE 0 END) THEN 4
                                        ELSE CASE WHEN 1 <= CAST(Discussion as smallint) + CAST(Interpretation as smallint) + CASE WHEN 3 <= NoteReview + TestReview + TestOrder + CAST(Historian as smallint) THEN 1 ELSE 0 END THEN 3
                                        ELSE CASE WHEN Historian = 1 or (NoteReview + TestReview + TestOrder) > 1 THEN 2
                                        ELSE CASE WHEN (NoteReview + TestReview + TestOrder) > 0 THEN 1 
                                        ELSE 0 END END END END
                                        );";

                // Both UPDATEs run in one batch. A NULL anywhere inside an AMA DataLevel sum makes
                // that comparison unknown, so the CASE falls through to the next lower tier. For
                // example, with Discussion NULL, Historian=1 still yields 2.
                command.ExecuteNonQuery();
                
                // Caps all four stored levels at 4. The CMS sums above can exceed it, so the
                // OptionLevel of 8 in the earlier example is stored as 4. Rows already at 4 or
                // below and NULL values match no WHERE and stay unchanged.
                command.CommandText = @"Update VisitCMSDecision SET OptionLevel = 4 WHERE OptionLevel > 4;
                                    Update VisitCMSDecision SET DataLevel = 4 WHERE DataLevel > 4;
                                    Update VisitAMADecision SET ProblemLevel = 4 WHERE ProblemLevel > 4;
                                    Update VisitAMADecision SET DataLevel = 4 WHERE DataLevel > 4;";
                // Runs after the backfill because it clamps the values that the backfill just
                // wrote.
                command.ExecuteNonQuery();

                // Written last, inside the same transaction, so version 76.0 is recorded only
                // alongside the completed schema and data changes.
                command.CommandText = "UPDATE DatabaseVersion SET Version='76', SubVersion='0';";
                // Updates every row of DatabaseVersion because there is no WHERE clause.
                command.ExecuteNonQuery();
                // Makes the column additions, the procedure change, the backfill, the cap and the
                // version stamp durable together.
                transaction.Commit();

            }
            catch(Exception ex)
            {
                // Undoes whichever steps already ran, including the ALTER TABLE and ALTER
                // PROCEDURE, leaving the database at its previous version.
                transaction.Rollback();
                // Passes the failure to the caller after the rollback, so the upgrade does not
                // appear to have succeeded.
                throw ex;
            }
        }
    }
}
