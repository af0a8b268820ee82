/*
 * Holds one row of the link between a user security level and a security level setting, with a
 * Selected flag and the nested setting it points to, and moves that row between this in-memory
 * form and the entity classes of two stores, OfficeServer and OfficeServerSqlite. Property setters
 * raise PropertyChanged only on real changes, and changes inside the nested setting are re-raised
 * through this object. Entity rows come in through the explicit conversions and the ConvertList
 * overloads; data goes back out through the two CopyProperties methods, where the list version
 * reconciles an entity collection against a list of these objects by
 * UserSecurityLevelSettingDataID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Mibemex.DataAccess.Office.UserSecurityLevelSetting
{
    public class clsUserSecurityLevelSettingDataData
    {
        #region Fields
        private string strUserSecurityLevelSettingDataID;
        private string strUserSecurityLevelID;
        private string strUserSecurityLevelSettingID;
        private bool blnSelected;
        private clsUserSecurityLevelSettingData _SecurityLevelSetting;
        #endregion

        /// <summary>
        /// A new object gets a fresh 32-digit hexadecimal GUID without hyphens as its ID, so it
        /// matches no existing row until an ID is copied in, and a non-null empty setting so
        /// UserSecurityLevelName can be used at once.
        /// </summary>
        public clsUserSecurityLevelSettingDataData()
        {
            UserSecurityLevelSettingDataID = Guid.NewGuid().ToString("N");
            UserSecurityLevelID = null;
            UserSecurityLevelSettingID = null;
            Selected = false;
            SecurityLevelSetting = new clsUserSecurityLevelSettingData();
        }

        #region Event Region
        /// <summary>
        /// Event raised when property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property Region

        /// <summary>
        /// Intelisense name.<br />Original name from Server: <i>UserSecurityLevelSettingDataID</i>
        /// </summary>
        public string UserSecurityLevelSettingDataID
        {
            get { return strUserSecurityLevelSettingDataID; }
            // The setters in this region share one pattern: assign and raise PropertyChanged only
            // when the new value differs, so assigning the same value twice notifies once.
            set
            {
                if (strUserSecurityLevelSettingDataID != value)
                {
                    strUserSecurityLevelSettingDataID = value;
                    OnPropertyChanged("UserSecurityLevelSettingDataID");
                }
            }
        }
        /// <summary>
        /// Intelisense name.<br />Original name from Server: <i>UserSecurityLevelID</i>
        /// </summary>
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
        /// <summary>
        /// Intelisense name.<br />Original name from Server: <i>UserSecurityLevelSettingID</i>
        /// </summary>
        public string UserSecurityLevelSettingID
        {
            get { return strUserSecurityLevelSettingID; }
            set
            {
                if (strUserSecurityLevelSettingID != value)
                {
                    strUserSecurityLevelSettingID = value;
                    OnPropertyChanged("UserSecurityLevelSettingID");
                }
            }
        }
        /// <summary>
        /// Intelisense name.<br />Original name from Server: <i>Selected</i>
        /// </summary>
        public bool Selected
        {
            get { return blnSelected; }
            set
            {
                if (blnSelected != value)
                {
                    blnSelected = value;
                    OnPropertyChanged("Selected");
                }
            }
        }
        /// <summary>
        /// Intelisense name.<br />Original name from Server: <i>UserSecurityLevelSettings</i>
        /// </summary>
        public clsUserSecurityLevelSettingData SecurityLevelSetting
        {
            get { return _SecurityLevelSetting; }
            set
            {
                // When the value changes, the new setting is stored, this object subscribes to its
                // PropertyChanged so nested changes surface here, and then the change of this
                // property itself is raised; a null value is stored without subscribing.
                if ((_SecurityLevelSetting as clsUserSecurityLevelSettingData) != (value as clsUserSecurityLevelSettingData))
                {
                    _SecurityLevelSetting = value;
                    if (_SecurityLevelSetting != null)
                    {
                        _SecurityLevelSetting.PropertyChanged += new PropertyChangedEventHandler(SubElementPropertyChange);
                    }
                    OnPropertyChanged("SecurityLevelSetting");
                }
            }
        }


        /// <summary>
        /// Reads and writes the name on the nested setting instead of keeping its own copy, so it
        /// throws NullReferenceException if SecurityLevelSetting has been set to null.
        /// </summary>
        public string UserSecurityLevelName
        {
            get
            {
                return SecurityLevelSetting.UserSecurityLevelSettingName;
            }

            set
            {
                SecurityLevelSetting.UserSecurityLevelSettingName = value;
            }
        }
        #endregion

        #region operators
            /// <summary>
            /// Compares with an entity row by the four scalar fields only; the nested setting is
            /// not compared. The same reference gives true, and one side null gives false.
            /// </summary>
            public static bool operator ==(clsUserSecurityLevelSettingDataData first, OfficeServer.UserSecurityLevelSettingData second)
            {
                bool equal = true;
                if (ReferenceEquals(first, second))
                    return true;
                if (ReferenceEquals(first, null) || second == null)
                    return false;
                equal = equal && first.UserSecurityLevelSettingDataID == second.UserSecurityLevelSettingDataID;
                equal = equal && first.UserSecurityLevelID == second.UserSecurityLevelID;
                equal = equal && first.UserSecurityLevelSettingID == second.UserSecurityLevelSettingID;
                equal = equal && first.Selected == second.Selected;
                return equal;
            }
            public static bool operator !=(clsUserSecurityLevelSettingDataData first, OfficeServer.UserSecurityLevelSettingData second)
            {
                return !(first == second);
            }
            /// <summary>
            /// Converts an entity row to a data object; a null row gives null, and the nested
            /// navigation row goes through clsUserSecurityLevelSettingData's own explicit
            /// conversion.
            /// </summary>
            public static explicit operator clsUserSecurityLevelSettingDataData(OfficeServer.UserSecurityLevelSettingData orig)
            {
                if (orig == null)
                    return null;
                return new clsUserSecurityLevelSettingDataData
                {
                    UserSecurityLevelSettingDataID = orig.UserSecurityLevelSettingDataID,
                    UserSecurityLevelID = orig.UserSecurityLevelID,
                    UserSecurityLevelSettingID = orig.UserSecurityLevelSettingID,
		            Selected = orig.Selected,
                    SecurityLevelSetting = (clsUserSecurityLevelSettingData)orig.UserSecurityLevelSettings 
                };
            }
            /// <summary>
            /// Same mapping as the conversion above, for the Sqlite entity class.
            /// </summary>
            public static explicit operator clsUserSecurityLevelSettingDataData(OfficeServerSqlite.UserSecurityLevelSettingData orig)
            {
                if (orig == null)
                    return null;
                return new clsUserSecurityLevelSettingDataData
                {
                    UserSecurityLevelSettingDataID = orig.UserSecurityLevelSettingDataID,
                    UserSecurityLevelID = orig.UserSecurityLevelID,
                    UserSecurityLevelSettingID = orig.UserSecurityLevelSettingID,
		            Selected = orig.Selected,
                    SecurityLevelSetting = (clsUserSecurityLevelSettingData)orig.UserSecurityLevelSettings 
                };
            }

            /// <summary>
            /// Copies into an entity through the shared interface so one method serves both stores.
            /// A null source gives null; a null destination with a non-null source is replaced by a
            /// new OfficeServer.UserSecurityLevelSettingData. The object returned is the one
            /// written to, which may differ from the dest passed in, so callers use the return
            /// value.
            /// </summary>
            public static iUserSecurityLevelSettingsDataData CopyProperties(clsUserSecurityLevelSettingDataData orig, iUserSecurityLevelSettingsDataData dest, DbContext ef_Office, bool isOfficeServer = true)
            {
                if (dest != null)
                {
                    if (orig == null)
                        dest = null;
                }
                else
                {
                    if (orig != null)
                        dest = new OfficeServer.UserSecurityLevelSettingData();
                }
                if (dest == null || orig == null)
                    return null;
                dest.UserSecurityLevelSettingDataID = orig.UserSecurityLevelSettingDataID;
                dest.UserSecurityLevelID = orig.UserSecurityLevelID;
                dest.UserSecurityLevelSettingID = orig.UserSecurityLevelSettingID;
                dest.Selected = orig.Selected;
                // The nested setting is copied by its own CopyProperties, and whatever object that
                // returns becomes the destination's navigation value.
                dest.UserSecurityLevelSettings = clsUserSecurityLevelSettingData.CopyProperties(orig.SecurityLevelSetting, dest.UserSecurityLevelSettings, ef_Office, true);
                return dest;
            }

            /// <summary>
            /// Equal only when both lists hold the same number of items and each item matches the
            /// one at the same index under the == operator above, so the same rows in another order
            /// compare unequal.
            /// </summary>
            public static bool CompareList(List<clsUserSecurityLevelSettingDataData> first, ICollection<OfficeServer.UserSecurityLevelSettingData> second)
            {
                if (ReferenceEquals(first, second))
                    return true;
                if (first == null || second == null)
                    return false;
                if (first.Count != second.Count)
                    return false;
                for (int i = 0; i < first.Count; i++)
                {
                    if (first[i] != second.ElementAt<OfficeServer.UserSecurityLevelSettingData>(i))
                        return false;
                }
                return true;
            }
            public static List<clsUserSecurityLevelSettingDataData> ConvertList(ICollection<OfficeServer.UserSecurityLevelSettingData> orig)
            {
                // A null collection gives an empty list, never null; the other ConvertList
                // overloads do the same.
                if (orig == null)
                    return new List<clsUserSecurityLevelSettingDataData>();
                List<clsUserSecurityLevelSettingDataData> result = new List<clsUserSecurityLevelSettingDataData>();
                foreach (OfficeServer.UserSecurityLevelSettingData m in orig)
                {
                    clsUserSecurityLevelSettingDataData item = (clsUserSecurityLevelSettingDataData)m;
	                result.Add(item);
                }
                return result;
            }
            /// <summary>
            /// Builds from flat query rows, creating the nested setting from the setting ID and
            /// name columns of the same row rather than looking it up.
            /// </summary>
            public static List<clsUserSecurityLevelSettingDataData> ConvertList(IEnumerable<Mibemex.DataAccess.Office.User.UserSecurityDataQueryObject> orig)
            {
                if (orig == null)
                    return new List<clsUserSecurityLevelSettingDataData>();
                List<clsUserSecurityLevelSettingDataData> result = new List<clsUserSecurityLevelSettingDataData>();
                foreach (Mibemex.DataAccess.Office.User.UserSecurityDataQueryObject m in orig)
                {
                    // The setting ID is written to the backing field directly, bypassing the
                    // setter and its change check.
                    result.Add(new clsUserSecurityLevelSettingDataData
                    {
                        UserSecurityLevelSettingDataID = m.UserSecurityLevelSettingDataID,
                        UserSecurityLevelID = m.UserSecurityLevelID,
                        strUserSecurityLevelSettingID = m.UserSecurityLevelSettingID,
                        Selected = m.Selected,
                        SecurityLevelSetting = new clsUserSecurityLevelSettingData
                        {
                            UserSecurityLevelSettingID = m.UserSecurityLevelSettingID,
                            UserSecurityLevelSettingName = m.UserSecurityLevelSettingName
                        }
                    });
                }
                return result;
            }
            public static List<clsUserSecurityLevelSettingDataData> ConvertList(ICollection<OfficeServerSqlite.UserSecurityLevelSettingData> orig)
            {
                if (orig == null)
                    return new List<clsUserSecurityLevelSettingDataData>();
                List<clsUserSecurityLevelSettingDataData> result = new List<clsUserSecurityLevelSettingDataData>();
                foreach (OfficeServerSqlite.UserSecurityLevelSettingData m in orig)
                {
                    clsUserSecurityLevelSettingDataData item = (clsUserSecurityLevelSettingDataData)m;
	                result.Add(item);
                }
                return result;
            }
            /// <summary>
            /// Makes the entity collection dest match orig by UserSecurityLevelSettingDataID and
            /// returns dest. Example: dest holds IDs A and B, orig holds A and C; A is updated in
            /// place, C is looked up in the context's set and updated, or created if absent, then
            /// added, and B is removed from dest. When orig is empty, dest is returned unchanged.
            /// </summary>
            public static ICollection<T> CopyProperties<T>(List<clsUserSecurityLevelSettingDataData> orig, ICollection<T> dest, DbContext ef_Office, bool isOfficeServer = true) where T : iUserSecurityLevelSettingsDataData
            {
                if (orig.Any())
                {
                    // Starts as every existing destination row keyed by ID; rows whose ID also
                    // appears in orig are kept at the end, the rest are removed. Duplicate IDs in
                    // dest, or in orig for originToSave, make Dictionary.Add throw
                    // ArgumentException.
                    Dictionary<string, iUserSecurityLevelSettingsDataData> destinationToDelete = new Dictionary<string, iUserSecurityLevelSettingsDataData>();
                    Dictionary<string, clsUserSecurityLevelSettingDataData> originToSave = new Dictionary<string, clsUserSecurityLevelSettingDataData>();

                    if (dest.Any())
                    {
                        foreach (T t in dest)
                        {
                            destinationToDelete.Add(t.UserSecurityLevelSettingDataID, t);
                        }
                    }
                    foreach (var dat in orig)
                    {
                        iUserSecurityLevelSettingsDataData dataToSave = null;
                        if (destinationToDelete.ContainsKey(dat.UserSecurityLevelSettingDataID))
                        {
                            dataToSave = destinationToDelete[dat.UserSecurityLevelSettingDataID];
                            clsUserSecurityLevelSettingDataData.CopyProperties(dat, dataToSave, ef_Office, isOfficeServer);
                        }
                        else
                        {
                            // An ID absent from dest is looked up in the context before a new
                            // entity is created; if ef_Office is not the context type matching
                            // isOfficeServer, the as cast yields null and the query throws.
                            if (isOfficeServer)
                            {
                                var q = (ef_Office as OfficeServer.efOffice).UserSecurityLevelSettingData.Where(o => o.UserSecurityLevelSettingDataID == dat.UserSecurityLevelSettingDataID);
                                if (q.Any())
                                {
                                    dataToSave = q.First();
                                }
                                else
                                {
                                    dataToSave = new OfficeServer.UserSecurityLevelSettingData();
                                }
                            }
                            else
                            {
                                var q = (ef_Office as OfficeServerSqlite.efOfficeSqlite).UserSecurityLevelSettingData.Where(o => o.UserSecurityLevelSettingDataID == dat.UserSecurityLevelSettingDataID);
                                if (q.Any())
                                {
                                    dataToSave = q.First();
                                }
                                else
                                {
                                    dataToSave = new OfficeServerSqlite.UserSecurityLevelSettingData();
                                }
                            }
			                // The object CopyProperties returns is what gets cast to T and added.
			                dest.Add((T)clsUserSecurityLevelSettingDataData.CopyProperties(dat, dataToSave, ef_Office, isOfficeServer));
                        }
                        originToSave.Add(dat.UserSecurityLevelSettingDataID, dat);
                    }
                    // Removal runs here, over the dictionary, rather than while iterating dest,
                    // which would throw for a collection modified during enumeration.
                    foreach (KeyValuePair<string, iUserSecurityLevelSettingsDataData> m in destinationToDelete)
                    {
                        if (!originToSave.ContainsKey(m.Key))
                            dest.Remove((T)m.Value);
                    }
                }
                return dest;
            }
        #endregion

        /// <summary>
        /// Every notification name is prefixed with "UserSecurityLevelSettingData.", so a change to
        /// Selected is raised as UserSecurityLevelSettingData.Selected.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("UserSecurityLevelSettingData." + propertyName));
            }
        }

        /// <summary>
        /// Re-raises a nested setting's change with this object's prefix put in front of the name
        /// it received.
        /// </summary>
        private void SubElementPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Compares the same four fields as the == operator and likewise ignores the nested
        /// setting.
        /// </summary>
        public override bool Equals(object obj)
        {
            var data = obj as clsUserSecurityLevelSettingDataData;
            return data != null && data.UserSecurityLevelSettingDataID == UserSecurityLevelSettingDataID && data.UserSecurityLevelID == UserSecurityLevelID
                && data.UserSecurityLevelSettingID == UserSecurityLevelSettingID && data.Selected == Selected;
        }

        /// <summary>
        /// Combines the same four fields that Equals compares, so equal objects give equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1922678010;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserSecurityLevelSettingDataID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserSecurityLevelID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserSecurityLevelSettingID);
            hashCode = hashCode * -1521134295 + blnSelected.GetHashCode();
            return hashCode;
        }
    }
}
