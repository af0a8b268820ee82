/*
 * Parses a report XML string into header metadata and a list of attending-provider records.
 * LoadData must run first: it parses the string, fills the report and office information from the
 * same document, and, when the report section has a data node, builds the visible column list,
 * fixed captions and widths, and one record per element that GetVisits returns, through
 * AddProviders and AddThisProvider. The header dictionaries and the provider list are created with
 * the instance and never cleared, so one instance supports one load. Four exception types are
 * rewrapped with a plain message, and any other failure passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.LoadDataUtilities;

namespace ReportsGenerator.DataLoading
{
    public class AttendingProvidersData
    {
        #region data
        /// <summary>
        /// Both this and officeData are null until LoadData runs, and each load rebuilds them from
        /// the parsed document.
        /// </summary>
        public ReportInformation          reportData;
        public OfficeInformation          officeData;
        private XDocument                 xmlReportData;
        /// <summary>
        /// Holds the visible column element names in ordinal order. LoadData replaces this list
        /// wholesale, while headerText and headerWidth are only added to.
        /// </summary>
        public  List<string>                     headerColumns   = new List<string>();
        public  Dictionary<string, string>       headerText      = new Dictionary<string, string>();
        public  Dictionary<string, float>        headerWidth     = new Dictionary<string, float>();
        public  List<attendingProviderStruct>    attendingProviderList = new List<attendingProviderStruct>();
        #endregion

        /// <summary>
        /// One provider row. Every field comes from the Column/Value text of a same-named child
        /// element, so a row missing any of the seven elements fails the whole load.
        /// </summary>
        public struct attendingProviderStruct
        {
            public string ID;
            public string firstName;
            public string lastName;
            public string specialty;
            public string defaultExamType;
            public string defaultFeeSchedule;
            public bool archived;
        }

        public AttendingProvidersData()
        {

        }

        /// <summary>
        /// Only string input is accepted; any other object throws NotImplementedException. None of
        /// the catch clauses handle that exception, so it reaches the caller as is, and so does a
        /// parse error from XDocument.Parse.
        /// </summary>
        public void LoadData(Object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                if (xmlData is string) xmlReportData = XDocument.Parse((string)xmlData);
                else throw new NotImplementedException();

                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData);

                if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {
                    // Treats the children of the first data element as column descriptors. It
                    // keeps those whose Visible text is exactly "True" (case-sensitive), sorts
                    // them by the integer Ordinal and keeps their element names; ordinals 3, 1, 2
                    // on columns C, A, B give A, B, C. A non-numeric Ordinal throws
                    // FormatException, which is rewrapped below.
                    headerColumns = xmlReportData.Element("table").Element("ReportInformation").Element("data")
                        .Elements().Where(o => o.Element("Column").Element("Visible").Value == "True")
                        .OrderBy(o => int.Parse(ProcessXMLUtilities.Unescape(o.Element("Column").Element("Ordinal").Value)))
                        .Select(o => ProcessXMLUtilities.Unescape(o.Name.ToString())).ToList();
                    // Removing LastName leaves the name under the single FirstName column,
                    // captioned Provider Name, while each record still fills lastName. When
                    // LastName is not visible, Remove does nothing.
                    headerColumns.Remove("LastName");

                    // Dictionary.Add throws ArgumentException on a repeated key, so a second
                    // LoadData on the same instance fails here. That exception is not among those
                    // caught.
                    headerText.Add("FirstName",           "Provider Name");
                    headerText.Add("ProviderID", "Provider ID");
                    headerText.Add("Specialty", "Specialty");
                    headerText.Add("DefaultExamType",     "Exam Type");
                    headerText.Add("DefaultFeeSchedule",  "Fee Schedule");
                    headerText.Add("Archived",    "Archived");

                    // The six widths total 100 (26.5 + 11.5 + 16 + 24 + 17 + 5).
                    headerWidth.Add("FirstName", 26.5F);
                    headerWidth.Add("ProviderID", 11.5F);
                    headerWidth.Add("Specialty", 16F);
                    headerWidth.Add("DefaultExamType", 24F);
                    headerWidth.Add("DefaultFeeSchedule", 17F);
                    headerWidth.Add("Archived", 5F);

                    var visits = ProcessXMLUtilities.GetVisits(xmlReportData);
                    AddProviders(visits);
                }

            }
            catch (NullReferenceException error)
            {
                // The wrapped error keeps the original message and stack trace text alongside this
                // plain message. A missing element anywhere above, including in AddThisProvider,
                // arrives through this clause.
                throw new originalStackTraceException(error, "There was a problem retrieving visit information.");
            }
            catch (System.MissingFieldException error)
            {
                throw new originalStackTraceException(error, "There was a problem loading data for the visit.");
            }
            catch (OutOfMemoryException error)
            {
                throw new originalStackTraceException(error, "Out of memory");
            }
            catch (FormatException error)
            {
                throw new originalStackTraceException(error, "There was a problem with the format of the visit information.");
            }
        }

        /// <summary>
        /// Appends records in the order the sequence yields them and keeps duplicates.
        /// </summary>
        private void AddProviders(IEnumerable<XElement> attendingProviders)
        {
            foreach (XElement aVisit in attendingProviders)
            {
                attendingProviderList.Add(AddThisProvider(aVisit));
            }
        }

        private attendingProviderStruct AddThisProvider(XElement a)
        {
            // Each value is read as element/Column/Value and then unescaped. A missing element
            // throws NullReferenceException, which LoadData rewraps, and archived is converted
            // from its text by GetTrueFalse.
            attendingProviderStruct thisProvider = new attendingProviderStruct()
            {
                ID    =       ProcessXMLUtilities.Unescape(a.Element("ProviderID").Element("Column").Element("Value").Value),
                firstName =       ProcessXMLUtilities.Unescape(a.Element("FirstName").Element("Column").Element("Value").Value),
                lastName =       ProcessXMLUtilities.Unescape(a.Element("LastName").Element("Column").Element("Value").Value),
                specialty    =       ProcessXMLUtilities.Unescape(a.Element("Specialty").Element("Column").Element("Value").Value),
                defaultExamType    =       ProcessXMLUtilities.Unescape(a.Element("DefaultExamType").Element("Column").Element("Value").Value),
                defaultFeeSchedule    =       ProcessXMLUtilities.Unescape(a.Element("DefaultFeeSchedule").Element("Column").Element("Value").Value),
                archived     =       ProcessXMLUtilities.GetTrueFalse(ProcessXMLUtilities.Unescape(a.Element("Archived").Element("Column").Element("Value").Value), true)
};
            return thisProvider;
        }
    }
}
