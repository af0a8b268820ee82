/*
 * Entity for one question type, with its numeric id, its name and description, nullable dates, an
 * optional service type and a non-nullable priority flag.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class QuestionTypes
    {
        public string MasterID { get; set; }
        public int QuestionTypeID { get; set; }
        public string QuestionType { get; set; }
        public string Description { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<int> ServiceTypeID { get; set; }
        public bool Priority { get; set; }
    }
}
