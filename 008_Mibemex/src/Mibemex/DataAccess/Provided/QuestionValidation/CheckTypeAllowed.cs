/*
 * Declares a parameterless callback type that returns a bool as its answer.
 */
namespace Mibemex.DataAccess.Provided.QuestionValidation
{
    public delegate bool CheckTypeAllowed();
}
