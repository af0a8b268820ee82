/*
 * Holds the final coding result of one visit, keyed by VisitID so each visit has at most one row.
 * It covers provider and user codes with their modifiers, fee schedule, variance, history, exam
 * and decision levels, time values, accuracy counts and several mode flags. The explicit
 * iVisitFinal members cast assigned navigations back to FeeSchedules or VisitMaster.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("VisitFinal")]
    public class VisitFinal : iVisitFinal
    {
        object iVisitFinal.FeeSchedules
        {
            get
            {
                return this.FeeSchedules;
            }
            set
            {
                this.FeeSchedules = (FeeSchedules)value;
            }
        }

        object iVisitFinal.VisitMaster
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
        [Key]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }
        /// <summary>
        /// Nullable times and levels stay null when not recorded. Plain int fields such as
        /// PsychTime and ProlongedTime default to 0, so for them 0 and missing cannot be told
        /// apart.
        /// </summary>
        public Nullable<int> FaceToFaceTime { get; set; }
        public Nullable<int> CounselingTime { get; set; }
        [StringLength(int.MaxValue)]
        public string ProviderCode { get; set; }
        [StringLength(int.MaxValue)]
        public string ProviderModifiers { get; set; }
        [StringLength(int.MaxValue)]
        public string UserCode { get; set; }
        [StringLength(int.MaxValue)]
        public string UserModifiers { get; set; }
        [StringLength(int.MaxValue)]
        public string FeeScheduleID { get; set; }
        [StringLength(int.MaxValue)]
        public string Variance { get; set; }
        public Nullable<int> HistoryLevel { get; set; }
        public Nullable<int> ExamTypeID { get; set; }
        public Nullable<int> ExamLevel { get; set; }
        public Nullable<int> DecisionTypeID { get; set; }
        public Nullable<int> DecisionLevel { get; set; }
        public bool DC { get; set; }
        public int PsychTime { get; set; }
        public int ProlongedTime { get; set; }
        public Nullable<bool> isNeonatalTransport { get; set; }
        public Nullable<bool> isHypothermic { get; set; }
        public int DaysHypothermic { get; set; }
        public int Area { get; set; }
        /// <summary>
        /// Total and accurate counts are stored separately, and no ratio is derived here. For
        /// example, 3 accurate out of 4 total gives 0.75, and anyone computing this must handle a
        /// ProcedureTotal or DiagnosisTotal of 0.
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
