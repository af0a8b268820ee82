/*
 * Represents a login user authenticated through the directory, keyed by a binary SID, with name
 * fields, session state, permissions, offices and related principals. Three constructors fill it
 * from a principal (splitting its display name into first and last), from a stored ADUserData
 * entity, or from a five-table DataSet that loads user fields, permissions, offices and
 * principals. The UserOffices setter rebuilds OfficeLookup, so that dictionary must exist before a
 * non-null list is assigned, and only the DataSet constructor creates it. DetectName reads the
 * current Windows account's name through UserPrincipal, falling back to secur32 GetUserNameEx and
 * SplitName.
 */
using Mibemex.DataAccess.Office.Office;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using dsEF = OfficeServer;
using dbmsEF = OfficeServer;
using System.Runtime.InteropServices;
using System.DirectoryServices.AccountManagement;
using Mibemex.DataAccess.Office.User;
using System.Text.RegularExpressions;
using System.Security.Principal;

namespace Mibemex.DataAccess.Office.Active_Directory
{
    public class ADUser : iLoginUser
    {
        /// <summary>
        /// True only when GetUserData found exactly one user row.
        /// </summary>
        public bool WasUserSet;
        public byte[] UserSID { get; set; }
        private string _UserID;
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool AutoName { get; set; }
        public DateTime? LastSeen { get; set; }
        public bool LoggedIn { get; set; }
        public string Machine { get; set; }
        public int? SessionID { get; set; }
        public bool Locked { get; set; }
        public List<byte[]> GroupIDs { get; set; }
        public List<ADPrincipalData> Principals { get; set; }
        /// <summary>
        /// Filled only by the DataSet constructor; HasPermission reads it directly, so it needs
        /// that constructor to have run.
        /// </summary>
        private System.Collections.Generic.HashSet<string> UserPermissions { get; set; }
        private List<ADUserOffice> _Offices;

        /// <summary>
        /// ReplaceUserOffices checks this flag on the other user to decide whether it can be
        /// treated as an ADUser.
        /// </summary>
        public bool IsMibemexUser { get { return false; } }
        /// <summary>
        /// Same lazy SID-to-string cache as ADPrincipalData.strSID; UserSID must be set before the
        /// first read.
        /// </summary>
        public string UserID
        {
            get
            {
                if (_UserID == null)
                {
                    var sid = new SecurityIdentifier(UserSID, 0);
                    _UserID = sid.Value;
                }
                return _UserID;
            }
        }




        public IEnumerable<iLoginUserOffice> UserOfficeSet { get { return this.UserOffices; } }

        /// <summary>
        /// Formats "Last, First", e.g. FirstName "Ann" and LastName "Lee" give "Lee, Ann"; if
        /// either part is null or empty, the other is returned alone.
        /// </summary>
        public string UserName
        {
            get
            {
                if (string.IsNullOrEmpty(LastName)) return FirstName;
                if (string.IsNullOrEmpty(FirstName)) return LastName;
                return LastName + ", " + FirstName;
            }
        }
        public string UserDisplay { get { return UserName; } }
        public bool NameSaved { get; set; }
        /// <summary>
        /// Each constructor copies this into NameSaved at its end, so NameSaved starts out
        /// reflecting whether any name part was present when the user was built.
        /// </summary>
        public bool NameSet
        {
            get
            {
                return !string.IsNullOrEmpty(this.FirstName) || !string.IsNullOrEmpty(this.LastName);
            }
        }

        /// <summary>
        /// Win32 call that writes the name in the requested format into the buffer; a nonzero
        /// result means success, and userNameSize is passed in and updated by the call.
        /// </summary>
        [DllImport("secur32.dll", CharSet = CharSet.Auto)]
        static extern int GetUserNameEx(int nameFormat, StringBuilder userName, ref uint userNameSize);

