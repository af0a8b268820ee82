/*
 * Exposes the logged-in user's identity, a permission check by string key, and the offices the
 * user can reach. Offices come both as a lookup by string and as a set with per-office visibility.
 */
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.User
{
	public interface iLoginUser
	{
		bool HasPermission(string permission);
		bool IsMibemexUser { get; }
		string UserID { get; }
		string UserDisplay { get; }
		string UserName { get; }
		string FirstName { get; }
		string LastName { get; }
		Dictionary<string, clsOfficesData> OfficeLookup { get; }
		IEnumerable<iLoginUserOffice> UserOfficeSet { get; }

		void SetOfficeVisibility(string officeID, bool isVisible);
		/// <summary>
		/// Takes its new office set from another iLoginUser.
		/// </summary>
		void ReplaceUserOffices(iLoginUser newOfficeUser);
	}
}
