/*
 * Builds the visit screen of frmMain and hands its control collections to the business
 * screen-state objects, which find their controls there. Session state lives in MibemexVariables:
 * NewVisit and LoadVisit replace the VisitMasterData, VisitFinalData and PatientData objects that
 * the change handlers and SaveVisit read and fill. InitializeVisit lays out the screen first.
 * LoadOfficeData then loads the office lists, runs CreateVisitScreen once to build the Decision
 * tab and wire the handlers, and starts a new visit. While bool_IsLoadingVisit is raised, most
 * handlers skip the updates a user edit would cause.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business.Audit_Prep;
using Mibemex.Business.Calculator;
using Mibemex.Business.Decision;
using Mibemex.Business.DocumentEditor;
using Mibemex.Business.End;
using Mibemex.Business.Exam;
using Mibemex.Business.History;
using Mibemex.Business.Patient;
using Mibemex.Business.Questions;
using Mibemex.Business.Visit;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Visit_Final;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitSummaries;
using Mibemex.DataAccess.Provided.HistoryElements;
using Mibemex.DataAccess.Provided.HistoryTypes;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;

namespace Mibemex
{
    /// <summary>
    /// The visit screen of the main window: the patient and visit header over the History, Exam,
    /// Decision, Questions, End and Audit Prep tabs. The screen state classes of the business part
    /// find these controls by name and share the visit through MibemexVariables; the calculator
    /// writes the levels and the E/M code to the component and code labels.
    /// </summary>
    public partial class frmMain : iPatient
    {
        /// <summary>
        /// Fills the form and is created hidden; it holds the toolstrip, the patient header and the
        /// tab control.
        /// </summary>
        private Panel pnlVisit;

        #region Controls
        // Patient and visit header
        private Panel pnlPatient;
        private TextBox txtPatientID, txtFirstName, txtLastName, txtDocument;
        private NullableDateTimePicker dtpDOB;
        private RadioButton rbtnMale, rbtnFemale, rbtnNew, rbtnEstablished, rbtnFacility, rbtnNonFacility;
        private ComboBox cboAttendingProvider, cboRequestingProvider, cboResident, cboPayor, cboReviewer, cboFeeSchedule;
        private DateTimePicker dtpVisitDate;
        /// <summary>
        /// A TreeView; ServiceTypeChanged reads the selected node's Tag as a serviceSubservicePoint
        /// to find the sub-service.
        /// </summary>
        private TreeView lbxServiceType;
        /// <summary>
        /// lblCPTCode and lblComponent are published as CPTCodeLabel and ComponentLabel. label4
        /// carries the no-service-types text and starts hidden.
        /// </summary>
        private Label label4, lblCPTCode, lblComponent;
        private CheckBox cbxSplitVisit, cbxSharedVisit;
        private ctrlPatientQuestion ctrlTransportingNeonate;
        private RichTextBox rtxHelpText;
        private ToolStrip tsVisit;

        private TabControl tabcPatientTabs;
        private TabPage tabHistory, tabExam, tabDecision, tabQuestions, tabEnd, tabAuditPrep;

        // History
        private VisitElementPanel pnlHistory, pnlIPPEHistory, pnlAWVHistory;
        private FlowLayoutPanel pnlHPI, pnlROS;
        private GroupBox grpPast, grpFamily, grpSocial;
        private ComboBox cboChronicIllness, cboAddChiefComplaint;
        private Label lblHPILevel, lblROSLevel, lblPFSHLevel;
        private CheckBox cbxAdditionalHistory;
        private TextBox txtHistoryUnobtainable;

        // Exam
        private VisitElementPanel pnlExam;
        private TabControl tabcExam;

        // Decision
        private VisitElementPanel pnlDecision, pnlAMADecision;
        private TabControl tabcMarshfield, tabcManagementOptionsSelected;
        private ComboBox cboSelf, cboVisualizationOfImage, cboMedicalSectionCPT, cboDiagnosis, cboDrugManagement;
        /// <summary>
        /// These fields are assigned by whichever decision form is built. Controls of the form that
        /// is not built stay null; under Trailblazer, for instance, tabcMarshfield and cboSelf stay
        /// null.
        /// </summary>
        private CheckBox cbxOpenPercutaneous, cbxClosed, bxComplexInsulin, cbxConservative, cbxJoint, cbxDecision, cbxOther;
        private ListView lsvPresentingProblemRisk, lsvDiagnosticProblemsRisk, lsvManagementOptionsRisk;
        private Label lblMDMLevel;
        // Trailblazer: the problems grid and its totals; the shared names above take the Trailblazer meanings.
        private TabControl tabcTrailblazers;
        private DataGridView grdTrailblazerProblems;
        private Label lblPlausibleDiagnoses, lblNewDrugs;
        // The office's decision method, the registry default ("Marshfield" is the CMS form).
        private clsDecisionXML.MDMType mdm_DecisionType = DataAccess.Office.OfficeDatabase.GetDefaultMDMFromRegistry() == "Trailblazer" ? clsDecisionXML.MDMType.Trailblazer : clsDecisionXML.MDMType.CMS;

        // Questions
        private TabControl tabcQuestions;

        // End
        private Panel pnlEnd;
        /// <summary>
        /// txtProlonged is read-only; SaveVisit stores its text as ProlongedTime. The other three
        /// recompute the CPT code as they change.
        /// </summary>
        private TextBox txtFaceToFace, txtCounseling, txtProlonged, txtPsychiatric;
        private ListBox lbxProviderEM;

        // Audit Prep
        private Panel pnlAuditPrep;
        private TextBox txtPrepPatientID, txtPrepProcedure, txtPrepDiagnosis;
        private ComboBox cboPrepModifier;
        private ListBox lbxPrepProcedures;
        private RichTextBox rtxNoteMacros;
        #endregion

        #region Screen State
        /// <summary>
        /// These screen-state objects are null until CreateVisitScreen creates them once, which is
        /// why several handlers test them for null. LoadQuestionPages replaces cls_Questions on
        /// each service type change.
        /// </summary>
        private clsPatientXML cls_Patient;
        private clsHistoryXML cls_History;
        private clsExamXML cls_Exam;
        private clsDecisionXML cls_Decision;
        private clsQuestionsXML cls_Questions;
        private clsEndXML cls_End;
        private clsAuditPrepXML cls_AuditPrep;
        private clsDocumentEditorXML cls_BraleNia;
        private clsDocumentEditorInterface cls_DocumentEditorInterface;
        private clsVisit cls_Visit;
        /// <summary>
        /// The first two flags make the End and Audit Prep tables load on the first visit to their
        /// tab. bool_IsLoadingVisit is raised while code writes to controls, so handlers skip
        /// user-edit work.
        /// </summary>
        private bool bool_EndTablesLoaded, bool_AuditPrepLoaded, bool_IsLoadingVisit;

        /// <summary>
        /// _Visit is this form's copy of the visit. The handlers write to the session's
        /// VisitMasterData, which NewVisit and LoadVisit set to the same object.
        /// </summary>
        private clsVisitMasterData _Visit;
        private clsServiceTypesData _Service;
        private clsAuditedDocumentData _AuditedDocument;
        private List<clsNoteMacrosData> lst_NoteMacros = new List<clsNoteMacrosData>();
        /// <summary>
        /// Holds the office's patients. It feeds the ID autocomplete, FillPatientFromList, the
        /// established status in SetPatientInformation and the isNewPatient flag in SaveVisit.
        /// </summary>
        private List<clsPatientData> lst_Patients = new List<clsPatientData>();
        /// <summary>
        /// Kept for the onProviderListUpdate event, which passes this table with the attending
        /// provider's name.
        /// </summary>
        private DataTable dt_AttendingProviders;

        /// <summary>
        /// ServiceTypeChanged compares InitialAWVServiceTypeID with the chosen service to pick the
        /// AWV elements.
        /// </summary>
        private const int IPPEServiceTypeID = 28003870, InitialAWVServiceTypeID = 28003880;
        #endregion

        #region Layout

        /// <summary>
        /// Lays out everything except the Decision tab's contents. InitializeDecisionTab adds those
        /// later from CreateVisitScreen, after the registry's decision type is known to the screen
        /// state.
        /// </summary>
        private void InitializeVisit()
        {
            pnlVisit = new Panel { Name = "pnlVisit", Dock = DockStyle.Fill, Visible = false };

            // Header: patient, visit, providers, service type, code
            pnlPatient = new Panel { Name = "pnlPatient", Dock = DockStyle.Top, Height = 190 };
            var flpPatient = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight, WrapContents = true, AutoScroll = true };
            txtPatientID = new TextBox { Name = "txtPatientID", Width = 90 };
            txtFirstName = new TextBox { Name = "txtFirstName", Width = 110 };
            txtLastName = new TextBox { Name = "txtLastName", Width = 110 };
            dtpDOB = new NullableDateTimePicker { Name = "dtpDOB", Width = 110 };
            // The default checks (Male, New, Non-Facility) match what NewVisit restores and what
            // it writes to cls_Patient.
            rbtnMale = new RadioButton { Name = "rbtnMale", Text = "Male", AutoSize = true, Checked = true };
            rbtnFemale = new RadioButton { Name = "rbtnFemale", Text = "Female", AutoSize = true };
            rbtnNew = new RadioButton { Name = "rbtnNew", Text = "New", AutoSize = true, Checked = true };
            rbtnEstablished = new RadioButton { Name = "rbtnEstablished", Text = "Established", AutoSize = true };
            rbtnFacility = new RadioButton { Name = "rbtnFacility", Text = "Facility", AutoSize = true };
            rbtnNonFacility = new RadioButton { Name = "rbtnNonFacility", Text = "Non-Facility", AutoSize = true, Checked = true };
            dtpVisitDate = new DateTimePicker { Name = "dtpVisitDate", Width = 110, Format = DateTimePickerFormat.Short };
            // The items come later from Bind, each list with a blank first row.
            cboAttendingProvider = NewList("cboAttendingProvider", 170);
            cboRequestingProvider = NewList("cboRequestingProvider", 170);
            cboResident = NewList("cboResident", 150);
            cboPayor = NewList("cboPayor", 150);
            cboReviewer = NewList("cboReviewer", 150);
            cboFeeSchedule = NewList("cboFeeSchedule", 150);
            cbxSplitVisit = new CheckBox { Name = "cbxSplitVisit", Text = "Split Visit", AutoSize = true };
            cbxSharedVisit = new CheckBox { Name = "cbxSharedVisit", Text = "Shared Visit", AutoSize = true };
            txtDocument = new TextBox { Name = "txtDocument", Width = 150, ReadOnly = true };
            ctrlTransportingNeonate = new ctrlPatientQuestion { Name = "ctrlTransportingNeonate", Question = "Transporting neonate?", Width = 260, Height = 30 };
            // The order of this array is the order in which the flow panel lays the header out,
            // wrapping as the width requires.
            flpPatient.Controls.AddRange(new Control[] {
                Caption("Patient ID"), txtPatientID, Caption("First"), txtFirstName, Caption("Last"), txtLastName, Caption("DOB"), dtpDOB,
                Group(rbtnMale, rbtnFemale), Group(rbtnNew, rbtnEstablished), Caption("Visit Date"), dtpVisitDate, Group(rbtnFacility, rbtnNonFacility),
                Caption("Attending"), cboAttendingProvider, Caption("Requesting"), cboRequestingProvider, Caption("Resident"), cboResident,
                Caption("Payor"), cboPayor, Caption("Reviewer"), cboReviewer, Caption("Fee Schedule"), cboFeeSchedule,
                cbxSplitVisit, cbxSharedVisit, Caption("Document"), txtDocument, ctrlTransportingNeonate });

            var pnlService = new Panel { Dock = DockStyle.Left, Width = 260 };
            lbxServiceType = new TreeView { Name = "lbxServiceType", Dock = DockStyle.Fill, HideSelection = false };
            label4 = new Label { Name = "label4", Text = "No service types for this date.", Dock = DockStyle.Bottom, Visible = false };
            pnlService.Controls.AddRange(new Control[] { lbxServiceType, label4 });

            var pnlCode = new Panel { Dock = DockStyle.Right, Width = 260 };
            lblCPTCode = new Label { Name = "lblCPTCode", Dock = DockStyle.Top, Height = 34, Font = new Font(Font.FontFamily, 16F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
            lblComponent = new Label { Name = "lblComponent", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleCenter };
            rtxHelpText = new RichTextBox { Name = "rtxHelpText", Dock = DockStyle.Fill, ReadOnly = true };
            // Docking runs from the last control added to the first. lblCPTCode therefore sits at
            // the very top, lblComponent below it, and rtxHelpText fills what is left.
            pnlCode.Controls.AddRange(new Control[] { rtxHelpText, lblComponent, lblCPTCode });
            // The same docking rule applies here: pnlCode takes the right edge first, pnlService
            // the left, and flpPatient fills the middle.
            pnlPatient.Controls.AddRange(new Control[] { flpPatient, pnlService, pnlCode });

            tsVisit = new ToolStrip { Name = "tsVisit", Dock = DockStyle.Top };
            // OpenVisitManagement opens on its "Patient" tab. SaveVisit's bool result is dropped
            // here; a failure shows its own dialog.
            tsVisit.Items.AddRange(new ToolStripItem[] {
                new ToolStripButton("&New Visit", null, (s, e) => NewVisit()) { Name = "bttnNewVisit" },
                new ToolStripButton("&Save Visit", null, (s, e) => SaveVisit()) { Name = "bttnSaveVisit" },
                new ToolStripButton("&Document Editor", null, (s, e) => OpenEditor()) { Name = "bttnEditor" },
                new ToolStripButton("Visit &Management", null, (s, e) => OpenVisitManagement("Patient")) { Name = "bttnVisitManagement" },
                new ToolStripButton("Encounter &Report", null, (s, e) => OpenEncounterDetailReport()) { Name = "bttnEncounterReport" } });

            tabcPatientTabs = new TabControl { Name = "tabcPatientTabs", Dock = DockStyle.Fill };
            tabHistory = new TabPage("History") { Name = "tabHistory" };
            tabExam = new TabPage("Exam") { Name = "tabExam" };
            tabDecision = new TabPage("Decision") { Name = "tabDecision" };
            tabQuestions = new TabPage("Questions") { Name = "tabQuestions" };
            tabEnd = new TabPage("End") { Name = "tabEnd" };
            tabAuditPrep = new TabPage("Audit Prep") { Name = "tabAuditPrep" };
            tabcPatientTabs.TabPages.AddRange(new[] { tabHistory, tabExam, tabDecision, tabQuestions, tabEnd, tabAuditPrep });

            // Questions holds only an empty tab control, whose pages LoadQuestionPages adds for
            // each service type.
            InitializeHistoryTab();
            InitializeExamTab();
            tabcQuestions = new TabControl { Name = "tabcQuestions", Dock = DockStyle.Fill };
            tabQuestions.Controls.Add(tabcQuestions);
            InitializeEndTab();
            InitializeAuditPrepTab();

            // tsVisit is added last, so it docks first at the very top; pnlPatient docks below it
            // and the tabs fill the rest.
            pnlVisit.Controls.AddRange(new Control[] { tabcPatientTabs, pnlPatient, tsVisit });
            Controls.Add(pnlVisit);
            // Puts pnlVisit at the top of the form's z-order, above the form's other controls.
            pnlVisit.BringToFront();
        }

        private void InitializeHistoryTab()
        {
            // The number is the element type that VisitElementPanel reports to the document
            // editor: 1 for history, 2 for exam and 3 for decision.
            pnlHistory = new VisitElementPanel(1) { Name = "pnlHistory", Dock = DockStyle.Fill, AutoScroll = true };
            pnlIPPEHistory = new VisitElementPanel(1) { Name = "pnlIPPEHistory", Dock = DockStyle.Fill, AutoScroll = true, Visible = false };
            pnlAWVHistory = new VisitElementPanel(1) { Name = "pnlAWVHistory", Dock = DockStyle.Fill, AutoScroll = true, Visible = false };

            var flpHistory = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            pnlHPI = new FlowLayoutPanel { Name = "pnlHPI", Width = 300, Height = 260, FlowDirection = FlowDirection.TopDown, BorderStyle = BorderStyle.FixedSingle };
            pnlROS = new FlowLayoutPanel { Name = "pnlROS", Width = 300, Height = 260, FlowDirection = FlowDirection.TopDown, BorderStyle = BorderStyle.FixedSingle };
            grpPast = new GroupBox { Name = "grpPast", Text = "Past", Width = 200, Height = 260 };
            grpFamily = new GroupBox { Name = "grpFamily", Text = "Family", Width = 200, Height = 260 };
            grpSocial = new GroupBox { Name = "grpSocial", Text = "Social", Width = 200, Height = 260 };
            // Tag "42" marks this combo as history element 42. BuildHistoryElements skips that
            // element, so it gets no check box.
            cboChronicIllness = new ComboBox { Name = "cboChronicIllness", DropDownStyle = ComboBoxStyle.DropDownList, Tag = "42", Width = 60 };
            cboChronicIllness.Items.AddRange(new object[] { "", "1", "2", "3+" });
            // Unlike the other lists it is editable, so a chief complaint can be typed as well as
            // picked.
            cboAddChiefComplaint = new ComboBox { Name = "cboAddChiefComplaint", Width = 200 };
            lblHPILevel = new Label { Name = "lblHPILevel", AutoSize = true };
            lblROSLevel = new Label { Name = "lblROSLevel", AutoSize = true };
            lblPFSHLevel = new Label { Name = "lblPFSHLevel", AutoSize = true };
            cbxAdditionalHistory = new CheckBox { Name = "cbxAdditionalHistory", Text = "History unobtainable", AutoSize = true };
            txtHistoryUnobtainable = new TextBox { Name = "txtHistoryUnobtainable", Width = 250 };
            var grpUnobtainable = new FlowLayoutPanel { Name = "pnlHistoryUnobtainable", Width = 300, Height = 120, FlowDirection = FlowDirection.TopDown };
            grpUnobtainable.Controls.Add(cbxAdditionalHistory);
            string[] levels = { "Problem Focused", "Expanded", "Detailed", "Comprehensive" };
            for (int i = 0; i < levels.Length; i++)
            {
                // The levels map to Tags "1" to "4" in list order. "Detailed" is i = 2, which
                // gives Name rbtnUnobtainable3 and Tag "3", the level SetHistoryUnobtainable
                // stores.
                var rbtn = new RadioButton { Name = "rbtnUnobtainable" + (i + 1), Text = levels[i], Tag = (i + 1).ToString(), AutoSize = true };
                // Only the button that becomes checked reacts. Moving from one level to another
                // therefore recalculates once, not twice.
                rbtn.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) SetHistoryUnobtainable(); };
                grpUnobtainable.Controls.Add(rbtn);
            }
            grpUnobtainable.Controls.Add(txtHistoryUnobtainable);
            // Ticking or unticking the box also recalculates. Unticking clears both the flag and
            // the level in SetHistoryUnobtainable.
            cbxAdditionalHistory.CheckedChanged += (s, e) => SetHistoryUnobtainable();

            flpHistory.Controls.AddRange(new Control[] {
                Column("HPI", lblHPILevel, pnlHPI, Caption("Chronic illnesses"), cboChronicIllness, Caption("Chief complaint"), cboAddChiefComplaint),
                Column("ROS", lblROSLevel, pnlROS),
                Column("PFSH", lblPFSHLevel, grpPast, grpFamily, grpSocial),
                grpUnobtainable });
            pnlHistory.Controls.Add(flpHistory);
            // All three panels are docked Fill in the same tab, so only their Visible flags decide
            // which one shows.
            tabHistory.Controls.AddRange(new Control[] { pnlHistory, pnlIPPEHistory, pnlAWVHistory });
        }

        private void InitializeExamTab()
        {
            pnlExam = new VisitElementPanel(2) { Name = "pnlExam", Dock = DockStyle.Fill };
            // Left empty here; CreateVisitScreen fills it through cls_Exam.PopulateExams.
            tabcExam = new TabControl { Name = "tabcExam", Dock = DockStyle.Fill };
            pnlExam.Controls.Add(tabcExam);
            tabExam.Controls.Add(pnlExam);
        }

        /// <summary>
        /// Called once, from CreateVisitScreen. It builds either the CMS (Marshfield) form or the
        /// Trailblazer form into pnlDecision, never both.
        /// </summary>
        private void InitializeDecisionTab()
        {
            pnlDecision = new VisitElementPanel(3) { Name = "pnlDecision", Dock = DockStyle.Fill };
            // Hidden and not docked; the AMADecisionControl key publishes it for the screen state.
            pnlAMADecision = new VisitElementPanel(3) { Name = "pnlAMADecision", Visible = false };
            lblMDMLevel = new Label { Name = "lblMDMLevel", Dock = DockStyle.Top, Height = 22 };
            // The Trailblazer path builds its own tabs and returns, so the CMS-only controls here
            // are never created.
            if (mdm_DecisionType == clsDecisionXML.MDMType.Trailblazer)
            {
                InitializeTrailblazerDecision();
                return;
            }
            tabcMarshfield = new TabControl { Name = "tabcMarshfield", Dock = DockStyle.Fill };
            var tabDiagnosis = new TabPage("Diagnosis/Management Options") { Name = "tabMDMDiagnosis" };
            var tabData = new TabPage("Amount/Complexity of Data") { Name = "tabMDMData" };
            var tabRisk = new TabPage("Risk") { Name = "tabMDMRisk" };
            tabcMarshfield.TabPages.AddRange(new[] { tabDiagnosis, tabData, tabRisk });
            // Switching tabs recomputes the decision level from the form's current items.
            tabcMarshfield.SelectedIndexChanged += (s, e) => { if (cls_Decision != null) cls_Decision.SetDecision(tabcMarshfield); };

            // The diagnosis items are counted by the calculator through their IDs 1 to 5.
            cboSelf = DecisionCount("cboSelf", 1);
            cboVisualizationOfImage = DecisionCount("cboVisualizationOfImage", 2);
            cboMedicalSectionCPT = DecisionCount("cboMedicalSectionCPT", 3);
            cboDiagnosis = DecisionCount("cboDiagnosis", 4);
            cboDrugManagement = DecisionCount("cboDrugManagement", 5);
            var flpDiagnosis = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            // Each caption is placed just before its combo, so the top-down flow shows every label
            // above its count.
            flpDiagnosis.Controls.AddRange(new Control[] {
                Caption("Self-limited or minor problems"), cboSelf, Caption("Established problem, stable or improved"), cboVisualizationOfImage,
                Caption("Established problem, worsening"), cboMedicalSectionCPT, Caption("New problem, no additional workup"), cboDiagnosis,
                Caption("New problem, additional workup planned"), cboDrugManagement });
            tabDiagnosis.Controls.Add(flpDiagnosis);

            // The data items carry their points as the calculator sums them.
            cbxOpenPercutaneous = DecisionData("cbxOpenPercutaneous", 1, "Review and/or order of clinical lab tests", 1);
            cbxClosed = DecisionData("cbxClosed", 2, "Review and/or order of tests in the radiology section of CPT", 1);
            bxComplexInsulin = DecisionData("bxComplexInsulin", 3, "Review and/or order of tests in the medicine section of CPT", 1);
            cbxConservative = DecisionData("cbxConservative", 4, "Discussion of test results with performing physician", 1);
            cbxDecision = DecisionData("cbxDecision", 5, "Decision to obtain old records and/or history from someone other than patient", 1);
            // Items 6 and 7 carry 2 points each and items 1 to 5 carry 1 point each.
            cbxOther = DecisionData("cbxOther", 6, "Review and summarization of old records and/or history from someone other than patient", 2);
            cbxJoint = DecisionData("cbxJoint", 7, "Independent visualization of image, tracing or specimen", 2);
            var flpData = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            flpData.Controls.AddRange(new Control[] { cbxOpenPercutaneous, cbxClosed, bxComplexInsulin, cbxConservative, cbxDecision, cbxOther, cbxJoint });
            tabData.Controls.Add(flpData);

            // The risk tabs are shared by both forms; DecisionRiskTabs also sets the three risk
            // list fields.
            tabRisk.Controls.Add(DecisionRiskTabs());

            // tabcMarshfield fills the panel and lblMDMLevel docks at the top. pnlAMADecision is
            // neither docked nor visible.
            pnlDecision.Controls.AddRange(new Control[] { tabcMarshfield, lblMDMLevel, pnlAMADecision });
            tabDecision.Controls.Add(pnlDecision);
        }

        /// <summary>
        /// The Trailblazer form: the problems grid (plausible diagnoses, new or current drugs), the
        /// management options, the data reviewed and the risk, in the tab order the decision state reads.
        /// </summary>
        private void InitializeTrailblazerDecision()
        {
            tabcTrailblazers = new TabControl { Name = "tabcTrailblazers", Dock = DockStyle.Fill };
            var tabDiagnosis = new TabPage("Diagnosis") { Name = "tabTBDiagnosis" };
            var tabManagement = new TabPage("Management Options") { Name = "tabTBManagement" };
            var tabData = new TabPage("Data Reviewed") { Name = "tabTBData" };
            var tabRisk = new TabPage("Risk") { Name = "tabTBRisk" };
            tabcTrailblazers.TabPages.AddRange(new[] { tabDiagnosis, tabManagement, tabData, tabRisk });
            tabcTrailblazers.SelectedIndexChanged += (s, e) => { if (cls_Decision != null) cls_Decision.SetDecision(tabcTrailblazers); };

            // SetTrailblazerProblems reads cells 1 and 2 by index, so the column order (Problem,
            // PlausibleDiagnoses, NewOrCurrentDrugs) must stay as added.
            grdTrailblazerProblems = new DataGridView { Name = "grdTrailblazerProblems", Dock = DockStyle.Fill };
            grdTrailblazerProblems.Columns.Add("Problem", "Problem");
            grdTrailblazerProblems.Columns.Add("PlausibleDiagnoses", "Plausible Diagnoses");
            grdTrailblazerProblems.Columns.Add("NewOrCurrentDrugs", "New or Current Drugs");
            // Editing a cell or deleting rows recomputes the totals and the decision.
            grdTrailblazerProblems.CellValueChanged += (s, e) => SetTrailblazerProblems();
            grdTrailblazerProblems.RowsRemoved += (s, e) => SetTrailblazerProblems();
            lblPlausibleDiagnoses = new Label { Name = "lblPlausibleDiagnoses", Text = "0", AutoSize = true };
            lblNewDrugs = new Label { Name = "lblNewDrugs", Text = "0", AutoSize = true };
            var flpTotals = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
            flpTotals.Controls.AddRange(new Control[] { Caption("Plausible diagnoses"), lblPlausibleDiagnoses, Caption("New or current drugs"), lblNewDrugs });
            tabDiagnosis.Controls.AddRange(new Control[] { grdTrailblazerProblems, flpTotals });

            // The shared fields are assigned with their Trailblazer meanings. The other management
            // boxes are locals, reachable only through the control tree; each box's Name is its
            // item key.
            cbxOpenPercutaneous = TrailblazerManagement("cbxOpenPercutaneous", "Open or percutaneous therapeutic cardia, surgical or radiological procedure; minor or major");
            var cbxPhysical = TrailblazerManagement("cbxPhysical", "Physical, occupational, or speech therapy or other manipulation");
            cbxClosed = TrailblazerManagement("cbxClosed", "Closed treatment for fracture or dislocation");
            var cbxIVFluid = TrailblazerManagement("cbxIVFluid", "IV fluid or fluid component replacement, or establish IV access");
            bxComplexInsulin = TrailblazerManagement("bxComplexInsulin", "Complex insulin prescription, hyperalimentation, insulin drip or other complex IV admix prescription");
            cbxConservative = TrailblazerManagement("cbxConservative", "Conservative measures such as rest, ice/heat, specific diet, etc");
            var cbxRadiationTherapy = TrailblazerManagement("cbxRadiationTherapy", "Radiation therapy");
            cbxJoint = TrailblazerManagement("cbxJoint", "Joint, body cavity, soft tissue, etc injection/aspiration");
            var cbxPatientEducation = TrailblazerManagement("cbxPatientEducation", "Patient education");
            cbxDecision = TrailblazerManagement("cbxDecision", "Decision to admit the patient to the hospital or SNF");
            var cbxDiscuss = TrailblazerManagement("cbxDiscuss", "I discussed the case and management options with the patient");
            cbxOther = TrailblazerManagement("cbxOther", "I ordered other services");
            var flpManagement = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            flpManagement.Controls.AddRange(new Control[] { cbxOpenPercutaneous, cbxPhysical, cbxClosed, cbxIVFluid, bxComplexInsulin, cbxConservative, cbxRadiationTherapy, cbxJoint, cbxPatientEducation, cbxDecision, cbxDiscuss, cbxOther });
            tabManagement.Controls.Add(flpManagement);

            // Only cboMedicalSectionCPT and cboVisualizationOfImage are kept in fields. The
            // laboratory and imaging combos exist only in the control tree.
            var cboLaboratory = TrailblazerDataCount("cboLaboratory");
            var cboImagingStudies = TrailblazerDataCount("cboImagingStudies");
            cboMedicalSectionCPT = TrailblazerDataCount("cboMedicalSectionCPT");
            cboVisualizationOfImage = TrailblazerDataCount("cboVisualizationOfImage");
            var flpData = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            // The five TrailblazerData boxes are not kept in fields; their names are their data
            // item keys.
            flpData.Controls.AddRange(new Control[] {
                Caption("Clinical laboratory procedures"), cboLaboratory, Caption("Diagnostic imaging studies in Radiology section"), cboImagingStudies,
                Caption("Diagnostic procedures in Medical section of CPT"), cboMedicalSectionCPT, Caption("Independent visualization and interpretation"), cboVisualizationOfImage,
                TrailblazerData("cbxDiscussTestResults", "Discuss test results with performing physician"),
                TrailblazerData("cbxDiscussCaseResults", "I discussed the reason data was reviewed"),
                TrailblazerData("cbxPhysiologicMonitoring", "Physiologic monitoring"),
                TrailblazerData("cbxOrderReviewWithout", "Order to review test listed without summary"),
                TrailblazerData("cbxOrderReviewWith", "Order to review test listed with written summary") });
            tabData.Controls.Add(flpData);

            tabRisk.Controls.Add(DecisionRiskTabs());

            pnlDecision.Controls.AddRange(new Control[] { tabcTrailblazers, lblMDMLevel, pnlAMADecision });
            tabDecision.Controls.Add(pnlDecision);
        }

        /// <summary>
        /// Creates a new tab control and new risk lists and overwrites the four fields. It is
        /// called once, by whichever decision form is built.
        /// </summary>
        private TabControl DecisionRiskTabs()
        {
            tabcManagementOptionsSelected = new TabControl { Name = "tabcManagementOptionsSelected", Dock = DockStyle.Fill };
            lsvPresentingProblemRisk = RiskList("lsvPresentingProblemRisk");
            lsvDiagnosticProblemsRisk = RiskList("lsvDiagnosticProblemsRisk");
            lsvManagementOptionsRisk = RiskList("lsvManagementOptionsRisk");
            // The handlers read cls_Decision only when clicked, after CreateVisitScreen has
            // assigned it. Each click updates the item, then recomputes the level on the current
            // form.
            lsvPresentingProblemRisk.MouseClick += (s, e) => { cls_Decision.PresentingProblemClick(s, e); SetRiskDecision(); };
            lsvDiagnosticProblemsRisk.MouseClick += (s, e) => { cls_Decision.DiagnositicProblemClick(s, e); SetRiskDecision(); };
            lsvManagementOptionsRisk.MouseClick += (s, e) => { cls_Decision.ManagementOptionsClick(s, e); SetRiskDecision(); };
            var tabPresenting = new TabPage("Presenting Problem") { Name = "tabPresentingProblemRisk" };
            var tabDiagnostic = new TabPage("Diagnostic Procedures") { Name = "tabDiagnosticProblemsRisk" };
            var tabManagement = new TabPage("Management Options") { Name = "tabManagementOptionsRisk" };
            tabPresenting.Controls.Add(lsvPresentingProblemRisk);
            tabDiagnostic.Controls.Add(lsvDiagnosticProblemsRisk);
            tabManagement.Controls.Add(lsvManagementOptionsRisk);
            tabcManagementOptionsSelected.TabPages.AddRange(new[] { tabPresenting, tabDiagnostic, tabManagement });
            return tabcManagementOptionsSelected;
        }

        private void InitializeEndTab()
        {
            pnlEnd = new Panel { Name = "pnlEnd", Dock = DockStyle.Fill, AutoScroll = true };
            var flpSummary = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 150, WrapContents = true };
            // Read-only summary boxes named for the End screen state, which receives pnlEnd's
            // controls. Each caption is the name without its "txt" prefix, so "txtPatientID" is
            // captioned "PatientID".
            foreach (string name in new[] { "txtPatientID", "txtPatientName", "txtAge", "txtGender", "txtStatus", "txtVisitDate", "txtServiceType", "txtSubServiceType",
                "txtProviderName", "txtRequesterName", "txtResidentName", "txtUserName", "txtPayorName", "txtHistoryLevel", "txtExamLevel", "txtDecisionLevel" })
            {
                flpSummary.Controls.Add(Caption(name.Substring(3)));
                flpSummary.Controls.Add(new TextBox { Name = name, Width = 110, ReadOnly = true });
            }
            // This is a different combo from the header's, though it shares the name
            // cboFeeSchedule. It lives under pnlEnd, the collection cls_End is given.
            var cboEndFeeSchedule = NewList("cboFeeSchedule", 150);
            // Starts disabled; its items run 0, then ±1 to ±4, then WC.
            var cboVariance = new ComboBox { Name = "cboVariance", Width = 60, DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
            cboVariance.Items.AddRange(new object[] { "0", "1", "-1", "2", "-2", "3", "-3", "4", "-4", "WC" });
            flpSummary.Controls.AddRange(new Control[] { Caption("Fee Schedule"), cboEndFeeSchedule, Caption("Variance"), cboVariance });

            var flpTimes = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            txtFaceToFace = new TextBox { Name = "txtFaceToFace", Width = 50 };
            txtCounseling = new TextBox { Name = "txtCounseling", Width = 50 };
            txtProlonged = new TextBox { Name = "txtProlonged", Width = 50, ReadOnly = true };
            txtPsychiatric = new TextBox { Name = "txtPsychiatric", Width = 50 };
            flpTimes.Controls.AddRange(new Control[] { Caption("Face to face"), txtFaceToFace, Caption("Counseling"), txtCounseling, Caption("Prolonged"), txtProlonged, Caption("Psychiatric"), txtPsychiatric });
            // The time boxes recompute the CPT code only once the End screen state exists.
            // NewVisit clears them under the loading flag, so clearing triggers no recalculation.
            foreach (TextBox time in new[] { txtFaceToFace, txtCounseling, txtPsychiatric })
                time.TextChanged += (s, e) => { if (cls_End != null && !bool_IsLoadingVisit) Calculator.CalculateCPTCode(); };

            var tabControl1 = new TabControl { Name = "tabControl1", Dock = DockStyle.Fill };
            var tabPage1 = new TabPage("Provider") { Name = "tabPage1" };
            var tabPage2 = new TabPage("Reviewer") { Name = "tabPage2" };
            tabControl1.TabPages.AddRange(new[] { tabPage1, tabPage2 });
            lbxProviderEM = new ListBox { Name = "lbxProviderEM", Dock = DockStyle.Left, Width = 120 };
            // Picking a provider E/M entry always shows its help text. The provider code is set
            // only for a user's pick; PatientTabChanged fills the list under the loading flag.
            lbxProviderEM.SelectedIndexChanged += (s, e) => { if (lbxProviderEM.SelectedItem != null) { cls_End.GetEMProviderHelpText(lbxProviderEM.SelectedItem); if (!bool_IsLoadingVisit) cls_End.SetProviderCode(); } };
            // The named panels are placeholders for cls_End. lbxProviderEM is added last, so it
            // docks first and takes the full height on the left.
            tabPage1.Controls.AddRange(new Control[] { new Panel { Name = "pnlProviderProcedures", Dock = DockStyle.Fill }, new Panel { Name = "pnlProviderEM", Dock = DockStyle.Top, Height = 60 }, lbxProviderEM });
            tabPage2.Controls.AddRange(new Control[] { new Panel { Name = "pnlReviewerProcedures", Dock = DockStyle.Fill }, new Panel { Name = "pnlReviewerEM", Dock = DockStyle.Top, Height = 60 } });
            var flpTotals = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            foreach (string name in new[] { "txtEMFee", "txtEMRVU", "txtProcedureFee", "txtProcedureRVU", "txtTotalFee", "txtTotalRVU" })
            {
                flpTotals.Controls.Add(Caption(name.Substring(3)));
                flpTotals.Controls.Add(new TextBox { Name = name, Width = 70, ReadOnly = true });
            }
            // flpSummary is added last, so it docks at the very top, with flpTimes below it, the
            // totals at the bottom and the tabs filling the rest.
            pnlEnd.Controls.AddRange(new Control[] { tabControl1, flpTotals, flpTimes, flpSummary });
            tabEnd.Controls.Add(pnlEnd);
        }

        private void InitializeAuditPrepTab()
        {
            pnlAuditPrep = new Panel { Name = "pnlAuditPrep", Dock = DockStyle.Fill, AutoScroll = true };
            var flpPrep = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 130, WrapContents = true };
            // Named txtPatientID like the header's box. It lives under pnlAuditPrep, whose
            // controls cls_AuditPrep receives.
            txtPrepPatientID = new TextBox { Name = "txtPatientID", Width = 90 };
            // Leaving the box looks up the entered patient for the audit prep; cls_AuditPrep is
            // read when the event fires, not when the handler is attached.
            txtPrepPatientID.Leave += (s, e) => cls_AuditPrep.GetPatientData(false);
            // Except for txtPrepPatientID, these header controls have no fields; the audit prep
            // screen state finds them by name only.
            flpPrep.Controls.AddRange(new Control[] {
                Caption("Patient ID"), txtPrepPatientID, Caption("First"), new TextBox { Name = "txtFirstName", Width = 110 }, Caption("Last"), new TextBox { Name = "txtLastName", Width = 110 },
                Caption("DOB"), new NullableDateTimePicker { Name = "dtpDOB", Width = 110 },
                Group(new RadioButton { Name = "rbtnMale", Text = "Male", AutoSize = true, Checked = true }, new RadioButton { Name = "rbtnFemale", Text = "Female", AutoSize = true }),
                Group(new RadioButton { Name = "rbtnNew", Text = "New", AutoSize = true, Checked = true }, new RadioButton { Name = "rbtnEstablished", Text = "Established", AutoSize = true }),
                Group(new RadioButton { Name = "rbtnFacility", Text = "Facility", AutoSize = true }, new RadioButton { Name = "rbtnNonFacility", Text = "Non-Facility", AutoSize = true, Checked = true }),
                Caption("Visit Date"), new DateTimePicker { Name = "dtpVisitDate", Width = 110, Format = DateTimePickerFormat.Short },
                Caption("Attending"), NewList("cboAttendingProvider", 170), Caption("Requesting"), NewList("cboRequestingProvider", 170),
                Caption("Payor"), NewList("cboPayor", 150), Caption("Reviewer"), NewList("cboReviewer", 150), Caption("Fee Schedule"), NewList("cboFeeSchedule", 150) });

            var flpProcedures = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            txtPrepProcedure = new TextBox { Name = "txtPrepProcedure", Width = 200 };
            cboPrepModifier = new ComboBox { Name = "cboPrepModifier", Width = 80 };
            txtPrepDiagnosis = new TextBox { Name = "txtPrepDiagnosis", Width = 200 };
            var bttnAdd = new Button { Name = "bttnPrepAddProcedure", Text = "Add", AutoSize = true };
            bttnAdd.Click += (s, e) => AddAuditPrepProcedure();
            flpProcedures.Controls.AddRange(new Control[] { Caption("Procedure"), txtPrepProcedure, Caption("Modifier"), cboPrepModifier, Caption("Diagnosis"), txtPrepDiagnosis, bttnAdd });
            lbxPrepProcedures = new ListBox { Name = "lbxPrepProcedures", Dock = DockStyle.Left, Width = 350 };
            rtxNoteMacros = new RichTextBox { Name = "rtxNoteMacros", Dock = DockStyle.Top, Height = 80, ReadOnly = true };
            var rtbNotes = new RichTextBox { Name = "rtbNotes", Dock = DockStyle.Fill };
            pnlAuditPrep.Controls.AddRange(new Control[] { rtbNotes, rtxNoteMacros, lbxPrepProcedures, flpProcedures, flpPrep });
            // The audit prep screen keys every control of its tab by name.
            int int_Unnamed = 0;
            // The walk is depth-first in order. rtbNotes, rtxNoteMacros and lbxPrepProcedures are
            // named, so flpProcedures becomes ctrlAuditPrep0, its "Procedure" caption
            // ctrlAuditPrep1 and its "Modifier" caption ctrlAuditPrep2. ToList takes the whole
            // list before any name changes.
            foreach (Control c in AllControls(pnlAuditPrep).Where(o => o.Name.Length == 0).ToList())
                c.Name = "ctrlAuditPrep" + int_Unnamed++;
            tabAuditPrep.Controls.Add(pnlAuditPrep);
        }

        private static Label Caption(string text)
        {
            // The 5-pixel top padding lowers the caption toward the text of the input boxes beside
            // it.
            return new Label { Text = text, AutoSize = true, Padding = new Padding(0, 5, 0, 0) };
        }

        private static ComboBox NewList(string name, int width)
        {
            // A drop-down list accepts only its items, so the bound ID is always one of the
            // table's values.
            return new ComboBox { Name = name, Width = width, DropDownStyle = ComboBoxStyle.DropDownList };
        }

        /// <summary>
        /// Radio buttons in one container are exclusive, so each Group is its own choice: gender,
        /// status or place.
        /// </summary>
        private static Panel Group(params RadioButton[] buttons)
        {
            var pnl = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            pnl.Controls.AddRange(buttons);
            return pnl;
        }

        private static Panel Column(string title, params Control[] controls)
        {
            var pnl = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
            pnl.Controls.Add(new Label { Text = title, AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });
            pnl.Controls.AddRange(controls);
            return pnl;
        }

        /// <summary>
        /// The handler removes the item and adds it again, so a new count replaces the old one
        /// rather than adding a second. "4+" is read as 4 once the plus is removed; the item is
        /// added again only for a count above zero.
        /// </summary>
        private ComboBox DecisionCount(string name, int diagnosisItemID)
        {
            var cbo = new ComboBox { Name = name, Width = 60, DropDownStyle = ComboBoxStyle.DropDownList, Tag = diagnosisItemID.ToString() };
            cbo.Items.AddRange(new object[] { "", "1", "2", "3", "4+" });
            cbo.SelectedIndexChanged += (s, e) =>
            {
                if (cls_Decision == null) return;
                cls_Decision.RemoveCMSDiagnosisItem(diagnosisItemID);
                int count = DataConversion.ToInteger(cbo.Text.Replace("+", ""));
                if (count > 0)
                    cls_Decision.AddCMSDiagnosisItem(diagnosisItemID, count.ToString());
                cls_Decision.SetDecision(tabcMarshfield);
            };
            return cbo;
        }

        private CheckBox DecisionData(string name, int complexityItemID, string text, int points)
        {
            // The Tag holds the complexity item ID, and the points go to the decision as a string
            // when the box is ticked.
            var cbx = new CheckBox { Name = name, Text = text, AutoSize = true, Tag = complexityItemID.ToString() };
            cbx.CheckedChanged += (s, e) =>
            {
                if (cls_Decision == null) return;
                if (cbx.Checked)
                    cls_Decision.AddCMSComplexityItem(complexityItemID, points.ToString());
                else
                    cls_Decision.RemoveCMSComplexityItem(complexityItemID);
                cls_Decision.SetDecision(tabcMarshfield);
            };
            return cbx;
        }

        private CheckBox TrailblazerManagement(string name, string text)
        {
            // The Name doubles as Tag and item key. The true argument passed on add and remove
            // separates these items from the grid's NewOrCurrentDrugs entry, which passes false.
            var cbx = new CheckBox { Name = name, Text = text, AutoSize = true, Tag = name };
            cbx.CheckedChanged += (s, e) =>
            {
                if (cls_Decision == null) return;
                if (cbx.Checked)
                    cls_Decision.AddTBManagementItem(name, "1", true);
                else
                    cls_Decision.RemoveTBManagement(name, true);
                cls_Decision.SetDecision(tabcTrailblazers);
            };
            return cbx;
        }

        private ComboBox TrailblazerDataCount(string name)
        {
            // It works like DecisionCount, but the item is keyed by the combo's name and the level
            // is set on the Trailblazer form.
            var cbo = new ComboBox { Name = name, Width = 60, DropDownStyle = ComboBoxStyle.DropDownList, Tag = name };
            cbo.Items.AddRange(new object[] { "", "1", "2", "3", "4+" });
            cbo.SelectedIndexChanged += (s, e) =>
            {
                if (cls_Decision == null) return;
                cls_Decision.RemoveTBDataItem(name);
                int count = DataConversion.ToInteger(cbo.Text.Replace("+", ""));
                if (count > 0)
                    cls_Decision.AddTBDataItem(name, count.ToString());
                cls_Decision.SetDecision(tabcTrailblazers);
            };
            return cbo;
        }

        private CheckBox TrailblazerData(string name, string text)
        {
            // A ticked box counts as one data item under its name; unticking removes it.
            var cbx = new CheckBox { Name = name, Text = text, AutoSize = true, Tag = name };
            cbx.CheckedChanged += (s, e) =>
            {
                if (cls_Decision == null) return;
                if (cbx.Checked)
                    cls_Decision.AddTBDataItem(name, "1");
                else
                    cls_Decision.RemoveTBDataItem(name);
                cls_Decision.SetDecision(tabcTrailblazers);
            };
            return cbx;
        }

        /// <summary>
        /// The problems grid's totals: the plausible diagnoses are the Trailblazer diagnosis count,
        /// the new or current drugs count among the management options.
        /// </summary>
        private void SetTrailblazerProblems()
        {
            if (cls_Decision == null) return;
            // Each row's value is floored at zero before summing. Rows holding 2, 3 and -1 give 2
            // + 3 + 0 = 5.
            int plausible = grdTrailblazerProblems.Rows.Cast<DataGridViewRow>().Sum(r => Math.Max(DataConversion.ToInteger(r.Cells[1].Value), 0));
            int drugs = grdTrailblazerProblems.Rows.Cast<DataGridViewRow>().Sum(r => Math.Max(DataConversion.ToInteger(r.Cells[2].Value), 0));
            // The labels cap at "4+", but the full totals go on. With drugs = 5 the label reads
            // "4+" and the management item gets "5".
            lblPlausibleDiagnoses.Text = plausible >= 4 ? "4+" : plausible.ToString();
            lblNewDrugs.Text = drugs >= 4 ? "4+" : drugs.ToString();
            // The drugs item is removed first and added back only for a positive total, so a total
            // of 0 leaves no item.
            cls_Decision.RemoveTBManagement("NewOrCurrentDrugs", false);
            if (drugs > 0)
                cls_Decision.AddTBManagementItem("NewOrCurrentDrugs", drugs.ToString(), false);
            cls_Decision.SetTBDiagnosis(plausible);
            cls_Decision.SetDecision(tabcTrailblazers);
        }

        private void SetRiskDecision()
        {
            // Picks the tab control of the form that was built. The other form's field is null.
            cls_Decision.SetDecision(mdm_DecisionType == clsDecisionXML.MDMType.Trailblazer ? tabcTrailblazers : tabcMarshfield);
        }

        private static ListView RiskList(string name)
        {
            // Details view with no header and single selection; cls_Decision fills the columns and
            // items.
            var lsv = new ListView { Name = name, Dock = DockStyle.Fill, View = View.Details, HeaderStyle = ColumnHeaderStyle.None, FullRowSelect = true, MultiSelect = false };
            return lsv;
        }

        #endregion

        #region Office Data

        /// <summary>
        /// Builds the visit screen for the office chosen: the screen state classes on their
        /// controls, the history elements, the exam tabs and the risk lists from the Provided
        /// reference data, the office's providers, payors and fee schedules, then a new visit.
        /// </summary>
        public void LoadOfficeData()
        {
            // The lists are loaded before the screen state exists on the first call. Later calls,
            // for another office, reuse the same screen, reload the lists and start a new visit.
            LoadOfficeLists();
            if (cls_Patient == null)
                CreateVisitScreen();
            NewVisit();
        }

        private clsMibemexCalculator Calculator
        {
            // Read from MibemexVariables on each use, so it is whatever object the "Calculator"
            // key holds at that moment.
            get { return MibemexVariables.GetData<clsMibemexCalculator>("Calculator"); }
        }

        private void CreateVisitScreen()
        {
            // Must come first. It creates pnlDecision, which is published just below, and the
            // controls cls_Decision.SetControls receives.
            InitializeDecisionTab();
            // The screen-state classes look these controls up by their keys in MibemexVariables.
            MibemexVariables.SetData("HelpText", rtxHelpText);
            MibemexVariables.SetData("CPTCodeLabel", lblCPTCode);
            MibemexVariables.SetData("ComponentLabel", lblComponent);
            MibemexVariables.SetData("HistoryControl", pnlHistory);
            MibemexVariables.SetData("IPPEHistoryControl", pnlIPPEHistory);
            MibemexVariables.SetData("AWVHistoryControl", pnlAWVHistory);
            MibemexVariables.SetData("ExamControl", pnlExam);
            MibemexVariables.SetData("DecisionControl", pnlDecision);
            MibemexVariables.SetData("AMADecisionControl", pnlAMADecision);
            MibemexVariables.SetData("rtxNoteMacros", rtxNoteMacros);
            // Placeholders until NewVisit replaces VisitMasterData, VisitFinalData and
            // PatientData; LoadOfficeData calls NewVisit straight after. LabelModifiers and
            // VisitNoteMacros are set only here.
            MibemexVariables.SetData("LabelModifiers", new BindingList<string>());
            MibemexVariables.SetData("VisitNoteMacros", new List<string>());
            MibemexVariables.SetData("VisitDate", dtpVisitDate.Value.Date);
            MibemexVariables.SetData("VisitMasterData", new clsVisitMasterData { VisitDate = dtpVisitDate.Value.Date, Status = "New" });
            MibemexVariables.SetData("VisitFinalData", new clsVisitFinalData());
            MibemexVariables.SetData("PatientData", new clsPatientData { Gender = "Male", DOB = "" });

            // The exam screen creates the shared calculator.
            cls_Exam = new clsExamXML();
            // The form passes itself as the iPatient the patient screen state works with.
            cls_Patient = new clsPatientXML(this);
            cls_History = new clsHistoryXML();
            cls_Decision = new clsDecisionXML(mdm_DecisionType);
            cls_End = new clsEndXML();
            cls_AuditPrep = new clsAuditPrepXML();
            cls_Questions = new clsQuestionsXML();
            // Links the questions to the patient state; LoadQuestionPages links them again each
            // time it replaces cls_Questions.
            cls_Patient.question = cls_Questions;
            MibemexVariables.SetData("PatientXML", cls_Patient);
            MibemexVariables.SetData("HistoryXML", cls_History);
            MibemexVariables.SetData("ExamXML", cls_Exam);
            MibemexVariables.SetData("DecisionXML", cls_Decision);
            MibemexVariables.SetData("EndXML", cls_End);
            cls_BraleNia = new clsDocumentEditorXML();
            MibemexVariables.SetData("BraleNia", cls_BraleNia);
            cls_DocumentEditorInterface = new clsDocumentEditorInterface(false);
            cls_Visit = new clsVisit();

            // The patient state receives the header's controls and then the whole visit panel's.
            cls_Patient.SetControls(pnlPatient.Controls);
            cls_Patient.SetControls(pnlVisit.Controls);

            // The history check boxes must exist before SetControls and the Load calls, which work
            // on the controls present.
            BuildHistoryElements();
            cls_History.SetControls(pnlHistory.Controls);
            cls_History.LoadHPIElements(pnlHPI);
            cls_History.LoadROSElements(pnlROS);
            cls_History.LoadPastElements(grpPast);
            cls_History.LoadFamilyElements(grpFamily);
            cls_History.LoadSocialElements(grpSocial);
            // The AWV boxes are found by their element IDs, the IPPE boxes by their captions: the
            // AWV captions are given once both are wired, so the IPPE match passes them by.
            cls_History.SetControls(pnlAWVHistory.Controls);
            cls_History.LoadAWVElements();
            cls_History.SetControls(pnlIPPEHistory.Controls);
            cls_History.LoadIPPEElements();
            // The caption comes from the AccessibleName that BuildPreventiveHistory stored for
            // each AWV box.
            foreach (CheckBox cbx in AllControls(pnlAWVHistory).OfType<CheckBox>())
                cbx.Text = (string)cbx.AccessibleName;
            // The & doubled at creation is turned back, so "A && B" asks for the help text of "A &
            // B".
            foreach (CheckBox cbx in AllControls(tabHistory).OfType<CheckBox>())
                cbx.MouseEnter += (s, e) => cls_History.GetHistoryHelpText(((CheckBox)s).Text.Replace("&&", "&"));
            // A chief-complaint load failure is logged and does not stop the screen from being
            // built.
            try { cls_History.LoadChiefComplaint(); }
            catch (Exception ex) { frmError.logException(ex); }

            // SetControls runs again after PopulateExams, because the exam tab pages exist only
            // once populated.
            cls_Exam.SetControls(pnlExam.Controls);
            cls_Exam.PopulateExams(tabcExam);
            cls_Exam.SetControls(tabcExam.Controls);
            tabcExam.SelectedIndexChanged += (s, e) => CalculateCurrentExam();
            // The exam screen marks the elements and areas clicked; the level follows them.
            foreach (Control c in AllControls(tabcExam))
            {
                // Clicks and key releases in the exam lists recompute the level of the exam on the
                // selected tab.
                if (c is ListView lsv)
                {
                    lsv.MouseClick += (s, e) => CalculateCurrentExam();
                    lsv.KeyUp += (s, e) => CalculateCurrentExam();
                }
                else if (c is DeprecatedExamCheckedListBox clbx)
                    clbx.ItemCheck += (s, e) => BeginInvoke((MethodInvoker)CalculateCurrentExam);
            }

            cls_Decision.SetControls(pnlDecision.Controls);
            // The risk elements stored by SetRiskElementList before the decision state existed are
            // loaded now.
            cls_Decision.ReloadUserRiskElements(false);

            cls_End.SetControls(pnlEnd.Controls);
            cls_AuditPrep.SetControls(pnlAuditPrep.Controls);

            cls_Patient.OnFieldChange += cls_Patient_OnFieldChange;
            // A typed ID that matches an office patient fills the header from that patient.
            txtPatientID.TextChanged += (s, e) => { if (!bool_IsLoadingVisit) { cls_Patient.PatientID = txtPatientID.Text; FillPatientFromList(); RaisePatientChange(); } };
            txtFirstName.TextChanged += (s, e) => { if (!bool_IsLoadingVisit) { cls_Patient.PatientFirstName = txtFirstName.Text; RaisePatientChange(); } };
            txtLastName.TextChanged += (s, e) => { if (!bool_IsLoadingVisit) { cls_Patient.PatientLastName = txtLastName.Text; RaisePatientChange(); } };
            // FromScreen runs the update under the loading flag, so the change events from
            // cls_Patient writing back are not handled again.
            dtpDOB.ValueChanged += (s, e) => FromScreen(() => { cls_Patient.PatientDOB = dtpDOB.Value; RaisePatientChange(); });
            rbtnMale.CheckedChanged += (s, e) => GenderChanged();
            // Only Established is watched; the New button's change shows up here as Established
            // being unchecked.
            rbtnEstablished.CheckedChanged += (s, e) => { if (!bool_IsLoadingVisit) cls_Patient.PatientStatus = rbtnEstablished.Checked; };
            // Changing the place recomputes the CPT code at once.
            rbtnFacility.CheckedChanged += (s, e) => { if (!bool_IsLoadingVisit) { cls_Patient.RVULocation = rbtnFacility.Checked; Calculator.CalculateCPTCode(); } };
            dtpVisitDate.ValueChanged += (s, e) => VisitDateChanged();
            lbxServiceType.AfterSelect += (s, e) => ServiceTypeChanged();
            cboAttendingProvider.SelectedIndexChanged += (s, e) => AttendingProviderChanged();
            // An empty selection is stored as null, so the blank row gives no requesting provider
            // or resident.
            cboRequestingProvider.SelectedIndexChanged += (s, e) => { if (!bool_IsLoadingVisit) VisitMasterData.RequestingProviderID = NullIfEmpty(cls_Patient.RequestingProviderID); };
            cboResident.SelectedIndexChanged += (s, e) => { if (!bool_IsLoadingVisit) VisitMasterData.ResidentID = NullIfEmpty(SelectedValue(cboResident, "ResidentID")); };
            cboPayor.SelectedIndexChanged += (s, e) => { if (!bool_IsLoadingVisit) cls_Patient.PayorID = cls_Patient.PayorID; };
            cboFeeSchedule.SelectedIndexChanged += (s, e) => { if (!bool_IsLoadingVisit) cls_Patient.FeeScheduleID = cls_Patient.FeeScheduleID; };
            // Not guarded by the loading flag, so NewVisit's unchecking also resets IsShared.
            cbxSharedVisit.CheckedChanged += (s, e) => cls_Visit.IsShared = cbxSharedVisit.Checked;
            tabcPatientTabs.SelectedIndexChanged += (s, e) => PatientTabChanged();
        }

        /// <summary>
        /// The history check boxes, one for each element of the Provided history types, captioned
        /// with the element as the history screen matches them. Chronic illnesses (element 42) is
        /// the combo box.
        /// </summary>
        private void BuildHistoryElements()
        {
            IEnumerable<clsHistoryElementsData> elements = MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements");
            IEnumerable<clsHistoryTypesData> types = MibemexVariables.GetData<IEnumerable<clsHistoryTypesData>>("HistoryTypes");
            // Indexed by TypeID: 1 HPI, 2 ROS, 3 Past, 4 Family and 5 Social. Index 0 is never
            // used because the filter keeps only types 1 to 5.
            Control[] standard = { null, pnlHPI, pnlROS, grpPast, grpFamily, grpSocial };
            foreach (clsHistoryElementsData element in elements.Where(o => o.TypeID >= 1 && o.TypeID <= 5 && o.HistoryElementID != 42).OrderBy(o => o.HistoryElementID))
            {
                // Element 23 becomes cbxAllOthersReviewed and starts disabled. Doubling & shows it
                // literally rather than as a mnemonic, so "A & B" becomes "A && B".
                var cbx = new CheckBox { Name = element.HistoryElementID == 23 ? "cbxAllOthersReviewed" : "cbxHistory" + element.HistoryElementID, Text = element.Element.Replace("&", "&&"), AutoSize = true };
                if (element.HistoryElementID == 23)
                    cbx.Enabled = false;
                // A GroupBox has no layout of its own, so the boxes are stacked by hand. The third
                // box, with two already in the group, goes to y = 18 + 22 × 2 = 62.
                if (standard[element.TypeID] is GroupBox grp)
                {
                    cbx.Location = new Point(8, 18 + 22 * grp.Controls.Count);
                    grp.Controls.Add(cbx);
                }
                else
                    standard[element.TypeID].Controls.Add(cbx);
            }
            // History screen 2 builds the IPPE panel, captioned by element text. Screen 3 builds
            // the AWV panel, keyed by element ID with its captions set later.
            BuildPreventiveHistory(pnlIPPEHistory, types.Where(o => o.HistoryScreenID == 2), elements, false);
            BuildPreventiveHistory(pnlAWVHistory, types.Where(o => o.HistoryScreenID == 3), elements, true);
        }

        private static void BuildPreventiveHistory(Panel screen, IEnumerable<clsHistoryTypesData> types, IEnumerable<clsHistoryElementsData> elements, bool byElementID)
        {
            var flp = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            foreach (clsHistoryTypesData type in types.OrderBy(o => o.TypeID))
            {
                // One group per history type, in TypeID order. The group's Tag holds the type ID
                // as a string and the table's Tag holds it as an int.
                var grp = new GroupBox { Name = "grpHistoryType" + type.TypeID, Text = type.HistoryType, Tag = type.TypeID.ToString(), Width = 420, AutoSize = true };
                var tbl = new TableLayoutPanel { Name = "tblHistoryType" + type.TypeID, Tag = type.TypeID, Dock = DockStyle.Fill, ColumnCount = 1, AutoSize = true };
                foreach (clsHistoryElementsData element in elements.Where(o => o.TypeID == type.TypeID).OrderBy(o => o.HistoryElementID))
                {
                    // MaximumSize caps the width at 400 with no height limit, so long element text
                    // wraps inside the one-column table.
                    var cbx = new CheckBox { Name = "cbxHistory" + element.HistoryElementID, AutoSize = true, MaximumSize = new Size(400, 0) };
                    // AWV boxes get no Text here. CreateVisitScreen copies the AccessibleName into
                    // the Text after the history state has matched the boxes.
                    if (byElementID)
                    {
                        cbx.Tag = element.HistoryElementID;
                        cbx.AccessibleName = element.Element;
                    }
                    else
                        cbx.Text = element.Element;
                    tbl.Controls.Add(cbx);
                }
                grp.Controls.Add(tbl);
                flp.Controls.Add(grp);
            }
            screen.Controls.Add(flp);
        }

        /// <summary>
        /// The office's patients, providers, residents, payors, fee schedules and note macros for
        /// the header's lists.
        /// </summary>
        private void LoadOfficeLists()
        {
            string officeID = MibemexVariables.GetData<string>("OfficeID");
            // A failure logs and stops the remaining loads, so the lists after the failing one
            // keep their previous contents.
            try
            {
                SetPatientList(new DataAccess.Office.Patient.Patient().GetPatients(officeID));
                SetAttendingProviderList(new AttendingProvider().GetAttendingProviders(officeID));
                SetRequestingProviderList(new ProvidersRequesting().GetProvidersRequesting(officeID));
                SetResidentList(new Residents().GetResidents(officeID));
                SetPayorList(new Payors().GetPayors(officeID));
                SetFeeScheduleList(new FeeSchedules().GetFeeSchedulesWithoutXML(officeID));
                // A new office starts with no note macros.
                lst_NoteMacros = new List<clsNoteMacrosData>();
                SetReviewerList(new Users().GetOfficeUsers(officeID));
                SetRiskElementList(new RiskElements().GetRiskElements(officeID));
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
            }
        }

        private void SetReviewerList(IEnumerable<clsUsersData> users)
        {
            var dt = NewTable("UserID", "Name");
            foreach (clsUsersData user in users ?? Enumerable.Empty<clsUsersData>())
                dt.Rows.Add(user.UserID, user.UserDisplay);
            // Bind keeps any earlier selection. The current user is then preselected when
            // SelectedUser is set.
            Bind(cboReviewer, dt, "UserID");
            if (SelectedUser != null)
                cboReviewer.SelectedValue = SelectedUser.UserID;
        }

        private static DataTable NewTable(string idColumn, params string[] columns)
        {
            var dt = new DataTable();
            // Every column is a string. NewTable("PayorID", "Name") gives those two columns and
            // one row of ("", "").
            dt.Columns.Add(idColumn, typeof(string));
            foreach (string column in columns)
                dt.Columns.Add(column, typeof(string));
            // The blank first row lets a list show no choice.
            dt.Rows.Add(dt.NewRow().ItemArray.Select(o => (object)"").ToArray());
            return dt;
        }

        private void Bind(ComboBox cbo, DataTable dt, string valueMember)
        {
            // The previous flag value is saved and restored rather than cleared. A Bind inside a
            // load therefore leaves the load's flag raised, and the SelectedIndexChanged events
            // caused by rebinding are skipped.
            bool loading = bool_IsLoadingVisit;
            bool_IsLoadingVisit = true;
            string selected = cbo.SelectedValue as string;
            // DisplayMember is always "Name", so every table bound here needs a Name column.
            cbo.DisplayMember = "Name";
            cbo.ValueMember = valueMember;
            cbo.DataSource = dt;
            // The earlier selection is reselected when its ID is still in the new table; otherwise
            // the list shows its first row, the blank one.
            if (selected != null)
                cbo.SelectedValue = selected;
            bool_IsLoadingVisit = loading;
        }

        private static string SelectedValue(ComboBox cbo, string column)
        {
            // Gives an empty string when nothing is selected or the list is not bound to a table.
            return cbo.SelectedItem is DataRowView row ? row[column].ToString() : "";
        }

        private static string NullIfEmpty(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            // A lazy, depth-first walk: each control comes before its children, at any depth.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }

        #endregion

        #region Visit

        private clsVisitMasterData VisitMasterData
        {
            // The live visit object in the session, which NewVisit and LoadVisit replace.
            get { return MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData"); }
        }

        /// <summary>Clears the screen for a new visit of the office.</summary>
        public void NewVisit()
        {
            // Raised while the controls are reset, so their handlers do not write the cleared
            // values into the new visit.
            bool_IsLoadingVisit = true;
            // Each new visit gets a fresh GUID, today's dates and status "New". isNewVisit stays
            // true until the first successful save.
            var visit = new clsVisitMasterData
            {
                VisitID = Guid.NewGuid().ToString(),
                OfficeID = MibemexVariables.GetData<string>("OfficeID"),
                VisitDate = DateTime.Today,
                AuditDate = DateTime.Today,
                Status = "New",
                isNewVisit = true,
                RVUFacility = false,
                UserID = SelectedUser?.UserID
            };
            if (SelectedUser is clsUsersData user)
                visit.SetUser(user);
            // The session objects are replaced, so the screen-state classes and handlers write
            // into the new visit from here on. The final data starts at variance "0".
            MibemexVariables.SetData("VisitID", visit.VisitID);
            MibemexVariables.SetData("VisitMasterData", visit);
            MibemexVariables.SetData("VisitFinalData", new clsVisitFinalData { VisitID = visit.VisitID, Variance = "0" });
            MibemexVariables.SetData("PatientData", new clsPatientData { OfficeID = visit.OfficeID, Gender = "Male", DOB = "" });
            MibemexVariables.SetData("VisitDate", visit.VisitDate);
            _Visit = visit;
            _AuditedDocument = null;
            SavedVisitsAuditedDocumentID = null;
            lst_NoteMacros = new List<clsNoteMacrosData>();
            rtxNoteMacros.Text = "";
            cls_BraleNia.reset();
            cls_Patient.clearAuditedDocument();

            cls_History.Reset();
            cls_Exam.ResetExams();
            cls_Decision.Reset();
            // Changing a decision combo to no selection runs its handler, which removes the item
            // and recalculates.
            foreach (ComboBox cbo in AllControls(pnlDecision).OfType<ComboBox>())
                cbo.SelectedIndex = -1;
            // cls_End is reset only once its tables have been loaded on the End tab.
            if (bool_EndTablesLoaded)
                cls_End.Reset();
            txtFaceToFace.Text = txtCounseling.Text = txtPsychiatric.Text = "";

            txtPatientID.Text = txtFirstName.Text = txtLastName.Text = "";
            dtpDOB.Value = null;
            rbtnMale.Checked = true;
            rbtnNew.Checked = true;
            rbtnNonFacility.Checked = true;
            cbxSplitVisit.Checked = cbxSharedVisit.Checked = false;
            // Index 0 is the blank row that NewTable adds, so each list starts with no choice.
            cboAttendingProvider.SelectedIndex = cboAttendingProvider.Items.Count > 0 ? 0 : -1;
            cboRequestingProvider.SelectedIndex = cboRequestingProvider.Items.Count > 0 ? 0 : -1;
            cboResident.SelectedIndex = cboResident.Items.Count > 0 ? 0 : -1;
            cboPayor.SelectedIndex = cboPayor.Items.Count > 0 ? 0 : -1;
            cboFeeSchedule.SelectedIndex = cboFeeSchedule.Items.Count > 0 ? 0 : -1;
            // The flag drops before the writes below. VisitDateChanged returns early while the
            // flag is raised, so it must be down by then.
            bool_IsLoadingVisit = false;

            cls_Patient.PatientID = "";
            cls_Patient.PatientGender = true;
            cls_Patient.PatientStatus = false;
            cls_Patient.RVULocation = false;
            // Setting the date raises ValueChanged only when the date changes. The explicit call
            // below reloads the service types even when it is already today.
            dtpVisitDate.Value = visit.VisitDate;
            VisitDateChanged();
            cls_Exam.SetDefaultExam(tabcExam);
            lblCPTCode.Text = "";
            tabcPatientTabs.SelectedTab = tabHistory;
        }

        /// <summary>
        /// Loads a saved visit of the office onto the screen, by its ID or the visit number the
        /// Visit Summaries grid shows.
        /// </summary>
        public void LoadVisit(string visitID)
        {
            string officeID = MibemexVariables.GetData<string>("OfficeID");
            clsVisitMasterData visit;
            try
            {
                // Looks the visit up by ID within the office first.
                visit = new VisitMaster().GetVisitMaster(visitID, officeID);
                if (visit == null)
                {
                    // Then it matches the visit number shown in the grid as a string ("17" finds
                    // the visit whose VisitSecondaryID is 17) and reads that visit again by its
                    // ID.
                    clsVisitMasterData numbered = new VisitMaster().GetVisitMaster(officeID).FirstOrDefault(v => v.VisitSecondaryID.ToString() == visitID);
                    if (numbered != null)
                        visit = new VisitMaster().GetVisitMaster(numbered.VisitID, officeID);
                }
            }
            catch (Exception ex)
            {
                frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Load Visit", DlgReason = "The visit could not be read from the office database.", DlgMessage = ex.Message, DlgButtons = DialogButtons.OK, DlgType = DialogType.Error }, ex, this);
                // A read failure shows the error and leaves the current visit on screen.
                return;
            }
            if (visit == null)
            {
                // A visit of another office is only reported by its office name. When no visit is
                // found at all, the method returns silently.
                clsVisitMasterData other = new VisitMaster().GetVisitMaster(visitID, true);
                if (other != null)
                    frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Load Visit", DlgReason = "The visit belongs to another office.", DlgMessage = "This visit is of the office " + other.Office?.Name + ". Switch to that office to open it.", DlgButtons = DialogButtons.OK, DlgType = DialogType.Information }, null, this);
                return;
            }
            // NewVisit clears the screen and the session first. Its fresh objects are then
            // replaced by the loaded visit under the loading flag.
            NewVisit();
            bool_IsLoadingVisit = true;
            _Visit = visit;
            visit.isNewVisit = false;
            MibemexVariables.SetData("VisitID", visit.VisitID);
            MibemexVariables.SetData("VisitMasterData", visit);
            // A visit without final data or a patient gets fresh ones tied to its ID, as NewVisit
            // would create.
            MibemexVariables.SetData("VisitFinalData", visit.Final ?? new clsVisitFinalData { VisitID = visit.VisitID, Variance = "0" });
            MibemexVariables.SetData("PatientData", visit.Patient ?? new clsPatientData { PatientID = visit.PatientID, Gender = "Male", DOB = "" });
            bool_IsLoadingVisit = false;

            if (visit.Patient != null)
                SetPatientInformation(visit.Patient);
            else
                cls_Patient.PatientID = visit.PatientID ?? "";
            rbtnEstablished.Checked = !visit.IsNewPatient;
            // Both buttons are set explicitly; only RVUFacility == true is facility, and null
            // counts as non-facility.
            rbtnFacility.Checked = visit.RVUFacility == true;
            rbtnNonFacility.Checked = visit.RVUFacility != true;
            dtpVisitDate.Value = visit.VisitDate;
            // A missing sub-service type is passed as -1.
            cls_Patient.setServiceSubserviceType(visit.ServiceTypeID, visit.SubServiceTypeID ?? -1);
            cls_Patient.AttendingProviderID = visit.AttendingProviderID ?? "";
            cls_Patient.RequestingProviderID = visit.RequestingProviderID ?? "";
            cls_Patient.PayorID = visit.PayorID ?? "";
            // A visit without a resident keeps NewVisit's blank selection.
            if (visit.ResidentID != null)
                cboResident.SelectedValue = visit.ResidentID;
            if (visit.Final != null)
            {
                cls_Patient.FeeScheduleID = visit.Final.FeeScheduleID ?? "";
                txtFaceToFace.Text = visit.Final.FaceToFaceTime?.ToString() ?? "";
                // Zero counseling or psychiatric time shows as blank. Face-to-face time shows any
                // stored value, including 0.
                txtCounseling.Text = visit.Final.CounselingTime > 0 ? visit.Final.CounselingTime.ToString() : "";
                txtPsychiatric.Text = visit.Final.PsychTime > 0 ? visit.Final.PsychTime.ToString() : "";
            }

            // The history goes to cls_History as XML: a table element with the unobtainable
            // attributes ("True" when present) and one row per item with its value.
            if (visit.History.Any() || visit.HistoryUnobtainable != null)
                cls_History.Load(new XDocument(new XElement("table",
                    new XAttribute("HistoryUnobtainable", visit.HistoryUnobtainable != null ? "True" : ""),
                    new XAttribute("HistoryUnobtainableLevel", visit.HistoryUnobtainable?.HistoryUnobtainableLevel.ToString() ?? ""),
                    new XAttribute("HistoryUnobtainableReason", visit.HistoryUnobtainable?.HistoryUnobtainableReason ?? ""),
                    visit.History.Select(h => new XElement("row", new XAttribute("HistoryItemID", h.HistoryItemID), new XAttribute("HistoryElementValue", h.HistoryElementValue ?? ""))))));
            if (visit.ExamElements != null && visit.ExamElements.Any())
            {
                // The exam type comes from the first stored exam element.
                cls_Exam.Load(new XDocument(new XElement("table", visit.ExamElements.Select(x => new XElement("row", new XAttribute("ExamElementID", x.ExamElementID))))), visit.ExamElements.First().ExamTypeID);
                // The exam tab the load shows is the current exam.
                CalculateCurrentExam();
            }
            // Only the decision saved for the configured form is loaded; the other form's saved
            // decision is ignored.
            if (mdm_DecisionType == clsDecisionXML.MDMType.Trailblazer)
            {
                if (visit.TrailblazerDecision != null)
                    cls_Decision.LoadTrailblazers(visit.TrailblazerDecision);
                cls_Decision.SetDecision(tabcTrailblazers);
            }
            else
            {
                if (visit.CMSDecision != null)
                    cls_Decision.LoadCMS(visit.CMSDecision);
                cls_Decision.SetDecision(tabcMarshfield);
            }

            foreach (DataAccess.Office.VisitOtherQuestions.clsVisitOtherQuestionsData answer in visit.OtherQuestion)
            {
                // Answers are written into the questions XML at Questions/QuestionN/RowM: type 2,
                // number 3 goes to Question2/Row3. Rows missing from the XML are skipped.
                XElement row = cls_Questions.QuestionXML.Element("Questions").Element("Question" + answer.QuestionTypeID)?.Element("Row" + answer.QuestionNumber);
                if (row != null)
                    row.Value = answer.Continue == null ? "" : answer.Continue == true ? "Yes" : "No";
            }
            cls_Questions.loadXML(cls_Questions.QuestionXML, tabcQuestions);
            foreach (XElement questionType in cls_Questions.QuestionXML.Element("Questions").Elements())
                cls_Questions.ValidateQuestions(cls_Questions.QuestionXML, DataConversion.ToInteger(questionType.Name.LocalName.Replace("Question", "")));
            setNoteMacros(visit.NoteMacros, visit.Notes);

            SavedVisitsAuditedDocumentID = visit.AuditedDocumentID;
            if (visit.AuditedDocument != null)
                cls_Patient.setAuditedDocument(visit.AuditedDocument);
            else
                cls_Patient.auditedDocumentID = visit.AuditedDocumentID;
            // Publishes the visit's document and its parent visit's document for the editor and
            // other readers.
            MibemexVariables.SetData("CurrentVisitAuditedDocumentID", visit.AuditedDocumentID);
            MibemexVariables.SetData("CurrentVisitsParentsDocID", visit.ParentVisit?.AuditedDocumentID);
            // The CPT code is recalculated last, once every part of the visit is on screen.
            Calculator.CalculateCPTCode();
        }

        /// <summary>
        /// Saves the visit: the header, the levels, times and codes of the screen and the decision
        /// into the office's VisitMaster, then the visit's audited document.
        /// </summary>
        public bool SaveVisit()
        {
            // The session's visit object is filled in place and then saved.
            clsVisitMasterData visit = VisitMasterData;
            try
            {
                visit.PatientID = cls_Patient.PatientID;
                // The visit takes the session's PatientData, stamped with the visit's office.
                visit.Patient = MibemexVariables.GetData<clsPatientData>("PatientData");
                visit.Patient.OfficeID = visit.OfficeID;
                // A patient the office does not hold yet is added with the visit.
                visit.Patient.isNewPatient = !lst_Patients.Any(p => p.PatientID == visit.PatientID);
                visit.AttendingProviderID = NullIfEmpty(cls_Patient.AttendingProviderID);
                visit.RequestingProviderID = NullIfEmpty(cls_Patient.RequestingProviderID);
                visit.ResidentID = NullIfEmpty(SelectedValue(cboResident, "ResidentID"));
                visit.PayorID = NullIfEmpty(cls_Patient.PayorID);
                visit.ServiceTypeID = cls_Patient.ServiceTypeID;
                visit.VisitDate = cls_Patient.VisitDate.Date;
                visit.RVUFacility = cls_Patient.RVULocation;
                // Status follows the Established button: checked gives "Established", otherwise
                // "New".
                visit.Status = cls_Patient.PatientStatus ? "Established" : "New";
                visit.AuditDate = DateTime.Today;

                clsVisitFinalData final = MibemexVariables.GetData<clsVisitFinalData>("VisitFinalData");
                final.VisitID = visit.VisitID;
                final.FaceToFaceTime = DataConversion.ToInteger(cls_End.FaceToFace);
                final.CounselingTime = DataConversion.ToInteger(cls_End.Counseling);
                final.PsychTime = DataConversion.ToInteger(txtPsychiatric.Text);
                final.ProlongedTime = DataConversion.ToInteger(txtProlonged.Text);
                final.UserCode = Calculator.CPTCode;
                final.HistoryLevel = DataConversion.ToInteger(cls_History.HistoryLevel);
                final.ExamTypeID = DataConversion.ToInteger(cls_Exam.CurrentExamID);
                final.ExamLevel = DataConversion.ToInteger(cls_Exam.ExamLevel);
                final.DecisionTypeID = cls_Decision.DecisionTypeID;
                final.DecisionLevel = DataConversion.ToInteger(cls_Decision.DecisionLevel);
                final.FeeScheduleID = NullIfEmpty(cls_Patient.FeeScheduleID);
                final.isNeonatalTransport = cls_Patient.isTransportingNeonate;
                visit.Final = final;
                visit.Notes = rtxNoteMacros.Text;
                visit.NoteMacros = lst_NoteMacros;
                // The answers: Yes continues, No does not, an unanswered question has no value.
                visit.OtherQuestion = cls_Questions.QuestionXML.Element("Questions").Elements().SelectMany(t => t.Elements().Select(q => new DataAccess.Office.VisitOtherQuestions.clsVisitOtherQuestionsData
                {
                    VisitID = visit.VisitID,
                    QuestionTypeID = DataConversion.ToInteger(t.Name.LocalName.Replace("Question", "")),
                    QuestionNumber = DataConversion.ToInteger(q.Name.LocalName.Replace("Row", "")),
                    Continue = q.Value == "Yes" ? true : q.Value == "No" ? (bool?)false : null
                })).ToList();

                // Each screen state writes its part into the visit before VisitMaster saves it.
                cls_History.SaveHistory(visit);
                cls_Exam.Save(visit);
                cls_Decision.Save(visit);
                cls_End.Save(cls_Patient.IsSplitVisit(), visit);

                // The audited document first, so the visit names a document that is saved.
                cls_Visit.Save();
                // Empty document IDs are stored as null.
                visit.AuditedDocumentID = NullIfEmpty(cls_Patient.auditedDocumentID);
                new VisitMaster().SaveVisitMaster(visit);
                // isNewVisit drops only after VisitMaster's save returns. The audit prep is saved
                // after the visit.
                visit.isNewVisit = false;
                SaveAuditPrep();
                // A new patient joins the list, so later saves and status checks treat it as
                // known.
                if (visit.Patient.isNewPatient)
                {
                    visit.Patient.isNewPatient = false;
                    lst_Patients.Add(visit.Patient);
                }
                SavedVisitsAuditedDocumentID = visit.AuditedDocumentID;
                isDirtyDocument = false;
                return true;
            }
            catch (Exception ex)
            {
                frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Save Visit", DlgReason = "The visit could not be saved.", DlgMessage = ex.Message, DlgButtons = DialogButtons.OK, DlgType = DialogType.Error }, ex, this);
                // A failure shows the error and returns false; OpenEncounterDetailReport uses that
                // result to stop.
                return false;
            }
        }

        /// <summary>Opens the visit's document in the editor, where the editor is licensed.</summary>
        public void OpenEditor()
        {
            // The editor opens only when the licence verifies the editor.
            if (!licence.VerifyEditorInformation(true, this))
                return;
            // The document on screen is used when there is one; otherwise the last saved visit's
            // document.
            MibemexVariables.SetData("CurrentVisitAuditedDocumentID", AuditedDocumentID != "" ? AuditedDocumentID : SavedVisitsAuditedDocumentID);
            // A new editor is built on each call and shown modeless, with this form as its owner.
            var editor = new MideLia.frmEditor(this, cls_DocumentEditorInterface, null, this, frmMain_PollTimer, frmMain_IdleTimer);
            // The editor takes this key off when it closes; while it is set, unset elements go to the open editor.
            MibemexVariables.SetData("Editor", editor);
            editor.Show(this);
        }

        /// <summary>Visit Management: the office's lists, with changes handed back to this visit.</summary>
        public void OpenVisitManagement(string tabName)
        {
            OpenScreen(new Business.Management.frmManagement(tabName, SelectedOffice, SelectedUser, this, null, null, this, frmMain_PollTimer, frmMain_IdleTimer, true));
        }

        /// <summary>The Encounter Detail report of the saved visit, through the report screen.</summary>
        public void OpenEncounterDetailReport()
        {
            // A visit never saved is saved first; if that save fails, no report is made.
            if (VisitMasterData.isNewVisit && !SaveVisit())
                return;
            try
            {
                // passedVisit limits the summaries to this visit, and the report covers its visit
                // date alone.
                DataTable visits = new VisitSummaries().GetVisitSummaries(new[] { VisitMasterData.OfficeID }, passedVisit: VisitMasterData);
                // The configuration's string is turned into the report's other-services flag.
                string useOtherService = new MibemexConfiguration().GetValue("UseOtherService", false, false);
                var report = new VisitSummaryObject
                {
                    visits = visits.Rows.Cast<DataRow>().ToList(),
                    offices = new List<clsOfficesData> { SelectedOffice },
                    fromDate = VisitMasterData.VisitDate,
                    toDate = VisitMasterData.VisitDate,
                    blnUserOtherServices = DataConversion.ToBoolean(useOtherService),
                    blnDisplayPageNumbers = true
                };
                using (var options = new Business.Reports.Reporting.frmReportOptionsMin(report, "Encounter Detail Report", this))
                    options.ShowDialog(this);
            }
            catch (Exception ex)
            {
                frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Encounter Detail Report", DlgReason = "The report could not be made.", DlgMessage = ex.Message, DlgButtons = DialogButtons.OK, DlgType = DialogType.Error }, ex, this);
            }
        }

        private void AddAuditPrepProcedure()
        {
            // An empty procedure adds nothing.
            string procedure = txtPrepProcedure.Text.Trim();
            if (procedure.Length == 0)
                return;
            // The ordinal is one past the list's count. With two entries already the third gets
            // "3" and "False", since only the first entry is primary.
            string ordinal = (lbxPrepProcedures.Items.Count + 1).ToString();
            // Only the first word is taken as the code, so "99213 office visit" gives "99213"; the
            // diagnosis is cut the same way.
            cls_AuditPrep.AddProcedure(ordinal, procedure.Split(' ')[0], lbxPrepProcedures.Items.Count == 0 ? "True" : "False");
            if (cboPrepModifier.Text.Trim().Length > 0)
                cls_AuditPrep.AddModifier(ordinal, cboPrepModifier.Text.Trim());
            if (txtPrepDiagnosis.Text.Trim().Length > 0)
                cls_AuditPrep.AddDiagnosis(ordinal, txtPrepDiagnosis.Text.Trim().Split(' ')[0]);
            // The list line shows the full texts typed, even though only the codes are stored. The
            // inputs are then cleared for the next entry.
            lbxPrepProcedures.Items.Add(ordinal + ". " + procedure + " " + cboPrepModifier.Text + " " + txtPrepDiagnosis.Text);
            txtPrepProcedure.Text = txtPrepDiagnosis.Text = cboPrepModifier.Text = "";
        }

        /// <summary>
        /// The Audit Prep tab's entries, where it has procedures, as the office's audit prep: the
        /// procedures with their modifiers, and their diagnoses, as the office database keeps them.
        /// </summary>
        private void SaveAuditPrep()
        {
            // Without any procedure nothing is saved, whatever else the tab holds.
            IEnumerable<XElement> procedures = cls_AuditPrep.AuditPrepXML.Element("AuditPrep").Element("ProviderProcedures").Elements();
            if (!procedures.Any())
                return;
            // Both tables are gzipped XML. Each procedure becomes a row with its modifiers joined
            // by ";" (25 and 59 give "25;59"), and each diagnosis becomes its own row with its
            // procedure's ordinal and code. Every row carries Provider "1".
            new DataAccess.Office.VisitAuditPrep.clsVisitAuditPrep(new DataAccess.Office.clsOffice()).SaveAuditPrep(new DataAccess.Office.VisitAuditPrep.clsVisitAuditPrepData
            {
                VisitAuditPrepID = cls_AuditPrep.auditPrepID,
                OfficeID = VisitMasterData.OfficeID,
                PatientID = NullIfEmpty(cls_AuditPrep.PatientID),
                AttendingProviderID = NullIfEmpty(cls_AuditPrep.AttendingProviderID),
                RequestingProviderID = NullIfEmpty(cls_AuditPrep.RequestingProviderID),
                UserID = NullIfEmpty(cls_AuditPrep.UserID),
                PayorID = NullIfEmpty(cls_AuditPrep.PayorID),
                FeeScheduleID = NullIfEmpty(cls_AuditPrep.FeeScheduleID),
                VisitDate = cls_AuditPrep.VisitDate.Date,
                PatientStatus = cls_AuditPrep.PatientStatus ? "Established" : "New",
                RVUFacility = cls_AuditPrep.RVULocation,
                Notes = cls_AuditPrep.Notes,
                AuditedDocumentID = NullIfEmpty(cls_AuditPrep.auditedDocumentID),
                Procedures = DataConversion.StringToGZip(new XElement("table", procedures.Select(p => new XElement("row",
                    new XAttribute("Ordinal", p.Attribute("Ordinal").Value), new XAttribute("ProcedureCode", p.Attribute("Procedure").Value), new XAttribute("Primary", p.Attribute("Primary").Value),
                    new XAttribute("Modifier", string.Join(";", p.Elements("Modifier").Select(m => m.Value))), new XAttribute("Provider", "1")))).ToString()),
                Diagnosis = DataConversion.StringToGZip(new XElement("table", procedures.SelectMany(p => p.Elements("Diagnosis").Select(d => new XElement("row",
                    new XAttribute("Ordinal", p.Attribute("Ordinal").Value), new XAttribute("DiagnosisCode", d.Value), new XAttribute("ProcedureCode", p.Attribute("Procedure").Value), new XAttribute("Provider", "1"))))).ToString())
            });
        }

        #endregion

        #region Screen Events

        private void cls_Patient_OnFieldChange(object sender, Business.Patient.fieldType e)
        {
            // A DOB or gender change stamps the session's patient with the current office.
            if (e == Business.Patient.fieldType.PatientDOB || e == Business.Patient.fieldType.PatientGender)
                MibemexVariables.GetData<clsPatientData>("PatientData").OfficeID = MibemexVariables.GetData<string>("OfficeID");
        }

        private void CalculateCurrentExam()
        {
            // With no exam tab selected there is nothing to compute.
            if (tabcExam.SelectedTab == null)
                return;
            // The selected tab's Tag holds the exam type ID, which becomes both the current exam
            // and the one calculated.
            cls_Exam.SetCurrentExam(DataConversion.ToInteger(tabcExam.SelectedTab.Tag));
            cls_Exam.CalculateExam(DataConversion.ToInteger(tabcExam.SelectedTab.Tag));
        }

        private void GenderChanged()
        {
            if (bool_IsLoadingVisit)
                return;
            // Only rbtnMale is watched; its event fires both when it is checked and when choosing
            // Female unchecks it. The exams are reset because some depend on gender.
            cls_Patient.PatientGender = rbtnMale.Checked;
            cls_Exam.ResetExamsForGender();
            RaisePatientChange();
        }

        private void VisitDateChanged()
        {
            if (bool_IsLoadingVisit)
                return;
            cls_Patient.VisitDate = dtpVisitDate.Value.Date;
            // Service types depend on the date, so they are reloaded. The event passes the new
            // date as its sender.
            cls_Patient.ReloadServiceTypes();
            onVisitDateChange?.Invoke(dtpVisitDate.Value.Date, EventArgs.Empty);
        }

        /// <summary>
        /// The service type chosen in the tree: it sets the visit's service, shows the history
        /// screen the service names (standard, IPPE or AWV), the exams and questions it allows, and
        /// recomputes the code.
        /// </summary>
        private void ServiceTypeChanged()
        {
            cls_Patient.SetServiceType(lbxServiceType);
            // Not every node carries a point; with none, the sub-service type becomes null.
            var point = lbxServiceType.SelectedNode?.Tag as serviceSubservicePoint;
            // Service is read after SetServiceType; while it is null, the visit and the screens
            // stay as they were.
            if (Service == null)
                return;
            cls_Patient.ServiceTypeID = Service.ServiceTypeID;
            VisitMasterData.ServiceTypeID = Service.ServiceTypeID;
            VisitMasterData.SubServiceTypeID = point?.subserviceType?.ID;
            rtxHelpText.Text = cls_Patient.GetServiceSubserviceTypeHelpText(lbxServiceType.SelectedNode);

            bool isIPPE = cls_History.IsIPPE(), isAWV = cls_History.IsAWV();
            pnlHistory.Visible = !isIPPE && !isAWV;
            pnlIPPEHistory.Visible = isIPPE;
            pnlAWVHistory.Visible = isAWV;
            if (isAWV)
                cls_History.ChangeAWVElements(Service.ServiceTypeID == InitialAWVServiceTypeID);
            cls_Exam.ShowExams(tabcExam);
            LoadQuestionPages();
            // History is recalculated last, after the screen and questions match the new service.
            cls_History.CalculateHistory();
        }

        private void LoadQuestionPages()
        {
            tabcQuestions.TabPages.Clear();
            // A new questions object is made each time, so answers given for the previous service
            // are dropped.
            cls_Questions = new clsQuestionsXML();
            cls_Patient.question = cls_Questions;
            try
            {
                foreach (TabPage page in cls_Questions.getPages(cls_Patient.VisitDate, Service))
                    tabcQuestions.TabPages.Add(page);
            }
            catch (Exception ex)
            {
                // A failure is logged and leaves the Questions tab with whatever pages were added
                // before it.
                frmError.logException(ex);
            }
        }

        private void AttendingProviderChanged()
        {
            if (bool_IsLoadingVisit)
                return;
            VisitMasterData.AttendingProviderID = NullIfEmpty(cls_Patient.AttendingProviderID);
            // The provider's fee schedule is the visit's, where the provider has one.
            if (cboAttendingProvider.SelectedItem is DataRowView row && row["DefaultFeeSchedule"].ToString().Length > 0)
                cls_Patient.FeeScheduleID = row["DefaultFeeSchedule"].ToString();
            onProviderListUpdate?.Invoke(Tuple.Create(dt_AttendingProviders, cls_Patient.AttendingProviderName), EventArgs.Empty);
        }

        private void SetHistoryUnobtainable()
        {
            // The only radio buttons in the History tab are the unobtainable levels, so the
            // checked one is the level.
            RadioButton level = AllControls(tabHistory).OfType<RadioButton>().FirstOrDefault(r => r.Checked);
            cls_History.HistoryUnobtainable = cbxAdditionalHistory.Checked ? "True" : "";
            // Unticking the box clears both values. With the box ticked and "Detailed" checked,
            // the level is "3".
            cls_History.HistoryUnobtainableLevel = cbxAdditionalHistory.Checked && level != null ? level.Tag.ToString() : "";
            cls_History.CalculateHistory();
        }

        /// <summary>
        /// Shows the level of the tab chosen and, on the End and Audit Prep tabs, loads their
        /// reference tables the first time and fills the billing summary.
        /// </summary>
        private void PatientTabChanged()
        {
            // History, Exam and Decision show their level. The Questions tab leaves lblComponent
            // as it was.
            if (tabcPatientTabs.SelectedTab == tabHistory)
                lblComponent.Text = cls_History.HistoryValue;
            else if (tabcPatientTabs.SelectedTab == tabExam)
                lblComponent.Text = cls_Exam.ExamValue;
            else if (tabcPatientTabs.SelectedTab == tabDecision)
                lblComponent.Text = cls_Decision.DecisionValue;
            else if (tabcPatientTabs.SelectedTab == tabEnd)
            {
                if (!bool_EndTablesLoaded)
                {
                    // The flag is set before loading, so the tables load once even if loading is
                    // entered again.
                    bool_EndTablesLoaded = true;
                    cls_End.LoadTables();
                    // Its first reset leaves the visit's notes as they are.
                    string notes = rtxNoteMacros.Text;
                    cls_End.Reset();
                    rtxNoteMacros.Text = notes;
                }
                // The billing summary is refreshed on every visit to the End tab.
                cls_End.SetVisitData();
                // The list is filled and shows the provider's code; that is no pick of the provider.
                bool_IsLoadingVisit = true;
                cls_End.SetEMProviderCodes(lbxProviderEM);
                cls_End.ProviderEMList = cls_End.ProviderEM;
                bool_IsLoadingVisit = false;
            }
            else if (tabcPatientTabs.SelectedTab == tabAuditPrep && !bool_AuditPrepLoaded)
            {
                // The audit prep tables, office lists, modifiers and procedure text load only the
                // first time the tab is shown.
                bool_AuditPrepLoaded = true;
                cls_AuditPrep.LoadTables();
                cls_AuditPrep.LoadOfficeData();
                cls_AuditPrep.LoadModifiers(cboPrepModifier);
                cls_AuditPrep.SetProcedureText(txtPrepProcedure, false, false);
            }
        }

        /// <summary>
        /// Hands an edit of the screen to the patient screen state, which writes the value back to
        /// the control: the change events that write raises are not handed on again.
        /// </summary>
        private void FromScreen(Action update)
        {
            // When a load is already under way the update is skipped entirely.
            if (bool_IsLoadingVisit)
                return;
            bool_IsLoadingVisit = true;
            // finally lowers the flag even when the update throws, so the handlers do not stay
            // switched off.
            try { update(); }
            finally { bool_IsLoadingVisit = false; }
        }

        private void FillPatientFromList()
        {
            // IDs must match exactly, including case.
            clsPatientData patient = lst_Patients.FirstOrDefault(p => p.PatientID == txtPatientID.Text);
            if (patient != null)
                SetPatientInformation(patient);
        }

        private void RaisePatientChange()
        {
            // The session's PatientData is the event's sender.
            onPatientChange?.Invoke(MibemexVariables.GetData<clsPatientData>("PatientData"), EventArgs.Empty);
        }

        #endregion

        #region iPatient

        public event EventHandler onPatientChange;
        public event EventHandler onProviderListUpdate;
        public event EventHandler onNoteMacroUpdate;
        public event EventHandler onVisitDateChange;

        public clsVisitMasterData Visit
        {
            get { return _Visit; }
            // The setter stores the visit, and puts it in the session only when it is not null.
            set
            {
                _Visit = value;
                if (value != null)
                    MibemexVariables.SetData("VisitMasterData", value);
            }
        }

        public clsServiceTypesData Service
        {
            get { return _Service; }
            set { _Service = value; }
        }

        public void SetPatientInformation(clsPatientData PatientRow)
        {
            if (PatientRow == null)
                return;
            bool loading = bool_IsLoadingVisit;
            // The ID and names are written under the flag. Otherwise txtPatientID's handler would
            // look the patient up again and call back here.
            bool_IsLoadingVisit = true;
            cls_Patient.PatientID = PatientRow.PatientID;
            cls_Patient.PatientFirstName = PatientRow.FirstName ?? "";
            cls_Patient.PatientLastName = PatientRow.LastName ?? "";
            bool_IsLoadingVisit = loading;
            // "Male" in any case means male; anything else, including null, means female.
            cls_Patient.PatientGender = (PatientRow.Gender ?? "").ToLower() == "male";
            cls_Exam.ResetExamsForGender();
            // An empty DOB clears the date.
            cls_Patient.PatientDOB = string.IsNullOrEmpty(PatientRow.DOB) ? null : (object)PatientRow.DOB.ToDateTime();
            // A patient the office already holds is an established one.
            cls_Patient.PatientStatus = !PatientRow.isNewPatient && lst_Patients.Any(p => p.PatientID == PatientRow.PatientID);
            VisitMasterData.Patient = MibemexVariables.GetData<clsPatientData>("PatientData");
            RaisePatientChange();
        }

        public void AddPatient(clsPatientData PatientRow)
        {
            if (PatientRow == null)
                return;
            // Any entry with the same ID is replaced, so the list holds one entry per patient.
            lst_Patients.RemoveAll(p => p.PatientID == PatientRow.PatientID);
            lst_Patients.Add(PatientRow);
            SetPatientInformation(PatientRow);
        }

        public void SetPatientInformation(DataGridViewRow PatientRow)
        {
            // A cell without a clsPatientData gives null, which the overload ignores.
            SetPatientInformation(PatientRow.Cells["Data"].Value as clsPatientData);
        }

        public void SetAttendingProviderInformation(DataGridViewRow ProviderRow)
        {
            SetAttendingProviderInformation(ProviderRow.Cells["Data"].Value as clsAttendingProviderData);
        }

        public void SetAttendingProviderInformation(clsAttendingProviderData ProviderRow, int Tries = 0)
        {
            // A null provider clears the selection. AttendingProviderChanged then applies the
            // provider's default fee schedule.
            cls_Patient.AttendingProviderID = ProviderRow != null ? ProviderRow.ProviderID : "";
            VisitMasterData.AttendingProvider = ProviderRow;
            AttendingProviderChanged();
        }

        public void SetRequestingProviderInformation(DataGridViewRow ProviderRow)
        {
            SetRequestingProviderInformation(ProviderRow.Cells["Data"].Value as clsProvidersRequestingData);
        }

        public void SetRequestingProviderInformation(clsProvidersRequestingData ProviderRow, int Tries = 0)
        {
            cls_Patient.RequestingProvider = ProviderRow;
            VisitMasterData.RequestingProviderID = NullIfEmpty(cls_Patient.RequestingProviderID);
        }

        public void SetFeeScheduleInformation(clsFeeScheduleWithoutXMLData FeeScheduleRow, int Tries = 0)
        {
            cls_Patient.FeeScheduleID = FeeScheduleRow != null ? FeeScheduleRow.FeeScheduleID : "";
        }

        public void SetPayorInformation(clsPayorsData ProviderRow, int Tries = 0)
        {
            cls_Patient.PayorID = ProviderRow != null ? ProviderRow.PayorID : "";
            VisitMasterData.Payor = ProviderRow;
        }

        public void SetResidentInformation(clsResidentsData ProviderRow, int Tries = 0)
        {
            // A null resident selects the blank row and clears the visit's resident.
            cboResident.SelectedValue = ProviderRow != null ? ProviderRow.ResidentID : "";
            VisitMasterData.ResidentID = ProviderRow?.ResidentID;
            VisitMasterData.Resident = ProviderRow;
        }

        public void SetPatientList(IEnumerable<clsPatientData> ManagementPatientList)
        {
            lst_Patients = (ManagementPatientList ?? Enumerable.Empty<clsPatientData>()).ToList();
            var source = new AutoCompleteStringCollection();
            // Typing in the ID box suggests the office's patient IDs and completes them.
            source.AddRange(lst_Patients.Select(p => p.PatientID).ToArray());
            txtPatientID.AutoCompleteCustomSource = source;
            txtPatientID.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtPatientID.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }

        public void SetAttendingProviderList(IEnumerable<clsAttendingProviderData> ManagementAPList)
        {
            var dt = NewTable("ProviderID", "Name", "DefaultFeeSchedule", "ProviderDefaultExam", "Value");
            // The data column holds the provider object itself; the blank row leaves it empty.
            dt.Columns.Add("data", typeof(object));
            foreach (clsAttendingProviderData provider in (ManagementAPList ?? Enumerable.Empty<clsAttendingProviderData>()).Where(p => !p.Archive))
                dt.Rows.Add(provider.ProviderID, provider.LastName + ", " + provider.FirstName + " #" + provider.ProviderID, provider.FeeScheduleID, provider.ExamTypeID?.ToString() ?? "", provider.ProviderID, provider);
            dt_AttendingProviders = dt;
            Bind(cboAttendingProvider, dt, "ProviderID");
            // The list update is raised only once the screen state exists.
            if (cls_Patient != null)
                onProviderListUpdate?.Invoke(Tuple.Create(dt, cls_Patient.AttendingProviderName), EventArgs.Empty);
        }

        public void SetRequestingProviderList(IEnumerable<clsProvidersRequestingData> ManagementRPList)
        {
            var dt = NewTable("ProviderID", "Name");
            foreach (clsProvidersRequestingData provider in (ManagementRPList ?? Enumerable.Empty<clsProvidersRequestingData>()).Where(p => !p.Archive))
                dt.Rows.Add(provider.ProviderID, provider.LastName + ", " + provider.FirstName + " #" + provider.ProviderID);
            Bind(cboRequestingProvider, dt, "ProviderID");
        }

        public void SetResidentList(IEnumerable<clsResidentsData> ManagementResidentList)
        {
            var dt = NewTable("ResidentID", "Name");
            foreach (clsResidentsData resident in (ManagementResidentList ?? Enumerable.Empty<clsResidentsData>()).Where(r => !r.Archive))
                dt.Rows.Add(resident.ResidentID, resident.LastName + ", " + resident.FirstName);
            Bind(cboResident, dt, "ResidentID");
        }

        public void SetFeeScheduleList(IEnumerable<clsFeeScheduleWithoutXMLData> ManagementFSList)
        {
            var dt = NewTable("FeeScheduleID", "Name");
            foreach (clsFeeScheduleWithoutXMLData schedule in ManagementFSList ?? Enumerable.Empty<clsFeeScheduleWithoutXMLData>())
                dt.Rows.Add(schedule.FeeScheduleID, schedule.FeeScheduleName);
            Bind(cboFeeSchedule, dt, "FeeScheduleID");
            // The End tab's fee schedules are reloaded only once that tab has loaded its tables.
            if (bool_EndTablesLoaded)
                cls_End.ReloadFeeSchedules();
        }

        public void SetPayorList(IEnumerable<clsPayorsData> ManagementPayorList)
        {
            var dt = NewTable("PayorID", "Name");
            foreach (clsPayorsData payor in ManagementPayorList ?? Enumerable.Empty<clsPayorsData>())
                dt.Rows.Add(payor.PayorID, payor.PayorName);
            Bind(cboPayor, dt, "PayorID");
        }

        public void SetRiskElementList(IEnumerable<clsRiskElementsData> ManagementRiskList)
        {
            MibemexVariables.SetData("UserRiskElements", ManagementRiskList ?? Enumerable.Empty<clsRiskElementsData>());
            // Before CreateVisitScreen the elements are only stored; CreateVisitScreen loads them
            // with false.
            if (cls_Decision != null)
                cls_Decision.ReloadUserRiskElements(true);
        }

        public void AddMacroToVisit(string textToAdd)
        {
            // A new line is inserted only between entries, never before the first.
            rtxNoteMacros.AppendText((rtxNoteMacros.TextLength > 0 ? Environment.NewLine : "") + textToAdd);
        }

        public void AddMacrosToVisit(List<clsNoteMacrosData> macros)
        {
            // Macros already present by NoteMacroID are skipped, so adding the same macro twice
            // keeps one entry.
            foreach (clsNoteMacrosData macro in macros.Where(m => !lst_NoteMacros.Any(n => n.NoteMacroID == m.NoteMacroID)))
                lst_NoteMacros.Add(macro);
            // The visit shares this same list object. The note text is not changed here.
            VisitMasterData.NoteMacros = lst_NoteMacros;
            onNoteMacroUpdate?.Invoke(lst_NoteMacros, EventArgs.Empty);
        }

        public List<clsNoteMacrosData> getNoteMacros()
        {
            return lst_NoteMacros;
        }

        public string getNotes()
        {
            return rtxNoteMacros.Text;
        }

        public void setNoteMacros(List<clsNoteMacrosData> macros, string noteText)
        {
            macros = macros ?? new List<clsNoteMacrosData>();
            // Without a text, the notes keep theirs less the lines of the macros taken off.
            if (string.IsNullOrEmpty(noteText))
                noteText = lst_NoteMacros.Where(m => !macros.Any(n => n.NoteMacroID == m.NoteMacroID)).Aggregate(rtxNoteMacros.Text, (text, m) => text.Replace(m.MacroName + " - " + m.MacroContents + Environment.NewLine, ""));
            lst_NoteMacros = macros;
            rtxNoteMacros.Text = noteText;
            VisitMasterData.NoteMacros = lst_NoteMacros;
            VisitMasterData.Notes = rtxNoteMacros.Text;
            onNoteMacroUpdate?.Invoke(lst_NoteMacros, EventArgs.Empty);
        }

        public void setDocument(clsAuditedDocumentData Document, bool auditPrepCalledFromPatientScreen)
        {
            _AuditedDocument = Document;
            cls_BraleNia.AuditedDocument = Document;
            // With a document, the patient, the visit and the editor interface take it, and the
            // editor loads its points when there are any. Without one, all three are cleared.
            if (Document != null && Document.doc != null)
            {
                cls_Patient.AuditedDocument = Document.doc;
                cls_Patient.setAuditedDocument(Document.doc);
                VisitMasterData.AuditedDocument = Document.doc;
                VisitMasterData.AuditedDocumentID = Document.doc.DocumentID;
                if (Document.points != null)
                    cls_DocumentEditorInterface.loadFromPoints(Document.points);
            }
            else
            {
                cls_Patient.clearAuditedDocument();
                VisitMasterData.AuditedDocument = null;
                VisitMasterData.AuditedDocumentID = null;
            }
            // Any call marks the document dirty; SaveVisit clears the mark.
            isDirtyDocument = true;
        }

        public void setVisitDate(DateTime newDate)
        {
            // The ValueChanged handler then reloads the service types for the new date.
            dtpVisitDate.Value = newDate;
        }

        public string getIPatientType()
        {
            return "frmMain";
        }

        public void UpdateDocumentName()
        {
            if (_AuditedDocument != null && _AuditedDocument.doc != null)
                cls_Patient.setAuditedDocument(_AuditedDocument.doc);
        }

        public DateTime VisitDate
        {
            get { return dtpVisitDate.Value.Date; }
        }

        public string PatientID
        {
            get { return txtPatientID.Text; }
        }

        public string FirstName
        {
            get { return txtFirstName.Text; }
        }

        public string LastName
        {
            get { return txtLastName.Text; }
        }

        public DateTime DOB
        {
            // With no date picked, DateTime.MinValue is returned.
            get { return dtpDOB.Value ?? DateTime.MinValue; }
        }

        public string Gender
        {
            get { return rbtnMale.Checked ? "Male" : "Female"; }
        }

        public string AttendingProviderID
        {
            get { return cls_Patient != null ? cls_Patient.AttendingProviderID : ""; }
        }

        public string RequestingProviderID
        {
            get { return cls_Patient != null ? cls_Patient.RequestingProviderID : ""; }
        }

        public string AuditedDocumentID
        {
            // An empty string stands for no document, never null.
            get { return cls_Patient != null && cls_Patient.auditedDocumentID != null ? cls_Patient.auditedDocumentID : ""; }
            set
            {
                if (cls_Patient != null)
                    cls_Patient.auditedDocumentID = value;
            }
        }

        public string SavedVisitsAuditedDocumentID { get; set; }

        public clsAuditedDocumentData AuditedDocument
        {
            get { return _AuditedDocument; }
        }

        public bool isDirtyDocument { get; set; }

        #endregion

        /// <summary>
        /// A screen panel the document editor marks elements on: its check boxes and list items
        /// carry their element IDs in their tags. Unticking a box is reported to the editor.
        /// </summary>
        private class VisitElementPanel : Panel, iBraleNiaSettable
        {
            /// <summary>
            /// The element type passed in by the screen: 1 for history, 2 for exam and 3 for
            /// decision.
            /// </summary>
            private readonly int int_ElementTypeID;
            public event BraleNiaUnset ElementUnset;

            public VisitElementPanel(int elementTypeID)
            {
                int_ElementTypeID = elementTypeID;
                // Watch covers each control added to the panel, its children, and any children
                // added later.
                ControlAdded += (s, e) => Watch(e.Control);
            }

            private void Watch(Control control)
            {
                // Raised on every change of state, with the new state as its second argument. A
                // box without a Tag reports an empty element ID.
                if (control is CheckBox cbx)
                    cbx.CheckedChanged += (s, e) => ElementUnset?.Invoke(new BraleNiaUnsetEventArgs { ElementTypeID = int_ElementTypeID, ElementID = Convert.ToString(cbx.Tag), CategoryID = -1, Ordinal = "-1", OtherGUID = "" }, cbx.Checked);
                control.ControlAdded += (s, e) => Watch(e.Control);
                // A control can arrive with children already in it, so those are walked as well.
                foreach (Control child in control.Controls)
                    Watch(child);
            }

            private object Find(string elementID)
            {
                // Returns the first match in depth-first order: a check box whose Tag equals the
                // ID, or an item in a ListView whose Tag equals it.
                foreach (Control c in AllControls(this))
                {
                    if (c is CheckBox && Convert.ToString(c.Tag) == elementID)
                        return c;
                    if (c is ListView lsv)
                    {
                        ListViewItem lvi = lsv.Items.Cast<ListViewItem>().FirstOrDefault(i => Convert.ToString(i.Tag) == elementID);
                        if (lvi != null)
                            return lvi;
                    }
                }
                return null;
            }

            public bool ContainsElement(int intElementID = -1, string strElementID = null)
            {
                // A string ID is used when given; otherwise the int is turned into text, so 12 is
                // looked up as "12".
                return Find(strElementID ?? intElementID.ToString()) != null;
            }

            public void BraleNiaSetElement(string ElementID, bool isChecked, int categoryID = -1, int ordinal = -1)
            {
                object element = Find(ElementID);
                if (element is CheckBox cbx)
                {
                    // The box is changed only when its state differs, so no redundant
                    // CheckedChanged event is raised.
                    if (cbx.Checked != isChecked)
                        cbx.Checked = isChecked;
                }
                else if (element is ListViewItem lvi && (lvi.ForeColor == Color.Maroon) != isChecked)
                {
                    // A list item is chosen by clicking it, as on the screen.
                    if (int_ElementTypeID == 2)
                    {
                        // An exam list is expected two levels below its tab page. The tab's Tag
                        // gives the exam whose level is recomputed after selection.
                        TabPage page = (TabPage)lvi.ListView.Parent.Parent;
                        MibemexVariables.GetData<clsExamXML>("ExamXML").SelectItem(page, lvi.ListView, lvi);
                        MibemexVariables.GetData<clsExamXML>("ExamXML").CalculateExam(DataConversion.ToInteger(page.Tag));
                    }
                    else if (MibemexVariables.GetData<clsDecisionXML>("DecisionXML") is clsDecisionXML decision)
                    {
                        // The risk list's name decides which decision item handler runs; any other
                        // list is treated as management options.
                        if (lvi.ListView.Name == "lsvPresentingProblemRisk") decision.PresentingItem(lvi);
                        else if (lvi.ListView.Name == "lsvDiagnosticProblemsRisk") decision.DiagnositicItem(lvi);
                        else decision.ManagementOptionsItem(lvi);
                        decision.SetDecision();
                    }
                }
            }
        }
    }
}
