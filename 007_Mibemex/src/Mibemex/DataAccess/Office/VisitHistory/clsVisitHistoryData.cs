/*
 * Carries one visit history item between callers and the two entity models. The explicit operators
 * turn a server or SQLite row into a new object through From, which reads either row through the
 * shared iVisitHistory interface. CopyProperties goes the other way, writing into a row the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.VisitHistory
{
    /// <summary>
    /// One history item of a visit: the item number and the value entered for it.
    /// </summary>
    public class clsVisitHistoryData
    {
        public clsVisitHistoryData()
        {
            // A new object has no visit and HistoryItemID -1 until a row or CopyProperties fills
            // them.
            VisitID = null;
            HistoryItemID = -1;
            HistoryElementValue = "";
        }

        public string VisitID { get; set; }
        public int HistoryItemID { get; set; }
        public string HistoryElementValue { get; set; }

        public static explicit operator clsVisitHistoryData(OfficeServer.VisitHistory orig)
        {
            // A null row gives null rather than an empty object.
            return orig == null ? null : From(orig);
        }
        public static explicit operator clsVisitHistoryData(OfficeServerSqlite.VisitHistory orig)
        {
            return orig == null ? null : From(orig);
        }
        private static clsVisitHistoryData From(iVisitHistory orig)
        {
            return new clsVisitHistoryData
            {
                VisitID = orig.VisitID,
                HistoryItemID = orig.HistoryItemID,
                HistoryElementValue = orig.historyElementValue,
            };
        }

        /// <summary>
        /// Writes orig into dest (a server or SQLite row) under visitID.
        /// </summary>
        public static iVisitHistory CopyProperties(clsVisitHistoryData orig, object dest, string visitID)
        {
            if (orig == null || dest == null)
            {
                return null;
            }
            // dest must implement iVisitHistory, or this cast throws.
            iVisitHistory target = (iVisitHistory)dest;
            target.VisitID = visitID;
            target.HistoryItemID = orig.HistoryItemID;
            target.historyElementValue = orig.HistoryElementValue;
            // orig gets the same visitID, so the caller's object names the visit it was written
            // under.
            orig.VisitID = visitID;
            return target;
        }
    }
}
