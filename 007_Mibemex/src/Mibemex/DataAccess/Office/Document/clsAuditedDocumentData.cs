using System;
using System.Collections.Generic;
using System.Linq;

using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Points;

namespace Mibemex.DataAccess.Office.Document
{
    /// <summary>
    /// The document being audited, the page shown and the reviewer's marker points, saved together
    /// by the document editor.
    /// </summary>
    public class clsAuditedDocumentData
    {
        public clsDocumentsData doc { get; set; }
        public clsPagesData pages { get; set; }
        public List<clsPointsData> points { get; set; }

        /// <summary>
        /// Set while the editor replays or takes back the document's points; the visit's element
        /// handlers then leave the points alone.
        /// </summary>
        public bool isLoading { get; set; }

        public clsAuditedDocumentData(clsDocumentsData doc, clsPagesData page, List<clsPointsData> points)
        {
            this.doc = doc;
            this.pages = page;
            this.points = points ?? new List<clsPointsData>();
        }

        public void addPoint(clsPointsData point)
        {
            points.Add(point);
        }

        public void removePoint(clsPointsData point)
        {
            points.RemoveAll(o => o.PointID == point.PointID);
        }

        /// <summary>
        /// Puts changed in the place of the point with original's PointID.
        /// </summary>
        public void replacePoint(clsPointsData original, clsPointsData changed)
        {
            int index = points.FindIndex(o => o.PointID == original.PointID);
            if (index >= 0)
            {
                points[index] = changed;
            }
            else
            {
                points.Add(changed);
            }
        }

        private IEnumerable<clsPointsData> PointsOf(interfaceArg e)
        {
            return points.Where(o => o.ElementTypeID == e.TypeID && o.ElementCategoryID == e.CatagoryID && o.ElementID == e.ElementID
                && (string.IsNullOrEmpty(e.otherGuid) || o.OtherGUID == e.otherGuid));
        }

        /// <summary>
        /// The element was unset on the visit: its marks go from the document.
        /// </summary>
        public void removeElement(interfaceArg e)
        {
            if (isLoading)
            {
                return;
            }
            List<clsPointsData> remove = PointsOf(e).ToList();
            points.RemoveAll(remove.Contains);
        }

        /// <summary>
        /// A counted decision element was lowered to count: marks beyond the first count (by
        /// ordinal) go from the document.
        /// </summary>
        public void removeDecisionManagement(interfaceArg e, int count)
        {
            RemoveBeyond(e, count);
        }

        /// <summary>
        /// The number of chronic diseases was lowered to count: marks beyond the first count go.
        /// </summary>
        public void removeNumChronicDisease(interfaceArg e, int count)
        {
            RemoveBeyond(e, count);
        }

        private void RemoveBeyond(interfaceArg e, int count)
        {
            if (isLoading)
            {
                return;
            }
            List<clsPointsData> remove = PointsOf(e).OrderBy(o => o.Ordinal).Skip(Math.Max(count, 0)).ToList();
            points.RemoveAll(remove.Contains);
        }
    }
}
