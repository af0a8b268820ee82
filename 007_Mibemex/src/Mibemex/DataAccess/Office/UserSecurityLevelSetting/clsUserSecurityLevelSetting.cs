/*
 * clsUserSecurityLevelSetting adds, renames, deletes and lists security level settings through an
 * efOffice context it gets from the clsOffice passed to its constructor. Each method opens its own
 * context, saves and disposes it before returning. clsUserSecurityLevelSettingData is the
 * detached, change-notifying copy of one setting. It converts from either the OfficeServer or the
 * OfficeServerSqlite entity, compares against an OfficeServer entity by value, and writes its
 * values back into an entity of either store through CopyProperties.
 */
using System;
using OfficeServer;
using System.Linq;
using System.Data;
using System.Data.Entity;
using System.Collections.Generic;
using System.ComponentModel;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.UserSecurityLevelSetting
{
    class clsUserSecurityLevelSetting
    {
        clsOffice cls_Office;

        public clsUserSecurityLevelSetting(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Adds a new User Security Level item to the OfficeServer
        /// </summary>
        /// <param name="_UserSecurityLevelSettingName">The UserSecurityLevelSetting Name that is being added</param>
        public void AddUserSecurityLevelSetting(string _UserSecurityLevelSettingName)
        {
            // GetEntity(false) returns a new context that the using block disposes, so nothing is
            // tracked between calls.
            using (efOffice db = cls_Office.GetEntity(false))
            {
                UserSecurityLevelSettings item = new UserSecurityLevelSettings();

                // The "N" format gives 32 hex digits with no hyphens, so each added row gets a
                // fresh unique key.
                item.UserSecurityLevelSettingID = System.Guid.NewGuid().ToString("N");
                item.UserSecurityLevelSettingName = _UserSecurityLevelSettingName;

                db.UserSecurityLevelSettings.Add(item);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Updates a current UserSecurityLevel item in the OfficeServer
        /// </summary>
        /// <param name="_UserSecurityLevelSettingID">The UserSecurityLevelSetting ID that is being updated</param>
        /// <param name="_UserSecurityLevelSettingName">The new UserSecurityLevelSetting Name</param>
        public void UpdateUserSecurityLevelSetting(string _UserSecurityLevelSettingID, string _UserSecurityLevelSettingName)
        {
            // If no row has the given ID, First() throws InvalidOperationException and nothing is
            // saved.
            using (efOffice db = cls_Office.GetEntity(false))
            {
                // Get UserSecurityLevelSetting record that we want to Update
                UserSecurityLevelSettings item = (from p in db.UserSecurityLevelSettings
                                                  where p.UserSecurityLevelSettingID == _UserSecurityLevelSettingID
                                                  select p).First();

                // Update the UserSecurityLevelSetting information
                item.UserSecurityLevelSettingID = _UserSecurityLevelSettingID;
                item.UserSecurityLevelSettingName = _UserSecurityLevelSettingName;
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes a current UserSecurityLevel item in the OfficeServer
        /// </summary>
        /// <param name="_UserSecurityLevelSettingID">The UserSecurityLevel ID that should be deleted</param>
        public void DeleteUserSecurityLevelSetting(string _UserSecurityLevelSettingID)
        {
            // Deleting a missing ID throws at First() before anything is removed.
            using (efOffice db = cls_Office.GetEntity(false))
            {
                // Get the UserSecurityLevelSetting Item to delete
                UserSecurityLevelSettings item = (from p in db.UserSecurityLevelSettings
                                                  where p.UserSecurityLevelSettingID == _UserSecurityLevelSettingID
                                                  select p).First();

                // Remove the item from the queue
                db.UserSecurityLevelSettings.Remove(item);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Adds a record to UserSecurityLevelSetting 
        /// </summary>
        /// <param name="_Table">The row to be added as a DataTable for entity framework</param>
        public void AddUserSecurityLevelSetting(DataTable _Table)
        {
            // All rows are added to the context first and then saved with one SaveChanges call. A
            // table missing either column makes the row indexer throw, and a DBNull cell becomes
            // an empty string through ToString().
            using (efOffice db = cls_Office.GetEntity(false))
            {
                foreach (DataRow row in _Table.Rows)
                {
                    UserSecurityLevelSettings item = new UserSecurityLevelSettings();
                    item.UserSecurityLevelSettingID = row["UserSecurityLevelSettingID"].ToString();
                    item.UserSecurityLevelSettingName = row["UserSecurityLevelSettingName"].ToString();
                    db.UserSecurityLevelSettings.Add(item);
                }
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Returns an enumerator for UserSecurityLevelSetting objects
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the UserSecurityLevelSetting objects</returns>
        public IEnumerable<clsUserSecurityLevelSettingData> GetUserSecurityLevelSetting()
        {
            // The query is run with ToList() and converted inside the using block, so the returned
            // array has no link to the disposed context; an empty table gives an empty array.
            List<UserSecurityLevelSettings> Results;
            clsUserSecurityLevelSettingData[] UserSecurityLevelSettings;
            using (efOffice db = cls_Office.GetEntity(false))
            {
                Results = (from p in db.UserSecurityLevelSettings
                           select p).ToList();

                int cnt = 0;
                UserSecurityLevelSettings = new clsUserSecurityLevelSettingData[Results.Count];
                foreach (OfficeServer.UserSecurityLevelSettings item in Results)
                {
                    // Each entity is copied through the explicit operator below, so the order of
                    // the results is the order the query returned.
                    UserSecurityLevelSettings[cnt] = (clsUserSecurityLevelSettingData)item;
                    cnt++;
                }
            }

            return UserSecurityLevelSettings.AsEnumerable();
        }
    }
    /// <summary>
    /// Both property setters raise PropertyChanged only when the new value differs from the old
    /// one.
    /// </summary>
    public class clsUserSecurityLevelSettingData
    {
        string strUserSecurityLevelSettingID;
        string strUserSecurityLevelSettingName;
        
        public string UserSecurityLevelSettingID { get { return strUserSecurityLevelSettingID; } set { if (strUserSecurityLevelSettingID != value) { strUserSecurityLevelSettingID = value; OnPropertyChanged("UserSecurityLevelSettingID"); } } }
        public string UserSecurityLevelSettingName { get { return strUserSecurityLevelSettingName; } set { if (strUserSecurityLevelSettingName != value) { strUserSecurityLevelSettingName = value; OnPropertyChanged("UserSecurityLevelSettingName"); } } }

        public clsUserSecurityLevelSettingData()
        {
            // Every new instance starts with its own GUID ID, and PropertyChanged has no handlers
            // yet at this point. The explicit operators overwrite this ID in their object
            // initializers.
            UserSecurityLevelSettingID = System.Guid.NewGuid().ToString("N");
            UserSecurityLevelSettingName = "";
        }

        #region Property Changed

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region == != Operator

        /// <summary>
        /// Compares this class with the OfficeServer entity type, not with another
        /// clsUserSecurityLevelSettingData. Both ID and name must match exactly: "A1"/"Admin"
        /// against "A1"/"admin" gives false.
        /// </summary>
        public static bool operator ==(clsUserSecurityLevelSettingData first, UserSecurityLevelSettings second)
        {
            bool retVal = true;
            if ((object)first == (object)second) return true;
            if ((object)first == null || second == null) return false;
            retVal &= first.UserSecurityLevelSettingID == second.UserSecurityLevelSettingID;
            retVal &= first.UserSecurityLevelSettingName == second.UserSecurityLevelSettingName;
            return retVal;
        }
        public static bool operator !=(clsUserSecurityLevelSettingData first, UserSecurityLevelSettings second)
        {
            return !(first == second);
        }

        #endregion

        #region Explicit

        /// <summary>
        /// A null entity gives null; otherwise the constructor's generated ID is replaced by the
        /// entity's ID.
        /// </summary>
        public static explicit operator clsUserSecurityLevelSettingData(UserSecurityLevelSettings orig)
        {
            if (orig == null) return null;
            return new clsUserSecurityLevelSettingData()
            {
                UserSecurityLevelSettingID = orig.UserSecurityLevelSettingID,
                UserSecurityLevelSettingName = orig.UserSecurityLevelSettingName
            };
        }
        /// <summary>
        /// Same copy as above, but from the SQLite entity type, so data from either store ends up
        /// in the same class.
        /// </summary>
        public static explicit operator clsUserSecurityLevelSettingData(OfficeServerSqlite.UserSecurityLevelSettings orig)
        {
            if (orig == null) return null;
            return new clsUserSecurityLevelSettingData()
            {
                UserSecurityLevelSettingID = orig.UserSecurityLevelSettingID,
                UserSecurityLevelSettingName = orig.UserSecurityLevelSettingName
            };
        }

        #endregion

        #region Copy Properties

        /// <summary>
        /// If dest is passed in, it is used as given; if orig is null, it is dropped. If dest is
        /// null, the context (cast to efOffice or efOfficeSqlite by isOfficeServer) is searched by
        /// orig's ID. A matching tracked entity is reused, or else a new one is created; a new one
        /// is not added to the context here. A context or dest of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        public static iUserSecurityLevelSettingsData CopyProperties(clsUserSecurityLevelSettingData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            #region SetDestination

            if (dest != null)
            {
                // Casting null to the entity type selects the custom == above, which returns true
                // when orig is null.
                if (orig == (UserSecurityLevelSettings)null)
                    dest = null;
            }
            else if (orig != (UserSecurityLevelSettings)null)
            {
                if (isOfficeServer)
                {
                    IQueryable<UserSecurityLevelSettings> Settings = from o in ((efOffice)ef_Office).UserSecurityLevelSettings
                                                       where o.UserSecurityLevelSettingID == orig.UserSecurityLevelSettingID
                                                       select o;

                    if (Settings.Any())
                    {
                        dest = Settings.First();
                    }
                    else
                    {
                        dest = new UserSecurityLevelSettings();
                    }
                }
                else
                {
                    IQueryable<OfficeServerSqlite.UserSecurityLevelSettings> Settings = from o in ((OfficeServerSqlite.efOfficeSqlite)ef_Office).UserSecurityLevelSettings
                                                        where o.UserSecurityLevelSettingID == orig.UserSecurityLevelSettingID
                                                        select o;

                    if (Settings.Any())
                    {
                        dest = Settings.First();
                    }
                    else
                    {
                        dest = new OfficeServerSqlite.UserSecurityLevelSettings();
                    }
                }
            }
            #endregion
            
            // Both "orig missing" and "nothing to write into" end with null, so callers must check
            // for null before using the result.
            if (dest == null || orig == (UserSecurityLevelSettings)null)
                return null;

            // Casting dest to the concrete type first means a mismatch with isOfficeServer fails
            // here, before any field is written.
            if (isOfficeServer)
                return CopyProperties(orig, (UserSecurityLevelSettings)dest, isOfficeServer);
            else
                return CopyProperties(orig, (OfficeServerSqlite.UserSecurityLevelSettings)dest, isOfficeServer);
        }

        /// <summary>
        /// Both entity types are passed through the shared iUserSecurityLevelSettingsData
        /// interface, so one copy routine serves both stores; the same dest instance is returned.
        /// </summary>
        private static iUserSecurityLevelSettingsData CopyProperties(clsUserSecurityLevelSettingData orig, iUserSecurityLevelSettingsData dest, bool isOfficeServer)
        {
            dest.UserSecurityLevelSettingID = orig.UserSecurityLevelSettingID;
            dest.UserSecurityLevelSettingName = orig.UserSecurityLevelSettingName;
            return dest;
        }

        #endregion
        
        /// <summary>
        /// The event name carries a prefix, so a change to the name is reported as
        /// "UserSecurityLevelSetting.UserSecurityLevelSettingName".
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("UserSecurityLevelSetting." + propertyName));
        }

        /// <summary>
        /// Equals is reference identity only: two separate instances with the same ID and name are
        /// not Equal, unlike the == against an entity.
        /// </summary>
        public override bool Equals(object obj)
        {
            clsUserSecurityLevelSettingData other = obj as clsUserSecurityLevelSettingData;
            return (object)other != null && (object)other == (object)this;
        }
        /// <summary>
        /// The hash is built from the current ID and name using a fixed seed and multiplier. A null
        /// string hashes to 0 through EqualityComparer&lt;string&gt;.Default.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 2125005158;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserSecurityLevelSettingID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserSecurityLevelSettingName);
            return hashCode;
        }
    }
}
