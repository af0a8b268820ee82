using Mibemex.Diagnostic;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.ExamElements
{
    /// <summary>
    /// Holds the shared clsProvided for exam element queries.
    /// </summary>
    internal class clsExamElements
    {
        private clsProvided cls_Provided;

        public clsExamElements(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }
    }
}
