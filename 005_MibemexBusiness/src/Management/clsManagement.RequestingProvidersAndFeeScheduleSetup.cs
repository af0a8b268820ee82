/*
 * Runs the requesting-provider editor and the fee-schedule screens of clsManagement, reading each
 * form control by name from the shared ht_Controls lookup. On the provider side, the grid
 * selection is copied into the edit fields, or the fields are locked for a multi-row selection,
 * and a delete records the affected IDs before logging. On the fee side, the CPT rubric tree is
 * built once and cached in RubricsData, with a made-up HCPCS root added, and AddFeeScheduleNodes
 * fills in the lower levels recursively. Creating and renaming a schedule first check the name
 * against the items in the schedule combo. Delete and rename collect audit IDs before the data
 * changes, then call LogManagement and SaveMangementLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;

using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Specialties;

using Mibemex.DataAccess.Provided.CPT_Rubrics;
using Mibemex.DataAccess.Provided.Fee_Schedule;
using Mibemex.DataAccess.Provided.Procedures;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {
        #region requesting provider control loader
        /// <summary>
        /// Copies the grid selection into the edit fields in one of three ways. With exactly one
        /// selected row, the fields show that row and can be edited. With several rows, the fields
        /// are blanked and disabled, and the specialty combo shows a doNotUpdateText placeholder at
        /// index 0. The archive box turns indeterminate. With no selection,
        /// ClearRequestingProviderData resets the fields.
        /// </summary>
        public void LoadRequestingProviderData()
        {
            // get the providers requesting datagrid
            DataGridView grdRequestingProviders = (DataGridView)ht_Controls["grdRequestingProviders"];

            // Counts only selected rows; this count alone decides which of the three branches
            // runs.
            int intSelRows = grdRequestingProviders.Rows.GetRowCount(DataGridViewElementStates.Selected);

            if (intSelRows > 0)
            {
                DataGridViewRow RequestingProviderRow = grdRequestingProviders.SelectedRows[0];

                TextBox txtRequestingProviderID = (TextBox)ht_Controls["txtRequestingProviderID"];
                TextBox txtRequestingProviderFirstName = (TextBox)ht_Controls["txtRequestingProviderFirstName"];
                TextBox txtRequestingProviderLastName = (TextBox)ht_Controls["txtRequestingProviderLastName"];
                ComboBox cboRequestingProviderSpecialty = (ComboBox)ht_Controls["cboRequestingProviderSpecialty"];
                CheckBox cbxRequestingProviderArchive = (CheckBox)ht_Controls["cbxRequestingProviderArchive"];

                // Multi-select branch: the ID and name boxes are emptied and disabled, so there
                // are no per-row values to show.
                if (intSelRows > 1)
                {
                    // multiple rows selected, let the user overwrite the data
                    // clear out and lock the data fields

                    txtRequestingProviderID.Text = "";
                    txtRequestingProviderID.Enabled = false;
                    txtRequestingProviderFirstName.Text = "";
                    txtRequestingProviderFirstName.Enabled = false;
                    txtRequestingProviderLastName.Text = "";
                    txtRequestingProviderLastName.Enabled = false;
                    // Plain DropDown style is used here; the single-row branch sets DropDownList
                    // back again.
                    cboRequestingProviderSpecialty.DropDownStyle = ComboBoxStyle.DropDown;
                    List<clsSpecialtiesData> Specialties = (List<clsSpecialtiesData>)cboRequestingProviderSpecialty.DataSource;
                    if (Specialties != null)
                    {
                        // The placeholder is inserted only when it is missing, so loading a
                        // multi-selection again does not stack copies at the top of the list.
                        if (!Specialties.Where(o => o.Specialty == this.doNotUpdateText).Any())
                        {
                            clsSpecialtiesData doNotUpdateSpecialty = new clsSpecialtiesData();
                            doNotUpdateSpecialty.SpecialtyID = "";
                            doNotUpdateSpecialty.Specialty = this.doNotUpdateText;
                            doNotUpdateSpecialty.SpecialtyNumber = "";
                            // The bound List<T> is changed in place and raises no change events.
                            // Setting DataSource again and refreshing the CurrencyManager is what
                            // makes the combo show the new first item.
                            Specialties.Insert(0, doNotUpdateSpecialty);
                            cboRequestingProviderSpecialty.DataSource = Specialties;
                            (cboRequestingProviderSpecialty.BindingContext[Specialties] as CurrencyManager).Refresh();
                        }
                        // Selects the placeholder at index 0, whether it was just inserted or was
                        // already there.
                        if (cboRequestingProviderSpecialty.SelectedIndex != 0)
                            cboRequestingProviderSpecialty.SelectedIndex = 0;
                    }
                    cbxRequestingProviderArchive.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    // one row selected, let the user edit the data
                    txtRequestingProviderID.Text = RequestingProviderRow.Cells["Provider ID"].Value.ToString();
                    txtRequestingProviderID.Enabled =true;
                    txtRequestingProviderFirstName.Text = RequestingProviderRow.Cells["First Name"].Value.ToString();
                    txtRequestingProviderFirstName.Enabled =true;
                    txtRequestingProviderLastName.Text = RequestingProviderRow.Cells["Last Name"].Value.ToString();
                    txtRequestingProviderLastName.Enabled =true;
                    // Selects the first specialty whose Specialty text equals the row's Specialty
                    // cell, or null when nothing matches. For example, a cell value found in no
                    // item leaves the combo with no selection.
                    cboRequestingProviderSpecialty.SelectedItem = cboRequestingProviderSpecialty.Items.Cast<clsSpecialtiesData>()
                                                                                   .Where(o => o.Specialty == RequestingProviderRow.Cells["Specialty"].Value.ToString())
                                                                                   .Any() ? cboRequestingProviderSpecialty.Items.Cast<clsSpecialtiesData>()
                                                                                                          .Where(o => o.Specialty == RequestingProviderRow.Cells["Specialty"].Value.ToString())
                                                                                                          .First() : null;
                    cboRequestingProviderSpecialty.DropDownStyle = ComboBoxStyle.DropDownList;
                    // Leaving multi-select mode removes the placeholder, so only real specialties
                    // stay listed while one provider is edited.
                    List<clsSpecialtiesData> Specialties = (List<clsSpecialtiesData>)cboRequestingProviderSpecialty.DataSource;
                    if (Specialties != null)
                    {
                        clsSpecialtiesData doNotUpdateSpecialty = Specialties.Where(o => o.Specialty == this.doNotUpdateText).FirstOrDefault();
                        // Only a placeholder that is present is removed and rebound; if it is
                        // absent, the list is left as it is.
                        if (doNotUpdateSpecialty != (clsSpecialtiesData)null)
                        {
                            Specialties.Remove(doNotUpdateSpecialty);
                            cboRequestingProviderSpecialty.DataSource = Specialties;
                            (cboRequestingProviderSpecialty.BindingContext[Specialties] as CurrencyManager).Refresh();
                        }
                    }
                    // The archive flag sets both CheckState and Checked, so the indeterminate
                    // state left by a multi-select load is replaced.
                    Boolean Archive = DataConversion.ToBoolean(RequestingProviderRow.Cells["Archived"].Value);
                    cbxRequestingProviderArchive.CheckState = Archive ? CheckState.Checked : CheckState.Unchecked;
                    cbxRequestingProviderArchive.Checked = Archive;
                }
            }
            else
                ClearRequestingProviderData();
        }

        /// <summary>
        /// Deletes the provider in the given row for the current OfficeID, logs the deletion and
        /// clears the edit fields. Any exception along the way is caught, and an error dialog with
        /// the exception attached is shown, so the caller never sees it.
        /// </summary>
        public void DeleteRequestingProvider(DataGridViewRow RequestingProviderRow)
        {
            try
            {
                // get the providers requesting datagrid
                DataGridView grdRequestingProviders = (DataGridView)ht_Controls["grdRequestingProviders"];

                ProvidersRequesting ColorIdGridAffinity = new ProvidersRequesting();
                AuditTrail cls_AffectedIDs = new AuditTrail();

                // Starts from an empty <table /> document, which getAffectedIDs fills through the
                // ref parameter from the row's Data value.
                System.Xml.Linq.XDocument _IDs = System.Xml.Linq.XDocument.Parse("<table />");
                // The affected IDs are gathered before the delete runs, while the provider record
                // still exists.
                cls_AffectedIDs.getAffectedIDs(RequestingProviderRow.Cells["Data"].Value, 4, ref _IDs);
                ColorIdGridAffinity.DeleteProvidersRequesting(MibemexVariables.GetData<String>("OfficeID"), RequestingProviderRow.Cells["Provider ID"].Value.ToString());
                // The log entry pairs the row's Data value with the IDs collected before the
                // delete.
                LogManagement(RequestingProviderRow.Cells["Data"].Value, "Requesting Provider", _IDs);
                ClearRequestingProviderData();
            }
            catch (Exception ex)
            {
                DialogInfo dlg_info = new DialogInfo { 
                    DlgButtons = DialogButtons.None,
                    DlgType = DialogType.Error, DlgTitle = "Error Deleting Requesting Provider", 
                  DlgReason = "The Requesting Provider was not deleted.", 
                  DlgMessage = "Please check your read/write permissions or your network connection." };
                Mibemex.Dialog.frmError frm_error = new Mibemex.Dialog.frmError(dlg_info) { e = ex };
                frm_error.ShowDialog(parentForm);
            }
        }
        #endregion

        #region fee management control loader

        /// <summary>
        /// Adds each rubric in CurrentData as a child of _Node, with RubricID in the node's Tag. It
        /// then calls itself for that rubric's children, sorted by LowRange. A rubric without
        /// children ends that branch.
        /// </summary>
        void AddFeeScheduleNodes(TreeNode _Node, IEnumerable<clsCPTRubricsData> CurrentData)
        {
            foreach (clsCPTRubricsData RData in CurrentData)
            {
                // The label is LowRange, " - ", HiRange, a space and Description. For example,
                // "100", "199" and "X" give "100 - 199 X".
                TreeNode node = new TreeNode(string.Concat(new string[] { RData.LowRange, " - ", RData.HiRange, " ", RData.Description }));
                node.Tag = RData.RubricID;
                _Node.Nodes.Add(node);

                // Children are looked up in the whole RubricsData list, not only in CurrentData,
                // so any level can be found by its ParentRubricID.
                var tRubrics = (from o in RubricsData where o.ParentRubricID == RData.RubricID orderby o.LowRange select o);
                if (tRubrics.Any())
                {
                    AddFeeScheduleNodes(node, tRubrics);
                }
            }
        }

        /// <summary>
        /// Builds the fee-schedule tree only when RubricsData is still null. Otherwise the existing
        /// tree is just collapsed and the method returns early. A first load fetches the rubrics,
        /// adds a made-up HCPCS root and builds the tree from the root rubrics (ParentRubricID -1).
        /// On both paths, ProductID "1" disables the copy and send buttons.
        /// </summary>
        public void LoadFeeScheduleRubrics()
        {
            // display in a treeview using the rubrics

            TreeView treeFeeSchedule = (TreeView)ht_Controls["treeFeeSchedule"];

            // A non-null RubricsData means the tree was already built, so the nodes are kept
            // rather than rebuilt.
            if (RubricsData != null)
            {
                treeFeeSchedule.CollapseAll();

                if (MibemexVariables.DataExists("ProductID") &&
                    MibemexVariables.GetData<String>("ProductID") == "1")
                {
                    Button bttnCopyFees_ = (Button)ht_Controls["bttnCopyFees"];
                    Button bttnSendFees_ = (Button)ht_Controls["bttnSendFees"];

                    bttnCopyFees_.Enabled = false;
                    bttnSendFees_.Enabled = false;
                }

                // The early return skips the rebuild below; the button check above stands in for
                // the one at the end.
                return;
            }

            treeFeeSchedule.Nodes.Clear();

            CPTRubrics Rubrics = new CPTRubrics();

            RubricsData = Rubrics.GetCPTRubrics();

            // HCPCS codes are the procedure codes whose first character is not a digit, sorted so
            // that First and Last give the lowest and highest. If no such code exists, First
            // throws InvalidOperationException.
            List<string> HCPCSList = (from c in MibemexVariables.GetData<IEnumerable<clsProceduresData>>("Procedures").ToList()
                                      where !Char.IsDigit(c.Code.Substring(0, 1)[0])
                                      orderby c.Code
                                      select c.Code).ToList();
            string HCPCSLowCode = HCPCSList.First();
            string HCPCSHighCode = HCPCSList.Last();

            clsCPTRubricsData HCPCSData = new clsCPTRubricsData();
            HCPCSData.ParentRubricID = -1;
            // The made-up rubric takes an ID one above the current highest, so it cannot clash
            // with a real rubric. For example, a highest ID of 42 gives 43.
            HCPCSData.RubricID = RubricsData.Select(r => r.RubricID).Max() + 1;
            HCPCSData.LowRange = HCPCSLowCode;
            HCPCSData.HiRange = HCPCSHighCode;
            HCPCSData.Description = "Available HCPCS";
            // RubricsData is replaced with a list that contains the HCPCS entry, so the root query
            // below and later child lookups can see it.
            List<clsCPTRubricsData> crd = RubricsData.ToList();
            crd.Add(HCPCSData);
            RubricsData = crd;

            // Roots are sorted by RubricID, so the HCPCS root, with the highest ID, is always
            // added last.
            foreach (clsCPTRubricsData result in (from o in RubricsData where o.ParentRubricID == -1 orderby o.RubricID select o).ToList())
            {
                TreeNode node = new TreeNode(string.Concat(new string[] { result.LowRange, " - ", result.HiRange, " ", result.Description }));
                node.Tag = result.RubricID;
                treeFeeSchedule.Nodes.Add(node);

                var tRubrics = (from o in RubricsData where o.ParentRubricID == result.RubricID orderby o.LowRange select o);
                if (tRubrics.Any())
                {
                    AddFeeScheduleNodes(node, tRubrics);
                }
            }

            // The same product check as on the early-return path runs after a full build.
            if (MibemexVariables.DataExists("ProductID") &&
                   MibemexVariables.GetData<String>("ProductID") == "1")
            {
                Button bttnCopyFees_ = (Button)ht_Controls["bttnCopyFees"];
                Button bttnSendFees_ = (Button)ht_Controls["bttnSendFees"];

                bttnCopyFees_.Enabled = false;
                bttnSendFees_.Enabled = false;
            }
        }

        /// <summary>
        /// Binds _Carriers to the carriers for the given year and month, sorted by Name. The
        /// download button is enabled only when at least one carrier came back.
        /// </summary>
        public void SetFeeScheduleCarriers(ComboBox _Carriers, int _Year,int month)
        {
            FeeSchedule FeeSchedules = new FeeSchedule();
            DataTable Carriers = FeeSchedules.GetCarriers(_Year,month);
            Boolean HasData = Carriers.Rows.Count > 0;

            // CopyToDataTable throws on an empty sequence, so sorting runs only when rows exist;
            // an empty table is bound unsorted.
            if (HasData)
                Carriers = (from c in Carriers.AsEnumerable()
                            orderby c["Name"]
                            select c).CopyToDataTable();

            // CarrierID is the value and Name the shown text for each bound row.
            _Carriers.ValueMember = "CarrierID";
            _Carriers.DisplayMember = "Name";

            _Carriers.DataSource = Carriers;

            Button bttnDownload = (Button)ht_Controls["bttnDownload"];
            bttnDownload.Enabled = HasData;
        }

        public void FormatFeeSchedule()
        {
        }

        /// <summary>
        /// Checks that the name is not blank and not already in the schedule combo, showing a
        /// message dialog and returning if either check fails. It then adds a schedule under a new
        /// GUID ("N" format, 32 hex digits) for the current office. The schedule gets one zeroed
        /// row for each procedure code in effect on VisitDate.
        /// </summary>
        public void CreateFeeSchedule(String _ScheduleName)
        {
            if (_ScheduleName.Trim() == "")
            {
                DialogInfo dlg_info = new DialogInfo
                {
                    DlgTitle = "Fee Schedule",
                    DlgMessage = "The Fee Schedule must have a name.",
                    DlgReason = "Select a different Fee Schedule name.",
                    DlgButtons = DialogButtons.None,
                    DlgType = DialogType.MESSAGE
                };
                Mibemex.Dialog.frmError frm_error = new Mibemex.Dialog.frmError(dlg_info);
                frm_error.ShowDialog(parentForm);
                return;
            }

            ComboBox cboFeeSchedule_ = (ComboBox)ht_Controls["cboFeeSchedule"];

            // This duplicate check is exact and case-sensitive. For example, "Base" passes when
            // only "base" exists, unlike the trimmed, lower-case check in RenameFeeSchedule.
            if ((from o in cboFeeSchedule_.Items.Cast<clsFeeScheduleWithoutXMLData>()
                 where o.FeeScheduleName == _ScheduleName
                 select o).Any())
            {
                DialogInfo dlg_info = new DialogInfo
                {
                    DlgTitle = "Fee Schedule",
                    DlgMessage = "[" + _ScheduleName + "] already exists.",
                    DlgReason = "Select a different Fee Schedule name.",
                    DlgButtons = DialogButtons.None,
                    DlgType = DialogType.MESSAGE
                };
                Mibemex.Dialog.frmError frm_error = new Mibemex.Dialog.frmError(dlg_info);
                frm_error.ShowDialog(parentForm);
                return;
            }

            FeeSchedules feefeeschedules = new FeeSchedules();
            // A procedure counts when BeginDate <= VisitDate <= EndDate, with both ends included.
            // The query is deferred and runs only when the foreach reads it.
            IEnumerable<String> codes = (from o in MibemexVariables.GetData<IEnumerable<clsProceduresData>>("Procedures")
                                         where o.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate")
                                         && o.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate")
                                         select o.Code);
            // The ID, name and office are set through the object's clsFeeScheduleWithoutXMLData
            // view.
            clsFeeScheduleData feeschedule = new clsFeeScheduleData();
            ((clsFeeScheduleWithoutXMLData)feeschedule).FeeScheduleID = Guid.NewGuid().ToString("N");
            ((clsFeeScheduleWithoutXMLData)feeschedule).FeeScheduleName = _ScheduleName;
            ((clsFeeScheduleWithoutXMLData)feeschedule).OfficeID = MibemexVariables.GetData<String>("OfficeID");

            List<clsFeeSchedulesDataData> data = new List<clsFeeSchedulesDataData>();
            foreach (String code in codes)
            {
                // Each code starts with every fee and RVU at 0 and an empty Modifier.
                clsFeeSchedulesDataData feedata = new clsFeeSchedulesDataData()
                {
                    Code = code,
                    FacilityFee = 0D,
                    NonFacilityFee = 0D,
                    WorkRVU = 0D,
                    FacilityPERVU = 0D,
                    FacilityTotalRVU = 0D,
                    NonFacilityPERVU = 0D,
                    NonFacilityTotalRVU = 0D,
                    MalpracticeRVU = 0D,
                    Modifier = ""
                };
                data.Add(feedata);
            }

            // The finished row list is attached before the single AddFeeSchedule call writes the
            // schedule.
            feeschedule.FeeScheduleData = data;

            feefeeschedules.AddFeeSchedule(feeschedule);
        }

        /// <summary>
        /// Deletes the schedule selected in the combo and does nothing when none is selected.
        /// Affected IDs are collected first while the schedule still exists. The schedule is then
        /// logged with them and recorded as "Deleted" for SelectedUser.
        /// </summary>
        public void DeleteFeeSchedule()
        {
            ComboBox cboFeeSchedule_ = (ComboBox)ht_Controls["cboFeeSchedule"];
            if (cboFeeSchedule_.SelectedItem != null)
            {
                clsFeeScheduleWithoutXMLData SelectedFeeSchedule = (clsFeeScheduleWithoutXMLData)cboFeeSchedule_.SelectedItem;

                FeeSchedules feefeeschedules = new FeeSchedules();
                AuditTrail cls_AffectedIDs = new AuditTrail();
                System.Xml.Linq.XDocument _IDs = System.Xml.Linq.XDocument.Parse("<table />");
                cls_AffectedIDs.getAffectedIDs(SelectedFeeSchedule.FeeScheduleID, 7, ref _IDs);
                feefeeschedules.DeleteFeeSchedule(SelectedFeeSchedule.FeeScheduleID);

                LogManagement(SelectedFeeSchedule, "Fee Schedule", _IDs);
                SaveMangementLog(SelectedUser, "Deleted", "Fee Schedule", null, false);
            }
        }

        /// <summary>
        /// Renames the selected schedule after the same blank-name and duplicate checks as
        /// CreateFeeSchedule. It records the old and new name in lstChanges, saves, and logs the
        /// change as "Edited". Any failure during the save is caught: the shared ID fields are
        /// cleared, the working image is closed and a message dialog is shown.
        /// </summary>
        public void RenameFeeSchedule(String _FeeScheduleName)
        {
            ComboBox cboFeeSchedule_ = (ComboBox)ht_Controls["cboFeeSchedule"];

            if (_FeeScheduleName.Trim() == "")
            {
                DialogInfo dlg_info = new DialogInfo
                {
                    DlgTitle = "Fee Schedule",
                    DlgMessage = "The Fee Schedule must have a name.",
                    DlgReason = "Select a different Fee Schedule name.",
                    DlgButtons = DialogButtons.None,
                    DlgType = DialogType.MESSAGE
                };
                Mibemex.Dialog.frmError frm_error = new Mibemex.Dialog.frmError(dlg_info);
                frm_error.ShowDialog(parentForm);
                return;
            }

            // The comparison trims and ignores case, and it includes the selected schedule itself.
            // For example, renaming "Base" to "BASE" or to "Base " is rejected as already
            // existing.
            if ((from o in cboFeeSchedule_.Items.Cast<clsFeeScheduleWithoutXMLData>()
                 where o.FeeScheduleName.ToLower().Trim() == _FeeScheduleName.ToLower().Trim()
                 select o).Any())
            {
                DialogInfo dlg_info = new DialogInfo
                {
                    DlgTitle = "Fee Schedule",
                    DlgMessage = "[" + _FeeScheduleName + "] already exists.",
                    DlgReason = "Select a different Fee Schedule name.",
                    DlgButtons = DialogButtons.None,
                    DlgType = DialogType.MESSAGE
                };
                Mibemex.Dialog.frmError frm_error = new Mibemex.Dialog.frmError(dlg_info);
                frm_error.ShowDialog(parentForm);
                return;
            }

            cls_LoadingImage.ShowWorkingImage(false);
            // A rename needs a selected item with a non-empty SelectedValue; otherwise nothing is
            // saved or logged.
            if (cboFeeSchedule_.SelectedValue != null && cboFeeSchedule_.SelectedValue.ToString() != "")
            {
                FeeSchedules Schedules = new FeeSchedules();
                clsFeeScheduleWithoutXMLData SelectedFeeSchedule = (clsFeeScheduleWithoutXMLData)cboFeeSchedule_.SelectedItem;
                try
                {
                    AuditTrail cls_AffectedIDs = new AuditTrail();
                    System.Xml.Linq.XDocument _IDs = System.Xml.Linq.XDocument.Parse("<table />");
                    // The audit IDs are read before the rename is written.
                    cls_AffectedIDs.getAffectedIDs(SelectedFeeSchedule.FeeScheduleID, 7, ref _IDs);

                    // A fresh lstChanges is created for each rename, so it holds only this name
                    // change.
                    lstChanges = new System.Collections.Generic.List<String>();
                    // The change text has the form "Name - old --> new". For example, renaming "A"
                    // to "B" gives "Name - A --> B".
                    if (SelectedFeeSchedule != (Mibemex.DataAccess.Office.iFeeSchedules)null && SelectedFeeSchedule.FeeScheduleName != _FeeScheduleName)
                        lstChanges.Add("Name - " + SelectedFeeSchedule.FeeScheduleName + " --> " + _FeeScheduleName);

                    // The new name is written onto the combo's own item object, and that object is
                    // then passed to the save.
                    SelectedFeeSchedule.FeeScheduleName = _FeeScheduleName;
                    Schedules.RenameFeeSchedule(SelectedFeeSchedule);
                    
                    LogManagement(SelectedFeeSchedule, "Fee Schedule", _IDs);
                    SaveMangementLog(SelectedUser, "Edited", "Fee Schedule", null, false);

                    cls_LoadingImage.CloseWorkingImage();
                }
                catch
                {
                    // On failure, primaryIDs and affectedIDs are set to null before the dialog is
                    // shown.
                    primaryIDs = null;
                    affectedIDs = null;
                    DialogInfo dlg_info = new DialogInfo
                    {
                        DlgTitle = "Fee Schedule",
                        DlgMessage = "Renaming the Fee Schedule failed.",
                        DlgReason = "Please check your read/write permissions or your network connection.",
                        DlgButtons = DialogButtons.None,
                        DlgType = DialogType.MESSAGE
                    };

                    // The working image is closed before the error dialog opens, on this path as
                    // well as on success.
                    cls_LoadingImage.CloseWorkingImage();
                    Mibemex.Dialog.frmError frm_error = new Mibemex.Dialog.frmError(dlg_info);
                    frm_error.ShowDialog(parentForm);
                }
            }
        }
        #endregion
    }
}
