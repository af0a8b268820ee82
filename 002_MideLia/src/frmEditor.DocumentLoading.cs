/*
 * Loads, selects, unselects and removes documents in an editor form that has two grids, one for
 * original documents and one for audited documents, and draws the current page of the loaded
 * document into pbxPage. Choosing a document sets SelectedDocument. LoadSelectedDocument or
 * LoadAuditedDocument then build a fresh cls_Document, either from a data object or from the
 * document ID, and walk each page's points to push element states to cls_DocumentEditorInterface.
 * The loaded audited data goes to parentForm or to selectedAuditPrep. cls_Document, cls_Page,
 * SelectedDocument, AuditedDocumentData and isDirtyDocument are shared by every method here, and
 * UnselectDocuments resets all of them. Every programmatic ClearSelection is bracketed by a
 * ProgrammaticallyChanged flag that is true only while the clear runs.
 */
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Points;
using Mibemex.UIControls;
using Newtonsoft.Json;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Clipboard = System.Windows.Forms.Clipboard;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Office.CustomUI;
using LabelType = System.Windows.Forms.Label;
using Newtonsoft.Json.Linq;

namespace MideLia
{
    public partial class frmEditor : Form, iPatient, iLockable
    {

        #region Navigation and Graphics

        /// <summary>
        /// Hides the document loaded in cls_Document after the user confirms, then clears the
        /// selections and reloads both grids. Nothing happens unless a document is loaded and at
        /// least one audited row is selected.
        /// </summary>
        private void bttnAuditedRemove_Click(object sender, EventArgs e)
        {
            if (cls_Document != null)
            {
                if (lsvAuditedDocuments.SelectedRows.Count > 0)
                {
                    // When the loaded audited document is the one recorded on the parent form's
                    // saved visit, a stronger warning is shown. No aborts; Yes clears
                    // isDirtyDocument so the unsaved-changes prompt below is skipped.
                    if (AuditedDocumentData != null && AuditedDocumentData.doc != null && parentForm != null && parentForm.SavedVisitsAuditedDocumentID == AuditedDocumentData.doc.DocumentID)
                    {
                        if (MessageBox.Show(this, "Removing this document will delete the document and remove its elements from the current visit.\nThe document will stay in this list until the visit is saved.\n\nAre you sure you want to proceed?", "Delete Audited Document",  MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        { return; }

                        isDirtyDocument = false;
                    }

                    // Only Yes continues past pending edits; No and Cancel both return without
                    // changes.
                    if (isDirtyDocument)
                    {
                        DialogResult _Result = MessageBox.Show(this, "Proceeding with this action will revert any changes that have been made to the document. Do you wish to proceed?", "Unsaved Changes", MessageBoxButtons.YesNoCancel);

                        if (_Result == DialogResult.No || _Result == DialogResult.Cancel) return;
                    }

                    // The ID is captured before UnselectDocuments runs, because that call sets
                    // cls_Document to null. The ID comes from the loaded document, not from the
                    // selected grid row.
                    string int_Selection = cls_Document.ID;
                    Mibemex.DataAccess.Office.Documents.Documents _Remove = new Mibemex.DataAccess.Office.Documents.Documents();

                    this.UnselectDocuments(int_Selection, true);

                    _Remove.Hide(int_Selection);

                    RefreshDocuments();
                }
            }
        }

        /// <summary>
        /// Always clears the original-grid selection, the page image and SelectedDocument, and
        /// resets the page label. With unsetAll true it also undoes the audited document's element
        /// states, detaches the parent form and resets all document state.
        /// </summary>
        private void UnselectDocuments(string documentID, bool unsetAll)
        {
            // The flag is raised only while the grid is cleared and the selected document released
            // by code, and is lowered right after.
            selectedOrigDocProgrammaticallyChanged = true;
            lsvOriginalDocuments.ClearSelection();
            // The picture box drops its image before SelectedDocument releases its images.
            pbxPage.Image = null;
            this.SelectedDocument?.ReleaseImages();
            this.SelectedDocument = null;
            selectedOrigDocProgrammaticallyChanged = false;

            if (unsetAll)
            {
                // unsetAuditedDocument reads cls_Document and AuditedDocumentData, so it must run
                // here, before both are set to null a few lines below.
                if (lsvAuditedDocuments.SelectedRows.Count > 0)
                {
                    unsetAuditedDocument();
                }

                selectedAuditedDocProgrammaticallyChanged = true;
                lsvAuditedDocuments.ClearSelection();
                selectedAuditedDocProgrammaticallyChanged = false;

                // The parent form is told that no document is attached, and the pending unset list
                // is dropped, only when a parent form exists and no audit prep is selected.
                if (parentForm != null && selectedAuditPrep == null)
                {
                    parentForm.setDocument(null, false);
                    Mibemex.MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");
                }

                cls_Document = null;
                cls_Page = null;
                AuditedDocumentData = null;
                this.SelectedDocument = null;

                pbxPage.Image = null;
                // The empty picture box is sized back to the panel.
                pbxPage.Size = pnlMain.Size;

                // currentCursor is set before the Auto button's click is simulated, and is applied
                // to the picture box after it.
                currentCursor = Cursors.No;

                bttnAuto.PerformClick();

                pbxPage.Cursor = currentCursor;

                txtDocumentName.Text = "";
                // Clearing the flag means no unsaved-changes prompt refers to a document that is
                // no longer loaded.
                isDirtyDocument = false;
            }

            // The label is reset in both modes, including when unsetAll is false.
            lblPages.Text = "Page 0 of 0";
        }

        /// <summary>
        /// Opens the browse dialog seeded with the audited document ID of the selected audit prep,
        /// or otherwise of the parent form's saved visit. On OK, the dialog adds its items and both
        /// grids are reloaded.
        /// </summary>
        private void bttnAuditedBrowse_Click(object sender, EventArgs e)
        {
            string int_SelectionID = "";
            if(selectedAuditPrep != null)
            {
                int_SelectionID = AuditPrepOriginalAuditedDocumentID;
            }
            else
            {
                // This branch reads parentForm directly, so a parent form is expected whenever no
                // audit prep is selected.
                int_SelectionID = parentForm.SavedVisitsAuditedDocumentID;
            }
            
            // The using block disposes the dialog only after AddItems has run on it.
            using (frmBrowseDocument _browse = new frmBrowseDocument(false, this.str_OfficeID, int_SelectionID))
            {
                if (_browse.ShowDialog(this) == DialogResult.OK)
                {
                    _browse.AddItems();
                    RefreshDocuments();
                }
            }
        }

        /// <summary>
        /// Reloads the original grid first (passing true) and then the audited grid, and writes the
        /// elapsed milliseconds to the console.
        /// </summary>
        private void RefreshDocuments()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            this.ReloadOriginalDocuments(true);
            new Mibemex.DataAccess.Office.Documents.Documents();
            this.ReloadAuditedDocuments();
            stopWatch.Stop();
            System.Console.WriteLine("Refresh Documents: " + stopWatch.ElapsedMilliseconds.ToString() + " ms");
        }

        /// <summary>
        /// Reads a document, its pages, each page's points and each page's image from the data
        /// context by ID. It fills cls_Document and returns the built PageGraphics in query order.
        /// When the ID matches no document, an empty array is returned, not null, and the page
        /// indexes are still reset.
        /// </summary>
        public PageGraphics[] LoadDocument(string _DocumentID)
        {
            // An existing cls_Document is reused, so its ID, ParentID, Name and dictPages are
            // added to or overwritten rather than started fresh.
            if (cls_Document == null)
            {
                cls_Document = new Mibemex.DataAccess.Office.Documents.Document();
            }

            PageGraphics[] output = null;

            var pageList = new List<PageGraphics>();

            using (var context = cls_Office.GetEntity(false))
            {
                var doc = context.Documents.FirstOrDefault(d => d.DocumentID == _DocumentID);
                if (doc != null)
                {
                    cls_Document.ID = doc.DocumentID;
                    cls_Document.ParentID = doc.DocumentParentID;
                    cls_Document.Name = doc.DocumentName;

                    // Points and images are queried once per page inside this loop, each with its
                    // own query.
                    var pages = context.Pages.Where(p => p.DocumentID == _DocumentID);
                    if (pages != null)
                    {
                        foreach (var pg in pages)
                        {
                            var pg_ID = pg.PageID;

                            var pointsColl = context.Points.Where(p => p.PageID == pg_ID);

                            // Each point becomes a note holding its start and end corners, element
                            // identifiers, note text and ordinal, keyed to the page's image.
                            var noteCollection = new Notes(pg.PageID);
                            foreach (var pt in pointsColl)
                            {

                                noteCollection.AddNote(
                                    pg.ImageID,
                                    new Point(pt.StartX, pt.StartY),
                                    new Point(pt.EndX, pt.EndY), pt.ElementID, pt.ElementTypeID,
                                    pt.ElementCategoryID, pt.Note, pt.DocumentID, pt.OtherGUID, pt.PointID, pt.Ordinal);
                            }

                            var _Page = new PageGraphics
                            {
                                ID = pg.PageID,
                                ImageID = pg.ImageID
                            };

                            // pg_ID is reused for the image ID only after pointsColl has been
                            // enumerated above. The points query captured this variable, so the
                            // reuse must stay after that loop.
                            pg_ID = pg.ImageID;

                            var image = (
                                from l in context.Images
                                where l.ImageID == pg_ID
                                select l.PhysicalImage
                            ).FirstOrDefault();

                            // A page without a stored image still gets its notes and
                            // CreateGraphics; only PageImage stays unset.
                            if (image != null)
                            {
                                var rawImage = Mibemex.DataConversion.ToBytes(image);
                                var bitmap = new Bitmap(new MemoryStream(rawImage, 0, rawImage.Length));
                                // The bitmap's DPI metadata is fixed at 96 so every page carries
                                // the same resolution, whatever was stored.
                                bitmap.SetResolution(96, 96);
                                _Page.PageImage = bitmap;
                            }

                            _Page.PageNotes = noteCollection;

                            _Page.CreateGraphics();

                            // dictPages is keyed by PageNumber, while the returned array keeps the
                            // order in which the query returned the pages.
                            cls_Document.dictPages.Add(pg.PageNumber, _Page);
                            pageList.Add(_Page);
                        }
                    }
                }

                // CurrentPageIndex is zero-based and CurrentPage is one-based, so index 0 pairs
                // with page 1.
                CurrentPageIndex = 0;
                cls_Document.CurrentPage = 1;

                output = pageList.ToArray();
            }

            return output;
        }

        /// <summary>
        /// Refreshes the grids, undoes the previous audited states, then loads SelectedDocument
        /// into a new cls_Document. In the saved-visit case the document is wrapped as audited data
        /// and handed to the parent form. Afterwards the method clears the other grid's selection,
        /// draws page 1, highlights related rows, sets the cursor and name, and clears the dirty
        /// flag.
        /// </summary>
        private void LoadSelectedDocument(bool isOriginalDocument)
        {
            RefreshDocuments();
            Cursor.Current = Cursors.WaitCursor;
            // unsetAuditedDocument walks the pages of the previous cls_Document, so it runs before
            // that field is replaced on the next line.
            this.unsetAuditedDocument();
            cls_Document = new Mibemex.DataAccess.Office.Documents.Document();

            // SelectedDocument is checked only after the refresh and the unset, and a null value
            // cancels the whole selection.
            if (this.SelectedDocument == null)
            {
                UnselectDocuments("", true);
                MessageBox.Show(this, "The selected document has been removed or used in a visit. The selection was canceled.");
                return;
            }

            // This applies when no audit prep is selected and the parent form has a saved, non-new
            // visit with an audited document. The same condition chooses the LoadPage overload
            // further down.
            if (selectedAuditPrep == null && parentForm != null && parentForm.Visit != null && !parentForm.Visit.isNewVisit && parentForm.Visit.AuditedDocument != null)
            {
                // Points from all pages are flattened into one list, and pages with null Points
                // are skipped. For example, pages holding 3, null and 2 points give 5 points.
                List<clsPointsData> _PointsData = new List<clsPointsData>();

                foreach (clsPagesData _PageData in this.SelectedDocument.Pages)
                {
                    if (_PageData.Points != null)
                    {
                        _PointsData.AddRange(_PageData.Points);
                    }
                }

                pbxPage.Image = null;

                // Audited data already held for the same document ID is reloaded as is instead of
                // being rebuilt from SelectedDocument.
                if (AuditedDocumentData != null && AuditedDocumentData.doc.DocumentID == this.SelectedDocument.DocumentID)
                {
                    this.cls_Document.LoadDocument(AuditedDocumentData);
                    parentForm.setDocument(AuditedDocumentData, selectedAuditPrep != null);
                }
                else
                {
                    // The new audited data gets SelectedDocument, its first page (or null if there
                    // are no pages) and the flattened points.
                    var _document = new clsAuditedDocumentData(this.SelectedDocument,this.SelectedDocument.Pages.FirstOrDefault(), _PointsData);

                    cls_Document.LoadDocument(_document);

                    parentForm.setDocument(_document, selectedAuditPrep != null);
                }
            }
            else
            {
                // Any exception while loading from the data object clears the image and falls back
                // to loading the same document by ID from the store.
                try
                {
                    cls_Document.LoadDocument(SelectedDocument);
                }
                catch
                {
                    pbxPage.Image = null;
                    cls_Document.LoadDocument(SelectedDocument.DocumentID);
                }
            }

            cls_Icons = new clsIcons(cls_Document);

            // For an original document, the audited-grid selection is cleared and, when no audit
            // prep is selected, the parent form is set to no document. In the saved-visit case
            // this overrides the setDocument call made above. For an audited document, the
            // original-grid selection is cleared instead.
            if (isOriginalDocument)
            {
                selectedAuditedDocProgrammaticallyChanged = true;
                lsvAuditedDocuments.ClearSelection();
                selectedAuditedDocProgrammaticallyChanged = false;

                if (parentForm != null && selectedAuditPrep == null)
                {
                    parentForm.setDocument(null, false);
                    Mibemex.MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");
                }
            }
            else
            {
                selectedOrigDocProgrammaticallyChanged = true;
                lsvOriginalDocuments.ClearSelection();
                selectedOrigDocProgrammaticallyChanged = false;
            }

            CurrentPageIndex = 0;
            cls_Document.CurrentPage = 1;

            // The page list is passed to LoadPage only in the saved-visit case; otherwise LoadPage
            // runs without arguments.
            if (selectedAuditPrep == null && parentForm != null && parentForm.Visit != null && !parentForm.Visit.isNewVisit && parentForm.Visit.AuditedDocument != null)
            {
                LoadPage(SelectedDocument.Pages);
            }
            else
            {
                LoadPage();
            }
            // The form's own audited data is dropped after a selection load, even though the
            // parent form may still hold it.
            AuditedDocumentData = null;
            if(cls_Document != null)
                            cls_Page = cls_Document.GetCurrentPage();

            // An original document highlights its child in the audited grid; an audited document
            // highlights its parent in the original grid.
            if (isOriginalDocument)
            {
                HighlightChild(SelectedDocument.DocumentID);
            }
            else
            {
                HighlightParent();
            }

            pbxPage.Image = cls_Page.GetGraphics();
            // After the reset, CurrentPageIndex is 0, so a four-page document shows "Page 1 of 4".
            // The count comes from SelectedDocument.Pages.
            lblPages.Text = "Page " + (CurrentPageIndex + 1).ToString() + " of " + this.SelectedDocument.Pages.Count.ToString();

            // The pen cursor is stored always, but it is applied to the picture box only in
            // auto-cursor mode.
            currentCursor = pen;

            if (isAutoCursor)
            {
                pbxPage.Cursor = currentCursor;
            }

            Cursor.Current = Cursors.Default;

            txtDocumentName.Text = this.SelectedDocument.DocumentName.ToString();
            // Clearing the flag last discards any change flag raised by the load steps above.
            isDirtyDocument = false;
        }
        /// <summary>
        /// Undoes the editor effects of the current audited document's points. With an editor
        /// interface, each page of cls_Document is walked: type 5 points lose their note and other
        /// typed points are unchecked. Without an interface, only type 5 points in
        /// AuditedDocumentData.points are handled. AuditedDocumentData is left with isLoading true.
        /// </summary>
        private void unsetAuditedDocument()
        {
            if (AuditedDocumentData != null)
            {
                if (cls_DocumentEditorInterface != null){
                    AuditedDocumentData.isLoading = true;

                    if (cls_Document != null && cls_Document.Pages != null)
                    {
                        // Pages are indexed by one-based number, so a three-page document is read
                        // as pages 1, 2 and 3.
                        for (int i = 1; i <= cls_Document.Pages.Count; i++)
                        {
                            // The loop runs over a ToList copy, so removeNoteFromPoint can change
                            // the page's notes during the loop.
                            foreach (clsNotesData _Note in (cls_Document.Pages[i].PageNotes.GetPoints()).ToList())
                            {
                                if (_Note.point != null)
                                {
                                    // Type 5 points are the ones LoadAuditedDocument passes to
                                    // addNoteMacro. Points of type -1 are skipped, and every other
                                    // type is unchecked with ordinal -1.
                                    if (_Note.point.ElementTypeID == 5)
                                    {
                                        removeNoteFromPoint(_Note.point);
                                    }
                                    else if (_Note.point.ElementTypeID != -1)
                                    {
                                        setCheck(_Note.point.ElementTypeID, _Note.point.ElementID, _Note.point.ElementCategoryID, false, -1, _Note.point.OtherGUID);
                                    }
                                }
                            }
                        }
                    }

                    AuditedDocumentData.isLoading = false;
                }
                else if (AuditedDocumentData.points != null)
                {
                    AuditedDocumentData.isLoading = true;
                    foreach (clsPointsData _Pt in AuditedDocumentData.points)
                    {
                        if (_Pt.ElementTypeID == 5)
                        {
                            this.removeNoteFromPoint(_Pt);
                        }
                    }
                }

                pbxPage.Image = null;

                this.SelectedDocument?.ReleaseImages();

                // isLoading stays true after the unset; LoadAuditedDocument sets it back to false
                // once its point loop is done.
                AuditedDocumentData.isLoading = true;
            }
        }

        /// <summary>
        /// Removes boxes one at a time from the front of the list. The loop ends only if removeBox
        /// takes that point out of AuditedDocumentData.points.
        /// </summary>
        private void RemoveAllBoxes()
        {
            while (this.AuditedDocumentData.points.Count > 0)
            {
                removeBox(this.AuditedDocumentData.points[0]);
            }
        }

        /// <summary>
        /// Loads an audited document into a new cls_Document from one of four sources. In order of
        /// preference: the held audited data, the parent visit's audited document, the grid's Tag
        /// dictionary, or the store by ID. It then replays each point into the menu and the editor
        /// interface and hands the result to the audit prep or the parent form. Finally it picks
        /// and draws a page, highlights rows and syncs SelectedDocument with the grid.
        /// </summary>
        private void LoadAuditedDocument(string _DocumentID = "")
        {
            Cursor.Current = Cursors.WaitCursor;
            cls_Document = new Mibemex.DataAccess.Office.Documents.Document();
            PageGraphics[] pages = null;
            ResetMenu();
            RefreshDocuments();

            if(braleNiaXML == null)
            {
                braleNiaXML = new clsDocumentEditorXML();
            }

            // An empty ID is read from the first selected audited row, so at least one row must be
            // selected in that case.
            if (_DocumentID == "")
            {
                _DocumentID = lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
            }
            else if (this.lsvAuditedDocuments.SelectedRows.Count == 0)
            {
                var selectedRow = this.lsvAuditedDocuments.Rows.Cast<DataGridViewRow>().Where(o => o.Cells["DocumentID"].Value.ToString() == _DocumentID).FirstOrDefault();

                selectedAuditedDocProgrammaticallyChanged = true;
                this.lsvAuditedDocuments.ClearSelection();
                if (selectedRow != null) this.lsvAuditedDocuments.Rows[selectedRow.Index].Selected = true;
                selectedAuditedDocProgrammaticallyChanged = false;

                if (dictAuditedDocuments.ContainsKey(_DocumentID))
                {
                    this.SelectedDocument = dictAuditedDocuments[_DocumentID].Clone();
                }
                else
                {
                    this.SelectedDocument = null;
                }

                
                // LoadSelectedDocument replaces cls_Document and ends with AuditedDocumentData set
                // to null, so the reuse branch below is not taken on this path.
                this.LoadSelectedDocument(false);
            }

            unsetAuditedDocument();

            // Held audited data for the same ID is reloaded directly. This branch skips the XML
            // assignment and the Save buttons further down.
            if (AuditedDocumentData != null && AuditedDocumentData.doc.DocumentID == _DocumentID)
            {
                pages = cls_Document.LoadDocument(AuditedDocumentData);
            }
            else
            {
                // The visit's audited document is used only when the parent form's
                // AuditedDocumentID equals the requested ID, and only under the same saved-visit
                // condition as LoadSelectedDocument.
                if (selectedAuditPrep == null && parentForm != null && parentForm.Visit != null && !parentForm.Visit.isNewVisit && parentForm.Visit.AuditedDocument != null && parentForm.AuditedDocumentID == _DocumentID)
                {
                    List<clsPointsData> _PointsData = new List<clsPointsData>();

                    foreach (clsPagesData _PageData in parentForm.Visit.AuditedDocument.Pages)
                    {
                        if (_PageData.Points != null)
                        {
                            _PointsData.AddRange(_PageData.Points);
                        }
                    }

                    AuditedDocumentData = new clsAuditedDocumentData(parentForm.Visit.AuditedDocument,parentForm.Visit.AuditedDocument.Pages.FirstOrDefault(), _PointsData);

                    pages = cls_Document.LoadDocument(AuditedDocumentData);
                }
                else
                {
                    clsDocumentsData _Document = null;

                    // The grid's Tag must hold this dictionary type or be null; a null Tag or a
                    // missing key falls through to loading from the store.
                    Dictionary<string,clsDocumentsData> _Dicts = (Dictionary<string,clsDocumentsData>)lsvAuditedDocuments.Tag;

                    if(_Dicts != null && _Dicts.ContainsKey(_DocumentID))
                    {
                        _Document = _Dicts[_DocumentID].Clone();
                    }

                    // Without a Tag entry, pages come from the store by ID, and the data object is
                    // fetched with the office ID so that points can be flattened below.
                    if(_Document == null)
                    {
                        pages = cls_Document.LoadDocument(_DocumentID);
                        _Document = cls_Document.getAuditedDocument(_DocumentID, this.str_OfficeID);
                    }
                    else
                    {
                        pages = cls_Document.LoadDocument(_Document);
                    }

                    List<clsPointsData> _PointsData = new List<clsPointsData>();

                    foreach (clsPagesData _PageData in _Document.Pages)
                    {
                        if (_PageData.Points != null)
                        {
                            _PointsData.AddRange(_PageData.Points);
                        }
                    }

                    AuditedDocumentData = new clsAuditedDocumentData(_Document, _Document.Pages.FirstOrDefault(), _PointsData);
                }

                // Only the two rebuild branches reach this, so the XML helper and both Save
                // controls follow the newly built audited data.
                braleNiaXML.AuditedDocument = AuditedDocumentData;

                bttnSave.Enabled = true;
                saveToolStripMenuItem.Enabled = true;
            }

            // Note macros are cleared before the point loop adds them again for type 5 points.
            if (noteMacros != null)
            {
                noteMacros.Clear();
            }

            if (AuditedDocumentData != null)
            {
                AuditedDocumentData.isLoading = true;
            }

            // Points listed here as pending unset are not re-applied. Most cases match on type and
            // element ID, category 6 also matches category and OtherGUID, and type 5 matches type
            // and OtherGUID.
            var _unsetArgs = Mibemex.MibemexVariables.GetData<List<BraleNiaUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");

            // Every branch above assigns pages, so this loop always has an array to walk.
            foreach (PageGraphics _P in pages)
            {
                List<clsNotesData> _Points = _P.PageNotes.GetPoints();

                if (_Points != null && _Points.Count > 0)
                {
                    foreach (clsNotesData _Note in _Points.ToList())
                    {
                        clsPointsData _Pt = _Note.point;
                        int int_Type = _Pt.ElementTypeID;
                        int int_Element = _Pt.ElementID;
                        int int_Category = _Pt.ElementCategoryID;
                        string str_Other = _Pt.OtherGUID;
                        int int_Ordinal;

                        // The menu is updated for every point, including those skipped by the
                        // unset list and those of types not handled below.
                        updateMenu(_Pt);

                        
                        // Types 1, 2, 3 and 5 are handled; any other type reaches only updateMenu.
                        // Each break inside an if leaves the enclosing switch, so a skipped point
                        // applies nothing.
                        switch (int_Type)
                        {
                            case 1:
                                if (this.cls_DocumentEditorInterface != null)
                                {
                                    if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.ElementID == int_Element.ToString()))
                                    {
                                        break;
                                    }
                                    int_Ordinal = -1;

                                    // Counted elements pass their highest ordinal; every other
                                    // history element passes -1.
                                    if (clsPointsData.IsCountedElement(int_Type, int_Category, int_Element))
                                    {
                                        int_Ordinal = this.getMaxOrdinal(int_Type, int_Category, int_Element);
                                    }

                                    this.cls_DocumentEditorInterface.SetHistoryChecked(int_Element, int_Category.ToString(), true, int_Ordinal,str_Other);
                                }
                                break;
                            
                            case 2:
                                if (this.cls_DocumentEditorInterface != null)
                                {
                                    if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.ElementID == int_Element.ToString()))
                                    {
                                        break;
                                    }
                                    this.cls_DocumentEditorInterface.SetExamItemSelected(int_Element.ToString(), true);
                                }
                                break;

                            case 3:
                                switch (int_Category)
                                {
                                    case 1:
                                    case 2:
                                        if (this.cls_DocumentEditorInterface != null)
                                        {
                                            if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.ElementID == int_Element.ToString()))
                                            {
                                                break;
                                            }
                                            // The editor receives the duplicate count minus one,
                                            // so a count of 1 passes 0 and a count of 3 passes 2.
                                            int_Ordinal = this.getDuplicateCount(_Note.point);
                                            this.cls_DocumentEditorInterface.SetDecisionItem(int_Element.ToString(), true, int_Ordinal - 1);
                                        }
                                        break;

                                    case 4:
                                        if (this.cls_DocumentEditorInterface != null)
                                        {
                                            if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.ElementID == int_Element.ToString()))
                                            {
                                                break;
                                            }
                                            this.cls_DocumentEditorInterface.SetDecisionItem(int_Element.ToString(), true, -1);
                                        }
                                        break;

