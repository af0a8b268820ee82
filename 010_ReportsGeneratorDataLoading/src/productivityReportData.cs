using System;
using System.Collections.Generic;
using System.Linq;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// This class is used to load and organize data used for productivity reporting.
    /// </summary>
    public class productivityReportData : BaseReportData
    {
        public TotalsClass GrandTotal;

        /// <summary>
        /// Productivity data loader
        /// </summary>
        /// <param name="xmlData">The payload.</param>
        /// <param name="reportPreferences">The parameters that control which report variables that we are capable of producing are turned on.</param>
        public void LoadData(object xmlData, ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                LoadCommonData(xmlData, reportPreferences);

                GetHeadersFromReportData();

                var visits = ProcessXMLUtilities.GetVisits(xmlReportData);
                if (ByOffice && ByProvider)
                {
                    // This sort order must produce contiguous runs of the same group key, because
                    // AddVisits only starts a group when the key changes.
                    visits = visits
                        .OrderBy(o => o.Element("Office").Element("Column").Element("Value").Value)
                        .ThenBy(o => o.Element("Provider").Element("Column").Element("Value").Value);
                }
                else if (ByProvider)
                {
                    visits = visits
                        .OrderBy(o => o.Element("Provider").Element("Column").Element("Value").Value);
                }
                else if (ByOffice)
                {
                    // With office grouping but no provider grouping, groups are keyed by reviewer
                    // and the label reflects this. The secondary sort is by ReviewerID, while the
                    // key uses the reviewer name.
                    reportData.sortedBy = "By Reviewer";
                    visits = visits
                        .OrderBy(o => o.Element("Office").Element("Column").Element("Value").Value)
                        .ThenBy(o => o.Element("ReviewerID").Element("Column").Element("Value").Value);
                }
                else
                {
                    reportData.sortedBy = "By Reviewer";
                    visits = visits
                        .OrderBy(o => o.Element("Reviewer").Element("Column").Element("Value").Value);
                }

                AddVisits(visits);
                GetGrandTotal();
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

        /// <summary>
        /// Modified GetGroupKey to handle which provider type we're running for
        /// </summary>
        /// <param name="visitData"></param>
        /// <returns></returns>
        protected override string GetGroupKey(LoadVisitData visitData)
        {
            string result = string.Empty;
            if (ByOffice)
            {
                // The trailing tab keeps office and person fields apart. Trim then removes edge
                // tabs and spaces, for example "" + "\t" giving "".
                result = result + visitData.office + "\t" + visitData.officeID + "\t";
            }
            if (ByProvider)
            {
                result += visitData.provider + "\t" + visitData.providerID;
            }
            else
            {
                // Without provider grouping, groups are by reviewer name, so two reviewers with
                // the same name merge into one group.
                result += visitData.reviewer;
            }

            return result.Trim();
        }

        /// <summary>
        /// Modified GetGroupName to handle which provider type we're running for
        /// </summary>
        /// <param name="visitData"></param>
        /// <returns></returns>
        protected override string GetGroupName(LoadVisitData visitData, bool printOffice = false)
        {
            // Only the provider or reviewer name is returned; the office is kept separately in
            // OfficeName.
            if (reportData.byProvider == true)
            {
                if (string.IsNullOrEmpty(visitData.providerID))
                {
                    return "(No Provider)";
                }
                else
                {
                    return visitData.provider;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(visitData.reviewerID))
                {
                    return "(No Reviewer)";
                }
                else
                {
                    return visitData.reviewer;
                }
            }
        }

        /// <summary>
        /// The makegroupclass applies for the Productivity Report is a TotalsClass object.
        /// </summary>
        /// <returns></returns>
        protected override OfficeInformation.ProviderClassVisits MakeGroupingClass()
        {
            // This placeholder group is never added to the results.
            return new TotalsClass(reportData.ExcludeProcedureOnly, reportData.ShowModStats);
        }

        /// <summary>
        /// The makegroupclass applies for the Productivity Report as a TotalsClass object, and applies
        /// custom values for the office name, group name, and labels.
        /// Keys / Group Names / Office Names are used for distinction and naming.
        /// </summary>
        /// <returns></returns>
        protected override OfficeInformation.ProviderClassVisits MakeGroupingClass(LoadVisitData visitData)
        {
            // The group name is fixed from the first visit of each group.
            return new TotalsClass(reportData.ExcludeProcedureOnly, reportData.ShowModStats)
            {
                OfficeKey = visitData.officeID,
                ProviderKey = visitData.providerID + "\t" + visitData.provider,
                OtherKey = visitData.reviewerID,
                GroupName = GetGroupName(visitData, false),
                OfficeName = visitData.office
            };
        }

        /// <summary>
        /// Get the grand totals
        /// </summary>
        private void GetGrandTotal()
        {
            GrandTotal = new TotalsClass(reportData.ExcludeProcedureOnly, reportData.ShowModStats);
            // The cast in the inner loop requires every group to be a TotalsClass, which holds
            // because both MakeGroupingClass overrides create one.
            foreach (OfficeInformation.officeData office in officeData.dictOffices.Values)
            {
                foreach (TotalsClass grouping in office.providerVisitList)
                {
                    // Only Stats are summed; the grand total's visitList stays empty.
                    GrandTotal.Add(grouping);
                }
            }

            // Group labels are set after summing, so merging groups does not overwrite them.
            GrandTotal.GroupName = ByProvider ? "All Providers" : "All Reviewers";
            GrandTotal.OfficeName = "All Offices";

        }

        /// <summary>
        /// We extend OfficeInformation to store office name and group name, and add variables to store the empty Summary and Baisc reports. The Productivity
        /// report will populate these.
        /// </summary>
        public class TotalsClass : OfficeInformation.ProviderClassVisits
        {
            public string OfficeName;
            public string GroupName;
            public clsReportTotals Stats;

            public TotalsClass( bool ExcludeProcedureOnly, bool IncludeModStats )
            {
                Stats = new clsReportTotals(ReportSummaryType.Productivity, ExcludeProcedureOnly, IncludeModStats);
                // visitList is created here, so the placeholder from the parameterless
                // MakeGroupingClass is also ready to use.
                visitList = new List<LoadVisitData>();
            }

            public override void AddVisit(LoadVisitData visitData)
            {
                visitList.Add(visitData);
                Stats.AddVisit( visitData );
            }

            public void Add(TotalsClass otherTotals)
            {
                // Visits are not copied, so a combined total has statistics but no visit list.
                Stats.Add(otherTotals.Stats);
            }
        }
    }
}
