/*
 * Maps one visit's Trailblazer decision inputs: counts of problems and procedures, flags for
 * treatment and discussion items, and two binary blobs.
 */
namespace OfficeServer
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using Mibemex.DataAccess.Office;

	[Table("VisitTrailblazerDecision")]
	public class VisitTrailblazerDecision : iVisitTrailblazerDecision
	{

		/// <summary>
		/// The setter casts to VisitMaster, so any other type throws InvalidCastException.
		/// </summary>
		object iVisitTrailblazerDecision.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }

		/// <summary>
		/// Keyed by VisitID alone, so a visit has at most one row, matching the single reference on
		/// VisitMaster.
		/// </summary>
		[Key]
		[StringLength(50)]
		public string VisitID { get; set; }
		/// <summary>
		/// Nullable counts keep "not entered" apart from a count of 0; the bool flags below default
		/// to false instead.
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
		/// Opaque byte arrays; nothing in this class reads their content.
		/// </summary>
		[Column(TypeName = "image")]
		public byte[] DecisionProblems { get; set; }
		[Column(TypeName = "image")]
		public byte[] DecisionRisk { get; set; }

		public virtual VisitMaster VisitMaster { get; set; }
	}
}
