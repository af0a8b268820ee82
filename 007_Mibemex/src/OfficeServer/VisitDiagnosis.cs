/*
 * Stores one diagnosis tied to one procedure line of a visit. It uses a six-part key and keeps a
 * description and a version alongside.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.VisitDiagnosis;

namespace OfficeServer
{
    public class VisitDiagnosis : iVisitDiagnosis, iBaseVisitDiagnosis
    {
        object iVisitDiagnosis.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }
        object iVisitDiagnosis.VisitProcedures { get => VisitProcedures; set => VisitProcedures = (VisitProcedures)value; }

        /// <summary>
        /// The key is VisitID, Provider, Ordinal, ProcedureCode, DiagnosisCode and
        /// DiagnosisOrdinal, in that order. For example, visit V with Provider true, Ordinal 1 and
        /// procedure P can hold diagnosis D at DiagnosisOrdinal 1 and again at 2 as two separate
        /// rows. Repeating all six values fails on save.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string VisitID { get; set; }

        [Key]
        [Column(Order = 1)]
        public bool Provider { get; set; }

        /// <summary>
        /// DatabaseGeneratedOption.None stops the database from generating the value, so callers
        /// must set Ordinal and DiagnosisOrdinal themselves.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Ordinal { get; set; }

        [Key]
        [Column(Order = 3)]
        [StringLength(255)]
        public string ProcedureCode { get; set; }

        [Key]
        [Column(Order = 4)]
        [StringLength(255)]
        public string DiagnosisCode { get; set; }

        /// <summary>
        /// Validation rejects null but allows an empty string.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(255)]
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
