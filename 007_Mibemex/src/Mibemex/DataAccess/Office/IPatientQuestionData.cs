/*
 * Contract for a visit's numbered question with a nullable continue flag.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iPatientQuestionData
    {
        string VisitID { get; set; }
        int QuestionNumber { get; set; }
        bool? Continue { get; set; }
    }
}
