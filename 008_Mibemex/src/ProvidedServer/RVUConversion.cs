/*
 * Entity for one conversion factor, a double, that applies between a begin date and an end date.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class RVUConversion
    {
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public double Conversion { get; set; }
    }
}
