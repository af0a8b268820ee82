/*
 * Records the medical decision inputs for one visit, keyed by VisitID. These are diagnosis and
 * problem counts, flags for which data-review steps took place, a risk blob, and three levels that
 * each fit in a byte.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    /// <summary>
    /// The table name is fixed so that the pluralizing convention does not rename it.
    /// </summary>
    [Table("VisitCMSDecision")]
    public class VisitCMSDecision : iVisitCMSDecision
    {
        [Key]
        [StringLength(50)]
        public string VisitID { get; set; }

        /// <summary>
        /// The count fields are nullable so that an unset count differs from zero. The bool flags
        /// below default to false instead.
        /// </summary>
        public int? NumberOfDiagnosis { get; set; }

        public int? EstablishedImproved { get; set; }

        public int? EstablishedFailing { get; set; }

        public int? NewNoAdditionalWork { get; set; }

        public int? NewAdditionalWork { get; set; }

        public bool ReviewLabTests { get; set; }

        public bool ReviewRadiology { get; set; }

        public bool ReviewMedicine { get; set; }

        public bool DiscussTests { get; set; }

        public bool IndependentReview { get; set; }

        public bool DiscussOldRecords { get; set; }

        public bool ReviewOldRecords { get; set; }

        [Column(TypeName = "image")]
        public byte[] Risk { get; set; }

        /// <summary>
        /// Each level fits in a byte, from 0 to 255, or is null when not set.
        /// </summary>
        public byte? OptionLevel { get; set; }

        public byte? DataLevel { get; set; }

        public byte? RiskLevel { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
