/*
 * Records one yes/no selection, by question number, for a visit.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitMedicalNecessity
	{
		string VisitID { get; set; }
		int QuestionNumber { get; set; }
		bool Selection { get; set; }
		object VisitMaster { get; set; }
	}
}
