using System;

namespace Mibemex.DataAccess.Office.Administration
{
    /// <summary>
    /// Administrator data access class; Password holds the stored MD5 hash.
    /// </summary>
    public class clsAdministratorData
    {
        public string AdministratorID { get; set; }
        public string Password { get; set; }

        public static explicit operator clsAdministratorData(OfficeServer.Administrator orig)
        {
            return new clsAdministratorData()
            {
                AdministratorID = orig.AdministratorID,
                Password = orig.Password
            };
        }
    }
}
