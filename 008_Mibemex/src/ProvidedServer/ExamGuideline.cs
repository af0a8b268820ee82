/*
 * Entity for one exam guideline, with an id, a description and a collection of its exam types.
 */
namespace ProvidedServer
{
    using System.Collections.Generic;
    
    public partial class ExamGuideline
    {
        /// <summary>
        /// Starts with an empty set, so a freshly built guideline has a usable collection before
        /// anything is added.
        /// </summary>
        public ExamGuideline()
        {
            this.ExamTypes = new HashSet<ExamTypes>();
        }
    
        public int ExamGuidelineID { get; set; }
        public string Description { get; set; }

        public virtual ICollection<ExamTypes> ExamTypes { get; set; }
    }
}
