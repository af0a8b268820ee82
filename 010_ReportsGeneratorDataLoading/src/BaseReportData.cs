using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Base class for the report data loader. Descendants of this class load the data required for the reports being produced.
    /// </summary>
    public class BaseReportData
    {
        public ReportInformation reportData = null;
        public XDocument xmlReportData;
        public OfficeInformation officeData = null;

        public List<string> headerColumns = new List<string>();
        public string summaryComments;

        /// <summary>
        /// Nullable so the value is computed once, on the first read after reportData is set.
        /// </summary>
        private bool? isNet;
        public ReportInformation.ReportPreferences reportPreferences = null;

        /// <summary>
        /// Is this a NET financial Error process? That is, Usual minus expected reimbursed minus writeoff and bundled amounts.
        /// As such the adjusted reimbursement is not needed.
        /// </summary>
        public bool isNetFinancialError
        {
            get
            {
                // Before reportData is loaded the cache stays empty and the property returns
                // false, so a read made too early does not fix the value.
                if (!isNet.HasValue && reportData != null)
                {
                    // Only the exact code "N" selects the net calculation; any other value,
                    // including null, means not net.
                    isNet = reportData.finErrror == "N";
                }
                return isNet.GetValueOrDefault();
            }
        }

        /// <summary>
        /// A null byProvider counts as false.
        /// </summary>
        public bool ByProvider => reportData.byProvider == true;

        public bool ByOffice => reportData.byOffice == true;

        /// <summary>
        /// The common code for processsing data supplied in an XML formatted document. Parse the document, call routine to construct the standard
        /// ReportInformation class, set via preferences callers information about the current office and provider classes, cache the comments.
        /// </summary>
        /// <param name="xmlData"></param>
        public void LoadCommonData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            // The preferences are stored before parsing, so they are set even when the data type
            // is rejected below.
            this.reportPreferences = reportPreferences;

            if (xmlData is XDocument xDoc)
            {
                xmlReportData = xDoc;
            }
            else if (xmlData is string xmlText)
            {
                xmlReportData = XDocument.Parse(xmlText);
            }
            else
            {
                throw new ArgumentException("Unsupported report data type.", nameof(xmlData));
            }

            // ReportInformation must be loaded before OfficeInformation, because ByOffice reads
            // reportData.
            reportData = new ReportInformation();
            reportData.LoadData(xmlReportData);

            officeData = new OfficeInformation();
            officeData.LoadData(xmlReportData, ByOffice);

            // Requires a root "table" element with a "sumComments" child; if either is missing,
            // reading Value throws NullReferenceException.
            summaryComments = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("sumComments").Value);
        }

        /// <summary>
        /// Determine the order to display columns based on the column ordinals
        /// </summary>
        public void GetHeadersFromReportData()
        {
            if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
            {
                // Only columns whose Visible value is exactly "True" are kept, which is case
                // sensitive. A non-numeric Ordinal makes Int32.Parse throw FormatException.
                // Element names are unescaped so they match keys such as "PatID".
                headerColumns = xmlReportData.Element("table").Element("ReportInformation").Element("data").Elements()
                .Where(o => o.Element("Column").Element("Visible").Value == "True")
                .OrderBy(o => Int32.Parse(ProcessXMLUtilities.Unescape(o.Element("Column").Element("Ordinal").Value)))
                .Select(o => ProcessXMLUtilities.Unescape(o.Name.ToString())).ToList();
            }
            else
            {
                // Loaders catch MissingFieldException and rethrow it with a message for the user.
                throw new MissingFieldException("Malformed Report Information missing \"data\"");
            }
        }


        /// <summary>
        /// The grouping key defines the individual groups we see in reporting variables. Base, by office / by provider, or by reviewer naming depends on the
        /// descendant's use of this method. The default produces by office / provider)
        /// </summary>
        /// <param name="visitData"></param>
        /// <returns></returns>
        protected virtual string GetGroupKey(LoadVisitData visitData)
        {
            List<string> list = new List<string>();
            // Keys are tab-joined, so grouping and sort order follow office then provider. The
            // trailing Trim keeps a key from ending in an empty field.
            if (ByOffice)
            {
                list.Add(visitData.office);
                list.Add(visitData.officeID);
            }
            if (ByProvider)
            {
                // A null provider becomes empty, so visits with no provider share one group.
                list.Add(visitData.provider ?? "");
                list.Add(visitData.providerID ?? "");
            }
            return string.Join("\t", list).Trim();
        }

        /// <summary>
        /// Sometimes we'd like to print the office names separately; this is used when we print office and provider names together. Default behavior
        /// includes both office and provider names.
        /// </summary>
        /// <param name="visitData"></param>
        /// <param name="printOffice"></param>
        /// <returns></returns>
        protected virtual string GetGroupName(LoadVisitData visitData, bool printOffice = false)
        {
            string result = "";

            // The " - " separator is only added when a provider name follows it.
            if (printOffice && ByOffice && ByProvider)
            {
                result = visitData.office + " - ";
            }
            else if (printOffice && ByOffice)
            {
                result = visitData.office;
            }

            if (ByProvider)
            {
                // An empty providerID, not an empty name, decides the "(No Provider)" label.
                if (string.IsNullOrEmpty(visitData.providerID))
                {
                    result += "(No Provider)";
                }
                else
                {
                    result += visitData.provider;
                }
            }
            return result;
        }

        /// <summary>
        /// Base visit routine, classes supporting individual summaries and audit details inherit from this interface by storing visits in common structure
        /// (OfficeInformation.ProviderClassVisits) otherwise there are overriden class instances for specific data structures.
        /// </summary>
        /// <param name="visits"></param>
        protected virtual void AddVisits(IEnumerable<XElement> visits)
        {
            // Computed once per call and passed to every visit's loader.
            var inactiveVisits = LoadDataUtilities.CreateChildVisitIdList(xmlReportData);
            Dictionary<string, OfficeInformation.ProviderClassVisits> dictGrouped = new Dictionary<string, OfficeInformation.ProviderClassVisits>();
            string lastKey = null;
            // Placeholder only; it is replaced at the first visit because lastKey starts as null
            // and no key is null.
            OfficeInformation.ProviderClassVisits lastGroup = MakeGroupingClass();
            foreach (XElement visit in visits)
            {
                var visitData = new LoadVisitData();
                visitData.LoadData(visit, inactiveVisits, false);

                string currentKey = GetGroupKey(visitData);

                // A new group is started only when the key changes, so visits must arrive sorted
                // by the key. Interleaved keys would overwrite a dictionary entry and drop the
                // earlier group's visits.
                if (currentKey != lastKey)
                {
                    lastKey = currentKey;
                    lastGroup = MakeGroupingClass(visitData);
                    dictGrouped[currentKey] = lastGroup;
                }

                lastGroup.AddVisit(visitData);
            }

            // Groups are sorted by key, an ordinal string order of the tab-joined fields, before
            // being attached.
            if (reportData.byOffice == true)
            {
                foreach (OfficeInformation.ProviderClassVisits visitGroup in dictGrouped.OrderBy(o => o.Key).Select(o => o.Value))
                {
                    // The office must already exist in dictOffices, keyed by officeID, or the
                    // indexer throws KeyNotFoundException.
                    officeData.dictOffices[visitGroup.OfficeKey].providerVisitList.Add(visitGroup);
                }
            }
            else
            {
                foreach (OfficeInformation.ProviderClassVisits visitGroup in dictGrouped.OrderBy(o => o.Key).Select(o => o.Value))
                {
                    // Without office grouping, every group goes to the single "MasterOffice"
                    // entry, which must exist.
                    officeData.dictOffices["MasterOffice"].providerVisitList.Add(visitGroup);
                }
            }
        }

        /// <summary>
        /// The default grouping class may be overriden in descendants to control how sub-units are processed/ named.
        /// </summary>
        /// <returns></returns>
        protected virtual OfficeInformation.ProviderClassVisits MakeGroupingClass()
        {
            return new OfficeInformation.ProviderClassVisits();
        }

        /// <summary>
        /// The default creation method both instantiates a grouping class and sets some common properties
        /// </summary>
        /// <param name="visitData"></param>
        /// <returns></returns>
        protected virtual OfficeInformation.ProviderClassVisits MakeGroupingClass(LoadVisitData visitData)
        {
            // The provider key is name then ID, while the productivity override uses ID then name.
            return new OfficeInformation.ProviderClassVisits
            {
                OfficeKey = visitData.officeID,
                ProviderKey = visitData.provider + "\t" + visitData.providerID
            };
        }
    }
}
