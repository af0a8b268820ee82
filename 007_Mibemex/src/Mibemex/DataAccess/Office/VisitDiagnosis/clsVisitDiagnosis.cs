/*
 * Stores and reads diagnosis records for a visit, using a fresh entity context from the office
 * object in each call. Saving updates the first record whose visit ID matches, or adds a new
 * record when there is none. Deleting removes every record that matches. Reading returns the first
 * match as the data class, or null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace Mibemex.DataAccess.Office.VisitDiagnosis
{
    internal class clsVisitDiagnosis 
    {
        /// <summary>
        /// Supplies every entity context. Each method disposes the context it opens.
        /// </summary>
        clsOffice cls_Office;

        public clsVisitDiagnosis(clsOffice _Office)
        {
            cls_Office = _Office;
        }
        public void SaveVisitProcedures(clsVisitDiagnosisData VPData, string visitID)
        {

            using (var entity = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitDiagnosis managedVisit = null;
                var visits = from p in entity.VisitDiagnosis
                             where p.VisitID == visitID
                             select p;

                if (visits.Any())
                {
                    managedVisit = visits.First();

                    // Copies the data onto the tracked record, so SaveChanges writes it back as an
                    // update.
                    clsVisitDiagnosisData.CopyProperties(VPData, managedVisit, true);
                    entity.SaveChanges();
                    return;
                }

                // Adds the record through a second context. Its values come from VPData, and
                // visitID is used only for the lookup.
                AddVisitDiagnosis(VPData);
            }
        }

        public void AddVisitDiagnosis(clsVisitDiagnosisData VDData)
        {

            using (var entity = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitDiagnosis managedHDP = new OfficeServer.VisitDiagnosis();
                clsVisitDiagnosisData.CopyProperties(VDData, managedHDP, true);
                entity.VisitDiagnosis.Add(managedHDP);
                entity.SaveChanges();
            }
        }

        public void DeleteVisitDiagnosis(string _VisitID)
        {
            using (var entity = cls_Office.GetEntity(false))
            {
                // Every record of the visit is removed. A visit with no record removes nothing.
                entity.VisitDiagnosis.RemoveRange(entity.VisitDiagnosis.Where(p => p.VisitID == _VisitID));
                entity.SaveChanges();
            }
        }

        public clsVisitDiagnosisData GetVisitDiagnosis(string _VisitID)
        {
            using (var entity = cls_Office.GetEntity(false))
            {
                var visit = entity.VisitDiagnosis.Where(p => p.VisitID == _VisitID).FirstOrDefault();

                if (visit != null)
                {
                    return (clsVisitDiagnosisData)visit;
                }
                // A visit with no record yields null, not an empty object.
                return null;

            }
        }
    }
}
