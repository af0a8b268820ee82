/*
 * Holds one point's thirteen fields in memory and converts them to and from the two entity types
 * OfficeServer.Points and OfficeServerSqlite.Points, and from XML elements. Each property setter
 * raises PropertyChanged with a "Points." prefix, but only when the value actually changes.
 * CopyProperties writes the fields into an entity, either one the caller supplies or one found by
 * PointID in a given context, and its generic form makes an entity collection match a list of
 * points by adding, updating and removing entries by PointID. The class also offers field-wise
 * comparison, cloning, and a rule that decides whether a point's element is counted.
 */
using Mibemex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

using Oserver = OfficeServer;
using Olite = OfficeServerSqlite;

namespace Mibemex.DataAccess.Office.Points
{
    public class clsPointsData : ICloneable
    {
        /// <summary>
        /// Key of the point; the constructor fills it with a new GUID, and both the collection sync
        /// and ComparePoints match points on it.
        /// </summary>
        private string strPointID;
        /// <summary>
        /// Primary Key
        /// </summary>
        public string PointID
        {
            get { return strPointID; }
            // Like every setter in this class, assigning the value already held raises no event;
            // only a real change notifies listeners.
            set { if (strPointID != value)
                {
                    strPointID = value;
                    OnPropertyChanged("PointID");
                }
            }
        }

        private string strPageID;
        public string PageID
        {
            get { return strPageID; }
            set { if (strPageID != value)
                {
                    strPageID = value;
                    OnPropertyChanged("PageID");
                }
            }
        }

        private int intElementTypeID;
        public int ElementTypeID
        {
            get { return intElementTypeID; }
            set { if (intElementTypeID != value)
                {
                    intElementTypeID = value;
                    OnPropertyChanged("ElementTypeID");
                }
            }
        }

        private int intElementCategoryID;
        public int ElementCategoryID
        {
            get { return intElementCategoryID; }
            set { if (intElementCategoryID != value)
                {
                    intElementCategoryID = value;
                    OnPropertyChanged("ElementCategoryID");
                }
            }
        }

        private int intElementID;
        public int ElementID
        {
            get { return intElementID; }
            set { if (intElementID != value)
                {
                    intElementID = value;
                    OnPropertyChanged("ElementID");
                }
            }
        }

        private int intStartX;
        public int StartX
        {
            get { return intStartX; }
            set { if (intStartX != value)
                {
                    intStartX = value;
                    OnPropertyChanged("StartX");
                }
            }
        }

        private int intStartY;
        public int StartY
        {
            get { return intStartY; }
            set { if (intStartY != value)
                {
                    intStartY = value;
                    OnPropertyChanged("StartY");
                }
            }
        }

        private int intEndX;
        public int EndX
        {
            get { return intEndX; }
            set { if (intEndX != value)
                {
                    intEndX = value;
                    OnPropertyChanged("EndX");
                }
            }
        }

        private int intEndY;
        public int EndY
        {
            get { return intEndY; }
            set { if (intEndY != value)
                {
                    intEndY = value;
                    OnPropertyChanged("EndY");
                }
            }
        }

        private string strNote;
        public string Note
        {
            get { return strNote; }
            set { if (strNote != value)
                {
                    strNote = value;
                    OnPropertyChanged("Note");
                }
            }
        }

        private string strOtherGUID;
        public string OtherGUID
        {
            get { return strOtherGUID; }
            set { if (strOtherGUID != value)
                {
                    strOtherGUID = value;
                    OnPropertyChanged("OtherGUID");
                }
            }
        }

        private int intOrdinal;
        public int Ordinal
        {
            get { return intOrdinal; }
            set{ if (intOrdinal != value)
                {
                    intOrdinal = value;
                    OnPropertyChanged("Ordinal");
                }
            }
        }

        private string strDocumentID;
        public string DocumentID
        {
            get { return strDocumentID; }
            set
            {
                if (strDocumentID != value)
                {
                    strDocumentID = value;
                    OnPropertyChanged("DocumentID");
                }
            }
        }

        /// <summary>
        /// Starts every field at a sentinel: -1 for the numbers, an empty Note, null for the other
        /// strings, and a fresh PointID in GUID "N" format (32 hex digits, no hyphens). No handler
        /// can be attached yet, so these assignments raise no event.
        /// </summary>
        public clsPointsData()
        {
            this.PointID = System.Guid.NewGuid().ToString("N");
            this.PageID = null;
            this.ElementTypeID = -1;
            this.ElementCategoryID = -1;
            this.ElementID = -1;
            this.StartX = -1;
            this.StartY = -1;
            this.EndX = -1;
            this.EndY = -1;
            this.Note = "";
            this.OtherGUID = null;
            this.Ordinal = -1;
            this.DocumentID = null;
        }

