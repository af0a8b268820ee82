/*
 * Maps an audit reason row and the audit entries that point at it; the constructor starts the
 * AuditTrail collection as an empty set so entries can be added before the entity is ever loaded
 * or saved.
 */
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    [Table("AuditTrailReason")]
    public class AuditTrailReason : iAuditTrailReason
    {
        /// <summary>
        /// Carries no attribute, so EF maps it as an ordinary nullable text column.
        /// </summary>
        public string Columns { get; set; }

        object iAuditTrailReason.AuditTrail
        {
            get { return AuditTrail; }
            set { AuditTrail = (ICollection<AuditTrail>)value; }
        }

        public AuditTrailReason()
        {
            AuditTrail = new HashSet<AuditTrail>();
        }

        [Key]
        [StringLength(int.MaxValue)]
        public string ReasonID { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string Reason { get; set; }

        [Required]
        [MaxLength(int.MaxValue)]
        public byte[] checksum { get; set; }

        public virtual ICollection<AuditTrail> AuditTrail { get; set; }
    }
}
