using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Functionality to retrieve modifier and unlisted code description data for reports.
    /// </summary>
    public class ModifiersData
    {
        // Stores data found in reports
        public struct ModifiersStruct
        {
            public string modifier;
            public string description;
        }

        public ReportInformation reportData;
        public OfficeInformation officeData;
        private XDocument xmlReportData;
        public List<ModifiersStruct> ModifiersList = new List<ModifiersStruct>();


        /// <summary>
        /// Constructor.
        /// </summary>
        public ModifiersData()
        {
        }

        /// <summary>
        /// Loads ModifierData with information pulled from the reports
        /// </summary>
        /// <param name="xmlData">Encounter XML</param>
        /// <param name="reportPreferences">User selected load options</param>
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            // Only string input is parsed; any other object type throws NotImplementedException,
            // which none of the catch blocks below handle, so it reaches the caller unwrapped.
            try
            {
                // Load information from XML data as an XDocument
                if (xmlData is string)
                {
                    this.xmlReportData = XDocument.Parse(((string)xmlData));
                }
                else
                {
                    throw new NotImplementedException();
                }

                // Header Data (based on the ReportInformation class)
                this.reportData = new ReportInformation();
                // Header and office data are loaded before the row check, so they are filled even
                // when the report has no data element.
                this.reportData.LoadData(this.xmlReportData);

                // Office Information (header data - provider, etc.) (based on OfficeInformation class)
                this.officeData = new OfficeInformation();
                this.officeData.LoadData(xmlReportData, true);

                // Row Data - retrieves the row element of the XML (where the modifiers is stored)
                if (ProcessXMLUtilities.NodeChecker(this.xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {
                    // Gets all visits
                    IEnumerable<XElement> modifiers = ProcessXMLUtilities.GetVisits(this.xmlReportData);

                    // Each visit element becomes one ModifiersStruct, kept in document order; the
                    // list is appended to and never cleared, so a second LoadData call on the same
                    // instance adds to the earlier rows.
                    AddModifiers(modifiers);
                }

            }
            catch (NullReferenceException ex)
            {
                // A missing element anywhere in the Element chains surfaces as a
                // NullReferenceException and is rewrapped here with a readable message and the
                // original exception.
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
        /// Adds all modifiers to ModifiersData from the encounter XML in modifiers
        /// </summary>
        /// <param name="modifiers"></param>
        private void AddModifiers(IEnumerable<XElement> modifiers)
        {
            foreach (XElement singleModifier in modifiers)
            {
                ModifiersList.Add(AddThisModifier(singleModifier));
            }
        }

        /// <summary>
        /// Adds a single modifier to ModifiersData
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private ModifiersStruct AddThisModifier(XElement m)
        {
            // Every visit must carry both Modifier and Description, each with Column/Value; if
            // either is absent the .Value access throws and the whole load fails through the
            // NullReferenceException handler.
            ModifiersStruct mod = new ModifiersStruct()
            {
                modifier = ProcessXMLUtilities.Unescape(m.Element("Modifier").Element("Column").Element("Value").Value),
                description = ProcessXMLUtilities.Unescape(m.Element("Description").Element("Column").Element("Value").Value)
            };
            return mod;
        }
    }
}
