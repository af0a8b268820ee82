/*
 * Builds, for a set of offices, a lookup from office ID to the attending providers seen on visits
 * in a date window, keyed by provider ID. A single query joins visit records to provider records
 * through the office entity context, then groups the distinct rows in memory.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.Linq;

#region Mibemex Includes

using itldao=Mibemex.DataAccess.Office;

#endregion{ALL-CLASS-INCLUDED}


namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// StartDate is inclusive and EndDate exclusive. Offices with no matching visits are left
        /// out of the result rather than given empty entries. A provider counts when named as
        /// attending or additional provider on a visit in the same office.
        /// </summary>
        Dictionary<string, Dictionary<string, ReportAttendingProvider>> GetReportAttendings(clsOffice cls_Office,
               IEnumerable<string> OfficeIDs, bool Deleted, bool Archived, bool isVisitDate, DateTime StartDate, DateTime EndDate )
        {
            Dictionary<string, Dictionary<string, ReportAttendingProvider>> AttendingProvider = null;
            // Suppress runs the reads outside any ambient transaction the caller holds.
            using (System.Transactions.TransactionScope transactionScope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // The two branches differ only in filtering on VisitDate or on AuditDate.
                if (isVisitDate)
                {
                    // With Deleted=false and Archived=false, only live, unarchived visits match.
                    // With Deleted=true, every deleted visit matches whatever its archive flag.
                    // ToList pulls the distinct rows before grouping, and ToDictionary throws if
                    // one office keeps two rows with the same ProviderID.
                    AttendingProvider = (from v in ef_Office.VisitMaster
                    from o in ef_Office.ProvidersAttending
                    where v.Deleted == Deleted && (v.Deleted == true || v.Archive == Archived)
                    && v.VisitDate >= StartDate && v.VisitDate < EndDate
                    && OfficeIDs.Contains(v.OfficeID)
                    && (v.AttendingProviderID == o.ProviderID || v.AdditionalProviderID == o.ProviderID) && v.OfficeID == o.OfficeID
                    select new { o.OfficeID, o.ProviderID, o.FirstName, o.LastName, o.SpecialtyID })
                   .Distinct() .ToList()
                   .GroupBy(o => o.OfficeID)
                   .ToDictionary(g => g.Key, g => g
                   .ToDictionary(o => o.ProviderID, o => new ReportAttendingProvider() { ProviderID = o.ProviderID, FirstName = o.FirstName, LastName = o.LastName, SpecialtyID = o.SpecialtyID }));
                    transactionScope.Complete();
                    return AttendingProvider;
                }
                else
                {
                    // Same query as above, filtered on AuditDate.
                    AttendingProvider = (from v in ef_Office.VisitMaster
                    from o in ef_Office.ProvidersAttending
                    where v.Deleted == Deleted && (v.Deleted == true || v.Archive == Archived)
                    && v.AuditDate >= StartDate && v.AuditDate < EndDate
                    && OfficeIDs.Contains(v.OfficeID)
                    && (v.AttendingProviderID == o.ProviderID || v.AdditionalProviderID == o.ProviderID) && v.OfficeID == o.OfficeID
                    select new { o.OfficeID, o.ProviderID, o.FirstName, o.LastName, o.SpecialtyID })
                    .Distinct().ToList()
                    .GroupBy(o => o.OfficeID)
                    .ToDictionary(g => g.Key, g => g
                 .ToDictionary(o => o.ProviderID, o => new ReportAttendingProvider() { ProviderID = o.ProviderID, FirstName = o.FirstName, LastName = o.LastName, SpecialtyID = o.SpecialtyID }));
                    transactionScope.Complete();
                    return AttendingProvider;
                }
            }
        }
    }
}
