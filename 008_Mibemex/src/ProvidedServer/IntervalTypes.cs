/*
 * Entity for one interval type, with a numeric id, a description, and begin and end dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class IntervalTypes
    {
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public int TypeID { get; set; }
        public string Description { get; set; }
    }
}
