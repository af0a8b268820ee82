/*
 * Entity for one further question, with its text, nullable dates, an optional number and service
 * type, and a required question type id.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class OtherQuestions
    {
        public string MasterID { get; set; }
        public string Question { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> Number { get; set; }
        /// <summary>
        /// Nullable, so a question may leave its continue flag unset.
        /// </summary>
        public Nullable<bool> Continue { get; set; }
        public Nullable<int> ServiceType { get; set; }
        public int QuestionTypeId { get; set; }
    }
}
