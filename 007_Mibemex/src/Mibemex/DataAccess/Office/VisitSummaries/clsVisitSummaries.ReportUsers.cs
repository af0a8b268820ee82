/*
 * Collects the users who own visit records in a set of offices within a date window, filtered by
 * the deleted and archived flags. The window applies to either the visit date or the audit date,
 * and the result is a dictionary of users keyed by user ID.
 */
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        #region Private Methods

        /// <summary>
        /// The range includes StartDate and excludes EndDate. Deleted must match exactly, while
        /// Archived only filters rows that are not deleted. For example, Deleted=true returns every
        /// deleted visit whatever its archive flag.
        /// </summary>
        private Dictionary<string, ReportUser> GetReportUsers(clsOffice cls_Office, IEnumerable<string> OfficeIDs, bool Deleted, bool Archived, bool isVisitDate, DateTime StartDate, DateTime EndDate)
        {

            // Suppress runs the read outside any ambient transaction the caller may hold.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (var entity = cls_Office.GetEntity(true))
                {
                    if (isVisitDate)
                    {
                        // Distinct collapses a user with many matching visits into one row.
                        // ToDictionary throws if two distinct rows still share a UserID.
                        var Users = (from vm in entity.VisitMaster
                                     join o in entity.Users on vm.UserID equals o.UserID
                                     where vm.Deleted == Deleted
                                     && (vm.Deleted == true || vm.Archive == Archived)
                                     && vm.VisitDate >= StartDate
                                     && vm.VisitDate < EndDate
                                     && OfficeIDs.Contains(vm.OfficeID)
                                     select new ReportUser { UserID = o.UserID, FirstName = o.FirstName, LastName = o.LastName })
                                        .Distinct()
                                        .ToList()
                                        .ToDictionary(o => o.UserID);
                        scope.Complete();
                        return Users;
                    }
                    else
                    {
                        // Same query as above, but it filters on AuditDate instead of VisitDate.
                        var Users = (from vm in entity.VisitMaster
                                     join o in entity.Users on vm.UserID equals o.UserID
                                     where vm.Deleted == Deleted
                                     && (vm.Deleted == true || vm.Archive == Archived)
                                     && vm.AuditDate >= StartDate
                                     && vm.AuditDate < EndDate
                                     && OfficeIDs.Contains(vm.OfficeID)
                                     select new ReportUser { UserID = o.UserID, FirstName = o.FirstName, LastName = o.LastName })
                                        .Distinct()
                                        .ToList()
                                        .ToDictionary(o => o.UserID);
                        scope.Complete();
                        return Users;
                    }
                }
            }
        }
        #endregion Private Methods
    }
}
