namespace Edm_EntityMappingGeneratedViews
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Infrastructure.MappingViews;
    
    internal sealed partial class ViewsForBaseEntitySets8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b : DbMappingViewCache
    {
        private static DbMappingView GetView94()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing VisitOtherQuestions\r\n        [OfficeServer.VisitOtherQuestions](T1.VisitOtherQuestions_VisitID, T1.VisitOtherQuestions_QuestionTypeID, T1.VisitOtherQuestions_QuestionNumber, T1.VisitOtherQuestions_Continue)\r\n    FROM (\r\n        SELECT \r\n            T.VisitID AS VisitOtherQuestions_VisitID, \r\n            T.QuestionTypeID AS VisitOtherQuestions_QuestionTypeID, \r\n            T.QuestionNumber AS VisitOtherQuestions_QuestionNumber, \r\n            T.Continue AS VisitOtherQuestions_Continue, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.VisitOtherQuestions AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView95()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing VisitPreventiveSplitVisit\r\n        [OfficeServer.VisitPreventiveSplitVisit](T1.VisitPreventiveSplitVisit_VisitID, T1.VisitPreventiveSplitVisit_QuestionNumber, T1.VisitPreventiveSplitVisit_Continue)\r\n    FROM (\r\n        SELECT \r\n            T.VisitID AS VisitPreventiveSplitVisit_VisitID, \r\n            T.QuestionNumber AS VisitPreventiveSplitVisit_QuestionNumber, \r\n            T.Continue AS VisitPreventiveSplitVisit_Continue, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.VisitPreventiveSplitVisit AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView96()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing VisitTeachingPhysician\r\n        [OfficeServer.VisitTeachingPhysician](T1.VisitTeachingPhysician_VisitID, T1.VisitTeachingPhysician_QuestionNumber, T1.VisitTeachingPhysician_Continue)\r\n    FROM (\r\n        SELECT \r\n            T.VisitID AS VisitTeachingPhysician_VisitID, \r\n            T.QuestionNumber AS VisitTeachingPhysician_QuestionNumber, \r\n            T.Continue AS VisitTeachingPhysician_Continue, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.VisitTeachingPhysician AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView97()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing VisitTrailblazerDecision\r\n        [OfficeServer.VisitTrailblazerDecision](T1.VisitTrailblazerDecision_VisitID, T1.VisitTrailblazerDecision_ProblemsEvident, T1.VisitTrailblazerDecision_OpenProcedure, T1.VisitTrailblazerDecision_PhysicalTherapy, T1.VisitTrailblazerDecision_ClosedTreatment, T1.VisitTrailblazerDecision_IVFluids, T1.VisitTrailblazerDecision_ComplexInsulin, T1.VisitTrailblazerDecision_ConservativeMeasures, T1.VisitTrailblazerDecision_RadiationTherapy, T1.VisitTrailblazerDecision_JointInjection, T1.VisitTrailblazerDecision_PatientEducation, T1.VisitTrailblazerDecision_AdmitHospital, T1.[VisitTrailblazerDecision.DiscussCaseManagement_Options], T1.VisitTrailblazerDecision_Other, T1.VisitTrailblazerDecision_LabProcedures, T1.VisitTrailblazerDecision_RadiologyProcedures, T1.VisitTrailblazerDecision_MedicalProcedures, T1.VisitTrailblazerDecision_IndependentVisualizations, T1.VisitTrailblazerDecision_DiscussTestResults, T1.VisitTrailblazerDecision_DiscussCaseDataReviewed, T1.VisitTrailblazerDecision_PhysiologicMonitoring, T1.VisitTrailblazerDecision_OrderNoSummary, T1.VisitTrailblazerDecision_OrderSummary, T1.VisitTrailblazerDecision_DecisionProblems, T1.VisitTrailblazerDecision_DecisionRisk)\r\n    FROM (\r\n        SELECT \r\n            T.VisitID AS VisitTrailblazerDecision_VisitID, \r\n            T.ProblemsEvident AS VisitTrailblazerDecision_ProblemsEvident, \r\n            T.OpenProcedure AS VisitTrailblazerDecision_OpenProcedure, \r\n            T.PhysicalTherapy AS VisitTrailblazerDecision_PhysicalTherapy, \r\n            T.ClosedTreatment AS VisitTrailblazerDecision_ClosedTreatment, \r\n            T.IVFluids AS VisitTrailblazerDecision_IVFluids, \r\n            T.ComplexInsulin AS VisitTrailblazerDecision_ComplexInsulin, \r\n            T.ConservativeMeasures AS VisitTrailblazerDecision_ConservativeMeasures, \r\n            T.RadiationTherapy AS VisitTrailblazerDecision_RadiationTherapy, \r\n            T.JointInjection AS VisitTrailblazerDecision_JointInjection, \r\n            T.PatientEducation AS VisitTrailblazerDecision_PatientEducation, \r\n            T.AdmitHospital AS VisitTrailblazerDecision_AdmitHospital, \r\n            T.DiscussCaseManagement_Options AS [VisitTrailblazerDecision.DiscussCaseManagement_Options], \r\n            T.Other AS VisitTrailblazerDecision_Other, \r\n            T.LabProcedures AS VisitTrailblazerDecision_LabProcedures, \r\n            T.RadiologyProcedures AS VisitTrailblazerDecision_RadiologyProcedures, \r\n            T.MedicalProcedures AS VisitTrailblazerDecision_MedicalProcedures, \r\n            T.IndependentVisualizations AS VisitTrailblazerDecision_IndependentVisualizations, \r\n            T.DiscussTestResults AS VisitTrailblazerDecision_DiscussTestResults, \r\n            T.DiscussCaseDataReviewed AS VisitTrailblazerDecision_DiscussCaseDataReviewed, \r\n            T.PhysiologicMonitoring AS VisitTrailblazerDecision_PhysiologicMonitoring, \r\n            T.OrderNoSummary AS VisitTrailblazerDecision_OrderNoSummary, \r\n            T.OrderSummary AS VisitTrailblazerDecision_OrderSummary, \r\n            T.DecisionProblems AS VisitTrailblazerDecision_DecisionProblems, \r\n            T.DecisionRisk AS VisitTrailblazerDecision_DecisionRisk, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.VisitTrailblazerDecision AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView98()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing VisitWelcomeToMedicare\r\n        [OfficeServer.VisitWelcomeToMedicare](T1.VisitWelcomeToMedicare_VisitID, T1.VisitWelcomeToMedicare_QuestionNumber, T1.VisitWelcomeToMedicare_Continue)\r\n    FROM (\r\n        SELECT \r\n            T.VisitID AS VisitWelcomeToMedicare_VisitID, \r\n            T.QuestionNumber AS VisitWelcomeToMedicare_QuestionNumber, \r\n            T.Continue AS VisitWelcomeToMedicare_Continue, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.VisitWelcomeToMedicare AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView99()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Modifiers\r\n        [OfficeServer.Modifiers](T1.Modifiers_ModifierID, T1.Modifiers_Modifier, T1.Modifiers_OfficeID, T1.Modifiers_Description, T1.Modifiers_Revision, T1.Modifiers_RevisionDate)\r\n    FROM (\r\n        SELECT \r\n            T.ModifierID AS Modifiers_ModifierID, \r\n            T.Modifier AS Modifiers_Modifier, \r\n            T.OfficeID AS Modifiers_OfficeID, \r\n            T.Description AS Modifiers_Description, \r\n            T.Revision AS Modifiers_Revision, \r\n            T.RevisionDate AS Modifiers_RevisionDate, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.Modifiers AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView100()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing PointPreferences\r\n        [OfficeServer.PointPreferences](T1.PointPreferences_OfficeID, T1.PointPreferences_DepartmentID, T1.PointPreferences_VarianceNegative1, T1.PointPreferences_VarianceNegative2, T1.PointPreferences_VarianceNegative3, T1.PointPreferences_VarianceNegative4, T1.PointPreferences_VarianceNegative5, T1.PointPreferences_VariancePositive1, T1.PointPreferences_VariancePositive2, T1.PointPreferences_VariancePositive3, T1.PointPreferences_VariancePositive4, T1.PointPreferences_VariancePositive5, T1.PointPreferences_VarianceWrongCategory, T1.PointPreferences_DiagnosisError, T1.PointPreferences_IndividualDiagnosis, T1.PointPreferences_ProcedureError, T1.PointPreferences_IndividualProcedure, T1.PointPreferences_IT, T1.PointPreferences_TP, T1.PointPreferences_DC, T1.PointPreferences_PercentagesXML)\r\n    FROM (\r\n        SELECT \r\n            T.OfficeID AS PointPreferences_OfficeID, \r\n            T.DepartmentID AS PointPreferences_DepartmentID, \r\n            T.VarianceNegative1 AS PointPreferences_VarianceNegative1, \r\n            T.VarianceNegative2 AS PointPreferences_VarianceNegative2, \r\n            T.VarianceNegative3 AS PointPreferences_VarianceNegative3, \r\n            T.VarianceNegative4 AS PointPreferences_VarianceNegative4, \r\n            T.VarianceNegative5 AS PointPreferences_VarianceNegative5, \r\n            T.VariancePositive1 AS PointPreferences_VariancePositive1, \r\n            T.VariancePositive2 AS PointPreferences_VariancePositive2, \r\n            T.VariancePositive3 AS PointPreferences_VariancePositive3, \r\n            T.VariancePositive4 AS PointPreferences_VariancePositive4, \r\n            T.VariancePositive5 AS PointPreferences_VariancePositive5, \r\n            T.VarianceWrongCategory AS PointPreferences_VarianceWrongCategory, \r\n            T.DiagnosisError AS PointPreferences_DiagnosisError, \r\n            T.IndividualDiagnosis AS PointPreferences_IndividualDiagnosis, \r\n            T.ProcedureError AS PointPreferences_ProcedureError, \r\n            T.IndividualProcedure AS PointPreferences_IndividualProcedure, \r\n            T.IT AS PointPreferences_IT, \r\n            T.TP AS PointPreferences_TP, \r\n            T.DC AS PointPreferences_DC, \r\n            T.PercentagesXML AS PointPreferences_PercentagesXML, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.PointPreferences AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView101()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing RiskElements\r\n        [OfficeServer.RiskElements](T1.RiskElements_RiskElementID, T1.RiskElements_OfficeID, T1.RiskElements_RiskCategoryID, T1.RiskElements_RiskLevelID, T1.RiskElements_RiskDescription, T1.RiskElements_Archive, T1.RiskElements_Revision, T1.RiskElements_RevisionDate)\r\n    FROM (\r\n        SELECT \r\n            T.RiskElementID AS RiskElements_RiskElementID, \r\n            T.OfficeID AS RiskElements_OfficeID, \r\n            T.RiskCategoryID AS RiskElements_RiskCategoryID, \r\n            T.RiskLevelID AS RiskElements_RiskLevelID, \r\n            T.RiskDescription AS RiskElements_RiskDescription, \r\n            T.Archive AS RiskElements_Archive, \r\n            T.Revision AS RiskElements_Revision, \r\n            T.RevisionDate AS RiskElements_RevisionDate, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.RiskElements AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView102()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing UserOffices\r\n        [OfficeServer.UserOffices](T1.UserOffices_UserID, T1.UserOffices_OfficeID, T1.UserOffices_Visible, T1.UserOffices_LastSeen, T1.UserOffices_LoggedIn)\r\n    FROM (\r\n        SELECT \r\n            T.UserID AS UserOffices_UserID, \r\n            T.OfficeID AS UserOffices_OfficeID, \r\n            T.Visible AS UserOffices_Visible, \r\n            T.LastSeen AS UserOffices_LastSeen, \r\n            T.LoggedIn AS UserOffices_LoggedIn, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.UserOffices AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView103()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing UserPreferences\r\n        [OfficeServer.UserPreferences](T1.UserPreferences_UserID, T1.UserPreferences_LastOffice, T1.UserPreferences_DefaultExamType, T1.UserPreferences_DiagnosisByCode, T1.UserPreferences_ProcedureByCode, T1.UserPreferences_DefaultMDM, T1.UserPreferences_LinkedProcedureDiagnosis, T1.UserPreferences_RVULocality, T1.UserPreferences_RVUType, T1.UserPreferences_FeeMultiplier)\r\n    FROM (\r\n        SELECT \r\n            T.UserID AS UserPreferences_UserID, \r\n            T.LastOffice AS UserPreferences_LastOffice, \r\n            T.DefaultExamType AS UserPreferences_DefaultExamType, \r\n            T.DiagnosisByCode AS UserPreferences_DiagnosisByCode, \r\n            T.ProcedureByCode AS UserPreferences_ProcedureByCode, \r\n            T.DefaultMDM AS UserPreferences_DefaultMDM, \r\n            T.LinkedProcedureDiagnosis AS UserPreferences_LinkedProcedureDiagnosis, \r\n            T.RVULocality AS UserPreferences_RVULocality, \r\n            T.RVUType AS UserPreferences_RVUType, \r\n            T.FeeMultiplier AS UserPreferences_FeeMultiplier, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.UserPreferences AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView104()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing UserSecurityLevelSettingData\r\n        [OfficeServer.UserSecurityLevelSettingData](T1.UserSecurityLevelSettingData_UserSecurityLevelSettingDataID, T1.UserSecurityLevelSettingData_UserSecurityLevelID, T1.UserSecurityLevelSettingData_UserSecurityLevelSettingID, T1.UserSecurityLevelSettingData_Selected)\r\n    FROM (\r\n        SELECT \r\n            T.UserSecurityLevelSettingDataID AS UserSecurityLevelSettingData_UserSecurityLevelSettingDataID, \r\n            T.UserSecurityLevelID AS UserSecurityLevelSettingData_UserSecurityLevelID, \r\n            T.UserSecurityLevelSettingID AS UserSecurityLevelSettingData_UserSecurityLevelSettingID, \r\n            T.Selected AS UserSecurityLevelSettingData_Selected, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.UserSecurityLevelSettingData AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView105()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing UserSecurityLevelSettings\r\n        [OfficeServer.UserSecurityLevelSettings](T1.UserSecurityLevelSettings_UserSecurityLevelSettingID, T1.UserSecurityLevelSettings_UserSecurityLevelSettingName)\r\n    FROM (\r\n        SELECT \r\n            T.UserSecurityLevelSettingID AS UserSecurityLevelSettings_UserSecurityLevelSettingID, \r\n            T.UserSecurityLevelSettingName AS UserSecurityLevelSettings_UserSecurityLevelSettingName, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.UserSecurityLevelSettings AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView106()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing ADUserData\r\n        [OfficeServer.ADUserData](T1.ADUserData_UserSID, T1.ADUserData_FirstName, T1.ADUserData_LastName, T1.ADUserData_AutoName, T1.ADUserData_LastSeen, T1.ADUserData_LoggedIn, T1.ADUserData_Machine, T1.ADUserData_SessionID, T1.ADUserData_Locked)\r\n    FROM (\r\n        SELECT \r\n            T.UserSID AS ADUserData_UserSID, \r\n            T.FirstName AS ADUserData_FirstName, \r\n            T.LastName AS ADUserData_LastName, \r\n            T.AutoName AS ADUserData_AutoName, \r\n            T.LastSeen AS ADUserData_LastSeen, \r\n            T.LoggedIn AS ADUserData_LoggedIn, \r\n            T.Machine AS ADUserData_Machine, \r\n            T.SessionID AS ADUserData_SessionID, \r\n            T.Locked AS ADUserData_Locked, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.ADUserData AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView107()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing ADUserOffices\r\n        [OfficeServer.ADUserOffices](T1.ADUserOffices_UserSID, T1.ADUserOffices_OfficeID, T1.ADUserOffices_Visible, T1.ADUserOffices_LastSeen, T1.ADUserOffices_LoggedIn)\r\n    FROM (\r\n        SELECT \r\n            T.UserSID AS ADUserOffices_UserSID, \r\n            T.OfficeID AS ADUserOffices_OfficeID, \r\n            T.Visible AS ADUserOffices_Visible, \r\n            T.LastSeen AS ADUserOffices_LastSeen, \r\n            T.LoggedIn AS ADUserOffices_LoggedIn, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.ADUserOffices AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView108()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing NoteMacros_VisitAuditPrep\r\n        [OfficeServer.NoteMacros_VisitAuditPrep](T3.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source], T3.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target])\r\n    FROM (\r\n        SELECT -- Constructing NoteMacros_VisitAuditPrep_Source\r\n            CreateRef(efOffice.NoteMacros, row(T2.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source.NoteMacroID]), [OfficeServer.NoteMacros]) AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source], \r\n            T2.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target]\r\n        FROM (\r\n            SELECT -- Constructing NoteMacros_VisitAuditPrep_Target\r\n                T1.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source.NoteMacroID], \r\n                CreateRef(efOffice.VisitAuditPrep, row(T1.[NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target.VisitAuditPrepID]), [OfficeServer.VisitAuditPrep]) AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target]\r\n            FROM (\r\n                SELECT \r\n                    T.NoteMacroID AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Source.NoteMacroID], \r\n                    T.VisitAuditPrepID AS [NoteMacros_VisitAuditPrep.NoteMacros_VisitAuditPrep_Target.VisitAuditPrepID], \r\n                    True AS _from0\r\n                FROM CodeFirstDatabase.NoteMacrosVisitAuditPrep AS T\r\n            ) AS T1\r\n        ) AS T2\r\n    ) AS T3");
        }
        
        private static DbMappingView GetView109()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing NoteMacros_VisitMaster\r\n        [OfficeServer.NoteMacros_VisitMaster](T3.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source], T3.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target])\r\n    FROM (\r\n        SELECT -- Constructing NoteMacros_VisitMaster_Source\r\n            CreateRef(efOffice.NoteMacros, row(T2.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source.NoteMacroID]), [OfficeServer.NoteMacros]) AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source], \r\n            T2.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target]\r\n        FROM (\r\n            SELECT -- Constructing NoteMacros_VisitMaster_Target\r\n                T1.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source.NoteMacroID], \r\n                CreateRef(efOffice.VisitMaster, row(T1.[NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target.VisitID]), [OfficeServer.VisitMaster]) AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target]\r\n            FROM (\r\n                SELECT \r\n                    T.NoteMacroID AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Source.NoteMacroID], \r\n                    T.VisitID AS [NoteMacros_VisitMaster.NoteMacros_VisitMaster_Target.VisitID], \r\n                    True AS _from0\r\n                FROM CodeFirstDatabase.NoteMacrosVisitMaster AS T\r\n            ) AS T1\r\n        ) AS T2\r\n    ) AS T3");
        }
        
        private static DbMappingView GetView110()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Checksum\r\n        [CodeFirstDatabaseSchema.Checksum](T1.Checksum_ID, T1.Checksum_Checksum, T1.Checksum_Timestamp)\r\n    FROM (\r\n        SELECT \r\n            T.ID AS Checksum_ID, \r\n            T.Checksum1 AS Checksum_Checksum, \r\n            T.Timestamp AS Checksum_Timestamp, \r\n            True AS _from0\r\n        FROM efOffice.Checksum AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView111()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Checksum\r\n        [OfficeServer.Checksum](T1.Checksum_ID, T1.Checksum_Checksum1, T1.Checksum_Timestamp)\r\n    FROM (\r\n        SELECT \r\n            T.ID AS Checksum_ID, \r\n            T.Checksum AS Checksum_Checksum1, \r\n            T.Timestamp AS Checksum_Timestamp, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.Checksum AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView112()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing ConcurrentUsers\r\n        [CodeFirstDatabaseSchema.ConcurrentUsers](T1.ConcurrentUsers_id, T1.ConcurrentUsers_LicenseID, T1.ConcurrentUsers_timestamp)\r\n    FROM (\r\n        SELECT \r\n            T.id AS ConcurrentUsers_id, \r\n            T.LicenseID AS ConcurrentUsers_LicenseID, \r\n            T.timestamp AS ConcurrentUsers_timestamp, \r\n            True AS _from0\r\n        FROM efOffice.ConcurrentUsers AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView113()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing ConcurrentUsers\r\n        [OfficeServer.ConcurrentUsers](T1.ConcurrentUsers_id, T1.ConcurrentUsers_LicenseID, T1.ConcurrentUsers_timestamp)\r\n    FROM (\r\n        SELECT \r\n            T.id AS ConcurrentUsers_id, \r\n            T.LicenseID AS ConcurrentUsers_LicenseID, \r\n            T.timestamp AS ConcurrentUsers_timestamp, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.ConcurrentUsers AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView114()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Credentials\r\n        [CodeFirstDatabaseSchema.Credentials](T1.Credentials_CredentialID, T1.Credentials_CredentialName, T1.Credentials_CredentialAbbreviation)\r\n    FROM (\r\n        SELECT \r\n            T.CredentialID AS Credentials_CredentialID, \r\n            T.CredentialName AS Credentials_CredentialName, \r\n            T.CredentialAbbreviation AS Credentials_CredentialAbbreviation, \r\n            True AS _from0\r\n        FROM efOffice.Credentials AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView115()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Credentials\r\n        [OfficeServer.Credentials](T1.Credentials_CredentialID, T1.Credentials_CredentialName, T1.Credentials_CredentialAbbreviation)\r\n    FROM (\r\n        SELECT \r\n            T.CredentialID AS Credentials_CredentialID, \r\n            T.CredentialName AS Credentials_CredentialName, \r\n            T.CredentialAbbreviation AS Credentials_CredentialAbbreviation, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.Credentials AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView116()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing DatabaseVersion\r\n        [CodeFirstDatabaseSchema.DatabaseVersion](T1.DatabaseVersion_Version, T1.DatabaseVersion_SubVersion)\r\n    FROM (\r\n        SELECT \r\n            T.Version AS DatabaseVersion_Version, \r\n            T.SubVersion AS DatabaseVersion_SubVersion, \r\n            True AS _from0\r\n        FROM efOffice.DatabaseVersion AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView117()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing DatabaseVersion\r\n        [OfficeServer.DatabaseVersion](T1.DatabaseVersion_Version, T1.DatabaseVersion_SubVersion)\r\n    FROM (\r\n        SELECT \r\n            T.Version AS DatabaseVersion_Version, \r\n            T.SubVersion AS DatabaseVersion_SubVersion, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.DatabaseVersion AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView118()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Master\r\n        [CodeFirstDatabaseSchema.Master](T1.Master_MasterID, T1.Master_CustomerID, T1.Master_OfficeID, T1.Master_LocationID)\r\n    FROM (\r\n        SELECT \r\n            T.MasterID AS Master_MasterID, \r\n            T.CustomerID AS Master_CustomerID, \r\n            T.OfficeID AS Master_OfficeID, \r\n            T.LocationID AS Master_LocationID, \r\n            True AS _from0\r\n        FROM efOffice.Master AS T\r\n    ) AS T1");
        }
        
        private static DbMappingView GetView119()
        {
            return new DbMappingView("\r\n    SELECT VALUE -- Constructing Master\r\n        [OfficeServer.Master](T1.Master_MasterID, T1.Master_CustomerID, T1.Master_OfficeID, T1.Master_LocationID)\r\n    FROM (\r\n        SELECT \r\n            T.MasterID AS Master_MasterID, \r\n            T.CustomerID AS Master_CustomerID, \r\n            T.OfficeID AS Master_OfficeID, \r\n            T.LocationID AS Master_LocationID, \r\n            True AS _from0\r\n        FROM CodeFirstDatabase.Master AS T\r\n    ) AS T1");
        }
    }
}
