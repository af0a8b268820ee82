using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Functionality to retrieve assigned patients data for the report.
    /// 
    /// </summary>
    public class Patients
    {
        // Stores grouped patient data (http://stackoverflow.com/a/3429968)
        public struct patientStruct
        {
            public string firstName;
            public string lastName;
            public string patientID;
            public string DOB;
            public string gender;
        }

        public ReportInformation reportData;
        public OfficeInformation officeData;
        private XDocument xmlReportData;
        public List<string> headerColumns = new List<string>();
        public Dictionary<string, string> headerText = new Dictionary<string, string>();
        public Dictionary<string, float> headerWidth = new Dictionary<string, float>();
        public List<patientStruct> singlePatient = new List<patientStruct>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public Patients()
        {
        }

        /// <summary>
        /// Loads Patients with information pulled from the reports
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
                    // which is not among the caught exceptions below.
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
                this.officeData.LoadData(xmlReportData, true);

                // Row Data - retrieves the row element of the XML (where the patients is stored)
                if (ProcessXMLUtilities.NodeChecker(this.xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {
                    // Collection to hold the order of the visible columns
                    headerColumns =
                        this.xmlReportData.Element("table").Element("ReportInformation").Element("data").Elements()
                            .Where(o => o.Element("Column").Element("Visible").Value == "True")
                            .OrderBy(o => int.Parse(ProcessXMLUtilities.Unescape(o.Element("Column").Element("Ordinal").Value)))
                            .Select(o => ProcessXMLUtilities.Unescape( o.Name.ToString() ))
                            .ToList();

                    // remove lastname, as it's going to be combined with first name field
                    headerColumns.Remove("LastName");
                    // pull headertext
                    headerText.Add("FirstName", "Patient Name");
                    // Add throws on a duplicate key, so calling LoadData twice on one instance
                    // fails here once the data element exists.
                    headerText.Add("DOB", "Date of Birth");
                    headerText.Add("Gender", "Gender");
                    headerText.Add("PatientID", "Patient ID");
                    // pull header width
                    headerWidth.Add("FirstName", 40.6F);
                    headerWidth.Add("DOB", 16.7F);
                    headerWidth.Add("Gender", 16.7F);
                    headerWidth.Add("PatientID", 25.1F);

                    // Gets all visits
                    IEnumerable<XElement> patients = ProcessXMLUtilities.GetVisits(this.xmlReportData);

                    // Each visit becomes one patientStruct in document order, appended to the
                    // existing list.
                    AddPatients(patients);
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
        /// Adds all patients to Patients from the encounter XML in patients.
        /// </summary>
        /// <param name="patients"></param>
        private void AddPatients(IEnumerable<XElement> patients)
        {
            foreach (XElement singlePatient in patients)
            {
                this.singlePatient.Add(AddThisPatient(singlePatient));
            }
        }

        /// <summary>
        /// Adds a single patient to Patients
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private patientStruct AddThisPatient(XElement p)
        {
            // All five fields are required per visit; any missing element chain throws and aborts
            // the load.
            patientStruct pat = new patientStruct()
            {
                firstName = ProcessXMLUtilities.Unescape(p.Element("FirstName").Element("Column").Element("Value").Value),
                lastName = ProcessXMLUtilities.Unescape(p.Element("LastName").Element("Column").Element("Value").Value),
                DOB = ProcessXMLUtilities.Unescape(p.Element("DOB").Element("Column").Element("Value").Value),
                gender = ProcessXMLUtilities.Unescape(p.Element("Gender").Element("Column").Element("Value").Value),
                patientID = ProcessXMLUtilities.Unescape(p.Element("PatientID").Element("Column").Element("Value").Value)
            };
            return pat;
        }

    }
}
