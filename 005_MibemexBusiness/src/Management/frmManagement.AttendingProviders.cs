/*
 * Manages attending providers on the management form: importing them from a file, exporting the
 * grid to CSV, saving, deleting, searching, printing, and picking one when the form is opened to
 * update a visit. Import pauses the main idle and poll timers, reads rows through doDataImport,
 * checks field lengths against the edit text boxes' MaxLength, asks before overwriting an existing
 * provider, writes through AttendingProvider, logs each change with clsManagement and reports
 * counts at the end. Import, save and delete finish by calling LoadData and raising onDataChange
 * so listeners can refresh. Search filters the grid's DataTable DefaultView on the column picked
 * with radio buttons.
 */
using Mibemex.Business.Reports.Reporting;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls.Reports;
using Mibemex.UIControls;
using OfficeServer;
using System.Data.Entity;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Data.OleDb;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.ExamTypes;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region Attending Provider
        /// <summary>
        /// Import runs in three stages: read the file into a DataTable, check and write each row,
        /// then show a summary. The finally block restarts the timers on every way out, including
        /// the returns inside the catch blocks and the Cancel branch.
        /// </summary>
        private void bttnImportAttendingProvider_Click(object sender, EventArgs e)
        {
            try
            {
                // Both main-form timers are stopped so they do not fire while the import and its
                // modal dialogs are running.
                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Stop();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Stop();
                }

                // A null table means there is nothing to import, so the timers are restarted and
                // the handler returns before any working image is shown.
                DataTable dt_AttendingProvider = doDataImport(this, "AttendingProvider", true);

                if (dt_AttendingProvider == null)
                {
                    if (frm_Main_IdleTimer != null)
                    {
                        frm_Main_IdleTimer.Start();
                    }
                    if (frm_Main_PollTimer != null)
                    {
                        frm_Main_PollTimer.Start();
                    }

                    return;
                }
                cls_LoadingImage.ShowWorkingImage(false);

                DataAccess.Office.clsOffice office = new DataAccess.Office.clsOffice();
                new DataAccess.Provided.clsProvided();


                // Default exam types come from the combo box's bound list, so only the types
                // offered there can be assigned on import.
                List<clsExamTypesData> defaultExams;
                if (cboAttendingProviderDefaultExam.DataSource != null)
                    defaultExams = (List<clsExamTypesData>)cboAttendingProviderDefaultExam.DataSource;
                else
                    defaultExams = new List<clsExamTypesData>();
                // Maps exam type name to ID, leaving out the entry with ID -1, so a file value
                // naming that entry falls through to 0 at the exam-type step. If two entries share
                // a name, the later one wins.
                Dictionary<string, int> mapExamTypes = new Dictionary<string, int>();
                foreach (clsExamTypesData e1 in defaultExams)
                                   if (e1.ExamTypeID != -1)
                    mapExamTypes[e1.ExamType] = e1.ExamTypeID;

                // This context is used for specialty lookups and for the single SaveChanges call
                // after the loop.
                using (efOffice livectx = office.GetEntity())
                {
                    // Holds provider IDs already written. A second row with the same ID fails
                    // every branch below because of the Contains checks, so only the first row for
                    // that ID is applied.
                    HashSet<string> attendingProvidersProcessed = new HashSet<string>();
                    // Retry sets overwriteAll, so later existing providers are overwritten without
                    // a prompt. Abort sets stopUpdating, so later existing providers are skipped
                    // without a prompt while new ones are still added. No sets skipUpdateing, and
                    // Yes or Retry clears it. The last two flags only change the wording of the
                    // "nothing imported" message.
                    bool overwriteAll = false;
                    bool stopUpdating = false;
                    bool skipUpdateing = false;

                    // numocc_New counts both added and overwritten providers. Each of the other
                    // counters counts rows rejected for one reason.
                    int numocc_New = 0;
                    int numocc_IDReq = 0;
                    int numocc_IDTooLong = 0;
                    int numocc_lnameTooLong = 0;
                    int numocc_fnameTooLong = 0;

                    // The limits are read from the edit boxes, so imported values obey the same
                    // lengths as values typed in by hand.
                    int maxAttendingProviderIDLength = txtAttendingProviderID.MaxLength;
                    int maxFirstNameLength = txtAttendingProviderFirstName.MaxLength;
                    int maxLastNameLength = txtAttendingProviderLastName.MaxLength;

                    // These caches map a name to its ID, including a null result for a name that
                    // was not found, so each distinct name is looked up only once per import.
                    Dictionary<string, string> cached_Specialties = new Dictionary<string, string>();
                    Dictionary<string, string> cached_FeeSchedule = new Dictionary<string, string>();
                    DataAccess.Office.FeeSchedules.FeeSchedules ffeeschedules = new DataAccess.Office.FeeSchedules.FeeSchedules();
                    DialogInfo dlgInfo;


                    foreach (DataRow nextRow in dt_AttendingProvider.Rows)
                    {
                        // The ID is trimmed before it is checked. A missing or over-long ID skips
                        // the whole row and is counted.
                        string attendingProviderID = nextRow["Provider ID"].ToString().Trim();

                        if (string.IsNullOrEmpty(attendingProviderID))
                        {
                            numocc_IDReq++;
                            continue;
                        }
                        else if (attendingProviderID.Length > maxAttendingProviderIDLength)
                        {
                            numocc_IDTooLong++;
                            continue;

                        }
                        // Names are checked untrimmed, and the first failed check skips the row. A
                        // row whose last name and first name are both too long is counted only
                        // under last name.
                        if (nextRow["Last Name"] != null)
                        {
                            string lastName = nextRow["Last Name"].ToString();

                            if (!string.IsNullOrEmpty(lastName) && lastName.Length > maxLastNameLength)
                            {
                                numocc_lnameTooLong++;
                                continue;
                            }
                        }
                        if (nextRow["First Name"] != null)
                        {
                            string firstName = nextRow["First Name"].ToString();

                            if (!string.IsNullOrEmpty(firstName) && firstName.Length > maxFirstNameLength)
                            {
                                numocc_fnameTooLong++;
                                continue;
                            }
                        }

                        bool update_Usr = false;


                        AttendingProvider attendingProviderb = new AttendingProvider();

                        // Looks up the existing provider for the current office, taken from
                        // MibemexVariables, so that it can be overwritten or kept.
                        DataAccess.Office.Attending_Provider.clsAttendingProviderData att = attendingProviderb.GetAttendingProvider(MibemexVariables.GetData<string>("OfficeID"), attendingProviderID);
                        // The user is asked only when the provider exists, no Retry or Abort has
                        // been chosen yet, and this ID has not already been handled earlier in the
                        // file.
                        if (att != null && !overwriteAll && !stopUpdating && !attendingProvidersProcessed.Contains(attendingProviderID))
                        {
                            dlgInfo = new DialogInfo();
                            dlgInfo.DlgButtons = DialogButtons.YesNoAbortRetry;
                            dlgInfo.DlgTitle = "Import Attending Provider(s)";
                            dlgInfo.DlgReason = "AttendingProvider [" + attendingProviderID + "] Exists";
                            dlgInfo.DlgMessage = "Would you like to overwrite the existing Attending Provider?";
                            dlgInfo.DlgType = DialogType.Information;
                            Mibemex.Dialog.frmError dlgDupUPArgs = new Mibemex.Dialog.frmError(dlgInfo);

                            // The working image is closed so it does not cover the prompt. Every
                            // answer except Cancel shows it again.
                            cls_LoadingImage.CloseWorkingImage();

                            // Yes overwrites this provider and Retry overwrites it and all later
                            // ones. No skips this one, and Abort skips it and every later existing
                            // one.
                            DialogResult ask_overwrite = dlgDupUPArgs.ShowDialog(this);
                            if (ask_overwrite == DialogResult.Yes || ask_overwrite == DialogResult.Retry)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                if (ask_overwrite == DialogResult.Retry)
                                    overwriteAll = true;
                                update_Usr = true;
                                skipUpdateing = false;
                            }
                            else if (ask_overwrite == DialogResult.No)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);

                                skipUpdateing = true;
                            }
                            else if (ask_overwrite == DialogResult.Abort)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);

                                stopUpdating = true;
                            }
                            else if (ask_overwrite == DialogResult.Cancel)
                            {
                                // Cancel leaves the import at once: the pending management log is
                                // cleared, and the final SaveChanges, log save and summary dialogs
                                // are skipped.
                                cls_LoadingImage.CloseWorkingImage();
                                if (frm_Main_IdleTimer != null)
                                {
                                    frm_Main_IdleTimer.Start();
                                }
                                if (frm_Main_PollTimer != null)
                                {
                                    frm_Main_PollTimer.Start();
                                }

                                clsManagement.ClearManagementLog();
                                return;
                            }

                            if (overwriteAll)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                            }
                        }
                        else if (att != null && overwriteAll && !attendingProvidersProcessed.Contains(attendingProviderID))
                        {
                            cls_LoadingImage.ShowWorkingImage(false);
                            update_Usr = true;
                        }
                        else if (att == null && !attendingProvidersProcessed.Contains(attendingProviderID))
                        {
                            update_Usr = true;
                        }
                        if (update_Usr)
                        {
                            // isNew decides below whether the record is added or updated.
                            bool isNew = att == null;
                            if (isNew)
                                att = new DataAccess.Office.Attending_Provider.clsAttendingProviderData();
                            att.OfficeID = officeID;
                            att.ProviderID = attendingProviderID;
                            // An empty specialty clears SpecialtyID. Otherwise the name is matched
                            // within this office, and a name that is not found stores null through
                            // FirstOrDefault. That null is cached as well.
                            string spec = nextRow["Specialty"].ToString();
                            // The as-cast gives null when the cell is DBNull or not a string, and
                            // the provider then gets exam type 0.
                            string examType = nextRow["Default Exam Type"] as string;

                            if (string.IsNullOrEmpty(spec))
                            {
                                att.SpecialtyID = null;
                            }
                            else
                            {
                                if (cached_Specialties.ContainsKey(spec))
                                    att.SpecialtyID = cached_Specialties[spec];
                                else
                                {
                                    string speID = livectx.Specialties.Where(o => o.Specialty == spec && o.OfficeID == officeID).Select(o => o.SpecialtyID).FirstOrDefault();
                                    cached_Specialties[spec] = speID;
                                    att.SpecialtyID = speID;
                                }
                            }

                            att.FirstName = nextRow["First Name"].ToString();
                            att.LastName = nextRow["Last Name"].ToString();
                            // DataConversion.ToBoolean turns the Archive cell into the flag.
                            att.Archive = DataConversion.ToBoolean(nextRow["Archive"]);

                            // Fee schedule names are turned into IDs through GetFeeScheduleID and
                            // cached the same way as specialties.
                            string fee_sched = nextRow["Default Fee Schedule"].ToString();
                            if (fee_sched == null)
                                att.FeeScheduleID = null;
                            else
                            {
                                if (cached_FeeSchedule.ContainsKey(fee_sched))
                                {
                                    att.FeeScheduleID = cached_FeeSchedule[fee_sched];
                                }
                                else
                                {
                                    string fsid = ffeeschedules.GetFeeScheduleID(officeID, fee_sched);
                                    cached_FeeSchedule[fee_sched] = fsid;
                                    att.FeeScheduleID = fsid;
                                }
                            }


                            // Example: if the combo box lists "Annual" with ID 3, the value
                            // "Annual" gives 3. "annual", an empty cell or an unknown name gives
                            // 0, because the lookup is an exact dictionary match.
                            if (examType != null && mapExamTypes.ContainsKey(examType))
                                att.ExamTypeID = mapExamTypes[examType];
                            else
                                att.ExamTypeID = 0;


                            if (isNew)
                                attendingProviderb.AddAttendingProvider(att);
                            else
                                attendingProviderb.UpdateAttendingProvider(att);
                            // Each written provider is logged, counted and marked as handled, so a
                            // repeat of its ID later in the file is ignored.
                            clsManagement.LogManagement(att, "Attending Provider");
                            numocc_New++;
                            attendingProvidersProcessed.Add(attendingProviderID);
                        }
                    }
                    // Validation problems are reported once after the loop, before the success or
                    // "nothing imported" dialog.
                    bool foundError1 = numocc_IDReq > 0;
                    bool foundError2 = numocc_IDTooLong > 0;
                    bool foundError3 = numocc_fnameTooLong > 0;
                    bool foundError4 = numocc_lnameTooLong > 0;
                    if (foundError1 || foundError2 || foundError3 || foundError4)
                    {
                        // True when more than one row was rejected in total, whatever the reasons.
                        // Example: one missing ID and one long first name give 2, so it is true.
                        // It is passed as the third argument to GetInvalidImportFieldMessage.
                        bool errorhasSameFieldAllErros1 = (numocc_IDReq + numocc_IDTooLong + numocc_fnameTooLong + numocc_lnameTooLong) > 1;

                        // Each tuple pairs a field name with its limit. The missing-ID case uses 0
                        // because no length applies, so "Provider ID" can appear twice.
                        List<Tuple<string, int>> fields = new List<Tuple<string, int>>();
                        if (foundError1)
                            fields.Add(new Tuple<string, int>("Provider ID", 0));
                        if (foundError2)
                            fields.Add(new Tuple<string, int>("Provider ID", maxAttendingProviderIDLength));
                        if (foundError3)
                            fields.Add(new Tuple<string, int>("First Name", maxFirstNameLength));
                        if (foundError4)
                            fields.Add(new Tuple<string, int>("Last Name", maxLastNameLength));

                        Tuple<string, string> msg = GetInvalidImportFieldMessage("Attending Provider", "Attending Providers", errorhasSameFieldAllErros1, fields);

                        dlgInfo = new DialogInfo();
                        dlgInfo.DlgButtons = DialogButtons.OK;
                        dlgInfo.DlgTitle = msg.Item1;
                        dlgInfo.DlgReason = msg.Item2;
                        dlgInfo.DlgMessage = "";
                        dlgInfo.DlgType = DialogType.Error;
                        Mibemex.Dialog.frmError dlgWarnError1 = new Mibemex.Dialog.frmError(dlgInfo);

                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult dS1 = dlgWarnError1.ShowDialog(this);
                    }

                    // When nothing was written, the "already exist" wording is used if Abort was
                    // chosen, or if the most recent prompt was answered No. Otherwise the file is
                    // reported as having no providers.
                    if (numocc_New == 0)
                    {
                        dlgInfo = new DialogInfo();
                        dlgInfo.DlgTitle = "No Attending Provider Imported";
                        if (!stopUpdating && !skipUpdateing)
                            dlgInfo.DlgReason = "The file you attempted to import from has no Attending Providers.";
                        else
                            dlgInfo.DlgReason = "There are no Attending Providers to import that don't already exist in the current office.";
                        dlgInfo.DlgType = DialogType.Information;
                        Mibemex.Dialog.frmError dlgNoAttendingProviderError = new Mibemex.Dialog.frmError(dlgInfo);

                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult dr = dlgNoAttendingProviderError.ShowDialog(this);
                    }
                    else
                    {
                        // Changes are saved and the management log is stored under SelectedUser
                        // only when at least one provider was written. The grid is then reloaded
                        // before the completion dialog is shown.
                        livectx.SaveChanges();
                        clsManagement.SaveMangementLog(SelectedUser, "Imported", "Attending Provider");
                        LoadData();

                        dlgInfo = new DialogInfo();
                        dlgInfo.DlgButtons = DialogButtons.OK;
                        dlgInfo.DlgTitle = "Importing Attending Provider(s)";
                        dlgInfo.DlgReason = "Importing Attending Provider(s) Completed.";
                        dlgInfo.DlgMessage = "";
                        dlgInfo.DlgType = DialogType.Information;
                        Mibemex.Dialog.frmError dlgInformation1 = new Mibemex.Dialog.frmError(dlgInfo);

                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult result = dlgInformation1.ShowDialog(this);

                        if (onDataChange != null)
                            onDataChange(null, new DataChangeEventArg { Action = "Save", Area = "Attending Provider" });
                    }
                }

            }
            catch (ImportException ex)
            {
                // Catch clauses are tried in order, so ImportException, which signals bad file
                // contents, is handled before the broader ones. Its message is shown to the user.
                // Each handler clears the pending management log so partial entries are not saved
                // later.
                clsManagement.ClearManagementLog();
                Mibemex.Dialog.frmError f = new Mibemex.Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Attending Provider(s)",
                    DlgReason = "There was problem with the contents of the import file.",
                    DlgMessage = ex.Message,
                    DlgType = DialogType.Error
                });
                f.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                f.ShowDialog(this);
                return;
            }
            catch (SystemException ex)
            {
                // Any other SystemException, which includes IOException and
                // UnauthorizedAccessException, gets the file-permission message.
                clsManagement.ClearManagementLog();
                Mibemex.Dialog.frmError f = new Mibemex.Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Attending Provider(s)",
                    DlgReason = "The Attending Provider(s) did not Import.",
                    DlgMessage = "Please check your read/write permission to the file and that it is not open in any other program.",
                    DlgType = DialogType.Error
                });
                f.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                f.ShowDialog(this);
                return;
            }
            catch (Exception ex)
            {
                // Any remaining exception gets the permissions-or-network message.
                clsManagement.ClearManagementLog();
                Mibemex.Dialog.frmError f = new Mibemex.Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Attending Providers",
                    DlgReason = "The Attending Providers did not Import.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                f.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                f.ShowDialog(this);
                return;
            }
            finally
            {
                // This runs on every exit, so the timers stopped at the start are always started
                // again.
                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Start();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Exports the grid as shown and then clears the pending management log.
        /// </summary>
        private void bttnExportAttendingProvider_Click(object sender, EventArgs e)
        {
            cls_Management.ExportToCSV("Attending Providers", grdAttendingProvider);
            clsManagement.ClearManagementLog();
        }

        /// <summary>
        /// Saves one provider from the edit fields when at most one row is selected, or several
        /// providers in bulk when more rows are selected.
        /// </summary>
        private void bttnSaveAttendingProvider_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);

            // An empty ID blocks the save only on the single-row path. With several rows selected,
            // the ID box is not needed.
            if (txtAttendingProviderID.Text.Trim().Length <= 0 && grdAttendingProvider.SelectedRows.Count <= 1)
            {
                cls_LoadingImage.CloseWorkingImage();

                Mibemex.Dialog.frmError f = new Mibemex.Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Question,
                    DlgTitle = "Error Saving Attending Provider",
                    DlgReason = "The Attending Provider must have an ID.",
                    DlgMessage = "Please enter an ID for the Attending Provider."
                });
                f.ShowDialog(this);

                return;
            }

            bool atLeastOnePassed = false;

            if (grdAttendingProvider.SelectedRows.Count <= 1)
            {
                // Takes the Data object of the selected row whose Provider ID cell equals the text
                // box exactly, without trimming. When nothing matches, for example a newly typed
                // ID, null is passed and the result goes to lastSavedAP.
                DataAccess.Office.Attending_Provider.clsAttendingProviderData attendingprovider = grdAttendingProvider.SelectedRows.Cast<DataGridViewRow>().Where(ap => ap.Cells["Provider ID"].Value.ToString() == txtAttendingProviderID.Text).Select(ap => (DataAccess.Office.Attending_Provider.clsAttendingProviderData)ap.Cells["Data"].Value).FirstOrDefault();

                lastSavedAP = cls_Management.SaveAttendingProvider(attendingprovider);

            }
            else
            {
                // Marking the bulk path as passed stops the duplicate-ID message below from
                // appearing when lastSavedAP is null.
                atLeastOnePassed = true;
                IEnumerable<DataAccess.Office.Attending_Provider.clsAttendingProviderData> savedrows = cls_Management.SaveAttendingProviders(officeID);

                savedrows.FirstOrDefault();
            }

            // A null result on the single-row path is reported as an ID already taken by another
            // user. The working image is closed around the message box and shown again so the
            // final CloseWorkingImage still matches.
            if (onDataChange != null && lastSavedAP != null)
                onDataChange(null, new DataChangeEventArg { Action = "Save", Area = "Attending Provider" });
            else if (lastSavedAP == null && !atLeastOnePassed)
            {
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Another user has already created an Attending Provider with this ID.");
                cls_LoadingImage.ShowWorkingImage(false);
            }

            LoadData();

            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Deletes every selected row after confirmation. Nothing happens when no row is selected.
        /// </summary>
        private void bttnDeleteAttendingProvider_Click(object sender, EventArgs e)
        {
            if (grdAttendingProvider.SelectedRows.Count <= 0)
            {
                return;
            }

            // The count goes into the title, so 3 rows give "Delete 3 Attending Providers?" and 1
            // row gives "Delete 1 Attending Provider?".
            int attendingProviderCnt = grdAttendingProvider.SelectedRows.Count;
            Mibemex.Dialog.frmError f = new Mibemex.Dialog.frmError(new DialogInfo()
            {
                DlgButtons = DialogButtons.YesNo,
                DlgTitle = string.Format("Delete {0} Attending Provider{1}?", attendingProviderCnt, attendingProviderCnt > 1 ? "s" : ""),
                DlgMessage = "Are you sure you want to delete the selected attending provider(s)?",
                DlgType = DialogType.Question
            });

            if (f.ShowDialog(this) == DialogResult.Yes)
            {
                cls_LoadingImage.ShowWorkingImage(false);

                // Each row is deleted through cls_Management. The management log is then saved
                // once for the whole batch, listeners are notified and the grid is reloaded.
                foreach (DataGridViewRow row in grdAttendingProvider.SelectedRows)
                {
                    cls_Management.DeleteAttendingProvider(row);
                }

                clsManagement.SaveMangementLog(SelectedUser, "Deleted", "Attending Provider");
                if (onDataChange != null)
                    onDataChange(null, new DataChangeEventArg { Action = "Delete", Area = "Attending Provider" });

                LoadData();

                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Filters only when the grid is bound to a DataTable that has rows. An empty field or a
        /// blank value removes the filter. Brackets allow column names with spaces, and the trimmed
        /// value is escaped and wrapped for a contains match. Example: "Sm" on Last Name gives
        /// "[Last Name] LIKE '%Sm%'".
        /// </summary>
        private void SearchDataGridView(DataGridView dgv, string field, string value)
        {
            if ((dgv.DataSource as DataTable) is DataTable dt && dt != null && dt.Rows.Count > 0)
            {
                if (string.IsNullOrEmpty(field) || string.IsNullOrWhiteSpace(value))
                {
                    dt.DefaultView.RowFilter = string.Empty;
                    return;
                }

                dt.DefaultView.RowFilter = "[" + field + "] LIKE '%" + EscapeLikeValue(value.Trim()) + "%'";
            }
        }

        /// <summary>
        /// The column comes from the checked radio button. When neither the ID nor the first-name
        /// button is checked, Last Name is used.
        /// </summary>
        private void SearchAttending()
        {
            string filter;
            if (rbtnAttendingProviderID.Checked)
                filter = "Provider ID";
            else if (rbtnAttendingProviderFirstName.Checked)
                filter = "First Name";
            else
                filter = "Last Name";

            SearchDataGridView(grdAttendingProvider, filter, txtSearchAttendingProvider.Text);
        }

        private void txtSearchAttendingProvider_TextChanged(object sender, EventArgs e)
        {
            // Typing goes through AttendingSearchDebouncer instead of filtering the grid on every
            // keystroke.
            AttendingSearchDebouncer.Invoke();
        }

        private void rbtnAttendingProviderSearch_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being unchecked and for the one being
            // checked. Acting only on the checked one runs the search once per switch.
            if (sender is RadioButton && ((RadioButton)sender).Checked)
                SearchAttending();
        }

        private void grdAttendingProvider_SelectionChanged(object sender, EventArgs e)
        {
            // Refreshes the edit fields from the current grid selection.
            cls_Management.LoadAttendingProviderData();
        }

        private void grdAttendingProvider_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header cells have index -1 and are ignored. When the form was opened from a parent
            // to update a visit, a double-click stores the row's provider in lastSavedAP and sets
            // DialogResult to OK so the caller can read the choice.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                if (callingParent != null)
                {
                    if (isUpdatingVisit)
                    {
                        lastSavedAP = (clsAttendingProviderData)grdAttendingProvider.Rows[e.RowIndex].Cells["Data"].Value;

                        DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        private void bttnPrintAttendingProvider_Click(object sender, EventArgs e)
        {
            string reportName = "Attending Providers";

            // The report dialog is built from XML of the grid as currently shown. IsDisposed is
            // checked because the dialog may already be disposed after it is constructed.
            using (frmReportOptionsMin frmReportOptionsMin = new frmReportOptionsMin(makeXML(grdAttendingProvider, reportName), reportName, this))
            {
                if (!frmReportOptionsMin.IsDisposed)
                {
                    // Unlock is attached only while the dialog is open and removed afterward, so
                    // the handler does not stay on the dialog. An Abort result is passed on by
                    // setting this form's DialogResult to Abort and closing it.
                    frmReportOptionsMin.onUnlock += Unlock;
                    DialogResult result = frmReportOptionsMin.ShowDialog(this);
                    frmReportOptionsMin.onUnlock -= Unlock;
                    if (result == DialogResult.Abort)
                    {
                        DialogResult = DialogResult.Abort;
                        Close();
                    }
                }
            }
        }
        #endregion
    }
}
