/*
 * Holds one user security level in memory and converts it to and from the OfficeServer and
 * OfficeServerSqlite entity types. The settings list is mirrored in UserSettingLookup, keyed by
 * setting ID and holding only selected settings, which HasPermission queries. Explicit conversions
 * build an instance from an entity or query object. The public CopyProperties finds or creates the
 * matching entity in a DbContext, and then the private overload writes the fields, bumping
 * Revision and the time stamp when the values differ.
 */
using Mibemex.DataAccess.Office.UserSecurityLevelSetting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;


namespace Mibemex.DataAccess.Office.User_Security
{
    public class clsUserSecurityData
    {
        private string strUserSecurityLevelID;
        private string strUserSecurityLevelName;
        /// <summary>
        /// HasPermission and UpdatePermissionLookup assume this is non-null. The constructor
        /// creates it before assigning UserSecuritySettings, because that setter adds selected
        /// items to it.
        /// </summary>
        public Dictionary<string, clsUserSecurityLevelSettingData> UserSettingLookup;
        private List<clsUserSecurityLevelSettingDataData> _UserSecuritySettings;

        public string UserSecurityLevelID
        {
            get
            {
                return strUserSecurityLevelID;
            }
            set
            {
                // PropertyChanged fires only on a real change, so assigning the same ID again
                // raises nothing.
                if (strUserSecurityLevelID != value)
                {
                    strUserSecurityLevelID = value;
                    OnPropertyChanged("UserSecurityLevelID");
                }
            }
        }
        public string UserSecurityLevelName
        {
            get
            {
                return strUserSecurityLevelName;
            }
            set
            {
                if (strUserSecurityLevelName != value)
                {
                    strUserSecurityLevelName = value;
                    OnPropertyChanged("UserSecurityLevelName");
                }
            }
        }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Only the key is checked, so a permission counts as granted exactly when a selected
        /// setting with that ID was loaded through UserSecuritySettings or added through
        /// UpdatePermissionLookup.
        /// </summary>
        public bool HasPermission(string permission) {

            
            
            return UserSettingLookup.ContainsKey(permission);
        }
        /// <summary>
        /// Selecting adds or overwrites the entry under the setting's ID, and deselecting removes
        /// it; removing an absent ID does nothing. UserSecuritySettings is not touched, so the list
        /// and the lookup can differ until the list is reassigned.
        /// </summary>
        public void UpdatePermissionLookup(clsUserSecurityLevelSettingData data, bool isSelected)
        {
            if (isSelected)
                UserSettingLookup[data.UserSecurityLevelSettingID] = data;
            else
                UserSettingLookup.Remove(data.UserSecurityLevelSettingID);
        }

        public List<clsUserSecurityLevelSettingDataData> UserSecuritySettings
        {
            get
            {
                return this._UserSecuritySettings;
            }
            // Assigning a list rebuilds the lookup from scratch with the items whose Selected is
            // true. Two selected items with the same setting ID make Dictionary.Add throw. Editing
            // the list in place afterwards does not update the lookup.
            set
            {
                _UserSecuritySettings = value;
                UserSettingLookup?.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                        if (item.Selected == true)
                            UserSettingLookup.Add(item.UserSecurityLevelSettingID , item.SecurityLevelSetting);
                }
                
            }
        }

