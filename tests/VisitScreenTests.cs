/*
 * Drives the main window's visit screen from tests, using reference data written into the session
 * and into the loaders' static caches instead of read from a server. PlaceProvidedLookups seeds
 * that data. WithVisitScreen builds frmMain, swaps the login panel for the visit panel, loads the
 * office data and then runs one test body, using helpers that find controls by name and click list
 * items through the protected OnMouseClick. OfficeTables and OfficeConnection are EF6 interceptors
 * that stand in for the office database. OfficeTables keeps the rows written by INSERT, UPDATE and
 * DELETE statements and answers SELECTs by parsing EF's generated SQL with regular expressions.
 * OfficeConnection makes connections read as open and turns transactions into no-ops, and
 * OfficeTables.Answer installs both for the length of one action.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mibemex.Business.DocumentEditor;
using Mibemex.Business.Exam;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.ExamElements;
using Mibemex.DataAccess.Provided.ExamSystemAreas;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.DataAccess.Provided.HistoryCompletePFSH;
using Mibemex.DataAccess.Provided.HistoryElements;
using Mibemex.DataAccess.Provided.HistoryIntervalServices;
using Mibemex.DataAccess.Provided.HistoryTypes;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.DataAccess.Provided.SubServiceTypes;
using Xunit;
using ProvidedRiskElement = Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData;
using OfficeRiskElement = Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData;

namespace Mibemex.Tests
{
    /// <summary>
    /// The visit screen of the main window (behind the licence gate: the window is made directly), on the
    /// Provided reference data placed in the session the way the program caches it.
    /// </summary>
    public class VisitScreenTests
    {
        /// <summary>
        /// Every reference row gets these bounds, so any date in the run lies inside 2000 through
        /// 2099.
        /// </summary>
        static readonly DateTime Begin = new DateTime(2000, 1, 1), End = new DateTime(2099, 12, 31);
        /// <summary>
        /// Service type IDs for the three services, and the question type ID that both question
        /// rows share.
        /// </summary>
        const int OfficeVisit = 1, IPPE = 28003870, AWV = 28003880, Screening = 7;

        /// <summary>
        /// The HistoryScreenID picks the history panel: 1, 2 and 3 lead to the standard, IPPE and
        /// AWV panels, as ServiceTypeSwitchesTheHistoryScreen checks.
        /// </summary>
        static clsServiceTypesData Service(int id, string name, int historyScreen) => new clsServiceTypesData
        {
            ServiceTypeID = id, ServiceType = name, HistoryScreenID = historyScreen, ServiceLevel = 1, ParentID = -1, BeginDate = Begin, EndDate = End, HelpText = ""
        };

        /// <summary>
        /// TypeID groups elements: 1 HPI, 2 ROS, 3 to 5 past, family and social, 20 IPPE, 21 AWV,
        /// matching the history types placed below.
        /// </summary>
        static clsHistoryElementsData Element(int id, int type, string name) => new clsHistoryElementsData { HistoryElementID = id, TypeID = type, Element = name, HelpText = name };

        /// <summary>
        /// Each code has one level for history, exam and decision alike, needs two key components,
        /// and has a VarianceValue equal to that level; the age and time limits are wide enough not
        /// to exclude a test visit.
        /// </summary>
        static clsCPTCodeData Code(string code, int level) => new clsCPTCodeData
        {
            Code = code, ServiceTypeID = OfficeVisit, KeyComponents = 2, HistoryLevel = level, ExamLevel = level, DecisionLevel = level,
            AgeLow = 0, AgeHigh = 100000, TimeHigh = 1000, Established = true, VarianceValue = (byte)level, BeginDate = Begin, EndDate = End
        };

        /// <summary>
        /// DisplayOrder is the element's ID, so elements appear in ID order within their area.
        /// </summary>
        static clsExamElementsData ExamElement(int id, int type, int area) => new clsExamElementsData
        {
            ExamElementID = id, ExamTypeID = type, SystemAreaID = area, DisplayOrder = id, Description = "Element " + id, HelpText = "", Area = "", Clarification = ""
        };

        static void PlaceProvidedLookups()
        {
            // Session storage is reset before anything is placed, so a test does not see another
            // test's values.
            Program.SetSessionValues();
            // The calculator, editor and medical-necessity flags are removed so they are rebuilt
            // for the new window and not carried over from an earlier test.
            foreach (string key in new[] { "IsMedicalNecessityAssignedCode", "IsMedicalNecessityMDM", "Calculator", "Editor" })
                MibemexVariables.RemoveData(key);
            // The preferred exam, as the preferences leave it in the session: the first tab.
            MibemexVariables.SetData("DefaultExamTypeID", 1);
            // The connection as the connection screen leaves it; no server answers here.
            MibemexVariables.SetData("OfficeID", "office");
            // With SQL authentication chosen, the user name and password values below are the ones
            // the connection settings read.
            MibemexVariables.SetData("IsWindowsAuthentication", false);
            foreach (string key in new[] { "OfficePath", "ProvidedPath" })
                MibemexVariables.SetData(key, "localhost");
            foreach (string key in new[] { "OfficeDatabase", "OfficeUsername", "OfficePassword", "ProvidedDatabase", "ProvidedUsername", "ProvidedPassword" })
                MibemexVariables.SetData(key, "office");

            // The explicit type argument stores each list as IEnumerable of its row type, which is
            // the type the screen reads back.
            MibemexVariables.SetData<IEnumerable<clsServiceTypesData>>("ServiceTypes", new List<clsServiceTypesData>
            {
                Service(OfficeVisit, "Office Visit", 1), Service(IPPE, "IPPE", 2), Service(AWV, "AWV", 3)
            });
            MibemexVariables.SetData<IEnumerable<clsSubServiceTypesData>>("SubServiceTypes", new List<clsSubServiceTypesData>());
            MibemexVariables.SetData<IEnumerable<clsAddonData>>("Addons", new List<clsAddonData>());
            // Three codes at levels 2, 3 and 4; the tests expect 99213 for the detailed-history
            // case and 99214 once the exam is comprehensive.
            MibemexVariables.SetData<IEnumerable<clsCPTCodeData>>("CPTCodes", new List<clsCPTCodeData> { Code("99213", 2), Code("99214", 3), Code("99215", 4) });
            // Seven of these (four HPI, two ROS and Past) make the detailed history; element 2 is
            // the one the document editor marks; 43 and 76 appear only on the IPPE and AWV panels.
            MibemexVariables.SetData<IEnumerable<clsHistoryElementsData>>("HistoryElements", new List<clsHistoryElementsData>
            {
                Element(1, 1, "Location"), Element(2, 1, "Quality"), Element(3, 1, "Severity"), Element(4, 1, "Duration"),
                Element(10, 2, "Constitutional"), Element(11, 2, "Eyes"), Element(23, 2, "All Others Negative"),
                Element(30, 3, "Past"), Element(31, 4, "Family"), Element(32, 5, "Social"),
                Element(43, 20, "Medical history"), Element(76, 21, "Health risk assessment")
            });
            MibemexVariables.SetData<IEnumerable<clsHistoryTypesData>>("HistoryTypes", new List<clsHistoryTypesData>
            {
                new clsHistoryTypesData { TypeID = 1, HistoryType = "HPI", HistoryScreenID = 1 }, new clsHistoryTypesData { TypeID = 2, HistoryType = "ROS", HistoryScreenID = 1 },
                new clsHistoryTypesData { TypeID = 20, HistoryType = "IPPE history", HistoryScreenID = 2 }, new clsHistoryTypesData { TypeID = 21, HistoryType = "AWV history", HistoryScreenID = 3 }
            });
            MibemexVariables.SetData<IEnumerable<clsHistoryCompletePFSHData>>("HistoryCompletePFSH", new List<clsHistoryCompletePFSHData>());
            MibemexVariables.SetData<IEnumerable<clsHistoryIntervalServicesData>>("HistoryIntervalServices", new List<clsHistoryIntervalServicesData>());
            // SystemAreaKey lists area IDs separated by semicolons: the general exam offers areas
            // 9 and 10 for a male patient, while ExamFollowsThePatientsGender expects 9 and 11 for
            // a female one.
            MibemexVariables.SetData<IEnumerable<clsExamTypesData>>("ExamTypes", new List<clsExamTypesData>
            {
                new clsExamTypesData { ExamTypeID = 1, ExamType = "General Multi System Exam (97)", SortOrder = 1, SystemAreaKey = "9;10", HelpText = "" },
                new clsExamTypesData { ExamTypeID = 4, ExamType = "Single System Exam (97)", SortOrder = 2, SystemAreaKey = "3", HelpText = "" },
                new clsExamTypesData { ExamTypeID = 5, ExamType = "Musculoskeletal Exam (97)", SortOrder = 3, SystemAreaKey = "9;10", HelpText = "" },
                new clsExamTypesData { ExamTypeID = 15, ExamType = "Other Exam", SortOrder = 4, SystemAreaKey = "3", HelpText = "" }
            });
            // Area 11 only reaches the general exam's list through the gender switch.
            MibemexVariables.SetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas", new[] { 3, 9, 10, 11 }
                .Select(id => new clsExamSystemAreasData { SystemAreaID = id, SystemArea = "Area " + id, HelpText = "" }).ToList());
            // Exam type 4 has two elements, 401 and 402, both in area 3; selecting 401 through the
            // document editor switches the current exam to type 4.
            MibemexVariables.SetData<IEnumerable<clsExamElementsData>>("ExamElements", new List<clsExamElementsData>
            {
                ExamElement(101, 1, 9), ExamElement(102, 1, 10), ExamElement(103, 1, 11), ExamElement(501, 5, 9), ExamElement(502, 5, 10), ExamElement(503, 5, 11),
                ExamElement(401, 4, 3), ExamElement(402, 4, 3), ExamElement(1501, 15, 3)
            });
            // Element 201 is the low-risk presenting problem that RiskChoiceChangesTheCode clicks
            // by its tag.
            MibemexVariables.SetData<IEnumerable<ProvidedRiskElement>>("RiskElements", new List<ProvidedRiskElement>
            {
                new ProvidedRiskElement { ElementID = 201, CategoryID = 1, LevelID = 2, Description = "Two or more self-limited problems" }
            });
            MibemexVariables.SetData<IEnumerable<OfficeRiskElement>>("UserRiskElements", new List<OfficeRiskElement>());

            // Question types and questions are cached for the process by their loaders.
            typeof(clsQuestionTypes).GetField("questionTypes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<clsQuestionTypesData>
            {
                new clsQuestionTypesData { QuestionTypeID = Screening, QuestionType = "Screening", Description = "Screening", ServiceTypeID = OfficeVisit, BeginDate = Begin, EndDate = End }
            });
            // Question 1 has Continue true and question 2 has it null; the screening tab is built
            // from these two rows.
            typeof(clsOtherQuestions).GetField("questions", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<clsOtherQuestionsData>
            {
                new clsOtherQuestionsData { QuestionTypeId = Screening, Number = 1, Question = "Tobacco use?", Continue = true, BeginDate = Begin, EndDate = End },
                new clsOtherQuestionsData { QuestionTypeId = Screening, Number = 2, Question = "Counseled?", Continue = null, BeginDate = Begin, EndDate = End }
            });
        }

        // The main window with an office chosen: its visit screen built and shown.
        static void WithVisitScreen(Action<frmMain> test, Business.Decision.clsDecisionXML.MDMType? decisionMethod = null)
        {
            // The lookups must be in place before the window is built, since building and loading
            // read them from the session.
            PlaceProvidedLookups();
            // The window is built directly with a new Licensing object, and disposal at the end of
            // the using block frees it even when the test body throws.
            using (var main = new frmMain(new Licensing.Licensing()))
            {
                // An office whose decision method is not the registry default.
                if (decisionMethod.HasValue)
                    typeof(frmMain).GetField("mdm_DecisionType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, decisionMethod.Value);
                main.Show();
                // Hiding the login panel and showing the visit panel puts the window in the state
                // it has after a login.
                main.Controls.Find("pnlLogin", true).Single().Visible = false;
                main.Controls.Find("pnlVisit", true).Single().Visible = true;
                // LoadOfficeData builds the visit screen; DoEvents then handles the pending window
                // messages so the controls are complete before the test body runs.
                main.LoadOfficeData();
                Application.DoEvents();
                test(main);
                main.Close();
            }
        }

        /// <summary>
        /// Searches all descendants and takes the first control with this name and type, so a name
        /// used twice resolves to the first one found.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control => parent.Controls.Find(name, true).OfType<T>().First();

        // The patient and visit header (the Audit Prep tab has its own controls of the same names).
        static T Header<T>(frmMain main, string name) where T : Control => Find<T>(Find<Control>(main, "pnlPatient"), name);

        /// <summary>
        /// Flattens the control tree depth-first, each parent before its children.
        /// </summary>
        static IEnumerable<Control> AllControls(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        static void ChooseService(frmMain main, int serviceTypeID)
        {
            TreeView tree = Find<TreeView>(main, "lbxServiceType");
            // Single throws unless exactly one root node carries the service type; setting
            // SelectedNode raises the tree's selection events, which switch the screen to that
            // service.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => ((serviceSubservicePoint)n.Tag).serviceType.ServiceTypeID == serviceTypeID);
        }

        // An established office visit with seven history elements: a detailed history.
        static void DetailedHistory(frmMain main)
        {
            ChooseService(main, OfficeVisit);
            Header<RadioButton>(main, "rbtnEstablished").Checked = true;
            // Four HPI elements, two ROS elements and one past-history element give the detailed
            // history that the tests assert.
            foreach (string element in new[] { "Location", "Quality", "Severity", "Duration", "Constitutional", "Eyes", "Past" })
                AllControls(Find<Control>(main, "pnlHistory")).OfType<CheckBox>().First(c => c.Text == element).Checked = true;
        }

        [Fact]
        public void TickedElementsShowTheLevelsAndTheCode()
        {
            WithVisitScreen(main =>
            {
                DetailedHistory(main);
                // The history state in the session and the component label must agree right after
                // the ticks.
                Assert.Equal("Detailed", MibemexVariables.GetData<Business.History.clsHistoryXML>("HistoryXML").HistoryValue);
                Assert.Equal("Detailed", Find<Label>(main, "lblComponent").Text);

                Control decision = Find<Control>(main, "pnlDecision");
                ((ComboBox)decision.Controls.Find("cboMedicalSectionCPT", true).Single()).SelectedItem = "1";
                ((CheckBox)decision.Controls.Find("cbxOpenPercutaneous", true).Single()).Checked = true;
                ((CheckBox)decision.Controls.Find("cbxClosed", true).Single()).Checked = true;
                // Setting the combo box and the two check boxes brings the decision to low
                // complexity.
                Assert.Equal("Low Complexity", MibemexVariables.GetData<Business.Decision.clsDecisionXML>("DecisionXML").DecisionValue);
                // Detailed history and low complexity decision: two key components at 99213.
                Assert.Equal("99213", Find<Label>(main, "lblCPTCode").Text);

                // Every element of the single system exam makes it comprehensive, and the code rises.
                TabControl tabs = Find<TabControl>(main, "tabcPatientTabs"), exams = Find<TabControl>(main, "tabcExam");
                // Selecting the exam tab and then the single-system page, followed by DoEvents,
                // lets that page's list be built before items are clicked.
                tabs.SelectedTab = tabs.TabPages["tabExam"];
                // Exam pages are told apart by their Tag, which holds the exam type ID, here 4.
                TabPage singleSystem = exams.TabPages.Cast<TabPage>().Single(p => p.Tag.Equals(4));
                exams.SelectedTab = singleSystem;
                Application.DoEvents();
                ListView elements = AllControls(singleSystem).OfType<ListView>().Single();
                // OnMouseClick is protected, so it is invoked through reflection; each click lands
                // two pixels inside the item's bounds so it hits that item.
                MethodInfo onMouseClick = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (ListViewItem item in elements.Items.Cast<ListViewItem>().ToList())
                    onMouseClick.Invoke(elements, new object[] { new MouseEventArgs(MouseButtons.Left, 1, item.Bounds.X + 2, item.Bounds.Y + 2, 0) });
                // With both elements of exam type 4 selected the exam reaches level 4, and the
                // code rises from 99213 to 99214.
                Assert.Equal("4", MibemexVariables.GetData<clsExamXML>("ExamXML").ExamLevel);
                Assert.Equal("Comprehensive (97)", Find<Label>(main, "lblComponent").Text);
                Assert.Equal("99214", Find<Label>(main, "lblCPTCode").Text);
            });
        }

        [Fact]
        public void RiskChoiceChangesTheCode()
        {
            WithVisitScreen(main =>
            {
                DetailedHistory(main);
                Control decision = Find<Control>(main, "pnlDecision");
                ((ComboBox)decision.Controls.Find("cboMedicalSectionCPT", true).Single()).SelectedItem = "1";
                // With only the combo box set, and not the two check boxes, the code differs from
                // the 99213 of the full detailed case.
                Assert.NotEqual("99213", Find<Label>(main, "lblCPTCode").Text);

                // A low risk presenting problem, clicked on the Decision tab's risk list.
                TabControl tabs = Find<TabControl>(main, "tabcPatientTabs"), mdm = Find<TabControl>(main, "tabcMarshfield");
                tabs.SelectedTab = tabs.TabPages["tabDecision"];
                mdm.SelectedTab = mdm.TabPages["tabMDMRisk"];
                Application.DoEvents();
                ListView risk = Find<ListView>(main, "lsvPresentingProblemRisk");
                // Risk items carry their ElementID in Tag, so 201 finds the seeded row.
                ListViewItem item = risk.Items.Cast<ListViewItem>().Single(i => i.Tag.Equals(201));
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(risk, new object[] { new MouseEventArgs(MouseButtons.Left, 1, item.Bounds.X + 2, item.Bounds.Y + 2, 0) });
                // Clicking the low-risk problem alone restores the low-complexity decision and
                // with it the 99213 code.
                Assert.Equal("Low Complexity", MibemexVariables.GetData<Business.Decision.clsDecisionXML>("DecisionXML").DecisionValue);
                Assert.Equal("99213", Find<Label>(main, "lblCPTCode").Text);
            });
        }

        [Fact]
        public void NewVisitAfterAnExamClearsTheScreen()
        {
            WithVisitScreen(main =>
            {
                ChooseService(main, OfficeVisit);
                Header<TextBox>(main, "txtPatientID").Text = "P1";
                // The first area list on the exam tabs; two of its areas are checked before the
                // new visit.
                var areas = AllControls(Find<TabControl>(main, "tabcExam")).OfType<DeprecatedExamCheckedListBox>().First();
                areas.SetItemChecked(0, true);
                areas.SetItemChecked(1, true);

                ((ToolStrip)Find<Control>(main, "tsVisit")).Items["bttnNewVisit"].PerformClick();
                // A new visit must uncheck the exam areas and blank the patient ID in the header.
                Assert.Empty(areas.CheckedIndices);
                Assert.Equal("", Header<TextBox>(main, "txtPatientID").Text);
            });
        }

        [Fact]
        public void TrailblazerDecisionElementsGiveTheLevel()
        {
            WithVisitScreen(main =>
            {
                ChooseService(main, OfficeVisit);
                Control decision = Find<Control>(main, "pnlDecision");
                var problems = (DataGridView)decision.Controls.Find("grdTrailblazerProblems", true).Single();
                // A problem row whose second cell is 3 shows up as three plausible diagnoses on
                // the label.
                problems.Rows[problems.Rows.Add()].Cells[1].Value = "3";
                Assert.Equal("3", ((Label)decision.Controls.Find("lblPlausibleDiagnoses", true).Single()).Text);
                foreach (string name in new[] { "cbxPhysical", "cbxConservative" })
                    ((CheckBox)decision.Controls.Find(name, true).Single()).Checked = true;
                var state = MibemexVariables.GetData<Business.Decision.clsDecisionXML>("DecisionXML");
                // Multiple diagnoses and limited management: the second highest component counts.
                Assert.Equal("Low Complexity", state.DecisionValue);

                ((ComboBox)decision.Controls.Find("cboLaboratory", true).Single()).SelectedItem = "3";
                // Setting the laboratory combo box to 3 raises the decision to moderate
                // complexity, which is stored with DecisionTypeID 2.
                Assert.Equal("Moderate Complexity", state.DecisionValue);
                Assert.Equal(2, state.DecisionTypeID);
            }, Business.Decision.clsDecisionXML.MDMType.Trailblazer);
        }

        [Fact]
        public void ServiceTypeSwitchesTheHistoryScreen()
        {
            WithVisitScreen(main =>
            {
                // Each service's HistoryScreenID decides which one of these three panels is
                // visible.
                Control standard = Find<Control>(main, "pnlHistory"), ippe = Find<Control>(main, "pnlIPPEHistory"), awv = Find<Control>(main, "pnlAWVHistory");
                ChooseService(main, OfficeVisit);
                Assert.True(standard.Visible);
                Assert.False(ippe.Visible || awv.Visible);

                ChooseService(main, IPPE);
                Assert.True(ippe.Visible);
                Assert.False(standard.Visible || awv.Visible);
                // History type 20 belongs to screen 2, so its element "Medical history" shows on
                // the IPPE panel.
                Assert.Contains(AllControls(ippe).OfType<CheckBox>(), c => c.Text == "Medical history" && c.Visible);

                ChooseService(main, AWV);
                Assert.True(awv.Visible);
                Assert.False(standard.Visible || ippe.Visible);
                // Single proves the AWV panel shows exactly one check box: element 76, the only
                // one of type 21.
                CheckBox assessment = AllControls(awv).OfType<CheckBox>().Single(c => c.Visible);
                Assert.Equal("Health risk assessment", assessment.Text);
                assessment.Checked = true;
                // The tick counts as an AWV item only.
                var history = MibemexVariables.GetData<Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML.Root;
                // The calculator's history XML holds the tick under its AWV node with the
                // element's ID, and adds nothing to the IPPE node.
                Assert.Equal("76", history.Element("AWV").Elements("AWVItem").Single().Attribute("ID").Value);
                Assert.Empty(history.Element("IPPE").Elements("IPPEItem"));
            });
        }

        [Fact]
        public void DocumentMarksSetTheScreensElements()
        {
            WithVisitScreen(main =>
            {
                ChooseService(main, OfficeVisit);
                var document = new clsDocumentEditorInterface(false);

                // Element ID 2 is "Quality", so the document editor's mark ticks that box and the
                // HPI count becomes 1.
                document.SetHistoryChecked(2, "0", true, -1);
                Assert.True(AllControls(Find<Control>(main, "pnlHistory")).OfType<CheckBox>().Single(c => c.Text == "Quality").Checked);
                Assert.Equal("1", MibemexVariables.GetData<Business.History.clsHistoryXML>("HistoryXML").HPICount);

                // Selecting 401 switches the current exam to its type, 4, and per the assertion
                // one selected element gives level 4; clearing it brings the level back to 0.
                document.SetExamItemSelected("401", true);
                var exam = MibemexVariables.GetData<clsExamXML>("ExamXML");
                Assert.Equal("4", exam.CurrentExamID);
                Assert.Equal("4", exam.ExamLevel);
                document.SetExamItemSelected("401", false);
                Assert.Equal("0", exam.ExamLevel);
            });
        }

        [Fact]
        public void AnsweredQuestionUpdatesItsCounts()
        {
            WithVisitScreen(main =>
            {
                ChooseService(main, OfficeVisit);
                TabControl tabs = Find<TabControl>(main, "tabcPatientTabs");
                tabs.SelectedTab = tabs.TabPages["tabQuestions"];
                TabPage page = Find<TabControl>(main, "tabcQuestions").TabPages.Cast<TabPage>().Single();
                var patient = MibemexVariables.GetData<clsPatientXML>("PatientXML");
                // Before any answer, one screening question is counted as no.
                Assert.Equal(1, patient.getNumberNo(Screening));

                var tobacco = (ctrlPatientQuestion)page.Controls.Find("ctrlPatientQuestionScreening1", true).Single();
                // The Yes button on question 1 adds one yes answer and leaves the no count at 1.
                tobacco.bttnYes.PerformClick();
                Assert.Equal(1, patient.getNumberYes(Screening));
                Assert.Equal(1, patient.getNumberNo(Screening));
            });
        }

        [Fact]
        public void ExamFollowsThePatientsGender()
        {
            WithVisitScreen(main =>
            {
                ChooseService(main, OfficeVisit);
                // The area list is read again on each call, since a gender change can rebuild its
                // items.
                IEnumerable<int> Areas() => ((DeprecatedExamCheckedListBox)AllControls(Find<TabControl>(main, "tabcExam")).OfType<DeprecatedExamCheckedListBox>().First())
                    .Items.Cast<clsExamSystemAreasData>().Select(a => a.SystemAreaID);
                Assert.Equal(new[] { 9, 10 }, Areas());

                Header<RadioButton>(main, "rbtnFemale").Checked = true;
                // The gender is stored in the session's patient data as the text "Female".
                Assert.Equal("Female", MibemexVariables.GetData<DataAccess.Office.Patient.clsPatientData>("PatientData").Gender);
                Assert.Equal(new[] { 9, 11 }, Areas());

                Header<RadioButton>(main, "rbtnMale").Checked = true;
                Assert.Equal(new[] { 9, 10 }, Areas());
            });
        }
    
        [Fact]
        public void SavedVisitLoadsBackAsCoded()
        {
            // Rows the program reads during the visit: the macro that AddMacrosToVisit refers to
            // and the chosen office.
            var office = new OfficeTables();
            office.Insert("NoteMacros", new Dictionary<string, object> { ["NoteMacroID"] = "macro", ["OfficeID"] = "office", ["MacroName"] = "Smoking", ["MacroContents"] = "Counseled", ["MacroTypeID"] = 1, ["Revision"] = 1, ["Archive"] = false });
            office.Insert("Offices", new Dictionary<string, object> { ["OfficeID"] = "office", ["Name"] = "Office", ["RVUFacility"] = false, ["Revision"] = 1 });
            // Inside Answer the program's saves and loads go to these in-memory tables and not to
            // a server.
            office.Answer(() =>
                WithVisitScreen(main =>
                {
                    DetailedHistory(main);
                    Control decision = Find<Control>(main, "pnlDecision");
                    ((ComboBox)decision.Controls.Find("cboMedicalSectionCPT", true).Single()).SelectedItem = "1";
                    ((CheckBox)decision.Controls.Find("cbxOpenPercutaneous", true).Single()).Checked = true;
                    ((CheckBox)decision.Controls.Find("cbxClosed", true).Single()).Checked = true;
                    new clsDocumentEditorInterface(false).SetExamItemSelected("401", true);
                    TabControl tabs = Find<TabControl>(main, "tabcPatientTabs");
                    tabs.SelectedTab = tabs.TabPages["tabQuestions"];
                    ((ctrlPatientQuestion)main.Controls.Find("ctrlPatientQuestionScreening1", true).Single()).bttnYes.PerformClick();
                    // The macro is added twice over: once as note text and once as a macro row,
                    // both of which must come back on load.
                    main.AddMacroToVisit("Smoking - Counseled" + Environment.NewLine);
                    main.AddMacrosToVisit(new List<DataAccess.Office.NoteMacros.clsNoteMacrosData> { new DataAccess.Office.NoteMacros.clsNoteMacrosData { NoteMacroID = "macro", MacroName = "Smoking", MacroContents = "Counseled" } });
                    // The provider billed one level above the reviewer's code.
                    tabs.SelectedTab = tabs.TabPages["tabEnd"];
                    ListBox providerCodes = Find<ListBox>(main, "lbxProviderEM");
                    // The provider bills 99215, one level above the 99214 the screen computes.
                    providerCodes.SelectedItem = providerCodes.Items.Cast<clsCPTCodeData>().Single(c => c.Code == "99215");
                    tabs.SelectedTab = tabs.TabPages["tabAuditPrep"];
                    // An audit-prep procedure is added so that its code is saved in the visit's
                    // audit-prep row.
                    Find<TextBox>(main, "txtPrepProcedure").Text = "99215 Office visit";
                    Find<Button>(main, "bttnPrepAddProcedure").PerformClick();
                    // The computed code and the visit ID are kept so the loaded visit can be
                    // checked against them after NewVisit.
                    string code = Find<Label>(main, "lblCPTCode").Text, visitID = MibemexVariables.GetData<string>("VisitID");
                    Assert.Equal("99214", code);

                    Assert.True(main.SaveVisit());
                    // The Procedures column holds gzip-compressed XML; its first row element
                    // carries the procedure code.
                    byte[] prepared = (byte[])office.Table("VisitAuditPrep").Single()["Procedures"];
                    Assert.Equal("99215", System.Xml.Linq.XDocument.Parse(DataConversion.GZipToString(prepared)).Root.Element("row").Attribute("ProcedureCode").Value);
                    // The encounter detail report's row of the visit just saved.
                    DataTable encounter = new DataAccess.Office.VisitSummaries.VisitSummaries().GetVisitSummaries(new[] { "office" }, passedVisit: MibemexVariables.GetData<DataAccess.Office.VisitMaster.clsVisitMasterData>("VisitMasterData"));
                    // The encounter report is built from the same in-memory tables, and its
                    // provider code must be the billed 99215.
                    Assert.Equal("99215", encounter.Rows.Cast<DataRow>().Single()["Provider Code"]);
                    // NewVisit must clear the ticks and the note macros, so that everything
                    // checked after LoadVisit comes from the saved rows.
                    main.NewVisit();
                    Assert.False(AllControls(Find<Control>(main, "pnlHistory")).OfType<CheckBox>().Any(c => c.Checked));
                    Assert.Equal("", Find<RichTextBox>(main, "rtxNoteMacros").Text);
                    main.LoadVisit(visitID);

                    // Sorting makes the comparison independent of the order in which the check
                    // boxes are found.
                    Assert.Equal(new[] { "Constitutional", "Duration", "Eyes", "Location", "Past", "Quality", "Severity" },
                        AllControls(Find<Control>(main, "pnlHistory")).OfType<CheckBox>().Where(c => c.Checked).Select(c => c.Text).OrderBy(t => t));
                    Assert.Equal("4", MibemexVariables.GetData<clsExamXML>("ExamXML").ExamLevel);
                    Assert.Equal(1, MibemexVariables.GetData<clsPatientXML>("PatientXML").getNumberYes(Screening));
                    Assert.Equal(code, Find<Label>(main, "lblCPTCode").Text);
                    Assert.Equal("Smoking - Counseled" + Environment.NewLine, Find<RichTextBox>(main, "rtxNoteMacros").Text);
                    Assert.Equal("macro", main.getNoteMacros().Single().NoteMacroID);
                    var final = MibemexVariables.GetData<DataAccess.Office.Visit_Final.clsVisitFinalData>("VisitFinalData");
                    Assert.Equal("99215", final.ProviderCode);
                    // The saved variance of 1 matches the one-level gap between the billed 99215
                    // and the computed 99214.
                    Assert.Equal("1", final.Variance);
                    tabs.SelectedTab = tabs.TabPages["tabEnd"];
                    // After the end tab is shown again, the provider list selects the loaded code.
                    Assert.Equal("99215", ((clsCPTCodeData)providerCodes.SelectedItem).Code);
                }));
        }
    }

    /// <summary>
    /// The office database at EF6's boundary: the rows the program's commands write are kept per
    /// table, and its queries are answered from them (equality filters and inner joins only).
    /// </summary>
    class OfficeTables : DbCommandInterceptor
    {
        /// <summary>
        /// Table name to rows, each row a column-to-value map; rows written by the program are
        /// keyed by bare column names.
        /// </summary>
        readonly Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>();
        /// <summary>
        /// A single counter serves every table's database-filled columns, so the values handed out
        /// are 1, 2, 3 and so on.
        /// </summary>
        int identity;

        /// <summary>
        /// Seeds a row in advance under the bare column names that the program's own inserts use.
        /// </summary>
        public void Insert(string table, Dictionary<string, object> row) => Table(table).Add(row);

        /// <summary>Runs the action with these tables answering the database's commands.</summary>
        public void Answer(Action action)
        {
            // The connection's stand-in is an EF6 transaction handler, which adds itself to the interception.
            var connection = new OfficeConnection();
            // The interceptor is removed in the finally block, so a failing test body does not
            // leave it answering commands for later tests.
            DbInterception.Add(this);
            try
            {
                action();
            }
            finally
            {
                DbInterception.Remove(this);
                DbInterception.Remove(connection);
                connection.Dispose();
            }
        }

        /// <summary>
        /// A table is created empty on first use, so querying a table that was never written gives
        /// no rows instead of failing.
        /// </summary>
        public List<Dictionary<string, object>> Table(string name) => tables.TryGetValue(name, out var rows) ? rows : tables[name] = new List<Dictionary<string, object>>();

        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> context)
        {
            // While the program gathers a batch it runs the statements later, joined with ";\n".
            if (context.DbContexts.OfType<OfficeServer.efOffice>().Any(o => o.IsBatching))
                return;
            // The result is the sum of the rows each statement changed; an insert followed by an
            // update of two rows reports 3.
            context.Result = command.CommandText.Split(new[] { ";\n" }, StringSplitOptions.RemoveEmptyEntries).Sum(sql => Write(sql.Trim(), command));
        }

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> context)
        {
            context.Result = Read(command.CommandText, command);
        }

        /// <summary>
        /// The token "NULL" gives DBNull; any other token must name exactly one parameter, compared
        /// without its leading @, or Single throws.
        /// </summary>
        static object Value(string token, DbCommand command) => token.Trim() == "NULL" ? DBNull.Value
            : command.Parameters.Cast<DbParameter>().Single(p => p.ParameterName.TrimStart('@') == token.Trim().TrimStart('@')).Value;

        static IEnumerable<KeyValuePair<string, string>> Pairs(string sql) => Regex.Matches(sql, @"\[(\w+)\]\.\[(\w+)\] = (@\w+)|\[(\w+)\] = (@\w+|NULL)").Cast<Match>()
            .Select(m => m.Groups[1].Success ? new KeyValuePair<string, string>(m.Groups[1].Value + "." + m.Groups[2].Value, m.Groups[3].Value) : new KeyValuePair<string, string>(m.Groups[4].Value, m.Groups[5].Value));

        int Write(string sql, DbCommand command)
        {
            // Matches "INSERT [dbo].[T]([A], [B]) VALUES (@0, @1)"; columns and value tokens are
            // paired by position after splitting on commas.
            Match insert = Regex.Match(sql, @"^INSERT \[dbo\]\.\[(\w+)\]\(([^)]*)\)\s*VALUES \(([^)]*)\)");
            if (insert.Success)
            {
                string[] columns = insert.Groups[2].Value.Split(',').Select(c => c.Trim(' ', '[', ']')).ToArray(), values = insert.Groups[3].Value.Split(',');
                Table(insert.Groups[1].Value).Add(columns.Select((c, i) => new { c, v = Value(values[i], command) }).ToDictionary(o => o.c, o => o.v));
                return 1;
            }
            // For an UPDATE, group 3 holds the SET clause between the table and WHERE; for a
            // DELETE it holds no assignments; group 4 holds the WHERE conditions.
            Match statement = Regex.Match(sql, @"^(UPDATE|DELETE) \[dbo\]\.\[(\w+)\](.*?)WHERE (.*)$", RegexOptions.Singleline);
            if (!statement.Success)
                return 0;
            var where = Pairs(statement.Groups[4].Value).ToList();
            // object.Equals compares boxed values, so the stored value and the parameter must have
            // the same type to match; the list is copied first so rows can be removed while
            // looping.
            var rows = Table(statement.Groups[2].Value).Where(r => where.All(w => Equals(r[w.Key], Value(w.Value, command)))).ToList();
            foreach (var row in rows)
                if (statement.Groups[1].Value == "DELETE")
                    Table(statement.Groups[2].Value).Remove(row);
                else
                    foreach (var set in Pairs(statement.Groups[3].Value))
                        row[set.Key] = Value(set.Value, command);
            // The reported count is the number of rows the WHERE matched, whether they were
            // updated or deleted.
            return rows.Count;
        }

        DbDataReader Read(string sql, DbCommand command)
        {
            var result = new DataTable();
            // This is the pattern of an insert that reads back generated columns: an INSERT and
            // then "SELECT [ID] FROM [dbo].[T] WHERE @@ROWCOUNT > 0 ...".
            Match inserted = Regex.Match(sql, @"SELECT (.*?)\s*FROM \[dbo\]\.\[(\w+)\]\s*WHERE @@ROWCOUNT > 0", RegexOptions.Singleline);
            if (inserted.Success)
            {
                // An insert that reads back the columns the database fills (the identity).
                Write(sql.Trim(), command);
                // The row the insert just added is the table's last, because Write appends.
                var row = Table(inserted.Groups[2].Value).Last();
                foreach (string column in inserted.Groups[1].Value.Split(',').Select(c => c.Trim(' ', '[', ']')))
                {
                    // Every read-back column gets the next counter value: the first such insert
                    // gets 1, and the next gets 2.
                    row[column] = ++identity;
                    result.Columns.Add(column, typeof(object));
                }
                // One result row, carrying the values just assigned, in the same column order.
                result.Rows.Add(result.Columns.Cast<DataColumn>().Select(c => row[c.ColumnName]).ToArray());
                return result.CreateDataReader();
            }
            // The rows of the first table, joined to the others, kept where every equality holds.
            var from = Regex.Match(sql, @"FROM\s+\[dbo\]\.\[(\w+)\] AS \[(\w+)\]");
            // Column keys get the table alias as a prefix, for example "Extent1.OfficeID", to
            // match the keys that Pairs and the joins produce.
            IEnumerable<Dictionary<string, object>> rows = Table(from.Groups[1].Value).Select(r => r.ToDictionary(c => from.Groups[2].Value + "." + c.Key, c => c.Value));
            foreach (Match join in Regex.Matches(sql, @"INNER JOIN\s+\[dbo\]\.\[(\w+)\] AS \[(\w+)\] ON \[(\w+)\]\.\[(\w+)\] = \[(\w+)\]\.\[(\w+)\]"))
            {
                var right = Table(join.Groups[1].Value).Select(r => r.ToDictionary(c => join.Groups[2].Value + "." + c.Key, c => c.Value)).ToList();
                // An inner join keeps each pair of rows whose two named columns are equal and
                // merges their keys; ToList fixes the result before the next join reads it.
                rows = rows.SelectMany(l => right.Where(r => Equals(l[join.Groups[3].Value + "." + join.Groups[4].Value], r[join.Groups[5].Value + "." + join.Groups[6].Value]))
                    .Select(r => l.Concat(r).ToDictionary(c => c.Key, c => c.Value))).ToList();
            }
            // Searching starts just past the first "WHERE"; if there is none, IndexOf gives -1 and
            // the +1 makes the whole statement searched. A filter whose key is not among a row's
            // columns drops that row.
            var filters = Pairs(sql.Substring(sql.IndexOf("WHERE", StringComparison.Ordinal) + 1)).ToList();
            rows = rows.Where(r => filters.All(f => r.TryGetValue(f.Key, out object v) && Equals(v, Value(f.Value, command)))).ToList();
            // Existence and count queries are answered with a single column C1 that holds the
            // count or whether any row matched.
            if (sql.Contains("EXISTS (") || sql.Contains("COUNT(1)"))
            {
                result.Columns.Add("C1", typeof(object));
                result.Rows.Add(sql.Contains("COUNT(1)") ? rows.Count() : (object)rows.Any());
                return result.CreateDataReader();
            }
            // Select items come from the text before FROM, such as "[Extent1].[Name] AS [Name]" or
            // "1 AS [C1]".
            var select = Regex.Matches(sql.Substring(0, from.Index), @"(?:\[(\w+)\]\.\[(\w+)\]|(\S+)) AS \[(\w+)\]").Cast<Match>().ToList();
            foreach (Match column in select)
                result.Columns.Add(column.Groups[4].Value + result.Columns.Count, typeof(object));
            foreach (var row in rows)
                result.Rows.Add(select.Select(c => c.Groups[1].Success ? (row.TryGetValue(c.Groups[1].Value + "." + c.Groups[2].Value, out object v) ? v : DBNull.Value) : (object)1).ToArray());
            return result.CreateDataReader();
        }
    }

    /// <summary>
    /// The office server's connection at EF6's boundary: it is not opened (no server answers here)
    /// but reads as open, as SQL Server 2008 R2, and its transactions do nothing.
    /// </summary>
    class OfficeConnection : TransactionHandler
    {
        public override string BuildDatabaseInitializationScript() => "";
        /// <summary>
        /// The connections that currently count as open.
        /// </summary>
        readonly HashSet<DbConnection> open = new HashSet<DbConnection>();
        public override void Opening(DbConnection connection, DbConnectionInterceptionContext context) => Change(connection, context, ConnectionState.Open);
        public override void Closing(DbConnection connection, DbConnectionInterceptionContext context) => Change(connection, context, ConnectionState.Closed);
        /// <summary>
        /// State is read from the set and never from the connection itself.
        /// </summary>
        public override void StateGetting(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> context) => context.Result = open.Contains(connection) ? ConnectionState.Open : ConnectionState.Closed;

        // The state changes as a connection's own would tell it.
        void Change(DbConnection connection, DbConnectionInterceptionContext context, ConnectionState state)
        {
            // Suppressing execution stops the real Open or Close from running.
            context.SuppressExecution();
            // Opening a connection that is already open, or closing one already closed, changes
            // nothing and raises no event.
            if (state == ConnectionState.Open ? !open.Add(connection) : !open.Remove(connection))
                return;
            // The protected OnStateChange raises StateChange with the previous and the new state,
            // as a real open or close would.
            typeof(DbConnection).GetMethod("OnStateChange", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(connection, new object[] { new StateChangeEventArgs(state == ConnectionState.Open ? ConnectionState.Closed : ConnectionState.Open, state) });
        }
        /// <summary>
        /// Answers the server-version query without reaching a server.
        /// </summary>
        public override void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> context) => context.Result = "10.50.0000";
        // A transaction of the connection that nothing on the server stands behind.
        public override void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext context)
        {
            Type type = typeof(SqlTransaction);
            // GetUninitializedObject makes the transaction and its internal parts without running
            // constructors, and so without a server round trip.
            object transaction = FormatterServices.GetUninitializedObject(type), inner = FormatterServices.GetUninitializedObject(type.Assembly.GetType("System.Data.SqlClient.SqlInternalTransaction"));
            inner.GetType().GetField("_innerConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(inner, FormatterServices.GetUninitializedObject(type.Assembly.GetType("System.Data.SqlClient.SqlInternalConnectionTds")));
            type.GetField("_internalTransaction", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(transaction, inner);
            // The transaction's connection is set so that it reports the connection it was begun
            // on.
            type.GetField("_connection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(transaction, connection);
            context.Result = (DbTransaction)transaction;
        }
        /// <summary>
        /// Commit, rollback and dispose are suppressed, so the fields left uninitialized inside the
        /// transaction are never used.
        /// </summary>
        public override void Committing(DbTransaction transaction, DbTransactionInterceptionContext context) => context.SuppressExecution();
        public override void RollingBack(DbTransaction transaction, DbTransactionInterceptionContext context) => context.SuppressExecution();
        public override void Disposing(DbTransaction transaction, DbTransactionInterceptionContext context) => context.SuppressExecution();
    }
}
