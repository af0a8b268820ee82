/*
 * Reads the report XML that a stored procedure returns, under a root "table" element, into header
 * settings and totals, and for the audit summary it groups the visit records by office and
 * provider with running statistics. ReportInformation.LoadData copies the Header children through
 * AddHeaderData, then builds the cleaned provider filter and the sortedBy caption, reads the
 * Statistics node through AddStatisticsData and sums the fee differences. auditLogReportData takes
 * its data from another instance of itself. auditSummaryData.LoadData runs the base class's
 * LoadCommonData and GetHeadersFromReportData before CreateVisitLists. CreateVisitLists picks the
 * visit order and the provider grouping and passes them to AddVisits, which builds per-provider
 * clsReportTotals and adds them into GrandTotal.
 */
using Mibemex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Class for bundling header information
    /// </summary>
    public class ReportInformation
    {
        public string title;
        public bool displayPageNumbers;
        /// <summary>
        /// Filled from the Header child "useOtherServices"; several fields below use XML names that
        /// differ from the field names in the same way.
        /// </summary>
        public bool? calculationTypeIsEM;
        public bool? byProvider;
        public bool? byOffice;
        public bool? filterByVisitDate;
        public bool? sortByProcedures;
        public string providerFilter;
        public int totalProvidersFilteredBy;
        /// <summary>
        /// Set to 3 on every LoadData call. A filter naming more providers than this is captioned
        /// "Multiple Providers" instead of listing their names.
        /// </summary>
        public int maxProvsInHeader;
        public string sortedBy; // combined from provider, office, and filter for use in headers/titles
        public string dateFrom;
        public string dateTo;
        /// <summary>
        /// Holds the text of the Header child "FinError".
        /// </summary>
        public string finErrror;
        public bool ExcludeProcedureOnly;
        public bool IncludeAdditionalStatistics;
        public bool StatFirst;
        public bool ShowModStats;
        public bool? displayWorkRVUTotals;
        public bool? displayAuditPointTotals;
        public bool? displayModifiers;
        public bool? displayGraph;
        public bool? displayFeeDifference;
        public bool? displayPoints;
        /// <summary>
        /// These nullable totals are assigned only in AddStatisticsData, which runs only when the
        /// table has a Statistics child. Otherwise they keep their default null.
        /// </summary>
        public int? totalVisits;
        public int? totalAccuratelyCoded;
        public int? totalUnderCoded;
        public int? totalOverCoded;
        public int? totalWrongCategory;
        public int? totalDiagnosisAccuracy;
        public int? totalProcedureAccuracy;
        public int? totalNonCompliantTP;
        public int? totalPointsAchieved;
        public int? totalPointsPossible;
        public decimal? totalBilled;
        public float? percentAccuratelyCoded;
        public float? percentUnderCoded;
        public decimal? amountUnderBilled;
        public float? percentOverCoded;
        public decimal? amountOverBilled;
        public float? percentWrongCategory;
        public float? percentDiagnosisAccuracy;
        public float? percentProcedureAccuracy;
        public float? percentNonCompliantTP;
        public float? percentFinancialError;
        public double? providerRVUTotal;
        public double? userRVUTotal;
        /// <summary>
        /// Derived in AddStatisticsData from the ReportInformation rows and the Statistics accuracy
        /// totals, not read directly from the XML.
        /// </summary>
        public int totalDiagnosisCorrect;
        public int totalProceduresCorrect;
        public int totalDiagnosisIncorrect;
        public int totalProceduresIncorrect;
        public float percentDiagnosisCorrect; // using the totalDiagnosisAccuracy
        public float percentProceduresCorrect; // using the totalProcedureAccuracy
        public float percentDiagnosisIncorrect; // using the totalDiagnosisAccuracy
        public float percentProceduresIncorrect; // using the totalProcedureAccuracy
        public float percentPointsAchieved; // using the total points possible
        public decimal totalFeeDifference;
        /// <summary>
        /// Formats the point totals with N0 group separators and shows a null side as "0". For
        /// example, 1234 achieved out of 2000 possible gives "1,234 / 2,000" in an en-US culture.
        /// </summary>
        public string PointFraction { get { return $"{ totalPointsAchieved?.ToString("N0") ?? "0" } / { totalPointsPossible?.ToString("N0") ?? "0" }";} }

        public ReportInformation() { }

        /// <summary>
        /// Loads the header based on Type
        /// </summary>
        /// <param name="xmlReportData">The report data collected from the Stored Procedure</param>
        public void LoadData(XDocument xmlReportData)
        {
            // The Header is optional. Without it the header fields keep their defaults and title
            // stays null, and the caption logic at the end depends on that null.
            if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table"), "Header"))
            {
                XElement reportHeader = xmlReportData.Element("table").Element("Header");
                AddHeaderData(reportHeader);
            }
            maxProvsInHeader = 3;
            // The picker's placeholder text counts as no filter, so it becomes empty before any of
            // the checks below.
            if (providerFilter == "All Providers (Click here to change)")
                providerFilter = "";
            // A byProvider value of true means the report is grouped by provider, so the caption
            // is fixed. A value of false means the filter may still name specific providers.
            if (byProvider != null)
            {
                if ((bool)byProvider)
                    sortedBy = "By Provider";
                else if ((providerFilter != "") && (providerFilter != null))
                {
                    // Each line of the filter is one provider, and only the text before " #" is
                    // kept. For example, "Smith, J #12\nDoe, A #7" becomes "Smith, J\nDoe, A" with
                    // a count of 2. Split always returns at least one element, so the count is
                    // never zero.
                    string[] providers = providerFilter.Split('\n');
                    providerFilter = "";
                    totalProvidersFilteredBy = providers.Count();
                    // The count starts at 1 so that a newline goes between entries but not after
                    // the last one.
                    int count = 1;
                    foreach (string provider in providers)
                    {
                        if (provider.IndexOf(" #") >= 0)
                        {
                            providerFilter += provider.Remove(provider.IndexOf(" #"));
                            if (count < totalProvidersFilteredBy)
                                providerFilter += "\n";
                        }
                        else
                        {
                            providerFilter += "Error retrieving provider name";
                            if (count < totalProvidersFilteredBy)
                                providerFilter += "\n";
                        }
                        count++;
                    }
                    // With four or more providers the caption is "Multiple Providers". Two or
                    // three are joined with "; ", as in "Smith, J; Doe, A", and a single provider
                    // is shown as it is.
                    if (totalProvidersFilteredBy > maxProvsInHeader)
                        sortedBy = "Multiple Providers";
                    else if (totalProvidersFilteredBy > 1)
                        sortedBy = providerFilter.Replace("\n", "; ");
                    else
                        sortedBy = providerFilter;
                }
                else
                    sortedBy = "All Providers";
            }
            else if ((providerFilter != "") && (providerFilter != null))
            {
                // When byProvider has no value, only these two titles get a provider caption. The
                // titles already carry the " Report" suffix added by GetTitle.
                if ((title == "Audit Summary Report") || (title == "Billed Code Totals Report"))
                {
                    string[] providers = providerFilter.Split('\n');
                    providerFilter = "";
                    totalProvidersFilteredBy = providers.Count();
                    int count = 1;
                    foreach (string provider in providers)
                    {
                        if (provider.IndexOf(" #") >= 0)
                        {
                            providerFilter += provider.Remove(provider.IndexOf(" #"));
                            if (count < totalProvidersFilteredBy)
                                providerFilter += "\n";
                        }
                        else
                        {
                            providerFilter += "Error retrieving provider name";
                            if (count < totalProvidersFilteredBy)
                                providerFilter += "\n";
                        }
                        count++;
                    }
                    if (totalProvidersFilteredBy > maxProvsInHeader)
                        sortedBy = "Multiple Providers";
                    else if (totalProvidersFilteredBy > 1)
                        sortedBy = providerFilter.Replace("\n", "; ");
                    else
                        sortedBy = providerFilter;
                }
                else
                {
                    // As in the branches above, a line without " #" is shown as
                    // "Error retrieving provider name".
                    string[] providers = providerFilter.Split('\n');
                    providerFilter = "";
                    totalProvidersFilteredBy = providers.Count();
                    int count = 1;
                    foreach (string provider in providers)
                    {
                        providerFilter += provider.IndexOf(" #") >= 0 ? provider.Remove(provider.IndexOf(" #")) : "Error retrieving provider name";
                        if (count < totalProvidersFilteredBy)
                            providerFilter += "\n";
                        count++;
                    }
                    // The filter text is still cleaned into one name per line, but no caption is
                    // produced for other titles.
                    sortedBy = "";
                }
            }
            else
            {
                // A null title means there was no Header or no Title in it, so the caption stays
                // empty rather than null.
                if (title != null)
                    sortedBy = "All Providers";
                else
                    sortedBy = ""; // needed to avoid NullReferenceException when header is missing in xmlData
            }

            // Statistics is optional, and so are the totals and percentages that come from it.
            if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table"), "Statistics"))
                AddStatisticsData(xmlReportData);

            // Only the first data row is checked for Diff and Column. The sum below then reads
            // Diff/Column/Value from every data row under ReportInformation.
            if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data") &&
                ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation").Element("data"), "Diff") &&
                ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation").Element("data").Element("Diff"), "Column")
                )
            {
                // Parses each row's difference as a decimal and adds them all up with sumFunction.
                totalFeeDifference = LoadDataUtilities.sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data").Select(i => LoadDataUtilities.ParseDecimal(i.Element("Diff").Element("Column").Element("Value").Value)));
            }
        }

        /// <summary>
        /// Each ParseNodeData call reads one named child of Statistics into a field through an out
        /// parameter. The XML names differ from the field names here too, for example "Billed" goes
        /// to totalBilled and "Underbilled" to amountUnderBilled.
        /// </summary>
        private void AddStatisticsData(XDocument xmlReportData)
        {
            XElement statistics = xmlReportData.Element("table").Element("Statistics");

            ProcessXMLUtilities.ParseNodeData(statistics, "Visits", out totalVisits);
            ProcessXMLUtilities.ParseNodeData(statistics, "Billed", out totalBilled);

            ProcessXMLUtilities.ParseNodeData(statistics, "NumAccuratelyCoded", out totalAccuratelyCoded);
            ProcessXMLUtilities.ParseNodeData(statistics, "PercentAccuratelyCoded", out percentAccuratelyCoded);

            ProcessXMLUtilities.ParseNodeData(statistics, "NumUnderCoded", out totalUnderCoded);
            ProcessXMLUtilities.ParseNodeData(statistics, "PercentUnderCoded", out percentUnderCoded);
            ProcessXMLUtilities.ParseNodeData(statistics, "Underbilled", out amountUnderBilled);

            ProcessXMLUtilities.ParseNodeData(statistics, "NumOverCoded", out totalOverCoded);
            ProcessXMLUtilities.ParseNodeData(statistics, "PercentOverCoded", out percentOverCoded);
            ProcessXMLUtilities.ParseNodeData(statistics, "Overbilled", out amountOverBilled);

            ProcessXMLUtilities.ParseNodeData(statistics, "NumWrongCategory", out totalWrongCategory);
            ProcessXMLUtilities.ParseNodeData(statistics, "PercentWrongCategory", out percentWrongCategory);

            ProcessXMLUtilities.ParseNodeData(statistics, "NumDiagnosisAccuracy", out totalDiagnosisAccuracy);
            ProcessXMLUtilities.ParseNodeData(statistics, "PercentDiagnosisAccuracy", out percentDiagnosisAccuracy);

            ProcessXMLUtilities.ParseNodeData(statistics, "NumProcedureAccuracy", out totalProcedureAccuracy);
            ProcessXMLUtilities.ParseNodeData(statistics, "PercentProcedureAccuracy", out percentProcedureAccuracy);

            ProcessXMLUtilities.ParseNodeData(statistics, "NumNonCompliantTP", out totalNonCompliantTP);
            ProcessXMLUtilities.ParseNodeData(statistics, "PercentNonCompliantTP", out percentNonCompliantTP);

            ProcessXMLUtilities.ParseNodeData(statistics, "PercentFinancialError", out percentFinancialError);

            ProcessXMLUtilities.ParseNodeData(statistics, "ProviderRVUTotal", out providerRVUTotal);
            ProcessXMLUtilities.ParseNodeData(statistics, "UserRVUTotal", out userRVUTotal);

            ProcessXMLUtilities.ParseNodeData(statistics, "TotalPoints", out totalPointsAchieved);
            ProcessXMLUtilities.ParseNodeData(statistics, "PossiblePoints", out totalPointsPossible);
            // The explicit casts from nullable types need both point totals to be present, since
            // casting a null one throws InvalidOperationException.
            percentPointsAchieved = LoadDataUtilities.CalculatePercent((float)totalPointsAchieved, (float)totalPointsPossible);

            var reportinformation = xmlReportData.Element("table").Element("ReportInformation");
            // The correct count comes from the DiagnosisAccurate values in the ReportInformation
            // rows, and the incorrect count is what remains of totalDiagnosisAccuracy. For
            // example, a total of 40 with 34 correct gives 6 incorrect.
            totalDiagnosisCorrect = ProcessXMLUtilities.FindNumAccurate(reportinformation, "DiagnosisAccurate");
            totalDiagnosisIncorrect = (int)totalDiagnosisAccuracy - totalDiagnosisCorrect;
            percentDiagnosisCorrect = LoadDataUtilities.CalculatePercent(totalDiagnosisCorrect, (int)totalDiagnosisAccuracy);
            percentDiagnosisIncorrect = LoadDataUtilities.CalculatePercent(totalDiagnosisIncorrect, (int)totalDiagnosisAccuracy);

            // Procedures follow the same pattern as diagnoses, using ProceduresAccurate and
            // totalProcedureAccuracy.
            totalProceduresCorrect = ProcessXMLUtilities.FindNumAccurate(reportinformation, "ProceduresAccurate");
            totalProceduresIncorrect = (int)totalProcedureAccuracy - totalProceduresCorrect;
            percentProceduresCorrect = LoadDataUtilities.CalculatePercent((float)totalProceduresCorrect, (float)totalProcedureAccuracy);
            percentProceduresIncorrect = LoadDataUtilities.CalculatePercent((float)totalProceduresIncorrect, (float)totalProcedureAccuracy);
        }

        /// <summary>
        /// Copies the Header children into fields. It is called only from LoadData, and only when a
        /// Header exists.
        /// </summary>
        private void AddHeaderData(XElement reportHeader)
        {
            if (ProcessXMLUtilities.NodeChecker(reportHeader, "Title"))
                title = GetTitle(reportHeader);
            // This reads the element directly rather than through a check, so the Header must
            // contain displayPageNumbers.
            displayPageNumbers = ProcessXMLUtilities.GetTrueFalse(reportHeader.Element("displayPageNumbers").Value, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "useOtherServices", out calculationTypeIsEM, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ByProvider", out byProvider, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ByOffice", out byOffice, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "isVisit", out filterByVisitDate, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "SortByProcedures", out sortByProcedures, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ProviderFilter", out providerFilter);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "FromDate", out dateFrom);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ToDate", out dateTo);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "FinError", out finErrror);

            string tempString;
            // The XML holds text, and DataConversion.ToBoolean turns it into the flag.
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ExcludeProcedureOnly", out tempString);
            ExcludeProcedureOnly = DataConversion.ToBoolean(tempString);

            // WorkRVUTotals takes priority over WorkRVUs, and the field is left null only when
            // neither node is present.
            if (ProcessXMLUtilities.NodeChecker(reportHeader, "WorkRVUTotals"))
                displayWorkRVUTotals = ProcessXMLUtilities.GetTrueFalse(ProcessXMLUtilities.Unescape(reportHeader.Element("WorkRVUTotals").Value), true);
            else if (ProcessXMLUtilities.NodeChecker(reportHeader, "WorkRVUs"))
                displayWorkRVUTotals = ProcessXMLUtilities.GetTrueFalse(ProcessXMLUtilities.Unescape(reportHeader.Element("WorkRVUs").Value), true);
            else
                displayWorkRVUTotals = null;

            string statis1, statis2;
            ProcessXMLUtilities.ParseNodeData(reportHeader, "AdditionalStatistics", out statis1);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ProcedureandDiagnosisTotals", out statis2);
            // Extra statistics are turned on if either of the two header options converts to true.
            IncludeAdditionalStatistics = (DataConversion.ToBoolean(statis1) || DataConversion.ToBoolean(statis2));

            ProcessXMLUtilities.ParseNodeData(reportHeader, "AuditPointTotals", out displayAuditPointTotals, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "Modifiers", out displayModifiers, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "WithGraph", out displayGraph, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "Diffs", out displayFeeDifference, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "AuditPoints", out displayPoints, true);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ShowStatisticsBeforeVisits", out bool? preferenceStatFirst, false);
            ProcessXMLUtilities.ParseNodeData(reportHeader, "ModifierStatistics", out bool? showModStats, false);
            // The comparison with true turns both null and false into false, so these two flags
            // are never unset.
            StatFirst = preferenceStatFirst == true;
            ShowModStats = showModStats == true;
        }

        /// <summary>
        /// Adds "Report" to the end of the Title if it is missing (the title property is not returned when the file is generated on the server)
        /// </summary>
        /// <param name="reportHeader">XML containing the report Header data</param>
        /// <returns></returns>
        private string GetTitle(XElement reportHeader)
        {
            // The check ignores case, so "Billed Code Totals report" is kept as it is, while
            // "Audit Summary" becomes "Audit Summary Report".
            string rptTitle = reportHeader.Element("Title").Value;
            if (!rptTitle.ToUpper().Contains("REPORT"))
                rptTitle += " Report";
            return rptTitle;
        }

        /// <summary>
        /// Display options with their default values, passed into the LoadData methods.
        /// auditLogReportData.LoadData accepts them but does not read them.
        /// </summary>
        public class ReportPreferences
        {
            public bool SkipEmptyHxEx = false;
            public bool ShowServiceStatus = false;
            public bool SplitEncounterDetailMDM = false;
            public bool KeepNoteFormatting = true;
        }
    }

    /// <summary>
    /// Holds the root data, header and office data for the audit log report.
    /// </summary>
    public class auditLogReportData
    {
        public object dataRoot;
        public ReportInformation reportData = new ReportInformation();
        public OfficeInformation officeData = new OfficeInformation();

        /// <summary>
        /// Accepts only another auditLogReportData and throws ArgumentException for anything else,
        /// including null. The source's ReportInformation object is assigned itself, not copied, so
        /// setting the title also changes it on the source.
        /// </summary>
        public void LoadData(object theData, ReportInformation.ReportPreferences reportPreferences = null)
        {
            if (theData is auditLogReportData)
            {
                auditLogReportData _theData = (auditLogReportData)theData;
                dataRoot = _theData.dataRoot;
                reportData = _theData.reportData;
                reportData.title = "Audit Log Report";
                officeData = _theData.officeData;
            }
            else
                throw new ArgumentException();
        }
    }

    public class auditSummaryData : BaseReportData
    {
        /// <summary>
        /// One provider's entry in the audit summary, holding its visit list and its own running
        /// totals.
        /// </summary>
        public class auditSummaryProviderClass : OfficeInformation.ProviderClassVisits
        {
            private string _ProviderName;
            // provider name comes through tempList, so it can't be set dynamically here. watch out for errors being caused rom the setter not being used
            public string ProviderName
            {
                get { return _ProviderName; }
                // Passes the name on to Stats as well, so the totals carry the same provider name.
                // Stats is created in the constructor, so it exists unless it is replaced later.
                set 
                {
                    _ProviderName = value; 
                    // need to set this in case we ever end up using direct info instead of grabbing it from the provider object
                    if (Stats != null)
                    { 
                        Stats.ProviderName = value; 
                    } 
                }
            }
            /// <summary>
            /// Prints the point fraction followed by the percent field multiplied by 100, so a
            /// stored fraction shows as a percentage.
            /// </summary>
            public string ProviderPointString { get {
                    return $"{Stats.AuditSummaryStats.ProviderPointFraction} ({Stats.AuditSummaryStats.ProviderPointPercent * 100f}%)";
                } } // 21V16 string for point % and fraction for ease of calculation clarity in htmlsvc

            public string ProviderID;
            public clsReportTotals Stats;

            public auditSummaryProviderClass(bool ExcludeProcedureOnly, bool ExtendedStats, bool ModStats)
            {
                // When extended statistics are on, the ExtendedAuditSummary totals type is used,
                // otherwise BasicAuditSummary.
                Stats = new clsReportTotals(ExtendedStats ? ReportSummaryType.ExtendedAuditSummary : ReportSummaryType.BasicAuditSummary, ExcludeProcedureOnly, ModStats);
            }
        }

        /// <summary>
        /// Can be true only when the output is Word and the header's ShowAttachedDocumentation
        /// option is true.
        /// </summary>
        public bool displayAuditedDocument;
        public clsReportTotals GrandTotal;
        /// <summary>
        /// Filled only on the path without provider grouping, and only when byOffice is true, with
        /// one entry per office ID.
        /// </summary>
        public Dictionary<string, clsReportTotals> dictOfficeStats = new Dictionary<string, clsReportTotals>();

        /// <summary>
        /// Loads the Provider XMLData then the Visit XMLData
        /// </summary>
        /// <param name="xmlData"></param>
        public void LoadData(object xmlData, bool isWord, ReportInformation.ReportPreferences reportPreferences)
        {
            // The order matters: the common load fills the base class's xmlReportData and
            // reportData, which every later step reads. The four listed exception types are
            // wrapped in originalStackTraceException with a readable message, and any other
            // exception passes through unchanged.
            try
            {
                LoadCommonData(xmlData, reportPreferences);
                GetHeadersFromReportData();
                // Because && stops early, the ShowAttachedDocumentation element is read only when
                // isWord is true.
                displayAuditedDocument = (isWord && ProcessXMLUtilities.GetTrueFalse(xmlReportData.Element("table").Element("Header").Element("ShowAttachedDocumentation").Value, true));
                CreateVisitLists();
            }
            catch (NullReferenceException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem retrieving visit information.");
            }
            catch (MissingFieldException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem loading data for the visit.");
            }
            catch (OutOfMemoryException ex)
            {
                throw new originalStackTraceException(ex, "Out of memory");
            }
            catch (FormatException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem with the format of the visit information.");
            }
        }

        private void CreateVisitLists()
        {
            IEnumerable<XElement> visits;
            IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> tempList;
            
            // byProvider and byOffice are cast from bool?, so both must have values on this path.
            if ((bool)reportData.byProvider)
            {
                visits = ProcessXMLUtilities.GetVisitsSortedByProvider(xmlReportData);
                // With byOffice, a provider seen in two offices produces two entries; without it,
                // that provider gets one combined entry.
                if ((bool)reportData.byOffice)
                    tempList = ProcessXMLUtilities.DistinctProviderList(xmlReportData);
                else
                    tempList = ProcessXMLUtilities.DistinctProviderListCombinedAcrossOffices(xmlReportData);
                AddVisits(visits, tempList);
            }
            else
            {
                visits = ProcessXMLUtilities.GetVisits(xmlReportData);
                AddVisits(visits, null);
            }
            // The comparison with true treats a null setting as false.
            if (reportData.sortByProcedures == true)
            {
                // Only each provider's visitList is replaced, not the dictionary itself, so the
                // enumeration stays valid.
                foreach (KeyValuePair<string, OfficeInformation.officeData> office in officeData.dictOffices)
                {
                    foreach (OfficeInformation.ProviderClassVisits providerVisits in officeData.dictOffices[office.Key].providerVisitList)
                    {
                        // The sort key joins the trimmed provider and reviewer procedure texts of
                        // every service in a visit. OrderBy compares these strings with the
                        // default comparer and keeps visits with equal keys in their existing
                        // order.
                        providerVisits.visitList = providerVisits.visitList
                            .OrderBy(v => string.Join(" ", v.services.Select(s => s.Value.Provider.procedureText.Trim() + " " + s.Value.Reviewer.procedureText.Trim())))
                            .ToList();
                    }
                }
            }
        }

        private void AddVisits(IEnumerable<XElement> visits, IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> tempList)
        {
            // The child visit IDs are built once and shared by every LoadVisitData.LoadData call
            // below.
            HashSet<string> ChildVisitIds = LoadDataUtilities.CreateChildVisitIdList(xmlReportData);
            // GrandTotal is rebuilt on each call, with the same summary type that the per-provider
            // totals use.
            GrandTotal = new clsReportTotals(reportData.IncludeAdditionalStatistics ? ReportSummaryType.ExtendedAuditSummary : ReportSummaryType.BasicAuditSummary, reportData.ExcludeProcedureOnly, reportData.ShowModStats);
            if (tempList != null)
            {
                foreach (ProcessXMLUtilities.DistinctProviderStruct dp in tempList)
                {
                    auditSummaryProviderClass tempProviderClass = new auditSummaryProviderClass(reportData.ExcludeProcedureOnly, reportData.IncludeAdditionalStatistics, reportData.ShowModStats);
                    tempProviderClass.visitList = new List<LoadVisitData>();
                    string tempOfficeID = "";
                    
                    // Every provider scans the whole visit sequence, so the work grows as the
                    // number of providers times the number of visits. Both sides are unescaped
                    // before they are compared.
                    foreach (XElement v in visits)
                    {
                        if ((bool)reportData.byOffice)
                        {
                            if (ProcessXMLUtilities.Unescape(v.Element("Provider").Element("Column").Element("Value").Value) == ProcessXMLUtilities.Unescape(dp.name) &&
                            ProcessXMLUtilities.Unescape(v.Element("ProviderID").Element("Column").Element("Value").Value) == ProcessXMLUtilities.Unescape(dp.ID) &&
                            ProcessXMLUtilities.Unescape(v.Element("OfficeID").Element("Column").Element("Value").Value) == ProcessXMLUtilities.Unescape(dp.providerOfficeID))
                            {
                                LoadVisitData tempVisitData = new LoadVisitData();
                                tempVisitData.LoadData(v, ChildVisitIds, displayAuditedDocument);
                                tempProviderClass.visitList.Add(tempVisitData);
                                // The office bucket is taken from the last visit that matched for
                                // this provider.
                                tempOfficeID = tempVisitData.officeID;
                                tempProviderClass.ProviderName = tempVisitData.provider;
                                tempProviderClass.ProviderID = tempVisitData.providerID;
                                // 21V22 - office stats per provider
                                tempProviderClass.Stats.AddVisit(tempVisitData);
                            }
                        }
                        else
                        {
                            if (ProcessXMLUtilities.Unescape(v.Element("Provider").Element("Column").Element("Value").Value) == ProcessXMLUtilities.Unescape(dp.name) &&
                            ProcessXMLUtilities.Unescape(v.Element("ProviderID").Element("Column").Element("Value").Value) == ProcessXMLUtilities.Unescape(dp.ID))
                            {
                                LoadVisitData tempVisitData = new LoadVisitData();
                                tempVisitData.LoadData(v, ChildVisitIds, displayAuditedDocument);
                                tempProviderClass.visitList.Add(tempVisitData);
                                tempProviderClass.ProviderName = tempVisitData.provider;
                                tempProviderClass.ProviderID = tempVisitData.providerID;
                                // 21V22 - office stats per provider
                                tempProviderClass.Stats.AddVisit(tempVisitData);
                                tempOfficeID = tempVisitData.officeID;
                            }
                        }
                    }
                    // With byOffice the entry goes to the office it was matched in; otherwise
                    // everything goes under the "MasterOffice" key.
                    if ((bool)reportData.byOffice)
                        officeData.dictOffices[tempOfficeID].providerVisitList.Add(tempProviderClass);
                    else
                        officeData.dictOffices["MasterOffice"].providerVisitList.Add(tempProviderClass);

                    // 21V22 - overall stats
                    GrandTotal.Add(tempProviderClass.Stats); // use the math-done subtotals instead of AddVisit
                }
            }
            else
            {
                // Without provider grouping, each office gets a single entry with no name.
                foreach (KeyValuePair<string, OfficeInformation.officeData> map in officeData.dictOffices)
                {
                    auditSummaryProviderClass tempProviderClass = new auditSummaryProviderClass(reportData.ExcludeProcedureOnly, reportData.IncludeAdditionalStatistics, reportData.ShowModStats);
                    tempProviderClass.visitList = new List<LoadVisitData>();
                    foreach (XElement v in visits)
                    {
                        // Each visit is parsed again for every office entry, because the parsing
                        // happens inside the office loop.
                        LoadVisitData tempVisitData = new LoadVisitData();
                        tempVisitData.LoadData(v, ChildVisitIds, displayAuditedDocument);
                        // When byOffice is false the office test is skipped and every visit is
                        // added.
                        if ((tempVisitData.officeID == map.Key) || !((bool)reportData.byOffice))
                        {
                            tempProviderClass.visitList.Add(tempVisitData);
                            // 21V22 - overall stats
                            tempProviderClass.Stats.AddVisit(tempVisitData);
                            // 21V22 - office stats
                            if ((bool)reportData.byOffice && !dictOfficeStats.ContainsKey(tempVisitData.officeID))
                                dictOfficeStats[tempVisitData.officeID] = tempProviderClass.Stats;
                        }
                        // Clearing the name also clears Stats.ProviderName through the setter.
                        tempProviderClass.ProviderName = "";
                        tempProviderClass.ProviderID = "";
                    }
                    // The entry is added to the same office that the outer loop is currently
                    // visiting.
                    map.Value.providerVisitList.Add(tempProviderClass);
                    // 21V22 - overall stats
                    GrandTotal.Add(tempProviderClass.Stats); // use the math-done subtotals instead of AddVisit
                }
            }
        }
    }

}
