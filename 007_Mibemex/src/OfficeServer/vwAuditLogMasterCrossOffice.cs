using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    /// <summary>
    /// Maps rows pairing an audit log master with an office. LogMasterID alone is the key, so each
    /// master has one office.
    /// </summary>
    [Table("vwAuditLogMasterCrossOffice")]
    public class vwAuditLogMasterCrossOffice
    {
        [Key]
        [StringLength(50)]
        public string LogMasterID { get; set; }
        [StringLength(50)]
        public string OfficeID { get; set; }
    }
}
