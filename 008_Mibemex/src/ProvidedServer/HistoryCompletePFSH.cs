/*
 * Entity for one history row, with its id, an established flag, nullable begin and end dates, and
 * an optional service type id.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class HistoryCompletePFSH
    {
        public string MasterID { get; set; }
        public bool Established { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> ServiceTypeID { get; set; }
    }
}
