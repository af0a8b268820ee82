/*
 * Shared diagnosis fields: a Provider flag, ordinals, the linked procedure code, and the diagnosis
 * code, text and version.
 */
namespace Mibemex.DataAccess.Office.VisitDiagnosis
{
    public interface iBaseVisitDiagnosis
	{
		bool Provider { get; set; }
		int Ordinal { get; set; }
		string ProcedureCode { get; set; }
		string DiagnosisCode { get; set; }
		string DiagnosisDescription { get; set; }
		int Version { get; set; }
		int DiagnosisOrdinal { get; set; }
	}
}
