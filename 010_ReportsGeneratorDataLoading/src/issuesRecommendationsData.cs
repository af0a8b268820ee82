/*
 * Reads report XML, given as an XDocument or a string, into lists of issues, recommendations and
 * other notes, along with a signature-line count, an other-notes flag and summary comments.
 * LoadData reads the office, report and header settings first, because ProcessData needs
 * IncludeOtherNotes to decide whether to keep type 3 macros. ProcessData unescapes each data
 * element's issuesAndRecommendations value, parses it as XML rows and files each row by macroType.
 * Issues are counted per name and text, while recommendations and other notes are kept once each.
 * All three lists end sorted by macroName.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Pulls the information from the XML in encounter_v7_1 and organizes it
    /// like the Report Module would.
    /// </summary>
    public class issuesRecommendationsData
    {
        /// <summary>
        /// Either the caller's XDocument itself or one parsed from the string; ProcessData reads
        /// from it.
        /// </summary>
        private XDocument xmlReportData = null;

        // Document information
        public OfficeInformation officeData = null;
        public ReportInformation reportData = null;
        public List<IssuesAndRecommendations> IssuesList = new List<IssuesAndRecommendations>();
        public List<IssuesAndRecommendations> RecommendationsList = new List<IssuesAndRecommendations>();
        public List<IssuesAndRecommendations> OtherList = new List<IssuesAndRecommendations>();

        public int totalSignatureLines;
        
        /// <summary>
        /// Only issue entries get encounters set; recommendations and other notes leave it at 0.
        /// </summary>
        public struct IssuesAndRecommendations
        {
            public int encounters;
            public string macroContents;
            public string macroName;
        }

        /// <summary>
        /// Set in LoadData before ProcessData runs, because type 3 rows are dropped while it is
        /// false.
        /// </summary>
        public bool IncludeOtherNotes;
        public string summaryComments;

        public issuesRecommendationsData()
        {
        }

        /// <summary>
        /// Loads the issues and recommendations data into the issuesRecommendationsData.
        /// </summary>
        /// <param name="xmlData">Either an XDocument or string project's ReportData information.</param>
        /// <param name="reportPreferences">Holds the settings for how to determine the line breaks.</param>
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            // Missing elements, bad formats and the other listed exceptions are wrapped in
            // originalStackTraceException; a NotImplementedException for an unsupported argument
            // type passes through unchanged.
            try
            {
                if (xmlData is XDocument)
                    xmlReportData = (XDocument)xmlData;
                else if (xmlData is string)
                    xmlReportData = XDocument.Parse((string)xmlData);
                else
                    throw new NotImplementedException();

                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData, true);
                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                // TwoSignatureLines is checked first, so it wins when both flags are true; when
                // only OneSignatureLine is true the count is 1.
                if (ProcessXMLUtilities.GetTrueFalse(ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("TwoSignatureLines").Value), true))
                    totalSignatureLines = 2;
                else if (ProcessXMLUtilities.GetTrueFalse(ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("Header").Element("OneSignatureLine").Value), true))
                    totalSignatureLines = 1;
                else
                    totalSignatureLines = 0;

                // This used to start life as a legacy project that did not have this element.  I will assume that if it
                // is missing, I don't want to include event/consultations.
                string nonCodingMarMacsSetting = xmlReportData.Element("table").Element("Header").Element("IncludeOtherNoteMacros")?.Value;
                // Empty text gives false as well; only non-empty text reaches GetTrueFalse.
                if (string.IsNullOrEmpty(nonCodingMarMacsSetting))
                    IncludeOtherNotes = false;
                else
                    IncludeOtherNotes = ProcessXMLUtilities.GetTrueFalse(nonCodingMarMacsSetting, true);

                // Times ProcessData and writes the elapsed ticks to the console.
                System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
                timer.Start();
                ProcessData();
                timer.Stop();
                Console.WriteLine($"I&R Process Data: {timer.ElapsedTicks}");

                // Read after ProcessData, so a missing sumComments element throws only once the
                // lists are already built.
                summaryComments = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("sumComments").Value);
            }
            catch (System.NullReferenceException e) { throw new originalStackTraceException(e, "There was a problem retrieving visit information."); }
            catch (System.MissingFieldException e) { throw new originalStackTraceException(e, "There was a problem loading data for the visit."); }
            catch (OutOfMemoryException e) { throw new originalStackTraceException(e, "Out of memory"); }
            catch (FormatException e) { throw new originalStackTraceException(e, "There was a problem with the format of the visit information."); }
        }

        /// <summary>
        /// Processes the data into the component lists.
        /// </summary>
        private void ProcessData()
        {
            XDocument trimmedList = XDocument.Parse("<table></table>");
            // Yields one string per data element from issuesAndRecommendations/Column/Value; the
            // query is lazy and runs inside the foreach below.
            IEnumerable<string> allMacros = xmlReportData.Element("table").Element("ReportInformation").Elements("data").Select(o => ProcessXMLUtilities.Unescape(o.Element("issuesAndRecommendations").Element("Column").Element("Value").Value));
            // Keys join macroName and macroText with a tab, so rows with the same name but
            // different text are counted apart. For example, two type 1 rows named A with text x
            // give one issue with encounters 2.
            var issuesHisto = new Dictionary<string, int>();
            var recommendationDict = new HashSet<string>();
            var otherDict = new HashSet<string>();

            foreach (string macroCombination in allMacros)
            {
                // Empty values and the bare table forms hold no rows, so they are skipped before
                // parsing.
                if (string.IsNullOrEmpty(macroCombination))
                {
                    continue;
                }
                string unescaped = ProcessXMLUtilities.Unescape(macroCombination);
                if (unescaped == "</table>" || unescaped == "<table></table>")
                {
                    continue;
                }
                trimmedList.Element("table").Add(XElement.Parse(unescaped).Elements("row"));

                // The text is parsed again so that each direct row child can be classified; a
                // missing macroName, macroContents or macroType throws NullReferenceException.
                foreach (XElement mac in XElement.Parse(unescaped).Elements("row"))
                {
                    string macroName = mac.Element("macroName").Value.Trim();
                    string macroText = ProcessXMLUtilities.Unescape(mac.Element("macroContents").Value).Trim();

                    string hashKey = macroName + "\t" + macroText;
                    string macroType = mac.Element("macroType").Value;
                    int count;
                    switch (macroType)
                    {
                        // For an issue, the first sighting of a key adds an entry with encounters
                        // 1, and later sightings only raise the histogram count.
                        case "1":
                            if (issuesHisto.TryGetValue(hashKey, out count))
                            {
                                issuesHisto[hashKey] = count + 1;
                            }
                            else
                            {
                                issuesHisto[hashKey] = 1;
                                this.IssuesList.Add(new issuesRecommendationsData.IssuesAndRecommendations
                                {
                                    macroName = macroName,
                                    encounters = 1,
                                    macroContents = macroText,
                                });
                            }
                            break;
                        // A recommendation is kept once per key; continue skips to the next row
                        // without adding it again.
                        case "2":
                            if (recommendationDict.Contains(hashKey))
                            {
                                continue;
                            }
                            this.RecommendationsList.Add(new issuesRecommendationsData.IssuesAndRecommendations
                            {
                                macroName = macroName,
                                macroContents = macroText,
                            });
                            recommendationDict.Add(hashKey);
                            break;
                        // An other note is kept once per key, and only when IncludeOtherNotes is
                        // true; any other macroType is ignored.
                        case "3":
                            if (this.IncludeOtherNotes && !otherDict.Contains(hashKey))
                            {
                                OtherList.Add(new issuesRecommendationsData.IssuesAndRecommendations
                                {
                                    macroName = macroName,
                                    macroContents = macroText,
                                });
                                otherDict.Add(hashKey);
                            }
                            break;
                    }
                }
                // Copies the histogram totals into the issue entries. Each entry is read, changed
                // and written back because IssuesAndRecommendations is a struct and the list
                // indexer returns a copy.
                for (int i = 0; i < this.IssuesList.Count; i++)
                {
                    IssuesAndRecommendations note = this.IssuesList[i];
                    int count;
                    if (issuesHisto.TryGetValue(note.macroName + "\t" + note.macroContents, out count))
                    {
                        note.encounters = count;
                        this.IssuesList[i] = note;
                    }
                }
                // The write-back and sorting run after each data element, so after the last
                // element the counts cover all elements and every list is ordered by macroName.
                // OrderBy is stable, so entries with equal names keep the order in which they were
                // added.
                this.IssuesList = this.IssuesList.OrderBy(o => o.macroName).ToList();
                this.RecommendationsList = this.RecommendationsList.OrderBy(o => o.macroName).ToList();
                this.OtherList = this.OtherList.OrderBy(o => o.macroName).ToList();

            }
        }
    }
}
