/*
 * Handles three patient buttons on the management form: copying patients into the selected office
 * from offices chosen in a picker, importing patients from a table returned by doDataImport, and
 * printing the patient grid. Copy and import follow one pattern. Trimmed patient IDs go into a
 * HashSet so repeats are handled once. An existing patient raises an overwrite prompt, and its
 * "all" answers are kept in flags. Added or updated patients are recorded with LogManagement, then
 * committed with SaveChanges and SaveMangementLog only when something was written. Cancel and
 * error paths call ClearManagementLog instead.
 */
namespace Mibemex.Business.Management
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Linq;
    using Mibemex.Dialog.DialogInfo;
    using Mibemex.DataAccess;
    using Mibemex.DataAccess.Office;
    using Mibemex.DataAccess.Office.Office;
    using Mibemex.DataAccess.Office.Patient;
    using Mibemex.DataAccess.Office.User;
    using Mibemex.Dialog;
    using Mibemex.Business.Reports.Reporting;
    using Mibemex.UIControls;
    using System.Timers;

    public partial class frmManagement : Form, Mibemex.UIControls.Reports.iReportable, iLockable
    {

        /// <summary>
        /// Copies patients from each office chosen in the picker into SelectedOffice. One pass runs
        /// per source office, each with its own entity context. Patients are deduplicated across
        /// all source offices, so the first office holding an ID wins. Existing patients are
        /// overwritten only after the user agrees. The outer finally closes the loading image on
        /// every exit, including the early return on Cancel.
        /// </summary>
        private void bttnCopyPatient_Click(object sender, EventArgs ev)
        {

            // Any exception inside this block clears the management log, shows a permissions or
            // network error and falls through to finally.
            try
            {

                // Open the Office Picker
                // OK - Copy Office -> Patient
                // Yes - OverWrite Data
                // No - Skip
                // Cancel - Stop
                frmOfficePicker frmPicker = new frmOfficePicker(this, this.SelectedOffice, null, false, true);
                // The Unlock handler is attached only while the picker is modal and detached right
                // after, so later picker events cannot reach this form.
                frmPicker.onUnlock += Unlock;
                DialogResult pickerResult = frmPicker.ShowDialog(this);
                frmPicker.onUnlock -= Unlock;

                // Only OK runs the copy and Abort closes this form. Any other picker result does
                // nothing.
                if (pickerResult == DialogResult.OK)
                {

                    // The loading image is shown while work runs and closed before each modal
                    // dialog so it cannot cover the dialog.
                    cls_LoadingImage.ShowWorkingImage(false);

                    // Selected Offices to copy from
                    var officeIDs = frmPicker.OfficeIDs;

                    // Copy Offices
                    var officeID = SelectedOffice.OfficeID;
                    // If the picker returns no office list, nothing is copied and no message is
                    // shown.
                    if (officeIDs != null)
                    {

                        // overwriteAll and abortAll stop the per-patient prompt for the rest of
                        // the run across all offices. skipAll only selects the wording of the
                        // final "nothing copied" message. countCopied totals written patients over
                        // all offices.
                        var clsOffice = new clsOffice();
                        bool overwriteAll = false;
                        bool abortAll = false;
                        bool skipAll = false;
                        int countCopied = 0;

                        // Shared across all source offices. An ID already seen in an earlier
                        // office is skipped silently in later ones, even if the user declined to
                        // overwrite it.
                        HashSet<string> currentImportedFile = new HashSet<string>();

                        foreach (var copyFile in officeIDs)
                        {
                            // A fresh context is opened per source office, and its SaveChanges
                            // runs at the end of that office's pass. If a later office is
                            // cancelled, earlier offices stay saved.
                            using (var context = clsOffice.GetEntity())
                            {

                                // Get Source Patients
                                Mibemex.DataAccess.Office.Patient.Patient clsPatient = new Mibemex.DataAccess.Office.Patient.Patient();
                                // A null result is treated like an office with no patients, and
                                // the pass ends with countImportedPatient at 0.
                                IEnumerable<clsPatientData> sourcePatients = clsPatient.GetPatients(copyFile);
                                int countImportedPatient = 0;

                                if (sourcePatients != null)
                                {

                                    // Import Each Source Patients
                                    foreach (var source in sourcePatients)
                                    {

                                        // IDs are trimmed before the duplicate test. For example,
                                        // "A12 " and "A12" count as the same patient, and an
                                        // all-blank ID becomes empty and is skipped.
                                        string currentPatientId = source.PatientID.Trim();

                                        // Check for duplicates from previous import
                                        if (currentImportedFile.Contains(currentPatientId) || currentPatientId.Length == 0)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            // The ID is recorded before the existence check, so it
                                            // stays marked as handled whatever the user answers
                                            // below.
                                            currentImportedFile.Add(currentPatientId);
                                        }

                                        // Check for Existing Patient
                                        clsPatientData existingPatient = clsPatient.GetPatient(officeID, source.PatientID);

                                        // Prompting happens only while neither "all" flag is set.
                                        // After abortAll is set, existing patients match none of
                                        // the branches and are skipped, while new patients are
                                        // still added.
                                        if (existingPatient != null
                                            && overwriteAll == false
                                            && abortAll == false)
                                        {

                                            // YesNoYesToAllNoToAllCancel yields Yes, No, Retry,
                                            // Abort or Cancel. The branches below treat Retry as
                                            // overwrite-and-remember and Abort as
                                            // skip-and-remember.
                                            DialogInfo dialogInfo = new DialogInfo();
                                            dialogInfo.DlgButtons = DialogButtons.YesNoYesToAllNoToAllCancel;
                                            dialogInfo.DlgTitle = "Copy Patient(s)";
                                            dialogInfo.DlgReason = "Patient [" + source.PatientID + "] Exists";
                                            dialogInfo.DlgMessage = "Would you like to overwrite the existing Patient?";
                                            dialogInfo.DlgType = DialogType.Information;
                                            frmError frmError = new frmError(dialogInfo);

                                            // The loading image is closed so the modal prompt is
                                            // visible. It is reopened unless the user cancels,
                                            // since Cancel leaves the method.
                                            cls_LoadingImage.CloseWorkingImage();
                                            DialogResult dlgResult = frmError.ShowDialog(this);
                                            if (dlgResult != DialogResult.Cancel)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                            }

                                            // Overwrite? Ask once and save choice
                                            if (dlgResult == DialogResult.Yes
                                                || dlgResult == DialogResult.Retry)
                                            {

                                                // Retry also overwrites this patient, then sets
                                                // overwriteAll so later existing patients go through
                                                // the silent overwrite branch.
                                                if (dlgResult == DialogResult.Retry)
                                                {
                                                    overwriteAll = true;
                                                }

                                                // Update Patient
                                                existingPatient.FirstName = source.FirstName;
                                                // Only name, date of birth and gender are copied
                                                // onto the existing record. Its ID and office are
                                                // left as they are.
                                                existingPatient.LastName = source.LastName;
                                                existingPatient.DOB = source.DOB;
                                                existingPatient.Gender = source.Gender;
                                                clsPatient.UpdatePatient(existingPatient);
                                                // Only written patients are counted. A declined
                                                // overwrite adds nothing, so an office whose
                                                // patients were all declined ends with nothing to
                                                // save.
                                                countImportedPatient++;

                                                // Save Management
                                                clsManagement.LogManagement(existingPatient, "Patient");
                                            }
                                            else if (dlgResult == DialogResult.No)
                                            {
                                                // No skips this patient only. Later existing
                                                // patients are still prompted, and the flag just
                                                // changes the final message.
                                                skipAll = true;
                                            }
                                            else if (dlgResult == DialogResult.Abort) // Abort All
                                            {
                                                // The current patient is skipped, and every later
                                                // existing patient is skipped without asking.
                                                abortAll = true;
                                            }
                                            else if (dlgResult == DialogResult.Cancel) // Cancel
                                            {
                                                // Cancel ends the whole copy. The current office's
                                                // context is disposed without SaveChanges, and the
                                                // log is cleared so nothing is written for this
                                                // office.
                                                cls_LoadingImage.CloseWorkingImage();
                                                clsManagement.ClearManagementLog();
                                                return;
                                            }
                                        }
                                        else if (existingPatient != null && overwriteAll != false)
                                        {
                                            // Overwrite All
                                            cls_LoadingImage.ShowWorkingImage(false);
                                            // This is the silent path after Retry. It applies the
                                            // same four fields as the prompted overwrite and
                                            // counts and logs the same way.
                                            existingPatient.FirstName = source.FirstName;
                                            existingPatient.LastName = source.LastName;
                                            existingPatient.DOB = source.DOB;
                                            existingPatient.Gender = source.Gender;
                                            clsPatient.UpdatePatient(existingPatient);
                                            countImportedPatient++;

                                            // Save Management
                                            clsManagement.LogManagement(existingPatient, "Patient");
                                        }
                                        else if (existingPatient == null)
                                        {
                                            // New Patient
                                            existingPatient = new clsPatientData();
                                            // A new patient takes the source's ID and is placed in
                                            // the target office's officeID, not the source
                                            // office's.
                                            existingPatient.PatientID = source.PatientID;
                                            existingPatient.OfficeID = officeID;
                                            existingPatient.FirstName = source.FirstName;
                                            existingPatient.LastName = source.LastName;
                                            existingPatient.DOB = source.DOB;
                                            existingPatient.Gender = source.Gender;
                                            clsPatient.AddPatient(existingPatient);
                                            countImportedPatient++;

                                            // Save Management
                                            clsManagement.LogManagement(existingPatient, "Patient");
                                        }
                                    }
                                }

                                // Commit Import From File
                                if (countImportedPatient > 0)
                                {
                                    // Save
                                    context.SaveChanges();

                                    // The log is saved once per source office that had writes,
                                    // with copyFile (the source office ID) passed as the origin.
                                    clsManagement.SaveMangementLog(SelectedUser, "Received From", "Patient", copyFile, false);
                                }
                                // Accumulated after the context is closed, so the outcome message
                                // reflects every office.
                                countCopied += countImportedPatient;
                            }
                        }

                        // Error - Nothing imported
                        if (countCopied == 0)
                        {

                            // This message box sets no DlgButtons or DlgMessage and relies on
                            // DialogInfo's defaults.
                            DialogInfo dialogInfo = new DialogInfo();

                            dialogInfo.DlgTitle = "No Patients Copied";
                            // With no prompt answered No or No to all, zero copies means the
                            // sources were empty. Otherwise existing patients were declined.
                            if (!abortAll && !skipAll)
                            {
                                // The wording is plural when more than one office was picked. For
                                // example, two offices give "The offices … have no Patients."
                                if (officeIDs.Count() > 1)
                                {
                                    dialogInfo.DlgReason = "The offices you attempted to copy from have no Patients.";
                                }
                                else
                                {
                                    dialogInfo.DlgReason = "The office you attempted to copy from has no Patients.";
                                }
                            }
                            else
                            {
                                // Reached when the user chose No or No to all at least once and
                                // nothing else was written.
                                dialogInfo.DlgReason = "There are no Patients to copy that don't already exist in the current office.";
                            }

                            dialogInfo.DlgType = DialogType.Information;
                            frmError errorDialog = new frmError(dialogInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgResult = errorDialog.ShowDialog(this);
                        }
                        else
                        {

                            // The grid is reloaded before the confirmation so the copied patients
                            // are already shown behind it.
                            LoadData();

                            DialogInfo dialogInfo = new DialogInfo();
                            dialogInfo.DlgButtons = DialogButtons.OK;
                            dialogInfo.DlgTitle = "Copying Patient(s)";
                            dialogInfo.DlgReason = "Copying Patient(s) Completed.";
                            dialogInfo.DlgMessage = "";
                            dialogInfo.DlgType = DialogType.Information;
                            frmError errorDialog = new frmError(dialogInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgResult = errorDialog.ShowDialog(this);

                            // Listeners are told patient data was saved. The event is raised with
                            // a null sender.
                            if (onDataChange != null)
                            {
                                onDataChange(null, new DataChangeEventArg { Action = "Save", Area = "Patient" });
                            }
                        }
                    }
                }
                else if (pickerResult == DialogResult.Abort)
                {
                    // An Abort from the picker is passed to this form's caller, and the form
                    // closes.
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                }


            }
            catch (Exception e)
            {

                // Every failure path discards pending management log entries, mirroring the Cancel
                // path.
                clsManagement.ClearManagementLog();
                frmError frmError = new frmError(
                        new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Error Copying Patient(s)",
                            DlgReason = "The Patient(s) did not Copy.",
                            DlgMessage = "Please check your read/write permissions or your network connection.",
                            DlgType = DialogType.Error

                        }
                    ) { e = e };
                // Closed before ShowDialog so the error is visible. finally closes it again, which
                // must do no harm when nothing is showing.
                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(this);

            }
            finally
            {

                // Close Loading Image if exception occurred
                cls_LoadingImage.CloseWorkingImage();
            }

        }

        /// <summary>
        /// Imports patients from the rows of a DataTable returned by doDataImport. Rows are
        /// validated against the form's field limits, and gender is mapped to one of four values.
        /// Each new patient is added, and each existing one is updated after the user's consent.
        /// All writes share one context and are saved at the end. The idle and poll timers are
        /// stopped for the whole operation and restarted by hand on every exit path, as there is no
        /// finally block. Any new return or catch must restart them too.
        /// </summary>
        private void bttnImportPatient_Click(object sender, EventArgs ev)
        {
            // Handlers below are tried in order: ImportException first, then SystemException, then
            // any other Exception.
            try
            {
                // Both timers may be null, so each Stop and Start is guarded.
                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Stop();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Stop();
                }

                // A null table means no file was chosen or the selection was aborted. The timers
                // are restarted and the method returns with no message.
                var dataTable =
                    doDataImport(this, "Patient", true);

                // Import File Not Found or Aborted selection
                if (dataTable == null)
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

                // One context covers the whole file, and SaveChanges runs only after every row has
                // been processed.
                cls_LoadingImage.ShowWorkingImage(false);
                using (var context = new clsOffice().GetEntity())
                {
                    // Patients already imported from this file
                    HashSet<string> currentImportedFile = new HashSet<string>();

                    // Save Response if applying to all records being imported
                    bool ovewriteAll = false;
                    // abortAll stops prompting for the rest of the file. skipAll is set by No,
                    // cleared again by Yes or Retry, and only affects the wording of the
                    // zero-import message.
                    bool abortAll = false;
                    bool skipAll = false;
                    // Counts patients actually added or updated. A non-zero count is what triggers
                    // SaveChanges.
                    int importedCounter = 0;

                    #region Data Validation Helpers
                    // Gender mapping
                    Dictionary<string, string> genderTranslation = new Dictionary<string, string>();
                    // Keys are uppercase, and the cell value is uppercased and trimmed before
                    // lookup. For example, " f " becomes "F" and maps to "Female", and "male" maps
                    // to "Male".
                    genderTranslation.Add("MALE", "Male");
                    genderTranslation.Add("FEMALE", "Female");
                    genderTranslation.Add("OTHER", "Other");
                    genderTranslation.Add("UNKNOWN", "Unknown");
                    // Single letters map to the same display values as the full words.
                    genderTranslation.Add("M", "Male");
                    genderTranslation.Add("F", "Female");
                    genderTranslation.Add("O", "Other");
                    genderTranslation.Add("U", "Unknown");

                    // Field length counters
                    int countEmptyPatientIDs = 0;
                    int countExceedLimitPatientIDs = 0;
                    int countExceedLimitPatientFirstNames = 0;
                    int countExceedLimitPatientLastNames = 0;

                    // Field limits come from the edit controls' MaxLength, so changing a text
                    // box's MaxLength changes which import rows are accepted.
                    int maxLengthPatientIDs = txtPatientID.MaxLength;
                    int maxLengthPatientFirstName = txtPatientFirstName.MaxLength;
                    int maxLengthPatientLastName = txtPatientLastName.MaxLength;
                    #endregion

                    // Each row must have PatientID, Last Name, First Name, DOB and Gender columns.
                    // Indexing a missing column throws and is caught by one of the handlers below.
                    foreach (DataRow importData in dataTable.Rows)
                    {
                        #region Map Data Row
                        // Pull data from row
                        var patientID = importData["PatientID"].ToString().Trim();
                        // A DBNull cell becomes an empty string through ToString, so an empty name
                        // passes validation.
                        var lastName = importData["Last Name"].ToString();
                        var firstName = importData["First Name"].ToString();
                        #endregion

                        #region Validate Data Row
                        // Validate PatientID
                        if (string.IsNullOrEmpty(patientID))
                        {
                            // A row is counted under the first rule it breaks and then skipped, so
                            // each rejected row adds to exactly one counter.
                            countEmptyPatientIDs++;
                            continue;
                        }
                        else if (patientID.Length > maxLengthPatientIDs)
                        {
                            // The trimmed length is compared. For example, with MaxLength 10 an
                            // 11-character ID is rejected and counted here.
                            countExceedLimitPatientIDs++;
                            continue;
                        }

                        // Validate Patient Last Name
                        if (!string.IsNullOrEmpty(lastName) && lastName.Length > maxLengthPatientLastName)
                        {
                            // An empty last name is allowed. Only an overlong one rejects the row.
                            countExceedLimitPatientLastNames++;
                            continue;
                        }

                        // Validate Patient First Name
                        if (!string.IsNullOrEmpty(firstName) && firstName.Length > maxLengthPatientFirstName)
                        {
                            countExceedLimitPatientFirstNames++;
                            continue;
                        }

                        // Validate DOB
                        var dob = "";
                        // A blank DOB cell leaves dob as an empty string, which is stored on the
                        // patient as is.
                        if (!String.IsNullOrEmpty(importData["DOB"].ToString()))
                        {
                            DateTime dobDate = DataConversion.ToDateFromImport(importData["DOB"]);
                            // A parsed date is kept only if it is not DateTime.MinValue and lies
                            // within the date picker's MinDate–MaxDate range. Otherwise dob stays
                            // empty and the row is still imported.
                            if (dobDate.Date != DateTime.MinValue && dobDate >= dtpPatientDOB.MinDate && dobDate <= dtpPatientDOB.MaxDate)
                            {
                                // Stored as a culture-formatted short date string, not as a
                                // DateTime.
                                dob = dobDate.ToShortDateString();
                            }
                        }

                        // Validate Gender
                        var gender = "Unknown";
                        // An empty or unrecognised Gender cell is not defaulted to "Unknown". It
                        // throws below and ends the whole import.
                        var genderKey = importData["Gender"].ToString().ToUpper().Trim();
                        if (genderTranslation.ContainsKey(genderKey))
                        {
                            gender = genderTranslation[genderKey];
                        }
                        else
                        {
                            // Report error to the user
                            throw new ImportException(GENDER_IMPORT_MESSAGE);
                        }
                        #endregion

                        #region Perform data upsert
                        // Check if patient already exists
                        var patientUpsert = new Mibemex.DataAccess.Office.Patient.Patient();

                        // Existing patients are looked up in the office held in MibemexVariables,
                        // using the trimmed ID.
                        clsPatientData patient = patientUpsert.GetPatient(MibemexVariables.GetData<string>("OfficeID"), patientID);
                        // Set by exactly one of the branches below. A row that matches none, such
                        // as a duplicate already upserted, is skipped silently.
                        bool patientShouldBeUpserted = false;

                        // Overwrite Existing?
                        if (patient != null
                            && ovewriteAll == false
                            && abortAll == false
                            && !currentImportedFile.Contains(patientID)) // Not added from previous imort
                        {

                            // Prompts only for an existing patient not yet written from this file,
                            // while no "all" answer is in force. An ID declined earlier in the
                            // file is prompted again if it repeats.
                            DialogInfo dialogInfo = new DialogInfo();
                            dialogInfo.DlgButtons = DialogButtons.YesNoYesToAllNoToAllCancel;
                            dialogInfo.DlgTitle = "Import Patient(s)";
                            dialogInfo.DlgReason = "Patient [" + patientID + "] Exists";
                            dialogInfo.DlgMessage = "Would you like to overwrite the existing Patient?";
                            dialogInfo.DlgType = DialogType.Information;
                            frmError frmError = new frmError(dialogInfo);

                            // The loading image is closed so the modal prompt is visible. Each
                            // answer other than Cancel reopens it.
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgResult = frmError.ShowDialog(this);

                            // Overwrite? Ask once and save choice
                            if (dlgResult == DialogResult.Yes || dlgResult == DialogResult.Retry)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);

                                // Retry overwrites this patient and sets ovewriteAll, so later
                                // existing patients skip the prompt.
                                if (dlgResult == DialogResult.Retry)
                                {
                                    ovewriteAll = true;
                                }

                                patientShouldBeUpserted = true;
                                // A Yes after an earlier No clears skipAll. The final message then
                                // depends only on the most recent answer.
                                skipAll = false;
                            }
                            else if (dlgResult == DialogResult.No)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);

                                // Skips this patient only. Later existing patients are still
                                // prompted.
                                skipAll = true;
                            }
                            else if (dlgResult == DialogResult.Abort)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);

                                // Skips this patient, and every later existing patient is skipped
                                // without a prompt.
                                abortAll = true;
                            }
                            else if (dlgResult == DialogResult.Cancel)
                            {
                                // Cancel restarts the timers and clears the log. It returns from
                                // inside the using block, so the context is disposed and
                                // SaveChanges is never reached.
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
                        }
                        else if (patient != null && ovewriteAll != false && !currentImportedFile.Contains(patientID))
                        {
                            // Overwrite All
                            patientShouldBeUpserted = true;
                        }
                        else if (patient == null && !currentImportedFile.Contains(patientID))
                        {
                            // New Patient
                            patientShouldBeUpserted = true;
                        }

                        // Update Patient Data
                        if (patientShouldBeUpserted)
                        {
                            // Shown again before writing, because the prompt path may have closed
                            // it.
                            cls_LoadingImage.ShowWorkingImage(false);

                            // Check if new
                            bool isNewPatient = patient == null;

                            // New Entry
                            if (isNewPatient)
                            {
                                // A new patient gets the trimmed ID, which is also the key later
                                // added to currentImportedFile.
                                patient = new clsPatientData();
                                patient.PatientID = patientID;
                            }

                            // Save Patient Properties
                            patient.DOB = dob;
                            patient.FirstName = firstName;
                            patient.LastName = lastName;
                            patient.Gender = gender;

                            // Set Office
                            patient.OfficeID = officeID;

                            // Save patient data
                            if (isNewPatient)
                            {
                                patientUpsert.AddPatient((clsPatientData)patient);
                            }
                            else
                            {
                                patientUpsert.UpdatePatient((clsPatientData)patient);
                            }

                            // Save Management
                            clsManagement.LogManagement(patient, "Patient");

                            // Only written rows are counted. Rows rejected by validation or
                            // skipped as existing do not count.
                            importedCounter++;

                            // Keep track of what records have already been imported
                            currentImportedFile.Add(patient.PatientID);
                        }
                        #endregion
                    }

                    #region Validate Errors from Import Data
                    bool foundEmptyPatientIDs = countEmptyPatientIDs > 0;
                    bool foundExceedLimitPatientIDs = countExceedLimitPatientIDs > 0;
                    bool foundExceedLimitPatientFirstNames = countExceedLimitPatientFirstNames > 0;
                    bool foundExceedLimitPatientLastNames = countExceedLimitPatientLastNames > 0;

                    // Display data import error message
                    if (foundEmptyPatientIDs || foundExceedLimitPatientIDs || foundExceedLimitPatientFirstNames || foundExceedLimitPatientLastNames)
                    {
                        // hasMultiple uses the total number of rejected rows, not the number of
                        // kinds. For example, two empty IDs alone give 2, so it is true.
                        bool hasMultiple = countEmptyPatientIDs + countExceedLimitPatientIDs + countExceedLimitPatientFirstNames + countExceedLimitPatientLastNames > 1;

                        List<Tuple<string, int>> importErrorFields = new List<Tuple<string, int>>();
                        // A limit of 0 marks the "empty Patient ID" case, while the other entries
                        // carry the MaxLength that was exceeded.
                        if (foundEmptyPatientIDs) importErrorFields.Add(new Tuple<string, int>("Patient ID", 0));
                        if (foundExceedLimitPatientIDs) importErrorFields.Add(new Tuple<string, int>("Patient ID", maxLengthPatientIDs));
                        if (foundExceedLimitPatientFirstNames) importErrorFields.Add(new Tuple<string, int>("First Name", maxLengthPatientFirstName));
                        if (foundExceedLimitPatientLastNames) importErrorFields.Add(new Tuple<string, int>("Last Name", maxLengthPatientLastName));

                        DialogInfo dialogInfo = new DialogInfo();
                        dialogInfo.DlgButtons = DialogButtons.OK;
                        // Item1 becomes the dialog title and Item2 the reason.
                        var messageInfo = GetInvalidImportFieldMessage("Patient", "Patients", hasMultiple, importErrorFields);
                        dialogInfo.DlgTitle = messageInfo.Item1;
                        dialogInfo.DlgReason = messageInfo.Item2;
                        dialogInfo.DlgMessage = "";
                        dialogInfo.DlgType = DialogType.Error;
                        frmError frmError = new frmError(dialogInfo);
                        cls_LoadingImage.CloseWorkingImage();

                        // The rejected-rows error is shown first. Valid rows are still saved
                        // afterwards and followed by the normal outcome message.
                        DialogResult dlgResult = frmError.ShowDialog(this);
                    }
                    #endregion

                    // Zero can also mean every row failed validation. Without a No or No to all
                    // answer, that case reports the file as having no Patients.
                    if (importedCounter == 0)
                    {
                        DialogInfo dialogInfo = new DialogInfo();

                        dialogInfo.DlgTitle = "No Patients Imported";
                        if (!abortAll && !skipAll)
                        {
                            dialogInfo.DlgReason = "The file you attempted to import from has no Patients.";
                        }
                        else
                        {
                            dialogInfo.DlgReason = "There are no Patients to import that don't already exist in the current office.";
                        }

                        dialogInfo.DlgType = DialogType.Information;
                        frmError frmError = new frmError(dialogInfo);
                        cls_LoadingImage.CloseWorkingImage();

                        DialogResult dlgResult = frmError.ShowDialog(this);
                    }
                    else
                    {
                        // Save
                        context.SaveChanges();
                        // The management log is saved with a null source argument, unlike the copy
                        // path, which passes the source office ID.
                        clsManagement.SaveMangementLog(SelectedUser, "Imported", "Patient", null, false);

                        // The grid is reloaded after the save and before the confirmation dialog.
                        LoadData();

                        DialogInfo dialogInfo = new DialogInfo();
                        dialogInfo.DlgButtons = DialogButtons.OK;
                        dialogInfo.DlgTitle = "Importing Patient(s)";
                        dialogInfo.DlgReason = "Importing Patient(s) Completed.";
                        dialogInfo.DlgMessage = "";
                        dialogInfo.DlgType = DialogType.Information;
                        frmError frmError = new frmError(dialogInfo);

                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult dlgResult = frmError.ShowDialog(this);

                        cls_LoadingImage.CloseWorkingImage();
                        // Listeners are told patient data was saved. The event is raised with a
                        // null sender.
                        if (onDataChange != null)
                        {
                            onDataChange(null, new DataChangeEventArg { Action = "Save", Area = "Patient" });
                        }
                    }
                }

                // The normal exit path after the using block, restarting the timers stopped at the
                // start.
                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Start();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Start();
                }
            }
            catch (ImportException match)
            {

                // Handles the unmapped-gender error. The dialog's message comes from the exception
                // itself.
                clsManagement.ClearManagementLog();
                frmError frmError = new frmError(
                    new DialogInfo
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Error Importing Patient(s)",
                        DlgReason = "There was problem with the contents of the import file.",
                        DlgMessage = match.Message,
                        DlgType = DialogType.Error

                    }
                ) { e = match };
                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(this);

                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Start();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Start();
                }
            }
            catch (SystemException s)
            {
                // Catches other SystemException types, such as I/O errors when the file is locked,
                // and suggests closing the file in other programs.
                clsManagement.ClearManagementLog();
                frmError frmError = new frmError(
                        new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Error Importing Patient(s)",
                            DlgReason = "The Patient(s) did not Import.",
                            DlgMessage = "Please check that the file is not open in any other programs.",
                            DlgType = DialogType.Error

                        }
                    ) { e = s };
                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(this);

                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Start();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Start();
                }
            }
            catch (Exception e)
            {

                // Handles any remaining exception type. Like the other handlers, it clears the
                // log, closes the loading image and restarts the timers.
                clsManagement.ClearManagementLog();
                frmError frmError = new frmError(
                        new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Error Importing Patient(s)",
                            DlgReason = "The Patient(s) did not Import.",
                            DlgMessage = "Please check your read/write permissions or your network connection.",
                            DlgType = DialogType.Error

                        }
                    ) { e = e };
                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(this);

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
        /// Prints the patient grid. makeXML turns grdPatients into report data under the title
        /// "Patient", and frmReportOptionsMin shows it. An Abort result from the report form closes
        /// this form too.
        /// </summary>
        private void bttnPrintPatient_Click(object sender, EventArgs e)
        {

            var title = "Patient";
            using (var form = new frmReportOptionsMin(makeXML(grdPatients, title), title, this))
            {
                // The report form may already be disposed once construction returns. In that case
                // nothing is shown, and the using block still disposes it.
                if (!form.IsDisposed)
                {
                    // Unlock is attached only while the report dialog is modal and detached right
                    // after, as with the office picker.
                    form.onUnlock += Unlock;
                    var dialogResult = form.ShowDialog(this);
                    form.onUnlock -= Unlock;

                    // Abort is passed to this form's caller, and the form closes. Other results
                    // just return to the form.
                    if (dialogResult == DialogResult.Abort)
                    {
                        this.DialogResult = DialogResult.Abort;
                        this.Close();
                    }
                }
            }
        }
    }
}
