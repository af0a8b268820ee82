/*
 * Loads the distinct patients who have visits in the given offices, filtered by deleted and
 * archived flags and a date window, and returns them keyed by office ID and then by patient ID. A
 * flag picks whether the window applies to the visit date or the audit date. Apart from that, both
 * branches run the same join, filter and grouping.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// StartDate is inclusive and EndDate is exclusive. When Deleted is true, the Archived
        /// argument is ignored and deleted visits match whatever their archive state.
        /// </summary>
        private Dictionary<string, Dictionary<string, ReportPatient>> GetReportPatients(clsOffice cls_Office, IEnumerable<string> OfficeIDs, bool Deleted, bool Archived, bool isVisitDate, DateTime StartDate, DateTime EndDate)
        {
            // Suppress keeps this read out of any ambient transaction the caller holds.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (OfficeServer.efOffice db = cls_Office.GetEntity(true))
                {
                    if (isVisitDate)
                    {
                        // The join matches on both patient and office ID. Distinct collapses a
                        // patient with several visits into one row.
                        var PatientsRaw = db.VisitMaster.Join(db.Patients, v => new { v.PatientID, v.OfficeID }, o => new { o.PatientID, o.OfficeID }, (v, o) => new { v, o })
                            .Where(h => h.v.Deleted == Deleted && (h.v.Deleted == true || h.v.Archive == Archived) && h.v.VisitDate >= StartDate && h.v.VisitDate < EndDate && OfficeIDs.Contains(h.v.OfficeID))
                            .Select(h => new { h.v.OfficeID, h.o.PatientID, h.o.FirstName, h.o.LastName, h.o.DOB, h.o.Gender })
                            .Distinct()
                            .ToList();
                        // Offices with no matching visits get no entry. The inner ToDictionary
                        // throws if one office yields two rows with the same PatientID but
                        // different name, DOB or gender.
                        var Patients = PatientsRaw.GroupBy(o => o.OfficeID).ToDictionary(g => g.Key, g => g.ToDictionary(o => o.PatientID, o => new ReportPatient() { PatientID = o.PatientID, FirstName = o.FirstName, LastName = o.LastName, DOB = o.DOB, Gender = o.Gender }));
                        scope.Complete();
                        return Patients;
                    }
                    else
                    {
                        // Same query as the visit-date branch, filtered on AuditDate instead.
                        var PatientsRaw = db.VisitMaster.Join(db.Patients, v => new { v.PatientID, v.OfficeID }, o => new { o.PatientID, o.OfficeID }, (v, o) => new { v, o })
                            .Where(h => h.v.Deleted == Deleted && (h.v.Deleted == true || h.v.Archive == Archived) && h.v.AuditDate >= StartDate && h.v.AuditDate < EndDate && OfficeIDs.Contains(h.v.OfficeID))
                            .Select(h => new { h.v.OfficeID, h.o.PatientID, h.o.FirstName, h.o.LastName, h.o.DOB, h.o.Gender })
                            .Distinct()
                            .ToList();
                        var Patients = PatientsRaw.GroupBy(o => o.OfficeID).ToDictionary(g => g.Key, g => g.ToDictionary(o => o.PatientID, o => new ReportPatient() { PatientID = o.PatientID, FirstName = o.FirstName, LastName = o.LastName, DOB = o.DOB, Gender = o.Gender }));
                        scope.Complete();
                        return Patients;
                    }
                }
            }
        }
    }
}
