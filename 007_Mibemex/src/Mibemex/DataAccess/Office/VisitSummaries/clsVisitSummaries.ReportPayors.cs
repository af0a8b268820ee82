/*
 * Builds, for the given offices, a lookup from office ID to the payors seen on visits matching the
 * deleted and archived flags in a date window. The window is checked against either the visit date
 * or the audit date.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.OleDb;
using OfficeServer;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Common;
using System.Transactions;


namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// Offices with no matching visits get no entry. The window includes StartDate and excludes
        /// EndDate.
        /// </summary>
        private Dictionary<String, Dictionary<String, ReportPayor>> GetReportPayors(clsOffice cls_Office, IEnumerable<String> OfficeIDs, Boolean Deleted, Boolean Archived, Boolean isVisitDate, DateTime StartDate, DateTime EndDate)
        {

            // Suppress keeps the query out of any ambient transaction.
            using (var ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (var context = cls_Office.GetEntity(true))
                {
                    if (isVisitDate)
                    {
                        // When Deleted is true the Archive value is ignored; for Deleted false and
                        // Archived true, only non-deleted archived visits match. Distinct runs in
                        // memory and collapses the duplicate rows that several visits to one payor
                        // produce, so the inner ToDictionary gets each payor once.
                        var results = (from v in context.VisitMaster
                                       join o in context.Payors on new { v.PayorID, v.OfficeID } equals new { o.PayorID, o.OfficeID }
                                       where
                                        v.Deleted == Deleted && (v.Deleted==true || v.Archive == Archived) && v.VisitDate >= StartDate && v.VisitDate < EndDate && OfficeIDs.Contains(v.OfficeID)

                                       select new { OfficeID = o.OfficeID, PayorID = o.PayorID, PayorName = o.PayorName }).ToList().Distinct().GroupBy(o => o.OfficeID).ToDictionary(g => g.Key, g => g.ToDictionary(o => o.PayorID, o => new ReportPayor() { PayorID = o.PayorID, PayorName = o.PayorName }));
                        ts.Complete();
                        return results;
                    }

                    // Same query, filtered on AuditDate instead of VisitDate.
                    var results2 = (from v in context.VisitMaster
                                    join o in context.Payors on new { v.PayorID, v.OfficeID } equals new { o.PayorID, o.OfficeID }

                                    where
                                        v.Deleted == Deleted && (v.Deleted==true || v.Archive == Archived) && v.AuditDate >= StartDate && v.AuditDate < EndDate && OfficeIDs.Contains(v.OfficeID)

                                    select new { OfficeID = o.OfficeID, PayorID = o.PayorID, PayorName = o.PayorName }).ToList().Distinct().GroupBy(o => o.OfficeID).ToDictionary(g => g.Key, g => g.ToDictionary(o => o.PayorID, o => new ReportPayor() { PayorID = o.PayorID, PayorName = o.PayorName }));
                    ts.Complete();
                    return results2;
                }
            }

        }
    }
}
