/*
 * Supplies Entity Framework with ready-made Entity SQL mapping views, one per entity set, so the
 * framework can use fixed query text instead of working out each mapping itself. Each private
 * static GetViewN method wraps one query in a DbMappingView. The inner SELECT reads every column
 * of one efOffice set under an Entity_Property alias, and the outer SELECT VALUE passes those
 * aliases, in order, to the constructor of the matching CodeFirstDatabaseSchema type. The methods
 * share no state and can be called in any order, and each call builds a new DbMappingView from a
 * constant string. Because they are private, they are reached only from inside this class, which
 * derives from DbMappingViewCache.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Entity;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Infrastructure.MappingViews;
    
    internal sealed partial class ViewsForBaseEntitySets8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b : DbMappingViewCache
    {
        /// <summary>
        /// Builds the view for the Offices set from all 12 columns with no filter or join, so each
        /// Offices entity yields exactly one store row.
        /// </summary>
        private static DbMappingView GetView15()
        {
            // Constructor arguments are positional, so the outer list must follow the property
            // order of the store type. Here RevisionDate comes before Revision, the reverse of
            // FeeSchedules and Payors, so these lists can't be put into one common order without
            // changing the target types too. The text after "--" is an Entity SQL line comment and
            // has no effect on the query.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Offices
        [CodeFirstDatabaseSchema.Offices](T1.Offices_OfficeID, T1.Offices_Name, T1.Offices_Address, T1.Offices_City, T1.Offices_State, T1.Offices_Zip, T1.Offices_Phone, T1.Offices_Fax, T1.Offices_Visible, T1.Offices_RVUFacility, T1.Offices_RevisionDate, T1.Offices_Revision)
    FROM (
        SELECT 
            T.OfficeID AS Offices_OfficeID, 
            T.Name AS Offices_Name, 
            T.Address AS Offices_Address, 
            T.City AS Offices_City, 
            T.State AS Offices_State, 
            T.Zip AS Offices_Zip, 
            T.Phone AS Offices_Phone, 
            T.Fax AS Offices_Fax, 
            T.Visible AS Offices_Visible, 
            T.RVUFacility AS Offices_RVUFacility, 
            T.RevisionDate AS Offices_RevisionDate, 
            T.Revision AS Offices_Revision, 
            True AS _from0
        FROM efOffice.Offices AS T
    ) AS T1");
        }
        /// <summary>
        /// BilledFrequency view with six columns copied one for one. OfficeID, ProviderID and
        /// SpecialtyID are carried as plain values, since the view joins nothing.
        /// </summary>
        private static DbMappingView GetView16()
        {
            // Every inner column is aliased as BilledFrequency_<column>, and the outer list reads
            // those aliases through T1. Renaming an alias on one side but not the other leaves the
            // outer reference unresolved.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing BilledFrequency
        [CodeFirstDatabaseSchema.BilledFrequency](T1.BilledFrequency_BilledFrequencyID, T1.BilledFrequency_OfficeID, T1.BilledFrequency_ProviderID, T1.BilledFrequency_SpecialtyID, T1.BilledFrequency_BilledFrequencyListName, T1.BilledFrequency_BilledFrequencyData)
    FROM (
        SELECT 
            T.BilledFrequencyID AS BilledFrequency_BilledFrequencyID, 
            T.OfficeID AS BilledFrequency_OfficeID, 
            T.ProviderID AS BilledFrequency_ProviderID, 
            T.SpecialtyID AS BilledFrequency_SpecialtyID, 
            T.BilledFrequencyListName AS BilledFrequency_BilledFrequencyListName, 
            T.BilledFrequencyData AS BilledFrequency_BilledFrequencyData, 
            True AS _from0
        FROM efOffice.BilledFrequency AS T
    ) AS T1");
        }
        /// <summary>
        /// ProvidersAttending view with 14 columns, among them ExamTypeID, FeeScheduleID, PayorID,
        /// Notes and ReauditDate, which the ProvidersRequesting view does not read.
        /// </summary>
        private static DbMappingView GetView17()
        {
            // LastName is passed before FirstName here, while ProvidersRequesting passes FirstName
            // first. Each list follows its own type, so copying one list into the other view would
            // swap the two name values.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ProvidersAttending
        [CodeFirstDatabaseSchema.ProvidersAttending](T1.ProvidersAttending_ProviderID, T1.ProvidersAttending_OfficeID, T1.ProvidersAttending_LastName, T1.ProvidersAttending_FirstName, T1.ProvidersAttending_SpecialtyID, T1.ProvidersAttending_ExamTypeID, T1.ProvidersAttending_FeeScheduleID, T1.ProvidersAttending_PayorID, T1.ProvidersAttending_Notes, T1.ProvidersAttending_PhysicianAssistant, T1.ProvidersAttending_Archive, T1.ProvidersAttending_ReauditDate, T1.ProvidersAttending_Revision, T1.ProvidersAttending_RevisionDate)
    FROM (
        SELECT 
            T.ProviderID AS ProvidersAttending_ProviderID, 
            T.OfficeID AS ProvidersAttending_OfficeID, 
            T.LastName AS ProvidersAttending_LastName, 
            T.FirstName AS ProvidersAttending_FirstName, 
            T.SpecialtyID AS ProvidersAttending_SpecialtyID, 
            T.ExamTypeID AS ProvidersAttending_ExamTypeID, 
            T.FeeScheduleID AS ProvidersAttending_FeeScheduleID, 
            T.PayorID AS ProvidersAttending_PayorID, 
            T.Notes AS ProvidersAttending_Notes, 
            T.PhysicianAssistant AS ProvidersAttending_PhysicianAssistant, 
            T.Archive AS ProvidersAttending_Archive, 
            T.ReauditDate AS ProvidersAttending_ReauditDate, 
            T.Revision AS ProvidersAttending_Revision, 
            T.RevisionDate AS ProvidersAttending_RevisionDate, 
            True AS _from0
        FROM efOffice.ProvidersAttending AS T
    ) AS T1");
        }
        /// <summary>
        /// FeeSchedules view with six columns: Revision comes before RevisionDate, and Archive is
        /// last.
        /// </summary>
        private static DbMappingView GetView18()
        {
            // Every view in this class selects the constant True AS _from0 in its inner query, but
            // it is not among the outer constructor's arguments. The constructed FeeSchedules
            // value therefore holds only the six table columns.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing FeeSchedules
        [CodeFirstDatabaseSchema.FeeSchedules](T1.FeeSchedules_FeeScheduleID, T1.FeeSchedules_OfficeID, T1.FeeSchedules_FeeScheduleName, T1.FeeSchedules_Revision, T1.FeeSchedules_RevisionDate, T1.FeeSchedules_Archive)
    FROM (
        SELECT 
            T.FeeScheduleID AS FeeSchedules_FeeScheduleID, 
            T.OfficeID AS FeeSchedules_OfficeID, 
            T.FeeScheduleName AS FeeSchedules_FeeScheduleName, 
            T.Revision AS FeeSchedules_Revision, 
            T.RevisionDate AS FeeSchedules_RevisionDate, 
            T.Archive AS FeeSchedules_Archive, 
            True AS _from0
        FROM efOffice.FeeSchedules AS T
    ) AS T1");
        }
        /// <summary>
        /// FeeScheduleData view with 11 columns of fee and RVU values. Apart from FeescheduleID and
        /// Code it has no ID-style column of its own.
        /// </summary>
        private static DbMappingView GetView19()
        {
            // The column is spelled FeescheduleID, with a lowercase s, in the source reference,
            // the alias and the constructor list alike, and any new reference should keep that
            // spelling. For example, the first constructor argument,
            // T1.FeeScheduleData_FeescheduleID, reads T.FeescheduleID.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing FeeScheduleData
        [CodeFirstDatabaseSchema.FeeScheduleData](T1.FeeScheduleData_FeescheduleID, T1.FeeScheduleData_Code, T1.FeeScheduleData_Modifier, T1.FeeScheduleData_NonFacilityFee, T1.FeeScheduleData_MalpracticeRVU, T1.FeeScheduleData_NonFacilityPERVU, T1.FeeScheduleData_WorkRVU, T1.FeeScheduleData_NonFacilityTotalRVU, T1.FeeScheduleData_FacilityFee, T1.FeeScheduleData_FacilityPERVU, T1.FeeScheduleData_FacilityTotalRVU)
    FROM (
        SELECT 
            T.FeescheduleID AS FeeScheduleData_FeescheduleID, 
            T.Code AS FeeScheduleData_Code, 
            T.Modifier AS FeeScheduleData_Modifier, 
            T.NonFacilityFee AS FeeScheduleData_NonFacilityFee, 
            T.MalpracticeRVU AS FeeScheduleData_MalpracticeRVU, 
            T.NonFacilityPERVU AS FeeScheduleData_NonFacilityPERVU, 
            T.WorkRVU AS FeeScheduleData_WorkRVU, 
            T.NonFacilityTotalRVU AS FeeScheduleData_NonFacilityTotalRVU, 
            T.FacilityFee AS FeeScheduleData_FacilityFee, 
            T.FacilityPERVU AS FeeScheduleData_FacilityPERVU, 
            T.FacilityTotalRVU AS FeeScheduleData_FacilityTotalRVU, 
            True AS _from0
        FROM efOffice.FeeScheduleData AS T
    ) AS T1");
        }
        /// <summary>
        /// Payors view with six columns, including DefaultFeeScheduleID, copied from
        /// efOffice.Payors unchanged.
        /// </summary>
        private static DbMappingView GetView20()
        {
            // As in the other views, the query has no WHERE clause, so every Payors row is mapped.
            // This type has no Archive column to filter on in any case.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Payors
        [CodeFirstDatabaseSchema.Payors](T1.Payors_PayorID, T1.Payors_OfficeID, T1.Payors_PayorName, T1.Payors_DefaultFeeScheduleID, T1.Payors_Revision, T1.Payors_RevisionDate)
    FROM (
        SELECT 
            T.PayorID AS Payors_PayorID, 
            T.OfficeID AS Payors_OfficeID, 
            T.PayorName AS Payors_PayorName, 
            T.DefaultFeeScheduleID AS Payors_DefaultFeeScheduleID, 
            T.Revision AS Payors_Revision, 
            T.RevisionDate AS Payors_RevisionDate, 
            True AS _from0
        FROM efOffice.Payors AS T
    ) AS T1");
        }
        /// <summary>
        /// VisitAuditPrep view with 20 columns, the third widest in this class after VisitMaster
        /// and VisitAMADecision.
        /// </summary>
        private static DbMappingView GetView21()
        {
            // Procedures, Modifiers, Diagnosis and NoteMacros are each passed as a single column
            // taken from T. The view maps one row to one value and builds no link between
            // VisitAuditPrep and the NoteMacros set.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitAuditPrep
        [CodeFirstDatabaseSchema.VisitAuditPrep](T1.VisitAuditPrep_VisitAuditPrepID, T1.VisitAuditPrep_PatientID, T1.VisitAuditPrep_AttendingProviderID, T1.VisitAuditPrep_RequestingProviderID, T1.VisitAuditPrep_UserID, T1.VisitAuditPrep_VisitDate, T1.VisitAuditPrep_FeeScheduleID, T1.VisitAuditPrep_PayorID, T1.VisitAuditPrep_Notes, T1.VisitAuditPrep_OfficeID, T1.VisitAuditPrep_PatientStatus, T1.VisitAuditPrep_RVUFacility, T1.VisitAuditPrep_Procedures, T1.VisitAuditPrep_Modifiers, T1.VisitAuditPrep_Diagnosis, T1.VisitAuditPrep_NoteMacros, T1.VisitAuditPrep_AuditedDocumentID, T1.VisitAuditPrep_RevisionDate, T1.VisitAuditPrep_Revision, T1.VisitAuditPrep_ADUserSID)
    FROM (
        SELECT 
            T.VisitAuditPrepID AS VisitAuditPrep_VisitAuditPrepID, 
            T.PatientID AS VisitAuditPrep_PatientID, 
            T.AttendingProviderID AS VisitAuditPrep_AttendingProviderID, 
            T.RequestingProviderID AS VisitAuditPrep_RequestingProviderID, 
            T.UserID AS VisitAuditPrep_UserID, 
            T.VisitDate AS VisitAuditPrep_VisitDate, 
            T.FeeScheduleID AS VisitAuditPrep_FeeScheduleID, 
            T.PayorID AS VisitAuditPrep_PayorID, 
            T.Notes AS VisitAuditPrep_Notes, 
            T.OfficeID AS VisitAuditPrep_OfficeID, 
            T.PatientStatus AS VisitAuditPrep_PatientStatus, 
            T.RVUFacility AS VisitAuditPrep_RVUFacility, 
            T.Procedures AS VisitAuditPrep_Procedures, 
            T.Modifiers AS VisitAuditPrep_Modifiers, 
            T.Diagnosis AS VisitAuditPrep_Diagnosis, 
            T.NoteMacros AS VisitAuditPrep_NoteMacros, 
            T.AuditedDocumentID AS VisitAuditPrep_AuditedDocumentID, 
            T.RevisionDate AS VisitAuditPrep_RevisionDate, 
            T.Revision AS VisitAuditPrep_Revision, 
            T.ADUserSID AS VisitAuditPrep_ADUserSID, 
            True AS _from0
        FROM efOffice.VisitAuditPrep AS T
    ) AS T1");
        }
        /// <summary>
        /// Documents view with nine columns, holding DocumentParentID and DocumentSecondaryID next
        /// to DocumentID.
        /// </summary>
        private static DbMappingView GetView22()
        {
            // OfficeID sits sixth here, after VisitID and Visible, rather than second as in most
            // views, and the constructor list mirrors that position exactly. Adding a column means
            // inserting it at the matching place in both the inner SELECT and the outer list.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Documents
        [CodeFirstDatabaseSchema.Documents](T1.Documents_DocumentID, T1.Documents_DocumentParentID, T1.Documents_DocumentName, T1.Documents_VisitID, T1.Documents_Visible, T1.Documents_OfficeID, T1.Documents_Revision, T1.Documents_RevisionDate, T1.Documents_DocumentSecondaryID)
    FROM (
        SELECT 
            T.DocumentID AS Documents_DocumentID, 
            T.DocumentParentID AS Documents_DocumentParentID, 
            T.DocumentName AS Documents_DocumentName, 
            T.VisitID AS Documents_VisitID, 
            T.Visible AS Documents_Visible, 
            T.OfficeID AS Documents_OfficeID, 
            T.Revision AS Documents_Revision, 
            T.RevisionDate AS Documents_RevisionDate, 
            T.DocumentSecondaryID AS Documents_DocumentSecondaryID, 
            True AS _from0
        FROM efOffice.Documents AS T
    ) AS T1");
        }
        /// <summary>
        /// Pages view with four columns that link a page to its DocumentID and ImageID and carry
        /// its PageNumber.
        /// </summary>
        private static DbMappingView GetView23()
        {
            // The outer constructor takes exactly four arguments. Because T1.Pages_PageID is
            // listed first, the first argument is the PageID read from efOffice.Pages.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Pages
        [CodeFirstDatabaseSchema.Pages](T1.Pages_PageID, T1.Pages_DocumentID, T1.Pages_ImageID, T1.Pages_PageNumber)
    FROM (
        SELECT 
            T.PageID AS Pages_PageID, 
            T.DocumentID AS Pages_DocumentID, 
            T.ImageID AS Pages_ImageID, 
            T.PageNumber AS Pages_PageNumber, 
            True AS _from0
        FROM efOffice.Pages AS T
    ) AS T1");
        }
        /// <summary>
        /// Images view, the smallest in this class, reading only ImageID and PhysicalImage.
        /// </summary>
        private static DbMappingView GetView24()
        {
            // The view projects every column, so each Images value built through it carries
            // PhysicalImage along with ImageID.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Images
        [CodeFirstDatabaseSchema.Images](T1.Images_ImageID, T1.Images_PhysicalImage)
    FROM (
        SELECT 
            T.ImageID AS Images_ImageID, 
            T.PhysicalImage AS Images_PhysicalImage, 
            True AS _from0
        FROM efOffice.Images AS T
    ) AS T1");
        }
        /// <summary>
        /// Points view with 13 columns per point. StartX, StartY, EndX and EndY are four separate
        /// columns, and PageID and DocumentID are both present.
        /// </summary>
        private static DbMappingView GetView25()
        {
            // The coordinates keep the same order in both lists. For example, the sixth to ninth
            // constructor arguments are T1.Points_StartX, T1.Points_StartY, T1.Points_EndX and
            // T1.Points_EndY, read from T.StartX through T.EndY in that order.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Points
        [CodeFirstDatabaseSchema.Points](T1.Points_PointID, T1.Points_PageID, T1.Points_ElementTypeID, T1.Points_ElementCategoryID, T1.Points_ElementID, T1.Points_StartX, T1.Points_StartY, T1.Points_EndX, T1.Points_EndY, T1.Points_Note, T1.Points_OtherGUID, T1.Points_Ordinal, T1.Points_DocumentID)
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
        FROM efOffice.Points AS T
    ) AS T1");
        }
        /// <summary>
        /// VisitMaster view, the widest in this class at 32 columns, copied from
        /// efOffice.VisitMaster with no filter on Archive or Deleted.
        /// </summary>
        private static DbMappingView GetView26()
        {
            // The 32 constructor arguments must match the inner SELECT and the type one for one.
            // For example, the 23rd argument, T1.VisitMaster_FeeConversionFactor, comes from
            // T.FeeConversionFactor, the 23rd column read. Adding or removing a column means
            // changing the inner aliases, this list and the type together.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitMaster
        [CodeFirstDatabaseSchema.VisitMaster](T1.VisitMaster_VisitID, T1.VisitMaster_OfficeID, T1.VisitMaster_PatientID, T1.VisitMaster_VisitDate, T1.VisitMaster_AuditDate, T1.VisitMaster_Status, T1.VisitMaster_AttendingProviderID, T1.VisitMaster_RequestingProviderID, T1.VisitMaster_UserID, T1.VisitMaster_PayorID, T1.VisitMaster_ServiceTypeID, T1.VisitMaster_SubServiceTypeID, T1.VisitMaster_Notes, T1.VisitMaster_Archive, T1.VisitMaster_Deleted, T1.VisitMaster_ChildVisitID, T1.VisitMaster_MetConsultRequirements, T1.VisitMaster_MetIncidentToRequirements, T1.VisitMaster_ResidentID, T1.VisitMaster_TeachingCode, T1.VisitMaster_RVUFacility, T1.VisitMaster_EditedVisitID, T1.VisitMaster_FeeConversionFactor, T1.VisitMaster_AuditedDocumentID, T1.VisitMaster_Revision, T1.VisitMaster_RevisionDate, T1.VisitMaster_VisitSecondaryID, T1.VisitMaster_AdditionalProviderID, T1.VisitMaster_SplitSharedCode, T1.VisitMaster_ADUserSID, T1.VisitMaster_ReviewerName, T1.VisitMaster_OriginalReviewerName)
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
        FROM efOffice.VisitMaster AS T
    ) AS T1");
        }
        /// <summary>
        /// NoteMacros view with nine columns, including MacroContents and MacroPointValue and
        /// ending with Archive.
        /// </summary>
        private static DbMappingView GetView27()
        {
            // Rows are copied with no condition on Archive, so rows with any Archive value appear
            // in the view alike.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing NoteMacros
        [CodeFirstDatabaseSchema.NoteMacros](T1.NoteMacros_NoteMacroID, T1.NoteMacros_OfficeID, T1.NoteMacros_MacroTypeID, T1.NoteMacros_MacroName, T1.NoteMacros_MacroContents, T1.NoteMacros_MacroPointValue, T1.NoteMacros_Revision, T1.NoteMacros_RevisionDate, T1.NoteMacros_Archive)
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
        FROM efOffice.NoteMacros AS T
    ) AS T1");
        }
        /// <summary>
        /// Patients view with eight columns, where DOB and Gender sit between the name columns and
        /// Revision.
        /// </summary>
        private static DbMappingView GetView28()
        {
            // The inner row has nine fields, the eight table columns plus _from0, while the
            // constructor takes eight; the unused field is _from0.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Patients
        [CodeFirstDatabaseSchema.Patients](T1.Patients_PatientID, T1.Patients_OfficeID, T1.Patients_LastName, T1.Patients_FirstName, T1.Patients_DOB, T1.Patients_Gender, T1.Patients_Revision, T1.Patients_RevisionDate)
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
        FROM efOffice.Patients AS T
    ) AS T1");
        }
        /// <summary>
        /// ProvidersRequesting view with nine columns, a narrower set than the fourteen read for
        /// ProvidersAttending.
        /// </summary>
        private static DbMappingView GetView29()
        {
            // FirstName is the third constructor argument and LastName the fourth, the opposite of
            // ProvidersAttending, because each list tracks its own type.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ProvidersRequesting
        [CodeFirstDatabaseSchema.ProvidersRequesting](T1.ProvidersRequesting_ProviderID, T1.ProvidersRequesting_OfficeID, T1.ProvidersRequesting_FirstName, T1.ProvidersRequesting_LastName, T1.ProvidersRequesting_SpecialtyID, T1.ProvidersRequesting_PhysicianAssistant, T1.ProvidersRequesting_Archive, T1.ProvidersRequesting_Revision, T1.ProvidersRequesting_RevisionDate)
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
        FROM efOffice.ProvidersRequesting AS T
    ) AS T1");
        }
        /// <summary>
        /// Specialties view with six columns, holding both Specialty and SpecialtyNumber.
        /// </summary>
        private static DbMappingView GetView30()
        {
            // The bracketed [CodeFirstDatabaseSchema.Specialties] names the store type whose
            // constructor receives these six values, and the alias prefix Specialties_ ties each
            // inner column to its argument.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Specialties
        [CodeFirstDatabaseSchema.Specialties](T1.Specialties_SpecialtyID, T1.Specialties_OfficeID, T1.Specialties_Specialty, T1.Specialties_SpecialtyNumber, T1.Specialties_Revision, T1.Specialties_RevisionDate)
    FROM (
        SELECT 
            T.SpecialtyID AS Specialties_SpecialtyID, 
            T.OfficeID AS Specialties_OfficeID, 
            T.Specialty AS Specialties_Specialty, 
            T.SpecialtyNumber AS Specialties_SpecialtyNumber, 
            T.Revision AS Specialties_Revision, 
            T.RevisionDate AS Specialties_RevisionDate, 
            True AS _from0
        FROM efOffice.Specialties AS T
    ) AS T1");
        }
        /// <summary>
        /// Residents view with seven columns, where Archive comes before Revision and RevisionDate.
        /// </summary>
        private static DbMappingView GetView31()
        {
            // The shape matches Patients and ProvidersRequesting, but the argument order differs:
            // LastName before FirstName, then Archive, Revision and RevisionDate.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Residents
        [CodeFirstDatabaseSchema.Residents](T1.Residents_ResidentID, T1.Residents_OfficeID, T1.Residents_LastName, T1.Residents_FirstName, T1.Residents_Archive, T1.Residents_Revision, T1.Residents_RevisionDate)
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
        FROM efOffice.Residents AS T
    ) AS T1");
        }
        /// <summary>
        /// VisitAMADecision view with 23 columns. Its first column is VisitID, and it has no
        /// separate ID column of its own.
        /// </summary>
        private static DbMappingView GetView32()
        {
            // ProblemLevel, DataLevel and RiskLevel are read as plain columns, and the view
            // computes nothing, so any level value must already be stored in the row. For example,
            // the 18th argument, T1.VisitAMADecision_ProblemLevel, is T.ProblemLevel copied as is.
            // StableAcute, AcuteUncomplicatedHospital and MultipleMorbidities follow RiskLevel at
            // the end of both lists.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitAMADecision
        [CodeFirstDatabaseSchema.VisitAMADecision](T1.VisitAMADecision_VisitID, T1.VisitAMADecision_SelfLimited, T1.VisitAMADecision_StableChronic, T1.VisitAMADecision_AcuteUncomplicated, T1.VisitAMADecision_ChronicExacerbated, T1.VisitAMADecision_UndiagnosedNew, T1.VisitAMADecision_AcuteSystemic, T1.VisitAMADecision_AcuteComplicated, T1.VisitAMADecision_ChronicSevere, T1.VisitAMADecision_AcuteThreat, T1.VisitAMADecision_NoteReview, T1.VisitAMADecision_TestReview, T1.VisitAMADecision_TestOrder, T1.VisitAMADecision_Historian, T1.VisitAMADecision_Interpretation, T1.VisitAMADecision_Discussion, T1.VisitAMADecision_Risk, T1.VisitAMADecision_ProblemLevel, T1.VisitAMADecision_DataLevel, T1.VisitAMADecision_RiskLevel, T1.VisitAMADecision_StableAcute, T1.VisitAMADecision_AcuteUncomplicatedHospital, T1.VisitAMADecision_MultipleMorbidities)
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
        FROM efOffice.VisitAMADecision AS T
    ) AS T1");
        }
    }
}
