/*
 * Entity row for a visit's answer to one question, keyed by VisitID, QuestionTypeID and
 * QuestionNumber in that column order, with a nullable Continue value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    /// <summary>
    /// Answer to a numbered question within a question type of a visit.
    /// </summary>
    [Table("VisitOtherQuestions")]
    public class VisitOtherQuestions : iVisitOtherQuestions
    {
        /// <summary>
        /// A value that is not a VisitMaster fails the cast with InvalidCastException.
        /// </summary>
        object iVisitOtherQuestions.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string VisitID { get; set; }

        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int QuestionTypeID { get; set; }

        /// <summary>
        /// DatabaseGeneratedOption.None means the code supplies both question numbers, and the
        /// database does not generate them.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int QuestionNumber { get; set; }

        public bool? Continue { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
