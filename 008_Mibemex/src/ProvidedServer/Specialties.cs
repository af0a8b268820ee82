/*
 * Entity for one specialty, with string office and specialty ids, its name, and nullable begin and
 * end dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class Specialties
    {
        public string OfficeID { get; set; }
        public string Specialty { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public string SpecialtyID { get; set; }
    }
}
