/*
 * Handles the closing sequence and the search, filter and list-drawing events of the management
 * form. On closing, it pushes any lookup lists and last-saved records back to the calling parent
 * and tells subscribers to reload. After closing, it disposes the search debouncers, fonts and
 * tooltips and unhooks its event handlers. Search boxes do not filter on every keystroke: each
 * TextChanged handler calls a debouncer, and the search methods build the row filters. The
 * modifier search builds a DataView RowFilter with LIKE, escaped by EscapeLikeValue, while the
 * risk and payor searches use SearchDataGridView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Modifiers;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region Methods

        public void SuspendGridSave()
        {
        }

        public void ResumeGridSave(bool DoSave)
        {
        }

        /// <summary>
        /// Runs after FormClosing, so any lists have already been handed back to the parent before
        /// these resources go. Each debouncer is disposed with ?. so a null debouncer is skipped.
        /// The handlers are unhooked so the tab control and LockSource no longer call into this
        /// form.
        /// </summary>
        private void frmManagement_FormClosed(object sender, FormClosedEventArgs e)
        {
            PatientSearchDebouncer?.Dispose();
            AttendingSearchDebouncer?.Dispose();
            RequestingSearchDebouncer?.Dispose();
            ResidentSearchDebouncer?.Dispose();
            MacroSearchDebouncer?.Dispose();
            SpecialtySearchDebouncer?.Dispose();
            ModifierSearchDebouncer?.Dispose();
            RiskSearchDebouncer?.Dispose();
            PayorSearchDebouncer?.Dispose();

            tabcManagement.DrawItem -= tabcManagement_DrawItem;

            if (LockSource != null) { LockSource.onLock -= Lock; }
            ftArial11.Dispose();
            ttFeeSchedules.Dispose();

            // Any exception from Nuke is swallowed so that it cannot stop the form's own Dispose
            // call below.
            try
            {
                clsLoadingImage.Nuke();
            }
            catch { }

            this.Dispose();
        }

        /// <summary>
        /// Only does parent work when callingParent is set. The working image is shown over the
        /// parent while each non-null lookup list is copied back to it.
        /// </summary>
        private void frmManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (callingParent != null)
            {
                cls_LoadingImage.ParentForm = callingParent as Form;
                cls_LoadingImage.ShowWorkingImage(false);

                if (PatLookup != null)
                {
                    // The reloading flag is cleared after the list is handed over. The
                    // onDataChange delegate is copied to a local first, so a handler removed
                    // between the null check and the call cannot cause a null invocation. The same
                    // step is repeated for each lookup list.
                    callingParent.SetPatientList(PatLookup);
                    isReloadingPatients = false;

                    var change = onDataChange;
                    if (change != null)
                    {
                        change(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = "Reload", Area = "Patient" });
                    }
                }

                if (APLookup != null)
                {
                    callingParent.SetAttendingProviderList(APLookup);
                    isReloadingAPs = false;

                    var change = onDataChange;
                    if (change != null)
                    {
                        change(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = "Reload", Area = "Attending Provider" });
                    }
                }

                if (RPLookup != null)
                {
                    callingParent.SetRequestingProviderList(RPLookup);
                    isReloadingRPs = false;

                    var change = onDataChange;
                    if (change != null)
                    {
                        change(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = "Reload", Area = "Requesting Provider" });
                    }
                }

                if (ResidentLookup != null)
                {
                    callingParent.SetResidentList(ResidentLookup);
                    isReloadingResidents = false;

                    var change = onDataChange;
                    if (change != null)
                    {
                        change(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = "Reload", Area = "Resident" });
                    }
                }

                if (FSLookup != null)
                {
                    callingParent.SetFeeScheduleList(FSLookup);
                    isReloadingFeeSchedules = false;

                    var change = onDataChange;
                    if (change != null)
                    {
                        change(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = "Reload", Area = "Feeschedule" });
                    }
                }

                if (PayorLookup != null)
                {
                    callingParent.SetPayorList(PayorLookup);
                    isReloadingPayors = false;

                    var change = onDataChange;
                    if (change != null)
                    {
                        change(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = "Reload", Area = "Payor" });
                    }
                }

                if (RiskLookup != null)
                {
                    callingParent.SetRiskElementList(RiskLookup);
                    isReloadingRisks = false;

                    var change = onDataChange;
                    if (change != null)
                    {
                        change(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = "Reload", Area = "Risk Element" });
                    }
                }

                // When the form was opened to update a visit, each record last saved here goes
                // back to the parent; a null record leaves the parent's information for that area
                // unchanged.
                if (isUpdatingVisit)
                {
                    if (lastSavedPat != null) { callingParent.SetPatientInformation(lastSavedPat); }
                    if (lastSavedAP != null) { callingParent.SetAttendingProviderInformation(lastSavedAP); }
                    if (lastSavedPR != null) { callingParent.SetRequestingProviderInformation(lastSavedPR); }
                    if (lastSavedFS != null) { callingParent.SetFeeScheduleInformation(lastSavedFS); }
                    if (lastSavedPY != null) { callingParent.SetPayorInformation(lastSavedPY); }
                    if (lastSavedRes != null) { callingParent.SetResidentInformation(lastSavedRes); }
                }

                cls_LoadingImage.CloseWorkingImage();
            }

            // The window size is saved whether or not a calling parent exists.
            FormSizer.SaveSize(this);
        }

        /// <summary>
        /// For a ComboBox in DropDown style, each key press except '&amp;' and '(' queues a
        /// Down-arrow keystroke through SendKeys to the focused control.
        /// </summary>
        private void cboDropDownStyleCombo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '&' && e.KeyChar != '(' && ((ComboBox)sender).DropDownStyle == ComboBoxStyle.DropDown)
            {
                SendKeys.Send("{DOWN}");
            }
        }

        /// <summary>
        /// FilterNoteMacros rebuilds the list and loses the selection, so the selected macros are
        /// copied first. Each one is then found again by its exact MacroName and reselected. If
        /// none of them is still listed, the first item is selected, provided the list is not
        /// empty.
        /// </summary>
        private void rbtnHideNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (lbxMacros.SelectedItems.Count > 0)
            {
                bool isSelected = false;
                var Selected = lbxMacros.SelectedItems.Cast<clsNoteMacrosData>().ToList();
                cls_Management.FilterNoteMacros();
                lbxMacros.ClearSelected();
                foreach (var item in Selected)
                {
                    if (item != null)
                    {
                        int idx = lbxMacros.FindStringExact(item.MacroName);
                        if (idx != -1 && idx < lbxMacros.Items.Count) { lbxMacros.SelectedIndex = idx; isSelected = true; }
                    }
                }
                if (!isSelected && lbxMacros.Items.Count > 0)
                {
                    lbxMacros.SelectedIndex = 0;
                }
            }
            else
            {
                cls_Management.FilterNoteMacros();
            }
        }

        /// <summary>
        /// Owner-draws a macro name. Archived macros are drawn in maroon unless selected, so the
        /// selection colours stay readable. NoPrefix stops an '&amp;' in a name from being taken as
        /// a mnemonic underline. A null macro or name returns before the focus rectangle is drawn.
        /// </summary>
        private void lbxNoteMacros_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox li = (ListBox)sender;
            if (li.Items.Count > e.Index && e.Index >= 0 && li.Items[e.Index] is clsNoteMacrosData)
            {
                clsNoteMacrosData macro = (clsNoteMacrosData)li.Items[e.Index];
                if (macro == null || macro.MacroName == null) return;

                // Save current colors into held variables
                System.Drawing.Color PenColor = e.ForeColor;
                Color BrushColor = e.BackColor;
                bool Selected = e.State.HasFlag(DrawItemState.Selected);
                if (macro.Archive && !Selected)
                {
                    PenColor = Color.Maroon;
                }

                using (SolidBrush brush = new SolidBrush(BrushColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);

                    TextRenderer.DrawText(e.Graphics, macro.MacroName, e.Font, e.Bounds, PenColor, BrushColor, TextFormatFlags.NoPrefix);
                }
            }
            e.DrawFocusRectangle();
        }

        private void bttnSpecialtyFromProvided_Click(object sender, EventArgs e)
        {
            cls_Management.ImportProvidedSpecialties();
        }

        private void bttnModifierFromProvided_Click(object sender, EventArgs e)
        {
            cls_Management.ImportProvidedModifiers();
        }

        /// <summary>
        /// Returns a (title, message) pair. In each FieldData tuple, Item2 == 0 means the field was
        /// blank; any other value is the maximum length that was exceeded. For example, with
        /// isMultiple true, ObjectPlural "Payors" and FieldData [("Payor ID", 0), ("Payor", 40)],
        /// the title is "Invalid Payors". The message lists "Payor ID is blank" and "Payor is
        /// longer than 40 characters" under "The following errors exist:". It ends with "These
        /// Payors are not valid and were not imported."
        /// </summary>
        private Tuple<string, string> GetInvalidImportFieldMessage(string ObjectName, string ObjectPlural, bool isMultiple, List<Tuple<string, int>> FieldData)
        {
            string objSingleOrPlural = isMultiple ? ObjectPlural : ObjectName;
            string a = "";
            if (isMultiple)
            {
                a = "";
            }
            else
            {
                // The article is "an " when the first character is in Vowels. ObjectName must be
                // non-empty here, because First() throws on an empty string.
                a = Vowels.Contains(objSingleOrPlural.First()) ? "an " : "a ";
            }
            string s = "The file contained " + a + objSingleOrPlural + " with invalid data.";
            string e = isMultiple ? "These " + ObjectPlural + " are not valid and were not imported." : "This " + ObjectName + " is not valid and was not imported.";
            int cnt = FieldData.Count;
            string msg = "";
            if (cnt > 0)
            {
                if (cnt > 1)
                {
                    s += "\nThe following errors exist:";
                }
                else
                {
                    s += "\nThe following error exists:";
                }
                foreach (Tuple<string, int> tup in FieldData)
                {
                    if (tup.Item2 == 0)
                    {
                        s += "\n   " + tup.Item1 + " is blank";
                    }
                    else
                    {
                        s += String.Format("\n   {0} is longer than {1} characters", tup.Item1, tup.Item2);
                    }
                }
                msg = s + "\n\n" + e;
            }
            else
            {
                // With no field details, a single sentence is used instead of the error list.
                msg = "The file contained invalid " + objSingleOrPlural + ". " + e;
            }

            return new Tuple<string, string>("Invalid " + objSingleOrPlural, msg);
        }

        /// <summary>
        /// Scales item height to the display DPI. For example, at 144 DPI dpiScale is 1.5, so a
        /// 9-point font gives Round(9 × 1.5 × 1.7) = 23 pixels. The width is fixed at 233.
        /// </summary>
        public void lbxMacros_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            ListBox li = (ListBox)sender;

            // Rather than replace me in the designer, just dynamically nudge me to
            // make this legible for high-DPI displays
            float dpiScale;
            using (Graphics g = li.CreateGraphics())
            {
                dpiScale = g.DpiY / 96;
            }
            int desiredHeight = (int)Math.Round(li.Font.Size * dpiScale * 1.7);

            e.ItemHeight = desiredHeight;
            e.ItemWidth = 233;
        }

        /// <summary>
        /// Filters the grid's bound DataTable through its DefaultView and matches the text anywhere
        /// in Modifier or Description. Blank or whitespace text removes the filter. If the grid has
        /// no DataTable or the table has no rows, the current filter is left as it is.
        /// </summary>
        private void SearchModifiers()
        {
            DataTable dt = grdModifiers.DataSource as DataTable;
            if (dt != null && dt != null && dt.Rows.Count > 0)
            {
                if (string.IsNullOrWhiteSpace(txtSearchModifiers.Text))
                {
                    dt.DefaultView.RowFilter = string.Empty;
                    return;
                }

                string addFilterWildCard = EscapeLikeValue(txtSearchModifiers.Text.Trim());
                // The trimmed text is escaped before the % wildcards are added around it, so
                // characters the user types are matched literally.
                dt.DefaultView.RowFilter = "[Modifier] LIKE '%" + addFilterWildCard.Trim() + "%' OR [Description] LIKE '%" + addFilterWildCard.Trim() + "%'";
            }
        }

        /// <summary>
        /// Escapes text for a DataColumn LIKE expression. The wildcards % and *, and the brackets
        /// themselves, are wrapped in [] so they match literally, and a single quote is doubled to
        /// stay inside the quoted literal. For example, "50%" becomes "50[%]" and "O'Neil" becomes
        /// "O''Neil".
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            var sb = new System.Text.StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '[':
                    case ']':
                    case '%':
                    case '*':
                        sb.Append('[').Append(ch).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Passes the change to the debouncer instead of searching directly; the search methods run
        /// from the debouncers.
        /// </summary>
        private void txtSearchModifiers_TextChanged(object sender, EventArgs e)
        {
            ModifierSearchDebouncer.Invoke();
        }

        private void SearchRisks()
        {
            SearchDataGridView(grdRiskElements, "Risk Element", txtSearchRisks.Text);
        }

        private void txtSearchRisks_TextChanged(object sender, EventArgs e)
        {
            RiskSearchDebouncer.Invoke();
        }

        /// <summary>
        /// The checked radio button picks the column to search. If none is checked, a null column
        /// name is passed on.
        /// </summary>
        private void SearchPayors()
        {
            string PayorColumnToSearch = null;
            if (rbtnPayorID.Checked)
            {
                PayorColumnToSearch = "Payor ID";
            }
            else if (rbtnPayorName.Checked)
            {
                PayorColumnToSearch = "Payor";
            }
            else if (rbtnPayorFee.Checked)
            {
                PayorColumnToSearch = "Default Fee Schedule";
            }

            SearchDataGridView(grdPayors, PayorColumnToSearch, txtSearchPayors.Text);
        }

        /// <summary>
        /// CheckedChanged fires for both the button being unchecked and the one being checked.
        /// Reacting only to the checked one runs the search once per switch.
        /// </summary>
        private void rbtnPayorSearch_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rtn = sender as RadioButton;
            if (rtn != null && rtn.Checked)
            {
                SearchPayors();
            }
        }

        private void txtSearchPayors_TextChanged(object sender, EventArgs e)
        {
            PayorSearchDebouncer.Invoke();
        }

        /// <summary>
        /// Clearing the text raises TextChanged, so the cleared search goes through the same
        /// debouncer as typing and removes the filter. Each clear button below works the same way.
        /// </summary>
        private void bttnClearPatientSearch_Click(object sender, EventArgs e)
        {
            txtPatientSearch.Text = string.Empty;
        }

        private void bttnClearAttendingSearch_Click(object sender, EventArgs e)
        {
            txtSearchAttendingProvider.Text = string.Empty;
        }

        private void bttnClearRequestingSearch_Click(object sender, EventArgs e)
        {
            txtSearchRequestingProvider.Text = string.Empty;
        }

        private void bttnClearResidentSearch_Click(object sender, EventArgs e)
        {
            txtSearchResident.Text = string.Empty;
        }

        private void bttnClearNoteMacroSearch_Click(object sender, EventArgs e)
        {
            txtNoteMacrosSearchText.Text = string.Empty;
        }

        private void bttnClearModifierSearch_Click(object sender, EventArgs e)
        {
            txtSearchModifiers.Text = string.Empty;
        }

        private void bttnClearSpecialtySearch_Click(object sender, EventArgs e)
        {
            txtSearchSpecialties.Text = string.Empty;
        }

        private void bttnClearRiskSearch_Click(object sender, EventArgs e)
        {
            txtSearchRisks.Text = string.Empty;
        }

        private void bttnClearPayorSearch_Click(object sender, EventArgs e)
        {
            txtSearchPayors.Text = string.Empty;
        }

        /// <summary>
        /// Disposes the designer's components container, when one exists, along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
