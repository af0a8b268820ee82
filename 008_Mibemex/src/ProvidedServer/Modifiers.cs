/*
 * Entity for one modifier row: the modifier code, its description, and nullable begin and end
 * dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class Modifiers
    {
        public string MasterID { get; set; }
        public string Description { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public string Modifier { get; set; }
    }
}
