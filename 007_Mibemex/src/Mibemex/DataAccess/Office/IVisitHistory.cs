/*
 * Ties one history item ID and its string value to a visit.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitHistory
	{
		string VisitID { get; set; }
		int HistoryItemID { get; set; }
		string historyElementValue { get; set; }
		object VisitMaster { get; set; }
	}
}
