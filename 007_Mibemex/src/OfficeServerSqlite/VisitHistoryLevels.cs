/*
 * Keeps the three history sub-levels for one visit, with a navigation back to the visit. It is
 * keyed by VisitID, so each visit has at most one row.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.ComponentModel.DataAnnotations;

    public class VisitHistoryLevels : iVisitHistoryLevels
    {
        object iVisitHistoryLevels.VisitMaster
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
        /// For all three levels, validation accepts an empty string but rejects null.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(int.MaxValue)]
        public string HPILevel { get; set; }
        [Required(AllowEmptyStrings = true)]
        [StringLength(int.MaxValue)]
        public string ROSLevel { get; set; }
        [Required(AllowEmptyStrings = true)]
        [StringLength(int.MaxValue)]
        public string PFSHLevel { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
