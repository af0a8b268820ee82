namespace OfficeServer {
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	/// <summary>
	/// One row per running copy counted against a licence's concurrent-user limit.
	/// </summary>
	public class ConcurrentUsers {

		/// <summary>
		/// id becomes the key by naming convention.
		/// </summary>
		public int id { get; set; }

		[Required]
		[Column(TypeName = "text")]
		public string LicenseID { get; set; }

		/// <summary>
		/// timestamp is a plain int, like sessions.lastTimestamp.
		/// </summary>
		public int timestamp { get; set; }
	}
}
