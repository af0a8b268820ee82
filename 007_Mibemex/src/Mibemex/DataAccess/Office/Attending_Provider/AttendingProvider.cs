/*
 * Lets callers outside the namespace use the attending-provider operations of the internal
 * clsAttendingProvider. Each instance makes one clsOffice and hands it to that worker, which opens
 * a fresh database context for every call. Results, nulls and exceptions come back exactly as the
 * worker produces them.
 */
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Attending_Provider
{
    /// <summary>
    /// Forwards every call unchanged to clsAttendingProvider.
    /// </summary>
    public class AttendingProvider
    {
        clsOffice cls_Office;
        /// <summary>
        /// The worker is built over cls_Office, so both fields use the same office object for the
        /// life of this instance.
        /// </summary>
        clsAttendingProvider cls_AttendingProvider;

        public AttendingProvider()
        {
            cls_Office = new clsOffice();
            cls_AttendingProvider = new clsAttendingProvider(cls_Office);
        }

        public void AddAttendingProvider(clsAttendingProviderData Data)
        {
            cls_AttendingProvider.AddAttendingProvider(Data);
        }
        public void UpdateAttendingProvider(clsAttendingProviderData Data)
        {
            cls_AttendingProvider.UpdateAttendingProvider(Data);
        }
        public void DeleteAttendingProvider(string _OfficeID, string _ID)
        {
            cls_AttendingProvider.DeleteAttendingProvider(_OfficeID, _ID);
        }
        public clsAttendingProviderData GetAttendingProvider(string _OfficeID, string _ID)
        {
            return cls_AttendingProvider.GetAttendingProvider(_OfficeID, _ID);
        }
        public clsAttendingProviderData[] GetAttendingProviders(string _OfficeID)
        {
            return cls_AttendingProvider.GetAttendingProviders(_OfficeID);
        }
        public clsAttendingProviderData[] GetAttendingProviders(IEnumerable<string> _OfficeIDs)
        {
            return cls_AttendingProvider.GetAttendingProviders(_OfficeIDs);
        }
        /// <summary>
        /// A null LastTimestamp returns every row of the office.
        /// </summary>
        public clsAttendingProviderData[] GetAttendingProviders(string _OfficeID, DateTime? LastTimestamp)
        {
            return cls_AttendingProvider.GetAttendingProviders(_OfficeID, LastTimestamp);
        }
    }
}
