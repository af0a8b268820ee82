/*
 * Loads a stored document's pages and their annotation points into per-page PageGraphics objects
 * keyed by page number, and writes edited annotations back through the efOffice context. A caller
 * loads with one of the LoadDocument overloads, each of which first frees what the previous load
 * held. It then reads or edits pages through Pages, GetCurrentPage or GetFirstPage, and saves with
 * the parameterless SaveDocument, which either creates a new child document or replaces the points
 * of the current one, depending on ParentID. The page array, the page dictionary and the source
 * object are instance state shared by these methods, so one instance holds one loaded document at
 * a time. WriteReportData renders the loaded pages and their superscript legend into an XML-style
 * string.
 */
using Mibemex.DataAccess.Office.Audit_Trail;
using AuditTrail = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Points;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Patient;

namespace Mibemex.DataAccess.Office.Documents
{
    /// <summary>
    /// Each LoadDocument call replaces whatever the instance held before, so keep one instance per
    /// open document.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// One-based key into dictPages, read by GetCurrentPage; no method in this class changes
        /// it.
        /// </summary>
        public int CurrentPage = 1;
        int int_TotalPages;
        /// <summary>
        /// Keyed by PageNumber. Releasing the document clears the dictionary, and loading assigns by key.
        /// </summary>
        public Dictionary<int, Mibemex.DataAccess.Office.Pages.PageGraphics> dictPages;
        clsOffice cls_Office;
        Mibemex.DataAccess.Office.Document.clsDocuments cls_Documents;
        /// <summary>
        /// The array last returned by LoadDocument, kept so that ReleaseDocumentResources can
        /// dispose each page before the next load.
        /// </summary>
        PageGraphics[] CurrentPages;
        /// <summary>
        /// Source of the last load: a clsDocumentsData, a clsAuditedDocumentData, or the entity
        /// found by the ID overload. ReleaseDocumentResources checks its type to decide how to free
        /// images.
        /// </summary>
        object CurrentDocument;
        /// <summary>
        /// The same clsOffice instance is handed to clsDocuments, so this class and the delegated
        /// methods use the same context factory.
        /// </summary>
        public Document()
        {
            dictPages = new Dictionary<int, PageGraphics>();
            cls_Office = new clsOffice();
            cls_Documents = new Mibemex.DataAccess.Office.Document.clsDocuments(cls_Office);
        }
        
        public string ID { get; set; }
        public string Name { get; set; }
        public string ParentID { get; set; }
        public Patients PatientInformation { get; set; }
        public DateTime VisitDate { get; set; }
        public string ProviderID { get; set; }
        /// <summary>
        /// Eagerly includes the pages and their points, and casts to clsDocumentsData before the
        /// context is disposed. Returns null when no document has this ID.
        /// </summary>
        public clsDocumentsData getDocument(string _DocumentID)
        {
            clsDocumentsData doc_Return = null;
            using (efOffice office = cls_Office.GetEntity(false))
            {
                var document = office.Documents.Include("Pages").Include("Pages.Points").Where(d => d.DocumentID == _DocumentID).FirstOrDefault();
                if (document == null)
                {
                    return null;
                }
                doc_Return = (clsDocumentsData)document;
            }
            return doc_Return;
        }
        /// <summary>
        /// Same as the single-argument overload, but the OfficeID must also match, so a document ID
        /// belonging to another office yields null.
        /// </summary>
        public clsDocumentsData getDocument(string _DocumentID, string officeID)
        {
            clsDocumentsData doc_Return = null;
            using (efOffice office = cls_Office.GetEntity(false))
            {
                var document = office.Documents.Include("Pages").Include("Pages.Points").Where(d => d.DocumentID == _DocumentID).Where(d => d.OfficeID == officeID).FirstOrDefault();
                if (document == null)
                {
                    return null;
                }
                doc_Return = (clsDocumentsData)document;
            }
            return doc_Return;
        }

