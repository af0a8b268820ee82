/*
 * Imports payors from a file into the selected office and prepares the management form when it
 * loads. The import click handler pauses the main idle and poll timers, reads rows through
 * doDataImport and checks that the required columns exist. It then adds or updates each valid row
 * through the Payors data class, asking about payors that already exist, and reports the rows it
 * skipped; it restarts the timers on every exit. Loading the form fills the year list, builds
 * cls_Management, applies user permissions and calls LoadData. LoadData loads only the selected
 * tab's data and keeps the returned lookups and reload flags in form fields for later use.
 */
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Modifiers;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UserPermissions;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {

        /// <summary>
        /// Runs the whole payor import. Existing payors are handled by a four-way prompt whose
        /// answers persist across rows. The payors are written one by one through AddPayors and
        /// UpdatePayors. The entity context from clsOffice is saved once at the end, and only when
        /// at least one payor was imported.
        /// </summary>
        private void bttnImportPayers_Click(object sender, EventArgs e)
        {
            try
            {
                // The main form's timers are stopped so they cannot fire while modal dialogs and
                // the import run; the outer finally starts them again.
                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Stop();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Stop();
                }
				
				// A null table means no rows were read, so the handler returns and the finally
				// restarts the timers.
				DataTable dt_Payors = doDataImport(this, "Payor", false);
				if (dt_Payors == null)
				{
					return;
				}
				
				var isPayorIDPresent = dt_Payors.Columns.Contains("PayorID");
				var isPayorPresent = dt_Payors.Columns.Contains("Payor");
				// Both columns are needed because every row reads dr["PayorID"] and dr["Payor"].
				// The message below names whichever of the two is missing, or both.
				if (!(isPayorIDPresent & isPayorPresent))
				{
					DialogInfo str_PayorPresent = new DialogInfo
					{
						DlgButtons = DialogButtons.OK,
						DlgTitle = "Error Importing Payor(s)",
						DlgReason = "The import file was missing information."
					};
					if (!isPayorIDPresent & !isPayorPresent)
					{
						str_PayorPresent.DlgMessage = string.Format("The Payor ID and Payor columns must be included in the import file.");
					}
					else if (!isPayorIDPresent)
					{
						str_PayorPresent.DlgMessage = string.Format("The Payor ID column must be included in the import file.");
					}
					else if (!isPayorPresent)
					{
						str_PayorPresent.DlgMessage = string.Format("The Payor column must be included in the import file.");
					}
					str_PayorPresent.DlgType = DialogType.Error;
					frmError frmError = new frmError(str_PayorPresent);
					cls_LoadingImage.CloseWorkingImage();
					((Form)frmError).ShowDialog(this);
					return;
				}
				
				cls_LoadingImage.ShowWorkingImage();
                int int_ImportedPayors = 0;
                // The length limits are the MaxLength of the edit text boxes, so imported values
                // obey the same limits as typed ones. For example, with a MaxLength of 10, an
                // 11-character ID is counted in payorIDTooBig and skipped.
                int PayorNameIndex = this.txtPayor.MaxLength;
                int PayorIDIndex = this.txtPayorID.MaxLength;
				int emptyPayor = 0;
				int payorLengthToBig = 0;
				int payorIDTooBig = 0;
				// The fee schedule column is optional. Without it, the default fee schedules of
				// updated payors are left unchanged.
				bool containsFeeSchedule = dt_Payors.Columns.Contains("Default Fee Schedule");

				clsOffice cls_Office = new clsOffice();
				// Caches fee schedule name to ID lookups, so each distinct name is resolved by
				// GetFeeScheduleID only once per import.
				Dictionary<string, string> ht_PreviousValues = new Dictionary<string, string>();
				// The finally below disposes this context. SaveChanges is called on it only in the
				// success branch.
				efOffice OfficeServerDB = cls_Office.GetEntity(false);

                try
                {
					// Holds the IDs imported in this run. A later row with the same ID is skipped,
					// so the first occurrence in the file wins.
					System.Collections.Generic.HashSet<string> payorIDsThatHaveBeenAdded = new System.Collections.Generic.HashSet<string>();
					// userOverwriteContinue (Retry) overwrites every later existing payor without
					// asking. userOverwriteAll (Abort) stops the prompts. Because the later
					// branches import an existing payor only when userOverwriteContinue is set,
					// existing payors are then skipped. userOverwriteNone only chooses the wording
					// of the empty-result message.
					bool userOverwriteContinue = false;
					bool userOverwriteAll = false;
					bool userOverwriteNone = false;

					foreach (DataRow dr in dt_Payors.Rows)
					{
						// The ID is trimmed before the checks, but the name is kept as written.
						// Rows with an empty ID or an oversized ID or name are counted rather than
						// failing the import.
						string payorID = dr["PayorID"].ToString().Trim();
						if (string.IsNullOrEmpty(payorID)) { emptyPayor++; continue; }
						if (payorID.Length > PayorIDIndex) { payorIDTooBig++; continue; }
						string payorName = dr["Payor"].ToString();
						if (payorName != null && payorName.Length > PayorNameIndex) { payorLengthToBig++; continue; }

						DataAccess.Office.Payors.Payors cls_Payors = new DataAccess.Office.Payors.Payors();
						// A non-null result means the ID already exists in this office, so the row
						// is an overwrite rather than an add.
						clsPayorsData cls_Payor = cls_Payors.GetPayor(this.officeID, payorID);
						Boolean doImport = false;
						// The prompt appears only for an existing payor that was not already
						// imported in this run and when no earlier answer applies to all rows. An
						// ID declined with No is not added to the set, so a later duplicate of it
						// prompts again.
						if (cls_Payor != null && !userOverwriteContinue && !userOverwriteAll && !payorIDsThatHaveBeenAdded.Contains(payorID))
						{
							// The buttons map to these actions. Yes overwrites this payor. Retry
							// overwrites this one and all later existing ones. No skips this one.
							// Abort skips this one and all later existing ones. Cancel stops the
							// import.
							DialogInfo str_Payor = new DialogInfo
							{
								DlgButtons = DialogButtons.YesNoCancelAbort,
								DlgTitle = "Import Payor(s)",
								DlgReason = "Payor [" + payorID + "] Exists",
								DlgMessage = "Would you like to overwrite the existing Payor?",
								DlgType = DialogType.Warning
							};
							frmError frmError = new frmError(str_Payor);
							cls_LoadingImage.CloseWorkingImage();
							// The working image is closed before the modal prompt so it does not
							// cover the dialog, and it is shown again for each answer that
							// continues.
							DialogResult DR = ((Form)frmError).ShowDialog(this);
							if (DR == DialogResult.Yes || DR == DialogResult.Retry)
							{
								cls_LoadingImage.ShowWorkingImage();
								if (DR == DialogResult.Retry) { userOverwriteContinue = true; }
								doImport = true;
								// A later Yes or Retry clears the No flag, so the final message
								// reflects the last answer of that kind.
								userOverwriteNone = false;
							}
							else if (DR == DialogResult.No)
							{
								cls_LoadingImage.ShowWorkingImage();
								userOverwriteNone = true;
							}
							else if (DR == DialogResult.Abort)
							{
								cls_LoadingImage.ShowWorkingImage();
								userOverwriteAll = true;
							}
							else if (DR == DialogResult.Cancel)
							{
								cls_LoadingImage.CloseWorkingImage();
								if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Start(); }
								if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Start(); }
								// Cancel ends the import without SaveChanges, so rows handled
								// before it in this run are not committed through OfficeServerDB.
								// AddPayors and UpdatePayors have written them already, so their log is saved.
								if (int_ImportedPayors > 0) { clsManagement.SaveMangementLog(this.SelectedUser, "Imported", "Payor"); }
								return;
							}
							if (userOverwriteContinue) { cls_LoadingImage.ShowWorkingImage(); }
						}
						else if (cls_Payor != null && userOverwriteContinue && !payorIDsThatHaveBeenAdded.Contains(payorID))
						{
							cls_LoadingImage.ShowWorkingImage();
							doImport = true;
						}
						else if (cls_Payor == null && !payorIDsThatHaveBeenAdded.Contains(payorID))//new Payor
						{
							doImport = true;
						}

						if (doImport)
						{
							// A new payor gets its ID and office here. Existing payors keep their
							// loaded values and only have their name and default fee schedule
							// replaced.
							bool isNew = cls_Payor == null;
							if (isNew)
							{
								cls_Payor = new clsPayorsData
								{
									PayorID = payorID,
									OfficeID = this.officeID
								};
							}
							cls_Payor.PayorName = payorName;

							// The "as string" cast turns a DBNull or non-text cell into null, and
							// null clears the payor's default fee schedule. When the column is
							// absent, the payor's default is left as it was.
							string fsName = containsFeeSchedule ? dr["Default Fee Schedule"] as string : null;
							if (fsName == null) { if (containsFeeSchedule) { cls_Payor.DefaultFeeScheduleID = null; } }
							else if (ht_PreviousValues.ContainsKey(fsName)) { cls_Payor.DefaultFeeScheduleID = ht_PreviousValues[fsName]; }
							else
							{
								// The result is cached even when it is null. An unknown schedule
								// name is therefore looked up once and, for every row, gives the
								// payor whatever ID that lookup returned.
								string fsID = new DataAccess.Office.FeeSchedules.FeeSchedules().GetFeeScheduleID(officeID, fsName);
								ht_PreviousValues[fsName] = fsID;
								cls_Payor.DefaultFeeScheduleID = fsID;
							}

							if (isNew) { cls_Payors.AddPayors(cls_Payor); }
							else { cls_Payors.UpdatePayors(cls_Payor); }

							// Each imported payor is logged here. The summary entry is written
							// later by SaveMangementLog, on success or on Cancel after some
							// imports.
							clsManagement.LogManagement(cls_Payor, "Payor");

							int_ImportedPayors++;
							payorIDsThatHaveBeenAdded.Add(payorID);
						}
					}

					// Skipped rows are reported in one dialog after the loop rather than per row.
					bool hasBeenBlankImports = emptyPayor > 0;
					bool hasBeenIDImports = payorIDTooBig > 0;
					bool hasBeenNameImports = payorLengthToBig > 0;
					if (hasBeenBlankImports || hasBeenIDImports || hasBeenNameImports)
					{
						// Plural wording is chosen from the total number of skipped rows. For
						// example, one empty ID plus one oversized name gives 2, so the message is
						// plural.
						bool isMultiple = (emptyPayor + payorIDTooBig + payorLengthToBig) > 1;
						var invalidFields = new System.Collections.Generic.List<System.Tuple<string, int>>();
						// Each tuple pairs a field label with its length limit. A blank ID is
						// passed with 0, and oversized values are passed with the MaxLength they
						// broke.
						if (hasBeenBlankImports) invalidFields.Add(new Tuple<string, int>("Payor ID", 0));
						if (hasBeenIDImports) invalidFields.Add(new Tuple<string, int>("Payor ID", PayorIDIndex));
						if (hasBeenNameImports) invalidFields.Add(new Tuple<string, int>("Payor Name", PayorNameIndex));

						var messages = GetInvalidImportFieldMessage("Payor", "Payors", isMultiple, invalidFields);
						DialogInfo dlgInfo = new DialogInfo
						{
							DlgButtons = DialogButtons.OK,
							DlgTitle = messages.Item1,
							DlgReason = messages.Item2,
							DlgMessage = "",
							DlgType = DialogType.Error
						};
						frmError frmError = new frmError(dlgInfo);
						cls_LoadingImage.CloseWorkingImage();
						DialogResult DR = ((Form)frmError).ShowDialog(this);
					}

                    // The wording depends on whether the user declined overwrites. If every row
                    // was an existing payor and the answer was No or Abort, the message says that
                    // nothing new was left to import instead of calling the file empty.
                    if (int_ImportedPayors == 0)
                    {
                        DialogInfo str_PayorTitle = new DialogInfo
                        {
                            DlgTitle = "No Payors Imported"
                        };
                        if (!userOverwriteNone && !userOverwriteAll)
                        {
                            str_PayorTitle.DlgReason = "The file you attempted to import from has no Payors.";
                        }
                        else
                        {
                            str_PayorTitle.DlgReason = "There are no Payors to import that don't already exist in the current office.";
                        }
                        str_PayorTitle.DlgType = DialogType.Warning;
                        frmError frmError = new frmError(str_PayorTitle);
                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult DR = ((Form)frmError).ShowDialog(this);
                    }
                    else
                    {
                        // Commits the shared context, records the import and reloads the selected
                        // tab before the completion dialog is shown.
                        OfficeServerDB.SaveChanges();
                        clsManagement.SaveMangementLog(this.SelectedUser, "Imported", "Payor");
                        this.LoadData();
                        DialogInfo str_PayorTitle = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Importing Payor(s)",
                            DlgReason = "Importing Payor(s) Completed.",
                            DlgMessage = "",
                            DlgType = DialogType.Warning
                        };
                        frmError frmError = new frmError(str_PayorTitle);
                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult DR = ((Form)frmError).ShowDialog(this);
                        cls_LoadingImage.CloseWorkingImage();

                        // The event is copied to a local first, so a handler removed between the
                        // null check and the call cannot cause a null invocation.
                        DataChangeEvent dChange = onDataChange;
                        if (dChange != null)
                        {
                            // Subscribers are told that payor data was saved, so other views can
                            // refresh.
                            DataChangeEventArg doSave = new DataChangeEventArg { Action = "Save", Area = "Payor" };
                            dChange(null, doSave);
                        }
                    }
                }
                finally
                {
                    if (OfficeServerDB != null)
                    {
                        OfficeServerDB.Dispose();
                    }
                }
            }
            catch (ImportException impex)
            {
                // Each failure handler calls ClearManagementLog rather than SaveMangementLog, so a
                // failed run does not record an import. The handlers go from the most specific
                // exception type to the most general, and only their messages differ.
                clsManagement.ClearManagementLog();
                frmError frmE = new frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Error Importing Payor(s)", DlgReason = "There was problem with the contents of the import file.", DlgMessage = impex.Message, DlgType = DialogType.Error });
                frmE.e = impex;
                cls_LoadingImage.CloseWorkingImage();
                frmE.ShowDialog(this);
            }
            catch (SystemException ex)
            {
                clsManagement.ClearManagementLog();
                frmError frmE = new frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Error Importing Payor(s)", DlgReason = "The Payor(s) did not Import.", DlgMessage = "Please check your read/write permission to the file and that it is not open in any other program.", DlgType = DialogType.Error });
                frmE.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                frmE.ShowDialog(this);
            }
            catch (Exception ex)
            {
                clsManagement.ClearManagementLog();
                frmError frmE = new frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Error Importing Payor(s)", DlgReason = "The Payor(s) did not Import.", DlgMessage = "Please check your read/write permissions or your network connection.", DlgType = DialogType.Error });
                frmE.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                frmE.ShowDialog(this);
            }
            finally
            {
                // Runs on every exit path, including the early returns for a null table and
                // missing columns.
                if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Start(); }
                if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Start(); }
            }
        }


        #region Payor selection/load

        /// <summary>
        /// Every selection change in the payor grid reloads the payor detail fields through
        /// cls_Management.
        /// </summary>
        private void grdPayors_SelectionChanged(object sender, EventArgs e)
        {
            this.cls_Management.LoadPayorData();
        }

        private void grdPayors_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header cells report index -1 and are ignored.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // Only when the form is picking a payor for a visit is the double-clicked row's
                // payor, taken from its "Data" cell, kept in lastSavedPY. Setting DialogResult
                // closes a form shown with ShowDialog.
                if (callingParent != null && isUpdatingVisit)
                {
                    lastSavedPY = (clsPayorsData)grdPayors.Rows[e.RowIndex].Cells["Data"].Value;
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        #endregion

        #region "[Close] button"
        private void bttnClosePayers_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 'Form -Load things

        /// <summary>
        /// The steps run in an order the later calls depend on. officeID is copied from
        /// SelectedOffice, cls_Management is created before SetControls and LoadData use it, and
        /// permissions are applied before any data is shown.
        /// </summary>
        private void frmManagement_Load(object sender, EventArgs e)
        {
            // Fills the year list with the current year first, counting down to 2011.
            for (int i = DateTime.Now.Year; i >= 2011; i--)
            {
                cboYear.Items.Add(i.ToString());
            }

            dtpPatientDOB.Value = null;
            officeID = SelectedOffice.OfficeID;
            rbtnPatientGenderUnknown.Checked = true;
            cls_Management = new clsManagement(this, cls_LoadingImage, SelectedUser);

            cls_Management.SetControls(Controls);
            SetControlPermissions();

            DataAccess.Office.Office.Offices clsOffices = new DataAccess.Office.Office.Offices();
            txtMacroContents.IsSpellingAutoEnabled = true;
            // The office record is fetched before LoadData runs.
            myOD = clsOffices.GetOffice(SelectedOffice.OfficeID);

            LoadData();

            Screen screen = Screen.FromPoint(this.Location);
            // Places the form near the top-left corner of the screen that holds its current
            // location, offset by the same constant in both directions. FormSizer.LoadSize may
            // then change the size.
            this.Location = new Point(screen.Bounds.Left + MAX_MACRO_NAME_LENGTH, screen.Bounds.Top + MAX_MACRO_NAME_LENGTH);

            FormSizer.LoadSize(this);
            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Enables or disables the management buttons for each area from the user's permissions.
        /// The create/edit permission controls save, send, copy and import, and the delete
        /// permission controls delete only.
        /// </summary>
        private void SetControlPermissions()
        {
            // When the stored ProductID is "0", every flag below is false, so all these buttons
            // are disabled whatever the user's permissions.
            bool isSnapshotOfS3 = (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "0");

            #region Patients

            bool canAdd = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Patients);
            bool canDelete = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Patients);

            bttnSavePatient.Enabled = canAdd;
            bttnDeletePatient.Enabled = canDelete;
            bttnSendPatient.Enabled = canAdd;
            bttnCopyPatient.Enabled = canAdd;
            bttnImportPatient.Enabled = canAdd;

            #endregion

            #region ATTENDING PROVIDERS

            bool canAddAP = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Attending_Providers);
            bool canDeleteAP = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Attending_Providers);

            bttnSaveAttendingProvider.Enabled = canAddAP;
            bttnDeleteAttendingProvider.Enabled = canDeleteAP;
            bttnSendAttendingProvider.Enabled = canAddAP;
            bttnCopyAttendingProvider.Enabled = canAddAP;
            bttnImportAttendingProvider.Enabled = canAddAP;

            #endregion

            #region REQUESTING PROVIDERS

            bool canAddRP = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Requesting_Providers);
            bool canDeleteRP = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Requesting_Providers);

            bttnSaveRequestingProvider.Enabled = canAddRP;
            bttnDeleteRequestingProvider.Enabled = canDeleteRP;
            bttnSendRequestingProvider.Enabled = canAddRP;
            bttnCopyRequestingProvider.Enabled = canAddRP;
            bttnImportRequestingProvider.Enabled = canAddRP;

            #endregion

            #region RESIDENTS

            bool canAddResident = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Residents);
            bool canDeleteResident = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Residents);

            bttnSaveResident.Enabled = canAddResident;
            bttnDeleteResident.Enabled = canDeleteResident;
            bttnSendResident.Enabled = canAddResident;
            bttnCopyResident.Enabled = canAddResident;
            bttnImportResident.Enabled = canAddResident;

            #endregion

            #region FEES

            bool canAddFee = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Fee_Schedules);
            bool canDeleteFee = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Fee_Schedules);

            bttnSaveFees.Enabled = canAddFee;
            bttnDeleteFees.Enabled = canDeleteFee;
            bttnSendFees.Enabled = canAddFee;
            bttnCopyFees.Enabled = canAddFee;
            btnImportFees.Enabled = canAddFee;
            bttnNewFees.Enabled = canAddFee;
            bttnDownload.Enabled = canAddFee;
            bttnRename.Enabled = canAddFee;

            #endregion

            #region =NOTES MACROS=

            bool canAddNoteMacro = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Note_Macros);
            bool canDeleteNoteMacro = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Note_Macros);

            bttnNoteMacrosSave.Enabled = canAddNoteMacro;
            bttnNoteMacrosDelete.Enabled = canDeleteNoteMacro;
            bttnNoteMacrosSendToAnotherOffice.Enabled = canAddNoteMacro;
            bttnNoteMacrosCopyFromAnotherOffice.Enabled = canAddNoteMacro;
            bttnNoteMacrosImportFromFile.Enabled = canAddNoteMacro;

            #endregion

            #region MODIFIERS

            bool canAddModifier = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Modifiers);
            bool canDeleteModifier = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Modifiers);

            bttnSaveModifiers.Enabled = canAddModifier;
            bttnDeleteModifiers.Enabled = canDeleteModifier;
            bttnSendModifiers.Enabled = canAddModifier;
            bttnCopyModifiers.Enabled = canAddModifier;
            bttnImportModifiers.Enabled = canAddModifier;
            bttnModifierFromProvided.Enabled = canAddModifier;

            #endregion

            #region SPECIALTIES

            bool canAddSpecialty = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Specialties);
            bool canDeleteSpecialty = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Specialties);

            bttnSpecialtySave.Enabled = canAddSpecialty;
            bttnSpecialtyDelete.Enabled = canDeleteSpecialty;
            bttnSpecialtySendToOffice.Enabled = canAddSpecialty;
            bttnSpecialtyCopyFromOffice.Enabled = canAddSpecialty;
            bttnSpecialtyImport.Enabled = canAddSpecialty;
            bttnSpecialtyFromProvided.Enabled = canAddSpecialty;

            #endregion

            #region RISK ELEMENTS

            // The risk element buttons use the note macro permissions, recomputed into the same
            // variables.
            canAddNoteMacro = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Note_Macros);
            canDeleteNoteMacro = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Note_Macros);

            bttnNewRiskElement.Enabled = canAddNoteMacro;
            bttnSaveRiskElement.Enabled = canAddNoteMacro;
            bttnDeleteRiskElement.Enabled = canDeleteNoteMacro;
            bttnSendRiskElement.Enabled = canAddNoteMacro;
            bttnCopyRiskElement.Enabled = canAddNoteMacro;
            bttnImportRiskElement.Enabled = canAddNoteMacro;

            #endregion

            #region PAYORS

            // Reuses the patient variables for the payor permissions, which is safe because the
            // patient buttons were set above.
            canAdd = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Create_Edit_Payors);
            canDelete = !isSnapshotOfS3 && SelectedUser.HasPermission(PermissionTypes.Delete_Payors);
            bttnSavePayer.Enabled = canAdd;
            bttnDeletePayer.Enabled = canDelete;
            bttnSendPayers.Enabled = canAdd;
            bttnCopyPayers.Enabled = canAdd;
            bttnImportPayers.Enabled = canAdd;

            #endregion
        }

        /// <summary>
        /// When the form serves a visit from a parent other than "frmEditor", the visit's note
        /// macros are shown in lbxMacroToInsert and the add and remove controls are enabled.
        /// Otherwise those controls are disabled and greyed out.
        /// </summary>
        public void LoadVisitNoteMacros()
        {
            if (callingParent != null && isUpdatingVisit && callingParent.getIPatientType() != "frmEditor")
            {
                List<clsNoteMacrosData> dataNoteMacros = callingParent.getNoteMacros();
                bttnAddMacro.Enabled = true;
                bttnRemoveMacro.Enabled = true;
                bttnAddMacro.BackColor = Color.LightSteelBlue;
                bttnRemoveMacro.BackColor = Color.LightSteelBlue;
                lblNoteMacrosDirections.Visible = true;

                if (dataNoteMacros != null)
                {
                    // The list is filled only while it is empty, so calling this again on each tab
                    // switch does not duplicate entries.
                    if (lbxMacroToInsert.Items.Count <= 0)
                    {
                        foreach (clsNoteMacrosData str_NoteMacro in dataNoteMacros)
                        {
                            // Matches each visit macro by NoteMacroID, first against
                            // cls_Management.MacroSet and otherwise against the items already in
                            // lbxMacros. IDs without a match are skipped.
                            if (cls_Management.MacroSet != null)
                            {
                                var tempSet = cls_Management.MacroSet.Where(o => o.NoteMacroID == str_NoteMacro.NoteMacroID);
                                if (tempSet.Any())
                                {
                                    lbxMacroToInsert.Items.Add(tempSet.First());
                                    lbxMacroToInsert.ValueMember = "MacroTypeID";
                                    lbxMacroToInsert.DisplayMember = "MacroName";
                                }
                            }
                            else
                            {
                                var tempSet = lbxMacros.Items.Cast<clsNoteMacrosData>().Where(o => o.NoteMacroID == str_NoteMacro.NoteMacroID);
                                if (tempSet.Any())
                                {
                                    lbxMacroToInsert.Items.Add(tempSet.First());
                                    lbxMacroToInsert.ValueMember = "MacroTypeID";
                                    lbxMacroToInsert.DisplayMember = "MacroName";
                                }
                            }
                        }
                        cls_Management.SetNoteMacroScrollBar(lbxMacroToInsert);
                    }
                }
            }
            else
            {
                bttnAddMacro.Enabled = false;
                bttnRemoveMacro.Enabled = false;
                lblNoteMacrosDirections.Visible = false;
                lbxMacroToInsert.Enabled = false;
                lbxMacroToInsert.BackColor = Color.LightGray;
            }
        }
        //end (VisitNoteMacros)

        private void LoadData()
        {
            // Loads only the tab that is selected, matched on its caption text, so captions must
            // match these case labels exactly. A tab with no matching label loads nothing.
            IEnumerable<clsPatientData> PatLookup = null;
            IEnumerable<clsAttendingProviderData> APLookup = null;
            IEnumerable<clsProvidersRequestingData> RPLookup = null;
            IEnumerable<clsFeeScheduleWithoutXMLData> FSLookup = null;
            IEnumerable<clsPayorsData> PayorLookup = null;
            IEnumerable<clsResidentsData> ResidentLookup = null;
            IEnumerable<clsRiskElementsData> RiskLookup = null;

            switch (tabcManagement.SelectedTab.Text)
            {
                case "Patients":
                    cls_Management.LoadPatients(out PatLookup);
                    break;
                case "Attending Providers":
                    cls_Management.LoadAttendingProviders(out APLookup, out FSLookup);
                    break;
                case "Requesting Providers":
                    cls_Management.LoadRequestingProviders(out RPLookup);
                    // A non-null lookup replaces the stored one and sets the reload flag. A null
                    // result clears the flag only if nothing was stored before, so an earlier
                    // lookup and its flag survive reloads that return nothing.
                    if (RPLookup != null)
                    {
                        this.RPLookup = RPLookup;
                        isReloadingRPs = true;
                    }
                    else if (this.RPLookup == null) { isReloadingRPs = false; }
                    break;
                case "Fee Schedules":
                    // The year list for creating fee schedules runs from 2006 up to the current
                    // year and is filled only once.
                    if (cboCreateFeescheduleYear.Items.Count <= 0)
                    {
                        for (int i = 2006; i <= DateTime.Now.Year; i++)
                        {
                            cboCreateFeescheduleYear.Items.Add(i.ToString());
                        }
                    }

                    // The month comes from the current date, unless the form is serving a visit,
                    // in which case it comes from the visit date.
                    int visitMonth = 1;
                    if (callingParent == null || !isUpdatingVisit)
                    {
                        cboCreateFeescheduleYear.SelectedItem = DateTime.Now.Year.ToString();
                        visitMonth = DateTime.Now.Month;
                    }
                    else
                    {
                        cboCreateFeescheduleYear.SelectedItem = callingParent.VisitDate.Year.ToString();
                        visitMonth = callingParent.VisitDate.Month;
                    }

                    // visitYear holds a quarter number rather than a year. Months 1–3 give 1, months
                    // 4–6 give 2, months 7–9 give 3 and months 10–12 give 4. For example, a June
                    // visit selects quarter 2.
                    int visitYear = 1;
                    if (visitMonth >= 10) { visitYear = 4; }
                    else if (visitMonth >= 7) { visitYear = 3; }
                    else if (visitMonth >= 4) { visitYear = 2; }
                    else { visitYear = 1; }

                    cboCreateFeescheduleQuarter.SelectedItem = visitYear.ToString();

                    this.cls_Management.LoadFeeScheduleRubrics();
                    cls_Management.LoadFeeScheduleList(out FSLookup);
                    break;
                case "Note Macros":
                    cls_Management.LoadNoteMacros();
                    LoadVisitNoteMacros();
                    break;
                case "Risk Elements":
                    cls_Management.LoadRiskElements(out RiskLookup);
                    break;
                case "Residents":
                    cls_Management.LoadResidents(out ResidentLookup);
                    break;
                case "Modifiers":
                    cls_Management.LoadModifiers();
                    break;
                case "Specialties":
                    cls_Management.LoadSpecialties();
                    break;
                case "Payors":
                    cls_Management.LoadPayors(SelectedOffice, out PayorLookup, out FSLookup);
                    break;
            }

            // The same rule applies to each lookup. For example, if the Payors tab returns a list,
            // PayorLookup is stored and isReloadingPayors becomes true, while the patient lookup
            // from an earlier tab is kept unchanged.
            if (PatLookup != null)
            {
                this.PatLookup = PatLookup;
                isReloadingPatients = true;
            }
            else if (this.PatLookup == null) { isReloadingPatients = false; }

            if (APLookup != null)
            {
                this.APLookup = APLookup;
                isReloadingAPs = true;
            }
            else if (this.APLookup == null) { isReloadingAPs = false; }

            // FSLookup can come from the Attending Providers, Fee Schedules or Payors tab, and
            // whichever loaded last replaces the stored one.
            if (FSLookup != null)
            {
                this.FSLookup = FSLookup;
                isReloadingFeeSchedules = true;
            }
            else if (this.FSLookup == null) { isReloadingFeeSchedules = false; }

            if (ResidentLookup != null)
            {
                this.ResidentLookup = ResidentLookup;
                isReloadingResidents = true;
            }
            else if (this.ResidentLookup == null) { isReloadingResidents = false; }

            if (PayorLookup != null)
            {
                this.PayorLookup = PayorLookup;
                isReloadingPayors = true;
            }
            else if (this.PayorLookup == null) { isReloadingPayors = false; }

            if (RiskLookup != null)
            {
                this.RiskLookup = RiskLookup;
                isReloadingRisks = true;
            }
            else if (this.RiskLookup == null) { isReloadingRisks = false; }

            // Tooltips are refreshed for the tab just loaded, and the working image is closed
            // whether or not a loader opened it.
            SetToolTips(tabcManagement.SelectedTab);

            if (cls_LoadingImage != null) { cls_LoadingImage.CloseWorkingImage(); }
        }
        #endregion
    }
}
