/*
 * Saves, adds, updates, deletes and lists visit-final rows in the OfficeServer database. Each
 * method opens a fresh context from cls_Office and disposes it when done. SaveVisitFinal updates
 * the visit's row when one exists and otherwise hands off to AddVisitFinal. Updates and inserts
 * both copy values in with clsVisitFinalData.CopyProperties before calling SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.Visit_Final
{
    class clsVisitFinal
    {
        /// <summary>
        /// Supplies every context through GetEntity(false). It is set once, by the constructor.
        /// </summary>
        private clsOffice cls_Office;

        public clsVisitFinal(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void SaveVisitFinal(clsVisitFinalData VFData, string visitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitFinal existingVF = null;
                var VisitFinal = ef_Office.VisitFinal.Where(p => p.VisitID == visitID);

                // Any runs one query and First runs another, so the row is read a second time
                // before the copy.
                if (VisitFinal.Any())
                {
                    existingVF = VisitFinal.First();
                    clsVisitFinalData.CopyProperties(VFData, existingVF, ef_Office, visitID);
                    ef_Office.SaveChanges();
                }
                else
                {
                    // AddVisitFinal opens its own context while this one is still open, and saves
                    // there.
                    AddVisitFinal(VFData, visitID);
                }
            }
        }

        public void AddVisitFinal(clsVisitFinalData VFData, string visitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // The new row is filled before Add, so it is tracked with its values already set.
                // Nothing is written until SaveChanges.
                OfficeServer.VisitFinal dest = new OfficeServer.VisitFinal();

                clsVisitFinalData.CopyProperties(VFData, dest, ef_Office, visitID);
                ef_Office.VisitFinal.Add(dest);
                ef_Office.SaveChanges();
            }
        }

        public void UpdateVisitFinal(clsVisitFinalData VFData, string visitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Looks the row up by visitID and writes visitID into it. First throws
                // InvalidOperationException when no row matches.
                OfficeServer.VisitFinal dest = ef_Office.VisitFinal.Where(p => p.VisitID == visitID).First();

                clsVisitFinalData.CopyProperties(VFData, dest, ef_Office, visitID);
                ef_Office.SaveChanges();
            }
        }

        public void DeleteVisitFinal(string _VisitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no row has this visit ID.
                OfficeServer.VisitFinal dest = ef_Office.VisitFinal.Where(p => p.VisitID == _VisitID).First();

                ef_Office.VisitFinal.Remove(dest);
                ef_Office.SaveChanges();

            }
        }

        public IEnumerable<clsVisitFinalData> GetVisitFinal()
        {
            clsVisitFinalData[] results;
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                var selected = from p in ef_Office.VisitFinal
                               select p;

                // Count runs one query and the foreach runs another. All rows are converted while
                // the context is still open, so the returned sequence does not use the context
                // after disposal.
                int x = 0;
                results = new clsVisitFinalData[selected.Count()];
                foreach (OfficeServer.VisitFinal o in selected)
                {
                    results[x] = (clsVisitFinalData)o;
                    x++;
                }
            }
            return (from t in results select t).AsEnumerable();
        }

    }
}
