/*
 * Upgrades a SQL Server database schema to version 61 by running a fixed series of batches inside
 * one transaction on the caller's already-open connection. First it creates a view that packs each
 * office's point preferences into XML, and it adds a HistoryTypeID column to VisitFinal. Then it
 * redefines the visit summary view, the VisitFinal insert trigger, two AuditTrail logging triggers
 * and the SendVisits procedure so that they use the new view and columns. Each object or column is
 * created before any later batch refers to it. The version row is updated last, and the
 * transaction commits only if every batch succeeds; any failure rolls all of them back and
 * rethrows.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Builds database version build61
        /// </summary>
        /// <param name="connection">database connection</param>
        private void build61(SqlConnection connection)
        {
            // Starts the one transaction that every later batch joins. BeginTransaction needs the
            // connection to be open already, and this method neither opens nor closes it. SQL
            // Server includes DDL such as CREATE VIEW and ALTER TABLE in the transaction, so a
            // failure partway through undoes the new view, the new columns and the changed
            // triggers together. Without it, a failure would leave the database half-upgraded
            // while DatabaseVersion still showed the old number. The transaction ends only through
            // the Commit or the Rollback below.
            SqlTransaction transaction = connection.BeginTransaction();
            // Defines v_OfficePoints, which gives one row per office. The outer query groups
            // PointPreferences by OfficeID. The correlated subquery writes every preference row of
            // that office as a row element under a table root. TYPE returns the value as typed xml
            // rather than text, so it nests as markup when v_VisitSummaries embeds it. WITH
            // SCHEMABINDING requires the two-part name dbo.PointPreferences. COALESCE makes sure
            // every element appears: a null variance becomes 0, a null error or flag value becomes
            // -1, null text becomes empty, and a null PercentagesXML becomes an empty Percentages
            // element.
            string sql = @"CREATE VIEW [dbo].[v_OfficePoints]
	                                WITH SCHEMABINDING
	                                AS
	                                	SELECT OfficeID,
	                                		(SELECT
	                                			OfficeID as 'OfficeID',
	                                			DepartmentID as 'DepartmentID',
	                                			COALESCE(VarianceNegative1, 0) as 'VarianceNegative1',
	                                			COALESCE(VarianceNegative2, 0) as 'VarianceNegative2',
	                                			COALESCE(VarianceNegative3, 0) as 'VarianceNegative3',
	                                			COALESCE(VarianceNegative4, 0) as 'VarianceNegative4',
	                                			COALESCE(VarianceNegative5, 0) as 'VarianceNegative5',
	                                			COALESCE(VariancePositive1, 0) as 'VariancePositive1',
	                                			COALESCE(VariancePositive2, 0) as 'VariancePositive2',
	                                			COALESCE(VariancePositive3, 0) as 'VariancePositive3',
	                                			COALESCE(VariancePositive4, 0) as 'VariancePositive4',
	                                			COALESCE(VariancePositive5, 0) as 'VariancePositive5',
	                                			COALESCE(VarianceWrongCategory, 0) as 'VarianceWrongCategory',
	                                			COALESCE(DiagnosisError, -1) as 'DiagnosisError',
	                                			COALESCE(IndividualDiagnosis, '') as 'IndividualDiagnosis',
	                                			COALESCE(ProcedureError, -1) as 'ProcedureError',
	                                			COALESCE(IndividualProcedure, '') as 'IndividualProcedure',
	                                			COALESCE(IT, -1) as 'IT',
	                                			COALESCE(TP, -1) as 'TP',
	                                			COALESCE(DC, -1) as 'DC',
	                                			COALESCE(CAST(PercentagesXML as XML), '<Percentages></Percentages>') as 'PercentagesXML'
	                                		FROM dbo.PointPreferences as b
	                                		where a.OfficeID = b.OfficeID
	                                		FOR XML PATH ('row'), ROOT('table'), TYPE
	                                		) as rowXML
	                                	FROM dbo.PointPreferences as a
	                                	GROUP BY OfficeID";
            // Every batch below runs inside this try, so an error at any step reaches the single
            // catch. That catch rolls back the shared transaction and then lets the exception out.
            // For example, if the ALTER VIEW failed because a referenced column was missing, the
            // view and column created just before it would also be undone. A later run then starts
            // again from the same earlier state.
            try
            {
                // The command is given the transaction because SqlClient will not run a command on
                // a connection that has a pending local transaction unless the command carries
                // that transaction. The same command object is reused for every later batch,
                // changing only CommandText, so each batch stays inside the transaction without
                // binding it again.
                SqlCommand mySqlCommand = new SqlCommand(sql, connection, transaction);
                // Runs the CREATE VIEW as a batch of its own. SQL Server requires CREATE VIEW,
                // ALTER VIEW, ALTER TRIGGER and ALTER PROCEDURE to be the only statement in their
                // batch, which is why each definition here gets a separate ExecuteNonQuery call.
                // The view must exist before the v_VisitSummaries batch, which left-joins to it.
                // If a view with this name already exists, the statement raises an error and the
                // whole upgrade rolls back.
                mySqlCommand.ExecuteNonQuery();

                // Adds HistoryTypeID to VisitFinal. Because the column is NOT NULL with a default,
                // SQL Server fills it with -1 on every existing row as it adds the column, so old
                // visits read -1 instead of breaking the constraint. Later inserts that leave the
                // column out also get -1. ALTER TABLE ADD places the new column after all existing
                // columns, which matters for the SendVisits insert below because that insert has
                // no column list.
                mySqlCommand.CommandText = @"ALTER TABLE VisitFinal Add HistoryTypeID int NOT NULL DEFAULT (-1)";
                // This batch must run before the view, trigger and procedure batches below, since
                // each of them names HistoryTypeID on VisitFinal. Running those batches first
                // would fail on a column that does not exist yet and roll everything back.
                mySqlCommand.ExecuteNonQuery();        

                // Redefines v_VisitSummaries as one row per VisitMaster row. Every other source is
                // attached by LEFT JOIN, so a visit with no final, patient, provider or child rows
                // still appears, with those columns null or filled by COALESCE. Each person name
                // uses the same CASE: if both parts are null or empty it gives ''; if one part is
                // empty it gives the other; otherwise it gives 'Last, First'. For example,
                // LastName 'Lee' with a null FirstName gives 'Lee', and 'Lee' with 'Ann' gives
                // 'Lee, Ann'.
                sql = @"ALTER VIEW [dbo].v_VisitSummaries AS
                                    --XML Sections must do COALESCE on nullable fields for an element tag to be returned
                                    SELECT vm.PatientID as 'Pat. ID',
                                    CASE WHEN (p.LastName is null or p.LastName = '') and (p.FirstName is null or p.FirstName = '') THEN ''
                                    WHEN (p.LastName is null or p.LastName = '') THEN p.FirstName
                                    WHEN (p.FirstName is null or p.FirstName = '') THEN p.LastName
                                    ELSE p.LastName + ', ' + p.FirstName END as Patient,
                                    vm.UserID as ReviewerID,
                                    CASE WHEN (u.LastName is null or u.LastName = '') and (u.FirstName is null or u.FirstName = '') THEN ''
                                    WHEN (u.LastName is null or u.LastName = '') THEN u.FirstName --breaking this out is faster than nested case statements
                                    WHEN (u.FirstName is null or u.FirstName = '') THEN u.LastName
                                    ELSE u.LastName + ', ' + u.FirstName END as Reviewer,
                                    COALESCE(vm.VisitDate, 01/01/0001) as 'Visit Dt.', COALESCE(vm.AuditDate, 01/01/0001) as 'Audit Dt.',
                                    pa.ProviderID as 'ProviderID',
                                    CASE WHEN (pa.LastName is null or pa.LastName = '') and (pa.FirstName is null or pa.FirstName = '') THEN ''
                                    WHEN (pa.LastName is null or pa.LastName = '') THEN pa.FirstName
                                    WHEN (pa.FirstName is null or pa.FirstName = '') THEN pa.LastName
                                     ELSE pa.LastName + ', ' + pa.FirstName END as Provider,
                                    COALESCE(vm.ServiceTypeID, -1) as 'ServicetypeID',
                                    -1 as 'SubserviceTypeID',
                                    vf.ProviderCode as 'Provider Code',
                                    vf.ProviderModifiers,
                                    vf.UserModifiers,
                                    CASE WHEN vf.Variance is null OR vf.Variance = '' THEN
                                    	CASE WHEN vf.ProviderCode = vf.UserCode THEN
                                    		'0'
                                    	ELSE 'WC'
                                    	END
                                    ELSE vf.Variance
                                    END as 'Var',
                                    vf.UserCode as 'Reviewer Code',
                                    CASE WHEN vf.DC = 1 THEN '-DC' ELSE '' END as 'DC',
                                    CASE WHEN vm.MetIncidentToRequirements is null THEN
                                    	''
                                    WHEN vm.MetIncidentToRequirements = 1 THEN
                                    	'True'
                                    ELSE
                                    	'False'
                                    END as 'IT',
                                    CASE WHEN vm.MetConsultRequirements is null THEN
                                    	''
                                    WHEN vm.MetConsultRequirements = 1 THEN
                                    	'True'
                                    ELSE
                                    	'False'
                                    END as 'MetConsultRequirements',
                                    --Diff calculated in Mibemex- (ProviderFee-ReviewerFee) - based on preference value useOtherServices in Fees and RVUs
                                    r.ResidentID,
                                    CASE WHEN (r.LastName is null or r.LastName = '') and (r.FirstName is null or r.FirstName = '') THEN ''
                                    WHEN (r.LastName is null or r.LastName = '') THEN r.FirstName
                                    WHEN (r.FirstName is null or r.FirstName = '') THEN r.LastName
                                    ELSE r.LastName + ', ' + r.FirstName END as Resident,
                                    s.SpecialtyID,
                                    s.Specialty as Specialty,
                                    CASE WHEN vm.RVUFacility is null THEN o.RVUFacility ELSE vm.RVUFacility END as 'RVUFacility',
                                    vm.TeachingCode as TP,
                                    COALESCE(vf.ProviderEMRVU, 0.0) as 'ProviderEMRVU', --used to get ProviderRVU in Mibemex
                                    COALESCE(vf.ProviderOtherRVU, 0.0) as 'ProviderOtherRVU', --used to get ProviderRVU in Mibemex
                                    COALESCE(vf.ReviewerEMRVU, 0.0) as 'ReviewerEMRVU', --used to get User RVU in Mibemex
                                    COALESCE(vf.ReviewerOtherRVU, 0.0) as 'ReviewerOtherRVU', --used to get User RVU in Mibemex
                                    COALESCE(vf.ProviderEMFee, 0.0) as ProviderEMFee, --Provider Fee
                                    COALESCE(vf.ProviderOtherFee, 0.0) as ProviderOtherFee,
                                    COALESCE(vf.ReviewerEMFee, 0.0) as ReviewerEMFee, --User Fee
                                    COALESCE(vf.ReviewerOtherFee, 0.0) as ReviewerOtherFee,
                                    vm.RequestingProviderID,
                                    CASE WHEN (pr.LastName is null or pr.LastName = '') and (pr.FirstName is null or pr.FirstName = '') THEN ''
                                    WHEN (pr.LastName is null or pr.LastName = '') THEN pr.FirstName
                                    WHEN (pr.FirstName is null or pr.FirstName = '') THEN pr.LastName
                                    ELSE pr.LastName + ', ' + pr.FirstName END as Requester,
                                    COALESCE(vf.ExamTypeID, -1) as 'Exam Type Id', COALESCE(vf.ExamLevel, -1) as 'ExamLevel',
                                    COALESCE(vf.DecisionTypeID, -1) as 'DecisionTypeID', COALESCE(vf.DecisionLevel, -1) as 'DecisionLevel',
                                    vf.HistoryTypeID,
                                    vf.HistoryLevel,
                                    COALESCE(vf.DiagnosisAccurate, 0) as 'DiagnosisAccurate', p.DOB as 'dateOfBirth', p.Gender, COALESCE(vf.DiagnosisTotal, 0) as 'DiagnosisTotal', COALESCE(vf.ProcedureAccurate, 0) as 'ProceduresAccurate', COALESCE(vf.ProcedureTotal, 0) as 'ProceduresTotal',
                                    vm.OfficeID, o.Name as Office, COALESCE(pay.PayorName, '') as 'Payor', pay.PayorID,
                                    vm.AuditedDocumentID, ad.DocumentName as AuditedDocumentName,
                                    vm.VisitSecondaryID as 'VisitID',
                                    fs.FeeScheduleName as 'Fee Schedule', fs.FeeScheduleID,
                                    vm.Status as 'Stat', --formatted in Mibemex
                                    CASE WHEN vm.RevisionDate is null THEN COALESCE(vm.AuditDate, 01/01/0001) ELSE vm.RevisionDate END as 'Revision Dt.',
                                    vm.Revision,
                                    vm.ChildVisitID as 'ChildVisitID',
                                    parentVM.VisitID as ParentVisitID,
                                    vm.FeeConversionFactor,
                                    vf.isNeonatalTransport as 'IsTransportingNeonate',
                                    vf.isHypothermic as 'isHypothermic',
                                    vf.DaysHypothermic,
                                    vf.TimeBased,
                                    vf.Area,
                                    vf.PsychTime,
                                    vf.ProlongedTime as 'ProlongedFaceToFace',
                                    vf.CounselingTime,
                                    vf.FaceToFaceTime,
                                    vf.VisitID as 'VisitMasterID',
                                    vm.Deleted,
                                    vm.Archive,
                                    vm.Notes,
                                    COALESCE(Diagnoses.rowXML, '<table></table>') as 'Diagnosis',
                                    COALESCE(ProcsAndDxs.procXML, '<table></table>') as 'Procedures',
                                    COALESCE(VNoteMacros.xml, '') as 'issuesAndRecommendations',
                                    COALESCE(OfficePoints.rowXML, '<table></table>') as 'OfficePointPreferences',
                                    vhl.HPILevel as HPILevel,
                                    vhl.ROSLevel as ROSLevel,
                                    vhl.PFSHLevel as PFSHLevel,
                                    HistoryElements.rowXML as 'HistoryElements',
                                    CASE WHEN vhu.VisitID is null THEN 0 ELSE 1 END as 'hasHistoryUnobtainable',
                                    vhu.HistoryUnobtainableLevel,
                                    vhu.HistoryUnobtainableReason,
                                    ExamElements.rowXML as 'ExamElements',
                                    CMSDecisionElements.rowXML as 'CMSDecisionElements',
                                    TrailblazerDecisionElements.rowXML as 'TrailblazerDecisionElements',
                                    ConsultQuestions.rowXML as 'ConsultQuestions',
                                    IncidentToQuestions.rowXML as 'IncidentToQuestions',
                                    MedicalNecessityQuestions.rowXML as 'MedicalNecessityQuestions',
                                    OtherQuestions.rowXML as 'OtherQuestions',
                                    PreventiveSplitVisitQuestions.rowXML as 'PreventiveSplitVisitQuestions',
                                    TeachingPhysicianQuestions.rowXML as 'TeachingPhysicianQuestions',
                                    WelcomeToMedicareQuestions.rowXML as 'WelcomeToMedicareQuestions',
                                    COALESCE(DocumentData.rowXML, '<Document></Document>') as 'AuditedDocument'
                                    --select *
                                    FROM VisitMaster as vm
                                    left join (SELECT VisitID, ChildVisitID FROM VisitMaster WHERE ChildVisitID is not null) as parentVM
                                    on vm.VisitID = parentVM.ChildVisitID
                                    left join VisitFinal as vf
                                    on vm.VisitID = vf.VisitID
                                    left join Offices as o
                                    on vm.OfficeID = o.OfficeID
                                    left join Patients as p
                                    on vm.PatientID = p.PatientID
                                    AND vm.OfficeID = p.OfficeID
                                    left join Users as u
                                    on vm.UserID = u.UserID
                                    left join ProvidersAttending as pa
                                    on vm.AttendingProviderID = pa.ProviderID
                                    AND vm.OfficeID = pa.OfficeID
                                    left join Specialties as s
                                    on pa.SpecialtyID = s.SpecialtyID
                                    AND pa.OfficeID = s.OfficeID
                                    left join ProvidersRequesting as pr
                                    on vm.RequestingProviderID = pr.ProviderID
                                    AND vm.OfficeID = pr.OfficeID
                                    left join Residents as r
                                    on vm.ResidentID = r.ResidentID
                                    AND vm.OfficeID = r.OfficeID
                                    left join Payors as pay
                                    on vm.PayorID = pay.PayorID
                                    AND vm.OfficeID = pay.OfficeID
                                    left join FeeSchedules as fs
                                    on vf.FeeScheduleID = fs.FeeScheduleID
                                    left join (SELECT DocumentID, DocumentName FROM Documents WHERE DocumentParentID is not null) as ad --can only be used in visit if audited document.
                                    on vm.AuditedDocumentID = ad.DocumentID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	Provider as 'Provider',
                                    	Ordinal as 'Ordinal',
                                    	ProcedureCode as 'ProcedureCode',
                                    	DiagnosisCode as 'DiagnosisCode',
                                    	DiagnosisDescription as 'DiagnosisDescription',
                                    	[Version] as 'Version',
                                    	DiagnosisOrdinal as 'DiagnosisOrdinal'
                                      FROM VisitDiagnosis as b
                                      where a.VisitID = b.VisitID
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitDiagnosis as a
                                      GROUP BY VisitID
                                    ) as Diagnoses
                                    on vm.VisitID = Diagnoses.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	procb.VisitID as 'VisitID',
                                    	procb.Provider as 'Provider',
                                    	procb.Ordinal as 'Ordinal',
                                    	procb.Code as 'Code',
                                    	procb.[Description] as 'Description',
                                    	procb.modifier as 'modifier',
                                    	procb.fee as 'fee',
                                    	procb.RVU as 'RVU',
                                    	COALESCE(Diagnoses.rowXML, '') as 'Diagnoses'
                                      FROM VisitProcedures as procb
                                      left join
                                      ( SELECT a.VisitID, a.Provider, a.Ordinal, a.ProcedureCode,
                                    	 (SELECT
                                    		VisitID as 'VisitID',
                                    		Provider as 'Provider',
                                    		Ordinal as 'Ordinal',
                                    		ProcedureCode as 'ProcedureCode',
                                    		DiagnosisCode as 'DiagnosisCode',
                                    		DiagnosisDescription as 'DiagnosisDescription',
                                    		[Version] as 'Version',
                                    		DiagnosisOrdinal as 'DiagnosisOrdinal'
                                    	 FROM VisitDiagnosis as b
                                    	 where a.VisitID = b.VisitID
                                    	 AND a.Provider = b.Provider
                                    	 AND a.Ordinal = b.Ordinal
                                    	 AND a.ProcedureCode = b.ProcedureCode
                                    	 ORDER BY b.DiagnosisOrdinal
                                    	 FOR XML PATH ('Dx'), TYPE
                                    	 ) as rowXML
                                       FROM VisitDiagnosis as a
                                       GROUP BY VisitID, Provider, Ordinal, ProcedureCode
                                      ) as Diagnoses
                                      on Diagnoses.VisitID = procb.VisitID
                                      and Diagnoses.ProcedureCode = procb.Code
                                      and Diagnoses.Provider = procb.Provider
                                      and Diagnoses.Ordinal = procb.Ordinal
                                      where a.VisitID = procb.VisitID
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as procXML
                                      FROM VisitProcedures as a
                                      GROUP BY VisitID
                                    ) as ProcsAndDxs
                                    on vm.VisitID = ProcsAndDxs.VisitID
                                    left join
                                    (
                                    	select * FROM ( --this is for the grouping.
                                    		SELECT VisitID,
                                    		(
                                    			select * from ( --needs this to not complain about not being able to call FOR XML in subqueries and such..
                                    			SELECT 1 AS Tag,
                                    				0 AS Parent,
                                    				nm1.NoteMacroID					 AS [row!1!NoteMacroID!element],
                                    				COALESCE(nm1.MacroTypeID, -1)    AS [row!1!macroType!element],
                                    				nm1.MacroName					 AS [row!1!macroName!CDATA],
                                    				COALESCE(nm1.MacroContents, '')	 AS [row!1!macroContents!CDATA],
                                    				COALESCE(nm1.MacroPointValue, 0) AS [row!1!MacroPointValue!element]
                                    			FROM VisitNoteMacros as b1
                                    			  inner join NoteMacros as nm1
                                    			  on b1.NoteMacroID = nm1.NoteMacroID
                                    			WHERE b1.VisitID = b.VisitID
                                    			) f --needs this to not complain about not being able to call FOR XML in subqueries and such..
                                    			FOR XML EXPLICIT, root('table')
                                    		) as [xml]
                                    		FROM VisitNoteMacros as b
                                    		join NoteMacros as nm
                                    		on b.NoteMacroID = nm.NoteMacroID
                                    	) as NMs
                                    	GROUP BY NMs.VisitID, NMs.[xml]
                                    ) as VNoteMacros
                                    on vm.VisitID = VNoteMacros.VisitID
									left join v_OfficePoints as OfficePoints
									on vm.OfficeID = OfficePoints.OfficeID
                                    left join VisitHistoryLevels as vhl
                                    on vhl.VisitID = vm.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	COALESCE(historyElementValue, '') as 'historyElementValue',
                                    	HistoryItemID as 'HistoryItemID'
                                      FROM VisitHistory as b
                                      where a.VisitID = b.VisitID
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitHistory as a
                                      GROUP BY VisitID
                                    ) as HistoryElements
                                    on vm.VisitID = HistoryElements.VisitID
                                    left join VisitHistoryUnobtainable as vhu
                                    on vhu.VisitID = vm.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	ExamTypeID as 'ExamTypeID',
                                    	ExamElementID as 'ExamElementID'
                                      FROM VisitExamElements as b
                                      where a.VisitID = b.VisitID
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitExamElements as a
                                      GROUP BY VisitID
                                    ) as ExamElements
                                    on vm.VisitID = ExamElements.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	COALESCE(NumberOfDiagnosis, -1) as 'NumberOfDiagnosis',
                                    	COALESCE(EstablishedImproved, -1) as 'EstablishedImproved',
                                    	COALESCE(EstablishedFailing, -1) as 'EstablishedFailing',
                                    	COALESCE(NewNoAdditionalWork, -1) as 'NewNoAdditionalWork',
                                    	COALESCE(NewAdditionalWork, -1) as 'NewAdditionalWork',
                                    	ReviewLabTests as 'ReviewLabTests',
                                    	ReviewRadiology as 'ReviewRadiology',
                                    	ReviewMedicine as 'ReviewMedicine',
                                    	DiscussTests as 'DiscussTests',
                                    	IndependentReview as 'IndependentReview',
                                    	DiscussOldRecords as 'DiscussOldRecords',
                                    	ReviewOldRecords as 'ReviewOldRecords',
                                    	COALESCE(Risk, '') as 'Risk'
                                      FROM VisitCMSDecision as b
                                      where a.VisitID = b.VisitID
                                      FOR XML PATH ('CMSDecision')
                                      ) as rowXML
                                      FROM VisitCMSDecision as a
                                      GROUP BY VisitID
                                    ) as CMSDecisionElements
                                    on vm.VisitID = CMSDecisionElements.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	COALESCE(ProblemsEvident, -1) as 'ProblemsEvident',
                                    	OpenProcedure as 'OpenProcedure',
                                    	PhysicalTherapy as 'PhysicalTherapy',
                                    	ClosedTreatment as 'ClosedTreatment',
                                    	IVFluids as 'IVFluids',
                                    	ComplexInsulin as 'ComplexInsulin',
                                    	ConservativeMeasures as 'ConservativeMeasures',
                                    	RadiationTherapy as 'RadiationTherapy',
                                    	JointInjection as 'JointInjection',
                                    	PatientEducation as 'PatientEducation',
                                    	AdmitHospital as 'AdmitHospital',
                                    	DiscussCaseManagement_Options as 'DiscussCaseManagement_Options',
                                    	Other as 'Other',
                                    	COALESCE(LabProcedures, -1) as 'LabProcedures',
                                    	COALESCE(RadiologyProcedures, -1) as 'RadiologyProcedures',
                                    	COALESCE(MedicalProcedures, -1) as 'MedicalProcedures',
                                    	COALESCE(IndependentVisualizations, -1) as 'IndependentVisualizations',
                                    	DiscussTestResults as 'DiscussTestResults',
                                    	DiscussCaseDataReviewed as 'DiscussCaseDataReviewed',
                                    	PhysiologicMonitoring as 'PhysiologicMonitoring',
                                    	OrderNoSummary as 'OrderNoSummary',
                                    	OrderSummary as 'OrderSummary',
                                    	COALESCE(DecisionProblems, '') as 'DecisionProblems',
                                    	COALESCE(DecisionRisk, '') as 'DecisionRisk'
                                      FROM VisitTrailblazerDecision as b
                                      where a.VisitID = b.VisitID
                                      FOR XML PATH ('TrailblazerDecision')
                                      ) as rowXML
                                      FROM VisitTrailblazerDecision as a
                                      GROUP BY VisitID
                                    ) as TrailblazerDecisionElements
                                    on vm.VisitID = TrailblazerDecisionElements.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	QuestionNumber as 'QuestionNumber',
                                    	COALESCE([Continue], '') as 'Continue'
                                      FROM VisitConsult as b
                                      where a.VisitID = b.VisitID
                                      ORDER BY b.QuestionNumber
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitConsult as a
                                      GROUP BY VisitID
                                    ) as ConsultQuestions
                                    on vm.VisitID = ConsultQuestions.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	QuestionNumber as 'QuestionNumber',
                                    	COALESCE([Continue], '') as 'Continue'
                                      FROM VisitIncidentTo as b
                                      where a.VisitID = b.VisitID
                                      ORDER BY b.QuestionNumber
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitIncidentTo as a
                                      GROUP BY VisitID
                                    ) as IncidentToQuestions
                                    on vm.VisitID = IncidentToQuestions.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	QuestionNumber as 'QuestionNumber',
                                    	Selection as 'Selection'
                                      FROM VisitMedicalNecessity as b
                                      where a.VisitID = b.VisitID
                                      ORDER BY b.QuestionNumber
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitMedicalNecessity as a
                                      GROUP BY VisitID
                                    ) as MedicalNecessityQuestions
                                    on vm.VisitID = MedicalNecessityQuestions.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	QuestionNumber as 'QuestionNumber',
                                    	QuestionTypeID as 'QuestionTypeID',
                                    	COALESCE([Continue], '') as 'Continue'
                                      FROM VisitOtherQuestions as b
                                      where a.VisitID = b.VisitID
                                      ORDER BY b.QuestionNumber
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitOtherQuestions as a
                                      GROUP BY VisitID
                                    ) as OtherQuestions
                                    on vm.VisitID = OtherQuestions.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	QuestionNumber as 'QuestionNumber',
                                    	COALESCE([Continue], '') as 'Continue'
                                      FROM VisitPreventiveSplitVisit as b
                                      where a.VisitID = b.VisitID
                                      ORDER BY b.QuestionNumber
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitPreventiveSplitVisit as a
                                      GROUP BY VisitID
                                    ) as PreventiveSplitVisitQuestions
                                    on vm.VisitID = PreventiveSplitVisitQuestions.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	QuestionNumber as 'QuestionNumber',
                                    	COALESCE([Continue], '') as 'Continue'
                                      FROM VisitTeachingPhysician as b
                                      where a.VisitID = b.VisitID
                                      ORDER BY b.QuestionNumber
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitTeachingPhysician as a
                                      GROUP BY VisitID
                                    ) as TeachingPhysicianQuestions
                                    on vm.VisitID = TeachingPhysicianQuestions.VisitID
                                    left join
                                    ( SELECT VisitID,
                                      (SELECT
                                    	VisitID as 'VisitID',
                                    	QuestionNumber as 'QuestionNumber',
                                    	COALESCE([Continue], '') as 'Continue'
                                      FROM VisitWelcomeToMedicare as b
                                      where a.VisitID = b.VisitID
                                      ORDER BY b.QuestionNumber
                                      FOR XML PATH ('row'), ROOT('table')
                                      ) as rowXML
                                      FROM VisitWelcomeToMedicare as a
                                      GROUP BY VisitID
                                    ) as WelcomeToMedicareQuestions
                                    on vm.VisitID = WelcomeToMedicareQuestions.VisitID
                                    left join
                                    (
                                    	SELECT DocumentID,
                                    		(SELECT
                                    			b.DocumentID as 'DocumentID',
                                    			b.DocumentSecondaryID as 'DocumentSecondaryID',
                                    			COALESCE(b.DocumentParentID, '') as 'DocumentParentID',
                                    			DocumentName as 'DocumentName',
                                    			COALESCE(DocPages.rowXML, '') as 'Pages'
                                    		FROM Documents as b
                                    		join
                                    			(SELECT DocumentID,
                                    				(SELECT p1.DocumentID as 'DocumentID', p1.PageID as 'PageID', p1.PageNumber as 'PageNumber', p1.ImageID as 'ImageID', img.PhysicalImage as 'Img', COALESCE(pagePoints.rowXML, '') as 'Points'
                                    				FROM Pages as p1
                                    				join Images as img
                                    				on img.ImageID = p1.ImageID
                                    				join
                                    				(
                                    					SELECT PageID,
                                    					(
                                    						SELECT DocumentID as 'DocumentID', PageID as 'PageID', PointID as 'PointID', ElementTypeID as 'ElementTypeID', ElementCategoryID as 'ElementCategoryID', ElementID as 'ElementID', StartX as 'StartX', StartY as 'StartY', EndX as 'EndX', EndY as 'EndY', Note as 'Note', COALESCE(OtherGUID, '') as 'OtherGUID', Ordinal as 'Ordinal'
                                    						FROM Points as points1
                                    						WHERE points1.PageID = points2.PageID
                                    						ORDER BY StartY, StartX, ElementTypeID, ElementCategoryID, ElementID, Ordinal
                                    						FOR XML PATH ('Point'), TYPE
                                    					)as rowXML
                                    					FROM Points as points2
                                    					GROUP BY PageID
                                    				) as pagePoints
                                    				on pagePoints.PageID = p1.PageID
                                    				WHERE p1.DocumentID = p2.DocumentID AND p1.DocumentID = a.DocumentID
                                    				ORDER BY PageNumber
                                    				FOR XML PATH ('Page'), TYPE
                                    				) as rowXML
                                    			FROM Pages as p2
                                    			GROUP BY DocumentID
                                    			) as DocPages
                                    		on DocPages.DocumentID = b.DocumentID
                                    		where a.DocumentID = b.DocumentID
                                    		AND b.DocumentParentID is not null --must be an Audited Document to be used in a visit
                                    		FOR XML PATH ('Document'), TYPE
                                    		) as rowXML
                                    	FROM Documents as a
                                    	WHERE a.DocumentParentID is not null
                                    	GROUP BY DocumentID
                                    ) as DocumentData
                                    on DocumentData.DocumentID = vm.AuditedDocumentID";
                // Var uses Variance when that column holds text. Otherwise it compares the codes:
                // ProviderCode 99213 against UserCode 99213 gives '0', against 99214 gives 'WC',
                // and a null on either side also gives 'WC'. RVUFacility takes the visit's value
                // and falls back to the office's. Revision Dt. falls back to the audit date when
                // RevisionDate is null. ParentVisitID comes from a self-join that finds the visit
                // whose ChildVisitID points to this one. hasHistoryUnobtainable is 1 only when a
                // VisitHistoryUnobtainable row matched.
                mySqlCommand.CommandText = sql;
                // Each child set (diagnoses, procedures, history, exam, decisions and questions)
                // is grouped by VisitID into one XML value, so each grouped join adds at most one
                // row per visit. Procedure XML nests each procedure's diagnoses as Dx elements
                // ordered by DiagnosisOrdinal. Document XML nests pages in PageNumber order, with
                // each page's points sorted by StartY and then StartX. Only documents that have a
                // DocumentParentID are joined. This ALTER reads HistoryTypeID and v_OfficePoints,
                // which were created earlier in this transaction, and it fails if v_VisitSummaries
                // does not already exist.
                mySqlCommand.ExecuteNonQuery();


                // Redefines the INSTEAD OF INSERT trigger on VisitFinal so it carries
                // HistoryTypeID through. Incoming rows are copied into #tmp. Any FeeScheduleID
                // that is null or not found in FeeSchedules is set to NULL before the real insert,
                // so a row naming a removed schedule is still stored, just without a schedule. The
                // final INSERT has an explicit column list; leaving HistoryTypeID out of it would
                // make every inserted row take the default -1. An insert into the same table from
                // inside its own INSTEAD OF trigger does not fire that trigger again.
                mySqlCommand.CommandText = @"ALTER TRIGGER [dbo].[tr_VisitFinalInsert] ON [dbo].[VisitFinal]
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
									    isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProviderEMFee, ReviewerEMFee, ProviderOtherFee, ReviewerOtherFee,
									    ProviderEMRVU, ReviewerEMRVU, ProviderOtherRVU, ReviewerOtherRVU, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, 
									    DiagnosisAccurate, TimeBased)
									    SELECT VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, 
									    FeeScheduleID, Variance, HistoryTypeID, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, 
									    isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProviderEMFee, ReviewerEMFee, ProviderOtherFee, ReviewerOtherFee,
									    ProviderEMRVU, ReviewerEMRVU, ProviderOtherRVU, ReviewerOtherRVU, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, 
									    DiagnosisAccurate, TimeBased
									    FROM #tmp
                                	    DROP TABLE #tmp
                                    END";

                // Executing the ALTER TRIGGER only replaces the stored definition; nothing is
                // inserted now. Once committed, the trigger body runs once per INSERT statement
                // against VisitFinal. It handles every row of a multi-row insert together through
                // #tmp, so the FeeScheduleID check and the final insert each act on the whole set
                // of rows at once.
                mySqlCommand.ExecuteNonQuery();
                // Adds a nullable Timestamp column to dbo.One. Because it is nullable, existing
                // log rows simply hold NULL and no default is needed. It is added here, before the
                // two audit trigger batches below, because both redefined trigger bodies insert
                // into this column.
                mySqlCommand.CommandText = @"ALTER TABLE dbo.One ADD Timestamp datetime NULL";
                // At this point VisitFinal, its insert trigger and both views already reflect
                // HistoryTypeID. The remaining batches redefine the AuditTrail triggers, which
                // depend only on the Timestamp column just added. After them comes SendVisits,
                // which depends on HistoryTypeID being the last VisitFinal column.
                mySqlCommand.ExecuteNonQuery();

                // Redefines the AFTER UPDATE trigger on AuditTrail so it logs each update into
                // dbo.One. It records the login from SUSER_NAME(), the new values of all updated
                // rows as one XML document with a table root, the action text 'Updated', and the
                // current UTC time in the new Timestamp column. One UPDATE touching many rows
                // writes a single log row whose XML holds all of them. An update that matches no
                // rows still fires the trigger, and its Content is NULL because FOR XML over no
                // rows yields NULL.
                mySqlCommand.CommandText = @"ALTER TRIGGER [dbo].[trgAfterUpdate] ON [dbo].[AuditTrail] 
                                      FOR UPDATE
                                    AS
	                                    declare @UID nvarchar(128);
	                                    declare @Content xml;
	                                    declare @audit_action varchar(100);
	                                    select @UID=SUSER_NAME();	
	                                    set @Content= (select  *  from inserted for xml path, root('table'));	
	                                    set @audit_action='Updated';
                                            SET NOCOUNT ON;
	                                    insert into dbo.One([UID],Content,DB_Action,Timestamp) values (@UID,@Content,@audit_action, GetUTCDate());";

                // Like the other definitions, this only stores the trigger. SET NOCOUNT ON inside
                // the body keeps the log insert from adding its own row-count message to the
                // result seen by whoever ran the UPDATE.
                mySqlCommand.ExecuteNonQuery();

                // Mirrors the update trigger for deletes. The DELETED pseudo-table supplies the
                // removed rows, the action text is 'Deleted', and the log row goes to dbo.One with
                // the same four columns, including the UTC Timestamp. Both triggers write the same
                // shape of row, so update and delete entries can be read the same way. A DELETE
                // statement that removes three rows produces one log row whose XML holds three row
                // elements.
                mySqlCommand.CommandText = @"ALTER TRIGGER [dbo].[trgAfterDelete] ON [dbo].[AuditTrail] 
                                       FOR DELETE
                                    AS
	                                    declare @UID nvarchar(128);
	                                    declare @Content xml;
	                                    declare @audit_action varchar(100);
	                                    select @UID=SUSER_NAME();	
	                                    set @Content= (select  *  from DELETED for xml path, root('table'));	
	                                    set @audit_action='Deleted';
                                            SET NOCOUNT ON;
										insert into dbo.One([UID],Content,DB_Action,Timestamp) values (@UID,@Content,@audit_action, GetUTCDate());";
                // The delete trigger gets its own ExecuteNonQuery because each ALTER TRIGGER must
                // be alone in its batch. If this batch raises an error, the catch rolls back the
                // views, the new columns and the triggers already altered above.
                mySqlCommand.ExecuteNonQuery();

                // Redefines SendVisits, which copies visits into @receivingOfficeID under fresh
                // IDs. It splits the comma-separated @sourceVisits into #VisitIDs and gives each
                // entry a new lowercase ID made from NEWID with its dashes removed. It then drops
                // entries whose source visit already belongs to the receiving office. VisitMaster
                // rows are copied with patient, providers, payor, resident and document swapped
                // for any non-null replacement from @oldToNewParam, matched on source office and
                // visit. Revision resets to 1 with a UTC revision date. Each child table is then
                // copied by joining on #VisitIDs.
                mySqlCommand.CommandText = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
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
                            DELETE visitIDs FROM #VisitIDs AS visitIDs INNER JOIN VisitMaster AS vmSource ON visitIDs.sourceVisitID = vmSource.VisitID WHERE vmSource.OfficeID = @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;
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
                        	    ON VisitIDs.sourceVisitID = vmSource.VisitID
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
                                FROM VisitFinal AS vfSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = vfSource.VisitID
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
                        	    ON VisitIDs.sourceVisitID = cmsSource.VisitID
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
                        	    ON VisitIDs.sourceVisitID = vtbDecisionSource.VisitID
                        	    LEFT JOIN #oldToNew as oldToNew
                        	    ON oldToNew.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
                        	
                            INSERT INTO VisitNoteMacros 
                        	    SELECT targetVisitID AS VisitID
                        	      ,NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID 
                                  --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID
                        	    FROM VisitNoteMacros AS nmSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = nmSource.VisitID
                        	    INNER JOIN #oldToNewNoteMacros AS NMChange
                        	    ON NMChange.sourceVisitID = nmSource.VisitID
                        	    AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID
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
                        	    ON VisitIDs.sourceVisitID = procSource.VisitID;
                        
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
                        	    ON VisitIDs.sourceVisitID = diagSource.VisitID;
                        
                            INSERT INTO VisitConsult
                        	    SELECT targetVisitID AS VisitID
                                  ,consultSource.QuestionNumber
                                  ,consultSource.[Continue]
                        	    FROM VisitConsult AS consultSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = consultSource.VisitID;
                        
                            INSERT INTO VisitExamElements
                        	    SELECT targetVisitID AS VisitID
                        	          ,examSource.ExamTypeID
                        	          ,examSource.ExamElementID
                        	    FROM VisitExamElements AS examSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = examSource.VisitID;
                        
                            INSERT INTO VisitHistory
                        	    SELECT targetVisitID AS VisitID
                        	          ,historySource.HistoryItemID
                        	          ,historySource.historyElementValue
                        	    FROM VisitHistory AS historySource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = historySource.VisitID;
                        
                            INSERT INTO VisitHistoryLevels
                        	    SELECT targetVisitID AS VisitID
                        	          ,historySource.HPILevel
                        	          ,historySource.ROSLevel
                        	          ,historySource.PFSHLevel
                        	    FROM VisitHistoryLevels AS historySource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = historySource.VisitID;
                        
                            INSERT INTO VisitHistoryUnobtainable
                        	    SELECT targetVisitID AS VisitID
                                  ,historySource.HistoryUnobtainableLevel
                                  ,historySource.HistoryUnobtainableReason
                        	    FROM VisitHistoryUnobtainable AS historySource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = historySource.VisitID;
                        
                            INSERT INTO VisitIncidentTo
                        	    SELECT targetVisitID AS VisitID
                                  ,incidentToSource.QuestionNumber
                                  ,incidentToSource.[Continue]
                        	    FROM VisitIncidentTo AS incidentToSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = incidentToSource.VisitID;
                        
                            INSERT INTO VisitMedicalNecessity 
                        	    SELECT targetVisitID AS VisitID
                                  ,vmnSource.QuestionNumber
                                  ,vmnSource.Selection
                        	    FROM VisitMedicalNecessity AS vmnSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = vmnSource.VisitID;
                        
                            INSERT INTO VisitOtherQuestions
                        	    SELECT targetVisitID AS VisitID 
                                  ,questionSource.QuestionTypeID
                                  ,questionSource.QuestionNumber
                                  ,questionSource.[Continue]
                        	    FROM VisitOtherQuestions AS questionSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = questionSource.VisitID;
                        
                            INSERT INTO VisitPreventiveSplitVisit
                        	    SELECT targetVisitID AS VisitID
                                  ,splitSource.QuestionNumber
                                  ,splitSource.[Continue]
                        	    FROM VisitPreventiveSplitVisit AS splitSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = splitSource.VisitID;
                        
                            INSERT INTO VisitTeachingPhysician
                        	    SELECT targetVisitID AS VisitID
                                  ,tpSource.QuestionNumber
                                  ,tpSource.[Continue]
                        	    FROM VisitTeachingPhysician AS tpSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = tpSource.VisitID;
                        
                            INSERT INTO VisitWelcomeToMedicare
                        	    SELECT targetVisitID AS VisitID
                                  ,wtmSource.QuestionNumber
                                  ,wtmSource.[Continue]
                        	    FROM VisitWelcomeToMedicare AS wtmSource
                        	    INNER JOIN #VisitIDs AS visitIDs
                        	    ON VisitIDs.sourceVisitID = wtmSource.VisitID;
                        
                            COMMIT TRANSACTION VisitSend;

                            --Return the new IDs and the source visit ID
                            SELECT #VisitIDs.sourceVisitID AS SourceVisitID
		                            , VisitMaster.VisitID AS TargetVisitID
		                            , VisitMaster.VisitSecondaryID AS TargetSecondaryID
                            FROM VisitMaster
                            INNER JOIN #VisitIDs
                            ON #VisitIDs.targetVisitID = VisitMaster.VisitID";
                // This call stores the procedure; it does not run it. Worked case: '@sourceVisits'
                // 'a1,b2', where a1 already belongs to the receiving office, leaves only b2 in
                // #VisitIDs. If b2's ChildVisitID is a1, the subquery finds nothing and the copy's
                // ChildVisitID is NULL. The VisitFinal copy has no column list, so values map by
                // position, and HistoryTypeID comes last, where ALTER TABLE ADD placed it.
                // FeeScheduleID is dropped unless a replacement is given. With XACT_ABORT ON, any
                // runtime error rolls back all of VisitSend. On success the procedure returns the
                // source ID, new ID and VisitSecondaryID for each copy.
                mySqlCommand.ExecuteNonQuery();
                


                // Records the schema as version 61, subversion 0. This is the last step in the
                // same transaction, so the version only advances if every earlier batch succeeded.
                // Code that reads DatabaseVersion therefore sees either the old number with the
                // old schema, or 61 with all of these changes in place. The UPDATE has no WHERE
                // clause, so it sets every row of DatabaseVersion.
                mySqlCommand.CommandText = @"UPDATE DatabaseVersion SET Version='61', SubVersion='0';";
                // The version UPDATE runs before Commit so it shares the transaction with the
                // schema changes. If this statement raised an error, the catch would roll back the
                // views, columns, triggers and procedure too, rather than leaving a new schema
                // labeled with the old version.
                mySqlCommand.ExecuteNonQuery();
                // Commit makes every batch above permanent at once. Before this point no other
                // session sees a partly upgraded schema through this transaction. An exception
                // thrown by Commit itself also lands in the catch below, like any error from the
                // batches.
                transaction.Commit();
            }
            catch (Exception e)
            {
                // Undoes every batch already run on this transaction, including the CREATE VIEW
                // and the ALTER TABLE statements, because SQL Server DDL is part of the
                // transaction. The database returns to its previous schema and version row, so
                // this build can be attempted again from the same starting point.
                transaction.Rollback();
                // Passes the failure on to the caller after the rollback. The method does not log
                // or display the error itself; this exception is its only signal that the upgrade
                // to version 61 did not complete.
                throw (e);
            }
        }
    }
}
