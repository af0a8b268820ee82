/*
 * Collects, for a set of offices, the requesting providers named on visits within a date window.
 * The result is a dictionary keyed by office ID whose values map provider ID to name. One query
 * joins visits to requesting providers on both provider and office ID, then filters by deletion,
 * archive state and date. The matching rows are grouped in memory after the query runs.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.SqlClient;

using OfficeServer;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
	{
        /// <summary>
        /// Offices with no matching visit get no key, so an empty OfficeIDs yields an empty
        /// dictionary. The window is half-open, so a visit dated exactly EndDate is excluded.
        /// </summary>
        private Dictionary<string, Dictionary<string, ReportRequestingProvider>> GetReportRequestings(clsOffice cls_Office, IEnumerable<string> OfficeIDs, Boolean Deleted, Boolean Archived, Boolean isVisitDate, DateTime StartDate, DateTime EndDate)
        {
            // Suppress makes the read run outside any ambient transaction the caller holds.
            using (TransactionScope nTran = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (efOffice x = cls_Office.GetEntity(true))
                {
                    if (isVisitDate)
                    {
                        // Deleted must match exactly, but Archived is checked only for visits that
                        // are not deleted. With Deleted true, every deleted visit counts; with
                        // Deleted false and Archived true, only archived live visits count.
                        // Distinct runs in the database, and ToList ends the query before
                        // grouping. Each provider ID must occur once per office after Distinct, or
                        // the inner ToDictionary throws.
                        return (
                                from v in x.VisitMaster
                                join o in x.ProvidersRequesting on new { ProviderID = v.RequestingProviderID, v.OfficeID } equals new { o.ProviderID, o.OfficeID }
                                where v.Deleted == Deleted && (v.Deleted == true || v.Archive == Archived) && v.VisitDate >= StartDate && v.VisitDate < EndDate && OfficeIDs.Contains(v.OfficeID)
                                select new { o.OfficeID, o.ProviderID, o.FirstName, o.LastName }
                            )
                            .Distinct()
                            .ToList()
                            .GroupBy(g => g.OfficeID)
                            .ToDictionary(g => g.Key, g => g.ToDictionary(o => o.ProviderID, o => new ReportRequestingProvider()
                            {
                                ProviderID = o.ProviderID,
                                FirstName = o.FirstName,
                                LastName = o.LastName
                            }));
                    }
                    else
                    {
                        // This is the same query, filtered on AuditDate instead of VisitDate.
                        return (
                                from v in x.VisitMaster
                                join o in x.ProvidersRequesting on new { ProviderID = v.RequestingProviderID, v.OfficeID } equals new { o.ProviderID, o.OfficeID }
                                where v.Deleted == Deleted && (v.Deleted == true || v.Archive == Archived) && v.AuditDate >= StartDate && v.AuditDate < EndDate && OfficeIDs.Contains(v.OfficeID)
                                select new { o.OfficeID, o.ProviderID, o.FirstName, o.LastName }
                            )
                            .Distinct()
                            .ToList()
                            .GroupBy(g => g.OfficeID)
                            .ToDictionary(g => g.Key, g => g.ToDictionary(o => o.ProviderID, o => new ReportRequestingProvider()
                            {
                                ProviderID = o.ProviderID,
                                FirstName = o.FirstName,
                                LastName = o.LastName
                            }));
                    }
                }
            }
        }
    }
}
