/*
 * Loads a list of specialty code and name pairs from a report XML string. LoadData parses the
 * string and fills report and office information from the same document. When the report section
 * has a data node, it passes the elements from GetVisits to AddSpecialties, which builds one
 * record per element through AddThisSpecialty. The list only grows, so repeated loads on one
 * instance append to it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.LoadDataUtilities;

namespace ReportsGenerator.DataLoading
{
    public class SpecialtyData
    {
        #region data
        public OfficeInformation officeData;
        public ReportInformation reportData;
        private XDocument xmlReportData;
        /// <summary>
        /// Records are kept in the order GetVisits yields them, and duplicates are kept.
        /// </summary>
        public  List<SpecialtyStruct> SpecialtyList = new List<SpecialtyStruct>();
        #endregion

        public struct SpecialtyStruct
        {
            public string code;
            public string specialtyName;
        }

        public SpecialtyData()
        {

        }

        public void LoadData(Object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                // Non-string input throws NotImplementedException and malformed XML throws from
                // XDocument.Parse; neither is caught by the clauses below.
                if (xmlData is string) xmlReportData = XDocument.Parse((string)xmlData);
                else throw new NotImplementedException();

                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData);

                if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {
                    var specs = ProcessXMLUtilities.GetVisits(xmlReportData);
                    AddSpecialties(specs);
                }
            }
            catch (NullReferenceException error)
            {
                // A missing SpecialtyCode or Specialty element arrives here as a
                // NullReferenceException.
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

        private void AddSpecialties(IEnumerable<XElement> specialties)
        {
            foreach (XElement theSpecialty in specialties)
            {
                SpecialtyList.Add(AddThisSpecialty(theSpecialty));
            }
        }

        private SpecialtyStruct AddThisSpecialty(XElement s)
        {
            SpecialtyStruct thisSpecialty = new SpecialtyStruct()
            {
                code = ProcessXMLUtilities.Unescape(s.Element("SpecialtyCode").Element("Column").Element("Value").Value).Replace("/", "/ "),
                specialtyName = ProcessXMLUtilities.Unescape(s.Element("Specialty").Element("Column").Element("Value").Value)
            };
            return thisSpecialty;
        }
    }
}
