/*
 * Contract for an audit reason: its ID, text, checksum bytes, column list and linked trail.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iAuditTrailReason
    {
        string Reason { get; set; }
        byte[] checksum { get; set; }
        string Columns { get; set; }
        string ReasonID { get; set; }
        object AuditTrail { get; set; }
    }
}
