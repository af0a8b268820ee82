/*
 * Entity for one rubric, holding low and high range strings, a description, and an optional parent
 * rubric id that lets rubrics nest.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class CPTRubrics
    {
        public int RubricID { get; set; }
        public Nullable<int> ParentRubricID { get; set; }
        public string LowRange { get; set; }
        public string HiRange { get; set; }
        public string Description { get; set; }
    }
}
