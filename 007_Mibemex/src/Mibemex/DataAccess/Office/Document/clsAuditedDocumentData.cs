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

        public clsAuditedDocumentData(clsDocumentsData doc, clsPagesData page, List<clsPointsData> points)
        {
            this.doc = doc;
            this.pages = page;
            this.points = points ?? new List<clsPointsData>();
        }
    }
}
