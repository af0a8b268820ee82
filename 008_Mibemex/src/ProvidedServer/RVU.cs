/*
 * Entity for one relative value row. It holds a code and modifier with a status, begin and end
 * dates, and work, practice expense, malpractice and total values for facility and non-facility
 * settings.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class RVU
    {
        public string RVUID { get; set; }
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        /// <summary>
        /// All the numeric values are nullable doubles, so any one of them can be missing on a row.
        /// </summary>
        public Nullable<double> NonFacilityPracticeExpense { get; set; }
        public Nullable<double> NonFacilityTotal { get; set; }
        public string Code { get; set; }
        public string Mod { get; set; }
        public string StatusCode { get; set; }
        public Nullable<double> Work { get; set; }
        public Nullable<double> FacilityPracticeExpense { get; set; }
        public Nullable<double> Malpractice { get; set; }
        public Nullable<double> FacilityTotal { get; set; }
    }
}
