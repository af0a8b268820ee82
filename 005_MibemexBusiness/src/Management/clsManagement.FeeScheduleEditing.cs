/*
 * Creates, lists, loads, edits and saves office fee schedules for a management form, with every
 * control fetched by name from ht_Controls. DownloadFeeSchedule builds a new schedule from a
 * downloaded or supplied DataTable and stores it. LoadFeeScheduleList fills the schedule combo
 * box. LoadFeeSchedule reads the combo's selected ID and puts that schedule's fee rows into the
 * shared xdoc_FeeSchedule list. LoadFeeScheduleGrid, UpdateFeeSchedule and SaveFeeSchedule all
 * work on that same list: the grid shows a slice of it chosen by the selected rubric tree node,
 * cell edits are written back into it, and saving replaces the stored rows with it.
 */
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Provided.CPT_Rubrics;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {

        #region Fee Schedule Chrome Download

        /// <summary>
        /// Downloads fees to the Feeschedule tables
        /// </summary>
        /// <param name="str_FeeScheduleName"></param>
        /// <param name="_CarrierID"></param>
        /// <param name="_CarrierName"></param>
        /// <param name="_Year"></param>
        /// <param name="month"></param>
        /// <param name="dt_Fees"></param>
        public clsFeeScheduleData DownloadFeeSchedule(string str_FeeScheduleName, string _CarrierID, string _CarrierName, int _Year, int month, DataTable dt_Fees = null)
        {
            // The provider fee source is only called when the caller passes no table; fsFS is the
            // office store the new schedule is written to.
            Mibemex.DataAccess.Provided.Fee_Schedule.FeeSchedule ps_Carrier_Fee_Schedule = new DataAccess.Provided.Fee_Schedule.FeeSchedule();
            FeeSchedules fsFS = new FeeSchedules();


            // Names are compared with string ==, so the match is exact and case-sensitive:
            // "Medicare" and "medicare" both pass. The Cast assumes the combo was bound by
            // LoadFeeScheduleList and throws if an item has another type.
            if (((ComboBox)ht_Controls["cboFeeSchedule"]).Items.Cast<clsFeeScheduleWithoutXMLData>().Where(o => o.FeeScheduleName == str_FeeScheduleName).Any())
            {
                // A duplicate name shows a dialog owned by parentForm and returns null, so nothing
                // is written or logged.
                frmError frm_Msg = new frmError(new DialogInfo() { DlgTitle = "Fee Schedule", DlgMessage = "[" + str_FeeScheduleName + "] already exists.", DlgReason = "Select a different Fee Schedule name.", DlgButtons = DialogButtons.OK, DlgType = DialogType.Information });
                frm_Msg.ShowDialog(parentForm);
                return null;
            }

            //Getting the Current Fees from online and then adding them to the Fee Schedule
            if (dt_Fees == null)
            {
                // The fees are fetched by carrier ID, year and month, and the returned table must
                // have the columns read in the loop below.
                dt_Fees = ps_Carrier_Fee_Schedule.DownloadFeeSchedule(_CarrierID, _Year, month);
            }

            clsFeeScheduleData newCloudFS = new clsFeeScheduleData();
            // The "N" format gives 32 hex digits with no hyphens, and this becomes the ValueMember
            // that the combo box later returns as SelectedValue.
            newCloudFS.FeeScheduleID = Guid.NewGuid().ToString("N");
            newCloudFS.FeeScheduleName = str_FeeScheduleName;
            // The schedule is stamped with the current office ID, the same key LoadFeeScheduleList
            // uses to query schedules, so it appears in that office's list.
            newCloudFS.OfficeID = MibemexVariables.GetData<string>("OfficeID");


            List<clsFeeSchedulesDataData> dataList = new List<clsFeeSchedulesDataData>();
            foreach (DataRow row in dt_Fees.Rows)
            {
                clsFeeSchedulesDataData dataFsData = new clsFeeSchedulesDataData()
                {
                    Code = row["Code"].ToString(),
                    FacilityFee = DataConversion.ToDouble(row["FacilityFee"].ToString()),
                    NonFacilityFee = DataConversion.ToDouble(row["NonFacilityFee"].ToString()),
                    WorkRVU = DataConversion.ToDouble(row["WorkRVU"].ToString()),
                    FacilityPERVU = DataConversion.ToDouble(row["FacilityPERVU"].ToString()),
                    FacilityTotalRVU = DataConversion.ToDouble(row["FacilityTotalRVU"].ToString()),
                    NonFacilityPERVU = DataConversion.ToDouble(row["NonFacilityPERVU"].ToString()),
                    NonFacilityTotalRVU = DataConversion.ToDouble(row["NonFacilityTotalRVU"].ToString()),
                    MalpracticeRVU = DataConversion.ToDouble(row["MalPracticeRVU"].ToString()),
                    Modifier = row["Modifier"].ToString()

                };
                dataList.Add(dataFsData);
            }
            newCloudFS.FeeScheduleData = dataList;

            // The schedule is stored before anything is logged, so a failure while storing skips
            // both log calls.
            fsFS.AddFeeSchedule(newCloudFS);

            // A new schedule has no previously affected IDs, so null is passed where
            // SaveFeeSchedule passes its audit document.
            LogManagement(newCloudFS, "Fee Schedule", null);
            SaveMangementLog(SelectedUser, "Imported", "Fee Schedule");
            // The returned object carries the generated FeeScheduleID and the full fee list.
            return newCloudFS;
        }
        #endregion

        #region Selection Changed

        /// <summary>
        /// Loads the selected fee schedule
        /// </summary>
        public clsFeeScheduleData LoadFeeSchedule()
        {

            ComboBox cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
            // "as string" gives null when nothing is selected or the value isn't a string. In that
            // case the method returns null and leaves xdoc_FeeSchedule as it was.
            if (!string.IsNullOrEmpty(cboFeeSchedule.SelectedValue as string))
            {
                FeeSchedules fsFeeSchedules = new FeeSchedules();
                // The selected value is the FeeScheduleID, because LoadFeeScheduleList sets it as
                // the ValueMember.
                clsFeeScheduleData fSchedToReturn = fsFeeSchedules.GetFeeSchedule(cboFeeSchedule.SelectedValue.ToString());

                // This list is shared state. The grid binds to its objects, and UpdateFeeSchedule
                // and SaveFeeSchedule read and write it, so it must be set before those run.
                xdoc_FeeSchedule = fSchedToReturn.FeeScheduleData;
                return fSchedToReturn;
            }
            return null;
        }


        /// <summary>
        /// Selects the combo item whose name matches exactly and sets the archive checkbox to that
        /// item's Archive flag. When no name matches, both the selection and the checkbox stay
        /// unchanged.
        /// </summary>
        public void SelectFeeSchedule(string _FeeScheduleName)
        {
            ComboBox _cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
            var selectedFeeSchedule = _cboFeeSchedule.Items.Cast<clsFeeScheduleWithoutXMLData>().Where(o => o.FeeScheduleName == _FeeScheduleName).FirstOrDefault();
            if (selectedFeeSchedule != null)
            {
                _cboFeeSchedule.SelectedItem = selectedFeeSchedule;
                CheckBox cbxArchiveFeeSchedule = (CheckBox)ht_Controls["cbxArchiveFeeSchedule"];
                cbxArchiveFeeSchedule.Checked = selectedFeeSchedule.Archive;
            }

        }

        /// <summary>
        /// Loads the fee schedule datagridview
        /// </summary>
        public void LoadFeeScheduleGrid()
        {
            // The grid's rows come from xdoc_FeeSchedule, filtered by the rubric whose RubricID
            // equals the integer value of the selected tree node's Tag.
            DataGridView grdFeeSchedule = (DataGridView)ht_Controls["grdFeeSchedule"];
            TreeView treeFeeSchedule = (TreeView)ht_Controls["treeFeeSchedule"];

            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("Code", typeof(String)));
            table.Columns.Add(new DataColumn("Facility Fee", typeof(string)));
            table.Columns.Add(new DataColumn("NonFacility Fee", typeof(string)));
            table.Columns.Add(new DataColumn("Work RVU", typeof(string)));
            table.Columns.Add(new DataColumn("Facility Total RVU", typeof(string)));
            table.Columns.Add(new DataColumn("Facility PE RVU", typeof(string)));
            table.Columns.Add(new DataColumn("NonFacility Total RVU", typeof(string)));
            table.Columns.Add(new DataColumn("NonFacility PE RVU", typeof(string)));
            table.Columns.Add(new DataColumn("Malpractice RVU", typeof(string)));
            table.Columns.Add(new DataColumn("Modifier RVU", typeof(string)));
            table.Columns.Add(new DataColumn("FeeScheduleRowID", typeof(string)));

            // Maps each column's DisplayIndex to its name so the user's column arrangement can be
            // put back after the DataSource is replaced below; for example, {0: "Code", 1:
            // "Modifier"}.
            Dictionary<int, string> holdOrder = null;
            if (hasSetFeeGridOrder)
            {
                holdOrder = new Dictionary<int, string>();
                foreach (DataGridViewColumn col in grdFeeSchedule.Columns)
                {
                    holdOrder[col.DisplayIndex] = col.Name;
                }
            }

            // With no tree node selected, the grid is bound to an empty list instead.
            if (treeFeeSchedule.SelectedNode != null)
            {
                // When no schedule has been loaded, only the header height is adjusted and the
                // method returns early. The grid keeps its old source, and the ordering and header
                // setup below are skipped.
                if (xdoc_FeeSchedule == null)
                {
                    grdFeeSchedule.AutoResizeColumnHeadersHeight();
                    return;
                }

                TreeNode node_Selected = treeFeeSchedule.SelectedNode;
                // First throws if RubricsData has no rubric with the node's ID.
                clsCPTRubricsData rubricData = RubricsData.Where(o => o.RubricID == DataConversion.ToInteger(node_Selected.Tag)).First();

                List<clsFeeSchedulesDataData> fsToShow = new List<clsFeeSchedulesDataData>();
                SortableBindingList<clsFeeSchedulesDataData> bindFeeList;

                // "All CPT Codes" shows every entry that lands in a bucket. && binds tighter than
                // ||, so the second test reads (0..99200) or (above 99499). Only codes that
                // convert to -1 or less reach the suffix switch, and any of those whose last
                // letter isn't F, T, A, M or U is left out of the grid.
                if (rubricData.Description == "All CPT Codes")
                {
                    List<clsFeeSchedulesDataData> fsCPT = new List<clsFeeSchedulesDataData>();
                    List<clsFeeSchedulesDataData> fsNonCPT = new List<clsFeeSchedulesDataData>();
                    List<clsFeeSchedulesDataData> fsCPTF = new List<clsFeeSchedulesDataData>();
                    List<clsFeeSchedulesDataData> fsCPTT = new List<clsFeeSchedulesDataData>();
                    List<clsFeeSchedulesDataData> fsCPTA = new List<clsFeeSchedulesDataData>();
                    List<clsFeeSchedulesDataData> fsCPT_Surgery = new List<clsFeeSchedulesDataData>();

                    foreach (clsFeeSchedulesDataData d in xdoc_FeeSchedule)
                    {
                        int iCode = DataConversion.ToInteger(d.Code);
                        // For example, 99213 goes to fsCPT, "00100" converts to 100 and goes to
                        // fsNonCPT, and 99500 also goes to fsNonCPT.
                        if (iCode >= 99201 && iCode <= 99499)
                        {
                            fsCPT.Add(d);
                        }
                        else if (iCode > -1 && iCode < 99201 || iCode > 99499)
                        {
                            fsNonCPT.Add(d);
                        }
                        else
                        {
                            switch (d.Code[d.Code.Length - 1])
                            {
                                case 'F':
                                    fsCPTF.Add(d);
                                    break;
                                case 'T':
                                    fsCPTT.Add(d);
                                    break;
                                case 'A':
                                    fsCPTA.Add(d);
                                    break;
                                case 'M':
                                case 'U':
                                    fsCPT_Surgery.Add(d);
                                    break;
                            }
                        }

                    }

                    // The bucket order doesn't survive, because the sort by Code further down
                    // decides the final row order. The buckets only decide which entries are
                    // shown.
                    fsToShow.AddRange(fsCPT);
                    fsToShow.AddRange(fsNonCPT);
                    fsToShow.AddRange(fsCPTF);
                    fsToShow.AddRange(fsCPTT);
                    fsToShow.AddRange(fsCPTA);
                    fsToShow.AddRange(fsCPT_Surgery);
                }
                else if (rubricData.Description == "Evaluation and Management")
                {
                    List<clsFeeSchedulesDataData> fs = new List<clsFeeSchedulesDataData>();
                    foreach (clsFeeSchedulesDataData d in xdoc_FeeSchedule)
                    {
                        int iLowRange = DataConversion.ToInteger(rubricData.LowRange);
                        int iHiRange = DataConversion.ToInteger(rubricData.HiRange);
                        int iCode = DataConversion.ToInteger(d.Code);


                        if ((iCode >= iLowRange && iCode <= iHiRange) || (iCode >= 98000 && iCode <= 98016))
                        {

                            fs.Add(d);
                        }

                    }
                    fsToShow.AddRange(fs);

                }
                else if (rubricData.LowRange.Contains("T"))
                {
                    int iLowRange = DataConversion.ToInteger(rubricData.LowRange.Substring(0, 4));
                    int iHiRange = DataConversion.ToInteger(rubricData.HiRange.Substring(0, 4));

                    List<clsFeeSchedulesDataData> fs = new List<clsFeeSchedulesDataData>();
                    foreach (clsFeeSchedulesDataData d in xdoc_FeeSchedule)
                    {
                        int iCode = DataConversion.ToInteger(Numeric.Replace(d.Code, ""));
                        if (d.Code.Contains("T") && iCode >= iLowRange && iCode <= iHiRange)
                        {
                            fs.Add(d);
                        }

                    }
                    fsToShow.AddRange(fs);

                }
                else if (rubricData.LowRange.Contains("F"))
                {
                    int iLowRange = DataConversion.ToInteger(rubricData.LowRange.Substring(0, 4));
                    int iHiRange = DataConversion.ToInteger(rubricData.HiRange.Substring(0, 4));
                    List<clsFeeSchedulesDataData> fs = new List<clsFeeSchedulesDataData>();
                    foreach (clsFeeSchedulesDataData d in xdoc_FeeSchedule)
                    {
                        int iCode = DataConversion.ToInteger(Numeric.Replace(d.Code, ""));
                        if (d.Code.Contains("F") && iCode >= iLowRange && iCode <= iHiRange)
                        {
                            fs.Add(d);
                        }

                    }
                    fsToShow.AddRange(fs);

                }
                else if (!char.IsDigit(rubricData.LowRange[0]))
                {
                    List<clsFeeSchedulesDataData> fs = new List<clsFeeSchedulesDataData>();
                    foreach (clsFeeSchedulesDataData d in xdoc_FeeSchedule)
                    {

                        //Checking for non numeric codes or non CPT codes
                        if (!char.IsDigit(d.Code[0]))
                        {
                            fs.Add(d);
                        }
                    }
                    fsToShow.AddRange(fs);

                }
                else
                {
                    // The plain inclusive numeric range. For example, a rubric of 10000–69999
                    // includes "27447" and excludes "70010".
                    List<clsFeeSchedulesDataData> fs = new List<clsFeeSchedulesDataData>();
                    foreach (clsFeeSchedulesDataData d in xdoc_FeeSchedule)
                    {

                        int iLowRange = DataConversion.ToInteger(rubricData.LowRange);
                        int iHiRange = DataConversion.ToInteger(rubricData.HiRange);
                        int iCode = DataConversion.ToInteger(d.Code);

                        //else checking for range of codes
                        if (iCode >= iLowRange && iCode <= iHiRange)
                        {
                            fs.Add(d);
                        }

                    }
                    fsToShow.AddRange(fs);
                }

                // Sorting is by Code as a string, not as a number, so "100" comes before "99".
                // ToList creates a new list that holds the same objects as xdoc_FeeSchedule. Edits
                // to existing rows reach the shared list, but rows added or removed in the grid
                // change only this binding list.
                bindFeeList = new SortableBindingList<clsFeeSchedulesDataData>(fsToShow.OrderBy(o => o.Code).ToList());
                bindFeeList.AllowNew = true;
                bindFeeList.AllowRemove = true;

                // EndEdit commits any cell that is still being edited before the data source is
                // swapped.
                grdFeeSchedule.EndEdit();
                grdFeeSchedule.DataSource = bindFeeList;
            }
            else
            {
                //Clear the fee schedule
                SortableBindingList<clsFeeSchedulesDataData> bindFeeList = new SortableBindingList<clsFeeSchedulesDataData>();
                // AllowNew is false so the empty grid shows no blank row for typing when no rubric
                // is selected.
                bindFeeList.AllowNew = false;

                grdFeeSchedule.EndEdit();
                grdFeeSchedule.DataSource = bindFeeList;
            }

            // Switching to ColumnHeader and then back to None sizes the columns to their headers
            // once and then stops any automatic resizing.
            grdFeeSchedule.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            grdFeeSchedule.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            grdFeeSchedule.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

            grdFeeSchedule.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;

            // Header height is fitted after the header sizing mode allows resizing.
            grdFeeSchedule.AutoResizeColumnHeadersHeight();

            //Fit text into columns
            grdFeeSchedule.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

            //Only can change width
            grdFeeSchedule.AllowUserToResizeColumns = true;

            //Only can change height by dragging down on a single row
            grdFeeSchedule.AllowUserToResizeRows = true;

            // Setting grid order to the one selected by user before refreshing values
            if (hasSetFeeGridOrder && holdOrder != null)
            {
                // Saved positions are applied in ascending index order, because each DisplayIndex
                // assignment shifts the other columns. A saved column that no longer exists is
                // skipped.
                int maxCols = grdFeeSchedule.Columns.Count;
                foreach (var kvp in holdOrder.OrderBy(kvp => kvp.Key))
                {
                    if (grdFeeSchedule.Columns.Contains(kvp.Value))
                    {
                        if (kvp.Key > -1 && kvp.Key < maxCols) // If key value (display index) is same as no. of columns, it throws an error
                        {
                            grdFeeSchedule.Columns[kvp.Value].DisplayIndex = kvp.Key;
                        }
                    }
                }
            }
            else
            {
                // On the first load the default order is applied and the flag is set, so every
                // later reload keeps the order the user arranged.
                SetFeeScheduleGridOrder(grdFeeSchedule);
                hasSetFeeGridOrder = true;
            }

            // Setting max input length for code
            if (grdFeeSchedule.Columns.Contains("Code"))
            {
                ((DataGridViewTextBoxColumn)grdFeeSchedule.Columns["Code"]).MaxInputLength = 255;
            }

            // Each check below covers the case where the bound type doesn't produce that column.
            // These lines only replace property-name headers with readable text.
            if (grdFeeSchedule.Columns.Contains("FacilityFee"))
            {
                grdFeeSchedule.Columns["FacilityFee"].HeaderText = "Facility Fee";
            }
            if (grdFeeSchedule.Columns.Contains("NonFacilityFee"))
            {
                grdFeeSchedule.Columns["NonFacilityFee"].HeaderText = "Non Facility Fee";
            }
            if (grdFeeSchedule.Columns.Contains("WorkRVU"))
            {
                grdFeeSchedule.Columns["WorkRVU"].HeaderText = "Work RVU";
            }
            if (grdFeeSchedule.Columns.Contains("FacilityPERVU"))
            {
                grdFeeSchedule.Columns["FacilityPERVU"].HeaderText = "Facility PE RVU";
            }
            if (grdFeeSchedule.Columns.Contains("FacilityTotalRVU"))
            {
                grdFeeSchedule.Columns["FacilityTotalRVU"].HeaderText = "Facility Total RVU";
            }
            if (grdFeeSchedule.Columns.Contains("NonFacilityPERVU"))
            {
                grdFeeSchedule.Columns["NonFacilityPERVU"].HeaderText = "Non Facility PE RVU";
            }
            if (grdFeeSchedule.Columns.Contains("NonFacilityTotalRVU"))
            {
                grdFeeSchedule.Columns["NonFacilityTotalRVU"].HeaderText = "Non Facility Total RVU";
            }
            if (grdFeeSchedule.Columns.Contains("MalpracticeRVU"))
            {
                grdFeeSchedule.Columns["MalpracticeRVU"].HeaderText = "Malpractice RVU";
            }
            if (grdFeeSchedule.Columns.Contains("Modifier"))
            {
                // A cleared Modifier cell writes "" back to the bound object instead of null. This
                // keeps it usable for the Modifier string match in UpdateFeeSchedule.
                grdFeeSchedule.Columns["Modifier"].DefaultCellStyle.DataSourceNullValue = "";
            }

            //Hide unnecessary columns
            if (grdFeeSchedule.Columns.Contains("IsNew"))
            {
                // Hidden columns stay in the grid. UpdateFeeSchedule still reads the hidden
                // FeescheduleID cell to find the matching entry.
                grdFeeSchedule.Columns["IsNew"].Visible = false;
            }
            if (grdFeeSchedule.Columns.Contains("Data"))
            {
                grdFeeSchedule.Columns["Data"].Visible = false;
            }
            if (grdFeeSchedule.Columns.Contains("FeescheduleID"))
            {
                grdFeeSchedule.Columns["FeescheduleID"].Visible = false;
            }
        }

        /// <summary>
        /// Lists the office's schedules without their fee rows, sorted by name. The out parameter
        /// returns the same sequence that is bound to the combo, or an empty one when the store
        /// returns null, in which case the combo is cleared.
        /// </summary>
        public void LoadFeeScheduleList(out IEnumerable<clsFeeScheduleWithoutXMLData> fsList)
        {
            ComboBox cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
            FeeSchedules cloudFS = new FeeSchedules();

            IEnumerable<clsFeeScheduleWithoutXMLData> fsData = cloudFS.GetFeeSchedulesWithoutXML(MibemexVariables.GetData<string>("OfficeID"));
            // Sorting is skipped for an empty sequence, where it would make no difference.
            if (fsData != null && fsData.Any())
            {
                fsData = fsData.OrderBy(l => l.FeeScheduleName);
            }

            // ValueMember and DisplayMember are set before DataSource, so SelectedValue gives the
            // FeeScheduleID that LoadFeeSchedule and SaveFeeSchedule read.
            cboFeeSchedule.ValueMember = "FeeScheduleID";
            cboFeeSchedule.DisplayMember = "FeeScheduleName";
            if (fsData != null)
            {
                fsList = fsData;
                cboFeeSchedule.DataSource = fsData.ToList();
            }
            else
            {
                fsList = new List<clsFeeScheduleWithoutXMLData>().AsEnumerable();
                cboFeeSchedule.DataSource = null;
            }
        }
        #endregion

        /// <summary>
        /// Updates the matching fee schedule entry and the grid cell on any update.
        /// </summary>
        /// <param name="_GridRowIndex"></param>
        /// <param name="_ColumnName"></param>
        public void UpdateFeeSchedule(int _GridRowIndex, string _ColumnName)
        {
            // _ColumnName must be both a grid column name and a property name of
            // clsFeeSchedulesDataData. GetProperty is case-sensitive and returns null for an
            // unknown name, and the SetValue calls below would then throw.
            DataGridView grdFeeSchedule = (DataGridView)ht_Controls["grdFeeSchedule"];
            DataGridViewRow row_FeeSchedule = grdFeeSchedule.Rows[_GridRowIndex];

            //Get the matching entry from the fee schedule
            clsFeeSchedulesDataData sv_FS = xdoc_FeeSchedule.Where(o => o.FeescheduleID == row_FeeSchedule.Cells["FeescheduleID"].Value.ToString() && o.Code == row_FeeSchedule.Cells["Code"].Value.ToString() && o.Modifier == row_FeeSchedule.Cells["Modifier"].Value.ToString()).First();
            // The entry is found by exact match of FeescheduleID, Code and Modifier from the row's
            // cells. First throws when nothing matches, and a null cell value throws on ToString.
            PropertyInfo propSvFs = sv_FS.GetType().GetProperty(_ColumnName);

            // When NegativeFilter's match reports more than one group, the cell is rewritten as
            // "-" followed by the first captured group. This runs before the stripping below,
            // which then sees the rewritten text.
            if(NegativeFilter.Match(row_FeeSchedule.Cells[_ColumnName].Value.ToString()).Groups.Count> 1 ){
                row_FeeSchedule.Cells[_ColumnName].Value = "-" + NegativeFilter.Match(row_FeeSchedule.Cells[_ColumnName].Value.ToString()).Groups[1];
            }

            if (_ColumnName != "Modifier")
            {
                // For example, if CurrencyFilter removes "$", then "$12.50" becomes "12.50".
                // Double properties get the converted number and string properties get the
                // stripped text. The cell is rewritten with the same stripped text, so the grid
                // and the list agree.
                string str_Stripped = CurrencyFilter.Replace(row_FeeSchedule.Cells[_ColumnName].Value.ToString(), "");
                propSvFs.SetValue(sv_FS, propSvFs.PropertyType == typeof(double) ? (object)DataConversion.ToDouble(str_Stripped) : str_Stripped, null);

                row_FeeSchedule.Cells[_ColumnName].Value = CurrencyFilter.Replace(row_FeeSchedule.Cells[_ColumnName].Value.ToString(), "");
            }
            else
            {
                // Modifier is upper-cased in both the entry and the cell. This keeps them
                // identical for the exact Modifier match on the next edit.
                propSvFs.SetValue(sv_FS, (row_FeeSchedule.Cells[_ColumnName].Value.ToString()).ToUpper(), null);

                row_FeeSchedule.Cells[_ColumnName].Value = row_FeeSchedule.Cells[_ColumnName].Value.ToString().ToUpper();
            }


        } 

        /// <summary>
        /// Saves the fee schedule
        /// </summary>
        public clsFeeScheduleData SaveFeeSchedule()
        {

            ComboBox cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
            // ?. makes an empty selection give null, and the method then returns null without
            // saving.
            string str_FeeScheduleID = cboFeeSchedule.SelectedValue?.ToString();
            if (!string.IsNullOrEmpty(str_FeeScheduleID))
            {
                FeeSchedules fsFeeSchedule = new FeeSchedules();
                // The stored schedule is reloaded and its fee rows are replaced with the in-memory
                // list. Only entries in xdoc_FeeSchedule are saved.
                clsFeeScheduleData fsWithoutXml = fsFeeSchedule.GetFeeSchedule(str_FeeScheduleID);
                fsWithoutXml.FeeScheduleData = xdoc_FeeSchedule;

                CheckBox cbxArchiveFeeSchedule = (CheckBox)ht_Controls["cbxArchiveFeeSchedule"];
                bool archive = cbxArchiveFeeSchedule.Checked;
                // The change is detected before Archive is overwritten; afterwards the stored and
                // new values would always look equal.
                bool hasArchivedFSChanged = archive != fsWithoutXml.Archive;
                fsWithoutXml.Archive = archive;

                try
                {
                    Mibemex.DataAccess.Office.Audit_Trail.AuditTrail at = new DataAccess.Office.Audit_Trail.AuditTrail();
                    // getAffectedIDs fills the empty <table /> document through ref for this
                    // schedule ID, and the result goes to LogManagement.
                    XDocument htAffectedIDs = XDocument.Parse("<table />");
                    at.getAffectedIDs(fsWithoutXml.FeeScheduleID, 7, ref htAffectedIDs);
                    LogManagement(fsWithoutXml, "Fee Schedule", htAffectedIDs);


                    #region FeeSchedule Audit Log Data

                    // A fresh copy from the store is the baseline. When compareFeeLists returns
                    // false, the lists differ, and hasFeeChanged is passed on to
                    // UpdateFeeSchedule.
                    clsFeeScheduleData fsOriginal = fsFeeSchedule.GetFeeSchedule(fsWithoutXml.FeeScheduleID);
                    // lstChanges is a shared field that is reset on every save. An archive toggle
                    // adds, for example, "Archive - True", because a bool concatenates as True or
                    // False.
                    lstChanges = new List<string>();
                    bool hasFeeChanged = false;
                    if (!compareFeeLists(fsOriginal.FeeScheduleData, fsWithoutXml.FeeScheduleData))
                    {
                        hasFeeChanged = true;
                        lstChanges.Add("Fee Schedule Data");
                    }
                    if (hasArchivedFSChanged)
                    {
                        lstChanges.Add("Archive - " + archive);
                    }

                    // Storing happens inside the try, so a store failure is reported by the dialog
                    // below instead of escaping.
                    fsFeeSchedule.UpdateFeeSchedule(fsWithoutXml, hasFeeChanged);

                    #endregion

                    SaveMangementLog(SelectedUser, "Edited", "Fee Schedule");

                }
                catch (Exception e)
                {
                    // Since refreshing data on error, need to set null
                    primaryIDs = null;
                    // These fields are cleared together with primaryIDs, as noted above.
                    affectedIDs = null;

                    DialogInfo diInfo = new DialogInfo();
                    diInfo.DlgTitle = "Fee Schedule";
                    diInfo.DlgMessage = "Editing the Fee Schedule failed.";
                    // The message text of the exception and of its inner exception is searched for
                    // a primary-key violation. That case gets the duplicate-rows reason; every
                    // other failure gets the permissions/network reason.
                    if (e.Message.Contains("Violation of PRIMARY KEY constraint") || (e.InnerException != null && e.InnerException.Message.Contains("Violation of PRIMARY KEY constraint")))
                    {
                        diInfo.DlgReason = "The Fee Schedule contains duplicate rows.";
                    }
                    else
                    {
                        diInfo.DlgReason = "Please check your read/write permissions or your network connection.";
                    }
                    diInfo.DlgButtons = DialogButtons.OK;
                    diInfo.DlgType = DialogType.Information;

                    // The dialog receives the exception through its e property. Returning null
                    // tells the caller that nothing was saved.
                    frmError frm_Error = new frmError(diInfo) { e = e };
                    frm_Error.ShowDialog(parentForm);
                    return null;
                }
                // The returned object holds the saved fee rows and Archive flag.
                return fsWithoutXml;

            }
            return null;
        }
    }
}
