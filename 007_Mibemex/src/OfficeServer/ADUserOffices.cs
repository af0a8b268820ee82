/*
 * Maps a directory user's state within one office (visibility, login flag and last-seen time),
 * keyed by user SID plus office ID, and casts from the library's ADUserOffice.
 */
namespace OfficeServer {
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[Table("ADUserOffices")]
	public class ADUserOffices {
		[Key]
		[Column(Order = 0, TypeName = "varbinary")]
		[MaxLength(85)]
		public byte[] UserSID { get; set; }

		[Key]
		[Column(Order = 1)]
		[StringLength(50)]
		public string OfficeID { get; set; }
		public bool Visible { get; set; }
		public System.DateTime? LastSeen { get; set; }
		public bool LoggedIn { get; set; }

		public virtual ADUserData ADUserData { get; set; }
		public virtual Offices Office { get; set; }

		/// <summary>
		/// Null in gives null out; only the key and state columns are filled, and the ADUserData
		/// and Office navigations stay null.
		/// </summary>
		public static explicit operator ADUserOffices(Mibemex.DataAccess.Office.Active_Directory.ADUserOffice UserOffice) {
			if(UserOffice == null) {
				return null;
			}
			return new ADUserOffices {
				UserSID = UserOffice.UserSID,
				OfficeID = UserOffice.OfficeID,
				LastSeen = UserOffice.LastSeen,
				Visible = UserOffice.Visible,
				LoggedIn = UserOffice.LoggedIn
			};
		}
	}
}
