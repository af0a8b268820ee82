/*
 * Maps a credential keyed by a 50-character ID, with a required name of up to 100 characters and a
 * required abbreviation.
 */
namespace OfficeServer {
	using System.ComponentModel.DataAnnotations;

	public class Credentials {

		[Key]
		[StringLength(50)]
		public string CredentialID { get; set; }

		[Required]
		[StringLength(100)]
		public string CredentialName { get; set; }

		[Required]
		[StringLength(50)]
		public string CredentialAbbreviation { get; set; }
	}
}
