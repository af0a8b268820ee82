using ProvidedServer;
using System.Collections.Generic;
using System.Linq;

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

        #region Get

        /// <summary>
        /// Returns all exam elements in display order with their exam type (and its guideline) and
        /// system area loaded eagerly, so the conversion can read them after the context is disposed.
        /// </summary>
        public IEnumerable<clsExamElementsData> GetExamElements()
        {
            clsExamElementsData[] _EEDArr;

            using (efProvided MTS = cls_Provided.GetEntity())
            {
                var _EE = (from p in MTS.ExamElements
                           .Include("ExamTypes")
                           .Include("ExamTypes.ExamGuideline")
                           .Include("ExamSystemAreas")
                           orderby p.DisplayOrder, p.ExamElementID
                           select p).ToList();

                int i = 0;
                _EEDArr = new clsExamElementsData[_EE.Count()];

                foreach (ProvidedServer.ExamElements _ee in _EE)
                {
                    _EEDArr[i] = (clsExamElementsData)_ee;
                    i++;
                }
            }

            return _EEDArr.AsEnumerable();
        }
        #endregion
    }
}
