/*
 * Stores and reads risk element records for an office through an Entity Framework context obtained
 * from the shared clsOffice object. Each method opens its own context with GetEntity(false), does
 * its query or change, saves once and disposes the context, so no context or tracked entity
 * outlives a call. Writes copy fields from clsRiskElementsData onto entities with CopyProperties,
 * and reads turn entities back into clsRiskElementsData with an explicit cast. Deleting only sets
 * Archive, and each query method skips rows whose Archive is true while keeping rows where it is
 * false or null.
 */
using OfficeServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;

namespace Mibemex.DataAccess.Office.RiskElements
{
    #region " Risk Elemets "

    internal class clsRiskElements
    {
        /// <summary>
        /// Supplies the entity contexts; set once by the constructor and shared by every method.
        /// </summary>
        private clsOffice cls_Office;

        public clsRiskElements(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddRiskElements(clsRiskElementsData REData)
        {
            // Unlike the batch overload, this one does not set RevisionDate or Revision, so the
            // row gets whatever CopyProperties copies.
            using (efOffice db = cls_Office.GetEntity(false))
            {
                OfficeServer.RiskElements NEW = new OfficeServer.RiskElements();

                clsRiskElementsData.CopyProperties(REData, NEW, db, true);

                db.RiskElements.Add(NEW);

                db.SaveChanges();
            }
        }

        /// <summary>
        /// All new entities go into one context and are written by a single SaveChanges call; an
        /// empty sequence saves nothing, and a null one throws in the foreach.
        /// </summary>
        public void AddRiskElements(IEnumerable<clsRiskElementsData> MData)
        {
                using (efOffice db = cls_Office.GetEntity(false))
                {
                    foreach (clsRiskElementsData v in MData)
                    {
                        OfficeServer.RiskElements NEW = new OfficeServer.RiskElements();

                        clsRiskElementsData.CopyProperties(v, NEW, db, true);

                        // These assignments run after the copy, so they override any revision
                        // values copied from the input; every row inserted here starts at revision
                        // 1.
                        NEW.RevisionDate = Audit_Trail.AuditTrail.GetTimeStamp(false);
                        NEW.Revision = 1;

                        db.RiskElements.Add(NEW);
                    }

                    db.SaveChanges();
                }
        }

        public void UpdateRiskElements(clsRiskElementsData REData)
        {
            using (efOffice db = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no row has this ID, and the lookup
                // does not exclude archived rows, so an archived element can still be updated.
                OfficeServer.RiskElements SELECTED = db.RiskElements.Where(p => p.RiskElementID == REData.RiskElementID).First();

                clsRiskElementsData.CopyProperties(REData, SELECTED, db, true);

                db.SaveChanges();
            }
        }

        public void DeleteRiskElements(string _RiskElementID)
        {
            using (efOffice db = cls_Office.GetEntity(false))
            {
                // Soft delete: the row stays in the table and only its Archive flag is set; a
                // missing ID throws from First before anything is saved.
                db.RiskElements.Where(p => p.RiskElementID == _RiskElementID).First().Archive = true;

                db.SaveChanges();
            }
        }

        public IEnumerable<clsRiskElementsData> GetRiskElements(string _OfficeID)
        {
            clsRiskElementsData[] lst;

            using (efOffice db = cls_Office.GetEntity(false))
            {
                // Archive is a nullable flag, and the explicit null test keeps rows with no
                // Archive value in the result alongside the false ones.
                List<OfficeServer.RiskElements> QRY = db.RiskElements.Where(p => p.OfficeID == _OfficeID && (p.Archive != true || p.Archive == null)).ToList();

                int cnt = 0;

                // The array is sized from the loaded list and filled by casting each entity while
                // the context is still open.
                lst = new clsRiskElementsData[QRY.Count()];

                foreach (OfficeServer.RiskElements v in QRY)
                {
                    lst[cnt] = (clsRiskElementsData)v;
                    cnt++;
                }
            }

            return lst.AsEnumerable();
        }

        public IEnumerable<clsRiskElementsData> GetRiskElements(string _OfficeID, DateTime? Timestamp)
        {
            clsRiskElementsData[] lst;

            using (efOffice db = cls_Office.GetEntity(false))
            {
                // A null Timestamp gives the same set as the one-argument overload; otherwise only
                // rows revised strictly after it are returned, e.g. a Timestamp of 10:00 leaves
                // out a row whose RevisionDate is exactly 10:00.
                List<OfficeServer.RiskElements> QRY = db.RiskElements.Where(p => p.OfficeID == _OfficeID && (p.Archive != true || p.Archive == null) &&
                                                                                            (Timestamp == null || p.RevisionDate > Timestamp)).ToList();

                int cnt = 0;

                lst = new clsRiskElementsData[QRY.Count];

                foreach (OfficeServer.RiskElements v in QRY)
                {
                    lst[cnt] = (clsRiskElementsData)v;
                    cnt++;
                }
            }

            return lst.AsEnumerable();
        }

        public clsRiskElementsData GetRiskElement(string _OfficeID, string _RiskDescription)
        {
            using (efOffice db = cls_Office.GetEntity(false))
            {
                // Gives the first non-archived row with this office and description, or null; the
                // query has no ordering, so when several rows share a description it does not fix
                // which one comes back.
                OfficeServer.RiskElements SELECTED = db.RiskElements.Where(p => p.OfficeID == _OfficeID && p.RiskDescription == _RiskDescription && (p.Archive != true || p.Archive == null)).FirstOrDefault();

                if (SELECTED != null)
                {
                    return (clsRiskElementsData)SELECTED;
                }

                return null;
            }
        }

        public clsRiskElementsData GetRiskElementByID(string RiskElementID)
        {
            // Suppress runs this read outside any ambient transaction the caller has open.
            using (new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (efOffice db = cls_Office.GetEntity(false))
                {
                    OfficeServer.RiskElements SELECTED = db.RiskElements.Where(p => p.RiskElementID == RiskElementID && (p.Archive != true || p.Archive == null)).FirstOrDefault();

                    if (SELECTED != null)
                    {
                        return (clsRiskElementsData)SELECTED;
                    }

                    return null;
                }
            }
        }

        internal void SaveRiskElement(clsRiskElementsData SelectedRiskElement)
        {
            using (efOffice db = cls_Office.GetEntity(false))
            {
                // Insert-or-update keyed on both ID and office: a row with the same ID under
                // another office counts as absent and a new entity is added, while archived rows
                // do match and are overwritten.
                OfficeServer.RiskElements SELECTED = db.RiskElements.Where(o => o.RiskElementID == SelectedRiskElement.RiskElementID && o.OfficeID == SelectedRiskElement.OfficeID).FirstOrDefault();

                if (SELECTED == null)
                {
                    SELECTED = new OfficeServer.RiskElements();

                    clsRiskElementsData.CopyProperties(SelectedRiskElement, SELECTED, db, true);

                    db.RiskElements.Add(SELECTED);
                }
                else
                {
                    clsRiskElementsData.CopyProperties(SelectedRiskElement, SELECTED, db, true);
                }

                db.SaveChanges();
            }

        }
    
    }
    #endregion
}
