/*
 * Builds the data for a custom provider accuracy report from an XML report. LoadData has the base
 * class parse the input and load report and office information, then creates a grand total. For
 * each distinct provider it loads every matching visit into a providerTotalsClass, whose Stats
 * takes in each visit. Each provider's Stats is then added into GrandTotal.Stats, and the provider
 * is filed under its own office or, when reportData.byOffice is false, under the "MasterOffice"
 * entry of officeData.dictOffices. Visits may finally be reordered by their procedure text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.LoadVisitData;

namespace ReportsGenerator.DataLoading
{
    public class customProviderAccuracyData : BaseReportData
    {

        #region "Provider Data Class"

        /// <summary>
        /// Per-provider container whose Stats object is created in the constructor body, after the
        /// base constructor has run, using options chosen from the report settings.
        /// </summary>
        public class providerTotalsClass: OfficeInformation.ProviderClassVisits
        {
            public providerTotalsClass(bool ExcludeProcedureOnly, bool ExtendedStats, bool ModStats):base()
            {
                // ExtendedStats selects the extended accuracy totals; otherwise only the basic ones are kept.
                Stats = new clsReportTotals(ExtendedStats ? ReportSummaryType.ExtendedCustomProviderAccuracy : ReportSummaryType.BasicCustomProviderAccuracy, ExcludeProcedureOnly, ModStats, null);
            }
            private string _ProviderName;
            public string ProviderName
            {
                get { return _ProviderName; }
                // Keeps Stats.ProviderName equal to the name; the null check lets the name be set
                // even if the public Stats field has been cleared.
                set { _ProviderName = value; if (Stats != null) Stats.ProviderName = value; }
            }

            public clsReportTotals Stats;
        }

        #endregion "Provider Data Class"

        #region "Props"

        /// <summary>
        /// Built with the same three report settings as every provider, so each provider's Stats
        /// can be added into it; its ProviderName is not set here.
        /// </summary>
        public providerTotalsClass GrandTotal;

        #endregion "Props"

        #region "Methods"

        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {

                LoadCommonData(xmlData, reportPreferences);
                GetHeadersFromReportData();

                GrandTotal = new providerTotalsClass(this.reportData.ExcludeProcedureOnly, this.reportData.IncludeAdditionalStatistics, this.reportData.ShowModStats);

                IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> providerList;
                // byOffice is read with .Value, so a null setting throws
                // InvalidOperationException, which is not among the exceptions caught below; the
                // same read recurs while adding providers.
                if (this.reportData.byOffice.Value)
                    providerList = ProcessXMLUtilities.DistinctProviderList(xmlReportData);
                else
                    providerList = ProcessXMLUtilities.DistinctProviderListCombinedAcrossOffices(xmlReportData);
                AddProviders(providerList);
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
                //Recast to preserve stack trace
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
            foreach (var provider in providerList)
            {
                var addProvider = AddCurrentProviderData(provider);
                this.GrandTotal.Stats.Add(addProvider.Stats);
                // In by-office mode the provider's office ID must be a key of dictOffices, or the
                // indexer throws KeyNotFoundException; otherwise every provider goes to a single
                // "MasterOffice" entry, which must exist.
                if (this.reportData.byOffice.Value)
                    officeData.dictOffices[provider.providerOfficeID].providerVisitList.Add(addProvider);
                else
                    officeData.dictOffices["MasterOffice"].providerVisitList.Add(addProvider);
            }

            // Sorting runs after every provider has been filed, so it reaches the visit lists of
            // all offices.
            if (this.reportData.sortByProcedures == true)
            {
                foreach (var officeKey in officeData.dictOffices)
                {
                    foreach (var provider in officeData.dictOffices[officeKey.Key].providerVisitList)
                    {
                        // For each service, in the collection's order, the key joins the trimmed
                        // provider and reviewer procedure text: a visit with services (A, B) and
                        // (C, D) gets the key "A B C D". OrderBy is stable, so visits with equal
                        // keys keep their loaded order.
                        provider.visitList = provider.visitList.OrderBy(v => string.Join(" ", v.services.Select(s => s.Value.Provider.procedureText.Trim() + " " + s.Value.Reviewer.procedureText.Trim()))).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Takes a provider from the unique provider list of xmlReportData, cycles through the data for that provider and adds
        /// the visits and statistics to a providerTotalsClass
        /// </summary>
        /// <param name="provider"></param>
        private providerTotalsClass AddCurrentProviderData(ProcessXMLUtilities.DistinctProviderStruct provider)
        {
            var result = new providerTotalsClass(this.reportData.ExcludeProcedureOnly, this.reportData.IncludeAdditionalStatistics, this.reportData.ShowModStats);
            result.ProviderName = ProcessXMLUtilities.Unescape(provider.name);
            IEnumerable<XElement> visitsList;
            // Only the by-office mode also passes the provider's office ID to the visit lookup.
            if (this.reportData.byOffice.Value)
                visitsList = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID, provider.providerOfficeID);
            else
                visitsList = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID);

            // Built from the whole document and passed to each visit's LoadData.
            var childVisitList = LoadDataUtilities.CreateChildVisitIdList(xmlReportData);
            result.visitList = new List<LoadVisitData>();

            //Loop through visits in xmlReportData, load extra visit-associated data, and save the visits in currentProvider.visitList  
            foreach (var item in visitsList)
            {
                var visit = new LoadVisitData();
                visit.LoadData(item, childVisitList, false);
                result.visitList.Add(visit);
                // Each visit goes into both visitList and Stats, which keeps the two in step;
                // these stats reach GrandTotal only after this method returns.
                result.Stats.AddVisit(visit);
            }


            return result;
        }

        #endregion "Methods"

    }
}
