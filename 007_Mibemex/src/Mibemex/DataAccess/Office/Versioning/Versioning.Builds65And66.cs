/*
 * Applies two database upgrade steps: one redefines the visit summary view and one reworks the
 * office column and foreign key on the report options table. Both methods follow the same pattern.
 * Each opens a local transaction on the connection it is given and runs its schema batch inside
 * that transaction. It then stamps DatabaseVersion with its version number through the same
 * command and commits. Because the schema change and the version stamp share one transaction, a
 * failure in either rolls both back, the exception is rethrown, and the stored version keeps its
 * earlier value.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {

        /// <summary>
        /// Replaces the body of v_VisitSummaries and records version 65. The connection must
        /// already be open and must have no transaction pending, because BeginTransaction throws
        /// otherwise. ALTER VIEW fails if the view does not exist yet. That failure reaches the
        /// catch block and is rethrown after rollback.
        /// </summary>
        private void build65(SqlConnection connection)
        {
            // While a local transaction is pending, SqlClient refuses to run a command on this
            // connection unless the command carries the transaction. For that reason the command
            // below is built with it. Its CommandText is swapped later rather than a new command
            // being created.
            SqlTransaction cloud = connection.BeginTransaction();

            // The view yields one row per VisitMaster row. Every other table is left joined, so a
            // visit with no final, patient or provider rows still appears, with nulls in those
            // columns. Person names become "Last, First", or whichever part is non-empty, or ''
            // when both are empty. Var uses the stored variance. When the stored variance is null
            // or empty, it is '0' if the provider and reviewer codes match and 'WC' if they
            // differ. Each child table is grouped by VisitID, and a correlated FOR XML subquery
            // packs all of that visit's rows into one XML fragment column. ParentVisitID comes
            // from the visit whose ChildVisitID points back at this one.
            string cmd = @"ALTER VIEW [dbo].[v_VisitSummaries] AS
                            --XML Sections must do COALESCE on nullable fields for an element tag to be returned

                            SELECT vm.PatientID as 'Pat. ID',
                            CASE WHEN(p.LastName is null or p.LastName = '') and(p.FirstName is null or p.FirstName = '') THEN ''
                            WHEN(p.LastName is null or p.LastName = '') THEN p.FirstName
                            WHEN(p.FirstName is null or p.FirstName = '') THEN p.LastName
                            ELSE p.LastName + ', ' + p.FirstName END as Patient,
                            vm.UserID as ReviewerID,
                            CASE WHEN(u.LastName is null or u.LastName = '') and(u.FirstName is null or u.FirstName = '') THEN ''
                            WHEN(u.LastName is null or u.LastName = '') THEN u.FirstName--breaking this out is faster than nested case statements
                            WHEN(u.FirstName is null or u.FirstName = '') THEN u.LastName
                            ELSE u.LastName + ', ' + u.FirstName END as Reviewer,
                            COALESCE(vm.VisitDate, 01 / 01 / 0001) as 'Visit Dt.', COALESCE(vm.AuditDate, 01 / 01 / 0001) as 'Audit Dt.',
                            pa.ProviderID as 'ProviderID',
                            CASE WHEN(pa.LastName is null or pa.LastName = '') and(pa.FirstName is null or pa.FirstName = '') THEN ''
                            WHEN(pa.LastName is null or pa.LastName = '') THEN pa.FirstName
                            WHEN(pa.FirstName is null or pa.FirstName = '') THEN pa.LastName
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
                            --Diff calculated in Mibemex - (ProviderFee - ReviewerFee) - based on preference value useOtherServices in Fees and RVUs
                            r.ResidentID,
                            CASE WHEN(r.LastName is null or r.LastName = '') and(r.FirstName is null or r.FirstName = '') THEN ''
                            WHEN(r.LastName is null or r.LastName = '') THEN r.FirstName
                            WHEN(r.FirstName is null or r.FirstName = '') THEN r.LastName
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
                            CASE WHEN(pr.LastName is null or pr.LastName = '') and(pr.FirstName is null or pr.FirstName = '') THEN ''
                            WHEN(pr.LastName is null or pr.LastName = '') THEN pr.FirstName
                            WHEN(pr.FirstName is null or pr.FirstName = '') THEN pr.LastName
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
                            CASE WHEN vm.RevisionDate is null THEN COALESCE(vm.AuditDate, 01 / 01 / 0001) ELSE vm.RevisionDate END as 'Revision Dt.',
                            vm.Revision,
                            vm.ChildVisitID as 'ChildVisitID',
                            parentVM.VisitID as ParentVisitID,
                            vm.FeeConversionFactor,
                            vf.isNeonatalTransport as 'IsTransportingNeonate',
                            vf.isHypothermic as 'isHypothermic',
                            vf.DaysHypothermic,
                            vf.TimeBased,
                            vf.MDMRequired,
                            vf.Area,
                            vf.PsychTime,
                            vf.ProlongedTime as 'ProlongedFaceToFace',
                            vf.CounselingTime,
                            vf.FaceToFaceTime,
                            vf.VisitID as 'VisitMasterID',
                            vm.Deleted,
                            vm.Archive,
                            vm.Notes,
                            COALESCE(ProcsAndDxs.procXML, '<table></table>') as 'Procedures',
                            COALESCE(VNoteMacros.xml, '') as 'issuesAndRecommendations',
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
                            left join(SELECT VisitID, ChildVisitID FROM VisitMaster WHERE ChildVisitID is not null) as parentVM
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
                            left join(SELECT DocumentID, DocumentName FROM Documents WHERE DocumentParentID is not null) as ad --can only be used in visit if audited document.
                            on vm.AuditedDocumentID = ad.DocumentID
                            left join
                            (SELECT VisitID,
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
                              (SELECT a.VisitID, a.Provider, a.Ordinal, a.ProcedureCode,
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
                                 --ORDER BY b.DiagnosisOrdinal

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
                              FOR XML PATH('row'), ROOT('table')
                              ) as procXML
                              FROM VisitProcedures as a
                              GROUP BY VisitID
                            ) as ProcsAndDxs
                            on vm.VisitID = ProcsAndDxs.VisitID
                            left join
                            (
                                select* FROM ( --this is for the grouping.

                                    SELECT VisitID,
                                    (
                                        select* from ( --needs this to not complain about not being able to call FOR XML in subqueries and such..
                                        SELECT 1 AS Tag,
    				                        0 AS Parent,
                                            nm1.NoteMacroID AS [row!1!NoteMacroID!element],
                                            COALESCE(nm1.MacroTypeID, -1)    AS[row!1!macroType!element],
    				                        nm1.MacroName AS[row!1!macroName!CDATA],
                                            COALESCE(nm1.MacroContents, '')	 AS[row!1!macroContents!CDATA],
    				                        COALESCE(nm1.MacroPointValue, 0) AS[row!1!MacroPointValue!element]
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
                            left join VisitHistoryLevels as vhl
                            on vhl.VisitID = vm.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
    	                        COALESCE(historyElementValue, '') as 'historyElementValue',
    	                        HistoryItemID as 'HistoryItemID'
                              FROM VisitHistory as b
                              where a.VisitID = b.VisitID
                              FOR XML PATH('row'), ROOT('table')
                              ) as rowXML
                              FROM VisitHistory as a
                              GROUP BY VisitID
                            ) as HistoryElements
                            on vm.VisitID = HistoryElements.VisitID
                            left join VisitHistoryUnobtainable as vhu
                            on vhu.VisitID = vm.VisitID
                            left join
                            (SELECT VisitID,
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
                            (SELECT VisitID,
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
                              FOR XML PATH('CMSDecision')
                              ) as rowXML
                              FROM VisitCMSDecision as a
                              GROUP BY VisitID
                            ) as CMSDecisionElements
                            on vm.VisitID = CMSDecisionElements.VisitID
                            left join
                            (SELECT VisitID,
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
                              FOR XML PATH('TrailblazerDecision')
                              ) as rowXML
                              FROM VisitTrailblazerDecision as a
                              GROUP BY VisitID
                            ) as TrailblazerDecisionElements
                            on vm.VisitID = TrailblazerDecisionElements.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
                                QuestionNumber as 'QuestionNumber',
                                COALESCE([Continue], '') as 'Continue'
                              FROM VisitConsult as b
                              where a.VisitID = b.VisitID
                              --ORDER BY b.QuestionNumber
                              FOR XML PATH ('row'), ROOT('table')
                              ) as rowXML
                              FROM VisitConsult as a
                              GROUP BY VisitID
                            ) as ConsultQuestions
                            on vm.VisitID = ConsultQuestions.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
                                QuestionNumber as 'QuestionNumber',
                                COALESCE([Continue], '') as 'Continue'
                              FROM VisitIncidentTo as b
                              where a.VisitID = b.VisitID
                              --ORDER BY b.QuestionNumber
                              FOR XML PATH ('row'), ROOT('table')
                              ) as rowXML
                              FROM VisitIncidentTo as a
                              GROUP BY VisitID
                            ) as IncidentToQuestions
                            on vm.VisitID = IncidentToQuestions.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
                                QuestionNumber as 'QuestionNumber',
                                Selection as 'Selection'
                              FROM VisitMedicalNecessity as b
                              where a.VisitID = b.VisitID
                              --ORDER BY b.QuestionNumber
                              FOR XML PATH ('row'), ROOT('table')
                              ) as rowXML
                              FROM VisitMedicalNecessity as a
                              GROUP BY VisitID
                            ) as MedicalNecessityQuestions
                            on vm.VisitID = MedicalNecessityQuestions.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
                                QuestionNumber as 'QuestionNumber',
                                QuestionTypeID as 'QuestionTypeID',
                                COALESCE([Continue], '') as 'Continue'
                              FROM VisitOtherQuestions as b
                              where a.VisitID = b.VisitID
                              --ORDER BY b.QuestionNumber
                              FOR XML PATH ('row'), ROOT('table')
                              ) as rowXML
                              FROM VisitOtherQuestions as a
                              GROUP BY VisitID
                            ) as OtherQuestions
                            on vm.VisitID = OtherQuestions.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
                                QuestionNumber as 'QuestionNumber',
                                COALESCE([Continue], '') as 'Continue'
                              FROM VisitPreventiveSplitVisit as b
                              where a.VisitID = b.VisitID
                              --ORDER BY b.QuestionNumber
                              FOR XML PATH ('row'), ROOT('table')
                              ) as rowXML
                              FROM VisitPreventiveSplitVisit as a
                              GROUP BY VisitID
                            ) as PreventiveSplitVisitQuestions
                            on vm.VisitID = PreventiveSplitVisitQuestions.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
                                QuestionNumber as 'QuestionNumber',
                                COALESCE([Continue], '') as 'Continue'
                              FROM VisitTeachingPhysician as b
                              where a.VisitID = b.VisitID
                              --ORDER BY b.QuestionNumber
                              FOR XML PATH ('row'), ROOT('table')
                              ) as rowXML
                              FROM VisitTeachingPhysician as a
                              GROUP BY VisitID
                            ) as TeachingPhysicianQuestions
                            on vm.VisitID = TeachingPhysicianQuestions.VisitID
                            left join
                            (SELECT VisitID,
                              (SELECT
                                VisitID as 'VisitID',
                                QuestionNumber as 'QuestionNumber',
                                COALESCE([Continue], '') as 'Continue'
                              FROM VisitWelcomeToMedicare as b
                              where a.VisitID = b.VisitID
                              --ORDER BY b.QuestionNumber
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
                                            left join
                                            (
                                                SELECT PageID,
                                                (
                                                    SELECT DocumentID as 'DocumentID', PageID as 'PageID', PointID as 'PointID', ElementTypeID as 'ElementTypeID', ElementCategoryID as 'ElementCategoryID', ElementID as 'ElementID', StartX as 'StartX', StartY as 'StartY', EndX as 'EndX', EndY as 'EndY', Note as 'Note', COALESCE(OtherGUID, '') as 'OtherGUID', Ordinal as 'Ordinal'
    						                        FROM Points as points1
                                                    WHERE points1.PageID = points2.PageID
                                                    --ORDER BY StartY, StartX, ElementTypeID, ElementCategoryID, ElementID, Ordinal

                                                    FOR XML PATH('Point'), TYPE
    					                        )as rowXML
                                                FROM Points as points2
                                                GROUP BY PageID
    				                        ) as pagePoints
                                            on pagePoints.PageID = p1.PageID
                                            WHERE p1.DocumentID = p2.DocumentID AND p1.DocumentID = a.DocumentID
                                            --ORDER BY PageNumber

                                            FOR XML PATH('Page'), TYPE
    				                        ) as rowXML
                                        FROM Pages as p2
                                        GROUP BY DocumentID
    			                        ) as DocPages
                                    on DocPages.DocumentID = b.DocumentID
                                    where a.DocumentID = b.DocumentID
                                    AND b.DocumentParentID is not null --must be an Audited Document to be used in a visit

                                    FOR XML PATH('Document'), TYPE
    		                        ) as rowXML
                                FROM Documents as a
                                WHERE a.DocumentParentID is not null
    	                        GROUP BY DocumentID
                            ) as DocumentData
                            on DocumentData.DocumentID = vm.AuditedDocumentID";

            // The try covers both the view change and the version stamp, so a failure in either
            // path ends at the same rollback.
            try
            {
                // The command is bound to both the connection and the pending transaction, so the
                // view change only becomes permanent when Commit runs.
                SqlCommand query = new SqlCommand(cmd, connection, cloud);
                // SQL Server requires ALTER VIEW to be the only statement in its batch. That is
                // why the version update goes out as a separate execution instead of being
                // appended to this text. For DDL the returned row count is -1 and is not used.
                query.ExecuteNonQuery();

                // Reusing the same command keeps its connection and transaction. The UPDATE has no
                // WHERE clause, so every row in DatabaseVersion takes Version '65' and SubVersion
                // '0'. If the table is empty, nothing is stamped and no error is raised. The
                // values are written as string literals.
                query.CommandText = "UPDATE DatabaseVersion SET Version='65', SubVersion='0';";
                // This executes inside the same transaction as the view change. If it throws, the
                // already-run ALTER VIEW is undone with it, because SQL Server DDL is
                // transactional.
                query.ExecuteNonQuery();

                // Commit makes the new view and the version stamp visible together. If Commit
                // itself throws, control passes to the catch below.
                cloud.Commit();
            }
            catch (Exception x)
            {
                // The rollback restores the previous view definition and leaves the stored version
                // at its earlier value.
                cloud.Rollback();
                // The caught exception object is rethrown, so the caller learns that build 65 did
                // not apply.
                throw x;
            }
        }
        /// <summary>
        /// Changes ReportOptions.OfficeID to a nullable VARCHAR(50) that keeps its existing
        /// collation, re-links it to Offices, and records version 66. It has the same
        /// open-connection and no-pending-transaction requirements as build65.
        /// </summary>
        private void build66(SqlConnection connection)
        {
            // Every command in this method must carry this transaction for SqlClient to run it on
            // the connection.
            SqlTransaction cloud = connection.BeginTransaction();

            // A constraint on the column blocks ALTER COLUMN, so the constraint is found by name
            // in INFORMATION_SCHEMA and dropped. DROP CONSTRAINT does not accept a variable, which
            // is why it runs through EXEC with the name concatenated in. The collation is read
            // first and reapplied, so the type change does not switch the column to the database
            // default. When no collation is found, the fixed fallback is used. The new foreign key
            // is added without a name, so SQL Server generates one. WITH CHECK validates existing
            // rows: one OfficeID missing from Offices fails the batch. NULL OfficeIDs pass the
            // check.
            string cmd = @"DECLARE @Collation VARCHAR(200);
                           DECLARE @Constraint VARCHAR(200);
                           SELECT @Constraint = c.CONSTRAINT_NAME FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE c where c.TABLE_NAME = 'ReportOptions' and c.COLUMN_NAME = 'OfficeID';
                           SELECT @Collation = c.COLLATION_NAME FROM INFORMATION_SCHEMA.COLUMNS c where c.TABLE_NAME = 'ReportOptions' and c.COLUMN_NAME = 'OfficeID';
                           
                           IF @Constraint is not null
                           BEGIN
                           EXEC('ALTER TABLE ReportOptions DROP CONSTRAINT '+ @Constraint);
                           END
                           IF @Collation is null
                           BEGIN
                           SET @Collation = 'SQL_Latin1_General_CP1_CS_AS';
                           END
                           EXEC('ALTER TABLE ReportOptions ALTER COLUMN OfficeID VARCHAR(50) COLLATE ' + @Collation + ' NULL');
                           ALTER TABLE ReportOptions WITH CHECK ADD FOREIGN KEY (OfficeID) REFERENCES [dbo].[Offices] ([OfficeID]);";

            // A failure anywhere in the batch or in the version update leads to the rollback
            // below, so the dropped constraint and the altered column are restored together.
            try
            {
                // All of the statements go in one command because the DECLAREd variables only live
                // for the batch they are declared in. Splitting the text across executions would
                // lose @Constraint and @Collation.
                SqlCommand query = new SqlCommand(cmd, connection, cloud);
                // If the ADD FOREIGN KEY step fails, the exception surfaces here. Any row whose
                // OfficeID has no match in Offices causes that failure.
                query.ExecuteNonQuery();

                // Like the version-65 stamp, this unfiltered UPDATE overwrites every
                // DatabaseVersion row, here with '66' and '0'.
                query.CommandText = "UPDATE DatabaseVersion SET Version='66', SubVersion='0';";
                // The stamp runs in the same transaction, so version 66 is recorded only if the
                // column and key changes are committed with it.
                query.ExecuteNonQuery();

                // Commit makes the new column definition, the new foreign key and the version
                // stamp permanent in one step.
                cloud.Commit();
            }
            catch (Exception x)
            {
                // The rollback brings back the original constraint and column type, and leaves the
                // version at its earlier value.
                cloud.Rollback();
                // The same exception object is passed up, so the caller sees that build 66 was not
                // applied.
                throw x;
            }
        }
    }
}
