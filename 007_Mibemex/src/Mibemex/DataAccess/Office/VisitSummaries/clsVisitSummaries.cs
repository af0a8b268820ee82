/*
 * Builds a DataTable of visit summaries from VisitMaster entities and serializes note macros to
 * XML. FillVisitSummariesDataTable writes one row for each visit that has a VisitFinal record. It
 * turns stored levels into text, builds service-type paths and reads names and codes from the
 * related records. It passes procedures and diagnoses to VisitCalculations for XML, accuracy
 * counts, fees and RVUs, then derives the variance and points. The constructor takes the office
 * object and prepares the entity context and the transaction options. Callers may fill
 * ADUserLookup before a fill so reviewer names can be resolved from a SID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using System.Transactions;
using System.Xml.Linq;

using Mibemex.DataAccess;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Residents;
using OfficeServer;
using System.Linq.Expressions;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.PointPreferences;
namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        private object QueueLock = new object();
        private clsOffice cls_Office;

        /// <summary>
        /// Maps an AD user SID to a display name. FillVisitSummariesDataTable reads it only for a
        /// visit that has no linked Users record, and skips it when it is null.
        /// </summary>
        public Dictionary<string, string> ADUserLookup;
        public Dictionary<string, string> OfficeLookup;
        public Dictionary<string, string> SpecialtyLookup;
        /// <summary>
        /// Entity context obtained once in the constructor through cls_Office.GetEntity(false).
        /// </summary>
        private efOffice globef_Office;
        private TransactionOptions transactionOptions;
        public bool InvalidTPFound;
        /// <summary>
        /// Static, so every instance of the class in the process shares one table.
        /// </summary>
        private static DataTable dtVisitSummaries;
        private Dictionary<string, Dictionary<string, string>> pointsLookup;
        /// <summary>
        /// Marked volatile so that a write on one thread is seen by reads on other threads without
        /// taking a lock.
        /// </summary>
        private volatile bool QueryFinished;
        private Queue<VisitSummariesObjects> qVisitSummaries;


        /// <summary>
        /// The office object must be ready to hand out an entity context when the constructor runs,
        /// because GetEntity is called right away. The timeout is copied from the shared
        /// "TransactionOptions" setting. The isolation is set to ReadUncommitted, so work run under
        /// these options can read rows that other transactions have not yet committed.
        /// </summary>
        public clsVisitSummaries(clsOffice _Office)
        {
            cls_Office = _Office;
            globef_Office = cls_Office.GetEntity(false);
            transactionOptions = new TransactionOptions();
            transactionOptions.Timeout = Mibemex.MibemexVariables.GetData<TransactionOptions>("TransactionOptions").Timeout;
            transactionOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted;
        }

        /// <summary>
        /// Matches an ampersand that does not begin amp;, quot;, apos;, gt; or lt;. Existing named
        /// entities are kept and bare ampersands are escaped, so "A &amp; B &amp;amp; C" becomes "A
        /// &amp;amp; B &amp;amp; C". A numeric reference such as "&amp;#38;" is not in the list, so
        /// its ampersand is escaped as well.
        /// </summary>
        static Regex ampersReg = new Regex("&(?!(amp;)|(quot;)|(apos;)|(gt;)|(lt;))", RegexOptions.Compiled);

        /// <summary>
        /// Regex.Replace throws ArgumentNullException on null input, so a null macro name or body
        /// stops makeXML. A "]]>" in the text is split across two CDATA sections, so it cannot end
        /// the one makeXML opens.
        /// </summary>
        private static string escapeForXML(string input)
        {
            return ampersReg.Replace(input, "&amp;").Replace("]]>", "]]]]><![CDATA[>");
        }

        /// <summary>
        /// Writes one row element per macro inside a single table element, so an empty list gives
        /// "&lt;table&gt;&lt;/table&gt;". The ID and type are written as plain element text. The
        /// name and contents go through escapeForXML and are wrapped in CDATA, so text read back
        /// from those elements keeps the "&amp;amp;" that the regex inserted.
        /// </summary>
        public static string makeXML(List<OfficeServer.NoteMacros> irdoc)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table>");

            foreach (OfficeServer.NoteMacros doc in irdoc)
            {
                sb.Append("<row>" + "<NoteMacroID>" + doc.NoteMacroID + "</NoteMacroID>" +
                    "<macroType>" + doc.MacroTypeID.ToString() +
                    "</macroType>" + "<macroName>" + "<![CDATA[" +
                    escapeForXML(doc.MacroName) + "]]>" + "</macroName>" +
                    "<macroContents>" + "<![CDATA[" +
                    escapeForXML(doc.MacroContents) + "]]>" +
                    "</macroContents>" + "</row>");
            }

            sb.Append("</table>");

            return sb.ToString();
        }
        /// <summary>
        /// Has the same layout and escaping as the overload for OfficeServer.NoteMacros, but reads
        /// clsNoteMacrosData. Both overloads give the same XML shape for the same field values.
        /// </summary>
        public static string makeXML(List<clsNoteMacrosData> irdoc)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table>");

            foreach (clsNoteMacrosData doc in irdoc)
            {
                sb.Append("<row>" + "<NoteMacroID>" + doc.NoteMacroID + "</NoteMacroID>" +
                    "<macroType>" + doc.MacroTypeID.ToString() +
                    "</macroType>" + "<macroName>" + "<![CDATA[" +
                    escapeForXML(doc.MacroName) + "]]>" + "</macroName>" +
                    "<macroContents>" + "<![CDATA[" +
                    escapeForXML(doc.MacroContents) + "]]>" +
                    "</macroContents>" + "</row>");
            }

            sb.Append("</table>");

            return sb.ToString();
        }
        /// <summary>
        /// Builds the table in one pass over the list. A visit with a null VisitFinal gets no row,
        /// and a visit that passes the check gets every column it can fill. Columns whose source
        /// record is missing stay empty. The point preferences cache is local, so it lasts only for
        /// this call.
        /// </summary>
        private DataTable FillVisitSummariesDataTable(List<OfficeServer.VisitMaster> lst)
        {
            // The keys are the stored history level turned into text. "", "-1" and "0" map to
            // empty text, so a level that is unset or zero shows blank.
            Hashtable htHistory = new Hashtable();
            htHistory.Add("1", "Focused");
            htHistory.Add("2", "Expanded");
            htHistory.Add("3", "Detailed");
            htHistory.Add("4", "Comprehensive");
            htHistory.Add("", "");
            htHistory.Add("-1", "");
            htHistory.Add("0", "");

            // Has no blank or zero keys, unlike the history and decision tables. The exam lookup
            // below checks ContainsKey first, so a level not listed here gives no exam text. Level
            // 5 maps to "Focused", the same as level 1.
            Hashtable htExam = new Hashtable();
            htExam.Add("1", "Focused");
            htExam.Add("2", "Expanded");
            htExam.Add("3", "Detailed");
            htExam.Add("4", "Comprehensive");
            htExam.Add("5", "Focused");

            // Follows the same key scheme as the history table: levels 1 to 4 have labels, and "",
            // "-1" and "0" give empty text.
            Hashtable htDecision = new Hashtable();
            htDecision.Add("1", "Straightforward");
            htDecision.Add("2", "Low");
            htDecision.Add("3", "Moderate");
            htDecision.Add("4", "High");
            htDecision.Add("", "");
            htDecision.Add("-1", "");
            htDecision.Add("0", "");

            // Keyed by OfficeID. It holds null for an office without preferences, so that office
            // is not looked up again. ContainsKey tells a cached null apart from an office not yet
            // seen.
            var pointPreferencesByOffice = new Dictionary<string, clsPointPreferencesData>();

            // Rows are read and written by column name. "EntityObject" and "Data" hold the source
            // entity and its data-class form, so callers can reach the full visit from a row.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new DataColumn("Pat. ID", typeof(string)));
            dt.Columns.Add(new DataColumn("Visit Dt.", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("Audit Dt.", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("Patient", typeof(string)));
            dt.Columns.Add(new DataColumn("Payor", typeof(string)));
            dt.Columns.Add(new DataColumn("Fee Schedule", typeof(string)));
            dt.Columns.Add(new DataColumn("Stat", typeof(string)));
            dt.Columns.Add(new DataColumn("Service Type", typeof(string)));
            dt.Columns.Add(new DataColumn("SubService Type", typeof(string)));
            dt.Columns.Add(new DataColumn("History", typeof(string)));
            dt.Columns.Add(new DataColumn("Exam", typeof(string)));
            dt.Columns.Add(new DataColumn("Decision", typeof(string)));
            dt.Columns.Add(new DataColumn("Exam Type Id", typeof(string)));
            dt.Columns.Add(new DataColumn("ProviderID", typeof(string)));
            dt.Columns.Add(new DataColumn("Provider", typeof(string)));
            dt.Columns.Add(new DataColumn("Additional Provider ID", typeof(string)));
            dt.Columns.Add(new DataColumn("Additional Provider", typeof(string)));
            dt.Columns.Add(new DataColumn("SpecialtyID", typeof(string)));
            dt.Columns.Add(new DataColumn("Specialty", typeof(string)));
            dt.Columns.Add(new DataColumn("ReviewerID", typeof(string)));
            dt.Columns.Add(new DataColumn("Reviewer", typeof(string)));
            dt.Columns.Add(new DataColumn("Provider Code", typeof(string)));
            dt.Columns.Add(new DataColumn("TP", typeof(string)));
            dt.Columns.Add(new DataColumn("SplitShared", typeof(string)));
            dt.Columns.Add(new DataColumn("ResidentID", typeof(string)));
            dt.Columns.Add(new DataColumn("Resident", typeof(string)));
            dt.Columns.Add(new DataColumn("Reviewer Code", typeof(string)));
            dt.Columns.Add(new DataColumn("Var", typeof(string)));
            dt.Columns.Add(new DataColumn("Diff", typeof(float)));
            dt.Columns.Add(new DataColumn("ProviderFee", typeof(string)));
            dt.Columns.Add(new DataColumn("UserFee", typeof(string)));
            dt.Columns.Add(new DataColumn("ProviderRVU", typeof(string)));
            dt.Columns.Add(new DataColumn("UserRVU", typeof(string)));
            dt.Columns.Add(new DataColumn("DC", typeof(string)));
            dt.Columns.Add(new DataColumn("IT", typeof(string)));
            dt.Columns.Add(new DataColumn("RequestingProviderID", typeof(string)));
            dt.Columns.Add(new DataColumn("Requester", typeof(string)));
            dt.Columns.Add(new DataColumn("DOB", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("Notes", typeof(string)));
            dt.Columns.Add(new DataColumn("ChildVisitID", typeof(string)));
            dt.Columns.Add(new DataColumn("Procedures", typeof(XDocument)));
            dt.Columns.Add(new DataColumn("ProceduresTotal", typeof(int)));
            dt.Columns.Add(new DataColumn("ProceduresAccurate", typeof(int)));
            dt.Columns.Add(new DataColumn("Diagnosis", typeof(XDocument)));
            dt.Columns.Add(new DataColumn("DiagnosisTotal", typeof(int)));
            dt.Columns.Add(new DataColumn("DiagnosisAccurate", typeof(int)));
            dt.Columns.Add(new DataColumn("Provider Mod", typeof(string)));
            dt.Columns.Add(new DataColumn("Reviewer Mod", typeof(string)));
            dt.Columns.Add(new DataColumn("Reviewer Dx", typeof(string)));
            dt.Columns.Add(new DataColumn("Provider Dx", typeof(string)));
            dt.Columns.Add(new DataColumn("User Proc", typeof(string)));
            dt.Columns.Add(new DataColumn("Provider Proc", typeof(string)));
            dt.Columns.Add(new DataColumn("User Proc Mod", typeof(string)));
            dt.Columns.Add(new DataColumn("Provider Proc Mod", typeof(string)));
            dt.Columns.Add(new DataColumn("Office", typeof(string)));
            dt.Columns.Add(new DataColumn("OfficeID", typeof(string)));
            dt.Columns.Add(new DataColumn("Points", typeof(int)));
            dt.Columns.Add(new DataColumn("issuesAndRecommendations", typeof(string)));
            dt.Columns.Add(new DataColumn("VisitID", typeof(int)));
            dt.Columns.Add(new DataColumn("FeeConversionFactor", typeof(string)));

            dt.Columns.Add(new DataColumn("ServicetypeID", typeof(string)));
            dt.Columns.Add(new DataColumn("SubserviceTypeID", typeof(string)));

            dt.Columns.Add(new DataColumn("IsTransportingNeonate", typeof(string)));
            dt.Columns.Add(new DataColumn("PsycheTime", typeof(string)));
            dt.Columns.Add(new DataColumn("ProlongedFaceToFace", typeof(string)));
            dt.Columns.Add(new DataColumn("AuditedDocumentID", typeof(string)));
            dt.Columns.Add(new DataColumn("AuditedDocument", typeof(string)));
            dt.Columns.Add(new DataColumn("AuditedDocumentName", typeof(string)));
            dt.Columns.Add(new DataColumn("EntityObject", typeof(OfficeServer.VisitMaster))); //DataRows during loading, Entity objects for external users
            dt.Columns.Add(new DataColumn("Data", typeof(clsVisitMasterData)));//ObjectDataContainer for visitMaster
            dt.Columns.Add(new DataColumn("VisitMasterID", typeof(string)));

            dt.Columns.Add(new DataColumn("Revision Dt.", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("TimeTypeID", typeof(byte)));

            MibemexConfiguration mibemexConfiguration = new MibemexConfiguration();

            // An empty setting is treated as "false". bool.Parse accepts only "true" or "false",
            // ignoring case, and throws FormatException on other text. The parsed flag is passed
            // to GetFSTotals for each visit that has procedures.
            string UseOtherService = mibemexConfiguration.GetValue("UseOtherService", false);
            if (UseOtherService == "")
            {
                UseOtherService = "false";
            }
            bool useOtherService = bool.Parse(UseOtherService);

            // Read once for the whole list and passed to every VisitCalculations call.
            bool DXbyVisit = mibemexConfiguration.GetBool("DxByVisit", false);

            foreach (OfficeServer.VisitMaster visitMaster in lst)
            {
                // Visits without a VisitFinal record are skipped entirely: no row is added and no
                // other field of the visit is read.
                if (visitMaster.VisitFinal != null)
                {
                    // Links the child back to this visit before any row data is read, so code that
                    // later reaches the child through this entity can find its parent.
                    if (visitMaster.ChildVisit != null)
                    {
                        visitMaster.ChildVisit.ParentVisit = visitMaster;
                    }

                    DataRow dr = dt.NewRow();
                    dr["Data"] = (clsVisitMasterData)visitMaster;
                    dr["EntityObject"] = visitMaster;
                    dr["VisitID"] = visitMaster.VisitSecondaryID;
                    dr["VisitMasterID"] = visitMaster.VisitID;

                    dr["Pat. ID"] = visitMaster.Patients != null ? visitMaster.Patients.PatientID : "";
                    dr["Payor"] = visitMaster.Payors?.PayorName;
                    dr["Fee Schedule"] = visitMaster.VisitFinal.FeeSchedules?.FeeScheduleName;
                    // DateTime.MinValue is treated as having no date. "Revision Dt." takes
                    // RevisionDate when it is set, and otherwise falls back to the audit date
                    // under the same rule.
                    dr["Visit Dt."] = visitMaster.VisitDate == DateTime.MinValue ? null : visitMaster.VisitDate;
                    dr["Audit Dt."] = visitMaster.AuditDate == DateTime.MinValue ? null : visitMaster.AuditDate;
                    dr["Revision Dt."] = visitMaster.RevisionDate ?? (visitMaster.AuditDate == DateTime.MinValue ? null : visitMaster.AuditDate);

                    dr["FeeConversionFactor"] = visitMaster.FeeConversionFactor;

                    if (visitMaster.Patients != null)
                    {
                        string patient = GetNameText(visitMaster.Patients.LastName, visitMaster.Patients.FirstName);
                        if (patient.Length > 0)
                        {
                            dr["Patient"] = patient;
                        }
                    }
                    // Unlike the visit and audit dates, DOB is stored as DateTime.MinValue rather
                    // than left empty when there is no patient or the DOB text is empty.
                    dr["DOB"] = visitMaster.Patients != null ? (!String.IsNullOrEmpty(visitMaster.Patients.DOB) ? visitMaster.Patients.DOB.ToDateTime() : DateTime.MinValue) : DateTime.MinValue;

                    dr["AuditedDocumentID"] = visitMaster.AuditedDocumentID;
                    if (visitMaster.Documents != null)
                    {
                        dr["AuditedDocumentName"] = visitMaster.Documents.DocumentName;
                    }

                    // "Est" is chosen when Status converts to true through ToBoolean or contains
                    // "Est". Any other status is shown as "New".
                    if (visitMaster.Status.ToBoolean() || visitMaster.Status.Contains("Est"))
                    {
                        dr["Stat"] = "Est";
                    }
                    else
                    {
                        dr["Stat"] = "New";
                    }
                    String serviceType = "";
                    List<string> serviceTypeList = new List<string>();
                    // The service type is matched by ID and by a BeginDate to EndDate range that
                    // includes the visit date, with both ends inclusive. The first match is used.
                    // If ServiceTypeID is null, both "Service Type" and "TimeTypeID" are left
                    // unset.
                    if (visitMaster.ServiceTypeID != null)
                    {
                        IEnumerable<clsServiceTypesData> clsServiceTypesDataArray = Mibemex.MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes");
                        clsServiceTypesData sType = clsServiceTypesDataArray.Where(o =>
                            o.ServiceTypeID == visitMaster.ServiceTypeID.GetValueOrDefault()

                        && o.BeginDate <= visitMaster.VisitDate && o.EndDate >= visitMaster.VisitDate
                        ).FirstOrDefault();
                        if (sType != null)
                        {
                            dr["TimeTypeID"] = sType.TimeTypeID;
                            serviceTypeList.Add(sType.ServiceType);
                            clsServiceTypesData p = sType.Parent;

                            while (p != null)
                            {
                                serviceTypeList.Add(p.ServiceType);
                                p = p.Parent;
                            }
                            // The list is built from the matched type up through its parents, so
                            // it is reversed to put the top parent first. For example, a type "C"
                            // whose parent is "B", whose parent is "A", is collected as C, B, A
                            // and joined as "A - B - C".
                            serviceTypeList.Reverse();
                            serviceType = String.Join(" - ", serviceTypeList.ToArray());
                        }
                        else
                        {
                            // When the visit has a ServiceTypeID but no service type covers it on
                            // the visit date, TimeTypeID is 0 and the service type text is empty.
                            dr["TimeTypeID"] = 0;
                        }
                    }



                    dr["Service Type"] = serviceType;
                    // Every row gets "-1" here. The visit's own sub-service value is not read.
                    dr["SubserviceTypeID"] = "-1";

                    // A null level gives empty text. Otherwise the level's text is looked up in
                    // htHistory.
                    dr["History"] = visitMaster.VisitFinal.HistoryLevel == null ? "" : htHistory[visitMaster.VisitFinal.HistoryLevel.ToString()].ToString();
                    string exam;
                    if (visitMaster.VisitFinal.ExamLevel != null && htExam.ContainsKey(visitMaster.VisitFinal.ExamLevel.ToString()))
                    {
                        exam = htExam[visitMaster.VisitFinal.ExamLevel.ToString()].ToString();
                        // The exam type picks the suffix: types 12, 13 and 14 add " (95)" and
                        // every other type adds " (97)". For example, exam level 3 with exam type
                        // 13 gives "Detailed (95)", and level 1 with type 7 gives "Focused (97)".
                        switch (visitMaster.VisitFinal.ExamTypeID.ToString())
                        {
                            case "12":
                            case "13":
                            case "14":
                                exam += " (95)";
                                break;
                            default:
                                exam += " (97)";
                                break;
                        }
                    }
                    else
                    {
                        exam = "";
                    }
                    if (!String.IsNullOrEmpty(exam))
                    {
                        dr["Exam"] = exam;
                    }

                    // Uses the same null-to-empty rule as history, through htDecision. The column
                    // is written only when the text is not empty.
                    var decision = visitMaster.VisitFinal.DecisionLevel== null ? "" : htDecision[visitMaster.VisitFinal.DecisionLevel.ToString()].ToString();
                    if (!String.IsNullOrEmpty(decision))
                    {
                        dr["Decision"] = decision;
                    }

                    if (visitMaster.ProvidersAttending != null)
                    {
                        dr["ProviderID"] = visitMaster.ProvidersAttending.ProviderID;
                        string provider = GetNameText(visitMaster.ProvidersAttending.LastName, visitMaster.ProvidersAttending.FirstName);
                        if (provider.Length > 0)
                        {
                            dr["Provider"] = provider;
                        }
                        dr["SpecialtyID"] = visitMaster.ProvidersAttending.SpecialtyID;
                        if (visitMaster.ProvidersAttending.Specialties != null)
                        {
                            dr["Specialty"] = visitMaster.ProvidersAttending.Specialties.Specialty;
                        }
                    }
                    if (visitMaster.AdditionalProvider != null)
                    {
                        dr["Additional Provider ID"] = visitMaster.AdditionalProvider.ProviderID;
                        string additionalProvider = GetNameText(visitMaster.AdditionalProvider.LastName, visitMaster.AdditionalProvider.FirstName);
                        if (additionalProvider.Length > 0)
                        {
                            dr["Additional Provider"] = additionalProvider;
                        }

                    }
                    // The reviewer name is chosen in this order: the linked Users record, which
                    // also supplies ReviewerID; then the ADUserSID looked up in ADUserLookup; then
                    // the stored ReviewerName. A SID that is missing from the lookup, or a null
                    // lookup, falls through to ReviewerName.
                    if (visitMaster.Users != null)
                    {
                        dr["ReviewerID"] = visitMaster.Users.UserID;
                        string reviewer = GetNameText(visitMaster.Users.LastName, visitMaster.Users.FirstName);
                        if (reviewer.Length > 0)
                        {
                            dr["Reviewer"] = reviewer;
                        }

                    }
                    else if (!string.IsNullOrEmpty(visitMaster.ADUserSID))
                    {
                        string userName;
                        if (ADUserLookup != null && ADUserLookup.TryGetValue(visitMaster.ADUserSID, out userName))
                        {
                            dr["Reviewer"] = userName;
                        }
                        else
                        {
                            dr["Reviewer"] = visitMaster.ReviewerName;
                        }
                    }
                    else
                    {
                        dr["Reviewer"] = visitMaster.ReviewerName;
                    }



                    if (!string.IsNullOrEmpty(visitMaster.VisitFinal.ProviderCode))
                    {
                        dr["Provider Code"] = visitMaster.VisitFinal.ProviderCode;
                    }
                    if (visitMaster.TeachingCode != null)
                    {
                        dr["TP"] = visitMaster.TeachingCode;
                    }
                    if (!string.IsNullOrEmpty(visitMaster.SplitSharedCode))
                    {
                        dr["SplitShared"] = visitMaster.SplitSharedCode;
                    }
                    // ResidentID is written whenever a resident record is linked. The name is
                    // written only when GetNameText returns non-empty text.
                    if (visitMaster.Residents != null)
                    {
                        dr["ResidentID"] = visitMaster.Residents.ResidentID;
                    }
                    if (visitMaster.Residents != null)
                    {
                        string resident = GetNameText(visitMaster.Residents.LastName, visitMaster.Residents.FirstName);
                        if (resident.Length > 0)
                        {
                            dr["Resident"] = resident;
                        }
                    }
                    if (!string.IsNullOrEmpty(visitMaster.VisitFinal.UserCode))
                    {
                        dr["Reviewer Code"] = visitMaster.VisitFinal.UserCode;
                    }

                    // The variance comes from the stored value, or is derived from the reviewer
                    // and provider codes when none is stored. The same string is shown in "Var"
                    // and is passed to CalculatePoints.
                    string variance = ReadVariance(visitMaster.VisitFinal.Variance, visitMaster.VisitFinal.UserCode, visitMaster.VisitFinal.ProviderCode);

                    dr["Var"] = variance;

                    if (visitMaster.VisitFinal.isNeonatalTransport != null)
                    {
                        dr["IsTransportingNeonate"] = visitMaster.VisitFinal.isNeonatalTransport.ToString();
                    }
                    dr["PsycheTime"] = visitMaster.VisitFinal.PsychTime.ToString();
                    dr["ProlongedFaceToFace"] = visitMaster.VisitFinal.ProlongedTime.ToString();

                    // Only a true DC flag writes "-DC". Otherwise the column stays empty.
                    if (visitMaster.VisitFinal.DC)
                    { dr["DC"] = "-DC"; }

                    if (visitMaster.MetIncidentToRequirements != null)
                    {
                        dr["IT"] = visitMaster.MetIncidentToRequirements.ToString();
                    }
                    dr["Notes"] = visitMaster.Notes;

                    if (visitMaster.ChildVisitID != null)
                    {
                        dr["ChildVisitID"] = visitMaster.ChildVisitID;
                    }

                    // The diagnosis and procedure XML documents come back through out parameters
                    // and are stored even when the visit has no procedures.
                    VisitCalculations vc = new VisitCalculations(visitMaster.VisitProcedures, visitMaster.VisitDiagnosis, out XDocument xdcDiagnosis, out XDocument xdcProcedures, DXbyVisit);
                    dr["Diagnosis"] = xdcDiagnosis;
                    dr["Procedures"] = xdcProcedures;

                    // With no procedures, the diagnosis counts are also set to 0, whatever
                    // diagnoses exist. The zero fees and RVUs are formatted as currency and with
                    // up to five decimals, so the Diff step below can read them the same way as
                    // computed values.
                    if (visitMaster.VisitProcedures.Any())
                    {
                        dr["DiagnosisTotal"] = vc.DxTotal;
                        dr["DiagnosisAccurate"] = vc.DxAccurate;
                        dr["ProceduresTotal"] = vc.ProcedureTotal;
                        dr["ProceduresAccurate"] = vc.ProcedureAccurate;
                        FeeRVUData fsData = vc.GetFSTotals(useOtherService);
                        dr["ProviderFee"] = fsData.ProviderFee;
                        dr["UserFee"] = fsData.UserFee;
                        dr["ProviderRVU"] = fsData.ProviderRVU;
                        dr["UserRVU"] = fsData.UserRVU;

                    }
                    else
                    {
                        dr["DiagnosisTotal"] = 0;
                        dr["DiagnosisAccurate"] = 0;
                        dr["ProceduresTotal"] = 0;
                        dr["ProceduresAccurate"] = 0;
                        dr["ProviderFee"] = 0.0d.ToString("C");
                        dr["UserFee"] = 0.0d.ToString("C");
                        dr["ProviderRVU"] = 0.0d.ToString("0.#####");
                        dr["UserRVU"] = 0.0d.ToString("0.#####");
                    }

                    // DataTable column lookup by name falls back to a case-insensitive match, so
                    // "Exam Type ID" resolves to the "Exam Type Id" column.
                    dr["Exam Type ID"] = visitMaster.VisitFinal.ExamTypeID;

                    if (visitMaster.ProvidersRequesting != null)
                    {
                        string requester = GetNameText(visitMaster.ProvidersRequesting.LastName, visitMaster.ProvidersRequesting.FirstName);
                        if (requester.Length > 0)
                        {
                            dr["Requester"] = requester;
                        }
                    }

                    dr["RequestingProviderID"] = visitMaster.RequestingProviderID;

                    double diff = dr["ProviderFee"].ToString().Replace("$", "").ToDouble() - dr["UserFee"].ToString().Replace("$", "").ToDouble();
                    dr["Diff"] = diff.ToString("F");

                    dr["Office"] = visitMaster.Offices.Name;
                    dr["OfficeID"] = visitMaster.OfficeID;

                    // Writes the visit's note macros as the XML table that makeXML builds. The
                    // column stays empty when NoteMacros is null.
                    if (visitMaster.NoteMacros != null)
                    {
                        dr["issuesAndRecommendations"] = makeXML(visitMaster.NoteMacros.ToList());
                    }

                    // The first visit seen for an office decides its cached preferences for the
                    // rest of the list, and later visits of that office reuse them.
                    if (!pointPreferencesByOffice.ContainsKey(visitMaster.OfficeID))
                    {
                        if (visitMaster.Offices?.PointPreferences == null)
                        {
                            pointPreferencesByOffice[visitMaster.OfficeID] = null;
                        }
                        else
                        {
                            pointPreferencesByOffice[visitMaster.OfficeID] = (clsPointPreferencesData)visitMaster.Offices.PointPreferences;
                        }
                    }

                    // The points come from the office's cached preferences, which may be null,
                    // together with the visit and the variance computed above.
                    dr["Points"] = CalculatePoints(pointPreferencesByOffice[visitMaster.OfficeID], visitMaster, variance);

                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }




        /// <summary>
        /// A stored variance is returned unchanged. When it is null or empty, the result is "WC" if
        /// the two codes differ and "0" if they are equal, with two nulls counting as equal. For
        /// example, no variance with codes "99213" and "99214" gives "WC". The comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        private static string ReadVariance(string variance, string code1, string code2)
        {
            if (string.IsNullOrEmpty(variance))
            {
                if (code1 != code2)
                {
                    return "WC";
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                return variance;
            }
        }
    }
}
