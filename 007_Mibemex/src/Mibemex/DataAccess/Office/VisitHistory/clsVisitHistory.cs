/*
 * Reads and writes visit history rows through database contexts from a shared clsOffice, each
 * opened in a using block and disposed when its method ends. saveVisitHistory updates a matching
 * row or else hands off to AddVisitHistory, which inserts in a context of its own.
 * DeleteVisitHistory and GetVisitHistory also select rows by VisitID, and LoadChiefComplaint
 * collects distinct values for the current office.
 */
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Mibemex.DataAccess.Office.VisitHistory
{
    internal class clsVisitHistory
    {
        private clsOffice cls_Office;

        /// <summary>
        /// The clsOffice is kept for the life of this object and is the only source of database
        /// contexts for the methods below.
        /// </summary>
        public clsVisitHistory(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void saveVisitHistory(clsVisitHistoryData VHData, string visitID)
        {
            using ( var ef_Office = cls_Office.GetEntity())
            {

                OfficeServer.VisitHistory VHs = null;
                // Only one row is updated even if several share the VisitID, and First without
                // OrderBy leaves the choice of row to the database.
                var i = ef_Office.VisitHistory.Where(p => p.VisitID == visitID);

                if (i.Any())
                {
                    VHs = i.First();
                    clsVisitHistoryData.CopyProperties(VHData, VHs, visitID);
                    ef_Office.SaveChanges();
                }
                else
                {
                    // The insert goes through AddVisitHistory, which opens and saves in its own
                    // context, because nothing has been changed in ef_Office at this point.
                    AddVisitHistory(VHData, visitID);
                }
            }
        }

        public void AddVisitHistory(clsVisitHistoryData VHData, string visitID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                var vh = new OfficeServer.VisitHistory();
                // The new entity is filled from VHData and visitID before it is added and saved.
                clsVisitHistoryData.CopyProperties(VHData, vh, visitID);
                ef_Office.VisitHistory.Add(vh);
                ef_Office.SaveChanges();
            }
        }

        public void DeleteVisitHistory(string _VisitID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // Every history row of the visit is removed. A visit with none removes nothing.
                ef_Office.VisitHistory.RemoveRange(ef_Office.VisitHistory.Where(p => p.VisitID == _VisitID));
                ef_Office.SaveChanges();
            }
        }

        public clsVisitHistoryData GetVisitHistory(string _VisitID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {

                var i = ef_Office.VisitHistory.Where(p => p.VisitID == _VisitID);

                // Count and First each run a query, and when no row matches, null is returned
                // rather than an empty object.
                if (i.Count() > 0)
                {
                    // The entity becomes a clsVisitHistoryData through that type's explicit
                    // conversion operator.
                    return  (clsVisitHistoryData) (i.First() as OfficeServer.VisitHistory);
                }
                else
                {
                    return null;
                }
            }
        }

        public string[] LoadChiefComplaint()
        {
            var chiefComplaint = new List<string>();
            using (var ef_Office = cls_Office.GetEntity())
            {
                // The office comes from MibemexVariables, not a parameter. Nulls and duplicates
                // are removed in the query, and no matching rows gives an empty array.
                var officeid = Mibemex.MibemexVariables.GetData<string>("OfficeID");
                chiefComplaint = ef_Office.VisitHistory.Where(o => o.VisitMaster.OfficeID == officeid && o.HistoryItemID == 41 && o.historyElementValue != null)
                    .Select(o=>o.historyElementValue).Distinct().ToList();
            }

            return chiefComplaint.ToArray();
        }

    }
}
