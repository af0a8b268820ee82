/*
 * Maps one VisitTrailblazerDecision row for a visit, holding yes/no flags, optional counts and two
 * byte-array fields. It also has a navigation back to VisitMaster, which iVisitTrailblazerDecision
 * exposes as an object that the setter casts to VisitMaster.
 */
using Mibemex.DataAccess.Office;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServerSqlite
{
    [Table("VisitTrailblazerDecision")]
    public class VisitTrailblazerDecision : iVisitTrailblazerDecision
    {
        /// <summary>
        /// The key is VisitID, the same name as VisitMaster's key, and VisitMaster in turn holds a
        /// single VisitTrailblazerDecision, so at most one row can exist per VisitID value.
        /// </summary>
        [Key()]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }

        /// <summary>
        /// Counts are nullable ints, so null stays distinct from 0, while the bool flags default to
        /// false.
        /// </summary>
        public Nullable<int> ProblemsEvident { get; set; }
        public bool OpenProcedure { get; set; }
        public bool PhysicalTherapy { get; set; }
        public bool ClosedTreatment { get; set; }
        public bool IVFluids { get; set; }
        public bool ComplexInsulin { get; set; }
        public bool ConservativeMeasures { get; set; }
        public bool RadiationTherapy { get; set; }
        public bool JointInjection { get; set; }
        public bool PatientEducation { get; set; }
        public bool AdmitHospital { get; set; }
        public bool DiscussCaseManagement_Options { get; set; }
        public bool Other { get; set; }
        public Nullable<int> LabProcedures { get; set; }
        public Nullable<int> RadiologyProcedures { get; set; }
        public Nullable<int> MedicalProcedures { get; set; }
        public Nullable<int> IndependentVisualizations { get; set; }
        public bool DiscussTestResults { get; set; }
        public bool DiscussCaseDataReviewed { get; set; }
        public bool PhysiologicMonitoring { get; set; }
        public bool OrderNoSummary { get; set; }
        public bool OrderSummary { get; set; }

        /// <summary>
        /// 2147483647 equals int.MaxValue, the same unbounded limit used by the string columns.
        /// </summary>
        [MaxLength(2147483647)]
        public byte[] DecisionProblems { get; set; }

        [MaxLength(2147483647)]
        public byte[] DecisionRisk { get; set; }

        public virtual VisitMaster VisitMaster { get; set; }
        object iVisitTrailblazerDecision.VisitMaster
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
    }
}
