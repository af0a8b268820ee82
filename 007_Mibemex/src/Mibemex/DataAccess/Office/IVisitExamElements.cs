/*
 * Ties one exam element, by exam type and element ID, to a visit.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitExamElements
	{
		string VisitID { get; set; }
		int ExamTypeID { get; set; }
		int ExamElementID { get; set; }
		object VisitMaster { get; set; }
	}
}
