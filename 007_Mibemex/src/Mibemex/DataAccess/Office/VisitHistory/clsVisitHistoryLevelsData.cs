/*
 * Moves a visit's history levels between the server and SQLite rows and this object. The names
 * differ on the two sides (HPILevel, ROSLevel and PFSHLevel in the rows; HPIValue, ROSValue and
 * PFSHValue here), and From and CopyProperties map them in each direction.
 */
using System;

namespace Mibemex.DataAccess.Office.VisitHistory
{
    /// <summary>
    /// The history levels reached on a visit (HPI, ROS, PFSH), as stored in VisitHistoryLevels.
    /// </summary>
    public class clsVisitHistoryLevelsData
    {
        public string VisitID { get; set; }
        public string HPIValue { get; set; }
        public string ROSValue { get; set; }
        public string PFSHValue { get; set; }

        public static explicit operator clsVisitHistoryLevelsData(OfficeServer.VisitHistoryLevels orig)
        {
            // A null row gives null. There is no constructor, so a new object starts with every
            // string null.
            return orig == null ? null : From(orig);
        }
        public static explicit operator clsVisitHistoryLevelsData(OfficeServerSqlite.VisitHistoryLevels orig)
        {
            return orig == null ? null : From(orig);
        }
        private static clsVisitHistoryLevelsData From(iVisitHistoryLevels orig)
        {
            return new clsVisitHistoryLevelsData
            {
                VisitID = orig.VisitID,
                HPIValue = orig.HPILevel,
                ROSValue = orig.ROSLevel,
                PFSHValue = orig.PFSHLevel,
            };
        }

        /// <summary>
        /// Writes orig into dest (a server or SQLite row) under visitID.
        /// </summary>
        public static iVisitHistoryLevels CopyProperties(clsVisitHistoryLevelsData orig, object dest, string visitID)
        {
            if (orig == null || dest == null)
            {
                return null;
            }
            // dest must implement iVisitHistoryLevels, or this cast throws.
            iVisitHistoryLevels target = (iVisitHistoryLevels)dest;
            target.VisitID = visitID;
            target.HPILevel = orig.HPIValue;
            target.ROSLevel = orig.ROSValue;
            target.PFSHLevel = orig.PFSHValue;
            // orig gets the same visitID, so it names the visit it was written under.
            orig.VisitID = visitID;
            return target;
        }
    }
}
