/*
 * A flattened copy of an exam type and its guideline, made from the entity by an explicit cast
 * that nests a clsExamGuidelinesData built through that class's own cast.
 */
using Mibemex.DataAccess.Provided.Exam_GuideLines;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.ExamTypes
{
    public class clsExamTypesData
    {
        public int ExamTypeID { get; set; }
        public string ExamType { get; set; }
        public int SortOrder { get; set; }
        public string HelpText { get; set; }
        public string SystemAreaKey { get; set; }
        public int ExamGuidelineID { get; set; }

        public clsExamGuidelinesData ExamGuideline { get; set; }

        /// <summary>
        /// A null source gives null. A null SortOrder becomes 0, while ExamGuidelineID is cast with
        /// no null check. A missing guideline leaves ExamGuideline null.
        /// </summary>
        public static explicit operator clsExamTypesData(ProvidedServer.ExamTypes orig)
        {
            if (orig == null)
            {
                return null;
            }

            return new clsExamTypesData()
            {
                ExamTypeID = orig.ExamTypeID,
                ExamType = orig.ExamType,
                SortOrder = orig.SortOrder != null ? (int)orig.SortOrder : 0,
                HelpText = orig.HelpText,
                SystemAreaKey = orig.SystemAreaKey,
                ExamGuidelineID = (int)orig.ExamGuidelineID,
                ExamGuideline = (clsExamGuidelinesData)orig.ExamGuideline
            };
        }
    }
}
