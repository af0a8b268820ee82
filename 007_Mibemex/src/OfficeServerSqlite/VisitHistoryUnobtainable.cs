/*
 * Stores, for one visit, a history-unobtainable level and an optional reason text. It is keyed by
 * VisitID, so each visit has at most one row.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("VisitHistoryUnobtainable")]
    public class VisitHistoryUnobtainable : iVisitHistoryUnobtainable
    {
        object iVisitHistoryUnobtainable.VisitMaster
        {
            get
            {
                return this.VisitMaster;
            }
            set
            {
                this.VisitMaster = (VisitMaster)value;
            }
        }
        [Key]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }
        /// <summary>
        /// The level is a plain int that defaults to 0, while the reason may be null.
        /// </summary>
        public int HistoryUnobtainableLevel { get; set; }
        [StringLength(int.MaxValue)]
        public string HistoryUnobtainableReason { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
