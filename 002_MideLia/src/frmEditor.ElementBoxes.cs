/*
 * Keeps the boxes drawn on document pages in step with the element checks, note macros and visit
 * data held by the parent form. Unsetting an element deletes or removes its matching points, and
 * the parent-form handlers copy patient, provider and date changes into the editor or close it.
 * DrawNoteMacroBox and DrawElementBox add a new point, or change the point under pt_Current when
 * treeView1.Tag is true. Either way the point goes into the page notes, AuditedDocumentData and
 * SelectedDocument together, and then saveDoc runs for documents with no ParentID. Flags such as
 * isChangingDocs, isClearing and isUpdatingNM decide which handlers act or return early.
 */
using Mibemex;
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace MideLia
{
    public partial class frmEditor : Form, iPatient, iLockable
    {
        /// <summary>
        /// Removes the boxes matching an element the interface has unset. When no "Editor" data
        /// exists and the parent form has a visit, matching points are deleted from the visit's
        /// audited document by PointID. Otherwise they are removed from AuditedDocumentData through
        /// removeBox and the check is re-sent. isChangingDocs skips both paths.
        /// </summary>
        private void cls_DocumentEditorInterface_ElementUnset(Mibemex.UIControls.BraleNiaUnsetEventArgs e, bool isChecked)
        {
            // Ordinals containing "+" are left alone; the method returns before the ordinal is
            // converted to an integer.
            if (e.Ordinal.Contains("+"))
                return;

            // intOrdinal is the lower bound for non-macro matches: unsetting ordinal 2 picks
            // points with Ordinal 2, 3 and above but keeps 0 and 1.
            int intOrdinal = e.Ordinal.ToInteger();
            List<clsPointsData> points = new List<clsPointsData>();
            // This branch deletes stored points through clsPoints instead of removing boxes from
            // the page, and it never calls setCheck.
            if (!isChangingDocs && !MibemexVariables.DataExists("Editor") && parentForm != null && parentForm.Visit != null)
            {
                var vDoc = parentForm.Visit.AuditedDocument;
                if (vDoc != null)
                {

                    // Macro points match on type and OtherGUID alone, so every box of that macro
                    // on every page is chosen, whatever its ordinal.
                    if (e.ElementTypeID == 5) // Macro
                    {
                        points = vDoc.Pages.SelectMany(pg => pg.Points).Where(p => p.ElementTypeID == e.ElementTypeID && p.OtherGUID == e.OtherGUID).ToList();

                    }
                    else if (e.ElementID == "-1") // Custom Element
                    {
                        // Every custom element has ElementID -1, so OtherGUID tells them apart. A
                        // CategoryID of -1 on a type-1 element matches points of any category.
                        points = vDoc.Pages.Select(page => page).SelectMany(pg => pg.Points, (pg, p) => new { pg, p }).Where(a =>
                                a.p.ElementID == -1 &&
                                a.p.ElementTypeID == e.ElementTypeID &&
                                (a.p.ElementCategoryID == e.CategoryID || (e.CategoryID == -1 && e.ElementTypeID == 1)) &&
                                a.p.Ordinal >= intOrdinal &&
                                a.p.OtherGUID == e.OtherGUID).Select(a => a.p).ToList();
                    }
                    else
                    {
                        // The point's integer ElementID is compared as text with the event's
                        // string ElementID.
                        points = vDoc.Pages.Select(page => page).SelectMany(pg => pg.Points, (pg, p) => new { pg, p })
                        .Where(a =>
                                a.p.ElementID.ToString() == e.ElementID &&
                                a.p.ElementTypeID == e.ElementTypeID &&
                                (a.p.ElementCategoryID == e.CategoryID || (e.CategoryID == -1 && e.ElementTypeID == 1)) &&
                                a.p.Ordinal >= intOrdinal).Select(a => a.p).ToList();

                    }
                    // The document is marked dirty only when at least one point matched.
                    if (points.Any())
                    {
                        isDirtyDocument = true;
                    }

                    foreach (var point in points)
                    {
                        new clsPoints().DeleteNote(point.PointID);
                    }
                }
            }
            else if (!isChangingDocs && AuditedDocumentData != null)
            {
                if (e.ElementTypeID == 5) // Macro
                {
                    // Same three matching rules as above, applied to the points already loaded in
                    // AuditedDocumentData.
                    points = AuditedDocumentData.points.Where(p => p.ElementTypeID == e.ElementTypeID && p.OtherGUID == e.OtherGUID).ToList();
                }
                else if (e.ElementID == "-1") // Custom Element
                {
                    points = AuditedDocumentData.points.Where(p =>
                                p.ElementID == -1 &&
                                p.ElementTypeID == e.ElementTypeID &&
                                (p.ElementCategoryID == e.CategoryID || (e.CategoryID == -1 && e.ElementTypeID == 1)) &&
                                p.Ordinal >= intOrdinal &&
                                p.OtherGUID == e.OtherGUID).ToList();
                }
                else
                {
                    points = AuditedDocumentData.points.Where(p =>
                                p.ElementID.ToString() == e.ElementID &&
                                p.ElementTypeID == e.ElementTypeID &&
                                (p.ElementCategoryID == e.CategoryID || (e.CategoryID == -1 && e.ElementTypeID == 1)) &&
                                p.Ordinal >= intOrdinal).ToList();
                }

                // The boxes are removed before setCheck below, so the interface is updated after
                // the page no longer holds them.
                foreach (var point in points)
                {
                    removeBox(point);
                }

                if (points.Any())
                {
                    isDirtyDocument = true;
                    var point = points.FirstOrDefault();
                    if (point != null)
                    {
                        // When the element stays checked, the ordinal passed on is one lower:
                        // unsetting ordinal 3 sends 2 to setCheck, which forwards it for history,
                        // neuro and AMA items.
                        if (isChecked)
                        {
                            intOrdinal--;
                        }

                        setCheck(point.ElementTypeID, point.ElementID, point.ElementCategoryID, isChecked, intOrdinal, point.OtherGUID);
                    }
                }
            }
        }


        /// <summary>
        /// Writes the patient's fields into the editor; sender must be a clsPatientData.
        /// patientUpdatedProgrammatically is raised while the fields are written, and a call
        /// arriving while it is already set does nothing.
        /// </summary>
        public void frm_MainPatientChange(object sender, EventArgs e)
        {
            if (!patientUpdatedProgrammatically)
            {
                patientUpdatedProgrammatically = true;
                clsPatientData patient = (clsPatientData)sender;
                txtPatientID.Text = patient.PatientID;
                txtFirstName.Text = patient.FirstName;
                txtLastName.Text = patient.LastName;
                txtGender.Text = patient.Gender;
                // An empty DOB (a new visit's patient) gives MinValue, the picker's blank.
                dtpDOB.Value = DataConversion.ToDateTime(patient.DOB);
                patientUpdatedProgrammatically = false;
            }
        }

        /// <summary>
        /// Sender must be a Tuple whose first item is a table with Name and ProviderID columns and
        /// whose second item is the provider text to select. providerChangedByMibemex stays true
        /// while the combo box is rebound.
        /// </summary>
        public void frm_MainProviderListUpdated(object sender, EventArgs e)
        {
            providerChangedByMibemex = true;
            string currProvider = cboProvider.Text;
            var data = ((Tuple<DataTable, string>)sender);
            cboProvider.DisplayMember = "Name";
            cboProvider.ValueMember = "ProviderID";
            cboProvider.DataSource = data.Item1;
            ((CurrencyManager)cboProvider.BindingContext[data.Item1]).Refresh();
            // With an audit prep selected the provider typed before the rebind is kept; otherwise
            // the tuple's provider text is shown.
            if (selectedAuditPrep != null)
            {
                cboProvider.Text = currProvider;
            }
            else
            {
                cboProvider.Text = data.Item2;
            }
            providerChangedByMibemex = false;
        }

        public void frm_Main_onVisitDateChange(object sender, EventArgs e)
        {
            // Sender is the new visit date, boxed as a DateTime.
            dtpVisitDate.Value = (DateTime)sender;
        }

        /// <summary>
        /// Sender is the visit's new macro list. Every macro held here that is missing from it
        /// loses all of its boxes. isUpdatingNM is set meanwhile, so removeNoteFromPoint(Point,
        /// PageGraphics) leaves the parent's macro list untouched during the removal.
        /// </summary>
        public void frm_Main_NoteMacroChange(object sender, EventArgs e)
        {
            isUpdatingNM = true;
            if (noteMacros != null)
            {
                var noteMacroIds = (List<clsNoteMacrosData>)sender;
                foreach (var macro in noteMacros)
                {
                    if (!noteMacroIds.Exists(nm => nm.NoteMacroID == macro.NoteMacroID))
                    {
                        // Macro points have ElementTypeID 5 and store the macro's NoteMacroID in
                        // OtherGUID.
                        var usingPoints = AuditedDocumentData.points.Where(p => p.ElementTypeID == 5 && p.OtherGUID == macro.NoteMacroID).ToList();

                        if (usingPoints.Any())
                        {
                            isDirtyDocument = true;
                        }

                        foreach (var point in usingPoints) 
                        {
                            removeBox(point);
                        }
                    }
                }           
                       
            }
            isUpdatingNM = false;
        }

        public void HandleVisitChanged(bool isSplitSwap)
        {
            // A split swap closes the editor with isVisitChange false; any other visit change
            // closes it with isVisitChange true.
            isVisitChange = !isSplitSwap;
            Close();
        }

        public void HandleVisitSave(clsVisitMasterData Data)
        {
            // Only when the visit has an audited document, no audit prep is selected and a
            // document is selected: the document name is copied from cls_Document and a clone
            // replaces the visit's audited document.
            if(parentForm.Visit.AuditedDocument != null && selectedAuditPrep == null && SelectedDocument != null)
            {
                SelectedDocument.DocumentName = cls_Document.Name;
                parentForm.Visit.AuditedDocument = SelectedDocument.Clone();
            }
        }

        public void HandleAuditPrepChanged(object sender, EventArgs e)
        {
            // Closes the editor with isVisitChange set.
            isVisitChange = true;
            Close();
        }

        public void HandleDataChanged(object sender, DataChangeEventArg e)
        {
            // Passes the change to onDataChange subscribers, if any.
            onDataChange?.Invoke(sender, e);
        }
        #region Behavioral Functions

        private void handleElementChange(object sender, List<clsPointsData> args)
        {
            // While isClearing is set, boxes are not removed on element changes.
            if (isClearing)
                return;

            foreach (var point in args)
            {
                removeBox(point);
            }
        }

        /// <summary>
        /// Removes every box in AuditedDocumentData whose ElementID and type match the event.
        /// AuditedDocumentData must be set whenever isClearing is false.
        /// </summary>
        private void handleElement(object sender, interfaceArg e)
        {
            if (isClearing)
                return;

            var usingPoints = AuditedDocumentData.points.Where(o => o.ElementID == e.ElementID && o.ElementTypeID == e.TypeID).ToList();
            if(usingPoints == null)
                return;

            foreach (var point in usingPoints)
            {
                removeBox(point);
            }
        }

        /// <summary>
        /// Returns the node it is given, so in DrawNoteMacroBox the category and subcategory are
        /// the clicked node itself.
        /// </summary>
        private TreeNode GetTypeItem(TreeNode _mnui)
        {
            return _mnui;
        }

        private TreeNode GetTypeCategory(TreeNode _mnui)
        {
            return _mnui;
        }

        /// <summary>
        /// Adds the macro to the parent form's list when no audit prep is selected or the parent is
        /// an audit prep form. It returns false only for a null macro; otherwise it returns true,
        /// even when nothing was added.
        /// </summary>
        private bool addNoteMacro(clsNoteMacrosData noteToAdd)
        {
            if (noteToAdd == null)
                return false;

            if (parentForm != null)
            {
                if (selectedAuditPrep == null || parentForm.getIPatientType() == "frmAuditPrep")
                {
                    noteMacros = parentForm.getNoteMacros();
                    if (noteMacros != null)
                    {
                        // A macro already listed by NoteMacroID is skipped, so the visit text line
                        // below is appended only once per macro.
                        if (!noteMacros.Exists(n => n.NoteMacroID == noteToAdd.NoteMacroID))
                        {
                            noteMacros.Add(noteToAdd);
                            parentForm.AddMacrosToVisit(noteMacros);
                            // Appends one line of the form "name - contents" plus a newline to the
                            // visit.
                            parentForm.AddMacroToVisit(noteToAdd.MacroName + " - " + noteToAdd.MacroContents + Environment.NewLine);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Drops the macro named by the point's OtherGUID from the parent's list and pushes the
        /// shortened list back. Unlike the overload below, it does not count other boxes first.
        /// </summary>
        private void removeNoteFromPoint(clsPointsData noteToRemove)
        {
            if (parentForm != null)
            {
                if (selectedAuditPrep == null || parentForm.getIPatientType() == "frmAuditPrep")
                {
                    noteMacros = parentForm.getNoteMacros();
                    if (noteMacros != null)
                    {
                        var macro = noteMacros.Find(n => n.NoteMacroID == noteToRemove.OtherGUID);
                        if (macro != null)
                        {
                            noteMacros.Remove(macro);
                            if (parentForm != null)
                                parentForm.AddMacrosToVisit(noteMacros);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the box at a pixel position on the given page, or on the current page by default.
        /// It drops that box's macro from the visit only when getDuplicateCount, summed over all
        /// pages, gives at most one, and only while isUpdatingNM is false.
        /// </summary>
        private void removeNoteFromPoint(Point pt_Current, PageGraphics usingPage = null)
        {
            if (usingPage == null)
                usingPage = cls_Page;

            var point = usingPage.PageNotes.GetPoint(pt_Current);

            if (point != null)
            {
                //Check if other notes use this macro;
                int checkDuplicates = 0;

                foreach (var page in cls_Document.getPages().Values)
                {
                    checkDuplicates += page.PageNotes.getDuplicateCount(point);
                }


                if (checkDuplicates <= 1)
                {
                    var oldMacroID = point.OtherGUID;
                    if (parentForm != null && !isUpdatingNM)
                    {
                        if (selectedAuditPrep == null || parentForm.getIPatientType() == "frmAuditPrep")
                        {
                            noteMacros = parentForm.getNoteMacros();
                            if (noteMacros != null)
                            {
                                var macro = noteMacros.Find(n => n.NoteMacroID == oldMacroID);
                                if (macro != null)
                                {
                                    noteMacros.Remove(macro);
                                    if (parentForm != null)
                                        parentForm.AddMacrosToVisit(noteMacros);
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Draws a note macro box for a tree node whose Tag is a clsNoteMacrosData. The box is
        /// labelled from the macro type and node text; MacroTypeID 2 on a node "Knee" gives "Note
        /// Macro - Recommendation - Knee".
        /// </summary>
        private void DrawNoteMacroBox(TreeNode sender)
        {
            bool isToChange = false;
            TreeNode item = sender;
            clsNoteMacrosData macro = (clsNoteMacrosData)item.Tag;
            TreeNode category = GetTypeCategory(item);
            TreeNode subcategory = GetTypeItem(item);

            clsPointsData changedPoint = null;

            // treeView1.Tag true means the box under pt_Current is changed instead of a new box
            // being added.
            if (treeView1.Tag != null)
                isToChange = (bool)treeView1.Tag;

            string type = "Note Macro";
            switch (macro.MacroTypeID)
            {
                case 1:
                    type += " - Issue";
                    break;
                case 2:
                    type += " - Recommendation";

                    break;
                case 3:
                    type += " - Other";

                    break;
            }

            // GetTypeItem returns the node itself, so this first branch is the one taken whenever
            // a node is given.
            if (subcategory != null)
            {
                type += " - " + subcategory.Text;
            }
            else if (category != null)
            {
                type += " - " + category.Text;
            }
            else if (item != null)
            {
                type += " - " + item.Text;
            }

            cls_Page.DrawToGraphics(pt_Start, pt_End, (int)FormEnum.ElementTypes.Macro);

            if (isToChange)
            {
                // The point is cloned before ChangeNote so its old element, ordinal and OtherGUID
                // are still known after the change.
                var changingPoint = (clsPointsData) cls_Page.PageNotes.GetPoint(pt_Current).Clone();

                // A changed macro point gets type 5 and element 4, with the macro type in the
                // category slot and the macro ID as OtherGUID.
                changedPoint = cls_Page.PageNotes.ChangeNote(pt_Current, 5, 4, macro.MacroTypeID, type, macro.NoteMacroID, -1);
                if(AuditedDocumentData != null)
                    AuditedDocumentData.replacePoint(changingPoint, changedPoint);
                SelectedDocument_ReplacePoint(changedPoint);

                //Check if other notes use this macro;
                int checkDuplicates = 0;

                foreach (var page in cls_Document.getPages().Values)
                {
                    checkDuplicates += page.PageNotes.getDuplicateCount(changingPoint);
                }

                // The condition reduces to checkDuplicates <= 0 or an ordinal other than -1, the
                // same test DrawElementBox uses. For example, with two boxes left and ordinal -1,
                // the old element stays checked and its macro stays on the visit.
                if (!(checkDuplicates > 0 && changingPoint.Ordinal == -1 && (changingPoint.ElementID == changedPoint.ElementID || (checkDuplicates > 0)))) {
                    setCheck(changingPoint.ElementTypeID, changingPoint.ElementID, changingPoint.ElementCategoryID, false, checkDuplicates, changingPoint.OtherGUID);
                    removeNoteFromPoint(changingPoint);
                }

                cls_Page.CreateGraphics();
                isToChange = false;

                // The macro is added after the old one is removed. So if a box is changed to the
                // macro it already had, that macro is removed and then added back rather than left
                // removed.
                addNoteMacro((clsNoteMacrosData)sender.Tag);
                updateMenu(changingPoint);
            }
            else
            {
                addNoteMacro((clsNoteMacrosData)sender.Tag);
                // The new point gets a 32-digit hex GUID without hyphens, the macro type as
                // category and the macro ID as OtherGUID. It is then added to AuditedDocumentData
                // and to the selected document's current page so all three stay in step.
                var addingPoint = cls_Page.PageNotes.AddNote(Guid.NewGuid().ToString("N"), pt_Start, pt_End, (int)Colors.Red, (int)FormEnum.ElementTypes.Macro, macro.MacroTypeID, type, cls_Document.ID, macro.NoteMacroID, "", -1);

                if (AuditedDocumentData != null)
                    AuditedDocumentData.addPoint(addingPoint);

                if (SelectedDocument != null)
                    SelectedDocument.Pages[CurrentPageIndex].Points.Add(addingPoint);
            }

            // The page image is refreshed, and the document is saved only when its ParentID is
            // null or empty.
            pbxPage.Image = cls_Page.GetGraphics();
            if (cls_Document != null)
            {
                if (cls_Document.ParentID == "" || cls_Document.ParentID == null)
                {
                    saveDoc();
                }
            }
        }

        /// <summary>
        /// Draws a box from pt_Start to pt_End for an element node of the tree (its Tag an
        /// ElementPoint naming an Element), or an unassigned box (type -1) for any other node or
        /// none. With treeView1.Tag true the box under pt_Current is changed to the node instead,
        /// as DrawNoteMacroBox does. The element is checked on the visit through setCheck.
        /// </summary>
        private void DrawElementBox(TreeNode sender)
        {
            // treeView1.Tag true means change mode, as in DrawNoteMacroBox.
            bool isToChange = false;
            if (treeView1.Tag != null)
                isToChange = (bool)treeView1.Tag;

            // These defaults, with the label "Unassigned", stay in place for a null node or one
            // without an element, giving a type -1 box.
            int int_Type = -1, int_Category = -1, int_Element = -1;
            string str_OtherGUID = "";
            string type = "Unassigned";
            if (sender != null && sender.Tag is ElementPoint && ((ElementPoint)sender.Tag).Element != null)
            {
                ElementPoint point = (ElementPoint)sender.Tag;
                // The type ID comes from the Tag of the element's type node; the category ID stays
                // -1 when there is no category node.
                int_Type = ((ElementPoint)point.TypeElement.Tag).ID;
                if (point.CategoryElement != null)
                    int_Category = ((ElementPoint)point.CategoryElement.Tag).ID;
                int_Element = point.ID;
                str_OtherGUID = point.GUID ?? "";
                // Label example: type node "Exam", no category, node "Gait" gives "Exam - Gait".
                type = point.TypeElement.Text + (point.CategoryElement != null ? " - " + point.CategoryElement.Text : "") + " - " + sender.Text;
            }

            cls_Page.DrawToGraphics(pt_Start, pt_End, int_Type);

            if (isToChange)
            {
                // The point is cloned before ChangeNote so the old element can be unchecked
                // afterwards.
                var changingPoint = (clsPointsData)cls_Page.PageNotes.GetPoint(pt_Current).Clone();
                clsPointsData changedPoint = cls_Page.PageNotes.ChangeNote(pt_Current, int_Type, int_Element, int_Category, type, str_OtherGUID, -1);
                if (AuditedDocumentData != null)
                    AuditedDocumentData.replacePoint(changingPoint, changedPoint);
                SelectedDocument_ReplacePoint(changedPoint);

                // The old element is unchecked once no box of it is left, as removeBoxAndUnsetCheck
                // does.
                int checkDuplicates = 0;
                foreach (var page in cls_Document.getPages().Values)
                {
                    checkDuplicates += page.PageNotes.getDuplicateCount(changingPoint);
                }
                if (checkDuplicates <= 0 || changingPoint.Ordinal != -1)
                {
                    setCheck(changingPoint.ElementTypeID, changingPoint.ElementID, changingPoint.ElementCategoryID, false, checkDuplicates, changingPoint.OtherGUID);
                    removeNoteFromPoint(changingPoint);
                }

                cls_Page.CreateGraphics();
                // Both the old and the new point are passed to updateMenu.
                updateMenu(changingPoint);
                updateMenu(changedPoint);
            }
            else
            {
                var addingPoint = cls_Page.PageNotes.AddNote(Guid.NewGuid().ToString("N"), pt_Start, pt_End, int_Element, int_Type, int_Category, type, cls_Document.ID, str_OtherGUID, "", -1);

                if (AuditedDocumentData != null)
                    AuditedDocumentData.addPoint(addingPoint);

                if (SelectedDocument != null)
                    SelectedDocument.Pages[CurrentPageIndex].Points.Add(addingPoint);
                updateMenu(addingPoint);
            }

            // Runs after both the add and the change path, with ordinal -1. For a type -1 box
            // setCheck finds no matching case and does nothing.
            setCheck(int_Type, int_Element, int_Category, true, -1, str_OtherGUID);

            pbxPage.Image = cls_Page.GetGraphics();
            if (cls_Document != null)
            {
                if (cls_Document.ParentID == "" || cls_Document.ParentID == null)
                {
                    saveDoc();
                }
            }
        }

        /// <summary>
        /// Sends a check state to the document editor interface by element type. History (1) gets
        /// the category as text, the ordinal and the GUID, and Examination (2) gets the element ID
        /// only. Decision (3) branches on category: 0 does nothing, 1 passes the ordinal, 2, 4 and
        /// 5 pass none, 6 sets a risk by GUID, and 7 or 8 set an AMA item with the ordinal. Any
        /// other type, or a null interface, changes nothing.
        /// </summary>
        private void setCheck(int int_Type, int int_Element, int int_Category, bool isChecked, int ordinal = -1, string strOtherGUID = "")
        {
            if (cls_DocumentEditorInterface != null)
            {
                switch (int_Type)
                {
                    #region History
                    case 1:// History
                        cls_DocumentEditorInterface.SetHistoryChecked(int_Element, int_Category.ToString(), isChecked, ordinal, strOtherGUID);
                        break;
                    #endregion History


                    #region Examination
                    case 2:// Examination
                        cls_DocumentEditorInterface.SetExamItemSelected(int_Element.ToString(), isChecked);
                        break;
                    #endregion Examination


                    #region Decision
                    case 3:// Decision
                        var itemId = int_Element.ToString();

                        switch (int_Category)
                        {
                            #region Ortho
                            case 0:// Ortho
                                break;
                            #endregion Ortho


                            #region Neuro
                            case 1:// Neuro
                                cls_DocumentEditorInterface.SetDecisionItem(itemId, isChecked, ordinal);
                                break;
                            #endregion Neuro


                            #region Neck
                            case 2:// Neck
                                cls_DocumentEditorInterface.SetDecisionItem(itemId, isChecked);
                                break;
                            #endregion Neck


                            #region MedicalNecessity
                            case 4:// Medical Necessity
                                cls_DocumentEditorInterface.SetDecisionItem(itemId, isChecked);
                                break;
                            #endregion MedicalNecessity

                            #region Treatment
                            case 5:// Treatment
                                cls_DocumentEditorInterface.SetDecisionItem(itemId, isChecked);
                                break;
                            #endregion Treatment


                            #region Risks
                            case 6:// Risks
                                cls_DocumentEditorInterface.SetDecisionRisk(strOtherGUID, itemId/*risk_id*/, isChecked);
                                break;
                            #endregion Risks

                            #region AMA
                            case 7:
                            case 8:// AMA
                                cls_DocumentEditorInterface.SetAMADecisionItem(itemId, isChecked, ordinal);
                                break;

                                #endregion
                        }
                        break;
                        #endregion Decision

                }
            }
        }
        #endregion Behavioral Functions
        /// <summary>
        /// Builds the box context menu: change to the selected element, remove, a "-" separator,
        /// and Cancel. Cancel has no handler, so choosing it only closes the menu.
        /// </summary>
        private void BuildRightClickMenu()
        {
            this.cmnu_RightClick = new ContextMenu();

            var menu_Change = new MenuItem("Change to Selected Element");
            menu_Change.Click -= new EventHandler(mnui_Change_Click);
            menu_Change.Click += new EventHandler(mnui_Change_Click);

            this.cmnu_RightClick.MenuItems.Add(menu_Change);

            var menu_Remove = new MenuItem("Remove");
            menu_Remove.Click -= new EventHandler(mnui_Remove_Click);
            menu_Remove.Click += new EventHandler(mnui_Remove_Click);
            this.cmnu_RightClick.MenuItems.Add(menu_Remove);
            this.cmnu_RightClick.MenuItems.Add(new MenuItem("-"));
            this.cmnu_RightClick.MenuItems.Add(new MenuItem("Cancel"));
        }

    }
}
