/*
 * Entity row holding one Selection flag per question number of a visit, with a composite key of
 * VisitID and QuestionNumber and a link to its VisitMaster.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    [Table("VisitMedicalNecessity")]
    public class VisitMedicalNecessity : iVisitMedicalNecessity
    {
        /// <summary>
        /// The interface exposes the navigation as object, so assigning anything other than a
        /// VisitMaster throws InvalidCastException.
        /// </summary>
        object iVisitMedicalNecessity.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string VisitID { get; set; }

        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int QuestionNumber { get; set; }

        public bool Selection { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
