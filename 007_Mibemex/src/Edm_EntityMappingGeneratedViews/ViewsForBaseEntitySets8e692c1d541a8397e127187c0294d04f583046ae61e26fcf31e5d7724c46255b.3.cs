/*
 * Supplies Entity Framework 6 with prebuilt mapping views, one per entity set, so the framework
 * does not have to build these views from the mapping when it first uses the model. Each private
 * static GetViewNN method returns a new DbMappingView holding a fixed Entity SQL query, and the
 * methods share no state, so they can be called in any order. Every query has the same shape: an
 * inner SELECT reads all rows of an efOffice entity set and renames each property to a
 * Type_Property alias. An outer SELECT VALUE then passes those aliases by position to the
 * constructor of the matching CodeFirstDatabaseSchema type.
 */
namespace Edm_EntityMappingGeneratedViews {
    using System.Data.Entity.Infrastructure.MappingViews;
    
    internal sealed partial class ViewsForBaseEntitySets8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b : DbMappingViewCache {
        /// <summary>
        /// Builds the view for VisitCMSDecision: 17 properties, VisitID first, copied one to one
        /// from efOffice.VisitCMSDecision. There is no WHERE clause, so each source row yields
        /// exactly one constructed instance, and an empty source set yields an empty result rather
        /// than an error.
        /// </summary>
        private static DbMappingView GetView33() {
            // Constructor arguments are matched by position, not by alias name, so the 17 T1
            // references must keep the order of the type's properties. For example, swapping
            // EstablishedImproved and EstablishedFailing here would silently store each value in
            // the other property. The text after -- is an Entity SQL comment that ends at the
            // newline, so the constructor must stay on the following line.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitCMSDecision
        [CodeFirstDatabaseSchema.VisitCMSDecision](T1.VisitCMSDecision_VisitID, T1.VisitCMSDecision_NumberOfDiagnosis, T1.VisitCMSDecision_EstablishedImproved, T1.VisitCMSDecision_EstablishedFailing, T1.VisitCMSDecision_NewNoAdditionalWork, T1.VisitCMSDecision_NewAdditionalWork, T1.VisitCMSDecision_ReviewLabTests, T1.VisitCMSDecision_ReviewRadiology, T1.VisitCMSDecision_ReviewMedicine, T1.VisitCMSDecision_DiscussTests, T1.VisitCMSDecision_IndependentReview, T1.VisitCMSDecision_DiscussOldRecords, T1.VisitCMSDecision_ReviewOldRecords, T1.VisitCMSDecision_Risk, T1.VisitCMSDecision_OptionLevel, T1.VisitCMSDecision_DataLevel, T1.VisitCMSDecision_RiskLevel)
    FROM (
        SELECT 
            T.VisitID AS VisitCMSDecision_VisitID, 
            T.NumberOfDiagnosis AS VisitCMSDecision_NumberOfDiagnosis, 
            T.EstablishedImproved AS VisitCMSDecision_EstablishedImproved, 
            T.EstablishedFailing AS VisitCMSDecision_EstablishedFailing, 
            T.NewNoAdditionalWork AS VisitCMSDecision_NewNoAdditionalWork, 
            T.NewAdditionalWork AS VisitCMSDecision_NewAdditionalWork, 
            T.ReviewLabTests AS VisitCMSDecision_ReviewLabTests, 
            T.ReviewRadiology AS VisitCMSDecision_ReviewRadiology, 
            T.ReviewMedicine AS VisitCMSDecision_ReviewMedicine, 
            T.DiscussTests AS VisitCMSDecision_DiscussTests, 
            T.IndependentReview AS VisitCMSDecision_IndependentReview, 
            T.DiscussOldRecords AS VisitCMSDecision_DiscussOldRecords, 
            T.ReviewOldRecords AS VisitCMSDecision_ReviewOldRecords, 
            T.Risk AS VisitCMSDecision_Risk, 
            T.OptionLevel AS VisitCMSDecision_OptionLevel, 
            T.DataLevel AS VisitCMSDecision_DataLevel, 
            T.RiskLevel AS VisitCMSDecision_RiskLevel, 
            True AS _from0
        FROM efOffice.VisitCMSDecision AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitConsult view from three properties: VisitID, QuestionNumber and
        /// Continue. GetView42, GetView45, GetView46 and GetView48 use exactly this shape for other
        /// sets, so a change to this pattern usually needs the same change in all five.
        /// </summary>
        private static DbMappingView GetView34() {
            // Every property appears three times: as T.Name in the inner SELECT, as the Type_Name
            // alias, and as T1.alias in the constructor. Renaming a property means editing all
            // three places. The constant _from0 column is not passed to the constructor, so it
            // never reaches the built instance.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitConsult
        [CodeFirstDatabaseSchema.VisitConsult](T1.VisitConsult_VisitID, T1.VisitConsult_QuestionNumber, T1.VisitConsult_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitConsult_VisitID, 
            T.QuestionNumber AS VisitConsult_QuestionNumber, 
            T.Continue AS VisitConsult_Continue, 
            True AS _from0
        FROM efOffice.VisitConsult AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitDiagnosis view with eight properties. Ordinal and DiagnosisOrdinal are
        /// separate columns, and each is copied through under its own alias.
        /// </summary>
        private static DbMappingView GetView35() {
            // The verbatim string keeps its line breaks as part of the query text, which is what
            // lets the -- comment end cleanly. Any double quote inside would have to be written
            // twice.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitDiagnosis
        [CodeFirstDatabaseSchema.VisitDiagnosis](T1.VisitDiagnosis_VisitID, T1.VisitDiagnosis_Provider, T1.VisitDiagnosis_Ordinal, T1.VisitDiagnosis_ProcedureCode, T1.VisitDiagnosis_DiagnosisCode, T1.VisitDiagnosis_DiagnosisOrdinal, T1.VisitDiagnosis_DiagnosisDescription, T1.VisitDiagnosis_Version)
    FROM (
        SELECT 
            T.VisitID AS VisitDiagnosis_VisitID, 
            T.Provider AS VisitDiagnosis_Provider, 
            T.Ordinal AS VisitDiagnosis_Ordinal, 
            T.ProcedureCode AS VisitDiagnosis_ProcedureCode, 
            T.DiagnosisCode AS VisitDiagnosis_DiagnosisCode, 
            T.DiagnosisOrdinal AS VisitDiagnosis_DiagnosisOrdinal, 
            T.DiagnosisDescription AS VisitDiagnosis_DiagnosisDescription, 
            T.Version AS VisitDiagnosis_Version, 
            True AS _from0
        FROM efOffice.VisitDiagnosis AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitProcedures view with ten properties. The lowercase names modifier and
        /// fee keep their exact spelling in the source reference, the alias and the constructor
        /// reference, so all three must change together if the property is renamed.
        /// </summary>
        private static DbMappingView GetView36() {
            // The ten constructor arguments follow the inner list position for position: Code is
            // fourth in both, and SingleProcedure is tenth in both.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitProcedures
        [CodeFirstDatabaseSchema.VisitProcedures](T1.VisitProcedures_VisitID, T1.VisitProcedures_Provider, T1.VisitProcedures_Ordinal, T1.VisitProcedures_Code, T1.VisitProcedures_Description, T1.VisitProcedures_modifier, T1.VisitProcedures_fee, T1.VisitProcedures_RVU, T1.VisitProcedures_Units, T1.VisitProcedures_SingleProcedure)
    FROM (
        SELECT 
            T.VisitID AS VisitProcedures_VisitID, 
            T.Provider AS VisitProcedures_Provider, 
            T.Ordinal AS VisitProcedures_Ordinal, 
            T.Code AS VisitProcedures_Code, 
            T.Description AS VisitProcedures_Description, 
            T.modifier AS VisitProcedures_modifier, 
            T.fee AS VisitProcedures_fee, 
            T.RVU AS VisitProcedures_RVU, 
            T.Units AS VisitProcedures_Units, 
            T.SingleProcedure AS VisitProcedures_SingleProcedure, 
            True AS _from0
        FROM efOffice.VisitProcedures AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitExamElements view. Its three properties are all identifiers (VisitID,
        /// ExamTypeID and ExamElementID), copied without any conversion.
        /// </summary>
        private static DbMappingView GetView37() {
            // As in the other views, each constructor argument is a T1 column alias rather than a
            // T column, because the outer query only sees the renamed inner columns.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitExamElements
        [CodeFirstDatabaseSchema.VisitExamElements](T1.VisitExamElements_VisitID, T1.VisitExamElements_ExamTypeID, T1.VisitExamElements_ExamElementID)
    FROM (
        SELECT 
            T.VisitID AS VisitExamElements_VisitID, 
            T.ExamTypeID AS VisitExamElements_ExamTypeID, 
            T.ExamElementID AS VisitExamElements_ExamElementID, 
            True AS _from0
        FROM efOffice.VisitExamElements AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitFinal view, the widest in this file at 32 properties, covering times,
        /// codes, modifiers, levels and totals for a visit.
        /// </summary>
        private static DbMappingView GetView38() {
            // To add a property, insert it into the inner SELECT and the constructor list at the
            // same position as the type defines it. For example, ProlongedClinicalStaffTime is
            // 32nd in both lists. Putting a new entry at the end of one list but not the other
            // shifts every following value into the wrong property.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitFinal
        [CodeFirstDatabaseSchema.VisitFinal](T1.VisitFinal_VisitID, T1.VisitFinal_FaceToFaceTime, T1.VisitFinal_CounselingTime, T1.VisitFinal_ProviderCode, T1.VisitFinal_ProviderModifiers, T1.VisitFinal_UserCode, T1.VisitFinal_UserModifiers, T1.VisitFinal_FeeScheduleID, T1.VisitFinal_Variance, T1.VisitFinal_HistoryLevel, T1.VisitFinal_ExamTypeID, T1.VisitFinal_ExamLevel, T1.VisitFinal_DecisionTypeID, T1.VisitFinal_DecisionLevel, T1.VisitFinal_DC, T1.VisitFinal_PsychTime, T1.VisitFinal_ProlongedTime, T1.VisitFinal_isNeonatalTransport, T1.VisitFinal_isHypothermic, T1.VisitFinal_DaysHypothermic, T1.VisitFinal_Area, T1.VisitFinal_ProcedureTotal, T1.VisitFinal_ProcedureAccurate, T1.VisitFinal_DiagnosisTotal, T1.VisitFinal_DiagnosisAccurate, T1.VisitFinal_TimeBased, T1.VisitFinal_HistoryTypeID, T1.VisitFinal_MDMRequired, T1.VisitFinal_PreferTime, T1.VisitFinal_MultipleHPI, T1.VisitFinal_ClinicalStaffTime, T1.VisitFinal_ProlongedClinicalStaffTime)
    FROM (
        SELECT 
            T.VisitID AS VisitFinal_VisitID, 
            T.FaceToFaceTime AS VisitFinal_FaceToFaceTime, 
            T.CounselingTime AS VisitFinal_CounselingTime, 
            T.ProviderCode AS VisitFinal_ProviderCode, 
            T.ProviderModifiers AS VisitFinal_ProviderModifiers, 
            T.UserCode AS VisitFinal_UserCode, 
            T.UserModifiers AS VisitFinal_UserModifiers, 
            T.FeeScheduleID AS VisitFinal_FeeScheduleID, 
            T.Variance AS VisitFinal_Variance, 
            T.HistoryLevel AS VisitFinal_HistoryLevel, 
            T.ExamTypeID AS VisitFinal_ExamTypeID, 
            T.ExamLevel AS VisitFinal_ExamLevel, 
            T.DecisionTypeID AS VisitFinal_DecisionTypeID, 
            T.DecisionLevel AS VisitFinal_DecisionLevel, 
            T.DC AS VisitFinal_DC, 
            T.PsychTime AS VisitFinal_PsychTime, 
            T.ProlongedTime AS VisitFinal_ProlongedTime, 
            T.isNeonatalTransport AS VisitFinal_isNeonatalTransport, 
            T.isHypothermic AS VisitFinal_isHypothermic, 
            T.DaysHypothermic AS VisitFinal_DaysHypothermic, 
            T.Area AS VisitFinal_Area, 
            T.ProcedureTotal AS VisitFinal_ProcedureTotal, 
            T.ProcedureAccurate AS VisitFinal_ProcedureAccurate, 
            T.DiagnosisTotal AS VisitFinal_DiagnosisTotal, 
            T.DiagnosisAccurate AS VisitFinal_DiagnosisAccurate, 
            T.TimeBased AS VisitFinal_TimeBased, 
            T.HistoryTypeID AS VisitFinal_HistoryTypeID, 
            T.MDMRequired AS VisitFinal_MDMRequired, 
            T.PreferTime AS VisitFinal_PreferTime, 
            T.MultipleHPI AS VisitFinal_MultipleHPI, 
            T.ClinicalStaffTime AS VisitFinal_ClinicalStaffTime, 
            T.ProlongedClinicalStaffTime AS VisitFinal_ProlongedClinicalStaffTime, 
            True AS _from0
        FROM efOffice.VisitFinal AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitHistory view from VisitID, HistoryItemID and historyElementValue. The
        /// lowercase first letter of historyElementValue is kept in all three references.
        /// </summary>
        private static DbMappingView GetView39() {
            // The inner query adds no filter or join, so the view returns each history row as one
            // VisitHistory instance.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitHistory
        [CodeFirstDatabaseSchema.VisitHistory](T1.VisitHistory_VisitID, T1.VisitHistory_HistoryItemID, T1.VisitHistory_historyElementValue)
    FROM (
        SELECT 
            T.VisitID AS VisitHistory_VisitID, 
            T.HistoryItemID AS VisitHistory_HistoryItemID, 
            T.historyElementValue AS VisitHistory_historyElementValue, 
            True AS _from0
        FROM efOffice.VisitHistory AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitHistoryLevels view: VisitID plus the three level columns HPILevel,
        /// ROSLevel and PFSHLevel, in that order.
        /// </summary>
        private static DbMappingView GetView40() {
            // The constructor takes four arguments in the same order as the inner SELECT, so
            // reordering the level columns in one list alone would mix their values.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitHistoryLevels
        [CodeFirstDatabaseSchema.VisitHistoryLevels](T1.VisitHistoryLevels_VisitID, T1.VisitHistoryLevels_HPILevel, T1.VisitHistoryLevels_ROSLevel, T1.VisitHistoryLevels_PFSHLevel)
    FROM (
        SELECT 
            T.VisitID AS VisitHistoryLevels_VisitID, 
            T.HPILevel AS VisitHistoryLevels_HPILevel, 
            T.ROSLevel AS VisitHistoryLevels_ROSLevel, 
            T.PFSHLevel AS VisitHistoryLevels_PFSHLevel, 
            True AS _from0
        FROM efOffice.VisitHistoryLevels AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitHistoryUnobtainable view from VisitID, HistoryUnobtainableLevel and
        /// HistoryUnobtainableReason.
        /// </summary>
        private static DbMappingView GetView41() {
            // Only the three property columns are passed on; the constant _from0 column stays
            // inside the inner query.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitHistoryUnobtainable
        [CodeFirstDatabaseSchema.VisitHistoryUnobtainable](T1.VisitHistoryUnobtainable_VisitID, T1.VisitHistoryUnobtainable_HistoryUnobtainableLevel, T1.VisitHistoryUnobtainable_HistoryUnobtainableReason)
    FROM (
        SELECT 
            T.VisitID AS VisitHistoryUnobtainable_VisitID, 
            T.HistoryUnobtainableLevel AS VisitHistoryUnobtainable_HistoryUnobtainableLevel, 
            T.HistoryUnobtainableReason AS VisitHistoryUnobtainable_HistoryUnobtainableReason, 
            True AS _from0
        FROM efOffice.VisitHistoryUnobtainable AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitIncidentTo view with the same three-property shape as VisitConsult:
        /// VisitID, QuestionNumber and Continue.
        /// </summary>
        private static DbMappingView GetView42() {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitIncidentTo
        [CodeFirstDatabaseSchema.VisitIncidentTo](T1.VisitIncidentTo_VisitID, T1.VisitIncidentTo_QuestionNumber, T1.VisitIncidentTo_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitIncidentTo_VisitID, 
            T.QuestionNumber AS VisitIncidentTo_QuestionNumber, 
            T.Continue AS VisitIncidentTo_Continue, 
            True AS _from0
        FROM efOffice.VisitIncidentTo AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitMedicalNecessity view. It matches the question-per-visit shape of
        /// VisitConsult, except that its third property is Selection instead of Continue.
        /// </summary>
        private static DbMappingView GetView43() {
            // Selection occupies the third position in both lists, where the sibling views have
            // Continue, so the alias suffix must be Selection here.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitMedicalNecessity
        [CodeFirstDatabaseSchema.VisitMedicalNecessity](T1.VisitMedicalNecessity_VisitID, T1.VisitMedicalNecessity_QuestionNumber, T1.VisitMedicalNecessity_Selection)
    FROM (
        SELECT 
            T.VisitID AS VisitMedicalNecessity_VisitID, 
            T.QuestionNumber AS VisitMedicalNecessity_QuestionNumber, 
            T.Selection AS VisitMedicalNecessity_Selection, 
            True AS _from0
        FROM efOffice.VisitMedicalNecessity AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitOtherQuestions view. It extends the question-per-visit shape with
        /// QuestionTypeID, placed second between VisitID and QuestionNumber, for four properties in
        /// all.
        /// </summary>
        private static DbMappingView GetView44() {
            // Because QuestionTypeID sits second, QuestionNumber and Continue move to positions
            // three and four, one later than in the three-property question views.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitOtherQuestions
        [CodeFirstDatabaseSchema.VisitOtherQuestions](T1.VisitOtherQuestions_VisitID, T1.VisitOtherQuestions_QuestionTypeID, T1.VisitOtherQuestions_QuestionNumber, T1.VisitOtherQuestions_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitOtherQuestions_VisitID, 
            T.QuestionTypeID AS VisitOtherQuestions_QuestionTypeID, 
            T.QuestionNumber AS VisitOtherQuestions_QuestionNumber, 
            T.Continue AS VisitOtherQuestions_Continue, 
            True AS _from0
        FROM efOffice.VisitOtherQuestions AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitPreventiveSplitVisit view with the three-property VisitID,
        /// QuestionNumber and Continue shape.
        /// </summary>
        private static DbMappingView GetView45() {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitPreventiveSplitVisit
        [CodeFirstDatabaseSchema.VisitPreventiveSplitVisit](T1.VisitPreventiveSplitVisit_VisitID, T1.VisitPreventiveSplitVisit_QuestionNumber, T1.VisitPreventiveSplitVisit_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitPreventiveSplitVisit_VisitID, 
            T.QuestionNumber AS VisitPreventiveSplitVisit_QuestionNumber, 
            T.Continue AS VisitPreventiveSplitVisit_Continue, 
            True AS _from0
        FROM efOffice.VisitPreventiveSplitVisit AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitTeachingPhysician view with the same three-property VisitID,
        /// QuestionNumber and Continue shape.
        /// </summary>
        private static DbMappingView GetView46() {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitTeachingPhysician
        [CodeFirstDatabaseSchema.VisitTeachingPhysician](T1.VisitTeachingPhysician_VisitID, T1.VisitTeachingPhysician_QuestionNumber, T1.VisitTeachingPhysician_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitTeachingPhysician_VisitID, 
            T.QuestionNumber AS VisitTeachingPhysician_QuestionNumber, 
            T.Continue AS VisitTeachingPhysician_Continue, 
            True AS _from0
        FROM efOffice.VisitTeachingPhysician AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitTrailblazerDecision view with 25 properties. The 13th,
        /// DiscussCaseManagement_Options, is the only alias in this file written in bracketed,
        /// dotted form instead of the usual Type_Property form.
        /// </summary>
        private static DbMappingView GetView47() {
            // The alias contains a dot, so Entity SQL requires it to be escaped in brackets both
            // where it is defined and where T1 reads it. Without brackets,
            // T1.VisitTrailblazerDecision.DiscussCaseManagement_Options would be parsed as a
            // member access on a VisitTrailblazerDecision member. Its position, 13th, must still
            // match in both lists.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitTrailblazerDecision
        [CodeFirstDatabaseSchema.VisitTrailblazerDecision](T1.VisitTrailblazerDecision_VisitID, T1.VisitTrailblazerDecision_ProblemsEvident, T1.VisitTrailblazerDecision_OpenProcedure, T1.VisitTrailblazerDecision_PhysicalTherapy, T1.VisitTrailblazerDecision_ClosedTreatment, T1.VisitTrailblazerDecision_IVFluids, T1.VisitTrailblazerDecision_ComplexInsulin, T1.VisitTrailblazerDecision_ConservativeMeasures, T1.VisitTrailblazerDecision_RadiationTherapy, T1.VisitTrailblazerDecision_JointInjection, T1.VisitTrailblazerDecision_PatientEducation, T1.VisitTrailblazerDecision_AdmitHospital, T1.[VisitTrailblazerDecision.DiscussCaseManagement_Options], T1.VisitTrailblazerDecision_Other, T1.VisitTrailblazerDecision_LabProcedures, T1.VisitTrailblazerDecision_RadiologyProcedures, T1.VisitTrailblazerDecision_MedicalProcedures, T1.VisitTrailblazerDecision_IndependentVisualizations, T1.VisitTrailblazerDecision_DiscussTestResults, T1.VisitTrailblazerDecision_DiscussCaseDataReviewed, T1.VisitTrailblazerDecision_PhysiologicMonitoring, T1.VisitTrailblazerDecision_OrderNoSummary, T1.VisitTrailblazerDecision_OrderSummary, T1.VisitTrailblazerDecision_DecisionProblems, T1.VisitTrailblazerDecision_DecisionRisk)
    FROM (
        SELECT 
            T.VisitID AS VisitTrailblazerDecision_VisitID, 
            T.ProblemsEvident AS VisitTrailblazerDecision_ProblemsEvident, 
            T.OpenProcedure AS VisitTrailblazerDecision_OpenProcedure, 
            T.PhysicalTherapy AS VisitTrailblazerDecision_PhysicalTherapy, 
            T.ClosedTreatment AS VisitTrailblazerDecision_ClosedTreatment, 
            T.IVFluids AS VisitTrailblazerDecision_IVFluids, 
            T.ComplexInsulin AS VisitTrailblazerDecision_ComplexInsulin, 
            T.ConservativeMeasures AS VisitTrailblazerDecision_ConservativeMeasures, 
            T.RadiationTherapy AS VisitTrailblazerDecision_RadiationTherapy, 
            T.JointInjection AS VisitTrailblazerDecision_JointInjection, 
            T.PatientEducation AS VisitTrailblazerDecision_PatientEducation, 
            T.AdmitHospital AS VisitTrailblazerDecision_AdmitHospital, 
            T.DiscussCaseManagement_Options AS [VisitTrailblazerDecision.DiscussCaseManagement_Options], 
            T.Other AS VisitTrailblazerDecision_Other, 
            T.LabProcedures AS VisitTrailblazerDecision_LabProcedures, 
            T.RadiologyProcedures AS VisitTrailblazerDecision_RadiologyProcedures, 
            T.MedicalProcedures AS VisitTrailblazerDecision_MedicalProcedures, 
            T.IndependentVisualizations AS VisitTrailblazerDecision_IndependentVisualizations, 
            T.DiscussTestResults AS VisitTrailblazerDecision_DiscussTestResults, 
            T.DiscussCaseDataReviewed AS VisitTrailblazerDecision_DiscussCaseDataReviewed, 
            T.PhysiologicMonitoring AS VisitTrailblazerDecision_PhysiologicMonitoring, 
            T.OrderNoSummary AS VisitTrailblazerDecision_OrderNoSummary, 
            T.OrderSummary AS VisitTrailblazerDecision_OrderSummary, 
            T.DecisionProblems AS VisitTrailblazerDecision_DecisionProblems, 
            T.DecisionRisk AS VisitTrailblazerDecision_DecisionRisk, 
            True AS _from0
        FROM efOffice.VisitTrailblazerDecision AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the VisitWelcomeToMedicare view with the three-property VisitID, QuestionNumber
        /// and Continue shape used by the other question views.
        /// </summary>
        private static DbMappingView GetView48() {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitWelcomeToMedicare
        [CodeFirstDatabaseSchema.VisitWelcomeToMedicare](T1.VisitWelcomeToMedicare_VisitID, T1.VisitWelcomeToMedicare_QuestionNumber, T1.VisitWelcomeToMedicare_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitWelcomeToMedicare_VisitID, 
            T.QuestionNumber AS VisitWelcomeToMedicare_QuestionNumber, 
            T.Continue AS VisitWelcomeToMedicare_Continue, 
            True AS _from0
        FROM efOffice.VisitWelcomeToMedicare AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the Modifiers view with six properties: ModifierID, Modifier, OfficeID,
        /// Description, Revision and RevisionDate.
        /// </summary>
        private static DbMappingView GetView49() {
            // Modifier and Modifiers_Modifier differ only by the type prefix, which the alias
            // scheme adds to every column, so the two names cannot clash.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Modifiers
        [CodeFirstDatabaseSchema.Modifiers](T1.Modifiers_ModifierID, T1.Modifiers_Modifier, T1.Modifiers_OfficeID, T1.Modifiers_Description, T1.Modifiers_Revision, T1.Modifiers_RevisionDate)
    FROM (
        SELECT 
            T.ModifierID AS Modifiers_ModifierID, 
            T.Modifier AS Modifiers_Modifier, 
            T.OfficeID AS Modifiers_OfficeID, 
            T.Description AS Modifiers_Description, 
            T.Revision AS Modifiers_Revision, 
            T.RevisionDate AS Modifiers_RevisionDate, 
            True AS _from0
        FROM efOffice.Modifiers AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the PointPreferences view with 21 properties. OfficeID and DepartmentID come
        /// first, then the five negative variance columns at positions 3 to 7 and the five positive
        /// ones at 8 to 12.
        /// </summary>
        private static DbMappingView GetView50() {
            // The numbered variance columns must stay in ascending order in both lists. Swapping
            // VarianceNegative2 and VarianceNegative3 in only one list would store each value
            // under the other number. PercentagesXML is the 21st and last argument.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing PointPreferences
        [CodeFirstDatabaseSchema.PointPreferences](T1.PointPreferences_OfficeID, T1.PointPreferences_DepartmentID, T1.PointPreferences_VarianceNegative1, T1.PointPreferences_VarianceNegative2, T1.PointPreferences_VarianceNegative3, T1.PointPreferences_VarianceNegative4, T1.PointPreferences_VarianceNegative5, T1.PointPreferences_VariancePositive1, T1.PointPreferences_VariancePositive2, T1.PointPreferences_VariancePositive3, T1.PointPreferences_VariancePositive4, T1.PointPreferences_VariancePositive5, T1.PointPreferences_VarianceWrongCategory, T1.PointPreferences_DiagnosisError, T1.PointPreferences_IndividualDiagnosis, T1.PointPreferences_ProcedureError, T1.PointPreferences_IndividualProcedure, T1.PointPreferences_IT, T1.PointPreferences_TP, T1.PointPreferences_DC, T1.PointPreferences_PercentagesXML)
    FROM (
        SELECT 
            T.OfficeID AS PointPreferences_OfficeID, 
            T.DepartmentID AS PointPreferences_DepartmentID, 
            T.VarianceNegative1 AS PointPreferences_VarianceNegative1, 
            T.VarianceNegative2 AS PointPreferences_VarianceNegative2, 
            T.VarianceNegative3 AS PointPreferences_VarianceNegative3, 
            T.VarianceNegative4 AS PointPreferences_VarianceNegative4, 
            T.VarianceNegative5 AS PointPreferences_VarianceNegative5, 
            T.VariancePositive1 AS PointPreferences_VariancePositive1, 
            T.VariancePositive2 AS PointPreferences_VariancePositive2, 
            T.VariancePositive3 AS PointPreferences_VariancePositive3, 
            T.VariancePositive4 AS PointPreferences_VariancePositive4, 
            T.VariancePositive5 AS PointPreferences_VariancePositive5, 
            T.VarianceWrongCategory AS PointPreferences_VarianceWrongCategory, 
            T.DiagnosisError AS PointPreferences_DiagnosisError, 
            T.IndividualDiagnosis AS PointPreferences_IndividualDiagnosis, 
            T.ProcedureError AS PointPreferences_ProcedureError, 
            T.IndividualProcedure AS PointPreferences_IndividualProcedure, 
            T.IT AS PointPreferences_IT, 
            T.TP AS PointPreferences_TP, 
            T.DC AS PointPreferences_DC, 
            T.PercentagesXML AS PointPreferences_PercentagesXML, 
            True AS _from0
        FROM efOffice.PointPreferences AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the RiskElements view with eight properties. The identifier columns
        /// RiskElementID, OfficeID, RiskCategoryID and RiskLevelID come first, followed by
        /// description, archive and revision columns.
        /// </summary>
        private static DbMappingView GetView51() {
            // As elsewhere, the eight constructor arguments mirror the inner SELECT order, with
            // RevisionDate last in both lists.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing RiskElements
        [CodeFirstDatabaseSchema.RiskElements](T1.RiskElements_RiskElementID, T1.RiskElements_OfficeID, T1.RiskElements_RiskCategoryID, T1.RiskElements_RiskLevelID, T1.RiskElements_RiskDescription, T1.RiskElements_Archive, T1.RiskElements_Revision, T1.RiskElements_RevisionDate)
    FROM (
        SELECT 
            T.RiskElementID AS RiskElements_RiskElementID, 
            T.OfficeID AS RiskElements_OfficeID, 
            T.RiskCategoryID AS RiskElements_RiskCategoryID, 
            T.RiskLevelID AS RiskElements_RiskLevelID, 
            T.RiskDescription AS RiskElements_RiskDescription, 
            T.Archive AS RiskElements_Archive, 
            T.Revision AS RiskElements_Revision, 
            T.RevisionDate AS RiskElements_RevisionDate, 
            True AS _from0
        FROM efOffice.RiskElements AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the UserOffices view from UserID, OfficeID, Visible, LastSeen and LoggedIn,
        /// copying every row of efOffice.UserOffices unchanged.
        /// </summary>
        private static DbMappingView GetView52() {
            // The five constructor arguments follow the inner list exactly, so LastSeen stays
            // fourth and LoggedIn stays fifth in both places.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing UserOffices
        [CodeFirstDatabaseSchema.UserOffices](T1.UserOffices_UserID, T1.UserOffices_OfficeID, T1.UserOffices_Visible, T1.UserOffices_LastSeen, T1.UserOffices_LoggedIn)
    FROM (
        SELECT 
            T.UserID AS UserOffices_UserID, 
            T.OfficeID AS UserOffices_OfficeID, 
            T.Visible AS UserOffices_Visible, 
            T.LastSeen AS UserOffices_LastSeen, 
            T.LoggedIn AS UserOffices_LoggedIn, 
            True AS _from0
        FROM efOffice.UserOffices AS T
    ) AS T1");
        }
    }
}
