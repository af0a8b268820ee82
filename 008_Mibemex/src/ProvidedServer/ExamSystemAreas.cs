/*
 * Entity for one exam system area, with its id, name, help text and a collection of exam elements.
 */
namespace ProvidedServer
{
    using System.Collections.Generic;
    
    public partial class ExamSystemAreas
    {
        /// <summary>
        /// Starts with an empty set, so a new instance can take elements at once without a null
        /// check.
        /// </summary>
        public ExamSystemAreas()
        {
            this.ExamElements = new HashSet<ExamElements>();
        }
    
        public int SystemAreaID { get; set; }
        public string SystemArea { get; set; }
        public string HelpText { get; set; }

        public virtual ICollection<ExamElements> ExamElements { get; set; }
    }
}
