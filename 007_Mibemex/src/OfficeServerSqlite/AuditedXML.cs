/*
 * Maps a stored XML document record, with optional full content, a nullable version and an
 * optional diff, plus the audit entries referencing it; the explicit iAuditedXMLData member
 * exposes that collection as object and casts it back on set.
 */
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    [Table("AuditedXML")]
    public class AuditedXML : iAuditedXMLData
    {
        public string Columns { get; set; }

        object iAuditedXMLData.AuditTrail
        {
            get { return AuditTrail; }
            set { AuditTrail = (ICollection<AuditTrail>)value; }
        }

        public AuditedXML()
        {
            AuditTrail = new HashSet<AuditTrail>();
        }

        [StringLength(int.MaxValue)]
        public string AuditedXMLID { get; set; }

        [MaxLength(int.MaxValue)]
        public byte[] Document { get; set; }

        public int? XMLVersion { get; set; }

        [MaxLength(int.MaxValue)]
        public byte[] diff { get; set; }

        /// <summary>
        /// Both Document and diff may be null, but validation requires a checksum array.
        /// </summary>
        [Required]
        [MaxLength(int.MaxValue)]
        public byte[] checksum { get; set; }

        public virtual ICollection<AuditTrail> AuditTrail { get; set; }
    }
}
