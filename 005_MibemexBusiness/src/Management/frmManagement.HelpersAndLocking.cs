/*
 * Partial class code for the management form, covering six jobs: owner-drawn combo boxes, handlers
 * that select the grid row matching a typed ID, F1 and button help, fee-schedule creation,
 * validation of the fee-schedule grid, and form locking. A new fee schedule goes from the create
 * panel to CreateFeeSchedule, which checks the name, writes the row, loads it back and logs it;
 * the OK handler then raises onDataChange and calls LoadData to refresh the form. Grid edits pass
 * through CellValidating, which rewrites or restores the editor text instead of cancelling. A row
 * is then checked by RowValidating, which ties rows marked isNew to currentFeeSchedule. Lock,
 * Unlock and the Redacted panel's click share the Locked property, which raises or lowers that
 * panel over the form.
 */
using Mibemex.DataAccess.Office.Office;
using Mibemex.UIControls.Reports;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using System.Drawing.Drawing2D;
using System.Drawing;
using Mibemex.DataAccess.Office.FeeSchedules;
using System.Data.SqlClient;
using Mibemex.DataAccess.Office.User;
using Mibemex.Business.Administration;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Modifiers;
using System.Runtime.CompilerServices;
using System.Threading;
using Mibemex.DataAccess.Office.RiskElements;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region helper function

        #region DrawItem Events (not really helper functions)

        /// <summary>
        /// Draws each fee-schedule entry by its FeeScheduleName and, while the list is open, shows
        /// the highlighted entry's full name in ttFeeSchedules beside the item. Items must be
        /// clsFeeScheduleWithoutXMLData or the cast throws.
        /// </summary>
        public void FeeScheduleName_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // DrawBackground paints the highlight colour for a selected item, which is why
            // selected text is drawn in white and other text in black.
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // An index of -1 means there is no item to draw, so only the background is painted.
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    String tooltipText = ((clsFeeScheduleWithoutXMLData)comboBox.Items[e.Index]).FeeScheduleName;
                    e.Graphics.DrawString(((clsFeeScheduleWithoutXMLData)comboBox.Items[e.Index]).FeeScheduleName, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    // The tooltip appears only when the drop-down is open, the name is not blank
                    // and the item lies inside the visible list. For example, with DropDownHeight
                    // 106 and ItemHeight 15, an item whose bottom edge is past 121 or whose top is
                    // above 0 hides it.
                    if (comboBox.DroppedDown && tooltipText.Trim() != "" && e.Bounds.Bottom <= comboBox.DropDownHeight + comboBox.ItemHeight && e.Bounds.Top >= 0)
                    {
                        this.ttFeeSchedules.Show(tooltipText, comboBox, e.Bounds.Right, e.Bounds.Bottom);
                    }
                    else
                    {
                        this.ttFeeSchedules.Hide(comboBox);
                    }
                }
                else
                {
                    e.Graphics.DrawString(((clsFeeScheduleWithoutXMLData)comboBox.Items[e.Index]).FeeScheduleName, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    // Each unselected item also hides the tooltip, so as the highlight moves the
                    // old tooltip is hidden and the new one shown on the next redraw.
                    this.ttFeeSchedules.Hide(comboBox);
                }
            }
        }

        /// <summary>
        /// Same owner-draw pattern, showing clsSpecialtiesData.Specialty without any tooltip.
        /// </summary>
        public void cboAttendingProviderSpecialty_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(((clsSpecialtiesData)comboBox.Items[e.Index]).Specialty, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
                else
                {
                    e.Graphics.DrawString(((clsSpecialtiesData)comboBox.Items[e.Index]).Specialty, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
        }

        /// <summary>
        /// Same owner-draw pattern for exam types, drawing clsExamTypesData.ExamType.
        /// </summary>
        public void cboAttendingProviderDefaultExam_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(((clsExamTypesData)comboBox.Items[e.Index]).ExamType, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
                else
                {
                    e.Graphics.DrawString(((clsExamTypesData)comboBox.Items[e.Index]).ExamType, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
        }

        /// <summary>
        /// Identical to the attending provider specialty drawing, applied to the requesting
        /// provider combo.
        /// </summary>
        public void cboRequestingProviderSpecialty_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(((clsSpecialtiesData)comboBox.Items[e.Index]).Specialty, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
                else
                {
                    e.Graphics.DrawString(((clsSpecialtiesData)comboBox.Items[e.Index]).Specialty, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
        }

        /// <summary>
        /// Year items are drawn by the shared string-drawing helper rather than inline here.
        /// </summary>
        public void cboYear_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBoxWithString_DrawItem(sender, e);
        }

        /// <summary>
        /// Draw the Medicare allowable fee combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cboMedicareAllowableFee_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Items are DataRowView rows: the visible text comes from column index 1 and the
            // tooltip from the "Name" column, so the two can differ.
            ComboBox comboBox = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                // The tooltip text is read before the selection check, but it is only used for a
                // selected item in an open list.
                String tooltipText = ((DataRowView)comboBox.Items[e.Index])["Name"].ToString();
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(((DataRowView)comboBox.Items[e.Index]).Row[1].ToString(), comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    if (comboBox.DroppedDown)
                    {
                        // This uses the same visible-area test as the fee schedule combo: bottom
                        // at most DropDownHeight plus one ItemHeight and top not negative.
                        if (e.Bounds.Bottom <= comboBox.DropDownHeight + comboBox.ItemHeight && e.Bounds.Top >= 0)
                        {
                            this.ttFeeSchedules.Show(tooltipText, comboBox, e.Bounds.Right, e.Bounds.Bottom);
                        }
                        else
                        {
                            this.ttFeeSchedules.Hide(comboBox);
                        }
                    }
                    else
                    {
                        this.ttFeeSchedules.Hide(comboBox);
                    }
                }
                else
                {
                    e.Graphics.DrawString(((DataRowView)comboBox.Items[e.Index]).Row[1].ToString(), comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    this.ttFeeSchedules.Hide(comboBox);
                }
            }
        }

        /// <summary>
        /// After the list closes DrawItem no longer hides the tooltip for dropped-down items, so it
        /// is hidden here explicitly.
        /// </summary>
        private void cboMedicareAllowableFee_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            this.ttFeeSchedules.Hide(comboBox);
        }

        #endregion
        #region code to jump into the selected column in the datagrid.

        /// <summary>
        /// When the user leaves the ID box, the matching patient row is selected and scrolled to
        /// the top of the grid. An exact match on the untrimmed text wins and stops the scan.
        /// Otherwise the last row whose trimmed PatientID equals the trimmed text is used. For
        /// example, typing " 123 " matches no row exactly but selects the row "123".
        /// </summary>
        private void txtPatientID_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox.Text == null || textBox.Text.Trim() == "")
            {
                return;
            }
            bool exactMatch = false;
            DataGridViewRow closeRow = null;
            // compareText is only used for the fallback match; the exact test compares against
            // textBox.Text as typed.
            String compareText = textBox.Text.Trim();
            foreach (DataGridViewRow row in this.grdPatients.Rows)
            {
                String rowText = row.Cells["PatientID"].Value.ToString();
                // Any previous selection is cleared first so that only the found row ends up
                // selected.
                if (rowText == textBox.Text)
                {
                    foreach (DataGridViewRow selectedRow in grdPatients.SelectedRows)
                    {
                        selectedRow.Selected = false;
                    }
                    row.Selected = true;
                    this.grdPatients.FirstDisplayedScrollingRowIndex = row.Index;
                    exactMatch = true; ;
                    break;
                }
                else if (rowText.Trim() == compareText)
                {
                    closeRow = row;
                }
            }
            // The fallback is used only when no exact match was found; with no match at all the
            // grid selection is left unchanged.
            if (!exactMatch && closeRow != null)
            {
                grdPatients.ClearSelection();
                closeRow.Selected = (true);
                this.grdPatients.FirstDisplayedScrollingRowIndex = closeRow.Index;
            }
        }

        /// <summary>
        /// Selects the attending provider row whose first cell equals the typed text exactly (case-
        /// and space-sensitive), clearing other selections first. Blank input does nothing.
        /// </summary>
        private void txtAttendingProviderID_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox.Text == null || textBox.Text.Trim() == "")
            {
                return;
            }
            foreach (DataGridViewRow row in this.grdAttendingProvider.Rows)
            {
                if (row.Cells[0].Value.ToString() == textBox.Text)
                {
                    foreach (DataGridViewRow selectedRow in grdAttendingProvider.SelectedRows)
                    {
                        selectedRow.Selected = false;
                    }
                    row.Selected = (true);
                }
            }
        }

        private void txtRequestingProviderID_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox.Text == null || textBox.Text.Trim() == "")
            {
                return;
            }
            foreach (DataGridViewRow row in this.grdRequestingProviders.Rows)
            {
                if (row.Cells[0].Value.ToString() == textBox.Text)
                {
                    foreach (DataGridViewRow selectedRow in grdRequestingProviders.SelectedRows)
                    {
                        selectedRow.Selected = false;
                    }
                    row.Selected = (true);
                }
            }
        }

        private void txtResidentID_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox.Text == null || textBox.Text.Trim() == "")
            {
                return;
            }
            foreach (DataGridViewRow row in this.grdResident.Rows)
            {
                if (row.Cells[0].Value.ToString() == textBox.Text)
                {
                    foreach (DataGridViewRow selectedRow in grdResident.SelectedRows)
                    {
                        selectedRow.Selected = false;
                    }
                    row.Selected = (true);
                }
            }
        }

        /// <summary>
        /// Specialty codes are matched case-insensitively by upper-casing both sides, so "ab" finds
        /// a row "AB".
        /// </summary>
        private void txtSpecialtyCode_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox.Text == null || textBox.Text.Trim() == "")
            {
                return;
            }
            foreach (DataGridViewRow row in this.grdSpecialties.Rows)
            {
                if (row.Cells[0].Value.ToString().ToUpper() == textBox.Text.ToUpper())
                {
                    foreach (DataGridViewRow selectedRow in grdSpecialties.SelectedRows)
                    {
                        selectedRow.Selected = false;
                    }
                    row.Selected = (true);
                }
            }
        }

        private void txtPayorID_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox.Text == null || textBox.Text.Trim() == "")
            {
                return;
            }
            foreach (DataGridViewRow row in this.grdPayors.Rows)
            {
                if (row.Cells[0].Value.ToString() == textBox.Text)
                {
                    foreach (DataGridViewRow selectedRow in grdPayors.SelectedRows)
                    {
                        selectedRow.Selected = false;
                    }
                    row.Selected = (true);
                }
            }
        }

        /// <summary>
        /// Modifier codes are matched case-insensitively, and the method returns at the first
        /// match, so only one row is ever selected.
        /// </summary>
        private void txtModifierCode_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (textBox.Text == null || textBox.Text.Trim() == "")
            {
                return;
            }
            foreach (DataGridViewRow row in this.grdModifiers.Rows)
            {
                if (row.Cells[0].Value.ToString().ToUpper() == textBox.Text.ToUpper())
                {
                    foreach (DataGridViewRow selectedRow in grdModifiers.SelectedRows)
                    {
                        selectedRow.Selected = false;
                    }
                    row.Selected = (true);
                    // Returning here ends the scan after the first matching modifier row.
                    return;
                }
            }
        }
        #endregion

        #region ToolTips + Help + RegEx
        /// <summary>
        /// On F1 the selected tab's caption picks the help page. The caption must match exactly;
        /// for example "Fee Schedules" opens "Fee_Schedule.htm".
        /// </summary>
        private void tabcManagement_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                TabControl tabControl = (TabControl)sender;
                String HelpPath = "";
                if (tabControl.SelectedTab.Text == "Patients") HelpPath = "Patient";
                if (tabControl.SelectedTab.Text == "Attending Providers") HelpPath = "Attending_Provider";
                if (tabControl.SelectedTab.Text == "Requesting Providers") HelpPath = "Requesting_Provider";
                if (tabControl.SelectedTab.Text == "Residents") HelpPath = "Resident";
                if (tabControl.SelectedTab.Text == "Fee Schedules") HelpPath = "Fee_Schedule";
                if (tabControl.SelectedTab.Text == "Note Macros") HelpPath = "Note_Macros";
                if (tabControl.SelectedTab.Text == "Modifiers") HelpPath = "Modifiers";
                if (tabControl.SelectedTab.Text == "Specialties") HelpPath = "Specialties";
                if (tabControl.SelectedTab.Text == "Risk Elements") HelpPath = "Risk_Elements";
                if (tabControl.SelectedTab.Text == "Payors") HelpPath = "Payor";
                // If no caption matches, HelpPath stays empty and the page name passed is just
                // ".htm".
                frmHelp.ShowHelp(HelpPath + ".htm");
            }
        }

        private void bttnHelpPatient_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Patient.htm");
        }

        private void bttnHelpAttendingProvider_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Attending_Provider.htm");
        }

        private void bttnHelpRequestingProvider_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Requesting_Provider.htm");
        }

        private void bttnHelpResident_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Resident.htm");
        }

        private void bttnHelpFeeSchedule_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Fee_Schedule.htm");
        }

        private void bttnHelpNoteMacro_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Note_Macros.htm");
        }

        private void bttnHelpModifier_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Modifiers.htm");
        }

        private void bttnHelpSpecialty_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Specialties.htm");
        }

        private void bttnHelpRiskElement_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Risk_Elements.htm");
        }

        private void bttnHelpPayor_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Payor.htm");
        }

        /// <summary>
        /// Gives every help and tutorial button on a tab page a tooltip. Only two levels are
        /// searched: the page's direct children and their children. Buttons nested any deeper get
        /// no tooltip.
        /// </summary>
        private void SetToolTips(TabPage _TabPage)
        {
            // Each top-level control on the page is treated as a container; its own children are
            // the ones checked by name.
            foreach (Control pnl in _TabPage.Controls)
            {
                foreach (Control ctrl in pnl.Controls)
                {
                    if (ctrl.Name.Contains("bttnHelp"))
                    {
                        ToolTip tt = new ToolTip();
                        tt.ShowAlways = true;
                        tt.SetToolTip(ctrl, "Help");
                    }
                    if (ctrl.Name.Contains("bttnTutorials"))
                    {
                        ToolTip tt = new ToolTip();
                        tt.ShowAlways = true;
                        tt.SetToolTip(ctrl, "Tutorial Video");
                    }

                }
            }
        }
        #endregion

        #region Update Quarter materials
        /// <summary>
        /// Draws quarter items from the "Name" column of each DataRowView, using white text when
        /// selected and black otherwise.
        /// </summary>
        private void cboQuarter_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(((DataRowView)comboBox.Items[e.Index]).Row["Name"].ToString(), comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
                else
                {
                    e.Graphics.DrawString(((DataRowView)comboBox.Items[e.Index]).Row["Name"].ToString(), comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }

            }
        }

        /// <summary>
        /// Reloads the Medicare allowable fee combo for the chosen year and quarter.
        /// </summary>
        private void cboQuarter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The quarter number is the part after the first colon of the selected value, so a
            // value of the form "x:3" passes quarter 3. A value with no colon makes Split return a
            // single element, and indexing [1] throws.
            cls_Management.SetFeeScheduleCarriers(cboMedicareAllowableFee, cboYear.SelectedItem.ToInteger(), int.Parse(((String)cboQuarter.SelectedValue).Split(':')[1]));
        }
        #endregion

        #region Macro Materials

        /// <summary>
        /// Repaints the macro text each time a space is typed, so highlighting refreshes word by
        /// word rather than on every key.
        /// </summary>
        private void txtMacroContents_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                txtMacroContents.CustomPaint();
            }
        }

        /// <summary>
        /// Runs only when the text parses as an integer. A parsed value below 0 or above
        /// MAX_MACRO_NAME_LENGTH triggers a message and resets the box to "0". Non-numeric text is
        /// left as it is.
        /// </summary>
        private void checkNum(object sender, EventArgs e)
        {
            int num;

            if (int.TryParse(((TextBox)sender).Text, out num) == true)
            {
                // Both bounds are inclusive limits: 0 and MAX_MACRO_NAME_LENGTH themselves are
                // accepted.
                if (num > MAX_MACRO_NAME_LENGTH || num < 0)
                {
                    MessageBox.Show(this, "The number is invalid, please enter a number between 0 and 100");
                    ((TextBox)sender).Text = "0";
                }
            }
        }

        /// <summary>
        /// Key filter for numeric boxes: digits pass through, and so do control characters such as
        /// Backspace. Every other key, including '-' and '.', is swallowed by setting Handled.
        /// </summary>
        private void CharacterInput(object sender, KeyPressEventArgs e)
        {
            if (char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        #endregion

        #endregion
        #region single values
        /// <summary>
        /// Office used when creating fee schedules; CreateFeeSchedule reads its OfficeID, so it
        /// must be set before that call.
        /// </summary>
        public clsOfficesData SelectedOffice { get; set; }
        /// <summary>
        /// User passed to the unlock dialog and to the management log when a fee schedule is
        /// created.
        /// </summary>
        public iLoginUser SelectedUser { get; set; }
        #endregion


        #region CreatingNewFeeSchedule
        /// <summary>
        /// Cancelling clears the typed name so the panel opens empty next time.
        /// </summary>
        private void bttnCreateFeescheduleCancel_Click(object sender, EventArgs e)
        {
            txtCreateFeeScheduleName.Text = "";
            pnlCreateFeeschedule.Visible = false;
        }

        /// <summary>
        /// Builds the effective date from the chosen quarter and year, then creates the schedule.
        /// On success it hides the panel, clears the name, raises onDataChange with Action "Save"
        /// and Area "Feeschedule", and reloads.
        /// </summary>
        private void bttnCreateFeescheduleOK_Click(object sender, EventArgs e)
        {
            int intQuarter = 0;
            int intYear = 0;
            // Both combos must hold integer text; otherwise nothing is created. A quarter outside
            // 1 to 4 gives a month outside 1 to 12, and the DateTime constructor then throws.
            if (!int.TryParse(cboCreateFeescheduleQuarter.Text, out intQuarter) || !int.TryParse(cboCreateFeescheduleYear.Text, out intYear))
            {
                MessageBox.Show(this, "Please Select a Valid Quarter and Year");
                return;
            }
            // The schedule takes effect on the first day of the quarter, so quarter 3 of 2024
            // gives 1 July 2024.
            DateTime EffectiveDate = new DateTime(intYear, (intQuarter - 1) * 3 + 1, 1);
            if (CreateFeeSchedule(txtCreateFeeScheduleName.Text, EffectiveDate))
            {
                this.pnlCreateFeeschedule.Visible = false;
                this.txtCreateFeeScheduleName.Text = "";
                // onDataChange is raised only if something has subscribed, and only after a
                // successful create.
                if (this.onDataChange != null)
                {
                    this.onDataChange(null, new DataChangeEventArg()
                    {
                        Action = "Save",
                        Area = "Feeschedule",

                    });
                }
                // LoadData runs last so the refreshed combos include the schedule just created.
                this.LoadData();
            }
        }

        /// <summary>
        /// Create a feeschedule with given Name
        /// </summary>
        /// <param name="_ScheduleName">The Name of Schedule</param>
        /// <param name="EffectiveDate">The date of Effective date</param>
        /// <returns></returns>
        public bool CreateFeeSchedule(String _ScheduleName, DateTime EffectiveDate)
        {
            #region basic check
            // A blank or all-space name is rejected with an error dialog and false is returned
            // before anything is written.
            if (_ScheduleName.Trim() == "")
            {
                frmError NewFrm = new frmError(new DialogInfo() { DlgTitle = "Fee Schedule", DlgMessage = "The Fee Schedule must have a name.", DlgReason = "Select a different Fee Schedule name.", DlgButtons = DialogButtons.OK, DlgType = DialogType.Error });
                NewFrm.ShowDialog(this);
                return false;
            }
            // Duplicates are checked only against names already in cboFeeSchedule, with an exact,
            // case-sensitive comparison. For example, "Standard" blocks "Standard" but not
            // "standard" or "Standard ".
            if (cboFeeSchedule.Items.Cast<clsFeeScheduleWithoutXMLData>().Where(o => o.FeeScheduleName == _ScheduleName).Any() == true)
            {
                frmError NewFrm = new frmError(new DialogInfo() { DlgTitle = "Fee Schedule", DlgMessage = "[" + _ScheduleName + "] already exists.", DlgReason = "Select a different Fee Schedule name.", DlgButtons = DialogButtons.OK, DlgType = DialogType.Error });
                NewFrm.ShowDialog(this);
                return false;
            }
            #endregion
            FeeSchedules clsFeeSchedules = new FeeSchedules();
            string strDBProvided = MibemexVariables.GetData<string>("ProvidedDatabase");
            // The new ID is a GUID in "N" format: 32 hex digits with no hyphens.
            String strFeeScheduleID = Guid.NewGuid().ToString("N");
            // A negative return from CreateFeeschedule is treated as a failed save; the user sees
            // an error dialog and false is returned.
            if (clsFeeSchedules.CreateFeeschedule(strFeeScheduleID, this.SelectedOffice.OfficeID, _ScheduleName, EffectiveDate, strDBProvided) < 0)
            {
                frmError NewFrm = new frmError(new DialogInfo() { DlgTitle = "Fee Schedule", DlgMessage = "[" + _ScheduleName + "] Did Not Save.", DlgReason = "Please try again later", DlgButtons = DialogButtons.OK, DlgType = DialogType.Modify });
                NewFrm.ShowDialog(this);
                return false;
            }


            //In visit, user creates a new fee schedule, it need to load fee schedule
            clsFeeScheduleData newFS = clsFeeSchedules.GetFeeSchedule(strFeeScheduleID);
            // The newly loaded schedule is kept in lastSavedFS only when the form was opened from
            // a parent for updating a visit.
            if (this.callingParent != null && isUpdatingVisit == true)
            {
                this.lastSavedFS = newFS;
            }

            // The schedule is recorded with LogManagement before SaveMangementLog writes the
            // "Created" entry for SelectedUser.
            clsManagement.LogManagement(newFS, "Fee Schedule");
            clsManagement.SaveMangementLog(this.SelectedUser, "Created", "Fee Schedule", null, false);
            return true;
        }
        #endregion
        #region ProcedureCodeGrid Helpers

        #region Grid ValidationTasks

        private void grdFeeSchedule_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Validates a fee-schedule cell by rewriting or restoring the editor's text instead of
        /// cancelling, so the edit always commits. "$" is stripped first. Columns are checked in
        /// this order: the Code name, then int, double and float value types, then the Modifier
        /// name, then everything else.
        /// </summary>
        private void grdFeeSchedule_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The placeholder new row at the bottom of the grid is not validated.
            if (grdFeeSchedule.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }

            object originalValue = grdFeeSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;


            // strNewValue has "$" removed for every column; commas are removed only in the Code,
            // Modifier and fallback branches.
            String strNewValue = e.FormattedValue.ToString().Replace("$", "");
            DataGridViewColumn column = grdFeeSchedule.Columns[e.ColumnIndex];

            if (column.Name == "Code")
            {
                strNewValue = strNewValue.Replace(",", "");
                // A code on a row already saved (isNew false) cannot be changed; the editor is
                // reset to the stored value.
                if (((clsFeeSchedulesDataData)grdFeeSchedule.Rows[e.RowIndex].DataBoundItem).isNew == false)
                {
                    if (grdFeeSchedule.EditingControl != null)
                    {
                        grdFeeSchedule.EditingControl.Text = originalValue == null ? "" : originalValue.ToString();
                        return;
                    }
                }

                //validate the length

                if (strNewValue == "")
                {
                    // An empty code restores the previous value rather than leaving the cell
                    // blank.
                    if (grdFeeSchedule.EditingControl != null)
                    {
                        grdFeeSchedule.EditingControl.Text = originalValue == null ? "" : originalValue.ToString();
                        return;
                    }
                }

                // An over-long code is cut to MAX_FS_CODE_LENGTH characters rather than rejected.
                if (strNewValue.Length > MAX_FS_CODE_LENGTH)
                {
                    if (grdFeeSchedule.EditingControl != null)
                    {
                        grdFeeSchedule.EditingControl.Text = strNewValue.Substring(0, MAX_FS_CODE_LENGTH);
                        return;
                    }
                }

                // A valid code is written back without "$" and commas, so "$12,34" is saved as
                // "1234".
                if (grdFeeSchedule.EditingControl != null)
                {
                    grdFeeSchedule.EditingControl.Text = strNewValue;
                    return;
                }

            }
            else if (column.ValueType == typeof(int))
            {
                int newInt = 0;
                // Unparseable integers restore the original value. Commas are not stripped here
                // and int.TryParse does not accept group separators, so "1,000" reverts.
                if (int.TryParse(strNewValue, out newInt) == false)
                {
                    if (grdFeeSchedule.EditingControl != null)
                    {
                        grdFeeSchedule.EditingControl.Text = originalValue == null ? "" : originalValue.ToString();
                    }
                    return;
                }
            }
            else if (column.ValueType == typeof(double))
            {
                double newDouble = 0.00;
                bool tryParse = double.TryParse(strNewValue, out newDouble);
                bool regMatch = true;
                if (tryParse)
                {
                    // double.TryParse accepts group separators, so under a culture that uses the
                    // comma as group separator "1,234.5" parses to 1234.5 before the pattern
                    // check.
                    if (grdFeeSchedule.Columns[e.ColumnIndex].Name.Contains("Fee"))
                    {
                        // Columns whose name contains "Fee" are checked against Decimal92, all
                        // other double columns against Decimal95. The value is checked as
                        // re-formatted by ToString, not as typed, and a failed check restores the
                        // original value.
                        regMatch = Decimal92.IsMatch(newDouble.ToString(), 0);
                    }
                    else
                    {
                        regMatch = Decimal95.IsMatch(newDouble.ToString(), 0);
                    }
                }

                if (!tryParse || !regMatch)
                {
                    if (grdFeeSchedule.EditingControl != null)
                    {
                        grdFeeSchedule.EditingControl.Text = originalValue == null ? "" : originalValue.ToString();
                    }
                    return;
                }

            }
            else if (column.ValueType == typeof(float))
            {
                float newFloat = 0.00f;
                bool tryParse = float.TryParse(strNewValue, out newFloat);
                bool regMatch = true;
                if (tryParse)
                {
                    if (grdFeeSchedule.Columns[e.ColumnIndex].Name.Contains("Fee"))
                    {
                        regMatch = Decimal92.IsMatch(newFloat.ToString(), 0);
                    }
                    else
                    {
                        regMatch = Decimal95.IsMatch(newFloat.ToString(), 0);
                    }
                }

                if (!tryParse || !regMatch)
                {
                    if (grdFeeSchedule.EditingControl != null)
                    {
                        grdFeeSchedule.EditingControl.Text = originalValue == null ? "" : originalValue.ToString();
                    }
                    return;
                }

            }
            else if (column.Name == "Modifier")
            {
                // Modifier text loses its commas and is cut to MAX_FS_MOD_LENGTH characters; any
                // error text on the cell is cleared afterwards.
                strNewValue = strNewValue.Replace(",", "");
                if (strNewValue.Length > MAX_FS_MOD_LENGTH)
                {
                    if (grdFeeSchedule.EditingControl != null)
                    {
                        grdFeeSchedule.EditingControl.Text = strNewValue.Substring(0, MAX_FS_MOD_LENGTH);
                    }
                    return;
                }
                if (grdFeeSchedule.EditingControl != null)
                {
                    grdFeeSchedule.EditingControl.Text = strNewValue;
                }
                // Clearing ErrorText removes an error mark that DataError or RowValidating may
                // have left on the cell.
                if (grdFeeSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText != null)
                {
                    grdFeeSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = null;
                }
                return;
            }
            else
            {
                // Any other column just has "$" and commas stripped and its error text cleared.
                if (grdFeeSchedule.EditingControl != null)
                {
                    grdFeeSchedule.EditingControl.Text = strNewValue.Replace(",", "");
                }
                if (grdFeeSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText != null)
                {
                    grdFeeSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = null;
                }
            }
        }

        /// <summary>
        /// Runs only for a row with uncommitted changes. A blank Code sets an error on that cell
        /// and cancels, which keeps the user on the row until a code is typed or the edit is
        /// cancelled with ESC.
        /// </summary>
        private void grdFeeSchedule_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            #region Validate that the Code is not empty
            Object originalReason = grdFeeSchedule.Rows[e.RowIndex].Cells["Code"].Value;
            // Rows that were not edited skip validation, so existing rows with blank codes do not
            // block navigation.
            if (grdFeeSchedule.IsCurrentRowDirty == true)
            {
                if (originalReason == null || originalReason.ToString().Trim() == "")
                {
                    grdFeeSchedule.Rows[e.RowIndex].Cells["Code"].ErrorText = "Please put in a Code or press ESC to cancel.";
                    // Cancelling RowValidating stops the grid from moving to another row.
                    e.Cancel = true;
                    return;
                }
                else
                {
                    grdFeeSchedule.Rows[e.RowIndex].Cells["Code"].ErrorText = null;
                }
                #region Validate that new record remains associated with the office

                // A row still marked isNew is stamped with the current schedule's FeeScheduleID
                // and added to its FeeScheduleData list. This ties rows added in the grid to the
                // schedule shown.
                if (grdFeeSchedule.Rows[e.RowIndex].IsNewRow == false)
                {
                    clsFeeSchedulesDataData currentRow = (clsFeeSchedulesDataData)grdFeeSchedule.Rows[e.RowIndex].DataBoundItem;
                    if (currentRow != null)
                    {
                        if (currentRow.isNew == true && this.currentFeeSchedule != null)
                        {
                            var whatever = this.currentFeeSchedule;
                            currentRow.FeescheduleID = ((clsFeeScheduleWithoutXMLData)whatever).FeeScheduleID;

                            // The Contains check stops a row that is validated again from being
                            // added to the list twice.
                            if (whatever.FeeScheduleData.Contains(currentRow) == false)
                            {
                                whatever.FeeScheduleData.Add(currentRow);
                            }
                        }
                    }
                }

                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Formatting errors and all other data errors get different messages on the failing cell.
        /// </summary>
        private void grdFeeSchedule_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Context == DataGridViewDataErrorContexts.Formatting)
            {
                grdFeeSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Cell is in the wrong format, please correct or press ESC to cancel";
            }
            else
            {
                grdFeeSchedule.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Cell Has Errors, please correct or press ESC to cancel";
            }
            // Setting ThrowException to false stops the grid from raising the error; the cell's
            // error text is the only sign of it.
            e.ThrowException = false;
        }

        #endregion
        #endregion


        #region iLockable Members
        /// <summary>
        /// The event handler for On Unlock event
        /// </summary>
        public event EventHandler onUnlock;

        /// <summary>
        /// Unlock button clicked on redacted panel
        /// </summary>
        /// <param name="sender">unlock button</param>
        /// <param name="e"></param>
        private void Redacted_Click(object sender, EventArgs e)
        {
            // The unlock dialog is created for the current user and disposed when it closes.
            using (frmUnlock unlocker = new frmUnlock(this.SelectedUser))
            {
                DialogResult theResult = unlocker.ShowDialog(this);
                if (theResult == System.Windows.Forms.DialogResult.OK)
                {
                    this.Locked = false;
                }
                else if (theResult == System.Windows.Forms.DialogResult.Abort)
                {
                    // An Abort result from the unlock dialog becomes the form's own DialogResult,
                    // which closes the form when it was shown as a modal dialog.
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                }
            }
        }

        /// <summary>
        /// Locking is shown by moving the Redacted panel to the front, where it covers the form's
        /// controls and takes focus. Unlocking sends the panel to the back and raises onUnlock.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;

                // Setting true only raises the panel; onLock is raised by Lock, not by this
                // setter.
                if (value == true)
                {
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    // Sending Redacted to the back uncovers the form's controls again.
                    Redacted.SendToBack();
                    this.Focus(); //Focus seems to default to the bttnLock button and we have to override that.
                    //Send the onUnlock event to tell other controls that they are unlocked as well
                    if (this.onUnlock != null)
                    {
                        onUnlock(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Locks the form (bttnLock_Click)
        /// </summary>
        /// <param name="sender">The object that sent the event (usually bttnLock)</param>
        /// <param name="e">The event arguments</param>
        public void Lock(Object sender, EventArgs e)
        {
            // Locked is set before onLock is raised, so handlers already see the form as locked.
            // The caller's event arguments are passed on unchanged.
            this.Locked = true;
            if (this.onLock != null)
            {
                this.onLock(this, e);
            }
        }

        /// <summary>
        /// The event handler for onLock events.
        /// </summary>
        public event EventHandler onLock;

        /// <summary>
        /// Unlocks the form
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The event arguments sent by the object that sent the event.</param>
        public void Unlock(Object sender, EventArgs e)
        {
            // Setting Locked to false already raises onUnlock in the setter before this method's
            // own check runs.
            this.Locked = false;
            if (this.onUnlock != null)
            {
                onUnlock(this, new EventArgs());
            }
        }
        #endregion




        /// <summary>
        /// Supplies no office list: the getter returns null, so callers must handle null.
        /// </summary>
        public clsOfficesData[] selectedOffices
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// No grid is exposed; the getter returns null.
        /// </summary>
        public DataGridView DataGrid
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// No start date is given; the getter returns default(DateTime).
        /// </summary>
        public DateTime beginDate
        {
            get
            {
                return default(DateTime);
            }
        }
    }
}
