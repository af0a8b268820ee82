/*
 * Backs a management form that edits and copies office data through controls looked up by name.
 * SetControls must run first: it walks the form's control tree into a name-keyed table, and every
 * other method reads its controls from that table. The send methods copy payors or specialties
 * from the current office (read from MibemexVariables "OfficeID") to each chosen target office,
 * asking before overwriting existing entries. The patient methods move values between the patient
 * grid, the entry fields and the data layer. Each write is passed to LogManagement, and the
 * entries are then handed to SaveMangementLog, or to ClearManagementLog on cancel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Provided.CPT_Rubrics;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {
        private clsLoadingImage cls_LoadingImage;
        private frmManagement parentForm;

        /// <summary>
        /// Maps each named control's Name to the control. A missing name gives null, so the casts
        /// in the other methods then fail with a NullReferenceException on first use.
        /// </summary>
        private Hashtable ht_Controls;

        /// <summary>
        /// Static, so shared by every instance; SavePatient sets both to null when a save fails.
        /// </summary>
        private static XDocument primaryIDs;
        private static XDocument affectedIDs;
        public static List<string> lstChanges;

        private iLoginUser SelectedUser;
        /// <summary>
        /// LoadPatients shows only grid columns whose names appear here and hides every other bound
        /// column.
        /// </summary>
        public string[] VisiblePatientColumns = { "PatientID", "FirstName", "LastName", "DOB", "Gender" };

        /// <summary>
        /// Set when LoadPatients got no list and added unbound placeholder columns; the next
        /// successful load clears all columns before binding, so the placeholders do not sit beside
        /// the bound ones.
        /// </summary>
        private bool ClearPatientColumns;

        private bool isLoadingAP;
        private IEnumerable<clsCPTRubricsData> RubricsData;
        private List<clsFeeSchedulesDataData> xdoc_FeeSchedule;
        private bool hasSetFeeGridOrder;

        public IEnumerable<clsNoteMacrosData> MacroSet;

        private string doNotUpdateText = " -- Keep Existing Data -- ";

        public clsManagement(
            frmManagement frm_Management,
            clsLoadingImage ManagementLoadingImage,
            iLoginUser user)
        {
            ht_Controls = new Hashtable();

            // A null loading image is replaced by one bound to the form, so cls_LoadingImage is
            // never null after construction.
            if (ManagementLoadingImage == null)
            {
                ManagementLoadingImage = new clsLoadingImage(frm_Management);
            }

            cls_LoadingImage = ManagementLoadingImage;
            parentForm = frm_Management;
            SelectedUser = user;
        }
        #region Data Methods

        #region Filtering

        /// <summary>
        /// Matches runs of non-digit characters, including zero-length runs.
        /// </summary>
        Regex Numeric = new Regex("[^0-9]*", RegexOptions.Compiled);
        /// <summary>
        /// Matches any single character that is not a digit, period, comma or minus sign.
        /// </summary>
        Regex CurrencyFilter = new Regex(@"[^0-9.,-]", RegexOptions.Compiled);
        /// <summary>
        /// Matches a whole string wrapped in parentheses and captures its inside; for "(12.50)" the
        /// group is "12.50".
        /// </summary>
        Regex NegativeFilter = new Regex(@"^\((.*)\)$");
        Regex regNonPrintableCharacters = new Regex("", RegexOptions.Compiled);
        #endregion
        #region Common

        /// <summary>
        /// Returns true only when opening the file throws an IOException whose message contains the
        /// sharing-violation text; other IOExceptions are rethrown, and other exception types are
        /// not caught.
        /// </summary>
        public bool FileInUse(string path)
        {
            try
            {
                // OpenOrCreate creates an empty file when none exists, so probing a missing path
                // leaves a new file behind and returns false.
                using (new FileStream(path, FileMode.OpenOrCreate))
                {
                }
                return false;
            }
            catch (IOException ex)
            {
                // The test matches message text, so it depends on the wording the runtime puts in
                // the exception.
                if (ex.Message.ToString().Contains("The process cannot access the file"))
                {
                    return true;
                }

                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Recursive: unnamed controls are not stored, but their children are still walked.
        /// Hashtable.Add throws ArgumentException on a repeated key, so two controls with the same
        /// Name anywhere in the tree, or a second call over the same controls, throws.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            foreach (Control c in _Controls)
            {
                if (c.Name.Length > 0)
                {
                    ht_Controls.Add(c.Name, c);
                }
                if (c.HasChildren)
                {
                    SetControls(c.Controls);
                }
            }
        }

        #endregion

        #region Send Methods

        public IEnumerable<string> GetOfficeIDsForTransfer()
        {
            ListBox systemLog = (ListBox)ht_Controls["lbxOffices"];

            if (systemLog.SelectedItems.Count > 0)
            {
                // Deferred LINQ query, read when the caller enumerates it; Cast throws
                // InvalidCastException if a selected item is not a clsOfficesData.
                return systemLog.SelectedItems.Cast<clsOfficesData>().Select(o => o.OfficeID);
            }
            // Returns null rather than an empty sequence when nothing is selected, so callers must
            // check before passing the result to SendPayors or SendSpecialties, whose foreach
            // would throw on null.
            return null;
        }

        /// <summary>
        /// Copies payors to each target office: existing payors are updated in place after the
        /// conflict rules below, and missing ones are collected and added in one batch per office.
        /// Each payor's default fee schedule is mapped to a schedule in the target office, copying
        /// it when no match exists. One management log is saved per office.
        /// </summary>
        public void SendPayors(IEnumerable<string> _OfficeIDs, IEnumerable<clsPayorsData> SelectedItems = null)
        {
            // Shown for the whole run; it is closed around each prompt and reopened afterward, so
            // it never covers the dialog.
            cls_LoadingImage.ShowWorkingImage(false);

            Payors objPayorsXfrDataSrc = new Payors();
            FeeSchedules feeScheds = new FeeSchedules();
            Dictionary<string, string> lstCopiedSchedIDs = null;
            string cur_OfficeID = MibemexVariables.GetData<string>("OfficeID");

            IEnumerable<clsPayorsData> xDocNewPayors;
            // Passing null sends every payor of the current office; otherwise only the given items
            // are sent.
            if (SelectedItems == null)
            {
                xDocNewPayors = objPayorsXfrDataSrc.GetPayors(cur_OfficeID);
            }
            else
            {
                xDocNewPayors = SelectedItems;
            }

            // These two flags and hsDG live outside the office loop, so a choice made for one
            // office carries over to the offices after it.
            bool updateAll = false;
            bool skipConflicts = false;

            // Remembers the dialog answer per PayorID; when the same payor conflicts in a later
            // office, the stored answer is reused with no new prompt.
            Dictionary<string, DialogResult> hsDG = new Dictionary<string, DialogResult>();

            foreach (string _OfficeID in _OfficeIDs)
            {
                var xDocOld = objPayorsXfrDataSrc.GetPayors(_OfficeID);
                // Maps source fee schedule IDs to schedule IDs in the target office; it is
                // reloaded for each office and extended below whenever a schedule gets copied.
                lstCopiedSchedIDs = feeScheds.GetMatchingFeeSchedules(_OfficeID, cur_OfficeID, "Payors", null);
                List<clsPayorsData> oNewPayors = new List<clsPayorsData>();
                // Tracks PayorIDs already written to this office, so a PayorID listed twice in the
                // source is only written once.
                HashSet<string> donePayors = new HashSet<string>();

                foreach (var NewPayor in xDocNewPayors)
                {
                    // Check to see if this Payor exists in the "Send To" Office
                    var OldPayor = xDocOld.Where(xDoc => xDoc.PayorID == NewPayor.PayorID).FirstOrDefault();
                    // Existing payors are updated through the object read from the target office,
                    // so fields the code does not set keep their target values.
                    if (OldPayor != null)
                    {
                        // True once the user has answered for this PayorID, in this office or an
                        // earlier one.
                        bool HasConflict = hsDG.ContainsKey(NewPayor.PayorID);
                        clsPayorsData Payor = OldPayor;

                        // After a Retry answer, later conflicts are overwritten without prompting,
                        // except payors that already have a stored answer; those go through that
                        // answer instead.
                        if (updateAll && !HasConflict && !donePayors.Contains(NewPayor.PayorID))
                        {
                            Payor.OfficeID = _OfficeID;
                            Payor.PayorID = NewPayor.PayorID;
                            Payor.PayorName = NewPayor.PayorName;
                            // Schedule resolution used in every write path: an empty source ID
                            // clears the default; a mapped ID reuses the target schedule;
                            // otherwise the schedule is copied under a new ID.
                            if (string.IsNullOrEmpty(NewPayor.DefaultFeeScheduleID))
                            {
                                Payor.DefaultFeeScheduleID = null;
                            }
                            else if (lstCopiedSchedIDs.ContainsKey(NewPayor.DefaultFeeScheduleID))
                            {
                                Payor.DefaultFeeScheduleID = lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID];
                            }
                            else
                            {
                                // Format "N" gives 32 hex digits with no hyphens.
                                string ScheduleID = Guid.NewGuid().ToString("N").Replace("-", "");
                                feeScheds.CopyFeeSchedule(cur_OfficeID, _OfficeID, ScheduleID, NewPayor.DefaultFeeScheduleID);
                                Payor.DefaultFeeScheduleID = ScheduleID;
                                // Recording the copy means later payors in this office that share
                                // the same source schedule reuse this copy instead of making
                                // another.
                                lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID] = ScheduleID;
                            }
                            objPayorsXfrDataSrc.UpdatePayors(Payor);

                            donePayors.Add(NewPayor.PayorID);

                            LogManagement(Payor, "Payor");
                        }
                        else if (skipConflicts && !HasConflict || donePayors.Contains(NewPayor.PayorID))
                        {
                            // Reads as (skipConflicts && !HasConflict) || already done. After
                            // Abort, unanswered conflicts are skipped, but payors with a stored
                            // answer still apply it. For example, P1 answered Yes in office A is
                            // still overwritten in office B.
                            continue;
                        }
                        else
                        {
                            DialogResult result;
                            // A stored answer replaces the prompt; only first-time conflicts open
                            // the dialog.
                            if (HasConflict)
                            {
                                result = hsDG[NewPayor.PayorID];
                            }
                            else
                            {
                                frmError f = new frmError(new DialogInfo()
                                {
                                    DlgTitle = "Copy Payors",
                                    DlgReason = "[" + NewPayor.PayorID + "] already exists in the target Office. Would you like to overwrite?",
                                    DlgMessage = "",
                                    DlgButtons = DialogButtons.YesNoRetryAbort,
                                    DlgType = DialogType.Question
                                });

                                cls_LoadingImage.CloseWorkingImage();

                                result = f.ShowDialog(parentForm);

                                cls_LoadingImage.ShowWorkingImage(false);

                                // Stored before acting, so No, Abort and Cancel answers are also
                                // remembered for later offices.
                                hsDG[NewPayor.PayorID] = result;
                            }
                            // Yes overwrites this payor; Retry overwrites it and turns on silent
                            // overwriting; Abort writes nothing and turns on skipping; any other
                            // answer, such as No, leaves this payor unchanged.
                            switch (result)
                            {
                                case DialogResult.Yes:
                                    Payor.OfficeID = _OfficeID;
                                    Payor.PayorID = NewPayor.PayorID;
                                    Payor.PayorName = NewPayor.PayorName;
                                    if (string.IsNullOrEmpty(NewPayor.DefaultFeeScheduleID))
                                    {
                                        Payor.DefaultFeeScheduleID = null;
                                    }
                                    else if (lstCopiedSchedIDs.ContainsKey(NewPayor.DefaultFeeScheduleID))
                                    {
                                        Payor.DefaultFeeScheduleID = lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID];
                                    }
                                    else
                                    {
                                        string ScheduleID = Guid.NewGuid().ToString("N").Replace("-", "");
                                        feeScheds.CopyFeeSchedule(cur_OfficeID, _OfficeID, ScheduleID, NewPayor.DefaultFeeScheduleID);
                                        Payor.DefaultFeeScheduleID = ScheduleID;
                                        lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID] = ScheduleID;
                                    }
                                    objPayorsXfrDataSrc.UpdatePayors(Payor);

                                    donePayors.Add(NewPayor.PayorID);

                                    LogManagement(Payor, "Payor");

                                    break;
                                // Unlike Yes, this path does not add the PayorID to donePayors.
                                case DialogResult.Retry:
                                    Payor.OfficeID = _OfficeID;
                                    Payor.PayorID = NewPayor.PayorID;
                                    Payor.PayorName = NewPayor.PayorName;
                                    if (string.IsNullOrEmpty(NewPayor.DefaultFeeScheduleID))
                                    {
                                        Payor.DefaultFeeScheduleID = null;
                                    }
                                    else if (lstCopiedSchedIDs.ContainsKey(NewPayor.DefaultFeeScheduleID))
                                    {
                                        Payor.DefaultFeeScheduleID = lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID];
                                    }
                                    else
                                    {
                                        string ScheduleID = Guid.NewGuid().ToString("N").Replace("-", "");
                                        feeScheds.CopyFeeSchedule(cur_OfficeID, _OfficeID, ScheduleID, NewPayor.DefaultFeeScheduleID);
                                        Payor.DefaultFeeScheduleID = ScheduleID;
                                        lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID] = ScheduleID;
                                    }
                                    objPayorsXfrDataSrc.UpdatePayors(Payor);

                                    updateAll = true;

                                    LogManagement(Payor, "Payor");
                                    break;
                                // The payor being asked about is not written.
                                case DialogResult.Abort:
                                    skipConflicts = true;
                                    break;
                                // Ends the whole run: the new payors collected for this office are
                                // never added, and this office's log is cleared instead of saved.
                                // Writes already made, and logs saved for earlier offices, remain.
                                case DialogResult.Cancel:
                                    ClearManagementLog();
                                    cls_LoadingImage.CloseWorkingImage();
                                    return;
                                default:
                                    break;
                            }
                        }
                    }
                    // If it does not exist, then create a copy with everything but the Office ID
                    else
                    {
                        // New payors get the source PayorID and name with the target OfficeID, and
                        // their schedule is resolved the same way as for updates.
                        if (!donePayors.Contains(NewPayor.PayorID))
                        {
                            clsPayorsData payor = new clsPayorsData();
                            payor.OfficeID = _OfficeID;
                            payor.PayorID = NewPayor.PayorID;
                            payor.PayorName = NewPayor.PayorName;
                            if (string.IsNullOrEmpty(NewPayor.DefaultFeeScheduleID))
                            {
                                payor.DefaultFeeScheduleID = null;
                            }
                            else if (lstCopiedSchedIDs.ContainsKey(NewPayor.DefaultFeeScheduleID))
                            {
                                payor.DefaultFeeScheduleID = lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID];
                            }
                            else
                            {
                                string ScheduleID = Guid.NewGuid().ToString("N").Replace("-", "");
                                feeScheds.CopyFeeSchedule(cur_OfficeID, _OfficeID, ScheduleID, NewPayor.DefaultFeeScheduleID);
                                payor.DefaultFeeScheduleID = ScheduleID;
                                lstCopiedSchedIDs[NewPayor.DefaultFeeScheduleID] = ScheduleID;
                            }
                            oNewPayors.Add(payor);
                            donePayors.Add(NewPayor.PayorID);
                            LogManagement(payor, "Payor");
                        }
                    }
                }

                // Batch add the new Payors
                if (oNewPayors.Count > 0)
                {
                    // New payors reach the target in a single AddPayors call after every source
                    // payor has been checked, so a Cancel before this point adds none of them.
                    objPayorsXfrDataSrc.AddPayors(oNewPayors.AsEnumerable());
                }

                // Saved once per office, after that office's updates and additions.
                SaveMangementLog(SelectedUser, "Sent To", "Payor", _OfficeID);
            }
            // Runs after the last office is saved.
            ClearManagementLog();

            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Same flow as SendPayors, keyed by SpecialtyNumber and without fee schedules. New
        /// specialties get a fresh SpecialtyID, while updated ones keep the ID they have in the
        /// target office.
        /// </summary>
        public void SendSpecialties(IEnumerable<string> _OfficeIDs, IEnumerable<clsSpecialtiesData> SelectedSpecialties = null)
        {
            Specialties objSpecialtiesXfrDataSrc = new Specialties();

            cls_LoadingImage.ShowWorkingImage(false);

            IEnumerable<clsSpecialtiesData> xDocNewSpecialties;

            if (SelectedSpecialties == null)
            {
                xDocNewSpecialties = objSpecialtiesXfrDataSrc.GetSpecialties(MibemexVariables.GetData<string>("OfficeID"));
            }
            else
            {
                xDocNewSpecialties = SelectedSpecialties;
            }

            // The rules differ from SendPayors: updateAll overwrites every later conflict,
            // including those the user already answered No to, and skipConflicts skips every later
            // conflict, including those with a stored Yes.
            bool updateAll = false;
            bool skipConflicts = false;

            Dictionary<string, DialogResult> hsDG = new Dictionary<string, DialogResult>();

            foreach (string _OfficeID in _OfficeIDs)
            {
                var xDocOld = objSpecialtiesXfrDataSrc.GetSpecialties(_OfficeID);
                List<clsSpecialtiesData> oNewSpecialties = new List<clsSpecialtiesData>();
                HashSet<string> doneSpecialties = new HashSet<string>();

                int Sent = 0;

                foreach (var NewSpecialty in xDocNewSpecialties)
                {
                    // Check to see if this Specialty exists in the "Send To" Office
                    var OldSpecialty = xDocOld.Where(xDoc => xDoc.SpecialtyNumber == NewSpecialty.SpecialtyNumber).FirstOrDefault();
                    if (OldSpecialty != null)
                    {
                        clsSpecialtiesData Specialty = OldSpecialty;
                        // Checked before skipConflicts, so if both flags are on, overwriting wins.
                        if (updateAll && !doneSpecialties.Contains(NewSpecialty.SpecialtyNumber))
                        {
                            Specialty.OfficeID = _OfficeID;
                            Specialty.SpecialtyNumber = NewSpecialty.SpecialtyNumber;
                            Specialty.Specialty = NewSpecialty.Specialty;

                            objSpecialtiesXfrDataSrc.UpdateSpecialties(Specialty);

                            Sent++;
                            doneSpecialties.Add(NewSpecialty.SpecialtyNumber);
                            LogManagement(Specialty, "Specialty");

                            continue;
                        }
                        else if (skipConflicts || doneSpecialties.Contains(NewSpecialty.SpecialtyNumber))
                        {
                            continue;
                        }
                        else
                        {
                            DialogResult result;
                            // A stored answer for this SpecialtyNumber from an earlier office
                            // replaces the prompt.
                            if (hsDG.ContainsKey(NewSpecialty.SpecialtyNumber))
                            {
                                result = hsDG[NewSpecialty.SpecialtyNumber];
                            }
                            else
                            {
                                frmError f = new frmError(new DialogInfo()
                                {
                                    DlgTitle = "Send Specialties",
                                    DlgReason = "[" + NewSpecialty.SpecialtyNumber + "] already exists in the target Office. Would you like to overwrite?",
                                    DlgMessage = "",
                                    DlgButtons = DialogButtons.YesNoRetryAbort,
                                    DlgType = DialogType.Question
                                });
                                cls_LoadingImage.CloseWorkingImage();
                                result = f.ShowDialog(parentForm);
                                cls_LoadingImage.ShowWorkingImage(false);
                                hsDG[NewSpecialty.SpecialtyNumber] = result;
                            }
                            switch (result)
                            {
                                case DialogResult.Yes:
                                    Specialty.OfficeID = _OfficeID;
                                    Specialty.SpecialtyNumber = NewSpecialty.SpecialtyNumber;
                                    Specialty.Specialty = NewSpecialty.Specialty;

                                    objSpecialtiesXfrDataSrc.UpdateSpecialties(Specialty);

                                    Sent++;
                                    doneSpecialties.Add(NewSpecialty.SpecialtyNumber);
                                    LogManagement(Specialty, "Specialty");

                                    break;
                                // Overwrites this specialty and turns on silent overwriting for
                                // every later conflict, in this office and the rest.
                                case DialogResult.Retry:
                                    Specialty.OfficeID = _OfficeID;
                                    Specialty.SpecialtyNumber = NewSpecialty.SpecialtyNumber;
                                    Specialty.Specialty = NewSpecialty.Specialty;

                                    objSpecialtiesXfrDataSrc.UpdateSpecialties(Specialty);

                                    updateAll = true;
                                    Sent++;

                                    LogManagement(Specialty, "Specialty");
                                    break;
                                case DialogResult.Abort:
                                    skipConflicts = true;
                                    break;
                                case DialogResult.Cancel:
                                    ClearManagementLog();
                                    cls_LoadingImage.CloseWorkingImage();
                                    return;
                                default:
                                    break;
                            }
                        }
                    }
                    // If it does not exist, then create a copy with everything but the Office ID
                    else
                    {
                        if (!doneSpecialties.Contains(NewSpecialty.SpecialtyNumber))
                        {
                            clsSpecialtiesData Specialty = new clsSpecialtiesData();
                            // Same new-ID scheme as payor fee schedules: 32 hex digits.
                            Specialty.SpecialtyID = Guid.NewGuid().ToString("N").Replace("-", "");
                            Specialty.OfficeID = _OfficeID;
                            Specialty.SpecialtyNumber = NewSpecialty.SpecialtyNumber;
                            Specialty.Specialty = NewSpecialty.Specialty;

                            oNewSpecialties.Add(Specialty);
                            doneSpecialties.Add(NewSpecialty.SpecialtyNumber);
                            LogManagement(Specialty, "Specialty");
                        }
                    }
                }

                // Batch add the new Specialties
                if (oNewSpecialties.Count > 0)
                {
                    // Batch insert after the loop; a Cancel earlier in this office skips it.
                    objSpecialtiesXfrDataSrc.AddSpecialties(oNewSpecialties.AsEnumerable());
                }

                SaveMangementLog(SelectedUser, "Sent To", "Specialty", _OfficeID);
            }
            ClearManagementLog();

            cls_LoadingImage.CloseWorkingImage();
        }

        #endregion

        #region Patient Methods
        /// <summary>
        /// Resets the entry fields; gender goes back to the Unknown radio button and the date
        /// picker to no value.
        /// </summary>
        public void ClearPatientData()
        {
            ((TextBox)ht_Controls["txtPatientID"]).Text = "";
            ((TextBox)ht_Controls["txtPatientFirstName"]).Text = "";
            ((TextBox)ht_Controls["txtPatientLastName"]).Text = "";
            ((RadioButton)ht_Controls["rbtnPatientGenderUnknown"]).Checked = true;
            ((Mibemex.UIControls.NullableDateTimePicker)ht_Controls["dtpPatientDOB"]).Value = null;
        }

        /// <summary>
        /// Saves the entry fields as a patient of the current office. It returns the saved object,
        /// or null. ExceptionHandled tells apart a failure already reported to the user (true) from
        /// an existing patient saved without oldPatient, which returns null with no write (false).
        /// </summary>
        public clsPatientData SavePatient(clsPatientData oldPatient, out bool ExceptionHandled)
        {
            ExceptionHandled = false;

            try
            {
                bool isNew = false;

                // Used untrimmed for the first lookup, so an ID stored with surrounding spaces is
                // still found.
                string PID = ((TextBox)ht_Controls["txtPatientID"]).Text;

                global::Mibemex.DataAccess.Office.Patient.Patient objPatientXfrDataSrc = new global::Mibemex.DataAccess.Office.Patient.Patient();
                var Patient = objPatientXfrDataSrc.GetPatient(MibemexVariables.GetData<string>("OfficeID"), PID);

                if (Patient == null)
                {
                    // A second lookup with the trimmed ID is tried only when trimming changes it.
                    // For example, " 123 " first looks up " 123 ", then "123"; if neither exists,
                    // a new patient "123" is created.
                    if (PID.Trim() != PID)
                    {
                        Patient = objPatientXfrDataSrc.GetPatient(MibemexVariables.GetData<string>("OfficeID"), PID.Trim());
                    }

                    if (Patient == null)
                    {
                        isNew = true;
                        Patient = new clsPatientData();
                        Patient.OfficeID = MibemexVariables.GetData<string>("OfficeID");
                        Patient.PatientID = PID.Trim();
                    }
                }

                Patient.FirstName = ((TextBox)ht_Controls["txtPatientFirstName"]).Text;
                Patient.LastName = ((TextBox)ht_Controls["txtPatientLastName"]).Text;

                TableLayoutPanel tlpGender = (TableLayoutPanel)ht_Controls["tlpGender"];
                // Takes the text of the first checked radio button in the gender panel, or
                // "Unknown" when none is checked.
                Patient.Gender = tlpGender.Controls.OfType<RadioButton>().Where(r => r.Checked)?.FirstOrDefault()?.Text ?? "Unknown";

                try
                {
                    // Value.Value throws when the picker holds no date; the catch below turns that
                    // into an empty DOB, as it does for DateTime.MinValue.
                    DateTime _DOB = ((Mibemex.UIControls.NullableDateTimePicker)ht_Controls["dtpPatientDOB"]).Value.Value;
                    if (_DOB.Date == DateTime.MinValue)
                    {
                        Patient.DOB = "";
                    }
                    else
                    {
                        // Stored as text, for example 7 March 1980 becomes "1980-03-07".
                        Patient.DOB = _DOB.ToString("yyyy-MM-dd");
                    }
                }
                catch
                {
                    Patient.DOB = "";
                }

                // Editing needs both an existing record and the caller's copy of the previous
                // values, which getChanges compares against the new ones.
                if (!isNew && oldPatient != null)
                {
                    AuditTrail objAuditTrailXfrDataSrc = new AuditTrail();
                    XDocument xdocAffectedIDs = XDocument.Parse("<table />");
                    // The affected IDs are collected and logged before getChanges and the update
                    // run.
                    objAuditTrailXfrDataSrc.getAffectedIDs(Patient, 2, ref xdocAffectedIDs);
                    LogManagement(Patient, "Patient", xdocAffectedIDs);

                    getChanges(oldPatient, Patient, 2);
                    objPatientXfrDataSrc.UpdatePatient(Patient);

                    SaveMangementLog(SelectedUser, "Edited", "Patient");
                }
                else if (isNew)
                {
                    LogManagement(Patient, "Patient");

                    objPatientXfrDataSrc.AddPatient(Patient);

                    SaveMangementLog(SelectedUser, "Created", "Patient");
                }
                else
                {
                    // An existing patient without oldPatient is not saved; ExceptionHandled stays
                    // false.
                    return null;
                }
                return Patient;
            }
            catch (Exception ex)
            {
                ExceptionHandled = true;

                // Any exception from the lookups, the field reads or the writes lands here; the
                // static ID documents are reset before the error dialog is shown.
                primaryIDs = null;
                affectedIDs = null;

                frmError f = new frmError(new DialogInfo()
                {
                    DlgButtons = 0,
                    DlgType = DialogType.CollapsedError,
                    DlgTitle = "Error Saving Patient",
                    DlgReason = "The Patient did not save or update.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                f.e = ex;

                f.ShowDialog(parentForm);

                return null;
            }
        }

        /// <summary>
        /// Binds the current office's patients to grdPatients and returns the list through
        /// patientList. On a null list or an error, patientList is null.
        /// </summary>
        public void LoadPatients(out IEnumerable<clsPatientData> patientList)
        {
            DataGridView grdPatients = (DataGridView)ht_Controls["grdPatients"];
            try
            {
                DataAccess.Office.Patient.Patient objPatientXfrDataSrc = new DataAccess.Office.Patient.Patient();
                var PList = objPatientXfrDataSrc.GetPatients(MibemexVariables.GetData<string>("OfficeID"));
                // An empty but non-null list takes the bound path, so the grid gets real columns
                // with no rows.
                if (PList != null)
                {
                    patientList = PList;
                    // Redraw is suspended during rebinding and column setup; the catch also
                    // resumes it, so an error does not leave the grid frozen.
                    ControlFreezer.Suspend(grdPatients);
                    // Removes the placeholder columns added by a previous empty load before the
                    // data table is bound.
                    if (ClearPatientColumns)
                    {
                        grdPatients.Columns.Clear();
                        ClearPatientColumns = false;
                    }
                    SetGridSource(grdPatients, PList.LINQToDataTable());

                    // Hides every bound column not named in VisiblePatientColumns; the lookups
                    // after this loop throw if the table lacks any of the named columns.
                    foreach (DataGridViewColumn dgc in grdPatients.Columns)
                    {
                        //hides columns that should not be displayed
                        if (VisiblePatientColumns.Contains(dgc.Name))
                        {
                            dgc.Visible = true;
                        }
                        else
                        {
                            dgc.Visible = false;
                        }
                    }

                    grdPatients.Columns["PatientID"].HeaderText = "Patient ID";
                    grdPatients.Columns["FirstName"].HeaderText = "First Name";
                    grdPatients.Columns["LastName"].HeaderText = "Last Name";
                    grdPatients.Columns["DOB"].HeaderText = "Date of Birth";
                    grdPatients.Columns["DOB"].DefaultCellStyle.Format = "MM/dd/yyyy";

                    grdPatients.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

                    ControlFreezer.Resume(grdPatients);
                }
                else
                {
                    // Unbinds the grid and adds only the missing placeholder columns, so repeated
                    // empty loads do not duplicate them.
                    grdPatients.DataSource = null;
                    patientList = null;
                    if (!grdPatients.Columns.Contains("PatientID"))
                    {
                        grdPatients.Columns.Add("PatientID", "Patient ID");
                    }
                    if (!grdPatients.Columns.Contains("LastName"))
                    {
                        grdPatients.Columns.Add("LastName", "Last Name");
                    }
                    if (!grdPatients.Columns.Contains("FirstName"))
                    {
                        grdPatients.Columns.Add("FirstName", "First Name");
                    }
                    if (!grdPatients.Columns.Contains("DOB"))
                    {
                        grdPatients.Columns.Add("DOB", "Date of Birth");
                    }
                    if (!grdPatients.Columns.Contains("Gender"))
                    {
                        grdPatients.Columns.Add("Gender", "Gender");
                    }

                    // Tells the next successful load to clear these unbound columns first.
                    ClearPatientColumns = true;
                }
                // Runs after either branch; when ProductID is present and equals "1", the copy and
                // send buttons are disabled, and this method never enables them again.
                if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1")
                {
                    ((Button)ht_Controls["bttnCopyPatient"]).Enabled = false;
                    ((Button)ht_Controls["bttnSendPatient"]).Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Resume also runs when the failure came before Suspend.
                ControlFreezer.Resume(grdPatients);
                frmError f = new frmError(new DialogInfo()
                {
                    DlgButtons = 0,
                    DlgType = DialogType.CollapsedError,
                    DlgTitle = "Error Loading Patients",
                    DlgReason = "Unable to display Patients.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                f.e = ex;

                f.ShowDialog(parentForm);
                patientList = null;
            }
        }

        /// <summary>
        /// Fills the entry fields from the first selected grid row, or clears them when no row is
        /// selected.
        /// </summary>
        public void LoadPatientData()
        {
            DataGridView grdPatients = (DataGridView)ht_Controls["grdPatients"];

            if (grdPatients.SelectedRows.Count > 0)
            {
                // Each cell is read with Value.ToString(), so a DBNull cell gives an empty string,
                // but a null Value throws.
                DataGridViewRow Selected = grdPatients.SelectedRows[0];

                ((TextBox)ht_Controls["txtPatientID"]).Text = Selected.Cells["PatientID"].Value.ToString();
                ((TextBox)ht_Controls["txtPatientFirstName"]).Text = Selected.Cells["FirstName"].Value.ToString();
                ((TextBox)ht_Controls["txtPatientLastName"]).Text = Selected.Cells["LastName"].Value.ToString();
                ((RadioButton)ht_Controls["rbtnPatientGenderMale"]).Checked = Selected.Cells["Gender"].Value.ToString().ToLower() == "male";
                ((RadioButton)ht_Controls["rbtnPatientGenderFemale"]).Checked = Selected.Cells["Gender"].Value.ToString().ToLower() == "female";
                // An empty DOB leaves the picker empty; any other text is parsed with ToDateTime.
                if (Selected.Cells["DOB"].Value.ToString().Length == 0)
                {
                    ((Mibemex.UIControls.NullableDateTimePicker)ht_Controls["dtpPatientDOB"]).Value = null;
                }
                else
                {
                    ((Mibemex.UIControls.NullableDateTimePicker)ht_Controls["dtpPatientDOB"]).Value = Selected.Cells["DOB"].Value.ToString().ToDateTime();
                }
            }
            else
            {
                ClearPatientData();
            }
        }

        /// <summary>
        /// Deletes the patient in the given row from the current office. The row must have a "Data"
        /// cell holding the patient object and a "PatientID" cell.
        /// </summary>
        public void DeletePatient(DataGridViewRow PatientRow)
        {
            try
            {
                DataAccess.Office.Patient.Patient objPatientXfrDataSrc = new DataAccess.Office.Patient.Patient();
                AuditTrail objAuditTrailCmnDataSrc = new AuditTrail();
                XDocument xdocAffectedIDs = XDocument.Parse("<table />");
                // Affected IDs are gathered from the row's patient object before DeletePatient is
                // called.
                objAuditTrailCmnDataSrc.getAffectedIDs(PatientRow.Cells["Data"].Value, 2, ref xdocAffectedIDs);
                objPatientXfrDataSrc.DeletePatient(MibemexVariables.GetData<string>("OfficeID"), PatientRow.Cells["PatientID"].Value.ToString());

                LogManagement(PatientRow.Cells["Data"].Value, "Patient", xdocAffectedIDs);

                // Reached only when the delete returned, so a failed delete saves no log and
                // leaves the fields filled.
                SaveMangementLog(SelectedUser, "Deleted", "Patient");

                ClearPatientData();
            }
            catch (Exception ex)
            {
                frmError f = new frmError(new DialogInfo()
                {
                    DlgButtons = 0,
                    DlgType = DialogType.CollapsedError,
                    DlgTitle = "Error Deleting Patient",
                    DlgReason = "The Patient was not deleted.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                f.e = ex;

                f.ShowDialog(parentForm);
            }
        }
        #endregion

        #endregion

        #region Attending Provider Methods

        #region Clear Methods
        /// <summary>
        /// Empties the attending provider fields: text boxes blank, the three combo boxes with no
        /// selection, and both check boxes unchecked.
        /// </summary>
        public void ClearAttendingProviderData()
        {
            ((TextBox)ht_Controls["txtAttendingProviderID"]).Text = "";
            ((TextBox)ht_Controls["txtAttendingProviderFirstName"]).Text = "";
            ((TextBox)ht_Controls["txtAttendingProviderLastName"]).Text = "";
            ((ComboBox)ht_Controls["cboAttendingProviderSpecialty"]).SelectedItem = null;
            ((ComboBox)ht_Controls["cboAttendingProviderDefaultExam"]).SelectedItem = null;
            ((ComboBox)ht_Controls["cboAttendingProviderDefaultFeeSchedule"]).SelectedItem = null;
            ((CheckBox)ht_Controls["cbxAttendingProviderPhysicianAssistant"]).Checked = false;
            ((CheckBox)ht_Controls["cbxArchiveAttendingProvider"]).Checked = false;
        }
        #endregion

        #endregion
    }
}
