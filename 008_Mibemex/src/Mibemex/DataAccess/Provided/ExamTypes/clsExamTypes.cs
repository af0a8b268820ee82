/*
 * Reads every exam type with its guideline in one efProvided context and returns them as
 * clsExamTypesData, converting each entity through its explicit cast before the context is
 * disposed.
 */
using Mibemex.DataAccess.Provided.Exam_GuideLines;
using ProvidedServer;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Mibemex.DataAccess.Provided.ExamTypes
{
    internal class clsExamTypes
    {
        private clsProvided cls_Provided;

        public clsExamTypes(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        #region Get

        public IEnumerable<clsExamTypesData> GetExamTypes()
        {
            clsExamTypesData[] _ETDArr;

            using (efProvided MTS = cls_Provided.GetEntity())
            {
                // Include loads each guideline eagerly so the cast can read it; rows are in no set
                // order.
                var _ET = (from p in MTS.ExamTypes
                           .Include("ExamGuideline")
                           select p).ToList();

                int i = 0;
                _ETDArr = new clsExamTypesData[_ET.Count()];

                foreach (ProvidedServer.ExamTypes _et in _ET)
                {
                    _ETDArr[i] = (clsExamTypesData)_et;
                    i++;
                }
            }

            // The array is already complete, so enumerating the result needs no open context.
            return _ETDArr.AsEnumerable();
        }
        #endregion

    }
}
