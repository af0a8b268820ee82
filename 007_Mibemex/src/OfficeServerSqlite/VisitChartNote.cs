/*
 * Records a chart note document keyed by DocumentID. It carries patient, provider and visit IDs as
 * plain strings with no navigation properties.
 */
using System;

namespace OfficeServerSqlite
{
    [System.ComponentModel.DataAnnotations.Schema.Table("VisitChartNote")]
    public class VisitChartNote
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string DocumentID { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string PatientID { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string ProviderID { get; set; }

        /// <summary>
        /// This is non-nullable, so an unset value is stored as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime VisitDate { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string VisitID { get; set; }
    }
}
