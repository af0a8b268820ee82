using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure.MappingViews;
using System.Text;

namespace Edm_EntityMappingGeneratedViews
{
    [System.CodeDom.Compiler.GeneratedCode("Entity Framework 6 Power Tools", "0.9.5.0")]
    internal sealed class ViewsForBaseEntitySetsfe239ffbc03d0919ce88378df0ec27c9bb6b0ded634b368b32117410e7e455af : DbMappingViewCache
    {
        private const string StoreContainer = "CodeFirstDatabase";
        private const string StoreSchema = "CodeFirstDatabaseSchema";
        private const string ModelContainer = "efOffice";
        private const string ModelSchema = "OfficeServer";

        private static readonly Dictionary<string, string> Views = CreateViews();

        public override string MappingHashValue
        {
            get { return "fe239ffbc03d0919ce88378df0ec27c9bb6b0ded634b368b32117410e7e455af"; }
        }

        public override DbMappingView GetView(EntitySetBase extent)
        {
            if (extent == null)
                throw new ArgumentNullException("extent");

            string extentName = extent.EntityContainer.Name + "." + extent.Name;
            string view;
            return Views.TryGetValue(extentName, out view) ? new DbMappingView(view) : null;
        }

        private static Dictionary<string, string> CreateViews()
        {
            var views = new Dictionary<string, string>();

            AddPair(views, "ActionType", "ActionTypeId", "actiontype:actiontype1");
            AddPair(views, "AuditTrail", "LogMasterID", "AreaID", "AffectedIds", "ActionID", "UserXML", "OfficeXML",
                "ElementName", "timestamp", "AuditedXMLID", "ReasonID", "ActionType", "CheckSum", "PrimaryIds", "Columns", "test");
            AddPair(views, "AuditedXML", "AuditedXMLID", "Document", "XMLVersion", "diff", "checksum", "Columns");
            AddPair(views, "AuditTrailReason", "ReasonID", "Reason", "checksum", "Columns");
            AddPair(views, "Administrator", "AdministratorID", "Password");
            AddPair(views, "ADOffices", "ObjectSID", "OfficeID");
            AddPair(views, "ADPrincipals", "ObjectSID", "UserSecurityLevelID", "DisplayName", "IsGroup");
            AddPair(views, "UserSecurityLevels", "UserSecurityLevelID", "UserSecurityLevelName", "UserSecuritySettings",
                "UserSecuritySettingsData", "Revision", "RevisionDate");
            AddPair(views, "Users", "UserID", "UserSecurityLevelID", "FirstName", "LastName", "Password", "Archive",
                "CredentialID", "PasswordAssignedDate", "Revision", "RevisionDate", "FailedLogins", "LastSeen", "LoggedIn",
                "LockedOut", "LastFailedLogin", "UnlockTime", "Machine", "MachineUser");
            AddPair(views, "ReportOptions", "ReportOptionsID", "OfficeID", "UserID", "VisitSummaryXML", "HistoryLevel",
                "ExamLevel", "DecisionLevel", "Notes", "ProviderMod", "ReviewerMod", "ReviewerDx", "ProviderDx",
                "ProviderProcedure", "ReviewerProcedure", "ProviderProcedureModifiers", "ReviewerProcedureModifiers",
                "ReportOptionsName", "Status", "Variance", "BilledEM", "Specialty", "Service", "SubService", "NoteMacro",
                "Reviewer", "ADUserSID", "Attending", "Requesting");
            AddPair(views, "Offices", "OfficeID", "Name", "Address", "City", "State", "Zip", "Phone", "Fax", "Visible",
                "RVUFacility", "RevisionDate", "Revision");
            AddPair(views, "BilledFrequency", "BilledFrequencyID", "OfficeID", "ProviderID", "SpecialtyID",
                "BilledFrequencyListName", "BilledFrequencyData");
            AddPair(views, "ProvidersAttending", "ProviderID", "OfficeID", "LastName", "FirstName", "SpecialtyID",
                "ExamTypeID", "FeeScheduleID", "PayorID", "Notes", "PhysicianAssistant", "Archive", "ReauditDate",
                "Revision", "RevisionDate");
            AddPair(views, "FeeSchedules", "FeeScheduleID", "OfficeID", "FeeScheduleName", "Revision", "RevisionDate", "Archive");
            AddPair(views, "FeeScheduleData", "FeescheduleID", "Code", "Modifier", "NonFacilityFee", "MalpracticeRVU",
                "NonFacilityPERVU", "WorkRVU", "NonFacilityTotalRVU", "FacilityFee", "FacilityPERVU", "FacilityTotalRVU");
            AddPair(views, "Payors", "PayorID", "OfficeID", "PayorName", "DefaultFeeScheduleID", "Revision", "RevisionDate");
            AddPair(views, "VisitAuditPrep", "VisitAuditPrepID", "PatientID", "AttendingProviderID", "RequestingProviderID",
                "UserID", "VisitDate", "FeeScheduleID", "PayorID", "Notes", "OfficeID", "PatientStatus", "RVUFacility",
                "Procedures", "Modifiers", "Diagnosis", "NoteMacros", "AuditedDocumentID", "RevisionDate", "Revision", "ADUserSID");
            AddPair(views, "Documents", "DocumentID", "DocumentParentID", "DocumentName", "VisitID", "Visible", "OfficeID",
                "Revision", "RevisionDate", "DocumentSecondaryID");
            AddPair(views, "Pages", "PageID", "DocumentID", "ImageID", "PageNumber");
            AddPair(views, "Images", "ImageID", "PhysicalImage");
            AddPair(views, "Points", "PointID", "PageID", "ElementTypeID", "ElementCategoryID", "ElementID", "StartX",
                "StartY", "EndX", "EndY", "Note", "OtherGUID", "Ordinal", "DocumentID");
            AddPair(views, "VisitMaster", "VisitID", "OfficeID", "PatientID", "VisitDate", "AuditDate", "Status",
                "AttendingProviderID", "RequestingProviderID", "UserID", "PayorID", "ServiceTypeID", "SubServiceTypeID",
                "Notes", "Archive", "Deleted", "ChildVisitID", "MetConsultRequirements", "MetIncidentToRequirements",
                "ResidentID", "TeachingCode", "RVUFacility", "EditedVisitID", "FeeConversionFactor", "AuditedDocumentID",
                "Revision", "RevisionDate", "VisitSecondaryID", "AdditionalProviderID", "SplitSharedCode", "ADUserSID",
                "ReviewerName", "OriginalReviewerName");
            AddPair(views, "NoteMacros", "NoteMacroID", "OfficeID", "MacroTypeID", "MacroName", "MacroContents",
                "MacroPointValue", "Revision", "RevisionDate", "Archive");
            AddPair(views, "Patients", "PatientID", "OfficeID", "LastName", "FirstName", "DOB", "Gender", "Revision", "RevisionDate");
            AddPair(views, "ProvidersRequesting", "ProviderID", "OfficeID", "FirstName", "LastName", "SpecialtyID",
                "PhysicianAssistant", "Archive", "Revision", "RevisionDate");
            AddPair(views, "Specialties", "SpecialtyID", "OfficeID", "Specialty", "SpecialtyNumber", "Revision", "RevisionDate");
            AddPair(views, "Residents", "ResidentID", "OfficeID", "LastName", "FirstName", "Archive", "Revision", "RevisionDate");
            AddPair(views, "VisitAMADecision", "VisitID", "SelfLimited", "StableChronic", "AcuteUncomplicated",
                "ChronicExacerbated", "UndiagnosedNew", "AcuteSystemic", "AcuteComplicated", "ChronicSevere", "AcuteThreat",
                "NoteReview", "TestReview", "TestOrder", "Historian", "Interpretation", "Discussion", "Risk", "ProblemLevel",
                "DataLevel", "RiskLevel", "StableAcute", "AcuteUncomplicatedHospital", "MultipleMorbidities");
            AddPair(views, "VisitCMSDecision", "VisitID", "NumberOfDiagnosis", "EstablishedImproved", "EstablishedFailing",
                "NewNoAdditionalWork", "NewAdditionalWork", "ReviewLabTests", "ReviewRadiology", "ReviewMedicine",
                "DiscussTests", "IndependentReview", "DiscussOldRecords", "ReviewOldRecords", "Risk", "OptionLevel",
                "DataLevel", "RiskLevel");
            AddPair(views, "VisitDiagnosis", "VisitID", "Provider", "Ordinal", "ProcedureCode", "DiagnosisCode",
                "DiagnosisOrdinal", "DiagnosisDescription", "Version");
            AddPair(views, "VisitProcedures", "VisitID", "Provider", "Ordinal", "Code", "Description", "modifier", "fee",
                "RVU", "Units", "SingleProcedure");
            AddPair(views, "VisitExamElements", "VisitID", "ExamTypeID", "ExamElementID");
            AddPair(views, "VisitFinal", "VisitID", "FaceToFaceTime", "CounselingTime", "ProviderCode", "ProviderModifiers",
                "UserCode", "UserModifiers", "FeeScheduleID", "Variance", "HistoryLevel", "ExamTypeID", "ExamLevel",
                "DecisionTypeID", "DecisionLevel", "DC", "PsychTime", "ProlongedTime", "isNeonatalTransport", "isHypothermic",
                "DaysHypothermic", "Area", "ProcedureTotal", "ProcedureAccurate", "DiagnosisTotal", "DiagnosisAccurate",
                "TimeBased", "HistoryTypeID", "MDMRequired", "PreferTime", "MultipleHPI", "ClinicalStaffTime",
                "ProlongedClinicalStaffTime");
            AddPair(views, "VisitHistory", "VisitID", "HistoryItemID", "historyElementValue");
            AddPair(views, "VisitHistoryLevels", "VisitID", "HPILevel", "ROSLevel", "PFSHLevel");
            AddPair(views, "VisitHistoryUnobtainable", "VisitID", "HistoryUnobtainableLevel", "HistoryUnobtainableReason");
            AddPair(views, "VisitMedicalNecessity", "VisitID", "QuestionNumber", "Selection");
            AddPair(views, "VisitOtherQuestions", "VisitID", "QuestionTypeID", "QuestionNumber", "Continue");
            AddPair(views, "VisitTrailblazerDecision", "VisitID", "ProblemsEvident", "OpenProcedure", "PhysicalTherapy",
                "ClosedTreatment", "IVFluids", "ComplexInsulin", "ConservativeMeasures", "RadiationTherapy", "JointInjection",
                "PatientEducation", "AdmitHospital", "DiscussCaseManagement_Options", "Other", "LabProcedures",
                "RadiologyProcedures", "MedicalProcedures", "IndependentVisualizations", "DiscussTestResults",
                "DiscussCaseDataReviewed", "PhysiologicMonitoring", "OrderNoSummary", "OrderSummary", "DecisionProblems",
                "DecisionRisk");
            AddPair(views, "Modifiers", "ModifierID", "Modifier", "OfficeID", "Description", "Revision", "RevisionDate");
            AddPair(views, "PointPreferences", "OfficeID", "DepartmentID", "VarianceNegative1", "VarianceNegative2",
                "VarianceNegative3", "VarianceNegative4", "VarianceNegative5", "VariancePositive1", "VariancePositive2",
                "VariancePositive3", "VariancePositive4", "VariancePositive5", "VarianceWrongCategory", "DiagnosisError",
                "IndividualDiagnosis", "ProcedureError", "IndividualProcedure", "IT", "TP", "DC", "PercentagesXML");
            AddPair(views, "RiskElements", "RiskElementID", "OfficeID", "RiskCategoryID", "RiskLevelID", "RiskDescription",
                "Archive", "Revision", "RevisionDate");
            AddPair(views, "UserOffices", "UserID", "OfficeID", "Visible", "LastSeen", "LoggedIn");
            AddPair(views, "UserPreferences", "UserID", "LastOffice", "DefaultExamType", "DiagnosisByCode", "ProcedureByCode",
                "DefaultMDM", "LinkedProcedureDiagnosis", "RVULocality", "RVUType", "FeeMultiplier");
            AddPair(views, "UserSecurityLevelSettingData", "UserSecurityLevelSettingDataID", "UserSecurityLevelID",
                "UserSecurityLevelSettingID", "Selected");
            AddPair(views, "UserSecurityLevelSettings", "UserSecurityLevelSettingID", "UserSecurityLevelSettingName");
            AddPair(views, "ADUserData", "UserSID", "FirstName", "LastName", "AutoName", "LastSeen", "LoggedIn", "Machine",
                "SessionID", "Locked");
            AddPair(views, "ADUserOffices", "UserSID", "OfficeID", "Visible", "LastSeen", "LoggedIn");
            AddPair(views, "Checksum", "ID", "Checksum:Checksum1", "Timestamp");
            AddPair(views, "ConcurrentUsers", "id", "LicenseID", "timestamp");
            AddPair(views, "Credentials", "CredentialID", "CredentialName", "CredentialAbbreviation");
            AddPair(views, "DatabaseVersion", "Version", "SubVersion");
            AddPair(views, "Master", "MasterID", "CustomerID", "OfficeID", "LocationID");
            AddPair(views, "One", "ID", "UID", "Content", "DB_Action", "Timestamp");
            AddPair(views, "PasswordSettings", "PasswordSettingID", "PasswordSettingName", "PasswordSettingValue", "Selected");
            AddPair(views, "Preferences", "PreferenceName", "PreferenceValue", "Revision", "RevisionDate", "DisplayName", "Description");
            AddPair(views, "sessions", "sessionID", "licenseID", "lastTimestamp");
            AddPair(views, "v_OfficePoints", "OfficeID", "rowXML");
            AddPair(views, "VisitChartNote", "DocumentID", "PatientID", "ProviderID", "VisitDate", "VisitID");
            AddPair(views, "vwAuditLogMasterCrossOffice", "LogMasterID", "OfficeID");
            AddPair(views, "vwAuditLogMasterCrossVisit", "LogMasterID", "VisitID");

            views.Add("CodeFirstDatabase.NoteMacrosVisitAuditPrep",
                "\r\n    SELECT VALUE -- Constructing NoteMacrosVisitAuditPrep\r\n" +
                "        [CodeFirstDatabaseSchema.NoteMacrosVisitAuditPrep](T1.NoteMacrosVisitAuditPrep_NoteMacroID, T1.NoteMacrosVisitAuditPrep_VisitAuditPrepID)\r\n" +
                "    FROM (\r\n" +
                "        SELECT \r\n" +
                "            Key(T.NoteMacros_VisitAuditPrep_Source).NoteMacroID AS NoteMacrosVisitAuditPrep_NoteMacroID, \r\n" +
                "            Key(T.NoteMacros_VisitAuditPrep_Target).VisitAuditPrepID AS NoteMacrosVisitAuditPrep_VisitAuditPrepID, \r\n" +
                "            True AS _from0\r\n" +
                "        FROM efOffice.NoteMacros_VisitAuditPrep AS T\r\n" +
                "    ) AS T1");

            views.Add("CodeFirstDatabase.NoteMacrosVisitMaster",
                "\r\n    SELECT VALUE -- Constructing NoteMacrosVisitMaster\r\n" +
                "        [CodeFirstDatabaseSchema.NoteMacrosVisitMaster](T1.NoteMacrosVisitMaster_NoteMacroID, T1.NoteMacrosVisitMaster_VisitID)\r\n" +
                "    FROM (\r\n" +
                "        SELECT \r\n" +
                "            Key(T.NoteMacros_VisitMaster_Source).NoteMacroID AS NoteMacrosVisitMaster_NoteMacroID, \r\n" +
                "            Key(T.NoteMacros_VisitMaster_Target).VisitID AS NoteMacrosVisitMaster_VisitID, \r\n" +
                "            True AS _from0\r\n" +
                "        FROM efOffice.NoteMacros_VisitMaster AS T\r\n" +
                "    ) AS T1");

            views.Add("efOffice.NoteMacros_VisitAuditPrep",
                "\r\n    SELECT VALUE -- Constructing NoteMacros_VisitAuditPrep\r\n" +
                "        [OfficeServer.NoteMacros_VisitAuditPrep](T3.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source], T3.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target])\r\n" +
                "    FROM (\r\n" +
                "        SELECT -- Constructing NoteMacros_VisitAuditPrep_Source\r\n" +
                "            CreateRef(efOffice.NoteMacros, row(T2.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source.NoteMacroID]), [OfficeServer.NoteMacros]) AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source], \r\n" +
                "            T2.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target]\r\n" +
                "        FROM (\r\n" +
                "            SELECT -- Constructing NoteMacros_VisitAuditPrep_Target\r\n" +
                "                T1.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source.NoteMacroID], \r\n" +
                "                CreateRef(efOffice.VisitAuditPrep, row(T1.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target.VisitAuditPrepID]), [OfficeServer.VisitAuditPrep]) AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target]\r\n" +
                "            FROM (\r\n" +
                "                SELECT \r\n" +
                "                    T.NoteMacroID AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source.NoteMacroID], \r\n" +
                "                    T.VisitAuditPrepID AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target.VisitAuditPrepID], \r\n" +
                "                    True AS _from0\r\n" +
                "                FROM CodeFirstDatabase.NoteMacrosVisitAuditPrep AS T\r\n" +
                "            ) AS T1\r\n" +
                "        ) AS T2\r\n" +
                "    ) AS T3");

            views.Add("efOffice.NoteMacros_VisitMaster",
                "\r\n    SELECT VALUE -- Constructing NoteMacros_VisitMaster\r\n" +
                "        [OfficeServer.NoteMacros_VisitMaster](T3.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source], T3.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target])\r\n" +
                "    FROM (\r\n" +
                "        SELECT -- Constructing NoteMacros_VisitMaster_Source\r\n" +
                "            CreateRef(efOffice.NoteMacros, row(T2.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source.NoteMacroID]), [OfficeServer.NoteMacros]) AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source], \r\n" +
                "            T2.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target]\r\n" +
                "        FROM (\r\n" +
                "            SELECT -- Constructing NoteMacros_VisitMaster_Target\r\n" +
                "                T1.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source.NoteMacroID], \r\n" +
                "                CreateRef(efOffice.VisitMaster, row(T1.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target.VisitID]), [OfficeServer.VisitMaster]) AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target]\r\n" +
                "            FROM (\r\n" +
                "                SELECT \r\n" +
                "                    T.NoteMacroID AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source.NoteMacroID], \r\n" +
                "                    T.VisitID AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target.VisitID], \r\n" +
                "                    True AS _from0\r\n" +
                "                FROM CodeFirstDatabase.NoteMacrosVisitMaster AS T\r\n" +
                "            ) AS T1\r\n" +
                "        ) AS T2\r\n" +
                "    ) AS T3");

            return views;
        }

