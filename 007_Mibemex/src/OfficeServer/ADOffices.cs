/*
 * Maps the link table between directory principals and offices; the two-part key of binary SID and
 * office ID lets each pair appear only once.
 */
namespace OfficeServer
{
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[Table("ADOffices")]
	public class ADOffices
	{

		[Key]
		[Column(Order = 0, TypeName = "varbinary")]
		[MaxLength(85)]
		public byte[] ObjectSID { get; set; }

		[Key]
		[Column(Order = 1)]
		[StringLength(50)]
		public string OfficeID { get; set; }

		public virtual Offices Office { get; set; }
		public virtual ADPrincipals ADPrincipal { get; set; }
	}
}
