/*
 * Entity for one service type. It has a string id and an optional numeric id, text and help,
 * dates, a history screen id, a service level and a byte time type.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class ServiceTypes
    {
        public string MasterID { get; set; }
        public string ServiceType { get; set; }
        public string HelpText { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> ServiceTypeID { get; set; }
        /// <summary>
        /// Nullable, so a service type may stand at the top with no parent.
        /// </summary>
        public Nullable<int> ParentId { get; set; }
        public int HistoryScreenID { get; set; }
        public int ServiceLevel { get; set; }
        public byte TimeTypeID { get; set; }
    }
}