        /// <summary>
        /// Field-wise equality against any iPoints, such as an entity; all thirteen fields must
        /// match, and strings are compared by value.
        /// </summary>
        public static bool operator ==(clsPointsData first, iPoints second)
        {
            bool value = true;

            if (Object.ReferenceEquals(first, second))
                return true;
            // The casts to Object make these reference comparisons; without them, first == null
            // would call this operator again and recurse.
            if ((Object)first == null || (Object)second == null)
                return false;

            // The &= chain checks every field instead of stopping at the first difference; the
            // result is true only if all fields matched.
            value &= first.PointID == second.PointID;
            value &= first.PageID == second.PageID;
            value &= first.ElementTypeID == second.ElementTypeID;
            value &= first.ElementCategoryID == second.ElementCategoryID;
            value &= first.ElementID == second.ElementID;
            value &= first.StartX == second.StartX;
            value &= first.StartY == second.StartY;
            value &= first.EndX == second.EndX;
            value &= first.EndY == second.EndY;
            value &= first.Note == second.Note;
            value &= first.OtherGUID == second.OtherGUID;
            value &= first.Ordinal == second.Ordinal;
            value &= first.DocumentID == second.DocumentID;

            return value;
        }

        public static bool operator !=(clsPointsData first, iPoints second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Tells whether two lists hold the same points regardless of order. Equal references,
        /// including two nulls, count as equal; a single null or differing counts count as unequal;
        /// two empty lists are equal. PageID and DocumentID are not among the fields compared.
        /// </summary>
        public static bool ComparePoints(List<clsPointsData> first, List<clsPointsData> second)
        {
            if (Object.ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;

            bool tmp = true;

            if (first.Count != second.Count)
                return false;

            int ordinal = 0;
            // Both lists are sorted by PointID, so equal sets match whatever their given order.
            List<clsPointsData> sortedSecond = second.OrderBy(p => p.PointID).ToList();
            foreach (clsPointsData a in first.OrderBy(a => a.PointID))
            {
                // After sorting, the n-th point of each list is paired; for example, first [B,A]
                // and second [A,B] pair A with A and B with B.
                clsPointsData b = sortedSecond[ordinal];

                tmp &= a.PointID == b.PointID;
                tmp &= a.Ordinal == b.Ordinal;
                tmp &= a.Note == b.Note;
                tmp &= a.StartX == b.StartX;
                tmp &= a.StartY == b.StartY;
                tmp &= a.EndX == b.EndX;
                tmp &= a.EndY == b.EndY;
                tmp &= a.ElementID == b.ElementID;
                tmp &= a.ElementTypeID == b.ElementTypeID;
                tmp &= a.ElementCategoryID == b.ElementCategoryID;
                tmp &= a.OtherGUID == b.OtherGUID;

                // Returns false at the first pair that differs, without checking the rest.
                if (!tmp)
                    return tmp;

                ordinal++;
            }

            return tmp;
        }

        /// <summary>
        /// Builds a detached copy of an OfficeServer entity, and a null entity gives null. The
        /// PointID generated by the constructor is replaced by the entity's own.
        /// </summary>
        public static explicit operator clsPointsData(Oserver.Points orig)
        {
            if (orig == null)
                return null;

            return new clsPointsData()
            {
                PointID = orig.PointID,
                PageID = orig.PageID,
                ElementTypeID = orig.ElementTypeID,
                ElementCategoryID = orig.ElementCategoryID,
                ElementID = orig.ElementID,
                StartX = orig.StartX,
                StartY = orig.StartY,
                EndX = orig.EndX,
                EndY = orig.EndY,
                Note = orig.Note,
                OtherGUID = orig.OtherGUID,
                Ordinal = orig.Ordinal,
                DocumentID = orig.DocumentID
            };
        }

        /// <summary>
        /// Same mapping, for the SQLite entity type.
        /// </summary>
        public static explicit operator clsPointsData(Olite.Points orig)
        {
            if (orig == null)
                return null;

            return new clsPointsData()
            {
                PointID = orig.PointID,
                PageID = orig.PageID,
                ElementTypeID = orig.ElementTypeID,
                ElementCategoryID = orig.ElementCategoryID,
                ElementID = orig.ElementID,
                StartX = orig.StartX,
                StartY = orig.StartY,
                EndX = orig.EndX,
                EndY = orig.EndY,
                Note = orig.Note,
                OtherGUID = orig.OtherGUID,
                Ordinal = orig.Ordinal,
                DocumentID = orig.DocumentID
            };
        }

        /// <summary>
        /// creates a point from an XML element holding one child element per property
        /// </summary>
        /// <param name="orig"></param>
        public static explicit operator clsPointsData(XElement orig)
        {
            if (orig == null)
                return null;

            // Every child element must exist, or reading .Value throws NullReferenceException, and
            // the numeric ones must parse as integers, or int.Parse throws FormatException. An
            // empty child element yields an empty string, not null.
            return new clsPointsData()
            {
                PointID = orig.Element("PointID").Value,
                PageID = orig.Element("PageID").Value,
                ElementTypeID = int.Parse(orig.Element("ElementTypeID").Value),
                ElementCategoryID = int.Parse(orig.Element("ElementCategoryID").Value),
                ElementID = int.Parse(orig.Element("ElementID").Value),
                StartX = int.Parse(orig.Element("StartX").Value),
                StartY = int.Parse(orig.Element("StartY").Value),
                EndX = int.Parse(orig.Element("EndX").Value),
                EndY = int.Parse(orig.Element("EndY").Value),
                Note = orig.Element("Note").Value,
                OtherGUID = orig.Element("OtherGUID").Value,
                Ordinal = int.Parse(orig.Element("Ordinal").Value),
                DocumentID = orig.Element("DocumentID").Value
            };
        }

        /// <summary>
        /// Copies orig into an entity and returns it as iPoints, or returns null when orig is null.
        /// A non-null dest is used as given. When dest is null, ef_Office is searched for a row
        /// with orig's PointID, and a new unattached entity is created if none exists, which the
        /// caller must add to the context. isOfficeServer decides which context and entity types
        /// ef_Office and dest are cast to, and a mismatch throws InvalidCastException.
        /// </summary>
        public static iPoints CopyProperties(clsPointsData orig, object dest, System.Data.Entity.DbContext ef_Office, bool isOfficeServer = true)
        {
            // Copy from source -> destination

            if (dest == null)
            {
                if (orig != null)
                {
                    if (isOfficeServer)
                    {
                        // Reusing the row already stored under this PointID makes the copied
                        // values land on that tracked entity.
                        var pt = ((Oserver.efOffice)ef_Office).Points.Where(o => o.PointID == orig.PointID);
                        if (pt.Any())
                        {
                            dest = pt.First();
                        }
                        else if (dest == null)
                        {
                            dest = new Oserver.Points();
                        }
                    }
                    else 
                    {
                        var pt = ((Olite.efOfficeSqlite)ef_Office).Points.Where(o => o.PointID == orig.PointID);
                        if (pt.Any())
                        {
                            dest = pt.First();
                        }
                        else if (dest == null)
                        {
                            dest = new Olite.Points();
                        }
                    }
                }
            }

            if (dest == null || orig == null)
                return null;

            // The cast picks the concrete entity type before calling the private overload, which
            // works only through iPoints.
            return (isOfficeServer) ? clsPointsData.CopyProperties(orig, (Oserver.Points)dest, isOfficeServer)
                                    : clsPointsData.CopyProperties(orig, (Olite.Points)dest, isOfficeServer);
        }

        /// <summary>
        /// Overwrites all thirteen fields of dest, PointID included, and returns that same object.
        /// </summary>
        private static iPoints CopyProperties(clsPointsData orig, iPoints dest, bool isOfficeServer)
        {
            dest.PointID = orig.PointID;
            dest.PageID = orig.PageID;
            dest.ElementTypeID = orig.ElementTypeID;
            dest.ElementCategoryID = orig.ElementCategoryID;
            dest.ElementID = orig.ElementID;
            dest.StartX = orig.StartX;
            dest.StartY = orig.StartY;
            dest.EndX = orig.EndX;
            dest.EndY = orig.EndY;
            dest.Note = orig.Note;
            dest.OtherGUID = orig.OtherGUID;
            dest.Ordinal = orig.Ordinal;
            dest.DocumentID = orig.DocumentID;
            return dest;
        }

        /// <summary>
        /// Copies every field into a new object; the strings are shared, which is harmless because
        /// they are immutable. Handlers attached to PropertyChanged are not carried over.
        /// </summary>
        public object Clone()
        {
            return new clsPointsData()
            {
                PointID = this.PointID,
                PageID = this.PageID,
                ElementTypeID = this.ElementTypeID,
                ElementCategoryID = this.ElementCategoryID,
                ElementID = this.ElementID,
                StartX = this.StartX,
                StartY = this.StartY,
                EndX = this.EndX,
                EndY = this.EndY,
                Note = this.Note,
                OtherGUID = this.OtherGUID,
                Ordinal = this.Ordinal,
                DocumentID = this.DocumentID
            };
        }

        /// <summary>
        /// Clones each point, so changes to the returned list or to its points leave orig
        /// untouched.
        /// </summary>
        public static List<clsPointsData> ClonePoints(List<clsPointsData> orig)
        {
            List<clsPointsData> list = new List<clsPointsData>();

            foreach (clsPointsData _cls in orig)
            {
                list.Add((clsPointsData)_cls.Clone());
            }

            return list;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Listeners receive names such as "Points.StartX" rather than the bare property name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // This method is called by the Set accessor of each property.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("Points." + propertyName));
            }
        }

        /// <summary>
        /// A null collection gives an empty list rather than null, here and in the two overloads
        /// below, so callers can enumerate the result directly.
        /// </summary>
        internal static List<clsPointsData> ConvertList(ICollection<OfficeServer.Points> orig)
        {
            if (orig == null)
                return new List<clsPointsData>();

            List<clsPointsData> list = new List<clsPointsData>();

            foreach (Oserver.Points pt in orig)
            {
                list.Add((clsPointsData)pt);
            }

            return list;
        }

        internal static List<clsPointsData> ConvertList(ICollection<OfficeServerSqlite.Points> orig)
        {
            if (orig == null)
                return new List<clsPointsData>();

            List<clsPointsData> list = new List<clsPointsData>();

            foreach (Olite.Points pt in orig)
            {
                list.Add((clsPointsData)pt);
            }

            return list;
        }

        /// <summary>
        /// converts the IEnumerable result of a LINQ to XML into a List of this object
        /// </summary>
        /// <param name="orig"></param>
        /// <returns></returns>
        internal static List<clsPointsData> ConvertList(IEnumerable<XElement> orig)
        {
            if (orig == null)
                return new List<clsPointsData>();

            List<clsPointsData> list = new List<clsPointsData>();

            foreach (XElement pt in orig)
            {
                list.Add((clsPointsData)pt);
            }

            return list;
        }

        /// <summary>
        /// Makes dest, a collection of entities, match the orig list by PointID. Matching entities
        /// are overwritten, missing ones are created with new T() and added, and entities whose
        /// PointID is absent from orig are taken out of dest and also removed from the context's
        /// Points set. For example, dest {A,B} and orig {B,C} updates B, adds C and removes A.
        /// Duplicate PointIDs in either list make Dictionary.Add throw ArgumentException, and orig
        /// must not be null.
        /// </summary>
        public static System.Collections.Generic.ICollection<T> CopyProperties<T>(List<clsPointsData> orig, System.Collections.Generic.ICollection<T> dest, System.Data.Entity.DbContext ef_Office, bool isOfficeServer = true) where T : iPoints, new()
        {
            if( orig.Any()) {
                Dictionary<string, iPoints> destDic = new Dictionary<string, iPoints>();
                Dictionary<string, clsPointsData> origDic = new Dictionary<string, clsPointsData>();
                
                if (dest.Any())
                {
                    foreach (T d in dest)
                    {
                        destDic.Add(d.PointID, d);
                    }
                }

                foreach (clsPointsData o in orig)
                {
                    iPoints dDest = null;
                    if (destDic.ContainsKey(o.PointID))
                    {
                        dDest = destDic[o.PointID];
                        // dDest is not null, so the public overload skips its lookup and copies
                        // straight into the existing entity.
                        CopyProperties(o, dDest, ef_Office, isOfficeServer);
                    }
                    else
                    {
                        // The new T() is filled by CopyProperties before it is added to dest.
                        dDest = new T();
                        dest.Add((T)CopyProperties(o, dDest, ef_Office, isOfficeServer));
                    }

                    origDic.Add(o.PointID, o);
                }

                // if something was removed from orig but exists in dest
                //    remove from the dest
                foreach (var _pt in destDic)
                {
                    if (!origDic.ContainsKey(_pt.Key))
                    {
                        dest.Remove((T)_pt.Value);
                        
                        if ( isOfficeServer )
                            ((Oserver.efOffice)ef_Office).Points.Remove((Oserver.Points)_pt.Value);
                        else
                            ((Olite.efOfficeSqlite)ef_Office).Points.Remove((Olite.Points)_pt.Value);
                    }
                }
            } 
            else if( dest != null && !orig.Any())
            {
                // With an empty orig, every entity is removed from the context. The loop works on
                // a copy so that it never enumerates dest itself during removals, and dest is
                // cleared afterwards.
                var removeList = dest.ToList<T>();

                if (isOfficeServer)
                {
                    Oserver.efOffice sql = (Oserver.efOffice)ef_Office;
                    foreach (Oserver.Points pt in removeList.Cast<Oserver.Points>())
                    {
                        sql.Points.Remove(pt);
                    }
                }
                else
                {
                    Olite.efOfficeSqlite sql = (Olite.efOfficeSqlite)ef_Office;
                    foreach (Olite.Points pt in removeList.Cast<Olite.Points>())
                    {
                        sql.Points.Remove(pt);
                    }
                }

                dest.Clear();
            }

            return dest;
        }

        /// <summary>
        /// override for the "Equals()" method, compares by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
          // Unlike operator ==, this compares references only, so a separate object with identical
          // fields is not Equal.
          return (object)this == (object)(obj as clsPointsData);
        }

