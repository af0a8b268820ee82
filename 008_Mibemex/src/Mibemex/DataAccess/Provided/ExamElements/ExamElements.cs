/*
 * Public entry point for exam elements: the constructor wires a new clsProvided into
 * clsExamElements, and GetExamElements forwards to it unchanged.
 */
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.ExamElements {
    public class ExamElements {

        private clsProvided cls_Provided;
        private clsExamElements cls_ExamElements;

        public ExamElements() {
            cls_Provided = new clsProvided();
            cls_ExamElements = new clsExamElements(cls_Provided);
        }

        public IEnumerable<clsExamElementsData> GetExamElements() {
            return cls_ExamElements.GetExamElements();
        }
    }
}
