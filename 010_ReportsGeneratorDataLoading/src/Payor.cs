using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Functionality to retrieve payor data for the report.
    /// 
    /// </summary>
    public class Payor
    {
        // Stores grouped payor data (http://stackoverflow.com/a/3429968)
        public struct payorStruct
        {
            public string payorID;
            public string payorName;
            public string defaultFeeSchedule;
        }

        public ReportInformation reportData;
        public OfficeInformation officeData;
        private XDocument xmlReportData;

        public List<payorStruct> indvPayor = new List<payorStruct>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public Payor()
        {
        }

        /// <summary>
        /// Loads Payor with information pulled from the reports
        /// </summary>
        /// <param name="xmlData">Encounter XML</param>
        /// <param name="reportPreferences">User selected load options</param>
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                // Load information from XML data as an XDocument
                if (xmlData is string)
                {
                    // Only string input is parsed; other types throw NotImplementedException,
                    // which is not caught here.
                    this.xmlReportData = XDocument.Parse(((string)xmlData));
                }
                else
                {
                    throw new NotImplementedException();
                }

                // Header Data (based on the ReportInformation class)
                this.reportData = new ReportInformation();
                this.reportData.LoadData(this.xmlReportData);

                // Office Information (header data - provider, etc.) (based on OfficeInformation class)
                this.officeData = new OfficeInformation();
                // Office data is loaded even when no data element exists, so headers can print for
                // an empty payor list.
                this.officeData.LoadData(xmlReportData, true);

                // Row Data - retrieves the row element of the XML (where the payor is stored)
                if (ProcessXMLUtilities.NodeChecker(this.xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {

                    // Gets all visits
                    IEnumerable<XElement> payors = ProcessXMLUtilities.GetVisits(this.xmlReportData);

                    // One payorStruct per visit element, appended in document order; the list is
                    // never cleared.
                    AddPayors(payors);
                }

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

        /// <summary>
        /// Adds all payors to PayorData from the encounter XML in payors.
        /// </summary>
        /// <param name="payors"></param>
        private void AddPayors(IEnumerable<XElement> payors)
        {
            foreach (XElement singlePayor in payors)
            {
                this.indvPayor.Add(AddThisPayor(singlePayor));
            }
        }

        /// <summary>
        /// Adds a single payor to PayorData
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private payorStruct AddThisPayor(XElement p)
        {
            // Payor, PayorID and DefaultFeeSchedule must all be present on each visit, or the
            // NullReferenceException handler reports the load as failed.
            payorStruct pay = new payorStruct()
            {
                payorName = ProcessXMLUtilities.Unescape(p.Element("Payor").Element("Column").Element("Value").Value),
                payorID = ProcessXMLUtilities.Unescape(p.Element("PayorID").Element("Column").Element("Value").Value),
                defaultFeeSchedule = ProcessXMLUtilities.Unescape(p.Element("DefaultFeeSchedule").Element("Column").Element("Value").Value)
            };
            return pay;
        }

    }
}
