/*
 * Imports a fee schedule from a file and manages note macros for the management form. The import
 * handler pauses the idle and poll timers and reads the file through doDataImport. It asks for a
 * schedule name and, if the name is taken, asks whether to overwrite. It then builds one row per
 * code and modifier pair, adds or updates the schedule, saves, reloads and raises onDataChange.
 * Any failure is turned into a message, and the timers restart in a finally block. The macro
 * handlers leave storage to cls_Management and keep two lists in step: lbxMacros holds all macros
 * and lbxMacroToInsert holds the macros picked for the visit that callingParent is editing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Management {
    public partial class frmManagement : Form, iReportable, iLockable {
        #region Methods
        /// <summary>
        /// Runs the whole import on the UI thread. Each early return, including a cancelled name
        /// prompt or a file with no usable rows, still reaches the outer finally, which restarts
        /// the timers.
        /// </summary>
        private void bttnImportFees_Click(object sender, EventArgs e) {
            Dialog.frmError errorMsg;
            try {
                //Stop Idle Timer and Poll Timer.
                if (this.frm_Main_IdleTimer != null) {
                    this.frm_Main_IdleTimer.Stop();
                }
                if (this.frm_Main_PollTimer != null) {
                    this.frm_Main_PollTimer.Stop();
                }
                DialogResult result;
                // A null table means nothing was imported, and the handler falls through to the
                // finally block without prompting.
                DataTable dt_FeeFile = doDataImport(this, "FeeSchedule", true);

                if (dt_FeeFile != null) {
                    string fsName = "";
                    // The working image is shown and then closed at the top of each loop pass so
                    // the name prompt is never covered. It is shown again only once a non-empty
                    // name has been accepted.
                    this.cls_LoadingImage.ShowWorkingImage(false);
                    // Keeps asking until the user gives a non-empty name or leaves the prompt with
                    // anything other than OK.
                    while (true) {
                        this.cls_LoadingImage.CloseWorkingImage();
                        result = InputBox.Show(this, "Fee Schedule Name", "Please enter a name for this fee schedule.", ref fsName, MAX_FS_CODE_LENGTH);
                        if (result != DialogResult.OK) {
                            // Leaving here happens before efOffice is created, so only the outer
                            // finally runs.
                            return;
                        }
                        if (fsName != "" && fsName != null) {
                            this.cls_LoadingImage.ShowWorkingImage(false);
                            break;
                        }
                    }

                    Mibemex.DataAccess.Office.clsOffice clsOffice = new Mibemex.DataAccess.Office.clsOffice();
                    Hashtable htParameters = new Hashtable();
                    // The entity is created before the inner try so the inner finally can always
                    // dispose it; its SaveChanges call comes only after the schedule has been
                    // added or updated.
                    OfficeServer.efOffice efOffice = clsOffice.GetEntity(false);
                    try {
                        Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules cls_FeeSchedule = new Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules();
                        // The ID is looked up by office and name, and GetFeeSchedule on that ID
                        // returns non-null when a schedule with this name already exists in the
                        // office.
                        string FeescheduleID = cls_FeeSchedule.GetFeeScheduleID(officeID, fsName);
                        Mibemex.DataAccess.Office.FeeSchedules.clsFeeScheduleData cls_FeeScheduleData = cls_FeeSchedule.GetFeeSchedule(FeescheduleID);
                        // userCancelled is set only by a No answer; importSchedule is set when the
                        // name is new or the user chose Yes.
                        bool userCancelled = false, importSchedule = false;
                        // Check for an existing fee schedule with this name
                        if (cls_FeeScheduleData != null) {
                            errorMsg = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo() {
                                DlgButtons = Dialog.DialogInfo.DialogButtons.YesCancel,
                                DlgTitle = "Import Fee Schedule",
                                DlgReason = "Fee Schedule [" + fsName + "] Exists",
                                DlgMessage = "Would you like to overwrite the existing Fee Schedule?",
                                DlgType = Dialog.DialogInfo.DialogType.Information
                            });
                            this.cls_LoadingImage.CloseWorkingImage();
                            // Yes overwrites the existing schedule, and No leads to the "nothing
                            // imported" message further down. Cancel restarts the timers and
                            // leaves, after which the outer finally starts them again.
                            result = errorMsg.ShowDialog(this);
                            if (result == DialogResult.Yes) {
                                importSchedule = true;
                            }
                            else if (result == DialogResult.No) {
                                userCancelled = true;
                            }
                            else if (result == DialogResult.Cancel) {
                                //Start Idle Timer and Poll Timer.
                                this.cls_LoadingImage.CloseWorkingImage();
                                if (this.frm_Main_IdleTimer != null) {
                                    this.frm_Main_IdleTimer.Start();
                                }
                                if (this.frm_Main_PollTimer != null) {
                                    this.frm_Main_PollTimer.Start();
                                }
                                return;
                            }
                        }
                        else if (cls_FeeScheduleData == null) {
                            importSchedule = true;
                        }

                        if (importSchedule) {
                            cls_LoadingImage.ShowWorkingImage(false);

                            // isNewSchedule chooses between AddFeeSchedule and UpdateFeeSchedule
                            // below; an existing schedule keeps its loaded data, and the file rows
                            // are added to its FeeScheduleData list.
                            bool isNewSchedule = false;
                            if (cls_FeeScheduleData == null) {
                                cls_FeeScheduleData = new Mibemex.DataAccess.Office.FeeSchedules.clsFeeScheduleData();
                                cls_FeeScheduleData.FeeScheduleName = fsName;
                                cls_FeeScheduleData.OfficeID = officeID;
                                isNewSchedule = true;
                            }

                            //only use data with unique codes
                            HashSet<string> uniqueCodes = new HashSet<string>();

                            //Load fee schedule data.
                            foreach (DataRow row in dt_FeeFile.Rows) {
                                // A DBNull cell turns into an empty string here, so a row without
                                // a code is skipped by the check below.
                                string code = row["Code"]?.ToString() ?? "";
                                string mod = row["Modifier"]?.ToString() ?? "";
                                // The key joins code and modifier, so "99213" with "25" gives
                                // "99213+25" and "99213" with no modifier gives "99213+". These
                                // two count as different rows, and only the first row with a given
                                // key is kept.
                                string uniqueKey = code + "+" + mod;

                                if (!string.IsNullOrEmpty(code) && !uniqueCodes.Contains(uniqueKey)) {
                                    Mibemex.DataAccess.Office.FeeSchedules.clsFeeSchedulesDataData cls_FeeSchedulesData = new Mibemex.DataAccess.Office.FeeSchedules.clsFeeSchedulesDataData();
                                    // Each detail row takes the parent's FeeScheduleID as it
                                    // stands at this point.
                                    cls_FeeSchedulesData.FeescheduleID = cls_FeeScheduleData.FeeScheduleID;
                                    cls_FeeSchedulesData.Code = code;
                                    // Currency symbols and thousands separators are removed before
                                    // conversion, so "$1,234.50" becomes "1234.50". The same
                                    // clean-up is used for all eight numeric columns.
                                    cls_FeeSchedulesData.FacilityFee = DataConversion.ToDouble(row["FacilityFee"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.NonFacilityFee = DataConversion.ToDouble(row["NonFacilityFee"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.WorkRVU = DataConversion.ToDouble(row["WorkRVU"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.FacilityTotalRVU = DataConversion.ToDouble(row["FacilityTotalRVU"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.FacilityPERVU = DataConversion.ToDouble(row["FacilityPERVU"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.NonFacilityTotalRVU = DataConversion.ToDouble(row["NonFacilityTotalRVU"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.NonFacilityPERVU = DataConversion.ToDouble(row["NonFacilityPERVU"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.MalpracticeRVU = DataConversion.ToDouble(row["MalpracticeRVU"].ToString().Replace("$", "").Replace(",", ""));
                                    cls_FeeSchedulesData.Modifier = mod;

                                    //add to fee schedule.
                                    cls_FeeScheduleData.FeeScheduleData.Add(cls_FeeSchedulesData);

                                    uniqueCodes.Add(uniqueKey);
                                }
                            }
                            // The count covers the whole FeeScheduleData list, so a file where no
                            // row has a code and no rows were added gives this warning. In that
                            // case nothing is saved and the handler returns through the finally
                            // blocks.
                            if (cls_FeeScheduleData.FeeScheduleData.Count == 0)
                            {
                                errorMsg = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo()
                                {
                                    DlgButtons = Dialog.DialogInfo.DialogButtons.Cancel,
                                    DlgTitle = "Invalid Fee Schedule",
                                    DlgReason = "The file does not contain valid fee schedule data.",
                                    DlgMessage = "",
                                    DlgType = Dialog.DialogInfo.DialogType.Warning
                                });
                                this.cls_LoadingImage.CloseWorkingImage();
                                result = errorMsg.ShowDialog(this);
                                return;
                            }

                            //Add fee schedule as NEW
                            if (isNewSchedule) {
                                cls_FeeSchedule.AddFeeSchedule(cls_FeeScheduleData);
                            }
                            else {
                                cls_FeeSchedule.UpdateFeeSchedule(cls_FeeScheduleData, false);
                            }

                            //Save log.
                            clsManagement.LogManagement(cls_FeeScheduleData, "Fee Schedule", null);
                            
                            // Reset after a completed import so the success branch below runs.
                            userCancelled = false;
                        }

                        // True only when the overwrite question was answered No.
                        if (userCancelled) {
                            errorMsg = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo() {
                                DlgTitle = "No Fee Schedule Imported",
                                DlgReason = "There are no Fee Schedules to import that don't already exist in the current office.",
                                DlgType = Dialog.DialogInfo.DialogType.Information
                            });
                            this.cls_LoadingImage.CloseWorkingImage();
                            result = errorMsg.ShowDialog(this);
                        } else {
                            efOffice.SaveChanges();
                            clsManagement.SaveMangementLog(this.SelectedUser, "Imported", "Fee Schedule", null);
                        
                            // The form is reloaded before the completion message. Listeners are
                            // told afterwards, with a null sender and Area "Feeschedule".
                            LoadData();
                            errorMsg = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo() {
                                DlgButtons = Dialog.DialogInfo.DialogButtons.Cancel,
                                DlgTitle = "Importing Fee Schedule",
                                DlgReason = "Importing Fee Schedule Completed.",
                                DlgMessage = "",
                                DlgType = Dialog.DialogInfo.DialogType.Information
                            });
                            this.cls_LoadingImage.CloseWorkingImage();
                            result = errorMsg.ShowDialog(this);
                            if (this.onDataChange != null) {
                                this.onDataChange(null, new DataAccess.Office.DataChangeEventArg() { Action = "Save", Area = "Feeschedule" });
                            }
                        }
                        this.cls_LoadingImage.CloseWorkingImage();
                    }
                    finally {
                        if (efOffice != null) {
                            efOffice.Dispose();
                        }
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException sqlEx) {
                clsManagement.ClearManagementLog();
                Dialog.DialogInfo.DialogInfo di = new Dialog.DialogInfo.DialogInfo();
                di.DlgButtons = Dialog.DialogInfo.DialogButtons.Cancel;
                di.DlgTitle = "Error Importing Fee Schedule";
                di.DlgReason = "The Fee Schedule did not Import.";
                // The database message text chooses the hint: a column length error that mentions
                // "colid 2" is reported as a code that is too long, and any other length error as
                // a modifier that is too long.
                if (sqlEx.Message.Contains("column length")) {
                    if (sqlEx.Message.Contains("colid 2"))
                        di.DlgMessage = string.Format("Codes can not be longer than {0} characters.", MAX_FS_CODE_LENGTH);
                    else
                        di.DlgMessage = string.Format("Modifiers can not be longer than {0} characters.", MAX_FS_MOD_LENGTH);
                } else if (sqlEx.Message.Contains("cannot be converted to type decimal")) {
                    di.DlgMessage = "Fee values must be less than 10,000,000, and RVU values must be less than 100,000.";
                } else {
                    di.DlgMessage = "Please check your read/write permissions or your network connection.";
                }
                di.DlgType = Dialog.DialogInfo.DialogType.Warning;
                errorMsg = new Dialog.frmError(di);
                errorMsg.e = sqlEx;
                this.cls_LoadingImage.CloseWorkingImage();
                errorMsg.ShowDialog(this);
            }
            catch (SystemException sysEx) {
                clsManagement.ClearManagementLog();
                Dialog.DialogInfo.DialogInfo di = new Dialog.DialogInfo.DialogInfo();
                di.DlgButtons = Dialog.DialogInfo.DialogButtons.Cancel;
                di.DlgTitle = "Error Importing Fee Schedule";
                di.DlgReason = "The Fee Schedule did not Import.";
                if (sysEx.Message.Contains("column length")) {
                    if (sysEx.Message.Contains("colid 2"))
                        di.DlgMessage = string.Format("Codes can not be longer than {0} characters.", MAX_FS_CODE_LENGTH);
                    else
                        di.DlgMessage = string.Format("Modifiers can not be longer than {0} characters.", MAX_FS_MOD_LENGTH);
                } else if (sysEx.Message.Contains("cannot be converted to type decimal")) {
                    di.DlgMessage = "Fee values must be less than 10,000,000, and RVU values must be less than 100,000.";
                } else {
                    di.DlgMessage = "Please check your read/write permission to the file and that it is not open in any other program.";
                }
                di.DlgType = Dialog.DialogInfo.DialogType.Warning;
                errorMsg = new Dialog.frmError(di);
                errorMsg.e = sysEx;
                this.cls_LoadingImage.CloseWorkingImage();
                errorMsg.ShowDialog(this);
            }
            catch (Exception ex) {
                clsManagement.ClearManagementLog();
                errorMsg = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo() {
                    DlgButtons = Dialog.DialogInfo.DialogButtons.Cancel,
                    DlgTitle = "Error Importing Fee Schedule",
                    DlgReason = "The Fee Schedule did not Import.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = Dialog.DialogInfo.DialogType.Warning
                });
                errorMsg.e = ex;
                this.cls_LoadingImage.CloseWorkingImage();
                errorMsg.ShowDialog(this);
            }
            finally {
                //Start Idle Timer and Poll Timer.
                if (this.frm_Main_IdleTimer != null) {
                    this.frm_Main_IdleTimer.Start();
                }
                if (this.frm_Main_PollTimer != null) {
                    this.frm_Main_PollTimer.Start();
                }
            }
        }

        private void bttnClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Suppresses every key except digits and control keys such as Backspace, so typing can
        /// only produce whole numbers with no sign or decimal point.
        /// </summary>
        private void txtNoteMacroPointValue_KeyPress(object sender, KeyPressEventArgs e) {
            //this ensures only numeric values
            if (char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar))
                e.Handled = false;
            else
                e.Handled = true;
        }

        private void bttnNoteMacrosExportToFile_Click(object sender, EventArgs e) {
            cls_Management.ExportNoteMacrosToCSV();
        }
        #region Macros
        /// <summary>
        /// Unlocks the editor controls and blanks them for a new macro, with Issues as the default
        /// type and no list selection.
        /// </summary>
        private void bttnNoteMacroNew_Click(object sender, EventArgs e) {
            this.txtMacroName.ReadOnly = false;
            this.txtNoteMacroPointValue.ReadOnly = false;
            this.txtMacroContents.ReadOnly = false;
            this.rbtnNoteMacrosIssues.Enabled = true;
            this.rbtnNoteMacrosRecommendations.Enabled = true;
            this.rbtnNoteMacrosOther.Enabled = true;
            this.txtNoteMacrosSearchText.Text = "";
            this.txtMacroName.Text = "";
            this.txtMacroContents.Text = "";
            this.txtNoteMacroPointValue.Text = "";
            this.rbtnNoteMacrosIssues.Checked = true;
            this.cbxArchiveNote.Checked = false;
            this.lbxMacros.SelectedItem = null;
            this.txtMacroName.Focus();
            // This limit is set after the selection is cleared at the line above. Clearing the
            // selection can raise lbxMacros_SelectedIndexChanged, which resets the limit, so
            // setting it first would be undone.
            this.txtMacroName.MaxLength = 96;
        }

        /// <summary>
        /// Only Issues macros take a point value, so the box is disabled for the other two types.
        /// </summary>
        private void rbtnNoteMacroType_CheckedChanged(object sender, EventArgs e) {
            if (this.rbtnNoteMacrosIssues.Checked)
                this.txtNoteMacroPointValue.Enabled = true;
            else
                this.txtNoteMacroPointValue.Enabled = false;
        }

        private void lbxMacros_SelectedIndexChanged(object sender, EventArgs e) {
            // Restores the Macro name text box max size by undoing the temporary change done when the user clicks New
            txtMacroName.MaxLength = MAX_MACRO_NAME_LENGTH;
            // cls_Management.LoadNoteMacro then fills the editor from the current selection.
            cls_Management.LoadNoteMacro();
        }

        /// <summary>
        /// Mirrors a selection in the visit list onto the master list by NoteMacroID. The
        /// isRemovingNM flag skips this during a batch removal.
        /// </summary>
        private void lbxMacroToInsert_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.isRemovingNM) {
                this.lbxMacros.ClearSelected();
                foreach (DataAccess.Office.NoteMacros.clsNoteMacrosData macro in this.lbxMacroToInsert.SelectedItems) {
                    if (macro != null) {
                        // The match is taken from MacroSet, so IndexOf is given the object the
                        // master list holds rather than the visit-list item, which may be a clone.
                        DataAccess.Office.NoteMacros.clsNoteMacrosData NMData = cls_Management.MacroSet == null ? null : (from m in cls_Management.MacroSet where m.NoteMacroID == macro.NoteMacroID select m).FirstOrDefault();
                        if (NMData != null) {
                            int index = lbxMacros.Items.IndexOf(NMData);
                            if (index != -1 && index < lbxMacros.Items.Count) {
                                lbxMacros.SelectedIndex = index;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves through cls_Management and notifies listeners. It then reloads the master list,
        /// refreshes the matching visit-list entries and restores the editor or selection from
        /// selectMacro.
        /// </summary>
        private void bttnNoteMacrosSave_Click(object sender, EventArgs e) {
            DataAccess.Office.NoteMacros.clsNoteMacrosData selectMacro;
            this.cls_LoadingImage.ShowWorkingImage(false);
            IEnumerable<DataAccess.Office.NoteMacros.clsNoteMacrosData> nm_Array = cls_Management.SaveNoteMacro(out selectMacro);
            if (this.onDataChange != null) {
                // Listeners receive a List copy of the saved macros, and the list is empty when
                // SaveNoteMacro returns null.
                List<DataAccess.Office.NoteMacros.clsNoteMacrosData> nmList = new List<DataAccess.Office.NoteMacros.clsNoteMacrosData>();
                if (nm_Array != null) {
                    foreach (DataAccess.Office.NoteMacros.clsNoteMacrosData macro in nm_Array)
                        nmList.Add(macro);
                }
                this.onDataChange(nmList, new DataAccess.Office.DataChangeEventArg() { Action = "Save", Area = "Note Macro" });
            }
            // LoadNoteMacros replaces the master list contents. For this reason, the selection
            // further down is found again by NoteMacroID in MacroSet and not through the object
            // returned by the save.
            cls_Management.LoadNoteMacros();
            if (nm_Array != null) {
                foreach (DataAccess.Office.NoteMacros.clsNoteMacrosData macro in nm_Array) {
                    DataAccess.Office.NoteMacros.clsNoteMacrosData NMData = (from m in this.lbxMacroToInsert.Items.Cast<DataAccess.Office.NoteMacros.clsNoteMacrosData>() where m.NoteMacroID == macro.NoteMacroID select m).FirstOrDefault();
                    if (NMData != null) {
                        int index = this.lbxMacroToInsert.Items.IndexOf(NMData);
                        if (index > -1) {
                            // The visit list gets a clone of the saved macro in place of its old
                            // entry, so renamed or edited macros show their new values there.
                            this.lbxMacroToInsert.Items[index] = macro.Clone();
                            cls_Management.SetNoteMacroScrollBar(lbxMacroToInsert);
                        }
                    }
                }
                // Repaints the visit list so the replaced items are drawn again.
                this.lbxMacroToInsert.Invalidate();
            }
            if (selectMacro != null) {
                // A macro without an ID was not stored, so the editor is rebuilt with its values
                // instead of selecting a list item.
                if (selectMacro.NoteMacroID == null) {
                    // The New handler clears every field and sets Issues, so the values are
                    // written after it runs. A type ID that matches no case leaves Issues checked.
                    this.bttnNoteMacroNew.PerformClick();
                    this.txtMacroName.Text = selectMacro.MacroName;
                    switch (selectMacro.MacroTypeID) {
                        case (int)DataAccess.Office.NoteMacros.NoteMacroType.Issues:
                            this.rbtnNoteMacrosIssues.Checked = true;
                            break;
                        case (int)DataAccess.Office.NoteMacros.NoteMacroType.Recommendations:
                            this.rbtnNoteMacrosRecommendations.Checked = true;
                            break;
                        case (int)DataAccess.Office.NoteMacros.NoteMacroType.Other:
                            this.rbtnNoteMacrosOther.Checked = true;
                            break;
                    }
                    this.txtNoteMacroPointValue.Text = selectMacro.MacroPointValue.ToString();
                    this.txtMacroContents.Text = selectMacro.MacroContents;
                    this.cbxArchiveNote.Checked = selectMacro.Archive;
                }
                else {
                    // With an ID, the reloaded MacroSet entry is selected alone; if that ID is no
                    // longer there, nothing is selected.
                    selectMacro = cls_Management.MacroSet == null ? null : (from m in cls_Management.MacroSet where m.NoteMacroID == selectMacro.NoteMacroID select m).FirstOrDefault();
                    if (selectMacro != null) {
                        int index = this.lbxMacros.Items.IndexOf(selectMacro);
                        if (index != -1 && index < this.lbxMacros.Items.Count) {
                            this.lbxMacros.SelectedItems.Clear();
                            this.lbxMacros.SelectedIndex = index;
                        }
                    }
                }
            }
            this.cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Deletes the selected macros after a Yes answer. Logging and notification happen only
        /// when the deletion succeeds.
        /// </summary>
        private void bttnNoteMacrosDelete_Click(object sender, EventArgs e) {
            Dialog.frmError confirm = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo() {
                DlgButtons = Dialog.DialogInfo.DialogButtons.YesNo,
                DlgTitle = "Delete Note Macro(s)?",
                DlgMessage = "Are you sure you want to delete the selected note macro(s)?",
                DlgType = Dialog.DialogInfo.DialogType.Question
            });

            if (confirm.ShowDialog(this) == DialogResult.Yes) {
                cls_LoadingImage.ShowWorkingImage(false);
                try {
                    // Deleted macros are also taken out of the insert list when editing a visit.
                    // Removal matches by NoteMacroID, so a cloned copy in that list is also removed.
                    List<DataAccess.Office.NoteMacros.clsNoteMacrosData> ret_macros = cls_Management.DeleteNoteMacro();
                    if (callingParent != null && this.isUpdatingVisit) {
                        foreach (DataAccess.Office.NoteMacros.clsNoteMacrosData NM in ret_macros) {
                            DataAccess.Office.NoteMacros.clsNoteMacrosData match = (from m in this.lbxMacroToInsert.Items.Cast<DataAccess.Office.NoteMacros.clsNoteMacrosData>() where m.NoteMacroID == NM.NoteMacroID select m).FirstOrDefault();
                            if (match != null)
                                this.lbxMacroToInsert.Items.Remove(match);
                        }
                    }
                    // Listeners get the list of deleted macros that DeleteNoteMacro returned, with
                    // Action "Delete".
                    clsManagement.SaveMangementLog(this.SelectedUser, "Deleted", "Note Macro", null);
                    if (this.onDataChange != null)
                        this.onDataChange(ret_macros, new DataAccess.Office.DataChangeEventArg() { Action = "Delete", Area = "Note Macro" });
                }
                catch (Exception ex) {
                    Dialog.frmError error = new Dialog.frmError(
                        new Dialog.DialogInfo.DialogInfo() {
                            DlgButtons = Dialog.DialogInfo.DialogButtons.Cancel,
                            DlgTitle = "Delete Note Macro Error",
                            DlgReason = "The note macro could not be deleted. It may be in use in a visit."
                        });
                    Dialog.frmError.logException(ex);
                    error.ShowDialog(this);
                }
                // The form is reloaded whether the deletion succeeded or failed, and the working
                // image is then closed.
                LoadData();
                this.cls_LoadingImage.CloseWorkingImage();
            }
        }

        private void bttnNoteMacrosClose_Click(object sender, EventArgs e) {
            // The macros picked for the visit are handed to the calling form before this one
            // closes.
            AddMacrosToVisit();
            this.Close();
        }

        /// <summary>
        /// The wait cursor is restored in finally, so an exception from the filter does not leave
        /// it showing.
        /// </summary>
        private void FilterNoteMacros() {
            try {
                Cursor.Current = Cursors.WaitCursor;
                this.cls_Management.FilterNoteMacros();
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private void txtNoteMacrosSearchText_TextChanged(object sender, EventArgs e) {
            // Each keystroke goes through MacroSearchDebouncer instead of filtering directly.
            this.MacroSearchDebouncer.Invoke();
        }
        private void bttnNoteMacrosContentSpellChecker_Click(object sender, EventArgs e) {
        }
        /// <summary>
        /// Adds the selected master-list macros to the visit list when a visit is being edited and
        /// the caller's patient type is not "frmEditor". A macro whose NoteMacroID is already
        /// listed is skipped.
        /// </summary>
        public void AddMacroToVisit() {
            if (lbxMacros.SelectedItem != null && callingParent != null && this.isUpdatingVisit && callingParent.getIPatientType() != "frmEditor") {
                foreach (DataAccess.Office.NoteMacros.clsNoteMacrosData NMData in this.lbxMacros.SelectedItems) {
                    if (!(from o in this.lbxMacroToInsert.Items.Cast<DataAccess.Office.NoteMacros.clsNoteMacrosData>() where o.NoteMacroID == NMData.NoteMacroID select o).Any()) {
                        this.lbxMacroToInsert.Items.Add(NMData);
                        lbxMacroToInsert.ValueMember = "MacroTypeID";
                        lbxMacroToInsert.DisplayMember = "MacroName";
                        cls_Management.SetNoteMacroScrollBar(lbxMacroToInsert);
                        // The caller receives the name and contents joined by " - " followed by a
                        // newline, so "BP" and "Check pressure" give "BP - Check pressure" and a
                        // line break.
                        this.callingParent.AddMacroToVisit(NMData.MacroName + " - " + NMData.MacroContents + Environment.NewLine);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the full visit list to the caller. Items are removed as duplicates through
        /// List.Contains, which compares items with Equals rather than by NoteMacroID.
        /// </summary>
        public void AddMacrosToVisit() {
            if (callingParent != null && this.isUpdatingVisit) {
                List<DataAccess.Office.NoteMacros.clsNoteMacrosData> macroList = new List<DataAccess.Office.NoteMacros.clsNoteMacrosData>();
                foreach (DataAccess.Office.NoteMacros.clsNoteMacrosData NM in this.lbxMacroToInsert.Items) {
                    if (!macroList.Contains(NM))
                        macroList.Add(NM);
                }
                this.callingParent.AddMacrosToVisit(macroList);
            }
        }

        private void bttnAddMacro_Click(object sender, EventArgs e) {
            // The single add appends each new macro's text to the visit; the full list is then
            // sent so the caller holds the same set that the visit list shows.
            AddMacroToVisit();
            AddMacrosToVisit();
        }

        /// <summary>
        /// Removes the selected visit-list macros. For each one, an unset request is queued in the
        /// shared MibemexVariables data, and the caller then gets the macros that remain.
        /// </summary>
        public void RemoveMacroFromVisit() {
            List<DataAccess.Office.NoteMacros.clsNoteMacrosData> MacrosToRemove = new List<DataAccess.Office.NoteMacros.clsNoteMacrosData>();
            int currSelectedItemsCount = this.lbxMacroToInsert.SelectedItems.Count;
            if (currSelectedItemsCount > 0 && callingParent != null && this.isUpdatingVisit && callingParent.getIPatientType() != "frmEditor") {
                int i = 0;
                // The selection is copied with ToList first, because removing items changes
                // SelectedItems while it is being enumerated.
                foreach (DataAccess.Office.NoteMacros.clsNoteMacrosData NMData in this.lbxMacroToInsert.SelectedItems.Cast<DataAccess.Office.NoteMacros.clsNoteMacrosData>().ToList()) {
                    i++;
                    // isRemovingNM is true for every item but the last. With three selected items,
                    // the flag is true, true and then false, so only the last removal lets the
                    // selection handler mirror into the master list.
                    this.isRemovingNM = i < currSelectedItemsCount ? true : false;
                    // An unset entry is queued only when no "Editor" data exists and the macro is
                    // still in the list.
                    if (!MibemexVariables.DataExists("Editor") && this.lbxMacroToInsert.Items.Contains(NMData)) {
                        // The list is read from the shared store, or created if absent, then
                        // extended and written back, so entries queued by earlier removals are
                        // kept.
                        List<UIControls.BraleNiaUnsetEventArgs> args = MibemexVariables.GetData<List<UIControls.BraleNiaUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");
                        if (args == null) {
                            args = new List<UIControls.BraleNiaUnsetEventArgs>();
                        }

                        // The entry names the macro through OtherGUID and uses the MacroID element
                        // type, with -1 in the ordinal, category and element fields.
                        args.Add(new UIControls.BraleNiaUnsetEventArgs() {
                            ElementTypeID = (int)DataAccess.Visit.Note.NoteElementTypes.MacroID,
                            OtherGUID = NMData.NoteMacroID,
                            Ordinal = "-1",
                            CategoryID = -1,
                            ElementID = "-1"
                        });

                        MibemexVariables.SetData<List<UIControls.BraleNiaUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument", args);
                    }
                    this.lbxMacroToInsert.Items.Remove(NMData);
                }
                // After the loop this list holds the macros still in the visit list, not the
                // removed ones. It is passed to the scroll bar update and to the caller along with
                // an empty string.
                MacrosToRemove = this.lbxMacroToInsert.Items.Cast<DataAccess.Office.NoteMacros.clsNoteMacrosData>().ToList();
                string removedMacros = "";
                cls_Management.SetNoteMacroScrollBar(lbxMacroToInsert, MacrosToRemove);
                this.callingParent.setNoteMacros(MacrosToRemove, removedMacros);
            }
        }
        #endregion
        #endregion
    }
}
