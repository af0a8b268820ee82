/*
 * Loads the Payors tab and its default-fee-schedule combo from the office entity context, and
 * routes Clear and Delete-key actions to per-tab handlers by matching the selected tab's caption.
 * It also turns grids into report XML for the report options dialog. Each print handler does the
 * same steps: makeXML writes an office and auditor header, then appends the grid rows. The
 * dialog's onUnlock event is hooked only while the dialog is shown modally. An Abort result closes
 * this form with Abort as well. Other handlers export grids to CSV, format fee cells as currency,
 * debounce resident searches and preselect the risk combos.
 */
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Mibemex.DataAccess.FlatFile;
using Mibemex.DataAccess.Office;
using Mibemex.Business.Reports.Reporting;
using Mibemex.DataAccess.Office.Office;
using System.Text;
using System.IO;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        /// <summary>
        /// Fills two tables while one entity context is open: the fee-schedule list for the combo,
        /// and the payor rows for grdPayors, each with the name of its default schedule.
        /// </summary>
        private void LoadPayors()
        {
            // Create a DataTable and define its columns.
            var uTable = new DataTable();

            // Define the columns for the DataTable.
            uTable.Columns.Add(new DataColumn("Payor ID", typeof(string)));
            uTable.Columns.Add(new DataColumn("Payor", typeof(string)));
            uTable.Columns.Add(new DataColumn("Default Fee Schedule", typeof(string)));
            var invoice = new Mibemex.DataAccess.Office.clsOffice();
            
                using (var ef_Office = invoice.GetEntity())
                {
                    // The office ID goes into a local so both queries compare against a plain
                    // value and only return this office's rows.
                    var strCurrentOffice = SelectedOffice.OfficeID;

                    var tempFeeSchedules = from f in ef_Office.FeeSchedules
                                           where f.OfficeID == strCurrentOffice
                                           orderby f.FeeScheduleName
                                           select new { f.FeeScheduleID, f.FeeScheduleName };
                // ToList runs the fee-schedule query now, while the context is still open.
                var feeSchedules = tempFeeSchedules.ToList();
                var feeScheduleTable = new DataTable();
                feeScheduleTable.Columns.Add(new DataColumn("FeeScheduleID", typeof(string)));
                feeScheduleTable.Columns.Add(new DataColumn("FeeScheduleName", typeof(string)));
                //add a blank row for the first row:
                var fRow = feeScheduleTable.NewRow();
                // The leading blank row, with an empty ID, lets the combo show no default fee
                // schedule.
                fRow["FeeScheduleID"] = "";
                fRow["FeeScheduleName"] = "";
                feeScheduleTable.Rows.Add(fRow);

                foreach (var k in feeSchedules)
                {
                    var row = feeScheduleTable.NewRow();
                    row["FeeScheduleID"] = k.FeeScheduleID;
                    row["FeeScheduleName"] = k.FeeScheduleName;
                    feeScheduleTable.Rows.Add(row);
                }
                // The display and value members are set before DataSource, so the combo binds with
                // these columns from the start.
                cboDefaultFeeSchedulePayor.DisplayMember = "FeeScheduleName";
                cboDefaultFeeSchedulePayor.ValueMember = "FeeScheduleID";
                cboDefaultFeeSchedulePayor.DataSource = feeScheduleTable;

                // For each payor, the subquery looks up the name of its default schedule within
                // the same office. FirstOrDefault yields null when nothing matches, for example
                // when the schedule ID is empty or belongs to another office.
                var result = from p in ef_Office.Payors
                             where p.OfficeID == strCurrentOffice
                             select new { p.PayorID, p.PayorName, FeeSchedule = (from f in ef_Office.FeeSchedules where f.FeeScheduleID == p.DefaultFeeScheduleID && f.OfficeID == strCurrentOffice select f.FeeScheduleName).FirstOrDefault() };
                // Enumerating here runs the payor query, so this must stay inside the using block;
                // the context is disposed when the block ends.
                foreach (var k in result)
                {
                    DataRow dr = uTable.NewRow();
                    dr["Payor ID"] = k.PayorID;
                    dr["Payor"] = k.PayorName;
                    // A payor with no matching schedule gets an empty string, so the column never
                    // holds null.
                    dr["Default Fee Schedule"] = (k.FeeSchedule == null) ? "" : k.FeeSchedule;
                    uTable.Rows.Add(dr);
                }
            }
            
            // uTable is already filled in memory, so binding it after the context is disposed is
            // fine.
            grdPayors.DataSource = uTable;

            // Copy and Send are disabled only when ProductID exists and equals "1"; in every other
            // case this method leaves those buttons as they are.
            if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1")
            {
                bttnCopyPayers.Enabled = false;
                bttnSendPayers.Enabled = false;
            }

            
        }

        /// <summary>
        /// Kind of calls Abort without displaying the form
        /// </summary>
        private void ClearData()
        {
            // Each case must match a tab's Text exactly; tabs without a case, such as Note Macros
            // or Fee Schedules, fall through and nothing is cleared.
            switch (tabcManagement.SelectedTab.Text)
            {
                case "Patients":
                    cls_Management.ClearPatientData();
                    break;
                case "Attending Providers":
                    cls_Management.ClearAttendingProviderData();
                    break;
                case "Requesting Providers":
                    cls_Management.ClearRequestingProviderData();
                    break;
                case "Risk Elements":
                    cls_Management.ClearRiskElementData();
                    break;
                case "Modifiers":
                    cls_Management.ClearModifierData();
                    break;
                case "Specialties":
                    cls_Management.ClearSpecialtiesData();
                    break;
                case "Payors":
                        cls_Management.ClearPayorData();
                    break;
                case "Residents":
                    cls_Management.ClearResidentData();
                    break;
            }
        }

        #region "events"
        private void tabcManagement_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The working image stays up while LoadData reloads the newly selected tab, and is
            // closed after it returns.
            cls_LoadingImage.ShowWorkingImage(false);
            LoadData();
            cls_LoadingImage.CloseWorkingImage();
        }

        private void CloseManagement_Click(object sender, EventArgs e)
        {
            Close();
        }
        
        private void ClearData_Click(object sender, EventArgs e)
        {
            ClearData();
        }
        /// <summary>
        /// Builds one XML document in a MemoryStream: a Header element of office and auditor
        /// details, then the grid rows written by ToXMLFragment, then the closing table tag. The
        /// bytes are decoded as UTF-8 and returned.
        /// </summary>
        private string makeXML(DataGridView theDataSource, string prefix)
        {
            var outputStream = new MemoryStream();
            var writer = new StreamWriter(outputStream);
            var strCurrentOffice = SelectedOffice.OfficeID;
            // Sets the shared locPrefix field as a side effect; the title is written from that
            // field.
            locPrefix = prefix;
            writer.Write(MibemexVariables.XMLEcodingHeader);
            writer.Write("<table>");
            writer.Write("<Header>");
            writer.Write("<Title>" + locPrefix + "</Title>");
            // Office and user values pass through SecurityElement.Escape, so characters such as &
            // and < become entities and cannot break the markup.
            writer.Write("<OfficeID>" + System.Security.SecurityElement.Escape(myOD.OfficeID) + "</OfficeID>");
            writer.Write("<OfficeName>" + System.Security.SecurityElement.Escape(myOD.Name) + "</OfficeName>");
            writer.Write("<OfficeAddress>" + System.Security.SecurityElement.Escape(myOD.Address) + "</OfficeAddress>");
            writer.Write("<OfficeCity>" + System.Security.SecurityElement.Escape(myOD.City) + "</OfficeCity>");
            writer.Write("<OfficeState>" + System.Security.SecurityElement.Escape(myOD.State) + "</OfficeState>");
            writer.Write("<OfficeZip>" + System.Security.SecurityElement.Escape(myOD.Zip) + "</OfficeZip>");
            writer.Write("<OfficePhone>" + System.Security.SecurityElement.Escape(myOD.Phone) + "</OfficePhone>");
            writer.Write("<OfficeFax>" + System.Security.SecurityElement.Escape(myOD.Fax) + "</OfficeFax>");
            writer.Write("<Auditor>" + System.Security.SecurityElement.Escape(SelectedUser.UserName) + "</Auditor>");
            writer.Write("</Header>");
            // This flush is needed: ToXMLFragment writes to outputStream directly, so any header
            // text still buffered in the writer would otherwise land after the grid rows.
            writer.Flush();

            DataConversion.ToXMLFragment(theDataSource, "ReportInformation", outputStream, true);

            writer.Write("</table>");
            // Flushes the closing tag into the stream before ToArray reads it.
            writer.Flush();
            return Encoding.UTF8.GetString(outputStream.ToArray());
        }
        private void bttnPrintReport_Click(object sender, EventArgs e)
        {   
            string title = "Fee Schedule";
            // Only visible rows count. When none are visible, an information dialog is shown and
            // no report is built.
            if (grdFeeSchedule.Rows.GetRowCount(DataGridViewElementStates.Visible) == 0)
            {
                Mibemex.Dialog.frmError errorForm = new Mibemex.Dialog.frmError(
                 new Mibemex.Dialog.DialogInfo.DialogInfo()
                 {
                     DlgTitle = "Empty Report",
                     DlgReason = "The Fee Schedule report is empty.",
                     DlgMessage = "Select a Fee Schedule and code range first.",
                     DlgButtons = Mibemex.Dialog.DialogInfo.DialogButtons.OK,
                     DlgType = Mibemex.Dialog.DialogInfo.DialogType.Information
                 });
                errorForm.ShowDialog(this);
                return;
            }

            // makeXML runs before the dialog is constructed, so the XML reflects the grid as it is
            // at the click.
            using (var f = new frmReportOptionsMin(makeXML(grdFeeSchedule, title), title, this))
            {
            // The dialog is shown only if it was not already disposed by the time its constructor
            // returned.
            if (!f.IsDisposed)
            {
                // Unlock is subscribed only for the modal show and removed right after, so the
                // dialog holds no handler back into this form once it closes.
                f.onUnlock += Unlock;
                var result = f.ShowDialog(this);
                f.onUnlock -= Unlock;
                // An Abort from the report dialog is passed on: this form sets Abort as its own
                // result and closes.
                if (result == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            }
        }

        private void bttnNoteMacrosPrintReport_Click(object sender, EventArgs e)
        {
            string title = "Note Macros";
            // A temporary, never-displayed grid holds the note macros so that makeXML can read
            // them the same way it reads the visible grids.
            using (var noteMacros = new System.Windows.Forms.DataGridView())
            {
                noteMacros.DataSource = clsManagement.getNoteMacros();
                // Turning off the new-row placeholder keeps an empty trailing row out of the XML.
                noteMacros.AllowUserToAddRows = false;
                // Adding the grid to the form gives it the binding context it needs to generate
                // columns and rows from DataSource. Removing it straight away means it is never
                // shown.
                Controls.Add(noteMacros);
                Controls.Remove(noteMacros);

                using (var f = new frmReportOptionsMin(makeXML(noteMacros, title), title, this))
                {
                    if (!f.IsDisposed)
                    {
                        f.onUnlock += Unlock;
                        var result = f.ShowDialog(this);
                        f.onUnlock -= Unlock;
                        if (result == DialogResult.Abort)
                        {
                            DialogResult = DialogResult.Abort;
                            Close();
                        }
                    }
                }
            }
        }

        private void bttnPrintPayer_Click(object sender, EventArgs e)
        {
            string title = "Payor";
            using (var f = new frmReportOptionsMin(makeXML(grdPayors, title), title, this))
            {
            if (!f.IsDisposed)
            {
                f.onUnlock += Unlock;
                var result = f.ShowDialog(this);
                f.onUnlock -= Unlock;
                if (result == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            }
        }
        private void grdFeeSchedule_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex < 0) return;
            if (grdFeeSchedule.Columns[e.ColumnIndex].Name.Contains("Fee"))
                e.Value = DataConversion.ToDouble(e.Value).ToString("C");
        }

        /// <summary>
        /// A static helper that shows the flat-file import dialog for the given origin. It returns
        /// resultDT only when the dialog ends with OK, and null otherwise, so callers must handle
        /// null.
        /// </summary>
        public static DataTable doDataImport(Form parent, string origin, bool AddBlanks = false)
        {
            var newFrom = new Mibemex.DataAccess.FlatFile.frmImport();
            newFrom.origin = origin;
            newFrom.AddBlankColumns = AddBlanks;
            if (newFrom.ShowDialog(parent) == DialogResult.OK)
                return newFrom.resultDT;
            return null;
        }

        private void bttnExportRiskElement_Click(object sender, EventArgs e)
        {
            // The first argument is the export's title; the rows come from the given grid.
            cls_Management.ExportToCSV("Risk Elements", grdRiskElements);
        }

        private void bttnExportModifiers_Click(object sender, EventArgs e)
        {
            cls_Management.ExportToCSV("Modifiers", grdModifiers);
        }

        private void bttnExportPayers_Click(object sender, EventArgs e)
        {
            cls_Management.ExportToCSV("Payors", grdPayors);
        }

        private void bttnPrintModifiers_Click(object sender, EventArgs e)
        {
            string title = "Modifiers";
            using (var f = new frmReportOptionsMin(this.makeXML(this.grdModifiers, title), title, this))
            {
            if (!f.IsDisposed)
            {
                f.onUnlock += this.Unlock;
                var result = f.ShowDialog(this);
                f.onUnlock -= this.Unlock;
                if (result == DialogResult.Abort)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    this.Close();
                }
            }
            }
        }

        private void bttnSpecialtyPrint_Click(object sender, EventArgs e)
        {
            string title = "Specialty";
            using (var f = new frmReportOptionsMin(this.makeXML(this.grdSpecialties, title), title, this))
            {
            if (!f.IsDisposed)
            {
                f.onUnlock += this.Unlock;
                var result = f.ShowDialog(this);
                f.onUnlock -= this.Unlock;
                if (result == System.Windows.Forms.DialogResult.Abort)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    this.Close();
                }
            }
            }
        }


        private void SearchResidents()
        {
            // Resident ID wins if checked, then First Name; Last Name is the fallback when neither
            // is checked.
            string searchData = (rbtnResidentID.Checked) ? "Resident ID" : (rbtnResidentFirstName.Checked) ? "First Name" : "Last Name";

            SearchDataGridView(grdResident, searchData, txtSearchResident.Text);
        }
        private void txtSearchResident_TextChanged(object sender, EventArgs e)
        {
            // Typing goes through the debouncer, so the search runs once input settles rather than
            // on every keystroke.
            ResidentSearchDebouncer.Invoke();
        }

        private void rbtnResidentLastName_Click(object sender, System.EventArgs e)
        {
            // A radio click searches at once, with no debounce.
            SearchResidents();
        }


        /// <summary>
        /// The Delete key calls a tab's delete handler only when that tab's delete button is
        /// enabled, so the key follows the same permission as the button. Fee Schedules is listed
        /// on purpose and does nothing.
        /// </summary>
        private void Delete_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                switch (tabcManagement.SelectedTab.Text)
                {
                    case "Patients":
                        if (bttnDeletePatient.Enabled) bttnPatientDelete_Click(sender, e);
                        break;
                    case "Attending Providers":
                        if (bttnDeleteAttendingProvider.Enabled) bttnDeleteAttendingProvider_Click(sender, e);
                        break;
                    case "Requesting Providers":
                        if (bttnDeleteRequestingProvider.Enabled) bttnDeleteRequestingProvider_Click(sender, e);
                        break;
                    case "Residents":
                        if (bttnDeleteResident.Enabled) bttnDeleteResident_Click(sender, e);
                        break;
                    case "Note Macros":
                        if (bttnNoteMacrosDelete.Enabled) bttnNoteMacrosDelete_Click(sender, e);
                        break;
                    case "Fee Schedules":
                        break;
                    case "Modifiers":
                        if (bttnDeleteModifiers.Enabled) bttnDeleteModifiers_Click(sender, e);
                        break;
                    case "Specialties":
                        if (bttnSpecialtyDelete.Enabled) bttnSpecialtyDelete_Click(sender, e);
                        break;
                    case "Risk Elements":
                        if (bttnDeleteRiskElement.Enabled) bttnDeleteRiskElement_Click(sender, e);
                        break;
                    case "Payors":
                        if (bttnDeletePayer.Enabled) bttnDeletePayer_Click(sender, e);
                        break;
                }
            }
        }

        private void pnlRiskElementMaintenance_VisibleChanged(object sender, EventArgs e)
        {
            // Both strings must be non-null. Each is stripped of parentheses and trimmed, then
            // matched exactly against the combo items, so "(High) " becomes "High". If nothing
            // matches, FirstOrDefault returns null and the selection is cleared.
            if (section != null && subsection != null)
            {
                cboRiskLevel.SelectedItem = cboRiskLevel.Items.Cast<string>()
                .Where(o => o == subsection.Replace("(", "").Replace(")", "").Trim())
                .FirstOrDefault();
                cboRiskType.SelectedItem = cboRiskType.Items.Cast<string>()
                    .Where(o => o == section.Replace("(", "").Replace(")", "").Trim())
                    .FirstOrDefault();

            }

        }

        /// <summary>
        /// Hands drawing to the shared clsComboBoxDrawing helper, so every combo wired to this
        /// handler draws its string items the same way.
        /// </summary>
        public void allComboBoxesWithString_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBoxWithString_DrawItem(sender, e);
        }

        /// <summary>
        /// Item measuring goes through the same shared helper, keeping item heights consistent with
        /// the shared drawing.
        /// </summary>
        public void allComboBoxes_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_MeasureItem(sender, e);
        }
        #endregion
    }
}
