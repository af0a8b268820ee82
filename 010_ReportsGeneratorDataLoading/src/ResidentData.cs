/*
 * Loads a resident list report from an XML string. LoadData parses the string and builds
 * ReportInformation and OfficeInformation from the document. When ReportInformation has a data
 * node, it also fills the header columns, fixed captions and widths, and one residentStruct per
 * row returned by GetVisits. The listed failure types are rethrown as originalStackTraceException
 * with a message for the user.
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
    public class ResidentData
    {

        // Structure for storing the resident data
        public struct residentStruct
        {
            public string ID;
            public string firstName;
            public string lastName;
            public bool archived;
        }

        public ReportInformation reportData;
        public OfficeInformation officeData;

        /// <summary>
        /// Set by LoadData from the input string.
        /// </summary>
        private XDocument xmlReportData;

        /// <summary>
        /// These collections are filled by LoadData and never cleared. A second LoadData call on
        /// the same instance therefore throws ArgumentException from headerText.Add on a repeated
        /// key, and that exception is not wrapped.
        /// </summary>
        public List<string> headerColumns = new List<string>();
        public Dictionary<string, string> headerText = new Dictionary<string, string>();
        public Dictionary<string, float> headerWidth = new Dictionary<string, float>();

        public List<residentStruct> residentList = new List<residentStruct>();


        // Constructor, nothing special here
        public ResidentData()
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
                    // NotSupportedException is not among the caught types, so it reaches the
                    // caller unwrapped.
                    throw new NotSupportedException("Only report data given as an XML string is supported.");
                }

                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData, true);




                // Without a data node the header lists and residentList stay empty and no error is
                // raised.
                if (NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {

                    // Keeps only columns whose Visible text is exactly "True" and orders them by
                    // their integer Ordinal. For example, ordinals 3, 1, 2 give the second, third,
                    // then first column. A non-numeric Ordinal throws a FormatException that is
                    // wrapped below.
                    headerColumns = xmlReportData.Element("table").Element("ReportInformation").Element("data").
                       Elements().Where(o => o.Element("Column").Element("Visible").Value == "True").OrderBy(o => int.Parse(Unescape(o.Element("Column").Element("Ordinal").Value)))
                                                                                                       .Select(o => Unescape(o.Name.ToString())).ToList();


                    headerText.Add("ResidentID", "Resident ID");
                    headerText.Add("FirstName", "First Name");
                    headerText.Add("LastName", "Last Name");
                    headerText.Add("Archived", "Archived?");

                    // The four widths add up to 98.5.
                    headerWidth.Add("ResidentID", 28.8F);
                    headerWidth.Add("FirstName", 20.9F);
                    headerWidth.Add("LastName", 34.8F);
                    headerWidth.Add("Archived", 14.0F);


                    // Each element returned is read as one resident row.
                    IEnumerable<XElement> residents = ProcessXMLUtilities.GetVisits(xmlReportData);

                    AddResidents(residents);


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

        private void AddResidents(IEnumerable<XElement> residents)
        {

            foreach (XElement r in residents)
            {
                residentList.Add(AddThisResident(r));
            }



        }


        /// <summary>
        /// Every struct field must be assigned before the return because the local is not created
        /// with new, so a field added to residentStruct needs a line here. A missing element
        /// anywhere in a Column/Value path raises NullReferenceException.
        /// </summary>
        private residentStruct AddThisResident(XElement r)
        {
            residentStruct resident;

            resident.ID = Unescape(r.Element("ResidentID").Element("Column").Element("Value").Value);
            resident.firstName = Unescape(r.Element("FirstName").Element("Column").Element("Value").Value);
            resident.lastName = Unescape(r.Element("LastName").Element("Column").Element("Value").Value);
            resident.archived = GetTrueFalse(Unescape(r.Element("Archived").Element("Column").Element("Value").Value), true);

            return resident;

        }
    }
}
