/*
 * Entity for one area, with a numeric id, a description, and begin and end dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class Areas
    {
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public int AreaID { get; set; }
        public string Description { get; set; }
    }
}
