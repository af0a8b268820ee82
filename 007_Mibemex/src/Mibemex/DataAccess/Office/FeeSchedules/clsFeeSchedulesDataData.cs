/*
 * Represents one fee schedule line, a procedure code and modifier with facility and non-facility
 * fees and RVU values held as doubles, and moves such lines between memory, the two entity stores
 * and DataRow results. Each property setter raises PropertyChanged only when the value actually
 * changes. The explicit conversions read from either store's entity or a DataRow, turn stored
 * decimals into doubles and mark the result as not new. The CopyProperties overloads go the other
 * way, converting doubles back to decimal and merging a whole list into an entity child
 * collection. They match lines by schedule ID plus Code plus Modifier.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;
using System.Data.Entity;
using System.Diagnostics.Contracts;
using System.ComponentModel;

namespace Mibemex.DataAccess.Office.FeeSchedules {
    public class clsFeeSchedulesDataData {
        #region Constructor
        /// <summary>
        /// A new line starts with no schedule ID, an empty code and modifier, all amounts at zero
        /// and isNew true. Any setter that fires here finds no handler attached yet.
        /// </summary>
        public clsFeeSchedulesDataData() {
            FeescheduleID = null;
            Code = "";
            Modifier = "";
            NonFacilityFee = 0.0d;
            MalpracticeRVU = 0.0d;
            NonFacilityPERVU = 0.0d;
            WorkRVU = 0.0d;
            NonFacilityTotalRVU = 0.0d;
            FacilityFee = 0.0d;
            FacilityPERVU = 0.0d;
            FacilityTotalRVU = 0.0d;
            isNew = true;
        }
        #endregion

        /// <summary>
        /// True for lines built in memory; every conversion from a stored entity or DataRow sets it
        /// false.
        /// </summary>
        public bool isNew { get; set; }

        #region Declarations
        /// <summary>
        /// Backing fields; each property compares against its field so that PropertyChanged fires
        /// only on a real change.
        /// </summary>
        private string strFeescheduleID;
        private string strCode;
        private double dblNonFacilityFee;
        private double dblMalpracticeRVU;
        private double dblNonFacilityPERVU;
        private double dblWorkRVU;
        private double dblNonFacilityTotalRVU;
        private string strModifier;
        private double dblFacilityFee;
        private double dblFacilityPERVU;
        private double dblFacilityTotalRVU;
        #endregion

        #region Definitions
        /// <summary>
        /// Every setter below follows this pattern. For the double fields NaN never equals itself,
        /// so assigning NaN raises PropertyChanged on each assignment.
        /// </summary>
        public string FeescheduleID {
            get { return strFeescheduleID; }
            set {
                if (strFeescheduleID != value) {
                    strFeescheduleID = value;
                    OnPropertyChanged("FeescheduleID");
                }
            }
        }
        public string Code {
            get { return strCode; }
            set {
                if (strCode != value) {
                    strCode = value;
                    OnPropertyChanged("Code");
                }
            }
        }
        public double NonFacilityFee {
            get { return dblNonFacilityFee; }
            set {
                if (dblNonFacilityFee != value) {
                    dblNonFacilityFee = value;
                    OnPropertyChanged("NonFacilityFee");
                }
            }
        }
        public double MalpracticeRVU {
            get { return dblMalpracticeRVU; }
            set {
                if (dblMalpracticeRVU != value) {
                    dblMalpracticeRVU = value;
                    OnPropertyChanged("MalpracticeRVU");
                }
            }
        }
        public double NonFacilityPERVU {
            get { return dblNonFacilityPERVU; }
            set {
                if (dblNonFacilityPERVU != value) {
                    dblNonFacilityPERVU = value;
                    OnPropertyChanged("NonFacilityPERVU");
                }
            }
        }
        public double WorkRVU {
            get { return dblWorkRVU; }
            set {
                if (dblWorkRVU != value) {
                    dblWorkRVU = value;
                    OnPropertyChanged("WorkRVU");
                }
            }
        }
        public double NonFacilityTotalRVU {
            get { return dblNonFacilityTotalRVU; }
            set {
                if (dblNonFacilityTotalRVU != value) {
                    dblNonFacilityTotalRVU = value;
                    OnPropertyChanged("NonFacilityTotalRVU");
                }
            }
        }
        public string Modifier {
            get { return strModifier; }
            set {
                if (strModifier != value) {
                    strModifier = value;
                    OnPropertyChanged("Modifier");
                }
            }
        }
        public double FacilityFee {
            get { return dblFacilityFee; }
            set {
                if (dblFacilityFee != value) {
                    dblFacilityFee = value;
                    OnPropertyChanged("FacilityFee");
                }
            }
        }
        public double FacilityPERVU {
            get { return dblFacilityPERVU; }
            set {
                if (dblFacilityPERVU != value) {
                    dblFacilityPERVU = value;
                    OnPropertyChanged("FacilityPERVU");
                }
            }
        }
        public double FacilityTotalRVU {
            get { return dblFacilityTotalRVU; }
            set {
                if (dblFacilityTotalRVU != value) {
                    dblFacilityTotalRVU = value;
                    OnPropertyChanged("FacilityTotalRVU");
                }
            }
        }
        #endregion

        #region Operators And Methods
        /// <summary>
        /// Matches field by field against a server entity, casting its decimal amounts to double
        /// before comparing. Only the OfficeServer entity type has this operator.
        /// </summary>
        public static bool operator ==(clsFeeSchedulesDataData first, OfficeServer.FeeScheduleData second) {
            bool matches = true;
            if (ReferenceEquals(first, second)) { return true; }
            if (((object)first == null) || ((object)second == null)) return false;
            matches &= (first.FeescheduleID == second.FeescheduleID) &&
                (first.Code == second.Code) &&
                (first.NonFacilityFee == (double)second.NonFacilityFee) &&
                (first.MalpracticeRVU == (double)second.MalpracticeRVU) &&
                (first.NonFacilityPERVU == (double)second.NonFacilityPERVU) &&
                (first.WorkRVU == (double)second.WorkRVU) &&
                (first.NonFacilityTotalRVU == (double)second.NonFacilityTotalRVU) &&
                (first.Modifier == second.Modifier) &&
                (first.FacilityFee == (double)second.FacilityFee) &&
                (first.FacilityPERVU == (double)second.FacilityPERVU) &&
                (first.FacilityTotalRVU == (double)second.FacilityTotalRVU);
            return matches;
        }

        public static bool operator !=(clsFeeSchedulesDataData first, OfficeServer.FeeScheduleData second) {
            return !(first == second);
        }

        /// <summary>
        /// Stored decimals become doubles, which can round values that have more significant digits
        /// than a double keeps.
        /// </summary>
        public static explicit operator clsFeeSchedulesDataData(OfficeServer.FeeScheduleData orig) {
            if (orig == null) return null;
            return new clsFeeSchedulesDataData() {
                FeescheduleID = orig.FeescheduleID,
                Code = orig.Code,
                NonFacilityFee = (double)orig.NonFacilityFee,
                MalpracticeRVU = (double)orig.MalpracticeRVU,
                NonFacilityPERVU = (double)orig.NonFacilityPERVU,
                WorkRVU = (double)orig.WorkRVU,
                NonFacilityTotalRVU = (double)orig.NonFacilityTotalRVU,
                Modifier = orig.Modifier,
                FacilityFee = (double)orig.FacilityFee,
                FacilityPERVU = (double)orig.FacilityPERVU,
                FacilityTotalRVU = (double)orig.FacilityTotalRVU,
                isNew = false
            };
        }

        public static explicit operator clsFeeSchedulesDataData(OfficeServerSqlite.FeeScheduleData orig) {
            if (orig == null) return null;
            return new clsFeeSchedulesDataData() {
                FeescheduleID = orig.FeescheduleID,
                Code = orig.Code,
                NonFacilityFee = (double)orig.NonFacilityFee,
                MalpracticeRVU = (double)orig.MalpracticeRVU,
                NonFacilityPERVU = (double)orig.NonFacilityPERVU,
                WorkRVU = (double)orig.WorkRVU,
                NonFacilityTotalRVU = (double)orig.NonFacilityTotalRVU,
                Modifier = orig.Modifier,
                FacilityFee = (double)orig.FacilityFee,
                FacilityPERVU = (double)orig.FacilityPERVU,
                FacilityTotalRVU = (double)orig.FacilityTotalRVU,
                isNew = false
            };
        }

        /// <summary>
        /// Reads the columns by name, so the row must carry every listed column or the indexer
        /// throws ArgumentException. A DBNull in a text column becomes an empty string through
        /// ToString.
        /// </summary>
        public static explicit operator clsFeeSchedulesDataData(DataRow orig) {
            if (orig == null) return null;
            return new clsFeeSchedulesDataData() {
                FeescheduleID = orig["FeescheduleID"].ToString(),
                Code = orig["Code"].ToString(),
                NonFacilityFee = DataConversion.ToDouble(orig["NonFacilityFee"]),
                MalpracticeRVU = DataConversion.ToDouble(orig["MalpracticeRVU"]),
                NonFacilityPERVU = DataConversion.ToDouble(orig["NonFacilityPERVU"]),
                WorkRVU = DataConversion.ToDouble(orig["WorkRVU"]),
                NonFacilityTotalRVU = DataConversion.ToDouble(orig["NonFacilityTotalRVU"]),
                Modifier = orig["Modifier"].ToString(),
                FacilityFee = DataConversion.ToDouble(orig["FacilityFee"]),
                FacilityPERVU = DataConversion.ToDouble(orig["FacilityPERVU"]),
                FacilityTotalRVU = DataConversion.ToDouble(orig["FacilityTotalRVU"]),
                isNew = false
            };
        }

        /// <summary>
        /// With no dest given, creates a new entity of the store chosen by isOfficeServer, with no
        /// context lookup here. Comparing orig with a null cast to the server entity type runs the
        /// == operator, whose ReferenceEquals check makes it a null test. A null orig yields null.
        /// </summary>
        public static iFeeSchedulesData CopyProperties(clsFeeSchedulesDataData orig, object dest, bool isOfficeServer = true) {
            if (dest == null) {
                if (orig != (OfficeServer.FeeScheduleData)null) {
                    if (isOfficeServer) {
                        dest = new OfficeServer.FeeScheduleData();
                    } else {
                        dest = new OfficeServerSqlite.FeeScheduleData();
                    }
                }
            } else if (orig == (OfficeServer.FeeScheduleData)null) {
                dest = null;
            }
            if ((dest == null) || (orig == (OfficeServer.FeeScheduleData)null)) return null;
            // The cast to the concrete entity type throws InvalidCastException if dest belongs to
            // the other store; the interface cast then selects the private overload.
            if (isOfficeServer) {
                return CopyProperties(orig, (iFeeSchedulesData)(OfficeServer.FeeScheduleData)dest, isOfficeServer);
            } else {
                return CopyProperties(orig, (iFeeSchedulesData)(OfficeServerSqlite.FeeScheduleData)dest, isOfficeServer);
            }
        }

        /// <summary>
        /// Converts each double to decimal. An amount that is NaN, infinite or beyond decimal's
        /// range throws OverflowException partway through, and the fields before it are already
        /// written to dest.
        /// </summary>
        private static iFeeSchedulesData CopyProperties(clsFeeSchedulesDataData orig, iFeeSchedulesData dest, bool isOfficeServer) {
            dest.FeescheduleID = orig.FeescheduleID;
            dest.Code = orig.Code;
            dest.NonFacilityFee = (decimal)orig.NonFacilityFee;
            dest.MalpracticeRVU = (decimal)orig.MalpracticeRVU;
            dest.NonFacilityPERVU = (decimal)orig.NonFacilityPERVU;
            dest.WorkRVU = (decimal)orig.WorkRVU;
            dest.NonFacilityTotalRVU = (decimal)orig.NonFacilityTotalRVU;
            dest.Modifier = orig.Modifier;
            dest.FacilityFee = (decimal)orig.FacilityFee;
            dest.FacilityPERVU = (decimal)orig.FacilityPERVU;
            dest.FacilityTotalRVU = (decimal)orig.FacilityTotalRVU;
            return dest;
        }

        /// <summary>
        /// Order matters: the same lines in a different order compare unequal. Each element of
        /// second is reached by ElementAt and compared with the == operator above.
        /// </summary>
        public static bool CompareList(List<clsFeeSchedulesDataData> first, System.Collections.Generic.ICollection<OfficeServer.FeeScheduleData> second) {
            if (ReferenceEquals(first, second)) { return true; }
            if (((object)first == null) || ((object)second == null)) return false;
            if (first.Count != second.Count) return false;
            for (int i = 0; i < first.Count; i++) {
                if (first[i] != second.ElementAt(i)) return false;
            }
            return true;
        }

        /// <summary>
        /// A null source yields an empty list rather than null, so callers can iterate the result
        /// directly.
        /// </summary>
        public static List<clsFeeSchedulesDataData> ConvertList(System.Collections.Generic.ICollection<OfficeServer.FeeScheduleData> orig) {
            if (orig == null) return new List<clsFeeSchedulesDataData>();
            List<clsFeeSchedulesDataData> res = new List<clsFeeSchedulesDataData>();
            foreach (var item in orig) {
                res.Add((clsFeeSchedulesDataData)item);
            }
            return res;
        }

        public static List<clsFeeSchedulesDataData> ConvertList(System.Collections.Generic.ICollection<OfficeServerSqlite.FeeScheduleData> orig) {
            if (orig == null) return new List<clsFeeSchedulesDataData>();
            List<clsFeeSchedulesDataData> res = new List<clsFeeSchedulesDataData>();
            foreach (var item in orig) {
                res.Add((clsFeeSchedulesDataData)item);
            }
            return res;
        }

        /// <summary>
        /// Merges orig into dest without removing anything. Existing dest items are keyed by their
        /// own FeescheduleID, Code and Modifier joined as one string, and two dest items with the
        /// same key make Dictionary.Add throw ArgumentException. Each orig line either updates its
        /// keyed dest item in place, or is matched against the context's stored rows, copied and
        /// added to dest. orig must not be null, because Any throws ArgumentNullException, and an
        /// empty orig clears dest.
        /// </summary>
        public static System.Collections.Generic.ICollection<T> CopyProperties<T>(List<clsFeeSchedulesDataData> orig, System.Collections.Generic.ICollection<T> dest, DbContext ef_Office, bool isOfficeServer = true) where T : iFeeSchedulesData {
            if (orig.Any()) {
                Dictionary<string, iFeeSchedulesData> lstUpdate = new Dictionary<string, iFeeSchedulesData>();
                if (dest.Any()) {
                    foreach (var item in dest) {
                        lstUpdate.Add(item.FeescheduleID + item.Code + item.Modifier, item);
                    }
                }
                foreach (var dat in orig) {
                    iFeeSchedulesData destItem = null;
                    if (lstUpdate.ContainsKey(dat.FeescheduleID + dat.Code + dat.Modifier)) {
                        destItem = lstUpdate[dat.FeescheduleID + dat.Code + dat.Modifier];
                        CopyProperties(dat, destItem, isOfficeServer);
                    } else {
						if (isOfficeServer) {
							var destExisting = ((OfficeServer.efOffice)ef_Office).FeeScheduleData
								.Where(o => o.FeescheduleID == dat.FeescheduleID
										 && o.Code == dat.Code
										 && o.Modifier == dat.Modifier);
							if ((destExisting != null) && (destExisting.Any())) {
								destItem = destExisting.First();
							} else {
								destItem = new OfficeServer.FeeScheduleData();
							}
						} else {
							var destExisting = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).FeeScheduleData
								.Where(o => o.FeescheduleID == dat.FeescheduleID
										 && o.Code == dat.Code
										 && o.Modifier == dat.Modifier);
							if ((destExisting != null) && (destExisting.Any())) {
								destItem = destExisting.First();
							} else {
								destItem = new OfficeServerSqlite.FeeScheduleData();
							}
						}
						// The copied entity is added to dest whether it came from the context or
						// was created new; only lines already in dest are updated without an Add.
						dest.Add((T)CopyProperties(dat, destItem, isOfficeServer));
                    }
                }
            } else if ((dest != null) && (!orig.Any())) {
                dest.Clear();
            }
            return dest;
        }

        /// <summary>
        /// Replaces one schedule's full set of lines. Each orig line is first given feeScheduleID,
        /// which changes the caller's objects, and dest items are keyed by feeScheduleID plus their
        /// Code and Modifier, ignoring their own schedule ID. Example: dest holds codes A and B and
        /// orig holds A and C. A is updated in place, C is looked up or created and then added, and
        /// B is removed.
        /// </summary>
        public static System.Collections.Generic.ICollection<T> CopyProperties<T>(List<clsFeeSchedulesDataData> orig, System.Collections.Generic.ICollection<T> dest, DbContext ef_Office, string feeScheduleID, bool isOfficeServer = true) where T : iFeeSchedulesData {
            if (orig.Any()) {
                Dictionary<string, iFeeSchedulesData> lstUpdate = new Dictionary<string, iFeeSchedulesData>();
                Dictionary<string, clsFeeSchedulesDataData> lstUsed = new Dictionary<string, clsFeeSchedulesDataData>();
                if (dest.Any()) {
                    foreach (var item in dest) {
                        lstUpdate.Add(feeScheduleID + item.Code + item.Modifier, item);
                    }
                }
                // On the server path, all stored rows for this schedule load in one query up
                // front. Later lookups filter that list in memory instead of querying the context
                // once per line.
                System.Collections.Generic.List<OfficeServer.FeeScheduleData> feeScheduleList;
                if (isOfficeServer) {
                    feeScheduleList = ((OfficeServer.efOffice)ef_Office).FeeScheduleData
                            .Where(o => o.FeescheduleID == feeScheduleID)
                            .ToList();
                } else {
                    // The SQLite path has no preloaded list; there, each line missing from dest is
                    // created new.
                    feeScheduleList = null;
                }
                foreach (var dat in orig) {
                    dat.FeescheduleID = feeScheduleID;
                    iFeeSchedulesData destItem = null;
                    if (lstUpdate.ContainsKey(feeScheduleID + dat.Code + dat.Modifier)) {
                        destItem = lstUpdate[feeScheduleID + dat.Code + dat.Modifier];
                        CopyProperties(dat, destItem, isOfficeServer);
                    } else {
						if (isOfficeServer) {
							var destExisting = feeScheduleList
                                .Where(o => o.Code == dat.Code
                                         && o.Modifier == dat.Modifier);
							if ((destExisting != null) && (destExisting.Any())) {
								destItem = destExisting.First();
							} else {
								destItem = new OfficeServer.FeeScheduleData();
							}
						} else {
							destItem = new OfficeServerSqlite.FeeScheduleData();
						}
						dest.Add((T)CopyProperties(dat, destItem, isOfficeServer));
                    }
                    // Records which keys orig still contains; the ContainsKey guard stops a
                    // repeated Code and Modifier pair in orig from throwing.
                    if (!lstUsed.ContainsKey(feeScheduleID + dat.Code + dat.Modifier)) lstUsed.Add(feeScheduleID + dat.Code + dat.Modifier, dat);
                }
                // Removal walks lstUpdate rather than dest, so dest is not changed while being
                // enumerated. Each dest item whose key no orig line produced is removed.
                foreach (var item in lstUpdate) {
                    if (!lstUsed.ContainsKey(item.Key)) dest.Remove((T)item.Value);
                }
            } else if ((dest != null) && (!orig.Any())) {
                // An empty orig means the schedule has no lines, so dest is emptied.
                dest.Clear();
            }
            return dest;
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Raises PropertyChanged with the fixed prefix "AttendingProvider." before the property
        /// name, so a listener receives "AttendingProvider.Code" rather than "Code" and must match
        /// that full string.
        /// </summary>
        private void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs("AttendingProvider." + propertyName));
            }
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Equality is by reference: two separate lines with the same values are not Equal. List
        /// methods such as Contains and Remove on this type rely on this test.
        /// </summary>
        public override bool Equals(object obj) {
            var objAsClient = obj as clsFeeSchedulesDataData;
            if (objAsClient == null) return false;
            if (!ReferenceEquals(objAsClient, this)) return false;

            return true;
        }

        /// <summary>
        /// Hashes the backing fields by multiply-and-add in unchecked arithmetic. The hash changes
        /// whenever any field is set, so an instance used as a dictionary or set key should not be
        /// modified while it is stored there.
        /// </summary>
        public override int GetHashCode() {
            unchecked // Overflow is fine
            {
                int hash = 1192354855;
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strFeescheduleID);
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strCode);
                hash = hash * -1521134295 + dblNonFacilityFee.GetHashCode();
                hash = hash * -1521134295 + dblMalpracticeRVU.GetHashCode();
                hash = hash * -1521134295 + dblNonFacilityPERVU.GetHashCode();
                hash = hash * -1521134295 + dblWorkRVU.GetHashCode();
                hash = hash * -1521134295 + dblNonFacilityTotalRVU.GetHashCode();
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strModifier);
                hash = hash * -1521134295 + dblFacilityFee.GetHashCode();
                hash = hash * -1521134295 + dblFacilityPERVU.GetHashCode();
                hash = hash * -1521134295 + dblFacilityTotalRVU.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Raised from the property setters through OnPropertyChanged.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
