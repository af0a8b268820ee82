/*
 * Holds a visit's history-unobtainable level as an int, with its reason as text.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitHistoryUnobtainable
	{
		string VisitID { get; set; }
		int HistoryUnobtainableLevel { get; set; }
		string HistoryUnobtainableReason { get; set; }
		object VisitMaster { get; set; }
	}
}
