/*
 * Does the database reads and writes for attending-provider rows, each keyed by OfficeID plus
 * ProviderID. Writes go through clsAttendingProviderData.CopyProperties, which sets Revision and
 * RevisionDate on both the entity and the passed object. Reads turn each entity into a
 * clsAttendingProviderData through its implicit conversion while the context is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.DataAccess.Office.Attending_Provider
{
    /// <summary>
    /// ProvidersAttending reads and writes against the server context. Each call opens and disposes its own
    /// context and saves before returning.
    /// </summary>
    class clsAttendingProvider
    {
        /// <summary>
        /// Supplies the contexts; it is the same object the AttendingProvider wrapper created.
        /// </summary>
        clsOffice cls_Office;

        public clsAttendingProvider(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddAttendingProvider(clsAttendingProviderData Data)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // CopyProperties decides the revision by comparing Data with this fresh entity; a
                // Data at revision 0 always leaves as revision 1.
                OfficeServer.ProvidersAttending tmp = new OfficeServer.ProvidersAttending();
                clsAttendingProviderData.CopyProperties(Data, tmp, efOffice);
                efOffice.ProvidersAttending.Add(tmp);
                efOffice.SaveChanges();
            }
        }

        public void UpdateAttendingProvider(clsAttendingProviderData Data)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no row has this office and provider
                // ID, so an update never inserts a row.
                OfficeServer.ProvidersAttending tmp = efOffice.ProvidersAttending.Where(p => p.ProviderID == Data.ProviderID && p.OfficeID == Data.OfficeID).First();
                clsAttendingProviderData.CopyProperties(Data, tmp, efOffice);
                efOffice.SaveChanges();
            }
        }

        public void DeleteAttendingProvider(string _OfficeID, string _ID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                OfficeServer.ProvidersAttending remove = efOffice.ProvidersAttending.Where(p => p.OfficeID == _OfficeID && p.ProviderID == _ID).First();
                // Single quotes in the provider ID are doubled before SetRefsNull gets it, and
                // this runs before the row is removed; the removal is stored by the single
                // SaveChanges below.
                efOffice.SetRefsNull(remove.ProviderID.Replace("'", "''"), _OfficeID, "ProvidersAttending", "ProviderID");
                efOffice.ProvidersAttending.Remove(remove);
                efOffice.SaveChanges();
            }
        }

        public clsAttendingProviderData GetAttendingProvider(string _OfficeID, string _ID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // With no match, FirstOrDefault gives null and the conversion then returns null.
                return efOffice.ProvidersAttending.Where(p => p.OfficeID == _OfficeID && p.ProviderID == _ID).FirstOrDefault();
            }
        }

        public clsAttendingProviderData[] GetAttendingProviders(string _OfficeID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // ToList runs the query first, because the user-defined conversion can only run in
                // memory and not inside LINQ to Entities.
                return efOffice.ProvidersAttending.Where(p => p.OfficeID == _OfficeID).ToList().Select(p => (clsAttendingProviderData)p).ToArray();
            }
        }

        public clsAttendingProviderData[] GetAttendingProviders(IEnumerable<string> _OfficeIDs)
        {
            // The IDs are copied to a list before the context opens, so Contains becomes an IN
            // list in SQL; an empty list matches nothing.
            List<string> ids = _OfficeIDs.ToList();
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                return efOffice.ProvidersAttending.Where(p => ids.Contains(p.OfficeID)).ToList().Select(p => (clsAttendingProviderData)p).ToArray();
            }
        }

        public clsAttendingProviderData[] GetAttendingProviders(string _OfficeID, DateTime? LastTimestamp)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // A null LastTimestamp returns the whole office. Otherwise only rows revised
                // strictly later come back: with 10:00, a row at 10:00 is left out and one at
                // 10:01 is returned. Rows with no RevisionDate come back only in the null case.
                return efOffice.ProvidersAttending.Where(p => p.OfficeID == _OfficeID && (p.RevisionDate > LastTimestamp || LastTimestamp == null)).ToList().Select(p => (clsAttendingProviderData)p).ToArray();
            }
        }
    }
}
