/*
 * Builds the visit summary DataTable shown for a set of offices, either for a date range or for
 * one visit. For a range, GetVisitSummaries first loads per-office point preferences and the
 * expected visit count in parallel. It then starts a query task and a fill task that share one
 * CancellationTokenSource. The fill task consumes VisitSummariesObjects from qVisitSummaries under
 * QueueLock, watches QueryFinished, and turns each object into a row of dtVisitSummaries using the
 * shared pointsLookup. For a single visit, the visit and its child are read through the entity
 * context and handed to FillVisitSummariesDataTable.
 */
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.Service_Types;
using Mibemex.DataAccess.Provided.ServiceTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// Consumer side of the range load: adds one row per dequeued visit until
        /// ExpectedVisitCount rows exist, the queue is empty after QueryFinished, or cancellation
        /// is requested, so the table can end up with fewer rows than expected. Any exception
        /// cancels the shared token source, which lets the query task stop, and is then rethrown to
        /// the caller.
        /// </summary>
        private void FillVisitSummariesFromObjects(int ExpectedVisitCount, System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                // Reset at the start of each fill; it is set once any visit has a TP value longer
                // than two characters.
                InvalidTPFound = false;
                // processing lookups
                Stopwatch timer = new Stopwatch();
                timer.Start();

                // History levels 1 to 4 map to labels; a null or unknown level gives an empty
                // History cell.
                Dictionary<int, string> HistoryLookUp = new Dictionary<int, string>();
                HistoryLookUp.Add(1, "Focused");
                HistoryLookUp.Add(2, "Expanded");
                HistoryLookUp.Add(3, "Detailed");
                HistoryLookUp.Add(4, "Comprehensive");

                // Exam level 5 maps to the same label as level 1.
                Dictionary<int, string> ExamLookUp = new Dictionary<int, string>();
                ExamLookUp.Add(1, "Focused");
                ExamLookUp.Add(2, "Expanded");
                ExamLookUp.Add(3, "Detailed");
                ExamLookUp.Add(4, "Comprehensive");
                ExamLookUp.Add(5, "Focused");

                Dictionary<int, string> DecisionLookUp = new Dictionary<int, string>();
                DecisionLookUp.Add(1, "Straightforward");
                DecisionLookUp.Add(2, "Low");
                DecisionLookUp.Add(3, "Moderate");
                DecisionLookUp.Add(4, "High");

                timer.Stop();
                // Caches the possible points per office, so an office's preference dictionary is
                // read only once during this fill.
                Dictionary<string, int> possiblePointsLookup = new Dictionary<string, int>();

                Console.WriteLine("   --Adding lookups: " + timer.ElapsedMilliseconds.ToString("G") + " milliseconds");
                timer.Reset();

                // checks config file for OtherMethod (CMT)
                timer.Start();
                MibemexConfiguration cfg = new MibemexConfiguration();
                bool UseOther = cfg.GetBool("UseOtherService", false);
                timer.Stop();
                Console.WriteLine("   --Checking config file -- UseOtherService: " + timer.ElapsedMilliseconds.ToString("G") + " milliseconds");

                // DxByVisit is passed on to HandleProceduresDiagnoses to control how diagnoses are
                // grouped.
                bool DxByVisit = cfg.GetBool("DxByVisit", false);
                bool ServiceStatus = cfg.GetBool("ShowServiceStatus", false);
                // If service status data fails to load, the error is logged and the feature is
                // switched off for this fill instead of aborting the load.
                if (ServiceStatus)
                {
                    try { clsServiceStatus.FillServiceStatusData(); }
                    catch(Exception e)
                    {
                        Dialog.frmError.logException(e);
                        ServiceStatus = false;
                    }
                }

                int count = 0;
                System.Diagnostics.Stopwatch timer2 = new System.Diagnostics.Stopwatch();
                // Kept unchanged for the timing summary at the end, since count is advanced by the
                // loop.
                int visitsToLoad = ExpectedVisitCount;

                // wait for lookups and next query in queue, exit if cancelled
                while (pointsLookup == null && ExpectedVisitCount > 0 || qVisitSummaries == null)
                {
                    // The enclosing wait reads as (pointsLookup null and visits expected) or queue
                    // not yet created, because && binds tighter than ||. With ExpectedVisitCount 0
                    // it waits only for qVisitSummaries to exist. The wait polls every 10 ms.
                    if (cancellationTokenSource.Token.IsCancellationRequested)
                        return;
                    System.Threading.Thread.Sleep(10);
                }
                // loop until all visits are filled or task closes
                while (count < ExpectedVisitCount)
                {
                    // Stops early on cancellation, or when the query has finished and nothing is
                    // left to dequeue.
                    if (cancellationTokenSource.Token.IsCancellationRequested
                        ||
                        (QueryFinished && qVisitSummaries.Count == 0))
                        return;

                    // wait for next visit in queue or until new query is finished
                    while (qVisitSummaries.Count == 0 && QueryFinished == false)
                    {
                        if (cancellationTokenSource.Token.IsCancellationRequested)
                            return;
                        System.Threading.Thread.Sleep(25);
                    }
                    // Reaching here with an empty queue means QueryFinished became true with no
                    // further visits.
                    if (qVisitSummaries.Count == 0)
                        return;

                    timer2.Start();
                    VisitSummariesObjects visitObj;
                    // The queue is a plain Queue that the query side fills concurrently, so every
                    // dequeue must hold QueueLock.
                    lock (QueueLock)
                    {
                        // dequeue next visit
                        visitObj = qVisitSummaries.Dequeue();
                    }
                    // create a "cell" for each column
                    DataRow drVisit = dtVisitSummaries.NewRow();
                    // The source object is kept in the row so code working with a row can reach
                    // the full visit.
                    drVisit["VisitSummariesObject"] = visitObj;
                    drVisit["VisitMasterID"] = visitObj.VisitID;
                    // Null parent and child ids become empty strings rather than DBNull.
                    drVisit["ParentVisitID"] = visitObj.ParentVisitID ?? string.Empty;
                    drVisit["ChildVisitID"] = visitObj.ChildVisitID ?? string.Empty;
                    drVisit["Revision"] = visitObj.Revision;

                    //Patient Info
                    if (visitObj.Patient != null)
                    {
                        drVisit["Pat. ID"] = visitObj.Patient.PatientID;
                        drVisit["PatientID"] = visitObj.Patient.PatientID;
                        drVisit["Patient"] = GetNameText(visitObj.Patient.LastName, visitObj.Patient.FirstName);
                        drVisit["Gender"] = visitObj.Patient.Gender;
                        // A DOB that converts to DateTime.MinValue leaves the DOB cell unset.
                        DateTime dt = visitObj.Patient.DOB.ToDateTime();
                        if(dt.Date != DateTime.MinValue)
                            drVisit["DOB"] = dt;
                    }
                    else
                    {
                        // Placeholder values keep the patient columns filled when the visit has no
                        // patient.
                        drVisit["Pat. ID"] = "-Unknown-";
                        drVisit["PatientID"] = "-Unknown-";
                        drVisit["Patient"] = "Unknown Patient";
                        drVisit["Gender"] = "Unknown";
                    }

                    // Reviewer name is resolved in this order: the linked User's name, then the
                    // name in ADUserLookup for ADUserSID, then ReviewerName, then an empty string.
                    if (visitObj.User != null)
                    {
                        drVisit["Reviewer"] = GetNameText(visitObj.User.LastName, visitObj.User.FirstName);
                    }
                    else if (!string.IsNullOrEmpty(visitObj.ADUserSID)
                        &&
                            ADUserLookup.TryGetValue(visitObj.ADUserSID, out var d))
                    {
                        drVisit["Reviewer"] = d;
                    }
                    else drVisit["Reviewer"] = visitObj.ReviewerName ?? string.Empty;

                    drVisit["Original Reviewer"] = visitObj.OriginalReviewerName ?? string.Empty;
                    // Missing visit and audit dates are stored as DateTime.MinValue, not DBNull.
                    drVisit["Visit Dt."] = visitObj.VisitDate == null ? DateTime.MinValue : (DateTime)visitObj.VisitDate;
                    drVisit["Audit Dt."] = visitObj.AuditDate == null ? DateTime.MinValue : (DateTime)visitObj.AuditDate;
                    drVisit["Provider"] = visitObj.AttendingProvider == null ? string.Empty : GetNameText(visitObj.AttendingProvider.LastName, visitObj.AttendingProvider.FirstName);
                    drVisit["Additional Provider"] = visitObj.AdditionalProvider == null ? string.Empty : GetNameText(visitObj.AdditionalProvider.LastName, visitObj.AdditionalProvider.FirstName);
                    drVisit["Requester"] = visitObj.RequestingProvider == null ? string.Empty : GetNameText(visitObj.RequestingProvider.LastName, visitObj.RequestingProvider.FirstName);
                    drVisit["Resident"] = visitObj.Resident == null ? string.Empty : GetNameText(visitObj.Resident.LastName, visitObj.Resident.FirstName);

                    string ServiceTypesCell = string.Empty;
                    List<string> ServiceTypeParts = new List<string>(); // used to concat service type
                    bool newPatient = false;

                    // A status that converts to true or contains "Est" counts as established. A
                    // null status or any other text, for example "N", marks the patient as new,
                    // which also selects the suffix added below.
                    if (visitObj.Status != null && (visitObj.Status.ToBoolean() || visitObj.Status.Contains("Est")))
                    {
                        drVisit["Stat"] = "Est";
                    }
                    else
                    {
                        newPatient = true;
                        drVisit["Stat"] = "New";
                    }
                    // A negative ServiceType means none is set, and the Service Type cell stays
                    // empty.
                    if (visitObj.ServiceType > -1)
                    {
                        // Picks the first service type with this id whose BeginDate..EndDate range
                        // includes the visit date, so the label matches what was valid on that
                        // day.
                        clsServiceTypesData serviceType = MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes")
                            .Where(o => o.ServiceTypeID == visitObj.ServiceType && o.BeginDate <= visitObj.VisitDate && o.EndDate >= visitObj.VisitDate)
                            .FirstOrDefault();

                        // The path is collected leaf first and then reversed. For a leaf C whose
                        // parent is B, and B's parent A, the list [C, B, A] becomes "A - B - C".
                        if (serviceType != null)
                        {
                            drVisit["TimeTypeID"] = serviceType.TimeTypeID;

                            ServiceTypeParts.Add(serviceType.ServiceType);
                            // get all parents
                            clsServiceTypesData parent = serviceType.Parent;
                            while (parent != null)
                            {
                                ServiceTypeParts.Add(parent.ServiceType);
                                parent = parent.Parent;
                            }

                            // reverse order
                            ServiceTypeParts.Reverse();
                            ServiceTypesCell = string.Join(" - ", ServiceTypeParts.ToArray());
                        }
                        else drVisit["TimeTypeID"] = 0;

                        // When this service type has different status codes on the visit date, the
                        // new or established suffix is appended unless the path already contains
                        // it.
                        if (ServiceStatus && clsServiceStatus.HasDifferentStatusCodes(visitObj.ServiceType, visitObj.VisitDate))
                        {
                            if (newPatient)
                            {
                                if (!ServiceTypesCell.Contains("New Patient"))
                                    ServiceTypesCell = ServiceTypesCell + " - New Patient";
                            }
                            else
                            {
                                if (!ServiceTypesCell.Contains("Established Patient"))
                                    ServiceTypesCell = ServiceTypesCell + " - Established Patient";
                            }
                        }
                    }
                    drVisit["Service Type"] = ServiceTypesCell;

                    // IT is optional and becomes an empty string when null.
                    drVisit["IT"] = visitObj.IT?.ToString() ?? string.Empty;
                    string TP = visitObj.TP ?? "";
                    // Accumulated with |= so the flag stays true once any row in this fill has set
                    // it.
                    InvalidTPFound |= (TP.Length > 2);
                    drVisit["TP"] = TP;
                    drVisit["SplitShared"] = visitObj.SplitSharedCode ?? "";
                    
                    // VisitFinal holds the coded outcome. Without it, Var is "0", DecisionTypeID
                    // is 1, and the level columns stay unset.
                    if (visitObj.VisitFinal != null)
                    {
                        drVisit["Reviewer Code"] = visitObj.VisitFinal.UserCode ?? string.Empty;
                        drVisit["Provider Code"] = visitObj.VisitFinal.ProviderCode ?? string.Empty;

                        drVisit["Var"] = ReadVariance(visitObj.VisitFinal.Variance, visitObj.VisitFinal.UserCode, visitObj.VisitFinal.ProviderCode);
                        drVisit["DC"] = visitObj.VisitFinal.DC ? "-DC" : "";

                        // A null level becomes -1, which is not in the lookup, so the cell is
                        // empty.
                        int historyLevel = visitObj.VisitFinal.HistoryLevel ?? -1;
                        drVisit["History"] = HistoryLookUp.ContainsKey(historyLevel) ? HistoryLookUp[historyLevel] : string.Empty;

                        int examTypeId = visitObj.VisitFinal.ExamTypeID ?? -1;
                        drVisit["ExamTypeId"] = examTypeId;

                        // The exam label depends on both values. Exam types 12, 13 and 14 get "
                        // (95)" and all others " (97)", so level 3 with type 13 gives "Detailed
                        // (95)". An unknown level gives an empty cell whatever the type.
                        int examLevel = visitObj.VisitFinal.ExamLevel ?? -1;
                        if (!ExamLookUp.ContainsKey(examLevel)) drVisit["Exam"] = string.Empty;
                        else if (examTypeId == 12 || examTypeId == 13 || examTypeId == 14)
                            drVisit["Exam"] = ExamLookUp[examLevel] + " (95)";
                        else drVisit["Exam"] = ExamLookUp[examLevel] + " (97)";

                        int decisionLevel = visitObj.VisitFinal.DecisionLevel ?? -1;
                        drVisit["Decision"] = DecisionLookUp.ContainsKey(decisionLevel) ? DecisionLookUp[decisionLevel] : string.Empty;

                        drVisit["Provider Mod"] = visitObj.VisitFinal.ProviderModifiers;
                        drVisit["Reviewer Mod"] = visitObj.VisitFinal.UserModifiers;
                        drVisit["DecisionTypeID"] = visitObj.VisitFinal.DecisionTypeID;

                        // Problem, data and risk levels are filled only for decision type 3 and
                        // only when AMALevels is present.
                        if (visitObj.VisitFinal.DecisionTypeID == 3 && visitObj.AMALevels != null)
                        {
                            drVisit["Problem Level"] = (visitObj.AMALevels.ProblemLevel?.ToString()) ?? string.Empty;
                            drVisit["Data Level"] = visitObj.AMALevels.DataLevel?.ToString() ?? string.Empty;
                            drVisit["Risk Level"] = visitObj.AMALevels.RiskLevel?.ToString() ?? string.Empty;
                        }
                    }
                    else
                    {
                        drVisit["Var"] = "0";
                        drVisit["DecisionTypeID"] = 1;
                    }

                    drVisit["OfficeID"] = visitObj.OfficeID;
                    // The office name is filled only when OfficeLookup is loaded. An office id
                    // that is not in it gives an empty name.
                    if (OfficeLookup != null) drVisit["Office"] = OfficeLookup.ContainsKey(visitObj.OfficeID) ? OfficeLookup[visitObj.OfficeID] : string.Empty;
                    // ReviewerID prefers the user's id, then the AD SID, then an empty string.
                    drVisit["ReviewerID"] = visitObj.User?.UserID ?? visitObj.ADUserSID ?? string.Empty;

                    drVisit["Payor"] = visitObj.Payor?.PayorName ?? string.Empty;
                    drVisit["AuditedDocumentName"] = visitObj.AuditedDocumentName;

                    drVisit["VisitID"] = visitObj.VisitSecondaryID;

                    drVisit["Fee Schedule"] = visitObj.FeeScheduleName;
                    // A revision date is converted from UTC to local time. Without one, the audit
                    // date is used as stored, and without that, DateTime.MinValue.
                    drVisit["Revision Dt."] = visitObj.RevisionDate == null ?
                        visitObj.AuditDate == null ? DateTime.MinValue : visitObj.AuditDate :
                        TimeZoneInfo.ConvertTimeFromUtc(visitObj.RevisionDate.Value, TimeZoneInfo.Local);

                    // Runs before CalculatePoints, so visitObj already carries the procedure,
                    // diagnosis and modifier totals set in HandleProceduresDiagnoses when it is
                    // passed there.
                    HandleProceduresDiagnoses(drVisit, visitObj, UseOther, DxByVisit);

                    // GetPointPreferenceLookup adds a key for every requested office, but its
                    // value is null for offices without preferences. An office id missing from the
                    // lookup makes this indexer throw, which cancels the load.
                    drVisit["Points"] = CalculatePoints(pointsLookup[visitObj.OfficeID], visitObj, drVisit["Var"].ToString());

                    if (possiblePointsLookup.ContainsKey(visitObj.OfficeID))
                        drVisit["PossiblePoints"] = possiblePointsLookup[visitObj.OfficeID];
                    else
                    {
                        // Defaults to 100 when the office has no preferences or no PossiblePoints
                        // entry, or when the value is zero or negative. For example, "0" gives
                        // 100. The result is cached for the office's later rows.
                        int points = 100;
                        if (pointsLookup[visitObj.OfficeID] != null)
                        {
                            points = pointsLookup[visitObj.OfficeID].ContainsKey("PossiblePoints") ? pointsLookup[visitObj.OfficeID]["PossiblePoints"].ToInteger() : 100;
                            if (points <= 0)
                                points = 100;
                        }

                        possiblePointsLookup[visitObj.OfficeID] = points;
                        drVisit["PossiblePoints"] = points;
                    }

                    drVisit["Notes"] = visitObj.Notes;
                    // Issues XML is built only when the list has at least one macro. MacroNames
                    // holds each distinct macro name, and a null MacroList leaves MacroNames
                    // unset.
                    if (visitObj.MacroList != null)
                    {
                        var macros = visitObj.MacroList;

                        if (macros.Any())
                            drVisit["issuesAndRecommendations"] = makeXML(macros);
                        else drVisit["issuesAndRecommendations"] = string.Empty;

                        drVisit["MacroNames"] = new HashSet<string>(visitObj.MacroList.Select(o => o.MacroName));
                    }
                    else drVisit["issuesAndRecommendations"] = string.Empty;

                    drVisit["ProviderID"] = visitObj.AttendingProvider?.ProviderID ?? string.Empty;
                    drVisit["Additional Provider ID"] = visitObj.AdditionalProvider?.ProviderID ?? string.Empty;
                    drVisit["RequestingProviderID"] = visitObj.RequestingProvider?.ProviderID ?? string.Empty;
                    drVisit["FeeScheduleID"] = visitObj.VisitFinal?.FeeScheduleID ?? string.Empty;
                    drVisit["ResidentID"] = visitObj.Resident?.ResidentID ?? string.Empty;
                    drVisit["PayorID"] = visitObj.Payor?.PayorID ?? string.Empty;
                    drVisit["SpecialtyID"] = visitObj.AttendingProvider?.SpecialtyID ?? string.Empty;
                    drVisit["AuditedDocumentID"] = visitObj.AuditedDocumentID;

                    // Specialty is set only when the lookup is loaded, the provider has a
                    // specialty id, and that id has an entry.
                    if (SpecialtyLookup != null && visitObj.AttendingProvider != null && !string.IsNullOrEmpty(visitObj.AttendingProvider.SpecialtyID) && SpecialtyLookup.ContainsKey(visitObj.AttendingProvider.SpecialtyID))
                        drVisit["Specialty"] = SpecialtyLookup[visitObj.AttendingProvider.SpecialtyID];

                    // count drives the outer loop, which ends once ExpectedVisitCount rows have
                    // been added.
                    count++;
                    dtVisitSummaries.Rows.Add(drVisit);
                    timer2.Stop();
                }

                // Skipped when no visits were expected, which also avoids dividing by zero for the
                // average.
                if (visitsToLoad > 0)
                {
                    Console.WriteLine("   --Loading " + visitsToLoad.ToString() + " visit rows");
                    Console.WriteLine("   --Updating columns (total): " + timer2.ElapsedMilliseconds.ToString("G") + " milliseconds");
                    Console.WriteLine("   --Updating columns (average/row): " + ((float)(timer2.ElapsedMilliseconds) / visitsToLoad).ToString("F") + " milliseconds");
                }
            }
            catch
            {
                // Cancelling lets the query task see the shared token and stop before the
                // exception is rethrown.
                cancellationTokenSource.Cancel();
                throw;
            }
        }

        /// <summary>
        /// Gets last name, first name format from last and first name
        /// </summary>
        /// <param name="Last">Last Name</param>
        /// <param name="First">First Name</param>
        private string GetNameText(string Last, string First)
        {
            // ("Doe", "Jan") gives "Doe, Jan". An empty last name returns the first name, or "" if
            // that is null. An empty first name returns just the last name.
            if (string.IsNullOrEmpty(Last)) return First ?? "";
            if (string.IsNullOrEmpty(First)) return Last;
            return Last + ", " + First;
        }

        /// <summary>
        /// Flattens the diagnoses of all procedures into one list and lets VisitCalculations build
        /// the diagnosis and procedure XML through out parameters. Fee and RVU totals come from
        /// GetFSTotals only when there are procedures and stay zero otherwise. The accuracy totals
        /// are written both to the row and back onto the visit object.
        /// </summary>
        public void HandleProceduresDiagnoses(DataRow drVisit, VisitSummariesObjects visit, bool UseOther, bool DiagnosisByVisit)
        {
            decimal ProviderFee = new decimal();
            decimal UserFee = new decimal();
            decimal ProviderRVU = new decimal();
            decimal UserRVU = new decimal();

            // visit.Procedures must not be null; an empty sequence is allowed and yields zero
            // totals.
            var procedures = visit.Procedures.ToList();
            List<ReportDiagnosis> diagnoses = procedures.SelectMany(p => p.Diagnoses).ToList();

            // do calc
            VisitCalculations vc = new VisitCalculations(
                procedures, diagnoses,
                out XDocument Diagnosis, out XDocument Procedures, DiagnosisByVisit);

            drVisit["Diagnosis"] = Diagnosis;

            if (procedures.Any())
            {
                var fs = vc.GetFSTotals(UseOther);
                ProviderFee = fs.ProviderFee;
                UserFee = fs.UserFee;
                ProviderRVU = fs.ProviderRVU;
                UserRVU = fs.UserRVU;
            }

            drVisit["Procedures"] = Procedures;
            // Fees use the current culture's currency format. RVUs show up to five decimals, so
            // 1.25 gives "1.25" and 2 gives "2". Diff is provider minus user fee, so 120 and 95.5
            // give "24.50" in a culture with two decimal digits.
            drVisit["ProviderFee"] = ProviderFee.ToString("C");
            drVisit["UserFee"] = UserFee.ToString("C");
            drVisit["ProviderRVU"] = ProviderRVU.ToString("0.#####");
            drVisit["UserRVU"] = UserRVU.ToString("0.#####");
            drVisit["Diff"] = (ProviderFee.ToDouble() - UserFee.ToDouble()).ToString("F");
            // Copying the totals back means the object stored in VisitSummariesObject carries the
            // same values as the row.
            visit.ProcedureTotal = vc.ProcedureTotal;
            visit.ProcedureAccurate = vc.ProcedureAccurate;
            visit.DiagnosisTotal = vc.DxTotal;
            visit.DiagnosisAccurate = vc.DxAccurate;
            visit.ModifierTotal = vc.ModTotal;
            visit.ModifierAccurate = vc.ModAccurate;

            drVisit["ProceduresAccurate"] = vc.ProcedureAccurate;
            drVisit["DiagnosisAccurate"] = vc.DxAccurate;
            drVisit["ProceduresTotal"] = visit.ProcedureTotal;
            drVisit["DiagnosisTotal"] = visit.DiagnosisTotal;
            drVisit["Modifier Accurate"] = vc.ModAccurate;
            drVisit["Modifier Total"] = vc.ModTotal;
        }

        /// <summary>
        /// With no visit, loads all visits of the given offices in the date range through the
        /// parallel query and fill tasks, and returns the filled dtVisitSummaries. With a visit,
        /// returns a table for that visit and its child only. In that case the date, deleted and
        /// archived arguments are not used, and trans is not used by either path.
        /// </summary>
        public DataTable GetVisitSummaries(
            IEnumerable<string> OfficeIDs,
            bool isVisitDate,
            DateTime? dtBegin = null, DateTime? dtEnd = null,
            VisitMaster.clsVisitMasterData visit = null,
            System.Transactions.Transaction trans = null,
            bool deleted = false,
            bool archived = false)
        {
            using (OfficeServer.efOffice context = cls_Office.GetEntity(false))
            {
                var visitMasters = new List<OfficeServer.VisitMaster>();

                //If no visitmaster Id get all of it and load each row
                if (visit == null)
                {
                    // Default range runs from one year ago up to the start of tomorrow, so visits
                    // dated today are included.
                    DateTime StartDate = dtBegin ?? DateTime.Now.Date.AddYears(-1);
                    DateTime EndDate = dtEnd ?? DateTime.Now.Date.AddDays(1);

                    // dummy table to store rows to look for
                    DataTable dtOffices = new DataTable();
                    dtOffices.Columns.Add("OfficeID", typeof(string));

                    foreach (var o in OfficeIDs)
                    {
                        var row = dtOffices.NewRow();
                        row["OfficeID"] = o;
                        dtOffices.Rows.Add(row);
                    }

                    //ADO.NET
                    dtVisitSummaries = new DataTable();
                    // ------------LOOKUPS
                    Stopwatch timer = new Stopwatch();
                    Console.WriteLine("SELECTING FROM VIEW...");
                    timer.Start();

                    // The task assigns the shared pointsLookup field, which the fill loop reads
                    // for every row.
                    var pointPreferenceTask = Task<Dictionary<string, Dictionary<string, string>>>.Factory.StartNew(() =>
                        pointsLookup = GetPointPreferenceLookup(dtOffices));

                    // Set from inside the task through the closure; WaitAll below guarantees it
                    // holds the count before .Value is read.
                    int? visitCount = 0;
                    var getCountTask = Task<int>.Factory.StartNew(() =>
                    {
                        visitCount = GetQueryVisitCount(dtOffices, deleted, archived, isVisitDate, StartDate, EndDate);
                        return visitCount.Value;
                    });

                    // Both preparatory tasks must finish before the query and fill tasks start,
                    // since the fill needs the count and the point lookup.
                    Task.WaitAll(pointPreferenceTask, getCountTask);

                    System.Threading.CancellationTokenSource TokenSource = new System.Threading.CancellationTokenSource();
                    var cToken = TokenSource.Token;

                    // create new table for visit sumary
                    dtVisitSummaries = GetVisitSummariesSchema();
                    dtVisitSummaries.BeginLoadData();
                    // Both tasks share TokenSource, so a failure in either can stop the other.
                    // Passing cToken to StartNew only keeps a task from starting if cancellation
                    // is already requested.
                    var taskQuery = Task.Factory.StartNew(() =>
                        QueryVSEntity(TokenSource, dtOffices, deleted, archived, visitCount.Value, isVisitDate, StartDate, EndDate), cToken);
                    var taskFill = Task.Factory.StartNew(() =>
                        FillVisitSummariesFromObjects(visitCount.Value, TokenSource), cToken);

                    Task[] tasks = new Task[] { taskQuery, taskFill };
                    try
                    {
                        pointPreferenceTask.Wait();
                        Task.WaitAll(tasks);
                    }
                    catch
                    {
                        // WaitAll rethrows task failures. Cancelling first makes sure the task
                        // that is still running stops too.
                        TokenSource.Cancel();
                        throw;
                    }
                    finally
                    {
                        // Disposed only after both tasks have ended or the wait has failed.
                        TokenSource.Dispose();
                        dtVisitSummaries.EndLoadData();
                    }
                    timer.Stop();

                    Console.WriteLine("FILLING GRID...");
                    System.Console.WriteLine("FILL GRID: " + timer.ElapsedMilliseconds.ToString("G") + " milliseconds");
                    // Resets the shared field so a later call waits for and uses its own fresh
                    // preferences.
                    pointsLookup.Clear();
                    pointsLookup = null;
                    return dtVisitSummaries;
                }
                else
                {
                    // A visit just saved from the screen was not read with its row: the row is read here.
                    var efVisit = (OfficeServer.VisitMaster)visit.efVisitMaster ?? context.VisitMaster.Find(visit.VisitID);

                    // The entity is attached to this context before its ChildVisit is read. The
                    // child is added after the parent so both appear in the returned table.
                    context.VisitMaster.Attach(efVisit);
                    visitMasters.Add(efVisit);
                    if (efVisit.ChildVisit != null)
                        visitMasters.Add(efVisit.ChildVisit);

                    return FillVisitSummariesDataTable(visitMasters);
                }
            }
        }

        /// <summary>
        /// Reads each office's point preferences as XML from v_OfficePoints and flattens them into
        /// name/value dictionaries. The result has a key for every row of offices, with a null
        /// value when the office has no XML or an empty table element.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetPointPreferenceLookup(DataTable offices)
        {
            // Get point variables from database and add to point preferences
            using (SqlConnection connection = cls_Office.GetSQLConnection())
            {
                connection.Open();
                using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required, transactionOptions))
                {
                    // table-valued parameter holding the office ids
                    SqlParameter OfficesList = new SqlParameter("Offices", SqlDbType.Structured);
                    // Sent as a table-valued parameter of type StringList. The query matches its
                    // Item column to OfficeID case-insensitively through the COLLATE clause.
                    OfficesList.Value = offices;
                    OfficesList.TypeName = "StringList";

                    Dictionary<string, Dictionary<string, string>> pointsLookup = new Dictionary<string, Dictionary<string, string>>();

                    using (SqlCommand command = new SqlCommand(
                    @"SELECT OfficeID, rowXML FROM v_OfficePoints p WHERE Exists(Select 1 from @Offices o where o.Item = p.OfficeID COLLATE SQL_Latin1_General_CP1_CI_AS)",
                        connection))
                    {
                        command.Parameters.Add(OfficesList);
                        // CloseConnection makes closing the reader also close the connection.
                        using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        {
                            Dictionary<string, XDocument> pointPreferences = new Dictionary<string, XDocument>();
                            while (reader.Read())
                            {
                                // If the view returns an office twice, the later row's XML
                                // replaces the earlier one.
                                pointPreferences[reader[0].ToString()] = XDocument.Parse(reader[1].ToString());
                            }
                            reader.Close();

                            // for each officeID, fill values from table and then update them from xml
                            foreach (DataRow row in offices.Rows)
                            {
                                string officeID = row[0].ToString();
                                // The XML root is expected to contain a table element, whose first
                                // row element holds the values.
                                if (pointPreferences.ContainsKey(officeID) && pointPreferences[officeID].Element("table").HasElements)
                                {
                                    var values = pointPreferences[officeID].Element("table").Element("row");

                                    // Every listed element must be present in the row, because
                                    // .Value is read from each one without a null check.
                                    Dictionary<string, string> pointPref = new Dictionary<string, string>
                                    {
                                        { "VarianceNegative1", values.Element("VarianceNegative1").Value },
                                        { "VarianceNegative2", values.Element("VarianceNegative2").Value },
                                        { "VarianceNegative3", values.Element("VarianceNegative3").Value },
                                        { "VarianceNegative4", values.Element("VarianceNegative4").Value },
                                        { "VarianceNegative5", values.Element("VarianceNegative5").Value },
                                        { "VariancePositive1", values.Element("VariancePositive1").Value },
                                        { "VariancePositive2", values.Element("VariancePositive2").Value },
                                        { "VariancePositive3", values.Element("VariancePositive3").Value },
                                        { "VariancePositive4", values.Element("VariancePositive4").Value },
                                        { "VariancePositive5", values.Element("VariancePositive5").Value },
                                        { "VarianceWrongCategory", values.Element("VarianceWrongCategory").Value },
                                        { "DiagnosisError", values.Element("DiagnosisError").Value },
                                        { "IndividualDiagnosis", values.Element("IndividualDiagnosis").Value },
                                        { "ProcedureError", values.Element("ProcedureError").Value },
                                        { "IndividualProcedure", values.Element("IndividualProcedure").Value },
                                        { "IT", values.Element("IT").Value },
                                        { "TP", values.Element("TP").Value },
                                        { "DC", values.Element("DC").Value },
                                    };

                                    // When the percentages part has content, a missing NoCode
                                    // becomes "0" and a missing PossiblePoints "100". When it is
                                    // empty, only NoCode is set, and the fill loop falls back to
                                    // 100 possible points.
                                    if (values.Element("PercentagesXML").HasElements)
                                    {
                                        pointPref["NoCode"] = values.Element("PercentagesXML").Element("Percentages")?.Element("NoCode")?.Value ?? "0";
                                        pointPref["PossiblePoints"] = values.Element("PercentagesXML").Element("Percentages")?.Element("PossiblePoints")?.Value ?? "100";
                                    }
                                    else pointPref["NoCode"] = "0";
                                    pointsLookup[officeID] = pointPref;
                                }
                                else pointsLookup[officeID] = null;
                            }
                        } // end SqlDataReader
                    } // end SqlCommand Using
                    // Completes the scope after all reads have finished so it ends without rolling
                    // back.
                    ts.Complete();
                    return pointsLookup;
                } // end TransactionScope
            } // end SqlConnection
        } // end GetPointPreferenceLookup
    }
}
