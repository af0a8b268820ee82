/*
 * Maps a master row linking a master ID with a required office ID and optional customer and
 * location IDs, each up to 50 characters.
 */
namespace OfficeServer {
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[Table("Master")]
	public class Master {
		[StringLength(50)]
		public string MasterID { get; set; }

		[StringLength(50)]
		public string CustomerID { get; set; }

		[Required]
		[StringLength(50)]
		public string OfficeID { get; set; }

		[StringLength(50)]
		public string LocationID { get; set; }
	}
}
