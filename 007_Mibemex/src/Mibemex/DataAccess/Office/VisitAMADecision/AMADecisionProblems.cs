/*
 * Problem categories count up from 37, so AcuteThreat is 45.
 */
namespace Mibemex.DataAccess.Office.VisitAMADecision
{
	public enum AMADecisionProblems
	{
		SelfLimited = 37,
		StableChronic = SelfLimited + 1,
		AcuteUncomplicated = StableChronic + 1,
		ChronicExacerbated = AcuteUncomplicated + 1,
		UndiagnosedNew = ChronicExacerbated + 1,
		AcuteSystemic = UndiagnosedNew + 1,
		AcuteComplicated = AcuteSystemic + 1,
		ChronicSevere = AcuteComplicated + 1,
		AcuteThreat = ChronicSevere + 1,
		/// <summary>
		/// Restarts at 52, past AMADecisionData's 46 to 51, so the two enums share no values.
		/// </summary>
		StableAcute = 52,
		AcuteUncomplicatedHospital = StableAcute + 1,
		MultipleMorbidities = AcuteUncomplicatedHospital + 1
	}
}
