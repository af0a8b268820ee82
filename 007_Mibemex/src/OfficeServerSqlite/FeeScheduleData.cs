/*
 * Maps one fee and RVU line of a fee schedule, keyed by schedule, code and modifier, with a lazily
 * loaded reference back to its FeeSchedules parent.
 */
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    [Table("FeeScheduleData")]
    public class FeeScheduleData : iFeeSchedulesData
    {
        object iFeeSchedulesData.FeeSchedules
        {
            get { return FeeSchedules; }
            set { FeeSchedules = (FeeSchedules)value; }
        }

        /// <summary>
        /// Column Order 0, 1 and 2 set the composite key order to FeescheduleID, Code, Modifier;
        /// two lines with the same schedule and code but modifiers A and B are distinct rows, while
        /// a repeat of all three conflicts on save.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string FeescheduleID { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(int.MaxValue)]
        public string Code { get; set; }

        public decimal NonFacilityFee { get; set; }

        public decimal MalpracticeRVU { get; set; }

        public decimal NonFacilityPERVU { get; set; }

        public decimal WorkRVU { get; set; }

        public decimal NonFacilityTotalRVU { get; set; }

        [Key]
        [Column(Order = 2)]
        [StringLength(int.MaxValue)]
        public string Modifier { get; set; }

        public decimal FacilityFee { get; set; }

        public decimal FacilityPERVU { get; set; }

        public decimal FacilityTotalRVU { get; set; }

        public virtual FeeSchedules FeeSchedules { get; set; }
    }
}
