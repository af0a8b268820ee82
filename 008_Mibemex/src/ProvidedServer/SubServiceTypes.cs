/*
 * Entity for one subservice type, with an optional parent type id and an optional own id, text and
 * help, dates, and a history screen id.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class SubServiceTypes
    {
        public string MasterID { get; set; }
        public Nullable<int> TypeID { get; set; }
        public string Type { get; set; }
        public string HelpText { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> ID { get; set; }
        public int HistoryScreenID { get; set; }
    }
}
