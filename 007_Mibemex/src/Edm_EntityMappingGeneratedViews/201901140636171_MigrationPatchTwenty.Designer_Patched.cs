/*
 * Supplies Entity Framework mapping views as Entity SQL text, one per method, each wrapped in a
 * DbMappingView for the DbMappingViewCache this partial class derives from. Every method reads one
 * entity or association set, gives each column a set-name prefix in an inner SELECT, and passes
 * those columns to a type constructor in the outer SELECT VALUE. GetView53 to GetView59 read
 * efOffice sets and construct CodeFirstDatabaseSchema types. GetView60 to GetView74 read
 * CodeFirstDatabase sets and construct OfficeServer types. The methods are private static and
 * share no fields, so each call builds a fresh view from a constant string and calls can come in
 * any order.
 */
using System.CodeDom.Compiler;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.MappingViews;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Mapping;

namespace Edm_EntityMappingGeneratedViews
{
    internal sealed partial class ViewsForBaseEntitySets8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b : DbMappingViewCache
    {
        /// <summary>
        /// Builds the UserPreferences view from ten columns of efOffice.UserPreferences. There is
        /// no WHERE, join or computed value, so each source row yields exactly one constructed row.
        /// </summary>
        private static DbMappingView GetView53()
        {
            // Entity SQL type constructors bind arguments by position, not by alias. The ten T1
            // arguments must therefore follow the member order of
            // CodeFirstDatabaseSchema.UserPreferences. To add a property, insert the inner column
            // and the constructor argument at the same position.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing UserPreferences
        [CodeFirstDatabaseSchema.UserPreferences](T1.UserPreferences_UserID, T1.UserPreferences_LastOffice, T1.UserPreferences_DefaultExamType, T1.UserPreferences_DiagnosisByCode, T1.UserPreferences_ProcedureByCode, T1.UserPreferences_DefaultMDM, T1.UserPreferences_LinkedProcedureDiagnosis, T1.UserPreferences_RVULocality, T1.UserPreferences_RVUType, T1.UserPreferences_FeeMultiplier)
    FROM (
        SELECT 
            T.UserID AS UserPreferences_UserID, 
            T.LastOffice AS UserPreferences_LastOffice, 
            T.DefaultExamType AS UserPreferences_DefaultExamType, 
            T.DiagnosisByCode AS UserPreferences_DiagnosisByCode, 
            T.ProcedureByCode AS UserPreferences_ProcedureByCode, 
            T.DefaultMDM AS UserPreferences_DefaultMDM, 
            T.LinkedProcedureDiagnosis AS UserPreferences_LinkedProcedureDiagnosis, 
            T.RVULocality AS UserPreferences_RVULocality, 
            T.RVUType AS UserPreferences_RVUType, 
            T.FeeMultiplier AS UserPreferences_FeeMultiplier, 
            True AS _from0
        FROM efOffice.UserPreferences AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the UserSecurityLevelSettingData view from four columns, with
        /// UserSecurityLevelSettingDataID first in both the inner and outer lists.
        /// </summary>
        private static DbMappingView GetView54()
        {
            // The UserSecurityLevelSettingData_ prefix keeps each alias unique inside T1. The
            // outer constructor reads the columns back as T1 plus the alias, so renaming an alias
            // means renaming its argument too.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing UserSecurityLevelSettingData
        [CodeFirstDatabaseSchema.UserSecurityLevelSettingData](T1.UserSecurityLevelSettingData_UserSecurityLevelSettingDataID, T1.UserSecurityLevelSettingData_UserSecurityLevelID, T1.UserSecurityLevelSettingData_UserSecurityLevelSettingID, T1.UserSecurityLevelSettingData_Selected)
    FROM (
        SELECT 
            T.UserSecurityLevelSettingDataID AS UserSecurityLevelSettingData_UserSecurityLevelSettingDataID, 
            T.UserSecurityLevelID AS UserSecurityLevelSettingData_UserSecurityLevelID, 
            T.UserSecurityLevelSettingID AS UserSecurityLevelSettingData_UserSecurityLevelSettingID, 
            T.Selected AS UserSecurityLevelSettingData_Selected, 
            True AS _from0
        FROM efOffice.UserSecurityLevelSettingData AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the UserSecurityLevelSettings view, the narrowest entity view here at two
        /// columns: an ID and a name.
        /// </summary>
        private static DbMappingView GetView55()
        {
            // Same single-source pattern: one inner SELECT over
            // efOffice.UserSecurityLevelSettings, then a two-argument constructor in matching
            // order.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing UserSecurityLevelSettings
        [CodeFirstDatabaseSchema.UserSecurityLevelSettings](T1.UserSecurityLevelSettings_UserSecurityLevelSettingID, T1.UserSecurityLevelSettings_UserSecurityLevelSettingName)
    FROM (
        SELECT 
            T.UserSecurityLevelSettingID AS UserSecurityLevelSettings_UserSecurityLevelSettingID, 
            T.UserSecurityLevelSettingName AS UserSecurityLevelSettings_UserSecurityLevelSettingName, 
            True AS _from0
        FROM efOffice.UserSecurityLevelSettings AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the ADUserData view from nine columns, led by UserSID rather than a numeric ID
        /// column.
        /// </summary>
        private static DbMappingView GetView56()
        {
            // The constant _from0 column is selected with the data but is not a constructor
            // argument, so it does not reach the built row.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ADUserData
        [CodeFirstDatabaseSchema.ADUserData](T1.ADUserData_UserSID, T1.ADUserData_FirstName, T1.ADUserData_LastName, T1.ADUserData_AutoName, T1.ADUserData_LastSeen, T1.ADUserData_LoggedIn, T1.ADUserData_Machine, T1.ADUserData_SessionID, T1.ADUserData_Locked)
    FROM (
        SELECT 
            T.UserSID AS ADUserData_UserSID, 
            T.FirstName AS ADUserData_FirstName, 
            T.LastName AS ADUserData_LastName, 
            T.AutoName AS ADUserData_AutoName, 
            T.LastSeen AS ADUserData_LastSeen, 
            T.LoggedIn AS ADUserData_LoggedIn, 
            T.Machine AS ADUserData_Machine, 
            T.SessionID AS ADUserData_SessionID, 
            T.Locked AS ADUserData_Locked, 
            True AS _from0
        FROM efOffice.ADUserData AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the ADUserOffices view from five columns, pairing UserSID with OfficeID.
        /// </summary>
        private static DbMappingView GetView57()
        {
            // LastSeen and LoggedIn also appear in the ADUserData view. Each view reads only its
            // own set, so the two sets' values are never combined here.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ADUserOffices
        [CodeFirstDatabaseSchema.ADUserOffices](T1.ADUserOffices_UserSID, T1.ADUserOffices_OfficeID, T1.ADUserOffices_Visible, T1.ADUserOffices_LastSeen, T1.ADUserOffices_LoggedIn)
    FROM (
        SELECT 
            T.UserSID AS ADUserOffices_UserSID, 
            T.OfficeID AS ADUserOffices_OfficeID, 
            T.Visible AS ADUserOffices_Visible, 
            T.LastSeen AS ADUserOffices_LastSeen, 
            T.LoggedIn AS ADUserOffices_LoggedIn, 
            True AS _from0
        FROM efOffice.ADUserOffices AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds a link-table view from an association set rather than an entity set. Each element
        /// of efOffice.NoteMacros_VisitAuditPrep relates two entities, and Key() on each end
        /// reference extracts that end's key property.
        /// </summary>
        private static DbMappingView GetView58()
        {
            // A link whose Source end has NoteMacroID 3 and whose Target end has VisitAuditPrepID
            // 7 yields one NoteMacrosVisitAuditPrep row (3, 7). The Source end feeds the first
            // argument and the Target end the second, so swapping the ends would swap the columns.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing NoteMacrosVisitAuditPrep
        [CodeFirstDatabaseSchema.NoteMacrosVisitAuditPrep](T1.NoteMacrosVisitAuditPrep_NoteMacroID, T1.NoteMacrosVisitAuditPrep_VisitAuditPrepID)
    FROM (
        SELECT 
            Key(T.NoteMacros_VisitAuditPrep_Source).NoteMacroID AS NoteMacrosVisitAuditPrep_NoteMacroID, 
            Key(T.NoteMacros_VisitAuditPrep_Target).VisitAuditPrepID AS NoteMacrosVisitAuditPrep_VisitAuditPrepID, 
            True AS _from0
        FROM efOffice.NoteMacros_VisitAuditPrep AS T
    ) AS T1");
        }

        /// <summary>
        /// Same association pattern as GetView58, over efOffice.NoteMacros_VisitMaster. The Target
        /// end's key is read as VisitID.
        /// </summary>
        private static DbMappingView GetView59()
        {
            // Two constructor arguments, NoteMacroID then VisitID, each taken through Key() from
            // one end of the relationship.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing NoteMacrosVisitMaster
        [CodeFirstDatabaseSchema.NoteMacrosVisitMaster](T1.NoteMacrosVisitMaster_NoteMacroID, T1.NoteMacrosVisitMaster_VisitID)
    FROM (
        SELECT 
            Key(T.NoteMacros_VisitMaster_Source).NoteMacroID AS NoteMacrosVisitMaster_NoteMacroID, 
            Key(T.NoteMacros_VisitMaster_Target).VisitID AS NoteMacrosVisitMaster_VisitID, 
            True AS _from0
        FROM efOffice.NoteMacros_VisitMaster AS T
    ) AS T1");
        }

        /// <summary>
        /// First of the views that read CodeFirstDatabase sets and construct OfficeServer types,
        /// the opposite direction from GetView53 to GetView59.
        /// </summary>
        private static DbMappingView GetView60()
        {
            // Two columns, ObjectSID and OfficeID, passed through unchanged in that order.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ADOffices
        [OfficeServer.ADOffices](T1.ADOffices_ObjectSID, T1.ADOffices_OfficeID)
    FROM (
        SELECT 
            T.ObjectSID AS ADOffices_ObjectSID, 
            T.OfficeID AS ADOffices_OfficeID, 
            True AS _from0
        FROM CodeFirstDatabase.ADOffices AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the ADPrincipals view from four columns: ObjectSID, UserSecurityLevelID,
        /// DisplayName and IsGroup.
        /// </summary>
        private static DbMappingView GetView61()
        {
            // The constructor order matches the inner SELECT order. Keep both lists aligned when
            // editing, since positions rather than names decide which property gets each value.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ADPrincipals
        [OfficeServer.ADPrincipals](T1.ADPrincipals_ObjectSID, T1.ADPrincipals_UserSecurityLevelID, T1.ADPrincipals_DisplayName, T1.ADPrincipals_IsGroup)
    FROM (
        SELECT 
            T.ObjectSID AS ADPrincipals_ObjectSID, 
            T.UserSecurityLevelID AS ADPrincipals_UserSecurityLevelID, 
            T.DisplayName AS ADPrincipals_DisplayName, 
            T.IsGroup AS ADPrincipals_IsGroup, 
            True AS _from0
        FROM CodeFirstDatabase.ADPrincipals AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the UserSecurityLevels view from six columns, ending with the Revision and
        /// RevisionDate pair.
        /// </summary>
        private static DbMappingView GetView62()
        {
            // Revision and RevisionDate are copied as stored. Nothing in this view compares,
            // filters on or sets them.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing UserSecurityLevels
        [OfficeServer.UserSecurityLevels](T1.UserSecurityLevels_UserSecurityLevelID, T1.UserSecurityLevels_UserSecurityLevelName, T1.UserSecurityLevels_UserSecuritySettings, T1.UserSecurityLevels_UserSecuritySettingsData, T1.UserSecurityLevels_Revision, T1.UserSecurityLevels_RevisionDate)
    FROM (
        SELECT 
            T.UserSecurityLevelID AS UserSecurityLevels_UserSecurityLevelID, 
            T.UserSecurityLevelName AS UserSecurityLevels_UserSecurityLevelName, 
            T.UserSecuritySettings AS UserSecurityLevels_UserSecuritySettings, 
            T.UserSecuritySettingsData AS UserSecurityLevels_UserSecuritySettingsData, 
            T.Revision AS UserSecurityLevels_Revision, 
            T.RevisionDate AS UserSecurityLevels_RevisionDate, 
            True AS _from0
        FROM CodeFirstDatabase.UserSecurityLevels AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the Users view from eighteen columns, all taken from CodeFirstDatabase.Users
        /// without transformation.
        /// </summary>
        private static DbMappingView GetView63()
        {
            // The eighteen inner aliases line up one-to-one with the eighteen constructor
            // arguments. For example, FailedLogins is eleventh in both lists and UnlockTime is
            // sixteenth, so inserting a column anywhere shifts every later position in both
            // places.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Users
        [OfficeServer.Users](T1.Users_UserID, T1.Users_UserSecurityLevelID, T1.Users_FirstName, T1.Users_LastName, T1.Users_Password, T1.Users_Archive, T1.Users_CredentialID, T1.Users_PasswordAssignedDate, T1.Users_Revision, T1.Users_RevisionDate, T1.Users_FailedLogins, T1.Users_LastSeen, T1.Users_LoggedIn, T1.Users_LockedOut, T1.Users_LastFailedLogin, T1.Users_UnlockTime, T1.Users_Machine, T1.Users_MachineUser)
    FROM (
        SELECT 
            T.UserID AS Users_UserID, 
            T.UserSecurityLevelID AS Users_UserSecurityLevelID, 
            T.FirstName AS Users_FirstName, 
            T.LastName AS Users_LastName, 
            T.Password AS Users_Password, 
            T.Archive AS Users_Archive, 
            T.CredentialID AS Users_CredentialID, 
            T.PasswordAssignedDate AS Users_PasswordAssignedDate, 
            T.Revision AS Users_Revision, 
            T.RevisionDate AS Users_RevisionDate, 
            T.FailedLogins AS Users_FailedLogins, 
            T.LastSeen AS Users_LastSeen, 
            T.LoggedIn AS Users_LoggedIn, 
            T.LockedOut AS Users_LockedOut, 
            T.LastFailedLogin AS Users_LastFailedLogin, 
            T.UnlockTime AS Users_UnlockTime, 
            T.Machine AS Users_Machine, 
            T.MachineUser AS Users_MachineUser, 
            True AS _from0
        FROM CodeFirstDatabase.Users AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the ReportOptions view, the widest in this file at twenty-eight columns.
        /// </summary>
        private static DbMappingView GetView64()
        {
            // The column order follows the type's member order, not a grouping. ReviewerDx comes
            // before ProviderDx, yet ProviderProcedure comes before ReviewerProcedure. Reordering
            // either list to tidy it would bind values to the wrong properties.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ReportOptions
        [OfficeServer.ReportOptions](T1.ReportOptions_ReportOptionsID, T1.ReportOptions_OfficeID, T1.ReportOptions_UserID, T1.ReportOptions_VisitSummaryXML, T1.ReportOptions_HistoryLevel, T1.ReportOptions_ExamLevel, T1.ReportOptions_DecisionLevel, T1.ReportOptions_Notes, T1.ReportOptions_ProviderMod, T1.ReportOptions_ReviewerMod, T1.ReportOptions_ReviewerDx, T1.ReportOptions_ProviderDx, T1.ReportOptions_ProviderProcedure, T1.ReportOptions_ReviewerProcedure, T1.ReportOptions_ProviderProcedureModifiers, T1.ReportOptions_ReviewerProcedureModifiers, T1.ReportOptions_ReportOptionsName, T1.ReportOptions_Status, T1.ReportOptions_Variance, T1.ReportOptions_BilledEM, T1.ReportOptions_Specialty, T1.ReportOptions_Service, T1.ReportOptions_SubService, T1.ReportOptions_NoteMacro, T1.ReportOptions_Reviewer, T1.ReportOptions_ADUserSID, T1.ReportOptions_Attending, T1.ReportOptions_Requesting)
    FROM (
        SELECT 
            T.ReportOptionsID AS ReportOptions_ReportOptionsID, 
            T.OfficeID AS ReportOptions_OfficeID, 
            T.UserID AS ReportOptions_UserID, 
            T.VisitSummaryXML AS ReportOptions_VisitSummaryXML, 
            T.HistoryLevel AS ReportOptions_HistoryLevel, 
            T.ExamLevel AS ReportOptions_ExamLevel, 
            T.DecisionLevel AS ReportOptions_DecisionLevel, 
            T.Notes AS ReportOptions_Notes, 
            T.ProviderMod AS ReportOptions_ProviderMod, 
            T.ReviewerMod AS ReportOptions_ReviewerMod, 
            T.ReviewerDx AS ReportOptions_ReviewerDx, 
            T.ProviderDx AS ReportOptions_ProviderDx, 
            T.ProviderProcedure AS ReportOptions_ProviderProcedure, 
            T.ReviewerProcedure AS ReportOptions_ReviewerProcedure, 
            T.ProviderProcedureModifiers AS ReportOptions_ProviderProcedureModifiers, 
            T.ReviewerProcedureModifiers AS ReportOptions_ReviewerProcedureModifiers, 
            T.ReportOptionsName AS ReportOptions_ReportOptionsName, 
            T.Status AS ReportOptions_Status, 
            T.Variance AS ReportOptions_Variance, 
            T.BilledEM AS ReportOptions_BilledEM, 
            T.Specialty AS ReportOptions_Specialty, 
            T.Service AS ReportOptions_Service, 
            T.SubService AS ReportOptions_SubService, 
            T.NoteMacro AS ReportOptions_NoteMacro, 
            T.Reviewer AS ReportOptions_Reviewer, 
            T.ADUserSID AS ReportOptions_ADUserSID, 
            T.Attending AS ReportOptions_Attending, 
            T.Requesting AS ReportOptions_Requesting, 
            True AS _from0
        FROM CodeFirstDatabase.ReportOptions AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the Offices view from twelve columns. Here RevisionDate comes before Revision,
        /// the reverse of UserSecurityLevels.
        /// </summary>
        private static DbMappingView GetView65()
        {
            // As in every view here, a row of CodeFirstDatabase.Offices becomes exactly one
            // Offices instance, with the twelve arguments in the inner SELECT's order.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Offices
        [OfficeServer.Offices](T1.Offices_OfficeID, T1.Offices_Name, T1.Offices_Address, T1.Offices_City, T1.Offices_State, T1.Offices_Zip, T1.Offices_Phone, T1.Offices_Fax, T1.Offices_Visible, T1.Offices_RVUFacility, T1.Offices_RevisionDate, T1.Offices_Revision)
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
        FROM CodeFirstDatabase.Offices AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the BilledFrequency view from six columns, keyed by BilledFrequencyID and
        /// carrying OfficeID, ProviderID and SpecialtyID.
        /// </summary>
        private static DbMappingView GetView66()
        {
            // All six columns pass straight through. BilledFrequencyData is copied as stored, not
            // parsed or split.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing BilledFrequency
        [OfficeServer.BilledFrequency](T1.BilledFrequency_BilledFrequencyID, T1.BilledFrequency_OfficeID, T1.BilledFrequency_ProviderID, T1.BilledFrequency_SpecialtyID, T1.BilledFrequency_BilledFrequencyListName, T1.BilledFrequency_BilledFrequencyData)
    FROM (
        SELECT 
            T.BilledFrequencyID AS BilledFrequency_BilledFrequencyID, 
            T.OfficeID AS BilledFrequency_OfficeID, 
            T.ProviderID AS BilledFrequency_ProviderID, 
            T.SpecialtyID AS BilledFrequency_SpecialtyID, 
            T.BilledFrequencyListName AS BilledFrequency_BilledFrequencyListName, 
            T.BilledFrequencyData AS BilledFrequency_BilledFrequencyData, 
            True AS _from0
        FROM CodeFirstDatabase.BilledFrequency AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the ProvidersAttending view from fourteen columns, including the FeeScheduleID
        /// and PayorID references.
        /// </summary>
        private static DbMappingView GetView67()
        {
            // FeeScheduleID and PayorID are copied as plain values. No join reaches FeeSchedules
            // or Payors, so a dangling ID still yields a row.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ProvidersAttending
        [OfficeServer.ProvidersAttending](T1.ProvidersAttending_ProviderID, T1.ProvidersAttending_OfficeID, T1.ProvidersAttending_LastName, T1.ProvidersAttending_FirstName, T1.ProvidersAttending_SpecialtyID, T1.ProvidersAttending_ExamTypeID, T1.ProvidersAttending_FeeScheduleID, T1.ProvidersAttending_PayorID, T1.ProvidersAttending_Notes, T1.ProvidersAttending_PhysicianAssistant, T1.ProvidersAttending_Archive, T1.ProvidersAttending_ReauditDate, T1.ProvidersAttending_Revision, T1.ProvidersAttending_RevisionDate)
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
        FROM CodeFirstDatabase.ProvidersAttending AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the FeeSchedules view from six columns, with Archive last.
        /// </summary>
        private static DbMappingView GetView68()
        {
            // Same pass-through pattern, one constructed FeeSchedules instance per stored row.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing FeeSchedules
        [OfficeServer.FeeSchedules](T1.FeeSchedules_FeeScheduleID, T1.FeeSchedules_OfficeID, T1.FeeSchedules_FeeScheduleName, T1.FeeSchedules_Revision, T1.FeeSchedules_RevisionDate, T1.FeeSchedules_Archive)
    FROM (
        SELECT 
            T.FeeScheduleID AS FeeSchedules_FeeScheduleID, 
            T.OfficeID AS FeeSchedules_OfficeID, 
            T.FeeScheduleName AS FeeSchedules_FeeScheduleName, 
            T.Revision AS FeeSchedules_Revision, 
            T.RevisionDate AS FeeSchedules_RevisionDate, 
            T.Archive AS FeeSchedules_Archive, 
            True AS _from0
        FROM CodeFirstDatabase.FeeSchedules AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the FeeScheduleData view from eleven columns. The stored column is spelled
        /// FeescheduleID with a lower-case s, and the alias keeps that spelling.
        /// </summary>
        private static DbMappingView GetView69()
        {
            // Any rename of FeescheduleID must change the inner column, its alias and the first
            // constructor argument together.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing FeeScheduleData
        [OfficeServer.FeeScheduleData](T1.FeeScheduleData_FeescheduleID, T1.FeeScheduleData_Code, T1.FeeScheduleData_Modifier, T1.FeeScheduleData_NonFacilityFee, T1.FeeScheduleData_MalpracticeRVU, T1.FeeScheduleData_NonFacilityPERVU, T1.FeeScheduleData_WorkRVU, T1.FeeScheduleData_NonFacilityTotalRVU, T1.FeeScheduleData_FacilityFee, T1.FeeScheduleData_FacilityPERVU, T1.FeeScheduleData_FacilityTotalRVU)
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
        FROM CodeFirstDatabase.FeeScheduleData AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the Payors view from six columns, including DefaultFeeScheduleID.
        /// </summary>
        private static DbMappingView GetView70()
        {
            // DefaultFeeScheduleID is copied as stored. This view does not check that it names an
            // existing fee schedule.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Payors
        [OfficeServer.Payors](T1.Payors_PayorID, T1.Payors_OfficeID, T1.Payors_PayorName, T1.Payors_DefaultFeeScheduleID, T1.Payors_Revision, T1.Payors_RevisionDate)
    FROM (
        SELECT 
            T.PayorID AS Payors_PayorID, 
            T.OfficeID AS Payors_OfficeID, 
            T.PayorName AS Payors_PayorName, 
            T.DefaultFeeScheduleID AS Payors_DefaultFeeScheduleID, 
            T.Revision AS Payors_Revision, 
            T.RevisionDate AS Payors_RevisionDate, 
            True AS _from0
        FROM CodeFirstDatabase.Payors AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the VisitAuditPrep view from twenty columns, including separate
        /// AttendingProviderID and RequestingProviderID references.
        /// </summary>
        private static DbMappingView GetView71()
        {
            // NoteMacros here is a column of the VisitAuditPrep set. The NoteMacros_VisitAuditPrep
            // association read by GetView58 is a different set, and neither view consults the
            // other.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing VisitAuditPrep
        [OfficeServer.VisitAuditPrep](T1.VisitAuditPrep_VisitAuditPrepID, T1.VisitAuditPrep_PatientID, T1.VisitAuditPrep_AttendingProviderID, T1.VisitAuditPrep_RequestingProviderID, T1.VisitAuditPrep_UserID, T1.VisitAuditPrep_VisitDate, T1.VisitAuditPrep_FeeScheduleID, T1.VisitAuditPrep_PayorID, T1.VisitAuditPrep_Notes, T1.VisitAuditPrep_OfficeID, T1.VisitAuditPrep_PatientStatus, T1.VisitAuditPrep_RVUFacility, T1.VisitAuditPrep_Procedures, T1.VisitAuditPrep_Modifiers, T1.VisitAuditPrep_Diagnosis, T1.VisitAuditPrep_NoteMacros, T1.VisitAuditPrep_AuditedDocumentID, T1.VisitAuditPrep_RevisionDate, T1.VisitAuditPrep_Revision, T1.VisitAuditPrep_ADUserSID)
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
        FROM CodeFirstDatabase.VisitAuditPrep AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the Documents view from nine columns, including DocumentParentID and
        /// DocumentSecondaryID.
        /// </summary>
        private static DbMappingView GetView72()
        {
            // DocumentParentID is passed through as stored. There is no self-join, so parent
            // documents are not resolved in this view.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Documents
        [OfficeServer.Documents](T1.Documents_DocumentID, T1.Documents_DocumentParentID, T1.Documents_DocumentName, T1.Documents_VisitID, T1.Documents_Visible, T1.Documents_OfficeID, T1.Documents_Revision, T1.Documents_RevisionDate, T1.Documents_DocumentSecondaryID)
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
        FROM CodeFirstDatabase.Documents AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the Pages view from four columns that link a page to its DocumentID and ImageID.
        /// </summary>
        private static DbMappingView GetView73()
        {
            // PageNumber is copied as stored. The view applies no ORDER BY, so it implies no page
            // order.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Pages
        [OfficeServer.Pages](T1.Pages_PageID, T1.Pages_DocumentID, T1.Pages_ImageID, T1.Pages_PageNumber)
    FROM (
        SELECT 
            T.PageID AS Pages_PageID, 
            T.DocumentID AS Pages_DocumentID, 
            T.ImageID AS Pages_ImageID, 
            T.PageNumber AS Pages_PageNumber, 
            True AS _from0
        FROM CodeFirstDatabase.Pages AS T
    ) AS T1");
        }

        /// <summary>
        /// Builds the Images view from two columns, ImageID and PhysicalImage.
        /// </summary>
        private static DbMappingView GetView74()
        {
            // PhysicalImage passes through like any other column, with no conversion inside the
            // Entity SQL.
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Images
        [OfficeServer.Images](T1.Images_ImageID, T1.Images_PhysicalImage)
    FROM (
        SELECT 
            T.ImageID AS Images_ImageID, 
            T.PhysicalImage AS Images_PhysicalImage, 
            True AS _from0
        FROM CodeFirstDatabase.Images AS T
    ) AS T1");
        }
    }
}
