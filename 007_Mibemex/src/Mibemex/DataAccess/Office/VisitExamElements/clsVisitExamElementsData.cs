/*
 * Maps exam element rows from the server or SQLite store to this plain object through one shared
 * From. It writes them back with CopyProperties, where the caller decides which visit the element
 * belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.VisitExamElements
{
    /// <summary>
    /// One exam element checked on a visit, by exam type.
    /// </summary>
    public class clsVisitExamElementsData
    {
        public clsVisitExamElementsData()
        {
            VisitID = null;
            ExamTypeID = -1;
            ExamElementID = -1;
        }

        public string VisitID { get; set; }
        public int ExamTypeID { get; set; }
        public int ExamElementID { get; set; }

        public static explicit operator clsVisitExamElementsData(OfficeServer.VisitExamElements orig)
        {
            return orig == null ? null : From(orig);
        }
        public static explicit operator clsVisitExamElementsData(OfficeServerSqlite.VisitExamElements orig)
        {
            return orig == null ? null : From(orig);
        }
        /// <summary>
        /// Reads only through iVisitExamElements, so both explicit casts, which return null for a
        /// null row, share this mapping.
        /// </summary>
        private static clsVisitExamElementsData From(iVisitExamElements orig)
        {
            return new clsVisitExamElementsData
            {
                VisitID = orig.VisitID,
                ExamTypeID = orig.ExamTypeID,
                ExamElementID = orig.ExamElementID,
            };
        }

        /// <summary>
        /// Writes orig into dest (a server or SQLite row) under visitID.
        /// </summary>
        public static iVisitExamElements CopyProperties(clsVisitExamElementsData orig, object dest, string visitID)
        {
            // Unlike the audit prep copy, no row is looked up or created here, so the caller must
            // supply dest.
            if (orig == null || dest == null)
            {
                return null;
            }
            iVisitExamElements target = (iVisitExamElements)dest;
            // The visitID argument replaces the object's own VisitID. It is then written back to
            // orig so that the object and the row name the same visit.
            target.VisitID = visitID;
            target.ExamTypeID = orig.ExamTypeID;
            target.ExamElementID = orig.ExamElementID;
            orig.VisitID = visitID;
            return target;
        }
    }
}
