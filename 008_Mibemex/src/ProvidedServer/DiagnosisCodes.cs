/*
 * Entity for one diagnosis code row. Its dates are nullable, and the lowercase version column is a
 * non-nullable int.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class DiagnosisCodes
    {
        public string MasterID { get; set; }
        public string Description { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public string Code { get; set; }
        public int version { get; set; }
    }
}
