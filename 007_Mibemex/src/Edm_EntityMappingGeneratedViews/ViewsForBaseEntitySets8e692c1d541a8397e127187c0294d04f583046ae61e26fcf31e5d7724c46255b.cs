namespace Edm_EntityMappingGeneratedViews
{
    using System;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Infrastructure.MappingViews;
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("Entity Framework 6 Power Tools", "0.9.5.0")]
    internal sealed partial class ViewsForBaseEntitySets8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b : DbMappingViewCache
    {
        public override string MappingHashValue
        {
            get { return "8e692c1d541a8397e127187c0294d04f583046ae61e26fcf31e5d7724c46255b"; }
        }
        
        public override DbMappingView GetView(EntitySetBase extent)
        {
            if (extent == null)
            {
                throw new ArgumentNullException("extent");
            }
        
            string extentName = extent.EntityContainer.Name + "." + extent.Name;
            if (extentName == "CodeFirstDatabase.ActionType")
            {
                return GetView0();
            }
        
            if (extentName == "CodeFirstDatabase.AuditTrail")
            {
                return GetView1();
            }
        
            if (extentName == "CodeFirstDatabase.AuditedXML")
            {
                return GetView2();
            }
        
            if (extentName == "CodeFirstDatabase.AuditTrailReason")
            {
                return GetView3();
            }
        
            if (extentName == "efOffice.ActionType")
            {
                return GetView4();
            }
        
            if (extentName == "efOffice.AuditTrail")
            {
                return GetView5();
            }
        
            if (extentName == "efOffice.AuditedXML")
            {
                return GetView6();
            }
        
            if (extentName == "efOffice.AuditTrailReason")
            {
                return GetView7();
            }
        
            if (extentName == "CodeFirstDatabase.Administrator")
            {
                return GetView8();
            }
        
            if (extentName == "efOffice.Administrator")
            {
                return GetView9();
            }
        
            if (extentName == "CodeFirstDatabase.ADOffices")
            {
                return GetView10();
            }
        
            if (extentName == "CodeFirstDatabase.ADPrincipals")
            {
                return GetView11();
            }
        
            if (extentName == "CodeFirstDatabase.UserSecurityLevels")
            {
                return GetView12();
            }
        
            if (extentName == "CodeFirstDatabase.Users")
            {
                return GetView13();
            }
        
            if (extentName == "CodeFirstDatabase.ReportOptions")
            {
                return GetView14();
            }
        
            if (extentName == "CodeFirstDatabase.Offices")
            {
                return GetView15();
            }
        
            if (extentName == "CodeFirstDatabase.BilledFrequency")
            {
                return GetView16();
            }
        
            if (extentName == "CodeFirstDatabase.ProvidersAttending")
            {
                return GetView17();
            }
        
            if (extentName == "CodeFirstDatabase.FeeSchedules")
            {
                return GetView18();
            }
        
            if (extentName == "CodeFirstDatabase.FeeScheduleData")
            {
                return GetView19();
            }
        
            if (extentName == "CodeFirstDatabase.Payors")
            {
                return GetView20();
            }
        
            if (extentName == "CodeFirstDatabase.VisitAuditPrep")
            {
                return GetView21();
            }
        
            if (extentName == "CodeFirstDatabase.Documents")
            {
                return GetView22();
            }
        
            if (extentName == "CodeFirstDatabase.Pages")
            {
                return GetView23();
            }
        
            if (extentName == "CodeFirstDatabase.Images")
            {
                return GetView24();
            }
        
            if (extentName == "CodeFirstDatabase.Points")
            {
                return GetView25();
            }
        
            if (extentName == "CodeFirstDatabase.VisitMaster")
            {
                return GetView26();
            }
        
            if (extentName == "CodeFirstDatabase.NoteMacros")
            {
                return GetView27();
            }
        
            if (extentName == "CodeFirstDatabase.Patients")
            {
                return GetView28();
            }
        
            if (extentName == "CodeFirstDatabase.ProvidersRequesting")
            {
                return GetView29();
            }
        
            if (extentName == "CodeFirstDatabase.Specialties")
            {
                return GetView30();
            }
        
            if (extentName == "CodeFirstDatabase.Residents")
            {
                return GetView31();
            }
        
            if (extentName == "CodeFirstDatabase.VisitAMADecision")
            {
                return GetView32();
            }
        
            if (extentName == "CodeFirstDatabase.VisitCMSDecision")
            {
                return GetView33();
            }
        
            if (extentName == "CodeFirstDatabase.VisitConsult")
            {
                return GetView34();
            }
        
            if (extentName == "CodeFirstDatabase.VisitDiagnosis")
            {
                return GetView35();
            }
        
            if (extentName == "CodeFirstDatabase.VisitProcedures")
            {
                return GetView36();
            }
        
            if (extentName == "CodeFirstDatabase.VisitExamElements")
            {
                return GetView37();
            }
        
            if (extentName == "CodeFirstDatabase.VisitFinal")
            {
                return GetView38();
            }
        
            if (extentName == "CodeFirstDatabase.VisitHistory")
            {
                return GetView39();
            }
        
            if (extentName == "CodeFirstDatabase.VisitHistoryLevels")
            {
                return GetView40();
            }
        
            if (extentName == "CodeFirstDatabase.VisitHistoryUnobtainable")
            {
                return GetView41();
            }
        
            if (extentName == "CodeFirstDatabase.VisitIncidentTo")
            {
                return GetView42();
            }
        
            if (extentName == "CodeFirstDatabase.VisitMedicalNecessity")
            {
                return GetView43();
            }
        
            if (extentName == "CodeFirstDatabase.VisitOtherQuestions")
            {
                return GetView44();
            }
        
            if (extentName == "CodeFirstDatabase.VisitPreventiveSplitVisit")
            {
                return GetView45();
            }
        
            if (extentName == "CodeFirstDatabase.VisitTeachingPhysician")
            {
                return GetView46();
            }
        
            if (extentName == "CodeFirstDatabase.VisitTrailblazerDecision")
            {
                return GetView47();
            }
        
            if (extentName == "CodeFirstDatabase.VisitWelcomeToMedicare")
            {
                return GetView48();
            }
        
            if (extentName == "CodeFirstDatabase.Modifiers")
            {
                return GetView49();
            }
        
            if (extentName == "CodeFirstDatabase.PointPreferences")
            {
                return GetView50();
            }
        
            if (extentName == "CodeFirstDatabase.RiskElements")
            {
                return GetView51();
            }
        
            if (extentName == "CodeFirstDatabase.UserOffices")
            {
                return GetView52();
            }
        
            if (extentName == "CodeFirstDatabase.UserPreferences")
            {
                return GetView53();
            }
        
            if (extentName == "CodeFirstDatabase.UserSecurityLevelSettingData")
            {
                return GetView54();
            }
        
            if (extentName == "CodeFirstDatabase.UserSecurityLevelSettings")
            {
                return GetView55();
            }
        
            if (extentName == "CodeFirstDatabase.ADUserData")
            {
                return GetView56();
            }
        
            if (extentName == "CodeFirstDatabase.ADUserOffices")
            {
                return GetView57();
            }
        
            if (extentName == "CodeFirstDatabase.NoteMacrosVisitAuditPrep")
            {
                return GetView58();
            }
        
            if (extentName == "CodeFirstDatabase.NoteMacrosVisitMaster")
            {
                return GetView59();
            }
        
            if (extentName == "efOffice.ADOffices")
            {
                return GetView60();
            }
        
            if (extentName == "efOffice.ADPrincipals")
            {
                return GetView61();
            }
        
            if (extentName == "efOffice.UserSecurityLevels")
            {
                return GetView62();
            }
        
            if (extentName == "efOffice.Users")
            {
                return GetView63();
            }
        
            if (extentName == "efOffice.ReportOptions")
            {
                return GetView64();
            }
        
            if (extentName == "efOffice.Offices")
            {
                return GetView65();
            }
        
            if (extentName == "efOffice.BilledFrequency")
            {
                return GetView66();
            }
        
            if (extentName == "efOffice.ProvidersAttending")
            {
                return GetView67();
            }
        
            if (extentName == "efOffice.FeeSchedules")
            {
                return GetView68();
            }
        
            if (extentName == "efOffice.FeeScheduleData")
            {
                return GetView69();
            }
        
            if (extentName == "efOffice.Payors")
            {
                return GetView70();
            }
        
            if (extentName == "efOffice.VisitAuditPrep")
            {
                return GetView71();
            }
        
            if (extentName == "efOffice.Documents")
            {
                return GetView72();
            }
        
            if (extentName == "efOffice.Pages")
            {
                return GetView73();
            }
        
            if (extentName == "efOffice.Images")
            {
                return GetView74();
            }
        
            if (extentName == "efOffice.Points")
            {
                return GetView75();
            }
        
            if (extentName == "efOffice.VisitMaster")
            {
                return GetView76();
            }
        
            if (extentName == "efOffice.NoteMacros")
            {
                return GetView77();
            }
        
            if (extentName == "efOffice.Patients")
            {
                return GetView78();
            }
        
            if (extentName == "efOffice.ProvidersRequesting")
            {
                return GetView79();
            }
        
            if (extentName == "efOffice.Specialties")
            {
                return GetView80();
            }
        
            if (extentName == "efOffice.Residents")
            {
                return GetView81();
            }
        
            if (extentName == "efOffice.VisitAMADecision")
            {
                return GetView82();
            }
        
            if (extentName == "efOffice.VisitCMSDecision")
            {
                return GetView83();
            }
        
            if (extentName == "efOffice.VisitConsult")
            {
                return GetView84();
            }
        
            if (extentName == "efOffice.VisitDiagnosis")
            {
                return GetView85();
            }
        
            if (extentName == "efOffice.VisitProcedures")
            {
                return GetView86();
            }
        
            if (extentName == "efOffice.VisitExamElements")
            {
                return GetView87();
            }
        
            if (extentName == "efOffice.VisitFinal")
            {
                return GetView88();
            }
        
            if (extentName == "efOffice.VisitHistory")
            {
                return GetView89();
            }
        
            if (extentName == "efOffice.VisitHistoryLevels")
            {
                return GetView90();
            }
        
            if (extentName == "efOffice.VisitHistoryUnobtainable")
            {
                return GetView91();
            }
        
            if (extentName == "efOffice.VisitIncidentTo")
            {
                return GetView92();
            }
        
            if (extentName == "efOffice.VisitMedicalNecessity")
            {
                return GetView93();
            }
        
            if (extentName == "efOffice.VisitOtherQuestions")
            {
                return GetView94();
            }
        
            if (extentName == "efOffice.VisitPreventiveSplitVisit")
            {
                return GetView95();
            }
        
            if (extentName == "efOffice.VisitTeachingPhysician")
            {
                return GetView96();
            }
        
            if (extentName == "efOffice.VisitTrailblazerDecision")
            {
                return GetView97();
            }
        
            if (extentName == "efOffice.VisitWelcomeToMedicare")
            {
                return GetView98();
            }
        
            if (extentName == "efOffice.Modifiers")
            {
                return GetView99();
            }
        
            if (extentName == "efOffice.PointPreferences")
            {
                return GetView100();
            }
        
            if (extentName == "efOffice.RiskElements")
            {
                return GetView101();
            }
        
            if (extentName == "efOffice.UserOffices")
            {
                return GetView102();
            }
        
            if (extentName == "efOffice.UserPreferences")
            {
                return GetView103();
            }
        
            if (extentName == "efOffice.UserSecurityLevelSettingData")
            {
                return GetView104();
            }
        
            if (extentName == "efOffice.UserSecurityLevelSettings")
            {
                return GetView105();
            }
        
            if (extentName == "efOffice.ADUserData")
            {
                return GetView106();
            }
        
            if (extentName == "efOffice.ADUserOffices")
            {
                return GetView107();
            }
        
            if (extentName == "efOffice.NoteMacros_VisitAuditPrep")
            {
                return GetView108();
            }
        
            if (extentName == "efOffice.NoteMacros_VisitMaster")
            {
                return GetView109();
            }
        
            if (extentName == "CodeFirstDatabase.Checksum")
            {
                return GetView110();
            }
        
            if (extentName == "efOffice.Checksum")
            {
                return GetView111();
            }
        
            if (extentName == "CodeFirstDatabase.ConcurrentUsers")
            {
                return GetView112();
            }
        
            if (extentName == "efOffice.ConcurrentUsers")
            {
                return GetView113();
            }
        
            if (extentName == "CodeFirstDatabase.Credentials")
            {
                return GetView114();
            }
        
            if (extentName == "efOffice.Credentials")
            {
                return GetView115();
            }
        
            if (extentName == "CodeFirstDatabase.DatabaseVersion")
            {
                return GetView116();
            }
        
            if (extentName == "efOffice.DatabaseVersion")
            {
                return GetView117();
            }
        
            if (extentName == "CodeFirstDatabase.Master")
            {
                return GetView118();
            }
        
            if (extentName == "efOffice.Master")
            {
                return GetView119();
            }
        
            if (extentName == "CodeFirstDatabase.One")
            {
                return GetView120();
            }
        
            if (extentName == "efOffice.One")
            {
                return GetView121();
            }
        
            if (extentName == "CodeFirstDatabase.PasswordSettings")
            {
                return GetView122();
            }
        
            if (extentName == "efOffice.PasswordSettings")
            {
                return GetView123();
            }
        
            if (extentName == "CodeFirstDatabase.Preferences")
            {
                return GetView124();
            }
        
            if (extentName == "efOffice.Preferences")
            {
                return GetView125();
            }
        
            if (extentName == "CodeFirstDatabase.sessions")
            {
                return GetView126();
            }
        
            if (extentName == "efOffice.sessions")
            {
                return GetView127();
            }
        
            if (extentName == "CodeFirstDatabase.v_OfficePoints")
            {
                return GetView128();
            }
        
            if (extentName == "efOffice.v_OfficePoints")
            {
                return GetView129();
            }
        
            if (extentName == "CodeFirstDatabase.VisitChartNote")
            {
                return GetView130();
            }
        
            if (extentName == "efOffice.VisitChartNote")
            {
                return GetView131();
            }
        
            if (extentName == "CodeFirstDatabase.vwAuditLogMasterCrossOffice")
            {
                return GetView132();
            }
        
            if (extentName == "efOffice.vwAuditLogMasterCrossOffice")
            {
                return GetView133();
            }
        
            if (extentName == "CodeFirstDatabase.vwAuditLogMasterCrossVisit")
            {
                return GetView134();
            }
        
            if (extentName == "efOffice.vwAuditLogMasterCrossVisit")
            {
                return GetView135();
            }
        
            return null;
        }

        private static DbMappingView GetView0()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ActionType
        [CodeFirstDatabaseSchema.ActionType](T1.ActionType_ActionTypeId, T1.ActionType_actiontype)
    FROM (
        SELECT 
            T.ActionTypeId AS ActionType_ActionTypeId, 
            T.actiontype1 AS ActionType_actiontype, 
            True AS _from0
        FROM efOffice.ActionType AS T
    ) AS T1");
        }

        private static DbMappingView GetView1()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing AuditTrail
        [CodeFirstDatabaseSchema.AuditTrail](T1.AuditTrail_LogMasterID, T1.AuditTrail_AreaID, T1.AuditTrail_AffectedIds, T1.AuditTrail_ActionID, T1.AuditTrail_UserXML, T1.AuditTrail_OfficeXML, T1.AuditTrail_ElementName, T1.AuditTrail_timestamp, T1.AuditTrail_AuditedXMLID, T1.AuditTrail_ReasonID, T1.AuditTrail_ActionType, T1.AuditTrail_CheckSum, T1.AuditTrail_PrimaryIds, T1.AuditTrail_Columns, T1.AuditTrail_test)
    FROM (
        SELECT 
            T.LogMasterID AS AuditTrail_LogMasterID, 
            T.AreaID AS AuditTrail_AreaID, 
            T.AffectedIds AS AuditTrail_AffectedIds, 
            T.ActionID AS AuditTrail_ActionID, 
            T.UserXML AS AuditTrail_UserXML, 
            T.OfficeXML AS AuditTrail_OfficeXML, 
            T.ElementName AS AuditTrail_ElementName, 
            T.timestamp AS AuditTrail_timestamp, 
            T.AuditedXMLID AS AuditTrail_AuditedXMLID, 
            T.ReasonID AS AuditTrail_ReasonID, 
            T.ActionType AS AuditTrail_ActionType, 
            T.CheckSum AS AuditTrail_CheckSum, 
            T.PrimaryIds AS AuditTrail_PrimaryIds, 
            T.Columns AS AuditTrail_Columns, 
            T.test AS AuditTrail_test, 
            True AS _from0
        FROM efOffice.AuditTrail AS T
    ) AS T1");
        }

        private static DbMappingView GetView2()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing AuditedXML
        [CodeFirstDatabaseSchema.AuditedXML](T1.AuditedXML_AuditedXMLID, T1.AuditedXML_Document, T1.AuditedXML_XMLVersion, T1.AuditedXML_diff, T1.AuditedXML_checksum, T1.AuditedXML_Columns)
    FROM (
        SELECT 
            T.AuditedXMLID AS AuditedXML_AuditedXMLID, 
            T.Document AS AuditedXML_Document, 
            T.XMLVersion AS AuditedXML_XMLVersion, 
            T.diff AS AuditedXML_diff, 
            T.checksum AS AuditedXML_checksum, 
            T.Columns AS AuditedXML_Columns, 
            True AS _from0
        FROM efOffice.AuditedXML AS T
    ) AS T1");
        }

        private static DbMappingView GetView3()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing AuditTrailReason
        [CodeFirstDatabaseSchema.AuditTrailReason](T1.AuditTrailReason_ReasonID, T1.AuditTrailReason_Reason, T1.AuditTrailReason_checksum, T1.AuditTrailReason_Columns)
    FROM (
        SELECT 
            T.ReasonID AS AuditTrailReason_ReasonID, 
            T.Reason AS AuditTrailReason_Reason, 
            T.checksum AS AuditTrailReason_checksum, 
            T.Columns AS AuditTrailReason_Columns, 
            True AS _from0
        FROM efOffice.AuditTrailReason AS T
    ) AS T1");
        }

        private static DbMappingView GetView4()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ActionType
        [OfficeServer.ActionType](T1.ActionType_ActionTypeId, T1.ActionType_actiontype1)
    FROM (
        SELECT 
            T.ActionTypeId AS ActionType_ActionTypeId, 
            T.actiontype AS ActionType_actiontype1, 
            True AS _from0
        FROM CodeFirstDatabase.ActionType AS T
    ) AS T1");
        }

        private static DbMappingView GetView5()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing AuditTrail
        [OfficeServer.AuditTrail](T1.AuditTrail_LogMasterID, T1.AuditTrail_AreaID, T1.AuditTrail_AffectedIds, T1.AuditTrail_ActionID, T1.AuditTrail_UserXML, T1.AuditTrail_OfficeXML, T1.AuditTrail_ElementName, T1.AuditTrail_timestamp, T1.AuditTrail_AuditedXMLID, T1.AuditTrail_ReasonID, T1.AuditTrail_ActionType, T1.AuditTrail_CheckSum, T1.AuditTrail_PrimaryIds, T1.AuditTrail_Columns, T1.AuditTrail_test)
    FROM (
        SELECT 
            T.LogMasterID AS AuditTrail_LogMasterID, 
            T.AreaID AS AuditTrail_AreaID, 
            T.AffectedIds AS AuditTrail_AffectedIds, 
            T.ActionID AS AuditTrail_ActionID, 
            T.UserXML AS AuditTrail_UserXML, 
            T.OfficeXML AS AuditTrail_OfficeXML, 
            T.ElementName AS AuditTrail_ElementName, 
            T.timestamp AS AuditTrail_timestamp, 
            T.AuditedXMLID AS AuditTrail_AuditedXMLID, 
            T.ReasonID AS AuditTrail_ReasonID, 
            T.ActionType AS AuditTrail_ActionType, 
            T.CheckSum AS AuditTrail_CheckSum, 
            T.PrimaryIds AS AuditTrail_PrimaryIds, 
            T.Columns AS AuditTrail_Columns, 
            T.test AS AuditTrail_test, 
            True AS _from0
        FROM CodeFirstDatabase.AuditTrail AS T
    ) AS T1");
        }

        private static DbMappingView GetView6()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing AuditedXML
        [OfficeServer.AuditedXML](T1.AuditedXML_AuditedXMLID, T1.AuditedXML_Document, T1.AuditedXML_XMLVersion, T1.AuditedXML_diff, T1.AuditedXML_checksum, T1.AuditedXML_Columns)
    FROM (
        SELECT 
            T.AuditedXMLID AS AuditedXML_AuditedXMLID, 
            T.Document AS AuditedXML_Document, 
            T.XMLVersion AS AuditedXML_XMLVersion, 
            T.diff AS AuditedXML_diff, 
            T.checksum AS AuditedXML_checksum, 
            T.Columns AS AuditedXML_Columns, 
            True AS _from0
        FROM CodeFirstDatabase.AuditedXML AS T
    ) AS T1");
        }

        private static DbMappingView GetView7()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing AuditTrailReason
        [OfficeServer.AuditTrailReason](T1.AuditTrailReason_ReasonID, T1.AuditTrailReason_Reason, T1.AuditTrailReason_checksum, T1.AuditTrailReason_Columns)
    FROM (
        SELECT 
            T.ReasonID AS AuditTrailReason_ReasonID, 
            T.Reason AS AuditTrailReason_Reason, 
            T.checksum AS AuditTrailReason_checksum, 
            T.Columns AS AuditTrailReason_Columns, 
            True AS _from0
        FROM CodeFirstDatabase.AuditTrailReason AS T
    ) AS T1");
        }

        private static DbMappingView GetView8()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Administrator
        [CodeFirstDatabaseSchema.Administrator](T1.Administrator_AdministratorID, T1.Administrator_Password)
    FROM (
        SELECT 
            T.AdministratorID AS Administrator_AdministratorID, 
            T.Password AS Administrator_Password, 
            True AS _from0
        FROM efOffice.Administrator AS T
    ) AS T1");
        }

        private static DbMappingView GetView9()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Administrator
        [OfficeServer.Administrator](T1.Administrator_AdministratorID, T1.Administrator_Password)
    FROM (
        SELECT 
            T.AdministratorID AS Administrator_AdministratorID, 
            T.Password AS Administrator_Password, 
            True AS _from0
        FROM CodeFirstDatabase.Administrator AS T
    ) AS T1");
        }

        private static DbMappingView GetView10()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ADOffices
        [CodeFirstDatabaseSchema.ADOffices](T1.ADOffices_ObjectSID, T1.ADOffices_OfficeID)
    FROM (
        SELECT 
            T.ObjectSID AS ADOffices_ObjectSID, 
            T.OfficeID AS ADOffices_OfficeID, 
            True AS _from0
        FROM efOffice.ADOffices AS T
    ) AS T1");
        }

        private static DbMappingView GetView11()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ADPrincipals
        [CodeFirstDatabaseSchema.ADPrincipals](T1.ADPrincipals_ObjectSID, T1.ADPrincipals_UserSecurityLevelID, T1.ADPrincipals_DisplayName, T1.ADPrincipals_IsGroup)
    FROM (
        SELECT 
            T.ObjectSID AS ADPrincipals_ObjectSID, 
            T.UserSecurityLevelID AS ADPrincipals_UserSecurityLevelID, 
            T.DisplayName AS ADPrincipals_DisplayName, 
            T.IsGroup AS ADPrincipals_IsGroup, 
            True AS _from0
        FROM efOffice.ADPrincipals AS T
    ) AS T1");
        }

        private static DbMappingView GetView12()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing UserSecurityLevels
        [CodeFirstDatabaseSchema.UserSecurityLevels](T1.UserSecurityLevels_UserSecurityLevelID, T1.UserSecurityLevels_UserSecurityLevelName, T1.UserSecurityLevels_UserSecuritySettings, T1.UserSecurityLevels_UserSecuritySettingsData, T1.UserSecurityLevels_Revision, T1.UserSecurityLevels_RevisionDate)
    FROM (
        SELECT 
            T.UserSecurityLevelID AS UserSecurityLevels_UserSecurityLevelID, 
            T.UserSecurityLevelName AS UserSecurityLevels_UserSecurityLevelName, 
            T.UserSecuritySettings AS UserSecurityLevels_UserSecuritySettings, 
            T.UserSecuritySettingsData AS UserSecurityLevels_UserSecuritySettingsData, 
            T.Revision AS UserSecurityLevels_Revision, 
            T.RevisionDate AS UserSecurityLevels_RevisionDate, 
            True AS _from0
        FROM efOffice.UserSecurityLevels AS T
    ) AS T1");
        }

        private static DbMappingView GetView13()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing Users
        [CodeFirstDatabaseSchema.Users](T1.Users_UserID, T1.Users_UserSecurityLevelID, T1.Users_FirstName, T1.Users_LastName, T1.Users_Password, T1.Users_Archive, T1.Users_CredentialID, T1.Users_PasswordAssignedDate, T1.Users_Revision, T1.Users_RevisionDate, T1.Users_FailedLogins, T1.Users_LastSeen, T1.Users_LoggedIn, T1.Users_LockedOut, T1.Users_LastFailedLogin, T1.Users_UnlockTime, T1.Users_Machine, T1.Users_MachineUser)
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
        FROM efOffice.Users AS T
    ) AS T1");
        }

        private static DbMappingView GetView14()
        {
            return new DbMappingView(@"
    SELECT VALUE -- Constructing ReportOptions
        [CodeFirstDatabaseSchema.ReportOptions](T1.ReportOptions_ReportOptionsID, T1.ReportOptions_OfficeID, T1.ReportOptions_UserID, T1.ReportOptions_VisitSummaryXML, T1.ReportOptions_HistoryLevel, T1.ReportOptions_ExamLevel, T1.ReportOptions_DecisionLevel, T1.ReportOptions_Notes, T1.ReportOptions_ProviderMod, T1.ReportOptions_ReviewerMod, T1.ReportOptions_ReviewerDx, T1.ReportOptions_ProviderDx, T1.ReportOptions_ProviderProcedure, T1.ReportOptions_ReviewerProcedure, T1.ReportOptions_ProviderProcedureModifiers, T1.ReportOptions_ReviewerProcedureModifiers, T1.ReportOptions_ReportOptionsName, T1.ReportOptions_Status, T1.ReportOptions_Variance, T1.ReportOptions_BilledEM, T1.ReportOptions_Specialty, T1.ReportOptions_Service, T1.ReportOptions_SubService, T1.ReportOptions_NoteMacro, T1.ReportOptions_Reviewer, T1.ReportOptions_ADUserSID, T1.ReportOptions_Attending, T1.ReportOptions_Requesting)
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
        FROM efOffice.ReportOptions AS T
    ) AS T1");
        }
    }
}
