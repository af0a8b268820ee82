/*
 * Records, once per visit, that history could not be obtained, along with a level and a reason of
 * up to 2048 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    /// <summary>
    /// The table name is fixed so that the pluralizing convention does not alter it.
    /// </summary>
    [Table("VisitHistoryUnobtainable")]
    public class VisitHistoryUnobtainable : iVisitHistoryUnobtainable
    {
        object iVisitHistoryUnobtainable.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

        [Key]
        [StringLength(50)]
        public string VisitID { get; set; }

        /// <summary>
        /// This is a plain int, so an unset level reads as 0.
        /// </summary>
        public int HistoryUnobtainableLevel { get; set; }

        [StringLength(2048)]
        public string HistoryUnobtainableReason { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
