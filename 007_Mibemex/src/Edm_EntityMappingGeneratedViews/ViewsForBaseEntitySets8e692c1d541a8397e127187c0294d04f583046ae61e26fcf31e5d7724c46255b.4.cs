/*
 * Each method here returns an Entity Framework 6 mapping view for one store table of the
 * OfficeServer model, written as Entity SQL. Every view has the same two-level shape: an inner
 * SELECT reads one CodeFirstDatabase table and renames each column with an entity prefix, and an
 * outer SELECT VALUE passes those renamed columns by position to a constructor of the OfficeServer
 * type of the same name. No view joins, filters or converts anything, so each store row becomes
 * exactly one entity whose property values are the column values unchanged. The methods share no
 * state and can be called in any order, each building a fresh DbMappingView on every call.
 */
namespace Edm_EntityMappingGeneratedViews
{
    internal sealed partial class ViewsForBaseEntitySets8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b : System.Data.Entity.Infrastructure.MappingViews.DbMappingViewCache
    {
        /// <summary>
        /// Builds the view that turns each CodeFirstDatabase.Points row into an OfficeServer.Points
        /// entity. It is private and static, so only code inside this class can reach it, and it
        /// reads no fields, so repeated calls give equal but separate view objects.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView75()
        {
            // The thirteen constructor arguments are positional: the first, Points_PointID, fills
            // the type's first property, and so on through Points_DocumentID as the thirteenth.
            // Swapping two entries, for example StartX and StartY, would still parse but would
            // silently store each coordinate in the other property if their types agree.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Points
        [OfficeServer.Points](T1.Points_PointID, T1.Points_PageID, T1.Points_ElementTypeID, T1.Points_ElementCategoryID, T1.Points_ElementID, T1.Points_StartX, T1.Points_StartY, T1.Points_EndX, T1.Points_EndY, T1.Points_Note, T1.Points_OtherGUID, T1.Points_Ordinal, T1.Points_DocumentID)
    FROM (
        SELECT 
            T.PointID AS Points_PointID, 
            T.PageID AS Points_PageID, 
            T.ElementTypeID AS Points_ElementTypeID, 
            T.ElementCategoryID AS Points_ElementCategoryID, 
            T.ElementID AS Points_ElementID, 
            T.StartX AS Points_StartX, 
            T.StartY AS Points_StartY, 
            T.EndX AS Points_EndX, 
            T.EndY AS Points_EndY, 
            T.Note AS Points_Note, 
            T.OtherGUID AS Points_OtherGUID, 
            T.Ordinal AS Points_Ordinal, 
            T.DocumentID AS Points_DocumentID, 
            True AS _from0
        FROM CodeFirstDatabase.Points AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitMaster, the widest entity here at 32 columns, tied with
        /// VisitFinal.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView76()
        {
            // Because the query has no WHERE clause, rows whose Archive or Deleted column is set
            // are still returned as entities; any hiding of such visits has to happen in the
            // queries that use this set. When a property is added to the model, both the inner
            // alias list and the outer argument list must gain it at the matching position, or the
            // two lists of 32 fall out of step.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitMaster
        [OfficeServer.VisitMaster](T1.VisitMaster_VisitID, T1.VisitMaster_OfficeID, T1.VisitMaster_PatientID, T1.VisitMaster_VisitDate, T1.VisitMaster_AuditDate, T1.VisitMaster_Status, T1.VisitMaster_AttendingProviderID, T1.VisitMaster_RequestingProviderID, T1.VisitMaster_UserID, T1.VisitMaster_PayorID, T1.VisitMaster_ServiceTypeID, T1.VisitMaster_SubServiceTypeID, T1.VisitMaster_Notes, T1.VisitMaster_Archive, T1.VisitMaster_Deleted, T1.VisitMaster_ChildVisitID, T1.VisitMaster_MetConsultRequirements, T1.VisitMaster_MetIncidentToRequirements, T1.VisitMaster_ResidentID, T1.VisitMaster_TeachingCode, T1.VisitMaster_RVUFacility, T1.VisitMaster_EditedVisitID, T1.VisitMaster_FeeConversionFactor, T1.VisitMaster_AuditedDocumentID, T1.VisitMaster_Revision, T1.VisitMaster_RevisionDate, T1.VisitMaster_VisitSecondaryID, T1.VisitMaster_AdditionalProviderID, T1.VisitMaster_SplitSharedCode, T1.VisitMaster_ADUserSID, T1.VisitMaster_ReviewerName, T1.VisitMaster_OriginalReviewerName)
    FROM (
        SELECT 
            T.VisitID AS VisitMaster_VisitID, 
            T.OfficeID AS VisitMaster_OfficeID, 
            T.PatientID AS VisitMaster_PatientID, 
            T.VisitDate AS VisitMaster_VisitDate, 
            T.AuditDate AS VisitMaster_AuditDate, 
            T.Status AS VisitMaster_Status, 
            T.AttendingProviderID AS VisitMaster_AttendingProviderID, 
            T.RequestingProviderID AS VisitMaster_RequestingProviderID, 
            T.UserID AS VisitMaster_UserID, 
            T.PayorID AS VisitMaster_PayorID, 
            T.ServiceTypeID AS VisitMaster_ServiceTypeID, 
            T.SubServiceTypeID AS VisitMaster_SubServiceTypeID, 
            T.Notes AS VisitMaster_Notes, 
            T.Archive AS VisitMaster_Archive, 
            T.Deleted AS VisitMaster_Deleted, 
            T.ChildVisitID AS VisitMaster_ChildVisitID, 
            T.MetConsultRequirements AS VisitMaster_MetConsultRequirements, 
            T.MetIncidentToRequirements AS VisitMaster_MetIncidentToRequirements, 
            T.ResidentID AS VisitMaster_ResidentID, 
            T.TeachingCode AS VisitMaster_TeachingCode, 
            T.RVUFacility AS VisitMaster_RVUFacility, 
            T.EditedVisitID AS VisitMaster_EditedVisitID, 
            T.FeeConversionFactor AS VisitMaster_FeeConversionFactor, 
            T.AuditedDocumentID AS VisitMaster_AuditedDocumentID, 
            T.Revision AS VisitMaster_Revision, 
            T.RevisionDate AS VisitMaster_RevisionDate, 
            T.VisitSecondaryID AS VisitMaster_VisitSecondaryID, 
            T.AdditionalProviderID AS VisitMaster_AdditionalProviderID, 
            T.SplitSharedCode AS VisitMaster_SplitSharedCode, 
            T.ADUserSID AS VisitMaster_ADUserSID, 
            T.ReviewerName AS VisitMaster_ReviewerName, 
            T.OriginalReviewerName AS VisitMaster_OriginalReviewerName, 
            True AS _from0
        FROM CodeFirstDatabase.VisitMaster AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for NoteMacros from its store table of the same name.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView77()
        {
            // The "-- Constructing NoteMacros" text is an Entity SQL line comment that ends at the
            // line break kept by the verbatim string, which is why the constructor sits on the
            // next line; joining those two lines would comment out the constructor and break the
            // query. The nine aliases map one to one onto the nine arguments.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing NoteMacros
        [OfficeServer.NoteMacros](T1.NoteMacros_NoteMacroID, T1.NoteMacros_OfficeID, T1.NoteMacros_MacroTypeID, T1.NoteMacros_MacroName, T1.NoteMacros_MacroContents, T1.NoteMacros_MacroPointValue, T1.NoteMacros_Revision, T1.NoteMacros_RevisionDate, T1.NoteMacros_Archive)
    FROM (
        SELECT 
            T.NoteMacroID AS NoteMacros_NoteMacroID, 
            T.OfficeID AS NoteMacros_OfficeID, 
            T.MacroTypeID AS NoteMacros_MacroTypeID, 
            T.MacroName AS NoteMacros_MacroName, 
            T.MacroContents AS NoteMacros_MacroContents, 
            T.MacroPointValue AS NoteMacros_MacroPointValue, 
            T.Revision AS NoteMacros_Revision, 
            T.RevisionDate AS NoteMacros_RevisionDate, 
            T.Archive AS NoteMacros_Archive, 
            True AS _from0
        FROM CodeFirstDatabase.NoteMacros AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for Patients, eight columns read straight from the store.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView78()
        {
            // Here LastName comes before FirstName in both lists, while ProvidersRequesting and
            // Residents use their own orders; the order follows each type's property list, not a
            // shared convention, so it must be checked per entity when editing.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Patients
        [OfficeServer.Patients](T1.Patients_PatientID, T1.Patients_OfficeID, T1.Patients_LastName, T1.Patients_FirstName, T1.Patients_DOB, T1.Patients_Gender, T1.Patients_Revision, T1.Patients_RevisionDate)
    FROM (
        SELECT 
            T.PatientID AS Patients_PatientID, 
            T.OfficeID AS Patients_OfficeID, 
            T.LastName AS Patients_LastName, 
            T.FirstName AS Patients_FirstName, 
            T.DOB AS Patients_DOB, 
            T.Gender AS Patients_Gender, 
            T.Revision AS Patients_Revision, 
            T.RevisionDate AS Patients_RevisionDate, 
            True AS _from0
        FROM CodeFirstDatabase.Patients AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for ProvidersRequesting.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView79()
        {
            // FirstName precedes LastName here, the reverse of Patients, so copying a column block
            // between these views without reordering would swap the two names. The constant column
            // _from0 is True for every row, since the inner query reads a single table.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ProvidersRequesting
        [OfficeServer.ProvidersRequesting](T1.ProvidersRequesting_ProviderID, T1.ProvidersRequesting_OfficeID, T1.ProvidersRequesting_FirstName, T1.ProvidersRequesting_LastName, T1.ProvidersRequesting_SpecialtyID, T1.ProvidersRequesting_PhysicianAssistant, T1.ProvidersRequesting_Archive, T1.ProvidersRequesting_Revision, T1.ProvidersRequesting_RevisionDate)
    FROM (
        SELECT 
            T.ProviderID AS ProvidersRequesting_ProviderID, 
            T.OfficeID AS ProvidersRequesting_OfficeID, 
            T.FirstName AS ProvidersRequesting_FirstName, 
            T.LastName AS ProvidersRequesting_LastName, 
            T.SpecialtyID AS ProvidersRequesting_SpecialtyID, 
            T.PhysicianAssistant AS ProvidersRequesting_PhysicianAssistant, 
            T.Archive AS ProvidersRequesting_Archive, 
            T.Revision AS ProvidersRequesting_Revision, 
            T.RevisionDate AS ProvidersRequesting_RevisionDate, 
            True AS _from0
        FROM CodeFirstDatabase.ProvidersRequesting AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for Specialties, six columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView80()
        {
            // SpecialtyID and SpecialtyNumber are separate columns and separate constructor
            // arguments, at positions one and four; each is copied as is, with no computation
            // linking one to the other.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Specialties
        [OfficeServer.Specialties](T1.Specialties_SpecialtyID, T1.Specialties_OfficeID, T1.Specialties_Specialty, T1.Specialties_SpecialtyNumber, T1.Specialties_Revision, T1.Specialties_RevisionDate)
    FROM (
        SELECT 
            T.SpecialtyID AS Specialties_SpecialtyID, 
            T.OfficeID AS Specialties_OfficeID, 
            T.Specialty AS Specialties_Specialty, 
            T.SpecialtyNumber AS Specialties_SpecialtyNumber, 
            T.Revision AS Specialties_Revision, 
            T.RevisionDate AS Specialties_RevisionDate, 
            True AS _from0
        FROM CodeFirstDatabase.Specialties AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for Residents, seven columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView81()
        {
            // Like the other views, this one adds no default values: a NULL in the store column
            // reaches the constructor as NULL, so nullability must agree between the store column
            // and the model property.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Residents
        [OfficeServer.Residents](T1.Residents_ResidentID, T1.Residents_OfficeID, T1.Residents_LastName, T1.Residents_FirstName, T1.Residents_Archive, T1.Residents_Revision, T1.Residents_RevisionDate)
    FROM (
        SELECT 
            T.ResidentID AS Residents_ResidentID, 
            T.OfficeID AS Residents_OfficeID, 
            T.LastName AS Residents_LastName, 
            T.FirstName AS Residents_FirstName, 
            T.Archive AS Residents_Archive, 
            T.Revision AS Residents_Revision, 
            T.RevisionDate AS Residents_RevisionDate, 
            True AS _from0
        FROM CodeFirstDatabase.Residents AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitAMADecision, 23 columns keyed by VisitID.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView82()
        {
            // The flags and levels are not grouped by meaning: StableAcute,
            // AcuteUncomplicatedHospital and MultipleMorbidities come after RiskLevel at positions
            // 21 to 23. The constructor takes them by position, so a new column belongs at the
            // position its property holds in the type, not beside related names.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitAMADecision
        [OfficeServer.VisitAMADecision](T1.VisitAMADecision_VisitID, T1.VisitAMADecision_SelfLimited, T1.VisitAMADecision_StableChronic, T1.VisitAMADecision_AcuteUncomplicated, T1.VisitAMADecision_ChronicExacerbated, T1.VisitAMADecision_UndiagnosedNew, T1.VisitAMADecision_AcuteSystemic, T1.VisitAMADecision_AcuteComplicated, T1.VisitAMADecision_ChronicSevere, T1.VisitAMADecision_AcuteThreat, T1.VisitAMADecision_NoteReview, T1.VisitAMADecision_TestReview, T1.VisitAMADecision_TestOrder, T1.VisitAMADecision_Historian, T1.VisitAMADecision_Interpretation, T1.VisitAMADecision_Discussion, T1.VisitAMADecision_Risk, T1.VisitAMADecision_ProblemLevel, T1.VisitAMADecision_DataLevel, T1.VisitAMADecision_RiskLevel, T1.VisitAMADecision_StableAcute, T1.VisitAMADecision_AcuteUncomplicatedHospital, T1.VisitAMADecision_MultipleMorbidities)
    FROM (
        SELECT 
            T.VisitID AS VisitAMADecision_VisitID, 
            T.SelfLimited AS VisitAMADecision_SelfLimited, 
            T.StableChronic AS VisitAMADecision_StableChronic, 
            T.AcuteUncomplicated AS VisitAMADecision_AcuteUncomplicated, 
            T.ChronicExacerbated AS VisitAMADecision_ChronicExacerbated, 
            T.UndiagnosedNew AS VisitAMADecision_UndiagnosedNew, 
            T.AcuteSystemic AS VisitAMADecision_AcuteSystemic, 
            T.AcuteComplicated AS VisitAMADecision_AcuteComplicated, 
            T.ChronicSevere AS VisitAMADecision_ChronicSevere, 
            T.AcuteThreat AS VisitAMADecision_AcuteThreat, 
            T.NoteReview AS VisitAMADecision_NoteReview, 
            T.TestReview AS VisitAMADecision_TestReview, 
            T.TestOrder AS VisitAMADecision_TestOrder, 
            T.Historian AS VisitAMADecision_Historian, 
            T.Interpretation AS VisitAMADecision_Interpretation, 
            T.Discussion AS VisitAMADecision_Discussion, 
            T.Risk AS VisitAMADecision_Risk, 
            T.ProblemLevel AS VisitAMADecision_ProblemLevel, 
            T.DataLevel AS VisitAMADecision_DataLevel, 
            T.RiskLevel AS VisitAMADecision_RiskLevel, 
            T.StableAcute AS VisitAMADecision_StableAcute, 
            T.AcuteUncomplicatedHospital AS VisitAMADecision_AcuteUncomplicatedHospital, 
            T.MultipleMorbidities AS VisitAMADecision_MultipleMorbidities, 
            True AS _from0
        FROM CodeFirstDatabase.VisitAMADecision AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitCMSDecision, 17 columns keyed by VisitID.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView83()
        {
            // Risk, DataLevel and RiskLevel also appear in VisitAMADecision, but the two views
            // read different tables and construct different types, so editing one view leaves the
            // other unchanged. Position 15 here is OptionLevel, where the other view has
            // ProblemLevel at 18.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitCMSDecision
        [OfficeServer.VisitCMSDecision](T1.VisitCMSDecision_VisitID, T1.VisitCMSDecision_NumberOfDiagnosis, T1.VisitCMSDecision_EstablishedImproved, T1.VisitCMSDecision_EstablishedFailing, T1.VisitCMSDecision_NewNoAdditionalWork, T1.VisitCMSDecision_NewAdditionalWork, T1.VisitCMSDecision_ReviewLabTests, T1.VisitCMSDecision_ReviewRadiology, T1.VisitCMSDecision_ReviewMedicine, T1.VisitCMSDecision_DiscussTests, T1.VisitCMSDecision_IndependentReview, T1.VisitCMSDecision_DiscussOldRecords, T1.VisitCMSDecision_ReviewOldRecords, T1.VisitCMSDecision_Risk, T1.VisitCMSDecision_OptionLevel, T1.VisitCMSDecision_DataLevel, T1.VisitCMSDecision_RiskLevel)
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
        FROM CodeFirstDatabase.VisitCMSDecision AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitConsult, three columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView84()
        {
            // VisitConsult, VisitIncidentTo and VisitMedicalNecessity share the VisitID and
            // QuestionNumber pair, and the first two match in every column name, yet each reads
            // its own table; only the FROM clause and the constructor type tell them apart.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitConsult
        [OfficeServer.VisitConsult](T1.VisitConsult_VisitID, T1.VisitConsult_QuestionNumber, T1.VisitConsult_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitConsult_VisitID, 
            T.QuestionNumber AS VisitConsult_QuestionNumber, 
            T.Continue AS VisitConsult_Continue, 
            True AS _from0
        FROM CodeFirstDatabase.VisitConsult AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitDiagnosis, eight columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView85()
        {
            // Ordinal and DiagnosisOrdinal are distinct columns at positions three and six; each
            // is copied without change, so any ordering or numbering rules between them are kept
            // by whatever writes the table, not by this view.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitDiagnosis
        [OfficeServer.VisitDiagnosis](T1.VisitDiagnosis_VisitID, T1.VisitDiagnosis_Provider, T1.VisitDiagnosis_Ordinal, T1.VisitDiagnosis_ProcedureCode, T1.VisitDiagnosis_DiagnosisCode, T1.VisitDiagnosis_DiagnosisOrdinal, T1.VisitDiagnosis_DiagnosisDescription, T1.VisitDiagnosis_Version)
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
        FROM CodeFirstDatabase.VisitDiagnosis AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitProcedures, ten columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView86()
        {
            // The column names modifier and fee are lowercase and are written that way in the
            // source column, the alias and the constructor argument; a rename has to change all
            // three spots for that column together.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitProcedures
        [OfficeServer.VisitProcedures](T1.VisitProcedures_VisitID, T1.VisitProcedures_Provider, T1.VisitProcedures_Ordinal, T1.VisitProcedures_Code, T1.VisitProcedures_Description, T1.VisitProcedures_modifier, T1.VisitProcedures_fee, T1.VisitProcedures_RVU, T1.VisitProcedures_Units, T1.VisitProcedures_SingleProcedure)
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
        FROM CodeFirstDatabase.VisitProcedures AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitExamElements, three columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView87()
        {
            // Each row becomes one entity with no grouping, so a visit with five exam elements
            // yields five VisitExamElements entities sharing one VisitID.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitExamElements
        [OfficeServer.VisitExamElements](T1.VisitExamElements_VisitID, T1.VisitExamElements_ExamTypeID, T1.VisitExamElements_ExamElementID)
    FROM (
        SELECT 
            T.VisitID AS VisitExamElements_VisitID, 
            T.ExamTypeID AS VisitExamElements_ExamTypeID, 
            T.ExamElementID AS VisitExamElements_ExamElementID, 
            True AS _from0
        FROM CodeFirstDatabase.VisitExamElements AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitFinal, 32 columns keyed by VisitID.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView88()
        {
            // The time, flag and total columns are read as stored; nothing here derives, for
            // example, ProcedureAccurate from ProcedureTotal or TimeBased from any time value, so
            // those rules live wherever the table is written. The isNeonatalTransport and
            // isHypothermic names keep their lowercase prefix in every spot.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitFinal
        [OfficeServer.VisitFinal](T1.VisitFinal_VisitID, T1.VisitFinal_FaceToFaceTime, T1.VisitFinal_CounselingTime, T1.VisitFinal_ProviderCode, T1.VisitFinal_ProviderModifiers, T1.VisitFinal_UserCode, T1.VisitFinal_UserModifiers, T1.VisitFinal_FeeScheduleID, T1.VisitFinal_Variance, T1.VisitFinal_HistoryLevel, T1.VisitFinal_ExamTypeID, T1.VisitFinal_ExamLevel, T1.VisitFinal_DecisionTypeID, T1.VisitFinal_DecisionLevel, T1.VisitFinal_DC, T1.VisitFinal_PsychTime, T1.VisitFinal_ProlongedTime, T1.VisitFinal_isNeonatalTransport, T1.VisitFinal_isHypothermic, T1.VisitFinal_DaysHypothermic, T1.VisitFinal_Area, T1.VisitFinal_ProcedureTotal, T1.VisitFinal_ProcedureAccurate, T1.VisitFinal_DiagnosisTotal, T1.VisitFinal_DiagnosisAccurate, T1.VisitFinal_TimeBased, T1.VisitFinal_HistoryTypeID, T1.VisitFinal_MDMRequired, T1.VisitFinal_PreferTime, T1.VisitFinal_MultipleHPI, T1.VisitFinal_ClinicalStaffTime, T1.VisitFinal_ProlongedClinicalStaffTime)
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
        FROM CodeFirstDatabase.VisitFinal AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitHistory, three columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView89()
        {
            // historyElementValue starts in lowercase in the source column, the alias and the
            // constructor argument; the view copies it unchanged for each row.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitHistory
        [OfficeServer.VisitHistory](T1.VisitHistory_VisitID, T1.VisitHistory_HistoryItemID, T1.VisitHistory_historyElementValue)
    FROM (
        SELECT 
            T.VisitID AS VisitHistory_VisitID, 
            T.HistoryItemID AS VisitHistory_HistoryItemID, 
            T.historyElementValue AS VisitHistory_historyElementValue, 
            True AS _from0
        FROM CodeFirstDatabase.VisitHistory AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitHistoryLevels, four columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView90()
        {
            // The HPILevel, ROSLevel and PFSHLevel columns fill positions two to four in that
            // order, and each is read as stored, with no combination or comparison between them.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitHistoryLevels
        [OfficeServer.VisitHistoryLevels](T1.VisitHistoryLevels_VisitID, T1.VisitHistoryLevels_HPILevel, T1.VisitHistoryLevels_ROSLevel, T1.VisitHistoryLevels_PFSHLevel)
    FROM (
        SELECT 
            T.VisitID AS VisitHistoryLevels_VisitID, 
            T.HPILevel AS VisitHistoryLevels_HPILevel, 
            T.ROSLevel AS VisitHistoryLevels_ROSLevel, 
            T.PFSHLevel AS VisitHistoryLevels_PFSHLevel, 
            True AS _from0
        FROM CodeFirstDatabase.VisitHistoryLevels AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitHistoryUnobtainable, three columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView91()
        {
            // Level and reason are separate columns copied side by side, so a row may carry either
            // one as NULL if the store allows it; the view adds no check linking them.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitHistoryUnobtainable
        [OfficeServer.VisitHistoryUnobtainable](T1.VisitHistoryUnobtainable_VisitID, T1.VisitHistoryUnobtainable_HistoryUnobtainableLevel, T1.VisitHistoryUnobtainable_HistoryUnobtainableReason)
    FROM (
        SELECT 
            T.VisitID AS VisitHistoryUnobtainable_VisitID, 
            T.HistoryUnobtainableLevel AS VisitHistoryUnobtainable_HistoryUnobtainableLevel, 
            T.HistoryUnobtainableReason AS VisitHistoryUnobtainable_HistoryUnobtainableReason, 
            True AS _from0
        FROM CodeFirstDatabase.VisitHistoryUnobtainable AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitIncidentTo, three columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView92()
        {
            // This has the same shape as the VisitConsult view, with VisitID, QuestionNumber and
            // Continue at positions one to three, but reads CodeFirstDatabase.VisitIncidentTo and
            // constructs OfficeServer.VisitIncidentTo.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitIncidentTo
        [OfficeServer.VisitIncidentTo](T1.VisitIncidentTo_VisitID, T1.VisitIncidentTo_QuestionNumber, T1.VisitIncidentTo_Continue)
    FROM (
        SELECT 
            T.VisitID AS VisitIncidentTo_VisitID, 
            T.QuestionNumber AS VisitIncidentTo_QuestionNumber, 
            T.Continue AS VisitIncidentTo_Continue, 
            True AS _from0
        FROM CodeFirstDatabase.VisitIncidentTo AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds the view for VisitMedicalNecessity, three columns.
        /// </summary>
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView93()
        {
            // Selection takes the third constructor position, where the VisitConsult and
            // VisitIncidentTo views have Continue; the three views are alike only in their first
            // two columns.
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing VisitMedicalNecessity
        [OfficeServer.VisitMedicalNecessity](T1.VisitMedicalNecessity_VisitID, T1.VisitMedicalNecessity_QuestionNumber, T1.VisitMedicalNecessity_Selection)
    FROM (
        SELECT 
            T.VisitID AS VisitMedicalNecessity_VisitID, 
            T.QuestionNumber AS VisitMedicalNecessity_QuestionNumber, 
            T.Selection AS VisitMedicalNecessity_Selection, 
            True AS _from0
        FROM CodeFirstDatabase.VisitMedicalNecessity AS T
    ) AS T1");
        }
    }
}
