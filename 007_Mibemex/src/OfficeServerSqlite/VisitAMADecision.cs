/*
 * Stores one visit's decision worksheet, keyed by VisitID and exposed through iVisitAMADecision.
 * It holds integer counters for problem and data categories, three boolean flags, a binary Risk
 * value and three optional levels, with a navigation back to VisitMaster.
 */
using System;
using Mibemex.DataAccess.Office.VisitAMADecision;

namespace OfficeServerSqlite
{
    [System.ComponentModel.DataAnnotations.Schema.Table("VisitAMADecision")]
    public class VisitAMADecision : iVisitAMADecision
    {

        /// <summary>
        /// This key is capped at 50 characters, unlike the unbounded string keys in the other
        /// entities.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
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
        /// Stored as raw bytes with no length limit, and the entity places no structure on them.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(2147483647)]
        public byte[] Risk { get; set; }

        /// <summary>
        /// These are nullable, so a row can hold counts before any level is set. The byte type
        /// limits each level to 0–255.
        /// </summary>
        public Nullable<byte> ProblemLevel { get; set; }

        public Nullable<byte> DataLevel { get; set; }

        public Nullable<byte> RiskLevel { get; set; }

        /// <summary>
        /// Plain ints default to 0 when a row is created without them.
        /// </summary>
        public int StableAcute { get; set; }

        public int AcuteUncomplicatedHospital { get; set; }

        public int MultipleMorbidities { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
