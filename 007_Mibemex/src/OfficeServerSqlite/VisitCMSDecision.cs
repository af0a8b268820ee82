/*
 * Records the decision-making inputs for one visit, keyed by VisitID so each visit has at most one
 * row. It holds counts of diagnoses by status, flags for data reviewed or discussed, a Risk byte
 * array and three stored levels.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("VisitCMSDecision")]
    public class VisitCMSDecision : iVisitCMSDecision
    {
        [Key]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }
        /// <summary>
        /// The counts are nullable, so an unanswered count stays null instead of reading as 0. The
        /// review flags are plain bools that default to false.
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
        [MaxLength(int.MaxValue)]
        public byte[] Risk { get; set; }
        public byte? OptionLevel { get; set; }
        public byte? DataLevel { get; set; }
        public byte? RiskLevel { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
