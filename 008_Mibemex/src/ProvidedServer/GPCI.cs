/*
 * Entity for one geographic index row, keyed by its own id and a carrier id, with begin and end
 * dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class GPCI
    {
        public string CarrierID { get; set; }
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public string GPCIID { get; set; }
        /// <summary>
        /// The three index values are nullable decimals, so a row may leave any of them unset.
        /// </summary>
        public Nullable<decimal> Work_GPCI { get; set; }
        public Nullable<decimal> PracticeGPCI { get; set; }
        public Nullable<decimal> MalPracticeGPCI { get; set; }
    }
}
