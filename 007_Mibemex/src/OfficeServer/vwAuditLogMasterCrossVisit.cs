using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    /// <summary>
    /// Maps rows pairing an audit log master with a visit. LogMasterID alone is the key, so each
    /// master has one visit.
    /// </summary>
    [Table("vwAuditLogMasterCrossVisit")]
    public class vwAuditLogMasterCrossVisit
    {
        [Key]
        [StringLength(50)]
        public string LogMasterID { get; set; }
        [StringLength(50)]
        public string VisitID { get; set; }
    }
}
