/*
 * Handles the visit-field and document side of the editor form: it links original and audited
 * document rows by color, builds a report through an options dialog, and prints a loaded web page
 * with the browser's page header and footer blanked. Provider, visit date and document name edits
 * go to the selected audit prep when one is set, otherwise to the parent form's visit. Guard flags
 * (isDateChange, programSelection, patientUpdatedProgrammatically and the provider flag) mark
 * changes made by code or still in progress, so the change handlers skip them or put them off.
 * Closing can prompt to save or revert the audited document, a side tab panel collapses and
 * expands, dropped files are accepted by extension, and point ordinals and duplicates are counted
 * from the audited document's points.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Provided.ServiceTypes;

using Mibemex.Business.Reports.Reporting;


using Mibemex;
using Mibemex.UIControls;
using Mibemex.DocumentConversion;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using System.Security.Cryptography;

namespace MideLia
{
    public partial class frmEditor : Form, iPatient, iLockable
    {
        /// <summary>
        /// Raised when the user edits the patient ID; the new ID string is passed as the sender,
        /// not this form.
        /// </summary>
        public event EventHandler onPatientChange;
        /// <summary>
        /// Raised on a user provider choice, with the provider combo's text passed as the sender.
        /// </summary>
        public event EventHandler onProviderListUpdate;
        public event EventHandler onNoteMacroUpdate;


        /// <summary>
        /// Marks the original-document row whose DocumentID matches in blue and every audited row
        /// whose DocumentParentID matches in gray with red text, so the audited children of a
        /// document stand out. Every other row in both grids is reset to white and black, which
        /// clears the previous highlight without tracking it.
        /// </summary>
        void HighlightChild(string selectedDocumentID)
        {
            foreach (DataGridViewRow r in lsvOriginalDocuments.Rows)
            {
                if (r.Cells["DocumentID"].Value.ToString() == selectedDocumentID)
                {
                    r.DefaultCellStyle.BackColor = Color.DodgerBlue;
                    r.DefaultCellStyle.ForeColor = Color.White;
                }
                else
                {
                    r.DefaultCellStyle.BackColor = Color.White;
                    r.DefaultCellStyle.ForeColor = Color.Black;
                }
            }

            foreach (DataGridViewRow r in lsvAuditedDocuments.Rows)
            {
                if (r.Cells["DocumentParentID"].Value.ToString() == selectedDocumentID)
                {
                    r.DefaultCellStyle.BackColor = Color.LightGray;
                    r.DefaultCellStyle.ForeColor = Color.Red;
                }
                else
                {
                    r.DefaultCellStyle.BackColor = Color.White;
                    r.DefaultCellStyle.ForeColor = Color.Black;
                }
            }
        }
        void BindDataTableToListView(DataGridView _lv, DataTable _dt)
        {
            _lv.DataSource = _dt;
        }

        #region Delete
        void DeleteOriginalDocument()
        {

        }
        void DeleteAuditedDocument()
        {

        }
        #endregion

        #region Handle Changes

        private void lblPatientID_Click(object sender, EventArgs e)
        {
            OpenManagement("Patient");
        }
        #endregion

        #region Reload
        void ReloadManagementData()
        {
        }
        #endregion
        #region Reports

        /// <summary>
        /// Runs only when a row is selected in either grid. It gathers patient, provider and visit
        /// fields from the form, has the document object write them as report data and opens the
        /// report options dialog on that data. Errors are shown in an error dialog and not
        /// rethrown. NullReferenceException, OutOfMemoryException and FormatException all derive
        /// from SystemException, so their catches must come before the SystemException catch or
        /// they would never be reached.
        /// </summary>
        private void LoadReport(bool _IsPreview)
        {
            try
            {
                if (lsvAuditedDocuments.SelectedRows.Count > 0 || lsvOriginalDocuments.SelectedRows.Count > 0)
                {
                    // Date of birth stays an empty string when the picker has no value or holds
                    // DateTime.MinValue, so an unset date never prints as 1/1/0001.
                    string _DateOfBirth = "";
                    if (dtpDOB.Value != null)
                    {
                        if (dtpDOB.Value != DateTime.MinValue)
                            _DateOfBirth = (dtpDOB.Value ?? DateTime.Today).ToShortDateString() ?? "";
                    }


                    string _PatientName = txtLastName.Text + ", " + txtFirstName.Text;
                    string _PatientGender = txtGender.Text;

                    // The report options dialog makes the report from the data written here and
                    // previews, prints or saves it as the user picks.
                    using (frmReportOptionsMin frm = new frmReportOptionsMin(cls_Document.WriteReportData(str_OfficeID, txtPatientID.Text, _PatientName, "New", _PatientGender, _DateOfBirth, cboProvider.Text, txtDocumentName.Text, dtpVisitDate.Value.ToShortDateString(), SelectedUser), "BraleNia"))
                        frm.ShowDialog();
                }
                else
                {
                    MessageBox.Show(this, "You must select an original or audited document to print.", "No Item Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (NullReferenceException ex)
            {
                frmError frm = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Null Reference",
                    DlgMessage = "There was a problem with retrieving attached document and/or patient information",
                    DlgType = DialogType.OKOnly
                });

                frm.e = ex;
                frm.ShowDialog(this);
            }
            catch (OutOfMemoryException ex)
            {
                frmError frm = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Out of memory",
                    DlgMessage = "There is not enough free memory to load the report.",
                    DlgType = DialogType.OKOnly
                });

                frm.e = ex;
                frm.ShowDialog(this);
            }
            catch (FormatException ex)
            {
                frmError frm = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Format Exception",
                    DlgMessage = "There was a problem with the format of the patient information or attached document name.",
                    DlgType = DialogType.OKOnly
                });

                frm.e = ex;
                frm.ShowDialog(this);
            }
            catch (SystemException ex)
            {
                // A file held open by another process is picked out by its message text and gets a
                // hint to close the file; other system errors show their own message.
                if (ex.Message.ToString().Contains("The process cannot access the file"))
                {
                    frmError frm = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "System Exception",
                        DlgMessage = "The file you are attempting to write to or open is currently open. Please close the file and try again.",
                        DlgType = DialogType.OKOnly
                    });

                    frm.e = ex;
                    frm.ShowDialog(this);
                }
                else
                {
                    frmError frm = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "System Exception",
                        DlgMessage = "There was an error with the system. " + ex.Message,
                        DlgType = DialogType.OKOnly
                    });

                    frm.e = ex;
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                frmError frm = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Unhandled Exception",
                    DlgMessage = "An unexpected error has occurred. " + ex.Message,
                    DlgType = DialogType.OKOnly
                });

                frm.e = ex;
                frm.ShowDialog(this);
            }
        }




        /// <summary>
        /// Polls until the report browser has finished loading, then prints once. The Internet
        /// Explorer PageSetup header and footer in the current user's registry are blanked so the
        /// printout has none, the print dialog is shown, and the saved values are written back
        /// after the call returns. Stopping the timer makes each start print only one time.
        /// </summary>
        private void tmrPrint_Tick(object sender, EventArgs e)
        {
            if (webReport.ReadyState == WebBrowserReadyState.Complete)
            {
                Microsoft.Win32.RegistryKey Key =
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey
                (@"Software\Microsoft\Internet Explorer\PageSetup", true);

                string DefaultStringFooter = Key.GetValue("footer", 0).ToString();
                string DefaultStringHeader = Key.GetValue("header", 0).ToString();

                Key.SetValue("footer", "");
                Key.SetValue("header", "");

                webReport.ShowPrintDialog();

                Key.SetValue("footer", DefaultStringFooter);
                Key.SetValue("header", DefaultStringHeader);

                ((Timer)sender).Stop();
            }

        }

        /// <summary>
        /// Same flow as the print tick, but shows the browser's print preview dialog while the
        /// header and footer are blank.
        /// </summary>
        private void tmrPrintPreview_Tick(object sender, EventArgs e)
        {
            if (webReport.ReadyState == WebBrowserReadyState.Complete)
            {
                Microsoft.Win32.RegistryKey Key =
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey
                (@"Software\Microsoft\Internet Explorer\PageSetup", true);

                string DefaultStringFooter = Key.GetValue("footer", 0).ToString();
                string DefaultStringHeader = Key.GetValue("header", 0).ToString();

                Key.SetValue("footer", "");
                Key.SetValue("header", "");

                webReport.ShowPrintPreviewDialog();

                Key.SetValue("footer", DefaultStringFooter);
                Key.SetValue("header", DefaultStringHeader);

                ((Timer)sender).Stop();
            }

        }

        /// <summary>
        /// The focus mark is cleared before the report is built.
        /// </summary>
        private void bttnPrint_Click(object sender, EventArgs e)
        {
            RemoveFocusRectangle();
            LoadReport(true);
        }

        /// <summary>
        /// When a note is marked as focused, it unmarks it by passing empty points and false, then
        /// rebuilds the page graphics and puts the new image in the page picture box.
        /// </summary>
        private void RemoveFocusRectangle()
        {
            if (focusedPoint != null)
            {
                MarkFocusedNote(new Point(), new Point(), false);
                cls_Page.CreateGraphics();
                pbxPage.Image = cls_Page.GetGraphics();
            }
        }
        #endregion

        #region Preference
        private void changeUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #endregion

        private void changeOfficeToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }



        #region chart/patient

        /// <summary>
        /// Changes made by code set patientUpdatedProgrammatically, so only user edits raise
        /// onPatientChange.
        /// </summary>
        private void txtPatientID_TextChanged(object sender, EventArgs e)
        {
            if (!patientUpdatedProgrammatically)
            {
                string pID = txtPatientID.Text;

                if (onPatientChange != null)
                {
                    onPatientChange(pID, e);
                }
            }
        }
        #endregion



        #region provider
        /// <summary>
        /// Does nothing while the form is loading or closed. Changes the code makes itself set the
        /// provider guard flag, which suppresses both the list-update event and the write to the
        /// audit prep.
        /// </summary>
        private void cboProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoading || isClosed)
                return;
            if (onProviderListUpdate != null && !providerChangedByMibemex)
            {
                onProviderListUpdate(cboProvider.Text, new EventArgs() { });
            }
            if (selectedAuditPrep != null && !providerChangedByMibemex)
            {
                // The placeholder row for adding a new provider is never kept as a choice. The
                // guard flag is raised while the index is reset to 0, so the SelectedIndexChanged
                // fired by that reset is skipped; then the attending provider menu item is clicked
                // to open provider management.
                if (cboProvider.SelectedItem is DataRowView && (((DataRowView)cboProvider.SelectedItem)["ProviderID"] as string) == NEW_MANAGEMENT_ITEM_ID)
                {
                    providerChangedByMibemex = true;

                    cboProvider.SelectedIndex = 0;
                    providerChangedByMibemex = false;
                    attendingProviderToolStripMenuItem.PerformClick();


                }
                else
                {
                    if (cboProvider.SelectedIndex != -1)
                    {
                        DataRowView row = (DataRowView)cboProvider.SelectedItem;
                        // The audit prep takes both the provider ID and the row's data object. A
                        // blank ID, or a data cell that is null or DBNull, clears both, so the ID
                        // and the data object are always set or cleared together.
                        selectedAuditPrep.AttendingProviderID = row["ProviderID"].ToString();
                        if (selectedAuditPrep.AttendingProviderID != null
                        && selectedAuditPrep.AttendingProviderID != ""
                        && row["data"] != null
                        && !(row["data"] is System.DBNull))
                        {
                            selectedAuditPrep.AttendingProvider = (clsAttendingProviderData)row["data"];
                            selectedAuditPrep.AttendingProvider.ProviderID = row["ProviderID"].ToString();
                        }
                        else
                        {
                            selectedAuditPrep.AttendingProviderID = null;
                            selectedAuditPrep.AttendingProvider = null;
                        }
                    }
                    else
                    {
                        selectedAuditPrep.AttendingProviderID = null;
                        selectedAuditPrep.AttendingProvider = null;
                    }
                }
            }
        }

        private void cboProvider_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_DrawItem(sender, e);
        }
        #endregion

        #region date

        /// <summary>
        /// While an arrow key is held or the drop-down is open, isDateChange is true and a change
        /// is only recorded in needsDateChange. KeyUp or CloseUp then applies it once, so the
        /// intermediate dates don't each spread to the visit.
        /// </summary>
        private void dtpVisitDate_ValueChanged(object sender, EventArgs e)
        {
            if (isDateChange)
            {
                needsDateChange = true;
            }
            else
            {
                HandleDateChange();
            }
        }

        /// <summary>
        /// Sends the date to the parent form when no audit prep is selected, otherwise to the audit
        /// prep. onVisitDateChange is raised in both cases, and the picker is invalidated so it
        /// repaints.
        /// </summary>
        private void HandleDateChange()
        {
            needsDateChange = false;
            if (parentForm != null && selectedAuditPrep == null)
            {
                parentForm.setVisitDate(dtpVisitDate.Value);
            }
            else if (selectedAuditPrep != null)
            {
                selectedAuditPrep.VisitDate = dtpVisitDate.Value;
            }
            onVisitDateChange?.Invoke(dtpVisitDate.Value, null);
            dtpVisitDate.Invalidate();
        }

        private void dtpVisitDate_KeyUp(object sender, KeyEventArgs e)
        {
            isDateChange = false;

            if (needsDateChange)
            {
                HandleDateChange();
            }
        }
        /// <summary>
        /// Only Up and Down step the date, so only they put off the change handling until KeyUp.
        /// </summary>
        private void dtpVisitDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                isDateChange = true;
            }
        }

        private void dtpVisitDate_DropDown(object sender, EventArgs e)
        {
            isDateChange = true;
        }

        private void dtpVisitDate_CloseUp(object sender, EventArgs e)
        {
            isDateChange = false;
            if (needsDateChange)
            {
                HandleDateChange();
            }
        }
        #endregion


        /// <summary>
        /// Only acts when the close is not part of a visit change and the audited document is dirty
        /// with an audited row selected. It prompts when an audit prep is selected, or when there
        /// is no parent form, no visit, a new visit or no audited document on the visit. Otherwise
        /// it quietly writes the document name back into the visit.
        /// </summary>
        private void frmEditor_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (!isVisitChange)
            {

                if (isDirtyDocument && lsvAuditedDocuments.SelectedRows.Count > 0)
                {
                    if (selectedAuditPrep != null || parentForm == null || parentForm.Visit == null || parentForm.Visit.isNewVisit || parentForm.Visit.AuditedDocument == null)
                    {
                        this.Activate();
                        DialogResult dialogResult = MessageBox.Show(this, "Would you like to save the changes to your current document before continuing? (Choosing not to save will revert the visit to the previous state)", "Save Document?", MessageBoxButtons.YesNoCancel);

                        if (DialogResult.Cancel == dialogResult)
                        {
                            // Cancel keeps the form open.
                            e.Cancel = true;
                        }
                        else if (DialogResult.Yes == dialogResult)
                        {
                            // The selected document's ID is kept before saving, and the row is
                            // found again by that ID so the selection follows the document rather
                            // than a row position. The selection flag is set around the reselect
                            // so the selection handler treats it as a code change.
                            var selectedDocID = lsvAuditedDocuments.SelectedRows.Count > 0 && lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value != null ? lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString() : "";

                            saveDoc();
                            if (selectedDocID != "")
                            {
                                var newIndex = lsvAuditedDocuments.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["DocumentID"].Value.ToString() == selectedDocID).Select(o => o.Index).FirstOrDefault();
                                if (newIndex >= 0 && newIndex < lsvAuditedDocuments.Rows.Count)
                                {
                                    selectedAuditedDocProgrammaticallyChanged = true;
                                    lsvAuditedDocuments.ClearSelection();
                                    lsvAuditedDocuments.Rows[newIndex].Selected = true;
                                    selectedAuditedDocProgrammaticallyChanged = false;
                                }
                            }

                        }
                        else if (DialogResult.No == dialogResult)
                        {
                            // Choosing No drops the stored
                            // ElementsToUnsetOnSaveVisitOrLoadDocument data and reloads the
                            // audited document, reverting the visit as the prompt says.
                            MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");
                            reloadSelectedAuditedDocument();
                        }
                    }
                    else
                    {
                        // This branch is reached only with no audit prep and with a parent form
                        // whose visit exists, is not new and has an audited document. A blank name
                        // becomes "Untitled Document" in the document object and the grid cell,
                        // while the text box's own text goes into the audited document data.
                        cls_Document.Name = txtDocumentName.Text;
                        if (cls_Document.Name.Trim() == "")
                        {
                            cls_Document.Name = "Untitled Document";
                        }
                        if (lsvAuditedDocuments.SelectedRows.Count > 0)
                            lsvAuditedDocuments.SelectedRows[0].Cells["DocumentName"].Value = cls_Document.Name;
                        if (AuditedDocument != null && AuditedDocument.doc != null)
                            AuditedDocument.doc.DocumentName = txtDocumentName.Text;
                        this.setDocument(AuditedDocumentData, selectedAuditPrep != null);
                        if (parentForm.Visit.AuditedDocument != null && selectedAuditPrep == null && SelectedDocument != null)
                        {
                            SelectedDocument.DocumentName = cls_Document.Name;
                            parentForm.Visit.AuditedDocument = SelectedDocument.Clone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the selected document as an audited one, then reloads the audited document with
        /// an empty argument.
        /// </summary>
        private void reloadSelectedAuditedDocument()
        {
            LoadSelectedDocument(isOriginalDocument: false);
            LoadAuditedDocument("");
        }

        /// <summary>
        /// Turns the screen cursor position into the tab control's client coordinates and returns
        /// the index of the tab header under it, or -1 when the cursor is over no header.
        /// </summary>
        private int getHoverTabIndex(TabControl tc)
        {
            for (int i = 0; i < tc.TabPages.Count; i++)
            {
                if (tc.GetTabRect(i).Contains(tc.PointToClient(Cursor.Position)))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Selection is cancelled unless programSelection is set, so a click never switches tabs by
        /// itself; the MouseDown handler does the switching.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!programSelection)
            {
                e.Cancel = true;
            }
        }


        /// <summary>
        /// The tab at index 2 is a toggle, not a page, and its Tag holds a bool that is true while
        /// the panel is expanded. Clicking it narrows the control to minimizedWidth and shows the
        /// vertical "Expand" label, or widens it to normalWidth with "Collapse". Clicking any other
        /// tab selects it under programSelection and always expands the panel. The main panel is
        /// then resized to fill the form width left over after the tab control and padding.
        /// </summary>
        private void tabControl1_MouseDown(object sender, MouseEventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            TabPage detailTabPage = null;

            int curTabIndex = getHoverTabIndex(tabControl);

            if (curTabIndex >= 0)
            {
                detailTabPage = tabControl.TabPages[curTabIndex];
            }

            if (detailTabPage == null) return;

            // The labels are stacked one letter per line so they read down the narrow vertical
            // tab.
            string expandText = "E\nx\np\na\nn\nd";
            string collapseText = "C\no\nl\nl\na\np\ns\ne";

            if (curTabIndex == 2)
            {
                if (((bool)detailTabPage.Tag))
                {
                    tabControl1.Width = minimizedWidth;
                    foreach (TabPage tp in tabControl1.TabPages)
                    {
                        tp.ToolTipText = "Click to view";
                    }
                    detailTabPage.ToolTipText = "Click to expand panel";
                    detailTabPage.Text = expandText;
                    detailTabPage.Tag = false;

                }
                else if (((bool)detailTabPage.Tag) == false)
                {
                    tabControl1.Width = normalWidth;

                    detailTabPage.ToolTipText = "Click to collapse panel";
                    detailTabPage.Text = collapseText;
                    detailTabPage.Tag = true;
                }
                else
                {
                    Console.WriteLine("Problem with tab collapse/expand");
                }
            }
            else
            {
                programSelection = true;
                tabControl.SelectedTab = detailTabPage;
                tabControl1.Width = normalWidth;

                tabControl.TabPages[2].ToolTipText = "Click to collapse panel";
                tabControl.TabPages[2].Text = collapseText;
                tabControl.TabPages[2].Tag = true;
                programSelection = false;
            }

            pnlMain.Width = this.Width - (tabControl1.Width + padding);
        }
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsTabControlDrawing.DrawTabControl(sender, e, TabFont);
        }

        #region rendering
        /// <summary>
        /// Goes to the parent form's office when there is a parent form, otherwise to the local
        /// backing field; SelectedUser follows the same rule.
        /// </summary>
        public clsOfficesData SelectedOffice
        {
            get
            {
                if (parentForm != null)
                    return parentForm.SelectedOffice;
                else
                    return _SelectedOffice;
            }
            set
            {
                if (parentForm != null)
                    parentForm.SelectedOffice = value;
                else
                    _SelectedOffice = value;
            }
        }
        #endregion



        /// <summary>
        /// Nodes drawn in gray text cannot be selected. Otherwise the node selected before turns
        /// black and the new one turns blue, so only the current node shows as selected.
        /// </summary>
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.ForeColor == SystemColors.GrayText)
            {
                e.Cancel = true;
            }
            else
            {
                // Store a reference to the newly selected node
                TreeNode NewNode = e.Node;

                // Store a reference to last selected node (cast the trigger object)
                TreeNode LastNode = ((TreeView)sender).SelectedNode;

                if (LastNode != null)
                {
                    // Revert color to initial color
                    LastNode.ForeColor = Color.Black;
                }

                NewNode.ForeColor = Color.Blue;
            }
        }

        private void pbxPage_MouseEnter(object sender, EventArgs e)
        {
        }

        private void pbxPage_MouseLeave(object sender, EventArgs e)
        {
        }
        #region Drag and Drop
        /// <summary>
        /// The extension comes from removing the name without extension from the file name, so
        /// "scan.pdf" gives ".pdf", which is checked as "*.pdf" against the image and document
        /// filters. The drag is accepted only when every file matches: the first file that doesn't
        /// match ends the loop as refused, and an empty or missing list is also refused.
        /// </summary>
        private void frmEditor_DragEnter(object sender, DragEventArgs e)
        {

            // GetData gives null when the drag carries no file list, and then the drag is refused.
            var data = ((string[])e.Data.GetData(DataFormats.FileDrop, false));
            var isDocument = false;
            foreach (var d in data ?? new string[0])
            {
                var extension = Path.GetFileName(d).Replace(Path.GetFileNameWithoutExtension(d), "").ToLower();
                if (Mibemex.DocumentConversion.Document.ImageFilter.Contains("*" + extension) ||
                    Mibemex.DocumentConversion.Document.DocumentFilter.Contains("*" + extension))
                {
                    isDocument = true;
                }
                else
                {
                    isDocument = false;
                    break;
                }
            }
            if (isDocument)
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The dropped paths are passed straight to LoadFiles.
        /// </summary>
        private void frmEditor_DragDrop(object sender, DragEventArgs e)
        {
            var data = ((string[])e.Data.GetData(DataFormats.FileDrop, false));
            LoadFiles(data);

        }
        #endregion

        #region Provider Rendering / Requesting / Fee Schedule / Payors

        private void txtFirstName_TextChanged(object sender, EventArgs e)
        {
        }

        public void SetRequestingProviderInformation(clsProvidersRequestingData ProviderRow, int Tries = 0)
        {
        }

        public void SetFeeScheduleInformation(clsFeeScheduleWithoutXMLData FeeScheduleRow, int Tries = 0)
        {
        }


        public void SetPayorInformation(clsPayorsData ProviderRow, int Tries = 0)
        {
        }
        #endregion
        /// <summary>
        /// Without a parent form the getter returns null, but the setter always writes to the
        /// parent form, so setting it needs a parent.
        /// </summary>
        public clsVisitMasterData Visit
        {
            get
            {
                if (parentForm != null)
                    return parentForm.Visit;
                else
                    return null;
            }
            set { parentForm.Visit = value; }
        }

        public void SetResidentInformation(clsResidentsData ProviderRow, int Tries = 0)
        {
        }


        public iLoginUser SelectedUser
        {
            set
            {
                if (parentForm != null)
                    parentForm.SelectedUser = value;
                else
                    _SelectedUser = value;
            }
            get
            {
                if (parentForm != null)
                    return parentForm.SelectedUser;
                else
                    return _SelectedUser;
            }
        }



        public void AddPatient(clsPatientData PatientRow)
        {
        }

        private void lsvOriginalDocuments_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

            if ((e.ColumnIndex != -1) && (e.RowIndex != -1))
            {
                object value = lsvOriginalDocuments[e.ColumnIndex, e.RowIndex].Value;
            }
            else if (e.ColumnIndex > -1)
            {
                DataGridViewColumn column = lsvOriginalDocuments.Columns[e.ColumnIndex];
            }
            else if (e.RowIndex > -1)
            {
                DataGridViewRow row = lsvOriginalDocuments.Rows[e.RowIndex];
            }
        }

        private void lsvAuditedDocuments_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }
        private void lsvAuditedDocuments_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {

        }
        private void lsvOriginalDocuments_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {

        }
        /// <summary>
        /// With no audit prep and a visit present, a non-blank name is applied to the visit's
        /// audited document. When the selected document has a different ID, a clone of it replaces
        /// the visit's audited document first, so the rename lands on the document shown. Without a
        /// visit, the parent form's audited document is renamed instead. In both cases the document
        /// is marked dirty unless documents are being switched. With an audit prep, the text is
        /// only tracked as a dirty flag while a document and an audited row are selected.
        /// </summary>
        private void txtDocumentName_TextChanged(object sender, EventArgs e)
        {
            if (selectedAuditPrep == null && parentForm != null)
            {
                if (parentForm.Visit != null)
                {
                    if (parentForm.Visit.AuditedDocument != null && txtDocumentName.Text.Trim() != "")
                    {
                        if (SelectedDocument != null && SelectedDocument.DocumentID != parentForm.Visit.AuditedDocument.DocumentID)
                        {
                            parentForm.Visit.AuditedDocument = SelectedDocument.Clone();
                        }
                        if (cls_Document != null)
                        {
                            cls_Document.Name = txtDocumentName.Text;
                        }
                        parentForm.Visit.AuditedDocument.DocumentName = txtDocumentName.Text;
                        parentForm.UpdateDocumentName();
                        if (!isChangingDocs)
                        {
                            isDirtyDocument = true;
                        }
                    }
                }
                else if (parentForm.AuditedDocument != null)
                {
                    if (cls_Document != null)
                        cls_Document.Name = txtDocumentName.Text;
                    parentForm.AuditedDocument.doc.DocumentName = txtDocumentName.Text;
                    parentForm.UpdateDocumentName();
                    if (!isChangingDocs)
                    {
                        isDirtyDocument = true;
                    }
                }
            }
            else if (selectedAuditPrep != null && parentForm != null)
            {
                if (!isChangingDocs && SelectedDocument != null && lsvAuditedDocuments.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
                {
                    isDirtyDocument = true;
                }
            }
        }

        /// <summary>
        /// Returns the highest ordinal among points with the same element type, category and
        /// element, or -1 when there is no audited data or no match. When every matching ordinal is
        /// -1 or less, it counts instead: three matching points all at -1 give 2, the last
        /// zero-based slot, while ordinals 0 and 4 give 4.
        /// </summary>
        private int getMaxOrdinal(int typeID, int CategoryID, int ElementID)
        {
            if (AuditedDocumentData == null)
                return -1;
            int max = -1;

            var ordinals = from point in AuditedDocumentData.points.Cast<clsPointsData>()
                           where point.ElementTypeID == typeID &&
                                 point.ElementCategoryID == CategoryID &&
                                 point.ElementID == ElementID
                           select point.Ordinal;
            if (ordinals != null && ordinals.Any())
            {
                max = ordinals.Max();
                if (max == -1)
                    max = ordinals.Count() - 1;
            }
            return max;
        }

        /// <summary>
        /// Counts the audited points that share the given point's category, element, type and
        /// OtherGUID, the given point included when it is in the list. A null point or no match
        /// gives 0.
        /// </summary>
        private int getDuplicateCount(clsPointsData point)
        {
            if (point != null)
            {
                var originalPoints = from p in AuditedDocumentData.points.Cast<clsPointsData>()
                                     where p.ElementCategoryID == point.ElementCategoryID &&
                                           p.ElementID == point.ElementID &&
                                           p.ElementTypeID == point.ElementTypeID &&
                                           p.OtherGUID == point.OtherGUID
                                     select p;
                if (originalPoints.Any())
                {
                    return originalPoints.Count();
                }
                else
                {
                    return 0;
                }
            }

            return 0;
        }
    }
}
