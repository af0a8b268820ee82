/*
 * Declares one visit's decision inputs: nullable diagnosis counts by category, yes/no review and
 * discussion flags, risk bytes, and three nullable byte levels.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitCMSDecision
	{
		string VisitID { get; set; }
		int? NumberOfDiagnosis { get; set; }
		int? EstablishedImproved { get; set; }
		int? EstablishedFailing { get; set; }
		int? NewNoAdditionalWork { get; set; }
		int? NewAdditionalWork { get; set; }
		bool ReviewLabTests { get; set; }
		bool ReviewRadiology { get; set; }
		bool ReviewMedicine { get; set; }
		bool DiscussTests { get; set; }
		bool IndependentReview { get; set; }
		bool DiscussOldRecords { get; set; }
		bool ReviewOldRecords { get; set; }
		byte[] Risk { get; set; }
		/// <summary>
		/// The three levels are nullable, so null stands apart from a level of 0.
		/// </summary>
		byte? OptionLevel { get; set; }
		byte? DataLevel { get; set; }
		byte? RiskLevel { get; set; }
	}
}
