/*
 * Contract for a stored audited XML document as bytes, with an optional version, diff bytes, a
 * checksum and a linked audit trail.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iAuditedXMLData
    {
        string AuditedXMLID { get; set; }
        byte[] Document { get; set; }
        int? XMLVersion { get; set; }
        byte[] diff { get; set; }
        byte[] checksum { get; set; }
        string Columns { get; set; }
        object AuditTrail { get; set; }
    }
}
