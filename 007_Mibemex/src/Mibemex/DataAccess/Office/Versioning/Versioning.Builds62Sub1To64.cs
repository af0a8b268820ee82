/*
 * Upgrades the SQL Server schema step by step from version 62.1 to 64.1, with one private method
 * per step, each taking an already open SqlConnection. Every step opens a local transaction and
 * runs its changes through one SqlCommand bound to that transaction. It then writes the version
 * and subversion it reaches into DatabaseVersion and commits, so the stamp and the changes are
 * stored together or not at all. On any exception a step rolls back and rethrows, leaving the
 * stored version at the previous step. The steps share no state except the connection and the
 * database, but order matters: the 63.1 grants need the StringList type created by the 62.1 step.
 */
#pragma warning disable S1135

using System;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Creates StringList, a table type with one non-null Item column of up to 50 characters,
        /// so a list of strings can be declared as a table variable or passed as a table-valued
        /// parameter; stamps 62.1.
        /// </summary>
        private void build62Sub1(SqlConnection connection)
        {
            // BeginTransaction needs an open connection with no other local transaction pending,
            // since SqlClient allows only one transaction at a time per connection.
            SqlTransaction sqlTransaction = connection.BeginTransaction();
            try
            {
                // CREATE TYPE fails if StringList already exists. That error rolls back the
                // version update too, so running this step again on an upgraded database throws.
                string cmdText = "CREATE TYPE [dbo].[StringList] AS TABLE([Item][varchar](50) NOT NULL)";
                // The command must carry sqlTransaction, because SqlClient refuses to execute a
                // command on a connection with a pending local transaction unless the command is
                // enlisted in it.
                SqlCommand sqlCommand = new SqlCommand(cmdText, connection, sqlTransaction);
                sqlCommand.ExecuteNonQuery();

                // Reusing the same command keeps its transaction, so the version row changes only
                // if the type was created, and both commit together on the next line.
                sqlCommand.CommandText = "UPDATE DatabaseVersion SET Version='62', SubVersion='1';";
                sqlCommand.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (Exception ex)
            {
                // Undoes every statement this step has run so far, including a version stamp that
                // was already written, before the error is passed on.
                sqlTransaction.Rollback();
                // Rethrowing lets the caller see which step failed while the stored version still
                // names the last completed build.
                throw ex;
            }
        }

        /// <summary>
        /// Widens the specialty columns and renumbers the sleep medicine specialty from 1200 to C0,
        /// then carries that change to BilledFrequency rows in the affected offices; stamps 63.0.
        /// </summary>
        private void build63(SqlConnection connection)
        {
            SqlTransaction sqlTransaction = connection.BeginTransaction();
            try
            {

                // Growing SpecialtyNumber to ten characters keeps existing values as they are; the
                // new code C0 has two characters.
                string cmdText = "ALTER TABLE dbo.Specialties ALTER COLUMN SpecialtyNumber varchar(10)";
                SqlCommand sqlCommand = new SqlCommand(cmdText, connection, sqlTransaction);
                sqlCommand.ExecuteNonQuery();
                // Specialties.Specialty grows to 55 characters; widening a varchar leaves stored
                // names untouched.
                sqlCommand.CommandText = "ALTER TABLE dbo.Specialties ALTER COLUMN Specialty varchar(55)";
                sqlCommand.ExecuteNonQuery();
                // ReportOptions.Specialty gets the same 55-character width, so any name that fits
                // in Specialties also fits here.
                sqlCommand.CommandText = "ALTER TABLE dbo.ReportOptions ALTER COLUMN Specialty varchar(55)";
                sqlCommand.ExecuteNonQuery();
                // Only rows numbered 1200 whose name starts with Sleep Medicine change. For
                // example, ('1200', 'Sleep Medicine Adult') becomes 'C0', while ('1200',
                // 'Cardiology') keeps 1200. This must run before the next batch, which finds
                // offices by the new C0 value.
                sqlCommand.CommandText = "UPDATE Specialties SET SpecialtyNumber = 'C0' WHERE SpecialtyNumber = '1200' AND Specialty Like 'Sleep Medicine%'";
                sqlCommand.ExecuteNonQuery();
                // Collects the offices that now own a C0 specialty and renumbers their
                // BilledFrequency rows from 1200 to C0; rows in other offices keep 1200. The alias
                // sOfficeID makes the unqualified OfficeID inside EXISTS bind to BilledFrequency.
                // An office listed twice does no harm, because EXISTS only tests for a match. The
                // temp table is dropped in the same batch because it lives for the whole session,
                // and a later SELECT INTO with the same name would fail.
                sqlCommand.CommandText = @"SELECT * INTO #tmpOffices FROM (SELECT OfficeID as sOfficeID FROM Specialties WHERE SpecialtyNumber = 'C0') SMSPec;
                                      UPDATE BilledFrequency SET SpecialtyID = 'C0' WHERE SpecialtyID = '1200' AND EXISTS(SELECT 1 FROM #tmpOffices WHERE sOfficeID = OfficeID);
                                      DROP TABLE #tmpOffices;";
                // One ExecuteNonQuery sends all three statements as a single batch, so the temp
                // table made by the first statement is visible to the UPDATE and the DROP.
                sqlCommand.ExecuteNonQuery();

                // Runs after all five changes, so the 63.0 stamp is written only when every ALTER
                // and UPDATE above succeeded; any failure leaves the version at 62.1.
                sqlCommand.CommandText = "UPDATE DatabaseVersion SET Version='63', SubVersion='0';";
                sqlCommand.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (Exception exception)
            {
                sqlTransaction.Rollback();
                throw exception;
            }
        }

        /// <summary>
        /// Grants EXECUTE on three user-defined table types to every database user through the
        /// public role. A caller needs that right to declare or pass parameters of these types,
        /// such as the table-valued parameters of SendVisits. Stamps 63.1.
        /// </summary>
        private void build63Sub1(SqlConnection connection)
        {
            SqlTransaction sqlTransaction = connection.BeginTransaction();
            try
            {
                // All three types must already exist, or the batch raises an error and the step
                // rolls back. StringList is created by build62Sub1, so this step must run after
                // it.
                string cmdText = @"GRANT EXECUTE ON TYPE::[dbo].[StringList] TO [public];
                           GRANT EXECUTE ON TYPE::[dbo].[NoteMacroChanges] TO [public];
                           GRANT EXECUTE ON TYPE::[dbo].[VisitSendUpdates] TO [public];";
                SqlCommand sqlCommand = new SqlCommand(cmdText, connection, sqlTransaction);
                sqlCommand.ExecuteNonQuery();

                // If any grant fails, this stamp is rolled back and the database stays recorded at
                // 63.0.
                sqlCommand.CommandText = "UPDATE DatabaseVersion SET Version='63', SubVersion='1';";
                sqlCommand.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (Exception ex)
            {
                sqlTransaction.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Widens ReportOptions.Service to 250 characters and states its nullability explicitly;
        /// stamps 64.0.
        /// </summary>
        private void build64(SqlConnection connection)
        {
            SqlTransaction sqlTransaction = connection.BeginTransaction();
            try 
            {
                // The explicit null keeps the column accepting NULL after the type change instead
                // of leaving nullability to session settings.
                string cmdText = "ALTER TABLE [dbo].[ReportOptions] ALTER COLUMN Service varchar(250) null";
                SqlCommand sqlCommand = new SqlCommand(cmdText, connection, sqlTransaction);
                sqlCommand.ExecuteNonQuery();

                // Written in the same transaction, so a failed column change leaves the database
                // recorded as 63.1.
                sqlCommand.CommandText = "UPDATE DatabaseVersion SET Version='64', SubVersion='0';";
                sqlCommand.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (Exception e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
        }

        /// <summary>
        /// Replaces SendVisits. The procedure copies each listed visit and its child rows to the
        /// receiving office under a new ID. Each target ID is NEWID() with the dashes removed and
        /// lowercased, giving 32 hex characters. A CSV of two visit IDs yields two new VisitMaster
        /// rows and returns one SourceVisitID/TargetVisitID/TargetSecondaryID row each. The mapping
        /// table lets the caller swap patient, provider, requester, payor, resident, document, fee
        /// schedule and risk values per visit; a null mapping keeps the source value, except
        /// FeeScheduleID, which becomes null. Note macros are copied only when a non-null target
        /// macro is given. ChildVisitID is rewritten to the new ID only when the child visit is in
        /// the same send; otherwise the subquery yields NULL. Visits already in the receiving
        /// office are not sent. The COLLATE clauses make every ID comparison
        /// case-sensitive.
        /// </summary>
        private void build64Sub1(SqlConnection connection)
        {
            // This transaction covers only replacing the procedure definition and the version
            // stamp; SendVisits itself is not run during the upgrade.
            SqlTransaction sqlTransaction = connection.BeginTransaction();
            // Inside the procedure, SET XACT_ABORT ON makes any runtime error roll back the whole
            // VisitSend transaction, so no visit is left with only some of its child rows copied.
            // The DELETE from #VisitIDs runs before any copy, so every later join sees the pruned
            // list. Each child table is matched to #VisitIDs by source visit ID, and every copied
            // row takes the matching targetVisitID.
            try
            {
                // ALTER PROCEDURE must start its batch and fails if SendVisits does not exist yet;
                // everything after AS, up to the end of the string, becomes the body. No INSERT
                // names its target columns, so each SELECT must match its table's column count and
                // order. Adding a column to any of these tables therefore means editing this
                // procedure.
                string cmdText = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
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
				                        ,vfSource.ProviderEMFee
				                        ,vfSource.ReviewerEMFee
				                        ,vfSource.ProviderOtherFee
				                        ,vfSource.ReviewerOtherFee
				                        ,vfSource.ProviderEMRVU
				                        ,vfSource.ReviewerEMRVU
				                        ,vfSource.ProviderOtherRVU
				                        ,vfSource.ReviewerOtherRVU
				                        ,vfSource.ProcedureTotal
				                        ,vfSource.ProcedureAccurate
				                        ,vfSource.DiagnosisTotal
				                        ,vfSource.DiagnosisAccurate
				                        ,vfSource.TimeBased
				                        ,vfSource.HistoryTypeID
				                        ,vfSource.MDMRequired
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
                // An ID in the CSV with no VisitMaster row gets no master copy and is missing from
                // the returned rows, because the final SELECT joins the new IDs back to
                // VisitMaster. A visit ID listed twice gets two target IDs and is copied twice.
                // TargetSecondaryID is read from the inserted row, since the copy never supplies
                // VisitSecondaryID. Each copy starts at Revision 1, with RevisionDate set to the
                // UTC time of the send.
                SqlCommand sqlCommand = new SqlCommand(cmdText, connection, sqlTransaction);
                // Executing the batch only stores the new definition; the procedure's own
                // transaction and result set matter only when a caller runs it later.
                sqlCommand.ExecuteNonQuery();

                // Kept as a separate command, because any text appended to the procedure string
                // would become part of the procedure body.
                sqlCommand.CommandText = "UPDATE DatabaseVersion SET Version='64', SubVersion='1';";
                sqlCommand.ExecuteNonQuery();
                // Commits the new definition of SendVisits and the 64.1 stamp together.
                sqlTransaction.Commit();
            }
            catch (Exception e)
            {
                // Rolling back keeps the previous definition of SendVisits and the 64.0 stamp if
                // either statement failed.
                sqlTransaction.Rollback();
                throw e;
            }
        }
    }

}
#pragma warning restore S1135
