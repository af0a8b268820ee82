/*
 * Public entry point for history interval service records. Each of its four operations passes
 * straight through to the internal clsHistoryIntervalServices, which does the database work.
 * clsHistoryIntervalServicesData is the value carrier. ServiceTypeID is the field the worker
 * matches to find a row to update or delete.
 */
using System;
using System.Collections.Generic;
using ProvidedServer;
using Mibemex.DataAccess.Provided.HistoryIntervalServices;

namespace Mibemex.DataAccess.Provided.HistoryIntervalServices
{
    public class clsHistoryIntervalServicesData
    {
        public int ServiceTypeID { get; set; }
        public int SubServiceTypeID { get; set; }
        public bool Established { get; set; }
        /// <summary>
        /// Both dates are non-nullable here, so an unset data object holds DateTime.MinValue in
        /// BeginDate and EndDate.
        /// </summary>
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class HistoryIntervalServices
    {
        private clsProvided cls_Provided;
        private clsHistoryIntervalServices cls_HistoryIntervalServices;

        public HistoryIntervalServices()
        {
            cls_Provided = new clsProvided();
            cls_HistoryIntervalServices = new clsHistoryIntervalServices(cls_Provided);
        }

        public void AddHistoryIntervalServices(clsHistoryIntervalServicesData HISData)
        {
            cls_HistoryIntervalServices.AddHistoryIntervalServices(HISData);
        }

        public void UpdateHistoryIntervalServices(clsHistoryIntervalServicesData HISData)
        {
            cls_HistoryIntervalServices.UpdateHistoryIntervalServices(HISData);
        }

        /// <summary>
        /// The worker removes the first row it finds with this ServiceTypeID.
        /// </summary>
        public void DeleteHistoryIntervalServices(int _ServiceTypeID)
        {
            cls_HistoryIntervalServices.DeleteHistoryIntervalServices(_ServiceTypeID);
        }

        public IEnumerable<clsHistoryIntervalServicesData> GetHistoryIntervalServices()
        {
            return cls_HistoryIntervalServices.GetHistoryIntervalServices();
        }
    }
}
