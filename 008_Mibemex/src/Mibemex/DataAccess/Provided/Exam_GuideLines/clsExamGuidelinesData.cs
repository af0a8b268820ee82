/*
 * A flattened copy of an exam guideline: its ID and description.
 */
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.Exam_GuideLines
{
    public class clsExamGuidelinesData
    {
        public int ExamGuidelineID { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// An explicit cast from the ExamGuideline entity; a null entity gives null, so callers can
        /// pass a missing guideline straight through.
        /// </summary>
        public static explicit operator clsExamGuidelinesData(ExamGuideline orig)
        {
            if (orig == null)
            {
                return null;
            }

            return new clsExamGuidelinesData()
            {
                ExamGuidelineID = orig.ExamGuidelineID,
                Description = orig.Description
            };
        }
    }
}
