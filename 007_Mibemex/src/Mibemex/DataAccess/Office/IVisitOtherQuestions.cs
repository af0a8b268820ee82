/*
 * Records a visit's answer to a numbered question within a question type; Continue is nullable.
 */
namespace Mibemex.DataAccess.Office
{
	public interface iVisitOtherQuestions
	{
		string VisitID { get; set; }
		int QuestionTypeID { get; set; }
		int QuestionNumber { get; set; }
		bool? Continue { get; set; }
		object VisitMaster { get; set; }
	}
}
