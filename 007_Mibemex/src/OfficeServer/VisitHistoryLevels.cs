/*
 * Keeps the three history component levels of one visit as strings, with one row per VisitID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class VisitHistoryLevels : iVisitHistoryLevels
    {
        object iVisitHistoryLevels.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

        [Key]
        [StringLength(50)]
        public string VisitID { get; set; }

        /// <summary>
        /// Required with AllowEmptyStrings means null fails validation but an empty string passes.
        /// An unscored level must therefore be stored as empty, not null.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(255)]
        public string HPILevel { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(255)]
        public string ROSLevel { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(255)]
        public string PFSHLevel { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
