/*
 * Supplies Entity Framework mapping views as Entity SQL text, one DbMappingView per method, for
 * eight sets: One, PasswordSettings, Preferences, sessions, v_OfficePoints, VisitChartNote,
 * vwAuditLogMasterCrossOffice and vwAuditLogMasterCrossVisit. Each even-numbered method reads an
 * efOffice set and builds CodeFirstDatabaseSchema rows. The odd-numbered method after it reads the
 * matching CodeFirstDatabase set and builds OfficeServer entities, so a pair carries the same
 * columns in opposite directions. No state is shared, and every call builds a new view from a
 * constant string.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Entity.Infrastructure.MappingViews;
    
    internal sealed partial class ViewsForBaseEntitySets8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b : DbMappingViewCache
    {
        /// <summary>
        /// Builds the One view from efOffice.One. The constructor takes its five arguments by
        /// position, so ID, UID, Content, DB_Action and Timestamp must stay in the member order of
        /// CodeFirstDatabaseSchema.One.
        /// </summary>
        private static DbMappingView GetView120()
        {
            // The inner SELECT gives each column a type-prefixed alias, and SELECT VALUE passes
            // those aliases to the constructor, so a source row with ID 7 becomes a One whose
            // first member is 7. The alias [One.DB_Action] contains a dot, so it is bracketed in
            // both places it appears. The constant True AS _from0 column is not passed to the
            // constructor.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing One\r\n        [CodeFirstDatabaseSchema.One](T1.One_ID, T1.One_UID, T1.One_Content, T1.[One.DB_Action], T1.One_Timestamp)\r\n    FROM (\r\n        SELECT \r\n            T.ID AS One_ID, \r\n            T.UID AS One_UID, \r\n            T.Content AS One_Content, \r\n            T.DB_Action AS [One.DB_Action], \r\n            T.Timestamp AS One_Timestamp, \r\n            True AS _from0\r\n        FROM efOffice.One AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Reverse of GetView120: reads CodeFirstDatabase.One and builds OfficeServer.One from the
        /// same five columns in the same order.
        /// </summary>
        private static DbMappingView GetView121()
        {
            // Keep this column list identical to GetView120's, or the two directions stop carrying
            // the same members.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing One\r\n        [OfficeServer.One](T1.One_ID, T1.One_UID, T1.One_Content, T1.[One.DB_Action], T1.One_Timestamp)\r\n    FROM (\r\n        SELECT \r\n            T.ID AS One_ID, \r\n            T.UID AS One_UID, \r\n            T.Content AS One_Content, \r\n            T.DB_Action AS [One.DB_Action], \r\n            T.Timestamp AS One_Timestamp, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.One AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// PasswordSettings view from efOffice, with four positional arguments: PasswordSettingID,
        /// PasswordSettingName, PasswordSettingValue and Selected.
        /// </summary>
        private static DbMappingView GetView122()
        {
            // Aliases such as PasswordSettings_Selected contain no dot, so unlike the One and
            // v_OfficePoints aliases they need no brackets.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing PasswordSettings\r\n        [CodeFirstDatabaseSchema.PasswordSettings](T1.PasswordSettings_PasswordSettingID, T1.PasswordSettings_PasswordSettingName, T1.PasswordSettings_PasswordSettingValue, T1.PasswordSettings_Selected)\r\n    FROM (\r\n        SELECT \r\n            T.PasswordSettingID AS PasswordSettings_PasswordSettingID, \r\n            T.PasswordSettingName AS PasswordSettings_PasswordSettingName, \r\n            T.PasswordSettingValue AS PasswordSettings_PasswordSettingValue, \r\n            T.Selected AS PasswordSettings_Selected, \r\n            True AS _from0\r\n        FROM efOffice.PasswordSettings AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Counterpart of GetView122, reading CodeFirstDatabase.PasswordSettings and building
        /// OfficeServer.PasswordSettings.
        /// </summary>
        private static DbMappingView GetView123()
        {
            // Any column added to either PasswordSettings view has to be added to both, at the
            // same position.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing PasswordSettings\r\n        [OfficeServer.PasswordSettings](T1.PasswordSettings_PasswordSettingID, T1.PasswordSettings_PasswordSettingName, T1.PasswordSettings_PasswordSettingValue, T1.PasswordSettings_Selected)\r\n    FROM (\r\n        SELECT \r\n            T.PasswordSettingID AS PasswordSettings_PasswordSettingID, \r\n            T.PasswordSettingName AS PasswordSettings_PasswordSettingName, \r\n            T.PasswordSettingValue AS PasswordSettings_PasswordSettingValue, \r\n            T.Selected AS PasswordSettings_Selected, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.PasswordSettings AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Preferences carries six members, the most of any view here. The sixth argument,
        /// Description, fills the sixth member. Inserting a column between Revision and
        /// RevisionDate would move every later argument one slot along.
        /// </summary>
        private static DbMappingView GetView124()
        {
            // RevisionDate, DisplayName and Description pass through unchanged; only their aliases
            // gain the Preferences_ prefix.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Preferences\r\n        [CodeFirstDatabaseSchema.Preferences](T1.Preferences_PreferenceName, T1.Preferences_PreferenceValue, T1.Preferences_Revision, T1.Preferences_RevisionDate, T1.Preferences_DisplayName, T1.Preferences_Description)\r\n    FROM (\r\n        SELECT \r\n            T.PreferenceName AS Preferences_PreferenceName, \r\n            T.PreferenceValue AS Preferences_PreferenceValue, \r\n            T.Revision AS Preferences_Revision, \r\n            T.RevisionDate AS Preferences_RevisionDate, \r\n            T.DisplayName AS Preferences_DisplayName, \r\n            T.Description AS Preferences_Description, \r\n            True AS _from0\r\n        FROM efOffice.Preferences AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Counterpart of GetView124, reading CodeFirstDatabase.Preferences and building
        /// OfficeServer.Preferences with the same six columns.
        /// </summary>
        private static DbMappingView GetView125()
        {
            // The argument order here mirrors GetView124 exactly, from PreferenceName first
            // through Description last.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Preferences\r\n        [OfficeServer.Preferences](T1.Preferences_PreferenceName, T1.Preferences_PreferenceValue, T1.Preferences_Revision, T1.Preferences_RevisionDate, T1.Preferences_DisplayName, T1.Preferences_Description)\r\n    FROM (\r\n        SELECT \r\n            T.PreferenceName AS Preferences_PreferenceName, \r\n            T.PreferenceValue AS Preferences_PreferenceValue, \r\n            T.Revision AS Preferences_Revision, \r\n            T.RevisionDate AS Preferences_RevisionDate, \r\n            T.DisplayName AS Preferences_DisplayName, \r\n            T.Description AS Preferences_Description, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.Preferences AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for sessions from efOffice, built from sessionID, licenseID and lastTimestamp in
        /// that order.
        /// </summary>
        private static DbMappingView GetView126()
        {
            // The lower-case set name is used as it stands in the source, the type and the
            // aliases, so a case change must be made in all three.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing sessions\r\n        [CodeFirstDatabaseSchema.sessions](T1.sessions_sessionID, T1.sessions_licenseID, T1.sessions_lastTimestamp)\r\n    FROM (\r\n        SELECT \r\n            T.sessionID AS sessions_sessionID, \r\n            T.licenseID AS sessions_licenseID, \r\n            T.lastTimestamp AS sessions_lastTimestamp, \r\n            True AS _from0\r\n        FROM efOffice.sessions AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Counterpart of GetView126, reading CodeFirstDatabase.sessions and building
        /// OfficeServer.sessions.
        /// </summary>
        private static DbMappingView GetView127()
        {
            // Same three positional columns as GetView126.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing sessions\r\n        [OfficeServer.sessions](T1.sessions_sessionID, T1.sessions_licenseID, T1.sessions_lastTimestamp)\r\n    FROM (\r\n        SELECT \r\n            T.sessionID AS sessions_sessionID, \r\n            T.licenseID AS sessions_licenseID, \r\n            T.lastTimestamp AS sessions_lastTimestamp, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.sessions AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for v_OfficePoints from efOffice, with two members: OfficeID and rowXML.
        /// </summary>
        private static DbMappingView GetView128()
        {
            // Both aliases, [v_OfficePoints.OfficeID] and [v_OfficePoints.rowXML], contain a dot
            // and are bracketed, as [One.DB_Action] is in GetView120.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing v_OfficePoints\r\n        [CodeFirstDatabaseSchema.v_OfficePoints](T1.[v_OfficePoints.OfficeID], T1.[v_OfficePoints.rowXML])\r\n    FROM (\r\n        SELECT \r\n            T.OfficeID AS [v_OfficePoints.OfficeID], \r\n            T.rowXML AS [v_OfficePoints.rowXML], \r\n            True AS _from0\r\n        FROM efOffice.v_OfficePoints AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Counterpart of GetView128, from CodeFirstDatabase.v_OfficePoints to
        /// OfficeServer.v_OfficePoints.
        /// </summary>
        private static DbMappingView GetView129()
        {
            // Bracketed aliases must match character for character between the inner SELECT and
            // the constructor call.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing v_OfficePoints\r\n        [OfficeServer.v_OfficePoints](T1.[v_OfficePoints.OfficeID], T1.[v_OfficePoints.rowXML])\r\n    FROM (\r\n        SELECT \r\n            T.OfficeID AS [v_OfficePoints.OfficeID], \r\n            T.rowXML AS [v_OfficePoints.rowXML], \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.v_OfficePoints AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// VisitChartNote view from efOffice, with five positional arguments from DocumentID
        /// through VisitID.
        /// </summary>
        private static DbMappingView GetView130()
        {
            // The order here is DocumentID, PatientID, ProviderID, VisitDate, VisitID, and it must
            // match the CodeFirstDatabaseSchema.VisitChartNote members.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing VisitChartNote\r\n        [CodeFirstDatabaseSchema.VisitChartNote](T1.VisitChartNote_DocumentID, T1.VisitChartNote_PatientID, T1.VisitChartNote_ProviderID, T1.VisitChartNote_VisitDate, T1.VisitChartNote_VisitID)\r\n    FROM (\r\n        SELECT \r\n            T.DocumentID AS VisitChartNote_DocumentID, \r\n            T.PatientID AS VisitChartNote_PatientID, \r\n            T.ProviderID AS VisitChartNote_ProviderID, \r\n            T.VisitDate AS VisitChartNote_VisitDate, \r\n            T.VisitID AS VisitChartNote_VisitID, \r\n            True AS _from0\r\n        FROM efOffice.VisitChartNote AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Counterpart of GetView130, reading CodeFirstDatabase.VisitChartNote and building
        /// OfficeServer.VisitChartNote.
        /// </summary>
        private static DbMappingView GetView131()
        {
            // Same five columns in the same order as GetView130.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing VisitChartNote\r\n        [OfficeServer.VisitChartNote](T1.VisitChartNote_DocumentID, T1.VisitChartNote_PatientID, T1.VisitChartNote_ProviderID, T1.VisitChartNote_VisitDate, T1.VisitChartNote_VisitID)\r\n    FROM (\r\n        SELECT \r\n            T.DocumentID AS VisitChartNote_DocumentID, \r\n            T.PatientID AS VisitChartNote_PatientID, \r\n            T.ProviderID AS VisitChartNote_ProviderID, \r\n            T.VisitDate AS VisitChartNote_VisitDate, \r\n            T.VisitID AS VisitChartNote_VisitID, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.VisitChartNote AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for vwAuditLogMasterCrossOffice from efOffice, pairing LogMasterID with OfficeID.
        /// </summary>
        private static DbMappingView GetView132()
        {
            // Only two columns are projected, and the constructor takes exactly those two by
            // position.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing vwAuditLogMasterCrossOffice\r\n        [CodeFirstDatabaseSchema.vwAuditLogMasterCrossOffice](T1.vwAuditLogMasterCrossOffice_LogMasterID, T1.vwAuditLogMasterCrossOffice_OfficeID)\r\n    FROM (\r\n        SELECT \r\n            T.LogMasterID AS vwAuditLogMasterCrossOffice_LogMasterID, \r\n            T.OfficeID AS vwAuditLogMasterCrossOffice_OfficeID, \r\n            True AS _from0\r\n        FROM efOffice.vwAuditLogMasterCrossOffice AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Counterpart of GetView132, from CodeFirstDatabase.vwAuditLogMasterCrossOffice to the
        /// OfficeServer type.
        /// </summary>
        private static DbMappingView GetView133()
        {
            // Keep LogMasterID first and OfficeID second, as in GetView132.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing vwAuditLogMasterCrossOffice\r\n        [OfficeServer.vwAuditLogMasterCrossOffice](T1.vwAuditLogMasterCrossOffice_LogMasterID, T1.vwAuditLogMasterCrossOffice_OfficeID)\r\n    FROM (\r\n        SELECT \r\n            T.LogMasterID AS vwAuditLogMasterCrossOffice_LogMasterID, \r\n            T.OfficeID AS vwAuditLogMasterCrossOffice_OfficeID, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.vwAuditLogMasterCrossOffice AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// View for vwAuditLogMasterCrossVisit from efOffice, with the same shape as GetView132 but
        /// VisitID in place of OfficeID.
        /// </summary>
        private static DbMappingView GetView134()
        {
            // LogMasterID fills the first member and VisitID the second.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing vwAuditLogMasterCrossVisit\r\n        [CodeFirstDatabaseSchema.vwAuditLogMasterCrossVisit](T1.vwAuditLogMasterCrossVisit_LogMasterID, T1.vwAuditLogMasterCrossVisit_VisitID)\r\n    FROM (\r\n        SELECT \r\n            T.LogMasterID AS vwAuditLogMasterCrossVisit_LogMasterID, \r\n            T.VisitID AS vwAuditLogMasterCrossVisit_VisitID, \r\n            True AS _from0\r\n        FROM efOffice.vwAuditLogMasterCrossVisit AS T\r\n    ) AS T1");
        }
        
        /// <summary>
        /// Counterpart of GetView134, from CodeFirstDatabase.vwAuditLogMasterCrossVisit to the
        /// OfficeServer type, and the last of the eight pairs.
        /// </summary>
        private static DbMappingView GetView135()
        {
            // Mirrors GetView134 column for column. A change to either view of this pair needs the
            // same change in the other.
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing vwAuditLogMasterCrossVisit\r\n        [OfficeServer.vwAuditLogMasterCrossVisit](T1.vwAuditLogMasterCrossVisit_LogMasterID, T1.vwAuditLogMasterCrossVisit_VisitID)\r\n    FROM (\r\n        SELECT \r\n            T.LogMasterID AS vwAuditLogMasterCrossVisit_LogMasterID, \r\n            T.VisitID AS vwAuditLogMasterCrossVisit_VisitID, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.vwAuditLogMasterCrossVisit AS T\r\n    ) AS T1");
        }
    }
}
