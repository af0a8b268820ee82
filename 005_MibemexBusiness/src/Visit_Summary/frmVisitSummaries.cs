/*
 * Builds the Visit Summaries window in code and gives its named controls to a clsVisitSummary that
 * is rebuilt each time the visit type changes. Loading fills the offices, reviewers, grid layout
 * and saved filters, then has the Report Sidebar load. Query reads the visits for the chosen
 * offices and dates and recomputes the status choices, codes, service types, totals and row
 * colours, while committing any other filter only refilters and recomputes over the rows already
 * loaded. The iReportable members give the sidebar the current control values, read the statistics
 * back from their text boxes and apply saved layouts. Closing saves the filter settings and grid
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business.Reports;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Visit_Summary
{
    /// <summary>
    /// The Visit Summaries screen: the offices, dates and filters, the grid of visits with their notes and note
    /// macros, the statistics, and delete / restore / archive, all driven by clsVisitSummary over the controls it
    /// finds by name. Double-clicking a visit opens it on the main window. The Report Sidebar makes the visit reports
    /// from the listed visits and statistics (iReportable), the Encounter Detail Report from the selected visits.
    /// </summary>
    public class frmVisitSummaries : Form, iReportable
    {
        private readonly iLoginUser user;
        /// <summary>
        /// May be null; when set, its onLock event locks this screen from OnLoad until the form
        /// closes.
        /// </summary>
        private readonly iLockable lockSource;
        /// <summary>
        /// Null until LoadSummary first runs and replaced whenever the visit type changes; the
        /// event handlers read this field on each call, so they always reach the current instance.
        /// </summary>
        private clsVisitSummary cls_VisitSummary;
        private Panel pnlFilters, pnlStatistics;
        private DataGridView grdVisits;
        private ComboBox cboSummaryType;
        private ReportSidebar ucReportSidebar;

        /// <summary>The visit double-clicked, which the main window opens.</summary>
        public string SelectedVisitID { get; private set; }

        public frmVisitSummaries(iLoginUser user, iLockable lockSource)
        {
            this.user = user;
            this.lockSource = lockSource;
            InitializeComponent();
        }

        /// <summary>
        /// The local Filter helper stacks the left panel's controls, moving y by 17 for a caption
        /// and by height plus 6. Statistics are name/caption pairs laid out four per row, 200 px
        /// apart and 22 px down; e.g. pair 5 (txtAccuratelyCodedPercent) lands in column 1, row 1,
        /// label at (206, 28). The grid is added first so that, docking in reverse z-order, it
        /// fills whatever the other docked panels leave.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "Visit Summaries";
            ClientSize = new Size(1350, 700);
            StartPosition = FormStartPosition.CenterParent;

            pnlFilters = new Panel { Name = "pnlFilters", Dock = DockStyle.Left, Width = 260, AutoScroll = true };
            int y = 6;
            T Filter<T>(string caption, T control, int height = 21) where T : Control
            {
                if (caption != null)
                {
                    pnlFilters.Controls.Add(new Label { Text = caption, Location = new Point(6, y), Size = new Size(240, 16) });
                    y += 17;
                }
                control.Location = new Point(6, y);
                control.Size = new Size(240, height);
                pnlFilters.Controls.Add(control);
                y += height + 6;
                return control;
            }
            cboSummaryType = Filter("Visits:", new ComboBox { Name = "cboSummaryType", DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(clsVisitSummary.SummaryType)) });
            Filter("Offices:", new ListBox { Name = "lbxVisitMasterOffices", SelectionMode = SelectionMode.MultiExtended }, 70);
            var rbtnVisitDate = Filter(null, new RadioButton { Name = "rbtnVisitDate", Text = "Visit date", Checked = true }, 18);
            Filter(null, new RadioButton { Name = "rbtnAuditDate", Text = "Audit date" }, 18);
            Filter("From:", new DateTimePicker { Name = "dateBegin", Format = DateTimePickerFormat.Short, Value = DateTime.Today.AddMonths(-1) });
            Filter("To:", new DateTimePicker { Name = "dateEnd", Format = DateTimePickerFormat.Short });
            var query = Filter(null, new Button { Name = "bttnQuery", Text = "&Query" }, 24);
            Filter("Status:", new ComboBox { Name = "cboStatus", DropDownStyle = ComboBoxStyle.DropDownList });
            Filter("Variance:", new ComboBox { Name = "cboVariance", DropDownStyle = ComboBoxStyle.DropDownList, DataSource = new List<string> { "", "Overcoded", "Undercoded", "WC", "-4", "-3", "-2", "-1", "0", "1", "2", "3", "4" } });
            Filter("Billed E/M:", new ComboBox { Name = "cboBilledEM", DropDownStyle = ComboBoxStyle.DropDownList });
            Filter("Attending providers:", new MultiDropDown.MultiDropDown { Name = "mddAttending" });
            Filter("Requesting providers:", new MultiDropDown.MultiDropDown { Name = "mddRequesting" });
            Filter("Specialty:", new ComboBox { Name = "cboSpecialty", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Specialty" });
            Filter("Service type:", new ComboBox { Name = "cboServiceCategory", DropDownStyle = ComboBoxStyle.DropDownList });
            Filter("Sub-service type:", new ComboBox { Name = "cboSubCategory", DropDownStyle = ComboBoxStyle.DropDownList });
            Filter("Note macro:", new ComboBox { Name = "cboNoteMacro", DropDownStyle = ComboBoxStyle.DropDownList });
            Filter("Reviewer:", new ComboBox { Name = "cboReviewerUser", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
            var clear = Filter(null, new Button { Name = "bttnClearFilters", Text = "C&lear Filters" }, 24);

            pnlStatistics = new Panel { Name = "pnlStatistics", Dock = DockStyle.Bottom, Height = 230 };
            string[] statistics = { "txtTotalVisits", "Visits", "txtTotalBilled", "Billed", "txtTotalPoints", "Points", "txtFinancialError", "Financial error",
                "txtAccuratelyCoded", "Accurately coded", "txtAccuratelyCodedPercent", "%", "txtOverBilled", "Over billed", "txtOverBilledPercent", "%",
                "txtOverBilledAmount", "Over billed $", "txtUnderBilled", "Under billed", "txtUnderBilledPercent", "%", "txtUnderBilledAmount", "Under billed $",
                "txtWrongCategory", "Wrong category", "txtWrongCategoryPercent", "%", "txtNonCompliantTP", "Non-compliant TP", "txtNonCompliantTPPercent", "%",
                "txtDiagnosisAccuracy", "Diagnosis accuracy", "txtDiagnosisAccuracyPercent", "%", "txtProcedureAccuracy", "Procedure accuracy", "txtProcedureAccuracyPercent", "%",
                "txtModifierAccuracy", "Modifier accuracy", "txtModifierAccuracyPercent", "%", "txtProvRVU", "Provider RVU", "txtUserRVU", "Reviewer RVU" };
            for (int i = 0; i < statistics.Length / 2; i++)
            {
                int column = i % 4, row = i / 4;
                pnlStatistics.Controls.Add(new Label { Text = statistics[i * 2 + 1], Location = new Point(6 + column * 200, 6 + row * 22), Size = new Size(110, 18) });
                pnlStatistics.Controls.Add(new TextBox { Name = statistics[i * 2], ReadOnly = true, Location = new Point(118 + column * 200, 4 + row * 22), Size = new Size(76, 20) });
            }
            var notes = new RichTextBox { Name = "rtbxSelectedVisitNotes", ReadOnly = true, Location = new Point(6, 140), Size = new Size(520, 84) };
            var macros = new RichTextBox { Name = "rtxNoteMacros", ReadOnly = true, Location = new Point(530, 140), Size = new Size(300, 84) };
            pnlStatistics.Controls.AddRange(new Control[] { notes, macros });

            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var close = new Button { Text = "&Close", DialogResult = DialogResult.Cancel, AutoSize = true };
            var delete = new Button { Name = "bttnDelete", Text = "&Delete", AutoSize = true };
            var deletePermanent = new Button { Name = "bttnDeletePermanent", Text = "Delete &Permanently", AutoSize = true };
            var restore = new Button { Name = "bttnRestore", Text = "&Restore", AutoSize = true };
            var archive = new Button { Name = "bttnArchive", Text = "&Archive", AutoSize = true };
            var restoreArchived = new Button { Name = "bttnRestoreArchived", Text = "Restore Arc&hived", AutoSize = true };
            pnlButtons.Controls.AddRange(new Control[] { close, restoreArchived, archive, restore, deletePermanent, delete });

            grdVisits = new DataGridView { Name = "grdVisits", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            ucReportSidebar = new ReportSidebar(this);
            Controls.AddRange(new Control[] { grdVisits, pnlStatistics, pnlButtons, ucReportSidebar, pnlFilters });
            CancelButton = close;

            query.Click += (s, e) => Query();
            clear.Click += (s, e) => { cls_VisitSummary.ClearAllFilters(); this.Filter(); };
            delete.Click += (s, e) => { cls_VisitSummary.DeleteVisit(this); Query(); };
            deletePermanent.Click += (s, e) => { cls_VisitSummary.DeleteVisitPermanent(this); Query(); };
            restore.Click += (s, e) => { cls_VisitSummary.RestoreVisit(this); Query(); };
            archive.Click += (s, e) => { cls_VisitSummary.ArchiveVisit(this); Query(); };
            restoreArchived.Click += (s, e) => { cls_VisitSummary.RestoreArchivedVisit(this); Query(); };
            foreach (Control filter in pnlFilters.Controls)
                if (filter is ComboBox && filter != cboSummaryType)
                    ((ComboBox)filter).SelectionChangeCommitted += (s, e) => this.Filter();
            cboSummaryType.SelectionChangeCommitted += (s, e) => { cls_VisitSummary.ClearData(); LoadSummary(); };
            grdVisits.SelectionChanged += (s, e) => { if (!cls_VisitSummary.isloading) cls_VisitSummary.GetVisitNotes(); };
            grdVisits.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                SelectedVisitID = ((DataRowView)grdVisits.Rows[e.RowIndex].DataBoundItem)["VisitID"].ToString();
                DialogResult = DialogResult.OK;
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (lockSource != null)
                lockSource.onLock += Lock;
            // Runs after base.OnLoad, once all controls exist and the lock subscription is in
            // place.
            LoadSummary();
        }

        private void LoadSummary()
        {
            try
            {
                // A fresh instance for the selected visit type, working over the form's controls.
                cls_VisitSummary = new clsVisitSummary((clsVisitSummary.SummaryType)cboSummaryType.SelectedItem, user);
                cls_VisitSummary.SetControls(Controls);
                MibemexVariables.SetData("VisitSummaryXML", cls_VisitSummary);
                cls_VisitSummary.LoadOffices();
                cls_VisitSummary.LoadOfficeData();
                LoadReviewers();
                cls_VisitSummary.LoadGridLayout();
                // Saved filter settings are applied only after the office, reviewer and grid lists
                // are filled.
                cls_VisitSummary.LoadFilterSettings(pnlFilters);
                // Last, because LoadReports reads selectedOffices, which needs the office list
                // filled.
                ucReportSidebar.LoadReports();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and the screen stays open with
                // whatever had loaded.
                frmError.logException(ex);
                frmError.ShowErrorDialog(new Dialog.DialogInfo.DialogInfo { DlgTitle = "Visit Summaries", DlgReason = "The visits could not be loaded.", DlgMessage = ex.Message, DlgButtons = Dialog.DialogInfo.DialogButtons.OK, DlgType = Dialog.DialogInfo.DialogType.Error }, ex, this);
            }
        }

        private void LoadReviewers()
        {
            var reviewers = new DataTable();
            reviewers.Columns.Add("UserID");
            reviewers.Columns.Add("Name");
            // A blank first row lets the reviewer list show no reviewer chosen.
            reviewers.Rows.Add("", "");
            foreach (var reviewer in new Users().GetUsers())
                reviewers.Rows.Add(reviewer.UserID, reviewer.UserDisplay);
            ((ComboBox)pnlFilters.Controls["cboReviewerUser"]).DataSource = reviewers;
        }

        /// <summary>Reads the visits of the chosen offices and dates, then filters and totals them.</summary>
        private void Query()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                var adUsers = new Dictionary<string, string>();
                // Active Directory names are gathered only on a domain; otherwise an empty map is
                // passed.
                if (clsADUserAccess.OnDomain)
                    foreach (var adUser in new clsADUserAccess().GetADUsers())
                        adUsers[adUser.UserID] = adUser.UserDisplay;
                // The first argument is true when filtering by visit date, the negation of
                // AuditDateFilter.
                cls_VisitSummary.GetVisitMaster(!cls_VisitSummary.AuditDateFilter, cls_VisitSummary.BeginDate, cls_VisitSummary.EndDate, adUsers);
                var status = (ComboBox)pnlFilters.Controls["cboStatus"];
                // Rebuilt from the loaded visits: a blank entry, then the distinct non-empty Stat
                // values sorted; e.g. Done, blank, Open, Done gives "", "Done", "Open".
                status.DataSource = new[] { "" }.Concat(cls_VisitSummary.dt_Visits.AsEnumerable().Select(r => r["Stat"].ToString()).Where(s => s != "").Distinct().OrderBy(s => s)).ToList();
                cls_VisitSummary.RunLoadEMCodes();
                cls_VisitSummary.setServiceType();
                cls_VisitSummary.setSubServiceType();
                cls_VisitSummary.Calculate();
                cls_VisitSummary.ColourRows();
            }
            finally { Cursor = Cursors.Default; }
        }

        private void Filter()
        {
            // Does nothing before the first load, while clsVisitSummary is loading, or before any
            // query has loaded visits.
            if (cls_VisitSummary == null || cls_VisitSummary.isloading || cls_VisitSummary.dt_Visits == null)
                return;
            cls_VisitSummary.FilterVisits();
            cls_VisitSummary.Calculate();
            cls_VisitSummary.ColourRows();
        }

        private void LockScreen(object sender, EventArgs e)
        {
            using (var unlock = new frmUnlock(user))
            {
                // OK unlocks through the lock source; Abort closes this screen with Abort; any
                // other result just returns.
                DialogResult result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                    lockSource.Unlock(this, EventArgs.Empty);
                else if (result == DialogResult.Abort)
                    DialogResult = DialogResult.Abort;
            }
        }

        #region iReportable Members

        public event EventHandler onLock;
        public event EventHandler onUnlock;
        public bool Locked { get; set; }

        /// <summary>Locks this screen with its lock source, and the report screens opened on it.</summary>
        public void Lock(object sender, EventArgs e)
        {
            // Locked is true only while the unlock dialog is open and is cleared afterwards
            // whatever the dialog returned.
            Locked = true;
            // Report screens subscribed to onLock lock as well.
            onLock?.Invoke(this, e);
            LockScreen(sender, e);
            Locked = false;
        }

        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            onUnlock?.Invoke(this, e);
        }

        /// <summary>
        /// The setter ignores its value.
        /// </summary>
        public iLoginUser SelectedUser { get { return user; } set { } }

        /// <summary>
        /// The offices selected in the list, in list order.
        /// </summary>
        public clsOfficesData[] selectedOffices => ((ListBox)pnlFilters.Controls["lbxVisitMasterOffices"]).SelectedItems.Cast<clsOfficesData>().ToArray();

        public DataGridView DataGrid => grdVisits;

        public DateTime beginDate => ((DateTimePicker)pnlFilters.Controls["dateBegin"]).Value;

        public DateTime endDate => ((DateTimePicker)pnlFilters.Controls["dateEnd"]).Value;

        public bool isVisit => ((RadioButton)pnlFilters.Controls["rbtnVisitDate"]).Checked;

        /// <summary>
        /// Blank display names are dropped; with no provider left the result is "All Providers",
        /// which makeXML writes as an empty filter, and several names are joined by newlines.
        /// </summary>
        public string provider
        {
            get
            {
                var attending = (MultiDropDown.MultiDropDown)pnlFilters.Controls["mddAttending"];
                var providers = attending.SelectedItems == null ? new List<string>() : attending.GetSelectedDisplays<string>().Where(o => o != "").ToList();
                return providers.Count == 0 ? "All Providers" : string.Join("\n", providers);
            }
        }

        /// <summary>The statistics the screen shows for its visits.</summary>
        public summary stats
        {
            get
            {
                // Thousands separators are stripped before conversion; e.g. "1,234" gives 1234,
                // while Percent converts its text unchanged.
                int Count(string name) => DataConversion.ToInteger(pnlStatistics.Controls[name].Text.Replace(",", ""));
                float Percent(string name) => (float)DataConversion.ToDouble(pnlStatistics.Controls[name].Text);
                decimal Amount(string name) => (decimal)DataConversion.ToDouble(pnlStatistics.Controls[name].Text.Replace(",", ""));
                // Reads "earned/possible"; the appended '/' ensures at least two parts, e.g.
                // "1,250/2,000" gives 1250 and 2000, and empty text gives two empty parts.
                string[] points = (pnlStatistics.Controls["txtTotalPoints"].Text.Replace(",", "") + "/").Split('/');
                return new summary
                {
                    totalVisits = Count("txtTotalVisits"), billed = Amount("txtTotalBilled"),
                    NumAccuratelyCoded = Count("txtAccuratelyCoded"), PercentAccuratelyCoded = Percent("txtAccuratelyCodedPercent"),
                    NumUnderCoded = Count("txtUnderBilled"), PercentUnderCoded = Percent("txtUnderBilledPercent"), Underbilled = Amount("txtUnderBilledAmount"),
                    NumOverCoded = Count("txtOverBilled"), PercentOverCoded = Percent("txtOverBilledPercent"), Overbilled = Amount("txtOverBilledAmount"),
                    NumWrongCategory = Count("txtWrongCategory"), PercentWrongCategory = Percent("txtWrongCategoryPercent"),
                    NumDiagnosisAccuracy = Count("txtDiagnosisAccuracy"), PercentDiagnosisAccuracy = Percent("txtDiagnosisAccuracyPercent"),
                    NumProcedureAccuracy = Count("txtProcedureAccuracy"), PercentProcedureAccuracy = Percent("txtProcedureAccuracyPercent"),
                    NumNonCompliantTP = Count("txtNonCompliantTP"), PercentNonCompliantTP = Percent("txtNonCompliantTPPercent"),
                    PercentFinancialError = Percent("txtFinancialError"),
                    str_TotalProvRVU = DataConversion.ToDouble(pnlStatistics.Controls["txtProvRVU"].Text).ToString(),
                    str_TotalUserRVU = DataConversion.ToDouble(pnlStatistics.Controls["txtUserRVU"].Text).ToString(),
                    str_TotalPoints = DataConversion.ToInteger(points[0]).ToString(), str_PossiblePoints = DataConversion.ToInteger(points[1]).ToString()
                };
            }
        }

        /// <summary>Applies a saved report layout: its filters (and providers) and its grid columns.</summary>
        public void updateControl(clsReportOptionsData savedReport, bool FilterOverride, bool ColumnSortOverride, bool UseFilteredProviders)
        {
            // Sets each saved filter value on clsVisitSummary, then refilters the loaded rows
            // once.
            if (FilterOverride)
            {
                cls_VisitSummary.EMCode = savedReport.BilledEM;
                cls_VisitSummary.Variance = savedReport.Variance;
                cls_VisitSummary.Status = savedReport.Status;
                cls_VisitSummary.NoteMacro = savedReport.NoteMacro;
                cls_VisitSummary.User = savedReport.Reviewer;
                cls_VisitSummary.ServiceType = savedReport.Service;
                cls_VisitSummary.SubServiceType = savedReport.SubService;
                cls_VisitSummary.Specialty = savedReport.Specialty;
                if (UseFilteredProviders)
                {
                    ((MultiDropDown.MultiDropDown)pnlFilters.Controls["mddAttending"]).SetSelectedItems("ProviderID", savedReport.AttendingIDs);
                    ((MultiDropDown.MultiDropDown)pnlFilters.Controls["mddRequesting"]).SetSelectedItems("ProviderID", savedReport.RequestingIDs);
                }
                // Filter's guard means this has no effect before visits have been queried.
                Filter();
            }
            if (ColumnSortOverride)
            {
                // Takes the first Columns element anywhere in the layout; without one, the grid
                // columns are left unchanged.
                XElement columns = XDocument.Parse(savedReport.VisitSummaryXML).Descendants("Columns").FirstOrDefault();
                if (columns != null)
                    cls_VisitSummary.LoadGridLayout(columns);
            }
        }

        /// <summary>Holds the grid layout's saving (clsVisitSummary saves nothing while it loads).</summary>
        public void SuspendGridSave()
        {
            // While isloading is set, Filter returns early and a grid selection change does not
            // reload the visit notes.
            cls_VisitSummary.isloading = true;
        }

        public void ResumeGridSave(bool DoSave)
        {
            cls_VisitSummary.isloading = false;
            // The layout is saved only when the caller asks for it.
            if (DoSave)
                cls_VisitSummary.SaveGridLayout();
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (lockSource != null)
                lockSource.onLock -= Lock;
            // Null when LoadSummary never got as far as creating the summary.
            if (cls_VisitSummary != null)
            {
                cls_VisitSummary.SaveFilterSettings(pnlFilters);
                cls_VisitSummary.SaveGridLayout();
            }
            base.OnFormClosed(e);
        }
    }
}
