/*
 * Maps a record pairing a required UID and DB_Action label with XML content, plus an integer ID
 * and an optional timestamp.
 */
namespace OfficeServer {
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	public class One {

		public int ID { get; set; }

		[Required]
		[StringLength(128)]
		public string UID { get; set; }

		/// <summary>
		/// Typed xml in the database but held as a plain string here.
		/// </summary>
		[Required]
		[Column(TypeName = "xml")]
		public string Content { get; set; }

		[Required]
		[StringLength(25)]
		public string DB_Action { get; set; }
		public Nullable<System.DateTime> Timestamp { get; set; }
	}
}
