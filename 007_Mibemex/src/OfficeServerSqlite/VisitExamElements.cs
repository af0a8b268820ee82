/*
 * Marks which exam elements were recorded on a visit. Each row names one element of one exam type
 * and carries no other data.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class VisitExamElements : iVisitExamElements
    {
        object iVisitExamElements.VisitMaster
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
        /// The three-part key means an element of an exam type appears once per visit. The caller
        /// supplies both ints, because the database does not generate them.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }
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
