/*
 * Maps the schema version record, keyed by Version, with a required SubVersion; both are strings
 * of up to 50 characters.
 */
namespace OfficeServer {
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[Table("DatabaseVersion")]
	public class DatabaseVersion {

		[Key]
		[StringLength(50)]
		public string Version { get; set; }

		[Required]
		[StringLength(50)]
		public string SubVersion { get; set; }
	}
}
