/*
 * Tests the business layer without a server: the variance, history, exam and CPT calculators,
 * procedure ordinals in the end XML, the loading bar, the sync conflict screen, the preference
 * controls, point marks in the document editor, Word reports, and the visit summary screens and
 * statistics. The code under test reads its inputs from the static MibemexVariables store, so each
 * test writes the entries it needs before calling in, and OfficeSession supplies the office
 * database settings before any office data class is built. Static caches on VarianceCalculator and
 * clsVisitSummary, the current directory, and the global DbInterception list belong to the whole
 * process, so tests reset or restore them. Database reads are answered in memory: a RealProxy
 * stands in for the connection interceptor, and DbCommandInterceptor subclasses return DataTable
 * readers whose columns come from the aliases in the generated SELECT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business;
using Mibemex.Business.Administration;
using Mibemex.Business.Sync;
using Mibemex.Business.Calculator;
using Mibemex.Business.DocumentEditor;
using Mibemex.Business.End;
using Mibemex.Business.Patient;
using Mibemex.Business.Preferences;
using Mibemex.Business.Reports.Reporting;
using Mibemex.Business.Visit_Summary;
using DocumentFormat.OpenXml.Packaging;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.UIControls;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>
    /// These tests share process-wide state (MibemexVariables entries, static fields set by
    /// reflection, the current directory, EF interceptors). A test must therefore set everything it
    /// reads and must not rely on what an earlier test left behind.
    /// </summary>
    public class BusinessTests
    {
        /// <summary>
        /// Every code and add-on built here is valid from Begin to End, so each visit date used
        /// below falls inside that window.
        /// </summary>
        static readonly DateTime Begin = new DateTime(2000, 1, 1), End = new DateTime(2099, 12, 31);

        /// <summary>
        /// An established code of the given service type and variance value. Tests that need more
        /// fields, such as levels, times or question rules, set them on the returned object.
        /// </summary>
        static clsCPTCodeData Code(string code, int serviceTypeID, byte varianceValue) => new clsCPTCodeData
        {
            Code = code, ServiceTypeID = serviceTypeID, Established = true, VarianceValue = varianceValue, BeginDate = Begin, EndDate = End
        };

        // The reference lists the variance reads, as the program caches them (static, first set wins:
        // the visit screen's tests may have set theirs).
        static VarianceCalculator Variance()
        {
            // Both private static fields are set to null by name so the lists passed to the
            // constructor below become the cached ones. If either field is renamed, GetField
            // returns null and this line throws.
            foreach (string list in new[] { "cptCodes", "addonCodes" })
                typeof(VarianceCalculator).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Two codes share service type 1 (variance values 4 and 5) and one has service type 2,
            // so the test can compare codes within a type and across types.
            var codes = new List<clsCPTCodeData> { Code("99214", 1, 4), Code("99215", 1, 5), Code("99233", 2, 3) };
            // A single add-on of variance value 1 that applies only to 99215, used to test add-ons
            // on one side or both sides.
            var addons = new List<clsAddonData>
            {
                new clsAddonData { Code = "99354", GroupID = "1", VarianceValue = 1, AddonFor = new[] { "99215" }, BeginDate = Begin, EndDate = End }
            };
            // The visit date falls inside every entry's Begin..End window.
            return new VarianceCalculator(codes, addons) { VisitDate = new DateTime(2020, 6, 1) };
        }

        [Fact]
        public void VarianceComparesProviderAndReviewerCodes()
        {
            VarianceCalculator variance = Variance();

            // Identical codes on both sides give a variance of "0".
            variance.CalculateVariance("99215", "99215");
            Assert.Equal("0", variance.Variance);

            // The result is the first code's variance value minus the second's. Here 5 − 4 gives
            // "1", and swapping the arguments gives "-1".
            variance.CalculateVariance("99215", "99214");
            Assert.Equal("1", variance.Variance);
            variance.CalculateVariance("99214", "99215");
            Assert.Equal("-1", variance.Variance);

            // Another service type, or an add-on on one side only, cannot be compared.
            variance.CalculateVariance("99215", "99233");
            Assert.Equal("WC", variance.Variance);
            variance.CalculateVariance("99215/99354x2", "99215");
            Assert.Equal("WC", variance.Variance);
            // The sides differ only in the add-on count (x2 against one), and the expected
            // variance is "1".
            variance.CalculateVariance("99215/99354x2", "99215/99354");
            Assert.Equal("1", variance.Variance);
        }

        [Fact]
        public void RemovingAProcedureKeepsTheEMRowAndRenumbersTheRestInOrder()
        {
            // The first call, with null as its second argument and true as its last, adds the E/M
            // row, whose ordinal the test expects to be -1.
            var end = new clsEndXML();
            end.AddProcedure("99214", null, 0, 0, true, true);
            // Ten procedures C1..C10 are added with "1".."10" as their second argument.
            for (int i = 1; i <= 10; i++)
                end.AddProcedure("C" + i, i.ToString(), 0, 0, true, false);
            // After removing "1", each later procedure is expected to move down by one: C2 becomes
            // 1 and C10 becomes 9. The E/M row keeps -1.
            end.RemoveProcedure("1", true);
            // ToDictionary throws if a Code attribute appears twice, so this line also checks that
            // each code is present only once after the removal.
            var ordinals = end.EndXML.Descendants("Procedure").ToDictionary(p => p.Attribute("Code").Value, p => p.Attribute("Ordinal").Value);
            Assert.Equal("-1", ordinals["99214"]);
            Assert.Equal("1", ordinals["C2"]);
            Assert.Equal("9", ordinals["C10"]);
        }

        [Fact]
        public void LoadingBarClosesWhenTheLastKeyIsDone()
        {
            // Each key expects one unit, so the bar finishes once "a", "b" and "c" have each been
            // updated once.
            var totals = new Hashtable { { "a", 1 }, { "b", 1 }, { "c", 1 } };
            using (var bar = new loadingBar(100))
            {
                bar.Show();
                bar.update("a", totals);
                bar.update("b", totals);
                Assert.True(bar.Visible);
                bar.update("c", totals);
                // Close on a form opened with Show also disposes it, so the test accepts either a
                // disposed form or a hidden one.
                Assert.True(bar.IsDisposed || !bar.Visible);
            }
        }

        // The history tab's document, as clsHistoryXML builds it, with the given counts.
        static XDocument History(int hpi, int ros, int past, int family, int social, params string[] preventiveItems)
        {
            // Every Level and Value attribute starts empty for the calculator to fill. The same
            // preventive item IDs go under both IPPE and AWV, so one list serves either preventive
            // service type.
            return new XDocument(new XElement("History",
                new XAttribute("HistoryUnobtainable", ""), new XAttribute("HistoryUnobtainableLevel", ""), new XAttribute("Level", ""), new XAttribute("Value", ""),
                new XElement("HPI", new XAttribute("Level", ""), new XAttribute("Value", ""), new XAttribute("ChronicDiseases", ""), new XAttribute("Count", hpi)),
                new XElement("ROS", new XAttribute("Level", ""), new XAttribute("Value", ""), new XAttribute("AllOthersNegative", ""), new XAttribute("Count", ros)),
                new XElement("PFSH", new XAttribute("Level", ""), new XAttribute("Value", ""),
                    new XElement("Past", new XAttribute("Count", past)), new XElement("Family", new XAttribute("Count", family)), new XElement("Social", new XAttribute("Count", social))),
                new XElement("IPPE", new XAttribute("Level", ""), new XAttribute("Value", ""), preventiveItems.Select(i => new XElement("IPPEItem", new XAttribute("ID", i)))),
                new XElement("AWV", new XAttribute("Level", ""), new XAttribute("Value", ""), preventiveItems.Select(i => new XElement("AWVItem", new XAttribute("ID", i))))));
        }

        static string HistoryLevel(int serviceTypeID, XDocument history)
        {
            // The calculator reads the visit's service type, date and status from the shared
            // store, so this entry must be written before any Calculate call.
            MibemexVariables.SetData("VisitMasterData", new clsVisitMasterData { ServiceTypeID = serviceTypeID, VisitDate = new DateTime(2020, 6, 1), Status = "Est" });
            // The part levels (HPI, ROS, PFSH) run before CalculateHistoryLevel, so their Level
            // and Value attributes are set in the same document when the combined level is worked
            // out.
            var calculator = new clsMibemexCalculator { HistoryXML = history };
            calculator.CalculateHPILevel();
            calculator.CalculateROSLevel();
            calculator.CalculatePFSHLevel(false);
            calculator.CalculateHistoryLevel(false);
            // Returns "Level Value", for example "4 Comprehensive". When Value is left empty the
            // result is "0 " with a trailing space.
            return history.Root.Attribute("Level").Value + " " + history.Root.Attribute("Value").Value;
        }

        [Fact]
        public void HistoryLevelFollowsHpiRosPfshAndThePreventiveServices()
        {
            // Service type 1 with HPI 4, ROS 10 and all three PFSH parts gives comprehensive.
            // Cutting ROS to 2 and PFSH to one part gives detailed. HPI 2 with ROS 1 and no PFSH
            // gives expanded.
            Assert.Equal("4 Comprehensive", HistoryLevel(1, History(4, 10, 1, 1, 1)));
            Assert.Equal("3 Detailed", HistoryLevel(1, History(4, 2, 1, 0, 0)));
            Assert.Equal("2 Expanded", HistoryLevel(1, History(2, 1, 0, 0, 0)));

            string[] ippe = { "43", "44", "45", "48", "54", "55", "59", "60", "61", "62", "65", "68", "69", "70", "71", "74", "102", "66" };
            // For this service type, the full set of 18 preventive items alone gives
            // comprehensive, with every other count at zero.
            Assert.Equal("4 Comprehensive", HistoryLevel(28003870, History(0, 0, 0, 0, 0, ippe)));
            // With only the first 16 items, even full HPI, ROS and PFSH counts give level 0. The
            // complete item list decides the level for this service type.
            Assert.Equal("0 ", HistoryLevel(28003870, History(4, 10, 1, 1, 1, ippe.Take(16).ToArray())));

            string[] awv = { "76", "77", "79", "82", "83", "92", "96", "97", "98", "99", "108", "109", "110", "111", "101", "100" };
            // The same 16 items give comprehensive under one service type and level 0 under the
            // other.
            Assert.Equal("4 Comprehensive", HistoryLevel(28003890, History(0, 0, 0, 0, 0, awv)));
            Assert.Equal("0 ", HistoryLevel(28003880, History(0, 0, 0, 0, 0, awv)));
        }

        [Fact]
        public void ExamLevelOfASingleSystemExamCountsItsElements()
        {
            // Builds an ExamArea with its shaded flag, TotalCount and the given number of
            // ExamItems with IDs id+1, id+2, and so on. For example, Area("1", true, 3, 2) holds
            // items "11" and "12" out of 3.
            XElement Area(string id, bool shaded, int total, int items) => new XElement("ExamArea", new XAttribute("ID", id), new XAttribute("Shaded", shaded ? "True" : "False"),
                new XAttribute("TotalCount", total), Enumerable.Range(1, items).Select(i => new XElement("ExamItem", new XAttribute("ID", id + i))));
            // Exam 4 sits inside the root Exam. Its shaded area has 2 of 3 elements marked and its
            // other area has 7 of 8.
            var exam = new XDocument(new XElement("Exam", new XAttribute("Current", ""), new XAttribute("Level", ""), new XAttribute("Type", ""),
                new XElement("Exam", new XAttribute("ID", "4"), new XAttribute("Level", ""), new XAttribute("Value", ""), Area("1", true, 3, 2), Area("2", false, 8, 7))));
            var calculator = new clsMibemexCalculator { ExamXML = exam };

            calculator.CalculateExam(4);
            XElement examFour = exam.Root.Element("Exam");
            Assert.Equal("3", examFour.Attribute("Level").Value);
            Assert.Equal("Detailed (97)", examFour.Attribute("Value").Value);

            // Every shaded element and at least one in each other area make it comprehensive.
            examFour.Elements("ExamArea").First().Add(new XElement("ExamItem", new XAttribute("ID", "13")));
            calculator.CalculateExam(4);
            Assert.Equal("4", examFour.Attribute("Level").Value);
        }

        // The patient screen the patient tab reads its service type from.
        class PatientScreen : RealProxy
        {
            /// <summary>
            /// The service the proxy hands back for the patient screen's Service getter.
            /// </summary>
            readonly clsServiceTypesData service;
            public PatientScreen(clsServiceTypesData service) : base(typeof(iPatient)) { this.service = service; }
            /// <summary>
            /// The proxy answers only get_Service. Every other call on the iPatient interface
            /// returns null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_Service" ? service : null;
                // The ReturnMessage carries no out arguments; only the return value goes back to
                // the caller.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void CptCodeTakesTheCounselingCodeAndAProlongedServiceAddOn()
        {
            var visitDate = new DateTime(2020, 6, 1);
            var em = Code("99215", 1, 5);
            // The code's required key components and levels, with a typical time of 40 minutes.
            // AgeHigh and TimeHigh are large so that the patient's age and the visit times stay
            // under them.
            em.KeyComponents = 3; em.HistoryLevel = 4; em.ExamLevel = 4; em.DecisionLevel = 4;
            em.TypicalTimeSpent = 40; em.AgeHigh = 100000; em.TimeHigh = 1000;
            MibemexVariables.SetData<IEnumerable<clsCPTCodeData>>("CPTCodes", new List<clsCPTCodeData> { em });
            // Add-on 99354 applies to 99215 and has a 30-minute minimum, a 30-minute interval and
            // at most 4 units.
            MibemexVariables.SetData<IEnumerable<clsAddonData>>("Addons", new List<clsAddonData>
            {
                new clsAddonData { Code = "99354", GroupID = "1", IntervalType = 5, MinimumInterval = 30, Interval = 30, MaximumMultiplier = 4, AddonFor = new[] { "99215" }, BeginDate = Begin, EndDate = End }
            });
            // The calculator reads the visit date, visit data and patient DOB from the store, so
            // all of them must be set before CalculateCPTCode.
            MibemexVariables.SetData("VisitDate", visitDate);
            MibemexVariables.SetData("VisitMasterData", new clsVisitMasterData { ServiceTypeID = 1, VisitDate = visitDate, Status = "Est" });
            MibemexVariables.SetData("PatientData", new clsPatientData { DOB = "01/01/1960" });

            // The object is created without running its constructor, and its two private fields
            // are set by name: a control table holding the neonate question, and _Patient as a
            // proxy that reports service type 1.
            var patientXML = (clsPatientXML)FormatterServices.GetUninitializedObject(typeof(clsPatientXML));
            typeof(clsPatientXML).GetField("ht_Controls", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(patientXML, new Hashtable { { "ctrlTransportingNeonate", new ctrlPatientQuestion() } });
            typeof(clsPatientXML).GetField("_Patient", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(patientXML, new PatientScreen(new clsServiceTypesData { ServiceTypeID = 1 }).GetTransparentProxy());
            MibemexVariables.SetData("PatientXML", patientXML);

            // The end XML finds its time boxes by these names through SetControls, so the
            // FaceToFace and Counseling setters below have boxes to write into.
            var times = new Panel();
            foreach (string name in new[] { "txtFaceToFace", "txtCounseling", "txtProlonged", "txtPsychiatric" })
                times.Controls.Add(new TextBox { Name = name });
            var end = new clsEndXML();
            end.SetControls(times.Controls);
            end.FaceToFace = "100";
            end.Counseling = "60";
            MibemexVariables.SetData("EndXML", end);
            // The calculator writes the resulting code into the label stored under "CPTCodeLabel",
            // as the check on label.Text confirms.
            var label = new Label();
            MibemexVariables.SetData("CPTCodeLabel", label);

            var calculator = new clsMibemexCalculator();
            calculator.CalculateCPTCode();

            // 100 minutes against a typical 40 leave 60 prolonged: the add-on's first 30 and one more.
            Assert.Equal("99215/99354x2", calculator.CPTCode);
            Assert.Equal("99215/99354x2", label.Text);
            // The prolonged minutes (100 − 40 = 60) are written back into the end XML's Prolonged
            // box.
            Assert.Equal("60", end.Prolonged);

            // Under the code's typical time there is no add-on.
            end.FaceToFace = "45";
            calculator.CalculateCPTCode();
            Assert.Equal("99215", calculator.CPTCode);

            // A counseling-time add-on counts its units on the face-to-face time.
            MibemexVariables.SetData<IEnumerable<clsAddonData>>("Addons", new List<clsAddonData>
            {
                new clsAddonData { Code = "99417", GroupID = "1", IntervalType = 3, MinimumInterval = 40, Interval = 15, AddonFor = new[] { "99215" }, BeginDate = Begin, EndDate = End }
            });
            // With a 40-minute minimum and a 15-minute interval, a face-to-face time of 70 is
            // expected to give three units of 99417.
            end.FaceToFace = "70";
            // A new calculator is built after the add-on list changes.
            calculator = new clsMibemexCalculator();
            calculator.CalculateCPTCode();
            Assert.Equal("99215/99417x3", calculator.CPTCode);

            // A code tied to a question type needs as many "no" answers as it names.
            var screening = Code("99499", 1, 0);
            // The screening code is tied to question type 7 and needs 0 "yes" and 2 "no" answers.
            // Its age and time limits are large, like those of the E/M code.
            screening.QuestionTypeID = 7; screening.NumYes = 0; screening.NumNo = 2; screening.AgeHigh = 100000; screening.TimeHigh = 1000;
            MibemexVariables.SetData<IEnumerable<clsCPTCodeData>>("CPTCodes", new List<clsCPTCodeData> { em, screening });
            patientXML.question = new Mibemex.Business.Questions.clsQuestionsXML();
            // The answer counts are read from a Question7 element in the patient's question XML.
            // With only one "no", the E/M result stays unchanged.
            var answers = new XElement("Question7", new XAttribute("NumYes", 2), new XAttribute("NumNo", 1));
            patientXML.question.QuestionXML.Root.Add(answers);
            calculator.CalculateCPTCode();
            Assert.Equal("99215/99417x3", calculator.CPTCode);
            answers.Attribute("NumNo").Value = "2";
            calculator.CalculateCPTCode();
            // Once the "no" count reaches 2, the screening code is the whole result, with no
            // add-on appended.
            Assert.Equal("99499", calculator.CPTCode);
        }

        [Fact]
        public void SyncConflictScreenReturnsTheChoiceMade()
        {
            object sourcePatient = "source", targetPatient = "target", matchSource = "match source", matchTarget = "match target";
            string[] columns = { "PatientID", "LastName", "Data" };
            // The conflict row has the same PatientID on both sides and differs in LastName. The
            // possible match differs in PatientID. The third value in each row is the record
            // object that later checks compare by reference.
            var conflict = new frmSyncConflictInterface.conflict { target = new object[] { "P1", "Smith", targetPatient }, source = new object[] { "P1", "Smyth", sourcePatient }, columns = columns };
            var match = new frmSyncConflictInterface.conflict { target = new object[] { "P2", "Jones", matchTarget }, source = new object[] { "P9", "Jones", matchSource }, columns = columns };

            // The first list (of string pairs) is empty, so only the one conflict and the one
            // possible match are shown.
            using (var form = new frmSyncConflictInterface(new List<Tuple<string, string>>(), new List<frmSyncConflictInterface.conflict> { conflict }, new List<frmSyncConflictInterface.conflict> { match }))
            {
                form.Show();
                Control panel = form.Controls.Find("pnlConflicts", true).Single();
                SyncConflictControl conflictRow = panel.Controls.OfType<SyncConflictControl>().Single();
                MergeMatchControl matchRow = panel.Controls.OfType<MergeMatchControl>().Single();
                // The source grid shows the source row, so its LastName is the source's "Smyth".
                Assert.Equal("Smyth", conflictRow.dgvSource["LastName", 0].Value);

                // "Same, use source" is chosen before Done, so the source record should be the
                // only update and nothing should be added.
                conflictRow.rbtnSameUseSource.Checked = true;
                ((Button)form.Controls.Find("bttnDone", true).Single()).PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(sourcePatient, form.dataToUpdateOnServer.Single().data);
                Assert.Empty(form.dataToAddToServer);
                // The possible match left on "the same" maps the source record onto the target's.
                Assert.Equal(matchTarget, form.oldToNewRangeForMatch[matchSource]);
            }
        }

        // The preference controls, as the Preferences screen names them.
        static Panel PreferenceControls(out clsPreferences preferences)
        {
            // The control names and the RVU radio buttons' Tags "1".."4" are what clsPreferences
            // looks up through SetControls.
            var panel = new Panel();
            panel.Controls.AddRange(new Control[] { new ComboBox { Name = "cboExamTypes" }, new ComboBox { Name = "cboDxAutoText" }, new ComboBox { Name = "cboCPTAutoText" },
                new CheckBox { Name = "cbxRequireConsultVerification" } });
            for (int i = 1; i <= 4; i++)
                panel.Controls.Add(new RadioButton { Name = new[] { "rbtnRVUWork", "rbtnRVUPE", "rbtnRVUMalpractice", "rbtnRVUTotal" }[i - 1], Tag = i.ToString() });
            // Putting the panel on a form gives the combo boxes a BindingContext, which their data
            // binding needs, and CreateControl creates the handles before the controls are bound.
            var form = new Form();
            form.Controls.Add(panel);
            form.CreateControl();
            preferences = new clsPreferences();
            // SetControls must come before SetHandlers, so the handlers are attached to the
            // controls just found.
            preferences.SetControls(panel.Controls);
            preferences.SetHandlers();
            return panel;
        }

        [Fact]
        public void ClearingATwoStateQuestionStoresTheNoItShows()
        {
            // The data object starts with Continue true, so the false asserted below comes from
            // clearing the question.
            var data = new DataAccess.Office.VisitOtherQuestions.clsVisitOtherQuestionsData { Continue = true };
            var question = new ctrlPatientQuestion { NoBehaviour = Business.Patient.ButtonState.TwoState, QuestionNumber = 1, Data = data };
            // Clearing a two-state question is expected to show "No" and write false to the bound
            // data.
            question.ClearQuestion("V-2");
            Assert.True(question.IsNo);
            Assert.False(data.Continue);
        }

        [Fact]
        public void PreferencesAreKeptForTheNextVisit()
        {
            MibemexVariables.SetData<IEnumerable<clsExamTypesData>>("ExamTypes", new List<clsExamTypesData>
            {
                new clsExamTypesData { ExamTypeID = 1, ExamType = "General", SortOrder = 1 },
                new clsExamTypesData { ExamTypeID = 4, ExamType = "Eye", SortOrder = 2 }
            });

            // Index 2 is expected to be the Eye entry (ID 4), which means the list holds one item
            // ahead of the two exam types.
            Panel first = PreferenceControls(out clsPreferences preferences);
            ((ComboBox)first.Controls["cboExamTypes"]).SelectedIndex = 2;
            ((ComboBox)first.Controls["cboDxAutoText"]).SelectedIndex = 1;
            ((RadioButton)first.Controls["rbtnRVUMalpractice"]).Checked = true;
            ((CheckBox)first.Controls["cbxRequireConsultVerification"]).Checked = false;

            // A second, fresh set of controls must show the choices made on the first one, so the
            // preferences were stored when they changed.
            Panel second = PreferenceControls(out preferences);
            Assert.Equal(4, ((clsExamTypesData)((ComboBox)second.Controls["cboExamTypes"]).SelectedItem).ExamTypeID);
            // Index 1 of the diagnosis auto-text box reads back as "Description". The CPT box was
            // never changed and shows "Code".
            Assert.Equal("Description", ((ComboBox)second.Controls["cboDxAutoText"]).SelectedItem);
            Assert.Equal("Code", ((ComboBox)second.Controls["cboCPTAutoText"]).SelectedItem);
            Assert.True(((RadioButton)second.Controls["rbtnRVUMalpractice"]).Checked);
            Assert.False(((CheckBox)second.Controls["cbxRequireConsultVerification"]).Checked);
            // Unchecking the consult-verification box also clears the shared flag that other code
            // reads.
            Assert.False(MibemexVariables.GetData<bool>("IsRequireConsultVerification"));
        }

        // The session's office database settings; the office data classes need them to build (no server is reached).
        static void OfficeSession()
        {
            // Session values are set first, and the office settings below then overwrite the
            // entries they name. With Windows authentication on, the empty username and password
            // are not used.
            Program.SetSessionValues();
            MibemexVariables.SetData("OfficePath", "localhost");
            MibemexVariables.SetData("OfficeDatabase", "Office");
            MibemexVariables.SetData("OfficeUsername", "");
            MibemexVariables.SetData("OfficePassword", "");
            MibemexVariables.SetData("IsWindowsAuthentication", true);
        }

        [Fact]
        public void UnsettingAnElementTakesItsMarksOffTheDocument()
        {
            // Each mark gets a new GUID, so marks of the same element differ only in their
            // Ordinal.
            clsPointsData Mark(int type, int category, int element, int ordinal) => new clsPointsData
            {
                PointID = Guid.NewGuid().ToString(), ElementTypeID = type, ElementCategoryID = category, ElementID = element, Ordinal = ordinal
            };
            // Type 1 marks elements 5 and 6 once each. Type 3, category 1, marks element 9 three
            // times with ordinals 1 to 3.
            var points = new List<clsPointsData> { Mark(1, 0, 5, 1), Mark(1, 0, 6, 1), Mark(3, 1, 9, 1), Mark(3, 1, 9, 2), Mark(3, 1, 9, 3) };
            OfficeSession();
            var editor = new clsDocumentEditorXML { AuditedDocument = new clsAuditedDocumentData(null, null, points) };

            // A new CheckBox is unchecked, so handling it removes element 5's mark and leaves 4 of
            // the 5 marks.
            editor.handleElement(new CheckBox(), new interfaceArg { TypeID = 1, CatagoryID = 0, ElementID = 5 });
            Assert.DoesNotContain(points, p => p.ElementID == 5);
            Assert.Equal(4, points.Count);

            // A counted decision element lowered to 2 keeps its first two marks; "3+" is a rule, not a count.
            editor.handleElement(new ComboBox { Text = "3+" }, new interfaceArg { TypeID = 3, CatagoryID = 1, ElementID = 9 });
            Assert.Equal(3, points.Count(p => p.ElementID == 9));
            // Lowering the count from 3 to "2" removes the mark with ordinal 3 and keeps ordinals
            // 1 and 2.
            editor.handleElement(new ComboBox { Text = "2" }, new interfaceArg { TypeID = 3, CatagoryID = 1, ElementID = 9 });
            Assert.Equal(new[] { 1, 2 }, points.Where(p => p.ElementID == 9).Select(p => p.Ordinal).OrderBy(o => o));
        }

        [Fact]
        public void ReportScreenWritesAListReportToWord()
        {
            // Wraps a value as <name><Column><Value>v</Value></Column></name>, the cell shape the
            // report reads.
            string Cell(string name, string value) => "<" + name + "><Column><Value>" + value + "</Value></Column></" + name + ">";
            // A report document has a Header with the title, the office details and the auditor,
            // and ReportInformation rows of cells. Here there is one payor row with three cells.
            string xml = "<table><Header><Title>Payor</Title><OfficeID>O1</OfficeID><OfficeName>Main Clinic</OfficeName><OfficeAddress>1 Main St</OfficeAddress>"
                + "<OfficeCity>Akron</OfficeCity><OfficeState>OH</OfficeState><OfficeZip>44301</OfficeZip><OfficePhone></OfficePhone><OfficeFax></OfficeFax><Auditor>amy</Auditor></Header>"
                + "<ReportInformation><data>" + Cell("PayorID", "P1") + Cell("Payor", "Acme Health") + Cell("DefaultFeeSchedule", "Standard") + "</data></ReportInformation></table>";

            OfficeSession();
            // generateReport returns the bytes of a .docx file. The report type string picks the
            // layout, and no user is passed.
            byte[] docx = frmReportOptionsMin.generateReport(xml, "Payor", null);

            Assert.NotNull(docx);
            using (var document = WordprocessingDocument.Open(new MemoryStream(docx), false))
            {
                // InnerText joins the text of every run with no separator, so each check looks for
                // a value as a plain substring.
                string text = document.MainDocumentPart.Document.InnerText;
                Assert.Contains("Acme Health", text);
                Assert.Contains("Standard", text);
            }
        }

        // The summary that the screen works through, given to the screen as its own and bound to its controls.
        static clsVisitSummary SummaryOn(frmVisitSummaries screen, DataAccess.Office.User.iLoginUser user)
        {
            // The summary is given a connection string but no server is contacted in these tests.
            // It is stored in the screen's private field so the screen's own handlers work on this
            // same object.
            var summary = new clsVisitSummary(clsVisitSummary.SummaryType.VisitSummary, user, new OfficeServer.efOffice("data source=localhost"));
            typeof(frmVisitSummaries).GetField("cls_VisitSummary", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(screen, summary);
            // SetControls binds the summary to the screen's controls, which the later calls such
            // as FilterVisits and LoadOffices act on.
            summary.SetControls(screen.Controls);
            return summary;
        }

        // Three visits as the grid of visit summaries lists them, by reviewers ann, bob and ann.
        static DataTable SummaryVisits()
        {
            // Rows.Add fills columns from the left, so each row sets only the first eight columns
            // (up to ReviewerID) and leaves the rest, including every date column, as DBNull.
            var visits = new DataTable();
            foreach (string column in new[] { "Pat. ID", "Var", "Diff", "ProviderRVU", "UserRVU", "ProviderFee", "VisitMasterID", "ReviewerID", "ParentVisitID", "ChildVisitID", "Stat", "Service Type", "TP",
                "ProceduresTotal", "ProceduresAccurate", "DiagnosisTotal", "DiagnosisAccurate", "Modifier Total", "Modifier Accurate", "Points", "PossiblePoints", "Notes", "issuesAndRecommendations" })
                visits.Columns.Add(column);
            foreach (string column in new[] { "Visit Dt.", "Audit Dt.", "Revision Dt.", "DOB" })
                visits.Columns.Add(column, typeof(DateTime));
            // Var is 2, 0 and -1, so an "Overcoded" filter keeps only P1 and a reviewer filter for
            // "ann" keeps P1 and P3.
            visits.Rows.Add("P1", "2", "$50.00", "3", "2", "$200.00", "V1", "ann");
            visits.Rows.Add("P2", "0", "$0.00", "1", "1", "$100.00", "V2", "bob");
            visits.Rows.Add("P3", "-1", "($25.00)", "1", "2", "$60.00", "V3", "ann");
            return visits;
        }

        [Fact]
        public void OnAFreshProfileVisitSummariesTakeTheShippedDefaultLayoutThenFilterAndSaveTheLayout()
        {
            // The current directory is process-wide, so it is saved here and restored in finally.
            string start = Directory.GetCurrentDirectory();
            string saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mibemex", "GridLayout.xml");
            // The saved layout file and both static caches are cleared, so LoadGridLayout has to
            // fall back to the shipped default.
            File.Delete(saved);
            clsVisitSummary.xml_GridLayout = null;
            clsVisitSummary.xelm_Columns = null;
            DataTable visits = SummaryVisits();
            OfficeSession();
            // The program starts in its own folder; the layout ships two folders above it (MibemexDirectory).
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(frmVisitSummaries).Assembly.Location));
            try
            {
                using (var screen = new frmVisitSummaries(null, null))
                {
                    clsVisitSummary summary = SummaryOn(screen, null);
                    var grid = (DataGridView)screen.Controls["grdVisits"];
                    // The order is layout, filter settings, the visits table, then FilterVisits.
                    // The filter needs the table, and the grid's column visibility comes from the
                    // layout.
                    summary.LoadGridLayout();
                    summary.LoadFilterSettings(screen.Controls["pnlFilters"]);
                    summary.dt_Visits = visits;
                    summary.FilterVisits();
                    // The default layout hides the VisitMasterID column.
                    Assert.False(grid.Columns["VisitMasterID"].Visible);

                    var variance = (ComboBox)screen.Controls.Find("cboVariance", true).Single();
                    variance.SelectedItem = "Overcoded";
                    // Setting SelectedItem from code does not raise SelectionChangeCommitted, so
                    // the protected raiser is invoked by reflection to run the screen's filter
                    // handler.
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(variance, new object[] { EventArgs.Empty });
                    Assert.Equal(new[] { "P1" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Pat. ID"].Value));
                    // Saving writes the layout to the per-user application data file that was
                    // deleted at the start of the test.
                    summary.SaveGridLayout();
                    Assert.True(File.Exists(saved));
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(start);
            }
        }

        [Fact]
        public void WithNoLayoutSavedOrShippedVisitSummariesStillFilter()
        {
            string start = Directory.GetCurrentDirectory();
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mibemex", "GridLayout.xml"));
            clsVisitSummary.xml_GridLayout = null;
            clsVisitSummary.xelm_Columns = null;
            OfficeSession();
            // MibemexDirectory, two folders above the program's, holds no DefaultGridLayout.xml.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The program folder is set to root/bin/Release, so the folder two levels above it is
            // the new, empty root.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(root, "bin", "Release")).FullName);
            try
            {
                using (var screen = new frmVisitSummaries(null, null))
                {
                    clsVisitSummary summary = SummaryOn(screen, null);
                    summary.LoadGridLayout();
                    summary.LoadFilterSettings(screen.Controls["pnlFilters"]);
                    summary.dt_Visits = SummaryVisits();
                    summary.FilterVisits();

                    var variance = (ComboBox)screen.Controls.Find("cboVariance", true).Single();
                    variance.SelectedItem = "Overcoded";
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(variance, new object[] { EventArgs.Empty });
                    Assert.Equal(new[] { "P1" }, ((DataGridView)screen.Controls["grdVisits"]).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Pat. ID"].Value));
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(start);
                // The temporary tree is removed only after the current directory has moved out of
                // it.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void VisitSummariesWithNoUserListNoOffices()
        {
            OfficeSession();
            using (var screen = new frmVisitSummaries(null, null))
            {
                // With no user, LoadOffices is expected to leave the office list empty.
                SummaryOn(screen, null).LoadOffices();
                Assert.Empty(((ListBox)screen.Controls.Find("lbxVisitMasterOffices", true).Single()).Items);
            }
        }

        [Fact]
        public void AReviewerWhoMayNotViewOthersVisitsSeesOnlyTheirOwnWithNoReviewerChosen()
        {
            OfficeSession();
            var ann = new DataAccess.Office.User.clsUsersData { UserID = "ann" };
            using (var screen = new frmVisitSummaries(null, null))
            {
                clsVisitSummary summary = SummaryOn(screen, ann);
                // No filters saved yet; ann has no permission to view other users' visits.
                summary.ClearAllFilters();
                // The filter settings are loaded after ClearAllFilters, so no saved reviewer
                // choice applies.
                summary.LoadFilterSettings(screen.Controls["pnlFilters"]);
                summary.dt_Visits = SummaryVisits();
                // The filter runs without reloading the grid. The expected rows P1 and P3 are the
                // two visits whose ReviewerID is ann.
                summary.FilterVisits(loadGrid: false);
                Assert.Equal(new[] { "P1", "P3" }, ((DataGridView)screen.Controls["grdVisits"]).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Pat. ID"].Value));
            }
        }

        [Fact]
        public void VisitSummaryStatisticsCountTheVariances()
        {
            string[] columns = { "VisitID", "Service Type", "Var", "Diff", "ProviderFee", "ProviderRVU", "UserRVU", "TP", "ProceduresTotal", "ProceduresAccurate",
                "DiagnosisTotal", "DiagnosisAccurate", "Modifier Total", "Modifier Accurate", "Points", "PossiblePoints" };
            var visits = new DataTable();
            foreach (string column in columns)
                visits.Columns.Add(column);
            // Var "0" is accurate, "2" over, "-1" under and "WC" wrong category. The fees total
            // 100 + 200 + 60 + 40 = 400.
            visits.Rows.Add("V1", "Office", "0", "$0.00", "$100.00", "1", "1", "", "2", "2", "1", "1", "0", "0", "10", "10");
            visits.Rows.Add("V2", "Office", "2", "$50.00", "$200.00", "3", "2", "*", "1", "0", "1", "1", "0", "0", "5", "10");
            visits.Rows.Add("V3", "Office", "-1", "($25.00)", "$60.00", "1", "2", "", "0", "0", "2", "1", "0", "0", "8", "10");
            visits.Rows.Add("V4", "Office", "WC", "$0.00", "$40.00", "2", "1", "", "1", "1", "0", "0", "0", "0", "0", "10");

            var panel = new Panel();
            panel.Controls.Add(new DataGridView { Name = "grdVisits", DataSource = visits });
            foreach (string name in new[] { "txtTotalVisits", "txtAccuratelyCoded", "txtUnderBilled", "txtOverBilled", "txtWrongCategory", "txtAccuratelyCodedPercent",
                "txtUnderBilledPercent", "txtOverBilledPercent", "txtWrongCategoryPercent", "txtProcedureAccuracy", "txtProcedureAccuracyPercent", "txtDiagnosisAccuracy",
                "txtDiagnosisAccuracyPercent", "txtModifierAccuracy", "txtModifierAccuracyPercent", "txtNonCompliantTP", "txtNonCompliantTPPercent", "txtTotalBilled",
                "txtUnderBilledAmount", "txtOverBilledAmount", "txtFinancialError", "txtProvRVU", "txtUserRVU", "txtTotalPoints" })
                panel.Controls.Add(new TextBox { Name = name });
            OfficeSession();
            var summary = new clsVisitSummary(clsVisitSummary.SummaryType.VisitSummary, null, new OfficeServer.efOffice("data source=localhost"));
            // Calculate reads the grid and writes into these text boxes, which SetControls finds
            // by name.
            summary.SetControls(panel.Controls);

            summary.Calculate();

            string Box(string name) => panel.Controls[name].Text;
            Assert.Equal("4", Box("txtTotalVisits"));
            Assert.Equal("1", Box("txtAccuratelyCoded"));
            // The wrong-category visit with no fee difference counts as over-billed by its higher RVU.
            Assert.Equal("2", Box("txtOverBilled"));
            Assert.Equal("1", Box("txtUnderBilled"));
            Assert.Equal("1", Box("txtWrongCategory"));
            // One accurate visit out of four gives 25 percent.
            Assert.Equal("25", Box("txtAccuratelyCodedPercent"));
            // The "N" format depends on the current culture, so the expected text is built the
            // same way instead of being written out.
            Assert.Equal(50.0.ToString("N"), Box("txtOverBilledAmount"));
            Assert.Equal(25.0.ToString("N"), Box("txtUnderBilledAmount"));
            // (50 + 25) / 400 in fees.
            Assert.Equal(18.75.ToString(), Box("txtFinancialError"));
            // Only V2 has a "*" in TP, so one visit is counted as non-compliant.
            Assert.Equal("1", Box("txtNonCompliantTP"));
            // Accurate procedures 2 + 0 + 0 + 1 = 3 out of totals 2 + 1 + 0 + 1 = 4 give 75
            // percent.
            Assert.Equal("75", Box("txtProcedureAccuracyPercent"));
            // Points 10 + 5 + 8 + 0 = 23 out of 4 × 10 possible give "23/40".
            Assert.Equal("23/40", Box("txtTotalPoints"));
        }
    
        // The office database at the EF boundary: the connection opens with no server, the server is SQL Server 2016,
        // the query of visit V-1 answers it (its other fields empty) and every other query answers no rows.
        class OfficeConnection : RealProxy
        {
            public OfficeConnection() : base(typeof(IDbConnectionInterceptor)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Suppressing Opening keeps EF from making a real connection. The State getter
                // below then reports the connection as open.
                if (call.MethodName == "Opening") ((DbConnectionInterceptionContext)call.Args[1]).SuppressExecution();
                if (call.MethodName == "StateGetting") ((DbConnectionInterceptionContext<ConnectionState>)call.Args[1]).Result = ConnectionState.Open;
                if (call.MethodName == "ServerVersionGetting") ((DbConnectionInterceptionContext<string>)call.Args[1]).Result = "13.00.1601";
                // DbInterception finds the interceptor again by Equals.
                object result = call.MethodName == "Equals" ? call.Args[0] == GetTransparentProxy() : call.MethodName == "GetHashCode" ? (object)0 : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>An empty table with the columns, of the entity's types, that the command's SELECT names.</summary>
        static DataTable SelectedColumns(Type entity, DbCommand command)
        {
            var answer = new DataTable();
            // Only the part of the command text before the first "FROM" is searched, and each "AS
            // [Name]" alias becomes a column. For example, "[Extent1].[VisitID] AS [VisitID]" adds
            // VisitID. An alias that is not a property of the entity makes GetProperty return
            // null.
            foreach (Match column in Regex.Matches(command.CommandText.Substring(0, command.CommandText.IndexOf("FROM")), @"AS \[(\w+)\]"))
            {
                Type type = entity.GetProperty(column.Groups[1].Value).PropertyType;
                // A DataTable column cannot be of a Nullable type, so int? becomes int, and so on.
                answer.Columns.Add(column.Groups[1].Value, Nullable.GetUnderlyingType(type) ?? type);
            }
            return answer;
        }

        /// <summary>Runs the action with the office connection open at the EF boundary and the interceptor answering its queries.</summary>
        static void Answering(DbCommandInterceptor answer, Action action)
        {
            var connection = (IDbConnectionInterceptor)new OfficeConnection().GetTransparentProxy();
            // Both interceptors are registered globally. They are removed in finally, even when
            // the action throws, so later tests reach no stale answers.
            DbInterception.Add(connection);
            DbInterception.Add(answer);
            try
            {
                action();
            }
            finally
            {
                DbInterception.Remove(connection);
                DbInterception.Remove(answer);
            }
        }
        class OfficeVisit : DbCommandInterceptor
        {
            public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
            {
                var answer = new DataTable();
                // Only a VisitMaster query with a parameter equal to "V-1" gets a row. Every other
                // reader query gets an empty table with no columns.
                if (command.CommandText.Contains("FROM [dbo].[VisitMaster]") && command.Parameters.Cast<DbParameter>().Any(o => "V-1".Equals(o.Value)))
                {
                    answer = SelectedColumns(typeof(OfficeServer.VisitMaster), command);
                    // The single row has VisitID "V-1", value types at their defaults, and DBNull
                    // for every other reference column.
                    answer.Rows.Add(answer.Columns.Cast<DataColumn>().Select(o => o.ColumnName == "VisitID" ? "V-1" : o.DataType.IsValueType ? Activator.CreateInstance(o.DataType) : (object)DBNull.Value).ToArray());
                }
                interceptionContext.Result = answer.CreateDataReader();
            }
        }

        /// <summary>The office's one note macro, its contents holding a CDATA end.</summary>
        class OfficeNoteMacro : DbCommandInterceptor
        {
            public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
            {
                // Every query gets one row, whatever it asks for. MacroContents holds the text
                // that contains "]]>", the other string columns hold "M-1", and value types keep
                // their defaults.
                var answer = SelectedColumns(typeof(OfficeServer.NoteMacros), command);
                answer.Rows.Add(answer.Columns.Cast<DataColumn>().Select(o => o.ColumnName == "MacroContents" ? "Check a[i]]> 0" : o.DataType == typeof(string) ? "M-1" : Activator.CreateInstance(o.DataType)).ToArray());
                interceptionContext.Result = answer.CreateDataReader();
            }
        }

        [Fact]
        public void TheNoteMacrosOfAListReadBackAsStored()
        {
            OfficeSession();
            Answering(new OfficeNoteMacro(), () =>
            {
                // The requested ID matches the "M-1" the interceptor puts in every string column
                // other than the contents.
                XDocument xml = new DataAccess.Office.NoteMacros.NoteMacros().GetNoteMacrosXML(new List<string> { "M-1" });
                Assert.Equal("Check a[i]]> 0", xml.Root.Element("row").Element("macroContents").Value);
                // The visit summaries' note macro cells write the same text the same way.
                var stored = new DataAccess.Office.NoteMacros.clsNoteMacrosData { MacroName = "Plan ]]>", MacroContents = "Check a[i]]> 0" };
                // makeXML returns a string, which is parsed to check that a name and contents
                // containing "]]>" both come back whole.
                XElement row = XElement.Parse(DataAccess.Office.VisitSummaries.clsVisitSummaries.makeXML(new List<DataAccess.Office.NoteMacros.clsNoteMacrosData> { stored })).Element("row");
                Assert.Equal(new[] { "Plan ]]>", "Check a[i]]> 0" }, new[] { row.Element("macroName").Value, row.Element("macroContents").Value });
            });
        }

        [Fact]
        public void TheEncounterDetailReportOfTheVisitSummariesGridReadsEachSelectedVisit()
        {
            // The grid's table as clsVisitSummaries fills it: the visit's ID, its Data column empty.
            var visits = new DataTable();
            foreach (string column in new[] { "Pat. ID", "Notes", "VisitMasterID", "ParentVisitID", "ChildVisitID" })
                visits.Columns.Add(column);
            // The Data cell starts as DBNull. The test checks that building the report form fills
            // it with the visit read through the interceptor.
            visits.Columns.Add("Data", typeof(clsVisitMasterData));
            visits.Rows.Add("P-1", "", "V-1", "", "");
            OfficeSession();
            Answering(new OfficeVisit(), () =>
            {
                using (var form = new Form())
                using (var grid = new DataGridView { DataSource = visits })
                {
                    form.Controls.Add(grid);
                    // Showing the form creates the grid, so its rows exist from the data source
                    // before row 0 is selected.
                    form.Show();
                    grid.Rows[0].Selected = true;
                    // Constructing the form over the grid is enough to read each selected visit.
                    // The form is disposed at once.
                    new frmReportOptionsMin(grid, "Encounter Detail Report", null).Dispose();
                }
            });
            Assert.Equal("V-1", ((clsVisitMasterData)visits.Rows[0]["Data"]).VisitID);
        }

        [Fact]
        public void TheReportSidebarOfVisitSummariesWritesTheAuditSummaryOfTheListedVisits()
        {
            // The office query's own table (87 typed columns, "Risks" a byte[] that Mono's grid makes no column for), filled as its fill leaves a row.
            var visits = (DataTable)typeof(DataAccess.Office.VisitSummaries.clsVisitSummaries).GetMethod("GetVisitSummariesSchema", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(FormatterServices.GetUninitializedObject(typeof(DataAccess.Office.VisitSummaries.clsVisitSummaries)), null);
            void Visit(string patient, string provider, string var, string diff, string fee, int points) {
                DataRow row = visits.NewRow();
                foreach (DataColumn column in visits.Columns)
                    row[column] = column.DataType == typeof(string) ? "" : column.DataType == typeof(int) ? 0 : column.DataType == typeof(DateTime) ? (object)new DateTime(2026, 3, 2) : DBNull.Value;
                // ProviderID drops the first three characters of the provider, so "Dr A" gives
                // "A". VisitID is the row count plus one, giving 1, 2 and 3.
                foreach (var value in new (string, object)[] { ("Pat. ID", patient), ("PatientID", patient), ("Provider", provider), ("ProviderID", provider.Substring(3)), ("Var", var), ("Diff", diff),
                    ("ProviderFee", fee), ("OfficeID", "O1"), ("Service Type", "Office Visit"), ("ProviderRVU", "1"), ("UserRVU", "1"), ("Points", points), ("PossiblePoints", 10),
                    ("VisitMasterID", patient), ("VisitID", visits.Rows.Count + 1), ("Diagnosis", XDocument.Parse("<table/>")), ("Procedures", XDocument.Parse("<table/>")) })
                    row[value.Item1] = value.Item2;
                visits.Rows.Add(row);
            }
            Visit("P-1", "Dr A", "0", "0.00", "$100.00", 10);
            Visit("P-2", "Dr B", "1", "40.00", "$200.00", 6);
            Visit("P-3", "Dr B", "-1", "-20.00", "$100.00", 8);
            OfficeSession();
            var user = new DataAccess.Office.User.clsUsersData { UserID = "ann", FirstName = "Ann", LastName = "Lee" };

            using (var screen = new frmVisitSummaries(user, null))
            {
                // screen.Show runs under StartTests.WhileShown, with a callback that closes the
                // frmError it is given.
                StartTests.WhileShown<Dialog.frmError>(screen.Show, error => error.Close());
                // As the screen's load shows the office query's table.
                var summary = MibemexVariables.GetData<clsVisitSummary>("VisitSummaryXML");
                summary.dt_Visits = visits;
                // The columns are sorted before filtering, and the grid is loaded from the
                // filtered rows.
                summary.SortDataTableColumns(visits);
                summary.FilterVisits(loadGrid: true);
                var reports = (ListBox)screen.Controls.Find("lbxReportType", true).Single();
                // The report list holds only "Audit Summary", so that is the report the Create
                // Report button builds.
                reports.DataSource = new List<DataAccess.Provided.Reports.clsReportsData> { new DataAccess.Provided.Reports.clsReportsData { Name = "Audit Summary" } };
                ((CheckBox)screen.Controls.Find("cbxByProvider", true).Single()).Checked = true;
                string xml = null;
                // Clicking Create Report opens the options form. The XML it was given is read from
                // its private passedXML field before it is closed.
                StartTests.WhileShown<frmReportOptionsMin>(((Button)screen.Controls.Find("bttnCreateReport", true).Single()).PerformClick, options =>
                {
                    xml = (string)typeof(frmReportOptionsMin).GetField("passedXML", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(options);
                    options.Close();
                });

                // The captured XML is rendered the same way the options form would render it, with
                // the same user.
                byte[] docx = frmReportOptionsMin.generateReport(xml, "Audit Summary", user);
                using (var document = WordprocessingDocument.Open(new MemoryStream(docx), false))
                {
                    string text = document.MainDocumentPart.Document.InnerText;
                    // The visits by provider, and their totals: 3 visits, 1 accurate, 1 under-billed by $20 and 1 over-billed by $40 of $400.
                    Assert.Contains("Dr AP-1", text);
                    Assert.Contains("Dr BP-2", text);
                    Assert.Contains("P-3", text);
                    // One of three visits is 33.33 percent, and the totals end with the $400 in
                    // fees and the $20 and $40 differences.
                    Assert.Contains("3133.33%133.33%133.33%00%15%$400.00$20.00$40.00", text);
                }
            }
        }
}
}
