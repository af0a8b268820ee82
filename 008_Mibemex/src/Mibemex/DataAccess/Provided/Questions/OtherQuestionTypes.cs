namespace Mibemex.DataAccess.Provided.Questions
{
   /// <summary>
   /// Values run from 1 to 52 with no gaps. Any stored number relies on them, so add new members at
   /// the end instead of renumbering. There is no zero member, so default(OtherQuestionTypes) is
   /// not a named value.
   /// </summary>
   public enum OtherQuestionTypes
    {
        ChronicCareManagement  = 1,
        ComplexChronicCare  = 2,
        InteractiveComplexity  = 3,
        PharmaManagement  = 4,
        ProlongedService =5,
        Neonate = 6,
        InpatientOutpatient =7,
        InitPsychCCM =8,
        SubsPsychCCM = 9, 
        CogAssess = 10,
        BehavioralHealth =11,
        TCM = 12,
        InterProfTeleConsult = 13,
        BloodPressure = 14,
        OnlineEM= 15,
        ComprehensiveCareManagement = 16,
        Telehealth =17,
        PhoneTech = 18,
        ProlongedOfficeVisit = 19,
        ComplexOfficeOrOutpatient = 20,
        PrincipalCareManagement = 21, 
        CriticalCareServices = 22, 
        SplitShared = 23,
        PsychiatricDiagnosticEval= 24,
        BasicLife = 25,
        WorkRelatedExam = 26,
        HistoryExam = 27,
        ProlongedServiceCPTCMS = 28, 
        CriticalCareByOtherProvider = 29,
        PelvicExam = 30,
        SyncAudVidEM = 31,
        SyncAudioEM = 32,
        BriefSync = 33,
        InfectiousDisease = 34,
        IPPE = 35,
        InitAWV = 36,
        SubsAWV = 37,
        Consult = 38,
        IncidentTo = 39, 
        PreventiveSplit = 40,
        TeachingPhysician = 41,
        PhysicianDurationOfTime = 42,
        ReasonForAmbulance = 43,
        ReasonForBlueCard = 44,
        ReasonForBlueCardv2 = 45,
        ReasonForNonUnionBrokered = 46,
        FiveDayPostopCriteria = 47,
        OutpatAdmitCriteria = 48,
        PerformedOnRequestOf = 49,
        UserData1 = 50,
        UserData2 = 51,
        UserData3 = 52
    }
}
