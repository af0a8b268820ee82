/*
 * Declares the code, description and date span shared by diagnosis-style records.
 */
namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
	using System;

	public interface iDiagnosisAndProcedures
	{
		string Code { get; set; }
		string Description { get; set; }

		DateTime BeginDate { get; }
		DateTime EndDate { get; }
	}
}
