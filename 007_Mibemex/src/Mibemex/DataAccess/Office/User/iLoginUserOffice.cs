/*
 * Links a user to one office by ID and name, with a visibility flag and the office data.
 */
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.User
{
	public interface iLoginUserOffice
	{
		string OfficeID { get; set; }
		string OfficeName { get; set; }
		bool Visible { get; set; }
		clsOfficesData Office { get; set; }
	}
}
