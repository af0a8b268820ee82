/*
 * Property contract for one audit-trail entry: area and action IDs, affected and primary IDs, user
 * and office XML snapshots, a timestamp, reason and audited-document IDs, and checksum bytes.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iAuditTrail
    {
        string LogMasterID { get; set; }
        int AreaID { get; set; }
        string AffectedIds { get; set; }
        int ActionID { get; set; }
        string UserXML { get; set; }
        string OfficeXML { get; set; }
        string ElementName { get; set; }
        DateTime timestamp { get; set; }
        string AuditedXMLID { get; set; }
        string ReasonID { get; set; }
        int ActionType { get; set; }
        byte[] CheckSum { get; set; }
        string PrimaryIds { get; set; }
        string Columns { get; set; }
        bool? test { get; set; }
        /// <summary>
        /// Typed as object alongside the int ActionType above.
        /// </summary>
        object ActionType1 { get; set; }
        object AuditedXML { get; set; }
        object AuditTrailReason { get; set; }
    }
}
