/*
 * Maps one audit log row to the AuditTrail table, holding its scalar columns and three lazily
 * loadable references to an action type, an audited XML record and a reason. The explicit
 * iAuditTrail members pass those references through as object, so callers of the interface need
 * not know these entity types.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    [Table("AuditTrail")]
    public class AuditTrail : iAuditTrail
    {
        /// <summary>
        /// Setting a value of another type through the interface throws InvalidCastException; null
        /// passes the cast and clears the reference.
        /// </summary>
        object iAuditTrail.ActionType1
        {
            get { return ActionType1; }
            set { ActionType1 = (ActionType)value; }
        }

        object iAuditTrail.AuditedXML
        {
            get { return AuditedXML; }
            set { AuditedXML = (AuditedXML)value; }
        }

        object iAuditTrail.AuditTrailReason
        {
            get { return AuditTrailReason; }
            set { AuditTrailReason = (AuditTrailReason)value; }
        }

        public string AffectedIds { get; set; }

        public string UserXML { get; set; }

        public string OfficeXML { get; set; }

        public string PrimaryIds { get; set; }

        public string Columns { get; set; }

        [Key]
        [StringLength(int.MaxValue)]
        public string LogMasterID { get; set; }

        public int AreaID { get; set; }

        public int ActionID { get; set; }

        /// <summary>
        /// Null fails validation but an empty string is accepted.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(int.MaxValue)]
        public string ElementName { get; set; }

        public DateTime timestamp { get; set; }

        [StringLength(int.MaxValue)]
        public string AuditedXMLID { get; set; }

        [StringLength(int.MaxValue)]
        public string ReasonID { get; set; }

        public int ActionType { get; set; }

        /// <summary>
        /// Required on an array only rejects null, so an empty array still passes validation.
        /// </summary>
        [Required]
        [MaxLength(int.MaxValue)]
        public byte[] CheckSum { get; set; }

        public bool? test { get; set; }

        public virtual ActionType ActionType1 { get; set; }

        public virtual AuditedXML AuditedXML { get; set; }

        public virtual AuditTrailReason AuditTrailReason { get; set; }
    }
}
