/*
 * Holds one sub service type row in memory; clsSubServiceTypes builds these objects through the
 * explicit conversion below.
 */
using System;

namespace Mibemex.DataAccess.Provided.SubServiceTypes
{
    public class clsSubServiceTypesData
    {
        public int ID { get; set; }
        public int TypeID { get; set; }
        public string Type { get; set; }
        public string HelpText { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public int HistoryScreenID { get; set; }

        /// <summary>
        /// A null ID or TypeID becomes -1. A null BeginDate or EndDate makes .Value throw
        /// InvalidOperationException.
        /// </summary>
        public static explicit operator clsSubServiceTypesData(ProvidedServer.SubServiceTypes orig)
        {
            return new clsSubServiceTypesData()
            {
                ID = orig.ID ?? -1,
                TypeID = orig.TypeID ?? -1,
                Type = orig.Type,
                HelpText = orig.HelpText,
                BeginDate = orig.BeginDate.Value,
                EndDate = orig.EndDate.Value,
                HistoryScreenID = orig.HistoryScreenID
            };
        }
    }
}
