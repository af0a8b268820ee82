/*
 * Declares a callback type that takes a validator and the validation data it concerns.
 */
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.QuestionValidation
{
    public delegate void ValidationChanged(QuestionTypeValidator validator, clsQuestionValidationData sender);
}
