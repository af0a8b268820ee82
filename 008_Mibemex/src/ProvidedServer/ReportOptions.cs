/*
 * Entity for one report option, with its id, optional report and sort ids, the option text and a
 * parameter name.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class ReportOptions
    {
        public int ReportOptionID { get; set; }
        public Nullable<int> ReportID { get; set; }
        public Nullable<int> SortOrderID { get; set; }
        public string Option { get; set; }
        public string ParameterName { get; set; }
    }
}
