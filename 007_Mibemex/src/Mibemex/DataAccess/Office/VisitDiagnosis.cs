/*
 * Moves visit diagnosis rows between clsVisitDiagnosisData and the entity types in the
 * OfficeServer and OfficeServerSqlite namespaces. Entities become data objects through the
 * explicit casts and ConvertList. Data objects go back through CopyProperties, which either fills
 * one entity of the type chosen by isOfficeServer or merges a whole list into an entity
 * collection, matching rows on six key fields. Equality, CompareList and GetHashCode work field by
 * field. The VisitDiagnosis class builds its own clsOffice and forwards each call unchanged to
 * clsVisitDiagnosis.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.VisitCMSDecision;
using Mibemex.DataAccess.Office.VisitDiagnosis;

namespace Mibemex.DataAccess.Office
{
    namespace VisitDiagnosis
    {
        /// <summary>
        /// Mutable row object: each property setter stores the value and raises PropertyChanged
        /// only when the new value differs, so assigning the same value twice fires one event, not
        /// two.
        /// </summary>
        public class clsVisitDiagnosisData : iBaseVisitDiagnosis
        {
            #region Properties
            private string strVisitID;
            private bool blnProvider;
            private int intOrdinal;
            private string strProcedureCode;
            private string strDiagnosisCode;
            private string strDiagnosisDescription;
            private int intVersion;
            private int intDiagnosisOrdinal;

            /// <summary>
            /// VisitID starts null, the three strings empty, and Ordinal and Version at -1.
            /// DiagnosisOrdinal is not set here, so it keeps the int default of 0. No handler can
            /// be attached yet, so these assignments raise nothing.
            /// </summary>
            public clsVisitDiagnosisData()
            {
                this.VisitID = null;
                this.Provider = false;
                this.Ordinal = -1;
                this.ProcedureCode = "";
                this.DiagnosisCode = "";
                this.DiagnosisDescription = "";
                this.Version = -1;
            }

            /// <summary>
            /// Raised by OnPropertyChanged with the name prefixed, for example
            /// "VisitDiagnosis.Ordinal" rather than the bare property name.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            public string VisitID
            {
                get { return this.strVisitID; }
                set
                {
                    // String inequality here compares by value, so setting an equal string held by
                    // another instance raises no event.
                    if (strVisitID != value)
                    {
                        this.strVisitID = value;
                        this.OnPropertyChanged("VisitID");
                    }
                }
            }

            public bool Provider
            {
                get { return this.blnProvider; }
                set
                {
                    if (blnProvider != value)
                    {
                        this.blnProvider = value;
                        this.OnPropertyChanged("Provider");
                    }
                }
            }

            public int Ordinal
            {
                get { return this.intOrdinal; }
                set
                {
                    if (this.intOrdinal != value)
                    {
                        this.intOrdinal = value;
                        this.OnPropertyChanged("Ordinal");
                    }
                }
            }

            public int DiagnosisOrdinal
            {
                get { return this.intDiagnosisOrdinal; }
                set
                {
                    if (this.intDiagnosisOrdinal != value)
                    {
                        this.intDiagnosisOrdinal = value;
                        this.OnPropertyChanged("DiagnosisOrdinal");
                    }
                }
            }

            public string ProcedureCode
            {
                get { return this.strProcedureCode; }
                set
                {
                    if (this.strProcedureCode != value)
                    {
                        this.strProcedureCode = value;
                        this.OnPropertyChanged("ProcedureCode");
                    }
                }
            }

            public string DiagnosisCode
            {
                get { return this.strDiagnosisCode; }
                set
                {
                    if (this.strDiagnosisCode != value)
                    {
                        this.strDiagnosisCode = value;
                        this.OnPropertyChanged("DiagnosisCode");
                    }
                }
            }

            public string DiagnosisDescription
            {
                get { return this.strDiagnosisDescription; }
                set
                {
                    if (this.strDiagnosisDescription != value)
                    {
                        this.strDiagnosisDescription = value;
                        this.OnPropertyChanged("DiagnosisDescription");
                    }
                }
            }

            public int Version
            {
                get { return this.intVersion; }
                set
                {
                    if (this.intVersion != value)
                    {
                        this.intVersion = value;
                        this.OnPropertyChanged("Version");
                    }
                }
            }

            #endregion

            /// <summary>
            /// Field-by-field equality between this data object and any iVisitDiagnosis, entity or
            /// data object alike. Same reference, including both null, gives true; exactly one null
            /// gives false.
            /// </summary>
            public static bool operator ==(clsVisitDiagnosisData first, iVisitDiagnosis second)
            {
                bool equal = true;
                if (ReferenceEquals(first, second))
                {
                    return true;
                }
                // The right operand is an interface, so second == null is a plain reference check
                // and does not re-enter this operator.
                if ((ReferenceEquals(first, null)) || (second == null))
                {
                    return false;
                }
                // All eight fields count, including DiagnosisDescription and Version, which the
                // list merge below ignores when matching rows.
                equal = equal && (first.VisitID == second.VisitID) && (first.Provider == second.Provider) && (first.Ordinal == second.Ordinal) && (first.ProcedureCode == second.ProcedureCode) && (first.DiagnosisCode == second.DiagnosisCode) && (first.DiagnosisDescription == second.DiagnosisDescription) && (first.Version == second.Version) && (first.DiagnosisOrdinal == second.DiagnosisOrdinal);
                return equal;
            }

            public static bool operator !=(clsVisitDiagnosisData first, iVisitDiagnosis second)
            {
                return !(first == second);
            }

            /// <summary>
            /// Null maps to null; otherwise the eight fields are copied into a new object, whose
            /// setters fire with no subscribers.
            /// </summary>
            public static explicit operator clsVisitDiagnosisData(OfficeServer.VisitDiagnosis orig)
            {
                if (orig == null)
                    return null;
                return new clsVisitDiagnosisData {
                        VisitID = orig.VisitID, Provider = orig.Provider, Ordinal = orig.Ordinal, ProcedureCode = orig.ProcedureCode, DiagnosisCode = orig.DiagnosisCode, DiagnosisDescription = orig.DiagnosisDescription, Version = orig.Version, DiagnosisOrdinal = orig.DiagnosisOrdinal 
                    };
            }

            /// <summary>
            /// Same mapping as the cast above, for the SQLite entity type.
            /// </summary>
            public static explicit operator clsVisitDiagnosisData(OfficeServerSqlite.VisitDiagnosis orig)
            {
                if (orig == null)
                    return null;
                return new clsVisitDiagnosisData {
                        VisitID = orig.VisitID, Provider = orig.Provider, Ordinal = orig.Ordinal, ProcedureCode = orig.ProcedureCode, DiagnosisCode = orig.DiagnosisCode, DiagnosisDescription = orig.DiagnosisDescription, Version = orig.Version, DiagnosisOrdinal = orig.DiagnosisOrdinal
                    };
            }

            /// <summary>
            /// Copies orig onto dest and returns dest as iVisitDiagnosis. A null dest is replaced
            /// by a new entity of the type picked by isOfficeServer. A null orig returns null.
            /// </summary>
            public static iVisitDiagnosis CopyProperties(clsVisitDiagnosisData orig, object dest, bool isOfficeServer = true)
            {
                if (dest != null)
                {
                    // Assigning null here clears only the local parameter. The caller's object is
                    // untouched, and the check below returns null.
                    if (orig == (iVisitDiagnosis)null)
                        dest = null;
                }
                else
                {
                    if (orig != (iVisitDiagnosis)null)
                    {
                        if (isOfficeServer)
                        {
                            dest = (OfficeServer.VisitDiagnosis)new OfficeServer.VisitDiagnosis();
                        }
                        else
                        {
                            dest = (OfficeServerSqlite.VisitDiagnosis)new OfficeServerSqlite.VisitDiagnosis();
                        }
                    }
                }
                // Reached with nothing to copy: orig null, or both arguments null.
                if ((dest == null) || (orig == (iVisitDiagnosis)null))
                    return null;
                // The cast follows isOfficeServer, not the runtime type, so a dest of the other
                // entity type throws InvalidCastException. A dest passed in is filled in place and
                // the same object returned.
                if (isOfficeServer)
                {
                    return CopyProperties(orig, (iVisitDiagnosis)((OfficeServer.VisitDiagnosis)dest), isOfficeServer);
                }
                else
                {
                    return CopyProperties(orig, (iVisitDiagnosis)((OfficeServerSqlite.VisitDiagnosis)dest), isOfficeServer);
                }
            }

            /// <summary>
            /// Writes the eight fields through the interface onto dest and returns that same
            /// object. Both arguments must be non-null, as the public overload ensures.
            /// </summary>
            static iVisitDiagnosis CopyProperties(clsVisitDiagnosisData orig, iVisitDiagnosis dest, bool isOfficeServer)
            {
                dest.VisitID = orig.VisitID;
                dest.Provider = orig.Provider;
                dest.Ordinal = orig.Ordinal;
                dest.ProcedureCode = orig.ProcedureCode;
                dest.DiagnosisCode = orig.DiagnosisCode;
                dest.DiagnosisDescription = orig.DiagnosisDescription;
                dest.Version = orig.Version;
                dest.DiagnosisOrdinal = orig.DiagnosisOrdinal;
                return dest;
            }

            /// <summary>
            /// Positional comparison: the same items in a different order count as unequal.
            /// ElementAt walks the collection for each index when it is not a list.
            /// </summary>
            public static bool CompareList(List<clsVisitDiagnosisData> first, ICollection<OfficeServer.VisitDiagnosis> second)
            {
                if (ReferenceEquals(first, second))
                {
                    return true;
                }
                if ((ReferenceEquals(first, null)) || (second == null))
                {
                    return false;
                }
                if (first.Count != second.Count)
                {
                    return false;
                }
                for (int i = 0; i < first.Count; i++)
                {
                    // Uses the operator above, so all eight fields must match at each position.
                    if (first[i] != second.ElementAt(i))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Never returns null. A null input gives an empty list, order is kept, and a null
            /// element becomes a null entry through the cast.
            /// </summary>
            public static List<clsVisitDiagnosisData> ConvertList(ICollection<OfficeServer.VisitDiagnosis> orig)
            {
                if (orig == null)
                {
                    return new List<clsVisitDiagnosisData>();
                }
                List<clsVisitDiagnosisData> result = new List<clsVisitDiagnosisData>();
                foreach (OfficeServer.VisitDiagnosis child in orig)
                {
                    result.Add((clsVisitDiagnosisData)child);
                }
                return result;
            }

            /// <summary>
            /// Same conversion as above, for SQLite entities.
            /// </summary>
            public static List<clsVisitDiagnosisData> ConvertList(ICollection<OfficeServerSqlite.VisitDiagnosis> orig)
            {
                if (orig == null)
                {
                    return new List<clsVisitDiagnosisData>();
                }
                List<clsVisitDiagnosisData> result = new List<clsVisitDiagnosisData>();
                foreach (OfficeServerSqlite.VisitDiagnosis child in orig)
                {
                    result.Add((clsVisitDiagnosisData)child);
                }
                return result;
            }

            /// <summary>
            /// Makes dest mirror orig and returns dest itself. Existing entities are matched on
            /// VisitID, ProcedureCode, DiagnosisCode, Ordinal, Provider and DiagnosisOrdinal and
            /// updated in place. Unmatched entities are removed, and new T entities are added for
            /// source items with no match.
            /// </summary>
            public static ICollection<T> CopyProperties<T>(List<clsVisitDiagnosisData> orig, ICollection<T> dest, DbContext ef_Office, bool isOfficeServer = true) where T : iVisitDiagnosis, new()
            {
                // A null or empty source clears dest when dest exists. A null dest is returned as
                // null.
                if ((orig == null) || (orig.Count < 1))
                {
                    if ((dest != null) && ((orig == null) || (orig.Count < 1)))
                    {
                        dest.Clear();
                    }
                }
                else
                {
                    // Keys join the six key fields with no separator. For example VisitID "V1",
                    // ProcedureCode "99213", DiagnosisCode "J06", Ordinal 1, Provider true and
                    // DiagnosisOrdinal 2 give "V199213J061True2".
                    Dictionary<string, iVisitDiagnosis> update = new Dictionary<string, iVisitDiagnosis>();
                    Dictionary<string, clsVisitDiagnosisData> match = new Dictionary<string, clsVisitDiagnosisData>();
                    List<T> delete = new List<T>();
                    if ((dest != null) && (dest.Count > 0))
                    {
                        foreach (T elem in dest)
                        {
                            // DiagnosisDescription and Version play no part in matching, so a
                            // change to them updates the existing entity rather than replacing it.
                            if (orig.Where((o) => o.VisitID == elem.VisitID && o.ProcedureCode == elem.ProcedureCode && o.DiagnosisCode == elem.DiagnosisCode && o.Ordinal == elem.Ordinal && o.Provider == elem.Provider && o.DiagnosisOrdinal == elem.DiagnosisOrdinal).Select((o) => o.DiagnosisCode).Any())
                            {
                                // Two dest entities with the same six key fields make
                                // Dictionary.Add throw ArgumentException.
                                update.Add(elem.VisitID + elem.ProcedureCode + elem.DiagnosisCode + elem.Ordinal.ToString() + elem.Provider.ToString() + elem.DiagnosisOrdinal.ToString(), elem);
                            }
                            else
                            {
                                delete.Add(elem);
                            }
                        }
                    }
                    // Removal waits until the scan of dest is finished, because changing a
                    // collection while enumerating it throws InvalidOperationException.
                    foreach (T elem in delete)
                    {
                        dest.Remove(elem);
                    }
                    foreach (clsVisitDiagnosisData elem in orig)
                    {
                        iVisitDiagnosis visit = null;
                        if (update.ContainsKey(elem.VisitID + elem.ProcedureCode + elem.DiagnosisCode + elem.Ordinal.ToString() + elem.Provider.ToString() + elem.DiagnosisOrdinal.ToString()))
                        {
                            visit = update[elem.VisitID + elem.ProcedureCode + elem.DiagnosisCode + elem.Ordinal.ToString() + elem.Provider.ToString() + elem.DiagnosisOrdinal.ToString()];
                            CopyProperties(elem, visit, isOfficeServer);
                        }
                        else
                        {
                            // When dest is null, this Add throws NullReferenceException, since the
                            // source is non-empty here.
                            visit = new T();
                            dest.Add((T)(CopyProperties(elem, visit, isOfficeServer)));
                        }
                        // Two source items with the same six key fields make this Add throw
                        // ArgumentException.
                        match.Add(elem.VisitID + elem.ProcedureCode + elem.DiagnosisCode + elem.Ordinal.ToString() + elem.Provider.ToString() + elem.DiagnosisOrdinal.ToString(), elem);
                    }
                    // Removes any kept entity whose key no source item produced.
                    foreach (KeyValuePair<string, iVisitDiagnosis> elem in update)
                    {
                        if (!match.ContainsKey(elem.Key))
                        {
                            dest.Remove((T)elem.Value);
                        }
                    }
                }
                return dest;
            }

            /// <summary>
            /// Sends the prefixed name, for example "VisitDiagnosis.Version", and does nothing when
            /// no handler is attached.
            /// </summary>
            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("VisitDiagnosis." + propertyName));
                }
            }

            /// <summary>
            /// Only another clsVisitDiagnosisData can be equal; the comparison then runs through
            /// the == operator on all eight fields.
            /// </summary>
            public override bool Equals(object obj)
            {
                clsVisitDiagnosisData that = obj as clsVisitDiagnosisData;

                if (that == null)
                {
                    return false;
                }
                else
                {
                    return that == this;
                }
            }

            /// <summary>
            /// Folds each value in with a multiply and add that wraps on overflow in the default
            /// unchecked context. Equal objects hash alike because every input is a field that ==
            /// compares. The hash changes whenever a property changes, so an instance altered after
            /// going into a hash set or dictionary key can no longer be found there.
            /// </summary>
            public override int GetHashCode()
            {
                int hashCode = 1143923006;
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
                hashCode = hashCode * -1521134295 + blnProvider.GetHashCode();
                hashCode = hashCode * -1521134295 + intOrdinal.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strProcedureCode);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDiagnosisCode);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDiagnosisDescription);
                hashCode = hashCode * -1521134295 + intVersion.GetHashCode();
                hashCode = hashCode * -1521134295 + intDiagnosisOrdinal.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(VisitID);
                hashCode = hashCode * -1521134295 + Provider.GetHashCode();
                hashCode = hashCode * -1521134295 + Ordinal.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ProcedureCode);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DiagnosisCode);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DiagnosisDescription);
                hashCode = hashCode * -1521134295 + Version.GetHashCode();
                return hashCode;
            }
        }

	    /// <summary>
	    /// Front object: each instance owns one clsOffice and one clsVisitDiagnosis built on it,
	    /// and every method forwards to that pair.
	    /// </summary>
	    public class VisitDiagnosis
	    {
		    private clsOffice cls_Office;
		    private Mibemex.DataAccess.Office.VisitDiagnosis.clsVisitDiagnosis cls_VisitDiagnosis;

        public VisitDiagnosis()
        {
            this.cls_Office = new clsOffice();
            this.cls_VisitDiagnosis = new Mibemex.DataAccess.Office.VisitDiagnosis.clsVisitDiagnosis(cls_Office);
        }

        public void SaveVisitProcedures(clsVisitDiagnosisData VPData, string visitID)
        {
            this.cls_VisitDiagnosis.SaveVisitProcedures(VPData,visitID);
        }

        public void AddVisitDiagnosis(clsVisitDiagnosisData VDData)
        {
            this.cls_VisitDiagnosis.AddVisitDiagnosis(VDData);
        }

        public void DeleteVisitDiagnosis(string _VisitDiagnosisID)
        {
            this.cls_VisitDiagnosis.DeleteVisitDiagnosis(_VisitDiagnosisID);
        }

        public clsVisitDiagnosisData GetVisitDiagnosis(string _VisitID)
        {
            return this.cls_VisitDiagnosis.GetVisitDiagnosis(_VisitID);
        }
	    }
    }
}
