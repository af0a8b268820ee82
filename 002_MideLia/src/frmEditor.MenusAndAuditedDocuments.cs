/*
 * Removes placed boxes from document pages and keeps the category tree's count images, the "All
 * Others Reviewed" node and the check state in step with what remains, handles the menu commands,
 * sets up the editor when the form loads and fills and refreshes the audited documents grid.
 * Removal flows from removeBoxAndUnsetCheck or updateMenu into the two removeBox overloads, which
 * take the note out of the page, the audited data and the selected document and then call
 * updateMenu to recount. updateMenu can itself call removeBox for audited points, which re-enters
 * updateMenu for the same element. frmEditor_Load builds the numbered tree images that updateMenu
 * selects by count, and LoadAuditedDocuments must run before ReloadAuditedDocuments can refresh
 * from the cache in the grid's Tag and the revision timestamp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Mibemex;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.Images;
using Mibemex.DataAccess.Office;
using Mibemex.UIControls;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Patient;
using System.Linq;

namespace MideLia
{
    public partial class frmEditor : Form, iPatient, iLockable
    {
        /// <summary>
        /// Recounts the placed elements of elem's type and category across every page and writes
        /// that count into catLookup and the tree node's image. For "(ROS)" nodes it also sets the
        /// color of the "All Others Reviewed" child, and it may remove audited points that hold
        /// that macro.
        /// </summary>
        private void updateMenu(clsPointsData elem)
        {
            // The lambdas below read the element through this wrapper rather than through the
            // parameter itself.
            var context = new { elem = elem };
            Dictionary<string, PageGraphics> pages = cls_Document.getPages();

            int count = 0;

            // Looks up the tree node whose catLookup value equals the element's type ID; when no
            // entry matches, the result is null and the method changes nothing.
            var treeNodeWithMacro = catLookup.Where(o => o.Value == context.elem.ElementTypeID).Select(o => o.Key).FirstOrDefault();

            // Sums across all pages, so two placements on one page and one on another give a count
            // of 3.
            foreach (PageGraphics page in pages.Values)
            {
                count += page.PageNotes.GetCategoryCount(context.elem.ElementTypeID, context.elem.ElementCategoryID);
            }

            if (treeNodeWithMacro != null)
            {
                // The count is stored back in catLookup, and its string picks the matching image
                // built in frmEditor_Load: 3 shows a red "3", and 0 shows the dotted-line image.
                catLookup[treeNodeWithMacro] = count;
                treeNodeWithMacro.ImageKey = count.ToString();
                treeNodeWithMacro.SelectedImageKey = count.ToString();

                // Only nodes whose text contains "(ROS)" get the extra handling of their "All
                // Others Reviewed" child; for any other node the method ends after the image
                // update.
                if (treeNodeWithMacro.Text.Contains("(ROS)"))
                {
                    var allOthersReviewedNode = treeNodeWithMacro.Nodes.Cast<TreeNode>().Where(o => o.Text.Contains("All Others Reviewed")).FirstOrDefault();
                    if (count > 0)
                    {
                        var hasAllOthersReviewedMacro = false;
                        
                        if (AuditedDocumentData != null)
                        {
                            // This is only true when exactly one element of this category is
                            // placed and an audited point of it holds "All Others Reviewed". In
                            // that case the lone placed element is taken to be that macro.
                            hasAllOthersReviewedMacro = AuditedDocumentData.points.Cast<clsPointsData>().Where(o => o.ElementTypeID == context.elem.ElementTypeID && o.ElementCategoryID == context.elem.ElementCategoryID && o.Note.Contains("All Others Reviewed")).FirstOrDefault() != null && count == 1;
                        }
                        else
                        {
                            hasAllOthersReviewedMacro = false;
                        }
                        
                        // Either other elements of this category are placed or no audited macro
                        // point matches, so the child node is shown as usable: blue while
                        // selected, black otherwise.
                        if (hasAllOthersReviewedMacro == false)
                        {
                            if (allOthersReviewedNode != null)
                            {
                                if (allOthersReviewedNode.IsSelected)
                                {
                                    allOthersReviewedNode.ForeColor = Color.Blue;
                                }
                                else
                                {
                                    allOthersReviewedNode.ForeColor = Color.Black;
                                }
                            }
                        }
                        else
                        {
                            // ToList takes a snapshot before the loop, so the points iterated do
                            // not depend on changes removeBox makes to the audited data while the
                            // loop is still running.
                            var source = AuditedDocumentData.points.Cast<clsPointsData>().Where(o => o.ElementTypeID == context.elem.ElementTypeID && o.ElementCategoryID == context.elem.ElementCategoryID && o.Note.Contains("All Others Reviewed")).ToList();
                            // While documents are being switched, the matching audited points are
                            // left in place; only the node's appearance is updated.
                            if (!isChangingDocs)
                            {
                                foreach (var point in source)
                                {
                                    // Each call removes the box at the point's start position and
                                    // re-enters updateMenu for this element, which recounts from
                                    // the pages as they are after the removal.
                                    removeBox(point);
                                }
                            }
                            
                            if (allOthersReviewedNode != null)
                            {
                                if (allOthersReviewedNode.IsSelected)
                                {
                                    // Selection moves to the parent category node so that the
                                    // grayed-out child is not left as the selected node.
                                    treeView1.SelectedNode = treeNodeWithMacro;
                                }

                                allOthersReviewedNode.ForeColor = SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        // With nothing of this category placed, the child node is grayed out in
                        // the same way, and selection moves to the parent if the child held it.
                        if (allOthersReviewedNode != null)
                        {
                            if (allOthersReviewedNode.IsSelected)
                            {
                                treeView1.SelectedNode = treeNodeWithMacro;
                            }
                            allOthersReviewedNode.ForeColor = SystemColors.GrayText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the box of a stored point by finding its page by PageID and removing at the
        /// point's StartX/StartY, then refreshes that page and the menu counts. Nothing happens
        /// when no document is loaded or the document has no page with that ID.
        /// </summary>
        private void removeBox(clsPointsData elem)
        {
            if (cls_Document != null)
            {
                Dictionary<string, PageGraphics> pages = cls_Document.getPages();

                if (pages.ContainsKey(elem.PageID))
                {
                    PageGraphics page = pages[elem.PageID];
                    removeBox(new Point(elem.StartX, elem.StartY), page);
                    page.CreateGraphics();
                    updateMenu(elem);
                }
            }
        }

        /// <summary>
        /// Removes the note at a position on the given page, or on the current page cls_Page when
        /// none is given, and returns the removed point or null if nothing was found there. The
        /// point is dropped from the page notes, the audited document data and the matching page of
        /// SelectedDocument, and the picture box is redrawn only when the page is the one on
        /// screen.
        /// </summary>
        private clsPointsData removeBox(Point position, PageGraphics usingPage = null)
        {
            if (usingPage == null)
                usingPage = cls_Page;

            // isClearing stays true across all the removal steps and is cleared just before
            // returning.
            isClearing = true;
            removeNoteFromPoint(position, usingPage);
            clsPointsData removedElem = usingPage.PageNotes.RemoveNote(position);
            setAllNoteMacros();

            // Without a removed point there is nothing to take out of the audited data or the
            // selected document, so both of these steps are skipped.
            if (AuditedDocumentData != null && removedElem != null)
            {                
                AuditedDocumentData.removePoint(removedElem);
            }

            if (removedElem != null && SelectedDocument != null)
            {
                // SelectedDocument keeps its own page and point lists, so the removed point is
                // matched by PageID and then by PointID rather than by reference.
                clsPagesData pageToBeChanged = SelectedDocument.Pages.Where(p => p.PageID == removedElem.PageID).FirstOrDefault();

                if (pageToBeChanged != null)
                {
                    clsPointsData elementToBeRemoved = pageToBeChanged.Points.Where(p => p.PointID == removedElem.PointID).FirstOrDefault();

                    if (elementToBeRemoved != null)
                    {
                        pageToBeChanged.Points.Remove(elementToBeRemoved);
                    }
                }
            }

            // Pages that are not displayed are not redrawn here; the removeBox(clsPointsData)
            // overload regenerates its own page separately.
            if (cls_Page == usingPage)
            {
                cls_Page.CreateGraphics();
                pbxPage.Image = cls_Page.GetGraphics();
            }

            isClearing = false;
            return removedElem;
        }

        private void mnui_Remove_Click(object sender, System.EventArgs e)
        {
            removeBoxAndUnsetCheck(true);
        }

        /// <summary>
        /// Removes either the box under pt_Current on the current page (true) or focusedPoint
        /// wherever it lies (false), then recounts and may clear the element's check. In the false
        /// branch elem is focusedPoint even if its page was not found, and removeBox(clsPointsData)
        /// has already run updateMenu once.
        /// </summary>
        private void removeBoxAndUnsetCheck(bool usePt_Current)
        {
            // The document is marked dirty before the removal, even when no box turns out to be at
            // the position.
            isDirtyDocument = true;
            clsPointsData elem;

            if (!usePt_Current)
            {
                elem = focusedPoint;
                removeBox(focusedPoint);
            }
            else
            {
                elem = removeBox(pt_Current);
            }

            if (elem != null && cls_Document != null)
            {
                updateMenu(elem);
                Dictionary<string, PageGraphics> pages = cls_Document.getPages();
                int duplicateCount = 0;

                // Counts the remaining duplicates of this element on all pages to decide whether
                // its check should be cleared.
                foreach (PageGraphics page in pages.Values)
                {
                    duplicateCount += page.PageNotes.getDuplicateCount(elem);
                }

                // The check is cleared when no duplicates remain, or always when the element has
                // an ordinal. For example, a duplicate count of 2 with Ordinal -1 leaves the check
                // set, while a count of 0 clears it; the count is passed to setCheck either way.
                if (duplicateCount <= 0 || elem.Ordinal != -1)
                {
                    setCheck(elem.ElementTypeID, elem.ElementID, elem.ElementCategoryID, false, duplicateCount, elem.OtherGUID);
                }
            }
        }

        /// <summary>
        /// Redraws the box for the selected tree node, drawing a note macro box when the node's Tag
        /// is a clsNoteMacrosData and an element box otherwise; it does nothing when no node is
        /// selected.
        /// </summary>
        private void ChangeNode()
        {
            if (selectedNode == null)
                return;

            treeView1.Tag = true;

            if (selectedNode.Tag is clsNoteMacrosData)
            {
                isDirtyDocument = true;
                DrawNoteMacroBox(selectedNode);
            }
            else
            {
                isDirtyDocument = true;
                DrawElementBox(selectedNode);
            }
        }

        private void mnui_Change_Click(object sender, System.EventArgs e)
        {
            ChangeNode();
        }

        public void closeForm(bool SaveForm)
        {
        }

        #region Audited Document Saving
        
        /// <summary>
        /// Gives the audited document ID from the audit prep when one is selected, where a null ID
        /// becomes "". Otherwise it comes from the parent form, and it is "" when neither exists.
        /// </summary>
        private string parentAuditedDocumentID
        {
            get
            {
                if (selectedAuditPrep != null)
                {
                    return selectedAuditPrep.AuditedDocumentID != null ? selectedAuditPrep.AuditedDocumentID : "";
                }
                else if (parentForm != null)
                {
                    return parentForm.AuditedDocumentID;
                }

                return "";
            }
        }

        #endregion

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BrowseForDocument();
        }

        /// <summary>
        /// Saves only when a document with at least one page is loaded. When the document is the
        /// audited document of an existing visit (and no audit prep is selected), it only updates
        /// the in-memory data and defers the save to the visit; in every other case saveDoc runs.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(cls_Document != null && cls_Document.TotalPages > 0)
            {
                if(selectedAuditPrep == null && parentForm != null && parentForm.Visit != null && parentForm.Visit.isNewVisit == false && 
                    parentForm.Visit.AuditedDocument != null && parentForm.AuditedDocumentID == cls_Document.ID)
                {
                    cls_Document.Name = txtDocumentName.Text;

                    // A blank or whitespace-only name becomes "Untitled Document" on cls_Document;
                    // the audited document's DocumentName below still takes the raw text box
                    // value.
                    if (cls_Document.Name.Trim() == "")
                        cls_Document.Name = "Untitled Document";

                    if (AuditedDocument != null && AuditedDocument.doc != null)
                        AuditedDocument.doc.DocumentName = txtDocumentName.Text;

                    // In this branch selectedAuditPrep is null, so the second argument is always
                    // false.
                    setDocument(AuditedDocumentData, selectedAuditPrep != null);

                    MessageBox.Show(this, "Changes to the document will not take effect until the visit is saved.", "Document Save Pending");
                    
                }
                else
                {
                    saveDoc();
                }
            }
        }

        private void printSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            prnt_Dialog.ShowDialog(this);
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadReport(true);
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadReport(false);
        }

        private void patientToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenManagement("Patient");
        }

        private void attendingProviderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenManagement("Attending Provider");
        }

        /// <summary>
        /// The management form is shown modally, so the Unlock and data-change handlers are
        /// attached only while it is open and are detached once ShowDialog returns.
        /// </summary>
        private void OpenManagement(string strTab)
        {
            using (Mibemex.Business.Management.frmManagement mgmtForm = new Mibemex.Business.Management.frmManagement(strTab, SelectedOffice, SelectedUser, this, null, null, this, frm_Main_PollTimer, frm_Main_IdleTimer, true))
            {
                mgmtForm.onUnlock += Unlock;
                mgmtForm.onDataChange += HandleDataChanged;
                mgmtForm.ShowDialog(this);
                mgmtForm.onUnlock -= Unlock;
                mgmtForm.onDataChange -= HandleDataChanged;
            }
        }

        private void cmnu_Elements_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            
        }

        /// <summary>
        /// Sets up the editor while isLoading is true: cursor, tree images, document lists, note
        /// macros, the category menu, patient and provider fields, then the audited or original
        /// document to show, layout and pending unsets. isLoading is cleared only after all of
        /// these steps.
        /// </summary>
        private void frmEditor_Load(object sender, EventArgs e)
        {
            isLoading = true;
            clsDocuments = new Documents();                        
            ImagesLookup = new Dictionary<string, clsImagesData>();
            this.Text = this.Text + " - " + MibemexVariables.GetData<string>("OfficeName");
            try
            {
                // Loads a pen cursor from the Windows cursors folder; if loading fails for any
                // reason, the hand cursor is used instead.
                pen = new Cursor(Environment.GetEnvironmentVariable("windir") + @"\cursors\pen_m.cur");
            }
            catch
            {
                pen = Cursors.Hand;
            }
            ImageList imgList = new ImageList();

            // Builds 99 images of 20x20 pixels keyed "0" to "98": key "0" is a dotted black line
            // and the others show the number in red. updateMenu picks among them by count.
            for (int i = 0; i < 99; i++)
            {
                Bitmap bmpLocation = new Bitmap(20, 20);
                using (Graphics gp = Graphics.FromImage(bmpLocation))
                {
                    string numberString = i.ToString();
                    if (i == 0)
                    {
                        numberString = "-";
                        using (Pen p = new Pen(Color.Black, 5))
                        {
                            p.DashStyle = DashStyle.Dot;
                            gp.DrawLine(p, new Point(0, 10), new Point(10, 10));
                        }
                    }
                    else
                    {
                        gp.DrawString(numberString, Arial12, Brushes.Red, (PointF)(new Point(0, 2)));
                    }

                    imgList.Images.Add(i.ToString(), bmpLocation);
                }
            }
            treeView1.ImageList = imgList;
            // Raises the Auto button's click handler programmatically before the documents are
            // loaded.
            bttnAuto.PerformClick();
            currentCursor = pen;
            LoadOriginalDocuments();
            LoadAuditedDocuments();
            notes = cls_NoteMacros.GetNoteMacros(MibemexVariables.GetData<string>("OfficeID"));
            Documents docs = new Mibemex.DataAccess.Office.Documents.Documents();
            // Fills catLookup and the tree from the document editor menu; updateMenu depends on
            // catLookup being filled here.
            docs.GetDocumentEditorMenu(catLookup, treeView1);
            BuildRightClickMenu();
            // Without an audit prep, the visit date, patient and provider come from the parent
            // form. With one, they come from the prep, and the patient ID box is locked with a
            // tooltip that explains where to change it.
            if (parentForm != null)
            {
                if (selectedAuditPrep == null)
                {
                    dtpVisitDate.Value = parentForm.VisitDate;
                    SetPatientInformation(new clsPatientData() { PatientID = parentForm.PatientID, FirstName = parentForm.FirstName, LastName = parentForm.LastName, Gender = parentForm.Gender, OfficeID = parentForm.SelectedOffice.OfficeID, DOB = parentForm.DOB.ToShortDateString() });
                    SetAttendingProviderInformation(new clsAttendingProviderData() { ProviderID = parentForm.AttendingProviderID }, 0);
                }
                else
                {
                    // DateTimePicker throws when Value is set below MinDate, so earlier visit
                    // dates are clamped to MinDate.
                    if(selectedAuditPrep.VisitDate < dtpVisitDate.MinDate)
                    {
                        dtpVisitDate.Value = dtpVisitDate.MinDate;
                    }
                    else
                    {
                        dtpVisitDate.Value = selectedAuditPrep.VisitDate.Value;
                    }

                    SetPatientInformation(selectedAuditPrep.Patient);
                    SetAttendingProviderInformation(selectedAuditPrep.AttendingProvider, 0);
                    txtPatientID.ReadOnly = true;
                    txtPatientID.Cursor = Cursors.No;
                    txtPatientID.MouseEnter += txtPatientID_MouseEnter;
                    txtPatientID.MouseLeave += txtPatientID_MouseLeave;
                } 
            }

            // The audit prep's audited document takes precedence over the parent form's; an empty
            // ID loads nothing.
            if (selectedAuditPrep != null)
            {
                if (selectedAuditPrep.AuditedDocumentID != null && selectedAuditPrep.AuditedDocumentID != "")
                {
                    LoadAuditedDocument(selectedAuditPrep.AuditedDocumentID);
                }
            }
            else if (parentForm != null)
            {
                if (parentForm.AuditedDocumentID != "")
                {
                    LoadAuditedDocument(parentForm.AuditedDocumentID);
                }
            }
            // The first selected original document is loaded only if no audited document row ended
            // up selected.
            if (lsvAuditedDocuments.SelectedRows.Count == 0 && lsvOriginalDocuments.SelectedRows.Count > 0)
            {
                string id = lsvOriginalDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
                LoadDocument(id);
            }
            normalWidth = tabControl1.Width;
            // The main panel fills the form width left over beside the tab control, minus padding.
            this.pnlMain.Width = this.Width - (this.tabControl1.Width + padding);

            // Unset requests stored under a shared key are applied once to the loaded audited
            // document, and the key is then removed so they are not applied again.
            if (AuditedDocumentData != null)
            {
                List<BraleNiaUnsetEventArgs> lst = MibemexVariables.GetData<List<BraleNiaUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");
                if (lst != null)
                {
                    foreach (BraleNiaUnsetEventArgs e2 in lst)
                    {
                        cls_DocumentEditorInterface_ElementUnset(e2, false);
                    }

                    MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");
                }
            }
            FormSizer.LoadSize(this);
            this.isLoading = false;
            WorkingImage.CloseWorkingImage();
        }

        private void txtPatientID_MouseEnter(object sender, EventArgs e)
        {
            tt_Description.SetToolTip(txtPatientID, "Changes to patients for existing Audit Preps must be made through Management >> Patient");

            tt_Description.Active = true;
        }

        private void txtPatientID_MouseLeave(object sender, EventArgs e)
        {
            tt_Description.Active = false;
        }


        #region Audited Document Methods

        /// <summary>
        /// Clears the Audited Document grid and reloads all the Audited Documents
        /// </summary>
        private void LoadAuditedDocuments()
        {
            // Remembers the selected row's DocumentID so it can be reselected after the grid is
            // rebuilt.
            string selectedDocID = "";
            if (lsvAuditedDocuments.SelectedRows.Count > 0)
            {
                selectedDocID = lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
            }
            List<string> IDsToForceShow = new List<string>();

            // Audited documents of the parent and child visits are always shown; the visit's own
            // audited document is added only when an audit prep is selected. Without a Visit
            // object, the IDs are read from the shared variables instead.
            if (parentForm.Visit != null)
            {
                if (parentForm.Visit.ParentVisit != null && parentForm.Visit.ParentVisit.AuditedDocumentID != null && parentForm.Visit.ParentVisit.AuditedDocumentID != "")
                {
                    IDsToForceShow.Add(parentForm.Visit.ParentVisit.AuditedDocumentID);
                }
                if (parentForm.Visit.ChildVisit != null && parentForm.Visit.ChildVisit.AuditedDocumentID != null && parentForm.Visit.ChildVisit.AuditedDocumentID != "")
                {
                    IDsToForceShow.Add(parentForm.Visit.ChildVisit.AuditedDocumentID);
                }

                if (selectedAuditPrep != null && parentForm.Visit.AuditedDocumentID != null && parentForm.Visit.AuditedDocumentID != "") //Only add the selected visit's audited due to special circumstances AuditedDocuments
                {
                    IDsToForceShow.Add(parentForm.Visit.AuditedDocumentID);
                }
            }
            else
            {
                string docID = MibemexVariables.GetData<string>("CurrentVisitAuditedDocumentID");
                if (docID != null && docID != "")
                {
                    IDsToForceShow.Add(docID);
                }

                string parentDocID = MibemexVariables.GetData<string>("CurrentVisitsParentsDocID");
                if (parentDocID != null && parentDocID != "")
                {
                    IDsToForceShow.Add(parentDocID);
                }
            }

            string originalAuditedDocumentID = "";
            if (selectedAuditPrep != null)
                originalAuditedDocumentID = AuditPrepOriginalAuditedDocumentID;
            else
                originalAuditedDocumentID = parentForm.SavedVisitsAuditedDocumentID;
            
            // Initial population - get all Audited Documents
            List<clsDocumentsData> documents = clsDocuments.GetAuditedDocuments(SelectedOffice.OfficeID, originalAuditedDocumentID, true, IDsToForceShow);

            // Only need to update these while on a visit                
            if (selectedAuditPrep == null && parentForm != null && parentForm.Visit != null && parentForm.Visit.isNewVisit == false &&
                parentForm.Visit.AuditedDocument != null)
            {
                // For an existing visit that has an audited document, the fetched entries are
                // replaced with the visit's in-memory data for the current audited document ID.
                documents = DocumentsListWithReplacedDataFromVisit(documents, parentForm.AuditedDocumentID);
            }

            // Sort by name by default
            documents = documents.OrderBy(d => d.DocumentName).ToList();

            // The dictionary is keyed by DocumentID, so a later entry with the same ID overwrites
            // an earlier one.
            dictAuditedDocuments = new Dictionary<string, clsDocumentsData>();
            foreach (clsDocumentsData doc in documents)
            {
                dictAuditedDocuments[doc.DocumentID] = doc;
            }
                        
            ReloadDocumentGrid(dictAuditedDocuments, false);

            SelectAuditedDocument(selectedDocID);

            // The newest RevisionDate becomes the point ReloadAuditedDocuments fetches from; with
            // no documents it is null.
            if (dictAuditedDocuments.Count > 0)
                AuditedDocumentTimestamp = dictAuditedDocuments.Values.Max(d => d.RevisionDate);
            else
                AuditedDocumentTimestamp = null;

            // The same dictionary instance is kept in the grid's Tag, so ReloadAuditedDocuments
            // changes dictAuditedDocuments as well when it edits the cache.
            lsvAuditedDocuments.Tag = dictAuditedDocuments;

            // Unsubscribing before subscribing leaves exactly one handler attached, however many
            // times the list is loaded.
            lsvAuditedDocuments.SelectionChanged -= lsvAuditedDocuments_SelectionChanged;
            lsvAuditedDocuments.SelectionChanged += lsvAuditedDocuments_SelectionChanged;            
        }

        /// <summary>
        /// Reloads the Audited Documents and re-populates them.
        /// </summary>
        private void ReloadAuditedDocuments()
        {
            // Refreshes the cached list instead of rebuilding it: deleted documents are dropped,
            // and only documents revised since AuditedDocumentTimestamp are fetched and merged. An
            // empty or missing cache falls back to a full load.
            Dictionary<string, clsDocumentsData> cachedDocs = (Dictionary<string, clsDocumentsData>)lsvAuditedDocuments.Tag;
            if (cachedDocs == null || cachedDocs.Count == 0)
            {
                LoadAuditedDocuments();
                return;
            }

            string selectedDocID = "";
            if (lsvAuditedDocuments.SelectedRows.Count > 0)
            {
                selectedDocID = lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
            }

            // Remove the deleted documents
            HashSet<string> existingIDs = new HashSet<string>(clsDocuments.GetExistingDocumentIDs(str_OfficeID, false));
            List<string> docsToRemove = cachedDocs.Keys.Where(ID => !existingIDs.Contains(ID)).ToList();

            string docID = "";
            if (selectedAuditPrep != null)
                docID = AuditPrepOriginalAuditedDocumentID;
            else
                docID = parentForm.SavedVisitsAuditedDocumentID;

            // The original audited document of the prep or saved visit stays in the cache even
            // when it is no longer among the existing documents.
            foreach (string ID in docsToRemove)
            {
                if (ID != docID)
                {
                    cachedDocs.Remove(ID);
                }
            }

            List<string> IDsToForceShow = new List<string>();

            if (parentForm.Visit != null)
            {
                if (parentForm.Visit.ParentVisit != null && parentForm.Visit.ParentVisit.AuditedDocumentID != null && parentForm.Visit.ParentVisit.AuditedDocumentID != "")
                {
                    IDsToForceShow.Add(parentForm.Visit.ParentVisit.AuditedDocumentID);
                }
                if (parentForm.Visit.ChildVisit != null && parentForm.Visit.ChildVisit.AuditedDocumentID != null && parentForm.Visit.ChildVisit.AuditedDocumentID != "")
                {
                    IDsToForceShow.Add(parentForm.Visit.ChildVisit.AuditedDocumentID);
                }

                if (selectedAuditPrep != null && parentForm.Visit.AuditedDocumentID != null && parentForm.Visit.AuditedDocumentID != "") //Only add the selected visit's audited due to special circumstances AuditedDocuments
                {
                    IDsToForceShow.Add(parentForm.Visit.AuditedDocumentID);
                }
            }
            else
            {
                string doc = MibemexVariables.GetData<string>("CurrentVisitAuditedDocumentID");
                if (doc != null && doc != "")
                {
                    IDsToForceShow.Add(doc);
                }

                string parentDoc = MibemexVariables.GetData<string>("CurrentVisitsParentsDocID");
                if (parentDoc != null && parentDoc != "")
                {
                    IDsToForceShow.Add(parentDoc);
                }
            }

            // Get (only) the new/updated docs
            List<clsDocumentsData> documents = clsDocuments.GetAuditedDocuments(SelectedOffice.OfficeID, docID, AuditedDocumentTimestamp, true, IDsToForceShow);

            // Only need to update these while on a visit                
            if (selectedAuditPrep == null && parentForm != null && parentForm.Visit != null && parentForm.Visit.isNewVisit == false &&
                parentForm.Visit.AuditedDocument != null)
            {
                documents = DocumentsListWithReplacedDataFromVisit(documents, parentForm.AuditedDocumentID);
            }

            // Update the cached data
            foreach (clsDocumentsData doc in documents)
            {
                // A fetched document replaces its cached entry when it is visible or is the
                // original audited document; otherwise it is removed from the cache.
                if (doc.Visible || doc.DocumentID == docID)
                {
                    cachedDocs[doc.DocumentID] = doc;
                }
                else
                {
                    cachedDocs.Remove(doc.DocumentID);
                }
            }

            // Update the timestamp to the latest revision date
            if (documents.Count() > 0)
            {
                // The timestamp only moves forward: with a cached time T1 and a fetched maximum T2
                // later than T1, it becomes T2, and an older maximum leaves it at T1.
                DateTime? maxDate = documents.Max(d => d.RevisionDate);
                if (AuditedDocumentTimestamp == null || maxDate > AuditedDocumentTimestamp)
                {
                    AuditedDocumentTimestamp = maxDate;
                }
            }

            // Reload the actual grid
            ReloadDocumentGrid(cachedDocs, false);

            SelectAuditedDocument(selectedDocID);

            lsvAuditedDocuments.Tag = cachedDocs;

            lsvAuditedDocuments.SelectionChanged -= lsvAuditedDocuments_SelectionChanged;
            lsvAuditedDocuments.SelectionChanged += lsvAuditedDocuments_SelectionChanged;            
        }

        /// <summary>
        /// Selects a row corresponding to the provided document ID.
        /// 
        /// Clears the selection if no documentID provided.
        /// </summary>
        /// <param name="documentID"></param>
        private void SelectAuditedDocument(string documentID)
        {
            // if not empty, document id that had been saved
            if (!string.IsNullOrEmpty(documentID) && dictAuditedDocuments?.ContainsKey(documentID) == true)
            {
                // Finds the index of the grid row whose DocumentID cell matches the requested ID.
                int rowIndex = lsvAuditedDocuments.Rows.Cast<DataGridViewRow>()
                    .Where(o => o.Cells["DocumentID"].Value.ToString() == documentID)
                    .Select(o => o.Index)
                    .FirstOrDefault();

                if (rowIndex >= 0 && rowIndex < lsvAuditedDocuments.Rows.Count)
                {
                    // The flag is set around the selection change so that the SelectionChanged
                    // handler can tell that code, not the user, changed the row.
                    selectedAuditedDocProgrammaticallyChanged = true;
                    lsvAuditedDocuments.ClearSelection();
                    lsvAuditedDocuments.Rows[rowIndex].Selected = true;
                    selectedAuditedDocProgrammaticallyChanged = false;

                    // Scrolls the selected row into view if it is off screen.
                    if (lsvAuditedDocuments.SelectedRows[0].Displayed == false)
                    {
                        lsvAuditedDocuments.FirstDisplayedScrollingRowIndex = lsvAuditedDocuments.SelectedRows[0].Index;
                    }
                }
            } 
            else
            {
                // An ID that is not in dictAuditedDocuments is passed to UnselectDocuments before
                // the selection is cleared.
                if (!string.IsNullOrEmpty(documentID))
                {
                    // if even if no docs but is suppose to select a document, and in existing docs, unselect
                    UnselectDocuments(documentID, true);
                }

                // Default clearing selection
                selectedAuditedDocProgrammaticallyChanged = true;
                lsvAuditedDocuments.ClearSelection();
                selectedAuditedDocProgrammaticallyChanged = false;
            }
        }

        #endregion Audited Document Methods
    }
}
