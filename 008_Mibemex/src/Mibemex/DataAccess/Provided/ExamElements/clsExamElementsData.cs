/*
 * A flattened copy of an exam element, built from the entity by an explicit cast so callers keep
 * no tie to the database context. The cast copies the scalar fields. It turns the related system
 * area and exam type into their own data classes through those classes' explicit operators, which
 * return null for a null source. The related objects must already be loaded, as clsExamElements
 * does with Include before the context closes.
 */
using Mibemex.DataAccess.Provided.ExamSystemAreas;
using Mibemex.DataAccess.Provided.ExamTypes;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.ExamElements {
    public class clsExamElementsData {
        public int ExamElementID { get; set; }
        public int ExamTypeID { get; set; }
        public int SystemAreaID { get; set; }
        public int DisplayOrder { get; set; }
        public string Description { get; set; }
        public bool Shaded { get; set; }
        public string HelpText { get; set; }
        public int subsystemID { get; set; }
        public string Area { get; set; }
        public string Clarification { get; set; }

        public clsExamSystemAreasData ExamSystemArea { get; set; }
        public clsExamTypesData ExamType { get; set; }

        /// <summary>
        /// A null entity gives null. A null ExamElementID, ExamTypeID, SystemAreaID or DisplayOrder
        /// becomes -1, so -1 in these fields stands for a missing value.
        /// </summary>
        public static explicit operator clsExamElementsData(ProvidedServer.ExamElements orig) {
            if (orig == null) {
                return null;
            }

            return new clsExamElementsData() {
                ExamElementID = orig.ExamElementID != null ? (int)orig.ExamElementID : -1,
                ExamTypeID = orig.ExamTypeID != null ? (int)orig.ExamTypeID : -1,
                SystemAreaID = orig.SystemAreaID != null ? (int)orig.SystemAreaID : -1,
                DisplayOrder = orig.DisplayOrder != null ? (int)orig.DisplayOrder : -1,
                Description = orig.Description,
                Shaded = orig.Shaded,
                HelpText = orig.HelpText,
                subsystemID = orig.subsystemID,
                Area = orig.Area,
                Clarification = orig.Clarification,
                ExamSystemArea = (clsExamSystemAreasData)orig.ExamSystemAreas,
                ExamType = (clsExamTypesData)orig.ExamTypes
            };
        }
    }
}
