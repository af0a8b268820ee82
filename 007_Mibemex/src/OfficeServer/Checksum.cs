/*
 * Maps a stored checksum with an ID and an optional timestamp.
 */
namespace OfficeServer {
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[Table("Checksum")]
	public class Checksum {

		/// <summary>
		/// A member can't share its class's name, hence Checksum1 mapped to the column Checksum.
		/// </summary>
		[Column("Checksum", TypeName = "image")]
		[Required]
		public byte[] Checksum1 { get; set; }
		public int ID { get; set; }
		public Nullable<System.DateTime> Timestamp { get; set; }
	}
}
