/*
 * Parses a string of report XML into a fee schedule model holding report and office details, the
 * visible columns in order with their labels and widths, and one record of code, fees and RVU
 * values per visit element. LoadData is the entry point and fills the public fields in place. It
 * passes the elements from ProcessXMLUtilities.GetVisits to AddFeeSchedule, which appends one
 * struct per element built by AddThisFeeSchedule. Columns and rows are filled only when the
 * ReportInformation node passes the NodeChecker test for a data child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Pulls the information from the XML in encounter_v7_1 and organizes it
    /// like the Report Module would.
    /// </summary>
    public class FeeScheduleData
    {
        private XDocument xmlReportData = null;

        // Document information
        public ReportInformation reportData = null;
        public OfficeInformation officeData = null;

        /// <summary>
        /// Holds unescaped element names of the visible columns in Ordinal order; headerText and
        /// headerWidth are keyed by ten fixed names, so a column name outside that set has no label
        /// or width.
        /// </summary>
        public List<string> headerColumns = new List<string>();
        public Dictionary<string, string> headerText = new Dictionary<string, string>();
        public Dictionary<string, float> headerWidth = new Dictionary<string, float>();
        public List<FeeScheduleStruct> feeScheduleList = new List<FeeScheduleStruct>();

        /// <summary>
        /// Code and modifier stay as text, while the eight fee and RVU values are parsed as float.
        /// </summary>
        public struct FeeScheduleStruct
        {
            public string code;
            public float facilityFee;
            public float nonFacilityFee;
            public float workRVU;
            public float facilityPERVU;
            public float facilityTotalRVU;
            public float nonFacilityPERVU;
            public float nonFacilityTotalRVU;
            public float malpracticeRVU;
            public string modifier;
        }

        /// <summary>
        /// Loads the fee schedule data into the FeeScheduleData.
        /// </summary>
        /// <param name="xmlData">The project's ReportData information as a string.</param>
        /// <param name="reportPreferences">Holds the settings for how to determine the line breaks.</param>
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            // Four exception types are rethrown wrapped in originalStackTraceException with a
            // message: NullReferenceException from a missing element, MissingFieldException,
            // OutOfMemoryException and FormatException from a bad number. The
            // NotImplementedException for a non-string argument is not caught.
            try
            {
                if (xmlData is string)
                    xmlReportData = XDocument.Parse((string)xmlData);
                else
                    throw new NotImplementedException();

                // Report and office details load before the column check, so they are set even
                // when the columns and rows stay empty.
                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);
                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData, true);

                if (ProcessXMLUtilities.NodeChecker(xmlReportData.Element("table").Element("ReportInformation"), "data"))
                {
                    // Keeps children whose Column/Visible text is exactly "True" and sorts them by
                    // the integer in Column/Ordinal. For example, WorkRVU with ordinal 1 and Code
                    // with ordinal 2 give [WorkRVU, Code]; a non-numeric ordinal throws
                    // FormatException.
                    headerColumns = xmlReportData.Element("table").Element("ReportInformation").Element("data").Elements().Where(o => o.Element("Column").Element("Visible").Value == "True").OrderBy(o => int.Parse(ProcessXMLUtilities.Unescape(o.Element("Column").Element("Ordinal").Value))).Select(o => ProcessXMLUtilities.Unescape(o.Name.ToString())).ToList();
                    // Dictionary.Add throws ArgumentException for a key already present, so these
                    // calls succeed only while headerText and headerWidth are still empty.
                    headerText.Add("Code", "Code");
                    headerText.Add("FacilityFee", "Facility Fee");
                    headerText.Add("NonFacilityFee", "Non Facility Fee");
                    headerText.Add("WorkRVU", "Work RVU");
                    headerText.Add("FacilityPERVU", "Facility PE-RVU");
                    headerText.Add("FacilityTotalRVU", "Facility Total RVU");
                    headerText.Add("NonFacilityPERVU", "Non Facility PE-RVU");
                    headerText.Add("NonFacilityTotalRVU", "Non Facility Total RVU");
                    headerText.Add("MalpracticeRVU", "Malpractice RVU");
                    headerText.Add("Modifier", "Modifier");

                    headerWidth.Add("Code", 10);
                    headerWidth.Add("FacilityFee", 10);
                    headerWidth.Add("NonFacilityFee", 10);
                    headerWidth.Add("WorkRVU", 10);
                    headerWidth.Add("FacilityPERVU", 10);
                    headerWidth.Add("FacilityTotalRVU", 10);
                    headerWidth.Add("NonFacilityPERVU", 10);
                    headerWidth.Add("NonFacilityTotalRVU", 10);
                    headerWidth.Add("MalpracticeRVU", 10);
                    headerWidth.Add("Modifier", 10);

                    // Rows come from the visit elements, not from the data node read for the
                    // headers.
                    var visits = ProcessXMLUtilities.GetVisits(xmlReportData);
                    AddFeeSchedule(visits);
                }
            }
            catch (System.NullReferenceException e) { throw new originalStackTraceException(e, "There was a problem retrieving visit information."); }
            catch (System.MissingFieldException e) { throw new originalStackTraceException(e, "There was a problem loading data for the visit."); }
            catch (OutOfMemoryException e) { throw new originalStackTraceException(e, "Out of memory"); }
            catch (FormatException e) { throw new originalStackTraceException(e, "There was a problem with the format of the visit information."); }
        }

        /// <summary>
        /// Constructs the list of fee schedule.
        /// </summary>
        private void AddFeeSchedule(IEnumerable<XElement> feeSchedules)
        {
            // Rows are appended in enumeration order, and an empty sequence leaves feeScheduleList
            // unchanged.
            foreach (XElement feeSchedule in feeSchedules)
            {
                feeScheduleList.Add(AddThisFeeSchedule(feeSchedule));
            }
        }

        /// <summary>
        /// Constructs a single fee schedule entry.
        /// </summary>
        private FeeScheduleStruct AddThisFeeSchedule(XElement f)
        {
            FeeScheduleStruct feeSchedule = new FeeScheduleStruct();
            // Each value is read from Element/Column/Value, so any missing child throws
            // NullReferenceException. Every slash in the code gains a trailing space, so
            // 99213/99214 becomes 99213/ 99214.
            feeSchedule.code = ProcessXMLUtilities.Unescape(f.Element("Code").Element("Column").Element("Value").Value).Replace("/", "/ ");
            // float.Parse follows the current culture; empty or non-numeric text throws
            // FormatException, which LoadData reports as a format problem.
            feeSchedule.facilityFee = float.Parse(ProcessXMLUtilities.Unescape(f.Element("FacilityFee").Element("Column").Element("Value").Value));
            feeSchedule.nonFacilityFee = float.Parse(ProcessXMLUtilities.Unescape(f.Element("NonFacilityFee").Element("Column").Element("Value").Value));
            feeSchedule.workRVU = float.Parse(ProcessXMLUtilities.Unescape(f.Element("WorkRVU").Element("Column").Element("Value").Value));
            feeSchedule.facilityPERVU = float.Parse(ProcessXMLUtilities.Unescape(f.Element("FacilityPERVU").Element("Column").Element("Value").Value));
            feeSchedule.facilityTotalRVU = float.Parse(ProcessXMLUtilities.Unescape(f.Element("FacilityTotalRVU").Element("Column").Element("Value").Value));
            feeSchedule.nonFacilityPERVU = float.Parse(ProcessXMLUtilities.Unescape(f.Element("NonFacilityPERVU").Element("Column").Element("Value").Value));
            feeSchedule.nonFacilityTotalRVU = float.Parse(ProcessXMLUtilities.Unescape(f.Element("NonFacilityTotalRVU").Element("Column").Element("Value").Value));
            feeSchedule.malpracticeRVU = float.Parse(ProcessXMLUtilities.Unescape(f.Element("MalpracticeRVU").Element("Column").Element("Value").Value));
            feeSchedule.modifier = ProcessXMLUtilities.Unescape(f.Element("Modifier").Element("Column").Element("Value").Value);

            return feeSchedule;
        }
    }
}
