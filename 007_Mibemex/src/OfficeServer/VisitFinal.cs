/*
 * Holds the final coding summary of one visit, keyed by VisitID. It covers timings, provider and
 * user codes with modifiers, fee schedule, history, exam and decision types and levels, procedure
 * and diagnosis totals with accuracy counts, and flags for time-based and related rules. Nullable
 * ints mark values that may be unset, while plain ints and bools default to 0 and false.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    /// <summary>
    /// The table name is fixed so that the pluralizing convention leaves it as VisitFinal.
    /// </summary>
    [Table("VisitFinal")]
    public class VisitFinal : iVisitFinal
    {
        /// <summary>
        /// These setters cast to the entity type. Null passes, and any other type throws
        /// InvalidCastException.
        /// </summary>
        object iVisitFinal.FeeSchedules { get => FeeSchedules; set => FeeSchedules = (FeeSchedules)value; }
        object iVisitFinal.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

        [Key]
        [StringLength(50)]
        public string VisitID { get; set; }

        public int? FaceToFaceTime { get; set; }

        public int? CounselingTime { get; set; }

        [StringLength(50)]
        public string ProviderCode { get; set; }

        [StringLength(255)]
        public string ProviderModifiers { get; set; }

        [StringLength(50)]
        public string UserCode { get; set; }

        [StringLength(255)]
        public string UserModifiers { get; set; }

        [StringLength(50)]
        public string FeeScheduleID { get; set; }

        [StringLength(50)]
        public string Variance { get; set; }

        public int? HistoryLevel { get; set; }

        public int? ExamTypeID { get; set; }

        public int? ExamLevel { get; set; }

        public int? DecisionTypeID { get; set; }

        public int? DecisionLevel { get; set; }

        public bool DC { get; set; }

        public int PsychTime { get; set; }

        public int ProlongedTime { get; set; }

        public bool? isNeonatalTransport { get; set; }

        public bool? isHypothermic { get; set; }

        public int DaysHypothermic { get; set; }

        public int Area { get; set; }

        /// <summary>
        /// Each accurate count is an int independent of its total. For example, 3 accurate out of 5
        /// is stored as two separate values, and nothing here keeps one at or below the other.
        /// </summary>
        public int ProcedureTotal { get; set; }

        public int ProcedureAccurate { get; set; }

        public int DiagnosisTotal { get; set; }

        public int DiagnosisAccurate { get; set; }

        public bool TimeBased { get; set; }

        public int HistoryTypeID { get; set; }

        public bool MDMRequired { get; set; }

        public bool PreferTime { get; set; }

        public bool MultipleHPI { get; set; }

        public int ClinicalStaffTime { get; set; }

        public int ProlongedClinicalStaffTime { get; set; }

        public virtual FeeSchedules FeeSchedules { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
    }
}
