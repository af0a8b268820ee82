/*
 * Entity for one report, with optional sort order and type ids, its name and sample report name,
 * and free-text columns, defaults and special fields.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class Reports
    {
        public int ReportID { get; set; }
        public Nullable<int> SortOrderID { get; set; }
        public Nullable<int> TypeID { get; set; }
        public string Name { get; set; }
        public string SampleReportName { get; set; }
        public string columns { get; set; }
        public string defaults { get; set; }
        public string special { get; set; }
    }
}
