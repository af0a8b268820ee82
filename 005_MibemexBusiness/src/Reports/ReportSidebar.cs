/*
 * Docks a 250-pixel sidebar on its iReportable screen and turns that screen's grid and statistics
 * into reports. The screen calls LoadReports to fill the report types, saved layouts and office
 * fields. Choosing a report type relists the grid's columns, and clicking a column flips both its
 * colour and the grid column's Visible flag, so the grid itself holds the column choice that
 * makeXML and the layouts use. CreateReport checks that there is something to report, then opens
 * the options form with either the grid or XML from makeXML. LoadLayout has the screen apply a
 * layout's filters and columns before it restores the sidebar's own controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business.Reports.Reporting;
using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.Dialog;
using Mibemex.UIControls.Reports;
using clsReportsData = Mibemex.DataAccess.Provided.Reports.clsReportsData;

namespace Mibemex.Business.Reports
{
    /// <summary>
    /// The Report Sidebar: the report types (lbxReportType), the saved report layouts (lbxSavedReportFormats), the
    /// report's columns (clbxColumns, maroon items are the chosen ones), the header flags (check boxes whose captions
    /// name them) and the office fields. It builds the report XML from the visits and statistics of its iReportable
    /// screen and hands it to frmReportOptionsMin (the Encounter Detail Report takes the selected visits through its
    /// own constructor); saved layouts go through clsReportingXML and iReportable.updateControl.
    /// </summary>
    public class ReportSidebar : UserControl
    {
        /// <summary>
        /// The hosting screen: it supplies the grid, offices, dates, statistics and user, and it
        /// receives each change to a column's visibility.
        /// </summary>
        private readonly iReportable parent;
        /// <summary>
        /// Backing field for ReportingXML; it stays null until the first layout load, save or
        /// delete.
        /// </summary>
        private clsReportingXML l_ReportingXML;
        private ListBox lbxReportType, lbxSavedReportFormats;
        private ListView clbxColumns;
        /// <summary>
        /// The header flag check boxes in creation order; makeXML writes one element for each,
        /// named by its caption without spaces, and LoadLayout matches them by caption.
        /// </summary>
        private readonly List<CheckBox> flags = new List<CheckBox>();
        private TextBox txtOfficeName, txtOfficeAddress, txtOfficeCity, txtOfficeZip, txtOfficePhoneNumber, txtOfficeFaxNumber;
        private ComboBox cboOfficeState;

        public ReportSidebar(iReportable parent)
        {
            this.parent = parent;
            InitializeComponent();
        }

        /// <summary>
        /// Stacks controls downward through the local Add helper, which moves y by 17 for a caption
        /// label and by the control's height plus 4; e.g. the report list's label sits at y=6, the
        /// list at 23, and the next caption at 23+108+4=135. Each flag box is named "cbx" plus its
        /// caption without spaces. A click on the column list toggles the item between maroon and
        /// black and shows or hides the grid column with the same name.
        /// </summary>
        private void InitializeComponent()
        {
            Name = "ucReportSidebar";
            Dock = DockStyle.Right;
            Width = 250;
            AutoScroll = true;
            int y = 6;
            T Add<T>(string caption, T control, int height = 21) where T : Control
            {
                if (caption != null)
                {
                    Controls.Add(new Label { Text = caption, Location = new Point(6, y), Size = new Size(220, 16) });
                    y += 17;
                }
                control.Location = new Point(6, y);
                control.Size = new Size(220, height);
                Controls.Add(control);
                y += height + 4;
                return control;
            }
            lbxReportType = Add("Report:", new ListBox { Name = "lbxReportType" }, 108);
            lbxSavedReportFormats = Add("Saved report layouts:", new ListBox { Name = "lbxSavedReportFormats" }, 69);
            var layoutButtons = Add(null, new FlowLayoutPanel(), 28);
            var load = new Button { Name = "bttnLoadLayout", Text = "&Load", Width = 64 };
            var save = new Button { Name = "bttnSaveLayout", Text = "&Save...", Width = 64 };
            var delete = new Button { Name = "bttnDeleteLayout", Text = "Dele&te", Width = 64 };
            layoutButtons.Controls.AddRange(new Control[] { load, save, delete });
            clbxColumns = Add("Columns (click to choose):", new ListView { Name = "clbxColumns", View = View.List }, 100);
            foreach (string caption in new[] { "By Provider", "By Office", "With Graph", "Work RVU Totals", "Diffs", "Modifiers", "Audit Points", "Audit Point Totals", "Show Attached Documentation", "One Signature Line", "Two Signature Lines", "Include Other Note Macros" })
                flags.Add(Add(null, new CheckBox { Name = "cbx" + caption.Replace(" ", ""), Text = caption }, 18));
            txtOfficeName = Add("Office:", new TextBox { Name = "txtOfficeName" });
            txtOfficeAddress = Add("Address:", new TextBox { Name = "txtOfficeAddress" });
            txtOfficeCity = Add("City, state, zip:", new TextBox { Name = "txtOfficeCity" });
            cboOfficeState = Add(null, new ComboBox { Name = "cboOfficeState", DropDownStyle = ComboBoxStyle.DropDownList, DataSource = new[] { "", "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "DC", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS", "KY", "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE", "NV", "NH", "NJ", "NM", "NY", "NC", "ND", "OH", "OK", "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY" } });
            txtOfficeZip = Add(null, new TextBox { Name = "txtOfficeZip" });
            txtOfficePhoneNumber = Add("Phone:", new TextBox { Name = "txtOfficePhoneNumber" });
            txtOfficeFaxNumber = Add("Fax:", new TextBox { Name = "txtOfficeFaxNumber" });
            var create = Add(null, new Button { Name = "bttnCreateReport", Text = "&Create Report..." }, 24);

            lbxReportType.SelectedIndexChanged += (s, e) => LoadColumns();
            clbxColumns.MouseClick += (s, e) =>
            {
                ListViewItem item = clbxColumns.GetItemAt(e.X, e.Y);
                if (item != null)
                {
                    item.ForeColor = item.ForeColor == Color.Maroon ? Color.Black : Color.Maroon;
                    parent.DataGrid.Columns[item.Text].Visible = item.ForeColor == Color.Maroon;
                }
            };
            load.Click += (s, e) => LoadLayout();
            save.Click += (s, e) =>
            {
                using (var name = new frmReportOptionsName())
                    if (name.ShowDialog(this) == DialogResult.OK)
                        ReportingXML.SaveReportOptions(name.ReportOptionName, "", name.isUserGlobal, name.isOfficeGlobal);
            };
            delete.Click += (s, e) => ReportingXML.DeleteReportOption();
            create.Click += (s, e) => CreateReport();
        }

        /// <summary>The saved-layout store over the screen's controls (this sidebar's among them).</summary>
        private clsReportingXML ReportingXML
        {
            get
            {
                // Built lazily, so parent.SelectedUser and the parent's control tree are read only
                // when a layout action first needs them.
                if (l_ReportingXML == null)
                {
                    l_ReportingXML = new clsReportingXML(parent.SelectedUser);
                    // Given the parent screen's whole Controls collection, not just this
                    // sidebar's.
                    l_ReportingXML.SetControls(((Control)parent).Controls);
                }
                return l_ReportingXML;
            }
        }

        /// <summary>Lists the report types and the saved layouts, and fills the office fields from the first selected office.</summary>
        public void LoadReports()
        {
            clsReportOptions.updateControls(lbxReportType);
            ReportingXML.LoadReportOptions();
            // Only the first selected office fills the fields; with none selected the fields keep
            // their current text.
            var office = parent.selectedOffices.FirstOrDefault();
            if (office != null)
            {
                txtOfficeName.Text = office.Name;
                txtOfficeAddress.Text = office.Address;
                txtOfficeCity.Text = office.City;
                cboOfficeState.SelectedItem = office.State;
                txtOfficeZip.Text = office.Zip;
                txtOfficePhoneNumber.Text = office.Phone;
                txtOfficeFaxNumber.Text = office.Fax;
            }
        }

        /// <summary>Lists the grid's columns; those the grid (and so the report) shows are chosen (maroon).</summary>
        private void LoadColumns()
        {
            // Cleared first so that switching report types does not append a second copy of the
            // columns.
            clbxColumns.Items.Clear();
            // Ordered by DisplayIndex so the list follows the grid's on-screen order; each item's
            // text is the column Name, which both the click handler and LoadLayout use as the key
            // into parent.DataGrid.Columns.
            foreach (DataGridViewColumn column in parent.DataGrid.Columns.Cast<DataGridViewColumn>().OrderBy(o => o.DisplayIndex))
                clbxColumns.Items.Add(new ListViewItem(column.Name) { ForeColor = column.Visible ? Color.Maroon : Color.Black });
        }

        /// <summary>
        /// Applies the selected saved layout: its filters and grid columns through the screen's updateControl, then the
        /// report type, columns, check boxes, office fields and notes it holds.
        /// </summary>
        private void LoadLayout()
        {
            var savedReport = lbxSavedReportFormats.SelectedItem as clsReportOptionsData;
            // With no layout selected there is nothing to apply.
            if (savedReport == null)
                return;
            // The screen applies the layout's filters, providers and grid columns first, with all
            // three overrides on; the sidebar's controls are restored afterwards.
            parent.updateControl(savedReport, true, true, true);
            // Expects an Options root whose first child element is named after the report type;
            // First throws if Options has no child elements.
            XElement report = XDocument.Parse(savedReport.VisitSummaryXML).Element("Options").Elements().First();
            XElement items = report.Element("Items");
            // Element names cannot hold spaces or '&', so the stored name uses '_' and '-' in
            // their place; e.g. "Encounter_Detail_Report" maps back to "Encounter Detail Report".
            string reportName = report.Name.LocalName.Replace("_", " ").Replace("-", "&");
            // FirstOrDefault yields null when no listed report type has the stored name.
            lbxReportType.SelectedItem = lbxReportType.Items.Cast<clsReportsData>().FirstOrDefault(o => o.Name == reportName);
            // Called explicitly because setting SelectedItem raises SelectedIndexChanged, and so
            // reloads the columns, only when the selection actually changes.
            LoadColumns();
            // Column names saved as ListViewItem elements form the chosen set; every listed column
            // missing from it is hidden, so a layout replaces the whole column choice.
            var chosen = new HashSet<string>(items.Elements("ListViewItem").Select(o => o.Value));
            foreach (ListViewItem item in clbxColumns.Items)
            {
                item.ForeColor = chosen.Contains(item.Text) ? Color.Maroon : Color.Black;
                parent.DataGrid.Columns[item.Text].Visible = item.ForeColor == Color.Maroon;
            }
            // Flags are matched by caption, and any flag the layout does not name ends up
            // unchecked.
            var checkedBoxes = new HashSet<string>(items.Elements("CheckBoxItem").Select(o => o.Value));
            flags.ForEach(o => o.Checked = checkedBoxes.Contains(o.Text));
            // Fields are keyed by control Name, the screen's notes box among them; a missing
            // element leaves the current text, because casting a null XElement to string gives
            // null.
            foreach (var box in new Control[] { txtOfficeName, txtOfficeAddress, txtOfficeCity, txtOfficeZip, txtOfficePhoneNumber, txtOfficeFaxNumber, Notes })
                box.Text = (string)items.Element(box.Name) ?? box.Text;
            // The state is restored by its position in the list, read as an integer from the
            // element's text.
            cboOfficeState.SelectedIndex = DataConversion.ToInteger((string)items.Element("cboOfficeState"));
        }

        /// <summary>
        /// Searches the parent's whole control tree for the notes box on every access; First throws
        /// if the screen has none.
        /// </summary>
        private RichTextBox Notes => (RichTextBox)((Control)parent).Controls.Find("rtbxSelectedVisitNotes", true).First();

        /// <summary>Opens the report options (preview, print, Word, PDF, e-mail, Excel) for the chosen report.</summary>
        private void CreateReport()
        {
            var report = lbxReportType.SelectedItem as clsReportsData;
            // Stops when no report type is chosen or the grid has no rows, and for the Encounter
            // Detail Report also when no rows are selected, since that report is built from the
            // selected visits.
            if (report == null || parent.DataGrid.Rows.Count == 0 || (report.Name == "Encounter Detail Report" && parent.DataGrid.SelectedRows.Count == 0))
            {
                new frmError(new Dialog.DialogInfo.DialogInfo { DlgTitle = "Empty Report", DlgReason = "No report was made.", DlgMessage = "Choose a report and list the visits to report on (select them for the Encounter Detail Report).", DlgButtons = Dialog.DialogInfo.DialogButtons.OK, DlgType = Dialog.DialogInfo.DialogType.Information }).ShowDialog(this);
                return;
            }
            // The Encounter Detail Report receives the grid and the screen itself; every other
            // report receives the XML from makeXML.
            Form options = report.Name == "Encounter Detail Report"
                ? new frmReportOptionsMin(parent.DataGrid, report.Name, null, parent)
                : new frmReportOptionsMin(makeXML(report.Name), report.Name, parent);
            // The options form is disposed once its modal dialog closes.
            using (options)
                options.ShowDialog(this);
        }

        /// <summary>
        /// The report XML as the 010 loaders read it: the header (title, flags, dates, provider filter, auditor and
        /// offices), the screen's statistics, its listed visits as ReportInformation (the grid's visible columns in their
        /// order), and the notes as sumComments.
        /// </summary>
        private string makeXML(string title)
        {
            // The writer and ToXMLFragment share this one stream, so the header and statistics
            // must be flushed before the grid rows are appended, and the closing elements are
            // written after them.
            var outputStream = new MemoryStream();
            var writer = new StreamWriter(outputStream);
            var config = new MibemexConfiguration();
            writer.Write(MibemexVariables.XMLEcodingHeader);
            writer.Write("<table>");
            writer.Write("<Header>");
            // SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities; e.g. a
            // title containing "A & B" is written as "A &amp; B".
            writer.Write("<Title>" + SecurityElement.Escape(title) + "</Title>");
            writer.Write("<displayPageNumbers>True</displayPageNumbers>");
            foreach (CheckBox flag in flags)
                writer.Write("<" + flag.Text.Replace(" ", "") + ">" + flag.Checked + "</" + flag.Text.Replace(" ", "") + ">");
            writer.Write("<isVisit>" + parent.isVisit + "</isVisit>");
            // ToShortDateString formats the dates in the current culture.
            writer.Write("<FromDate>" + parent.beginDate.ToShortDateString() + "</FromDate>");
            writer.Write("<ToDate>" + parent.endDate.ToShortDateString() + "</ToDate>");
            // The screen's "All Providers" value becomes an empty filter; otherwise the
            // newline-joined provider names are written.
            writer.Write("<ProviderFilter>" + SecurityElement.Escape(parent.provider == "All Providers" ? "" : parent.provider) + "</ProviderFilter>");
            writer.Write("<FinError>" + SecurityElement.Escape(config.GetValue("FinErrAbsolute", false)) + "</FinError>");
            writer.Write("<ExcludeProcedureOnly>" + DataConversion.ToBoolean(config.TryGetValue("ExcludeProcedureOnly", false, false)) + "</ExcludeProcedureOnly>");
            writer.Write("<Auditor>" + SecurityElement.Escape(parent.SelectedUser?.UserName ?? "") + "</Auditor>");
            writer.Write("<Offices>");
            // With By Office checked, one Office is written for each selected office from its
            // stored data, and none if no office is selected; otherwise a single Office is built
            // from the edited sidebar fields, with the first selected office's ID.
            var offices = flags.Single(o => o.Text == "By Office").Checked ? parent.selectedOffices.Select(o => new[] { o.OfficeID, o.Name, o.Address, o.City, o.State, o.Zip, o.Phone, o.Fax })
                : new[] { new[] { parent.selectedOffices.FirstOrDefault()?.OfficeID, txtOfficeName.Text, txtOfficeAddress.Text, txtOfficeCity.Text, (string)cboOfficeState.SelectedItem, txtOfficeZip.Text, txtOfficePhoneNumber.Text, txtOfficeFaxNumber.Text } };
            foreach (string[] office in offices)
                writer.Write("<Office>" + string.Concat(new[] { "OfficeID", "OfficeName", "OfficeAddress", "OfficeCity", "OfficeState", "OfficeZip", "OfficePhone", "OfficeFax" }
                    .Select((name, i) => "<" + name + ">" + SecurityElement.Escape(office[i] ?? "") + "</" + name + ">")) + "</Office>");
            writer.Write("</Offices>");
            writer.Write("</Header>");
            summary stats = parent.stats;
            writer.Write("<Statistics>");
            // The statistics are written with their ToString values and are not escaped.
            foreach (var stat in new (string, object)[] { ("Visits", stats.totalVisits), ("Billed", stats.billed), ("NumAccuratelyCoded", stats.NumAccuratelyCoded),
                ("PercentAccuratelyCoded", stats.PercentAccuratelyCoded), ("NumUnderCoded", stats.NumUnderCoded), ("PercentUnderCoded", stats.PercentUnderCoded),
                ("Underbilled", stats.Underbilled), ("NumOverCoded", stats.NumOverCoded), ("PercentOverCoded", stats.PercentOverCoded), ("Overbilled", stats.Overbilled),
                ("NumWrongCategory", stats.NumWrongCategory), ("PercentWrongCategory", stats.PercentWrongCategory), ("NumDiagnosisAccuracy", stats.NumDiagnosisAccuracy),
                ("PercentDiagnosisAccuracy", stats.PercentDiagnosisAccuracy), ("NumProcedureAccuracy", stats.NumProcedureAccuracy), ("PercentProcedureAccuracy", stats.PercentProcedureAccuracy),
                ("NumNonCompliantTP", stats.NumNonCompliantTP), ("PercentNonCompliantTP", stats.PercentNonCompliantTP), ("PercentFinancialError", stats.PercentFinancialError),
                ("ProviderRVUTotal", stats.str_TotalProvRVU), ("UserRVUTotal", stats.str_TotalUserRVU), ("TotalPoints", stats.str_TotalPoints), ("PossiblePoints", stats.str_PossiblePoints) })
                writer.Write("<" + stat.Item1 + ">" + stat.Item2 + "</" + stat.Item1 + ">");
            writer.Write("</Statistics>");
            // Pushes the buffered header and statistics into the stream before the grid fragment
            // is appended to it.
            writer.Flush();

            DataConversion.ToXMLFragment(parent.DataGrid, "ReportInformation", outputStream, true);

            writer.Write("<sumComments>" + SecurityElement.Escape(Notes.Text) + "</sumComments>");
            writer.Write("</table>");
            writer.Flush();
            // Decoded as UTF-8 to match what the writer produced, since StreamWriter writes UTF-8
            // by default.
            return Encoding.UTF8.GetString(outputStream.ToArray());
        }
    }
}
