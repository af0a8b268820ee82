/*
 * Reads, adds and edits password setting rows in the server database. Each call opens a new
 * context from the shared clsOffice and disposes it before returning.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Password_Settings
{
    class clsPasswordSettings
    {
        private clsOffice cls_Office;

        public clsPasswordSettings(clsOffice _Office)
        {
            this.cls_Office = _Office;
        }


        public void AddPasswordSettings(IEnumerable<clsPasswordSettingsData> PSData)
        {
            using ( OfficeServer.efOffice ef_Office = this.cls_Office.GetEntity() )
            {
                foreach( clsPasswordSettingsData oPSD in PSData )
                {
                    OfficeServer.PasswordSettings Pword = new OfficeServer.PasswordSettings();

                    // Pword is new and not null, so CopyProperties fills it without searching for
                    // an existing row with that ID.
                    clsPasswordSettingsData.CopyProperties(oPSD, Pword, ef_Office);

                    ef_Office.PasswordSettings.Add(Pword);
                }

                // A single SaveChanges after the loop writes all the added rows together.
                ef_Office.SaveChanges();

            };

        }
        public void EditPasswordSetting(clsPasswordSettingsData PSData)
        {
            using (OfficeServer.efOffice ef_Office = this.cls_Office.GetEntity())
            {
                // First throws when no row has the given ID.
                OfficeServer.PasswordSettings Pword = ef_Office.PasswordSettings.Where(o => o.PasswordSettingID == PSData.PasswordSettingID).First();


                clsPasswordSettingsData.CopyProperties(PSData, Pword, ef_Office);


                ef_Office.SaveChanges();

            }
            ;
        }




        public IEnumerable<clsPasswordSettingsData> GetPasswordSettings()
        {
            clsPasswordSettingsData[] ancPSD;

            using (OfficeServer.efOffice ef_Office = this.cls_Office.GetEntity())
            {
                var oPSD = from p in ef_Office.PasswordSettings
                           select p;
                int i = 0;

                // The query runs once here for the count and again in the loop. Rows are copied
                // into the array before the context is disposed, so the returned sequence does not
                // depend on it. A null Selected becomes true in the cast.
                ancPSD = new clsPasswordSettingsData[oPSD.Count()];

                foreach (OfficeServer.PasswordSettings Pword in oPSD)
                {
                    ancPSD[i] = (clsPasswordSettingsData)Pword;

                    i++;

                }

           

            }
            return ancPSD.AsEnumerable<clsPasswordSettingsData>();
        }
    }


}
