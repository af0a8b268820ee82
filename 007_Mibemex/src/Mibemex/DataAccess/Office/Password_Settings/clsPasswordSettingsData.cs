using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace Mibemex.DataAccess.Office.Password_Settings
{
    /// <summary>
    /// Password settings data access class that can be serialized
    /// </summary>
    public class clsPasswordSettingsData
    {
        #region Constructors
        /// <summary>
        /// The new ID is a GUID in "N" format: 32 hex digits with no hyphens. Selected starts as
        /// true, which matches the rule the casts use when a stored Selected is null.
        /// </summary>
        public clsPasswordSettingsData()
        {
            PasswordSettingID = Guid.NewGuid().ToString("N");
            PasswordSettingName = "";
            PasswordSettingValue = "";
            Selected = true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Handlers receive property names with the "PasswordSettings." prefix added by
        /// OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Unique code identifier
        /// </summary>
        public string PasswordSettingID
        {
            get { return strPasswordSettingID; }
            set
            {
                if (strPasswordSettingID != value)
                {
                    strPasswordSettingID = value;
                    OnPropertyChanged("PasswordSettingID");
                }
            }
        }
        /// <summary>
        /// Name/Description of the password setting
        /// </summary>
        public string PasswordSettingName
        {
            get { return strPasswordSettingName; }
            set
            {
                if (strPasswordSettingName != value)
                {
                    strPasswordSettingName = value;
                    OnPropertyChanged("PasswordSettingName");
                }
            }
        }
        /// <summary>
        /// the value of the password setting
        /// </summary>
        public string PasswordSettingValue
        {
            get { return strPasswordSettingValue; }
            set
            {
                if (strPasswordSettingValue != value)
                {
                    strPasswordSettingValue = value;
                    OnPropertyChanged("PasswordSettingValue");
                }
            }
        }
        /// <summary>
        /// Quick way of determining if the setting is selected for a task or not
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
        #endregion // Properties

        #region Operator overloads

        /// <summary>
        /// Indicates whether a password settings object's database properties are the same.
        /// </summary>
        /// <param name="first">The left hand side of the operation.</param>
        /// <param name="second">The right hand side of the operation.</param>
        /// <returns>Returns true if the two password settings objects are the same in the database.</returns>
        public static bool operator ==(clsPasswordSettingsData first, iPasswordSettings second)
        {
            bool blnEqual = true;

            // See if the two objects are the same instance
            if (ReferenceEquals(first, second))
                return true;

            // See if one but not the other is a null reference
            if ((object)first == null || second == null)
                return false;

            // Compare the individual properties
            blnEqual = first.PasswordSettingID == second.PasswordSettingID;
            blnEqual &= first.PasswordSettingName == second.PasswordSettingName;
            blnEqual &= first.PasswordSettingValue == second.PasswordSettingValue;
            // A null Selected on the record side counts as true, the same default used when a
            // record is loaded.
            blnEqual &= first.Selected == (second.Selected == null ? true : (bool)second.Selected);

            return blnEqual;
        }

        /// <summary>
        /// Indicates whether a password settings object's properties are not the same.
        /// </summary>
        /// <param name="first">The left hand side of the operation.</param>
        /// <param name="second">The right hand side of the operation.</param>
        /// <returns>Returns true if the two objects are not the same.</returns>
        public static bool operator !=(clsPasswordSettingsData first, iPasswordSettings second)
        {
            return !(first == second);
        }
        #endregion // Operator Overload

        #region Casting operators

        /// <summary>
        /// Explicitly cast a database password settings record to a clsPasswordSettingsData object
        /// </summary>
        /// <param name="orig">password settings record</param>
        /// <returns>Return a clsPasswordSettingsData object equivalent of the database record</returns>
        public static explicit operator clsPasswordSettingsData(OfficeServer.PasswordSettings orig)
        {

            // The record is read without a null check, so orig must not be null.
            clsPasswordSettingsData data =
                new clsPasswordSettingsData()
                {
                    PasswordSettingID = orig.PasswordSettingID,
                    PasswordSettingName = orig.PasswordSettingName,
                    PasswordSettingValue = orig.PasswordSettingValue,


                    Selected = (orig.Selected != null ? (bool)orig.Selected : true),

                };

            return data;
        }

        /// <summary>
        /// Same mapping as the server cast, but for a local SQLite record. A null Selected maps to
        /// true.
        /// </summary>
        public static explicit operator clsPasswordSettingsData(OfficeServerSqlite.PasswordSettings orig)
        {

            clsPasswordSettingsData data =
                new clsPasswordSettingsData()
                {
                    PasswordSettingID = orig.PasswordSettingID,
                    PasswordSettingName = orig.PasswordSettingName,
                    PasswordSettingValue = orig.PasswordSettingValue,


                    Selected = (orig.Selected != null ? (bool)orig.Selected : true),

                };

            return data;
        }


        /// <summary>
        /// Move a password settings entity to another password settings entity
        /// </summary>
        /// <param name="orig">The source entity</param>
        /// <param name="dest">The entity to update - if null a new object is created</param>
        /// <param name="ef_Office">The database context to use for retrieving values</param>
        /// <param name="isOfficeServer">Set to true when the target is the office server, false when needing a form for the sqlite object</param>
        /// <returns></returns>
        public static iPasswordSettings CopyProperties(clsPasswordSettingsData orig
                                          , object dest
                                          , DbContext ef_Office, bool isOfficeServer = true)
        {
            // A null source wipes any destination, so the null check below returns null.
            if (dest != null && orig == null)
                dest = null;

            if (dest == null && orig != null)
            {
                if (isOfficeServer)
                {
                    IQueryable<OfficeServer.PasswordSettings> Pword = ((OfficeServer.efOffice)ef_Office).PasswordSettings.Where(o => o.PasswordSettingID == orig.PasswordSettingID);
                    // A newly created entity is not added to the context here; the caller must add
                    // it before saving.
                    if (Pword.Any())
                        dest = Pword.First();
                    else
                        if (dest == null)
                        dest = new OfficeServer.PasswordSettings();
                }
                else
                {
                    IQueryable<OfficeServerSqlite.PasswordSettings> Pword = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).PasswordSettings.Where(o => o.PasswordSettingID == orig.PasswordSettingID);
                    if (Pword.Any())
                        dest = Pword.First();
                    else
                        if (dest == null)
                        dest = new OfficeServerSqlite.PasswordSettings();
                }
            }

            if (dest == null || orig == null)
                return null;


            // dest must be the entity type that matches isOfficeServer; any other type fails this
            // cast.
            if (isOfficeServer)
                return CopyProperties(orig, (iPasswordSettings)(OfficeServer.PasswordSettings)dest, isOfficeServer);
            else
                return CopyProperties(orig, (iPasswordSettings)(OfficeServerSqlite.PasswordSettings)dest, isOfficeServer);

        }

        /// <summary>
        /// This overload copies the fields only and does no lookup. Callers have already resolved
        /// dest and checked both sides for null.
        /// </summary>
        private static iPasswordSettings CopyProperties(clsPasswordSettingsData orig, iPasswordSettings dest, bool isOfficeServer)
        {

            dest.PasswordSettingID = orig.PasswordSettingID;
            dest.PasswordSettingName = orig.PasswordSettingName;
            dest.PasswordSettingValue = orig.PasswordSettingValue;


            dest.Selected = (orig.Selected != null ? (bool)orig.Selected : true);

            return dest;

        }
        #endregion // Casting operators

        #region Private members

        /// <summary>
        /// Event for notifying listeners that a property has been changed
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // The prefix means listeners see names such as "PasswordSettings.Selected", not the
            // bare property name.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs("PasswordSettings." + propertyName));
        }
        #endregion

        #region Private Properties

        private string strPasswordSettingID;
        private string strPasswordSettingName;
        private string strPasswordSettingValue;

        private bool blnSelected;

        #endregion // Private Properties


        #region Overrides
        /// <summary>
        /// Indicates whether this object's properites are logically equal 
        /// to another object's properties.
        /// </summary>
        /// <param name="obj">Another object.</param>
        /// <returns>Returns true if the values of this object's properites are 
        /// equal to the values of another object's properties.</returns>
        public override bool Equals(object obj)
        {
            // Only another clsPasswordSettingsData can be equal; other types and null give false.
            clsPasswordSettingsData pg = obj as clsPasswordSettingsData;
            return pg != null
                && PasswordSettingID == pg.PasswordSettingID
                && PasswordSettingName == pg.PasswordSettingName
                && PasswordSettingValue == pg.PasswordSettingValue
                && Selected == pg.Selected;
        }

        /// <summary>
        /// Gets the hash code for this object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The hash uses the same four fields that == compares, so equal objects hash alike.
            // Keep the two lists in step. The arithmetic wraps on overflow, because C# defaults to
            // unchecked.
            int iHashCode = 1631093888;
            iHashCode = iHashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPasswordSettingID);
            iHashCode = iHashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPasswordSettingName);
            iHashCode = iHashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPasswordSettingValue);
           
            iHashCode = iHashCode * -1521134295 + blnSelected.GetHashCode();
            return iHashCode;
        }
        #endregion // Overrides 




    }

}
