/*
 * Adds, updates and deletes Documents rows through an efOffice context that each call opens and
 * disposes itself. Deletion cascades by hand: each page's points go first, then the page, then the
 * document. The page images are removed only for an original document, never for an audited copy.
 * DeleteDocument removes the copies before the original and saves everything with one SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.Document
{
    /// <summary>
    /// Document rows with their pages and marker points. An audited document is a copy of an
    /// original (DocumentParentID) that carries the reviewer's points.
    /// </summary>
    class clsDocuments
    {
        private clsOffice cls_Office;

        public clsDocuments(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddDocument(clsDocumentsData doc)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // CopyProperties fills a fresh row, which must then be added to the set explicitly
                // before saving.
                OfficeServer.Documents row = (OfficeServer.Documents)clsDocumentsData.CopyProperties(doc, new OfficeServer.Documents(), ef_Office);
                ef_Office.Documents.Add(row);
                ef_Office.SaveChanges();
            }
        }

        public void UpdateDocument(clsDocumentsData doc)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no row has this DocumentID.
                OfficeServer.Documents row = ef_Office.Documents.Where(o => o.DocumentID == doc.DocumentID).First();
                clsDocumentsData.CopyProperties(doc, row, ef_Office);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Removes the document, its audited copies and the pages and points of both; the page
        /// images go with the original.
        /// </summary>
        public void DeleteDocument(string documentID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // ToList loads the copies before any removal, so the set is not changed while its
                // query is still being read.
                foreach (OfficeServer.Documents copy in ef_Office.Documents.Where(o => o.DocumentParentID == documentID).ToList())
                {
                    // Copies share their page images with the original, so false keeps those
                    // images until the original itself is removed.
                    RemoveDocument(ef_Office, copy, false);
                }
                OfficeServer.Documents doc = ef_Office.Documents.Where(o => o.DocumentID == documentID).FirstOrDefault();
                if (doc != null)
                {
                    RemoveDocument(ef_Office, doc, true);
                }
                // A single save commits the copies, the original and all their pages, points and
                // images together. If the original is missing, its copies are still removed.
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Removes an audited copy with its pages and points; the images stay with the original.
        /// </summary>
        public void DeleteAuditedDocument(string documentID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.Documents doc = ef_Office.Documents.Where(o => o.DocumentID == documentID).FirstOrDefault();
                if (doc != null)
                {
                    RemoveDocument(ef_Office, doc, false);
                    ef_Office.SaveChanges();
                }
            }
        }

        private static void RemoveDocument(OfficeServer.efOffice ef_Office, OfficeServer.Documents doc, bool withImages)
        {
            // For each page, its points are removed, then the page, then (for an original only)
            // the image rows with the page's ImageID.
            foreach (OfficeServer.Pages page in ef_Office.Pages.Where(o => o.DocumentID == doc.DocumentID).ToList())
            {
                ef_Office.Points.RemoveRange(ef_Office.Points.Where(o => o.PageID == page.PageID));
                // The ImageID is read into a local before the page is marked for removal. A null
                // ID skips the image lookup entirely.
                string imageID = page.ImageID;
                ef_Office.Pages.Remove(page);
                if (withImages && imageID != null)
                {
                    ef_Office.Images.RemoveRange(ef_Office.Images.Where(o => o.ImageID == imageID));
                }
            }
            ef_Office.Documents.Remove(doc);
        }
    }
}
