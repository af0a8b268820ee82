/*
 * Holds one user's login record: names, password, lockout counters, revision stamps, the offices
 * the user belongs to and an optional security level. Each property setter raises PropertyChanged
 * with a "Users." prefix, and changes raised by the attached security level are passed on the same
 * way. Explicit conversions build the record from two entity types and a query object, turning
 * null dates into DateTime.MinValue. CopyProperties goes the other way: it finds or creates the
 * matching entity row, writes the fields back, and bumps the revision when the stored row differs.
 * Offices and OfficeLookup are kept in step by the Offices setter.
 */
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.UserOffices;
using Mibemex.DataAccess.Office.User_Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace Mibemex.DataAccess.Office.User
{
    public class clsUsersData : iLoginUser
    {
        /// <summary>
        /// Backing fields for the notifying properties below; the GetHashCode overload reads them
        /// directly.
        /// </summary>
        private string strUserID { get; set; }
        private string strUserSecurityLevelID { get; set; }
        private string strFirstName { get; set; }
        private string strLastName { get; set; }
        private string strPassword { get; set; }
        private DateTime dtPasswordAssignedDate { get; set; }
        private bool blnArchive { get; set; }
        private string strCredentialID { get; set; }
        private int intFailedLogins { get; set; }
        private bool isLockedOut { get; set; }

        /// <summary>
        /// Kept private so that every swap goes through SecurityLevel, which moves the change-event
        /// subscription.
        /// </summary>
        private clsUserSecurityData _SecurityLevel { get; set; }
        private List<clsUserOfficesData> _Offices { get; set; }

        /// <summary>
        /// Each setter below raises PropertyChanged only when the new value differs from the stored
        /// one. Assigning the same value again raises nothing.
        /// </summary>
        public string UserID
        {
            get { return strUserID; }
            set
            {
                if (strUserID != value)
                {
                    strUserID = value;
                    OnPropertyChanged("UserID");
                }
            }
        }

        public string UserSecurityLevelID
        {
            get { return strUserSecurityLevelID; }
            set
            {
                if (strUserSecurityLevelID != value)
                {
                    strUserSecurityLevelID = value;
                    OnPropertyChanged("UserSecurityLevelID");
                }
            }
        }

        public string FirstName
        {
            get { return strFirstName; }
            set
            {
                if (strFirstName != value)
                {
                    strFirstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        public string LastName
        {
            get { return strLastName; }
            set
            {
                if (strLastName != value)
                {
                    strLastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }

        public string Password
        {
            get { return strPassword; }
            set
            {
                if (strPassword != value)
                {
                    strPassword = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Builds "Last, First". The comma is added only when both parts are non-empty. Example:
        /// LastName "B" and FirstName "A" give "B, A"; an empty FirstName gives just "B".
        /// </summary>
        public string UserName => LastName + (string.IsNullOrEmpty(strLastName) || string.IsNullOrEmpty(strFirstName) ? "" : ", ") + FirstName;

        /// <summary>
        /// Example: UserName "B, A" with UserID "42" gives "B, A #42".
        /// </summary>
        public string UserDisplay => UserName + " #" + UserID;

        public DateTime PasswordAssignedDate
        {
            get { return dtPasswordAssignedDate; }
            set
            {
                if (dtPasswordAssignedDate != value)
                {
                    dtPasswordAssignedDate = value;
                    OnPropertyChanged("PasswordAssignedDate");
                }
            }
        }

        public bool Archive
        {
            get { return blnArchive; }
            set
            {
                if (blnArchive != value)
                {
                    blnArchive = value;
                    OnPropertyChanged("Archive");
                }
            }
        }

        public string CredentialID
        {
            get { return strCredentialID; }
            set
            {
                if (strCredentialID != value)
                {
                    strCredentialID = value;
                    OnPropertyChanged("CredentialID");
                }
            }
        }
        /// <summary>
        /// Plain auto-properties like this one raise no change event. CopyProperties increments
        /// Revision and restamps RevisionDate when it writes a changed record.
        /// </summary>
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
        public int FailedLogins
        {
            get { return intFailedLogins; }
            set
            {
                if (intFailedLogins != value)
                {
                    intFailedLogins = value;
                    OnPropertyChanged("FailedLogins");
                }
            }
        }
        /// <summary>
        /// DateTime.MinValue stands in for "none". The conversions map a null column to it, and
        /// CopyProperties maps it back to null.
        /// </summary>
        public DateTime LastFailedLogin { get; set; }
        public bool LockedOut
        {
            get { return isLockedOut; }
            set
            {
                if (isLockedOut != value)
                {
                    isLockedOut = value;
                    OnPropertyChanged("LockedOut");
                }
            }
        }
        public DateTime UnlockTime { get; set; }
        /// <summary>
        /// KEY: OfficeID
        /// </summary>
        public Dictionary<string, clsOfficesData> OfficeLookup { get; set; }
        /// <summary>
        /// Exposes the same list object as Offices, seen through the login interface. It is not a
        /// copy.
        /// </summary>
        public IEnumerable<iLoginUserOffice> UserOfficeSet { get => _Offices; }

        /// <summary>
        /// Assigning a different list rebuilds OfficeLookup from it, so OfficeLookup must already
        /// exist. Dictionary.Add throws on a duplicate or null OfficeID. Assigning null stores null
        /// and leaves OfficeLookup's old entries in place. Editing the list in place, as
        /// RemoveOffice does, neither raises the event nor touches OfficeLookup.
        /// </summary>
        public List<clsUserOfficesData> Offices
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
                        foreach(var office in value)
                        {
                            OfficeLookup.Add(office.OfficeID, office.Office);
                        }
                    }
                    OnPropertyChanged("Offices");
                }
            }
        }
        /// <summary>
        /// Acts only when the other user is also a clsUsersData. ToList makes a new list holding
        /// the same office entries, so the Offices setter sees a new reference and rebuilds
        /// OfficeLookup. For any other iLoginUser nothing changes.
        /// </summary>
        public void ReplaceUserOffices(iLoginUser newOfficeUser)
        {
            if (newOfficeUser.IsMibemexUser)
            {
                var ccdUser = newOfficeUser as clsUsersData;
                if (ccdUser != null)
                    Offices = ccdUser.Offices.ToList();
            }
        }

        /// <summary>
        /// Compared by reference. The handler is removed from the old level before it is added to
        /// the new one, so a level that is swapped out stops forwarding changes and none is
        /// subscribed twice.
        /// </summary>
        public clsUserSecurityData SecurityLevel
        {
            get { return _SecurityLevel; }
            set
            {
                if (!ReferenceEquals(_SecurityLevel, value))
                {
                    if (_SecurityLevel != null)
                    {
                        _SecurityLevel.PropertyChanged -= SubElementPropertyChange;
                    }
                    _SecurityLevel = value;
                    if (_SecurityLevel != null)
                    {
                        _SecurityLevel.PropertyChanged += SubElementPropertyChange;
                    }
                    OnPropertyChanged("SecurityLevel");
                }
            }
        }

        public bool IsMibemexUser => true;

        /// <summary>
        /// OfficeLookup is created before Offices is assigned, because the Offices setter clears
        /// and fills it. No handler can be attached yet, so these assignments raise nothing that is
        /// seen.
        /// </summary>
        public clsUsersData()
        {
            UserID = "";
            FirstName = "";
            LastName = "";
            Password = "";
            PasswordAssignedDate = DateTime.UtcNow;
            Archive = false;
            CredentialID = null;
            Revision = 0;
            RevisionDate = DateTime.MinValue;
            FailedLogins = 0;
            LockedOut = false;
            UnlockTime = DateTime.MinValue;
            LastFailedLogin = DateTime.MinValue;
            OfficeLookup = new Dictionary<string, clsOfficesData>();
            Offices = new List<clsUserOfficesData>();
            SecurityLevel = null;
            UserSecurityLevelID = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Create a copy of this object with just the user properties configured
        /// </summary>
        public clsUsersData UserOnly()
        {
            // The copy gets a fresh empty OfficeLookup and a null Offices, SecurityLevel and
            // CredentialID. Callers that go through Offices, such as SetOfficeVisibility or
            // RemoveOffice, need a list assigned first.
            return new clsUsersData()
            {
                UserID = UserID,
                UserSecurityLevelID = UserSecurityLevelID,
                FirstName = FirstName,
                LastName = LastName,
                Password = Password,
                Revision = Revision,
                RevisionDate = RevisionDate,
                FailedLogins = FailedLogins,
                LockedOut = LockedOut,
                UnlockTime = UnlockTime,
                LastFailedLogin = LastFailedLogin,
                Archive = Archive,
                OfficeLookup = new Dictionary<string, clsOfficesData>(),
                PasswordAssignedDate = PasswordAssignedDate,
                Offices = null,
                SecurityLevel = null
            };
        }

        /// <summary>
        /// Compares field values against any iUsers, whose dates are nullable; null counts as
        /// DateTime.MinValue. RevisionDate is matched only by its short date string, so two times
        /// on the same day are equal, while UnlockTime and LastFailedLogin must match exactly.
        /// CredentialID, offices and security level are not compared. The 'is null' checks use
        /// pattern matching, which avoids calling this operator again.
        /// </summary>
        public static bool operator ==(clsUsersData first, iUsers second)
        {
            var isEqual = true;
            if (ReferenceEquals(first, second))
                return true;
            if (first is null || second is null)
                return false;
            isEqual = isEqual
                && first.UserID == second.UserID
                && first.UserSecurityLevelID == second.UserSecurityLevelID
                && first.FirstName == second.FirstName
                && first.LastName == second.LastName
                && first.Password == second.Password
                && first.PasswordAssignedDate == second.PasswordAssignedDate
                && first.Revision == second.Revision
                && first.RevisionDate.ToShortDateString() == (second.RevisionDate == null ? DateTime.MinValue : second.RevisionDate.Value).ToShortDateString()
                && first.FailedLogins == second.FailedLogins
                && first.LockedOut == second.LockedOut
                && first.UnlockTime == (second.UnlockTime == null ? DateTime.MinValue : second.UnlockTime.Value)
                && first.LastFailedLogin == (second.LastFailedLogin == null ? DateTime.MinValue : second.LastFailedLogin.Value)
                && first.Archive == second.Archive;
            return isEqual;
        }
        public static bool operator !=(clsUsersData first, iUsers second)
        {
            return !(first == second);
        }
        /// <summary>
        /// Returns null for a null row. Null RevisionDate, UnlockTime and LastFailedLogin become
        /// DateTime.MinValue, and a null PasswordAssignedDate becomes the current UTC time.
        /// OfficeLookup is assigned before Offices in the initializer, so the converted offices are
        /// indexed into the new dictionary.
        /// </summary>
        public static explicit operator clsUsersData(OfficeServer.Users orig)
        {
            if (orig == null)
                return null;
            return new clsUsersData()
            {
                UserID = orig.UserID,
                UserSecurityLevelID = orig.UserSecurityLevelID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                Password = orig.Password,
                Revision = orig.Revision,
                RevisionDate = (orig.RevisionDate == null ? DateTime.MinValue : orig.RevisionDate.Value),
                FailedLogins = orig.FailedLogins,
                LockedOut = orig.LockedOut,
                UnlockTime = (orig.UnlockTime == null ? DateTime.MinValue : orig.UnlockTime.Value),
                LastFailedLogin = (orig.LastFailedLogin == null ? DateTime.MinValue : orig.LastFailedLogin.Value),
                Archive = orig.Archive,
                OfficeLookup = new Dictionary<string, clsOfficesData>(),
                Offices = clsUserOfficesData.ConvertList(orig.UserOffices),
                SecurityLevel = (clsUserSecurityData)orig.UserSecurityLevels,
                PasswordAssignedDate = (orig.PasswordAssignedDate == null ? DateTime.UtcNow : orig.PasswordAssignedDate.Value)
            };
        }
        /// <summary>
        /// Same mapping as the OfficeServer conversion, for the SQLite entity type.
        /// </summary>
        public static explicit operator clsUsersData(OfficeServerSqlite.Users orig)
        {
            if (orig == null)
                return null;
            return new clsUsersData()
            {
                UserID = orig.UserID,
                UserSecurityLevelID = orig.UserSecurityLevelID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                Password = orig.Password,
                Revision = orig.Revision,
                RevisionDate = (orig.RevisionDate == null ? DateTime.MinValue : orig.RevisionDate.Value),
                FailedLogins = orig.FailedLogins,
                LockedOut = orig.LockedOut,
                UnlockTime = (orig.UnlockTime == null ? DateTime.MinValue : orig.UnlockTime.Value),
                LastFailedLogin = (orig.LastFailedLogin == null ? DateTime.MinValue : orig.LastFailedLogin.Value),
                Archive = orig.Archive,
                OfficeLookup = new Dictionary<string, clsOfficesData>(),
                Offices = clsUserOfficesData.ConvertList(orig.UserOffices),
                SecurityLevel = (clsUserSecurityData)orig.UserSecurityLevels,
                PasswordAssignedDate = (orig.PasswordAssignedDate == null ? DateTime.UtcNow : orig.PasswordAssignedDate.Value)
            };
        }
        /// <summary>
        /// Same mapping again, for a query result object.
        /// </summary>
        public static explicit operator clsUsersData(UserQueryObject orig)
        {
            if (orig == null)
                return null;
            return new clsUsersData()
            {
                UserID = orig.UserID,
                UserSecurityLevelID = orig.UserSecurityLevelID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                Password = orig.Password,
                Revision = orig.Revision,
                RevisionDate = (orig.RevisionDate == null ? DateTime.MinValue : orig.RevisionDate.Value),
                FailedLogins = orig.FailedLogins,
                LockedOut = orig.LockedOut,
                UnlockTime = (orig.UnlockTime == null ? DateTime.MinValue : orig.UnlockTime.Value),
                LastFailedLogin = (orig.LastFailedLogin == null ? DateTime.MinValue : orig.LastFailedLogin.Value),
                Archive = orig.Archive,
                OfficeLookup = new Dictionary<string, clsOfficesData>(),
                Offices = clsUserOfficesData.ConvertList(orig.UserOffices),
                SecurityLevel = (clsUserSecurityData)orig.UserSecurityLevels,
                PasswordAssignedDate = (orig.PasswordAssignedDate == null ? DateTime.UtcNow : orig.PasswordAssignedDate.Value)
            };
        }

        /// <summary>
        /// For each user, only the first entry with a matching OfficeID is removed. The list is
        /// changed in place, so no PropertyChanged is raised and each user's OfficeLookup keeps the
        /// removed office.
        /// </summary>
        public static void RemoveOffice(List<clsUsersData> usersData, Office.clsOfficesData office)
        {
            foreach (var userRec in usersData)
            {
                var userOffice = userRec.Offices.Where(o => o.OfficeID == office.OfficeID).FirstOrDefault();
                if (userOffice != null)
                    userRec.Offices.Remove(userOffice);
            }
        }

        /// <summary>
        /// Picks the row to write into. A null orig returns null. Otherwise a row in ef_Office with
        /// the same UserID takes priority over the dest passed in, and a new entity is created only
        /// when there is neither. That new entity is not added to ef_Office here. ef_Office must be
        /// efOffice when isOfficeServer is true and efOfficeSqlite otherwise, or the cast throws.
        /// </summary>
        public static iUsers CopyProperties(
            clsUsersData orig,
            object dest,
            DbContext ef_Office,
            bool isOfficeServer = true,
            bool isDeepCopy = true)
        {
            if (dest != null)
            {
                if (orig == null)
                {
                    dest = null;
                }
            }
            if (orig != null)
            {
                if (isOfficeServer)
                {
                    var tbl = ((OfficeServer.efOffice)ef_Office).Users.Where(o => o.UserID == orig.UserID);
                    if (tbl.Any())
                        dest = tbl.First();
                    else if (dest == null)
                        dest = new OfficeServer.Users();
                }
                else
                {
                    var tbl = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Users.Where(o => o.UserID == orig.UserID);
                    if (tbl.Any())
                        dest = tbl.First();
                    else if (dest == null)
                        dest = new OfficeServerSqlite.Users();
                }
            }
            // Reached with a null dest only when orig is null, because every non-null orig gets a
            // row above.
            if (dest == null || orig == null)
                return null;
            if (isOfficeServer)
                return CopyProperties(orig, (OfficeServer.Users)dest, ef_Office, isOfficeServer, isDeepCopy);
            else
                return CopyProperties(orig, (OfficeServerSqlite.Users)dest, ef_Office, isOfficeServer, isDeepCopy);
        }

        /// <summary>
        /// The comparison through the custom != runs before any field is copied, so it sees the
        /// stored values. Example: orig has Revision 3 and dest differs in FirstName, so both end
        /// up with Revision 4 and a fresh timestamp. A dest whose UserID is null gets no bump.
        /// </summary>
        static iUsers CopyProperties(
            clsUsersData orig,
            iUsers dest,
            DbContext ef_Office,
            bool isOfficeServer,
            bool isDeepCopy)
        {
            var RevisionDate = orig.RevisionDate;
            var Revision = orig.Revision;
            if (orig != dest && dest.UserID != null)
            {
                Revision++;
                RevisionDate = Audit_Trail.AuditTrail.GetTimeStamp(false);
            }
            dest.UserID = orig.UserID;
            dest.UserSecurityLevelID = orig.UserSecurityLevelID;
            dest.FirstName = orig.FirstName;
            dest.LastName = orig.LastName;
            dest.Password = orig.Password;
            dest.PasswordAssignedDate = orig.PasswordAssignedDate;
            dest.Revision = Revision;
            // DateTime.MinValue is written as null, the reverse of the explicit conversions.
            dest.RevisionDate = (RevisionDate == DateTime.MinValue ? (DateTime?)null : RevisionDate);
            // Writing the new revision back to orig keeps the in-memory record equal to the row,
            // so a second save without edits does not bump the revision again.
            orig.Revision = Revision;
            orig.RevisionDate = RevisionDate;
            dest.FailedLogins = orig.FailedLogins;
            dest.LockedOut = orig.LockedOut;
            dest.UnlockTime = (orig.UnlockTime == DateTime.MinValue ? (DateTime?)null : orig.UnlockTime);
            dest.LastFailedLogin = (orig.LastFailedLogin == DateTime.MinValue ? (DateTime?)null : orig.LastFailedLogin);
            dest.Archive = orig.Archive;
            // Offices are synced only on the OfficeServer path. The SQLite path leaves
            // dest.UserOffices untouched.
            if (isOfficeServer)
                clsUserOfficesData.CopyProperties(orig.Offices, (ICollection<OfficeServer.UserOffices>)dest.UserOffices, ef_Office, isOfficeServer, isDeepCopy);
            // The security level is written only on a deep copy. The returned entity replaces
            // dest.UserSecurityLevels.
            if (isDeepCopy)
                dest.UserSecurityLevels = clsUserSecurityData.CopyProperties(orig.SecurityLevel, dest.UserSecurityLevels, ef_Office, isOfficeServer);
            return dest;
        }

        /// <summary>
        /// Every name gets the "Users." prefix, including names forwarded from the security level.
        /// Example: a level raising "X" comes out here as "Users.X".
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Users." + propertyName));
        }

        private void SubElementPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// A user without a security level has no permissions.
        /// </summary>
        public bool HasPermission(string permission)
        {
            return (SecurityLevel?.HasPermission(permission) ?? false);
        }

        /// <summary>
        /// Uses reference identity only, unlike the value comparison done by ==. The 'is' test only
        /// rules out null and other types.
        /// </summary>
        public override bool Equals(object obj)
        {
            var user = obj as clsUsersData;
            return ((user is clsUsersData) && ReferenceEquals(user, this));
        }

        /// <summary>
        /// Multiplies and adds a seed with each value field; int overflow wraps by default. The
        /// result changes whenever any of these fields is edited. CredentialID, offices and
        /// security level are left out.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -1951834463;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserSecurityLevelID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strFirstName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strLastName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPassword);
            hashCode = hashCode * -1521134295 + dtPasswordAssignedDate.GetHashCode();
            hashCode = hashCode * -1521134295 + blnArchive.GetHashCode();
            hashCode = hashCode * -1521134295 + intFailedLogins.GetHashCode();
            hashCode = hashCode * -1521134295 + isLockedOut.GetHashCode();
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            hashCode = hashCode * -1521134295 + LastFailedLogin.GetHashCode();
            hashCode = hashCode * -1521134295 + UnlockTime.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// If no office matches OfficeID, nothing happens. Only the first match is updated.
        /// </summary>
        public void SetOfficeVisibility(string OfficeID, bool isVisible)
        {
            var userOffice = Offices.Where(o => o.OfficeID == OfficeID).FirstOrDefault();
            if (userOffice != null)
            {
                // The flag is set on the entry held in Offices, and that same entry is then handed
                // to UpdateUserOffices.
                userOffice.Visible = isVisible;
                (new clsUserOffices()).UpdateUserOffices(userOffice);
            }
        }
    }
}
