/*
 * Builds the fee schedule ID-to-name map for the fee schedules that selected visits use in their
 * final coding. Visits are filtered by the deleted and archived flags and by office, then by a
 * half-open range on either visit date or audit date. Each remaining visit's final coding is
 * joined to FeeSchedules, and duplicate pairs are removed before the map is built.
 */
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// Maps fee schedule ID to name for the fee schedules of the final coding of visits in
        /// [StartDate, EndDate), by visit date or audit date, as GetReportDocumentNames does for
        /// documents.
        /// </summary>
        private Dictionary<string, string> GetReportFeeScheduleNames(clsOffice cls_Office
            , IEnumerable<string> OfficeIDs, bool Deleted, bool Archived, bool isVisitDate, DateTime StartDate, DateTime EndDate)
        {
            // Suppress keeps this read out of any transaction the caller has open, and Complete
            // runs before the return.
            using (TransactionScope ReportFeeScheduleNamesTS = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (efOffice OfficeEntity = cls_Office.GetEntity(true))
                {
                    // When Deleted is true the archive flag is ignored, so deleted visits match
                    // whatever their archive state.
                    var visits = OfficeEntity.VisitMaster
                        .Where(v => v.Deleted == Deleted && ((v.Deleted == true) || (v.Archive == Archived)) && OfficeIDs.Contains(v.OfficeID));
                    if (isVisitDate)
                    {
                        visits = visits.Where(v => v.VisitDate >= StartDate && v.VisitDate < EndDate);
                    }
                    else
                    {
                        visits = visits.Where(v => v.AuditDate >= StartDate && v.AuditDate < EndDate);
                    }
                    // The inner join drops visits whose final fee schedule ID matches no
                    // FeeSchedules row. Distinct matters here: ten visits on one schedule give ten
                    // identical pairs, and ToDictionary throws on a repeated key.
                    Dictionary<string, string> ReportFeeScheduleNamesDictionary = visits
                        .Join(OfficeEntity.FeeSchedules,
                        v => v.VisitFinal.FeeScheduleID,
                        o => o.FeeScheduleID,
                        (v, o) => new
                        {
                            FeeScheduleID = o.FeeScheduleID,
                            FeeScheduleName = o.FeeScheduleName
                        })
                        .Distinct()
                        .ToList()
                        .ToDictionary(o => o.FeeScheduleID, o => o.FeeScheduleName);
                    ReportFeeScheduleNamesTS.Complete();
                    return ReportFeeScheduleNamesDictionary;
                }
            }
        }
    }
}
