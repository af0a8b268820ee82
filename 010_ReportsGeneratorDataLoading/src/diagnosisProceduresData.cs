/*
 * Builds per-provider diagnosis and procedure accuracy counts from an XML report given as an
 * XDocument or as XML text. LoadData parses the input, fills officeData and reportData, then takes
 * providers combined across offices and builds one providerTotalsStruct per provider. Each struct
 * holds four count columns summed over that provider's data rows. Incorrect counts and the four
 * percentages are derived from those sums rather than read. Summary comments are read last, from
 * the table's sumComments element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.LoadVisitData;
using static ReportsGenerator.DataLoading.ProcessXMLUtilities;

namespace ReportsGenerator.DataLoading
{
    public class diagnosisProceduresData
    {
        private XDocument xmlReportData;
        public ReportInformation reportData;
        public OfficeInformation officeData;
        public string summaryComments;
        public List<providerTotalsStruct> providerVisitsAndTotals = new List<providerTotalsStruct>();

        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            // Missing elements surface as NullReferenceException, because Element returns null
            // before .Value is read. NotImplementedException for other input types and
            // XmlException from XDocument.Parse are not caught and pass through as they are.
            try
            {
                // Check whether we have an XMLDocument, or just a string, when loadding the data
                if (xmlData is XDocument)
                    xmlReportData = (XDocument)xmlData;
                else
                {
                    if (xmlData is string)
                        xmlReportData = XDocument.Parse((string)xmlData);
                    else
                        throw new NotImplementedException();
                }

                // Get office info
                this.officeData = new OfficeInformation();
                // Here office information is loaded before report information; each is read from
                // the parsed document.
                this.officeData.LoadData(xmlReportData, true);
                
                // Get report data
                this.reportData = new ReportInformation();
                this.reportData.LoadData(xmlReportData);

                // Get distinct provider and ids
                IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> providerList = ProcessXMLUtilities.DistinctProviderListCombinedAcrossOffices(xmlReportData);
                // Providers are added before the summary comments are read, so if sumComments is
                // missing, the provider list is already filled when the wrapped exception leaves
                // LoadData.
                AddProviders(providerList);

                this.summaryComments = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("sumComments").Value);
            }
            catch (NullReferenceException ex)
            {
                // Visit does not exists, probably old data
                throw new originalStackTraceException(ex, "There was a problem retrieving visit information.");
            }
            catch (MissingFieldException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem loading data for the visit.");
            }
            catch (OutOfMemoryException ex)
            {
                // Recast to preserve stack trace
                throw new originalStackTraceException(ex, "Out of memory");
            }
            catch (FormatException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem with the format of the visit information.");
            }
        }

        /// <summary>
        /// Iterate through providers and call add Current Provider function
        /// </summary>
        /// <param name="providerList"></param>
        private void AddProviders(IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> providerList)
        {
            // One entry per listed provider, in list order, with no check for duplicates.
            foreach (var provider in providerList)
            {

                providerVisitsAndTotals.Add(AddCurrentProviderData(provider));
            }
        }

        private providerTotalsStruct AddCurrentProviderData(ProcessXMLUtilities.DistinctProviderStruct provider)
        {

            var result = new providerTotalsStruct();

            // Rows match on both the raw Provider name and ProviderID, with no office test, so one
            // provider's rows from every office fall into a single total. Each of the four sums
            // below rescans all data rows with this same filter.
            result.totalDiagnoses = LoadDataUtilities.sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                    .Where(a => a.Element("Provider").Element("Column").Element("Value").Value == provider.name && 
                        a.Element("ProviderID").Element("Column").Element("Value").Value == provider.ID)
                    .Select(a => LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(a.Element("DiagnosisTotal").Element("Column").Element("Value").Value))));
            result.totalProcedures = LoadDataUtilities.sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                    .Where(a => a.Element("Provider").Element("Column").Element("Value").Value == provider.name &&
                        a.Element("ProviderID").Element("Column").Element("Value").Value == provider.ID)
                    .Select(a => LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(a.Element("ProceduresTotal").Element("Column").Element("Value").Value))));
            // Only the stored name is unescaped; the row filters compare against the raw
            // provider.name.
            result.providerName = ProcessXMLUtilities.Unescape(provider.name);
            result.totalDiagnosesCorrect = LoadDataUtilities.sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                    .Where(a => a.Element("Provider").Element("Column").Element("Value").Value == provider.name &&
                        a.Element("ProviderID").Element("Column").Element("Value").Value == provider.ID)
                    .Select(a => LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(a.Element("DiagnosisAccurate").Element("Column").Element("Value").Value))));
            result.totalProceduresCorrect = LoadDataUtilities.sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                    .Where(a => a.Element("Provider").Element("Column").Element("Value").Value == provider.name &&
                        a.Element("ProviderID").Element("Column").Element("Value").Value == provider.ID)
                    .Select(a => LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(a.Element("ProceduresAccurate").Element("Column").Element("Value").Value))));
            // Derived rather than read: if DiagnosisTotal sums to 10 and DiagnosisAccurate to 7,
            // totalDiagnosesIncorrect is 3. Rows whose accurate count is larger than their total
            // make this value negative.
            result.totalDiagnosesIncorrect = result.totalDiagnoses - result.totalDiagnosesCorrect;
            result.totalProceduresIncorrect = result.totalProcedures - result.totalProceduresCorrect;

            // Each percentage is CalculatePercent of a count over its own total, so diagnoses and
            // procedures use separate denominators; with 7 correct of 10 diagnoses, the correct
            // and incorrect figures come from 7 over 10 and 3 over 10.
            result.percentDiagnosesCorrect = LoadDataUtilities.CalculatePercent(result.totalDiagnosesCorrect, result.totalDiagnoses);
            result.percentDiagnosesIncorrect = LoadDataUtilities.CalculatePercent(result.totalDiagnosesIncorrect, result.totalDiagnoses);
            result.percentProceduresCorrect = LoadDataUtilities.CalculatePercent(result.totalProceduresCorrect, result.totalProcedures);
            result.percentProceduresIncorrect = LoadDataUtilities.CalculatePercent(result.totalProceduresIncorrect, result.totalProcedures);
            return result;
        }

        /// <summary>
        /// Every field is a string or a number, so copies of an entry share no state; the counts
        /// are ints and the percentages floats.
        /// </summary>
        public struct providerTotalsStruct
        {
            public string providerName;
            public int totalDiagnoses;
            public int totalProcedures;
            
            public int totalDiagnosesCorrect;
            public int totalProceduresCorrect;
            public int totalDiagnosesIncorrect;
            public int totalProceduresIncorrect;

            public float percentDiagnosesCorrect;
            public float percentProceduresCorrect;
            public float percentDiagnosesIncorrect;
            public float percentProceduresIncorrect;
        }
    }
}
