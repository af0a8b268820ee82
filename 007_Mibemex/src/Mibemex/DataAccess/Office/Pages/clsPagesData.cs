using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Pages
{
    using Office = Mibemex.DataAccess.Office;
    /// <summary>
    /// Pages data access class that can be serialized.
    /// </summary>
    public class clsPagesData
    {
        #region Constructors

        /// <summary>
        /// PageID gets a new 32-digit "N" GUID and PageNumber starts at 1. Points and Image stay
        /// null until they are set.
        /// </summary>
        public clsPagesData()
        {

            DocumentID = null;
            PageID = System.Guid.NewGuid().ToString("N");
            ImageID = null;
            PageNumber = 1;

        }


        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when no image is attached.
        /// </summary>
        public void ReleaseImage()
        {
            if (Image != null)
                Image.ReleaseImage();
            
        }


        #endregion

        #region Events

        /// <summary>
        /// Handlers receive property names with the "Pages." prefix added by OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // Events

        #region Properties

        /// <summary>
        /// The document id of the page.
        /// </summary>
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
        /// The unique id of the page.
        /// </summary>
        public string PageID
        {
            get { return strPageID; }
            set
            {
                if (strPageID != value)
                {
                    strPageID = value;
                    OnPropertyChanged("PageID");
                }
            }
        }

        /// <summary>
        /// The unique id of the image.
        /// </summary>
        public string ImageID
        {
            get { return strImageID; }
            set
            {
                if (strImageID != value)
                {
                    strImageID = value;
                    OnPropertyChanged("ImageID");
                }
            }
        }

        /// <summary>
        /// The page number of the page.
        /// </summary>
        public int PageNumber
        {
            get { return intPageNumber; }
            set
            {
                if (intPageNumber != value)
                {
                    intPageNumber = value;
                    OnPropertyChanged("PageNumber");
                }
            }
        }

        /// <summary>
        /// The associated image of the page.
        /// </summary>
        public Images.clsImagesData Image
        {
            get { return imgImage; }
            set
            {
                if (imgImage != value)
                {
                    imgImage = value;
                    OnPropertyChanged("Image");
                }
            }
        }

        /// <summary>
        /// A collection of points defining the differences to the principle image.
        /// </summary>
        public List<Points.clsPointsData> Points
        {
            get { return ptPoints; }
            set
            {
                if (ptPoints != value)
                {
                    ptPoints = value;
                    OnPropertyChanged("Points");
                }
            }
        }

        #endregion // Properties

        #region Operator overloads

        /// <summary>
        /// Indicates whether a Pages object's properties are the same.
        /// </summary>
        /// <param name="first">The left hand side of the operation.</param>
        /// <param name="second">The right hand side of the operation.</param>
        /// <returns>Returns true if the two code objects are the same.</returns>
        public static bool operator ==(clsPagesData first, iPages second)
        {
            bool blnEqual = true;

            // See if the two objects are the same instance
            if (ReferenceEquals(first, second))
                return true;

            // See if one but not the other is a null reference
            if ((object)first == null || second == null)
                return false;

            // Compare the individual properites
            blnEqual = first.DocumentID == second.DocumentID;
            blnEqual &= first.PageID == second.PageID;
            blnEqual &= first.ImageID == second.ImageID;
            blnEqual &= first.PageNumber == second.PageNumber;

            return blnEqual;
        }

        /// <summary>
        /// Indicates whether a Pages's object's database properties are not the same.
        /// </summary>
        /// <param name="first">The left hand side of the operation.</param>
        /// <param name="second">The right hand side of the operation.</param>
        /// <returns>Returns true if the two code objects are not the same in the database.</returns>
        public static bool operator !=(clsPagesData first, iPages second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Indicates whether two lists of Pages are the same.
        /// </summary>
        /// <param name="first">The left hand side of the operation.</param>
        /// <param name="second">The right hand side of the operation.</param>
        /// <returns>Returns true if the two code objects are the same in the database.</returns>
        public static bool ComparePages(List<clsPagesData> first, ICollection<OfficeServer.Pages> second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;

            bool blnEqual = true;
            // ConvertList sorts by PageNumber, so its positions line up with first once first is
            // sorted the same way. OrderBy is stable, so pages with equal numbers keep their list
            // order.
            List<clsPagesData> _second = ConvertList(second);

            if (first.Count != _second.Count)
                return false;

            int i = 0;
            foreach (clsPagesData d in first.OrderBy(a => a.intPageNumber))
            {
                var d2 = _second[i];
                blnEqual &= d.PageID == d2.PageID;
                // Only the second side's points are sorted by PointID before they are compared.
                blnEqual &= Office.Points.clsPointsData.ComparePoints(d.Points, d2.Points.OrderBy(a => a.PointID).ToList());
                // Comparison stops at the first page that differs.
                if (!blnEqual)
                    return blnEqual;

                i++;
            }

            return blnEqual;
        }

        /// <summary>
        /// SQLite counterpart of the comparison above, with the same ordering and null rules.
        /// </summary>
        public static bool ComparePages(List<clsPagesData> first, ICollection<OfficeServerSqlite.Pages> second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;

            bool blnEqual = true;
            List<clsPagesData> _second = ConvertList(second);

            if (first.Count != _second.Count)
                return false;

            int i = 0;
            foreach (clsPagesData d in first.OrderBy(a => a.intPageNumber))
            {
                var d2 = _second[i];
                blnEqual &= d.PageID == d2.PageID;
                blnEqual &= Office.Points.clsPointsData.ComparePoints(d.Points, d2.Points.OrderBy(a => a.PointID).ToList());
                if (!blnEqual)
                    return blnEqual;

                i++;
            }

            return blnEqual;
        }

        #endregion // Operator Overload

        #region Casting operators

        /// <summary>
        /// Move an Office/SqlServer pages entry to a clsPagesData object.
        /// </summary>
        /// <param name="OrigData">The Pages entry.</param>
        /// <returns></returns>
        public static explicit operator clsPagesData(OfficeServer.Pages orig)
        {
            // A null record maps to null, so ConvertList can pass records through unchanged.
            if (orig == null)
                return null;

            Office.Images.Images img = new Images.Images();

            clsPagesData data = new clsPagesData()
            {
                DocumentID = orig.DocumentID,
                PageID = orig.PageID,
                ImageID = orig.ImageID,
                PageNumber = orig.PageNumber,
                Points = Office.Points.clsPointsData.ConvertList(orig.Points),
                Image = (Images.clsImagesData)orig.Images
            };

            return data;
        }

        /// <summary>
        /// Move an Office/Sqlite pages entry to a clsPagesData object.
        /// </summary>
        /// <param name="OrigData">The Pages entry.</param>
        /// <returns></returns>
        public static explicit operator clsPagesData(OfficeServerSqlite.Pages orig)
        {
            if (orig == null)
                return null;

            Office.Images.Images img = new Images.Images();

            clsPagesData data = new clsPagesData()
            {
                DocumentID = orig.DocumentID,
                PageID = orig.PageID,
                ImageID = orig.ImageID,
                PageNumber = orig.PageNumber,
                Points = Office.Points.clsPointsData.ConvertList(orig.Points),
                Image = (Images.clsImagesData)orig.Images
            };

            return data;
        }

        /// <summary>
        /// An element with no children gives null. The child elements DocumentID, PageID, ImageID,
        /// PageNumber and Points must all exist, or reading them throws NullReferenceException.
        /// PageNumber must parse as an int. An empty ImageID element gives "", not null. The image
        /// is read from the whole page element.
        /// </summary>
        public static explicit operator clsPagesData(XElement orig)
        {
            if (orig == null || !orig.HasElements)
                return null;

            Office.Images.Images img = new Images.Images();

            clsPagesData data = new clsPagesData()
            {
                DocumentID = orig.Element("DocumentID").Value
                                ,
                PageID = orig.Element("PageID").Value
                                ,
                ImageID = orig.Element("ImageID").Value
                                ,
                PageNumber = Int32.Parse(orig.Element("PageNumber").Value)
                                ,
                Points = Office.Points.clsPointsData.ConvertList(orig.Element("Points").Elements("Point"))
                                ,
                Image = (Images.clsImagesData)orig
            };

            return data;
        }

        /// <summary>
        /// Move an office/sqlserver page entity to another.
        /// </summary>
        /// <param name="orig">The source page.</param>
        /// <param name="dest">The destination Page.</param>
        /// <param name="ef_Office">The database context.</param>
        /// <returns></returns>
        public static iPages CopyProperties(clsPagesData orig
                                          , object dest
                                          , DbContext ef_Office, bool isOfficeServer = true)
        {

            // A null source wipes the destination, so the method returns null.
            if (dest != null && orig == null)
                dest = null;

            if (dest == null && orig != null)
            {
                if (isOfficeServer)
                {
                    IQueryable<OfficeServer.Pages> oExisting = ((OfficeServer.efOffice)ef_Office).Pages.Where(o => o.PageID == orig.PageID);
                    if (oExisting.Any())
                        dest = oExisting.First();
                    else if (dest == null)
                        dest = new OfficeServer.Pages();
                }
                else
                {
                    IQueryable<OfficeServerSqlite.Pages> oExisting = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Pages.Where(o => o.PageID == orig.PageID);
                    if (oExisting.Any())
                        dest = oExisting.First();
                    else if (dest == null)
                        dest = new OfficeServerSqlite.Pages();
                }
            }

            if (dest == null || orig == null)
                return null;

            // dest must be the entity type that matches isOfficeServer, or this cast throws
            // InvalidCastException.
            if (isOfficeServer)
                return CopyProperties(orig, (iPages)(OfficeServer.Pages)dest, isOfficeServer, ef_Office);
            else
                return CopyProperties(orig, (iPages)(OfficeServerSqlite.Pages)dest, isOfficeServer, ef_Office);

        }

        /// <summary>
        /// Move an office/sqlserver pages entity to another.
        /// This method is called internally in order to keep casting rules.
        /// </summary>
        /// <param name="orig">The source page.</param>
        /// <param name="dest">The destination page.</param>
        /// <param name="efOffice">The database context.</param>
        private static iPages CopyProperties(clsPagesData orig, iPages dest, bool isOfficeServer, DbContext efOffice)
        {
            dest.DocumentID = orig.DocumentID;
            dest.PageID = orig.PageID;
            dest.ImageID = orig.ImageID;
            dest.PageNumber = orig.PageNumber;
            dest.Images = Images.clsImagesData.CopyProperties(orig.Image, dest.Images, efOffice, isOfficeServer);

            if (isOfficeServer)
                Office.Points.clsPointsData.CopyProperties((List<Points.clsPointsData>)orig.Points, (ICollection<OfficeServer.Points>)dest.Points, efOffice, isOfficeServer);
            else
                Office.Points.clsPointsData.CopyProperties((List<Points.clsPointsData>)orig.Points, (ICollection<OfficeServerSqlite.Points>)dest.Points, efOffice, isOfficeServer);
            return dest;

        }

        /// <summary>
        /// A null collection gives an empty list. The result is ordered by PageNumber.
        /// </summary>
        internal static List<clsPagesData> ConvertList(ICollection<OfficeServer.Pages> orig)
        {
            if (orig == null)
                return new List<clsPagesData>();

            List<clsPagesData> oPages = new List<clsPagesData>();
            foreach (OfficeServer.Pages p in orig.OrderBy(o => o.PageNumber))
            {
                oPages.Add((clsPagesData)p);
            }

            return oPages;
        }

        internal static List<clsPagesData> ConvertList(ICollection<OfficeServerSqlite.Pages> orig)
        {
            if (orig == null)
                return new List<clsPagesData>();

            List<clsPagesData> oPages = new List<clsPagesData>();
            foreach (OfficeServerSqlite.Pages p in orig.OrderBy(o => o.PageNumber))
            {
                oPages.Add((clsPagesData)p);
            }

            return oPages;
        }

        /// <summary>
        /// Every element needs a PageNumber that parses as an int, or sorting throws. An element
        /// with no children adds a null entry.
        /// </summary>
        internal static List<clsPagesData> ConvertList(IEnumerable<XElement> orig)
        {
            if (orig == null || !orig.Any())
                return new List<clsPagesData>();

            List<clsPagesData> oPages = new List<clsPagesData>();
            foreach (XElement p in orig.OrderBy(o => Int32.Parse(o.Element("PageNumber").Value)))
            {
                oPages.Add((clsPagesData)p);
            }

            return oPages;
        }

        /// <summary>
        /// Copy the properties of a clsPagesData collection onto another collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="orig"></param>
        /// <param name="dest"></param>
        /// <param name="ef_Office"></param>
        /// <param name="isOfficeServer"></param>
        /// <returns></returns>
        public static ICollection<T> CopyProperties<T>(List<clsPagesData> orig
            , ICollection<T> dest
            , DbContext ef_Office, bool isOfficeServer = true)
            where T : iPages, new()
        {
            if (orig.Any())
            {
                Dictionary<string, iPages> dicDest = new Dictionary<string, iPages>();
                Dictionary<string, clsPagesData> dicChg = new Dictionary<string, clsPagesData>();

                if (dest.Any())
                {
                    foreach (T p in dest)
                    {
                        dicDest.Add(p.PageID, p);
                    }
                }

                foreach (clsPagesData page in orig)
                {
                    iPages oPage = null;

                    if (dicDest.ContainsKey(page.PageID))
                    {
                        oPage = dicDest[page.PageID];
                        // dest is not null here, so the public overload does no lookup.
                        // isOfficeServer must match T.
                        CopyProperties(page, oPage, ef_Office, isOfficeServer);
                    }
                    else
                    {
                        // The new T is added to dest, not to the context directly.
                        oPage = new T();
                        dest.Add((T)CopyProperties(page, oPage, isOfficeServer, ef_Office));
                    }
                    dicChg.Add(page.PageID, page);
                }

                // Removal happens after the loop and walks dicDest rather than dest, because dest
                // cannot be changed while it is being enumerated.
                foreach (KeyValuePair<string, iPages> kvt in dicDest)
                {
                    if (!dicChg.ContainsKey(kvt.Key))
                        dest.Remove((T)kvt.Value);

                }

            }
            else if (dest != null && !orig.Any())
                dest.Clear();

            return dest;
        }

        /// <summary>
        /// Make a deep copy of the current object which is a documentdata object-tree.
        /// </summary>
        public static List<clsPagesData> ClonePages(List<clsPagesData> orig)
        {
            // orig must not be null. Each page is cloned on its own.
            List<clsPagesData> dest = new List<clsPagesData>();

            foreach (clsPagesData d in orig)
                dest.Add(d.Clone());

            return dest;
        }

        /// <summary>
        /// PageID is kept, so a clone compares equal to its source under ==. Points and Image are
        /// cloned rather than shared.
        /// </summary>
        public clsPagesData Clone()
        {
            return new clsPagesData()
            {
                DocumentID = this.DocumentID,
                PageID = this.PageID,
                ImageID = this.ImageID,
                PageNumber = this.PageNumber,
                Points = Office.Points.clsPointsData.ClonePoints(this.Points),
                Image = this.Image == null ? null : this.Image.Clone()
            };
        }

        #endregion // Casting operators

        #region Private members

        /// <summary>
        /// Event for notifying listeners that a property has been changed
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // The prefix means listeners see names such as "Pages.PageNumber", not the bare
            // property name.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs("Pages." + propertyName));
        }

        #endregion

        #region Private Properties

        private string strDocumentID;
        private string strPageID;
        private string strImageID;
        private int intPageNumber;
        private Images.clsImagesData imgImage;
        private List<Points.clsPointsData> ptPoints;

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
            clsPagesData pg = obj as clsPagesData;
            return pg != null && DocumentID == pg.DocumentID && PageID == pg.PageID
                && ImageID == pg.ImageID && PageNumber == pg.PageNumber;
        }

        /// <summary>
        /// Gets the hash code for this object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Every field here can change. A page changed
            // while it sits in a hashed collection can no longer be found there.
            int iHashCode = 632947172;
            iHashCode = iHashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDocumentID);
            iHashCode = iHashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPageID);
            iHashCode = iHashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strImageID);
            iHashCode = iHashCode * -1521134295 + intPageNumber.GetHashCode();
            return iHashCode;
        }

        #endregion // Overrides        
    }
}
