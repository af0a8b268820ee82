/*
 * Maps a visit between the two entity models and this in-memory form. Reading runs through the
 * implicit conversions into From, which copies the scalar fields, converts each linked row and row
 * set by the conversion matching its runtime type, and reads one level of child visit. Writing
 * runs through CopyProperties: it finds or makes the target row, decides the revision, writes the
 * fields, then the linked records, the one-to-one sections, the row sets, the note macro links and
 * the child visit. NewRow and ReplaceRows build rows by entity name and swap a row set's contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.MedicalNecessity;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitAMADecision;
using Mibemex.DataAccess.Office.VisitCMSDecision;
using Mibemex.DataAccess.Office.VisitExamElements;
using Mibemex.DataAccess.Office.VisitHistory;
using Mibemex.DataAccess.Office.VisitOtherQuestions;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Office.VisitTrailblazerDecision;
using Mibemex.DataAccess.Office.Visit_Final;

namespace Mibemex.DataAccess.Office.VisitMaster
{
    /// <summary>
    /// One visit with everything linked to it: the people (patient, providers, resident, payor,
    /// user), the audited document and the coded sections. It converts from the server and the
    /// SQLite VisitMaster rows and copies back to either. Revision and RevisionDate are the sync
    /// markers; DateTime.MinValue stands for a missing date.
    /// </summary>
    public class clsVisitMasterData
    {
        public clsVisitMasterData()
        {
            // Each new object gets its own GUID string, so an unsaved visit already has the key
            // CopyProperties writes and looks rows up by.
            VisitID = Guid.NewGuid().ToString();
            // Status "New" makes IsNewPatient true; the MinValue dates are written to the row as
            // null.
            Status = "New";
            VisitDate = DateTime.MinValue;
            AuditDate = DateTime.MinValue;
            RevisionDate = DateTime.MinValue;
            // -1 means no service type and is stored as null.
            ServiceTypeID = -1;
            isNewVisit = true;
            // The six lists start empty because CopyProperties enumerates every one of them
            // without a null check.
            History = new List<clsVisitHistoryData>();
            ExamElements = new List<clsVisitExamElementsData>();
            OtherQuestion = new List<clsVisitOtherQuestionsData>();
            MedicalNecessity = new List<clsVisitMedicalNecessityData>();
            Procedures = new List<clsVisitProceduresData>();
            NoteMacros = new List<clsNoteMacrosData>();
        }

        #region Properties
        public string VisitID { get; set; }
        public string OfficeID { get; set; }
        /// <summary>
        /// Filled from the stored row only; CopyProperties leaves the row's value as it is.
        /// </summary>
        public int VisitSecondaryID { get; set; }
        public DateTime VisitDate { get; set; }
        public DateTime AuditDate { get; set; }
        /// <summary>
        /// "New" or "Established": the patient's status for this visit.
        /// </summary>
        public string Status { get; set; }
        public string PatientID { get; set; }
        public string AttendingProviderID { get; set; }
        public string AdditionalProviderID { get; set; }
        public string RequestingProviderID { get; set; }
        public string ResidentID { get; set; }
        public string PayorID { get; set; }
        public string UserID { get; set; }
        public int ServiceTypeID { get; set; }
        public int? SubServiceTypeID { get; set; }
        public string Notes { get; set; }
        public bool Archive { get; set; }
        public bool Deleted { get; set; }
        public string ChildVisitID { get; set; }
        public bool MetConsultRequirements { get; set; }
        public bool? MetIncidentToRequirements { get; set; }
        public string TeachingCode { get; set; }
        public string SplitSharedCode { get; set; }
        public bool? RVUFacility { get; set; }
        public string EditedVisitID { get; set; }
        public double FeeConversionFactor { get; set; }
        public string AuditedDocumentID { get; set; }
        public string ADUserSID { get; set; }
        public string ReviewerName { get; set; }
        public string OriginalReviewerName { get; set; }
        /// <summary>
        /// 0 for a visit never written; CopyProperties raises it by one on the first write and when
        /// surfaceDataMatches finds a change against a stored row, and writes the result back here.
        /// </summary>
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public clsPatientData Patient { get; set; }
        public clsAttendingProviderData AttendingProvider { get; set; }
        public clsAttendingProviderData AdditionalProvider { get; set; }
        public clsProvidersRequestingData RequestingProvider { get; set; }
        public clsResidentsData Resident { get; set; }
        public clsPayorsData Payor { get; set; }
        /// <summary>
        /// Settable only inside the class: From fills it from the row, and outside code goes
        /// through SetUser.
        /// </summary>
        public clsUsersData User { get; private set; }
        public clsOfficesData Office { get; set; }
        public clsDocumentsData AuditedDocument { get; set; }

        public clsVisitFinalData Final { get; set; }
        public clsVisitCMSDecisionData CMSDecision { get; set; }
        public clsVisitTrailblazerDecisionData TrailblazerDecision { get; set; }
        public clsVisitAMADecisionData AMADecision { get; set; }
        public clsVisitHistoryLevelsData HistoryLevels { get; set; }
        public clsVisitHistoryUnobtainableData HistoryUnobtainable { get; set; }
        public List<clsVisitHistoryData> History { get; set; }
        public List<clsVisitExamElementsData> ExamElements { get; set; }
        public List<clsVisitOtherQuestionsData> OtherQuestion { get; set; }
        public List<clsVisitMedicalNecessityData> MedicalNecessity { get; set; }
        public List<clsVisitProceduresData> Procedures { get; set; }
        public List<clsNoteMacrosData> NoteMacros { get; set; }

        /// <summary>
        /// From links both ways for one level: the child's ParentVisit points back at this visit,
        /// and the child's own child is not read.
        /// </summary>
        public clsVisitMasterData ChildVisit { get; set; }
        public clsVisitMasterData ParentVisit { get; set; }

        /// <summary>
        /// True until the visit has been read from or saved to a database.
        /// </summary>
        public bool isNewVisit { get; set; }
        /// <summary>
        /// Any status containing the letter n, case ignored, counts as new: "New" gives true,
        /// "Established" gives false, and a null status gives false.
        /// </summary>
        public bool IsNewPatient { get { return Status != null && Status.ToLower().Contains("n"); } }
        /// <summary>
        /// The row this visit was read from (server or SQLite), or null for a new visit.
        /// </summary>
        public object efVisitMaster { get; set; }
        #endregion

        /// <summary>
        /// Sets the user who coded the visit and its UserID.
        /// </summary>
        public void SetUser(clsUsersData user)
        {
            // A null user clears UserID as well, so after this call UserID agrees with User.
            User = user;
            UserID = user?.UserID;
        }

        #region Conversions
        /// <summary>
        /// Implicit, so a row of either model can be assigned straight to this type; a null row
        /// gives null and the child visit is read too.
        /// </summary>
        public static implicit operator clsVisitMasterData(OfficeServer.VisitMaster orig)
        {
            return From(orig, true);
        }
        public static implicit operator clsVisitMasterData(OfficeServerSqlite.VisitMaster orig)
        {
            return From(orig, true);
        }

        /// <summary>
        /// withChild is true only at the top call, so the recursive call for the child stops after
        /// one level even when the child row has a child of its own.
        /// </summary>
        private static clsVisitMasterData From(iVisitMaster orig, bool withChild)
        {
            if (orig == null)
            {
                return null;
            }
            // Nullable columns get the in-memory sentinels: a null VisitDate, AuditDate or
            // RevisionDate becomes DateTime.MinValue and a null ServiceTypeID becomes -1.
            // isNewVisit is false because the object came from a row, and that row is kept in
            // efVisitMaster.
            clsVisitMasterData retVal = new clsVisitMasterData
            {
                VisitID = orig.VisitID,
                OfficeID = orig.OfficeID,
                VisitSecondaryID = orig.VisitSecondaryID,
                VisitDate = orig.VisitDate ?? DateTime.MinValue,
                AuditDate = orig.AuditDate ?? DateTime.MinValue,
                Status = orig.Status,
                PatientID = orig.PatientID,
                AttendingProviderID = orig.AttendingProviderID,
                AdditionalProviderID = orig.AdditionalProviderID,
                RequestingProviderID = orig.RequestingProviderID,
                ResidentID = orig.ResidentID,
                PayorID = orig.PayorID,
                UserID = orig.UserID,
                ServiceTypeID = orig.ServiceTypeID ?? -1,
                SubServiceTypeID = orig.SubServiceTypeID,
                Notes = orig.Notes,
                Archive = orig.Archive,
                Deleted = orig.Deleted,
                ChildVisitID = orig.ChildVisitID,
                MetConsultRequirements = orig.MetConsultRequirements,
                MetIncidentToRequirements = orig.MetIncidentToRequirements,
                TeachingCode = orig.TeachingCode,
                SplitSharedCode = orig.SplitSharedCode,
                RVUFacility = orig.RVUFacility,
                EditedVisitID = orig.EditedVisitID,
                FeeConversionFactor = orig.FeeConversionFactor,
                AuditedDocumentID = orig.AuditedDocumentID,
                ADUserSID = orig.ADUserSID,
                ReviewerName = orig.ReviewerName,
                OriginalReviewerName = orig.OriginalReviewerName,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
                isNewVisit = false,
                efVisitMaster = orig,
            };

            // Casting through dynamic makes the conversion be chosen at run time from the
            // navigation property's actual type, so one line serves both the server and the SQLite
            // row types through each data class's explicit operators.
            retVal.Patient = (clsPatientData)(dynamic)orig.Patients;
            retVal.AttendingProvider = (clsAttendingProviderData)(dynamic)orig.ProvidersAttending;
            retVal.AdditionalProvider = (clsAttendingProviderData)(dynamic)orig.AdditionalProvider;
            retVal.RequestingProvider = (clsProvidersRequestingData)(dynamic)orig.ProvidersRequesting;
            retVal.Resident = (clsResidentsData)(dynamic)orig.Residents;
            retVal.Payor = (clsPayorsData)(dynamic)orig.Payors;
            retVal.User = (clsUsersData)(dynamic)orig.Users;
            retVal.Office = (clsOfficesData)(dynamic)orig.Offices;
            retVal.AuditedDocument = (clsDocumentsData)(dynamic)orig.Documents;
            retVal.Final = (clsVisitFinalData)(dynamic)orig.VisitFinal;
            retVal.CMSDecision = (clsVisitCMSDecisionData)(dynamic)orig.VisitCMSDecision;
            retVal.TrailblazerDecision = (clsVisitTrailblazerDecisionData)(dynamic)orig.VisitTrailblazerDecision;
            retVal.AMADecision = (clsVisitAMADecisionData)(dynamic)orig.VisitAMADecision;
            retVal.HistoryLevels = (clsVisitHistoryLevelsData)(dynamic)orig.VisitHistoryLevels;
            retVal.HistoryUnobtainable = (clsVisitHistoryUnobtainableData)(dynamic)orig.VisitHistoryUnobtainable;
            // Each row set becomes a new list; a null collection yields an empty list through
            // Rows, and each element is converted by the operator that matches its runtime type.
            retVal.History = Rows(orig.VisitHistory).Select(o => (clsVisitHistoryData)o).ToList();
            retVal.ExamElements = Rows(orig.VisitExamElements).Select(o => (clsVisitExamElementsData)o).ToList();
            retVal.OtherQuestion = Rows(orig.VisitOtherQuestions).Select(o => (clsVisitOtherQuestionsData)o).ToList();
            retVal.MedicalNecessity = Rows(orig.VisitMedicalNecessity).Select(o => (clsVisitMedicalNecessityData)o).ToList();
            retVal.Procedures = Rows(orig.VisitProcedures).Select(o => (clsVisitProceduresData)o).ToList();
            retVal.NoteMacros = Rows(orig.NoteMacros).Select(o => (clsNoteMacrosData)o).ToList();

            if (withChild && orig.ChildVisit != null)
            {
                // The child goes through the same mapping, and ParentVisit is set afterwards so
                // the child can reach the visit that read it.
                retVal.ChildVisit = From((iVisitMaster)orig.ChildVisit, false);
                retVal.ChildVisit.ParentVisit = retVal;
            }
            return retVal;
        }

        /// <summary>
        /// Treats a missing collection as empty and yields the elements of either model's typed
        /// collection as dynamic, so the callers' casts bind at run time.
        /// </summary>
        private static IEnumerable<dynamic> Rows(object collection)
        {
            return collection == null ? Enumerable.Empty<dynamic>() : ((IEnumerable)collection).Cast<dynamic>();
        }
        #endregion

        #region Copy to the database
        /// <summary>
        /// True when the visit's own fields (not its linked records) equal the stored row's.
        /// </summary>
        public static bool surfaceDataMatches(clsVisitMasterData data, iVisitMaster row)
        {
            if (data == null || row == null)
            {
                // Two nulls match; one null against a value does not.
                return data == null && row == null;
            }
            // Dates and ServiceTypeID are compared after the same null-to-sentinel mapping From
            // uses, so a stored null equals an in-memory MinValue or -1. VisitSecondaryID,
            // ADUserSID, Revision and RevisionDate take no part, so a change to only those does
            // not raise the revision.
            return data.VisitID == row.VisitID
                && data.OfficeID == row.OfficeID
                && data.VisitDate == (row.VisitDate ?? DateTime.MinValue)
                && data.AuditDate == (row.AuditDate ?? DateTime.MinValue)
                && data.Status == row.Status
                && data.PatientID == row.PatientID
                && data.AttendingProviderID == row.AttendingProviderID
                && data.AdditionalProviderID == row.AdditionalProviderID
                && data.RequestingProviderID == row.RequestingProviderID
                && data.ResidentID == row.ResidentID
                && data.PayorID == row.PayorID
                && data.UserID == row.UserID
                && data.ServiceTypeID == (row.ServiceTypeID ?? -1)
                && data.SubServiceTypeID == row.SubServiceTypeID
                && data.Notes == row.Notes
                && data.Archive == row.Archive
                && data.Deleted == row.Deleted
                && data.ChildVisitID == row.ChildVisitID
                && data.MetConsultRequirements == row.MetConsultRequirements
                && data.MetIncidentToRequirements == row.MetIncidentToRequirements
                && data.TeachingCode == row.TeachingCode
                && data.SplitSharedCode == row.SplitSharedCode
                && data.RVUFacility == row.RVUFacility
                && data.EditedVisitID == row.EditedVisitID
                && data.FeeConversionFactor == row.FeeConversionFactor
                && data.AuditedDocumentID == row.AuditedDocumentID
                && data.ReviewerName == row.ReviewerName
                && data.OriginalReviewerName == row.OriginalReviewerName;
        }

        /// <summary>
        /// Writes the visit and its sections into dest (a server or SQLite VisitMaster; with a null
        /// dest the row is looked up by VisitID, or a new unattached one is made). copyUsers also
        /// writes the user row, copyManagementData the patient, provider, resident and payor rows.
        /// isNewVisit skips looking for stored section rows: every section is written as new. The
        /// revision goes up by one when the visit's fields changed or it was never saved; the child
        /// visit is written the same way.
        /// </summary>
        public static iVisitMaster CopyProperties(clsVisitMasterData orig, object dest, DbContext ef_Office, bool isOfficeServer, bool copyUsers, bool copyManagementData, bool isNewVisit = false)
        {
            if (orig == null)
            {
                return null;
            }
            // With no dest for a visit that is not new, the stored row is looked up by VisitID in
            // the chosen model; ef_Office must then be that model's context, or the cast throws.
            if (dest == null && !isNewVisit)
            {
                if (isOfficeServer)
                {
                    dest = ((OfficeServer.efOffice)ef_Office).VisitMaster.Where(o => o.VisitID == orig.VisitID).FirstOrDefault();
                }
                else
                {
                    dest = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).VisitMaster.Where(o => o.VisitID == orig.VisitID).FirstOrDefault();
                }
            }
            if (dest == null)
            {
                // Still nothing (a new visit, or no stored row): a fresh row of the chosen model
                // is made; this method adds it to no set.
                dest = isOfficeServer ? (object)new OfficeServer.VisitMaster() : new OfficeServerSqlite.VisitMaster();
            }
            iVisitMaster target = (iVisitMaster)dest;

            // The check runs before any field is written, so it compares the visit with the row as
            // it was. Example: a visit read with Revision 2 and its Notes edited gives 3 and a new
            // timestamp; unchanged it stays at 2; a visit at Revision 0 gets 1. A freshly made row
            // has a null VisitID, so against it only Revision 0 raises the count.
            DateTime revDate = orig.RevisionDate;
            int revision = orig.Revision;
            if ((!surfaceDataMatches(orig, target) && target.VisitID != null) || (revision == 0))
            {
                revision += 1;
                revDate = AuditTrail.GetTimeStamp(false);
            }

            // Kept for the section copies below, which write it into every section row.
            string visitID = orig.VisitID;
            target.VisitID = visitID;
            target.OfficeID = orig.OfficeID;
            // MinValue and -1 go back to null, the reverse of From.
            target.VisitDate = orig.VisitDate == DateTime.MinValue ? null : (DateTime?)orig.VisitDate;
            target.AuditDate = orig.AuditDate == DateTime.MinValue ? null : (DateTime?)orig.AuditDate;
            target.Status = orig.Status;
            // A linked object's id wins over the plain id field, so setting Patient without
            // PatientID still stores the right key.
            target.PatientID = orig.Patient?.PatientID ?? orig.PatientID;
            target.AttendingProviderID = orig.AttendingProvider?.ProviderID ?? orig.AttendingProviderID;
            target.AdditionalProviderID = orig.AdditionalProvider?.ProviderID ?? orig.AdditionalProviderID;
            target.RequestingProviderID = orig.RequestingProvider?.ProviderID ?? orig.RequestingProviderID;
            target.ResidentID = orig.Resident?.ResidentID ?? orig.ResidentID;
            target.PayorID = orig.Payor?.PayorID ?? orig.PayorID;
            target.UserID = orig.UserID;
            target.ServiceTypeID = orig.ServiceTypeID == -1 ? null : (int?)orig.ServiceTypeID;
            target.SubServiceTypeID = orig.SubServiceTypeID;
            target.Notes = orig.Notes;
            target.Archive = orig.Archive;
            target.Deleted = orig.Deleted;
            target.ChildVisitID = orig.ChildVisit?.VisitID ?? orig.ChildVisitID;
            target.MetConsultRequirements = orig.MetConsultRequirements;
            target.MetIncidentToRequirements = orig.MetIncidentToRequirements;
            target.TeachingCode = orig.TeachingCode;
            target.SplitSharedCode = orig.SplitSharedCode;
            target.RVUFacility = orig.RVUFacility;
            target.EditedVisitID = orig.EditedVisitID;
            target.FeeConversionFactor = orig.FeeConversionFactor;
            target.AuditedDocumentID = orig.AuditedDocument?.DocumentID ?? orig.AuditedDocumentID;
            target.ADUserSID = orig.ADUserSID;
            target.ReviewerName = orig.ReviewerName;
            target.OriginalReviewerName = orig.OriginalReviewerName;
            target.Revision = revision;
            target.RevisionDate = revDate == DateTime.MinValue ? null : (DateTime?)revDate;
            // The revision and its date are written back so the caller's object matches the row.
            orig.Revision = revision;
            orig.RevisionDate = revDate;

            if (copyUsers && orig.User != null)
            {
                // Linked rows are built by their own CopyProperties with a null dest; a null link
                // on orig is skipped and leaves the row's link as it was.
                target.Users = clsUsersData.CopyProperties(orig.User, null, ef_Office, isOfficeServer);
            }
            if (copyManagementData)
            {
                if (orig.Patient != null) target.Patients = clsPatientData.CopyProperties(orig.Patient, null, ef_Office, isOfficeServer);
                if (orig.AttendingProvider != null) target.ProvidersAttending = clsAttendingProviderData.CopyProperties(orig.AttendingProvider, null, ef_Office, isOfficeServer);
                if (orig.AdditionalProvider != null) target.AdditionalProvider = clsAttendingProviderData.CopyProperties(orig.AdditionalProvider, null, ef_Office, isOfficeServer);
                if (orig.RequestingProvider != null) target.ProvidersRequesting = clsProvidersRequestingData.CopyProperties(orig.RequestingProvider, null, ef_Office, isOfficeServer);
                if (orig.Resident != null) target.Residents = clsResidentsData.CopyProperties(orig.Resident, null, ef_Office, isOfficeServer);
                if (orig.Payor != null) target.Payors = clsPayorsData.CopyProperties(orig.Payor, null, ef_Office, isOfficeServer);
            }

            // One-to-one sections: the stored row is updated in place, or made when missing.
            if (orig.Final != null)
                target.VisitFinal = clsVisitFinalData.CopyProperties(orig.Final, isNewVisit ? null : target.VisitFinal, ef_Office, visitID, isOfficeServer);
            // With isNewVisit each section gets a null dest, so no stored section row is reused.
            if (orig.CMSDecision != null)
                target.VisitCMSDecision = clsVisitCMSDecisionData.CopyProperties(orig.CMSDecision, isNewVisit ? null : target.VisitCMSDecision, ef_Office, visitID, isOfficeServer);
            if (orig.TrailblazerDecision != null)
                target.VisitTrailblazerDecision = clsVisitTrailblazerDecisionData.CopyProperties(orig.TrailblazerDecision, isNewVisit ? null : target.VisitTrailblazerDecision, visitID, isOfficeServer);
            if (orig.AMADecision != null)
                target.VisitAMADecision = clsVisitAMADecisionData.CopyProperties(orig.AMADecision, isNewVisit ? null : target.VisitAMADecision, ef_Office, visitID, isOfficeServer);
            if (orig.HistoryUnobtainable != null)
                target.VisitHistoryUnobtainable = clsVisitHistoryUnobtainableData.CopyProperties(orig.HistoryUnobtainable, isNewVisit ? null : target.VisitHistoryUnobtainable, visitID, isOfficeServer);
            // History levels reuse the attached row even for a new visit and get a fresh row of
            // the chosen model only when none is attached.
            if (orig.HistoryLevels != null)
                target.VisitHistoryLevels = clsVisitHistoryLevelsData.CopyProperties(orig.HistoryLevels, target.VisitHistoryLevels ?? NewRow(isOfficeServer, "VisitHistoryLevels"), visitID);

            // Row sets: the stored rows are replaced by the visit's.
            ReplaceRows(target.VisitHistory, ef_Office, orig.History.Select(o => (object)clsVisitHistoryData.CopyProperties(o, NewRow(isOfficeServer, "VisitHistory"), visitID)));
            ReplaceRows(target.VisitExamElements, ef_Office, orig.ExamElements.Select(o => (object)clsVisitExamElementsData.CopyProperties(o, NewRow(isOfficeServer, "VisitExamElements"), visitID)));
            // These two sections pass a null dest together with isOfficeServer, so their own
            // CopyProperties decides the row.
            ReplaceRows(target.VisitOtherQuestions, ef_Office, orig.OtherQuestion.Select(o => (object)clsVisitOtherQuestionsData.CopyProperties(o, null, visitID, isOfficeServer)));
            ReplaceRows(target.VisitMedicalNecessity, ef_Office, orig.MedicalNecessity.Select(o => (object)clsVisitMedicalNecessityData.CopyProperties(o, null, visitID, isOfficeServer)));
            ReplaceRows(target.VisitProcedures, ef_Office, orig.Procedures.Select(o => (object)clsVisitProceduresData.CopyProperties(o, NewRow(isOfficeServer, "VisitProcedures"), ef_Office, visitID, isOfficeServer)));
            // Note macros are the office's rows: the visit links to them and owns none.
            dynamic macros = target.NoteMacros;
            // Clearing drops only the links; the macro rows stay. Each macro is then found by
            // NoteMacroID in the context's set of the chosen model, using NewRow just to get the
            // entity type; ids not found, and every id when ef_Office is null, are left out.
            macros.Clear();
            foreach (object macro in orig.NoteMacros.Select(o => ef_Office?.Set(NewRow(isOfficeServer, "NoteMacros").GetType()).Find(o.NoteMacroID)).Where(o => o != null).ToList())
                macros.Add((dynamic)macro);

            if (orig.ChildVisit != null)
            {
                // The child goes through this same path with the same flags; with isNewVisit its
                // stored row is not reused.
                target.ChildVisit = CopyProperties(orig.ChildVisit, isNewVisit ? null : target.ChildVisit, ef_Office, isOfficeServer, copyUsers, copyManagementData, isNewVisit);
            }
            // Cleared once the copy is made, whether or not the context is saved afterwards.
            orig.isNewVisit = false;
            return target;
        }

        private static object NewRow(bool isOfficeServer, string entity)
        {
            // The entity name must match a type in that model's namespace; otherwise GetType
            // returns null and Activator.CreateInstance throws.
            Type type = isOfficeServer ? typeof(OfficeServer.efOffice).Assembly.GetType("OfficeServer." + entity) : typeof(OfficeServerSqlite.efOfficeSqlite).Assembly.GetType("OfficeServerSqlite." + entity);
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Empties a navigation collection (stored rows are marked deleted) and fills it with rows.
        /// </summary>
        private static void ReplaceRows(object collection, DbContext ef_Office, IEnumerable<object> rows)
        {
            dynamic set = collection;
            // The collection is copied to a list first so removing does not change the sequence
            // being enumerated. Rows the context tracks are marked Deleted so saving removes them
            // from the table and not only from the relationship; untracked rows, and all rows when
            // ef_Office is null, are just dropped from the collection.
            foreach (object old in ((IEnumerable)collection).Cast<object>().ToList())
            {
                set.Remove((dynamic)old);
                if (ef_Office != null && ef_Office.Entry(old).State != EntityState.Detached)
                {
                    ef_Office.Entry(old).State = EntityState.Deleted;
                }
            }
            // rows is enumerated only here, after the old rows are gone, so the copy lambdas of
            // the caller run at this point.
            foreach (object row in rows.ToList())
            {
                set.Add((dynamic)row);
            }
        }
        #endregion
    }
}
