/*
 * Gives callers outside the assembly a public entry point to provider-requesting records, since
 * clsProvidersRequesting has no access modifier and so is internal. Each instance builds its own
 * clsOffice and passes it to a single clsProvidersRequesting.
 */
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.ProvidersRequesting
{
    /// <summary>
    /// Forwards every call unchanged to clsProvidersRequesting.
    /// </summary>
    public class ProvidersRequesting
    {
        clsOffice cls_Office;
        clsProvidersRequesting cls_ProvidersRequesting;

        public ProvidersRequesting()
        {
            cls_Office = new clsOffice();
            cls_ProvidersRequesting = new clsProvidersRequesting(cls_Office);
        }

        public void AddProviderRequesting(clsProvidersRequestingData Data)
        {
            cls_ProvidersRequesting.AddProviderRequesting(Data);
        }
        public void UpdateProvidersRequesting(clsProvidersRequestingData Data)
        {
            cls_ProvidersRequesting.UpdateProvidersRequesting(Data);
        }
        public void DeleteProvidersRequesting(string _OfficeID, string _ID)
        {
            cls_ProvidersRequesting.DeleteProvidersRequesting(_OfficeID, _ID);
        }
        public clsProvidersRequestingData GetProviderRequesting(string _OfficeID, string _ID)
        {
            return cls_ProvidersRequesting.GetProviderRequesting(_OfficeID, _ID);
        }
        public clsProvidersRequestingData[] GetProvidersRequesting(string _OfficeID)
        {
            return cls_ProvidersRequesting.GetProvidersRequesting(_OfficeID);
        }
        /// <summary>
        /// The three overloads select by one office, by a set of offices, or by one office's rows
        /// revised after a timestamp.
        /// </summary>
        public clsProvidersRequestingData[] GetProvidersRequesting(IEnumerable<string> _OfficeIDs)
        {
            return cls_ProvidersRequesting.GetProvidersRequesting(_OfficeIDs);
        }
        public clsProvidersRequestingData[] GetProvidersRequesting(string _OfficeID, DateTime? LastTimestamp)
        {
            return cls_ProvidersRequesting.GetProvidersRequesting(_OfficeID, LastTimestamp);
        }
    }
}
