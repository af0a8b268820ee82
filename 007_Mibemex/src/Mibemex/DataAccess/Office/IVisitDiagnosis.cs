/*
 * Adds the owning visit ID and untyped links to the visit and its procedures to the base diagnosis
 * fields.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iVisitDiagnosis : VisitDiagnosis.iBaseVisitDiagnosis
	{
        string VisitID { get; set; }
		object VisitMaster { get; set; }
		object VisitProcedures { get; set; }
	}
}
