/*
 * Copies one audit trail area record, with its id, name and begin and end dates, from the server
 * entity into a class of its own. The explicit cast below carries the four fields over one by one.
 */
using System;

namespace Mibemex.DataAccess.Provided.Actions
{
    public class clsAuditTrailAreasData
    {
        public int AreaID { get; set; }
        public string AreaName { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime endDate { get; set; }

        /// <summary>
        /// A null entity becomes null here instead of throwing, so callers can cast a lookup result
        /// directly.
        /// </summary>
        public static explicit operator clsAuditTrailAreasData(ProvidedServer.AuditTrailArea orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsAuditTrailAreasData()
            {
                AreaID = orig.AreaID,
                AreaName = orig.AreaName,
                BeginDate = orig.BeginDate,
                endDate = orig.endDate
            };
        }
    }
}
