/*
 * IncidentToQuestions row entity; its properties are copied to and from clsIncidentToQuestionsData
 * by matching names.
 */
using System;

namespace ProvidedServer
{
    public class IncidentToQuestions
    {
        public string MasterID { get; set; }
        public string Question { get; set; }
        public int? Continue { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? Number { get; set; }
    }
}
