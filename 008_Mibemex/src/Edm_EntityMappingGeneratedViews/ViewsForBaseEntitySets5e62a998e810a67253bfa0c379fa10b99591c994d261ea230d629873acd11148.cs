namespace Edm_EntityMappingGeneratedViews
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("Entity Framework 6 Power Tools", "0.9.5.0")]
    internal sealed class ViewsForBaseEntitySets5e62a998e810a67253bfa0c379fa10b99591c994d261ea230d629873acd11148 : System.Data.Entity.Infrastructure.MappingViews.DbMappingViewCache
    {
        public override string MappingHashValue
        {
            get
            {
                return "5e62a998e810a67253bfa0c379fa10b99591c994d261ea230d629873acd11148";
            }
        }
        public override System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView(System.Data.Entity.Core.Metadata.Edm.EntitySetBase extent)
        {
            if (extent == null)
            {
                throw new System.ArgumentNullException("extent");
            }
            string extentName = extent.EntityContainer.Name + "." + extent.Name;
            if (extentName == "ProvidedServerStoreContainer.Action")
            {
                return GetView0();
            }
            if (extentName == "efProvided.Action")
            {
                return GetView1();
            }
            if (extentName == "ProvidedServerStoreContainer.ActionTypes")
            {
                return GetView2();
            }
            if (extentName == "efProvided.ActionTypes")
            {
                return GetView3();
            }
            if (extentName == "ProvidedServerStoreContainer.Addon")
            {
                return GetView4();
            }
            if (extentName == "efProvided.Addon")
            {
                return GetView5();
            }
            if (extentName == "ProvidedServerStoreContainer.AddonFor")
            {
                return GetView6();
            }
            if (extentName == "efProvided.AddonFor")
            {
                return GetView7();
            }
            if (extentName == "ProvidedServerStoreContainer.Areas")
            {
                return GetView8();
            }
            if (extentName == "efProvided.Areas")
            {
                return GetView9();
            }
            if (extentName == "ProvidedServerStoreContainer.AuditTrailArea")
            {
                return GetView10();
            }
            if (extentName == "efProvided.AuditTrailArea")
            {
                return GetView11();
            }
            if (extentName == "ProvidedServerStoreContainer.Carriers")
            {
                return GetView12();
            }
            if (extentName == "efProvided.Carriers")
            {
                return GetView13();
            }
            if (extentName == "ProvidedServerStoreContainer.ConsultQuestions")
            {
                return GetView14();
            }
            if (extentName == "efProvided.ConsultQuestions")
            {
                return GetView15();
            }
            if (extentName == "ProvidedServerStoreContainer.CPTCodes")
            {
                return GetView16();
            }
            if (extentName == "efProvided.CPTCodes")
            {
                return GetView17();
            }
            if (extentName == "ProvidedServerStoreContainer.CPTRubrics")
            {
                return GetView18();
            }
            if (extentName == "efProvided.CPTRubrics")
            {
                return GetView19();
            }
            if (extentName == "ProvidedServerStoreContainer.DatabaseVersion")
            {
                return GetView20();
            }
            if (extentName == "efProvided.DatabaseVersion")
            {
                return GetView21();
            }
            if (extentName == "ProvidedServerStoreContainer.DiagnosisCodes")
            {
                return GetView22();
            }
            if (extentName == "efProvided.DiagnosisCodes")
            {
                return GetView23();
            }
            if (extentName == "ProvidedServerStoreContainer.ElementTypes")
            {
                return GetView24();
            }
            if (extentName == "efProvided.ElementTypes")
            {
                return GetView25();
            }
            if (extentName == "ProvidedServerStoreContainer.ExamElements")
            {
                return GetView26();
            }
            if (extentName == "ProvidedServerStoreContainer.ExamGuideline")
            {
                return GetView27();
            }
            if (extentName == "ProvidedServerStoreContainer.ExamSystemAreas")
            {
                return GetView28();
            }
            if (extentName == "ProvidedServerStoreContainer.ExamTypes")
            {
                return GetView29();
            }
            if (extentName == "efProvided.ExamElements")
            {
                return GetView30();
            }
            if (extentName == "efProvided.ExamGuideline")
            {
                return GetView31();
            }
            if (extentName == "efProvided.ExamSystemAreas")
            {
                return GetView32();
            }
            if (extentName == "efProvided.ExamTypes")
            {
                return GetView33();
            }
            if (extentName == "ProvidedServerStoreContainer.GPCI")
            {
                return GetView34();
            }
            if (extentName == "efProvided.GPCI")
            {
                return GetView35();
            }
            if (extentName == "ProvidedServerStoreContainer.HistoryCompletePFSH")
            {
                return GetView36();
            }
            if (extentName == "efProvided.HistoryCompletePFSH")
            {
                return GetView37();
            }
            if (extentName == "ProvidedServerStoreContainer.HistoryElements")
            {
                return GetView38();
            }
            if (extentName == "efProvided.HistoryElements")
            {
                return GetView39();
            }
            if (extentName == "ProvidedServerStoreContainer.HistoryIntervalServices")
            {
                return GetView40();
            }
            if (extentName == "efProvided.HistoryIntervalServices")
            {
                return GetView41();
            }
            if (extentName == "ProvidedServerStoreContainer.historyScreen")
            {
                return GetView42();
            }
            if (extentName == "efProvided.historyScreen")
            {
                return GetView43();
            }
            if (extentName == "ProvidedServerStoreContainer.HistoryTypes")
            {
                return GetView44();
            }
            if (extentName == "efProvided.HistoryTypes")
            {
                return GetView45();
            }
            if (extentName == "ProvidedServerStoreContainer.IncidentToQuestions")
            {
                return GetView46();
            }
            if (extentName == "efProvided.IncidentToQuestions")
            {
                return GetView47();
            }
            if (extentName == "ProvidedServerStoreContainer.IntervalTypes")
            {
                return GetView48();
            }
            if (extentName == "efProvided.IntervalTypes")
            {
                return GetView49();
            }
            if (extentName == "ProvidedServerStoreContainer.MDMElements")
            {
                return GetView50();
            }
            if (extentName == "efProvided.MDMElements")
            {
                return GetView51();
            }
            if (extentName == "ProvidedServerStoreContainer.MDMTypes")
            {
                return GetView52();
            }
            if (extentName == "efProvided.MDMTypes")
            {
                return GetView53();
            }
            if (extentName == "ProvidedServerStoreContainer.MedicalNecessityQuestions")
            {
                return GetView54();
            }
            if (extentName == "efProvided.MedicalNecessityQuestions")
            {
                return GetView55();
            }
            if (extentName == "ProvidedServerStoreContainer.Modifiers")
            {
                return GetView56();
            }
            if (extentName == "efProvided.Modifiers")
            {
                return GetView57();
            }
            if (extentName == "ProvidedServerStoreContainer.NationalBilledData")
            {
                return GetView58();
            }
            if (extentName == "efProvided.NationalBilledData")
            {
                return GetView59();
            }
            if (extentName == "ProvidedServerStoreContainer.OtherQuestions")
            {
                return GetView60();
            }
            if (extentName == "efProvided.OtherQuestions")
            {
                return GetView61();
            }
            if (extentName == "ProvidedServerStoreContainer.PasswordSettings")
            {
                return GetView62();
            }
            if (extentName == "efProvided.PasswordSettings")
            {
                return GetView63();
            }
            if (extentName == "ProvidedServerStoreContainer.PreventiveSplitVisitQuestions")
            {
                return GetView64();
            }
            if (extentName == "efProvided.PreventiveSplitVisitQuestions")
            {
                return GetView65();
            }
            if (extentName == "ProvidedServerStoreContainer.Procedures")
            {
                return GetView66();
            }
            if (extentName == "efProvided.Procedures")
            {
                return GetView67();
            }
            if (extentName == "ProvidedServerStoreContainer.QuestionTypes")
            {
                return GetView68();
            }
            if (extentName == "efProvided.QuestionTypes")
            {
                return GetView69();
            }
            if (extentName == "ProvidedServerStoreContainer.ReportOptions")
            {
                return GetView70();
            }
            if (extentName == "efProvided.ReportOptions")
            {
                return GetView71();
            }
            if (extentName == "ProvidedServerStoreContainer.Reports")
            {
                return GetView72();
            }
            if (extentName == "efProvided.Reports")
            {
                return GetView73();
            }
            if (extentName == "ProvidedServerStoreContainer.RiskElements")
            {
                return GetView74();
            }
            if (extentName == "efProvided.RiskElements")
            {
                return GetView75();
            }
            if (extentName == "ProvidedServerStoreContainer.RVU")
            {
                return GetView76();
            }
            if (extentName == "efProvided.RVU")
            {
                return GetView77();
            }
            if (extentName == "ProvidedServerStoreContainer.RVUConversion")
            {
                return GetView78();
            }
            if (extentName == "efProvided.RVUConversion")
            {
                return GetView79();
            }
            if (extentName == "ProvidedServerStoreContainer.ServiceTypes")
            {
                return GetView80();
            }
            if (extentName == "efProvided.ServiceTypes")
            {
                return GetView81();
            }
            if (extentName == "ProvidedServerStoreContainer.Specialties")
            {
                return GetView82();
            }
            if (extentName == "efProvided.Specialties")
            {
                return GetView83();
            }
            if (extentName == "ProvidedServerStoreContainer.SubServiceTypes")
            {
                return GetView84();
            }
            if (extentName == "efProvided.SubServiceTypes")
            {
                return GetView85();
            }
            if (extentName == "ProvidedServerStoreContainer.TeachingPhysicianQuestions")
            {
                return GetView86();
            }
            if (extentName == "efProvided.TeachingPhysicianQuestions")
            {
                return GetView87();
            }
            if (extentName == "ProvidedServerStoreContainer.WelcomeToMedicareQuestions")
            {
                return GetView88();
            }
            if (extentName == "efProvided.WelcomeToMedicareQuestions")
            {
                return GetView89();
            }
            if (extentName == "ProvidedServerStoreContainer.QuestionValidation")
            {
                return GetView90();
            }
            if (extentName == "efProvided.QuestionValidation")
            {
                return GetView91();
            }
            return null;
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView0()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Action
        [ProvidedServer.Store.Action](T1.Action_ActionID, T1.Action_ActionName, T1.Action_ActionType, T1.Action_BeginDate, T1.Action_endDate)
    FROM (
        SELECT 
            T.ActionID AS Action_ActionID, 
            T.ActionName AS Action_ActionName, 
            T.ActionType AS Action_ActionType, 
            T.BeginDate AS Action_BeginDate, 
            T.endDate AS Action_endDate, 
            True AS _from0
        FROM efProvided.Action AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView1()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Action
        [ProvidedServer.Action](T1.Action_ActionID, T1.Action_ActionName, T1.Action_ActionType, T1.Action_BeginDate, T1.Action_endDate)
    FROM (
        SELECT 
            T.ActionID AS Action_ActionID, 
            T.ActionName AS Action_ActionName, 
            T.ActionType AS Action_ActionType, 
            T.BeginDate AS Action_BeginDate, 
            T.endDate AS Action_endDate, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Action AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView2()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ActionTypes
        [ProvidedServer.Store.ActionTypes](T1.ActionTypes_ActionTypeID, T1.ActionTypes_ActionType, T1.ActionTypes_BeginDate, T1.ActionTypes_endDate)
    FROM (
        SELECT 
            T.ActionTypeID AS ActionTypes_ActionTypeID, 
            T.ActionType AS ActionTypes_ActionType, 
            T.BeginDate AS ActionTypes_BeginDate, 
            T.endDate AS ActionTypes_endDate, 
            True AS _from0
        FROM efProvided.ActionTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView3()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ActionTypes
        [ProvidedServer.ActionTypes](T1.ActionTypes_ActionTypeID, T1.ActionTypes_ActionType, T1.ActionTypes_BeginDate, T1.ActionTypes_endDate)
    FROM (
        SELECT 
            T.ActionTypeID AS ActionTypes_ActionTypeID, 
            T.ActionType AS ActionTypes_ActionType, 
            T.BeginDate AS ActionTypes_BeginDate, 
            T.endDate AS ActionTypes_endDate, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ActionTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView4()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Addon
        [ProvidedServer.Store.Addon](T1.Addon_BeginDate, T1.Addon_EndDate, T1.Addon_Code, T1.Addon_Interval, T1.Addon_IntervalType, T1.Addon_Area, T1.Addon_MinimumInterval, T1.Addon_MaximumMultiplier, T1.Addon_GroupID, T1.Addon_QuestionTypeID, T1.Addon_NumYes, T1.Addon_NumNo, T1.Addon_Facility, T1.Addon_MaxYes, T1.Addon_MaxNo, T1.Addon_ServiceType)
    FROM (
        SELECT 
            T.BeginDate AS Addon_BeginDate, 
            T.EndDate AS Addon_EndDate, 
            T.Code AS Addon_Code, 
            T.Interval AS Addon_Interval, 
            T.IntervalType AS Addon_IntervalType, 
            T.Area AS Addon_Area, 
            T.MinimumInterval AS Addon_MinimumInterval, 
            T.MaximumMultiplier AS Addon_MaximumMultiplier, 
            T.GroupID AS Addon_GroupID, 
            T.QuestionTypeID AS Addon_QuestionTypeID, 
            T.NumYes AS Addon_NumYes, 
            T.NumNo AS Addon_NumNo, 
            T.Facility AS Addon_Facility, 
            T.MaxYes AS Addon_MaxYes, 
            T.MaxNo AS Addon_MaxNo, 
            T.ServiceType AS Addon_ServiceType, 
            True AS _from0
        FROM efProvided.Addon AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView5()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Addon
        [ProvidedServer.Addon](T1.Addon_BeginDate, T1.Addon_EndDate, T1.Addon_Code, T1.Addon_Interval, T1.Addon_IntervalType, T1.Addon_Area, T1.Addon_MinimumInterval, T1.Addon_MaximumMultiplier, T1.Addon_GroupID, T1.Addon_QuestionTypeID, T1.Addon_NumYes, T1.Addon_NumNo, T1.Addon_Facility, T1.Addon_MaxYes, T1.Addon_MaxNo, T1.Addon_ServiceType)
    FROM (
        SELECT 
            T.BeginDate AS Addon_BeginDate, 
            T.EndDate AS Addon_EndDate, 
            T.Code AS Addon_Code, 
            T.Interval AS Addon_Interval, 
            T.IntervalType AS Addon_IntervalType, 
            T.Area AS Addon_Area, 
            T.MinimumInterval AS Addon_MinimumInterval, 
            T.MaximumMultiplier AS Addon_MaximumMultiplier, 
            T.GroupID AS Addon_GroupID, 
            T.QuestionTypeID AS Addon_QuestionTypeID, 
            T.NumYes AS Addon_NumYes, 
            T.NumNo AS Addon_NumNo, 
            T.Facility AS Addon_Facility, 
            T.MaxYes AS Addon_MaxYes, 
            T.MaxNo AS Addon_MaxNo, 
            T.ServiceType AS Addon_ServiceType, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Addon AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView6()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing AddonFor
        [ProvidedServer.Store.AddonFor](T1.AddonFor_BeginDate, T1.AddonFor_EndDate, T1.AddonFor_Addon, T1.AddonFor_Base)
    FROM (
        SELECT 
            T.BeginDate AS AddonFor_BeginDate, 
            T.EndDate AS AddonFor_EndDate, 
            T.Addon AS AddonFor_Addon, 
            T.Base AS AddonFor_Base, 
            True AS _from0
        FROM efProvided.AddonFor AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView7()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing AddonFor
        [ProvidedServer.AddonFor](T1.AddonFor_BeginDate, T1.AddonFor_EndDate, T1.AddonFor_Addon, T1.AddonFor_Base)
    FROM (
        SELECT 
            T.BeginDate AS AddonFor_BeginDate, 
            T.EndDate AS AddonFor_EndDate, 
            T.Addon AS AddonFor_Addon, 
            T.Base AS AddonFor_Base, 
            True AS _from0
        FROM ProvidedServerStoreContainer.AddonFor AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView8()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Areas
        [ProvidedServer.Store.Areas](T1.Areas_BeginDate, T1.Areas_EndDate, T1.Areas_AreaID, T1.Areas_Description)
    FROM (
        SELECT 
            T.BeginDate AS Areas_BeginDate, 
            T.EndDate AS Areas_EndDate, 
            T.AreaID AS Areas_AreaID, 
            T.Description AS Areas_Description, 
            True AS _from0
        FROM efProvided.Areas AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView9()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Areas
        [ProvidedServer.Areas](T1.Areas_BeginDate, T1.Areas_EndDate, T1.Areas_AreaID, T1.Areas_Description)
    FROM (
        SELECT 
            T.BeginDate AS Areas_BeginDate, 
            T.EndDate AS Areas_EndDate, 
            T.AreaID AS Areas_AreaID, 
            T.Description AS Areas_Description, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Areas AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView10()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing AuditTrailArea
        [ProvidedServer.Store.AuditTrailArea](T1.AuditTrailArea_AreaID, T1.AuditTrailArea_AreaName, T1.AuditTrailArea_BeginDate, T1.AuditTrailArea_endDate)
    FROM (
        SELECT 
            T.AreaID AS AuditTrailArea_AreaID, 
            T.AreaName AS AuditTrailArea_AreaName, 
            T.BeginDate AS AuditTrailArea_BeginDate, 
            T.endDate AS AuditTrailArea_endDate, 
            True AS _from0
        FROM efProvided.AuditTrailArea AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView11()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing AuditTrailArea
        [ProvidedServer.AuditTrailArea](T1.AuditTrailArea_AreaID, T1.AuditTrailArea_AreaName, T1.AuditTrailArea_BeginDate, T1.AuditTrailArea_endDate)
    FROM (
        SELECT 
            T.AreaID AS AuditTrailArea_AreaID, 
            T.AreaName AS AuditTrailArea_AreaName, 
            T.BeginDate AS AuditTrailArea_BeginDate, 
            T.endDate AS AuditTrailArea_endDate, 
            True AS _from0
        FROM ProvidedServerStoreContainer.AuditTrailArea AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView12()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Carriers
        [ProvidedServer.Store.Carriers](T1.Carriers_CarrierID, T1.Carriers_BeginDate, T1.Carriers_EndDate, T1.Carriers_CarrierNumber, T1.Carriers_LocalityNumber, T1.Carriers_State, T1.Carriers_FeeScheduleArea, T1.Carriers_Counties)
    FROM (
        SELECT 
            T.CarrierID AS Carriers_CarrierID, 
            T.BeginDate AS Carriers_BeginDate, 
            T.EndDate AS Carriers_EndDate, 
            T.CarrierNumber AS Carriers_CarrierNumber, 
            T.LocalityNumber AS Carriers_LocalityNumber, 
            T.State AS Carriers_State, 
            T.FeeScheduleArea AS Carriers_FeeScheduleArea, 
            T.Counties AS Carriers_Counties, 
            True AS _from0
        FROM efProvided.Carriers AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView13()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Carriers
        [ProvidedServer.Carriers](T1.Carriers_CarrierID, T1.Carriers_BeginDate, T1.Carriers_EndDate, T1.Carriers_CarrierNumber, T1.Carriers_LocalityNumber, T1.Carriers_State, T1.Carriers_FeeScheduleArea, T1.Carriers_Counties)
    FROM (
        SELECT 
            T.CarrierID AS Carriers_CarrierID, 
            T.BeginDate AS Carriers_BeginDate, 
            T.EndDate AS Carriers_EndDate, 
            T.CarrierNumber AS Carriers_CarrierNumber, 
            T.LocalityNumber AS Carriers_LocalityNumber, 
            T.State AS Carriers_State, 
            T.FeeScheduleArea AS Carriers_FeeScheduleArea, 
            T.Counties AS Carriers_Counties, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Carriers AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView14()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ConsultQuestions
        [ProvidedServer.Store.ConsultQuestions](T1.ConsultQuestions_MasterID, T1.ConsultQuestions_Question, T1.ConsultQuestions_Continue, T1.ConsultQuestions_BeginDate, T1.ConsultQuestions_EndDate, T1.ConsultQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS ConsultQuestions_MasterID, 
            T.Question AS ConsultQuestions_Question, 
            T.Continue AS ConsultQuestions_Continue, 
            T.BeginDate AS ConsultQuestions_BeginDate, 
            T.EndDate AS ConsultQuestions_EndDate, 
            T.Number AS ConsultQuestions_Number, 
            True AS _from0
        FROM efProvided.ConsultQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView15()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ConsultQuestions
        [ProvidedServer.ConsultQuestions](T1.ConsultQuestions_MasterID, T1.ConsultQuestions_Question, T1.ConsultQuestions_Continue, T1.ConsultQuestions_BeginDate, T1.ConsultQuestions_EndDate, T1.ConsultQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS ConsultQuestions_MasterID, 
            T.Question AS ConsultQuestions_Question, 
            T.Continue AS ConsultQuestions_Continue, 
            T.BeginDate AS ConsultQuestions_BeginDate, 
            T.EndDate AS ConsultQuestions_EndDate, 
            T.Number AS ConsultQuestions_Number, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ConsultQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView16()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing CPTCodes
        [ProvidedServer.Store.CPTCodes](T1.CPTCodes_MasterID, T1.CPTCodes_New, T1.CPTCodes_Established, T1.CPTCodes_TypicalTimeSpent, T1.CPTCodes_Description, T1.CPTCodes_BeginDate, T1.CPTCodes_EndDate, T1.CPTCodes_Code, T1.CPTCodes_ServiceTypeID, T1.CPTCodes_SubServiceTypeID, T1.CPTCodes_KeyComponents, T1.CPTCodes_HistoryLevel, T1.CPTCodes_ExamLevel, T1.CPTCodes_DecisionLevel, T1.CPTCodes_AgeLow, T1.CPTCodes_AgeHigh, T1.CPTCodes_TimeLow, T1.CPTCodes_TimeHigh, T1.CPTCodes_QuestionTypeID, T1.CPTCodes_NumYes, T1.CPTCodes_NumNo, T1.CPTCodes_TypicalClinical, T1.CPTCodes_AppropriateHistoryExam, T1.CPTCodes_MaxYes, T1.CPTCodes_MaxNo)
    FROM (
        SELECT 
            T.MasterID AS CPTCodes_MasterID, 
            T.New AS CPTCodes_New, 
            T.Established AS CPTCodes_Established, 
            T.TypicalTimeSpent AS CPTCodes_TypicalTimeSpent, 
            T.Description AS CPTCodes_Description, 
            T.BeginDate AS CPTCodes_BeginDate, 
            T.EndDate AS CPTCodes_EndDate, 
            T.Code AS CPTCodes_Code, 
            T.ServiceTypeID AS CPTCodes_ServiceTypeID, 
            T.SubServiceTypeID AS CPTCodes_SubServiceTypeID, 
            T.KeyComponents AS CPTCodes_KeyComponents, 
            T.HistoryLevel AS CPTCodes_HistoryLevel, 
            T.ExamLevel AS CPTCodes_ExamLevel, 
            T.DecisionLevel AS CPTCodes_DecisionLevel, 
            T.AgeLow AS CPTCodes_AgeLow, 
            T.AgeHigh AS CPTCodes_AgeHigh, 
            T.TimeLow AS CPTCodes_TimeLow, 
            T.TimeHigh AS CPTCodes_TimeHigh, 
            T.QuestionTypeID AS CPTCodes_QuestionTypeID, 
            T.NumYes AS CPTCodes_NumYes, 
            T.NumNo AS CPTCodes_NumNo, 
            T.TypicalClinical AS CPTCodes_TypicalClinical, 
            T.AppropriateHistoryExam AS CPTCodes_AppropriateHistoryExam, 
            T.MaxYes AS CPTCodes_MaxYes, 
            T.MaxNo AS CPTCodes_MaxNo, 
            True AS _from0
        FROM efProvided.CPTCodes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView17()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing CPTCodes
        [ProvidedServer.CPTCodes](T1.CPTCodes_MasterID, T1.CPTCodes_New, T1.CPTCodes_Established, T1.CPTCodes_TypicalTimeSpent, T1.CPTCodes_Description, T1.CPTCodes_BeginDate, T1.CPTCodes_EndDate, T1.CPTCodes_Code, T1.CPTCodes_ServiceTypeID, T1.CPTCodes_SubServiceTypeID, T1.CPTCodes_KeyComponents, T1.CPTCodes_HistoryLevel, T1.CPTCodes_ExamLevel, T1.CPTCodes_DecisionLevel, T1.CPTCodes_AgeLow, T1.CPTCodes_AgeHigh, T1.CPTCodes_TimeLow, T1.CPTCodes_TimeHigh, T1.CPTCodes_QuestionTypeID, T1.CPTCodes_NumYes, T1.CPTCodes_NumNo, T1.CPTCodes_TypicalClinical, T1.CPTCodes_AppropriateHistoryExam, T1.CPTCodes_MaxYes, T1.CPTCodes_MaxNo)
    FROM (
        SELECT 
            T.MasterID AS CPTCodes_MasterID, 
            T.New AS CPTCodes_New, 
            T.Established AS CPTCodes_Established, 
            T.TypicalTimeSpent AS CPTCodes_TypicalTimeSpent, 
            T.Description AS CPTCodes_Description, 
            T.BeginDate AS CPTCodes_BeginDate, 
            T.EndDate AS CPTCodes_EndDate, 
            T.Code AS CPTCodes_Code, 
            T.ServiceTypeID AS CPTCodes_ServiceTypeID, 
            T.SubServiceTypeID AS CPTCodes_SubServiceTypeID, 
            T.KeyComponents AS CPTCodes_KeyComponents, 
            T.HistoryLevel AS CPTCodes_HistoryLevel, 
            T.ExamLevel AS CPTCodes_ExamLevel, 
            T.DecisionLevel AS CPTCodes_DecisionLevel, 
            T.AgeLow AS CPTCodes_AgeLow, 
            T.AgeHigh AS CPTCodes_AgeHigh, 
            T.TimeLow AS CPTCodes_TimeLow, 
            T.TimeHigh AS CPTCodes_TimeHigh, 
            T.QuestionTypeID AS CPTCodes_QuestionTypeID, 
            T.NumYes AS CPTCodes_NumYes, 
            T.NumNo AS CPTCodes_NumNo, 
            T.TypicalClinical AS CPTCodes_TypicalClinical, 
            T.AppropriateHistoryExam AS CPTCodes_AppropriateHistoryExam, 
            T.MaxYes AS CPTCodes_MaxYes, 
            T.MaxNo AS CPTCodes_MaxNo, 
            True AS _from0
        FROM ProvidedServerStoreContainer.CPTCodes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView18()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing CPTRubrics
        [ProvidedServer.Store.CPTRubrics](T1.CPTRubrics_RubricID, T1.CPTRubrics_ParentRubricID, T1.CPTRubrics_LowRange, T1.CPTRubrics_HiRange, T1.CPTRubrics_Description)
    FROM (
        SELECT 
            T.RubricID AS CPTRubrics_RubricID, 
            T.ParentRubricID AS CPTRubrics_ParentRubricID, 
            T.LowRange AS CPTRubrics_LowRange, 
            T.HiRange AS CPTRubrics_HiRange, 
            T.Description AS CPTRubrics_Description, 
            True AS _from0
        FROM efProvided.CPTRubrics AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView19()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing CPTRubrics
        [ProvidedServer.CPTRubrics](T1.CPTRubrics_RubricID, T1.CPTRubrics_ParentRubricID, T1.CPTRubrics_LowRange, T1.CPTRubrics_HiRange, T1.CPTRubrics_Description)
    FROM (
        SELECT 
            T.RubricID AS CPTRubrics_RubricID, 
            T.ParentRubricID AS CPTRubrics_ParentRubricID, 
            T.LowRange AS CPTRubrics_LowRange, 
            T.HiRange AS CPTRubrics_HiRange, 
            T.Description AS CPTRubrics_Description, 
            True AS _from0
        FROM ProvidedServerStoreContainer.CPTRubrics AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView20()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing DatabaseVersion
        [ProvidedServer.Store.DatabaseVersion](T1.DatabaseVersion_Version, T1.DatabaseVersion_SubVersion)
    FROM (
        SELECT 
            T.Version AS DatabaseVersion_Version, 
            T.SubVersion AS DatabaseVersion_SubVersion, 
            True AS _from0
        FROM efProvided.DatabaseVersion AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView21()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing DatabaseVersion
        [ProvidedServer.DatabaseVersion](T1.DatabaseVersion_Version, T1.DatabaseVersion_SubVersion)
    FROM (
        SELECT 
            T.Version AS DatabaseVersion_Version, 
            T.SubVersion AS DatabaseVersion_SubVersion, 
            True AS _from0
        FROM ProvidedServerStoreContainer.DatabaseVersion AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView22()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing DiagnosisCodes
        [ProvidedServer.Store.DiagnosisCodes](T1.DiagnosisCodes_MasterID, T1.DiagnosisCodes_Description, T1.DiagnosisCodes_BeginDate, T1.DiagnosisCodes_EndDate, T1.DiagnosisCodes_Code, T1.DiagnosisCodes_version)
    FROM (
        SELECT 
            T.MasterID AS DiagnosisCodes_MasterID, 
            T.Description AS DiagnosisCodes_Description, 
            T.BeginDate AS DiagnosisCodes_BeginDate, 
            T.EndDate AS DiagnosisCodes_EndDate, 
            T.Code AS DiagnosisCodes_Code, 
            T.version AS DiagnosisCodes_version, 
            True AS _from0
        FROM efProvided.DiagnosisCodes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView23()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing DiagnosisCodes
        [ProvidedServer.DiagnosisCodes](T1.DiagnosisCodes_MasterID, T1.DiagnosisCodes_Description, T1.DiagnosisCodes_BeginDate, T1.DiagnosisCodes_EndDate, T1.DiagnosisCodes_Code, T1.DiagnosisCodes_version)
    FROM (
        SELECT 
            T.MasterID AS DiagnosisCodes_MasterID, 
            T.Description AS DiagnosisCodes_Description, 
            T.BeginDate AS DiagnosisCodes_BeginDate, 
            T.EndDate AS DiagnosisCodes_EndDate, 
            T.Code AS DiagnosisCodes_Code, 
            T.version AS DiagnosisCodes_version, 
            True AS _from0
        FROM ProvidedServerStoreContainer.DiagnosisCodes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView24()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ElementTypes
        [ProvidedServer.Store.ElementTypes](T1.ElementTypes_ElementTypesID, T1.ElementTypes_Type)
    FROM (
        SELECT 
            T.ElementTypesID AS ElementTypes_ElementTypesID, 
            T.Type AS ElementTypes_Type, 
            True AS _from0
        FROM efProvided.ElementTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView25()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ElementTypes
        [ProvidedServer.ElementTypes](T1.ElementTypes_ElementTypesID, T1.ElementTypes_Type)
    FROM (
        SELECT 
            T.ElementTypesID AS ElementTypes_ElementTypesID, 
            T.Type AS ElementTypes_Type, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ElementTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView26()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamElements
        [ProvidedServer.Store.ExamElements](T1.ExamElements_subsystemID, T1.ExamElements_MasterID, T1.ExamElements_Shaded, T1.ExamElements_HelpText, T1.ExamElements_BeginDate, T1.ExamElements_EndDate, T1.ExamElements_ExamElementID, T1.ExamElements_ExamTypeID, T1.ExamElements_SystemAreaID, T1.ExamElements_DisplayOrder, T1.ExamElements_Description, T1.ExamElements_Area, T1.ExamElements_Clarification)
    FROM (
        SELECT 
            T.subsystemID AS ExamElements_subsystemID, 
            T.MasterID AS ExamElements_MasterID, 
            T.Shaded AS ExamElements_Shaded, 
            T.HelpText AS ExamElements_HelpText, 
            T.BeginDate AS ExamElements_BeginDate, 
            T.EndDate AS ExamElements_EndDate, 
            T.ExamElementID AS ExamElements_ExamElementID, 
            T.ExamTypeID AS ExamElements_ExamTypeID, 
            T.SystemAreaID AS ExamElements_SystemAreaID, 
            T.DisplayOrder AS ExamElements_DisplayOrder, 
            T.Description AS ExamElements_Description, 
            T.Area AS ExamElements_Area, 
            T.Clarification AS ExamElements_Clarification, 
            True AS _from0
        FROM efProvided.ExamElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView27()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamGuideline
        [ProvidedServer.Store.ExamGuideline](T1.ExamGuideline_ExamGuidelineID, T1.ExamGuideline_Description)
    FROM (
        SELECT 
            T.ExamGuidelineID AS ExamGuideline_ExamGuidelineID, 
            T.Description AS ExamGuideline_Description, 
            True AS _from0
        FROM efProvided.ExamGuideline AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView28()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamSystemAreas
        [ProvidedServer.Store.ExamSystemAreas](T1.ExamSystemAreas_SystemAreaID, T1.ExamSystemAreas_SystemArea, T1.ExamSystemAreas_HelpText)
    FROM (
        SELECT 
            T.SystemAreaID AS ExamSystemAreas_SystemAreaID, 
            T.SystemArea AS ExamSystemAreas_SystemArea, 
            T.HelpText AS ExamSystemAreas_HelpText, 
            True AS _from0
        FROM efProvided.ExamSystemAreas AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView29()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamTypes
        [ProvidedServer.Store.ExamTypes](T1.ExamTypes_ExamTypeID, T1.ExamTypes_ExamType, T1.ExamTypes_SortOrder, T1.ExamTypes_HelpText, T1.ExamTypes_SystemAreaKey, T1.ExamTypes_ExamGuidelineID)
    FROM (
        SELECT 
            T.ExamTypeID AS ExamTypes_ExamTypeID, 
            T.ExamType AS ExamTypes_ExamType, 
            T.SortOrder AS ExamTypes_SortOrder, 
            T.HelpText AS ExamTypes_HelpText, 
            T.SystemAreaKey AS ExamTypes_SystemAreaKey, 
            T.ExamGuidelineID AS ExamTypes_ExamGuidelineID, 
            True AS _from0
        FROM efProvided.ExamTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView30()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamElements
        [ProvidedServer.ExamElements](T1.ExamElements_subsystemID, T1.ExamElements_MasterID, T1.ExamElements_Shaded, T1.ExamElements_HelpText, T1.ExamElements_BeginDate, T1.ExamElements_EndDate, T1.ExamElements_ExamElementID, T1.ExamElements_ExamTypeID, T1.ExamElements_SystemAreaID, T1.ExamElements_DisplayOrder, T1.ExamElements_Description, T1.ExamElements_Area, T1.ExamElements_Clarification)
    FROM (
        SELECT 
            T.subsystemID AS ExamElements_subsystemID, 
            T.MasterID AS ExamElements_MasterID, 
            T.Shaded AS ExamElements_Shaded, 
            T.HelpText AS ExamElements_HelpText, 
            T.BeginDate AS ExamElements_BeginDate, 
            T.EndDate AS ExamElements_EndDate, 
            T.ExamElementID AS ExamElements_ExamElementID, 
            T.ExamTypeID AS ExamElements_ExamTypeID, 
            T.SystemAreaID AS ExamElements_SystemAreaID, 
            T.DisplayOrder AS ExamElements_DisplayOrder, 
            T.Description AS ExamElements_Description, 
            T.Area AS ExamElements_Area, 
            T.Clarification AS ExamElements_Clarification, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ExamElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView31()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamGuideline
        [ProvidedServer.ExamGuideline](T1.ExamGuideline_ExamGuidelineID, T1.ExamGuideline_Description)
    FROM (
        SELECT 
            T.ExamGuidelineID AS ExamGuideline_ExamGuidelineID, 
            T.Description AS ExamGuideline_Description, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ExamGuideline AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView32()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamSystemAreas
        [ProvidedServer.ExamSystemAreas](T1.ExamSystemAreas_SystemAreaID, T1.ExamSystemAreas_SystemArea, T1.ExamSystemAreas_HelpText)
    FROM (
        SELECT 
            T.SystemAreaID AS ExamSystemAreas_SystemAreaID, 
            T.SystemArea AS ExamSystemAreas_SystemArea, 
            T.HelpText AS ExamSystemAreas_HelpText, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ExamSystemAreas AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView33()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ExamTypes
        [ProvidedServer.ExamTypes](T1.ExamTypes_ExamTypeID, T1.ExamTypes_ExamType, T1.ExamTypes_SortOrder, T1.ExamTypes_HelpText, T1.ExamTypes_SystemAreaKey, T1.ExamTypes_ExamGuidelineID)
    FROM (
        SELECT 
            T.ExamTypeID AS ExamTypes_ExamTypeID, 
            T.ExamType AS ExamTypes_ExamType, 
            T.SortOrder AS ExamTypes_SortOrder, 
            T.HelpText AS ExamTypes_HelpText, 
            T.SystemAreaKey AS ExamTypes_SystemAreaKey, 
            T.ExamGuidelineID AS ExamTypes_ExamGuidelineID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ExamTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView34()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing GPCI
        [ProvidedServer.Store.GPCI](T1.GPCI_CarrierID, T1.GPCI_BeginDate, T1.GPCI_EndDate, T1.GPCI_GPCIID, T1.[GPCI_Work GPCI], T1.GPCI_PracticeGPCI, T1.GPCI_MalPracticeGPCI)
    FROM (
        SELECT 
            T.CarrierID AS GPCI_CarrierID, 
            T.BeginDate AS GPCI_BeginDate, 
            T.EndDate AS GPCI_EndDate, 
            T.GPCIID AS GPCI_GPCIID, 
            T.Work_GPCI AS [GPCI_Work GPCI], 
            T.PracticeGPCI AS GPCI_PracticeGPCI, 
            T.MalPracticeGPCI AS GPCI_MalPracticeGPCI, 
            True AS _from0
        FROM efProvided.GPCI AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView35()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing GPCI
        [ProvidedServer.GPCI](T1.GPCI_CarrierID, T1.GPCI_BeginDate, T1.GPCI_EndDate, T1.GPCI_GPCIID, T1.[GPCI.Work_GPCI], T1.GPCI_PracticeGPCI, T1.GPCI_MalPracticeGPCI)
    FROM (
        SELECT 
            T.CarrierID AS GPCI_CarrierID, 
            T.BeginDate AS GPCI_BeginDate, 
            T.EndDate AS GPCI_EndDate, 
            T.GPCIID AS GPCI_GPCIID, 
            T.[Work GPCI] AS [GPCI.Work_GPCI], 
            T.PracticeGPCI AS GPCI_PracticeGPCI, 
            T.MalPracticeGPCI AS GPCI_MalPracticeGPCI, 
            True AS _from0
        FROM ProvidedServerStoreContainer.GPCI AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView36()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryCompletePFSH
        [ProvidedServer.Store.HistoryCompletePFSH](T1.HistoryCompletePFSH_MasterID, T1.HistoryCompletePFSH_Established, T1.HistoryCompletePFSH_BeginDate, T1.HistoryCompletePFSH_EndDate, T1.HistoryCompletePFSH_ServiceTypeID)
    FROM (
        SELECT 
            T.MasterID AS HistoryCompletePFSH_MasterID, 
            T.Established AS HistoryCompletePFSH_Established, 
            T.BeginDate AS HistoryCompletePFSH_BeginDate, 
            T.EndDate AS HistoryCompletePFSH_EndDate, 
            T.ServiceTypeID AS HistoryCompletePFSH_ServiceTypeID, 
            True AS _from0
        FROM efProvided.HistoryCompletePFSH AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView37()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryCompletePFSH
        [ProvidedServer.HistoryCompletePFSH](T1.HistoryCompletePFSH_MasterID, T1.HistoryCompletePFSH_Established, T1.HistoryCompletePFSH_BeginDate, T1.HistoryCompletePFSH_EndDate, T1.HistoryCompletePFSH_ServiceTypeID)
    FROM (
        SELECT 
            T.MasterID AS HistoryCompletePFSH_MasterID, 
            T.Established AS HistoryCompletePFSH_Established, 
            T.BeginDate AS HistoryCompletePFSH_BeginDate, 
            T.EndDate AS HistoryCompletePFSH_EndDate, 
            T.ServiceTypeID AS HistoryCompletePFSH_ServiceTypeID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.HistoryCompletePFSH AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView38()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryElements
        [ProvidedServer.Store.HistoryElements](T1.HistoryElements_HistoryElementID, T1.HistoryElements_TypeID, T1.HistoryElements_Element, T1.HistoryElements_HelpText)
    FROM (
        SELECT 
            T.HistoryElementID AS HistoryElements_HistoryElementID, 
            T.TypeID AS HistoryElements_TypeID, 
            T.[Element] AS HistoryElements_Element, 
            T.HelpText AS HistoryElements_HelpText, 
            True AS _from0
        FROM efProvided.HistoryElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView39()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryElements
        [ProvidedServer.HistoryElements](T1.HistoryElements_HistoryElementID, T1.HistoryElements_TypeID, T1.HistoryElements_Element, T1.HistoryElements_HelpText)
    FROM (
        SELECT 
            T.HistoryElementID AS HistoryElements_HistoryElementID, 
            T.TypeID AS HistoryElements_TypeID, 
            T.[Element] AS HistoryElements_Element, 
            T.HelpText AS HistoryElements_HelpText, 
            True AS _from0
        FROM ProvidedServerStoreContainer.HistoryElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView40()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryIntervalServices
        [ProvidedServer.Store.HistoryIntervalServices](T1.HistoryIntervalServices_MasterID, T1.HistoryIntervalServices_Established, T1.HistoryIntervalServices_BeginDate, T1.HistoryIntervalServices_EndDate, T1.HistoryIntervalServices_ServiceTypeID, T1.HistoryIntervalServices_SubServiceTypeID)
    FROM (
        SELECT 
            T.MasterID AS HistoryIntervalServices_MasterID, 
            T.Established AS HistoryIntervalServices_Established, 
            T.BeginDate AS HistoryIntervalServices_BeginDate, 
            T.EndDate AS HistoryIntervalServices_EndDate, 
            T.ServiceTypeID AS HistoryIntervalServices_ServiceTypeID, 
            T.SubServiceTypeID AS HistoryIntervalServices_SubServiceTypeID, 
            True AS _from0
        FROM efProvided.HistoryIntervalServices AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView41()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryIntervalServices
        [ProvidedServer.HistoryIntervalServices](T1.HistoryIntervalServices_MasterID, T1.HistoryIntervalServices_Established, T1.HistoryIntervalServices_BeginDate, T1.HistoryIntervalServices_EndDate, T1.HistoryIntervalServices_ServiceTypeID, T1.HistoryIntervalServices_SubServiceTypeID)
    FROM (
        SELECT 
            T.MasterID AS HistoryIntervalServices_MasterID, 
            T.Established AS HistoryIntervalServices_Established, 
            T.BeginDate AS HistoryIntervalServices_BeginDate, 
            T.EndDate AS HistoryIntervalServices_EndDate, 
            T.ServiceTypeID AS HistoryIntervalServices_ServiceTypeID, 
            T.SubServiceTypeID AS HistoryIntervalServices_SubServiceTypeID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.HistoryIntervalServices AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView42()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing historyScreen
        [ProvidedServer.Store.historyScreen](T1.historyScreen_historyScreenID, T1.historyScreen_HistoryScreenType, T1.historyScreen_HelpText)
    FROM (
        SELECT 
            T.historyScreenID AS historyScreen_historyScreenID, 
            T.HistoryScreenType AS historyScreen_HistoryScreenType, 
            T.HelpText AS historyScreen_HelpText, 
            True AS _from0
        FROM efProvided.historyScreen AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView43()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing historyScreen
        [ProvidedServer.historyScreen](T1.historyScreen_historyScreenID, T1.historyScreen_HistoryScreenType, T1.historyScreen_HelpText)
    FROM (
        SELECT 
            T.historyScreenID AS historyScreen_historyScreenID, 
            T.HistoryScreenType AS historyScreen_HistoryScreenType, 
            T.HelpText AS historyScreen_HelpText, 
            True AS _from0
        FROM ProvidedServerStoreContainer.historyScreen AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView44()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryTypes
        [ProvidedServer.Store.HistoryTypes](T1.HistoryTypes_TypeID, T1.HistoryTypes_HistoryType, T1.HistoryTypes_HelpText, T1.HistoryTypes_HistoryScreenID)
    FROM (
        SELECT 
            T.TypeID AS HistoryTypes_TypeID, 
            T.HistoryType AS HistoryTypes_HistoryType, 
            T.HelpText AS HistoryTypes_HelpText, 
            T.HistoryScreenID AS HistoryTypes_HistoryScreenID, 
            True AS _from0
        FROM efProvided.HistoryTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView45()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing HistoryTypes
        [ProvidedServer.HistoryTypes](T1.HistoryTypes_TypeID, T1.HistoryTypes_HistoryType, T1.HistoryTypes_HelpText, T1.HistoryTypes_HistoryScreenID)
    FROM (
        SELECT 
            T.TypeID AS HistoryTypes_TypeID, 
            T.HistoryType AS HistoryTypes_HistoryType, 
            T.HelpText AS HistoryTypes_HelpText, 
            T.HistoryScreenID AS HistoryTypes_HistoryScreenID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.HistoryTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView46()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing IncidentToQuestions
        [ProvidedServer.Store.IncidentToQuestions](T1.IncidentToQuestions_MasterID, T1.IncidentToQuestions_Question, T1.IncidentToQuestions_Continue, T1.IncidentToQuestions_BeginDate, T1.IncidentToQuestions_EndDate, T1.IncidentToQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS IncidentToQuestions_MasterID, 
            T.Question AS IncidentToQuestions_Question, 
            T.Continue AS IncidentToQuestions_Continue, 
            T.BeginDate AS IncidentToQuestions_BeginDate, 
            T.EndDate AS IncidentToQuestions_EndDate, 
            T.Number AS IncidentToQuestions_Number, 
            True AS _from0
        FROM efProvided.IncidentToQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView47()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing IncidentToQuestions
        [ProvidedServer.IncidentToQuestions](T1.IncidentToQuestions_MasterID, T1.IncidentToQuestions_Question, T1.IncidentToQuestions_Continue, T1.IncidentToQuestions_BeginDate, T1.IncidentToQuestions_EndDate, T1.IncidentToQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS IncidentToQuestions_MasterID, 
            T.Question AS IncidentToQuestions_Question, 
            T.Continue AS IncidentToQuestions_Continue, 
            T.BeginDate AS IncidentToQuestions_BeginDate, 
            T.EndDate AS IncidentToQuestions_EndDate, 
            T.Number AS IncidentToQuestions_Number, 
            True AS _from0
        FROM ProvidedServerStoreContainer.IncidentToQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView48()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing IntervalTypes
        [ProvidedServer.Store.IntervalTypes](T1.IntervalTypes_BeginDate, T1.IntervalTypes_EndDate, T1.IntervalTypes_TypeID, T1.IntervalTypes_Description)
    FROM (
        SELECT 
            T.BeginDate AS IntervalTypes_BeginDate, 
            T.EndDate AS IntervalTypes_EndDate, 
            T.TypeID AS IntervalTypes_TypeID, 
            T.Description AS IntervalTypes_Description, 
            True AS _from0
        FROM efProvided.IntervalTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView49()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing IntervalTypes
        [ProvidedServer.IntervalTypes](T1.IntervalTypes_BeginDate, T1.IntervalTypes_EndDate, T1.IntervalTypes_TypeID, T1.IntervalTypes_Description)
    FROM (
        SELECT 
            T.BeginDate AS IntervalTypes_BeginDate, 
            T.EndDate AS IntervalTypes_EndDate, 
            T.TypeID AS IntervalTypes_TypeID, 
            T.Description AS IntervalTypes_Description, 
            True AS _from0
        FROM ProvidedServerStoreContainer.IntervalTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView50()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing MDMElements
        [ProvidedServer.Store.MDMElements](T1.MDMElements_ElementID, T1.MDMElements_TypeID, T1.MDMElements_Description, T1.MDMElements_DisplayOrder)
    FROM (
        SELECT 
            T.ElementID AS MDMElements_ElementID, 
            T.TypeID AS MDMElements_TypeID, 
            T.Description AS MDMElements_Description, 
            T.DisplayOrder AS MDMElements_DisplayOrder, 
            True AS _from0
        FROM efProvided.MDMElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView51()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing MDMElements
        [ProvidedServer.MDMElements](T1.MDMElements_ElementID, T1.MDMElements_TypeID, T1.MDMElements_Description, T1.MDMElements_DisplayOrder)
    FROM (
        SELECT 
            T.ElementID AS MDMElements_ElementID, 
            T.TypeID AS MDMElements_TypeID, 
            T.Description AS MDMElements_Description, 
            T.DisplayOrder AS MDMElements_DisplayOrder, 
            True AS _from0
        FROM ProvidedServerStoreContainer.MDMElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView52()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing MDMTypes
        [ProvidedServer.Store.MDMTypes](T1.MDMTypes_TypeID, T1.MDMTypes_Type)
    FROM (
        SELECT 
            T.TypeID AS MDMTypes_TypeID, 
            T.Type AS MDMTypes_Type, 
            True AS _from0
        FROM efProvided.MDMTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView53()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing MDMTypes
        [ProvidedServer.MDMTypes](T1.MDMTypes_TypeID, T1.MDMTypes_Type)
    FROM (
        SELECT 
            T.TypeID AS MDMTypes_TypeID, 
            T.Type AS MDMTypes_Type, 
            True AS _from0
        FROM ProvidedServerStoreContainer.MDMTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView54()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing MedicalNecessityQuestions
        [ProvidedServer.Store.MedicalNecessityQuestions](T1.MedicalNecessityQuestions_MasterID, T1.MedicalNecessityQuestions_Question, T1.MedicalNecessityQuestions_BeginDate, T1.MedicalNecessityQuestions_EndDate, T1.MedicalNecessityQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS MedicalNecessityQuestions_MasterID, 
            T.Question AS MedicalNecessityQuestions_Question, 
            T.BeginDate AS MedicalNecessityQuestions_BeginDate, 
            T.EndDate AS MedicalNecessityQuestions_EndDate, 
            T.Number AS MedicalNecessityQuestions_Number, 
            True AS _from0
        FROM efProvided.MedicalNecessityQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView55()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing MedicalNecessityQuestions
        [ProvidedServer.MedicalNecessityQuestions](T1.MedicalNecessityQuestions_MasterID, T1.MedicalNecessityQuestions_Question, T1.MedicalNecessityQuestions_BeginDate, T1.MedicalNecessityQuestions_EndDate, T1.MedicalNecessityQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS MedicalNecessityQuestions_MasterID, 
            T.Question AS MedicalNecessityQuestions_Question, 
            T.BeginDate AS MedicalNecessityQuestions_BeginDate, 
            T.EndDate AS MedicalNecessityQuestions_EndDate, 
            T.Number AS MedicalNecessityQuestions_Number, 
            True AS _from0
        FROM ProvidedServerStoreContainer.MedicalNecessityQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView56()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Modifiers
        [ProvidedServer.Store.Modifiers](T1.Modifiers_MasterID, T1.Modifiers_Description, T1.Modifiers_BeginDate, T1.Modifiers_EndDate, T1.Modifiers_Modifier)
    FROM (
        SELECT 
            T.MasterID AS Modifiers_MasterID, 
            T.Description AS Modifiers_Description, 
            T.BeginDate AS Modifiers_BeginDate, 
            T.EndDate AS Modifiers_EndDate, 
            T.Modifier AS Modifiers_Modifier, 
            True AS _from0
        FROM efProvided.Modifiers AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView57()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Modifiers
        [ProvidedServer.Modifiers](T1.Modifiers_MasterID, T1.Modifiers_Description, T1.Modifiers_BeginDate, T1.Modifiers_EndDate, T1.Modifiers_Modifier)
    FROM (
        SELECT 
            T.MasterID AS Modifiers_MasterID, 
            T.Description AS Modifiers_Description, 
            T.BeginDate AS Modifiers_BeginDate, 
            T.EndDate AS Modifiers_EndDate, 
            T.Modifier AS Modifiers_Modifier, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Modifiers AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView58()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing NationalBilledData
        [ProvidedServer.Store.NationalBilledData](T1.NationalBilledData_MasterID, T1.NationalBilledData_ProcedureCode, T1.NationalBilledData_SpecialtyCode, T1.NationalBilledData_AllowedServices, T1.NationalBilledData_BeginDate, T1.NationalBilledData_EndDate, T1.NationalBilledData_ID)
    FROM (
        SELECT 
            T.MasterID AS NationalBilledData_MasterID, 
            T.ProcedureCode AS NationalBilledData_ProcedureCode, 
            T.SpecialtyCode AS NationalBilledData_SpecialtyCode, 
            T.AllowedServices AS NationalBilledData_AllowedServices, 
            T.BeginDate AS NationalBilledData_BeginDate, 
            T.EndDate AS NationalBilledData_EndDate, 
            T.ID AS NationalBilledData_ID, 
            True AS _from0
        FROM efProvided.NationalBilledData AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView59()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing NationalBilledData
        [ProvidedServer.NationalBilledData](T1.NationalBilledData_MasterID, T1.NationalBilledData_ProcedureCode, T1.NationalBilledData_SpecialtyCode, T1.NationalBilledData_AllowedServices, T1.NationalBilledData_BeginDate, T1.NationalBilledData_EndDate, T1.NationalBilledData_ID)
    FROM (
        SELECT 
            T.MasterID AS NationalBilledData_MasterID, 
            T.ProcedureCode AS NationalBilledData_ProcedureCode, 
            T.SpecialtyCode AS NationalBilledData_SpecialtyCode, 
            T.AllowedServices AS NationalBilledData_AllowedServices, 
            T.BeginDate AS NationalBilledData_BeginDate, 
            T.EndDate AS NationalBilledData_EndDate, 
            T.ID AS NationalBilledData_ID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.NationalBilledData AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView60()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing OtherQuestions
        [ProvidedServer.Store.OtherQuestions](T1.OtherQuestions_MasterID, T1.OtherQuestions_Question, T1.OtherQuestions_BeginDate, T1.OtherQuestions_EndDate, T1.OtherQuestions_Number, T1.OtherQuestions_Continue, T1.OtherQuestions_ServiceType, T1.OtherQuestions_QuestionTypeId)
    FROM (
        SELECT 
            T.MasterID AS OtherQuestions_MasterID, 
            T.Question AS OtherQuestions_Question, 
            T.BeginDate AS OtherQuestions_BeginDate, 
            T.EndDate AS OtherQuestions_EndDate, 
            T.Number AS OtherQuestions_Number, 
            T.Continue AS OtherQuestions_Continue, 
            T.ServiceType AS OtherQuestions_ServiceType, 
            T.QuestionTypeId AS OtherQuestions_QuestionTypeId, 
            True AS _from0
        FROM efProvided.OtherQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView61()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing OtherQuestions
        [ProvidedServer.OtherQuestions](T1.OtherQuestions_MasterID, T1.OtherQuestions_Question, T1.OtherQuestions_BeginDate, T1.OtherQuestions_EndDate, T1.OtherQuestions_Number, T1.OtherQuestions_Continue, T1.OtherQuestions_ServiceType, T1.OtherQuestions_QuestionTypeId)
    FROM (
        SELECT 
            T.MasterID AS OtherQuestions_MasterID, 
            T.Question AS OtherQuestions_Question, 
            T.BeginDate AS OtherQuestions_BeginDate, 
            T.EndDate AS OtherQuestions_EndDate, 
            T.Number AS OtherQuestions_Number, 
            T.Continue AS OtherQuestions_Continue, 
            T.ServiceType AS OtherQuestions_ServiceType, 
            T.QuestionTypeId AS OtherQuestions_QuestionTypeId, 
            True AS _from0
        FROM ProvidedServerStoreContainer.OtherQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView62()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing PasswordSettings
        [ProvidedServer.Store.PasswordSettings](T1.PasswordSettings_PasswordSettingID, T1.PasswordSettings_PasswordSettingName, T1.PasswordSettings_PasswordSettingValue, T1.PasswordSettings_Selected)
    FROM (
        SELECT 
            T.PasswordSettingID AS PasswordSettings_PasswordSettingID, 
            T.PasswordSettingName AS PasswordSettings_PasswordSettingName, 
            T.PasswordSettingValue AS PasswordSettings_PasswordSettingValue, 
            T.Selected AS PasswordSettings_Selected, 
            True AS _from0
        FROM efProvided.PasswordSettings AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView63()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing PasswordSettings
        [ProvidedServer.PasswordSettings](T1.PasswordSettings_PasswordSettingID, T1.PasswordSettings_PasswordSettingName, T1.PasswordSettings_PasswordSettingValue, T1.PasswordSettings_Selected)
    FROM (
        SELECT 
            T.PasswordSettingID AS PasswordSettings_PasswordSettingID, 
            T.PasswordSettingName AS PasswordSettings_PasswordSettingName, 
            T.PasswordSettingValue AS PasswordSettings_PasswordSettingValue, 
            T.Selected AS PasswordSettings_Selected, 
            True AS _from0
        FROM ProvidedServerStoreContainer.PasswordSettings AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView64()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing PreventiveSplitVisitQuestions
        [ProvidedServer.Store.PreventiveSplitVisitQuestions](T1.PreventiveSplitVisitQuestions_MasterID, T1.PreventiveSplitVisitQuestions_Question, T1.PreventiveSplitVisitQuestions_Number, T1.PreventiveSplitVisitQuestions_BeginDate, T1.PreventiveSplitVisitQuestions_EndDate)
    FROM (
        SELECT 
            T.MasterID AS PreventiveSplitVisitQuestions_MasterID, 
            T.Question AS PreventiveSplitVisitQuestions_Question, 
            T.Number AS PreventiveSplitVisitQuestions_Number, 
            T.BeginDate AS PreventiveSplitVisitQuestions_BeginDate, 
            T.EndDate AS PreventiveSplitVisitQuestions_EndDate, 
            True AS _from0
        FROM efProvided.PreventiveSplitVisitQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView65()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing PreventiveSplitVisitQuestions
        [ProvidedServer.PreventiveSplitVisitQuestions](T1.PreventiveSplitVisitQuestions_MasterID, T1.PreventiveSplitVisitQuestions_Question, T1.PreventiveSplitVisitQuestions_Number, T1.PreventiveSplitVisitQuestions_BeginDate, T1.PreventiveSplitVisitQuestions_EndDate)
    FROM (
        SELECT 
            T.MasterID AS PreventiveSplitVisitQuestions_MasterID, 
            T.Question AS PreventiveSplitVisitQuestions_Question, 
            T.Number AS PreventiveSplitVisitQuestions_Number, 
            T.BeginDate AS PreventiveSplitVisitQuestions_BeginDate, 
            T.EndDate AS PreventiveSplitVisitQuestions_EndDate, 
            True AS _from0
        FROM ProvidedServerStoreContainer.PreventiveSplitVisitQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView66()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Procedures
        [ProvidedServer.Store.Procedures](T1.Procedures_MasterID, T1.Procedures_Description, T1.Procedures_BeginDate, T1.Procedures_EndDate, T1.Procedures_Code)
    FROM (
        SELECT 
            T.MasterID AS Procedures_MasterID, 
            T.Description AS Procedures_Description, 
            T.BeginDate AS Procedures_BeginDate, 
            T.EndDate AS Procedures_EndDate, 
            T.Code AS Procedures_Code, 
            True AS _from0
        FROM efProvided.Procedures AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView67()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Procedures
        [ProvidedServer.Procedures](T1.Procedures_MasterID, T1.Procedures_Description, T1.Procedures_BeginDate, T1.Procedures_EndDate, T1.Procedures_Code)
    FROM (
        SELECT 
            T.MasterID AS Procedures_MasterID, 
            T.Description AS Procedures_Description, 
            T.BeginDate AS Procedures_BeginDate, 
            T.EndDate AS Procedures_EndDate, 
            T.Code AS Procedures_Code, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Procedures AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView68()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing QuestionTypes
        [ProvidedServer.Store.QuestionTypes](T1.QuestionTypes_MasterID, T1.QuestionTypes_QuestionTypeID, T1.QuestionTypes_QuestionType, T1.QuestionTypes_Description, T1.QuestionTypes_BeginDate, T1.QuestionTypes_EndDate, T1.QuestionTypes_ServiceTypeID, T1.QuestionTypes_Priority)
    FROM (
        SELECT 
            T.MasterID AS QuestionTypes_MasterID, 
            T.QuestionTypeID AS QuestionTypes_QuestionTypeID, 
            T.QuestionType AS QuestionTypes_QuestionType, 
            T.Description AS QuestionTypes_Description, 
            T.BeginDate AS QuestionTypes_BeginDate, 
            T.EndDate AS QuestionTypes_EndDate, 
            T.ServiceTypeID AS QuestionTypes_ServiceTypeID, 
            T.Priority AS QuestionTypes_Priority, 
            True AS _from0
        FROM efProvided.QuestionTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView69()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing QuestionTypes
        [ProvidedServer.QuestionTypes](T1.QuestionTypes_MasterID, T1.QuestionTypes_QuestionTypeID, T1.QuestionTypes_QuestionType, T1.QuestionTypes_Description, T1.QuestionTypes_BeginDate, T1.QuestionTypes_EndDate, T1.QuestionTypes_ServiceTypeID, T1.QuestionTypes_Priority)
    FROM (
        SELECT 
            T.MasterID AS QuestionTypes_MasterID, 
            T.QuestionTypeID AS QuestionTypes_QuestionTypeID, 
            T.QuestionType AS QuestionTypes_QuestionType, 
            T.Description AS QuestionTypes_Description, 
            T.BeginDate AS QuestionTypes_BeginDate, 
            T.EndDate AS QuestionTypes_EndDate, 
            T.ServiceTypeID AS QuestionTypes_ServiceTypeID, 
            T.Priority AS QuestionTypes_Priority, 
            True AS _from0
        FROM ProvidedServerStoreContainer.QuestionTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView70()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ReportOptions
        [ProvidedServer.Store.ReportOptions](T1.ReportOptions_ReportOptionID, T1.ReportOptions_ReportID, T1.ReportOptions_SortOrderID, T1.ReportOptions_Option, T1.ReportOptions_ParameterName)
    FROM (
        SELECT 
            T.ReportOptionID AS ReportOptions_ReportOptionID, 
            T.ReportID AS ReportOptions_ReportID, 
            T.SortOrderID AS ReportOptions_SortOrderID, 
            T.Option AS ReportOptions_Option, 
            T.ParameterName AS ReportOptions_ParameterName, 
            True AS _from0
        FROM efProvided.ReportOptions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView71()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ReportOptions
        [ProvidedServer.ReportOptions](T1.ReportOptions_ReportOptionID, T1.ReportOptions_ReportID, T1.ReportOptions_SortOrderID, T1.ReportOptions_Option, T1.ReportOptions_ParameterName)
    FROM (
        SELECT 
            T.ReportOptionID AS ReportOptions_ReportOptionID, 
            T.ReportID AS ReportOptions_ReportID, 
            T.SortOrderID AS ReportOptions_SortOrderID, 
            T.Option AS ReportOptions_Option, 
            T.ParameterName AS ReportOptions_ParameterName, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ReportOptions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView72()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Reports
        [ProvidedServer.Store.Reports](T1.Reports_ReportID, T1.Reports_SortOrderID, T1.Reports_TypeID, T1.Reports_Name, T1.Reports_SampleReportName, T1.Reports_columns, T1.Reports_defaults, T1.Reports_special)
    FROM (
        SELECT 
            T.ReportID AS Reports_ReportID, 
            T.SortOrderID AS Reports_SortOrderID, 
            T.TypeID AS Reports_TypeID, 
            T.Name AS Reports_Name, 
            T.SampleReportName AS Reports_SampleReportName, 
            T.columns AS Reports_columns, 
            T.defaults AS Reports_defaults, 
            T.special AS Reports_special, 
            True AS _from0
        FROM efProvided.Reports AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView73()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Reports
        [ProvidedServer.Reports](T1.Reports_ReportID, T1.Reports_SortOrderID, T1.Reports_TypeID, T1.Reports_Name, T1.Reports_SampleReportName, T1.Reports_columns, T1.Reports_defaults, T1.Reports_special)
    FROM (
        SELECT 
            T.ReportID AS Reports_ReportID, 
            T.SortOrderID AS Reports_SortOrderID, 
            T.TypeID AS Reports_TypeID, 
            T.Name AS Reports_Name, 
            T.SampleReportName AS Reports_SampleReportName, 
            T.columns AS Reports_columns, 
            T.defaults AS Reports_defaults, 
            T.special AS Reports_special, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Reports AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView74()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing RiskElements
        [ProvidedServer.Store.RiskElements](T1.RiskElements_ElementID, T1.RiskElements_UserAdded, T1.RiskElements_CategoryID, T1.RiskElements_LevelID, T1.RiskElements_Description)
    FROM (
        SELECT 
            T.ElementID AS RiskElements_ElementID, 
            T.UserAdded AS RiskElements_UserAdded, 
            T.CategoryID AS RiskElements_CategoryID, 
            T.LevelID AS RiskElements_LevelID, 
            T.Description AS RiskElements_Description, 
            True AS _from0
        FROM efProvided.RiskElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView75()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing RiskElements
        [ProvidedServer.RiskElements](T1.RiskElements_ElementID, T1.RiskElements_UserAdded, T1.RiskElements_CategoryID, T1.RiskElements_LevelID, T1.RiskElements_Description)
    FROM (
        SELECT 
            T.ElementID AS RiskElements_ElementID, 
            T.UserAdded AS RiskElements_UserAdded, 
            T.CategoryID AS RiskElements_CategoryID, 
            T.LevelID AS RiskElements_LevelID, 
            T.Description AS RiskElements_Description, 
            True AS _from0
        FROM ProvidedServerStoreContainer.RiskElements AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView76()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing RVU
        [ProvidedServer.Store.RVU](T1.RVU_RVUID, T1.RVU_BeginDate, T1.RVU_EndDate, T1.RVU_NonFacilityPracticeExpense, T1.RVU_NonFacilityTotal, T1.RVU_Code, T1.RVU_Mod, T1.RVU_StatusCode, T1.RVU_Work, T1.RVU_FacilityPracticeExpense, T1.RVU_Malpractice, T1.RVU_FacilityTotal)
    FROM (
        SELECT 
            T.RVUID AS RVU_RVUID, 
            T.BeginDate AS RVU_BeginDate, 
            T.EndDate AS RVU_EndDate, 
            T.NonFacilityPracticeExpense AS RVU_NonFacilityPracticeExpense, 
            T.NonFacilityTotal AS RVU_NonFacilityTotal, 
            T.Code AS RVU_Code, 
            T.Mod AS RVU_Mod, 
            T.StatusCode AS RVU_StatusCode, 
            T.Work AS RVU_Work, 
            T.FacilityPracticeExpense AS RVU_FacilityPracticeExpense, 
            T.Malpractice AS RVU_Malpractice, 
            T.FacilityTotal AS RVU_FacilityTotal, 
            True AS _from0
        FROM efProvided.RVU AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView77()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing RVU
        [ProvidedServer.RVU](T1.RVU_RVUID, T1.RVU_BeginDate, T1.RVU_EndDate, T1.RVU_NonFacilityPracticeExpense, T1.RVU_NonFacilityTotal, T1.RVU_Code, T1.RVU_Mod, T1.RVU_StatusCode, T1.RVU_Work, T1.RVU_FacilityPracticeExpense, T1.RVU_Malpractice, T1.RVU_FacilityTotal)
    FROM (
        SELECT 
            T.RVUID AS RVU_RVUID, 
            T.BeginDate AS RVU_BeginDate, 
            T.EndDate AS RVU_EndDate, 
            T.NonFacilityPracticeExpense AS RVU_NonFacilityPracticeExpense, 
            T.NonFacilityTotal AS RVU_NonFacilityTotal, 
            T.Code AS RVU_Code, 
            T.Mod AS RVU_Mod, 
            T.StatusCode AS RVU_StatusCode, 
            T.Work AS RVU_Work, 
            T.FacilityPracticeExpense AS RVU_FacilityPracticeExpense, 
            T.Malpractice AS RVU_Malpractice, 
            T.FacilityTotal AS RVU_FacilityTotal, 
            True AS _from0
        FROM ProvidedServerStoreContainer.RVU AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView78()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing RVUConversion
        [ProvidedServer.Store.RVUConversion](T1.RVUConversion_BeginDate, T1.RVUConversion_EndDate, T1.RVUConversion_Conversion)
    FROM (
        SELECT 
            T.BeginDate AS RVUConversion_BeginDate, 
            T.EndDate AS RVUConversion_EndDate, 
            T.Conversion AS RVUConversion_Conversion, 
            True AS _from0
        FROM efProvided.RVUConversion AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView79()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing RVUConversion
        [ProvidedServer.RVUConversion](T1.RVUConversion_BeginDate, T1.RVUConversion_EndDate, T1.RVUConversion_Conversion)
    FROM (
        SELECT 
            T.BeginDate AS RVUConversion_BeginDate, 
            T.EndDate AS RVUConversion_EndDate, 
            T.Conversion AS RVUConversion_Conversion, 
            True AS _from0
        FROM ProvidedServerStoreContainer.RVUConversion AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView80()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ServiceTypes
        [ProvidedServer.Store.ServiceTypes](T1.ServiceTypes_MasterID, T1.ServiceTypes_ServiceType, T1.ServiceTypes_HelpText, T1.ServiceTypes_BeginDate, T1.ServiceTypes_EndDate, T1.ServiceTypes_ServiceTypeID, T1.ServiceTypes_ParentId, T1.ServiceTypes_HistoryScreenID, T1.ServiceTypes_ServiceLevel, T1.ServiceTypes_TimeTypeID)
    FROM (
        SELECT 
            T.MasterID AS ServiceTypes_MasterID, 
            T.ServiceType AS ServiceTypes_ServiceType, 
            T.HelpText AS ServiceTypes_HelpText, 
            T.BeginDate AS ServiceTypes_BeginDate, 
            T.EndDate AS ServiceTypes_EndDate, 
            T.ServiceTypeID AS ServiceTypes_ServiceTypeID, 
            T.ParentId AS ServiceTypes_ParentId, 
            T.HistoryScreenID AS ServiceTypes_HistoryScreenID, 
            T.ServiceLevel AS ServiceTypes_ServiceLevel, 
            T.TimeTypeID AS ServiceTypes_TimeTypeID, 
            True AS _from0
        FROM efProvided.ServiceTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView81()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing ServiceTypes
        [ProvidedServer.ServiceTypes](T1.ServiceTypes_MasterID, T1.ServiceTypes_ServiceType, T1.ServiceTypes_HelpText, T1.ServiceTypes_BeginDate, T1.ServiceTypes_EndDate, T1.ServiceTypes_ServiceTypeID, T1.ServiceTypes_ParentId, T1.ServiceTypes_HistoryScreenID, T1.ServiceTypes_ServiceLevel, T1.ServiceTypes_TimeTypeID)
    FROM (
        SELECT 
            T.MasterID AS ServiceTypes_MasterID, 
            T.ServiceType AS ServiceTypes_ServiceType, 
            T.HelpText AS ServiceTypes_HelpText, 
            T.BeginDate AS ServiceTypes_BeginDate, 
            T.EndDate AS ServiceTypes_EndDate, 
            T.ServiceTypeID AS ServiceTypes_ServiceTypeID, 
            T.ParentId AS ServiceTypes_ParentId, 
            T.HistoryScreenID AS ServiceTypes_HistoryScreenID, 
            T.ServiceLevel AS ServiceTypes_ServiceLevel, 
            T.TimeTypeID AS ServiceTypes_TimeTypeID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.ServiceTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView82()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Specialties
        [ProvidedServer.Store.Specialties](T1.Specialties_OfficeID, T1.Specialties_Specialty, T1.Specialties_BeginDate, T1.Specialties_EndDate, T1.Specialties_SpecialtyID)
    FROM (
        SELECT 
            T.OfficeID AS Specialties_OfficeID, 
            T.Specialty AS Specialties_Specialty, 
            T.BeginDate AS Specialties_BeginDate, 
            T.EndDate AS Specialties_EndDate, 
            T.SpecialtyID AS Specialties_SpecialtyID, 
            True AS _from0
        FROM efProvided.Specialties AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView83()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing Specialties
        [ProvidedServer.Specialties](T1.Specialties_OfficeID, T1.Specialties_Specialty, T1.Specialties_BeginDate, T1.Specialties_EndDate, T1.Specialties_SpecialtyID)
    FROM (
        SELECT 
            T.OfficeID AS Specialties_OfficeID, 
            T.Specialty AS Specialties_Specialty, 
            T.BeginDate AS Specialties_BeginDate, 
            T.EndDate AS Specialties_EndDate, 
            T.SpecialtyID AS Specialties_SpecialtyID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.Specialties AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView84()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing SubServiceTypes
        [ProvidedServer.Store.SubServiceTypes](T1.SubServiceTypes_MasterID, T1.SubServiceTypes_TypeID, T1.SubServiceTypes_Type, T1.SubServiceTypes_HelpText, T1.SubServiceTypes_BeginDate, T1.SubServiceTypes_EndDate, T1.SubServiceTypes_ID, T1.SubServiceTypes_HistoryScreenID)
    FROM (
        SELECT 
            T.MasterID AS SubServiceTypes_MasterID, 
            T.TypeID AS SubServiceTypes_TypeID, 
            T.Type AS SubServiceTypes_Type, 
            T.HelpText AS SubServiceTypes_HelpText, 
            T.BeginDate AS SubServiceTypes_BeginDate, 
            T.EndDate AS SubServiceTypes_EndDate, 
            T.ID AS SubServiceTypes_ID, 
            T.HistoryScreenID AS SubServiceTypes_HistoryScreenID, 
            True AS _from0
        FROM efProvided.SubServiceTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView85()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing SubServiceTypes
        [ProvidedServer.SubServiceTypes](T1.SubServiceTypes_MasterID, T1.SubServiceTypes_TypeID, T1.SubServiceTypes_Type, T1.SubServiceTypes_HelpText, T1.SubServiceTypes_BeginDate, T1.SubServiceTypes_EndDate, T1.SubServiceTypes_ID, T1.SubServiceTypes_HistoryScreenID)
    FROM (
        SELECT 
            T.MasterID AS SubServiceTypes_MasterID, 
            T.TypeID AS SubServiceTypes_TypeID, 
            T.Type AS SubServiceTypes_Type, 
            T.HelpText AS SubServiceTypes_HelpText, 
            T.BeginDate AS SubServiceTypes_BeginDate, 
            T.EndDate AS SubServiceTypes_EndDate, 
            T.ID AS SubServiceTypes_ID, 
            T.HistoryScreenID AS SubServiceTypes_HistoryScreenID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.SubServiceTypes AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView86()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing TeachingPhysicianQuestions
        [ProvidedServer.Store.TeachingPhysicianQuestions](T1.TeachingPhysicianQuestions_MasterID, T1.TeachingPhysicianQuestions_Question, T1.TeachingPhysicianQuestions_Continue, T1.TeachingPhysicianQuestions_BeginDate, T1.TeachingPhysicianQuestions_EndDate, T1.TeachingPhysicianQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS TeachingPhysicianQuestions_MasterID, 
            T.Question AS TeachingPhysicianQuestions_Question, 
            T.Continue AS TeachingPhysicianQuestions_Continue, 
            T.BeginDate AS TeachingPhysicianQuestions_BeginDate, 
            T.EndDate AS TeachingPhysicianQuestions_EndDate, 
            T.Number AS TeachingPhysicianQuestions_Number, 
            True AS _from0
        FROM efProvided.TeachingPhysicianQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView87()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing TeachingPhysicianQuestions
        [ProvidedServer.TeachingPhysicianQuestions](T1.TeachingPhysicianQuestions_MasterID, T1.TeachingPhysicianQuestions_Question, T1.TeachingPhysicianQuestions_Continue, T1.TeachingPhysicianQuestions_BeginDate, T1.TeachingPhysicianQuestions_EndDate, T1.TeachingPhysicianQuestions_Number)
    FROM (
        SELECT 
            T.MasterID AS TeachingPhysicianQuestions_MasterID, 
            T.Question AS TeachingPhysicianQuestions_Question, 
            T.Continue AS TeachingPhysicianQuestions_Continue, 
            T.BeginDate AS TeachingPhysicianQuestions_BeginDate, 
            T.EndDate AS TeachingPhysicianQuestions_EndDate, 
            T.Number AS TeachingPhysicianQuestions_Number, 
            True AS _from0
        FROM ProvidedServerStoreContainer.TeachingPhysicianQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView88()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing WelcomeToMedicareQuestions
        [ProvidedServer.Store.WelcomeToMedicareQuestions](T1.WelcomeToMedicareQuestions_MasterID, T1.WelcomeToMedicareQuestions_Question, T1.WelcomeToMedicareQuestions_BeginDate, T1.WelcomeToMedicareQuestions_EndDate, T1.WelcomeToMedicareQuestions_Number, T1.WelcomeToMedicareQuestions_serviceTypeID, T1.WelcomeToMedicareQuestions_subserviceTypeID)
    FROM (
        SELECT 
            T.MasterID AS WelcomeToMedicareQuestions_MasterID, 
            T.Question AS WelcomeToMedicareQuestions_Question, 
            T.BeginDate AS WelcomeToMedicareQuestions_BeginDate, 
            T.EndDate AS WelcomeToMedicareQuestions_EndDate, 
            T.Number AS WelcomeToMedicareQuestions_Number, 
            T.serviceTypeID AS WelcomeToMedicareQuestions_serviceTypeID, 
            T.subserviceTypeID AS WelcomeToMedicareQuestions_subserviceTypeID, 
            True AS _from0
        FROM efProvided.WelcomeToMedicareQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView89()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing WelcomeToMedicareQuestions
        [ProvidedServer.WelcomeToMedicareQuestions](T1.WelcomeToMedicareQuestions_MasterID, T1.WelcomeToMedicareQuestions_Question, T1.WelcomeToMedicareQuestions_BeginDate, T1.WelcomeToMedicareQuestions_EndDate, T1.WelcomeToMedicareQuestions_Number, T1.WelcomeToMedicareQuestions_serviceTypeID, T1.WelcomeToMedicareQuestions_subserviceTypeID)
    FROM (
        SELECT 
            T.MasterID AS WelcomeToMedicareQuestions_MasterID, 
            T.Question AS WelcomeToMedicareQuestions_Question, 
            T.BeginDate AS WelcomeToMedicareQuestions_BeginDate, 
            T.EndDate AS WelcomeToMedicareQuestions_EndDate, 
            T.Number AS WelcomeToMedicareQuestions_Number, 
            T.serviceTypeID AS WelcomeToMedicareQuestions_serviceTypeID, 
            T.subserviceTypeID AS WelcomeToMedicareQuestions_subserviceTypeID, 
            True AS _from0
        FROM ProvidedServerStoreContainer.WelcomeToMedicareQuestions AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView90()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing QuestionValidation
        [ProvidedServer.Store.QuestionValidation](T1.QuestionValidation_MasterID, T1.QuestionValidation_QuestionTypeID, T1.QuestionValidation_ServiceTypeID, T1.QuestionValidation_BeginDate, T1.QuestionValidation_EndDate, T1.QuestionValidation_Priority, T1.QuestionValidation_ValidationMask, T1.QuestionValidation_ComparisonType, T1.QuestionValidation_Success, T1.QuestionValidation_Fail)
    FROM (
        SELECT 
            T.MasterID AS QuestionValidation_MasterID, 
            T.QuestionTypeID AS QuestionValidation_QuestionTypeID, 
            T.ServiceTypeID AS QuestionValidation_ServiceTypeID, 
            T.BeginDate AS QuestionValidation_BeginDate, 
            T.EndDate AS QuestionValidation_EndDate, 
            T.Priority AS QuestionValidation_Priority, 
            T.ValidationMask AS QuestionValidation_ValidationMask, 
            T.ComparisonType AS QuestionValidation_ComparisonType, 
            T.Success AS QuestionValidation_Success, 
            T.Fail AS QuestionValidation_Fail, 
            True AS _from0
        FROM efProvided.QuestionValidation AS T
    ) AS T1");
        }
        private static System.Data.Entity.Infrastructure.MappingViews.DbMappingView GetView91()
        {
            return new System.Data.Entity.Infrastructure.MappingViews.DbMappingView(@"
    SELECT VALUE -- Constructing QuestionValidation
        [ProvidedServer.QuestionValidation](T1.QuestionValidation_MasterID, T1.QuestionValidation_QuestionTypeID, T1.QuestionValidation_ServiceTypeID, T1.QuestionValidation_BeginDate, T1.QuestionValidation_EndDate, T1.QuestionValidation_Priority, T1.QuestionValidation_ValidationMask, T1.QuestionValidation_ComparisonType, T1.QuestionValidation_Success, T1.QuestionValidation_Fail)
    FROM (
        SELECT 
            T.MasterID AS QuestionValidation_MasterID, 
            T.QuestionTypeID AS QuestionValidation_QuestionTypeID, 
            T.ServiceTypeID AS QuestionValidation_ServiceTypeID, 
            T.BeginDate AS QuestionValidation_BeginDate, 
            T.EndDate AS QuestionValidation_EndDate, 
            T.Priority AS QuestionValidation_Priority, 
            T.ValidationMask AS QuestionValidation_ValidationMask, 
            T.ComparisonType AS QuestionValidation_ComparisonType, 
            T.Success AS QuestionValidation_Success, 
            T.Fail AS QuestionValidation_Fail, 
            True AS _from0
        FROM ProvidedServerStoreContainer.QuestionValidation AS T
    ) AS T1");
        }
    }
}
