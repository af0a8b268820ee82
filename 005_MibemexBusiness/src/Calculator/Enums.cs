/*
 * Shared calculator types: enums with fixed numbers, and three delegates that each pass one small
 * struct to report a changed decision, exam or EM level to subscribers.
 */
namespace Mibemex.Business.Calculator
{
    public enum TimeIntervalType
    {
        FaceToFace = 1,
        Hypothermia = 2,
        Time = 3,
        Psych = 4,
        ProlongedFTF = 5,
        Questions = 6,
        AdditionalClinical = 7
    }

    public delegate void DecisionLevelChange(DescisionEventArg e);

    public delegate void ExamLevelChange(ExamEventArg e);

    public delegate void EMLevelChange(EMEventArg e);

    /// <summary>
    /// None is 0, the default value of the enum, so an unset cause reads as no error.
    /// </summary>
    public enum CodeErrorCause
    {
        None = 0,
        Patient = 1,
        Service = 2,
        Status = 3,
        KeyComponent = 4,
        Time = 5,
        TimeOrKeyComponent = 6,
        Age = 7,
        Question = 8,
        AppropriateHistoryExam = 9,
        PrimaryCareExceptionTime = 10
    }

    /// <summary>
    /// These are structs, so each handler gets its own copy of the fields.
    /// </summary>
    public struct DescisionEventArg
    {
        public string strLevel;
        public string strDecisionType;
        public int intLevel;
    }

    public struct ExamEventArg
    {
        public string strLevel;
        public int intLevel;
    }

    public struct EMEventArg
    {
        public string strEM;
    }
}
