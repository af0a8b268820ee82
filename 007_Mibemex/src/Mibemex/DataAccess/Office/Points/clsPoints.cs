/*
 * Reads, inserts and deletes rows of the Office database's Points table, one point per row, keyed
 * by the string PointID. Each method opens its own context through the shared clsOffice's
 * GetEntity(false) and disposes it in a using block, so no context or tracked entity outlives a
 * call. Rows come back either as single columns looked up by PointID or as clsPointsData objects
 * built through that class's explicit conversion from OfficeServer.Points, while AddNote goes the
 * other way through clsPointsData.CopyProperties. The single-value getters use First, so they
 * throw InvalidOperationException when no row has the given ID, whereas DeleteNote then does
 * nothing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Mibemex.DataAccess.Office.Pages;


namespace Mibemex.DataAccess.Office.Points
{
    public class clsPoints
    {
        /// <summary>
        /// Source of every database context; a constructor sets it once and every call on this
        /// instance shares it.
        /// </summary>
        private clsOffice cls_Office;

        public clsPoints(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Builds its own clsOffice when the caller has none to share.
        /// </summary>
        public clsPoints()
        {
            cls_Office = new clsOffice();
        }

        public bool SavePoints(List<clsPointsData> points, clsPagesData pages)
        {
            return true;
        }
        
        public bool SavePoint(clsPointsData data)
        {
            return true;
        }

        /// <summary>
        /// Inserts a new row holding a copy of all thirteen fields of PData, including its PointID.
        /// </summary>
        public void AddNote(clsPointsData PData)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.Points point = new OfficeServer.Points();

                // Because point is not null, CopyProperties skips its lookup by PointID and only
                // copies the fields; with the default isOfficeServer of true it treats point as an
                // OfficeServer.Points.
                clsPointsData.CopyProperties(PData
                                           , point
                                           , dc_Office);

                // CopyProperties does not attach the entity to the context, so it has to be added
                // here before SaveChanges writes the insert.
                dc_Office.Points.Add(point);

                dc_Office.SaveChanges();
            }
        }

        public void ChangeNote(string _ID, int _TypeID, int _ElementID)
        {

        }

        /// <summary>
        /// Deletes the row whose PointID equals _ID; an unknown ID leaves the database unchanged
        /// and raises no error.
        /// </summary>
        public void DeleteNote(string _ID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.Points p = dc_Office.Points.Where(n => n.PointID == _ID).FirstOrDefault();

                if (p != null)
                {
                    dc_Office.Points.Remove(p);
                    dc_Office.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns the PointIDs of all rows whose PageID matches _ImageID, or an empty array when
        /// none match; ToArray runs the query before the context is disposed.
        /// </summary>
        public string[] GetNoteIDs(string _ImageID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                return dc_Office.Points.Where(n => n.PageID == _ImageID).Select(n => n.PointID).ToArray<string>();
            }
        }

        public string GetNoteIDFromCurrent(Point _Current)
        {

            return "";
        }

        /// <summary>
        /// Fetches only the two start columns through an anonymous projection and throws
        /// InvalidOperationException when no row has _ID.
        /// </summary>
        public Point GetStartPoint(string _ID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                var _Point = dc_Office.Points.Where(p => p.PointID == _ID).Select(p => new { StartX = p.StartX,  StartY = p.StartY }).First();

                return new Point(_Point.StartX.ToInteger(), _Point.StartY.ToInteger());
            }
        }

        /// <summary>
        /// Same lookup as GetStartPoint, reading the two end columns instead.
        /// </summary>
        public Point GetEndPoint(string _ID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                var _Point = dc_Office.Points.Where(p => p.PointID == _ID).Select(p => new { EndX = p.EndX, EndY= p.EndY }).First();

                return new Point(_Point.EndX.ToInteger(), _Point.EndY.ToInteger());
            }
        }

        /// <summary>
        /// This getter and the two after it each read one column of the row with PointID _ID and
        /// throw like GetStartPoint when that row is missing.
        /// </summary>
        public int GetElementType(string _ID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                return dc_Office.Points.Where(e => e.PointID == _ID).Select(e => e.ElementTypeID).First().ToInteger();
            }
        }

        public int GetElementCategory(string _ID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                return dc_Office.Points.Where(e => e.PointID == _ID).Select(e => e.ElementCategoryID).First().ToInteger();
            }
        }

        public int GetElement(string _ID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                return dc_Office.Points.Where(e => e.PointID == _ID).Select(e => e.ElementID).First().ToInteger();
            }
        }

        /// <summary>
        /// Returns the Note column of the matching row and throws when no row matches.
        /// </summary>
        public string GetNote(string _ID)
        {
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                return dc_Office.Points.Where(e => e.PointID == _ID).Select(e => e.Note).First();
            }
        }

        public IEnumerable<clsPointsData> GetPoints()
        {
            // Select * from Points
            clsPointsData[] _PointArray;
            using (OfficeServer.efOffice dc_Office = cls_Office.GetEntity(false))
            {
                // The query is counted once to size the array and then enumerated a second time to
                // fill it, both while the context is still open.
                IQueryable<OfficeServer.Points> _query = ((IQueryable<OfficeServer.Points>)(from p in dc_Office.Points select p));

                int i = 0;
                _PointArray = new clsPointsData[_query.Count()];
                foreach (var _point in _query)
                {
                    _PointArray[i] = (clsPointsData)_point;
                    i++;
                }
            }
            return _PointArray.AsEnumerable<clsPointsData>();
        }

        /// <summary>
        /// This routine returns all Points from a page
        /// </summary>
        /// <param name="PageID">This PageID maps to a string(code29) instead of OfficePages.ID </param>
        /// <returns></returns>
        public List<clsPointsData> getPointsFromPage(string PageID)
        {
            List<clsPointsData> pd = new List<clsPointsData>();

            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Ordering by StartX and then StartY returns a page's points with the smaller
                // StartX first and, for equal StartX, the smaller StartY first; for example
                // (10,40), (10,50), (20,0).
                IQueryable<OfficeServer.Points> _Points = ((from p in ef_Office.Points where p.PageID == PageID orderby p.StartX, p.StartY select p));
                // Enumerating inside the using block runs the query before the context is
                // disposed; a page with no points gives an empty list.
                foreach (var _Point in _Points)
                {
                    pd.Add((clsPointsData)_Point);
                }
            }
            return pd;
        }

        /// <summary>
        /// This routine returns all Points from a document
        /// </summary>
        /// <param name="DocumentID">This DocumentID maps to a string(code29)</param>
        /// <returns></returns>
        public List<clsPointsData> getPointsFromDocument(string DocumentID)
        {
            List<clsPointsData> pd = new List<clsPointsData>();

            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // This query has no orderby, so the result keeps whatever order the database
                // returns.
                IQueryable<OfficeServer.Points> _Points = ((from p in ef_Office.Points where p.DocumentID == DocumentID select p));

                foreach (var _Point in _Points)
                {
                    pd.Add((clsPointsData)_Point);
                }
            }
            return pd;
        }

    }

}
