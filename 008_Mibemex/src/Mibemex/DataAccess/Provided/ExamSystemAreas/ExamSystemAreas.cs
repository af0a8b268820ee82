/*
 * Public entry point for exam system areas: the constructor creates one clsProvided and one
 * clsExamSystemAreas that shares it, and each method forwards unchanged to that inner class.
 */
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.ExamSystemAreas {
    public class ExamSystemAreas {
        private clsProvided cls_Provided;
        private clsExamSystemAreas cls_ExamSystemAreas;

        public ExamSystemAreas() {
            cls_Provided = new clsProvided();
            cls_ExamSystemAreas = new clsExamSystemAreas(cls_Provided);
        }

        #region "Actions"
        /// <summary>
        /// The new record's SystemAreaID is not taken from ESAData.
        /// </summary>
        public void AddExamSystemAreas(clsExamSystemAreasData ESAData) {
            cls_ExamSystemAreas.AddExamSystemAreas(ESAData);
        }

        public void UpdateExamSystemAreas(clsExamSystemAreasData ESAData) {
            cls_ExamSystemAreas.UpdateExamSystemAreas(ESAData);
        }

        /// <summary>
        /// Throws when no area has this ID, since the inner lookup uses First().
        /// </summary>
        public void DeleteExamSystemAreas(int _SystemAreaID) {
            cls_ExamSystemAreas.DeleteExamSystemAreas(_SystemAreaID);
        }

        public IEnumerable< clsExamSystemAreasData> GetExamSystemAreas() {
            return cls_ExamSystemAreas.GetExamSystemAreas();
        }
        #endregion "Actions"
    }
}
