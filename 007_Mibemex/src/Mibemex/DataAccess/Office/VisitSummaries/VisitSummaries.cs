/*
 * Wraps a clsVisitSummaries built around its own clsOffice and forwards every public member to it:
 * three lookup dictionaries, the InvalidTPFound flag, a DataTable query over offices and dates, a
 * per-visit object query and ClearData. The wrapper keeps no data of its own beyond these two
 * paired instances. The other classes are plain data holders. VisitSummariesObjects gathers one
 * visit's fields with nested Report* objects for the patient, providers, payor, user, final
 * coding, AMA levels and procedures. VisitSummaryObject bundles raw visit rows with office records
 * and a date range.
 */
using Mibemex;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries
{

    public class VisitSummaries
    {
        clsOffice _cls_Office;
        /// <summary>
        /// Built in the constructor from _cls_Office, so the two objects stay paired for the
        /// wrapper's lifetime; every public member below delegates to this instance.
        /// </summary>
        clsVisitSummaries _cls_VisitSummaries;

        /// <summary>
        /// Gets a value indicating whether [invalid tp found].
        /// </summary>
        /// <value><c>true</c> if [invalid tp found]; otherwise, <c>false</c>.</value>
        public bool IsInvalidTPFound
        {
            // The null-conditional access plus ?? false makes the getter return false instead of
            // throwing if the inner object is missing.
            get { return _cls_VisitSummaries?.InvalidTPFound ?? false; }
        }

        /// <summary>
        /// The order matters: clsOffice must exist first because it is handed to the
        /// clsVisitSummaries constructor.
        /// </summary>
        public VisitSummaries()
        {
            _cls_Office = new clsOffice();
            _cls_VisitSummaries = new clsVisitSummaries(_cls_Office);
        }

        /// <summary>
        /// Gets or sets the Active Directory user lookup.
        /// </summary>
        /// <value>The Active Directory user lookup.</value>
        public Dictionary<string, string> ADUserLookup
        {
            // Getter and setter pass straight through, so the wrapper holds no dictionary itself;
            // assigning here replaces the inner object's lookup.
            get { return _cls_VisitSummaries.ADUserLookup; }
            set { _cls_VisitSummaries.ADUserLookup = value; }
        }

        /// <summary>
        /// Gets or sets the office lookup.
        /// </summary>
        /// <value>The office lookup.</value>
        public Dictionary<string, string> OfficeLookup
        {
            get { return _cls_VisitSummaries.OfficeLookup; }
            set { _cls_VisitSummaries.OfficeLookup = value; }
        }

        /// <summary>
        /// Gets or sets the speciality lookup.
        /// </summary>
        /// <value>The speciality lookup.</value>
        public Dictionary<string, string> SpecialtyLookup
        {
            get { return _cls_VisitSummaries.SpecialtyLookup; }
            set { _cls_VisitSummaries.SpecialtyLookup = value; }
        }

        /// <summary>
        /// All arguments, including the defaults (visit-date mode on, open dates, no passed visit,
        /// no transaction, deleted and archived off), go to the inner call unchanged and in the
        /// same order.
        /// </summary>
        public DataTable GetVisitSummaries(IEnumerable<string> OfficeIDs, bool isVisitDate = true, System.DateTime? dtBegin = default(System.DateTime?), System.DateTime? dtEnd = default(System.DateTime?), Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData passedVisit = null, Transaction trans = null, bool deleted = false, bool archived = false)
        {
            return _cls_VisitSummaries.GetVisitSummaries(OfficeIDs, isVisitDate, dtBegin, dtEnd, passedVisit, trans, deleted, archived);
        }

        /// <summary>
        /// No check is made on VisitID here; what a null or unknown ID yields depends entirely on
        /// the inner call.
        /// </summary>
        public VisitSummariesObjects GetVisitSummariesObject(string VisitID)
        {
            return _cls_VisitSummaries.GetVisitSummariesObject(VisitID);
        }
        public void ClearData()
        {
            // The null-conditional call makes this a no-op rather than an exception if the inner
            // object is absent.
            _cls_VisitSummaries?.ClearData();
        }
    }

    #region classes

    /// <summary>
    /// Groups a set of visit DataRows with the office records and date range they were selected
    /// for, plus two boolean display options.
    /// </summary>
    public class VisitSummaryObject
    {
        public List<DataRow> visits;
        public System.Collections.Generic.List<Mibemex.DataAccess.Office.Office.clsOfficesData> offices;
        public DateTime fromDate;
        public DateTime toDate;
        public bool blnUserOtherServices;
        public bool blnDisplayPageNumbers;
    }


    /// <summary>
    /// Per-visit record. VisitSecondaryID is its only property; the rest are public fields, so
    /// value fields such as Revision and the accuracy counts read 0 until something assigns them.
    /// </summary>
    public class VisitSummariesObjects
    {
        public string VisitID;
        public string OfficeID;
        public int VisitSecondaryID { get; set; }
        public DateTime? VisitDate;
        public DateTime? AuditDate;
        public DateTime? RevisionDate;
        public string Status;
        public int? ServiceType;
        public int? SubServiceType;
        public int Revision;
        public string TP;
        public bool? IT;
        public string Notes;
        /// <summary>
        /// Both macro collections start null, so readers must check before enumerating either one.
        /// </summary>
        public IQueryable<OfficeServer.NoteMacros> NoteMacros = null;
        public List<OfficeServer.NoteMacros> MacroList = null;


        public string ChildVisitID;
        public string ParentVisitID;
        // Visit Patient
        public string PatientID;
        public ReportPatient Patient;
        // Visit Attending Provider
        public string AttendingProviderID;
        public ReportAttendingProvider AttendingProvider;
        // Visit Additional Provider
        public string AdditionalProviderID;
        /// <summary>
        /// Reuses the attending-provider shape, so the additional provider also carries a
        /// SpecialtyID.
        /// </summary>
        public ReportAttendingProvider AdditionalProvider;
        // Visit Requesting Provider
        public string RequestingProviderID;
        public ReportRequestingProvider RequestingProvider;
        // Visit Resident Provider
        public string ResidentID;
        public ReportResident Resident;
        // Visit Payor
        public string PayorID;
        public ReportPayor Payor;
        // Visit User
        public string UserID;
        public ReportUser User;
        public string ADUserSID;

        public string ReviewerName;
        public string OriginalReviewerName;
        public ReportVisitFinal VisitFinal;

        #region New columns
        public ReportAMALevels AMALevels;
        /// <summary>
        /// Starts null, like the macro collections; an unfilled visit has no procedure sequence at
        /// all, not an empty one.
        /// </summary>
        public IQueryable<ReportProcedure> Procedures = null;
        public double FeeConversionFactor;
        public string FeeScheduleID;
        public string FeeScheduleName;
        public string AuditedDocumentID;
        public string AuditedDocumentName;

        public string SplitSharedCode;
        public byte[] Risks;
        #endregion
        public Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData VisitMasterObject;
        public Mibemex.DataAccess.Office.Document.clsDocumentsData AuditedDocument;

        /// <summary>
        /// Accurate/total pairs for diagnoses, procedures and modifiers; each stays 0 until set, so
        /// a total of 0 can mean either none or not computed.
        /// </summary>
        public int DiagnosisAccurate;
        public int DiagnosisTotal;
        public int ProcedureAccurate;
        public int ProcedureTotal;
        public int ModifierAccurate;
        public int ModifierTotal;
    }

    public class ReportPatient
    {
        public string PatientID;
        public string FirstName;
        public string LastName;
        public string DOB;
        public string Gender;
    }
    public class ReportAttendingProvider
    {
        public string ProviderID;
        public string FirstName;
        public string LastName;
        public string SpecialtyID;
    }

    public class ReportRequestingProvider
    {
        public string ProviderID;
        public string FirstName;
        public string LastName;
    }

    public class ReportResident
    {
        public string ResidentID;
        public string FirstName;
        public string LastName;
    }

    public class ReportPayor
    {
        public string PayorID;
        public string PayorName;
    }

    public class ReportUser
    {
        public string UserID;
        public string FirstName;
        public string LastName;
    }
    #region New Classes
    /// <summary>
    /// Final coding for a visit. HistoryTypeID is a non-nullable int while ExamTypeID and
    /// DecisionTypeID are nullable, so an unset history type reads as 0 rather than null.
    /// </summary>
    public class ReportVisitFinal
    {
        public string FeeScheduleID;
        public string ProviderCode;
        public string UserCode;
        public string ProviderModifiers;
        public string UserModifiers;
        public string Variance;
        public int? HistoryLevel;
        public int? ExamLevel;
        public int? DecisionLevel;

        public int HistoryTypeID;
        public int? ExamTypeID;
        public int? DecisionTypeID;

        public bool DC;
    }
    /// <summary>
    /// Implements iBaseVisitProcedure so it can travel where visit procedures are expected;
    /// Diagnoses holds the diagnosis rows attached to this procedure.
    /// </summary>
    public class ReportProcedure : Mibemex.DataAccess.Office.VisitProcedures.iBaseVisitProcedure
    {
        public bool Provider { get; set; }
        public int Ordinal { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string modifier { get; set; }
        public decimal fee { get; set; }
        public decimal RVU { get; set; }
        public int Units { get; set; }
        public bool SingleProcedure { get; set; }

        public IEnumerable<ReportDiagnosis> Diagnoses { get; set; }
    }
    /// <summary>
    /// Implements iBaseVisitDiagnosis and carries the ProcedureCode next to its own code and
    /// ordinals, so a flat list of these rows can still be regrouped by procedure.
    /// </summary>
    public class ReportDiagnosis : Mibemex.DataAccess.Office.VisitDiagnosis.iBaseVisitDiagnosis
    {
        public bool Provider { get; set; }

        public int Ordinal { get; set; }
        public string ProcedureCode { get; set; }

        public string DiagnosisCode { get; set; }
        public string DiagnosisDescription { get; set; }
        public int Version { get; set; }
        public int DiagnosisOrdinal { get; set; }
    }
    

    /// <summary>
    /// Each level is a nullable byte, so null marks a level that was never set, distinct from a
    /// stored 0.
    /// </summary>
    public class ReportAMALevels
    {
       public byte? ProblemLevel { get; set; }
        public byte? DataLevel { get; set; }
        public byte? RiskLevel { get; set; }
    }
    #endregion


    #endregion
}
