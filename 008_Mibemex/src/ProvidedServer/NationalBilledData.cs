/*
 * Entity for one national billing row. It holds procedure and specialty codes, an optional
 * allowed-services count stored as a double, nullable dates and an optional id.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class NationalBilledData
    {
        public string MasterID { get; set; }
        public string ProcedureCode { get; set; }
        public string SpecialtyCode { get; set; }
        public Nullable<double> AllowedServices { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> ID { get; set; }
    }
}
