/*
 * Holds a visit's final coding outcome. It stores provider and user codes with their modifiers,
 * the fee schedule, a variance string, and history, exam and decision types and levels. It also
 * carries time totals, accuracy counts and untyped links to the fee schedules and the visit.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitFinal
	{
		string VisitID { get; set; }
		/// <summary>
		/// Face-to-face and counseling times are nullable. The psych, prolonged and clinical staff
		/// times are plain ints, so unset values read as 0.
		/// </summary>
		int? FaceToFaceTime { get; set; }
		int? CounselingTime { get; set; }
		string ProviderCode { get; set; }
		string ProviderModifiers { get; set; }
		string UserCode { get; set; }
		string UserModifiers { get; set; }
		string FeeScheduleID { get; set; }
		string Variance { get; set; }
		int HistoryTypeID { get; set; }
		int? HistoryLevel { get; set; }
		int? ExamTypeID { get; set; }
		int? ExamLevel { get; set; }
		int? DecisionTypeID { get; set; }
		int? DecisionLevel { get; set; }
		bool DC { get; set; }
		int PsychTime { get; set; }
		int ProlongedTime { get; set; }
		int ClinicalStaffTime { get; set; }
		int ProlongedClinicalStaffTime { get; set; }
		bool? isNeonatalTransport { get; set; }
		bool? isHypothermic { get; set; }
		bool TimeBased { get; set; }
		bool MDMRequired { get; set; }
		bool PreferTime { get; set; }
		bool MultipleHPI { get; set; }
		int DaysHypothermic { get; set; }
		int Area { get; set; }
		/// <summary>
		/// Accurate and total counts come in pairs for procedures and diagnoses, and each defaults
		/// to 0.
		/// </summary>
		int ProcedureAccurate { get; set; }
		int ProcedureTotal { get; set; }
		int DiagnosisAccurate { get; set; }
		int DiagnosisTotal { get; set; }
		object FeeSchedules { get; set; }
		object VisitMaster { get; set; }
	}
}
