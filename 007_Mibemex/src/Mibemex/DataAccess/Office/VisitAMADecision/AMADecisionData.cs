/*
 * Data items count up from 46: TestReview is 47, through Discussion at 51.
 */
namespace Mibemex.DataAccess.Office.VisitAMADecision
{
	public enum AMADecisionData
	{
		NoteReview = 46,
		TestReview = NoteReview + 1,
		TestOrder = TestReview + 1,
		Historian = TestOrder + 1,
		Interpretation = Historian + 1,
		Discussion = Interpretation + 1
	}
}
