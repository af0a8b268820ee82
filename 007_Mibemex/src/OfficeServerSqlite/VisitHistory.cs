/*
 * Stores history answers for a visit, one row per history item, with each item's value held as
 * text.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("VisitHistory")]
    public class VisitHistory : iVisitHistory
    {
        object iVisitHistory.VisitMaster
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
        /// <summary>
        /// VisitID and HistoryItemID form the key, so each item is recorded once per visit. The
        /// caller supplies HistoryItemID, because the database does not generate it.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int HistoryItemID { get; set; }
        [StringLength(int.MaxValue)]
        public string historyElementValue { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
