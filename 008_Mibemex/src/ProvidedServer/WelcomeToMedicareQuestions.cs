/*
 * WelcomeToMedicareQuestions row entity; it has no Continue but adds nullable serviceTypeID and
 * subserviceTypeID, copied by name from clsWelcomeToMedicareData.
 */
using System;

namespace ProvidedServer
{
    public class WelcomeToMedicareQuestions
    {
        public string MasterID { get; set; }
        public string Question { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? Number { get; set; }
        public int? serviceTypeID { get; set; }
        public int? subserviceTypeID { get; set; }
    }
}
