/*
 * Maps one row of the VisitAMADecision table per visit, keyed by a VisitID of up to 50 characters,
 * and implements iVisitAMADecision. It holds integer counts, three boolean flags, a binary Risk
 * value and three optional byte levels, with a link back to the visit's master record.
 */
using Mibemex.DataAccess.Office.VisitAMADecision;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    [Table("VisitAMADecision")]
    public class VisitAMADecision : iVisitAMADecision
    {
        [Key]
        [StringLength(50)]
        public string VisitID { get; set; }
        public int SelfLimited { get; set; }
        public int StableChronic { get; set; }
        public int AcuteUncomplicated { get; set; }
        public int ChronicExacerbated { get; set; }
        public int UndiagnosedNew { get; set; }
        public int AcuteSystemic { get; set; }
        public int AcuteComplicated { get; set; }
        public int ChronicSevere { get; set; }
        public int AcuteThreat { get; set; }
        public int NoteReview { get; set; }
        public int TestReview { get; set; }
        public int TestOrder { get; set; }
        public bool Historian { get; set; }
        public bool Interpretation { get; set; }
        public bool Discussion { get; set; }
        /// <summary>
        /// Kept as a raw byte array in a SQL Server image column.
        /// </summary>
        [Column(TypeName = "image")]
        public Byte[] Risk { get; set; }
        /// <summary>
        /// Nullable, so a missing level maps to NULL instead of 0.
        /// </summary>
        public Nullable<byte> ProblemLevel { get; set; }
        public Nullable<byte> DataLevel { get; set; }
        public Nullable<byte> RiskLevel { get; set; }
        public int StableAcute { get; set; }
        public int AcuteUncomplicatedHospital { get; set; }
        public int MultipleMorbidities { get; set; }

        /// <summary>
        /// Navigation to the owning VisitMaster; virtual so a proxy can override it.
        /// </summary>
        public virtual VisitMaster VisitMaster { get; set; }

    }
}
