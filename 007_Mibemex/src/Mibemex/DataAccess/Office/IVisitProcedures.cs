/*
 * Adds untyped links to the visit and its diagnoses to the inherited procedure fields, which
 * include VisitID.
 */
using System; using System.Collections.Generic;

namespace Mibemex.DataAccess.Office
{
	public interface iVisitProcedures : VisitProcedures.iProcedureData
	{
		object VisitMaster { get; set; }
		object VisitDiagnosis { get; set; }
	}
}
