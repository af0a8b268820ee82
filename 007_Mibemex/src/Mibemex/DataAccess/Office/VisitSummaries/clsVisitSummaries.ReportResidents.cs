/*
 * Builds, for visit summary reports, a lookup of the residents who have at least one visit record
 * in a date window, keyed first by office ID and then by resident ID. The method joins visit rows
 * to resident rows on both resident ID and office ID. It filters them, keeps distinct names, and
 * groups them into nested dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Transactions;

using OfficeServer;
using System.Security.Principal;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
		private Dictionary<string, Dictionary<string, ReportResident>> GetReportResidents(clsOffice cls_Office, IEnumerable<string> OfficeIDs, Boolean Deleted, Boolean Archived, Boolean isVisitDate, DateTime StartDate, DateTime EndDate)
		{
			// Suppress runs the read outside any ambient transaction.
			using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				using (var efOffice = cls_Office.GetEntity(true))
				{
					// The flag only chooses which date column the window applies to. The two
					// queries are otherwise identical.
					if (isVisitDate)
					{
						// When Deleted is true, Archived is ignored. The window includes StartDate
						// and excludes EndDate, so 1 Jan to 1 Feb covers all of January. After
						// Distinct, the same resident ID with two name pairs in one office makes
						// the inner ToDictionary throw. Offices without matches get no key.
						var result = efOffice.VisitMaster.
								  Join(efOffice.Residents,
											 v => new { v.ResidentID, v.OfficeID }, o => new { o.ResidentID, o.OfficeID },
											 (v, o) => new { v, o })
								  .Where(m => m.v.Deleted == Deleted &&
												  (m.v.Deleted == true || m.v.Archive == Archived) &&
												  m.v.VisitDate >= StartDate &&
												  m.v.VisitDate < EndDate &&
												  OfficeIDs.Contains(m.v.OfficeID))
								 .Select(m => new { m.o.OfficeID, m.o.ResidentID, m.o.FirstName, m.o.LastName })
								 .Distinct()
								 .ToList()
								 .GroupBy(g => g.OfficeID)
								 .ToDictionary(g => g.Key, g => g.ToDictionary(o => o.ResidentID, o => new ReportResident
								 {
									 ResidentID = o.ResidentID,
									 FirstName = o.FirstName,
									 LastName = o.LastName
								 }));

						scope.Complete();

						return result;
					}
					else
					{
						// Same query, with the window applied to AuditDate.
						var result = efOffice.VisitMaster.
								  Join(efOffice.Residents,
											 v => new { v.ResidentID, v.OfficeID }, o => new { o.ResidentID, o.OfficeID },
											 (v, o) => new { v, o })
								  .Where(m => m.v.Deleted == Deleted &&
												  (m.v.Deleted == true || m.v.Archive == Archived) &&
												  m.v.AuditDate >= StartDate &&
												  m.v.AuditDate < EndDate &&
												  OfficeIDs.Contains(m.v.OfficeID))
								 .Select(m => new { m.o.OfficeID, m.o.ResidentID, m.o.FirstName, m.o.LastName })
								 .Distinct()
								 .ToList()
								 .GroupBy(g => g.OfficeID)
								 .ToDictionary(g => g.Key, g => g.ToDictionary(o => o.ResidentID, o => new ReportResident
								 {
									 ResidentID = o.ResidentID,
									 FirstName = o.FirstName,
									 LastName = o.LastName
								 }));

						scope.Complete();

						return result;
					}
				}
			}
		}
	}
}