        /// <summary>
        /// Pages are not included here, and only documents with a non-null DocumentParentID
        /// qualify. The first branch of the parameterless SaveDocument creates rows of exactly that
        /// kind.
        /// </summary>
        public clsDocumentsData getAuditedDocument(string _DocumentID, string officeID)
        {
            clsDocumentsData doc_Return = null;
            using (efOffice office = cls_Office.GetEntity(false))
            {
                var document = office.Documents.Where(d => d.DocumentID == _DocumentID).Where(d => d.OfficeID == officeID).Where(d => d.DocumentParentID != null).FirstOrDefault();
                if (document == null)
                {
                    return null;
                }
                doc_Return = (clsDocumentsData)document;
            }
            return doc_Return;
        }
        /// <summary>
        /// Disposes the pages of the last load, empties the dictionary, and asks the source object
        /// to release its images. GC.Collect runs only when no source object was held. A second
        /// call finds both fields null, so it only clears the dictionary and collects.
        /// </summary>
        public void ReleaseDocumentResources()
        {
            if (CurrentPages != null)
            {
                foreach (var item in CurrentPages)
                {
                    item.Dispose();
                }
                CurrentPages = null;
            }
            dictPages.Clear();
            if (CurrentDocument != null)
            {
                // Audited data wraps its clsDocumentsData in doc, which may be null, so that case
                // is checked separately.
                if (CurrentDocument is clsAuditedDocumentData)
                {
                    var doc = ((clsAuditedDocumentData)CurrentDocument).doc;
                    if (doc != null)
                    {
                        doc.ReleaseImages();
                    }
                }
                else if (CurrentDocument is clsDocumentsData)
                {
                    ((clsDocumentsData)CurrentDocument).ReleaseImages();
                }
                CurrentDocument = null;
            }
            else
            {
                GC.Collect();
            }
        }
        /// <summary>
        /// Builds one Notes object per page from that page's own points, attaches the page image,
        /// and stores the result by PageNumber. The returned array is in ascending page order:
        /// pages stored as 2 then 1 come back as [page 1, page 2], under keys 1 and 2.
        /// </summary>
        public PageGraphics[] LoadDocument(clsDocumentsData data)
        {
            ReleaseDocumentResources();
            // Assigned after the release call, because the release sets CurrentDocument to null.
            CurrentDocument = data;
            PageGraphics[] ary_result = null;
            List<PageGraphics> lst_Result = new List<PageGraphics>();
            ID = data.DocumentID;
            ParentID = data.DocumentParentID;
            Name = data.DocumentName.ToString();
            foreach (var page in data.Pages.OrderBy(p => p.PageNumber))
            {
                var points = page.Points;
                Notes n = new Notes(page.PageID);
                foreach (var point in points)
                {
                    // Each point's start and end coordinates become two Point values, and each
                    // note is tied to the page's ImageID.
                    n.AddNote(page.ImageID, new Point(point.StartX, point.StartY), new Point(point.EndX, point.EndY), point.ElementID, point.ElementTypeID, point.ElementCategoryID, point.Note, point.DocumentID, point.OtherGUID, point.PointID, point.Ordinal);
                }
                PageGraphics pageGraphics = new PageGraphics();
                pageGraphics.ID = page.PageID;
                pageGraphics.ImageID = page.ImageID;
                // The image is assigned as is, with no decoding step, unlike the ID overload,
                // which builds a Bitmap from bytes.
                pageGraphics.PageImage = page.Image.PhysicalImage;
                pageGraphics.PageNotes = n;
                // Called after both PageImage and PageNotes are assigned, the same order used in
                // every load path.
                pageGraphics.CreateGraphics();
                // The indexer overwrites on a repeated PageNumber while the list keeps both
                // objects, so the returned array can then be longer than TotalPages.
                dictPages[page.PageNumber] = pageGraphics;
                lst_Result.Add(pageGraphics);
            }
            int_TotalPages = dictPages.Count;
            ary_result = lst_Result.ToArray();
            CurrentPages = ary_result;
            return ary_result;
        }
        /// <summary>
        /// The pages come from data.doc, but the notes come from the audited record's own points
        /// list, filtered by PageID, rather than from page.Points.
        /// </summary>
        public PageGraphics[] LoadDocument(clsAuditedDocumentData data)
        {
            ReleaseDocumentResources();
            CurrentDocument = data;
            PageGraphics[] ary_result = null;
            List<PageGraphics> lst_Result = new List<PageGraphics>();
            ID = data.doc.DocumentID;
            ParentID = data.doc.DocumentParentID;
            Name = data.doc.DocumentName;
            foreach (var page in data.doc.Pages.OrderBy(p => p.PageNumber))
            {
                string attribute = page.PageID;
                // The query is deferred and captures attribute. It is enumerated by the loop just
                // below, before attribute is reassigned to the ImageID, so the filter compares
                // against the PageID.
                var points = from o in data.points
                             where o.PageID == attribute
                             select o;

                Notes n = new Notes(page.PageID);
                foreach (var point in points)
                {
                    n.AddNote(page.ImageID, new Point(point.StartX, point.StartY), new Point(point.EndX, point.EndY), point.ElementID, point.ElementTypeID, point.ElementCategoryID, point.Note, point.DocumentID, point.OtherGUID, point.PointID, point.Ordinal);
                }
                PageGraphics pageGraphics = new PageGraphics();
                pageGraphics.ID = page.PageID;
                pageGraphics.ImageID = page.ImageID;
                attribute = page.ImageID;
                pageGraphics.PageImage = page.Image.PhysicalImage;
                pageGraphics.PageNotes = n;
                pageGraphics.CreateGraphics();
                dictPages[page.PageNumber] = pageGraphics;
                lst_Result.Add(pageGraphics);
            }
            int_TotalPages = dictPages.Count;
            ary_result = lst_Result.ToArray();
            CurrentPages = ary_result;
            return ary_result;
        }
        /// <summary>
        /// Queries by ID with pages, points and images included. If no document matches,
        /// CurrentDocument stays null, the dictionary stays empty and an empty array is returned.
        /// </summary>
        public PageGraphics[] LoadDocument(string _DocumentID)
        {
            ReleaseDocumentResources();
            PageGraphics[] ary_result = null;
            List<PageGraphics> lst_Result = new List<PageGraphics>();
            using (efOffice office = cls_Office.GetEntity(false))
            {
                var document = office.Documents.Include("Pages").Include("Pages.Points").Include("Pages.Images").Where(d => d.DocumentID == _DocumentID).FirstOrDefault();
                if (document != null)
                {
                    CurrentDocument = document;
                    ID = document.DocumentID;
                    ParentID = document.DocumentParentID;
                    Name = document.DocumentName;
                    var pages = from p in document.Pages
                                orderby p.PageNumber
                                select p;
                    if (pages != null)
                    {
                        foreach (var page in pages)
                        {
                            var points = page.Points;
                            Notes n = new Notes(page.PageID);
                            foreach (var point in points)
                            {
                                n.AddNote(page.ImageID, new Point(point.StartX, point.StartY), new Point(point.EndX, point.EndY), point.ElementID, point.ElementTypeID, point.ElementCategoryID, point.Note, point.DocumentID, point.OtherGUID, point.PointID, point.Ordinal);
                            }
                            PageGraphics pageGraphics = new PageGraphics();
                            pageGraphics.ID = page.PageID;
                            pageGraphics.ImageID = page.ImageID;
                            // When a page has no image bytes, its PageImage is left unassigned,
                            // but notes and graphics are still created.
                            byte[] data = page.Images.PhysicalImage;
                            if (data != null)
                            {
                                byte[] ImgData = DataConversion.ToBytes(data);
                                MemoryStream ms = new MemoryStream(ImgData, 0, ImgData.Length);
                                Bitmap myImage = new Bitmap(ms);
                                // Both the decoded bitmap and its copy are set to 96 DPI.
                                myImage.SetResolution(96F, 96F);
                                // The copy is what the page keeps, so the source bitmap and the
                                // stream can be disposed right away.
                                Bitmap pageImage = new Bitmap(myImage);
                                pageImage.SetResolution(96F, 96F);
                                pageGraphics.PageImage = pageImage;
                                myImage.Dispose();
                                ms.Dispose();
                            }
                            pageGraphics.PageNotes = n;
                            pageGraphics.CreateGraphics();
                            dictPages[page.PageNumber] = pageGraphics;
                            lst_Result.Add(pageGraphics);
                        }
                    }
                }
                // Computed inside the using block after the loop, so for a missing document this
                // is 0.
                int_TotalPages = dictPages.Count;
                ary_result = lst_Result.ToArray();
            }
            CurrentPages = ary_result;
            return ary_result;
        }
        /// <summary>
        /// Upserts only the document row; pages and points are not touched. An existing row gets
        /// Revision incremented and a new RevisionDate, while a new row keeps the entity defaults
        /// for both. It returns true or lets a SaveChanges exception propagate.
        /// </summary>
        public bool SaveDocument(clsDocumentsData data)
        {
            using (efOffice office = cls_Office.GetEntity(false))
            {
                OfficeServer.Documents doc;
                var document = office.Documents.Where(o => o.DocumentID == data.DocumentID).FirstOrDefault();
                if (document == null)
                {
                    doc = new OfficeServer.Documents();
                }
                else
                {
                    doc = document;
                    doc.Revision += 1;
                    doc.RevisionDate = AuditTrail.GetTimeStamp();
                }
                doc.DocumentID = data.DocumentID;
                doc.DocumentName = data.DocumentName;
                doc.DocumentParentID = data.DocumentParentID;
                doc.OfficeID = data.OfficeID;
                doc.Visible = data.Visible;
                doc.VisitID = data.VisitID;
                if (document == null)
                {
                    office.Documents.Add(doc);
                }
                office.SaveChanges();
            }
            return true;
        }
        /// <summary>
        /// Persists the in-memory notes. When ParentID is empty, it creates a new child document
        /// whose parent is the current ID, with new page and point IDs, and returns the new ID.
        /// Otherwise it updates or creates the row for ID, rewrites that document's points in
        /// place, and returns ID.
        /// </summary>
        public string SaveDocument()
        {
            if (ParentID == "" || ParentID == null)
            {
                using (efOffice office = cls_Office.GetEntity(false))
                {
                    // The "N" format gives 32 hex digits with no hyphens; page and point IDs below
                    // use the same form.
                    string documentID = Guid.NewGuid().ToString("N");
                    var doc = new OfficeServer.Documents();
                    doc.DocumentID = documentID;
                    doc.OfficeID = MibemexVariables.GetData<string>("OfficeID");
                    doc.DocumentName = Name;
                    // The new row's parent is the document that was loaded, which is how
                    // getAuditedDocument later recognises it.
                    doc.DocumentParentID = ID;
                    doc.Revision = 1;
                    doc.RevisionDate = AuditTrail.GetTimeStamp();
                    doc.Visible = true;
                    doc.VisitID = "";
                    office.Documents.Add(doc);
                    string officeID = MibemexVariables.GetData<string>("OfficeID");
                    // Walks keys 1 to Count, so the dictionary must hold exactly those keys, or
                    // the indexer throws KeyNotFoundException. With three pages keyed 1, 2 and 3,
                    // the new document gets pages 1, 2 and 3.
                    for (int PageNum = 1; PageNum <= dictPages.Count; PageNum++)
                    {
                        var page = new OfficeServer.Pages();
                        page.DocumentID = documentID;
                        Mibemex.DataAccess.Office.Pages.PageGraphics cls_Page = dictPages[PageNum];
                        string pageID = Guid.NewGuid().ToString("N");
                        page.PageID = pageID;
                        page.PageNumber = PageNum;
                        // The new page refers to the same ImageID, so image rows are shared with
                        // the source document, not duplicated.
                        page.ImageID = cls_Page.ImageID;
                        foreach (var item in cls_Page.PageNotes.GetPoints())
                        {
                            // The note rectangle's edges become the stored start and end. A
                            // rectangle at (10, 20) of size 30 by 40 is saved as StartX 10, StartY
                            // 20, EndX 40, EndY 60.
                            int x1 = item.rectangle.Left;
                            int y1 = item.rectangle.Top;
                            int x2 = item.rectangle.Right;
                            int y2 = item.rectangle.Bottom;
                            int typeID = item.point.ElementTypeID;
                            int catID = item.point.ElementCategoryID;
                            int elementID = item.point.ElementID;
                            string note = item.point.Note;
                            string otherID = item.point.OtherGUID;
                            int ordinal = item.point.Ordinal;
                            OfficeServer.Points pnt = new OfficeServer.Points()
                            {
                                PointID = Guid.NewGuid().ToString("N"),
                                PageID = pageID,
                                StartX = x1,
                                StartY = y1,
                                EndX = x2,
                                EndY = y2,
                                ElementTypeID = typeID,
                                ElementCategoryID = catID,
                                ElementID = elementID,
                                Note = note,
                                OtherGUID = otherID,
                                Ordinal = ordinal,
                                DocumentID = documentID,
                            };
                            // The point is added both to the context set and to the page's
                            // navigation collection before the page itself is added.
                            office.Points.Add(pnt);
                            page.Points.Add(pnt);
                        }
                        office.Pages.Add(page);
                    }
                    office.SaveChanges();
                    // ID and ParentID on this instance are not updated, so calling this again on
                    // the same instance creates another child document.
                    return documentID;
                }
            }
            else
            {
                using (efOffice office = cls_Office.GetEntity(false))
                {
                    // An existing row is renamed, its Revision is incremented and its RevisionDate
                    // is stamped. VisitID changes only when the session holds a VisitID. A missing
                    // row is created under ID with the current ParentID.
                    var document = office.Documents.Where(d => d.DocumentID == ID).FirstOrDefault();
                    if (document != null)
                    {
                        document.DocumentName = Name;
                        document.Revision += 1;
                        document.RevisionDate = AuditTrail.GetTimeStamp();
                        if (MibemexVariables.DataExists("VisitID"))
                        {
                            document.VisitID = MibemexVariables.GetData<string>("VisitID");
                        }
                    }
                    else
                    {
                        var doc = new OfficeServer.Documents();
                        doc.DocumentID = ID;
                        doc.OfficeID = MibemexVariables.GetData<string>("OfficeID");
                        doc.DocumentName = Name;
                        doc.DocumentParentID = ParentID;
                        doc.Revision = 1;
                        doc.RevisionDate = AuditTrail.GetTimeStamp();
                        doc.Visible = true;
                        doc.VisitID = "";
                        office.Documents.Add(doc);
                    }
                    string officeID = MibemexVariables.GetData<string>("OfficeID");
                    // For each loaded page, every stored point with that PageID is removed and the
                    // current notes are inserted, so the saved points mirror the in-memory notes.
                    // Point IDs are regenerated on every save. Page rows themselves are neither
                    // inserted nor changed in this branch.
                    foreach (var cls_Page in dictPages.Values)
                    {
                        var Points = from p in office.Points
                                     where p.PageID == cls_Page.ID
                                     select p;
                        foreach (var item in Points)
                        {
                            office.Points.Remove(item);
                        }
                        foreach (var item in cls_Page.PageNotes.GetPoints())
                        {
                            int x1 = item.rectangle.Left;
                            int y1 = item.rectangle.Top;
                            int x2 = item.rectangle.Right;
                            int y2 = item.rectangle.Bottom;
                            int typeID = item.point.ElementTypeID;
                            int catID = item.point.ElementCategoryID;
                            int elementID = item.point.ElementID;
                            string note = item.point.Note;
                            string otherID = item.point.OtherGUID;
                            int ordinal = item.point.Ordinal;
                            OfficeServer.Points pnt = new OfficeServer.Points()
                            {
                                PageID = cls_Page.ID,
                                PointID = Guid.NewGuid().ToString("N"),
                                StartX = x1,
                                StartY = y1,
                                EndX = x2,
                                EndY = y2,
                                ElementTypeID = typeID,
                                ElementCategoryID = catID,
                                ElementID = elementID,
                                Note = note,
                                OtherGUID = otherID,
                                Ordinal = ordinal,
                                DocumentID = ID,
                            };
                            office.Points.Add(pnt);
                        }
                    }
                    office.SaveChanges();
                    // Returns the existing ID; unlike the other branch, no new document ID is
                    // generated.
                    return ID;
                }
            }
        }
        /// <summary>
        /// These four methods forward to clsDocuments, which shares this instance's clsOffice. They
        /// do not change the loaded pages or dictPages.
        /// </summary>
        public void AddDocument(clsDocumentsData doc)
        {
            cls_Documents.AddDocument(doc);
        }
        public void DeleteDocument(string documentID)
        {
            cls_Documents.DeleteDocument(documentID);
        }
        public void DeleteAuditedDocument(string documentID)
        {
            cls_Documents.DeleteAuditedDocument(documentID);
        }
        public void UpdateDocument(clsDocumentsData doc)
        {
            cls_Documents.UpdateDocument(doc);
        }
        /// <summary>
        /// Counts the dictionary entries. The null check covers the public dictPages field being
        /// set to null from outside.
        /// </summary>
        public int TotalPages
        {
            get
            {
                if (dictPages != null)
                {
                    return dictPages.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy, so edits callers make to its pages are what
        /// SaveDocument writes.
        /// </summary>
        public Dictionary<int, Mibemex.DataAccess.Office.Pages.PageGraphics> Pages
        {
            get
            {
                return dictPages;
            }
        }
        /// <summary>
        /// Sums GetNoteCount over keys 1 to Count, so it has the same requirement as saving: the
        /// keys must be exactly 1 to Count, or the indexer throws.
        /// </summary>
        public int numNotes
        {
            get
            {
                if (dictPages != null)
                {
                    int int_Result = 0;
                    for (int i = 1; i <= dictPages.Count; i++)
                    {
                        Mibemex.DataAccess.Office.Pages.PageGraphics cls_Page = dictPages[i];
                        int_Result += cls_Page.GetNoteCount();
                    }
                    return int_Result;
                }
                return 0;
            }
        }
        /// <summary>
        /// Each read runs a new query for the non-archived providers of the session's OfficeID. The
        /// results are copied into a list before the context is disposed.
        /// </summary>
        public List<ProvidersAttending> AttendingProviders
        {
            get
            {
                using (efOffice office = cls_Office.GetEntity(false))
                {
                    string officeID = MibemexVariables.GetData<string>("OfficeID");
                    var providers = from p in office.ProvidersAttending
                                    where p.OfficeID == officeID && p.Archive == false
                                    select p;
                    List<ProvidersAttending> lst_Result = new List<ProvidersAttending>();
                    foreach (var item in providers)
                    {
                        lst_Result.Add(item);
                    }
                    return lst_Result;
                }
            }
        }
        /// <summary>
        /// Searches the installed image encoders linearly for an exact MimeType match, and returns
        /// null when none matches.
        /// </summary>
        public static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
        /// <summary>
        /// Renders each page, in order 1 to TotalPages, with its superscripts drawn, encodes it as
        /// a quality-90 JPEG in base64, and collects each page's superscript rows. It then writes
        /// office, patient and visit fields, the note rows and the page rows into one string and
        /// returns it. Page keys must run 1 to TotalPages.
        /// </summary>
        public string WriteReportData(string _OfficeID, string _PatientID, string _PatientName, string _Status, string _Gender, string _DOB, string _ProviderName, string _DocumentName, string _VisitDate, iLoginUser user)
        {
            DataTable dt_pages = new DataTable();
            dt_pages.Columns.Add(new DataColumn("Page_ID", typeof(string)));
            dt_pages.Columns.Add(new DataColumn("Page", typeof(string)));
            DataTable dt_superscript = new DataTable();
            dt_superscript.Columns.Add(new DataColumn("Page_ID", typeof(string)));
            dt_superscript.Columns.Add(new DataColumn("Superscript_Number", typeof(int)));
            dt_superscript.Columns.Add(new DataColumn("Description", typeof(string)));
            dt_superscript.Columns.Add(new DataColumn("TypeID", typeof(string)));
            List<string> lst_MarkedSuperscripts = new List<string>();
            for (int i = 1; i <= this.TotalPages; i++)
            {
                PageGraphics pg_CurrentPage = dictPages[i];
                // The same list is passed to each page's DrawSubscripts in turn, so whatever one
                // page adds to it is present when the next page draws.
                var bmp = new Bitmap(pg_CurrentPage.DrawSubscripts(lst_MarkedSuperscripts));
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
                // Quality is on the 0 to 100 scale of the JPEG encoder.
                myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, myImageCodecInfo, myEncoderParameters);

                DataRow dr = dt_pages.NewRow();
                dr["Page_ID"] = pg_CurrentPage.ID;
                dr["Page"] = Convert.ToBase64String(ms.ToArray());

                dt_pages.Rows.Add(dr);
                foreach (DataRow item in pg_CurrentPage.GetSuperscriptTable().Rows)
                {
                    dr = dt_superscript.NewRow();
                    dr["Page_ID"] = item["Page_ID"];
                    dr["Superscript_Number"] = item["Superscript_Number"];
                    dr["Description"] = item["Description"];
                    dr["TypeID"] = item["TypeID"];
                    dt_superscript.Rows.Add(dr);
                }
            }
            dt_pages.TableName = "Pages";
            dt_superscript.TableName = "Superscript";
            // Counts the rendered pages plus one legend page, or two legend pages when there are
            // more than 45 superscript rows. Three pages with 50 rows give 5; three pages with 45
            // rows give 4.
            int TotalPages = dt_pages.Rows.Count + (dt_superscript.Rows.Count > 45 ? 2 : 1);
            MemoryStream strm = new MemoryStream();
            StreamWriter wrtr = new StreamWriter(strm);
            wrtr.Write("<table>");
            wrtr.Write("<Header>");
            using (efOffice office = cls_Office.GetEntity(false))
            {
                // Office fields are written only when the office row exists; otherwise Header is
                // empty. The OfficeID written comes from the session variable, not from _OfficeID.
                var clinic = office.Offices.Where(o => o.OfficeID == _OfficeID).FirstOrDefault();
                if (clinic != null)
                {
                    wrtr.Write("<OfficeID><![CDATA[" + System.Security.SecurityElement.Escape(MibemexVariables.GetData<string>("OfficeID")) + "]]></OfficeID>");
                    wrtr.Write("<OfficeName><![CDATA[" + System.Security.SecurityElement.Escape(clinic.Name) + "]]></OfficeName>");
                    wrtr.Write("<OfficeAddress><![CDATA[" + System.Security.SecurityElement.Escape(clinic.Address) + "]]></OfficeAddress>");
                    wrtr.Write("<OfficeCity><![CDATA[" + System.Security.SecurityElement.Escape(clinic.City) + "]]></OfficeCity>");
                    wrtr.Write("<OfficeState><![CDATA[" + System.Security.SecurityElement.Escape(clinic.State) + "]]></OfficeState>");
                    wrtr.Write("<OfficeZip><![CDATA[" + System.Security.SecurityElement.Escape(clinic.Zip) + "]]></OfficeZip>");
                    wrtr.Write("<OfficePhone><![CDATA[" + System.Security.SecurityElement.Escape(clinic.Phone) + "]]></OfficePhone>");
                    wrtr.Write("<OfficeFax><![CDATA[" + System.Security.SecurityElement.Escape(clinic.Fax) + "]]></OfficeFax>");
                    wrtr.Write("<Auditor><![CDATA[" + user.UserName + "]]></Auditor>");
                }
            }
            wrtr.Write("</Header>");
            wrtr.Write("<DocumentName>" + System.Security.SecurityElement.Escape(_DocumentName) + "</DocumentName>");
            wrtr.Write("<numPages>" + TotalPages.ToString() + "</numPages>");
            wrtr.Write("<patID>" + System.Security.SecurityElement.Escape(_PatientID) + "</patID>");
            // A patient name of exactly ", " is written as empty.
            wrtr.Write("<patName>" + (_PatientName == ", " ? "" : System.Security.SecurityElement.Escape(_PatientName)) + "</patName>");
            wrtr.Write("<stat>" + _Status + "</stat>");
            wrtr.Write("<gender>" + _Gender + "</gender>");
            // A date of birth whose trimmed text starts with "/" is written as empty. For example,
            // " / /" becomes empty, while "01/02/1990" is kept.
            wrtr.Write("<DOB>" + (_DOB.Trim().IndexOf("/") == 0 ? "" : _DOB) + "</DOB>");
            wrtr.Write("<provName>" + System.Security.SecurityElement.Escape(_ProviderName) + "</provName>");
            wrtr.Write("<visitDate>" + _VisitDate + "</visitDate>");
            wrtr.Write("<notes>");
            List<string> procString = new List<string>();
            // Note rows follow dt_superscript order: page by page, and within a page in the order
            // of that page's superscript table.
            for (int i = 0; i < dt_superscript.Rows.Count; i++)
            {
                procString.Add("<row><num>" + dt_superscript.Rows[i]["Superscript_Number"].ToString() + "</num><descript><![CDATA[" + dt_superscript.Rows[i]["Description"].ToString() + "]]></descript><typeID>" + dt_superscript.Rows[i]["TypeID"].ToString() + "</typeID></row>");
            }
            string strProcString = string.Join(",", procString.ToArray());
            wrtr.Write(strProcString + "</notes>");

            wrtr.Write("<pages>");
            procString = new List<string>();
            for (int i = 0; i < dt_pages.Rows.Count; i++)
            {
                procString.Add("<row><Page_ID>" + dt_pages.Rows[i]["Page_ID"].ToString() + "</Page_ID><Page>" + dt_pages.Rows[i]["Page"].ToString() + "</Page></row>");
            }
            strProcString = string.Join(",", procString.ToArray());
            wrtr.Write(strProcString);
            wrtr.Write("</pages>");
            wrtr.Write("</table>");
            // The writer is flushed before ToArray so buffered text reaches the stream. The bytes
            // are decoded as UTF-8, which matches StreamWriter's default encoding.
            wrtr.Flush();
            strm.Flush();
            strm.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] strmArray = strm.ToArray();
            return System.Text.Encoding.UTF8.GetString(strmArray);
        }
        public void ExportToWord()
        {
        }
        /// <summary>
        /// Throws KeyNotFoundException when there is no page 1, for example before any load or
        /// after a load of a missing document.
        /// </summary>
        public PageGraphics GetFirstPage()
        {
            return dictPages[1];
        }
        /// <summary>
        /// Re-keys the same PageGraphics objects by page ID in a new dictionary. Add throws
        /// ArgumentException if two pages share an ID.
        /// </summary>
        public Dictionary<string, PageGraphics> getPages()
        {
            Dictionary<string, PageGraphics> dict_Return = new Dictionary<string, PageGraphics>();
            foreach (var item in dictPages.Values)
            {
                dict_Return.Add(item.ID, item);
            }
            return dict_Return;
        }
        /// <summary>
        /// Returns null when nothing is loaded, and throws KeyNotFoundException when CurrentPage is
        /// not a key.
        /// </summary>
        public PageGraphics GetCurrentPage()
        {
            if (dictPages != null && dictPages.Count > 0)
            {
                return dictPages[CurrentPage];
            }
            return null;
        }
        /// <summary>
        /// Loads all patients of the session's office into memory before keying them by PatientID.
        /// ToDictionary throws ArgumentException on a repeated PatientID.
        /// </summary>
        public Dictionary<string, Patients> GetPatients()
        {
            string officeID = MibemexVariables.GetData<string>("OfficeID");
            using (efOffice office = cls_Office.GetEntity(false))
            {
                return (from p in office.Patients.Where(p => p.OfficeID == officeID).ToList() select p).ToDictionary(k => k.PatientID);
            }
        }
    }
}
