/*
 * Holds a visit's AMA decision inputs: risk bytes, nullable problem, data and risk levels, an int
 * per problem category and per review item, and three yes/no data flags. Its member names match
 * those in AMADecisionProblems and AMADecisionData.
 */
namespace Mibemex.DataAccess.Office.VisitAMADecision
{
	public interface iVisitAMADecision
	{
		string VisitID { get; set; }
		byte[] Risk { get; set; }
		byte? ProblemLevel { get; set; }
		byte? DataLevel { get; set; }
		byte? RiskLevel { get; set; }
		int SelfLimited { get; set; }
		int StableChronic { get; set; }
		int AcuteUncomplicated { get; set; }
		int ChronicExacerbated { get; set; }
		int UndiagnosedNew { get; set; }
		int AcuteSystemic { get; set; }
		int AcuteComplicated { get; set; }
		int ChronicSevere { get; set; }
		int AcuteThreat { get; set; }
		int StableAcute { get; set; }
		int AcuteUncomplicatedHospital { get; set; }
		int MultipleMorbidities { get; set; }
		int NoteReview { get; set; }
		int TestReview { get; set; }
		int TestOrder { get; set; }
		bool Historian { get; set; }
		bool Interpretation { get; set; }
		bool Discussion { get; set; }
	}
}
