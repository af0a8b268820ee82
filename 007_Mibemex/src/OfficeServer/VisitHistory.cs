/*
 * Stores one history item value for a visit, keyed by VisitID and HistoryItemID, with the value
 * capped at 1024 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    [Table("VisitHistory")]
    public class VisitHistory : iVisitHistory
    {
        object iVisitHistory.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string VisitID { get; set; }

        /// <summary>
        /// The database does not generate this ID, so the caller supplies it, and a visit holds at
        /// most one row per item.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int HistoryItemID { get; set; }

        [StringLength(1024)]
        public string historyElementValue { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
