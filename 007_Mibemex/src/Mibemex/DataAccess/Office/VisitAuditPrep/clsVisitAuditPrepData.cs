/*
 * Maps visit audit prep rows from either of two stores, the server model and the SQLite model, to
 * and from this plain object. Reading goes through the explicit casts. Both casts share From,
 * which copies the scalar and blob columns through iVisitAuditPrep, and then each cast attaches
 * the related patient, provider and document. Writing goes through CopyProperties, which reuses
 * the stored row with the same ID or makes a new one. It also advances the revision on the source
 * object and on the row together, so after a save both carry the same revision number and time
 * stamp.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Patient;

namespace Mibemex.DataAccess.Office.VisitAuditPrep
{
    /// <summary>
    /// A visit prepared for audit before it is coded: its patient, provider, audited document and
    /// the procedure, modifier, diagnosis and note-macro lists as stored (compressed) blobs.
    /// </summary>
    public class clsVisitAuditPrepData
    {
        /// <summary>
        /// A new object gets a fresh GUID string as its ID, so it has a distinct key before any row
        /// exists. Revision starts at 0, so the first CopyProperties writes revision 1.
        /// </summary>
        public clsVisitAuditPrepData()
        {
            VisitAuditPrepID = Guid.NewGuid().ToString();
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        public string VisitAuditPrepID { get; set; }
        public string PatientID { get; set; }
        public string AttendingProviderID { get; set; }
        public string RequestingProviderID { get; set; }
        public string UserID { get; set; }
        public DateTime? VisitDate { get; set; }
        public string FeeScheduleID { get; set; }
        public string PayorID { get; set; }
        public string Notes { get; set; }
        public string OfficeID { get; set; }
        public string PatientStatus { get; set; }
        public bool? RVUFacility { get; set; }
        public byte[] Procedures { get; set; }
        public byte[] Modifiers { get; set; }
        public byte[] Diagnosis { get; set; }
        public byte[] NoteMacros { get; set; }
        public string AuditedDocumentID { get; set; }
        public byte[] ADUserSID { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public clsPatientData Patient { get; set; }
        public clsAttendingProviderData AttendingProvider { get; set; }
        public clsDocumentsData AuditedDocument { get; set; }

        /// <summary>
        /// Reading only through iVisitAuditPrep lets both entity types share one mapping. A row
        /// with a null RevisionDate comes back as DateTime.MinValue, the same value the constructor
        /// uses.
        /// </summary>
        private static clsVisitAuditPrepData From(iVisitAuditPrep orig)
        {
            return new clsVisitAuditPrepData
            {
                VisitAuditPrepID = orig.VisitAuditPrepID,
                PatientID = orig.PatientID,
                AttendingProviderID = orig.AttendingProviderID,
                RequestingProviderID = orig.RequestingProviderID,
                UserID = orig.UserID,
                VisitDate = orig.VisitDate,
                FeeScheduleID = orig.FeeScheduleID,
                PayorID = orig.PayorID,
                Notes = orig.Notes,
                OfficeID = orig.OfficeID,
                PatientStatus = orig.PatientStatus,
                RVUFacility = orig.RVUFacility,
                Procedures = orig.Procedures,
                Modifiers = orig.Modifiers,
                Diagnosis = orig.Diagnosis,
                NoteMacros = orig.NoteMacros,
                AuditedDocumentID = orig.AuditedDocumentID,
                ADUserSID = orig.ADUserSID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };
        }

        /// <summary>
        /// A null row gives null, so casting the result of a lookup that found nothing needs no
        /// separate check. The navigation objects are set after From because they come from the
        /// row's own relations, and the document needs an explicit cast.
        /// </summary>
        public static explicit operator clsVisitAuditPrepData(OfficeServer.VisitAuditPrep orig)
        {
            if (orig == null)
            {
                return null;
            }
            clsVisitAuditPrepData retVal = From(orig);
            retVal.Patient = orig.Patients;
            retVal.AttendingProvider = orig.ProvidersAttending;
            retVal.AuditedDocument = (clsDocumentsData)orig.Documents;
            return retVal;
        }
        /// <summary>
        /// Same mapping as the server overload, for rows read from the SQLite context.
        /// </summary>
        public static explicit operator clsVisitAuditPrepData(OfficeServerSqlite.VisitAuditPrep orig)
        {
            if (orig == null)
            {
                return null;
            }
            clsVisitAuditPrepData retVal = From(orig);
            retVal.Patient = orig.Patients;
            retVal.AttendingProvider = orig.ProvidersAttending;
            retVal.AuditedDocument = (clsDocumentsData)orig.Documents;
            return retVal;
        }

        /// <summary>
        /// Writes orig into dest; with a null dest the row of that ID is looked up, or a new,
        /// unattached entity is made for the caller to add. The revision goes up by one with a fresh
        /// time stamp.
        /// </summary>
        public static iVisitAuditPrep CopyProperties(clsVisitAuditPrepData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            // A null source returns null and leaves dest and the context untouched.
            if (orig == null)
            {
                return null;
            }
            if (dest == null)
            {
                // isOfficeServer decides which context type ef_Office is cast to. If the flag does
                // not match the context passed in, the cast throws InvalidCastException.
                if (isOfficeServer)
                {
                    // A stored row with the same ID is reused, so the copy updates it in place.
                    // Otherwise a new entity is made, which this method does not add to the
                    // context.
                    dest = ((OfficeServer.efOffice)ef_Office).VisitAuditPrep.Where(o => o.VisitAuditPrepID == orig.VisitAuditPrepID).FirstOrDefault() ?? new OfficeServer.VisitAuditPrep();
                }
                else
                {
                    dest = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).VisitAuditPrep.Where(o => o.VisitAuditPrepID == orig.VisitAuditPrepID).FirstOrDefault() ?? new OfficeServerSqlite.VisitAuditPrep();
                }
            }
            // A dest supplied by the caller must implement iVisitAuditPrep, or this cast throws.
            iVisitAuditPrep target = (iVisitAuditPrep)dest;
            target.VisitAuditPrepID = orig.VisitAuditPrepID;
            target.PatientID = orig.PatientID;
            target.AttendingProviderID = orig.AttendingProviderID;
            target.RequestingProviderID = orig.RequestingProviderID;
            target.UserID = orig.UserID;
            target.VisitDate = orig.VisitDate;
            target.FeeScheduleID = orig.FeeScheduleID;
            target.PayorID = orig.PayorID;
            target.Notes = orig.Notes;
            target.OfficeID = orig.OfficeID;
            target.PatientStatus = orig.PatientStatus;
            target.RVUFacility = orig.RVUFacility;
            target.Procedures = orig.Procedures;
            target.Modifiers = orig.Modifiers;
            target.Diagnosis = orig.Diagnosis;
            target.NoteMacros = orig.NoteMacros;
            target.AuditedDocumentID = orig.AuditedDocumentID;
            target.ADUserSID = orig.ADUserSID;
            // The source is changed as well as the target, so the caller's object keeps matching
            // the row. For example, Revision 3 becomes 4 on both. Each call adds one, so copying
            // the same object twice adds two.
            orig.Revision += 1;
            orig.RevisionDate = AuditTrail.GetTimeStamp(false);
            target.Revision = orig.Revision;
            target.RevisionDate = orig.RevisionDate;
            return target;
        }
    }
}
