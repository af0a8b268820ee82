/*
 * Links one directory user SID to one office, with per-office visibility, login state and
 * last-seen time. Rows read from the database start with Office null, and ADUser later attaches
 * the shared clsOfficesData. The three-argument constructor creates a fresh link that is visible
 * and logged out.
 */
using Mibemex.DataAccess.Office.Office;
using System;
using System.Data;
using dsEF = OfficeServer;
using System.Security.Principal;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office.Active_Directory
{
    public class ADUserOffice:iLoginUserOffice
    {
        public byte[] UserSID { get; set; }
        /// <summary>
        /// Converted from UserSID on every read, unlike the cached UserID in ADUser; UserSID must
        /// be set.
        /// </summary>
        public string UserID {  get { return new SecurityIdentifier(UserSID, 0).Value; } }
        public string OfficeID { get; set; }
        public bool Visible { get; set; }
        public DateTime? LastSeen { get; set; }
        public bool LoggedIn { get; set; }

        public clsOfficesData Office { get; set; }
        /// <summary>
        /// Reads and writes go to the attached clsOfficesData, so Office must be set, and a rename
        /// is visible through every object holding that same office instance.
        /// </summary>
        public string OfficeName { get { return Office.Name; } set { Office.Name = value; } }

        /// <summary>
        /// Unlike the ADPrincipalData conversion this has no null check, so a null row throws;
        /// Office is left for the caller to attach.
        /// </summary>
        public static explicit operator ADUserOffice(DataRow row)
        {
            return new ADUserOffice
            {
                UserSID = (byte[])row["UserSID"],
                OfficeID = row["OfficeID"].ToString(),
                Visible = DataConversion.ToBoolean(row["Visible"]),
                LastSeen = DataConversion.ToDateTimeNullable(row["LastSeen"]),
                LoggedIn = DataConversion.ToBoolean(row["LoggedIn"]),
                Office = null
            };
        }

        public ADUserOffice()
        {

        }
        public ADUserOffice(byte[] userID, string officeID, clsOfficesData office)
        {
            this.UserSID = userID;
            this.OfficeID = officeID;
            this.Visible = true;
            this.LastSeen = null;
            this.LoggedIn = false;
            this.Office = office;
        }
    }
}
