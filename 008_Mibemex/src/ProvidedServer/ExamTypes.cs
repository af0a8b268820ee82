/*
 * Entity for one exam type, with its id, name, optional sort order, help text, system area key and
 * guideline id, plus links to its elements and its guideline.
 */
namespace ProvidedServer
{
    using System;
    using System.Collections.Generic;
    
    public partial class ExamTypes 
    {
        /// <summary>
        /// Starts with an empty element set, so new instances have a usable collection.
        /// </summary>
        public ExamTypes()
        {
            this.ExamElements = new HashSet<ExamElements>();
        }
    
        public int ExamTypeID { get; set; }
        public string ExamType { get; set; }
        public Nullable<short> SortOrder { get; set; }
        public string HelpText { get; set; }
        public string SystemAreaKey { get; set; }
        /// <summary>
        /// This id is non-nullable, so every exam type row carries a guideline id.
        /// </summary>
        public int ExamGuidelineID { get; set; }
    
        public virtual ICollection<ExamElements> ExamElements { get; set; }
        public virtual ExamGuideline ExamGuideline { get; set; }
    }
}