                                    case 5:
                                        if (this.cls_DocumentEditorInterface != null)
                                        {
                                            if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.ElementID == int_Element.ToString()))
                                            {
                                                break;
                                            }
                                            this.cls_DocumentEditorInterface.SetDecisionItem(int_Element.ToString(), true, -1);
                                        }
                                        break;

                                    case 6:
                                        if (this.cls_DocumentEditorInterface != null)
                                        {
                                            // Category 6 is matched on category and OtherGUID as
                                            // well, since SetDecisionRisk is keyed by OtherGUID.
                                            if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.ElementID == int_Element.ToString() && element.CategoryID == int_Category && element.OtherGUID == str_Other))
                                            {
                                                break;
                                            }
                                            this.cls_DocumentEditorInterface.SetDecisionRisk(str_Other, int_Element.ToString(), true);
                                        }
                                        break;

                                    case 7:
                                    case 8:
                                        if (this.cls_DocumentEditorInterface != null)
                                        {
                                            if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.ElementID == int_Element.ToString()))
                                            {
                                                break;
                                            }
                                            int_Ordinal = this.getDuplicateCount(_Note.point);
                                            this.cls_DocumentEditorInterface.SetAMADecisionItem(int_Element.ToString(), true, int_Ordinal - 1);
                                        }
                                        break;
                                }
                                break;

                            case 5:
                                if (_unsetArgs != null && _unsetArgs.Exists(element => element.ElementTypeID == int_Type && element.OtherGUID == str_Other))
                                {
                                    break;
                                }
                                // A note point whose macro cannot be added has its box removed.
                                if (!this.addNoteMacro(cls_NoteMacros.GetNoteMacroByID(_Pt.OtherGUID)))
                                {
                                    this.removeBox(_Pt);
                                }
                                break;
                        }
                    }
                }
            }

            if (AuditedDocumentData != null)
            {
                AuditedDocumentData.isLoading = false;
            }

            // With an audit prep, the prep gets the audited ID and document, or nulls when no
            // audited data was built. Otherwise the parent form receives the data.
            if (selectedAuditPrep != null)
            {
                if (AuditedDocumentData != null)
                {
                    selectedAuditPrep.AuditedDocumentID = this.cls_Document.ID;
                    selectedAuditPrep.AuditedDocument = AuditedDocumentData.doc;
                }
                else
                {
                    selectedAuditPrep.AuditedDocumentID = null;
                    selectedAuditPrep.AuditedDocument = null;
                }
            }
            else if(parentForm != null)
            {
                parentForm.setDocument(AuditedDocumentData, selectedAuditPrep != null);
            }
            setAllNoteMacros();

            cls_Icons = new clsIcons(cls_Document);
            ApplyIcons();

            // Assign Graphics
            if (CurrentPageIndex > 0 && CurrentPageIndex < cls_Document.Pages.Count)
            {
                // A stored index inside the page range other than 0 is kept; for example, index 2
                // of 5 pages shows page 3. Index 0, or an index at or past the count, falls back
                // to the first page.
                cls_Document.CurrentPage = CurrentPageIndex + 1;
                cls_Page = cls_Document.GetCurrentPage();
            }
            else
            {
                cls_Page = cls_Document.GetFirstPage();
            }

            pbxPage.Image = cls_Page.GetGraphics();
            // The label uses the document's own one-based CurrentPage and TotalPages.
            lblPages.Text = "Page " + cls_Document.CurrentPage.ToString() + " of " + cls_Document.TotalPages.ToString();

            HighlightParent();

            Cursor.Current = Cursors.Default;

            // SelectedDocument is re-synced with the selected row when their IDs differ. It
            // becomes null if the row's ID is missing from dictAuditedDocuments.
            if (this.lsvAuditedDocuments.SelectedRows.Count > 0)
            {
                string _Selected = this.lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString() ?? "";
                if (_Selected != this.SelectedDocument?.DocumentID)
                {
                    if (dictAuditedDocuments.ContainsKey(_Selected))
                    {
                        this.SelectedDocument = dictAuditedDocuments[_Selected].Clone();
                    }
                    else
                    {
                        this.SelectedDocument = null;
                    }
                }
            }

            if(this.SelectedDocument != null)
            {
                txtDocumentName.Text = this.SelectedDocument.DocumentName.ToString();
            }
        }
        /// <summary>
        /// Resets every tree node in catLookup to a count of 0 with image key "0". Nodes whose text
        /// contains "(ROS)" also grey out their "All Others Reviewed" child.
        /// </summary>
        private void ResetMenu()
        {
            // The keys are copied first because the loop writes back into catLookup while walking
            // them.
            foreach (TreeNode _Node in catLookup.Keys.ToList())
            {
                catLookup[_Node] = 0;
                _Node.ImageKey = "0";
                _Node.SelectedImageKey = "0";

                if (_Node.Text.Contains("(ROS)"))
                {
                    TreeNode _Others = _Node.Nodes.Cast<TreeNode>().Where(o => o.Text.Contains("All Others Reviewed")).FirstOrDefault();

                    if (_Others != null)
                    {
                        _Others.ForeColor = SystemColors.GrayText;
                    }
                }
            }
        }

        private void ApplyIcons()
        {
            //No implementation.
        }

        private void setAllNoteMacros()
        {
            //No implementation.
        }
        /// <summary>
        /// Colors the original row whose ID matches cls_Document.ParentID blue and white, and the
        /// audited row matching cls_Document.ID grey and red. Every other row in both grids is set
        /// to white and black, which clears earlier highlights. cls_Document must be non-null, and
        /// every row needs a DocumentID value.
        /// </summary>
        private void HighlightParent()
        {
            string str_ParentID = this.cls_Document.ParentID;
            string str_AuditedID = this.cls_Document.ID;

            foreach (DataGridViewRow _Row in lsvOriginalDocuments.Rows)
            {
                if (_Row.Cells["DocumentID"].Value.ToString() == str_ParentID)
                {
                    _Row.DefaultCellStyle.BackColor = Color.DodgerBlue;
                    _Row.DefaultCellStyle.ForeColor = Color.White;
                }
                else
                {
                    _Row.DefaultCellStyle.BackColor = Color.White;
                    _Row.DefaultCellStyle.ForeColor = Color.Black;
                }
            }

            foreach (DataGridViewRow _Row in lsvAuditedDocuments.Rows)
            {
                if (_Row.Cells["DocumentID"].Value.ToString() == str_AuditedID)
                {
                    _Row.DefaultCellStyle.BackColor = Color.LightGray;
                    _Row.DefaultCellStyle.ForeColor = Color.Red;
                }
                else
                {
                    _Row.DefaultCellStyle.BackColor = Color.White;
                    _Row.DefaultCellStyle.ForeColor = Color.Black;
                }
            }
        }
        #endregion
    }
}
