/*
 * Loads, imports, hides and lists office documents through Entity Framework contexts, and builds
 * the document editor's element tree. Each data method asks cls_Office for a fresh efOffice
 * context inside a using block, runs its query or update, and converts the entities to
 * clsDocumentsData before the context is disposed, so no context is held between calls. A document
 * with no DocumentParentID is treated as an original, and one with a parent is treated as audited.
 * Hide and Show flip Visible and restamp RevisionDate instead of removing rows. Open turns files
 * into new documents whose pages are stored as JPEG images, and the DataTable helpers filter the
 * tables built by the list methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Mibemex.DataAccess.Office.Document;
using OfficeServer;
using Mibemex.DataAccess.Office.Points;

namespace Mibemex.DataAccess.Office.Documents
{
    public class Documents
    {
        #region "Local Variables"

        /// <summary>
        /// Factory for efOffice contexts. Every method that touches office data calls GetEntity on
        /// it and disposes that context itself before returning.
        /// </summary>
        clsOffice cls_Office;
        /// <summary>
        /// Factory for the provided-data context. Only GetDocumentEditorMenu reads it, to list
        /// element types, history screens, history types, decision types and decision elements.
        /// </summary>
        Mibemex.DataAccess.Provided.clsProvided cls_provided;

        #endregion

        /// <summary>
        /// Both factories are created once per instance and serve every later call. The contexts
        /// they hand out live only for a single method call.
        /// </summary>
        public Documents()
        {
            cls_Office = new clsOffice();
            cls_provided = new Mibemex.DataAccess.Provided.clsProvided();
        }

        #region "Public Methods"

        /// <summary>
        /// Description:    This function returns a list of Original documents corresponding to the
        ///                 specified Office_ID.  The Original flag is set to true (or 1);
        /// Date:           01-09-2012
        /// </summary>
        /// <param name="str_OfficeID">The OfficeID used to retrieve the list from</param>
        /// <returns>Returns a list of original documents corresponding to an office ID</returns>
        public List<clsDocumentsData> GetOriginalDocuments(string str_OfficeID)
        {
            // Returns the office's visible, parentless documents sorted by name. The Include calls
            // load each document's pages and their points in the same query. The conversion to
            // clsDocumentsData runs inside the using block, while the context is still open. An
            // office with no matching rows yields an empty list, not null.
            List<clsDocumentsData> lir_Documents = new List<clsDocumentsData>();

            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                foreach (OfficeServer.Documents qry_Document in ef_Office.Documents.Include("Pages").Include("Pages.Points")
                                                    .Where(d => d.OfficeID == str_OfficeID && d.DocumentParentID == null && d.Visible == true)
                                                    .OrderBy(d => d.DocumentName).ToList())
                {
                    lir_Documents.Add((clsDocumentsData)qry_Document);
                }
            }

            return lir_Documents;
        }

        /// <summary>
        /// Same filter as the overload above, plus a RevisionDate cut-off. A null date turns the
        /// test off; otherwise only documents stamped strictly later are kept. For example, with a
        /// cut-off of 10:00, a document stamped at exactly 10:00 is left out and one at 10:01 is
        /// returned. This query has no OrderBy, so rows come back in whatever order the database
        /// gives.
        /// </summary>
        public List<clsDocumentsData> GetOriginalDocuments(string str_OfficeID, DateTime? RevisionDate)
        {
            List<clsDocumentsData> lir_Documents = new List<clsDocumentsData>();

            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                foreach (OfficeServer.Documents qry_Document in ef_Office.Documents.Include("Pages").Include("Pages.Points")
                                                    .Where(d => d.OfficeID == str_OfficeID && d.DocumentParentID == null && d.Visible == true 
                                                            && (RevisionDate == null || d.RevisionDate > RevisionDate)).ToList())
                {
                    lir_Documents.Add((clsDocumentsData)qry_Document);
                }
            }

            return lir_Documents;
        }

        /// <summary>
        /// Description:    This function returns a list of Audited documents corresponding to the
        ///                 specified Office_ID.  The Audited flag is set to false (or 0); 
        /// Date:           01-09-2012
        /// </summary>
        /// <param name="str_OfficeID"></param>
        /// <returns></returns>
        public List<clsDocumentsData> GetAuditedDocuments(string str_OfficeID, string currentDocumentID, bool notOkIfUsedInVisits = true,List<string> forbiddenAuditedDocIDs = null)
        {
            // Lists the office's visible audited documents (those with a DocumentParentID), sorted
            // by name. When notOkIfUsedInVisits is true, a document is dropped if any VisitMaster
            // or VisitAuditPrep row names it as AuditedDocumentID. When it is false, both '||
            // !notOkIfUsedInVisits' terms are true and the visit check is skipped.
            List<clsDocumentsData> lir_Documents = new List<clsDocumentsData>();

            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                // A null forbidden list is replaced with an empty one, which forbids nothing, so
                // the Contains test in the query has a list to work with.
                if (forbiddenAuditedDocIDs == null)
                {
                    forbiddenAuditedDocIDs = new List<string>();
                }

                // Because && binds tighter than ||, the last clause reads as 'not forbidden, or it
                // is the current document and that ID is non-empty'. Worked example: with
                // forbiddenAuditedDocIDs = [A, B] and currentDocumentID = A, A is kept and B is
                // dropped. With currentDocumentID = "" both are dropped.
                foreach (OfficeServer.Documents qry_Document in ef_Office.Documents.Include("Pages").Include("Pages.Points").Where(d => d.OfficeID == str_OfficeID && 
                                                                                                 d.DocumentParentID != null && //audited
                                                                                                 
                                                                                                 ((!ef_Office.VisitMaster.Any(o => o.AuditedDocumentID== d.DocumentID) || !notOkIfUsedInVisits) &&
                                                                                                  (!ef_Office.VisitAuditPrep.Any(o => o.AuditedDocumentID == d.DocumentID) || !notOkIfUsedInVisits)) &&
                                                                                                                                                                                    
                                                                                                 d.Visible == true &&

                                                                                                 (!forbiddenAuditedDocIDs.Contains(d.DocumentID) || d.DocumentID == currentDocumentID && currentDocumentID != "")).OrderBy(d => d.DocumentName).ToList())                                                                     
                {
                        lir_Documents.Add((clsDocumentsData)qry_Document);
                }
            }

            return lir_Documents;
        }

        /// <summary>
        /// Audited-document query with the same RevisionDate cut-off as the original-document
        /// overload: null means no date filter, otherwise only rows with a strictly later
        /// RevisionDate are kept. Instead of one query, it chooses between two queries depending on
        /// notOkIfUsedInVisits.
        /// </summary>
        public List<clsDocumentsData> GetAuditedDocuments(string str_OfficeID, string currentDocumentID, DateTime? RevisionDate, bool notOkIfUsedInVisits = true, List<string> forbiddenAuditedDocIDs = null)
        {
            List<clsDocumentsData> lir_Documents = new List<clsDocumentsData>();
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                if (forbiddenAuditedDocIDs == null)
                {
                    forbiddenAuditedDocIDs = new List<string>();
                }

                List<OfficeServer.Documents> docs;

                // In this branch notOkIfUsedInVisits is true, so the '|| !notOkIfUsedInVisits'
                // terms are always false. The query reduces to excluding any document named by a
                // VisitMaster or VisitAuditPrep row.
                if (notOkIfUsedInVisits)
                {
                    docs = ef_Office.Documents.Include("Pages").Include("Pages.Points").Where(d => d.OfficeID == str_OfficeID && 
                                                                                                 d.DocumentParentID != null && //audited
                                                                                                 (RevisionDate == null || d.RevisionDate > RevisionDate) &&

                                                                                                 ((!ef_Office.VisitMaster.Any(o => o.AuditedDocumentID== d.DocumentID) || !notOkIfUsedInVisits) &&
                                                                                                  (!ef_Office.VisitAuditPrep.Any(o => o.AuditedDocumentID == d.DocumentID) || !notOkIfUsedInVisits)) &&
                                        
                                                                                                 d.Visible == true &&

                                                                                                 (!forbiddenAuditedDocIDs.Contains(d.DocumentID) || d.DocumentID == currentDocumentID && currentDocumentID != "")
                                                             ).OrderBy(d => d.DocumentName).ToList();
                }
                else
                {
                    // With the visit check off, this query keeps only the office, parent,
                    // RevisionDate and forbidden-list tests, so documents already used in visits
                    // are returned too.
                    docs = ef_Office.Documents.Include("Pages").Include("Pages.Points").Where(d => d.OfficeID == str_OfficeID &&
                                                                                                 d.DocumentParentID != null  && //audited
                                                                                                 (RevisionDate == null || d.RevisionDate > RevisionDate) &&                                        
                                                                                                 (!forbiddenAuditedDocIDs.Contains(d.DocumentID) || d.DocumentID == currentDocumentID && currentDocumentID != "")
                                                            ).OrderBy(d => d.DocumentName).ToList();
                }

                // The query already ran to a list above. Converting inside the using block keeps
                // the context open while each entity is turned into clsDocumentsData.
                foreach (OfficeServer.Documents qry_Document in docs)                                                
                {
                    lir_Documents.Add((clsDocumentsData)qry_Document);
                }
            }

            return lir_Documents;
        }


        /// <summary>
        /// Shorthand that passes an empty currentDocumentID and no forbidden list. The result is
        /// every visible audited document of the office, minus those used in visits when
        /// notUsedInVisits is true.
        /// </summary>
        public List<clsDocumentsData> GetAuditedDocuments(string str_OfficeID, bool notUsedInVisits = true)
        {
            return GetAuditedDocuments(str_OfficeID, "", notUsedInVisits);
        }

        /// <summary>
        /// Description:    This function Converts the given files to Images, Extracts the Images from them, 
        ///                 and stores the images as the pages of a new document, one per page.
        /// Date:           22-08-2012
        /// </summary>
        /// <param name="_files">Paths to the files to be converted.</param>
        /// <returns>The ID of the last document processed</returns>
        public string Open(string[] _files, out string[] FailedFiles, out bool isWordFail)
        {
            // Each file becomes its own document with fresh GUIDs. Loaded documents are only added
            // to the context inside the loop and are written together by the single SaveChanges
            // after it. With an empty _files array nothing is added, FailedFiles is empty and the
            // returned ID is "".
            isWordFail = false;                 
            string _LoadedDocumentID = "";
            List<string> LoadedDocumentIDs = new List<string>(); 

            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                foreach (string _file in _files)
                {
                    string _file_name = System.IO.Path.GetFileNameWithoutExtension(_file);
                    string _file_id = Guid.NewGuid().ToString("N");

                    // This is assigned before the Loaded check, so the returned ID is the one
                    // generated for the last file in the array, whether or not that file loaded.
                    _LoadedDocumentID = _file_id;

                    Mibemex.DocumentConversion.Document document = new Mibemex.DocumentConversion.Document(_file);

                    // Checks
                    if (!document.Loaded)
                    {
                        // Once any file has set isWordFail to true, it stays true. Until then it
                        // takes the current document's isWordLoad. For example, failures reporting
                        // false, true, false leave it true.
                        isWordFail = isWordFail ? true : document.isWordLoad;
                        // The failed file's path, not a document ID, is collected here and
                        // returned through FailedFiles. The file gets no document row.
                        LoadedDocumentIDs.Add(_file);
                        continue;
                    }
                   
                    // Document Data
                    var ef_Document = new OfficeServer.Documents()
                    {
                        DocumentID = _file_id,
                        OfficeID = MibemexVariables.GetData<string>("OfficeID"),
                        DocumentName = _file_name,
                        Visible = true,
                        DocumentParentID = null,
                        VisitID = "",
                        Revision = 1,
                        RevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp()
                    };

                    // Get Images
                    System.Drawing.Image[] _Images = document.GetPages();

                    // Page numbers start at 1 and follow the order of the images returned by
                    // GetPages, so a three-page file gets pages 1, 2 and 3.
                    int page_num = 1;

                    foreach (System.Drawing.Image img in _Images)
                    {
                        // Page and image rows each get their own GUID, formatted without hyphens
                        // by "N", the same way the document ID is made.
                        string page_id = Guid.NewGuid().ToString("N");
                        string img_id = Guid.NewGuid().ToString("N");

                        var imageData = new OfficeServer.Images() { ImageID = img_id };
                        // Each page is re-encoded as JPEG at quality 90 before it is stored,
                        // whatever format the converter produced. GetEncoderInfo picks the
                        // installed encoder by MIME type.
                        var imgCodecPDFInfo = GetEncoderInfo("image/jpeg");
                        var EncoderparamPDFJPG = new System.Drawing.Imaging.EncoderParameters(1);
                        EncoderparamPDFJPG.Param[0] =
                            new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                        // The encoded bytes are copied out with ToArray before the stream is
                        // disposed, so PhysicalImage holds its own array.
                        using (var ms = new MemoryStream())
                        {
                            img.Save(ms, imgCodecPDFInfo, EncoderparamPDFJPG);
                            imageData.PhysicalImage = ms.ToArray();
                        }

                        // The page carries both the ImageID and the Images entity, so adding the
                        // document later also adds its pages and images to the context.
                        var page = new OfficeServer.Pages()
                        {
                            PageID = page_id,
                            ImageID = img_id,
                            Images = imageData,
                            PageNumber = page_num,
                            DocumentID = _file_id
                        };

                        ef_Document.Pages.Add(page);

                        page_num++;
                    }

                    // Only documents that loaded reach this point; failed files were skipped by
                    // the continue above.
                    ef_Office.Documents.Add(ef_Document);
                }

                // One SaveChanges writes all documents, pages and images from this call at once,
                // after every file has been converted.
                ef_Office.SaveChanges();
            }

            FailedFiles = LoadedDocumentIDs.ToArray();

            return _LoadedDocumentID;
        }

        /// <summary>
        /// Returns just the IDs of the office's visible documents. isOriginal true selects
        /// parentless documents; false selects those with a parent. Only the ID column is
        /// projected, so no pages or points are loaded.
        /// </summary>
        public List<string> GetExistingDocumentIDs(string OfficeID, bool isOriginal)
        {
            List<string> IDs = null;
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                if (isOriginal)
                {
                    IDs = ef_Office.Documents.Where(d => d.OfficeID == OfficeID && d.Visible == true && d.DocumentParentID == null).Select(d => d.DocumentID).ToList();
                }
                else
                {
                    IDs = ef_Office.Documents.Where(d => d.OfficeID == OfficeID && d.Visible == true && d.DocumentParentID != null).Select(d => d.DocumentID).ToList();
                }
            }

            return IDs;
        }
        /// <summary>
        /// Builds a DataTable named Original for the current office, read from MibemexVariables. It
        /// has one row per parentless document whose Visible flag equals _IsVisible, sorted by
        /// name, so passing false lists hidden originals. The Data column holds the converted
        /// clsDocumentsData object itself.
        /// </summary>
        public DataTable LoadOriginalDocuments(bool _IsVisible)
        {
            string str_OfficeID;

            DataTable dt = new DataTable();
            dt.TableName = "Original";
            dt.Columns.Add(new DataColumn("Document_ID", typeof(string)));
            dt.Columns.Add(new DataColumn("Document_Parent_ID", typeof(string)));
            dt.Columns.Add(new DataColumn("Document_Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Data", typeof(clsDocumentsData)));

            // Any exception from reading the office ID, querying or converting is swallowed. The
            // table is returned with whatever rows were added before the exception, possibly none,
            // so callers never see an error from this method.
            try
            {
                str_OfficeID = MibemexVariables.GetData<string>("OfficeID");

                using (efOffice ef_Office = cls_Office.GetEntity())
                {
                    foreach (OfficeServer.Documents qry_Document in ef_Office.Documents.Where(d => d.OfficeID == str_OfficeID && d.DocumentParentID == null && d.Visible == _IsVisible).OrderBy(d => d.DocumentName).ToList())
                    {
                        DataRow dr = dt.NewRow();

                        dr["Document_ID"] = qry_Document.DocumentID;
                        dr["Document_Parent_ID"] = null;
                        dr["Document_Name"] = qry_Document.DocumentName;
                        dr["Data"] = (clsDocumentsData)qry_Document;

                        dt.Rows.Add(dr);
                    }
                }
            }
            catch { }

            return dt;
        }

        /// <summary>
        /// Description:    This function returns a DataTable of HIDDEN -ONLY- Audited Documents corresponding
        ///                 to a specific OfficeID.
        /// Date:           01-09-2012
        /// </summary>
        /// <param name="OfficeID">The OfficeID to retrieve the Audited Documents from</param>
        /// <returns>Returns a DataTable of Audited Documents</returns>
        public DataTable GetHiddenAuditedDocuments(string OfficeID, string CurrentSavedDocument)
        {
            
            // Builds a DataTable named Audited with the same columns as LoadOriginalDocuments, so
            // both kinds of table fit the same Search helpers.
            DataTable dt = new DataTable();
            dt.TableName = "Audited";
            dt.Columns.Add(new DataColumn("Document_ID", typeof(string)));
            dt.Columns.Add(new DataColumn("Document_Parent_ID", typeof(string)));
            dt.Columns.Add(new DataColumn("Document_Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Data", typeof(clsDocumentsData)));

            // Errors are swallowed as in LoadOriginalDocuments, and the table is returned as
            // filled so far.
            try
            {
                using (efOffice ef_Office = cls_Office.GetEntity())
                {
                    // Like the other audited queries, this one tests DocumentParentID against
                    // null. A document may also be used in a visit when it is
                    // CurrentSavedDocument, so the one being saved stays listed while hidden.
                    var qry_Documents = from d in ef_Office.Documents
                                        where
                                            d.OfficeID == OfficeID &&
                                            d.DocumentParentID != null && //audited
                                            d.Visible == false &&
                                            (d.VisitID == "" || d.VisitID == null) &&
                                            ((!ef_Office.VisitMaster.Any(o => o.AuditedDocumentID == d.DocumentID) &&
                                              !ef_Office.VisitAuditPrep.Any(o => o.AuditedDocumentID == d.DocumentID)) ||
                                             d.DocumentID == CurrentSavedDocument)
                                        orderby d.DocumentName
                                        select d;

                    // ToList runs the query once before rows are added. Here Document_Parent_ID is
                    // copied from the entity, unlike the original table, where it is written as
                    // null.
                    foreach (OfficeServer.Documents qry_Document in qry_Documents.ToList())
                    {                        
                        DataRow dr = dt.NewRow();

                        dr["Document_ID"] = qry_Document.DocumentID;
                        dr["Document_Parent_ID"] = qry_Document.DocumentParentID;
                        dr["Document_Name"] = qry_Document.DocumentName;
                        dr["Data"] = (clsDocumentsData)qry_Document;
                        
                        dt.Rows.Add(dr);                        
                    }
                }
            }
            catch { }

            return dt;
        }

        /// <summary>
        /// Description:    This function making searcheing in a datatable.
        /// Date:           22-08-2012
        /// </summary>
        /// <param name="_Source">DataTable to be searched.</param>
        /// <param name="_Filter">Value the Document_Parent_ID column must match.</param>
        /// <returns>DataTable containing the matching records</returns>
        public DataTable SearchDocumentsByParentID(DataTable _Source, string _Filter)
        {
            // Exact, case-sensitive match on the Document_Parent_ID column, read through ToString.
            // A DBNull cell therefore compares as an empty string, and a filter of "" matches it.
            try
            {
                var Data = from s in _Source.AsEnumerable()
                           where s["Document_Parent_ID"].ToString() == _Filter
                           select s;

                // CopyToDataTable throws when no row matches, so the catch turns 'no match' into
                // null. A null _Source or a missing column also ends in null, so callers must test
                // for null rather than for an empty table.
                return Data.CopyToDataTable();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as SearchDocumentsByParentID, on the Document_ID column. Matching rows come
        /// back as a new table; no match, a null source or a missing column returns null.
        /// </summary>
        public DataTable SearchDocumentsByID(DataTable _Source, string _Filter)
        {
            try
            {
                var Data = from s in _Source.AsEnumerable()
                           where s["Document_ID"].ToString() == _Filter
                           select s;

                return Data.CopyToDataTable();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern on Document_Name. The comparison is exact, so "Report" does not match
        /// "report" or "Report " with a trailing space.
        /// </summary>
        public DataTable SearchDocumentsByName(DataTable _Source, string _Filter)
        {
            try
            {
                var Data = from s in _Source.AsEnumerable()
                           where s["Document_Name"].ToString() == _Filter
                           select s;

                return Data.CopyToDataTable();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Description:    This function does nothing; documents are hidden rather than deleted.
        /// Date:           22-08-2012
        /// </summary>
        /// <param name="_DocumentID">Key value.</param>
        public void Delete(string _DocumentID)
        {          
        }

        /// <summary>
        /// Description:    This function updates row on table: TBL_DOCUMENTS setting VISIBLE to 0.
        /// Date:           22-08-2012
        /// </summary>
        /// <param name="_DocumentID">Key value.</param>
        public void Hide(string _DocumentID)
        {            
            // Looks the document up by ID and, if found, marks it hidden and restamps
            // RevisionDate, so the RevisionDate overloads above treat it as changed after their
            // cut-off. An unknown ID changes nothing, and SaveChanges then has nothing to write.
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.Documents ef_Documents =
                ef_Office.Documents.Where(d => d.DocumentID == _DocumentID).FirstOrDefault();

                if (ef_Documents != null)
                {
                    ef_Documents.Visible = false;
                    ef_Documents.RevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp();
                }

                ef_Office.SaveChanges();
            }            
        }

        /// <summary>
        /// Description:    This function gets a document by its DocumentID
        /// Date:           24-08-2012
        /// </summary>
        /// <param name="_DocumentID">Key value.</param>
        /// <returns>A clsDocumentsData object of the document searched for</returns>
        public clsDocumentsData GetDocumentByDocumentID(string _DocumentID)
        {
            // A null ID returns null before any context is opened. Otherwise the first document
            // with that ID is converted while the context is still open. No Include is used here,
            // unlike the list methods.
            if (_DocumentID == null) return null;

            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.Documents ef_Document = 
                ef_Office.Documents.Where(d => d.DocumentID == _DocumentID).FirstOrDefault();

                return (clsDocumentsData)ef_Document;
            }
        }

        /// <summary>
        /// Always returns null and reads no data, so a caller relying on it gets no points.
        /// </summary>
        [Obsolete("Use clsAuditedDocumentData.points property instead")]
        public List<clsPointsData> GetPointsByDocumentID(string _DocumentID)
        {
            return null;
        }

        /// <summary>
        /// Description:    This function updates row on table: TBL_DOCUMENTS setting VISIBLE to 1.
        /// Date:           22-08-2012
        /// </summary>
        /// <param name="_DocumentID">Key value.</param>
        public void Show(string _DocumentID)
        {
            // Mirror of Hide: sets Visible back to true and restamps RevisionDate when the ID
            // exists. An unknown ID leaves the database unchanged.
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.Documents ef_Documents = 
                    ef_Office.Documents.Where(d => d.DocumentID == _DocumentID).FirstOrDefault();

                if (ef_Documents != null)
                {
                    ef_Documents.Visible = true;
                    ef_Documents.RevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp();
                }

                ef_Office.SaveChanges();
            }
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Searches the encoders installed on the machine one by one for an exact MIME type match
        /// and returns null when none matches. Open calls it once per page with image/jpeg.
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            System.Drawing.Imaging.ImageCodecInfo[] encoders;
            encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }


        #endregion

        #region "Events"
        /// <summary>
        /// Rebuilds trv_Menu and returns a ContextMenuStrip; the only items this method adds to
        /// that strip are separators. Top-level nodes come in this order: element types 1, 2 and 3
        /// (History, Exam, Decision) in ElementTypesID order, then Note Macro, Custom Notes and
        /// Redactions. Each category node is added to LookupDict with value 0. The nodes are new on
        /// each call, so entries from earlier calls stay in the dictionary unless the caller clears
        /// it.
        /// </summary>
        public ContextMenuStrip GetDocumentEditorMenu(Dictionary<TreeNode, int> LookupDict, TreeView trv_Menu)
        {
            ContextMenuStrip Menu = new ContextMenuStrip();

            // Existing nodes are removed first, so repeated calls do not stack duplicate trees.
            trv_Menu.Nodes.Clear();

            // Detail Elements
            using (ProvidedServer.efProvided ef_Provided = cls_provided.GetEntity())
            {
                // Element types are read in ID order. Only IDs 1, 2 and 3 have a case below, so
                // any other type adds nothing to the tree.
                foreach (ProvidedServer.ElementTypes qry_ElementType in ef_Provided.ElementTypes.OrderBy(e => e.ElementTypesID).ToList())
                {
                    int i_ElementTypeID = qry_ElementType.ElementTypesID;
                
                    switch (i_ElementTypeID)
                    {
                        case 1:

                            // History Menu Item
                            TreeNode mnu_History = new TreeNode("History");
                            // TypeElement always points at the top-level node of its branch.
                            // Deeper levels fill CategoryElement and Element, and for History also
                            // OtherElement, with their ancestors and themselves.
                            mnu_History.Tag = new ElementPoint 
                            { 
                                TypeElement = mnu_History,
                                ID = qry_ElementType.ElementTypesID
                            };
                        
                            // History is three levels deep: screen, then type, then element.
                            // Screens and types come from the provided context. Elements come from
                            // the HistoryElements list cached in MibemexVariables, filtered by
                            // TypeID.
                            foreach (ProvidedServer.historyScreen qry_HistoryScreen in ef_Provided.historyScreen.OrderBy(h => h.historyScreenID).ToList())
                            {
                                // History Category
                                var historyCategory = new
                                {
                                    HistoryScreen = qry_HistoryScreen
                                };

                                TreeNode mnu_HistoryScreen = new TreeNode();
                                mnu_HistoryScreen.Text = historyCategory.HistoryScreen.HistoryScreenType;
                                // Screen nodes set OtherElement to themselves and leave
                                // CategoryElement unset. They are not added to LookupDict; only
                                // history type nodes are.
                                mnu_HistoryScreen.Tag = new ElementPoint
                                {
                                    TypeElement = mnu_History,
                                    OtherElement = mnu_HistoryScreen,
                                    ID = historyCategory.HistoryScreen.historyScreenID
                                };

                                foreach (ProvidedServer.HistoryTypes qry_HistoryType in ef_Provided.HistoryTypes.Where(h => h.HistoryScreenID == historyCategory.HistoryScreen.historyScreenID).OrderBy(h => h.TypeID).ToList())
                                {
                                    // History Type
                                    var historyType = new
                                    {
                                        HistoryType = qry_HistoryType
                                    };

                                    TreeNode mnu_HistoryType = new TreeNode();
                                    mnu_HistoryType.Text = historyType.HistoryType.HistoryType;
                                    mnu_HistoryType.Tag = new ElementPoint
                                    {
                                        TypeElement = mnu_History,
                                        CategoryElement = mnu_HistoryType,
                                        OtherElement = mnu_HistoryScreen,
                                        ID = historyType.HistoryType.TypeID
                                    };

                                    LookupDict.Add(mnu_HistoryType, 0);

                                    // History Elements
                                    var historyElements = Mibemex.MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData>>("HistoryElements")
                                                                                        .Where(e => e.TypeID == historyType.HistoryType.TypeID).OrderBy(e => e.HistoryElementID);
                                    foreach (Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData qry_HistoryElement in historyElements)
                                    {
                                        TreeNode mmu_HistoryElement = new TreeNode();
                                        mmu_HistoryElement.Text = qry_HistoryElement.Element;
                                        mmu_HistoryElement.Tag = new ElementPoint
                                        {
                                            TypeElement = mnu_History,
                                            CategoryElement = mnu_HistoryType,
                                            Element = mmu_HistoryElement,
                                            OtherElement = mnu_HistoryScreen,
                                            ID = qry_HistoryElement.HistoryElementID
                                        };

                                        // This one element is only greyed out. It keeps its tag
                                        // and stays in the tree like any other element node.
                                        if (qry_HistoryElement.HistoryElementID == 23)
                                        {
                                            mmu_HistoryElement.ForeColor = System.Drawing.SystemColors.GrayText;
                                        }

                                        mnu_HistoryType.Nodes.Add(mmu_HistoryElement);
                                    }

                                    mnu_HistoryScreen.Nodes.Add(mnu_HistoryType);
                                }

                                mnu_History.Nodes.Add(mnu_HistoryScreen);
                            }

                            trv_Menu.Nodes.Add(mnu_History);

                            break;

                        case 2:

                            // Exam Menu Item
                            TreeNode mnu_Exam = new TreeNode("Exam");
                            mnu_Exam.Tag = new ElementPoint 
                            { 
                                TypeElement = mnu_Exam,
                                ID = qry_ElementType.ElementTypesID
                            };

                            // Order By sub-system to keep continuity (ex. Eyes, EENT, ENT, etc.)

                            var examTypes = Mibemex.MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData>>("ExamTypes").OrderBy(h => h.SortOrder);
                            // Exam types, system areas and exam elements are all read from lists
                            // cached in MibemexVariables, so this branch makes no database calls.
                            foreach (Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData qry_ExamType in examTypes.ToList())
                            {
                                // Exam Category
                                var examCategory = new
                                {
                                    ExamType = qry_ExamType
                                };

                                TreeNode mnu_ExamType = new TreeNode();
                                mnu_ExamType.Text = examCategory.ExamType.ExamType;
                                mnu_ExamType.Tag = new ElementPoint
                                {
                                    TypeElement = mnu_Exam,
                                    CategoryElement = mnu_ExamType,
                                    ID = examCategory.ExamType.ExamTypeID
                                };

                                LookupDict.Add(mnu_ExamType, 0);

                                // SystemAreaKey holds one or more system area IDs separated by
                                // semicolons. With several, such as "3;7", each area gets its own
                                // node holding that area's elements. With one, such as "5", the
                                // elements hang directly under the exam type and the area node is
                                // never attached.
                                string[] list_SystemArea = examCategory.ExamType.SystemAreaKey.Split(';');

                                foreach (string str_SystemArea in list_SystemArea)
                                {
                                    int int_SystemArea = Mibemex.DataConversion.ToInteger(str_SystemArea);

                                    // First throws if no cached system area has this ID, and
                                    // nothing here catches it, so the whole menu build stops.
                                    var qry_SystemArea =
                                        Mibemex.MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.ExamSystemAreas.clsExamSystemAreasData>>("ExamSystemAreas")
                                                                        .Where(s => s.SystemAreaID == int_SystemArea).First();

                                    TreeNode mnu_ExamSystemArea = new TreeNode();
                                    mnu_ExamSystemArea.Text = qry_SystemArea.SystemArea;
                                    // Area nodes are tagged with the bare integer ID rather than
                                    // an ElementPoint, so not every tag in this tree is an
                                    // ElementPoint.
                                    mnu_ExamSystemArea.Tag = int_SystemArea;

                                    var examElements = from e in Mibemex.MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData>>("ExamElements")
                                                       where e.ExamTypeID == examCategory.ExamType.ExamTypeID && e.SystemAreaID == qry_SystemArea.SystemAreaID
                                                       orderby e.subsystemID, e.DisplayOrder
                                                       select e;
                                    foreach (Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData qry_ExamElement in examElements.ToList())
                                    {
                                        TreeNode mmu_ExamElement = new TreeNode();
                                        mmu_ExamElement.Text = qry_ExamElement.Description;
                                        mmu_ExamElement.Tag = new ElementPoint
                                        {
                                            TypeElement = mnu_Exam,
                                            CategoryElement = mnu_ExamType,
                                            Element = mmu_ExamElement,
                                            ID = qry_ExamElement.ExamElementID
                                        };

                                        // The length test depends only on the exam type's key, so
                                        // all of that type's elements go to the same level.
                                        if (list_SystemArea.Length > 1)
                                        {
                                            mnu_ExamSystemArea.Nodes.Add(mmu_ExamElement);
                                        }
                                        else
                                        {
                                            mnu_ExamType.Nodes.Add(mmu_ExamElement);
                                        }
                                    }

                                    if (list_SystemArea.Length > 1)
                                    {
                                        mnu_ExamType.Nodes.Add(mnu_ExamSystemArea);
                                    }
                                }

                                mnu_Exam.Nodes.Add(mnu_ExamType);
                            }

                            trv_Menu.Nodes.Add(mnu_Exam);

                            break;

                        case 3:

                            // Decision Menu Item
                            TreeNode mnu_Decision = new TreeNode("Decision");
                            mnu_Decision.Tag = new ElementPoint 
                            { 
                                TypeElement = mnu_Decision,
                                ID = qry_ElementType.ElementTypesID
                            };                        

                            foreach (ProvidedServer.MDMTypes qry_DecisionType in ef_Provided.MDMTypes.OrderBy(d => d.TypeID).ToList())
                            {
                                var decisionTypes = new
                                {
                                    DecisionType = qry_DecisionType
                                };

                                // We are only allowing Unique Items (Non-Duplicates)
                                if ((decisionTypes.DecisionType.TypeID <= 2 || decisionTypes.DecisionType.TypeID >= 6))
                                {                                 
                                    // The test above keeps TypeIDs 1, 2 and 6 and up; types 3, 4
                                    // and 5 get no node at all. For example, types 1 to 7 give
                                    // nodes for 1, 2, 6 and 7.
                                    TreeNode mnu_DecisionType = new TreeNode();
                                    mnu_DecisionType.Text = decisionTypes.DecisionType.Type;
                                    mnu_DecisionType.Tag = new ElementPoint
                                    {
                                        TypeElement = mnu_Decision,
                                        CategoryElement = mnu_DecisionType,
                                        ID = decisionTypes.DecisionType.TypeID
                                    };

                                    // Only decision type nodes are registered in LookupDict, not
                                    // their element children.
                                    LookupDict.Add(mnu_DecisionType, 0);

                                    // Decision Elements
                                    if (decisionTypes.DecisionType.TypeID == 6)
                                    {
                                        // Type 6 is split into four fixed sub-nodes tagged with
                                        // the integers 1 to 4, and each risk element is placed by
                                        // its category ID. An element whose category is not 1 to 4
                                        // matches no case and is left out.
                                        var provRiskElements = Mibemex.MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData>>("ProvidedRiskElements").OrderBy(d => d.ElementID);
                                        
                                        System.Windows.Forms.TreeNode diagnosis = new System.Windows.Forms.TreeNode();
                                        diagnosis.Text = "Presenting Problem(s)";
                                        diagnosis.Tag = 1;
                                        System.Windows.Forms.TreeNode diagnostics = new System.Windows.Forms.TreeNode();
                                        diagnostics.Text = "Diagnostic Procedure(s) Ordered";
                                        diagnostics.Tag = 2;
                                        System.Windows.Forms.TreeNode treatment = new System.Windows.Forms.TreeNode();
                                        treatment.Text = "Management Option(s) Selected";
                                        treatment.Tag = 3;
                                        System.Windows.Forms.TreeNode risk = new System.Windows.Forms.TreeNode();
                                        risk.Text = "AMA MDM Risk";
                                        risk.Tag = 4;
                                        
                                        // Provided risk elements go first, in ElementID order, and
                                        // keep their numeric ElementID in the tag.
                                        foreach (var element in provRiskElements)
                                        {
                                            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode();
                                            node.Text = element.Description; ;
                                            node.Tag = new ElementPoint
                                            {
                                                TypeElement = mnu_Decision,
                                                CategoryElement = mnu_DecisionType,
                                                Element = node,
                                                ID = element.ElementID
                                            };
                                            switch (element.CategoryID)
                                            {
                                                case 1: diagnosis.Nodes.Add(node); break;
                                                case 2: diagnostics.Nodes.Add(node); break;
                                                case 3: treatment.Nodes.Add(node); break;
                                                case 4: risk.Nodes.Add(node); break;
                                            }
                                        }
                                        
                                        using (var ef_Office = cls_Office.GetEntity())
                                        {
                                            // Office Decision Elements
                                            Menu.Items.Add(new ToolStripSeparator());

                                            // Office risk elements follow the provided ones in
                                            // each category, skip archived entries and are sorted
                                            // by description. They are tagged with ID -1 and carry
                                            // their RiskElementID in GUID, which sets them apart
                                            // from provided elements.
                                            var officeRiskElements = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("OfficeRiskElements")
                                                                                        .Where(o => !o.Archive).OrderBy(o => o.RiskDescription);
                                        
                                            foreach (var element in officeRiskElements.ToList())
                                            {
                                                System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode();
                                                node.Text = element.RiskDescription;
                                                node.Tag = new ElementPoint
                                                {
                                                    TypeElement = mnu_Decision,
                                                    CategoryElement = mnu_DecisionType,
                                                    Element = node,
                                                    ID = -1,
                                                    GUID = element.RiskElementID
                                                };
                                                switch (element.RiskCategoryID)
                                                {
                                                    case 1: diagnosis.Nodes.Add(node); break;
                                                    case 2: diagnostics.Nodes.Add(node); break;
                                                    case 3: treatment.Nodes.Add(node); break;
                                                    case 4: risk.Nodes.Add(node); break;
                                                }
                                            }
                                        }
                                        
                                        // Category nodes are attached after both lists are filled,
                                        // in the fixed order 1 to 4, even when a category ended up
                                        // empty.
                                        mnu_DecisionType.Nodes.Add(diagnosis);
                                        mnu_DecisionType.Nodes.Add(diagnostics);
                                        mnu_DecisionType.Nodes.Add(treatment);
                                        mnu_DecisionType.Nodes.Add(risk);
                                    }
                                    else { 
                                        // Every other kept type lists its elements straight from
                                        // the provided context, ordered by DisplayOrder and then
                                        // ElementID, so elements with equal display orders still
                                        // keep a fixed order.
                                        foreach (ProvidedServer.MDMElements qry_DecisionElement in ef_Provided.MDMElements.Where(d => d.TypeID == decisionTypes.DecisionType.TypeID).OrderBy(d => d.DisplayOrder).ThenBy(d => d.ElementID).ToList())
                                        {
                                            var decisionElements = new
                                            {
                                                DecisionElement = qry_DecisionElement
                                            };

                                            TreeNode mmu_DecisionElement = new TreeNode();
                                            mmu_DecisionElement.Text = decisionElements.DecisionElement.Description;
                                            mmu_DecisionElement.Tag = new ElementPoint
                                            {
                                                TypeElement = mnu_Decision,
                                                CategoryElement = mnu_DecisionType,
                                                Element = mmu_DecisionElement,
                                                ID = decisionElements.DecisionElement.ElementID
                                            };

                                            mnu_DecisionType.Nodes.Add(mmu_DecisionElement);
                                        }
                                    }
                                    
                                    mnu_Decision.Nodes.Add(mnu_DecisionType);
                                }
                            }

                            trv_Menu.Nodes.Add(mnu_Decision);
                        
                            break;
                    }
                }
            }

            // Note Macros
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                // The note macros are filtered to the current office, whose ID comes from
                // MibemexVariables, as in LoadOriginalDocuments.
                var officeID = MibemexVariables.GetData<string>("OfficeID");
                Menu.Items.Add(new ToolStripSeparator());

                // ToList loads the office's macros in one query, and the three groups below are
                // then filtered in memory by MacroTypeID. A macro whose type is none of Diagnosis,
                // Treatment or Other appears in no group.
                var NoteMacros = 
                (from o in ef_Office.NoteMacros
                where o.OfficeID == officeID
                orderby o.MacroName
                select o).ToList();

                // The Note Macro root and its three group nodes have no Tag. Only the macro leaves
                // carry one, and it holds the converted clsNoteMacrosData instead of an
                // ElementPoint.
                TreeNode mnu_NoteMacros = new TreeNode();
                mnu_NoteMacros.Text = "Note Macro";

                trv_Menu.Nodes.Add(mnu_NoteMacros);

                TreeNode mnu_Issue = new TreeNode();
                mnu_Issue.Text = "Issue";
                mnu_NoteMacros.Nodes.Add(mnu_Issue);

                // Diagnosis macros go under Issue, Treatment under Recommendation and Other under
                // Other. The OrderBy repeats the name order already applied in the query.
                foreach (OfficeServer.NoteMacros qry_NoteMacro in NoteMacros.Where(o => o.MacroTypeID == (int)Provided.Enumerations.NoteMacroDataType.Diagnosis)
                                                                             .OrderBy(o => o.MacroName))
                {
                    TreeNode mmu_NoteMacro = new TreeNode();
                    mmu_NoteMacro.Text = qry_NoteMacro.MacroName;
                    mmu_NoteMacro.Tag = (Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData)qry_NoteMacro;
                    mnu_Issue.Nodes.Add(mmu_NoteMacro);
                }

                TreeNode mnu_Recommendation = new TreeNode();
                mnu_Recommendation.Text = "Recommendation";
                mnu_NoteMacros.Nodes.Add(mnu_Recommendation);

                foreach (OfficeServer.NoteMacros qry_NoteMacro in NoteMacros.Where(o => o.MacroTypeID == (int)Provided.Enumerations.NoteMacroDataType.Treatment)
                                                                             .OrderBy(o => o.MacroName))
                {
                    TreeNode mmu_NoteMacro = new TreeNode();
                    mmu_NoteMacro.Text = qry_NoteMacro.MacroName;
                    mmu_NoteMacro.Tag = (Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData)qry_NoteMacro;
                    mnu_Recommendation.Nodes.Add(mmu_NoteMacro);
                }

                TreeNode mnu_Other = new TreeNode();
                mnu_Other.Text = "Other";
                mnu_NoteMacros.Nodes.Add(mnu_Other);

                foreach (OfficeServer.NoteMacros qry_NoteMacro in NoteMacros.Where(o => o.MacroTypeID == (int)Provided.Enumerations.NoteMacroDataType.Other)
                                                                             .OrderBy(o => o.MacroName))
                {
                    TreeNode mmu_NoteMacro = new TreeNode();
                    mmu_NoteMacro.Text = qry_NoteMacro.MacroName;
                    mmu_NoteMacro.Tag = (Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData)qry_NoteMacro;
                    mnu_Other.Nodes.Add(mmu_NoteMacro);
                }
            }

            // Custom Notes
            TreeNode mnu_CustomNote = new TreeNode("Custom Notes");
            // Custom Notes and Redactions are single nodes with no children, and each uses itself
            // as both TypeElement and CategoryElement. Custom Notes uses ID 0.
            mnu_CustomNote.Tag = new ElementPoint 
            { 
                TypeElement = mnu_CustomNote,
                CategoryElement = mnu_CustomNote,
                ID = 0
            };

            trv_Menu.Nodes.Add(mnu_CustomNote);

            // Redactions Menu Item
            TreeNode mnu_Redaction = new TreeNode("Redactions");
            // Redactions takes its ID from the CategoryType.Other enumeration value cast to int.
            mnu_Redaction.Tag = new ElementPoint 
            { 
                TypeElement = mnu_Redaction,
                CategoryElement = mnu_Redaction,
                ID = (int)Provided.Enumerations.CategoryType.Other
            };

            trv_Menu.Nodes.Add(mnu_Redaction);
            
            // The tree is built into trv_Menu in place. The returned strip holds only the
            // separators added above: one from the type 6 decision branch when it runs, and one
            // from the note macro step.
            return Menu;
        }
        #endregion
    }
}
