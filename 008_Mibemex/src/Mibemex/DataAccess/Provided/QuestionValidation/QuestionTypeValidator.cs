/*
 * Declares the comparison kinds used for question validation, and a callback type that takes a
 * validator and its validation data.
 */
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.QuestionValidation
{
    public enum ValidationMethod {YesEquals, YesAND, YesAny, YesANYMask, ANDBothMask, ANDEitherMask, NoEquals, AndNo, AnyNo}
    public delegate void ValidationAction(QuestionTypeValidator validator, clsQuestionValidationData sender);

}
