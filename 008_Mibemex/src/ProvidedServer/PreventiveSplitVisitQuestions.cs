/*
 * PreventiveSplitVisitQuestions row entity; unlike the other question entities, its Number is a
 * non-nullable int.
 */
using System;

namespace ProvidedServer
{
    public class PreventiveSplitVisitQuestions
    {
        public string MasterID { get; set; }
        public string Question { get; set; }
        public int Number { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
