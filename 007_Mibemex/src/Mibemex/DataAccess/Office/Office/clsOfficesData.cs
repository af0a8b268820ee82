/*
 * Holds one office's fields as properties that raise PropertyChanged only when a value actually
 * changes, and converts them to and from the persistence shapes. Data comes in through explicit
 * conversions from the OfficeServer and OfficeServerSqlite entities or from a DataRow. It goes out
 * through CopyProperties, which finds or creates the matching entity in a DbContext and copies the
 * fields onto it. When that entity already exists and differs, per the == operator against
 * iOffices, CopyProperties bumps Revision, stamps RevisionDate and writes both back onto the
 * source. OfficesFromDataTable validates and cleans imported table rows into new, unsaved
 * instances.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Mibemex.DataAccess.Office.PointPreferences;

namespace Mibemex.DataAccess.Office.Office
{
    public class clsOfficesData
    {
        private string strOfficeID;
        private string strName;
        private string strAddress;
        private string strCity;
        private string strState;
        private string strZip;
        private string strPhone;
        private string strFax;
        private bool blnVisible;
        private bool blnRVUFacility;
        private int intRevision;
        private DateTime? dtRevisionDate;
        /// <summary>
        /// Not set by the constructor, so it is null until assigned; the DataRow conversion also
        /// leaves it null.
        /// </summary>
        private clsPointPreferencesData _PointPreferences;
        public string OfficeID
        {
            get { return strOfficeID; }
            set
            {
                if (strOfficeID != value)
                {
                    strOfficeID = value;
                    OnPropertyChanged("OfficeID");
                }
            }
        }

        public string Name
        {
            get { return strName; }
            set
            {
                if (strName != value)
                {
                    strName = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Address
        {
            get { return strAddress; }
            set
            {
                if (strAddress != value)
                {
                    strAddress = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        public string City
        {
            get { return strCity; }
            set
            {
                if (strCity != value)
                {
                    strCity = value;
                    OnPropertyChanged("City");
                }
            }
        }

        public string State
        {
            get { return strState; }
            set
            {
                if (strState != value)
                {
                    strState = value;
                    OnPropertyChanged("State");
                }
            }
        }

        public string Zip
        {
            get { return strZip; }
            set
            {
                if (strZip != value)
                {
                    strZip = value;
                    OnPropertyChanged("Zip");
                }
            }
        }

        public string Phone
        {
            get { return strPhone; }
            set
            {
                if (strPhone != value)
                {
                    strPhone = value;
                    OnPropertyChanged("Phone");
                }
            }
        }

        public string Fax
        {
            get { return strFax; }
            set
            {
                if (strFax != value)
                {
                    strFax = value;
                    OnPropertyChanged("Fax");
                }
            }
        }

        public bool Visible
        {
            get { return blnVisible; }
            set
            {
                if (blnVisible != value)
                {
                    blnVisible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        public bool RVUFacility {
            get { return blnRVUFacility; }
            set
            {
                if (blnRVUFacility != value) {
                    blnRVUFacility = value;
                    OnPropertyChanged("RVUFacility");
                }
            }
        }
        
        public clsPointPreferencesData PointPreferences
        {
            get { return _PointPreferences; }
            set {
                if (_PointPreferences!= value) {
                    _PointPreferences = value;
                    OnPropertyChanged("PointPreferences");
                }
            }

        }

        public int Revision
        {
            get { return intRevision; }
            set
            {
                if (intRevision != value)
                {
                    intRevision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }

        public DateTime? RevisionDate
        {
            get { return dtRevisionDate; }
            set
            {
                if (dtRevisionDate != value)
                {
                    dtRevisionDate = value;
                    OnPropertyChanged("RevisionDate");
                }
            }
        }

        /// <summary>
        /// Each new instance gets a fresh 32-hex-digit GUID with no hyphens ("N" format) as
        /// OfficeID, and starts at Revision 1 with no RevisionDate. Visible starts true. No handler
        /// can be attached yet, so these assignments raise no events.
        /// </summary>
        public clsOfficesData()
        {
            OfficeID = System.Guid.NewGuid().ToString("N");
            Name = "";
            Address = "";
            City = "";
            State = "";
            Zip = "";
            Phone = "";
            Fax = "";
            RVUFacility = false;
            Visible = true;
            Revision = 1;
            RevisionDate = null;
        }

        #region PropertyChanged
        /// <summary>
        /// The public event forwards add and remove to this private field, which OnPropertyChanged
        /// reads.
        /// </summary>
        private event PropertyChangedEventHandler _PropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _PropertyChanged += value;
            }

            remove
            {
                _PropertyChanged -= value;
            }
        }
        #endregion

        #region OPERATORS
        /// <summary>
        /// Field-by-field comparison against any iOffices. A null Visible on the second operand
        /// counts as false. RevisionDate is compared only by ToShortDateString, so 9:00 and 17:00
        /// on the same day compare equal, and two null dates also compare equal. PointPreferences
        /// is not compared. Both operands being the same reference, or both null, gives true.
        /// </summary>
        public static bool operator ==(clsOfficesData first, iOffices second)
        {
            bool ret_value = true;

            if (ReferenceEquals(first, second)) return true;
            if (first is null
                || second is null)
                return false;

            // ret_value starts true, so the result is just the conjunction of the field tests.
            ret_value = ret_value && 
                        first.OfficeID == second.OfficeID &&
                        first.Name == second.Name &&
                        first.Address == second.Address &&
                        first.City == second.City &&
                        first.State == second.State &&
                        first.Zip == second.Zip &&
                        first.Phone == second.Phone &&
                        first.Fax == second.Fax &&
                        first.Visible == (second.Visible is bool && (bool)second.Visible) &&
                        first.RVUFacility == second.RVUFacility &&
                        first.Revision == second.Revision &&
                        (first.RevisionDate is null ? null : first.RevisionDate.Value.ToShortDateString()) == (second.RevisionDate is null ? null : second.RevisionDate.Value.ToShortDateString());
            
            return ret_value;
        }

        public static bool operator !=(clsOfficesData first, iOffices second)
        {
            return !(first == second);
        }

        /// <summary>
        /// A null Visible on the entity becomes false. PointPreferences goes through its own
        /// explicit conversion, and Revision and RevisionDate are taken from the entity as they
        /// are.
        /// </summary>
        public static explicit operator clsOfficesData(OfficeServer.Offices orig)
        {
            clsOfficesData retval = new clsOfficesData()
            {
                OfficeID = orig.OfficeID,
                Name = orig.Name,
                Address = orig.Address,
                City = orig.City,
                State = orig.State,
                Zip = orig.Zip,
                Phone = orig.Phone,
                Fax = orig.Fax,
                Visible = orig.Visible == null ? false : orig.Visible.Value,
                RVUFacility = orig.RVUFacility,
                PointPreferences = (clsPointPreferencesData)orig.PointPreferences,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
            return retval;
        }

        /// <summary>
        /// Like the OfficeServer conversion, Revision and RevisionDate are copied from the
        /// source.
        /// </summary>
        public static explicit operator clsOfficesData(OfficeServerSqlite.Offices orig)
        {
            clsOfficesData retval = new clsOfficesData()
            {
                OfficeID = orig.OfficeID,
                Name = orig.Name,
                Address = orig.Address,
                City = orig.City,
                State = orig.State,
                Zip = orig.Zip,
                Phone = orig.Phone,
                Fax = orig.Fax,
                Visible = orig.Visible == null ? false : orig.Visible.Value,
                RVUFacility = orig.RVUFacility,
                PointPreferences = (clsPointPreferencesData)orig.PointPreferences,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
            return retval;
        }

        /// <summary>
        /// The DataRow indexer returns DBNull rather than null for empty cells, so
        /// DBNull.ToString() turns them into empty strings. The "?." therefore only matters if the
        /// indexer yields null. Booleans, Revision and the nullable date go through DataConversion,
        /// and PointPreferences is left null.
        /// </summary>
        public static explicit operator clsOfficesData(DataRow row)
        {
            clsOfficesData retval = new clsOfficesData()
            {
                OfficeID = row["OfficeID"].ToString(),
                Name = row["name"]?.ToString(),
                Address = row["Address"]?.ToString(),
                City = row["City"]?.ToString(),
                State = row["State"]?.ToString(),
                Zip = row["Zip"]?.ToString(),
                Phone = row["Phone"]?.ToString(),
                Fax = row["Fax"]?.ToString(),
                Visible = DataConversion.ToBoolean(row["Visible"]),
                RVUFacility = DataConversion.ToBoolean(row["RVUFacility"]),
                PointPreferences = null,
                Revision = DataConversion.ToInteger(row["Revision"]),
                RevisionDate = DataConversion.ToDateTimeNullable(row["RevisionDate"])
            };
            return retval;
        }

        /// <summary>
        /// Returns null when orig is null. If dest is null, it looks up the entity with orig's
        /// OfficeID in the context, choosing efOffice or efOfficeSqlite by isOfficeServer. If none
        /// is found, it creates a new, unattached entity of the matching type. dest must match the
        /// type chosen by isOfficeServer, or the cast below throws InvalidCastException.
        /// </summary>
        public static iOffices CopyProperties(clsOfficesData orig, object dest, System.Data.Entity.DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest is null)
            {
                if(!(orig is null))
                {
                    if (isOfficeServer)
                    {
                        var search = from o in ((OfficeServer.efOffice)ef_Office).Offices
                                     where o.OfficeID == orig.OfficeID
                                     select o;
                        if (search.Any())
                        {
                            // First() repeats the query that Any() just ran, so two round trips
                            // are made when a match exists.
                            dest = search.First();
                        }

                    }
                    else
                    {
                        var search = from o in ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Offices
                                     where o.OfficeID == orig.OfficeID
                                     select o;
                        if (search.Any())
                        {
                            dest = search.First();
                        }
                    }

                    if(dest is null)
                    {
                        if (isOfficeServer)
                        {
                            dest = new OfficeServer.Offices();
                        }
                        else
                        {
                            dest = new OfficeServerSqlite.Offices();
                        }
                    }
                }

            }

            if (dest is null || orig is null)
                return null;

            // Casting to the concrete entity type makes the call bind to the private iOffices
            // overload instead of this object-typed one.
            if (isOfficeServer)
            {
                return CopyProperties(orig, (OfficeServer.Offices)dest, ef_Office,isOfficeServer);
            }
            return CopyProperties(orig, (OfficeServerSqlite.Offices)dest, ef_Office, isOfficeServer);
        }
        #endregion

        /// <summary>
        /// Copies every field onto dest. When dest already has an OfficeID and differs from orig
        /// per the == operator, Revision is incremented and RevisionDate is set to a fresh
        /// timestamp. For example, orig at Revision 3 against a stored entity with an older Name
        /// leaves both orig and dest at Revision 4. An unchanged entity keeps Revision 3.
        /// </summary>
        private static iOffices CopyProperties(clsOfficesData orig, iOffices dest, System.Data.Entity.DbContext ef_Office, bool isOfficeServer)
        {
            DateTime? RevDate = orig.RevisionDate;
            int RevNum = orig.Revision;
            if ((orig != dest) && (dest != null) && dest.OfficeID != null)
            {
                RevNum++;
                RevDate = Audit_Trail.AuditTrail.GetTimeStamp(false);
            }


            dest.OfficeID = orig.OfficeID;
            dest.Name = orig.Name;
            dest.Address = orig.Address;
            dest.City = orig.City;
            dest.State = orig.State;
            dest.Zip = orig.Zip;
            dest.Phone = orig.Phone;
            dest.Fax = orig.Fax;
            dest.Visible = orig.Visible;
            dest.RVUFacility = orig.RVUFacility;
            dest.Revision = RevNum;
            // Null or DateTime.MinValue is stored on the entity as null. orig, below, keeps
            // RevDate as it is, so the two can differ in that case.
            dest.RevisionDate = (RevDate == null || RevDate == DateTime.MinValue) ? null : RevDate ;

            // Writing the new revision back keeps orig equal to dest, so an immediate second copy
            // does not bump the revision again.
            orig.Revision = RevNum;
            orig.RevisionDate = RevDate;

            // PointPreferences is copied through its own CopyProperties with the same context and
            // server flag, after the office fields.
            clsPointPreferencesData.CopyProperties(orig.PointPreferences, dest.PointPreferences, ef_Office, isOfficeServer);
            return dest;
        }
        /// <summary>
        /// The event argument's name is prefixed with "Offices.", for example "Offices.Name", not
        /// the bare property name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = _PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(nameof(Offices) + "." + propertyName));
            }
        }

        /// <summary>
        /// Copies everything except OfficeID and PointPreferences, so this object keeps its
        /// identity. A null argument does nothing. Each setter fires PropertyChanged only for
        /// values that actually differ.
        /// </summary>
        public void CopyFields(clsOfficesData other)
        {
            if (!(other is null))
            {
                Name = other.Name;
                State = other.State;
                City = other.City;
                Zip = other.Zip;
                Address = other.Address;
                Phone = other.Phone;
                Fax = other.Fax;
                Visible = other.Visible;
                Revision = other.Revision;
                RevisionDate = other.RevisionDate;
                RVUFacility = other.RVUFacility;
            }
        }

        /// <summary>
        /// Turns imported rows into new offices, each getting a fresh OfficeID from the
        /// constructor. A row whose trimmed "Office Name" is empty or longer than 100 characters
        /// goes to InvalidData, unless every text field is empty, in which case the row is dropped
        /// silently. Over-length optional fields are blanked rather than rejected. InvalidData is
        /// typed object but always holds a List&lt;clsOfficesData&gt;.
        /// </summary>
        public static List<clsOfficesData> OfficesFromDataTable(DataTable source, out Object InvalidData)
        {
            var OfficeDataList = new List<clsOfficesData>();
            var InvalidOfficeDataList = new List<clsOfficesData>();
            var NameMaxLength = 100;
            var MiscFieldMaxLength = 50;
            var CrLfRegex = new Regex(@"\r?\n", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            foreach (DataRow row in source.Rows)
            {
                bool InvalidData_Add = false;
                // Name length is checked before newlines are replaced, and replacing a "\r\n" pair
                // with one space can only shorten it.
                var Name = row["Office Name"]?.ToString().Trim();
                if (string.IsNullOrEmpty(Name) || Name.Length > NameMaxLength)
                {
                    InvalidData_Add = true;
                }
                else
                {
                    Name = CrLfRegex.Replace(Name, " ");
                }
                var address = row["Address"]?.ToString();
                // Address shares the 100-character limit used for Name. Any longer value becomes
                // an empty string.
                if (address == null || address.Length > NameMaxLength)
                {
                    address = "";
                }
                else if(address.Length > 0)
                {
                    address = CrLfRegex.Replace(address, " ");
                }

                var phone = row["Phone Number"]?.ToString();
                if (phone == null || phone.Length > MiscFieldMaxLength)
                {
                    phone = "";
                }
                else if (phone.Length > 0)
                {
                    phone = CrLfRegex.Replace(phone, " ");
                }

                var fax = row["Fax Number"]?.ToString();
                if (fax == null || fax.Length > MiscFieldMaxLength)
                {
                    fax = "";
                }
                else if (fax.Length > 0)
                {
                    fax = CrLfRegex.Replace(fax, " ");
                }

                var City = row["City"]?.ToString();
                if (City == null || City.Length > MiscFieldMaxLength)
                {
                    City = "";
                }
                else if (City.Length > 0)
                {
                    City = CrLfRegex.Replace(City, " ");
                }

                var Zip = row["Zip"]?.ToString();
                if (Zip == null || Zip.Length > MiscFieldMaxLength)
                {
                    Zip = "";
                }
                else if (Zip.Length > 0)
                {
                    Zip = CrLfRegex.Replace(Zip, " ");
                }

                // State keeps at most two characters, so "TX" is kept and "Texas" becomes an empty
                // string.
                var state = row["State"]?.ToString();
                if (state == null || state.Length > 2)
                {
                    state = "";
                }
                else if (state.Length > 0) {
                    state = CrLfRegex.Replace(state, " ");
                }

                // Only the text "facility", in any letter case, yields true. "Non-Facility",
                // blanks and missing values all give false.
                var RVUFacility = (row["RVU Place of Service"]?.ToString() ?? "").Equals("facility", StringComparison.OrdinalIgnoreCase);

                var OfficeData = new clsOfficesData()
                {
                    Name = Name,
                    Address = address,
                    Phone = phone,
                    Fax = fax,
                    City = City,
                    State = state,
                    Zip = Zip,
                    RVUFacility = RVUFacility,
                };

                if (InvalidData_Add)
                {
                    // An invalid row is still reported, with its cleaned fields, so the caller can
                    // show it. An entirely blank row adds nothing.
                    if(!(string.IsNullOrEmpty(OfficeData.Name) && 
                        string.IsNullOrEmpty(OfficeData.Address) &&
                        string.IsNullOrEmpty(OfficeData.Phone) &&
                        string.IsNullOrEmpty(OfficeData.Fax) &&
                        string.IsNullOrEmpty(OfficeData.City) &&
                        string.IsNullOrEmpty(OfficeData.State) &&
                        string.IsNullOrEmpty(OfficeData.Zip)))
                    {
                        InvalidOfficeDataList.Add(OfficeData);
                    }
                }
                else
                {
                    OfficeDataList.Add(OfficeData);
                }
            }

            InvalidData = InvalidOfficeDataList;
            return OfficeDataList;
        }

        /// <summary>
        /// Equality here is reference identity only, unlike the field-wise == operator against
        /// iOffices.
        /// </summary>
        public override bool Equals(object obj) {
            var other = obj as clsOfficesData;
            return other != null && ReferenceEquals(this, other);
        }

        /// <summary>
        /// Combines the twelve scalar fields, excluding PointPreferences, by repeated
        /// multiply-and-add, relying on unchecked int arithmetic to wrap on overflow. The value
        /// therefore changes whenever any of those properties is set.
        /// </summary>
        public override int GetHashCode() {
            var hashCode = -270352393;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strAddress);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strCity);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strState);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strZip);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPhone);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strFax);
            hashCode = hashCode * -1521134295 + blnVisible.GetHashCode();
            hashCode = hashCode * -1521134295 + blnRVUFacility.GetHashCode();
            hashCode = hashCode * -1521134295 + intRevision.GetHashCode();
            hashCode = hashCode * -1521134295 + dtRevisionDate.GetHashCode();
            return hashCode;
        }
    }
}
