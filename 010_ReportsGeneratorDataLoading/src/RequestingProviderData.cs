/*
 * Parses a report XML string into header metadata and a list of requesting-provider records.
 * LoadData parses the string and fills report and office information from the same document. When
 * the report section has a data node, it derives the visible columns from the first data element
 * and adds fixed captions and widths for four columns. AddProviders then reads every data element
 * into a record. Headers and records are created once per instance and only added to, so one
 * instance supports one load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.LoadDataUtilities;

namespace ReportsGenerator.DataLoading
{
    public class RequestingProviderData
    {
        #region data
        public ReportInformation reportData;
        public OfficeInformation officeData;
        private XDocument xmlReportData;
        /// <summary>
        /// LoadData replaces this list on each load, while the caption and width dictionaries are
        /// only appended to.
        /// </summary>
        public  List<string> headerColumns = new List<string>();
        public  Dictionary<string, string> headerText = new Dictionary<string, string>();
        public  Dictionary<string, float> headerWidth = new Dictionary<string, float>();
        public  List<requestingProviderStruct> requestingProvider = new List<requestingProviderStruct>();
        #endregion

        /// <summary>
        /// One provider row; all five fields come from the Column/Value text of same-named child
        /// elements.
        /// </summary>
        public struct requestingProviderStruct
        {
            public string firstName;
            public string lastName;
            public string ID;
            public string specialty;
            public bool archived;
        }

        public RequestingProviderData()
        {

        }

        public void LoadData(Object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                // Any input other than a string throws NotImplementedException, and
                // XDocument.Parse throws on malformed XML; neither is among the exceptions caught
                // below.
                if (xmlData is string) xmlReportData = XDocument.Parse((string)xmlData);
                else throw new NotImplementedException();

                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData);

                if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {
                    // Columns come only from the children of the first data element. A child is
                    // visible when its Visible text is exactly "True", columns are ordered by
                    // integer Ordinal and named by element name, and a non-integer Ordinal throws
                    // FormatException, which is rewrapped below.
                    headerColumns = xmlReportData.Element("table").Element("ReportInformation").Element("data")
                        .Elements().Where(o => o.Element("Column").Element("Visible").Value == "True")
                        .OrderBy(o => int.Parse(ProcessXMLUtilities.Unescape(o.Element("Column").Element("Ordinal").Value)))
                        .Select(o => ProcessXMLUtilities.Unescape(o.Name.ToString())).ToList();
                    // Removing LastName leaves the name under the FirstName column, captioned
                    // Provider Name, while each record still carries lastName.
                    headerColumns.Remove("LastName");

                    // A second LoadData on the same instance repeats these keys, and
                    // Dictionary.Add then throws ArgumentException, which is not caught.
                    headerText.Add("FirstName", "Provider Name");
                    headerText.Add("ProviderID", "Provider ID");
                    headerText.Add("Specialty", "Specialty");
                    headerText.Add("Archived", "Archived");

                    // The four widths total 100 (38 + 24 + 31 + 7).
                    headerWidth.Add("FirstName", 38F);
                    headerWidth.Add("ProviderID", 24F);
                    headerWidth.Add("Specialty", 31F);
                    headerWidth.Add("Archived", 7F);

                    AddProviders();
                }

            }
            catch (NullReferenceException error)
            {
                // A missing element anywhere in the load, including the provider fields, arrives
                // here as NullReferenceException. It leaves with this message plus the original
                // message and stack trace text.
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

        private void AddProviders()
        {
            // Each data element directly under ReportInformation is one provider, so the element
            // used for the columns above is also read as the first provider.
            foreach (XElement provider in xmlReportData.Element("table").Element("ReportInformation").Elements("data"))
            {
                requestingProvider.Add(AddThisProvider(provider));
            }
        }

        private requestingProviderStruct AddThisProvider(XElement provider)
        {
            // archived is converted from its text by GetTrueFalse, while the other fields stay as
            // unescaped text.
            requestingProviderStruct thisProvider = new requestingProviderStruct()
            {
                firstName      = ProcessXMLUtilities.Unescape(provider.Element("FirstName").Element("Column").Element("Value").Value),
                lastName      = ProcessXMLUtilities.Unescape(provider.Element("LastName").Element("Column").Element("Value").Value),
                specialty      = ProcessXMLUtilities.Unescape(provider.Element("Specialty").Element("Column").Element("Value").Value),
                ID        = ProcessXMLUtilities.Unescape(provider.Element("ProviderID").Element("Column").Element("Value").Value),
                archived       = ProcessXMLUtilities.GetTrueFalse(ProcessXMLUtilities.Unescape(provider.Element("Archived").Element("Column").Element("Value").Value), true)
            };
            return thisProvider;
        }
    }
}
