/*
 * Manages note macros and risk elements for the office whose ID is stored under "OfficeID" in
 * MibemexVariables, using WinForms controls looked up by key in ht_Controls. LoadNoteMacros fills
 * MacroSet from the NoteMacros data layer, and FilterNoteMacros derives the lbxMacros list from
 * MacroSet, the archive option and the search text. LoadNoteMacro copies the selection into the
 * editor fields. SaveNoteMacro and DeleteNoteMacro read those fields back, write through
 * NoteMacros and add audit entries. ExportNoteMacrosToCSV writes whatever lbxMacros currently
 * lists. LoadRiskElements builds a DataTable with readable level and category labels for the risk
 * grid.
 */
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog.DialogInfo;
using NHunspellComponent.Spelling;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {
        /// <summary>
        /// Static, so it needs no instance or controls. It returns the office's macros converted by
        /// LINQToDataTable.
        /// </summary>
        public static DataTable getNoteMacros()
        {
            var dt_NoteMacros = new NoteMacros();
            var data = dt_NoteMacros.GetNoteMacros(MibemexVariables.GetData<string>("OfficeID"));
            return data.LINQToDataTable();
        }

        /// <summary>
        /// Exports only the items currently in lbxMacros, so the active filter and search decide
        /// which macros are written. LogManagement is called once per macro and SaveMangementLog
        /// once for the whole export.
        /// </summary>
        public void ExportNoteMacrosToCSV()
        {
            var lbx_Macros = (ListBox)ht_Controls["lbxMacros"];
            if (lbx_Macros.Items.Count > 0) {
                var sfd = new SaveFileDialog();
                sfd.Title = "Export Note Macros";
                sfd.Filter = "Spreadsheet (*.csv)|*.csv";
                sfd.FileName = "Note Macros";
                sfd.RestoreDirectory = true;

                if (sfd.ShowDialog(this.parentForm) == DialogResult.OK) {
                    cls_LoadingImage.ShowWorkingImage();
                    if (sfd.FileName != "") {
                        using (Stream fs = sfd.OpenFile()) {
                            using (StreamWriter sw = new StreamWriter(fs)) {
                                sw.WriteLine("Macro Type,Macro Name,Macro Contents,Macro Points,Archive");
                                foreach (clsNoteMacrosData s_Macro in lbx_Macros.Items) {
                                    // Escaping is applied to s_Data, the object returned by Clone.
                                    // s_Macro is the object passed to LogManagement below.
                                    clsNoteMacrosData s_Data = s_Macro.Clone();
                                    string MacroType = "";
                                    // Type IDs 1, 2 and 3 map to "I", "R" and "O", the same
                                    // letters SaveNoteMacro appends to new macro names. Any other
                                    // ID leaves the Macro Type cell empty.
                                    if (s_Data.MacroTypeID == 1) { MacroType = "I"; }
                                    else if (s_Data.MacroTypeID == 2) { MacroType = "R"; }
                                    else if (s_Data.MacroTypeID == 3) { MacroType = "O"; }

                                    // Quotes are doubled first and the field is then wrapped in
                                    // quotes. Fields holding a comma, quote, CR or LF are wrapped, so
                                    // multi-line contents stay in one CSV cell. A null value is
                                    // written as an empty field.
                                    s_Data.MacroContents = (s_Data.MacroContents != null) ? s_Data.MacroContents.Replace("\"", "\"\"") : "";
                                    if (s_Data.MacroContents.Contains(",") || s_Data.MacroContents.Contains("\"") || s_Data.MacroContents.Contains("\r") || s_Data.MacroContents.Contains("\n")) {
                                        s_Data.MacroContents = "\"" + s_Data.MacroContents + "\"";
                                    }
                                    s_Data.MacroName = (s_Data.MacroName != null) ? s_Data.MacroName.Replace("\"", "\"\"") : "";
                                    if (s_Data.MacroName.Contains(",") || s_Data.MacroName.Contains("\"") || s_Data.MacroName.Contains("\r") || s_Data.MacroName.Contains("\n")) {
                                        s_Data.MacroName = "\"" + s_Data.MacroName + "\"";
                                    }

                                    // Only issue macros (type 1) with a point value from 0 to 100
                                    // write the number. A type 1 macro with 40 writes "40,", while
                                    // a type 2 macro, or a type 1 macro with 150, writes only ",",
                                    // leaving the Macro Points cell empty. The trailing comma in
                                    // MacroValue separates points from Archive.
                                    string MacroValue;
                                    int i_MacroPointValue = s_Data.MacroPointValue;
                                    if (s_Data.MacroTypeID == 1 && i_MacroPointValue >= 0 && i_MacroPointValue <= 100) {
                                        MacroValue = i_MacroPointValue.ToString() + ",";
                                    }
                                    else {
                                        MacroValue = ",";
                                    }

                                    // Archive is a bool, so the last column holds "True" or
                                    // "False".
                                    sw.WriteLine(MacroType + "," + s_Data.MacroName + "," + s_Data.MacroContents + "," + MacroValue + s_Data.Archive.ToString());

                                    LogManagement(s_Macro, "Note Macro");
                                }
                                sw.Close();
                            }
                            fs.Close();
                        }
                    }
                    SaveMangementLog(this.SelectedUser, "Exported", "Note Macro");

                    var dlg_Error = new Dialog.frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Exporting Note Macros Completed.", DlgReason = "Exporting Note Macros Completed.", DlgMessage = "", DlgType = Dialog.DialogInfo.DialogType.Information });
                    cls_LoadingImage.CloseWorkingImage();
                    dlg_Error.ShowDialog(parentForm);
                }
            }
        }

        /// <summary>
        /// Looks up each ID stored under "VisitNoteMacros" among the items lbxMacros currently
        /// holds and adds the first match to lbxMacroToInsert, in the stored order. IDs with no
        /// match in the list, for example because they are filtered out, are skipped. Existing
        /// items in lbxMacroToInsert are not cleared first.
        /// </summary>
        public void LoadVisitNoteMacros()
        {
            var lbx_Macros = (ListBox)ht_Controls["lbxMacros"];
            var lbx_VisitNoteMacro = (ListBox)ht_Controls["lbxMacroToInsert"];

            if (MibemexVariables.DataExists("VisitNoteMacros")) {
                List<string> MacroIDs = MibemexVariables.GetData<List<string>>("VisitNoteMacros");
                foreach (string str_NoteMacro in MacroIDs) {
                    var q_MacroInfo = lbx_Macros.Items.Cast<clsNoteMacrosData>().Where(o => o.NoteMacroID == str_NoteMacro);
                    if (q_MacroInfo.Any()) {
                        lbx_VisitNoteMacro.Items.Add(q_MacroInfo.First());
                        // Binding members are set after each add, so the list shows MacroName for
                        // every added macro.
                        lbx_VisitNoteMacro.ValueMember = "MacroTypeID";
                        lbx_VisitNoteMacro.DisplayMember = "MacroName";
                    }
                }
            }
        }

        public void EditVisitNoteMacros()
        {
        }

        /// <summary>
        /// Replaces MacroSet with a fresh fetch for the current office and then refilters. Any code
        /// that edits or deletes macros in the database must call this again for the list to
        /// reflect it.
        /// </summary>
        public void LoadNoteMacros()
        {
            var os_NoteMacros = new NoteMacros();
            MacroSet = os_NoteMacros.GetNoteMacros(MibemexVariables.GetData<string>("OfficeID"));
            FilterNoteMacros();

            // When ProductID is "1", the buttons that copy macros from or send them to another
            // office are disabled.
            if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1") {
                var bttn_NoteMacrosCopyFromAnotherOffice = (Button)ht_Controls["bttnNoteMacrosCopyFromAnotherOffice"];
                var bttn_NoteMacrosSendToAnotherOffice = (Button)ht_Controls["bttnNoteMacrosSendToAnotherOffice"];
                bttn_NoteMacrosCopyFromAnotherOffice.Enabled = false;
                bttn_NoteMacrosSendToAnotherOffice.Enabled = false;
            }
        }

        /// <summary>
        /// With rbtnShowNotes checked, archived macros are shown along with active ones; otherwise
        /// only macros with Archive false are shown. A non-empty trimmed search keeps macros whose
        /// name or contents contains the text, with case-sensitive String.Contains. Results are
        /// sorted by MacroName. For example, searching "pain" does not match "Pain (I)".
        /// </summary>
        public void FilterNoteMacros()
        {
            var lbx_Macros = (ListBox)ht_Controls["lbxMacros"];
            var rbtn_ShowNote = (RadioButton)ht_Controls["rbtnShowNotes"];
            var txt_Search = (TextBox)ht_Controls["txtNoteMacrosSearchText"];

            if (MacroSet != null) {
                bool ShowArchivedMacros = rbtn_ShowNote.Checked;

                if (MacroSet != null) {
                    string SearchString = txt_Search.Text?.Trim();

                    IEnumerable<clsNoteMacrosData> Macros;
                    if (ShowArchivedMacros) {
                        if (!string.IsNullOrEmpty(SearchString)) {
                            Macros = from o in MacroSet
                                     where (o.MacroName.Contains(SearchString) || o.MacroContents.Contains(SearchString))
                                     orderby o.MacroName
                                     select o;
                        }
                        else {
                            Macros = from o in MacroSet
                                     orderby o.MacroName
                                     select o;
                        }
                    }
                    else {
                        if (!string.IsNullOrEmpty(SearchString)) {
                            Macros = from o in MacroSet
                                     where (!o.Archive && (o.MacroName.Contains(SearchString) || o.MacroContents.Contains(SearchString)))
                                     orderby o.MacroName
                                     select o;
                        }
                        else {
                            Macros = from o in MacroSet
                                     where (!o.Archive)
                                     orderby o.MacroName
                                     select o;
                        }
                    }
                    lbx_Macros.ValueMember = "MacroTypeID";
                    lbx_Macros.DisplayMember = "MacroName";
                    // ToList gives the ListBox a fixed list that holds the query result at this
                    // moment.
                    lbx_Macros.DataSource = Macros.ToList();
                    SetNoteMacroScrollBar(lbx_Macros, Macros);
                }
                else {
                    lbx_Macros.DataSource = null;
                }
            }
            else {
                lbx_Macros.DataSource = null;
            }
            // If there are no macros to show by default, default to a new macro
            if (lbx_Macros.Items.Count == 0 && string.IsNullOrWhiteSpace(txt_Search.Text)) {
                var bttn_NewNoteMacro = (Button)ht_Controls["bttnNoteMacroNew"];
                bttn_NewNoteMacro.PerformClick();
            }
        }

        /// <summary>
        /// A single selection fills the editor and makes it editable. Several selected macros lock
        /// the fields, show a placeholder and set the archive box to Indeterminate, which
        /// SaveNoteMacro reads as "leave archive unchanged". With nothing selected, nothing
        /// changes.
        /// </summary>
        public void LoadNoteMacro()
        {
            var lbx_Macros = (ListBox)ht_Controls["lbxMacros"];

            var i_ItemCount = lbx_Macros.SelectedItems.Count;
            if (i_ItemCount > 0) {
                var txt_MacroName = (TextBox)ht_Controls["txtMacroName"];
                var txt_MacroPointValue = (TextBox)ht_Controls["txtNoteMacroPointValue"];
                var rbtn_MacroTypeIssues = (RadioButton)ht_Controls["rbtnNoteMacrosIssues"];
                var rbtn_MacroTypeRecommendations = (RadioButton)ht_Controls["rbtnNoteMacrosRecommendations"];
                var rbtn_MacroTypeOther = (RadioButton)ht_Controls["rbtnNoteMacrosOther"];
                var chk_Archive = (CheckBox)ht_Controls["cbxArchiveNote"];
                var txt_MacroContents = (CustomPaintRichText)ht_Controls["txtMacroContents"];

                if (i_ItemCount == 1) {
                    // Clears any Indeterminate state left by an earlier multi-selection before the
                    // real Archive value is assigned below.
                    chk_Archive.CheckState = CheckState.Unchecked;
                    txt_MacroName.ReadOnly = false;
                    txt_MacroPointValue.ReadOnly = false;
                    txt_MacroContents.ReadOnly = false;
                    rbtn_MacroTypeIssues.Enabled = true;
                    rbtn_MacroTypeRecommendations.Enabled = true;
                    rbtn_MacroTypeOther.Enabled = true;

                    var s_Macro = (clsNoteMacrosData)lbx_Macros.SelectedItem;
                    txt_MacroName.Text = s_Macro.MacroName;
                    // Only type IDs 1 to 3 set a radio button and the point text. Any other ID
                    // leaves both as they were from the previous selection.
                    switch (s_Macro.MacroTypeID) {
                        case 1:
                            rbtn_MacroTypeIssues.Checked = true;
                            txt_MacroPointValue.Text = s_Macro.MacroPointValue.ToString();
                            break;

                        case 2:
                            rbtn_MacroTypeRecommendations.Checked = true;
                            txt_MacroPointValue.Text = s_Macro.MacroPointValue.ToString();
                            break;

                        case 3:
                            rbtn_MacroTypeOther.Checked = true;
                            txt_MacroPointValue.Text = s_Macro.MacroPointValue.ToString();
                            break;
                    }

                    txt_MacroContents.Text = s_Macro.MacroContents;
                    chk_Archive.Checked = s_Macro.Archive;
                }
                else {
                    txt_MacroName.ReadOnly = true;
                    txt_MacroPointValue.ReadOnly = true;
                    txt_MacroContents.ReadOnly = true;
                    txt_MacroName.Text = "--Multiple Selected--";
                    txt_MacroContents.Text = "--Multiple Selected--";
                    txt_MacroPointValue.Text = "";
                    rbtn_MacroTypeIssues.Enabled = false;
                    rbtn_MacroTypeIssues.Checked = false;
                    rbtn_MacroTypeRecommendations.Enabled = false;
                    rbtn_MacroTypeRecommendations.Checked = false;
                    rbtn_MacroTypeOther.Enabled = false;
                    rbtn_MacroTypeOther.Checked = false;
                    var cbx_ArchiveNote = (CheckBox)ht_Controls["cbxArchiveNote"];
                    cbx_ArchiveNote.CheckState = CheckState.Indeterminate;
                }
            }
        }

        /// <summary>
        /// Deletes the current NoteMacro, indicated by the lbxMacros control
        /// </summary>
        /// <returns>Returns the list of note macros that were deleted</returns>
        public List<clsNoteMacrosData> DeleteNoteMacro()
        {
            // A single xdoc is passed by ref for every selected macro, so affected IDs build up
            // across the loop and each LogManagement call gets the document as built so far.
            // Deletion happens only in the database; lbxMacros is not changed here, and the
            // returned list holds the deleted items.
            var dt_AuditTrail = new AuditTrail();
            var xdoc = XDocument.Parse("<table />");

            var lbx_Macros = (ListBox)ht_Controls["lbxMacros"];

            var deleteList = new List<clsNoteMacrosData>();
            if (lbx_Macros.SelectedItems.Count > 0) {
                var os_NoteMacros = new NoteMacros();
                // Items stay in SelectedItems during the loop, so indexing by i stays valid while
                // deletes go to the database.
                for (int i = 0; i < lbx_Macros.SelectedItems.Count; i++) {
                    var s_Macro = (clsNoteMacrosData)lbx_Macros.SelectedItems[i];
                    deleteList.Add(s_Macro);
                    dt_AuditTrail.getAffectedIDs(s_Macro, (int)LogArea.NoteMacro, ref xdoc);

                    os_NoteMacros.DeleteNoteMacro(s_Macro.OfficeID, s_Macro.NoteMacroID);
                    LogManagement(s_Macro, "Note Macro", xdoc);
                }
            }
            return deleteList;
        }

        /// <summary>
        /// Used to save the current NoteMacro currently represented by the txt_MacroName and lbx_Macros controls.
        /// </summary>
        /// <param name="selectMacro">The NoteMacro to select afterwards</param>
        /// <returns>A list of NoteMacros to pass to UI side of Note Macros</returns>
        public IEnumerable<clsNoteMacrosData> SaveNoteMacro(out clsNoteMacrosData selectMacro)
        {
            //Determines the macro to select
            selectMacro = null;

            var lbx_Macros = (ListBox)ht_Controls["lbxMacros"];
            var txt_MacroName = (TextBox)ht_Controls["txtMacroName"];

            // For several selected macros, only the archive flag is saved, through
            // SetNoteMacrosArchive. If the archive box is still Indeterminate, nothing is saved
            // and null is returned.
            if (lbx_Macros.SelectedItems.Count > 1) {
                if (((CheckBox)ht_Controls["cbxArchiveNote"]).CheckState != CheckState.Indeterminate) {
                    return SetNoteMacrosArchive(lbx_Macros, ((CheckBox)ht_Controls["cbxArchiveNote"]).Checked);
                }
                return null;
            }
            // A name of only whitespace counts as missing. The working image is closed before the
            // modal error dialog opens.
            if (txt_MacroName.Text.Trim().Length == 0) {
                //throw an error about missing parameters
                var dt_Error = new Dialog.frmError(new DialogInfo() { DlgTitle = "Note Macro", DlgReason = "The Note Macro must have a name.", DlgMessage = "Enter a name for the Note Macro.", DlgButtons = DialogButtons.OK, DlgType = DialogType.Error });
                cls_LoadingImage.CloseWorkingImage();
                dt_Error.ShowDialog(parentForm);
                return null;
            }

            var os_NoteMacros = new NoteMacros();

            bool bNewMacro = false;
            clsNoteMacrosData NMData = null;
            clsNoteMacrosData OriginalData = null;
            // No selection means a new macro. It gets a fresh GUID in "N" format (32 hex digits,
            // no hyphens) and revision 1.
            if (lbx_Macros.SelectedItem == null) {
                bNewMacro = true;
                NMData = new clsNoteMacrosData();
                NMData.NoteMacroID = Guid.NewGuid().ToString("N");
                NMData.Revision = 1;
                NMData.RevisionDate = AuditTrail.GetTimeStamp();
            }
            else {
                // Both NMData and OriginalData are clones of the selected item. OriginalData is
                // used for the change diff in getChanges, for the rename test in the duplicate
                // check, and as the macro to reselect when the user answers No.
                NMData = ((clsNoteMacrosData)lbx_Macros.SelectedItem).Clone();
                OriginalData = NMData.Clone();
            }

            // Non-printable characters matched by regNonPrintableCharacters become spaces. The
            // name is trimmed but the contents are not.
            string sSafeMacroName = regNonPrintableCharacters.Replace(txt_MacroName.Text, " ").Trim();

            NMData.MacroName = sSafeMacroName;
            NMData.MacroContents = regNonPrintableCharacters.Replace(((CustomPaintRichText)ht_Controls["txtMacroContents"]).Text, " ");

            // For an issue macro, the point value is read from the text. Blank text or a value
            // outside 0 to 100 stores 0: "45" stores 45, while "120" or "" stores 0.
            // Recommendation and Other macros always store 0. If no type radio is checked,
            // MacroTypeID and MacroPointValue keep their existing values.
            if (((RadioButton)ht_Controls["rbtnNoteMacrosIssues"]).Checked) {
                NMData.MacroTypeID = 1;
                var txt_MacroPointValue = (TextBox)ht_Controls["txtNoteMacroPointValue"];
                int i_MacroPointValue = txt_MacroPointValue.Text.ToInteger();
                if (txt_MacroPointValue.Text != "" && i_MacroPointValue <= 100 && i_MacroPointValue >= 0) {
                    NMData.MacroPointValue = i_MacroPointValue;
                }
                else {
                    NMData.MacroPointValue = 0;
                }
                // The type suffix is appended only when creating a macro, so "Pain" saved as an
                // issue becomes "Pain (I)". Edits keep the name exactly as typed.
                if (bNewMacro) {
                    NMData.MacroName += " (I)";
                }
            }
            else if (((RadioButton)ht_Controls["rbtnNoteMacrosRecommendations"]).Checked) {
                NMData.MacroTypeID = 2;
                NMData.MacroPointValue = 0;
                if (bNewMacro) {
                    NMData.MacroName += " (R)";
                }
            }
            else if (((RadioButton)ht_Controls["rbtnNoteMacrosOther"]).Checked) {
                NMData.MacroTypeID = 3;
                NMData.MacroPointValue = 0;
                if (bNewMacro) {
                    NMData.MacroName += " (O)";
                }
            }

            NMData.Archive = ((CheckBox)ht_Controls["cbxArchiveNote"]).Checked;
            NMData.OfficeID = MibemexVariables.GetData<string>("OfficeID");

            // The duplicate check compares names case-insensitively across all of MacroSet,
            // archived macros included, whatever the filter. A new macro is checked against every
            // name. An edited macro is checked only if its name changed other than in case, and
            // never against itself. For example, renaming "Pain (I)" to "PAIN (I)" skips the
            // check.
            clsNoteMacrosData dupe = null;
            if (bNewMacro) {
                dupe = MacroSet?.Where(m => m.MacroName.ToLower() == NMData.MacroName.ToLower()).FirstOrDefault();
            }
            else {
                var LowerName = NMData.MacroName.ToLower();
                if (LowerName != OriginalData?.MacroName?.ToLower()) {
                    dupe = MacroSet?.Where(m => m.MacroName.ToLower() == LowerName && m.NoteMacroID != NMData.NoteMacroID).FirstOrDefault();
                }
            }

            if (dupe != null) {
                var dlgComplete = new DialogInfo();
                dlgComplete.DlgTitle = "Duplicate Note Macro Name";
                dlgComplete.DlgMessage = "";
                dlgComplete.DlgButtons = DialogButtons.YesNo;
                dlgComplete.DlgType = Dialog.DialogInfo.DialogType.Information;
                if (dupe.Archive) {
                    dlgComplete.DlgReason = $"The macro \"{dupe.MacroName}\" already exists and is archived.";
                }
                else {
                    dlgComplete.DlgReason = $"The macro \"{dupe.MacroName}\" already exists.";
                }
                dlgComplete.DlgReason += "\nClick Yes to view the existing macro or No to cancel.";
                var er = new Dialog.frmError(dlgComplete);
                switch (er.ShowDialog(parentForm)) {
                    case DialogResult.Yes:
                        //Load up the old macro by selecting the archive radio button and the new macro will get selected
                        if (dupe.Archive) {
                            ((RadioButton)ht_Controls["rbtnShowNotes"]).Checked = true;
                        }
                        // Nothing is saved. The caller gets the existing macro in selectMacro and
                        // null as the return value.
                        selectMacro = dupe;
                        return null;

                    case DialogResult.No:
                        //Reload the original data, or load up the unsaved version
                        if (OriginalData == null) {
                            // For a new macro, the unsaved input is handed back with a null ID and
                            // the name without the type suffix, so the editor can show what was
                            // typed.
                            NMData.NoteMacroID = null;
                            NMData.MacroName = sSafeMacroName;
                            selectMacro = NMData;
                        }
                        else {
                            selectMacro = OriginalData;
                        }
                        return null;
                }

                // Any other dialog result also returns null without saving.
                return null;
            }

            // A new macro is logged and then added. An edit first collects affected IDs for the
            // audit document, then records field differences between OriginalData and NMData
            // through getChanges, and only then updates the database.
            if (bNewMacro)
            {
                // Create New Macro
                LogManagement(NMData, "Note Macro");
                os_NoteMacros.AddNoteMacro(NMData);

                SaveMangementLog(this.SelectedUser, SaveState: "Created", RecordType: "Note Macro");
            }
            else
            {
                var dt_AuditTrail = new AuditTrail();
                var xdoc = XDocument.Parse("<table />");
                dt_AuditTrail.getAffectedIDs(NMData, (int)LogArea.NoteMacro, ref xdoc);

                // Update Note Macro
                LogManagement(NMData, "Note Macro", xdoc);
                getChanges(OriginalData, NMData, (int)LogArea.NoteMacro);
                os_NoteMacros.UpdateNoteMacro(NMData);

                SaveMangementLog(this.SelectedUser, SaveState: "Edited", RecordType: "Note Macro");
            }

            // Returns a one-item list with the saved macro. MacroSet is not updated here.
            return new List<clsNoteMacrosData>() { NMData };
        }

        #region Maintain Forms

        /// <summary>
        /// Clears the risk element editor and deselects every selected grid row.
        /// </summary>
        public void ClearRiskElementData()
        {
            var txt_RiskElementContents = (TextBox)ht_Controls["txtRiskElementContents"];
            var cbo_RiskLevel = (ComboBox)ht_Controls["cboRiskLevel"];
            var cbo_RiskType = (ComboBox)ht_Controls["cboRiskType"];
            var grd_RiskElements = (DataGridView)ht_Controls["grdRiskElements"];

            txt_RiskElementContents.Text = "";
            cbo_RiskLevel.SelectedItem = null;
            cbo_RiskType.SelectedItem = null;
            foreach (DataGridViewRow row in grd_RiskElements.SelectedRows) {
                row.Selected = false;
            }
        }

        /// <summary>
        /// Builds a new DataTable on each call. The "Data" column keeps the whole
        /// clsRiskElementsData object for each row, and riskList is set to the same list that was
        /// fetched.
        /// </summary>
        public void LoadRiskElements(out IEnumerable<clsRiskElementsData> riskList)
        {
            var grd_RiskElements = (DataGridView)ht_Controls["grdRiskElements"];

            var dt_RiskElements = new DataTable();
            dt_RiskElements.Columns.Add(new DataColumn("RiskElementID", typeof(string)));
            dt_RiskElements.Columns.Add(new DataColumn("Risk Element", typeof(string)));
            dt_RiskElements.Columns.Add(new DataColumn("Type of Risk", typeof(string)));
            dt_RiskElements.Columns.Add(new DataColumn("Risk Level", typeof(string)));
            dt_RiskElements.Columns.Add(new DataColumn("Data", typeof(clsRiskElementsData)));

            var os_RiskElements = new RiskElements();
            var list = os_RiskElements.GetRiskElements(MibemexVariables.GetData<string>("OfficeID"));
            riskList = list;

            // BeginLoadData turns off notifications, index upkeep and constraints while rows are
            // added in bulk. EndLoadData turns them back on.
            dt_RiskElements.BeginLoadData();
            foreach (var item in list) {
                var dr_RiskElement = dt_RiskElements.NewRow();
                dr_RiskElement["RiskElementID"] = item.RiskElementID;
                dr_RiskElement["Risk Element"] = item.RiskDescription;
                dr_RiskElement["Data"] = item;

                string LevelDescription = "";
                // Level IDs 1 to 4 become labels, so 3 shows "Moderate". Any other level or
                // category ID leaves its cell empty.
                switch (item.RiskLevelID) {
                    case 1:
                        LevelDescription = "Minimal";
                        break;

                    case 2:
                        LevelDescription = "Low";
                        break;

                    case 3:
                        LevelDescription = "Moderate";
                        break;

                    case 4:
                        LevelDescription = "High";
                        break;
                }
                dr_RiskElement["Risk Level"] = LevelDescription;

                string RiskDescription = "";
                switch (item.RiskCategoryID) {
                    case 1:
                        RiskDescription = "Presenting Problems";
                        break;

                    case 2:
                        RiskDescription = "Diagnostic Procedures";
                        break;

                    case 3:
                        RiskDescription = "Management Options";
                        break;

                    case 4:
                        RiskDescription = "AMA";
                        break;
                }
                dr_RiskElement["Type of Risk"] = RiskDescription;

                dt_RiskElements.Rows.Add(dr_RiskElement);
            }

            dt_RiskElements.EndLoadData();

            SetGridSource(grd_RiskElements, dt_RiskElements);
            // The ID column stays in the table for lookups but is hidden in the grid after
            // binding.
            grd_RiskElements.Columns["RiskElementID"].Visible = false;

            // When ProductID is "1", copying or sending risk elements between offices is disabled.
            if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1") {
                var bttn_CopyRiskElement = (Button)ht_Controls["bttnCopyRiskElement"];
                var bttn_SendRiskElememt = (Button)ht_Controls["bttnSendRiskElement"];
                bttn_CopyRiskElement.Enabled = false;
                bttn_SendRiskElememt.Enabled = false;
            }

        }

        #endregion Maintain Forms
    }
}
