/*
 * Records one diagnosis attached to a procedure on a visit, with navigations to the visit and the
 * procedure. It implements two interfaces and casts assigned navigations back to VisitMaster or
 * VisitProcedures.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using Mibemex.DataAccess.Office.VisitDiagnosis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class VisitDiagnosis : iVisitDiagnosis, iBaseVisitDiagnosis
    {
        object iVisitDiagnosis.VisitMaster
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

        object iVisitDiagnosis.VisitProcedures
        {
            get
            {
                return this.VisitProcedures;
            }
            set
            {
                this.VisitProcedures = (VisitProcedures)value;
            }
        }

        /// <summary>
        /// The key spans six columns in Column order: VisitID, Provider, Ordinal, ProcedureCode,
        /// DiagnosisCode and DiagnosisOrdinal. For example, visit V1, procedure P at Ordinal 1 and
        /// diagnosis D at DiagnosisOrdinal 1 can be stored once with Provider true and again with
        /// Provider false, because the rows differ in one key column.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }
        [Key]
        [Column(Order = 1)]
        public bool Provider { get; set; }
        /// <summary>
        /// With DatabaseGeneratedOption.None the database never fills Ordinal, so the caller must
        /// supply it.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Ordinal { get; set; }
        [Key]
        [Column(Order = 3)]
        [StringLength(int.MaxValue)]
        public string ProcedureCode { get; set; }
        [Key]
        [Column(Order = 4)]
        [StringLength(int.MaxValue)]
        public string DiagnosisCode { get; set; }
        /// <summary>
        /// AllowEmptyStrings lets an empty description pass validation, while null still fails.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(int.MaxValue)]
        public string DiagnosisDescription { get; set; }
        public int Version { get; set; }
        [Key]
        [Column(Order = 5)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int DiagnosisOrdinal { get; set; }
        public virtual VisitMaster VisitMaster { get; set; }
        public virtual VisitProcedures VisitProcedures { get; set; }
    }
}
