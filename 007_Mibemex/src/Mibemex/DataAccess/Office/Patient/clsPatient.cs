/*
 * Reads and writes Patients rows in the server database, keyed by the pair PatientID and OfficeID.
 * Add and update copy a clsPatientData onto an entity through clsPatientData.CopyProperties, which
 * also raises the revision and writes it back to the caller's object. Reads turn entities into
 * clsPatientData by the implicit conversion, after the rows are loaded and before the context is
 * disposed. Bulk deletion goes through a DeletePatients procedure on the context, with one call
 * per office.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.DataAccess.Office.Patient
{
    /// <summary>
    /// Patients reads and writes against the server context. Each call opens and disposes its own
    /// context and saves before returning.
    /// </summary>
    class clsPatient
    {
        clsOffice cls_Office;

        public clsPatient(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddPatient(clsPatientData Data)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                OfficeServer.Patients tmp = new OfficeServer.Patients();
                // dest is given, so CopyProperties does no lookup. A patient with Revision 0 is
                // stored with Revision 1 and a new timestamp, and Data is updated to match.
                clsPatientData.CopyProperties(Data, tmp, efOffice);
                efOffice.Patients.Add(tmp);
                efOffice.SaveChanges();
            }
        }

        public void UpdatePatient(clsPatientData Data)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException if no row matches both keys. Only then
                // are the changes copied and revision-checked against the stored row.
                OfficeServer.Patients tmp = efOffice.Patients.Where(p => p.PatientID == Data.PatientID && p.OfficeID == Data.OfficeID).First();
                clsPatientData.CopyProperties(Data, tmp, efOffice);
                efOffice.SaveChanges();
            }
        }

        public void DeletePatient(string _OfficeID, string _ID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                OfficeServer.Patients remove = efOffice.Patients.Where(p => p.OfficeID == _OfficeID && p.PatientID == _ID).First();
                // Before the row is removed, SetRefsNull is given the ID with each single quote
                // doubled, together with the table and column names.
                efOffice.SetRefsNull(remove.PatientID.Replace("'", "''"), _OfficeID, "Patients", "PatientID");
                efOffice.Patients.Remove(remove);
                efOffice.SaveChanges();
            }
        }

        public clsPatientData GetPatient(string _OfficeID, string _ID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // The conversion runs inside the using block; when no row matches, FirstOrDefault
                // gives null and the conversion returns null.
                return efOffice.Patients.Where(p => p.OfficeID == _OfficeID && p.PatientID == _ID).FirstOrDefault();
            }
        }

        public clsPatientData[] GetPatients(string _OfficeID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // ToList loads the rows first, so the conversion to clsPatientData runs in memory
                // and not in the database query.
                return efOffice.Patients.Where(p => p.OfficeID == _OfficeID).ToList().Select(p => (clsPatientData)p).ToArray();
            }
        }

        public clsPatientData[] GetPatients(IEnumerable<string> _OfficeIDs)
        {
            // The IDs are copied into a list before the query, so the query works on a fixed
            // collection. A null argument makes ToList throw ArgumentNullException.
            List<string> ids = _OfficeIDs.ToList();
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                return efOffice.Patients.Where(p => ids.Contains(p.OfficeID)).ToList().Select(p => (clsPatientData)p).ToArray();
            }
        }

        public clsPatientData[] GetPatients(string _OfficeID, DateTime? LastTimestamp)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // A null LastTimestamp returns every patient of the office. Otherwise only rows
                // revised strictly after it are returned; rows with a null RevisionDate do not
                // pass that test.
                return efOffice.Patients.Where(p => p.OfficeID == _OfficeID && (p.RevisionDate > LastTimestamp || LastTimestamp == null)).ToList().Select(p => (clsPatientData)p).ToArray();
            }
        }

        /// <summary>
        /// Deletes the patients of one office with the stored procedure DeletePatients (IDs joined
        /// by commas); returns the number deleted.
        /// </summary>
        public int DeletePatients(List<clsPatientData> Patients)
        {
            int count = 0;
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // Patients are grouped by office. For example, p1 and p2 in office A and p3 in
                // office B give two calls: "p1,p2" for A and "p3" for B.
                foreach (var office in Patients.GroupBy(p => p.OfficeID))
                {
                    count += efOffice.DeletePatients(string.Join(",", office.Select(p => p.PatientID)), office.Key);
                }
            }
            // The sum of the per-office results; an empty list makes no call and returns 0.
            return count;
        }
    }
}
