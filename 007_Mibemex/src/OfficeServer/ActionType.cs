/*
 * Maps audit action types, each owning its audit trail rows.
 */
namespace OfficeServer {
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[Table("ActionType")]
	public class ActionType {

		public ActionType() {
			this.AuditTrail = new HashSet<AuditTrail>();
		}

		/// <summary>
		/// The database does not generate this ID, so each new row must set it.
		/// </summary>
		[DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
		public int ActionTypeId { get; set; }

		[Required]
		[StringLength(50)]
		[Column("actiontype")]
		public string actiontype1 { get; set; }

		public virtual ICollection<AuditTrail> AuditTrail { get; set; }
	}
}
