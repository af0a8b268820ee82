/*
 * Holds a visit's history-unobtainable level and reason as a change-notifying object, and moves
 * those values between it and two entity types, OfficeServer.VisitHistoryUnobtainable and
 * OfficeServerSqlite.VisitHistoryUnobtainable. Explicit conversions build this object from either
 * entity, and the CopyProperties overloads write back into an entity, with the isOfficeServer flag
 * choosing the type. CompareList and the list CopyProperties<T> work on whole collections matched
 * by VisitID, and the latter brings an entity collection in line with a list of these objects.
 * Equality, through both the operators and Equals, compares VisitID, level and reason.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.VisitHistory
{
    public class clsVisitHistoryUnobtainableData
    {
        private string strVisitID;
        private int intHistoryUnobtainableLevel;
        private string strHistoryUnobtainableReason;

        public string VisitID {
            get { return strVisitID; }
            set { if (strVisitID != value) { strVisitID = value; OnPropertyChanged("VisitID"); } }
        }

        public int HistoryUnobtainableLevel
        {
            get { return intHistoryUnobtainableLevel; }
            set { if (intHistoryUnobtainableLevel != value) { intHistoryUnobtainableLevel = value; OnPropertyChanged("HistoryUnobtainableLevel"); } }
        }

        public string HistoryUnobtainableReason
        {
            get { return strHistoryUnobtainableReason; }
            set { if (strHistoryUnobtainableReason != value) { strHistoryUnobtainableReason = value; OnPropertyChanged("HistoryUnobtainableReason"); } }
        }

        /// <summary>
        /// Defaults are a null VisitID, level -1 and an empty reason, and no handler can be
        /// attached yet, so these assignments notify no one.
        /// </summary>
        public clsVisitHistoryUnobtainableData()
        {
            this.VisitID = null;
            this.HistoryUnobtainableLevel = -1;
            this.HistoryUnobtainableReason = "";
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public static bool operator ==(clsVisitHistoryUnobtainableData first, iVisitHistoryUnobtainable second)
        {
            bool bRetVal = true;

            // Two nulls or the same reference count as equal, and exactly one null counts as
            // unequal before any field is read.
            if ((object)first == (object)second) { return true; }
            if ((object)first == null || second == null) { return false; }

            bRetVal = bRetVal && (first.VisitID == second.VisitID);
            bRetVal = bRetVal && (first.HistoryUnobtainableLevel == second.HistoryUnobtainableLevel);
            bRetVal = bRetVal && (first.HistoryUnobtainableReason == second.HistoryUnobtainableReason);

            return bRetVal;
        }

        public static bool operator !=(clsVisitHistoryUnobtainableData first, iVisitHistoryUnobtainable second)
        {
            return !(first == second);
        }

        /// <summary>
        /// A null entity converts to null, and otherwise a new object receives its VisitID, level
        /// and reason.
        /// </summary>
        public static explicit operator clsVisitHistoryUnobtainableData(OfficeServer.VisitHistoryUnobtainable orig)
        {
            if (orig == null)
            {
                return null;
            }

            clsVisitHistoryUnobtainableData retVal = new clsVisitHistoryUnobtainableData();

            retVal.VisitID = orig.VisitID;
            retVal.HistoryUnobtainableLevel = orig.HistoryUnobtainableLevel;
            retVal.HistoryUnobtainableReason = orig.HistoryUnobtainableReason;

            return retVal;
        }

        /// <summary>
        /// Same as the conversion above, for the Sqlite entity type.
        /// </summary>
        public static explicit operator clsVisitHistoryUnobtainableData(OfficeServerSqlite.VisitHistoryUnobtainable orig)
        {
            if (orig == null)
            {
                return null;
            }

            clsVisitHistoryUnobtainableData retVal = new clsVisitHistoryUnobtainableData();

            retVal.VisitID = orig.VisitID;
            retVal.HistoryUnobtainableLevel = orig.HistoryUnobtainableLevel;
            retVal.HistoryUnobtainableReason = orig.HistoryUnobtainableReason;

            return retVal;
        }

        /// <summary>
        /// With a null dest and a non-null orig, a new entity of the type named by isOfficeServer
        /// is created, and a null orig returns null whatever dest is. A supplied dest must be of
        /// the type isOfficeServer names, or the cast throws. For example, orig with VisitID "A", a
        /// null dest, visitID "B" and the default flag give a new OfficeServer entity with VisitID
        /// "B".
        /// </summary>
        public static iVisitHistoryUnobtainable CopyProperties(clsVisitHistoryUnobtainableData orig, object dest, string visitID, bool isOfficeServer = true)
        {
            if (dest == null)
            {
                if (orig != null)
                {
                    if (isOfficeServer)
                    {
                        dest = new OfficeServer.VisitHistoryUnobtainable();
                    }
                    else
                    {
                        dest = new OfficeServerSqlite.VisitHistoryUnobtainable();
                    }
                }
            }
            else
            {
                if (orig == null)
                {
                    dest = null;
                }
            }

            if (dest == null || orig == null)
            {
                return null;
            }
            else
            {
                if (isOfficeServer)
                {
                    return CopyProperties(orig, ((OfficeServer.VisitHistoryUnobtainable)dest), (bool)isOfficeServer, visitID);
                }
                else
                {
                    return CopyProperties(orig, ((OfficeServerSqlite.VisitHistoryUnobtainable)dest), (bool)isOfficeServer, visitID);
                }
            }
        }

        /// <summary>
        /// An empty visitID keeps orig's VisitID and any other value replaces it, while level and
        /// reason are copied as they are and dest itself is returned.
        /// </summary>
        private static iVisitHistoryUnobtainable CopyProperties(clsVisitHistoryUnobtainableData orig, iVisitHistoryUnobtainable dest, bool isOfficeServer, string visitID = "")
        {
            dest.VisitID = visitID == "" ? orig.VisitID : visitID;
            dest.HistoryUnobtainableLevel = orig.HistoryUnobtainableLevel;
            dest.HistoryUnobtainableReason = orig.HistoryUnobtainableReason;

            return dest;
        }

        /// <summary>
        /// The lists are equal when they are the same reference, or when they have the same count
        /// and equal items position by position in second's enumeration order, and a single null
        /// gives false.
        /// </summary>
        public static bool CompareList(List<clsVisitHistoryUnobtainableData> first, ICollection<VisitHistoryUnobtainable> second)
        {
            if (first == (object)second) { return true; }
            if (first == null || second == null) { return false; }
            if (first.Count != second.Count) { return false; }

            for (int i = 0; i < first.Count; i++)
            {
                // The cast to iVisitHistoryUnobtainable makes the != operator defined on this
                // class apply, so the three fields are compared.
                if (first[i] != (iVisitHistoryUnobtainable)second.ElementAt(i))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null collection gives an empty list, not null, and each entity goes through the
        /// explicit conversion above in its original order.
        /// </summary>
        public static List<clsVisitHistoryUnobtainableData> ConvertList(ICollection<VisitHistoryUnobtainable> orig)
        {
            if (orig == null)
            {
                return new List<clsVisitHistoryUnobtainableData>();
            }

            List<clsVisitHistoryUnobtainableData> newList = new List<clsVisitHistoryUnobtainableData>();

            foreach( VisitHistoryUnobtainable item in orig)
            {
                newList.Add((clsVisitHistoryUnobtainableData)item);
            }

            return newList;
        }

        /// <summary>
        /// Brings dest in line with orig by VisitID: items found in dest are updated in place, the
        /// others are looked up in ef_Office or created and then added, and dest items whose
        /// VisitID is absent from orig are removed. Example: dest holds A and B and orig holds B
        /// and C, so B is updated, C is fetched or created and added, and A is removed. orig must
        /// not be null, and VisitIDs must be unique within dest and within orig because
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        public static ICollection<T> CopyProperties<T>(List<clsVisitHistoryUnobtainableData> orig, ICollection<T> dest, DbContext ef_Office, bool isOfficeServer = true) where T: iVisitHistoryUnobtainable
        {
            if (orig.Any())
            {
                Dictionary<string, iVisitHistoryUnobtainable> updatedList = new Dictionary<string, iVisitHistoryUnobtainable>();
                Dictionary<string, clsVisitHistoryUnobtainableData> newList = new Dictionary<string, clsVisitHistoryUnobtainableData>();
                
                if (dest.Any())
                {
                    foreach (T item in dest)
                    {
                        updatedList.Add(item.VisitID, item);
                    }
                }

                foreach (clsVisitHistoryUnobtainableData dat in orig)
                {
                    iVisitHistoryUnobtainable ds = null;

                    if (updatedList.ContainsKey(dat.VisitID))
                    {
                        ds = updatedList[dat.VisitID] as iVisitHistoryUnobtainable;

                        // The private overload runs here with no visitID, so the entity takes its
                        // VisitID from dat.
                        CopyProperties(dat, ds, isOfficeServer);
                    }
                    else
                    {
                        if (isOfficeServer)
                        {
                            // ef_Office must be an efOffice here and an efOfficeSqlite in the
                            // other branch, or the cast throws, and a row already stored for this
                            // VisitID is reused instead of a new one being made.
                            var i = ((OfficeServer.efOffice)ef_Office).VisitHistoryUnobtainable.Where(o => o.VisitID == dat.VisitID);

                            if (i.Any())
                            {
                                ds = i.First();
                            }
                            else
                            {
                                ds = new OfficeServer.VisitHistoryUnobtainable();
                            }
                        }
                        else
                        {
                            var i = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).VisitHistoryUnobtainable.Where(o => o.VisitID == dat.VisitID);

                            if (i.Any())
                            {
                                ds = i.First();
                            }
                            else
                            {
                                ds = new OfficeServerSqlite.VisitHistoryUnobtainable();
                            }
                        }
                        dest.Add((T)CopyProperties(dat, ds, isOfficeServer));
                    }

                    newList.Add(dat.VisitID, dat);
                }

                // updatedList holds only the items dest had on entry, so the items just added
                // above are never removed here.
                foreach (KeyValuePair<string, iVisitHistoryUnobtainable> dat in updatedList)
                {
                    if (!newList.ContainsKey(dat.Key))
                    {
                        dest.Remove((T)dat.Value);
                    }
                }
            }
            else
            {
                // An empty orig clears a non-null dest, and a null dest is returned as null.
                if ((dest != null) && !orig.Any())
                {
                    dest.Clear();
                }
            }

            return dest;
        }

        /// <summary>
        /// Listeners get the property name prefixed with "VisitHistory.", for example
        /// "VisitHistory.VisitID", not the bare name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("VisitHistory." + propertyName));
        }

        /// <summary>
        /// Compares the same three fields as operator ==, so only another clsVisitHistoryUnobtainableData can be equal.
        /// Entity objects passed here give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            clsVisitHistoryUnobtainableData obj1 = obj as clsVisitHistoryUnobtainableData;

            if (obj1 != (clsVisitHistoryUnobtainableData)null)
            {
                return (obj1.VisitID == this.VisitID)
                    && (obj1.HistoryUnobtainableLevel == this.HistoryUnobtainableLevel)
                    && (obj1.HistoryUnobtainableReason == this.HistoryUnobtainableReason);
            }

            return false;
        }
        /// <summary>
        /// Combines the same three fields that Equals compares, so objects that Equals treats as
        /// equal get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -512858522;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
            hashCode = hashCode * -1521134295 + intHistoryUnobtainableLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strHistoryUnobtainableReason);
            return hashCode;
        }

    }
}
