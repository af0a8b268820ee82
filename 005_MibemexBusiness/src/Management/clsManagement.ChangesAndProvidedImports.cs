/*
 * Provides the management screen's shared helpers. getChanges compares an old and a new copy of a
 * record for one area and fills the shared lstChanges list with readable change lines.
 * ImportProvidedSpecialties and ImportProvidedModifiers read the office's records keyed by code
 * and compare them with a provided list. They then add missing entries, update entries whose text
 * differs, save the management log and report the result in a dialog. Both import methods clear
 * the shared primaryIDs and affectedIDs before they start and again in their finally blocks, so
 * entries from one run do not carry into the next. The remaining helpers rebind grids, size list
 * box scrolling, order fee schedule columns, compare fee lists and archive note macros.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Modifiers;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using System.Data.Entity;
using System.Data.Entity.Validation;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {
        /// <summary>
        /// Replaces lstChanges with a new list, so each call discards the previous result and
        /// callers must read it before the next call. areaID chooses which record type both objects
        /// are cast to; objects of another type throw an InvalidCastException. Any areaID not
        /// listed, such as 1 or 7, leaves the list empty. When controls is given, each ComboBox key
        /// used by that area must be present, because its text supplies the readable name of a
        /// changed ID.
        /// </summary>
        public static void getChanges(object oldItem, object newItem, int areaID, Hashtable controls = null)
        {
            lstChanges = new List<string>();
            switch (areaID)
            {
                case 2:
                    clsPatientData cpDataOld = (clsPatientData)oldItem;
                    clsPatientData cpDataNew = (clsPatientData)newItem;
                    if (cpDataOld.LastName != cpDataNew.LastName)
                    {
                        lstChanges.Add("Last Name - " + cpDataOld.LastName + " --> " + cpDataNew.LastName);
                    }
                    if (cpDataOld.FirstName != cpDataNew.FirstName)
                    {
                        lstChanges.Add("First Name - " + cpDataOld.FirstName + " --> " + cpDataNew.FirstName);
                    }
                    if (cpDataOld.Gender != cpDataNew.Gender)
                    {
                        lstChanges.Add("Gender - " + cpDataOld.Gender + " --> " + cpDataNew.Gender);
                    }
                    // Both birth dates are converted and only their date parts are compared, so a
                    // difference in time of day alone records nothing.
                    DateTime old = DataConversion.ToDateTime(cpDataOld.DOB);
                    DateTime _new = DataConversion.ToDateTime(cpDataNew.DOB);
                    if (old.Date != _new.Date)
                    {
                        // A DateTime.MinValue date is shown as "None". For example, an unset old
                        // date and a new date of 5 March 1980 give "Date of Birth - None -->
                        // 1980-03-05".
                        string old_DOB = old.Date == DateTime.MinValue.Date ? "None" : old.Date.ToString("yyyy-MM-dd");
                        string new_DOB = _new.Date == DateTime.MinValue.Date ? "None" : _new.Date.ToString("yyyy-MM-dd");
                        if (old_DOB != new_DOB)
                        {
                            lstChanges.Add("Date of Birth - " + old_DOB + " --> " + new_DOB);
                        }
                    }
                    break;
                // Attending providers: names are recorded as old --> new, but Archive is recorded
                // with its new value only.
                case 3:
                    clsAttendingProviderData cpDataOld_1 = (clsAttendingProviderData)oldItem;
                    clsAttendingProviderData cpDataNew_1 = (clsAttendingProviderData)newItem;
                    if (cpDataOld_1.LastName != cpDataNew_1.LastName)
                    {
                        lstChanges.Add("Last Name - " + cpDataOld_1.LastName + " --> " + cpDataNew_1.LastName);
                    }
                    if (cpDataOld_1.FirstName != cpDataNew_1.FirstName)
                    {
                        lstChanges.Add("First Name - " + cpDataOld_1.FirstName + " --> " + cpDataNew_1.FirstName);
                    }
                    if (cpDataOld_1.Archive != cpDataNew_1.Archive)
                    {
                        lstChanges.Add("Archive - " + cpDataNew_1.Archive.ToString());
                    }
                    // The combo text is read before the IDs are compared, and it is the control's
                    // current display text rather than a lookup of the new ID. Empty trimmed text
                    // is shown as "None".
                    if (controls != null)
                    {
                        string newText = ((ComboBox)controls["cboAttendingProviderSpecialty"]).Text.Trim();
                        if (cpDataOld_1.SpecialtyID != cpDataNew_1.SpecialtyID)
                        {
                            lstChanges.Add("Specialty - " + (newText != "" ? newText : "None"));
                        }
                        newText = ((ComboBox)controls["cboAttendingProviderDefaultExam"]).Text.Trim();
                        if (cpDataOld_1.ExamTypeID != cpDataNew_1.ExamTypeID)
                        {
                            lstChanges.Add("Exam Type - " + (newText != "" ? newText : "None"));
                        }
                        newText = ((ComboBox)controls["cboAttendingProviderDefaultFeeSchedule"]).Text.Trim();
                        if (cpDataOld_1.FeeScheduleID != cpDataNew_1.FeeScheduleID)
                        {
                            lstChanges.Add("Fee Schedule - " + (newText != "" ? newText : "None"));
                        }
                    }
                    else
                    {
                        // Without the form's controls, an ID has no readable name here, so only
                        // the name of the changed field is recorded.
                        if (cpDataOld_1.SpecialtyID != cpDataNew_1.SpecialtyID)
                        {
                            lstChanges.Add("Specialty");
                        }
                        if (cpDataOld_1.ExamTypeID != cpDataNew_1.ExamTypeID)
                        {
                            lstChanges.Add("Exam Type");
                        }
                        if (cpDataOld_1.FeeScheduleID != cpDataNew_1.FeeScheduleID)
                        {
                            lstChanges.Add("Fee Schedule");
                        }
                    }
                    break;
                case 4:
                    // Requesting providers follow the attending-provider pattern, but only the
                    // specialty has a combo-supplied name.
                    clsProvidersRequestingData cpDataOld_2 = (clsProvidersRequestingData)oldItem;
                    clsProvidersRequestingData cpDataNew_2 = (clsProvidersRequestingData)newItem;
                    if (cpDataOld_2.LastName != cpDataNew_2.LastName)
                    {
                        lstChanges.Add("Last Name - " + cpDataOld_2.LastName + " --> " + cpDataNew_2.LastName);
                    }
                    if (cpDataOld_2.FirstName != cpDataNew_2.FirstName)
                    {
                        lstChanges.Add("First Name - " + cpDataOld_2.FirstName + " --> " + cpDataNew_2.FirstName);
                    }
                    if (cpDataOld_2.Archive != cpDataNew_2.Archive)
                    {
                        lstChanges.Add("Archive - " + cpDataNew_2.Archive.ToString());
                    }
                    if (controls != null)
                    {
                        string str = ((ComboBox)controls["cboRequestingProviderSpecialty"]).Text.Trim();
                        if (cpDataOld_2.SpecialtyID != cpDataNew_2.SpecialtyID)
                        {
                            lstChanges.Add("Specialty - " + (str != "" ? str : "None"));
                        }
                    }
                    else
                    {
                        if (cpDataOld_2.SpecialtyID != cpDataNew_2.SpecialtyID)
                        {
                            lstChanges.Add("Specialty");
                        }
                    }
                    break;
                case 5:
                    // Residents: only the names and the Archive flag are compared.
                    clsResidentsData cpDataOld_3 = (clsResidentsData)oldItem;
                    clsResidentsData cpDataNew_3 = (clsResidentsData)newItem;
                    if (cpDataOld_3.LastName != cpDataNew_3.LastName)
                    {
                        lstChanges.Add("Last Name - " + cpDataOld_3.LastName + " --> " + cpDataNew_3.LastName);
                    }
                    if (cpDataOld_3.FirstName != cpDataNew_3.FirstName)
                    {
                        lstChanges.Add("First Name - " + cpDataOld_3.FirstName + " --> " + cpDataNew_3.FirstName);
                    }
                    if (cpDataOld_3.Archive != cpDataNew_3.Archive)
                    {
                        lstChanges.Add("Archive - " + cpDataNew_3.Archive.ToString());
                    }
                    break;
                case 6:
                    // Risk elements: a changed description is recorded with its new text only.
                    clsRiskElementsData cpDataOld_4 = (clsRiskElementsData)oldItem;
                    clsRiskElementsData cpDataNew_4 = (clsRiskElementsData)newItem;
                    if (cpDataOld_4.RiskDescription != cpDataNew_4.RiskDescription)
                    {
                        lstChanges.Add("Risk Description - " + cpDataNew_4.RiskDescription);
                    }
                    if (controls != null)
                    {
                        // Unlike the other areas, this combo text is neither trimmed nor replaced
                        // with "None" when it is empty.
                        if (cpDataOld_4.RiskCategoryID != cpDataNew_4.RiskCategoryID)
                        {
                            lstChanges.Add("Risk Category - " + (((ComboBox)controls["cboRiskType"]).Text));
                        }
                        if (cpDataOld_4.RiskLevelID != cpDataNew_4.RiskLevelID)
                        {
                            lstChanges.Add("Risk Level - " + (((ComboBox)controls["cboRiskLevel"]).Text));
                        }
                    }
                    else
                    {
                        if (cpDataOld_4.RiskCategoryID != cpDataNew_4.RiskCategoryID)
                        {
                            lstChanges.Add("Risk Category");
                        }
                        if (cpDataOld_4.RiskLevelID != cpDataNew_4.RiskLevelID)
                        {
                            lstChanges.Add("Risk Level");
                        }
                    }
                    break;
                // Note macros: name, contents, point value, type and Archive are each compared
                // separately.
                case 8:
                    clsNoteMacrosData cpDataOld_5 = (clsNoteMacrosData)oldItem;
                    clsNoteMacrosData cpDataNew_5 = (clsNoteMacrosData)newItem;
                    if (cpDataOld_5.MacroName != cpDataNew_5.MacroName)
                    {
                        lstChanges.Add("Name - " + cpDataOld_5.MacroName + " --> " + cpDataNew_5.MacroName);
                    }
                    if (cpDataOld_5.MacroContents != cpDataNew_5.MacroContents)
                    {
                        // Long contents are cut to their first 50 characters plus "...". For
                        // example, an 80-character macro shows 50 characters followed by "...".
                        lstChanges.Add("Contents - " + (cpDataNew_5.MacroContents.Length <= 50 ? cpDataNew_5.MacroContents : cpDataNew_5.MacroContents.Substring(0, 50) + "..."));
                    }
                    if (cpDataOld_5.MacroPointValue != cpDataNew_5.MacroPointValue)
                    {
                        lstChanges.Add("Point Value - " + cpDataNew_5.MacroPointValue);
                    }
                    // Type IDs 1, 2 and 3 map to Issue, Recommendation and Other, and any other ID
                    // gives an empty label. An old ID of 1 and a new ID of 3 give "Type - Issue
                    // --> Other", while an old ID of 0 and a new ID of 2 give "Type -  -->
                    // Recommendation".
                    if (cpDataOld_5.MacroTypeID != cpDataNew_5.MacroTypeID)
                    {
                        string MacroType = "";
                        switch (cpDataOld_5.MacroTypeID)
                        {
                            case 1: MacroType = "Issue"; break;
                            case 2: MacroType = "Recommendation"; break;
                            case 3: MacroType = "Other"; break;
                        }
                        switch (cpDataNew_5.MacroTypeID)
                        {
                            case 1: MacroType = MacroType + " --> Issue"; break;
                            case 2: MacroType = MacroType + " --> Recommendation"; break;
                            case 3: MacroType = MacroType + " --> Other"; break;
                        }
                        lstChanges.Add("Type - " + MacroType);
                    }
                    if (cpDataOld_5.Archive != cpDataNew_5.Archive)
                    {
                        lstChanges.Add("Archive - " + cpDataNew_5.Archive.ToString());
                    }
                    break;
                case 9:
                    // Modifiers: only the description is compared, and it uses the same
                    // 50-character cut as macro contents.
                    clsModifiersData cpDataOld_6 = (clsModifiersData)oldItem;
                    clsModifiersData cpDataNew_6 = (clsModifiersData)newItem;
                    if (cpDataOld_6.Description != cpDataNew_6.Description)
                    {
                        lstChanges.Add("Description - " + (cpDataNew_6.Description.Length <= 50 ? cpDataNew_6.Description : cpDataNew_6.Description.Substring(0, 50) + "..."));
                    }
                    break;
                case 10:
                    clsSpecialtiesData cpDataOld_7 = (clsSpecialtiesData)oldItem;
                    clsSpecialtiesData cpDataNew_7 = (clsSpecialtiesData)newItem;
                    if (cpDataOld_7.Specialty != cpDataNew_7.Specialty)
                    {
                        lstChanges.Add("Specialty - " + cpDataOld_7.Specialty + " --> " + cpDataNew_7.Specialty);
                    }
                    break;
                case 11:
                    // Payors: the name is recorded as old --> new, and the default fee schedule is
                    // named from its combo when controls are given.
                    clsPayorsData cpDataOld_8 = (clsPayorsData)oldItem;
                    clsPayorsData cpDataNew_8 = (clsPayorsData)newItem;
                    if (cpDataOld_8.PayorName != cpDataNew_8.PayorName)
                    {
                        lstChanges.Add("Payor Name - " + cpDataOld_8.PayorName + " --> " + cpDataNew_8.PayorName);
                    }
                    if (controls != null)
                    {
                        string str = ((ComboBox)controls["cboDefaultFeeSchedulePayor"]).Text.Trim();
                        if (cpDataOld_8.DefaultFeeScheduleID != cpDataNew_8.DefaultFeeScheduleID)
                        {
                            lstChanges.Add("Fee Schedule - " + (str != "" ? str : "None"));
                        }
                    }
                    else
                    {
                        if (cpDataOld_8.DefaultFeeScheduleID != cpDataNew_8.DefaultFeeScheduleID)
                        {
                            lstChanges.Add("Fee Schedule");
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compares two fee lists position by position: element i of one list is checked only
        /// against element i of the other. The same entries in a different order therefore count as
        /// different. Eleven fields are compared with ==.
        /// </summary>
        private bool compareFeeLists(List<clsFeeSchedulesDataData> first, List<clsFeeSchedulesDataData> second)
        {
            bool areEquivalent = true;
            // Two references to the same list, including two nulls, are equal without further
            // checks.
            if (ReferenceEquals(first, second))
            {
                return true;
            }
            // Exactly one null list is never equal to a non-null one.
            if ((first == null) || (second == null))
            {
                return false;
            }
            // Lists of different lengths differ before any element is read.
            if (first.Count != second.Count)
            {
                return false;
            }
            for (int i = 0; i < first.Count; i++)
            {
                if (!(areEquivalent &&
                    ((first[i].FeescheduleID == second[i].FeescheduleID) &&
                    (first[i].Code == second[i].Code) &&
                    (first[i].NonFacilityFee == second[i].NonFacilityFee) &&
                    (first[i].MalpracticeRVU == second[i].MalpracticeRVU) &&
                    (first[i].NonFacilityPERVU == second[i].NonFacilityPERVU) &&
                    (first[i].WorkRVU == second[i].WorkRVU) &&
                    (first[i].NonFacilityTotalRVU == second[i].NonFacilityTotalRVU) &&
                    (first[i].Modifier == second[i].Modifier) &&
                    (first[i].FacilityFee == second[i].FacilityFee) &&
                    (first[i].FacilityPERVU == second[i].FacilityPERVU) &&
                    (first[i].FacilityTotalRVU == second[i].FacilityTotalRVU))))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resets the shared ID collections used by LogManagement and SaveMangementLog. Each import
        /// calls this at its start and in its finally block, so IDs from a failed or cancelled run
        /// are not saved by the next one.
        /// </summary>
        public static void ClearManagementLog()
        {
            primaryIDs = null;
            affectedIDs = null;
        }
        /// <summary>
        /// Rebinds a grid to a new table and keeps the row filter that was set on the previous
        /// source. Auto-sizing is turned off and the grid is disabled while it is rebound, so
        /// sizing runs once at the end instead of during the bind.
        /// </summary>
        private void SetGridSource(DataGridView grid, DataTable table)
        {
            grid.Enabled = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            bool hasFilter = false;
            string rowFilter = null;
            if (grid.DataSource != null)
            {
                // A source that is not a DataTable gives null here, so no filter is carried over
                // from it.
                DataTable dataTable = grid.DataSource as DataTable;
                if (dataTable != null && !string.IsNullOrEmpty(dataTable.DefaultView.RowFilter))
                {
                    hasFilter = true;
                    rowFilter = dataTable.DefaultView.RowFilter;
                }
            }
            grid.DataSource = table;
            if (grid.Columns.Contains("Data"))
            {
                grid.Columns["Data"].Visible = false;
            }
            if (hasFilter)
            {
                // The filter goes on the new table's DefaultView, because that view is what a grid
                // bound to the table shows.
                table.DefaultView.RowFilter = rowFilter;
            }
            grid.Enabled = true;
            grid.AutoResizeColumnHeadersHeight();
            // DisplayedCells sizes columns from the visible rows only, which avoids measuring
            // every row of a large table.
            grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            grid.AllowUserToResizeColumns = true;
        }
        /// <summary>
        /// Sets the list box's horizontal scroll extent to the pixel width of the widest macro
        /// name, measured in the list's font. When source is null, the list's own items are used,
        /// and each item must be a clsNoteMacrosData or the cast throws. The extent is reset to 0
        /// first so that it can shrink, and an empty source leaves it at 0.
        /// </summary>
        public void SetNoteMacroScrollBar(ListBox lbxNM, IEnumerable<clsNoteMacrosData> source = null)
        {
            int longestWidth = 0;
            lbxNM.HorizontalExtent = 0;

            if (source == null)
            {
                source = lbxNM.Items.Cast<clsNoteMacrosData>();
            }
            if (source != null)
            {
                foreach (clsNoteMacrosData item in source)
                {
                    // For example, if the names measure 180 and 240 pixels, the extent becomes
                    // 240.
                    var width = TextRenderer.MeasureText(item.MacroName, lbxNM.Font).Width;
                    if (width > longestWidth)
                    {
                        longestWidth = width;
                    }
                }
                lbxNM.HorizontalScrollbar = true;
                lbxNM.HorizontalExtent = longestWidth;
            }
        }
        /// <summary>
        /// Places the fee schedule columns in a fixed order starting with Code at 0. A column that
        /// is absent is skipped without error, and the rest keep their assigned indexes.
        /// </summary>
        private void SetFeeScheduleGridOrder(DataGridView grdFeeSchedule)
        {
            if (grdFeeSchedule.Columns.Contains("Code"))
            {
                grdFeeSchedule.Columns["Code"].DisplayIndex = 0;
            }
            if (grdFeeSchedule.Columns.Contains("FacilityFee"))
            {
                grdFeeSchedule.Columns["FacilityFee"].DisplayIndex = 1;
            }
            if (grdFeeSchedule.Columns.Contains("NonFacilityFee"))
            {
                grdFeeSchedule.Columns["NonFacilityFee"].DisplayIndex = 2;
            }
            if (grdFeeSchedule.Columns.Contains("WorkRVU"))
            {
                grdFeeSchedule.Columns["WorkRVU"].DisplayIndex = 3;
            }
            if (grdFeeSchedule.Columns.Contains("FacilityPERVU"))
            {
                grdFeeSchedule.Columns["FacilityPERVU"].DisplayIndex = 4;
            }
            if (grdFeeSchedule.Columns.Contains("FacilityTotalRVU"))
            {
                grdFeeSchedule.Columns["FacilityTotalRVU"].DisplayIndex = 5;
            }
            if (grdFeeSchedule.Columns.Contains("NonFacilityPERVU"))
            {
                grdFeeSchedule.Columns["NonFacilityPERVU"].DisplayIndex = 6;
            }
            if (grdFeeSchedule.Columns.Contains("NonFacilityTotalRVU"))
            {
                grdFeeSchedule.Columns["NonFacilityTotalRVU"].DisplayIndex = 7;
            }
            if (grdFeeSchedule.Columns.Contains("MalpracticeRVU"))
            {
                grdFeeSchedule.Columns["MalpracticeRVU"].DisplayIndex = 8;
            }
            if (grdFeeSchedule.Columns.Contains("Modifier"))
            {
                grdFeeSchedule.Columns["Modifier"].DisplayIndex = 9;
            }
        }
        /// <summary>
        /// Imports provided specialties into the current office. Office rows are keyed by
        /// SpecialtyNumber, and provided rows are split into new codes and codes whose name
        /// differs. Each differing name is confirmed through a Yes/No/All/Cancel dialog, while new
        /// codes are added without asking. Added rows are written first and updated rows second,
        /// each as one batch. The log is then saved as "Imported", and a completion or up-to-date
        /// dialog is shown. Specialties are reloaded only when something changed.
        /// </summary>
        public void ImportProvidedSpecialties()
        {
            cls_LoadingImage.ShowWorkingImage(false);
            ClearManagementLog();
            try
            {
                Specialties specialties = new Specialties();
                string OfficeID = MibemexVariables.GetData<string>("OfficeID");
                IEnumerable<clsSpecialtiesData> databaseSpecialties = specialties.GetSpecialties(OfficeID);
                // Lookups are case-sensitive. Provided keys are upper-cased, so an office number
                // stored in another case does not match and its provided entry is treated as new.
                var existingSpecialties = new Dictionary<string, clsSpecialtiesData>();
                foreach (var item in databaseSpecialties)
                {
                    // If two office rows share a number, the later row replaces the earlier one in
                    // the dictionary.
                    existingSpecialties[item.SpecialtyNumber] = item;
                }

                var providedSpecialties = new Dictionary<string, string>();
                var differentSpecialties = new Dictionary<string, string>();
                IEnumerable<Mibemex.DataAccess.Provided.Specialties.clsSpecialtiesData> lite = new Mibemex.DataAccess.Provided.Specialties.Specialties().GetSpecialties();
                foreach (var item in lite)
                {
                    // The provided row's SpecialtyID, upper-cased, is the code matched against
                    // office SpecialtyNumber values.
                    var key = item.SpecialtyID.ToUpper();

                    if (existingSpecialties.ContainsKey(key))
                    {
                        if (existingSpecialties[key].Specialty != item.Specialty)
                        {
                            differentSpecialties[key] = item.Specialty;
                        }
                    }
                    else
                    {
                        providedSpecialties[key] = item.Specialty;
                    }
                }

                // doToAll makes later differing entries update without a prompt. cancel stops both
                // prompting and updating for the remaining entries.
                bool doToAll = false;
                bool cancel = false;
                DialogResult dialogResult = DialogResult.None;
                int rowsAffectedCount = 0;

                var updatedSpecialties = new List<clsSpecialtiesData>();
                foreach (var item in differentSpecialties)
                {
                    if (!doToAll && !cancel)
                    {
                        var dialogInfo = new DialogInfo();
                        dialogInfo.DlgButtons = DialogButtons.YesNoAllCancel;
                        dialogInfo.DlgTitle = "Import Specialty";
                        dialogInfo.DlgReason = "Specialty Code \"" + item.Key + "\" Already Exists";
                        if (existingSpecialties.ContainsKey(item.Key))
                        {
                            dialogInfo.DlgMessage = "Would you like to change the existing Specialty from\n  \"" + existingSpecialties[item.Key].Specialty + "\"\nto\n  \"" + item.Value + "\"?";
                        }
                        else
                        {
                            dialogInfo.DlgMessage = "Would you like to change the existing Specialty to\n\"" + item.Value + "\"?";
                        }
                        dialogInfo.DlgType = DialogType.Information;
                        var dlg = new Mibemex.Dialog.frmError(dialogInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        // The working image is closed before the modal dialog opens and is shown
                        // again after the answer, so it does not cover the prompt.
                        dialogResult = dlg.ShowDialog(parentForm);

                        // Retry is handled as Yes and also sets doToAll, so every later differing
                        // entry is updated without asking.
                        if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.Retry)
                        {
                            rowsAffectedCount++;
                            if (existingSpecialties.ContainsKey(item.Key))
                            {
                                var existingItem = existingSpecialties[item.Key];
                                // The cached office object is changed in place and queued. Nothing
                                // is written until the batch update after the loop.
                                existingItem.Specialty = item.Value;
                                existingItem.SpecialtyNumber = item.Key;
                                updatedSpecialties.Add(existingItem);
                                cls_LoadingImage.ShowWorkingImage(false);
                                if (dialogResult == DialogResult.Retry)
                                {
                                    doToAll = true;
                                }
                                LogManagement(existingItem, "Specialty");
                            }
                        }
                        else if (dialogResult == DialogResult.No)
                        {
                            cls_LoadingImage.ShowWorkingImage(false);
                        }
                        else if (dialogResult == DialogResult.Abort)
                        {
                            // Abort skips this entry and all later differing entries. New
                            // specialties are still added and the log is still saved.
                            cls_LoadingImage.ShowWorkingImage(false);
                            cancel = true;
                        }
                        else if (dialogResult == DialogResult.Cancel)
                        {
                            // Cancel leaves at once, before any add, update or log save. The
                            // finally block still clears the log IDs and closes the working image.
                            return;
                        }
                    }
                    else if (doToAll && existingSpecialties.ContainsKey(item.Key))
                    {
                        {
                            // Reached only after an all-choice. It performs the same in-place
                            // update and logging as a Yes answer, without a prompt.
                            rowsAffectedCount++;
                            var existingItem = existingSpecialties[item.Key];
                            existingItem.Specialty = item.Value;
                            existingItem.SpecialtyNumber = item.Key;
                            updatedSpecialties.Add(existingItem);
                            cls_LoadingImage.ShowWorkingImage(false);
                            LogManagement(existingItem, "Specialty");
                        }
                    }
                }

                var addedSpecialties = new List<clsSpecialtiesData>();
                foreach (var item in providedSpecialties)
                {
                    rowsAffectedCount++;
                    var newRow = new clsSpecialtiesData();
                    newRow.OfficeID = OfficeID;
                    // New rows get a fresh GUID in "N" format, which is 32 hex digits without
                    // hyphens.
                    newRow.SpecialtyID = Guid.NewGuid().ToString("N");
                    newRow.Specialty = item.Value;
                    newRow.SpecialtyNumber = item.Key;
                    addedSpecialties.Add(newRow);
                    LogManagement(newRow, "Specialty");
                }

                // Empty batches are skipped, so no data-access call is made for them.
                if (addedSpecialties.Count > 0)
                {
                    specialties.AddSpecialties(addedSpecialties);
                }
                if (updatedSpecialties.Count > 0)
                {
                    specialties.UpdateSpecialties(updatedSpecialties, OfficeID);
                }
                // The log is saved even when no rows were added or updated.
                SaveMangementLog(SelectedUser, "Imported", "Specialty");
                if (rowsAffectedCount > 0)
                {
                    DialogInfo dlgInfo = new DialogInfo();
                    dlgInfo.DlgButtons = DialogButtons.OK;
                    // rowsAffectedCount counts accepted updates plus added rows. For example, 2
                    // accepted updates and 3 new codes give 5 and a plural title, while exactly 1
                    // gives the singular title.
                    if (rowsAffectedCount > 1)
                    {
                        dlgInfo.DlgTitle = "Importing Specialties";
                        dlgInfo.DlgReason = "Importing Specialties Completed.";
                    }
                    else
                    {
                        dlgInfo.DlgTitle = "Importing Specialty";
                        dlgInfo.DlgReason = "Importing Specialty Completed.";
                    }
                    dlgInfo.DlgType = DialogType.Information;
                    var frmInfo = new Mibemex.Dialog.frmError(dlgInfo);
                    cls_LoadingImage.CloseWorkingImage();
                    frmInfo.ShowDialog(parentForm);
                    LoadSpecialties();
                }
                else
                {
                    var dlgInfo = new DialogInfo();
                    dlgInfo.DlgButtons = DialogButtons.OK;
                    dlgInfo.DlgTitle = "Importing Specialties";
                    dlgInfo.DlgReason = "Specialties are up to date. No changes were made.";
                    dlgInfo.DlgType = DialogType.Information;
                    var frmInfo = new Mibemex.Dialog.frmError(dlgInfo);
                    cls_LoadingImage.CloseWorkingImage();
                    frmInfo.ShowDialog(parentForm);
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from data access, dialogs or the log, ends here and is
                // attached to the error dialog. Batches written before the failure remain written.
                DialogInfo dlgInfo = new DialogInfo();
                dlgInfo.DlgButtons = DialogButtons.OK;
                dlgInfo.DlgTitle = "Error Importing Specialties";
                dlgInfo.DlgReason = "The Specialties did not Import.";
                dlgInfo.DlgMessage = "Please check your read/write permissions or your network connection.";
                dlgInfo.DlgType = DialogType.Error;
                var frmError = new Mibemex.Dialog.frmError(dlgInfo);
                frmError.e = e;
                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(parentForm);
            }
            finally
            {
                ClearManagementLog();
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Imports provided modifiers using the same flow as specialties, but without prompting:
        /// every modifier whose description differs is updated. Descriptions are cut to the
        /// MaxLength of the txtModifierDescription text box, so that control must be registered in
        /// ht_Controls.
        /// </summary>
        public void ImportProvidedModifiers()
        {
            cls_LoadingImage.ShowWorkingImage(false);
            ClearManagementLog();
            try
            {
                // Cutting happens before the comparison. With a MaxLength of 50, a 64-character
                // provided description becomes its first 50 characters, and an office row that
                // already holds those 50 characters is not counted as different.
                int maxLength = ((TextBox)ht_Controls["txtModifierDescription"]).MaxLength;
                Modifiers modifiers = new Modifiers();
                string OfficeID = MibemexVariables.GetData<string>("OfficeID");
                IEnumerable<clsModifiersData> databaseModifiers = modifiers.GetModifiers(OfficeID);
                var existingModifiers = new Dictionary<string, clsModifiersData>();
                // A null result from the data layer is treated as an office with no modifiers, so
                // every provided modifier is added.
                if (databaseModifiers != null)
                {
                    foreach (var item in databaseModifiers)
                    {
                        existingModifiers[item.Modifier] = item;
                    }
                }

                var providedModifiers = new Dictionary<string, string>();
                var differentModifiers = new Dictionary<string, string>();
                IEnumerable<Mibemex.DataAccess.Provided.Modifiers.clsModifiersData> lite = new Mibemex.DataAccess.Provided.Modifiers.Modifiers().GetModifiers();
                foreach (var item in lite)
                {
                    // Provided codes are upper-cased, but office codes are keyed as stored, so
                    // matching is case-sensitive against the stored value.
                    var key = item.Modifier.ToUpper();
                    var desc = item.Description;
                    if (desc.Length > maxLength)
                    {
                        desc = desc.Substring(0, maxLength);
                    }
                    if (existingModifiers.ContainsKey(key))
                    {
                        if (existingModifiers[key].Description != desc)
                        {
                            differentModifiers[key] = desc;
                        }
                    }
                    else
                    {
                        providedModifiers[key] = desc;
                    }
                }

                int rowsAffectedCount = 0;
                var updatedModifiers = new List<clsModifiersData>();
                foreach (var item in differentModifiers)
                {
                    if (existingModifiers.ContainsKey(item.Key))
                    {
                        rowsAffectedCount++;
                        var existingItem = existingModifiers[item.Key];
                        existingItem.Modifier = item.Key;
                        existingItem.Description = item.Value;
                        updatedModifiers.Add(existingItem);
                        cls_LoadingImage.ShowWorkingImage(false);
                        LogManagement(existingItem, "Modifier");
                    }
                }

                var addedModifiers = new List<clsModifiersData>();
                foreach (var item in providedModifiers)
                {
                    rowsAffectedCount++;
                    var newRow = new clsModifiersData();
                    newRow.OfficeID = OfficeID;
                    // New modifiers get a fresh GUID in "N" format as their ID.
                    newRow.ModifierID = Guid.NewGuid().ToString("N");
                    newRow.Description = item.Value;
                    newRow.Modifier = item.Key;
                    addedModifiers.Add(newRow);
                    LogManagement(newRow, "Modifier");
                }

                if (addedModifiers.Count > 0)
                {
                    modifiers.AddModifiers(addedModifiers);
                }
                if (updatedModifiers.Count > 0)
                {
                    modifiers.UpdateModifiers(updatedModifiers, OfficeID);
                }
                SaveMangementLog(SelectedUser, "Imported", "Modifier");
                // The count includes both updated and added modifiers. A count of 1 selects the
                // singular dialog title, and a count of 0 gives the up-to-date message without
                // reloading.
                if (rowsAffectedCount > 0)
                {
                    DialogInfo dlgInfo = new DialogInfo();
                    dlgInfo.DlgButtons = DialogButtons.OK;
                    if (rowsAffectedCount > 1)
                    {
                        dlgInfo.DlgTitle = "Importing Modifiers";
                        dlgInfo.DlgReason = "Importing Modifiers Completed.";
                    }
                    else
                    {
                        dlgInfo.DlgTitle = "Importing Modifier";
                        dlgInfo.DlgReason = "Importing Modifier Completed.";
                    }
                    dlgInfo.DlgType = DialogType.Information;
                    var frmInfo = new Mibemex.Dialog.frmError(dlgInfo);
                    cls_LoadingImage.CloseWorkingImage();
                    frmInfo.ShowDialog(parentForm);
                    LoadModifiers();
                }
                else
                {
                    var dlgInfo = new DialogInfo();
                    dlgInfo.DlgButtons = DialogButtons.OK;
                    dlgInfo.DlgTitle = "Importing Modifiers";
                    dlgInfo.DlgReason = "Modifiers are up to date. No changes were made.";
                    dlgInfo.DlgType = DialogType.Information;
                    var frmInfo = new Mibemex.Dialog.frmError(dlgInfo);
                    cls_LoadingImage.CloseWorkingImage();
                    frmInfo.ShowDialog(parentForm);
                }
            }
            catch (Exception e)
            {
                // Any failure shows the error dialog with the exception attached. Rows already
                // written by an earlier batch call stay written.
                var dialogInfo = new DialogInfo();
                dialogInfo.DlgButtons = DialogButtons.OK;
                dialogInfo.DlgTitle = "Error Importing Modifiers";
                dialogInfo.DlgReason = "The Modifiers did not Import.";
                dialogInfo.DlgMessage = "Please check your read/write permissions or your network connection.";
                dialogInfo.DlgType = DialogType.Error;
                var dlg = new Mibemex.Dialog.frmError(dialogInfo);
                dlg.e = e;
                cls_LoadingImage.CloseWorkingImage();
                dlg.ShowDialog(parentForm);
            }
            finally
            {
                ClearManagementLog();
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Sets the Archive flag on every selected macro, writes each macro separately and logs
        /// each change. The selected objects are changed in place, so the list box items and the
        /// returned list refer to the same updated objects. getChanges replaces lstChanges on each
        /// pass through the loop. An exception partway through leaves earlier macros updated and
        /// the log unsaved.
        /// </summary>
        List<clsNoteMacrosData> SetNoteMacrosArchive(ListBox lbxMacros, bool isArchive)
        {
            List<clsNoteMacrosData> affectedMacros = new List<clsNoteMacrosData>();
            NoteMacros noteMacros = new NoteMacros();
            Mibemex.DataAccess.Office.Audit_Trail.AuditTrail audit_Trail = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail();

            foreach (clsNoteMacrosData macro in lbxMacros.SelectedItems)
            {
                // The clone keeps the values from before the change. Without it, old and new would
                // be the same object and getChanges would find no difference.
                clsNoteMacrosData originalMacro = macro.Clone();
                macro.Archive = isArchive;
                // Each macro gets a fresh empty table document, which the audit trail fills with
                // that macro's affected IDs before logging.
                XDocument doc = XDocument.Parse("<table />");
                audit_Trail.getAffectedIDs(macro, 8, ref doc);
                LogManagement(macro, "Note Macro", doc);
                getChanges(originalMacro, macro, 8);
                noteMacros.UpdateNoteMacro(macro);
                affectedMacros.Add(macro);
            }
            // The log is saved once for all selected macros, and it is saved even when nothing was
            // selected.
            SaveMangementLog(SelectedUser, "Edited", "Note Macro");
            return affectedMacros;
        }
    }
}
