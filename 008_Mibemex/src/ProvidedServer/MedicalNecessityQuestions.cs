/*
 * Entity for one medical necessity question, with its text, nullable begin and end dates, and an
 * optional number.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class MedicalNecessityQuestions
    {
        public string MasterID { get; set; }
        public string Question { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> Number { get; set; }
    }
}
