/*
 * Adds, updates, deletes and reads provider-requesting rows, each keyed by the pair of OfficeID
 * and ProviderID. Writes copy a clsProvidersRequestingData onto an entity with CopyProperties, and
 * reads convert entities back to that data class. Update and delete find the row with First, so
 * both throw when the pair is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.DataAccess.Office.ProvidersRequesting
{
    /// <summary>
    /// ProvidersRequesting reads and writes against the server context. Each call opens and disposes its own
    /// context and saves before returning.
    /// </summary>
    class clsProvidersRequesting
    {
        clsOffice cls_Office;

        public clsProvidersRequesting(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddProviderRequesting(clsProvidersRequestingData Data)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                OfficeServer.ProvidersRequesting tmp = new OfficeServer.ProvidersRequesting();
                clsProvidersRequestingData.CopyProperties(Data, tmp, efOffice);
                efOffice.ProvidersRequesting.Add(tmp);
                efOffice.SaveChanges();
            }
        }

        public void UpdateProvidersRequesting(clsProvidersRequestingData Data)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // The match uses the ProviderID and OfficeID already in Data, so this call cannot
                // change those two keys.
                OfficeServer.ProvidersRequesting tmp = efOffice.ProvidersRequesting.Where(p => p.ProviderID == Data.ProviderID && p.OfficeID == Data.OfficeID).First();
                clsProvidersRequestingData.CopyProperties(Data, tmp, efOffice);
                efOffice.SaveChanges();
            }
        }

        public void DeleteProvidersRequesting(string _OfficeID, string _ID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                OfficeServer.ProvidersRequesting remove = efOffice.ProvidersRequesting.Where(p => p.OfficeID == _OfficeID && p.ProviderID == _ID).First();
                // References to this provider are cleared before the row is removed. SetRefsNull
                // receives the ID with every single quote doubled.
                efOffice.SetRefsNull(remove.ProviderID.Replace("'", "''"), _OfficeID, "ProvidersRequesting", "ProviderID");
                efOffice.ProvidersRequesting.Remove(remove);
                efOffice.SaveChanges();
            }
        }

        public clsProvidersRequestingData GetProviderRequesting(string _OfficeID, string _ID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // The entity converts to the data class on return, while the context is still
                // open.
                return efOffice.ProvidersRequesting.Where(p => p.OfficeID == _OfficeID && p.ProviderID == _ID).FirstOrDefault();
            }
        }

        public clsProvidersRequestingData[] GetProvidersRequesting(string _OfficeID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // ToList runs the query first, so the conversion happens in memory rather than
                // inside the SQL translation.
                return efOffice.ProvidersRequesting.Where(p => p.OfficeID == _OfficeID).ToList().Select(p => (clsProvidersRequestingData)p).ToArray();
            }
        }

        public clsProvidersRequestingData[] GetProvidersRequesting(IEnumerable<string> _OfficeIDs)
        {
            // The IDs are copied to a list before the context opens, and Contains then filters
            // against that fixed set.
            List<string> ids = _OfficeIDs.ToList();
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                return efOffice.ProvidersRequesting.Where(p => ids.Contains(p.OfficeID)).ToList().Select(p => (clsProvidersRequestingData)p).ToArray();
            }
        }

        public clsProvidersRequestingData[] GetProvidersRequesting(string _OfficeID, DateTime? LastTimestamp)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // A null LastTimestamp returns every row of the office; otherwise only rows whose
                // RevisionDate is strictly later are returned.
                return efOffice.ProvidersRequesting.Where(p => p.OfficeID == _OfficeID && (p.RevisionDate > LastTimestamp || LastTimestamp == null)).ToList().Select(p => (clsProvidersRequestingData)p).ToArray();
            }
        }
    }
}
