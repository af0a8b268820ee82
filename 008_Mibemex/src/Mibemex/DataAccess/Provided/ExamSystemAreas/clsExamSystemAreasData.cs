/*
 * A flattened copy of an exam system area, holding its ID, SystemArea text and help text.
 */
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.ExamSystemAreas {
    public class clsExamSystemAreasData {
        public int SystemAreaID { get; set; }
        public string SystemArea { get; set; }
        public string HelpText { get; set; }

        /// <summary>
        /// Copies only the three scalar fields; related exam elements are dropped, and a null
        /// source gives null.
        /// </summary>
        public static explicit operator clsExamSystemAreasData(ProvidedServer.ExamSystemAreas orig) {
            if (orig == null) {
                return null;
            }

            return new clsExamSystemAreasData() {
                SystemAreaID = orig.SystemAreaID,
                SystemArea = orig.SystemArea,
                HelpText = orig.HelpText
            };
        }
    }
}
