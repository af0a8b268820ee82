/*
 * Builds per-provider coding accuracy totals for a provider summary report from prepared report
 * XML. LoadData runs the shared loading step and sets a fixed column list. It then picks distinct
 * providers, either per office or merged across offices, and passes them to AddProvidersData. For
 * each provider, AddCurrentProviderData reads that provider's report rows and parses each row into
 * a LoadVisitData. It sums the row-level diagnosis, procedure and point totals, classifies each
 * visit by its variance and derives percentages. Each resulting providerTotalsClass is appended to
 * its office's providerVisitList, or to the "MasterOffice" entry when offices are combined.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml.Linq;
using static ReportsGenerator.DataLoading.ReportInformation;
using System.Collections;
using static ReportsGenerator.DataLoading.OfficeInformation;
using static ReportsGenerator.DataLoading.ProcessXMLUtilities;


namespace ReportsGenerator.DataLoading
{
    public class providerSummaryData:BaseReportData
    {



        /// <summary>
        /// Holds one provider's aggregated counts and percentages. The parsed visits go into
        /// visitList, which this type does not declare itself. Count fields start at zero and are
        /// built up by AddCurrentProviderData.
        /// </summary>
        public class providerTotalsClass : OfficeInformation.ProviderClassVisits
        {
            public string providerName;
            public int totalVisits;
            public int totalEM;
            public int totalAccuratelyCoded;
            public double providerRVUs;
            public double userRVUs;
            public int totalPoints;
            public int totalPossiblePoints;
            public float percentTotalPoints;
            public int totalUnderCoded;
            public int totalOverCoded;
            public float percentAccuratelyCoded;
            public float percentUnderCoded;
            public float percentOverCoded;
            public int totalWrongCategory;
            public float percentWrongCategory;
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

   




        public providerSummaryData()
        {

        }





        /// <summary>
        /// Encodes the string as UTF-8 with no byte-order mark, since Encoding.GetBytes emits none.
        /// FileMode.Create creates the file or truncates an existing one before the write.
        /// </summary>
        private static void sendToFile(String contents, String filename)
        {
            // create a writer and open the file
            FileStream output = File.Open(filename, FileMode.Create, FileAccess.Write);
            // write a line of text to the file
            Byte[] conts = Encoding.UTF8.GetBytes(contents);

            output.Write(conts, 0, conts.Length);

            output.Close();
        }







        // Function that accepts the prepared XML following the provider summary report
        // structure
        public void LoadData(Object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {

            try
            {
                // Runs first, because every later step reads reportData, officeData and
                // xmlReportData.
                LoadCommonData(xmlData, reportPreferences);

                // The provider summary uses this fixed list of eleven columns instead of reading
                // the visible columns from the XML.
                headerColumns = LoadDataUtilities.CreateHeaderColumnList(new string[] { "PatID", "VisitDt", "Patient", "ReviewerCode", "DC", "TP", "IT", "ProviderCode", "Var", "ProviderRVU", "UserRVU" });



                IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> providerList;


                // byOffice decides how providers are deduplicated here, where totals are stored in
                // AddProvidersData, and which rows AddCurrentProviderData reads. These three
                // checks must stay in step.
                if (reportData.byOffice.Value)
                {
                    providerList = ProcessXMLUtilities.DistinctProviderList(xmlReportData);
                }
                else
                {
                    providerList = ProcessXMLUtilities.DistinctProviderListCombinedAcrossOffices(xmlReportData);
                }

                AddProvidersData(providerList);
            }
            catch (NullReferenceException ex)
            {
                // Each handler rethrows the failure as an originalStackTraceException that carries
                // the caught exception and a message for the user. Exception types not listed here
                // propagate unchanged.
                throw new originalStackTraceException(ex, "There was a problem retrieving visit information.");  //Due to a missing XML element
            }
            catch (MissingFieldException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem loading data for the visit.");  //Due to a missing XML attribute
            }
            catch (OutOfMemoryException ex)
            {
                throw new originalStackTraceException(ex, "Out of memory");
            }
            catch (FormatException ex)
            {
                throw new originalStackTraceException(ex, "There was a problem with the format of the visit information.");  //Caused by the LoadVisitData.LoadData when the string passed to XE element method is malformed (typically dateTime)
            }

             
        }

        private void AddProvidersData(IEnumerable<ProcessXMLUtilities.DistinctProviderStruct> providerList)
        {

            foreach (var provider in providerList)
            {

                if (reportData.byOffice.Value)
                {
                    // In by-office mode each provider entry is stored under its own
                    // providerOfficeID.
                    officeData.dictOffices[provider.providerOfficeID].providerVisitList.Add(AddCurrentProviderData(provider));
                }
                else
                {
                    // Combined mode stores every provider under the single "MasterOffice" key.
                    officeData.dictOffices["MasterOffice"].providerVisitList.Add(AddCurrentProviderData(provider));
                }             

            }

            }





        /// <summary>
        /// Builds one provider's totals. Row-level fields (DiagnosisTotal, ProceduresTotal, Points,
        /// PossiblePoints) are summed straight from the XML rows. Visit counts, coding buckets,
        /// RVUs and correct/incorrect counts come from the parsed LoadVisitData objects.
        /// </summary>
        private providerTotalsClass AddCurrentProviderData(ProcessXMLUtilities.DistinctProviderStruct provider)
        {


            providerTotalsClass CurrentProvider = new providerTotalsClass();
            // Built from the whole report each time a provider is processed, then passed to every
            // visit's LoadData.
            HashSet<string> childVisitList = LoadDataUtilities.CreateChildVisitIdList(xmlReportData);

            IEnumerable<XElement> providerDetailsList;

            // In by-office mode the office ID limits the rows to this provider's visits in that
            // office. Otherwise rows from all offices are taken.
            if (reportData.byOffice.Value)
            {
                providerDetailsList = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID, provider.providerOfficeID);
            }
            else
            {
                providerDetailsList = ProcessXMLUtilities.ProviderVisitsList(xmlReportData, provider.name, provider.ID);
            }


            // providerDetailsList is enumerated here and again for each row total below, so the
            // visits and the totals cover the same rows.
            CurrentProvider.visitList = new List<LoadVisitData>();
            foreach (var visit in providerDetailsList)
            {

                LoadVisitData aVisit = new LoadVisitData();
                aVisit.LoadData(visit, childVisitList, false);
                CurrentProvider.visitList.Add(aVisit);

            }


          

            
                // Diagnosis, procedure and point totals are read from the report rows, not from
                // the loaded visits: the same rows as the visits, so in by-office mode only this
                // office's rows.
                CurrentProvider.totalDiagnoses = (int)LoadDataUtilities.sumFunction(providerDetailsList.Select(a => LoadDataUtilities.ParseInt(Unescape(a.Element("DiagnosisTotal").Element("Column").Element("Value").Value)))
                                                                                                    );
            
          

            CurrentProvider.totalProcedures = (int)LoadDataUtilities.sumFunction(providerDetailsList.Select(a => LoadDataUtilities.ParseInt(Unescape(a.Element("ProceduresTotal").Element("Column").Element("Value").Value)))
                                                                                        );

                    CurrentProvider.providerName = Unescape(provider.name);
                    // A missing Points element, or a missing step anywhere in the Column/Value
                    // path, raises NullReferenceException, which LoadData reports as a visit
                    // retrieval problem.
                    CurrentProvider.totalPoints = (int)LoadDataUtilities.sumFunction(providerDetailsList.Select(a => LoadDataUtilities.ParseInt(Unescape(a.Element("Points").Element("Column").Element("Value").Value)))
                                                                                        );
                    CurrentProvider.totalPossiblePoints = (int)LoadDataUtilities.sumFunction(providerDetailsList.Select(a => LoadDataUtilities.ParseInt(Unescape(a.Element("PossiblePoints").Element("Column").Element("Value").Value)))
                                                                                        );
                    // totalVisits counts every parsed visit, procedure-only ones included. The
                    // coding percentages below divide by totalEM instead.
                    CurrentProvider.totalVisits = CurrentProvider.visitList.Count();
            CurrentProvider.percentTotalPoints = LoadDataUtilities.CalculatePercent(CurrentProvider.totalPoints, CurrentProvider.totalPossiblePoints);
           
                    foreach (LoadVisitData visit in CurrentProvider.visitList)
                    {
                // Equivalent to !ExcludeProcedureOnly || serviceType != "Procedure Only". With the
                // option off every visit counts; with it on, only visits whose service type is not
                // exactly "Procedure Only" count. Example: 10 visits, 2 of them procedure-only,
                // with the option on gives totalEM 8.
                if ((reportData.ExcludeProcedureOnly && visit.serviceType != "Procedure Only") || !reportData.ExcludeProcedureOnly)
                {
                    CurrentProvider.totalEM = CurrentProvider.totalEM + 1;

                    // Variance is first compared as text: exactly "0" counts as accurate and "WC"
                    // as wrong category. Any other value must parse as an integer, or int.Parse
                    // throws a FormatException that LoadData wraps. Text such as "00" parses to
                    // zero, so that visit counts in totalEM but in no bucket.
                    if (visit.variance == "0")
                    {
                        CurrentProvider.totalAccuratelyCoded = CurrentProvider.totalAccuratelyCoded + 1;
                    }
                    else if (visit.variance == "WC")
                    {//case in which the coder selected a different category than the provider, although it ended up being the same code. We don't add a new option for it because it is a drop category.
                        CurrentProvider.totalWrongCategory++;

                        // A wrong-category visit is also counted as over or under coded. A
                        // positive feeDifference means over and a negative one means under. A zero
                        // difference falls back to comparing provider and user RVUs, and equal
                        // RVUs add to neither count.
                        if (visit.feeDifference > 0)
                        {
                            CurrentProvider.totalOverCoded++;
                        }
                        else if (visit.feeDifference == 0)
                        {
                            if (visit.providerRVU > visit.userRVU)
                            {
                                CurrentProvider.totalOverCoded++;
                            }
                            else if (visit.providerRVU < visit.userRVU)
                            {
                                CurrentProvider.totalUnderCoded++;

                            }
                        }
                        else
                        {
                            CurrentProvider.totalUnderCoded++;
                        }
                    }
                    else if ((int.Parse(visit.variance) > 0))
                    {
                        CurrentProvider.totalOverCoded = CurrentProvider.totalOverCoded + 1;
                    }
                    else if ((int.Parse(visit.variance)) < 0)
                    {
                        CurrentProvider.totalUnderCoded = CurrentProvider.totalUnderCoded + 1;
                    }

                }

                    }
              
              


                    // All four coding percentages divide by totalEM, so excluded procedure-only
                    // visits affect none of them. For example, 6 accurate visits out of 8 counted
                    // gives CalculatePercent(6, 8). Wrong-category visits are also counted as over
                    // or under, so the four counts can add up to more than totalEM.
                    CurrentProvider.percentAccuratelyCoded = LoadDataUtilities.CalculatePercent(CurrentProvider.totalAccuratelyCoded, CurrentProvider.totalEM);
                    CurrentProvider.percentWrongCategory = LoadDataUtilities.CalculatePercent(CurrentProvider.totalWrongCategory, CurrentProvider.totalEM);
                    CurrentProvider.percentOverCoded = LoadDataUtilities.CalculatePercent(CurrentProvider.totalOverCoded, CurrentProvider.totalEM);
                    CurrentProvider.percentUnderCoded = LoadDataUtilities.CalculatePercent(CurrentProvider.totalUnderCoded, CurrentProvider.totalEM);

                    // The RVU sums cover every visit, procedure-only ones included. They are
                    // rounded to two decimals using Math.Round's default round-half-to-even rule.
                    CurrentProvider.providerRVUs = Math.Round(LoadDataUtilities.sumFunction(CurrentProvider.visitList.Select(a => a.providerRVU)), 2);
                    CurrentProvider.userRVUs = Math.Round(LoadDataUtilities.sumFunction(CurrentProvider.visitList.Select(a => a.userRVU)), 2);


                    // These counts come from the parsed visits. The percentages below divide them
                    // by totalDiagnoses and totalProcedures, which were summed from the report
                    // rows, so the numerator and denominator come from different sources.
                    CurrentProvider.totalDiagnosesCorrect = (int)LoadDataUtilities.sumFunction(CurrentProvider.visitList.Select(a => a.diagnosisAccurate));
                    CurrentProvider.totalProceduresCorrect = (int)LoadDataUtilities.sumFunction(CurrentProvider.visitList.Select(a => a.proceduresAccurate));
                    CurrentProvider.totalDiagnosesIncorrect = (int)LoadDataUtilities.sumFunction(CurrentProvider.visitList.Select(a => a.diagnosisInaccurate));
                    CurrentProvider.totalProceduresIncorrect = (int)LoadDataUtilities.sumFunction(CurrentProvider.visitList.Select(a => a.proceduresInaccurate));


                    CurrentProvider.percentDiagnosesCorrect = LoadDataUtilities.CalculatePercent(CurrentProvider.totalDiagnosesCorrect, CurrentProvider.totalDiagnoses);
                    CurrentProvider.percentDiagnosesIncorrect = LoadDataUtilities.CalculatePercent(CurrentProvider.totalDiagnosesIncorrect, CurrentProvider.totalDiagnoses);
                    CurrentProvider.percentProceduresCorrect = LoadDataUtilities.CalculatePercent(CurrentProvider.totalProceduresCorrect, CurrentProvider.totalProcedures);
                    CurrentProvider.percentProceduresIncorrect = LoadDataUtilities.CalculatePercent(CurrentProvider.totalProceduresIncorrect, CurrentProvider.totalProcedures);

            return CurrentProvider;
        }
    }
}