        public ADUser()
        {

        }
        /// <summary>
        /// Used to create a new Active Directory user that we don't know about yet.
        /// </summary>
        /// <param name="principal"></param>
        public ADUser(ADPrincipalData principal)
        {
            // OfficeLookup stays null here, so AddOffice does nothing for this user, and assigning
            // a non-null UserOffices list would fail in the setter.
            OfficeLookup = null;
            UserSID = principal.ObjectSID;
            this.FirstName = null;
            if (principal.DisplayName != null)
            {
                // With exactly one comma, "Lee, Ann" becomes LastName "Lee" and FirstName "Ann";
                // with two or more commas the whole display name is kept as LastName.
                int comma1 = principal.DisplayName.IndexOf(',');
                int comma2 = principal.DisplayName.LastIndexOf(',');
                if (comma1 >= 0)
                {
                    //We have at least one comma
                    if (comma2 != comma1)
                    {
                        //We have multiple commas, most likely F. Last, M.D.
                        this.LastName = principal.DisplayName;
                    }
                    else
                    {
                        //Normal last, first
                        string[] name = principal.DisplayName.Split(',');
                        this.LastName = name[0].Trim();
                        this.FirstName = name[1].Trim();
                    }

                }
                else
                {
                    //We don't have a comma
                    string[] name = principal.DisplayName.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    // Without a comma the name is split on spaces: "Ann Lee" gives FirstName "Ann"
                    // and LastName "Lee".
                    if (name.Length > 1)
                    {
                        // For three or more words the last word is LastName and FirstName joins
                        // words 0 through Length-3, e.g. "Ann Marie Jo Lee" gives FirstName "Ann
                        // Marie" and LastName "Lee"; the word just before the last ends up in
                        // neither field.
                        if (name.Length > 2)
                        {
                            this.LastName = name[name.Length - 1];
                            //Might be Last, M.D. Name!
                            string FirstName = name[0];
                            for (int i = 1; i < name.Length - 2; i++)
                                FirstName = FirstName + " " + name[i];
                            this.FirstName = FirstName;
                        }
                        else
                        {
                            this.FirstName = name[0];
                            this.LastName = name[1];
                        }
                    }
                    else
                    {
                        // A single word is stored untrimmed as LastName, and FirstName stays null.
                        this.LastName = principal.DisplayName;
                    }
                }

            }
            else this.LastName = null;
            this.AutoName = true;
            this.LoggedIn = false;
            this.Locked = false;
            this.LastSeen = DateTime.UtcNow;
            this.NameSaved = this.NameSet;
        }
        /// <summary>
        /// Only the stored name, flag and session fields are copied; Machine, SessionID, GroupIDs,
        /// offices, permissions and principals stay unset.
        /// </summary>
        public ADUser(dsEF.ADUserData userData)
        {
            OfficeLookup = null;
            UserSID = userData.UserSID;
            FirstName = userData.FirstName;
            LastName = userData.LastName;
            AutoName = userData.AutoName;

            LoggedIn = userData.LoggedIn;
            Locked = userData.Locked;
            LastSeen = userData.LastSeen;
            this.NameSaved = this.NameSet;
        }
        /// <summary>
        /// The DataSet must hold exactly five tables in this order: 0 user row, 1 user-office rows,
        /// 2 permission names, 3 offices, 4 principals. Any other count throws before NameSaved is
        /// set.
        /// </summary>
        public ADUser(byte[] SID, List<byte[]> groups, DataSet set)
        {
            // Created before the tables are read because GetOfficesFromTables assigns UserOffices,
            // whose setter fills this dictionary.
            OfficeLookup = new Dictionary<string, clsOfficesData>();
            UserSID = SID;
            GroupIDs = groups;
            if (set.Tables.Count == 5)
            {
                GetUserData(set.Tables[0]);
                GetPermissionsFromTable(set.Tables[2]);
                GetOfficesFromTables(set.Tables[1], set.Tables[3]);
                GetPrincipalsFromTable(set.Tables[4]);
            }
            else throw new Exception("User Data was not retrieved correctly.");
            this.NameSaved = this.NameSet;
        }

        /// <summary>
        /// Exactly one row is required; zero or several rows reset the fields to defaults and leave
        /// WasUserSet false. DBNull text columns become empty strings through ToString rather than
        /// null.
        /// </summary>
        private void GetUserData(DataTable dt)
        {
            if (dt.Rows.Count == 1)
            {
                DataRow row = dt.Rows[0];
                FirstName = row["FirstName"]?.ToString();
                LastName = row["LastName"]?.ToString();
                AutoName = DataConversion.ToBoolean(row["AutoName"]);

                LastSeen = DataConversion.ToDateTimeNullable(row["LastSeen"]);
                LoggedIn = DataConversion.ToBoolean(row["LoggedIn"]);
                Machine = row["Machine"]?.ToString();
                SessionID = DataConversion.ToIntegerNullable(row["SessionID"]);
                Locked = DataConversion.ToBoolean(row["Locked"]);
                WasUserSet = true;
            }
            else
            {
                FirstName = null;
                LastName = null;
                AutoName = true;

                LastSeen = null;
                LoggedIn = false;
                Machine = null;
                SessionID = null;
                Locked = false;
            }
        }
        /// <summary>
        /// Takes the first column of every row; duplicate permission names collapse in the set.
        /// </summary>
        private void GetPermissionsFromTable(DataTable dt)
        {
            var values = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                string val = row[0]?.ToString();
                values.Add(val);
            }
            UserPermissions = new System.Collections.Generic.HashSet<string>(values);
        }

