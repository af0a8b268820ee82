/*
 * Saves, lists and deletes named report layouts from a Windows Forms screen whose controls are
 * first gathered by name. SetControls must run before the other methods, since each reads the list
 * boxes, column list, check boxes and office text boxes from that table; a missing name yields a
 * null cast and a NullReferenceException. SaveReportOptions builds an XML document from the screen
 * and the shared visit summary grid, then stores it as a new record or over the selected one. It
 * then calls LoadReportOptions to rebind the saved-formats list and reselect the saved entry. Two
 * registry probes report whether Word and Outlook are registered.
 */
namespace Mibemex.Business.Reports
{
    using Mibemex;
    using ReportsGenerator.DataLoading;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using clsReportOptionsData = DataAccess.Office.ReportOptions.clsReportOptionsData;
    using ReportOptions = DataAccess.Office.ReportOptions.ReportOptions;
    using clsReportsData = DataAccess.Provided.Reports.clsReportsData;
    using Mibemex.Business.Visit_Summary;
    using Mibemex.Dialog;
    using Mibemex.Dialog.DialogInfo;
    using Microsoft.Win32;
    using System.Diagnostics;
    using Mibemex.DataAccess.Office.User;
    using Mibemex.DataAccess.Office.Active_Directory;

    public class clsReportingXML
    {
        /// <summary>
        /// Keyed by control Name; filled by SetControls and emptied only by ClearControls.
        /// </summary>
        private Hashtable ht_Controls;
        iLoginUser SelectedUser;
        public clsReportingXML(iLoginUser user)
        {
            ht_Controls = new Hashtable();
            SelectedUser = user;
        }

        /// <summary>
        /// Walks the control tree depth-first, skipping unnamed controls; when two controls share a
        /// name, the first one found is kept and later ones are ignored.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            foreach (Control c in _Controls)
            {
                if (c.Name.Length > 0 && !ht_Controls.Contains(c.Name))
                    ht_Controls.Add(c.Name, c);
                if (c.HasChildren)
                    SetControls(c.Controls);
            }
        }

        public void ClearControls()
        {
            ht_Controls.Clear();
        }

