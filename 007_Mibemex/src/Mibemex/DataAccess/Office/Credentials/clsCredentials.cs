/*
 * Stores and loads credential rows. Each method opens a context from the shared clsOffice via
 * GetEntity in a using block, works on its Credentials set, and saves once before the context is
 * disposed. Adds and reads convert through DataConversion.CopyProperties, while the update copies
 * properties itself by reflection.
 */
using Mibemex.DataAccess.Office.Credentials;
using OfficeServer;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.Credentials
{
    class clsCredentials
    {
        clsOffice cls_Office;

        public clsCredentials(clsOffice _Office)
        {
            this.cls_Office = _Office;     
        }


        public void AddCredentials(clsCredentialsData CData)
        {
            using (var ef_Office = this.cls_Office.GetEntity())
            {
                OfficeServer.Credentials cred = DataConversion.CopyProperties<OfficeServer.Credentials, clsCredentialsData>(CData, false);
                ef_Office.Credentials.Add(cred);
                ef_Office.SaveChanges();
            }
        }

        public void UpdateCredentials(clsCredentialsData CData)
        {
            using (var ef_Office = this.cls_Office.GetEntity())
            {
                // First throws InvalidOperationException if the ID is unknown, so an update never
                // creates a row.
                OfficeServer.Credentials CredUpdate = ef_Office.Credentials.Where(p => p.CredentialID == CData.CredentialID).First();
                var Type1 = CredUpdate.GetType();
                var Type2 = CData.GetType();
                // Copies every public property of clsCredentialsData onto the entity by name,
                // CredentialID included. The entity must have a settable property for each of
                // those names; otherwise GetProperty returns null and the call throws
                // NullReferenceException.
                foreach (var prop in Type2.GetProperties()) { Type1.GetProperty(prop.Name).SetValue(CredUpdate, Type2.GetProperty(prop.Name).GetValue(CData, null), null); }
                ef_Office.SaveChanges();
            }
        }

        public void DeleteCredentials(string _CredentialID)
        {
            using (var ef_Office = this.cls_Office.GetEntity())
            {
                // An unknown ID makes First throw before anything is removed.
                OfficeServer.Credentials CredDelete = ef_Office.Credentials.Where(p => p.CredentialID == _CredentialID).First();
                ef_Office.Credentials.Remove(CredDelete);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Adds the whole batch to one context and writes it with a single SaveChanges call.
        /// </summary>
        public void AddCredentials(IEnumerable<clsCredentialsData> _CredentailsData)
        {
            using (var ef_Office = this.cls_Office.GetEntity())
            {
                foreach (var cData in _CredentailsData)
                {
                    OfficeServer.Credentials cred = DataConversion.CopyProperties<OfficeServer.Credentials, clsCredentialsData>(cData, false);
                    ef_Office.Credentials.Add(cred);
                }

                ef_Office.SaveChanges();
            }
        }

        public clsCredentialsData GetCredentials(string _CredentialID)
        {
            using (var ef_Office = this.cls_Office.GetEntity())
            {
                var qCredentials = ef_Office.Credentials.Where(p => p.CredentialID == _CredentialID);
                // Unlike the billed-frequency lookup, an unknown ID throws here from First instead
                // of returning null.
                return DataConversion.CopyProperties<clsCredentialsData, OfficeServer.Credentials>(qCredentials.First(), true);
            }
        }

        public IEnumerable<clsCredentialsData> GetCredentials()
        {
            using (var ef_Office = this.cls_Office.GetEntity())
            {
                var qCredentials = from p in ef_Office.Credentials
                                   select p;

                // The count is queried here and again to size the array; with no rows the method
                // returns null rather than an empty sequence.
                if (qCredentials.Count() > 0)
                {
                    var iCnt = 0;
                    var trgCredential = new clsCredentialsData[qCredentials.Count()];
                    foreach (var cred in qCredentials)
                    {
                        trgCredential[iCnt] = DataConversion.CopyProperties<clsCredentialsData, OfficeServer.Credentials>(cred, true);
                        iCnt++;
                    }
                    return trgCredential.AsEnumerable();
                }
                else
                    return null;
            }
        }
    }
}