        /// <summary>
        /// Merges both tables by OfficeID. With a user-office row for office A and offices A and B,
        /// A keeps its stored Visible and LoggedIn values and gets its Office attached, while B
        /// gets a new default entry that is visible. Every OfficeID in the user-office table is
        /// expected to appear in the offices table, because the setter reads Office.OfficeID on
        /// each entry.
        /// </summary>
        private void GetOfficesFromTables(DataTable userOffices, DataTable offices)
        {
            var userOffs = new Dictionary<string, ADUserOffice>();
            foreach (DataRow row in userOffices.Rows)
            {
                var val = (ADUserOffice)row;
                userOffs[val.OfficeID] = val;
            }
            var officeSet = new Dictionary<string, clsOfficesData>();
            foreach (DataRow officeRow in offices.Rows)
            {
                var office = (clsOfficesData)officeRow;
                officeSet[office.OfficeID] = office;
                ADUserOffice user;
                if (userOffs.TryGetValue(office.OfficeID, out user))
                {
                    user.Office = office;
                }
                else userOffs[office.OfficeID] = new ADUserOffice(UserSID, office.OfficeID, office);
            }
            UserOffices = userOffs.Values.ToList();
        }
        private void GetPrincipalsFromTable(DataTable dtPrincipals)
        {
            Principals = new List<ADPrincipalData>();
            foreach (DataRow row in dtPrincipals.Rows)
                Principals.Add((ADPrincipalData)row);
        }
        public bool HasPermission(string permission) { return UserPermissions.Contains(permission); }


        public Dictionary<string, clsOfficesData> OfficeLookup { get; set; }
        /// <summary>
        /// Acts only when a different list reference is assigned. A non-null list clears
        /// OfficeLookup and refills it from each entry's Office, so OfficeLookup and every Office
        /// must be non-null and OfficeIDs must be unique, or Add throws. Assigning null leaves the
        /// lookup as it was.
        /// </summary>
        public List<ADUserOffice> UserOffices
        {
            get { return _Offices; }
            set
            {
                if (_Offices != value)
                {
                    _Offices = value;
                    if (value != null)
                    {
                        OfficeLookup.Clear();
                        foreach (var office in value)
                            OfficeLookup.Add(office.Office.OfficeID, office.Office);
                    }
                }
            }
        }

