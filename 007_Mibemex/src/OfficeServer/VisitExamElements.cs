/*
 * Marks one exam element of one exam type as present for a visit. The row has no data beyond its
 * three-part key, so its existence is the record.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class VisitExamElements : iVisitExamElements
    {
        object iVisitExamElements.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string VisitID { get; set; }

        /// <summary>
        /// Both int parts of the key come from the caller, not from the database.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ExamTypeID { get; set; }

        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ExamElementID { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
