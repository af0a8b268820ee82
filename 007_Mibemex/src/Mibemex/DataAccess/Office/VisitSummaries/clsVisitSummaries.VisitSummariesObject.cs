/*
 * Loads one visit as a read-only summary graph using a single database query, outside any ambient
 * transaction. The visit master row is inner-joined to its final-coding row on VisitID. Related
 * user, patient, payor, providers, resident, parent visit, audited document name and fee schedule
 * name are pulled in through correlated subqueries. Procedures carry their diagnoses as nested
 * collections. Nothing is cached or shared between calls: each call opens and disposes its own
 * context, so the result is a detached snapshot.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries {
    public partial class clsVisitSummaries {
        /// <summary>
        /// Returns null when no VisitMaster row with this ID has a matching VisitFinal row, because
        /// the join is inner. If several joined rows match, FirstOrDefault without an OrderBy takes
        /// whichever the database returns first.
        /// </summary>
        public VisitSummariesObjects GetVisitSummariesObject(string VisitID) {
            // Suppress keeps this read out of any transaction the caller has open. It runs on its
            // own connection, so it neither sees the caller's uncommitted writes nor holds locks
            // inside that transaction.
            using (new TransactionScope(TransactionScopeOption.Suppress)) {
                // The context lives only for this call. The result must be fully materialized by
                // FirstOrDefault before the using block disposes the context on return.
                using (OfficeServer.efOffice entity = cls_Office.GetEntity(false)) {
                    // With lazy loading off, nothing on the returned object can trigger a later
                    // database round trip against the disposed context. Everything the caller gets
                    // comes from the projection below.
                    entity.Configuration.LazyLoadingEnabled = false;
                    // The timeout is in seconds, so 300 allows five minutes. The projection
                    // compiles into one large SQL statement with many subqueries and nested
                    // collections.
                    entity.Database.CommandTimeout = 300;
                    // Each related lookup uses Where, Select and FirstOrDefault, so a missing row
                    // yields null rather than an exception. Nullable keys (payor, both providers,
                    // audited document) are tested for non-null inside the predicate, so a null
                    // key matches nothing. User, patient and resident are matched directly on
                    // their keys. ParentVisitID finds a visit in the same office whose
                    // ChildVisitID equals this visit's ID. For example, if visit B lists A as its
                    // child, A's summary gets ParentVisitID B. FeeScheduleName short-circuits to
                    // null when the final row has no fee schedule. AsNoTracking keeps the results
                    // out of the change tracker.
                    VisitSummariesObjects item = entity.VisitMaster
                                                       .Join(entity.VisitFinal, v => v.VisitID, f => f.VisitID, (v, f) => new { v, f })
                                                       .Where(h => h.v.VisitID == VisitID)
                                                       .Select(r => new VisitSummariesObjects {
                                                           VisitID = r.v.VisitID,
                                                           VisitSecondaryID = r.v.VisitSecondaryID,
                                                           AuditDate = r.v.AuditDate,
                                                           VisitDate = r.v.VisitDate,
                                                           RevisionDate = r.v.RevisionDate,
                                                           Revision = r.v.Revision,
                                                           Status = r.v.Status,
                                                           OfficeID = r.v.OfficeID,
                                                           Notes = r.v.Notes,
                                                           ChildVisitID = r.v.ChildVisitID,
                                                           FeeConversionFactor = r.v.FeeConversionFactor,
                                                           ParentVisitID = entity.VisitMaster.Where(o => o.ChildVisitID != null && r.v.VisitID == o.ChildVisitID && r.v.OfficeID == o.OfficeID).Select(o => o.VisitID).FirstOrDefault(),
                                                           User = entity.Users.Where(o => o.UserID == r.v.UserID).Select(o => new ReportUser{ UserID = o.UserID, FirstName = o.FirstName, LastName = o.LastName}).FirstOrDefault(),
                                                           Patient = entity.Patients.Where(o => o.OfficeID == r.v.OfficeID && o.PatientID == r.v.PatientID).Select(o => new ReportPatient{ PatientID = o.PatientID, FirstName = o.FirstName, LastName = o.LastName, DOB = o.DOB, Gender = o.Gender}).FirstOrDefault(),
                                                           Payor = entity.Payors.Where(o => r.v.PayorID != null && o.OfficeID == r.v.OfficeID && o.PayorID == r.v.PayorID).Select(o => new ReportPayor{ PayorID = o.PayorID, PayorName = o.PayorName}).FirstOrDefault(),
                                                           AttendingProvider = entity.ProvidersAttending.Where(o => r.v.AttendingProviderID != null && o.OfficeID == r.v.OfficeID && o.ProviderID == r.v.AttendingProviderID).Select(o => new ReportAttendingProvider{ ProviderID = o.ProviderID, FirstName = o.FirstName, LastName = o.LastName, SpecialtyID = o.SpecialtyID}).FirstOrDefault(),
                                                           RequestingProvider = entity.ProvidersRequesting.Where(o => r.v.RequestingProviderID != null && o.OfficeID == r.v.OfficeID && o.ProviderID == r.v.RequestingProviderID).Select(o => new ReportRequestingProvider{ ProviderID = o.ProviderID, FirstName = o.FirstName, LastName = o.LastName}).FirstOrDefault(),
                                                           Resident = entity.Residents.Where(o => o.OfficeID == r.v.OfficeID && o.ResidentID == r.v.ResidentID).Select(o => new ReportResident{ ResidentID = o.ResidentID, FirstName = o.FirstName, LastName = o.LastName}).FirstOrDefault(),
                                                           VisitFinal = new ReportVisitFinal()
                                                           {
                                                               FeeScheduleID = r.f.FeeScheduleID,
                                                               ProviderCode = r.f.ProviderCode,
                                                               UserCode = r.f.UserCode,
                                                               ProviderModifiers = r.f.ProviderModifiers,
                                                               UserModifiers = r.f.UserModifiers,
                                                               Variance = r.f.Variance,
                                                               HistoryLevel = r.f.HistoryLevel,
                                                               ExamLevel = r.f.ExamLevel,
                                                               DecisionLevel = r.f.DecisionLevel,
                                                               HistoryTypeID = r.f.HistoryTypeID,
                                                               ExamTypeID = r.f.ExamTypeID,
                                                               DecisionTypeID = r.f.DecisionTypeID,
                                                               DC = r.f.DC
                                                           },
                                                           IT = r.v.MetIncidentToRequirements,
                                                           ServiceType = r.v.ServiceTypeID,
                                                           SubServiceType = r.v.SubServiceTypeID,
                                                           TP = r.v.TeachingCode,
                                                           Procedures = r.v.VisitProcedures.Select(p => new ReportProcedure() {
                                                               Ordinal = p.Ordinal,
                                                               Provider = p.Provider,
                                                               Code = p.Code,
                                                               Description = p.Description,
                                                               modifier = p.modifier,
                                                               fee = p.fee,
                                                               RVU = p.RVU,
                                                               SingleProcedure = p.SingleProcedure,
                                                               Units = p.Units,
                                                               Diagnoses = p.VisitDiagnosis.Select(d => new ReportDiagnosis(){
                                                                   Ordinal = d.Ordinal,
                                                                   Provider = d.Provider,
                                                                   DiagnosisOrdinal = d.DiagnosisOrdinal,
                                                                   DiagnosisCode = d.DiagnosisCode,
                                                                   DiagnosisDescription = d.DiagnosisDescription,
                                                                   ProcedureCode = d.ProcedureCode,
                                                                   Version = d.Version
                                                               })
                                                           }).AsQueryable(),
                                                           NoteMacros = r.v.NoteMacros.AsQueryable(),
                                                           AuditedDocumentID = r.v.AuditedDocumentID,
                                                           AuditedDocumentName = entity.Documents.Where(o => r.v.AuditedDocumentID != null && o.DocumentID == r.v.AuditedDocumentID).Select(o => o.DocumentName).FirstOrDefault(),
                                                           FeeScheduleName = ((r.f.FeeScheduleID == null) ? null : entity.FeeSchedules.Where(fs => r.f.FeeScheduleID != null && fs.FeeScheduleID == r.f.FeeScheduleID).Select(fs => fs.FeeScheduleName).FirstOrDefault())
                                                       }).AsNoTracking().FirstOrDefault();
                    // item is null when the join found nothing, so callers must check before
                    // reading nested members such as VisitFinal or Procedures.
                    return item;
                }
            }
        }
    }
}
