/*
 * Entity for one carrier row: a string id, begin and end dates, optional carrier and locality
 * numbers, and the state, fee schedule area and counties as text.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class Carriers
    {
        public string CarrierID { get; set; }
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public Nullable<int> CarrierNumber { get; set; }
        public Nullable<int> LocalityNumber { get; set; }
        public string State { get; set; }
        public string FeeScheduleArea { get; set; }
        public string Counties { get; set; }
    }
}
