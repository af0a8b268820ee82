/*
 * Maps a session keyed by a 32-character ID, with a required license ID in a text column and an
 * integer last timestamp.
 */
namespace OfficeServer {
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	public class sessions {

		[Key]
		[StringLength(32)]
		public string sessionID { get; set; }

		[Required]
		[Column(TypeName = "text")]
		public string licenseID { get; set; }
		public int lastTimestamp { get; set; }
	}
}