        /// <summary>
        /// A non-empty name creates a new record with a fresh GUID. An empty name overwrites the
        /// record selected in lbxSavedReportFormats. With neither, nothing is stored, but the list
        /// is still reloaded. Any failure, including missing controls, is shown in an error dialog,
        /// not thrown.
        /// </summary>
        public void SaveReportOptions(string _ReportOptionsName, string officeID = "", bool isUserGlobal = false, bool isOfficeGlobal = false)
        {
            try
            {
                ListBox l_ReportOptions = ((ListBox)ht_Controls["lbxSavedReportFormats"]);
                // The selected report type name becomes an XML element name, e.g. "Visit Summary &
                // Notes" turns into "Visit_Summary_-_Notes"; it stays null when nothing is
                // selected, and on the new-record path the XElement constructor then throws,
                // ending in the error dialog.
                string reportType = (((ListBox)ht_Controls["lbxReportType"]).SelectedItem != null ? ((clsReportsData)((ListBox)ht_Controls["lbxReportType"]).SelectedItem).Name.Replace(" ", "_").Replace("&", "-") : null);
                ReportOptions reportOptions = new ReportOptions();
                string reportOptionName = "";

                if (_ReportOptionsName != "")
                {
                    clsReportOptionsData newReport = new clsReportOptionsData();
                    newReport.ReportOptionsID = Guid.NewGuid().ToString();
                    newReport.ReportOptionsName = _ReportOptionsName;
                    if (isUserGlobal)
                    {
                        newReport.UserID = null;
                        newReport.ADUserSID = null;
                    }
                    else
                    {
                        if (SelectedUser.IsMibemexUser)
                        {
                            newReport.UserID = SelectedUser.UserID;
                            newReport.ADUserSID = null;
                        }
                        else
                        {
                            newReport.UserID = null;
                            // A non-Mibemex user is assumed to be an ADUser; any other type gives
                            // null here and a NullReferenceException.
                            newReport.ADUserSID = (SelectedUser as ADUser).UserSID;
                        }
                    }
                    // A null OfficeID makes the record office-wide; LoadReportOptions marks such
                    // rows with "*" when measuring widths.
                    if (isOfficeGlobal)
                        newReport.OfficeID = null;
                    else
                        newReport.OfficeID = MibemexVariables.GetData<string>("OfficeID");
                    XDocument oDoc = new XDocument();
                    XElement oSubElement = new XElement("Items");
                    // Only columns whose text is drawn in Maroon are stored; the color acts as the
                    // selected mark.
                    foreach (ListViewItem item in ((ListView)ht_Controls["clbxColumns"]).Items.Cast<ListViewItem>().Where(o => o.ForeColor == System.Drawing.Color.Maroon))
                    {
                        oSubElement.Add(new XElement("ListViewItem", item.Text));
                    }

                    // The exact-type test skips CheckBox subclasses, and only checked boxes are
                    // stored, by their Text.
                    foreach (CheckBox cb in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(CheckBox)))
                    {
                        if (cb.Checked)
                            oSubElement.Add(new XElement("CheckBoxItem", cb.Text));
                    }

                    // Each office field is stored under its control's Name. For the state combo
                    // box the SelectedIndex is stored, not its text.
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeName"]).Name, ((Control)ht_Controls["txtOfficeName"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeAddress"]).Name, ((Control)ht_Controls["txtOfficeAddress"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeCity"]).Name, ((Control)ht_Controls["txtOfficeCity"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["cboOfficeState"]).Name, ((ComboBox)ht_Controls["cboOfficeState"]).SelectedIndex));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeZip"]).Name, ((Control)ht_Controls["txtOfficeZip"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficePhoneNumber"]).Name, ((Control)ht_Controls["txtOfficePhoneNumber"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeFaxNumber"]).Name, ((Control)ht_Controls["txtOfficeFaxNumber"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["rtbxSelectedVisitNotes"]).Name, ((Control)ht_Controls["rtbxSelectedVisitNotes"]).Text));

                    // The grid comes from the shared VisitSummaryXML variable. Its layout is saved
                    // first, then the Columns element of the static xml_GridLayout is appended to
                    // Items.
                    clsVisitSummary grid = MibemexVariables.GetData<clsVisitSummary>("VisitSummaryXML");

                    grid.SaveGridLayout(true, null);

                    oSubElement.Add(clsVisitSummary.xml_GridLayout.Element("Columns"));

                    // The stored shape is Options, then the report-type element, then Items
                    // holding the list items, check boxes, office fields and Columns.
                    XElement oNode = new XElement(reportType);
                    XElement element = new XElement("Options");
                    oNode.Add(oSubElement);
                    element.Add(oNode);
                    oDoc.Add(element);

                    // Besides the XML, the grid's current filter values (codes, status, people,
                    // service and specialty) are copied onto the record.
                    newReport.VisitSummaryXML = oDoc.ToString();
                    newReport.BilledEM = grid.EMCode;
                    newReport.Variance = grid.Variance;
                    newReport.Status = grid.Status;
                    newReport.NoteMacro = grid.NoteMacro;
                    newReport.SetAttending(grid.AttendingIDs);
                    newReport.SetRequesting(grid.RequestingIDs);
                    newReport.Reviewer = grid.User;
                    newReport.Service = grid.ServiceType;
                    newReport.SubService = grid.SubServiceType;
                    newReport.Specialty = grid.Specialty;
                    reportOptions.AddReportOption(newReport);
                    reportOptionName = newReport.ReportOptionsName;
                }
                else if (l_ReportOptions.SelectedItem != null)
                {
                    clsReportOptionsData currentReport = (clsReportOptionsData)l_ReportOptions.SelectedItem;
                    XDocument originalDoc = XDocument.Parse(currentReport.VisitSummaryXML);
                    // With no report type selected, the name of the first element under Options in
                    // the stored XML is reused, i.e. the report-type element written by an earlier
                    // save.
                    if (reportType == null)
                    {
                        reportType = ((XElement)((originalDoc.Element("Options")).Descendants()).FirstOrDefault()).Name.ToString();
                    }
                    // The parsed document is thrown away and rebuilt from the screen, so stored
                    // items are replaced rather than merged.
                    originalDoc = new XDocument();
                    XElement oSubElement = new XElement("Items");

                    foreach (ListViewItem item in ((System.Windows.Forms.ListView)ht_Controls["clbxColumns"]).Items.Cast<ListViewItem>().Where(o => o.ForeColor == System.Drawing.Color.Maroon))
                    {
                        oSubElement.Add(new XElement("ListViewItem", item.Text));
                    }

                    foreach (CheckBox cb in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(CheckBox)))
                    {
                        if (cb.Checked)
                            oSubElement.Add(new XElement("CheckBoxItem", cb.Text));
                    }

                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeName"]).Name, ((Control)ht_Controls["txtOfficeName"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeAddress"]).Name, ((Control)ht_Controls["txtOfficeAddress"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeCity"]).Name, ((Control)ht_Controls["txtOfficeCity"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["cboOfficeState"]).Name, ((ComboBox)ht_Controls["cboOfficeState"]).SelectedIndex));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeZip"]).Name, ((Control)ht_Controls["txtOfficeZip"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficePhoneNumber"]).Name, ((Control)ht_Controls["txtOfficePhoneNumber"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["txtOfficeFaxNumber"]).Name, ((Control)ht_Controls["txtOfficeFaxNumber"]).Text));
                    oSubElement.Add(new XElement(((Control)ht_Controls["rtbxSelectedVisitNotes"]).Name, ((Control)ht_Controls["rtbxSelectedVisitNotes"]).Text));

                    clsVisitSummary grid = MibemexVariables.GetData<clsVisitSummary>("VisitSummaryXML");

                    grid.SaveGridLayout(true, null);

                    oSubElement.Add(clsVisitSummary.xml_GridLayout.Element("Columns"));

                    XElement oNode = new XElement(reportType);
                    XElement element = new XElement("Options");
                    oNode.Add(oSubElement);
                    element.Add(oNode);
                    originalDoc.Add(element);

                    currentReport.VisitSummaryXML = originalDoc.ToString();
                    currentReport.BilledEM = grid.EMCode;
                    currentReport.Variance = grid.Variance;
                    currentReport.Status = grid.Status;
                    currentReport.NoteMacro = grid.NoteMacro;
                    currentReport.SetAttending(grid.AttendingIDs);
                    currentReport.SetRequesting(grid.RequestingIDs);
                    currentReport.Reviewer = grid.User;
                    currentReport.Service = grid.ServiceType;
                    currentReport.SubService = grid.SubServiceType;
                    currentReport.Specialty = grid.Specialty;
                    reportOptions.UpdateReportOption(currentReport);
                    reportOptionName = currentReport.ReportOptionsName;
                }

                // After reloading, the saved entry is reselected by exact name. With duplicate
                // names the first match wins; if none matches, the selection is left as the
                // rebinding set it.
                LoadReportOptions(officeID);
                int ind = l_ReportOptions.FindStringExact(reportOptionName);
                if (ind != -1)
                {
                    l_ReportOptions.SelectedIndex = ind;
                }
            }
            catch (Exception ex)
            {
                DialogInfo d = new DialogInfo();
                d.DlgButtons = DialogButtons.OK;
                d.DlgTitle = "Error Saving Report Layout";
                d.DlgReason = "The Report Layout did not save.";
                // When the outer message only points to an inner exception, the inner message is
                // shown instead.
                if (ex.InnerException != null && ex.Message.Contains("inner exception"))
                {
                    d.DlgMessage = ex.InnerException.Message;
                }
                else
                {
                    d.DlgMessage = ex.Message;
                }
                d.DlgType = DialogType.Error;
                new frmError(d) { e = ex }.ShowDialog();
            }
        }

        public void LoadReportOptions(string officeID = "")
        {
            // The officeID argument is replaced by the shared OfficeID variable, so the list
            // follows the current office whatever callers pass.
            officeID = MibemexVariables.GetData<string>("OfficeID");
            ListBox l_ReportOptions = ((ListBox)ht_Controls["lbxSavedReportFormats"]);
            var _ReportOptions = new ReportOptions().GetReportOptions(SelectedUser, officeID);

            // Clearing DataSource first drops the old binding before ValueMember and DisplayMember
            // are set again.
            l_ReportOptions.DataSource = null;
            l_ReportOptions.HorizontalExtent = 0;
            if (_ReportOptions != null)
            {
                l_ReportOptions.ValueMember = "ReportOptionsID";
                l_ReportOptions.DisplayMember = "ReportOptionsName";
                l_ReportOptions.DataSource = _ReportOptions.ToList();
                int wideness = 0;
                // The scroll width is taken from the widest name plus its markers: "*" for
                // office-wide rows (null OfficeID) and "†" for user-wide rows (null UserID).
                foreach (var row in _ReportOptions)
                {
                    string s = row.ReportOptionsName;
                    if (row.OfficeID == null)
                        s += "*";
                    if (row.UserID == null)
                        s += "†";
                    int fontWideness = TextRenderer.MeasureText(s, l_ReportOptions.Font).Width;
                    if (fontWideness > wideness)
                    {
                        wideness = fontWideness;
                    }
                }
                l_ReportOptions.HorizontalScrollbar = true;
                l_ReportOptions.HorizontalExtent = wideness;
            }
            else
            {
                l_ReportOptions.DataSource = null;
            }
        }

        /// <summary>
        /// Does nothing when no saved format is selected; otherwise it deletes the selected record
        /// and rebinds the list.
        /// </summary>
        public void DeleteReportOption()
        {
            ListBox l_ReportOptions = ((ListBox)ht_Controls["lbxSavedReportFormats"]);
            if (l_ReportOptions.SelectedItem != null)
            {
                new ReportOptions().DeleteReportOption((clsReportOptionsData)l_ReportOptions.SelectedItem);
                LoadReportOptions();
            }
        }

        /// <summary>
        /// Reads the executable path from the default value of Word's App Paths key and builds
        /// "major.minor" from its file version, e.g. 16 and 0 give 16.0. Versions below 12.0 return
        /// false, and so does a missing key, since the version stays 0. Any exception returns true.
        /// </summary>
        public bool CheckWordVersion()
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\WINWORD.EXE");
                bool flag = true;
                double winwordVersion = 0;

                if (rk != null)
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(rk.GetValue(string.Empty).ToString());

                    string FullWinwordVersion = fvi.FileMajorPart + "." + fvi.FileMinorPart.ToString();
                    if (FullWinwordVersion == ".")
                        FullWinwordVersion = "0.0";
                    winwordVersion = (double)DataConversion.ToDouble(FullWinwordVersion);
                }

                if (winwordVersion < 12.0)
                {
                    flag = false;
                }
                return flag;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Only checks that Outlook's App Paths key exists; the file it names is not examined.
        /// </summary>
        public bool CheckOutlook()
        {
            return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE") != null;
        }

    }

}
