/*
 * Holds a visit's HPI, ROS and PFSH levels as strings, with a visit link.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitHistoryLevels
	{
		string VisitID { get; set; }
		string HPILevel { get; set; }
		string ROSLevel { get; set; }
		string PFSHLevel { get; set; }
		object VisitMaster { get; set; }
	}
}
