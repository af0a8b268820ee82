/*
 * Entity for one addon row, with its code and dates, interval settings, area, group, question type
 * and yes/no counts and limits, service type and a variance value.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class Addon
    {
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public string Code { get; set; }
        public int Interval { get; set; }
        public int IntervalType { get; set; }
        public int Area { get; set; }
        public int MinimumInterval { get; set; }
        public int MaximumMultiplier { get; set; }
        public string GroupID { get; set; }
        public int QuestionTypeID { get; set; }
        public int NumYes { get; set; }
        public int NumNo { get; set; }
        /// <summary>
        /// This is the only nullable field here, so a row may leave the facility flag unset.
        /// </summary>
        public Nullable<bool> Facility { get; set; }
        public int MaxYes { get; set; }
        public int MaxNo { get; set; }
        public int ServiceType { get; set; }
        /// <summary>
        /// The variance is stored as a byte, so it ranges from 0 to 255.
        /// </summary>
        public byte VarianceValue { get; set; }
    }
}
