/*
 * Upgrades an office SQL Server database to schema version 75 in one transaction on the caller's
 * connection. It adds two integer time columns to VisitFinal if they are missing. It then
 * redefines the SendVisits stored procedure and the tr_VisitFinalInsert trigger so both carry
 * those columns through, and finally records version 75.0 in DatabaseVersion. All four batches run
 * through one SqlCommand bound to that transaction, so a failure at any step rolls back the
 * earlier ones and the exception goes back to the caller. The column batch runs first because the
 * procedure and trigger bodies name the new columns.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        #region Build 75
        /// <summary>
        /// Expects an already open connection with no other pending transaction, because
        /// SqlConnection.BeginTransaction throws on a closed connection and does not allow parallel
        /// transactions. On success the schema, the procedure, the trigger and the version row are
        /// all committed together; on failure none of them are.
        /// </summary>
        void build75(SqlConnection connection)
        {
            // Started before the try block, so if BeginTransaction itself throws there is nothing
            // to roll back and the catch is never reached.
            SqlTransaction transaction = connection.BeginTransaction();
            // Each ADD is guarded by an INFORMATION_SCHEMA.COLUMNS check, so running this build on
            // a database that already has one or both columns skips only those additions instead
            // of failing. NOT NULL with DEFAULT(0) makes SQL Server fill every existing VisitFinal
            // row with 0. ALTER TABLE ADD places the new columns last, after MultipleHPI, and the
            // positional INSERT in SendVisits relies on that order. The check matches on table
            // name only, not schema.
            string query =
                        @"IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitFinal' AND COLUMN_NAME = 'ClinicalStaffTime')
                           BEGIN
                               ALTER TABLE VisitFinal ADD ClinicalStaffTime int NOT NULL DEFAULT(0);
                           END
                           IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitFinal' AND COLUMN_NAME = 'ProlongedClinicalStaffTime')
                           BEGIN
                               ALTER TABLE VisitFinal ADD ProlongedClinicalStaffTime int NOT NULL DEFAULT(0);
                           END";

            // Every batch below runs inside this block, so any SqlException from the server or
            // client reaches the rollback in the catch.
            try
            {
                // SqlClient requires a command on a connection with a pending transaction to carry
                // that same transaction, otherwise ExecuteNonQuery throws. This one command is
                // reused for every later batch by swapping CommandText, which keeps all of them
                // enlisted.
                SqlCommand command = new SqlCommand(query, connection, transaction);
                // Nothing is returned here; an error such as missing permission to alter
                // VisitFinal throws and triggers the rollback.
                command.ExecuteNonQuery();

                // New SendVisits body copies visits to another office. It splits the CSV into
                // source IDs and gives each a 32-character lowercase GUID with its dashes
                // stripped. It drops IDs whose visit already belongs to the receiving office, then
                // copies VisitMaster and every child table with those new IDs, swapping in mapped
                // patient, provider, payor, resident, document, fee schedule and risk values where
                // the mapping is non-null. ChildVisitID is remapped through #VisitIDs and becomes
                // NULL when the child is not in the same send. Example: '@sourceVisits' of 'a,b'
                // where b is already in the receiving office copies only a and returns one row.
                query =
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

                // ALTER PROCEDURE must be the first statement in its batch, so it is sent as a
                // separate command rather than appended to the column batch. It only replaces the
                // stored definition and does not run it, so the procedure must already exist under
                // this name. The VisitFinal INSERT inside has no column list, so its SELECT order
                // must match the table's physical order, ending with ClinicalStaffTime and
                // ProlongedClinicalStaffTime. Those inserts also pass through tr_VisitFinalInsert.
                command.CommandText = query;
                // Inside the new body, SET XACT_ABORT ON makes a runtime error in any copy
                // statement roll back the whole VisitSend transaction. As a result, a partial
                // visit set is never left in the receiving office. Note-macro rows are copied only
                // when #oldToNewNoteMacros has a non-null target for that visit and macro; the
                // others are dropped. The COLLATE clauses make every ID comparison case-sensitive.
                command.ExecuteNonQuery();

                // The INSTEAD OF INSERT trigger replaces every VisitFinal insert. It copies the
                // inserted rows into #tmp and sets FeeScheduleID to NULL when it is absent from
                // FeeSchedules. It then writes the rows with an explicit column list, and SQL
                // Server does not fire the trigger again for that inner insert. The list now
                // includes the two new columns; if they were left out, their values would be
                // replaced by the default 0. Example: a row whose FeeScheduleID is not in
                // FeeSchedules is stored with FeeScheduleID NULL and every other value unchanged.
                query = @"ALTER TRIGGER [dbo].[tr_VisitFinalInsert] ON [dbo].[VisitFinal]
	                                    INSTEAD OF INSERT
                                    AS
                                    BEGIN
	                                    SELECT * INTO #tmp from inserted
                                        UPDATE #tmp
                                        SET FeeScheduleID =
                                            CASE WHEN FeeScheduleID is not null THEN --if FeeSchedule ID not null, check if it still exists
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
	                                    DiagnosisAccurate, TimeBased, MDMRequired, PreferTime, MultipleHPI, ClinicalStaffTime, ProlongedClinicalStaffTime)
	                                    SELECT VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, 
	                                    FeeScheduleID, Variance, HistoryTypeID, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, 
	                                    isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, 
	                                    DiagnosisAccurate, TimeBased, MDMRequired, PreferTime, MultipleHPI, ClinicalStaffTime, ProlongedClinicalStaffTime
	                                    FROM #tmp
                                        DROP TABLE #tmp
                                    END";
                // ALTER TRIGGER also has to be alone in its batch, so it gets its own command text
                // on the same transaction. The trigger must already exist on dbo.VisitFinal for
                // ALTER to succeed.
                command.CommandText = query;
                // Once this succeeds, later inserts from SendVisits or from application code in
                // this transaction go through the new trigger definition.
                command.ExecuteNonQuery();

                // The version row is updated last so it changes only when every earlier batch has
                // succeeded. Because it shares the transaction, a failure here also undoes the
                // schema and definition changes. Both values are written as strings, and the
                // statement sets every row in DatabaseVersion.
                query = @"UPDATE DatabaseVersion SET Version='75', SubVersion='0';";
                // Same command and transaction as the previous batches, so the version update is
                // committed or rolled back with them.
                command.CommandText = query;
                // No row-count check is made, so an empty DatabaseVersion table lets the upgrade
                // commit without recording any version.
                command.ExecuteNonQuery();

                // Makes the added columns, the new procedure and trigger definitions, and the
                // version stamp visible together. Before this point other sessions do not see any
                // of them, and locks taken by the ALTER statements are held until here.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // SQL Server DDL is transactional, so this undoes the column additions as well as
                // the procedure, trigger and version changes, leaving the database at its prior
                // version.
                transaction.Rollback();
                // Passes the original exception back to the caller, which decides whether to stop
                // further version steps or report the failure.
                throw ex;
            }
        }
        #endregion
    }
}
