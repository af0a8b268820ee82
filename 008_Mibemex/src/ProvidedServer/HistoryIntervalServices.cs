/*
 * Entity for one history interval row, with an established flag, nullable begin and end dates, and
 * optional service and subservice type ids.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class HistoryIntervalServices
    {
        public string MasterID { get; set; }
        public bool Established { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> ServiceTypeID { get; set; }
        public Nullable<int> SubServiceTypeID { get; set; }
    }
}
