/*
 * Callers get the visit-history operations without building the data layer themselves. The
 * constructor creates a clsOffice and a clsVisitHistory bound to it, and each method passes its
 * arguments to that object and hands back its result.
 */
using System;

namespace Mibemex.DataAccess.Office.VisitHistory
{
    /// <summary>
    /// Forwards every call unchanged to clsVisitHistory.
    /// </summary>
    public class VisitHistory
    {
        private clsOffice cls_Office;
        private clsVisitHistory cls_VisitHistory;

        public VisitHistory()
        {
            // Each wrapper makes its own clsOffice, so two wrappers never share the office object
            // their clsVisitHistory works with.
            cls_Office = new clsOffice();
            cls_VisitHistory = new clsVisitHistory(cls_Office);
        }

        public void saveVisitHistory(clsVisitHistoryData VHData, string visitID)
        {
            cls_VisitHistory.saveVisitHistory(VHData, visitID);
        }
        public void AddVisitHistory(clsVisitHistoryData VHData, string visitID)
        {
            cls_VisitHistory.AddVisitHistory(VHData, visitID);
        }
        public void DeleteVisitHistory(string _VisitID)
        {
            cls_VisitHistory.DeleteVisitHistory(_VisitID);
        }
        public clsVisitHistoryData GetVisitHistory(string _VisitID)
        {
            return cls_VisitHistory.GetVisitHistory(_VisitID);
        }
        public string[] LoadChiefComplaint()
        {
            return cls_VisitHistory.LoadChiefComplaint();
        }
    }
}