        public override int GetHashCode()
        {
            // Folds all thirteen fields into one hash by repeated multiply-and-add, so points with
            // the same field values share a hash code.
            int constHash = unchecked((-1371595738 * -1521134295) + EqualityComparer<string>.Default.GetHashCode(PointID));
            constHash = constHash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPageID);
            constHash = constHash * -1521134295 + intElementTypeID.GetHashCode();
            constHash = constHash * -1521134295 + intElementCategoryID.GetHashCode();
            constHash = constHash * -1521134295 + intElementID.GetHashCode();
            constHash = constHash * -1521134295 + intStartX.GetHashCode();
            constHash = constHash * -1521134295 + intStartY.GetHashCode();
            constHash = constHash * -1521134295 + intEndX.GetHashCode();
            constHash = constHash * -1521134295 + intEndY.GetHashCode();
            constHash = constHash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strNote);
            constHash = constHash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOtherGUID);
            constHash = constHash * -1521134295 + intOrdinal.GetHashCode();
            constHash = constHash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDocumentID);
            return constHash;
        }


        /// <summary>
        /// is counted element overloaded methods
        /// determines from element type, category and element whether the point is counted
        /// </summary>
        public bool IsCountedElement()
        {
            // Passes this point's type, category and element to the static rule.
            var _this = this;
            return clsPointsData.IsCountedElement(_this);
        }

        public static bool IsCountedElement(clsPointsData point)
        {
            return IsCountedElement(point.ElementTypeID, point.ElementCategoryID, point.ElementID);
        }

        /// <summary>
        /// Decides from type, category and element whether a point is counted. For Currents,
        /// element 42 or elements 1 to 8 count, so 5 gives true while 9 or 0 give false. For
        /// Devices, the FocalPlaneComponents and IRArcVisCameraPlatformComponent categories always
        /// count, UIDisplays counts only elements 46 to 48, and any other category does not count.
        /// Every other element type gives false.
        /// </summary>
        public static bool IsCountedElement(int ElementTypeID, int ElementCategoryID, int ElementID)
        {
            bool _is = false;
            switch (ElementTypeID)
            {
                case (int)DataProvider._ElementTypes.Currents:
                    // element 42 or elements 1-8
                    _is = ( ElementID == 42 || (ElementID > 0 && ElementID < 9) );
                break;

                case (int)DataProvider._ElementTypes.Devices:
                    switch (ElementCategoryID)
                    {
                        case (int)DataProvider._ElementCategories.FocalPlaneComponents:
                        case (int)DataProvider._ElementCategories.IRArcVisCameraPlatformComponent:
                            _is = true;
                        break;

                        case (int)DataProvider._ElementCategories.UIDisplays:
                            _is = ( ElementID >= 46 && ElementID <= 48 );
                        break;
                    }
                break;
            }
            return _is;
        }

    }
}
