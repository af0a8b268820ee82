/*
 * Entity for one exam element. It holds display and help fields, nullable dates, element, type and
 * area ids, and navigation links to its exam type and its system area.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class ExamElements
    {

        public int subsystemID { get; set; }
        public string MasterID { get; set; }
        public bool Shaded { get; set; }
        public string HelpText { get; set; }
        public Nullable<System.DateTime> BeginDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        /// <summary>
        /// These ids are nullable, so an element row may lack any of them.
        /// </summary>
        public Nullable<int> ExamElementID { get; set; }
        public Nullable<int> ExamTypeID { get; set; }
        public Nullable<int> SystemAreaID { get; set; }
        public Nullable<int> DisplayOrder { get; set; }
        public string Description { get; set; }
        public string Area { get; set; }
        public string Clarification { get; set; }
    
        /// <summary>
        /// The navigation properties are virtual so Entity Framework can substitute lazy-loading
        /// proxies.
        /// </summary>
        public virtual ExamTypes ExamTypes { get; set; }
        public virtual ExamSystemAreas ExamSystemAreas { get; set; }
    }
}
