using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace Mibemex.DataAccess.Office.BilledFrequency
{
    /// <summary>
    /// Represents an BilledFrequencyData object
    /// </summary>
    public class clsBilledFrequencyData
    {
        private string strBilledFrequencyID;
        private string strOfficeID;
        private string strProviderID;
        private string strSpecialityID;
        private string strBilledFrequencyListName;
        private byte[] btBilledFrequencyData;

        /// <summary>
        /// Initializes a new instance of <see cref="clsBilledFrequencyData"/>
        /// </summary>
        public clsBilledFrequencyData()
        {
            // The "N" format gives 32 hex digits with no hyphens, so every new object starts with
            // a unique 32-character ID.
            this.BilledFrequencyID = System.Guid.NewGuid().ToString("N");
            this.OfficeID = null;
            this.ProviderID = null;
            this.SpecialityID = null;
            // The list name starts as an empty string, while the three related IDs start as null.
            this.BilledFrequencyListName = "";
            this.BilledFrequencyData = null;
        }

        #region Property Change Processing
        /// <summary>
        /// <inheritdoc cref="PropertyChangedEventHandler"/>
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties

        /// <summary>
        /// <inheritdoc cref="OfficeServer.BilledFrequency.BilledFrequencyID"/>
        /// </summary>
        public string BilledFrequencyID
        {
            get => strBilledFrequencyID;
            set
            {
                // String comparison is by value, so assigning an equal string raises no change
                // notice.
                if (strBilledFrequencyID != value)
                {
                    strBilledFrequencyID = value;
                    OnPropertyChanged("BilledFrequencyID");
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="OfficeServer.BilledFrequency.OfficeID"/>
        /// </summary>
        public string OfficeID
        {
            get => strOfficeID;
            set
            {
                if (strOfficeID != value)
                {
                    strOfficeID = value;
                    OnPropertyChanged("OfficeID");
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="OfficeServer.BilledFrequency.ProviderID"/>
        /// </summary>
        public string ProviderID
        {
            get => strProviderID;
            set
            {
                if (strProviderID != value)
                {
                    strProviderID = value;
                    OnPropertyChanged("ProviderID");
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="OfficeServer.BilledFrequency.SpecialtyID"/>
        /// </summary>
        public string SpecialityID
        {
            get => strSpecialityID;
            set
            {
                if (strSpecialityID != value)
                {
                    strSpecialityID = value;
                    OnPropertyChanged("SpecialityID");
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="OfficeServer.BilledFrequency.BilledFrequencyListName"/>
        /// </summary>
        public string BilledFrequencyListName
        {
            get => strBilledFrequencyListName;
            set
            {
                if (strBilledFrequencyListName != value)
                {
                    strBilledFrequencyListName = value;
                    OnPropertyChanged("BilledFrequencyListName");
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="OfficeServer.BilledFrequency.BilledFrequencyData"/>
        /// </summary>
        public byte[] BilledFrequencyData
        {
            get => btBilledFrequencyData;
            set
            {
                // Arrays are compared by reference. Assigning a new array with the same bytes
                // raises a notice, while changing bytes inside the current array raises none.
                if (btBilledFrequencyData != value)
                {
                    btBilledFrequencyData = value;
                    OnPropertyChanged("BilledFrequencyData");
                }
            }
        }

        #endregion

        #region Operators
        /// <summary>
        /// Returns a value representing if a <see cref="clsBilledFrequencyData"/> equals an <see cref="iBilledFrequency"/>
        /// </summary>
        /// <param name="first">The first <see cref="clsBilledFrequencyData"/> to compare</param>
        /// <param name="second">The <see cref="iBilledFrequency"/> to compare</param>
        /// <returns><see langword="true"/> if the objects are equal, <see langword="false"/> otherwise</returns>
        public static bool operator ==(clsBilledFrequencyData first, iBilledFrequency second)
        {
            var result = true;

            // When both are null this returns true. CopyProperties relies on that to detect a null
            // orig.
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if (ReferenceEquals(first, null) || second == null)
            {
                return false;
            }

            // Every field must match. The byte arrays match only when they are the same array
            // instance, not when they merely hold equal bytes. SpecialityID on this class pairs
            // with SpecialtyID on the record.
            result &= first.BilledFrequencyID == second.BilledFrequencyID & first.OfficeID == second.OfficeID & first.ProviderID == second.ProviderID & first.SpecialityID == second.SpecialtyID & first.BilledFrequencyListName == second.BilledFrequencyListName & first.BilledFrequencyData == second.BilledFrequencyData;

            return result;
        }

        /// <summary>
        /// Returns a value representing if a <see cref="clsBilledFrequencyData"/> does not equal an <see cref="iBilledFrequency"/>
        /// </summary>
        /// <param name="first">The first <see cref="clsBilledFrequencyData"/> to compare</param>
        /// <param name="second">The <see cref="iBilledFrequency"/> to compare</param>
        /// <returns><see langword="true"/> if the objects are not equal, <see langword="false"/> otherwise</returns>
        public static bool operator !=(clsBilledFrequencyData first, iBilledFrequency second)
        {
            // Defined as the exact negation of ==, so the two operators always agree.
            return !(first == second);
        }

        /// <summary>
        /// Casting a <see cref="OfficeServer.BilledFrequency"/> to a <see cref="clsBilledFrequencyData"/>
        /// </summary>
        /// <param name="orig"><see cref="OfficeServer.BilledFrequency"/> to cast as a <see cref="clsBilledFrequencyData"/></param>
        /// <returns><paramref name="orig"/> cast as a <see cref="clsBilledFrequencyData"/></returns>
        public static explicit operator clsBilledFrequencyData(OfficeServer.BilledFrequency orig)
        {
            // A null record converts to null rather than to an empty object.
            if (orig == null) { return null; }
            return new clsBilledFrequencyData
            {
                BilledFrequencyID = orig.BilledFrequencyID,
                OfficeID = orig.OfficeID,
                ProviderID = orig.ProviderID,
                SpecialityID = orig.SpecialtyID,
                BilledFrequencyListName = orig.BilledFrequencyListName,
                BilledFrequencyData = orig.BilledFrequencyData,
            };
        }


        /// <summary>
        /// Casting a <see cref="OfficeServerSqlite.BilledFrequency"/> to a <see cref="clsBilledFrequencyData"/>
        /// </summary>
        /// <param name="orig"><see cref="OfficeServerSqlite.BilledFrequency"/> to cast as a <see cref="clsBilledFrequencyData"/></param>
        /// <returns><paramref name="orig"/> cast as a <see cref="clsBilledFrequencyData"/></returns>
        public static explicit operator clsBilledFrequencyData(OfficeServerSqlite.BilledFrequency orig)
        {
            // Same mapping as the server record, including SpecialtyID to SpecialityID.
            if (orig == null) { return null; }
            return new clsBilledFrequencyData
            {
                BilledFrequencyID = orig.BilledFrequencyID,
                OfficeID = orig.OfficeID,
                ProviderID = orig.ProviderID,
                SpecialityID = orig.SpecialtyID,
                BilledFrequencyListName = orig.BilledFrequencyListName,
                BilledFrequencyData = orig.BilledFrequencyData,
            };
        }
        #endregion

        #region Methods


        /// <summary>
        /// Copies the properties of <paramref name="orig"/> to <paramref name="dest"/>
        /// <para>
        /// If <paramref name="dest"/> is null, a new <see cref="OfficeServer.BilledFrequency"/> or <see cref="OfficeServerSqlite.BilledFrequency"/> is created depending on <paramref name="isOfficeServer"/>
        /// </para>
        /// </summary>
        /// <param name="orig"><see cref="clsBilledFrequencyData"/> to retrieve properties from</param>
        /// <param name="dest"><see cref="OfficeServer.BilledFrequency"/> to add the properties of <paramref name="orig"/> to</param>
        /// <param name="isOfficeServer">Determines if we are accessing Office Server Data or Sqlite Data</param>
        /// <returns><paramref name="dest"/></returns>
        public static iBilledFrequency CopyProperties(clsBilledFrequencyData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                // The cast sends this through the custom operator, which is true when orig is
                // null.
                if (orig == (iBilledFrequency)null)
                {
                    // A null orig clears dest, so the check further down returns null instead of
                    // copying.
                    dest = null;
                }
            }
            else if (orig != (iBilledFrequency)null)
            {
                if (isOfficeServer)
                {
                    // Looks for an existing record with the same ID so that one is updated instead
                    // of a second one being created. ef_Office must be an efOffice here, or the
                    // cast throws InvalidCastException.
                    var query = ((OfficeServer.efOffice)ef_Office).BilledFrequency.Where(o => o.BilledFrequencyID == orig.BilledFrequencyID);
                    if (query.Any())
                    {
                        dest = query.First();
                    }
                }
                else
                {
                    // ef_Office must be an efOfficeSqlite here, or the cast throws
                    // InvalidCastException.
                    var query = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).BilledFrequency.Where(o => o.BilledFrequencyID == orig.BilledFrequencyID);
                    if (query.Any())
                    {
                        dest = query.First();
                    }
                }

                // No stored record matched, so a new one is created. This method does not add it
                // to ef_Office.
                if (dest == null)
                {
                    if (isOfficeServer)
                    {
                        dest = new OfficeServer.BilledFrequency();
                    }
                    else
                    {
                        dest = new OfficeServerSqlite.BilledFrequency();
                    }
                }
            }

            // Reached with null when orig was null, whether or not a dest was passed.
            if (dest == null || orig == (iBilledFrequency)null)
            {
                return null;
            }

            // A dest supplied by the caller must be the record type matching isOfficeServer, or
            // the cast throws InvalidCastException.
            if (isOfficeServer)
            {
                return CopyProperties(orig, (OfficeServer.BilledFrequency)dest, isOfficeServer);
            }
            else
            {
                return CopyProperties(orig, (OfficeServerSqlite.BilledFrequency)dest, isOfficeServer);
            }

        }

        /// <summary>
        /// Copies every field. The byte array is assigned, not copied, so dest and orig share the
        /// same array afterwards.
        /// </summary>
        private static iBilledFrequency CopyProperties(clsBilledFrequencyData orig, iBilledFrequency dest, bool isOfficeServer)
        {
            dest.BilledFrequencyID = orig.BilledFrequencyID;
            dest.OfficeID = orig.OfficeID;
            dest.ProviderID = orig.ProviderID;
            dest.SpecialtyID = orig.SpecialityID;
            dest.BilledFrequencyListName = orig.BilledFrequencyListName;
            dest.BilledFrequencyData = orig.BilledFrequencyData;
            return dest;
        }




        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("AttendingProvider." + propertyName));
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>
        /// <see langword="true"/> if the specified object  is equal to the current object; otherwise, <see langword="false"/>
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only another clsBilledFrequencyData can be equal. Any other type, including a
            // matching record, returns false.
            var data = obj as clsBilledFrequencyData;
            return data != null &&
                   BilledFrequencyID == data.BilledFrequencyID && OfficeID == data.OfficeID && ProviderID == data.ProviderID && SpecialityID == data.SpecialityID && BilledFrequencyListName == data.BilledFrequencyListName && BilledFrequencyData == data.BilledFrequencyData;
        }

        /// <summary>
        /// <inheritdoc cref="object.GetHashCode"/>
        /// </summary>
        public override int GetHashCode()
        {
            // Combines the fields in a fixed order and relies on integer overflow wrapping. A
            // checked context would throw here. The array is hashed by reference, which matches
            // how == compares it.
            int hashCode = 1064895976;
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(strBilledFrequencyID);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(strProviderID);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(strSpecialityID);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(strBilledFrequencyListName);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<byte[]>.Default.GetHashCode(btBilledFrequencyData);
            return hashCode;
        }
        #endregion
    }
}
