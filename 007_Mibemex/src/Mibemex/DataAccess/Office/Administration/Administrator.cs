using System;
using System.Linq;

namespace Mibemex.DataAccess.Office.Administration
{
    /// <summary>
    /// Reads the administrator record from the office database's Administrator table.
    /// </summary>
    public class Administrator
    {
        private clsOffice cls_Office;

        /// <summary>
        /// Constructor
        /// </summary>
        public Administrator()
        {
            this.cls_Office = new clsOffice();
        }

        /// <summary>
        /// The table holds one row. With no row the record has no password, which matches none.
        /// </summary>
        public clsAdministratorData GetAdministrator()
        {
            using (OfficeServer.efOffice ef_Office = this.cls_Office.GetEntity())
            {
                OfficeServer.Administrator admin = ef_Office.Administrator.FirstOrDefault();
                if (admin == null)
                {
                    return new clsAdministratorData();
                }
                return (clsAdministratorData)admin;
            }
        }
    }
}
