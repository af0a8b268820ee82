/*
 * Builds the provider net fee totals report from report XML. After reading report and office
 * settings, it creates one totals object per provider holding its visits, fee difference and RVU
 * sums. Each totals object is filed both in its office's providerVisitList and in the flat
 * allProviderVisitsAndTotals list. LoadData must run before the private methods, which read the
 * parsed document, reportData and officeData that it sets. When byOffice is false, providers are
 * combined across offices and filed under the "MasterOffice" key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
	public class providerNetFeeTotalsData
	{
		public Dictionary<string, string> pageHeaderText = new Dictionary<string, string>();
        public Dictionary<string, float> pageHeaderWidth = new Dictionary<string, float>();

        public OfficeInformation officeData;

		public ReportInformation reportData;

		/// <summary>
		/// Holds every provider across all offices in the order they are added, alongside the
		/// per-office lists that hold the same objects.
		/// </summary>
		public List<providerTotalsClass> allProviderVisitsAndTotals = new List<providerTotalsClass>();

		public string summaryComments;

		private XDocument xmlReportData;

		public providerNetFeeTotalsData()
		{
			pageHeaderText = LoadDataUtilities.AddPageHeaderText();
			pageHeaderWidth = LoadDataUtilities.AddPageHeaderWidth();
		}

		/// <summary>
		/// An XDocument is used as given and a string is parsed; any other type throws
		/// NotImplementedException past the catch blocks. Only NullReferenceException,
		/// MissingFieldException, OutOfMemoryException and FormatException are caught, and each is
		/// passed with a message to originalStackTraceException.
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

				// The summary comments are unescaped, like the row values read in
				// AddCurrentProviderData.
				summaryComments = ProcessXMLUtilities.Unescape(xmlReportData.Element("table").Element("sumComments").Value);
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
				if(reportData.byOffice.Value) {
					officeData.dictOffices[provider.providerOfficeID].providerVisitList.Add(AddCurrentProviderData(provider));
				} else
				{
					officeData.dictOffices["MasterOffice"].providerVisitList.Add(AddCurrentProviderData(provider));
				}
			}
		}

		/// <summary>
		/// Totals come from the provider's report rows, matched on both provider name and ID (and
		/// office, when grouped by office), so two providers sharing a name stay apart.
		/// </summary>
		private providerTotalsClass AddCurrentProviderData(ProcessXMLUtilities.DistinctProviderStruct provider)
		{
		    var aProvider = new providerTotalsClass();
		    
		    aProvider.providerName = ProcessXMLUtilities.Unescape(provider.name);
		    
			// Each matched row supplies Diff, ProviderRVU and UserRVU values that are unescaped,
			// parsed, summed and rounded to two decimals. A row missing any of these elements
			// throws NullReferenceException, which LoadData rewraps.
			IEnumerable<System.Xml.Linq.XElement> providerVisitsEnumerable ;
			if(reportData.byOffice.Value) {
				providerVisitsEnumerable  = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID, provider.providerOfficeID);
			} else
			{
				providerVisitsEnumerable = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID);
			}
		    //feeDifferenceTotal
            aProvider.feeDifferenceTotal = Math.Round(LoadDataUtilities.sumFunction(providerVisitsEnumerable.Select(a => LoadDataUtilities.ParseDecimal(ProcessXMLUtilities.Unescape(a.Element("Diff").Element("Column").Element("Value").Value)))), 2);
            //providerRVUsTotal 
            aProvider.providerRVUsTotal = Math.Round(LoadDataUtilities.sumFunction(providerVisitsEnumerable.Select(a => LoadDataUtilities.ParseDouble(ProcessXMLUtilities.Unescape(a.Element("ProviderRVU").Element("Column").Element("Value").Value)))), 2);
			//userRVUsTotal
            aProvider.userRVUsTotal = Math.Round(LoadDataUtilities.sumFunction(providerVisitsEnumerable.Select(a => LoadDataUtilities.ParseDouble(ProcessXMLUtilities.Unescape(a.Element("UserRVU").Element("Column").Element("Value").Value)))), 2);
		    
			// Visits are loaded after the totals, so the totals come straight from the rows and
			// not from the LoadVisitData objects.
			var childVisitList = LoadDataUtilities.CreateChildVisitIdList(xmlReportData);
			
			aProvider.visitList = new List<LoadVisitData>();
			foreach (var aVisit in providerVisitsEnumerable)
			{
				var ourVisit = new LoadVisitData();
				ourVisit.LoadData(aVisit, childVisitList, false);
				aProvider.visitList.Add(ourVisit);
			}
			
			allProviderVisitsAndTotals.Add(aProvider);

			return aProvider;
		}


		/// <summary>
		/// Extends ProviderClassVisits, whose visitList holds this provider's loaded visits.
		/// </summary>
		public class providerTotalsClass: OfficeInformation.ProviderClassVisits
		{
			public string providerName;
			public double providerRVUsTotal;
			public double userRVUsTotal;
			public decimal feeDifferenceTotal;
		}

        

		
	}

}