        /// <summary>
        /// ToList makes a new list, so the two users do not share the list object, though they do
        /// share the ADUserOffice entries. The setter then rebuilds this user's OfficeLookup.
        /// </summary>
        public void ReplaceUserOffices(iLoginUser newOfficeUser)
        {
            if (!newOfficeUser.IsMibemexUser)
            {
                var aduser = newOfficeUser as ADUser;
                if (aduser != null)
                {
                    UserOffices = aduser.UserOffices.ToList();
                }
            }
        }
        /// <summary>
        /// Returns true only when UserPrincipal.Current supplies both a given name and a surname;
        /// any exception from that lookup is swallowed. Otherwise both outputs are reset to null
        /// and filled only when init is true, and the result is still false even if a name was
        /// found.
        /// </summary>
        public bool DetectName(out string First, out string Last, bool init = false)
        {
            string name = null;
            try
            {
                UserPrincipal user = UserPrincipal.Current;
                if (user != null)
                {
                    First = user.GivenName;
                    Last = user.Surname;
                    if (string.IsNullOrEmpty(First) || string.IsNullOrEmpty(Last))
                    {
                        name = user.DisplayName;
                        if (string.IsNullOrEmpty(name)) name = user.Name;
                    }
                    else return true;
                }
            }
            catch { }
            First = null;
            Last = null;

            // Fallback order: the display name from UserPrincipal or GetUserNameEx, then the
            // given-name and surname formats, then SplitName on the display name if either part is
            // missing, and finally SplitName on the Windows logon name when both parts are still
            // empty.
            if (init)
            {
                var sb = new StringBuilder(1024);
                uint size = (uint)sb.Capacity;
                if (string.IsNullOrEmpty(name))
                {
                    if (GetUserNameEx(3/*NameDisplay*/, sb, ref size) != 0)
                        name = sb.ToString();
                    sb.Clear();
                }
                if (GetUserNameEx(13/*NameGivenName*/, sb, ref size) != 0)
                    First = sb.ToString();
                sb.Clear();
                if (GetUserNameEx(14/*NameSurname*/, sb, ref size) != 0)
                    Last = sb.ToString();
                if (!string.IsNullOrEmpty(name))
                {
                    if (string.IsNullOrEmpty(First) || string.IsNullOrEmpty(Last))
                        SplitName(name, out First, out Last);
                }
                if (string.IsNullOrEmpty(First) && string.IsNullOrEmpty(Last))
                    SplitName(Environment.UserName, out First, out Last);
            }
            return false;
        }
        /// <summary>
        /// Sets both outputs to empty strings first, so an empty input yields "" rather than null.
        /// </summary>
        private void SplitName(string unsplit, out string First, out string Last)
        {
            First = "";
            Last = "";
            if (string.IsNullOrEmpty(unsplit)) return;
            //Last, First (or multiple comma last name)
            string[] splitvals;
            // The "Last, First" form is detected when a comma followed by a space sits between
            // non-space text: "Lee, Ann" gives Last "Lee" and First "Ann", and "Lee, Ann, MD"
            // gives Last "Lee" and First "Ann, MD".
            if (Regex.IsMatch(unsplit, @"(\S+), (\S+)"))
            {
                splitvals = unsplit.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (splitvals.Length == 2)
                {
                    First = splitvals[1].Trim();
                    Last = splitvals[0].Trim();
                    return;

                }
                else if (splitvals.Length > 2)
                {
                    Last = splitvals[0].Trim();
                    First = splitvals[1].Trim();

                    for (int i = 2; i < splitvals.Length; i++)
                        First = First + ", " + splitvals[i].Trim();
                    First = First.Trim();
                    return;
                }
                else
                {
                    Last = splitvals[0].Trim();
                    return;
                }
            }

            //First Last
            splitvals = unsplit.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // "Ann Lee" gives First "Ann" and Last "Lee".
            if (splitvals.Length == 2)
            {
                First = splitvals[0].Trim();
                Last = splitvals[1].Trim();
                return;
            }
            else if (splitvals.Length > 2)
            {
                First = splitvals[0].Trim();
                string middlename = "";
                Last = splitvals[splitvals.Length - 1];
                bool append;
                append = true;
                // Walks from the second-to-last word back to the second word, prepending each to
                // Last while the combined length stays within 127 characters (the joining space is
                // not counted). Once one word would exceed the limit, it and all earlier words go
                // to the middle name. For example, "Ann Marie Lee" gives Last "Marie Lee" and
                // First "Ann".
                for (int i = splitvals.Length - 2; i >= 1; i--)
                {
                    append = append && !(Last.Length + splitvals[i].Length > 127);
                    if (append)//maximum field length
                        Last = splitvals[i] + " " + Last;
                    else
                        middlename = splitvals[i] + " " + middlename;

                }
                First = (First + " " + middlename).Trim();
                Last = Last.Trim();

                return;
            }
            // A single word becomes First, and Last stays "".
            First = splitvals[0];

        }

        /// <summary>
        /// Updates the matching entry's visibility or appends a new visible or hidden entry, then
        /// saves it through clsADUserAccess. A new entry has no Office attached and is not added to
        /// OfficeLookup. UserOffices must be non-null.
        /// </summary>
        public void SetOfficeVisibility(string OfficeID, bool isVisible)
        {
            var cls = new clsADUserAccess();
            var office = UserOffices.Where(o => o.OfficeID == OfficeID).FirstOrDefault();
            if (office != null) office.Visible = isVisible;
            else
            {
                office = new ADUserOffice
                {
                    UserSID = this.UserSID,
                    OfficeID = OfficeID,
                    LoggedIn = false,
                    LastSeen = null,
                    Visible = isVisible
                };
                this.UserOffices.Add(office);
            }
            cls.SaveUserOffice(this, office);
        }

        /// <summary>
        /// Does nothing when OfficeLookup is null or already holds the office. It appends to
        /// _Offices directly, so the setter does not rebuild the lookup, and _Offices must already
        /// exist.
        /// </summary>
        public void AddOffice(clsOfficesData office)
        {
            if (OfficeLookup != null && !OfficeLookup.ContainsKey(office.OfficeID))
            {
                OfficeLookup[office.OfficeID] = office;
                _Offices.Add(new ADUserOffice(UserSID, office.OfficeID, office));
            }
        }

        /// <summary>
        /// Shallow copy: the OfficeLookup dictionary is shared, not copied, and offices,
        /// permissions, principals, GroupIDs, Machine and SessionID are not carried over. NameSaved
        /// is taken from the current NameSet, not from NameSaved.
        /// </summary>
        public ADUser Clone()
        {
            return new ADUser
            {
                OfficeLookup = this.OfficeLookup,
                UserSID = UserSID,
                FirstName = FirstName,
                LastName = LastName,
                AutoName = AutoName,
                LoggedIn = LoggedIn,
                Locked = Locked,
                LastSeen = LastSeen,
                NameSaved = NameSet
            };
        }
    }
}
