/*
 * Handles the patient tab of the management form: saving the edited patient, deleting selected
 * grid rows with audit and management logging, filtering the grid, copying the selected row into
 * the edit fields, and copying patients to other offices. Save and delete both reload the grid
 * through LoadData and raise onDataChange when a listener is attached. lastSavedPat is shared
 * state that saving and double-clicking set and deleting clears. The send flow picks target
 * offices, adds missing patients to each one, and asks before overwriting existing ones, reusing
 * each answer for later offices. The working image is closed before each modal dialog and reopened
 * afterwards.
 */
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Patient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using OfficeServer;
using Mibemex.UIControls.Reports;
using System.Data.SQLite;
using System.Xml.Linq;

namespace Mibemex.Business.Management {
    public partial class frmManagement : Form, iReportable, iLockable {

        /// <summary>
        /// Checks that an ID was entered, then saves through cls_Management.SavePatient, handing it
        /// the matching selected row's data, or null when no selected row matches.
        /// </summary>
        private void bttnSavePatient_Click(object sender, EventArgs e) {
            cls_LoadingImage.ShowWorkingImage();

            // A blank or whitespace-only ID stops here, and the working image is closed before the
            // modal error dialog is shown.
            if (txtPatientID.Text.Trim().Length <= 0) {
                cls_LoadingImage.CloseWorkingImage();
                _ = new frmError(new DialogInfo { DlgButtons = DialogButtons.OK, DlgType = DialogType.Error, DlgTitle = "Error Saving Patient", DlgReason = "The Patient must have an ID.", DlgMessage = "Please enter an ID for the Patient." }).ShowDialog(this);
                return;
            }

            var trimID = txtPatientID.Text.Trim();
            // Only selected rows are searched, and IDs are compared after trimming. If row "P01"
            // is selected but the box holds "P02", selectedPat is null.
            clsPatientData selectedPat = grdPatients.SelectedRows.Cast<DataGridViewRow>().Where(p => p.Cells["PatientID"].Value.ToString().Trim() == trimID).Select(p => (clsPatientData)p.Cells["Data"].Value).FirstOrDefault();
            var pat = cls_Management.SavePatient(selectedPat, out var isPatientCreated);

            // When the form is picking a patient for a visit update (callingParent set and
            // isUpdatingVisit true), the returned patient's isNewPatient flag is cleared.
            if (pat != null && pat.isNewPatient && callingParent != null && isUpdatingVisit) {
                pat.isNewPatient = false;
            }
            // lastSavedPat is recorded only when a listener is attached. A null result with
            // isPatientCreated false is reported as an ID conflict with another user.
            if (onDataChange != null && pat != null) {
                lastSavedPat = pat;
                onDataChange.Invoke(null, new DataChangeEventArg() {
                    Action = "Save", Area = "Patient"
                });
            } else if (pat == null && !isPatientCreated) {
                // The working image is closed around the message box and shown again, so the close
                // after LoadData still pairs with it.
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Another user has already created a Patient with this ID.");
                cls_LoadingImage.ShowWorkingImage();
            }

            // The grid is reloaded after every save attempt with a non-blank ID, including the
            // conflict case.
            LoadData();
            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Deletes the given patients in one call and compares the returned count with the list
        /// size. For example, 3 passed and 2 deleted gives the partial warning. An exception is
        /// shown with the exception attached and is not rethrown, so callers carry on either way.
        /// </summary>
        public void DeletePatients(List<clsPatientData> Patients) {
            try {
                var numDeleted = new DataAccess.Office.Patient.Patient().DeletePatients(Patients);

                if (numDeleted != Patients.Count) {
                    _ = new frmError(new DialogInfo { DlgButtons = DialogButtons.OK, DlgType = DialogType.Warning, DlgTitle = "Error Deleting Patients", DlgReason = "Some Patients were not deleted.", DlgMessage = "Please check your read/write permissions or your network connection." }).ShowDialog(this);
                }
            } catch (Exception ex) {
                _ = new frmError(new DialogInfo { DlgButtons = DialogButtons.OK, DlgType = DialogType.Warning, DlgTitle = "Error Deleting Patients", DlgReason = "The Patients were not deleted.", DlgMessage = "Please check your read/write permissions or your network connection." }) { e = ex }.ShowDialog(this);
            }
        }
        /// <summary>
        /// Asks for confirmation, collects audit data, deletes, reloads, and then logs only the
        /// patients that really disappeared from the grid.
        /// </summary>
        private void bttnPatientDelete_Click(object sender, EventArgs e) {
            if (grdPatients.SelectedRows.Count <= 0) {
                return;
            }
            int selectedRows = grdPatients.SelectedRows.Count;
            // The wording follows the count: with 1 row the title reads "Delete 1 Patient?" and
            // the message uses "patient ... is"; with 2 rows it reads "Delete 2 Patients?" and
            // uses "are".
            var deleteCheck = new frmError(new DialogInfo {
                DlgButtons = DialogButtons.YesNo,
                DlgTitle = $"Delete {selectedRows} Patient{(selectedRows > 1 ? "s" : "")}?",
                DlgMessage = $"Doing this will delete any visit(s) the {selectedRows} patient{(selectedRows > 1 ? "s" : "")} {(selectedRows > 1 ? "are" : "is")} in. Are you sure you want to delete the selected patient{(selectedRows > 1 ? "s" : "")}?",
                DlgType = DialogType.Error
            }).ShowDialog(this);
            // Any answer other than Yes, such as No or closing the dialog, cancels the delete.
            if (deleteCheck != DialogResult.Yes) {
                return;
            }

            cls_LoadingImage.ShowWorkingImage();

            var pats = grdPatients.SelectedRows.Cast<DataGridViewRow>().Select(o => (clsPatientData)o.Cells["Data"].Value).ToList();
            var affectedData = new Dictionary<string, XDocument>();
            var AT = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail();
            XDocument doc = new XDocument();

            // Affected IDs are gathered before DeletePatients runs, while the patients' records
            // still exist. Each patient gets a fresh "<table />" document that getAffectedIDs
            // fills. Dictionary.Add throws if two selected rows share a PatientID.
            foreach (var pat in pats) {
                doc = XDocument.Parse("<table />");
                AT.getAffectedIDs(pat, 2, ref doc);
                affectedData.Add(pat.PatientID, doc);
            }

            DeletePatients(pats);

            // Forgets the last saved patient if it was one of those deleted.
            if (lastSavedPat != null && pats.Exists(p => p.PatientID == lastSavedPat.PatientID)) {
                lastSavedPat = null;
            }

            LoadData();

            // After the reload, selected patients still in the grid count as not deleted. For
            // example, with 3 selected and 1 failing, only the 2 missing ones are logged.
            var remainingPats = grdPatients.Rows.Cast<DataGridViewRow>().Where(o => pats.Exists(pat => pat.PatientID == ((clsPatientData)o.Cells["Data"].Value).PatientID)).Select(o => (clsPatientData)o.Cells["Data"].Value).ToList();
            bool deleted = false;
            foreach (var patient in pats) {
                if (!remainingPats.Exists(pat => pat.PatientID == patient.PatientID)) {
                    deleted = true;
                    clsManagement.LogManagement(patient, "Patient", affectedData[patient.PatientID]);
                }
            }

            // One batch log entry and one onDataChange event are issued only when at least one
            // patient was actually removed.
            if (deleted) {
                clsManagement.SaveMangementLog(this.SelectedUser, "Deleted", "Patient");
                if (onDataChange != null) {
                    onDataChange.Invoke(null, new DataChangeEventArg {
                        Action = "Delete", Area = "Patient"
                    });
                }
            }
            cls_LoadingImage.CloseWorkingImage();
        }
        private void SearchPatient() {
            // Picks the search column from the radio buttons: PatientID, FirstName, or LastName
            // when neither of the first two is checked.
            var srch = rbtnPatientID.Checked ? "PatientID" : rbtnPatientFirstName.Checked ? "FirstName" : "LastName";
            SearchDataGridView(grdPatients, srch, txtPatientSearch.Text);
        }

        private void txtPatientSearch_TextChanged(object sender, EventArgs e) {
            // Typing goes through PatientSearchDebouncer instead of searching directly.
            PatientSearchDebouncer.Invoke();
        }

        private void rbtnPatientSearch_CheckedChanged(object sender, EventArgs e) {
            RadioButton r = sender as RadioButton;
            // CheckedChanged fires for the button being unchecked as well as the one being
            // checked; acting only on the checked one gives one search per switch.
            if (r != null && r.Checked) {
                SearchPatient();
            }
        }

        /// <summary>
        /// Copies the first entry of SelectedRows into the edit fields, or clears them when nothing
        /// is selected.
        /// </summary>
        private void grdPatients_SelectionChanged(object sender, EventArgs e) {
            if (grdPatients.SelectedRows.Count > 0) {
                DataGridViewRow row = grdPatients.SelectedRows[0];
                txtPatientID.Text = row.Cells["PatientID"].Value.ToString();
                txtPatientFirstName.Text = row.Cells["FirstName"].Value.ToString();
                txtPatientLastName.Text = row.Cells["LastName"].Value.ToString();

                string gen = row.Cells["Gender"].Value.ToString();
                CheckPatientGender(gen);

                // An empty DOB cell sets the date picker to null instead of converting an empty
                // string.
                if (row.Cells["DOB"].Value.ToString().Length != 0) {
                    dtpPatientDOB.Value = DataConversion.ToDateTime(row.Cells["DOB"].Value.ToString());
                } else {
                    dtpPatientDOB.Value = null;
                }
            } else {
                //deselect patient
                txtPatientID.Text = "";
                txtPatientFirstName.Text = "";
                txtPatientLastName.Text = "";
                rbtnPatientGenderUnknown.Checked = true;
                dtpPatientDOB.Value = null;
            }
        }

        /// <summary>
        /// Chooses the gender radio button from the first character, ignoring case: "Male" gives
        /// 'm' and "female" gives 'f'. A null string falls back to 'u'. An empty string gives '\0',
        /// which goes to the default case, so both select Unknown.
        /// </summary>
        private void CheckPatientGender(string strGender) {
            switch (strGender?.ToLower().FirstOrDefault() ?? 'u') {
                case 'm':
                    rbtnPatientGenderMale.Checked = true;
                    break;
                case 'f':
                    rbtnPatientGenderFemale.Checked = true;
                    break;
                case 'o':
                    rbtnPatientGenderOther.Checked = true;
                    break;
                case 'u':
                default:
                    rbtnPatientGenderUnknown.Checked = true;
                    break;
            }
        }
        private void grdPatients_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
            // Row and column indices of -1 (headers) are excluded. In visit-picking mode a
            // double-click returns the row's patient through lastSavedPat, and setting
            // DialogResult to OK closes a modal form.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && callingParent != null && isUpdatingVisit) {
                lastSavedPat = (clsPatientData)grdPatients.Rows[e.RowIndex].Cells["Data"].Value;
                DialogResult = DialogResult.OK;
            }
        }
        private void bttnSendPatient_Click(object sender, EventArgs ev)
        {
            try {
                var pick = new frmOfficePicker(this, SelectedOffice, null, false, true);
                // Unlock is subscribed only while the office picker is open and is unsubscribed
                // right after it closes.
                pick.onUnlock += Unlock;
                var result = pick.ShowDialog(this);
                pick.onUnlock -= Unlock;
                if (result == DialogResult.OK) {
                    var officeIdx = pick.OfficeIDs;
                    string strCurrentOfficeID = this.SelectedOffice.OfficeID;
                    if (officeIdx != null) {
                        var officeData = new clsOffice();
                        bool ovr_all = false;
                        bool upd_all = false;
                        int numrecs = 0;

                        // Yes sends only the selected patients, No sends every patient of the
                        // current office, and Cancel stops before any work.
                        var di_ASSPIC = new DialogInfo() { DlgButtons = DialogButtons.YesNoCancel, DlgTitle="Send Patient(s)", DlgReason="Send Patient(s)", DlgMessage = "Would you like to send only the selected patients?", DlgType = DialogType.Question};
                        var drASSPIC = new frmError(di_ASSPIC).ShowDialog(this);
                        if (drASSPIC != DialogResult.Cancel) {
                            cls_LoadingImage.ShowWorkingImage();
                            IEnumerable<Patients> Patients = null;
                            using (var officeDataContext = officeData.GetEntity(false)) {
                                if (drASSPIC == DialogResult.Yes) {
                                    // Selected IDs are read as strings, and the query also
                                    // restricts results to the current office.
                                    var qrySelectedPatients = grdPatients.SelectedRows.Cast<DataGridViewRow>().Select(p => p.Cells["PatientID"].Value).Cast<string>();
                                    Patients = officeDataContext.Patients.Where(p => qrySelectedPatients.Contains(p.PatientID) && p.OfficeID == strCurrentOfficeID).ToList();
                                } else {
                                    Patients = officeDataContext.Patients.Where(p => p.OfficeID == strCurrentOfficeID).ToList();
                                }

                                // Decisions are keyed by patient ID and outlive the office loop,
                                // so an answer given for a patient at the first office is reused
                                // at every later office without asking again.
                                var mod_decisions = new Dictionary<string, DialogResult>();
                                foreach (var targetOfficeID in officeIdx) {
                                    var pat = new DataAccess.Office.Patient.Patient();
                                    // patsSaved is reset for each office and stops the same ID
                                    // from being written twice to one office.
                                    HashSet<string> patsSaved = new HashSet<string>();
                                    var num_upd = 0;

                                    var targetOfficePatients = pat.GetPatients(targetOfficeID);

                                    foreach (var p in Patients) {
                                        var patientID = p.PatientID.Trim();
                                        var checkExist = targetOfficePatients?.Where(pp => pp.PatientID == patientID).FirstOrDefault() ?? null;

                                        var ex = mod_decisions.ContainsKey(patientID);
                                        // Asks, or reuses a stored answer, when the patient exists
                                        // and either no to-all choice has been made or an answer
                                        // for this ID is already stored. A stored answer therefore
                                        // still applies after a to-all choice.
                                        if (checkExist != null && ((!ovr_all && !upd_all) || ex) && !patsSaved.Contains(patientID)) {
                                            DialogResult dp;
                                            if (!ex) {
                                                // The code treats Yes and Retry as overwrite (Retry
                                                // also sets upd_all), Abort as skip-all (sets
                                                // ovr_all), No as skip this patient, and Cancel as
                                                // stop.
                                                DialogInfo di = new DialogInfo() { DlgButtons = DialogButtons.YesNoYesToAllNoToAllCancel, DlgTitle="Send Patient(s)", DlgReason="Patient ["+patientID+"] Exists", DlgMessage = "Would you like to overwrite the existing Patient?", DlgType = DialogType.Question };
                                                var lockdp = new frmError(di);

                                                cls_LoadingImage.CloseWorkingImage();
                                                dp = lockdp.ShowDialog(this);
                                                mod_decisions[patientID] = dp;
                                            } else {
                                                dp = mod_decisions[patientID];
                                            }

                                            if (dp != DialogResult.Cancel) {
                                                cls_LoadingImage.ShowWorkingImage();
                                            }

                                            // An overwrite copies name, DOB and gender into the
                                            // existing record and keeps its ID and office.
                                            if (dp == DialogResult.Yes || dp == DialogResult.Retry) {
                                                if (dp == DialogResult.Retry) {
                                                    upd_all = true;
                                                }
                                                checkExist.FirstName = p.FirstName;
                                                checkExist.LastName = p.LastName;
                                                checkExist.DOB = p.DOB;
                                                checkExist.Gender = p.Gender;

                                                pat.UpdatePatient(checkExist);
                                                num_upd++;
                                                patsSaved.Add(patientID);
                                                clsManagement.LogManagement(checkExist, "Patient");
                                            } else if (dp == DialogResult.Abort)
                                            {
                                                ovr_all = true;
                                            } else if (dp == DialogResult.Cancel)
                                            {
                                                // Cancel saves and logs updates already made for the
                                                // current office before returning; earlier offices
                                                // were already saved at the end of their loops.
                                                if (num_upd > 0) {
                                                    officeDataContext.SaveChanges();
                                                    clsManagement.SaveMangementLog(this.SelectedUser, "Sent To", "Patient", targetOfficeID);
                                                }
                                                LoadData();
                                                cls_LoadingImage.CloseWorkingImage();
                                                return;
                                            }

                                        } else if (checkExist != null && upd_all != false && !patsSaved.Contains(patientID))
                                        {
                                            // After a yes-to-all choice, existing patients with no
                                            // stored answer are overwritten without asking. After
                                            // skip-all they fall through every branch and are left
                                            // unchanged.
                                            cls_LoadingImage.ShowWorkingImage();
                                            checkExist.FirstName = p.FirstName;
                                            checkExist.LastName = p.LastName;
                                            checkExist.DOB = p.DOB;
                                            checkExist.Gender = p.Gender;

                                            pat.UpdatePatient(checkExist);
                                            num_upd++;
                                            patsSaved.Add(patientID);
                                            clsManagement.LogManagement(checkExist, "Patient");
                                        } else if (checkExist == null && !patsSaved.Contains(patientID))
                                        {
                                            // Patients missing from the target office are always
                                            // added without a prompt, even after skip-all.
                                            checkExist = new clsPatientData();
                                            checkExist.PatientID = patientID;
                                            checkExist.OfficeID = targetOfficeID;
                                            checkExist.FirstName = p.FirstName;
                                            checkExist.LastName = p.LastName;
                                            checkExist.DOB = p.DOB;
                                            checkExist.Gender = p.Gender;

                                            pat.AddPatient(checkExist);
                                            num_upd++;
                                            patsSaved.Add(patientID);
                                            clsManagement.LogManagement(checkExist, "Patient");
                                        }
                                    }
                                    // Saves the context and writes one management log entry per
                                    // target office, only for offices where something changed.
                                    if (num_upd > 0) {
                                        officeDataContext.SaveChanges();
                                        clsManagement.SaveMangementLog(this.SelectedUser, "Sent To", "Patient", targetOfficeID);
                                    }
                                    numrecs += num_upd;
                                }

                                LoadData();

                                // numrecs totals adds and overwrites across all offices. With
                                // zero, the message wording is plural when more than one office
                                // was picked.
                                if (numrecs == 0) {
                                    var di_MFSP = new DialogInfo() { DlgTitle="No Patients Sent", DlgType = DialogType.Question };
                                    if (officeIdx.Count() > 1) {
                                        di_MFSP.DlgReason = "There are no Patients to send that don't already exist in the target offices.";
                                    } else {
                                        di_MFSP.DlgReason = "There are no Patients to send that don't already exist in the target office.";
                                    }
                                    var rMFSP = new frmError(di_MFSP);

                                    cls_LoadingImage.CloseWorkingImage();
                                    drASSPIC = rMFSP.ShowDialog(this);
                                } else {
                                    var di_SPC = new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle="Sending Patient(s)", DlgReason = "Sending Patient(s) Completed.", DlgMessage="", DlgType = DialogType.Question };
                                    var r = new frmError(di_SPC);

                                    cls_LoadingImage.CloseWorkingImage();
                                    drASSPIC = r.ShowDialog(this);
                                }
                            }
                        }
                    }
                } else if (result == DialogResult.Abort) {
                    // An Abort result from the picker closes this form with Abort as well.
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                }
            } catch (Exception ex) {
                // On any failure the management log is cleared before the warning dialog is shown
                // with the exception attached.
                clsManagement.ClearManagementLog();
                var errDlg = new frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Error Sending Patient(s)", DlgReason = "The Patient(s) did not Send.", DlgMessage = "Please check your read/write permissions or your network connection.", DlgType = DialogType.Warning }) { e = ex };
                cls_LoadingImage.CloseWorkingImage();
                _ = errDlg.ShowDialog(this);
            } finally {
                // Runs on every exit, including the early return on Cancel, so the working image
                // never stays open.
                cls_LoadingImage.CloseWorkingImage();
            }
        }


    }
}