        public clsUserSecurityData()
        {
            // A new instance gets a fresh GUID in "N" format (32 hex digits, no hyphens), an empty
            // name, revision 0 and a MinValue date. CopyProperties later stores that date as a
            // null RevisionDate.
            UserSecurityLevelID = Guid.NewGuid().ToString("N");
            UserSecurityLevelName = "";
            Revision = 0;
            RevisionDate = DateTime.MinValue;
            UserSettingLookup = new Dictionary<string, clsUserSecurityLevelSettingData>();
            this.UserSecuritySettings = new List<clsUserSecurityLevelSettingDataData>();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Compares values with any iUserSecurityLevels. The ID, name and revision must match
        /// exactly, but dates are compared only by their short date strings, so 10:00 and 17:30 on
        /// the same day count as equal. A null entity date is compared as MinValue. Two null
        /// operands are equal through ReferenceEquals.
        /// </summary>
        public static bool operator ==(clsUserSecurityData first, iUserSecurityLevels second)
        {
            bool result = true;
            if (ReferenceEquals(first,second))
                return true;
            // The is-null pattern is used here so the null check does not re-enter this operator.
            if (first is null || second is null)
                return false;
            result = result && first.UserSecurityLevelID == second.UserSecurityLevelID;
            result = result && first.UserSecurityLevelName == second.UserSecurityLevelName;
            result = result && first.Revision == second.Revision;
            result = result && first.RevisionDate.ToShortDateString() == (second.RevisionDate.HasValue ? second.RevisionDate.Value.ToShortDateString() : DateTime.MinValue.ToShortDateString());
            return result;
        }

        public static bool operator !=(clsUserSecurityData first, iUserSecurityLevels second) => !(first == second);

        /// <summary>
        /// A null entity converts to null, and a null RevisionDate becomes MinValue. The
        /// constructor runs before the initializer, so the lookup already exists when the
        /// UserSecuritySettings setter fills it.
        /// </summary>
        public static explicit operator clsUserSecurityData(OfficeServer.UserSecurityLevels orig)
        {
            if (orig is null)
                return null;
            var dest = new clsUserSecurityData()
            {
                UserSecurityLevelID = orig.UserSecurityLevelID,
                UserSecurityLevelName = orig.UserSecurityLevelName,
                Revision = orig.Revision ,
                RevisionDate = !orig.RevisionDate.HasValue ? DateTime.MinValue : orig.RevisionDate.Value,
                UserSecuritySettings = clsUserSecurityLevelSettingDataData.ConvertList(orig.UserSecurityLevelSettingData)
            };
            return dest;
        }
        
        /// <summary>
        /// Same mapping for the Sqlite entity type.
        /// </summary>
        public static explicit operator clsUserSecurityData(OfficeServerSqlite.UserSecurityLevels orig)
        {
            if (orig is null)
                return null;
            var dest = new clsUserSecurityData()
            {
                UserSecurityLevelID = orig.UserSecurityLevelID,
                UserSecurityLevelName = orig.UserSecurityLevelName,
                Revision = orig.Revision,
                RevisionDate = !orig.RevisionDate.HasValue ? DateTime.MinValue : orig.RevisionDate.Value,
                UserSecuritySettings = clsUserSecurityLevelSettingDataData.ConvertList(orig.UserSecurityLevelSettingData)
            };
            return dest;
        }
        
        /// <summary>
        /// Same mapping for the query object, whose settings come from its UserSecuritySettings
        /// property.
        /// </summary>
        public static explicit operator clsUserSecurityData(User.UserSecurityLevelQueryObject orig)
        {
            if (orig is null)
                return null;
            var dest = new clsUserSecurityData()
            {
                UserSecurityLevelID = orig.UserSecurityLevelID,
                UserSecurityLevelName = orig.UserSecurityLevelName,
                Revision = orig.Revision,
                RevisionDate = !orig.RevisionDate.HasValue ? DateTime.MinValue : orig.RevisionDate.Value,
                UserSecuritySettings = clsUserSecurityLevelSettingDataData.ConvertList(orig.UserSecuritySettings)
            };
            return dest;
        }


        /// <summary>
        /// Makes sure dest is an entity of the chosen backend before copying; isOfficeServer
        /// selects which context and entity types are cast to. If dest is given but has a different
        /// ID, the context is searched for orig's ID and the match replaces dest. If there is no
        /// match, dest is kept and gets orig's ID. A null dest is replaced by the existing entity
        /// or by a new, unattached one. Returns null when orig or the resolved dest is null.
        /// </summary>
        public static iUserSecurityLevels CopyProperties(clsUserSecurityData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                // dest must be ether an OfficeServer.UserSecurityLevels OR an OfficeServerSqlite.UserSecurityLevels, and thus, can either be an object (which needs to be converted
                // or an actual OfficeServer.UserSecurityLevels or an OfficeServerSqlite.UserSecurityLevels and thus can be won't be an object and don't need to be converted
                // a successful conversion will allow these properties to be accessed
                // otherwise an exception will be thrown that needs to be interpreted as to how to handle it
                if (orig is null)
                {
                    dest = null;
                }
                else if (orig.UserSecurityLevelID != ((iUserSecurityLevels)dest).UserSecurityLevelID)
                {
                    if (isOfficeServer)
                    {
                        // successful conversion of either dest for OfficeServer will be an OfficeServer.UserSecurityLevels object hence, the object type is 
                        // queryable here
                        var query = ((OfficeServer.efOffice)ef_Office).UserSecurityLevels.Where(o => o.UserSecurityLevelID == orig.UserSecurityLevelID);
                        if (query.Any())
                            dest = query.First();
                    }
                    else
                    {
                        // successful conversion of dest for OfficeServerSqlite will be an OfficeServerSqlite.UserSecurityLevels object, hence the object type 
                        // is queryable here
                        var query = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).UserSecurityLevels.Where(o => o.UserSecurityLevelID == orig.UserSecurityLevelID);
                        if (query.Any())
                            dest = query.First();
                    }
                }
            }
            else // dest is null, so we are creating a new item
            {
                if (!(orig is null))
                {
                    if (isOfficeServer)
                    {
                        var query = ((OfficeServer.efOffice)ef_Office).UserSecurityLevels.Where(o => o.UserSecurityLevelID == orig.UserSecurityLevelID);
                        if (query.Any())
                            dest = query.First();
                        else if (dest is null)
                            dest = new OfficeServer.UserSecurityLevels();
                    }
                    else
                    {
                        var query = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).UserSecurityLevels.Where(o => o.UserSecurityLevelID == orig.UserSecurityLevelID);
                        if (query.Any())
                            dest = query.First();
                        else if (dest is null)
                            dest = new OfficeServerSqlite.UserSecurityLevels();
                    }
                }
            }

            if (dest is null || orig is null)
                return null;

            if (isOfficeServer)
            {
                // Casting to the concrete entity type makes the call bind to the private
                // iUserSecurityLevels overload instead of recursing here. The cast throws if dest
                // belongs to the other backend.
                var copy = CopyProperties(orig, (OfficeServer.UserSecurityLevels)dest, ef_Office, isOfficeServer);
                return copy;
            }
            else
            {
                var copy = CopyProperties(orig, (OfficeServerSqlite.UserSecurityLevels)dest, ef_Office, isOfficeServer);
                return copy;
            }

        }

        
        /// <summary>
        /// If the values differ under the == operator and dest already has an ID, treated as a
        /// stored record, the revision goes up by one and the time stamp comes from
        /// AuditTrail.GetTimeStamp. A fresh entity with a null ID keeps orig's revision and date.
        /// For example, renaming a level at revision 3 writes revision 4 to both objects.
        /// </summary>
        private static iUserSecurityLevels CopyProperties(clsUserSecurityData orig, iUserSecurityLevels dest, DbContext ef_Office, bool isOfficeServer)
        {
            DateTime timeStamp = orig.RevisionDate;
            int revision = orig.Revision;
            
            if (orig != dest)
            {
                if (dest.UserSecurityLevelID != null)
                {
                    revision++;
                    // get current time stamp;
                    timeStamp = Audit_Trail.AuditTrail.GetTimeStamp(false);
                }
            }

            dest.UserSecurityLevelID = orig.UserSecurityLevelID;
            dest.UserSecurityLevelName = orig.UserSecurityLevelName;
            dest.Revision = revision;
            // MinValue is stored as null, the reverse of the conversions that turn a null date
            // into MinValue.
            dest.RevisionDate = timeStamp == DateTime.MinValue ? null : (DateTime?)timeStamp;

            // save time stamp and revision to user object 

            orig.Revision = revision;
            // Writing the new revision and date back to orig keeps the in-memory object in step
            // with the entity. A second call with unchanged values then compares equal and does
            // not bump the revision again.
            orig.RevisionDate = timeStamp;

            // Only the OfficeServer branch copies the settings collection. For the Sqlite backend,
            // the settings on dest are left as they were.
            if (isOfficeServer)
            {
                clsUserSecurityLevelSettingDataData.CopyProperties<OfficeServer.UserSecurityLevelSettingData>(orig.UserSecuritySettings, (ICollection<OfficeServer.UserSecurityLevelSettingData>)dest.UserSecurityLevelSettingData, ef_Office, isOfficeServer);
            }

            return dest;
        }
        
        
        /// <summary>
        /// Listeners receive the property name with a "UserSecurity." prefix, for example
        /// "UserSecurity.UserSecurityLevelName".
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("UserSecurity." + propertyName));
            }
        }
        /// <summary>
        /// Equals uses reference identity, unlike == above, which compares field values.
        /// </summary>
        public override bool Equals(object obj)
        {
            clsUserSecurityData p = obj as clsUserSecurityData;
            if (p is null)
                return false;

            return (ReferenceEquals(p, this));
        }
        /// <summary>
        /// Mixes the ID, name, revision and full RevisionDate. These are all settable, so the hash
        /// changes when they do, and an instance should not be changed while it serves as a key in
        /// a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -2135219862;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.strUserSecurityLevelID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.strUserSecurityLevelName);
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            return hashCode;
        }
    }
}
