/*
 * ConsultQuestions row entity; the data layer finds rows by the nullable Number and fills MasterID
 * with a GUID string.
 */
using System;

namespace ProvidedServer
{
    public class ConsultQuestions
    {
        public string MasterID { get; set; }
        public string Question { get; set; }
        public int? Continue { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? Number { get; set; }
    }
}
