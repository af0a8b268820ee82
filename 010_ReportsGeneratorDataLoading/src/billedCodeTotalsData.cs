/*
 * Loads an XML report, given either as an XDocument or as XML text, into per-code totals for a
 * billed-code report. LoadData parses the input, fills reportData and officeData, then takes each
 * distinct ProviderCode value and builds one providerTotalsStruct for it, holding rounded
 * fee-difference and RVU sums and the visits loaded for that code. It also reads the summary
 * comments and an overall fee-difference sum across all data rows. The private helpers all read
 * the xmlReportData field, which LoadData sets before calling them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
    public class billedCodeTotalsData
    {
        public OfficeInformation officeData;
        public Dictionary<string, string> pageHeaderText = new Dictionary<string, string>();
        public Dictionary<string, float> pageHeaderWidth = new Dictionary<string, float>();
        public ReportInformation reportData;
        public string summaryComments;
        public List<providerTotalsStruct> providerVisitsAndTotals = new List<providerTotalsStruct>();
        public decimal totalFeeDifference;
        private XDocument xmlReportData;

        /// <summary>
        /// Replaces the empty dictionaries from the field initializers with the shared header text
        /// and width tables, so both are filled before LoadData runs.
        /// </summary>
        public billedCodeTotalsData()
        {
            pageHeaderText = LoadDataUtilities.AddPageHeaderText();
            pageHeaderWidth = LoadDataUtilities.AddPageHeaderWidth();
        }

        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            // A missing XML element shows up as a NullReferenceException, because Element returns
            // null and .Value is then read on it. NotImplementedException for an input that is
            // neither XDocument nor string, and XmlException from XDocument.Parse on malformed
            // text, are not caught here and pass through unchanged.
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

                // Get report data
                reportData = new ReportInformation();
                reportData.LoadData(xmlReportData);

                // Get office info
                officeData = new OfficeInformation();
                officeData.LoadData(xmlReportData, true);

                // Get distinct provider and ids
                var providerList = new List<string>();
                providerList = ProcessXMLUtilities.DistinctFieldList(xmlReportData, "ProviderCode");
                // Providers are added before the summary comments are read, so if sumComments is
                // missing, providerVisitsAndTotals is already filled when the wrapped exception is
                // thrown.
                AddProviders(providerList);

                summaryComments = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("sumComments").Value);
                // Sums Diff over every data row without rounding, unlike the per-code totals, so
                // it can differ from their sum: two codes each with a Diff of 1.005 round to 1.00
                // apiece (2.00 together), while this total stays 2.010.
                totalFeeDifference = LoadDataUtilities
                                     .sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                                         .Select(a => LoadDataUtilities.ParseDecimal(ProcessXMLUtilities
                                             .Unescape(a.Element("Diff").Element("Column").Element("Value").Value))));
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
            catch (System.FormatException ex)
            {
                throw new originalStackTraceException(ex,
                    "There was a problem with the format of the visit information.");
            }
        }

        /// <summary>
        /// Iterate through providers and call add Current Provider function
        /// </summary>
        /// <param name="providerList"></param>
        private void AddProviders(List<string> providerList)
        {
            // Adds one struct per entry, in list order; a code listed twice gives two identical
            // entries.
            foreach (var keyVal in providerList)
                providerVisitsAndTotals.Add(AddCurrentProviderData(keyVal));
        }

        /// <summary>
        /// Takes the unique list of Providers from xmlReportData, cycles through the data for eack provider and adds
        /// the summary data to the providerTotalsStruct structure  
        /// </summary>
        /// <param name="code"></param>
        private providerTotalsStruct AddCurrentProviderData(string code)
        {
            var result = new providerTotalsStruct();

            // Only the stored label is unescaped. The row filters below compare the raw element
            // text with code, so code must be the raw ProviderCode value.
            result.billedCPT = ProcessXMLUtilities.Unescape(code);

            // Math.Round on a decimal with two places rounds half to even, so 12.345 becomes 12.34
            // and 12.355 becomes 12.36.
            result.totalFeeDifference = Math.Round(LoadDataUtilities
                .sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                    .Where(a => a.Element("ProviderCode").Element("Column").Element("Value").Value == code)
                    .Select(a =>
                        LoadDataUtilities.ParseDecimal(ProcessXMLUtilities.Unescape(a.Element("Diff").Element("Column")
                            .Element("Value").Value)))), 2);

            result.providerRVUsTotal = Math.Round(LoadDataUtilities
                .sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                    .Where(a => a.Element("ProviderCode").Element("Column").Element("Value").Value == code)
                    .Select(a => LoadDataUtilities.ParseDouble(ProcessXMLUtilities.Unescape(a.Element("ProviderRVU")
                        .Element("Column").Element("Value").Value)))), 2);

            result.userRVUsTotal = Math.Round(LoadDataUtilities
                .sumFunction(xmlReportData.Element("table").Element("ReportInformation").Elements("data")
                    .Where(a => a.Element("ProviderCode").Element("Column").Element("Value").Value == code)
                    .Select(a => LoadDataUtilities.ParseDouble(ProcessXMLUtilities.Unescape(a.Element("UserRVU")
                        .Element("Column").Element("Value").Value)))), 2);

            var visitList = ProcessXMLUtilities.FieldVisitsList(xmlReportData, code, "ProviderCode");
            // Built from the whole document, not just this code's rows, and passed to every
            // visit's LoadData along with the visit element.
            var childVisitList = LoadDataUtilities.CreateChildVisitIdList(xmlReportData);
            result.visitList = new List<LoadVisitData>();

            //Loop through visits in xmlReportData, load extra visit-associated data, and save the visits in currentProvider.visitList  
            foreach (var item in visitList)
            {
                var visit = new LoadVisitData();
                visit.LoadData(item, childVisitList, false);
                result.visitList.Add(visit);
            }

            // Counts the visits that FieldVisitsList returned for this code, not the data rows
            // summed above.
            result.totalVisits = result.visitList.Count;
            return result;
        }

        /// <summary>
        /// Because this struct holds a List, copies of an entry share the same visitList, so adding
        /// to one copy's list shows up in the others.
        /// </summary>
        public struct providerTotalsStruct
        {
            public string billedCPT;
            public double providerRVUsTotal;
            public decimal totalFeeDifference;
            public int totalVisits;
            public double userRVUsTotal;
            public List<LoadVisitData> visitList;
        }
    }
}