        // A column given as "store:model" has different names on the two sides; otherwise both are the same.
        private static void AddPair(Dictionary<string, string> views, string typeName, params string[] columns)
        {
            views.Add(StoreContainer + "." + typeName, BuildView(typeName, StoreSchema, ModelContainer, columns, true));
            views.Add(ModelContainer + "." + typeName, BuildView(typeName, ModelSchema, StoreContainer, columns, false));
        }

        private static string BuildView(string typeName, string schema, string source, string[] columns, bool toStore)
        {
            var projection = new StringBuilder();
            var selection = new StringBuilder();

            for (int i = 0; i < columns.Length; i++)
            {
                string[] names = columns[i].Split(':');
                string storeName = names[0];
                string modelName = names.Length > 1 ? names[1] : names[0];
                string readName = toStore ? modelName : storeName;
                string writtenName = toStore ? storeName : modelName;

                string alias = typeName.Contains("_") || writtenName.Contains("_")
                    ? "[" + typeName + "." + writtenName + "]"
                    : typeName + "_" + writtenName;

                if (i > 0)
                    projection.Append(", ");
                projection.Append("T1.").Append(alias);

                selection.Append("            T.").Append(readName).Append(" AS ").Append(alias).Append(", \r\n");
            }

            return "\r\n    SELECT VALUE -- Constructing " + typeName + "\r\n" +
                   "        [" + schema + "." + typeName + "](" + projection + ")\r\n" +
                   "    FROM (\r\n" +
                   "        SELECT \r\n" +
                   selection +
                   "            True AS _from0\r\n" +
                   "        FROM " + source + "." + typeName + " AS T\r\n" +
                   "    ) AS T1";
        }
    }
}
