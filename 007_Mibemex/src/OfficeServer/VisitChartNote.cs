/*
 * Maps a VisitChartNote row. It is a document keyed by DocumentID that links a patient, provider
 * and visit by string IDs of up to 50 characters, plus the visit date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    [Table("VisitChartNote")]
    public class VisitChartNote
    {
        [Key]
        [StringLength(50)]
        public string DocumentID { get; set; }
        [StringLength(50)]
        public string PatientID { get; set; }
        [StringLength(50)]
        public string ProviderID { get; set; }
        public DateTime VisitDate { get; set; }
        [StringLength(50)]
        public string VisitID { get; set; }
    }
}
