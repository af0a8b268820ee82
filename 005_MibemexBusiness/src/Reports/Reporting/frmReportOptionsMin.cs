/*
 * Lets the user pick how a report is output (preview, quick print, Word, PDF, email or Excel) and
 * passes the prepared data to CreateSelectedReport.CreateReport. The first constructor takes
 * either an XML string or a ready data object. The second copies the selected rows of a visit grid
 * and builds a VisitSummaryObject that also holds each visit's parent and child visits. Load fills
 * in office details and report preferences, and the Print button writes the page-number choice
 * into the data before acting on the chosen option. A loader can lock the form, which raises the
 * Redacted panel over the options until unLockClick succeeds, and the static generateReport makes
 * .docx bytes without the form.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Xml;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Excel = Microsoft.Office.Interop.Excel;
using Xsl = System.Xml.Xsl;
using System.Collections.Generic;
using ReportsGenerator.DataLoading;
using static ReportsGenerator.DataLoading.ReportInformation;
using Mibemex.DataAccess.Office.VisitSummaries;
using Mibemex.UIControls.Reports;
using Mibemex.UIControls;


namespace Mibemex.Business.Reports.Reporting
{
    public partial class frmReportOptionsMin : Form,iLockable
    {
        /// <summary>
        /// Set only by the grid constructor. Load uses it to decide whether office details come
        /// from the parent form, and FormClosing disposes it.
        /// </summary>
        DataGridView newgrd;

        public static Hashtable historyLookup;
        public static Hashtable examLookup;
        public static Hashtable decisionLookup;
        /// <summary>
        /// Static, so every instance and the static generateReport share one working image.
        /// ShowWorkingImage and CloseWorkingImage calls bracket the slow steps.
        /// </summary>
        private static clsLoadingImage cls_LoadingImage = new clsLoadingImage(null);

        /// <summary>
        /// Win32 window enumeration. IECallBack below is the delegate type it calls back for each
        /// window.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.Dll")]
        public static extern int EnumWindows(IECallBack x, int y);

        [System.Runtime.InteropServices.DllImport("User32.Dll")]
        public static extern void GetWindowText(int h, StringBuilder s, int nMaxCount);

        [System.Runtime.InteropServices.DllImport("User32.Dll")]
        public static extern void GetClassName(int h, StringBuilder s, int nMaxCount);

        [System.Runtime.InteropServices.DllImport("User32.Dll")]
        public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        public delegate bool IECallBack(int hwnd, int lParam);
        /// <summary>
        /// Set only when the first constructor gets a string. The grid constructor sets it to null,
        /// and bttnPrint_Click tests IsNullOrEmpty to pick the XML path.
        /// </summary>
        private string passedXML = "";
        /// <summary>
        /// Disposed by the Disposed handler that each constructor adds, and also in FormClosing.
        /// </summary>
        public ThreadWaiter mywaiter = new ThreadWaiter(500);
        public Hashtable translation = new Hashtable();
        /// <summary>
        /// The report type name. It enables or hides options ("Audit Log Report", "BraleNia"),
        /// picks the Excel route, and names the .xslt file.
        /// </summary>
        public string locPrefix = "";
        /// <summary>
        /// Set only when the loader also implements iReportable. SelectedUser and the grid path in
        /// Load both read through it.
        /// </summary>
        public iReportable parentForm;
        /// <summary>
        /// The loader whose onLock was wired to Lock. FormClosing uses it to remove that handler.
        /// </summary>
        private iLockable LockSource;
        /// <summary>
        /// Omits elements with no values from the output for better readability.
        /// </summary>
        private bool SkipEmptyHxEx;
        /// <summary>
        /// This flag and SplitEncounterDetailMDM below are read from configuration in Load and
        /// copied into reportPreferences.
        /// </summary>
        private bool ShowServiceStatus;

        private bool SplitEncounterDetailMDM;

        private Mibemex.DataAccess.Office.Office.clsOfficesData[] SelectedOffices;

        private string officeID;
        /// <summary>
        /// Holds either the non-string data passed to the first constructor or the
        /// VisitSummaryObject built by the grid constructor.
        /// </summary>
        private object ReportableData;
        /// <summary>
        /// Created only for "Audit Log Report". Disabled controls get no mouse events, so the group
        /// box's MouseMove shows this tip by hand.
        /// </summary>
        private ToolTip disabledToolTip;
        private Control currentToolTipControl;

        #region Office Information
        string officeName = "";
        string officeAddress = "";
        string officeCity = "";
        string officeState = "";
        string officeZip = "";
        string officeFax = "";
        string officePhone = "";
        #endregion

        #region Constructors
        /// <summary>
        /// A string argument becomes passedXML, and any other object becomes ReportableData. The
        /// loader, if given, is subscribed for locking before the controls are built.
        /// </summary>
        public frmReportOptionsMin(object XML, string prefix, iLockable loader=null,string json=null, bool bool_IsAdministrator = false)
        {
            if (loader != null)
            {
                loader.onLock += Lock;
                LockSource = loader;
            }
            if (loader is iReportable)
            {
                parentForm = (iReportable)loader;
            }

            if (XML is String)
            {
                passedXML = (string)XML;
            }
            else
            {
                ReportableData = XML;
            }
            locPrefix = prefix;
            Disposed += (a, c) =>
            {
                mywaiter.Dispose();
            };

            InitializeComponent();

            // Save To PDF and Email need Word. Email also needs Outlook, so it stays enabled only
            // when both checks pass.
            clsReportingXML l_ReportingXML = new clsReportingXML(SelectedUser);
            bool usesMicrosoftWord = l_ReportingXML.CheckWordVersion();
            rbtnSendToPDF.Enabled = usesMicrosoftWord;
            rbtnEmailReport.Enabled = usesMicrosoftWord;
            if (!l_ReportingXML.CheckOutlook() || !usesMicrosoftWord)
            {
                rbtnEmailReport.Enabled = false;
            }

            ToolTip toolTip = new ToolTip
            {
                ShowAlways = true
            };
            toolTip.SetToolTip(bttnHelpReportOptionsMin, "Help");
            // For this report every option except Save To PDF is disabled and given a tip. Load
            // then checks Save To PDF.
            if (prefix == "Audit Log Report")
            {
                gbxPatientControlPatientStatus.MouseMove += new MouseEventHandler(this.frmReportOptionsMin_MouseMove);
                this.disabledToolTip = new ToolTip();
                this.disabledToolTip.InitialDelay = 0;
                this.disabledToolTip.ShowAlways = false;


                this.rbtnSendToExcel.Enabled = false;
                this.disabledToolTip.SetToolTip(this.rbtnSendToExcel, "Not available for this report");
                this.rbtnEmailReport.Enabled = false;
                this.disabledToolTip.SetToolTip(this.rbtnEmailReport, "Not available for this report");
                this.rbtnPreview.Enabled = false;
                this.disabledToolTip.SetToolTip(this.rbtnPreview, "Not available for this report");
                this.rbtnSendToWord.Enabled = false;
                this.disabledToolTip.SetToolTip(this.rbtnSendToWord, "Not available for this report");
                this.rbtnPrinter.Enabled = false;
                this.disabledToolTip.SetToolTip(this.rbtnPrinter, "Not available for this report");
            }
            // Stored for unLockClick, where an administrator with no selected user is unlocked
            // without a prompt.
            this.bool_IsAdministrator = bool_IsAdministrator;
        }
        /// <summary>
        /// Built in Load and passed to every CreateReport call from the Print button.
        /// </summary>
        ReportPreferences reportPreferences;
        bool bool_IsAdministrator;
        /// <summary>
        /// The public constructor that's used by the Visit Summaries Report.
        /// </summary>
        /// <param name="parent">The DataGridView that contains the information to populate the 
        /// report.</param>
        /// <param name="prefix">
        /// If your passed through a custom datagrid view this must be the report type.</param>
        public frmReportOptionsMin(DataGridView parent, string prefix, OfficeServer.efOffice ef_Office, iLockable loader = null)
        {
            // With no XML string, bttnPrint_Click takes one of the object branches.
            passedXML = null;
            if (loader != null)
            {
                loader.onLock += Lock;
                LockSource = loader;
            }
            if (loader is iReportable)
            {
                parentForm = (iReportable)loader;
            }

            List<DataRow> additionalRows = new List<DataRow>();
            locPrefix = prefix;

            Disposed += (a, c) =>
            {
                mywaiter.Dispose();
            };

            // The copy grid goes into Controls while its DataSource is set below, and it is
            // removed again afterwards.
            newgrd = new DataGridView();
            Controls.Add(newgrd);

            DataTable table = new DataTable();
            foreach (DataGridViewColumn col in parent.Columns)
            {
                table.Columns.Add(col.Name);
            }

            // Keyed by grid row index, so Values come out in grid order. The copy loop below walks
            // them in reverse.
            SortedDictionary<int, DataRow> visibleSelectedVisitRows = new SortedDictionary<int, DataRow>();
            // Rows.Count: Mono counts no row for the None filter.
            int rowCount = parent.Rows.Count;
            // Counting the selected rows first lets the scan stop early. With 100 rows and rows 3
            // and 7 selected, the loop ends at i = 7.
            int rowCountSelected = parent.Rows.GetRowCount(DataGridViewElementStates.Selected);
            int selectedRowsFound = 0;
            DataTable Source = (DataTable)parent.DataSource;
            for (int i = 0; i < rowCount; i++)
            {
                if (parent.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                {
                    // Grid row index i is mapped to the DataSource's DefaultView, so this relies
                    // on the grid showing rows in the view's order.
                    visibleSelectedVisitRows[i] = Source.DefaultView[i].Row;
                    selectedRowsFound++;
                    if (selectedRowsFound >= rowCountSelected) { break; }
                }
            }

            // Each selected visit adds its parent, then itself, then its child, so linked visits
            // sit together. A visit already added as another visit's parent or child is skipped.
            // For example, if A is selected and has child B, and B is also selected, A's pass adds
            // A and B, and B's pass adds nothing.
            foreach (DataRow visitRow in visibleSelectedVisitRows.Values)
            {
                if (additionalRows.Contains(visitRow))
                {
                    continue;
                }
                object parentVisit = visitRow["ParentVisitID"];
                if (parentVisit != null && parentVisit.ToString() != "")
                {
                    // Single quotes are doubled so an ID cannot end the filter's string literal.
                    // Only the first matching row is used.
                    DataRow parentRow = Source.Select("VisitMasterID = '" + parentVisit.ToString().Replace("'", "''") + "'").FirstOrDefault();
                    if (parentRow != null)
                    {
                        additionalRows.Add(parentRow);
                    }
                }
                additionalRows.Add(visitRow);

                object childVisit = visitRow["ChildVisitID"];
                if (childVisit != null && childVisit.ToString() != "")
                {
                    DataRow childRow = Source.Select("VisitMasterID = '" + childVisit.ToString().Replace("'", "''") + "'").FirstOrDefault();
                    if (childRow != null)
                    {
                        additionalRows.Add(childRow);
                    }
                }
            }
            int t_Count = 0;

            // The copy table's columns came from the grid's column names, so each Source column
            // name must also be a grid column name. t_Count is the index of the row just added.
            foreach (DataRow workedRow in visibleSelectedVisitRows.Values.Reverse())
            {
                table.Rows.Add(new object[] { });
                foreach (DataColumn col in Source.Columns)
                {
                    object thisvalue = workedRow[col.ColumnName];

                    // DateTime columns become "MM/dd/yyyy" text. DBNull and DateTime.MinValue both
                    // become an empty string.
                    if (workedRow[col.ColumnName] != null && col.DataType == typeof(DateTime))
                    {
                        if (workedRow[col.ColumnName] != System.DBNull.Value)
                        {
                            thisvalue = ((DateTime)workedRow[col.ColumnName]) != DateTime.MinValue ? ((DateTime)workedRow[col.ColumnName]).ToString("MM/dd/yyyy") : "";
                        }
                        else
                        {
                            thisvalue = "";
                        }
                    }
                    table.Rows[t_Count][col.ColumnName] = thisvalue;
                }
                t_Count++;
            }
            newgrd.DataSource = table;
            // DataSource was set while the grid was in Controls. Its rows are read below, which
            // expects a "Notes" column.
            Controls.Remove(newgrd);

            foreach (DataGridViewRow row in newgrd.Rows)
            {
                if (row.Cells["Notes"].Value != null)
                {
                    row.Cells["Notes"].Value = row.Cells["Notes"].Value.ToString().Trim();
                }
            }
            
            // Built only after the copy grid is done. The Word and Outlook checks that follow
            // match the first constructor.
            InitializeComponent();

            clsReportingXML l_ReportingXML = new clsReportingXML(SelectedUser);
            bool usesMicrosoftWord = l_ReportingXML.CheckWordVersion();
            rbtnSendToPDF.Enabled = usesMicrosoftWord;
            rbtnEmailReport.Enabled = usesMicrosoftWord;
            if (!l_ReportingXML.CheckOutlook() || !usesMicrosoftWord)
            {
                rbtnEmailReport.Enabled = false;
            }

            ToolTip toolTip2 = new ToolTip
            {
                ShowAlways = true
            };

            toolTip2.SetToolTip(bttnHelpReportOptionsMin, "Help");

            // An empty setting becomes "False" so Boolean.Parse below gets a value. Any other
            // non-boolean text would make Parse throw.
            string l_UseBillingServices = new MibemexConfiguration().GetValue("UseOtherService", false, false);
            if(l_UseBillingServices == "")
            {
                l_UseBillingServices = "False";
            }

            VisitSummaryObject tempObject = new VisitSummaryObject();
            // The report uses the expanded parent/visit/child rows, not the copied table above.
            // A grid row holds no visit yet: it is read by its ID, as the grid's delete reads it.
            foreach (DataRow visitRow in additionalRows.Where(o => o.IsNull("Data")))
                visitRow["Data"] = new Mibemex.DataAccess.Office.VisitMaster.VisitMaster().GetVisitMaster(visitRow["VisitMasterID"].ToString(), true);
            // The report uses the expanded parent, visit and child rows, in the order they were
            // added above.
            tempObject.visits = additionalRows;
            tempObject.blnUserOtherServices = Boolean.Parse(l_UseBillingServices);
            ReportableData = tempObject;
        }
        #endregion
       
        /// <summary>
        /// A grid-built form needs parentForm with at least one selected office. The first office
        /// supplies the office fields, and the report object gets all offices and the parent's date
        /// range. Other forms read the office ID from MibemexVariables.
        /// </summary>
        private void frmReportOptionsMin_Load(object sender, EventArgs e)
        {
            if (newgrd != null)
            {
                VisitSummaryObject BillingPhysicianReportObj = (VisitSummaryObject)ReportableData;
                SelectedOffices = parentForm.selectedOffices;
                Mibemex.DataAccess.Office.Office.clsOfficesData l_SelectedOffice = parentForm.selectedOffices[0];
                officeID = l_SelectedOffice.OfficeID;
                officeName = l_SelectedOffice.Name;
                officeAddress = l_SelectedOffice.Address;
                officeCity = l_SelectedOffice.City;
                officeState = l_SelectedOffice.State;
                officeZip = l_SelectedOffice.Zip;
                officeFax = l_SelectedOffice.Fax;
                officePhone = l_SelectedOffice.Phone;
                BillingPhysicianReportObj.offices = parentForm.selectedOffices.ToList();
                BillingPhysicianReportObj.fromDate = parentForm.beginDate;
                BillingPhysicianReportObj.toDate = parentForm.endDate;
            }
            else
            {
                officeID = MibemexVariables.GetData<string>("OfficeID");
            }

            MibemexConfiguration ic = new MibemexConfiguration();
            // "BraleNia" hides Save To Excel. Every other report shows it, though the Audit Log
            // constructor has already disabled it.
            if (locPrefix == "BraleNia")
            {
                rbtnSendToExcel.Visible = false;
            }
            else
            {
                rbtnSendToExcel.Visible = true;
            }
            // quickPrint "Y" preselects Quick Print for every report except "Audit Log Report".
            // That report always starts on Save To PDF, since its other options are disabled.
            if (ic.GetValue("quickPrint", false, false) == "Y" && locPrefix != "Audit Log Report")
            {
                rbtnPrinter.Checked = true;
                rbtnPreview.Checked = false;
            }
            else if(locPrefix == "Audit Log Report")
            {
                rbtnPreview.Checked = false;
                rbtnSendToPDF.Checked = true;
            }
            else
            {
                rbtnPrinter.Checked = false;
                rbtnPreview.Checked = true;
            }

            // Read again each time the form loads and packed into reportPreferences for the Print
            // button.
            SkipEmptyHxEx = ic.GetBool("SkipEmptyHistoryExam", false, false, false);
            ShowServiceStatus = ic.GetBool("ShowServiceStatus", false, false, false);
            SplitEncounterDetailMDM = ic.GetBool("SplitEncounterDetailMDM", false, false, false);
            bool l_KeepNoteFormatting = ic.GetBool("KeepNoteFormatting", false, false, true);

            reportPreferences = new ReportPreferences() {
                SkipEmptyHxEx = SkipEmptyHxEx,
                ShowServiceStatus = ShowServiceStatus,
                SplitEncounterDetailMDM = SplitEncounterDetailMDM,
                KeepNoteFormatting = l_KeepNoteFormatting
            }; 
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        private void bttnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Works without a form instance. String data gets page numbers switched on and is passed
        /// on as a string. Other data goes straight through. The report is written to a new temp
        /// .docx path, and the bytes are returned, or null when CreateReport returns null.
        /// </summary>
        public static byte[] generateReport(object ReportData, string prefix,Mibemex.DataAccess.Office.User.iLoginUser user, string AuditReason = null)
        {
            object dataSet;
            if (ReportData is string)
            {
                cls_LoadingImage.ShowWorkingImage(false);
                string passedXML = ((string)ReportData);
               
                System.IO.MemoryStream xmlStream = new System.IO.MemoryStream();
                System.IO.StreamWriter sw = new System.IO.StreamWriter(xmlStream);
                string orginal = "";
                string item = "<table><Header>";
                // Every "<table><Header>" gets a page-number element, and XML without that exact
                // text is left as is. Example: "<table><Header><x/>" becomes
                // "<table><Header><displayPageNumbers><![CDATA[True]]></displayPageNumbers><x/>".
                orginal = passedXML.Replace(item, item +
                    "<displayPageNumbers><![CDATA[" + true + "]]></displayPageNumbers>");
                sw.Write(orginal);
                sw.Flush();

                xmlStream.Seek(0, System.IO.SeekOrigin.Begin);
                cls_LoadingImage.CloseWorkingImage();
                // The string is read back from the stream before the stream's buffer is zeroed and
                // truncated below.
                dataSet = System.Text.UTF8Encoding.UTF8.GetString(xmlStream.ToArray());
                byte[] passedBytes = xmlStream.GetBuffer();
                System.Array.Clear(passedBytes, 0, passedBytes.Length);
                passedBytes = null;
                xmlStream.SetLength(0);
                // Closing the writer closes the stream, so it comes after the stream is cleared.
                sw.Close();
                xmlStream.Close();
            }
            else
            {
                dataSet = ReportData;
            }
            string path = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".docx";
            // Uses the same mode value as the Save To Word option, with the temp path. The path
            // CreateReport returns is the one read.
            path = CreateSelectedReport.CreateReport(user, 4, prefix, dataSet, path, true, null,null,AuditReason);          
            if (path != null)
            {   
                return System.IO.File.ReadAllBytes(path);
            }
            return null;
        }

        /// <summary>
        /// Handles the Click event of the bttnPrint control.
        /// </summary>
        private void bttnPrint_Click(object sender, EventArgs e)
        {
            // The page-number checkbox is written into the data first, and the checked radio
            // button then picks the CreateReport mode value.
            cls_LoadingImage.ShowWorkingImage(false);
            System.IO.MemoryStream xmlStream2 = new System.IO.MemoryStream();
            System.IO.StreamWriter sw = new System.IO.StreamWriter(xmlStream2);
            string orginal = "";
            object reportData;
            // Only this path writes to xmlStream2, and the Excel route below uses that content
            // when it is there.
            if (!string.IsNullOrEmpty(passedXML))
            {
                string item = "<table><Header>";
                orginal = passedXML.Replace(item, item +
                    "<displayPageNumbers><![CDATA[" + uxDisplayPageNums.Checked.ToString() + "]]></displayPageNumbers>");
                sw.Write(orginal);
                sw.Flush();
                xmlStream2.Seek(0, System.IO.SeekOrigin.Begin);
                string xmlStream = System.Text.UTF8Encoding.UTF8.GetString(xmlStream2.ToArray());
                reportData = xmlStream;
            }
            else if(ReportableData is auditLogReportData)
            {
                // Object data gets the page-number choice through its own property instead of the
                // XML element.
                var temp = (auditLogReportData)ReportableData;
                temp.reportData.displayPageNumbers = uxDisplayPageNums.Checked;
                reportData = temp;
            }
            else if(ReportableData is VisitSummaryObject)
            {
                var temp = (VisitSummaryObject)ReportableData;
                temp.blnDisplayPageNumbers = uxDisplayPageNums.Checked;
                reportData = temp;
            }
            else
            {
                reportData = ReportableData;
            }
            cls_LoadingImage.CloseWorkingImage();
            if (rbtnPreview.Checked)
            {
                CreateSelectedReport.CreateReport(SelectedUser, 2, locPrefix, reportData, null, false, this, reportPreferences ,null);
            }
            else if (rbtnPrinter.Checked)
            {
                CreateSelectedReport.CreateReport(SelectedUser, 1, locPrefix, reportData, null, false, this, reportPreferences, null);
            }
            else if (rbtnSendToWord.Checked)
            {
                CreateSelectedReport.CreateReport(SelectedUser, 4, locPrefix, reportData, null, false, this, reportPreferences, null);
            }
            else if (rbtnEmailReport.Checked ) // Email Report
            {
                CreateSelectedReport.CreateReport(SelectedUser, 6, locPrefix, reportData, null, false, this, reportPreferences, null);
            }
            else if (rbtnSendToPDF.Checked)
            {
                CreateSelectedReport.CreateReport(SelectedUser, 5, locPrefix, reportData, null, false, this, reportPreferences, null);
            }
            else if (rbtnSendToExcel.Checked)
            {
                // The listed report types go through CreateReport with mode 3. Any other type is
                // converted here via XSLT, MHTML and Excel.
                switch (locPrefix)
                {
                    case "Custom Provider Accuracy Report":
                    case "Provider Accuracy Report":
                    case "Provider Summary":
                    case "Billed Code Totals":
                    case "Provider Net Fee Totals":
                    case "Diagnosis & Procedures":
                    case "Issues & Recommendations":
                    case "Productivity Report":
                    case "Resident":
                    case "Requesting Providers":
                    case "Attending Providers":
                    case "Specialty":
                    case "Payor":
                    case "Risk Element":
                    case "Fee Schedule":
                    case "Modifiers":
                    case "Note Macros":
                    case "BraleNia":
                    case "Encounter Detail Report":
                    case "Audit Summary":
                    case "Patient":
                        CreateSelectedReport.CreateReport(SelectedUser, 3, locPrefix, reportData, null, false, this, reportPreferences, null);
                        break;
                    default:

                        cls_LoadingImage.CloseWorkingImage();
                        SaveFileDialog fd = new SaveFileDialog();

                        // This default path is replaced by the dialog's choice. Cancelling the
                        // dialog returns without making a report.
                        string EXFilepath = MibemexVariables.MibemexDirectory + locPrefix + ".mht";

                        fd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        fd.FileName = locPrefix + ".xlsx";
                        fd.Filter = "Excel Document | *.xlsx";
                        fd.RestoreDirectory = true;
                        if (fd.ShowDialog(this) == DialogResult.OK)
                        {
                            EXFilepath = fd.FileName;
                            // An existing file is deleted so SaveAs can write it. If another
                            // process holds it, the user is told and nothing is written.
                            if (File.Exists(EXFilepath))
                            {
                                if (FileInUse(EXFilepath))
                                {


                                    frmError errorbox = new frmError(new DialogInfo
                                    {
                                        DlgButtons = DialogButtons.OK,
                                        DlgTitle = "File Already Open.",
                                        DlgMessage = "This Excel file is already open.  Please close Excel and run the report again."
                                    });
                                    errorbox.ShowDialog(this);
                                    return;
                                }
                                File.Delete(EXFilepath);
                            }

                        }
                        else
                        {
                            return;
                        }
                        cls_LoadingImage.ShowWorkingImage(false);
                        Xsl.XslCompiledTransform xslt = new Xsl.XslCompiledTransform();
                        // The stylesheet is resolved against the current directory, with "&"
                        // written as "and". For example, "A & B" loads "./html/A and B.xslt".
                        // XsltSettings(true, true) turns on document() and embedded script.
                        xslt.Load(Path.GetFullPath("./html/" + locPrefix.Replace("&", "and") + ".xslt"), new Xsl.XsltSettings(true, true), new XmlUrlResolver());
                        // An empty stream means nothing was written for the XML path, so passedXML
                        // is written now.
                        if (xmlStream2.Length <= 0)
                        {
                            sw = new System.IO.StreamWriter(xmlStream2);
                            sw.Write(passedXML);
                            sw.Flush();
                        }

                        xmlStream2.Seek(0, SeekOrigin.Begin);
                        System.Xml.XPath.XPathDocument xDoc = new System.Xml.XPath.XPathDocument(xmlStream2);
                        MemoryStream transformedStream = new MemoryStream();

                        xslt.Transform(xDoc, null, transformedStream);
                        transformedStream.Seek(0, SeekOrigin.Begin);
                        StreamReader sr = new StreamReader(transformedStream);
                        // The transformed HTML is wrapped by frmReportOptions.makeMhtml and
                        // written next to the target as .mht. Excel then opens that file and saves
                        // it as the chosen .xlsx.
                        File.WriteAllBytes(Path.GetFullPath(EXFilepath.Replace(".xlsx", ".mht")), Encoding.UTF8.GetBytes(frmReportOptions.makeMhtml(locPrefix, sr.ReadToEnd())));
                        var excelApp = new Excel.Application();

                        try
                        {
                            Excel.Workbook workbook = excelApp.Workbooks.Open(Path.GetFullPath(EXFilepath.Replace(".xlsx", ".mht")));
                            // xlOpenXMLWorkbook is the .xlsx workbook format, matching the
                            // dialog's filter.
                            workbook.SaveAs(Path.GetFullPath(EXFilepath), Excel.XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                            excelApp.Quit();
                            // The intermediate .mht file is removed only after a successful save.
                            File.Delete(EXFilepath.Replace(".xlsx", ".mht"));

                            cls_LoadingImage.CloseWorkingImage();
                            MessageBox.Show(this, locPrefix + " report saved.");
                        }
                        catch (Exception ex)
                        {
                            // Messages containing "found" get the save location dialog. Any other
                            // failure gets a general one with the error's details.
                            if (ex.Message.ToString().Contains("found"))
                            {
                                var dlgbox = new frmError(new DialogInfo
                                {
                                    DlgButtons = DialogButtons.OK,
                                    DlgTitle = "Problem Saving File.",
                                    DlgMessage = "The file cannot be saved to this location. Make sure that the disk you want to save the file on is not full, write-protected, or damaged."

                                });
                                cls_LoadingImage.CloseWorkingImage();
                                dlgbox.ShowDialog(this);
                            }
                            else
                            {
                                cls_LoadingImage.CloseWorkingImage();
                                frmError.ShowErrorDialog(new DialogInfo
                                {
                                    DlgButtons = DialogButtons.OK,
                                    DlgTitle = "Problem Saving File.",
                                    DlgMessage = "The report could not be saved as an Excel file."
                                }, ex, this);
                            }
                        }
                        break;
                }
            }

            // Closing the writer also closes xmlStream2. The close below covers a stream with no
            // writer attached.
            sw.Close();
            xmlStream2.Close();
        }

        /// <summary>
        /// Opens the file with OpenOrCreate and closes it at once. An IOException whose message has
        /// the sharing-violation text means another process holds the file. Any other IOException
        /// is rethrown. It is called only after File.Exists, so the create mode adds no file here.
        /// </summary>
        private static bool FileInUse(string path)
        {
            try
            {
                //Just opening the file as open/create
                using (new FileStream(path, FileMode.OpenOrCreate))
                {
                }
                return false;
            }
            catch (IOException exception)
            {
                if (exception.Message.ToString().Contains("The process cannot access the file"))
                {
                    return true;
                }
                throw;
            }
        }

        private void frmReportOptionsMin_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Resets the current directory that relative paths such as the ./html stylesheet
                // resolve against. Any failure is ignored so the cleanup in finally still runs.
                System.IO.Directory.SetCurrentDirectory(MibemexVariables.MibemexDirectory + "/Application/Mibemex/");
            }
            catch { }
            finally
            {
                if (newgrd != null && !newgrd.IsDisposed) newgrd.Dispose();
                if (disabledToolTip != null)
                    disabledToolTip.Active = false;
                mywaiter.Dispose();
                if (LockSource != null)
                {
                    // Unsubscribing stops a later lock on the loader from reaching this closed
                    // form.
                    LockSource.onLock -= Lock;
                }
            }
        }

        /// <summary>
        /// The button and F1 (the form has KeyPreview on) open the same help page.
        /// </summary>
        private void bttnHelpReportOptionsMin_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Encounter_Detail_Report.htm");
        }

        private void frmReportOptionsMin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                frmHelp.ShowHelp("Encounter_Detail_Report.htm");
            }
        }

        /// <summary>
        /// Shows a disabled option's tip when the pointer enters it and hides it when the pointer
        /// leaves all children. Moving straight from one child to another keeps the first tip,
        /// since currentToolTipControl is still set.
        /// </summary>
        private void frmReportOptionsMin_MouseMove(object sender, MouseEventArgs e)
        {
            if (locPrefix=="Audit Log Report")
            {
                Control control = this.gbxPatientControlPatientStatus.GetChildAtPoint(e.Location);
                if (control != null && this.currentToolTipControl == null) 
                { 
                    this.currentToolTipControl = control;
                    string toolTipText = this.disabledToolTip.GetToolTip(control);
                    this.disabledToolTip.ShowAlways = false;
                    this.disabledToolTip.Show(toolTipText, control, 80, 0);
                }
                else if (this.currentToolTipControl != null && control == null)
                {
                    this.disabledToolTip.Hide(this.currentToolTipControl);
                    this.currentToolTipControl = null;
                }
            }
        }

        #region iLockable Members

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        bool _locked = false;
        /// <summary>
        /// True brings the anchored Redacted panel over the whole client area and focuses it. False
        /// sends it behind the options, focuses the form and raises onUnlock.
        /// </summary>
        public bool Locked {
            get {
                 return _locked;
            }
            set {
                _locked = value;
                if (value)
                {
                    this.Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    this.Redacted.SendToBack();
                    this.Focus();
                    if (onUnlock != null)
                        onUnlock(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Wired to the loader's onLock. It locks this form, then passes the same event args on to
        /// this form's own onLock subscribers.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            //setup the redacted panel
            Locked = true;
            if (onLock != null)
                onLock(this, e);

        }
        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            if (onUnlock != null)
                onUnlock(this, new EventArgs());
        }


        
        /// <summary>
        /// Passes through to parentForm. Without one, get returns null and set does nothing. The
        /// constructors read it for clsReportingXML.
        /// </summary>
        public iLoginUser SelectedUser {
            get {
                if (parentForm != null)
                {
                    return parentForm.SelectedUser;
                }
                return null;
            }
            set {
                if (parentForm != null)
                {
                    parentForm.SelectedUser = value;
                }
            }
        }

        /// <summary>
        /// Wired in the designer to clicks on both the Redacted panel and its label.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            unLockClick(sender, e);        
        }

        /// <summary>
        /// The user is the reportable parent's, else the lock source's. An administrator with no
        /// selected user unlocks without a prompt. Otherwise frmUnlock decides. Abort sets this
        /// form's DialogResult, which closes it when shown modally.
        /// </summary>
        private void unLockClick(object sender, EventArgs e)
        {
            iLoginUser user = parentForm != null ? parentForm.SelectedUser : LockSource?.SelectedUser;
            // Only this case skips the prompt. A non-administrator with no user still gets
            // frmUnlock with a null user.
            if (bool_IsAdministrator == true && user == null)
            {
                Locked = false;
                return;
            }
            using (frmUnlock unlocker = new frmUnlock(user))
            {
                // OK unlocks. Abort leaves the form locked and sets its DialogResult. Any other
                // result changes nothing.
                DialogResult result = unlocker.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (result == DialogResult.Abort)
                { 
                    //redirect back to startup
                    this.DialogResult = DialogResult.Abort;
                    
                }
            }
        }
        #endregion

        private void lblUnlock_Click(object sender, EventArgs e)
        {
            unLockClick(sender, e);
        }
    }
}
