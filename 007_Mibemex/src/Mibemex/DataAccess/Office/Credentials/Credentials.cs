/*
 * Public facade for credential records: it creates one clsOffice, gives it to an internal
 * clsCredentials, and forwards every call unchanged to that worker.
 */
using Mibemex.DataAccess.Office.Credentials;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Credentials
{
    public class Credentials
    {
        clsOffice cls_Office;
        clsCredentials cls_Credentials;

        public Credentials()
        {
            cls_Office = new clsOffice();
            cls_Credentials = new clsCredentials(cls_Office);
        }

        public void AddCredentials(clsCredentialsData CData)
        {
            cls_Credentials.AddCredentials(CData);
        }

        public void UpdateCredentials(clsCredentialsData CData)
        {
            cls_Credentials.UpdateCredentials(CData);
        }

        public void DeleteCredentials(string _CredentialID)
        {
            cls_Credentials.DeleteCredentials(_CredentialID);
        }

        /// <summary>
        /// Throws when no credential has the ID, because the worker reads it with First.
        /// </summary>
        public clsCredentialsData GetCredentials(string _CredentialsID)
        {
            return cls_Credentials.GetCredentials(_CredentialsID);
        }

        /// <summary>
        /// Yields null, not an empty sequence, when there are no credentials at all.
        /// </summary>
        public IEnumerable<clsCredentialsData> GetCredentials()
        {
            return cls_Credentials.GetCredentials();
        }
    }
}
