/*
 * Entity for one procedure code row. It holds a new/established flag pair, typical time, service
 * and subservice types, history, exam and decision levels, and age and time bounds. It also holds
 * question type settings with yes/no counts and limits, and a variance value.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class CPTCodes
    {
        public string MasterID { get; set; }
        public bool New { get; set; }
        public bool Established { get; set; }
        public Nullable<int> TypicalTimeSpent { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Both dates are nullable, so a row may have an open start or an open end.
        /// </summary>
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public string Code { get; set; }
        public Nullable<int> ServiceTypeID { get; set; }
        public Nullable<int> SubServiceTypeID { get; set; }
        public Nullable<int> KeyComponents { get; set; }
        public Nullable<int> HistoryLevel { get; set; }
        public Nullable<int> ExamLevel { get; set; }
        public Nullable<int> DecisionLevel { get; set; }
        /// <summary>
        /// Each low and high bound is a separate nullable column, so either side of an age or time
        /// range can be missing on its own.
        /// </summary>
        public Nullable<int> AgeLow { get; set; }
        public Nullable<int> AgeHigh { get; set; }
        public Nullable<int> TimeLow { get; set; }
        public Nullable<int> TimeHigh { get; set; }
        /// <summary>
        /// The question type and the yes/no counts are nullable, but MaxYes and MaxNo below are
        /// not, so the limits always have a value even when the counts do not.
        /// </summary>
        public Nullable<int> QuestionTypeID { get; set; }
        public Nullable<int> NumYes { get; set; }
        public Nullable<int> NumNo { get; set; }
        public int TypicalClinical { get; set; }
        public bool AppropriateHistoryExam { get; set; }
        public int MaxYes { get; set; }
        public int MaxNo { get; set; }
        public byte VarianceValue { get; set; }
    }
}
