/*
 * Maps a directory principal, a user or a group as IsGroup says, keyed by its binary SID, with a
 * display name, an optional security level and its office links.
 */
namespace OfficeServer {
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using Mibemex.DataAccess.Office.Active_Directory;

	[Table("ADPrincipals")]
	public class ADPrincipals {

		[Key]
		[MaxLength(85)]
		[Column(TypeName = "varbinary")]
		public byte[] ObjectSID { get; set; }

		[StringLength(50)]
		public string UserSecurityLevelID { get; set; }
		
		[StringLength(1024)]
		public string DisplayName { get; set; }
		public bool IsGroup { get; set; }

		public virtual ICollection<ADOffices> Offices { get; set; }
		public virtual UserSecurityLevels UserSecurityLevel { get; set; }
	}
}
