/*
 * Loads note macros from a report XML string into records holding a name, a type label, a point
 * value and a description. LoadData parses the string and fills the report and office information
 * from the same document. When the report section has a data node, it calls AddMacro, which turns
 * each data element into a record through AddThisMacro. The list is never cleared, so a second
 * LoadData on one instance appends to it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.LoadDataUtilities;

namespace ReportsGenerator.DataLoading
{
    public class NoteMacrosData
    {
        #region data
        public ReportInformation          reportData;
        public OfficeInformation          officeData;
        private XDocument                 xmlReportData;
        /// <summary>
        /// Holds one entry per data element, in document order.
        /// </summary>
        public  List<macroStruct>         noteMacro = new List<macroStruct>();
        #endregion

        public struct macroStruct
        {
            public string name;
            public string type;
            public string pointValue;
            public string description;
        }

        public NoteMacrosData()
        {

        }

        public void LoadData(Object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                // Any input other than a string throws NotImplementedException, and malformed XML
                // throws from XDocument.Parse; neither is caught by the clauses below.
                if (xmlData is string) xmlReportData = XDocument.Parse((string)xmlData);
                else throw new NotImplementedException();

                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData);

                if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {
                    AddMacro();
                }

            }
            catch (NullReferenceException error)
            {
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

        private void AddMacro()
        {
            // Each data element directly under ReportInformation is one macro row.
            foreach (XElement macro in xmlReportData.Element("table").Element("ReportInformation").Elements("data"))
            {
                noteMacro.Add(AddThisMacro(macro));
            }
        }

        private macroStruct AddThisMacro(XElement macro)
        {
            macroStruct thisMacro = new macroStruct();
            // Every field is read as element/Column/Value, so a missing element throws
            // NullReferenceException, which LoadData rewraps.
            thisMacro.name = ProcessXMLUtilities.Unescape(macro.Element("MacroName").Element("Column").Element("Value").Value);
            string type = ProcessXMLUtilities.Unescape(macro.Element("MacroTypeID").Element("Column").Element("Value").Value);
            // The type id text "1" maps to Issue and "2" to Recommendation. Any other text,
            // including an empty value or " 1" with a leading space, becomes Other.
            switch (type)
            {
                case "1":
                    thisMacro.type = "Issue";
                    break; 
                case "2":
                    thisMacro.type = "Recommendation";
                    break;
                default:
                    thisMacro.type = "Other";
                    break;
            }
            // The point value stays as text, so no numeric check happens here.
            thisMacro.pointValue = ProcessXMLUtilities.Unescape(macro.Element("MacroPointValue").Element("Column").Element("Value").Value);
            thisMacro.description = ProcessXMLUtilities.Unescape(macro.Element("MacroContents").Element("Column").Element("Value").Value);
            return thisMacro;
        }
    }
}
