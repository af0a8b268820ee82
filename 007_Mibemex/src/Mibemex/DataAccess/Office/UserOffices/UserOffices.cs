/*
 * A thin front for clsUserOffices: each public method passes its argument straight through and
 * returns that call's result. Behaviour on null, missing or duplicate users therefore comes from
 * clsUserOffices. The constructor builds one clsOffice and gives it to clsUserOffices, so every
 * call made through an instance shares that object.
 */
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Mibemex.DataAccess.Office.UserOffices
{
	public class UserOffices
	{
		clsOffice cls_Office;
		clsUserOffices cls_UserOffices;

		public UserOffices()
		{
			cls_Office = new clsOffice();
			cls_UserOffices = new clsUserOffices(cls_Office);
		}

		public void SaveUserOffices(clsUserOfficesData UOData)
		{
			cls_UserOffices.SaveUserOffices(UOData);
		}
		public void AddUserOffices(clsUserOfficesData UOData)
		{
			cls_UserOffices.AddUserOffices(UOData);
		}
		public void UpdateUserOffices(clsUserOfficesData UOData)
		{
			cls_UserOffices.UpdateUserOffices(UOData);
		}
		public void DeleteUserOffices(string _UserID)
		{
			cls_UserOffices.DeleteUserOffices(_UserID);
		}
		public List<clsUserOfficesData> GetUserOffices(string _UserID)
		{
			return cls_UserOffices.GetUserOffices(_UserID);
		}
		public Dictionary<string, clsUserOfficesData> GetUserOffices()
		{
			return cls_UserOffices.GetUserOffices();
		}
	}
}
