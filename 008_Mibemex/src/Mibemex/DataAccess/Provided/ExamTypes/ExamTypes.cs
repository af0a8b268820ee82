/*
 * Public entry point for exam types: the constructor wires a new clsProvided into clsExamTypes,
 * and GetExamTypes forwards to it unchanged.
 */
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.ExamTypes
{
    public class ExamTypes
    {
        private clsProvided cls_Provided;
        private clsExamTypes cls_ExamTypes;

        public ExamTypes()
        {
            cls_Provided = new clsProvided();
            cls_ExamTypes = new clsExamTypes(cls_Provided);
        }

        public IEnumerable<clsExamTypesData> GetExamTypes()
        {
            return cls_ExamTypes.GetExamTypes();
        }
    }
}
