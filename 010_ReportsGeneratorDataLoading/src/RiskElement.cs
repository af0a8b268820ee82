/*
 * Loads a risk element report from an XML string into a list of element, type and level entries.
 * LoadData parses the string and builds ReportInformation and OfficeInformation. If the report
 * information holds a data node, it also sets the visible ordered header columns, three fixed
 * captions and widths, and one riskElementStruct per row from GetVisits. The listed failures are
 * wrapped in originalStackTraceException with a readable message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.ReportInformation;
using System.Collections;
using static ReportsGenerator.DataLoading.OfficeInformation;
using static ReportsGenerator.DataLoading.ProcessXMLUtilities;

namespace ReportsGenerator.DataLoading
{
    public class RiskElement
    {

        // Structure for storing the risk element data
        public struct riskElementStruct
        {
            public string element;
            public string type;
            public string level;
        }

        public ReportInformation reportData;
        public OfficeInformation officeData;

        /// <summary>
        /// Parsed form of the string passed to LoadData.
        /// </summary>
        private XDocument xmlReportData;

        /// <summary>
        /// Appended to on every LoadData call without clearing, so reusing an instance makes
        /// headerText.Add throw ArgumentException on the first repeated key.
        /// </summary>
        public List<string> headerColumns = new List<string>();
        public Dictionary<string, string> headerText = new Dictionary<string, string>();
        public Dictionary<string, float> headerWidth = new Dictionary<string, float>();

        public List<riskElementStruct> riskList = new List<riskElementStruct>();


        // Constructor, nothing special here
        public RiskElement()
        {
        }

        // Function for reading in the XML for export
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            // First make sure that the data is parsed if it is a string
            try
            {
                if (xmlData is string)
                {
                    xmlReportData = XDocument.Parse((string)xmlData);
                }
                else
                {
                    // Any input that is not a string ends here; this exception is not caught below
                    // and propagates as is.
                    throw new NotSupportedException("Only report data given as an XML string is supported.");
                }

                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData, true);




                // When the data node is absent, riskList and the header collections stay empty and
                // loading still succeeds.
                if (NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {

                    // Only columns whose Visible value is exactly "True" are kept, sorted by the
                    // integer Ordinal. For example, ordinals 2, 3, 1 give the third, first, then
                    // second column. An unparsable Ordinal ends in a wrapped FormatException.
                    headerColumns = xmlReportData.Element("table").Element("ReportInformation").Element("data").
                       Elements().Where(o => o.Element("Column").Element("Visible").Value == "True").OrderBy(o => int.Parse(Unescape(o.Element("Column").Element("Ordinal").Value)))
                                                                                                       .Select(o => Unescape(o.Name.ToString())).ToList();


                    headerText.Add("RiskElement", "Risk Element");
                    headerText.Add("TypeofRisk", "Type of Risk");
                    headerText.Add("RiskLevel", "Risk Level");



                    // The three widths add up to 99.6.
                    headerWidth.Add("RiskElement", 33.4F);
                    headerWidth.Add("TypeofRisk", 33.4F);
                    headerWidth.Add("RiskLevel", 32.8F);




                    // Rows come from the same GetVisits call the resident report uses, and each
                    // row becomes one risk entry.
                    IEnumerable<XElement> risk = ProcessXMLUtilities.GetVisits(xmlReportData);

                    AddRisks(risk);


                }
            }
            catch (NullReferenceException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem retrieving visit information.");  //Due to a missing XML element
            }
            catch (MissingFieldException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem loading data for the visit.");  //Due to a missing XML attribute
            }
            catch (OutOfMemoryException ex)
            {
                throw new originalStackTraceException(ex, "Out of memory");
            }
            catch (FormatException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem with the format of the visit information.");  //Caused by a malformed value in the XML
            }


        }

        private void AddRisks(IEnumerable<XElement> risks)
        {

            foreach (XElement r in risks)
            {
                riskList.Add(AddThisRisk(r));
            }



        }


        /// <summary>
        /// Each field of the struct local must be assigned before it is returned, so any field
        /// added to riskElementStruct needs a matching assignment here. A row lacking one of the
        /// three elements raises NullReferenceException.
        /// </summary>
        private riskElementStruct AddThisRisk(XElement r)
        {
            riskElementStruct risk;

            risk.element = Unescape(r.Element("RiskElement").Element("Column").Element("Value").Value);
            risk.type = Unescape(r.Element("TypeofRisk").Element("Column").Element("Value").Value);
            risk.level = Unescape(r.Element("RiskLevel").Element("Column").Element("Value").Value);


            return risk;

        }

    }
}
