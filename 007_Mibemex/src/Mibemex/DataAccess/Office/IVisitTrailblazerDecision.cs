/*
 * Declares another set of decision inputs for a visit. It holds a nullable count of evident
 * problems, yes/no flags for treatments and management options, and nullable counts of lab,
 * radiology and medical procedures and independent visualizations. Discussion, monitoring and
 * ordering flags complete the set.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitTrailblazerDecision
	{
		string VisitID { get; set; }
		int? ProblemsEvident { get; set; }
		bool OpenProcedure { get; set; }
		bool PhysicalTherapy { get; set; }
		bool ClosedTreatment { get; set; }
		bool IVFluids { get; set; }
		bool ComplexInsulin { get; set; }
		bool ConservativeMeasures { get; set; }
		bool RadiationTherapy { get; set; }
		bool JointInjection { get; set; }
		bool PatientEducation { get; set; }
		bool AdmitHospital { get; set; }
		bool DiscussCaseManagement_Options { get; set; }
		bool Other { get; set; }
		int? LabProcedures { get; set; }
		int? RadiologyProcedures { get; set; }
		int? MedicalProcedures { get; set; }
		int? IndependentVisualizations { get; set; }
		bool DiscussTestResults { get; set; }
		bool DiscussCaseDataReviewed { get; set; }
		bool PhysiologicMonitoring { get; set; }
		bool OrderNoSummary { get; set; }
		bool OrderSummary { get; set; }
		/// <summary>
		/// Decision problems and risk are raw byte arrays, kept apart from the boolean fields
		/// above.
		/// </summary>
		byte[] DecisionProblems { get; set; }
		byte[] DecisionRisk { get; set; }
		object VisitMaster { get; set; }
	}
}
