/*
 * TeachingPhysicianQuestions row entity; the dated read keeps only rows with a non-null BeginDate
 * and EndDate that enclose the day.
 */
using System;

namespace ProvidedServer
{
    public class TeachingPhysicianQuestions
    {
        public string MasterID { get; set; }
        public string Question { get; set; }
        public int? Continue { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? Number { get; set; }
    }
}
