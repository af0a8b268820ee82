/*
 * Entity for one question validation rule, with the question type, an optional service type,
 * dates, a priority and the success and fail text.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class QuestionValidation
    {
        public int MasterID { get; set; }
        public int QuestionTypeID { get; set; }
        public Nullable<int> ServiceTypeID { get; set; }
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public byte Priority { get; set; }
        /// <summary>
        /// The two masks are stored as ints and the comparison type as a byte; nothing here
        /// interprets them, so their meaning rests with the code that reads these rows.
        /// </summary>
        public int ValidationMask { get; set; }
        public byte ComparisonType { get; set; }
        public string Success { get; set; }
        public string Fail { get; set; }
        public int NoValidationMask { get; set; }
        public bool UnansweredBlank { get; set; }
    }
}
