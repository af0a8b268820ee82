/*
 * Holds one directory principal, a user or a group, with its binary SID, display name, security
 * level and assigned office IDs. Instances come from an explicit conversion of either an
 * entity-framework ADPrincipals object, which carries its office links, or a DataRow, which leaves
 * OfficeIDs empty. The string form of the SID is computed on first read and cached.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using dsEF = OfficeServer;
using System.Security.Principal;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office.Active_Directory
{
    public class ADPrincipalData
    {
        private string _strSID;
        public byte[] ObjectSID { get; set; }
        public string UserSecurityLevelID { get; set; }
        public string DisplayName { get; set; }
        public bool IsGroup { get; set; }

        public List<string> OfficeIDs = new List<string>();

        /// <summary>
        /// Builds the SDDL string (for example "S-1-5-21-…") from ObjectSID on first read and keeps
        /// it, so a later change to ObjectSID is not reflected; ObjectSID must be set before the
        /// first read, or the SecurityIdentifier constructor fails.
        /// </summary>
        public string strSID
        {
            get
            {
                if (_strSID == null)
                {
                    var sid = new SecurityIdentifier(ObjectSID, 0);
                    _strSID = sid.Value;
                }
                return _strSID;
            }
        }
        public static explicit operator ADPrincipalData(dsEF.ADPrincipals principal)
        {
            if (principal == null) return null;
            return new ADPrincipalData
            {
                ObjectSID = principal.ObjectSID,
                DisplayName = principal.DisplayName,
                IsGroup = principal.IsGroup,
                UserSecurityLevelID = principal.UserSecurityLevelID,
                OfficeIDs = principal.Offices.Select(o => o.OfficeID).ToList(),
            };
        }
        /// <summary>
        /// A DataRow carries no office links, so OfficeIDs stays the empty list from the field
        /// initializer; a DBNull in ObjectSID or IsGroup makes the casts throw, while a DBNull
        /// DisplayName becomes an empty string through ToString.
        /// </summary>
        public static explicit operator ADPrincipalData(DataRow row)
        {
            if (row == null) return null;
            return new ADPrincipalData
            {
                ObjectSID = (byte[])row["ObjectSID"],
                DisplayName = row["DisplayName"].ToString(),
                IsGroup = (bool)row["IsGroup"],
                UserSecurityLevelID = row.IsNull("UserSecurityLevelID") ? null : row["UserSecurityLevelID"].ToString()
            };
        }

        /// <summary>
        /// The office list is copied into a new list so edits to the clone's assignments do not
        /// touch this instance, but the ObjectSID byte array is shared.
        /// </summary>
        public ADPrincipalData Clone()
        {
            return new ADPrincipalData
            {
                ObjectSID = ObjectSID,
                DisplayName = DisplayName,
                IsGroup = IsGroup,
                UserSecurityLevelID = UserSecurityLevelID,
                OfficeIDs = new List<string>(OfficeIDs)
            };
        }
    }
}
