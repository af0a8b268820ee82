/*
 * Maps stored data for a directory user, keyed by the user's binary SID: name, login state,
 * machine, session and lock flag, plus its per-office rows. An explicit cast builds a row from the
 * data-access library's ADUser.
 */
namespace OfficeServer {
	using Mibemex.DataAccess.Office.Active_Directory;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;


	[Table("ADUserData")]
	public class ADUserData {

		[Key]
		[MaxLength(85)]
		[Column(TypeName = "varbinary")]
		public byte[] UserSID { get; set; }

		[StringLength(128)]
		public string FirstName { get; set; }

		[StringLength(128)]
		public string LastName { get; set; }
		public bool AutoName { get; set; }
		public Nullable<System.DateTime> LastSeen { get; set; }
		public bool LoggedIn { get; set; }
		public string Machine { get; set; }
		public Nullable<int> SessionID { get; set; }
		public bool Locked { get; set; }

		public virtual ICollection<ADUserOffices> ADUserOffices { get; set; }

		/// <summary>
		/// Null in gives null out; every scalar field is copied across, while ADUserOffices stays
		/// null because nothing here creates it.
		/// </summary>
		public static explicit operator ADUserData(ADUser user) {
			if(user == null) {
				return null;
			}
			return new ADUserData {
				AutoName = user.AutoName,
				FirstName = user.FirstName,
				LastName = user.LastName,
				LastSeen = user.LastSeen,
				Locked = user.Locked,
				LoggedIn = user.LoggedIn,
				Machine = user.Machine,
				SessionID = user.SessionID,
				UserSID = user.UserSID
			};
		}
	}
}
