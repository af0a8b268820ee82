/*
 * Builds the provider accuracy report from report XML. It reads report and office settings, then
 * files each provider's visits under an office with totals for points, coding accuracy and RVUs.
 * LoadData must run first, because AddProvidersData and AddCurrentProviderData read the parsed
 * document, reportData and officeData that it sets. When byOffice is true, providers and visits
 * are taken per office; otherwise each provider is combined across offices and filed under
 * officeData.onlyOfficeID. Four exception types raised while loading are rethrown wrapped with a
 * readable message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
	public class providerAccuracyData
	{
		/// <summary>
		/// The constructor replaces these empty dictionaries with the ones built by
		/// LoadDataUtilities.
		/// </summary>
		public Dictionary<string, string> pageHeaderText = new Dictionary<string, string>();
        public Dictionary<string, float> pageHeaderWidth = new Dictionary<string, float>();

        public ReportInformation reportData;
		public OfficeInformation officeData;
		public string summaryComments;

		private XDocument xmlReportData;

		public providerAccuracyData()
		{
			pageHeaderText = LoadDataUtilities.AddPageHeaderText();
			pageHeaderWidth = LoadDataUtilities.AddPageHeaderWidth();
		}

		/// <summary>
		/// Accepts either a parsed XDocument or an XML string; any other type throws
		/// NotImplementedException, which none of the catch blocks below handles, so it reaches the
		/// caller unwrapped.
		/// </summary>
		public void LoadData(Object xmlData, ReportInformation.ReportPreferences reportPreferences)
		{
			try
			{
				if(xmlData is XDocument) {
					xmlReportData = (XDocument)xmlData;
				} 
				else if (xmlData is string)
				{
					xmlReportData = XDocument.Parse((string)xmlData);
				} 
				else
				{
					throw new NotImplementedException();
				}

				reportData = new ReportInformation();
				reportData.LoadData(xmlReportData);

				officeData = new OfficeInformation();
				officeData.LoadData(xmlReportData, reportData.byOffice.Value);

				IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> providerList;
				if (reportData.byOffice.Value){
					providerList = ProcessXMLUtilities.DistinctProviderList(xmlReportData);
				} else
				{
					providerList = ProcessXMLUtilities.DistinctProviderListCombinedAcrossOffices(xmlReportData);
				}

				AddProvidersData(providerList);

				// Needs a table root element with a sumComments child; if either is missing,
				// Element returns null, and the resulting NullReferenceException is rewrapped
				// below.
				summaryComments = xmlReportData.Element("table").Element("sumComments").Value;  
			}
			catch (NullReferenceException e)
			{
				throw new originalStackTraceException(e, "There was a problem retrieving visit information.");
			}
			catch (MissingFieldException e)
			{
				throw new originalStackTraceException(e, "There was a problem loading data for the visit.");
			}
			catch (OutOfMemoryException e)
			{
				throw new originalStackTraceException(e, "Out of memory");
			}
			catch (FormatException e)
			{
				throw new originalStackTraceException(e, "There was a problem with the format of the visit information.");
			}
		}

		

		private void AddProvidersData(IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> providerList)
		{
			foreach (var provider in providerList)
			{
				if (reportData.byOffice.Value) {
					officeData.dictOffices[provider.providerOfficeID].providerVisitList.Add(AddCurrentProviderData(provider));
				}
				else
				{
					officeData.dictOffices[officeData.onlyOfficeID].providerVisitList.Add(AddCurrentProviderData(provider));
				}
				
			}
		}

        private providerTotalsClass AddCurrentProviderData(ProcessXMLUtilities.DistinctProviderStruct provider)
		{
			var aProvider = new providerTotalsClass();
			var childVisitList = LoadDataUtilities.CreateChildVisitIdList(xmlReportData);

			IEnumerable<System.Xml.Linq.XElement> providerVisitsEnumerable;
			if (reportData.byOffice.Value) { 
				providerVisitsEnumerable  = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID, provider.providerOfficeID);
			} else
			{
				providerVisitsEnumerable = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID);
			}

			aProvider.visitList = new List<LoadVisitData>();
			foreach (var aVisit in providerVisitsEnumerable)
			{
				
				var ourVisit = new LoadVisitData();
				ourVisit.LoadData(aVisit, childVisitList, false);
				aProvider.visitList.Add(ourVisit);
			}

			aProvider.providerName =ProcessXMLUtilities.Unescape(provider.name);


			// Points are summed from the provider's report rows (the same rows as the visits, so
			// per office when grouped by office), not from the loaded visit list.
			aProvider.totalPoints = LoadDataUtilities.sumFunction(providerVisitsEnumerable.Select(a => LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(a.Element("Points").Element("Column").Element("Value").Value))));

			aProvider.totalPossiblePoints = LoadDataUtilities.sumFunction(providerVisitsEnumerable.Select(a => LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(a.Element("PossiblePoints").Element("Column").Element("Value").Value))));

			
			// totalVisits counts every loaded visit, while totalEM below leaves out "Procedure
			// Only" visits when ExcludeProcedureOnly is set.
			aProvider.totalVisits = aProvider.visitList.Count;
            aProvider.percentTotalPoints = LoadDataUtilities.CalculatePercent(aProvider.totalPoints, aProvider.totalPossiblePoints);                

            // For example, take 5 visits, one of them Procedure Only with exclusion on and 3 with
            // variance "0". That gives totalEM 4, totalAccuratelyCoded 3 and CalculatePercent(3,
            // 4). An excluded visit is not counted as accurate even if its variance is "0".
            int forEMCounter = 0;
			foreach(var aVisit in aProvider.visitList)
			{
				if (reportData.ExcludeProcedureOnly && aVisit.serviceType == "Procedure Only")
				{
					continue; //don't include
				}
				forEMCounter += 1;
				
				if(aVisit.variance == "0")
				{
					aProvider.totalAccuratelyCoded += 1;
				}
			}
			aProvider.totalEM = forEMCounter;
            aProvider.percentAccuratelyCoded = LoadDataUtilities.CalculatePercent(aProvider.totalAccuratelyCoded, forEMCounter);
			
            // Unlike points, RVUs are summed from the loaded visit objects and rounded to two
            // decimals with Math.Round's default round-half-to-even.
            aProvider.providerRVUs = Math.Round(LoadDataUtilities.sumFunction(aProvider.visitList.Select(a => a.providerRVU)), 2);
            
            aProvider.userRVUs = Math.Round(LoadDataUtilities.sumFunction(aProvider.visitList.Select(a => a.userRVU)), 2);

			return aProvider;
		}

		/// <summary>
		/// Per-provider totals for this report; visitList comes from the inherited
		/// ProviderClassVisits.
		/// </summary>
		public class providerTotalsClass : OfficeInformation.ProviderClassVisits
		{
			public string providerName;
			public int totalVisits;
			public int totalEM;
			public int totalAccuratelyCoded;
			public float percentAccuratelyCoded;
			public double providerRVUs;
			public double userRVUs;
			public int totalPoints;
			public int totalPossiblePoints;
			public float percentTotalPoints;
		}

	}

}
