/*
 * Builds an XML model of a visit's physical exam and keeps it in step with the WinForms controls
 * that show it. The constructor loads three lookup tables into MibemexVariables. PopulateExams
 * then creates one tab page per exam type and, in xdoc_Exam, one Exam node per page with ExamArea
 * children. Clicking an element, or pressing Space on it, runs SelectItem: it toggles the row
 * between maroon bold and black regular and adds or removes the matching ExamItem node or sets the
 * exam's Clarifier. That maroon colour is the shared selection state, and ResetExams, Reset, Load
 * and Save all rely on it. CalculateExam passes the live document to the shared calculator.
 */
using System;
using System.Windows.Forms;
using Mibemex.DataAccess.Provided.ExamSystemAreas;
using Mibemex.DataAccess.Provided.ExamElements;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using System.Threading;


namespace Mibemex.Business.Exam
{
    /// <summary>
    /// Raises Click with TypeID 2, an element ID and an exam type ID in three cases: when a
    /// highlighted row is clicked, when Space is pressed on it, and when RemoveElements takes an
    /// area's rows away.
    /// </summary>
    public class clsExamXML : Mibemex.UIControls.iBraleNiaEventHook
    {
        #region Define Variables
        /// <summary>
        /// Element and attribute names for xdoc_Exam. The root and each per-type child are both
        /// named Exam, so lookups always go through Element(m_strExam).Elements(m_strExam).
        /// </summary>
        private string m_strExam = "Exam";
        private string m_strID = "ID";
        private string m_Current = "Current";
        private string m_strHighest = "Highest";
        private string m_strLevel = "Level";
        private string m_strClarifier = "Clarifier";
        private string m_strValue = "Value";
        private string m_strExamItem = "ExamItem";
        private string m_strExamArea = "ExamArea";
        private string m_strUsed = "Used";
        private string m_strCategory = "Category";
        private string m_strTotalCount = "TotalCount";
        private string m_strShaded = "Shaded";

        /// <summary>
        /// Shape: root Exam(Current, Highest) holds Exam(ID, Level, Value, Clarifier) per page,
        /// which holds ExamArea(ID, TotalCount, Shaded, Used, subs) per area, which holds
        /// ExamItem(ID, Category, subs) per selected element.
        /// </summary>
        private XDocument xdoc_Exam;
        /// <summary>
        /// Used only by LoadTables to wait on the loader threads.
        /// </summary>
        private ThreadWaiter tw_Waiter;
        /// <summary>
        /// Maps a control name to its control. It holds the form controls registered by SetControls
        /// plus "Container", "Areas" and "Elements" followed by an ExamTypeID for each page.
        /// Hashtable.Add throws on a duplicate key, so PopulateExams can build the pages only once
        /// per instance.
        /// </summary>
        private Hashtable ht_Controls;
        /// <summary>
        /// Maps ExamTypeID (a boxed int) to its TabPage. Lookups such as ht_Pages[15] must use an
        /// int key, not a string.
        /// </summary>
        private Hashtable ht_Pages;
        private Mibemex.DataAccess.Office.OfficeDatabase cls_OfficeDatabase;
        /// <summary>
        /// Stops SetDefaultExam from moving the selected tab again. SetDefaultExam and Load set it
        /// to true; the constructor and Reset set it to false.
        /// </summary>
        public bool bool_IsExamsLoaded = false;
        /// <summary>
        /// Tag of the tab that was selected when ShowExams last ran, so ShowExams can select it
        /// again after rebuilding the tabs.
        /// </summary>
        private int int_LastSelectedExam = 0;
        #endregion

        #region For Debugging
        /// <summary>
        /// Incremented in the constructor and decremented in the finalizer, so it counts instances
        /// that have not yet been collected; instanceNum records the count at creation.
        /// </summary>
        private static int numInstances;
        private int instanceNum;
        #endregion

        #region Constructor
        /// <summary>
        /// The order matters: the document must exist before CreateExamXML adds its root, and the
        /// tables must be loaded before PopulateExams or any other query reads them.
        /// </summary>
        public clsExamXML()
        {
            
            numInstances++;
            instanceNum = numInstances;

            xdoc_Exam = new XDocument();
            tw_Waiter = new ThreadWaiter(500);

            CreateExamXML();

            ht_Controls = new Hashtable();
            ht_Pages = new Hashtable();
            

            cls_OfficeDatabase = new Mibemex.DataAccess.Office.OfficeDatabase();
            // Waits on three loader threads, one per lookup table. Later code reads "ExamTypes",
            // "ExamSystemAreas" and "ExamElements" from MibemexVariables and assumes they are
            // present.
            LoadTables();

            // The calculator is shared through MibemexVariables, so an existing one is kept
            // rather than replaced.
            if (MibemexVariables.DataExists("Calculator") == false)
            {
                MibemexVariables.SetData("Calculator", new Mibemex.Business.Calculator.clsMibemexCalculator());
            }

            bool_IsExamsLoaded = false;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Runs only when the garbage collector finalizes the object, not when the form closes.
        /// </summary>
        ~clsExamXML()
        {
            numInstances--;
        }

        public void cleanUp()
        {
        }
        #endregion
        #region Create/Set ExamXML
        /// <summary>
        /// Creates the single root that every lookup starts from; Current stays empty until
        /// CurrentExamID is set.
        /// </summary>
        private void CreateExamXML()
        {
            xdoc_Exam.Add(new XElement(m_strExam,
                new XAttribute(m_Current, ""),
                new XAttribute(m_strHighest, "")));
        }

        /// <summary>
        /// Walks the control tree depth first and registers every named control under its Name;
        /// when two controls share a name, the first one found wins. It descends into children even
        /// when the parent has no name.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            DateTime dt_Start = DateTime.Now;

            foreach (Control c in _Controls)
            {
                if (c.Name.Length > 0)
                {
                    if (ht_Controls.Contains(c.Name) == false)
                        ht_Controls.Add(c.Name, c);
                }

                if (c.HasChildren == true)
                    SetControls(c.Controls);
            }
        }

        /// <summary>
        /// Stored as a string in the root's Current attribute, and empty until it is set.
        /// ExamLevel, ExamValue and Save read it.
        /// </summary>
        public string CurrentExamID
        {
            get
            {
                return xdoc_Exam.Element(m_strExam).Attribute(m_Current).Value;
            }

            set
            {
                xdoc_Exam.Element(m_strExam).Attribute(m_Current).Value = value;
            }
        }

        /// <summary>
        /// Returns "" when there is no current exam. Otherwise it goes through GetExamLevel, whose
        /// First() throws when the current ID has no Exam child.
        /// </summary>
        public string ExamLevel
        {
            get
            {
                string str_ExamID = xdoc_Exam.Element(m_strExam).Attribute(m_Current).Value;

                if (str_ExamID != "")
                    return GetExamLevel(DataConversion.ToInteger(str_ExamID)).ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// Returns "" when there is no current exam, otherwise the Value attribute of the matching
        /// Exam child; Save writes this into its table.
        /// </summary>
        public string ExamValue
        {
            get
            {
                string str_ExamID = xdoc_Exam.Element(m_strExam).Attribute(m_Current).Value;

                if (str_ExamID != "")
                    return GetExamValue(DataConversion.ToInteger(str_ExamID));
                else
                    return "";
            }
        }
        #endregion


        #region Add/Update ExamXML

        // EXAM PAGES
        private void AddExam(int _ExamID)
        {
            // Level, Value and Clarifier start empty; this class only initialises them. There is
            // no duplicate check, so adding the same ID twice leaves two nodes, and FindExam
            // returns the first.
            XElement xe_Exam = new XElement(m_strExam,
                            new XAttribute(m_strID, _ExamID.ToString()),
                            new XAttribute(m_strLevel, ""),
                            new XAttribute(m_strValue, ""),
                            new XAttribute(m_strClarifier, ""));

            xdoc_Exam.Element(m_strExam).Add(xe_Exam);
        }

        /// <summary>
        /// SelectItem and ResetExams write "Limited", "Extended", "Complete" or "" here.
        /// </summary>
        private void SetExamClarifier(int _ExamID, string _Clarifier)
        {
            FindExam(_ExamID).Attribute(m_strClarifier).Value = _Clarifier;
        }

        /// <summary>
        /// Matches IDs as strings. First() throws InvalidOperationException when no Exam child has
        /// the ID, so every exam ID passed to the Add and Remove methods must already have been
        /// added by PopulateExams.
        /// </summary>
        private XElement FindExam(int _ExamID)
        {
            return xdoc_Exam.Element(m_strExam).Elements(m_strExam)
            .Where(e => e.Attribute(m_strID).Value == _ExamID.ToString()).First();
        }

        /// <summary>
        /// Throws through FindExam when the exam is absent.
        /// </summary>
        private void RemoveExam(int _ExamID)
        {
            FindExam(_ExamID).Remove();
        }

        private void LoadTables()
        {
            // Like the history tables, these load once per session and are shared by later
            // instances.
            if (MibemexVariables.DataExists("ExamTypes") && MibemexVariables.DataExists("ExamSystemAreas") && MibemexVariables.DataExists("ExamElements"))
            {
                return;
            }
            // Each thread stores its table under its own key, so the three loads are independent
            // and the order in which they finish does not matter.
            Thread[] t = {new Thread(RunLoadExamTypes),
            new Thread(RunLoadExamSystemAreas),
            new Thread(RunLoadExamElements)};

            tw_Waiter.AddThreads(t, 3);
            tw_Waiter.Wait();
        }

        /// <summary>
        /// Each Run method stores its collection; later queries cast these to IEnumerable of
        /// clsExamTypesData, clsExamSystemAreasData and clsExamElementsData.
        /// </summary>
        private void RunLoadExamTypes()
        {
            Mibemex.DataAccess.Provided.ExamTypes.ExamTypes cls_ExamTypes = new Mibemex.DataAccess.Provided.ExamTypes.ExamTypes();
            MibemexVariables.SetData("ExamTypes", cls_ExamTypes.GetExamTypes());
        }

        private void RunLoadExamSystemAreas()
        {
            Mibemex.DataAccess.Provided.ExamSystemAreas.ExamSystemAreas cls_ExamSystemAreas = new Mibemex.DataAccess.Provided.ExamSystemAreas.ExamSystemAreas();
            MibemexVariables.SetData("ExamSystemAreas", cls_ExamSystemAreas.GetExamSystemAreas());
        }

        private void RunLoadExamElements()
        {
            DataAccess.Provided.ExamElements.ExamElements cls_ExamElements = new Mibemex.DataAccess.Provided.ExamElements.ExamElements();
            MibemexVariables.SetData("ExamElements", cls_ExamElements.GetExamElements());
        }

        /// <summary>
        /// Builds the pages in SortOrder. Each page's Tag is its ExamTypeID. Needs
        /// "VisitMasterData" in MibemexVariables.
        /// </summary>
        public void PopulateExams(TabControl _ExamTab)
        {
            // Invoke runs the clear on the thread that owns the TabControl's handle, so the handle
            // must already exist.
            _ExamTab.Invoke(new MethodInvoker(() => { _ExamTab.TabPages.Clear(); }));

            // Pages are ordered by SortOrder here, but ShowExams later orders them by ExamTypeID.
            foreach (clsExamTypesData cetd_ExamType in MibemexVariables.GetData<IEnumerable<clsExamTypesData>>("ExamTypes").OrderBy(o => o.SortOrder))
            {
                TabPage tp_Exam = new TabPage(cetd_ExamType.ExamType);
                tp_Exam.Tag = cetd_ExamType.ExamTypeID;



                // The Tag is compared as a string; type 6 shows this fixed caption instead of its
                // ExamType text.
                if (tp_Exam.Tag.ToString() == "6")
                    tp_Exam.Text = "Hemato./Lymph./Immun. Exam (97)";


                // When the visit's ServiceTypeID is not 28003860, every type except 15 gets a
                // page; when it is 28003860, only type 15 does.
                if (MibemexVariables
                     .GetData<DataAccess.Office.VisitMaster.clsVisitMasterData>("VisitMasterData").ServiceTypeID != 28003860)
                {
                    if (DataConversion.ToInteger(tp_Exam.Tag) != 15)
                    {
                        // AddExam must run before PopulateSystemAreas, because AddExamArea finds
                        // its parent through FindExam, which throws when the Exam node is missing.
                        AddExam(cetd_ExamType.ExamTypeID);
                        PopulateSystemAreas(tp_Exam);
                        _ExamTab.TabPages.Add(tp_Exam);
                        ht_Pages.Add(cetd_ExamType.ExamTypeID, tp_Exam);
                    }
                }
                else
                {
                    if (DataConversion.ToInteger(tp_Exam.Tag) == 15)
                    {
                        AddExam(cetd_ExamType.ExamTypeID);
                        PopulateSystemAreas(tp_Exam);
                        _ExamTab.TabPages.Add(tp_Exam);
                        ht_Pages.Add(cetd_ExamType.ExamTypeID, tp_Exam);
                    }
                }
            }
        }

        // EXAM HELP TEXT
        public void GetExamHelpText(string _ExamType)
        {
            // Takes the first exam type whose name matches exactly. When no type matches or its
            // help text is null, the RichTextBox stored under "HelpText" keeps its old text.
            string str_HelpText = MibemexVariables.GetData<IEnumerable<clsExamTypesData>>("ExamTypes")
                .Where(ex => ex.ExamType == _ExamType)
                .Select(ex => ex.HelpText).FirstOrDefault();

            if (str_HelpText != null)
                MibemexVariables.GetData<RichTextBox>("HelpText").Text = str_HelpText;
        }

        // SYSTEM AREA HELP TEXT
        public void GetSystemAreaHelpText(string _SystemArea)
        {
            // Same lookup as GetExamHelpText, but matched against SystemArea names.
            string str_HelpText = MibemexVariables.GetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas")
                .Where(sa => sa.SystemArea == _SystemArea)
                .Select(sa => sa.HelpText).FirstOrDefault();

            if (str_HelpText != null)
                MibemexVariables.GetData<RichTextBox>("HelpText").Text = str_HelpText;
        }

        /// <summary>
        /// Needs a TabControl registered as "tabcExam" through SetControls. CurrentExamID is set
        /// before the tab search, so when First() finds no tab with that Tag and throws, the
        /// current ID has already changed.
        /// </summary>
        public void SetCurrentExam(int _ExamID)
        {
            TabControl tb_Exam = (TabControl)ht_Controls["tabcExam"];
            CurrentExamID = _ExamID.ToString();
            tb_Exam.SelectedTab = tb_Exam.TabPages.Cast<TabPage>().Where(t => t.Tag.ToString() == _ExamID.ToString()).First();
        }

        /// <summary>
        /// The default counts 1-based tab positions, not exam type IDs.
        /// </summary>
        public void SetDefaultExam(TabControl _ExamTab)
        {
            if (bool_IsExamsLoaded == false)
            {
                int int_DefaultExamTypeID;
                // A value of -1 in MibemexVariables, or a missing entry, falls back to the
                // registry; int.Parse throws when the registry string is not numeric.
                if (MibemexVariables.DataExists("DefaultExamTypeID")
                    && MibemexVariables.GetData<int>("DefaultExamTypeID") != -1)
                {
                    int_DefaultExamTypeID = MibemexVariables.GetData<int>("DefaultExamTypeID");
                }
                else
                {
                    int_DefaultExamTypeID = int.Parse(cls_OfficeDatabase.GetDefaultExamTypeFromRegistry());
                }

                // Converts to a 0-based index; for example, 3 becomes index 2, the third tab, and
                // 0 or a negative value becomes index 0. An index past the last tab leaves the
                // selection unchanged.
                int_DefaultExamTypeID = int_DefaultExamTypeID > 0 ? int_DefaultExamTypeID - 1 : 0;

                if (int_DefaultExamTypeID < _ExamTab.TabPages.Count)
                    _ExamTab.SelectedTab = _ExamTab.TabPages[int_DefaultExamTypeID];
                
                bool_IsExamsLoaded = true;
            }

            // Recalculates on every call, even after the default is already applied. Any failure
            // is swallowed, for example when no tab is selected.
            try
            {
                CalculateExam(DataConversion.ToInteger(_ExamTab.SelectedTab.Tag));
            }
            catch { }

        }

        /// <summary>
        /// Swaps one system area for another in the "Areas1" and "Areas5" boxes (exam types 1 and
        /// 5), keeping its list position. A male patient gets area 10 in place of 11, a female
        /// patient gets 11 in place of 10.
        /// </summary>
        public void ResetExamsForGender()
        {
            try
            {
                // Male means the lower-cased Gender contains no "f". For example, "Male" and ""
                // count as male and "Female" does not; a null Gender throws and is swallowed.
                bool bool_IsMale = MibemexVariables.GetData<Mibemex.DataAccess.Office.Patient.clsPatientData>("PatientData").Gender.ToLower().Contains("f") == false;

                DeprecatedExamCheckedListBox clbx_MSKSystemArea = (DeprecatedExamCheckedListBox)ht_Controls["Areas1"];
                DeprecatedExamCheckedListBox clbx_GMSMSKSystemArea = (DeprecatedExamCheckedListBox)ht_Controls["Areas5"];

                //MSK/GMS exam sys area rem/add
                if (bool_IsMale)
                {
                    // If area 11 is no longer in the list, for example because this branch already
                    // ran, First() throws and the catch makes the whole call do nothing. That
                    // makes a repeat call for the same gender harmless.
                    clsExamSystemAreasData esad_Head_Neck = clbx_MSKSystemArea.Items.Cast<clsExamSystemAreasData>().Where(o => o.SystemAreaID == 11).First();
                    clsExamSystemAreasData esad_Head_Neck1 = clbx_GMSMSKSystemArea.Items.Cast<clsExamSystemAreasData>().Where(o => o.SystemAreaID == 11).First();

                    int int_MSKHeadNeckIndex = clbx_MSKSystemArea.Items.IndexOf(esad_Head_Neck);
                    int int_GMSMSKHeadNeckIndex = clbx_GMSMSKSystemArea.Items.IndexOf(esad_Head_Neck1);

                    // Unchecking raises ItemCheck, which calls RemoveElements for the area and
                    // clears its rows and ExamItem nodes before the area leaves the list.
                    if (clbx_MSKSystemArea.GetItemChecked(int_MSKHeadNeckIndex))
                        clbx_MSKSystemArea.SetItemChecked(int_MSKHeadNeckIndex, false);

                    if (clbx_GMSMSKSystemArea.GetItemChecked(int_GMSMSKHeadNeckIndex))
                        clbx_GMSMSKSystemArea.SetItemChecked(int_GMSMSKHeadNeckIndex, false);

                    // The ExamArea nodes are removed and later re-added for the swapped-in area,
                    // because AddExamArea does no duplicate check.
                    FindExamArea(1, 11).Remove();
                    FindExamArea(5, 11).Remove();

                    clbx_MSKSystemArea.Items.Remove(esad_Head_Neck);
                    clbx_GMSMSKSystemArea.Items.Remove(esad_Head_Neck1);

                    clsExamSystemAreasData esad_Genitourinary = MibemexVariables.GetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas")
                    .Where(p => p.SystemAreaID == 10).First();

                    IEnumerable<clsExamElementsData> eed_Elements1 = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 1 && o.SystemAreaID == 10 && o.Shaded);
                    int int_Used = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 1 && o.SystemAreaID == 10).Count();

                    clsExamSystemAreasData esad_Genitourinary1 = MibemexVariables.GetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas")
                        .Where(p => p.SystemAreaID == 10).First();

                    IEnumerable<clsExamElementsData> eed_Elements2 = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 5 && o.SystemAreaID == 10 && o.Shaded);
                    int int_Used2 = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 5 && o.SystemAreaID == 10).Count();

                    // Without a subs argument, AddExamArea writes "areaID:count", for example
                    // "10:7", instead of the per-subsystem list that PopulateSystemAreas builds.
                    AddExamArea(1, 10, int_Used, eed_Elements1.Any(), true);
                    AddExamArea(5, 10, int_Used2, eed_Elements2.Any(), true);

                    // The same table object is inserted into both boxes at the position the
                    // removed area had.
                    clbx_MSKSystemArea.Items.Insert(int_MSKHeadNeckIndex, esad_Genitourinary);
                    clbx_GMSMSKSystemArea.Items.Insert(int_GMSMSKHeadNeckIndex, esad_Genitourinary1);
                }

                //Female MSK/GMS exam elements
                else
                {
                    // Mirror of the male branch with areas 10 and 11 exchanged.
                    clsExamSystemAreasData esad_Genitourinary = clbx_MSKSystemArea.Items.Cast<clsExamSystemAreasData>().Where(o => o.SystemAreaID == 10).First();
                    clsExamSystemAreasData esad_Genitourinary1 = clbx_GMSMSKSystemArea.Items.Cast<clsExamSystemAreasData>().Where(o => o.SystemAreaID == 10).First();

                    int int_MSKGent = clbx_MSKSystemArea.Items.IndexOf(esad_Genitourinary);
                    int int_GMSMSKGent = clbx_GMSMSKSystemArea.Items.IndexOf(esad_Genitourinary1);

                    if (clbx_MSKSystemArea.GetItemChecked(int_MSKGent))
                        clbx_MSKSystemArea.SetItemChecked(int_MSKGent, false);

                    if (clbx_GMSMSKSystemArea.GetItemChecked(int_GMSMSKGent))
                        clbx_GMSMSKSystemArea.SetItemChecked(int_GMSMSKGent, false);

                    FindExamArea(1, 10).Remove();
                    FindExamArea(5, 10).Remove();

                    clbx_MSKSystemArea.Items.Remove(esad_Genitourinary);
                    clbx_GMSMSKSystemArea.Items.Remove(esad_Genitourinary1);

                    clsExamSystemAreasData esad_Head_Neck = MibemexVariables.GetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas")
                    .Where(p => p.SystemAreaID == 11).First();

                    IEnumerable<clsExamElementsData> eed_Elements1 = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 1 && o.SystemAreaID == 11 && o.Shaded);
                    int int_Used = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 1 && o.SystemAreaID == 11).Count();

                    clsExamSystemAreasData esad_Head_Neck1 = MibemexVariables.GetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas")
                        .Where(p => p.SystemAreaID == 11).First();

                    IEnumerable<clsExamElementsData> eed_Elements2 = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 5 && o.SystemAreaID == 11 && o.Shaded);

                    int int_Used2 = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == 5 && o.SystemAreaID == 11).Count();

                    AddExamArea(1, 11, int_Used, eed_Elements1.Any(), true);
                    AddExamArea(5, 11, int_Used2, eed_Elements2.Any(), true);

                    clbx_MSKSystemArea.Items.Insert(int_MSKGent, esad_Head_Neck);
                    clbx_GMSMSKSystemArea.Items.Insert(int_GMSMSKGent, esad_Head_Neck1);
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the visible tabs from ht_Pages without recreating any page, then selects the
        /// tab that was selected before.
        /// </summary>
        public void ShowExams(TabControl _Exam)
        {
            try
            {
                int_LastSelectedExam = DataConversion.ToInteger(_Exam.SelectedTab.Tag);
            }
            catch { }

            // For service type 28003860, only page 15 is shown.
            if (MibemexVariables
                 .GetData<DataAccess.Office.VisitMaster.clsVisitMasterData>("VisitMasterData").ServiceTypeID == 28003860)
            {
                _Exam.TabPages.Clear();
                _Exam.TabPages.Add((TabPage)ht_Pages[15]);
                return;
            }

            _Exam.TabPages.Clear();

            // Every page except 15 is added back, ordered by ExamTypeID.
            foreach (TabPage tp_Exam in ht_Pages.Values.Cast<TabPage>().OrderBy(o => DataConversion.ToInteger(o.Tag)))
            {
                if (DataConversion.ToInteger(tp_Exam.Tag) != 15)
                    _Exam.TabPages.Add(tp_Exam);
            }

            if (ht_Pages[15] != null)
                _Exam.TabPages.Remove((TabPage)ht_Pages[15]);

            try
            {
                // Tag holds a boxed int ExamTypeID, so Equals with an int matches. If no tab
                // matches, the TabControl keeps its own selection.
                _Exam.SelectedTab = _Exam.TabPages.Cast<TabPage>().Where(o => o.Tag.Equals(int_LastSelectedExam)).First();
            }
            catch { }
        }

        /// <summary>
        /// Clears every selection without going through SelectItem: rows first, then area checks.
        /// </summary>
        public void ResetExams()
        {
            // Every registered control whose name contains "Elements" is cast to ListView, so no
            // form control registered by SetControls may have such a name unless it is a ListView.
            foreach (string str_Key in ht_Controls.Keys.Cast<string>().Where(o => o.Contains("Elements")))
            {
                ListView lstv = (ListView)ht_Controls[str_Key];
                lstv.TabIndex = 1;
                lstv.TabStop = true;

                foreach (ListViewItem lvi in lstv.Items)
                {
                    if (lvi.ForeColor == Color.Maroon)
                    {
                        lvi.ForeColor = Color.Black;
                        lvi.Font = new Font(lvi.Font, FontStyle.Regular);

                        clsExamElementsData eed_Element = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements").Where(o => o.ExamElementID == DataConversion.ToInteger(lvi.Tag)).First();

                        // Clarifier rows have no ExamItem node, so only the page's Clarifier is
                        // cleared; the exam ID comes from the key, so "Elements3" gives 3.
                        if (lvi.Text.Contains("There was a") == false)
                            RemoveExamItem(eed_Element.ExamTypeID, eed_Element.SystemAreaID, eed_Element.ExamElementID);
                        else
                            SetExamClarifier(DataConversion.ToInteger(str_Key.Replace("Elements", "")), "");
                    }
                }
            }

            foreach (string str_Key in ht_Controls.Keys.Cast<string>().Where(o => o.Contains("Areas")))
            {
                DeprecatedExamCheckedListBox clbx = (DeprecatedExamCheckedListBox)ht_Controls[str_Key];
                clbx.TabIndex = 2;
                clbx.TabStop = true;

                // The indices are copied with ToList because each uncheck changes CheckedIndices.
                // Each uncheck also raises ItemCheck, which removes that area's rows through
                // RemoveElements.
                foreach (int int_Index in clbx.CheckedIndices.Cast<int>().ToList())
                    clbx.SetItemChecked(int_Index, false);
            }
        }
        #endregion


        #region List Controls Events

        /// <summary>
        /// Invoked by the key, mouse and RemoveElements handlers; they check for null first, so it
        /// may have no subscribers.
        /// </summary>
        public event Mibemex.UIControls.clsDelegates.elemClicked Click;

        /// <summary>
        /// Fills an exam page. SystemAreaKey is split on ';': "1;2;3" gives three areas, a checked
        /// list box and an empty list view, while "4" gives a list view that is filled at once. The
        /// list view and box sit in a Panel inside the TabPage, so the handlers reach the page
        /// through Parent.Parent.
        /// </summary>
        private void PopulateSystemAreas(TabPage _ExamPage)
        {
            Panel tc = new Panel();
            tc.Dock = DockStyle.Fill;

            _ExamPage.Controls.Add(tc);

            // Get this Exam Type
            IEnumerable<clsExamTypesData> qry_ExamType = MibemexVariables.GetData<IEnumerable<clsExamTypesData>>("ExamTypes").Where(p => p.ExamTypeID == DataConversion.ToInteger(_ExamPage.Tag));

            // Get Systems Areas for Exam Type (Split the List, if Needed)
            string[] str_SystemAreas = qry_ExamType.Select(p => p.SystemAreaKey).First().Split(';');

            // System Area List Box and Events
            if (str_SystemAreas.Length > 1)
            {
                // Checking an area fills the list view through clbx_SystemArea_ItemCheck, and
                // unchecking empties that area's rows.
                DeprecatedExamCheckedListBox clbx_SystemArea = new DeprecatedExamCheckedListBox();
                clbx_SystemArea.Dock = DockStyle.Left;
                clbx_SystemArea.ItemCheck += new ItemCheckEventHandler(clbx_SystemArea_ItemCheck);
                clbx_SystemArea.CheckOnClick = true;
                clbx_SystemArea.DisplayMember = "SystemArea";
                clbx_SystemArea.ValueMember = "SystemAreaID";
                clbx_SystemArea.Size = new Size(250, 514);
                clbx_SystemArea.TabIndex = 2;
                clbx_SystemArea.TabStop = true;

                clbx_SystemArea.MouseMove += new MouseEventHandler(clbx_SystemArea_MouseMove);
                clbx_SystemArea.MouseLeave += new EventHandler(clbx_SystemArea_MouseLeave);


                // Exam Elements List View and Events
                ListView lv_ExamElements = new ListView();
                lv_ExamElements.View = View.Details;
                lv_ExamElements.Columns.Add("");
                lv_ExamElements.Columns[0].Width = -2;
                lv_ExamElements.HeaderStyle = ColumnHeaderStyle.None;
                lv_ExamElements.MultiSelect = false;
                lv_ExamElements.Activation = ItemActivation.OneClick;
                lv_ExamElements.Dock = DockStyle.Fill;
                lv_ExamElements.TabIndex = 3;
                lv_ExamElements.TabStop = true;

                
                lv_ExamElements.MouseClick += new MouseEventHandler(lstv_ExamElements_MouseClick);
                lv_ExamElements.KeyUp += new KeyEventHandler(lstv_ExamElements_KeyUp);

                
                lv_ExamElements.ItemMouseHover += new ListViewItemMouseHoverEventHandler(lstv_ExamElements_ItemMouseHover);
                lv_ExamElements.MouseLeave += new EventHandler(lstv_ExamElements_MouseLeave);

                // The Fill-docked list view is added before the Left-docked box, so the box takes
                // its width and the list view takes what remains.
                tc.Controls.Add(lv_ExamElements);
                tc.Controls.Add(clbx_SystemArea);

                // Later methods find a page's controls only through these keys, built from the
                // ExamTypeID Tag.
                ht_Controls.Add("Container" + _ExamPage.Tag.ToString(), tc);

                ht_Controls.Add("Areas" + _ExamPage.Tag.ToString(), clbx_SystemArea);
                ht_Controls.Add("Elements" + _ExamPage.Tag.ToString(), lv_ExamElements);


                // Every area gets an ExamArea node with Used set to true, even when it is kept out
                // of the box.
                foreach (string _SystemArea in str_SystemAreas)
                {
                    // Get System Area
                    clsExamSystemAreasData qry_Item = MibemexVariables.GetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas").Where(p => p.SystemAreaID == DataConversion.ToInteger(_SystemArea)).First();
                    IEnumerable<clsExamElementsData> qry_SystemArea = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == DataConversion.ToInteger(_ExamPage.Tag) && o.SystemAreaID == DataConversion.ToInteger(_SystemArea) && o.Shaded);
                    int int_Used = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == DataConversion.ToInteger(_ExamPage.Tag) && o.SystemAreaID == qry_Item.SystemAreaID).Count();

                    // now for the subsystems stuff
                    IEnumerable<clsExamElementsData> qry_Items2 =
                       MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == DataConversion.ToInteger(_ExamPage.Tag) && o.SystemAreaID == qry_Item.SystemAreaID);

                    // Counts elements per subsystem, for example three with subsystem 17 and two
                    // with 18 give "17:3,18:2".
                    string tmp = string.Join(",",
                    qry_Items2.GroupBy(o => o.subsystemID)
                        .Select(thegroup => thegroup.Key.ToString() + ":" + thegroup.Count().ToString()).ToArray());

                    // Exception for GMS and Musculo - remove Head & Neck or Upper/Lower/PSR
                    if (_ExamPage.Text == "Musculoskeletal Exam (97)" || _ExamPage.Text == "General Multi System Exam (97)")
                    {
                        // On these two pages, areas 17 to 22 stay out of the box until area 13 is
                        // checked; clbx_SystemArea_ItemCheck inserts them then.
                        if (qry_Item.SystemAreaID >= 17 && qry_Item.SystemAreaID <= 22)
                        {
                            //Do not add this
                        }
                        else
                        {
                            clbx_SystemArea.Items.Add(qry_Item);
                        }
                    }
                    else
                    {
                        clbx_SystemArea.Items.Add(qry_Item);
                    }

                    // Shaded is true when any of the area's elements is shaded; TotalCount is the
                    // number of elements of this type in the area.
                    AddExamArea(DataConversion.ToInteger(_ExamPage.Tag), qry_Item.SystemAreaID, int_Used, (qry_SystemArea.Any()) ? true : false, true, tmp);
                }
            }
            // Not many Exams
            else
            {
                // Exam Elements List View and Events
                ListView lv_ExamElements = new ListView();
                lv_ExamElements.View = View.Details;
                lv_ExamElements.Columns.Add("");
                lv_ExamElements.Columns[0].Width = -2;
                lv_ExamElements.HeaderStyle = ColumnHeaderStyle.None;
                lv_ExamElements.MultiSelect = false;
                lv_ExamElements.Activation = ItemActivation.OneClick;
                lv_ExamElements.Dock = DockStyle.Fill;
                lv_ExamElements.TabIndex = 3;
                lv_ExamElements.TabStop = true;
                lv_ExamElements.MouseClick += new MouseEventHandler(lstv_ExamElements_MouseClick);
                lv_ExamElements.KeyUp += new KeyEventHandler(lstv_ExamElements_KeyUp);
                lv_ExamElements.ItemMouseHover += new ListViewItemMouseHoverEventHandler(lstv_ExamElements_ItemMouseHover);
                lv_ExamElements.MouseLeave += new EventHandler(lstv_ExamElements_MouseLeave);

                tc.Controls.Add(lv_ExamElements);

                ht_Controls.Add("Container" + _ExamPage.Tag.ToString(), tc);
                ht_Controls.Add("Elements" + _ExamPage.Tag.ToString(), lv_ExamElements);

                // Single-area page: there is no box to check, so the area node is created with
                // Shaded false and the rows are filled right away.
                int int_Used = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                        .Where(o => o.ExamTypeID == DataConversion.ToInteger(_ExamPage.Tag) && o.SystemAreaID == DataConversion.ToInteger(str_SystemAreas[0])).Count();
                AddExamArea(DataConversion.ToInteger(_ExamPage.Tag), DataConversion.ToInteger(str_SystemAreas[0]), int_Used, false, true);
                PopulateElements(DataConversion.ToInteger(_ExamPage.Tag), DataConversion.ToInteger(str_SystemAreas[0]));
            }
        }

        /// <summary>
        /// Space behaves like a click on the selected row. Like MouseClick, it raises Click before
        /// the toggle, and only for a maroon row, that is, one about to be deselected.
        /// </summary>
        private void lstv_ExamElements_KeyUp(object sender, KeyEventArgs e)
        {
            TabPage tp = (TabPage)((Control)sender).Parent.Parent;
            ListView lstv = (ListView)sender;
            if (e.KeyCode == Keys.Space && lstv.SelectedItems.Count > 0)
            {
                ListViewItem lvi = lstv.SelectedItems[0];

                if (Click != null && lvi.ForeColor == Color.Maroon)
                {
                    Mibemex.interfaceArg ia = new Mibemex.interfaceArg();

                    ia.TypeID = 2;

                    // A non-numeric Tag, such as a "Header For 17" row, gives ElementID 0.
                    if (int.TryParse(lvi.Tag.ToString(), out ia.ElementID) == false)
                    { ia.ElementID = 0; }

                    if (int.TryParse(tp.Tag.ToString(), out ia.CatagoryID) == false)
                    { ia.CatagoryID = 0; }

                    Click(sender, ia);
                }

                // Header rows have white text, not dark gray, so they reach SelectItem, which
                // clears the selection for them.
                if (lvi.ForeColor != Color.DarkGray) { SelectItem(tp, lstv, lvi); }

            }
        }

        /// <summary>
        /// Turns every clarifier row whose text lacks _Current black and regular, so at most one
        /// clarifier row stays maroon, matching the single Clarifier attribute. Rows whose text
        /// contains _Current are left as they are.
        /// </summary>
        private void ClearOtherClarifiers(ListView lstv, string _Current)
        {
            IEnumerable<ListViewItem> lvis_Items = lstv.Items.Cast<ListViewItem>().Where(o => o.Text.Contains("There was a") && !o.Text.Contains(_Current));
            foreach (ListViewItem lvi in lvis_Items)
            {
                lvi.ForeColor = Color.Black;
                lvi.Font = new Font(lvi.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Toggles one row and updates the XML to match. Header rows only clear the selection.
        /// Deselecting an element removes its ExamItem. Selecting or deselecting a clarifier row,
        /// whose text contains "There was a", sets or clears the page's Clarifier. Selecting any
        /// other element adds an ExamItem under its area.
        /// </summary>
        public void SelectItem(TabPage _pg, ListView lstv, ListViewItem _itm)
        {
            if (_itm.Tag.ToString().Contains("Header For"))
            {
                foreach (ListViewItem lvi in lstv.SelectedItems)
                {
                    lvi.Focused = false;
                }
                lstv.SelectedItems.Clear();
                return;
            }

            if (_itm != null)
            {
                bool bool_IsChecked = false;
                // Maroon is the selected state that ResetExams, Reset, Load and Save look for.
                if (_itm.ForeColor == Color.Maroon)
                {
                    _itm.ForeColor = Color.Black;
                    _itm.Font = new Font(_itm.Font, FontStyle.Regular);
                    bool_IsChecked = false;
                }
                else
                {
                    _itm.ForeColor = Color.Maroon;
                    _itm.Font = new Font(_itm.Font, FontStyle.Bold);

                    bool_IsChecked = true;
                }

                // First() throws when the row's Tag is not a known ExamElementID.
                clsExamElementsData eed_Element = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements").Where(o => o.ExamElementID == DataConversion.ToInteger(_itm.Tag)).First();
                // The category is "Organ System" when the description contains that phrase,
                // otherwise "Body Area".
                string str_Category = (eed_Element.Description.Contains("Organ System")) ? "Organ System" : "Body Area";

                // Remove Exam Item
                if (bool_IsChecked == false && _itm.Text.Contains("There was a") == false)

                {
                    // Throws when the area has no ExamItem with this ID, or a null reference when
                    // the ExamArea node is missing.
                    RemoveExamItem(eed_Element.ExamTypeID, eed_Element.SystemAreaID, eed_Element.ExamElementID);
                }

                // Add or Remove Exam Clarifier
                else if (bool_IsChecked == true && _itm.Text.Contains("There was a"))
                {
                    // The clarifier kind comes from the row text: "Limited", then "Extended", and
                    // "Complete" when neither appears.
                    if (_itm.Text.Contains("Limited"))
                    {
                        SetExamClarifier(DataConversion.ToInteger(_pg.Tag), "Limited");
                        ClearOtherClarifiers(lstv, "Limited");
                    }

                    else if (_itm.Text.Contains("Extended"))
                    {
                        SetExamClarifier(DataConversion.ToInteger(_pg.Tag), "Extended");
                        ClearOtherClarifiers(lstv, "Extended");
                    }
                    else
                    {
                        SetExamClarifier(DataConversion.ToInteger(_pg.Tag), "Complete");
                        ClearOtherClarifiers(lstv, "Complete");
                    }
                }

                else if (bool_IsChecked == false && _itm.Text.Contains("There was a"))
                {
                    SetExamClarifier(DataConversion.ToInteger(_pg.Tag), "");
                }

                // Add Exam Item
                else
                {
                    // The element's subsystemID is stored as the ExamItem's subs attribute.
                    AddExamItem(eed_Element.ExamTypeID, eed_Element.SystemAreaID, eed_Element.ExamElementID, str_Category, eed_Element.subsystemID);
                }

            }
        }

        /// <summary>
        /// GetItemAt returns the row under the pointer, or null when the click lands on empty
        /// space.
        /// </summary>
        private void lstv_ExamElements_MouseClick(object sender, MouseEventArgs e)
        {
            TabPage tp = (TabPage)((Control)sender).Parent.Parent;
            ListView lstv = (ListView)sender;

            ListViewItem lvi = lstv.GetItemAt(e.X, e.Y);

            // Click fires before SelectItem, so subscribers see the row while it is still
            // selected.
            if (Click != null && lvi.ForeColor == Color.Maroon)
            {
                Mibemex.interfaceArg ia = new Mibemex.interfaceArg();

                ia.TypeID = 2;

                if (int.TryParse(lvi.Tag.ToString(), out ia.ElementID) == false)
                { ia.ElementID = 0; }

                if (int.TryParse(tp.Tag.ToString(), out ia.CatagoryID) == false)
                { ia.CatagoryID = 0; }

                Click(sender, ia);
            }


            SelectItem(tp, lstv, lvi);
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so e.CurrentValue is the old state: Checked
        /// means the area is being unchecked and its rows are removed; any other value fills its
        /// rows. Rows of all checked areas pile up in the list view in the order the areas were
        /// checked.
        /// </summary>
        private void clbx_SystemArea_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            TabPage tp    = (TabPage)((Control)sender).Parent.Parent;
            CheckedListBox clbx = (CheckedListBox)sender;
            clsExamSystemAreasData esad = (clsExamSystemAreasData)((DeprecatedExamCheckedListBox)sender).Items[e.Index];

            // Remove Exam Area
            if (e.CurrentValue == CheckState.Checked)
            {
                RemoveElements(DataConversion.ToInteger(tp.Tag), esad.SystemAreaID);
            }

            // Add Exam Area
            else
            {
                PopulateElements(DataConversion.ToInteger(tp.Tag), esad.SystemAreaID);
            }

            if ( tp.Text == "Musculoskeletal Exam (97)" || tp.Text == "General Multi System Exam (97)")
            {
                // Checking area 13 on either named page inserts the areas 17 to 22 that are
                // missing from the box.
                if (esad.SystemAreaID == 13)
                {
                    IEnumerable<clsExamSystemAreasData> qry_SystemArea = MibemexVariables.GetData<IEnumerable<clsExamSystemAreasData>>("ExamSystemAreas")
                        .Where(p => p.SystemAreaID >= 17 && p.SystemAreaID <= 22);

                    // Insert position: 4 on the musculoskeletal page, 11 on the multi-system page.
                    // The areas go in table order, so with none present on the musculoskeletal
                    // page they take positions 4 to 9.
                    int int_Index = 0;
                    if (tp.Text == "Musculoskeletal Exam (97)")
                        int_Index = 4;
                    else
                        int_Index = 11;
                    // A value of 0 is CheckState.Unchecked, that is, the box is being checked.
                    // Unchecking area 13 leaves the inserted areas in the list.
                    if ((int)e.CurrentValue == 0)
                        foreach (clsExamSystemAreasData s in qry_SystemArea)
                            if (!clbx.Items.Contains(s))
                            {
                                clbx.Items.Insert(int_Index, s);
                                int_Index++;
                            }
                }
            }
        }

        private void clbx_SystemArea_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void clbx_SystemArea_MouseLeave(object sender, EventArgs e)
        {
        }

        private void lstv_ExamElements_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
        }

        private void lstv_ExamElements_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removes every element of the area from the list view and from the XML. Click is raised
        /// for each of them, selected or not, with the removed row as sender (null if it was not
        /// shown).
        /// </summary>
        private void RemoveElements(int _ExamTypeID, int _SystemAreaID)
        {
            foreach (Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData _result in MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements").Where(o => o.ExamTypeID == _ExamTypeID && o.SystemAreaID == _SystemAreaID))
            {
                ListViewItem lvi_Remove = ((ListView)ht_Controls["Elements" + _ExamTypeID.ToString()]).Items.Cast<ListViewItem>().Where(p => _result.ExamElementID == DataConversion.ToInteger(p.Tag)).FirstOrDefault();

                if (lvi_Remove != null)
                    lvi_Remove.Remove();

                // Elements that were never selected have no ExamItem, so RemoveExamItem throws and
                // the catch skips to the next element.
                try
                {
                    if (Click != null)
                    {
                        Mibemex.interfaceArg ia = new Mibemex.interfaceArg();

                        ia.TypeID = 2;

                        ia.ElementID = _result.ExamElementID;
                        ia.CatagoryID = _result.ExamTypeID;

                        Click(lvi_Remove, ia);
                    }

                    RemoveExamItem(_ExamTypeID, _result.SystemAreaID, _result.ExamElementID);
                }
                catch { }
            }

            // gather all the headers for Musculo and GMS - remove 'em
            if (_SystemAreaID == 13)
            {
                // For area 13, every "Header For" row in the list view is removed, including
                // headers for subsystems 17 to 22.
                IEnumerable<ListViewItem> lvis = ((ListView)ht_Controls["Elements" + _ExamTypeID.ToString()]).Items.Cast<ListViewItem>()
                    .Where(o => o.Tag.ToString().Contains("Header For"));
                foreach (ListViewItem lvi in lvis) lvi.Remove();
            }

        }

        /// <summary>
        /// Appends the area's elements to the page's list view in DisplayOrder, grouped by
        /// subsystem. Groups follow the order in which each subsystem first appears.
        /// </summary>
        private void PopulateElements(int _ExamTypeID, int _SystemAreaID)
        {
            IOrderedEnumerable<clsExamElementsData> qry_SystemAreas = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                .Where(n => n.ExamTypeID == _ExamTypeID && n.SystemAreaID == _SystemAreaID)
                .OrderBy(n => n.DisplayOrder);

            // String keys, looked up with key.ToString(). Subsystem IDs 17 to 22 get a header row
            // with this caption; other subsystem IDs get none.
            Dictionary<string, string> d1 = new Dictionary<string, string>();
            d1.Add("17", "Head and Neck");
            d1.Add("18", "Spine, Ribs, and Pelvis");
            d1.Add("19", "Right Upper Extremity");
            d1.Add("20", "Left Upper Extremity");
            d1.Add("21", "Right Lower Extremity");
            d1.Add("22", "Left Lower Extremity");

            IEnumerable<int> xx = qry_SystemAreas.GroupBy(g => g.subsystemID).Select(g => g.Key);

            foreach (int key in xx)
            {
                if (d1.ContainsKey(key.ToString()))
                {
                    // Header rows have a dark gray background, white bold text and a string Tag,
                    // which SelectItem and RemoveElements use to tell them apart from elements.
                    ListViewItem lvi = new ListViewItem(d1[key.ToString()]);
                    lvi.BackColor = Color.DarkGray;
                    lvi.ForeColor  = Color.White;
                    lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                    lvi.Tag = "Header For " + key.ToString();
                    ((ListView)ht_Controls["Elements" + _ExamTypeID.ToString()]).Items.Add(lvi);

                }
                IEnumerable<clsExamElementsData> qry_Items = qry_SystemAreas.Where(o => o.subsystemID == key);
                foreach (clsExamElementsData _Item in qry_Items)
                {
                    // Element rows carry the int ExamElementID as Tag; shaded elements get a light
                    // gray background.
                    ListViewItem lvi = new ListViewItem(_Item.Description);
                    lvi.SubItems.Add(_Item.Description);
                    if (_Item.Shaded)
                        lvi.BackColor = Color.LightGray;
                    else
                        lvi.BackColor = Color.White;
                    lvi.Tag = _Item.ExamElementID;
                    ((ListView)ht_Controls["Elements" + _ExamTypeID.ToString()]).Items.Add(lvi);
                }
            }
            ((ListView)ht_Controls["Elements" + _ExamTypeID.ToString()])
                .AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);

        }
        #endregion

        #region Add/Remove ExamItems
        /// <summary>
        /// Adds the ExamItem directly under the Exam node, not under an ExamArea, and writes no
        /// subs attribute.
        /// </summary>
        public void AddExamItem(int _ExamID, int _ExamElementID, string _Category)
        {
            XElement xe_Exam = new XElement(m_strExamItem,
                            new XAttribute(m_strID, _ExamElementID.ToString()),
                            new XAttribute(m_strCategory, _Category));
            FindExam(_ExamID).Add(xe_Exam);
        }

        /// <summary>
        /// Searches only the Exam node's direct ExamItem children, so it cannot find items added by
        /// the five-argument AddExamItem. Throws when none matches.
        /// </summary>
        public void RemoveExamItem(int _ExamID, int _ExamElemntID)
        {

            FindExam(_ExamID).Elements(m_strExamItem)
            .Where(e => e.Attribute(m_strID).Value == _ExamElemntID.ToString()).First().Remove();
        }

        /// <summary>
        /// Adds under the ExamArea; a missing area makes FindExamArea return null and the Add throw
        /// a null reference.
        /// </summary>
        public void AddExamItem(int _ExamID, int _ExamAreaID, int _ExamElementID, string _Category, int subs)
        {
            XElement xe_Exam = new XElement(m_strExamItem,
                            new XAttribute(m_strID, _ExamElementID.ToString()),
                            new XAttribute(m_strCategory, _Category),
                            new XAttribute("subs",
                             subs.ToString()
                            ));

            FindExamArea(_ExamID, _ExamAreaID)
                .Add(xe_Exam);
        }

        /// <summary>
        /// Removes the first matching item; First() throws when there is none.
        /// </summary>
        public void RemoveExamItem(int _ExamID, int _ExamAreaID, int _ExamElementID)
        {
            FindExamArea(_ExamID, _ExamAreaID).Elements(m_strExamItem)
            .Where(e => e.Attribute(m_strID).Value == _ExamElementID.ToString()).First().Remove();
        }

        /// <summary>
        /// Returns null instead of throwing when either the exam or the area is missing, because
        /// the catch also covers FindExam's exception.
        /// </summary>
        private XElement FindExamArea(int _ExamID, int _ExamAreaID)
        {
            try
            {
                return FindExam(_ExamID).Elements(m_strExamArea)
                .Where(e => e.Attribute(m_strID).Value == _ExamAreaID.ToString()).First();
            }
            catch { return null; }
        }
        /// <summary>
        /// Shaded and Used are written as "True" or "False". There is no duplicate check, so
        /// callers remove an area before adding it again.
        /// </summary>
        public void AddExamArea(int _ExamID, int _ExamAreaID, int _TotalCount, bool _bIsShaded, bool _bIsUsed,string subs = null)
        {
            if (subs == null) subs = _ExamAreaID.ToString() + ":" + _TotalCount.ToString();
            XElement xe_ExamArea = new XElement(m_strExamArea,
                new XAttribute(m_strID, _ExamAreaID.ToString()),
                new XAttribute(m_strTotalCount, _TotalCount.ToString()),
                new XAttribute(m_strShaded, _bIsShaded.ToString()),
                new XAttribute(m_strUsed, _bIsUsed.ToString()),
                                new XAttribute("subs", subs));

            FindExam(_ExamID)
                .Add(xe_ExamArea);
        }

        /// <summary>
        /// Replaces TotalCount, which AddExamArea set to the area's element count, with the number
        /// of selected ExamItem children. Throws a null reference when the area is missing.
        /// </summary>
        private void SetTotalCount(int _ExamID, int _ExamAreaID)
        {
            XElement xe_Item = FindExamArea(_ExamID, _ExamAreaID);
            int int_Count = xe_Item.Elements(m_strExamItem).Count();
            xe_Item.Attribute(m_strTotalCount).Value = int_Count.ToString();
        }
        #endregion

        #region Return ExamXML


        /// <summary>
        /// Returns the live document, not a copy; CalculateExam hands this same object to the
        /// calculator.
        /// </summary>
        public XDocument ExamXML
        {
            get
            {
                return xdoc_Exam;
            }
        }

        /// <summary>
        /// First() throws when no Exam child has this ID.
        /// </summary>
        public string GetExamValue(int _ExamID)
        {

            return xdoc_Exam
                            .Element(m_strExam).Elements(m_strExam)
                            .Where(o => o.Attribute(m_strID).Value == _ExamID.ToString()).Select(o => o.Attribute(m_strValue).Value).First();

        }

        /// <summary>
        /// Reads Level through DataConversion.ToInteger; First() throws when the exam is missing.
        /// </summary>
        public int GetExamLevel(int _ExamID)
        {
            return xdoc_Exam
                            .Element(m_strExam).Elements(m_strExam)
                            .Where(o => o.Attribute(m_strID).Value == _ExamID.ToString()).Select(o => DataConversion.ToInteger(o.Attribute(m_strLevel).Value)).First();
        }

        /// <summary>
        /// Returns the exam with the strictly highest Level, starting from _ExamID, so ties keep
        /// the earlier choice. For example, with levels 1→2, 3→4 and 5→4, starting at 1 returns 3.
        /// </summary>
        public int GetHighestLevelExam(int _ExamID)
        {
            int int_ExamID = _ExamID;
            int int_Level = GetExamLevel(_ExamID);

            foreach (XElement xe_Exam in xdoc_Exam.Element(m_strExam).Elements(m_strExam).Select(o => o))
            {
                int int_Temp = DataConversion.ToInteger(xe_Exam.Attribute(m_strID).Value);
                int int_LevelTemp = GetExamLevel(int_Temp);

                if (int_LevelTemp > int_Level)
                {
                    int_Level = int_LevelTemp;
                    int_ExamID = int_Temp;
                }
            }

            return int_ExamID;
        }

        #endregion

        public void UpdateCode()
        {

        }

        /// <summary>
        /// Both the calculator and its exam calculation read from MibemexVariables; failures in the
        /// try, including missing entries, are swallowed.
        /// </summary>
        public void CalculateExam(int _ExamID)
        {
            try
            {
                MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").ExamXML = ExamXML;
                MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculateExam(_ExamID);

                // The "ComponentLabel" text is updated only while "ExamControl" is visible.
                if (MibemexVariables.GetData<Control>("ExamControl").Visible == true)
                {
                    MibemexVariables.GetData<Label>("ComponentLabel").Text = GetExamValue(_ExamID);
                }
            }
            catch { }



            // Runs outside the try, so it runs even after the exam calculation failed, and its own
            // exceptions reach the caller.
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
        }

        /// <summary>
        /// All registered controls, from SetControls and from the pages alike.
        /// </summary>
        public IEnumerable<Control> Controls
        {
            get
            {
                return ht_Controls.Values.Cast<Control>();
            }
        }
        /// <summary>
        /// The live table, so changes made by callers affect every lookup in this class.
        /// </summary>
        public Hashtable ControlHashtable
        {
            get
            {
                return ht_Controls;
            }
        }
        /// <summary>
        /// The live ExamTypeID-to-TabPage table.
        /// </summary>
        public Hashtable ExamPages
        {
            get {return ht_Pages;}
        }
        /// <summary>
        /// Clears the selections and area checks of all pages and lets SetDefaultExam run again.
        /// Only controls whose exact type is DeprecatedExamCheckedListBox or ListView are found
        /// this way; subclasses are skipped.
        /// </summary>
        public void Reset()
        {
            
            IEnumerable<DeprecatedExamCheckedListBox> di = ht_Controls.Values.Cast<Control>().Where(o => o.GetType()
                == typeof(DeprecatedExamCheckedListBox)).Cast<DeprecatedExamCheckedListBox>();

            IEnumerable<ListView> ii = ht_Controls.Values.Cast<Control>().Where(o => o.GetType()
                == typeof(ListView)).Cast<ListView>();

            // Each uncheck raises ItemCheck, which removes that area's rows, so only rows of areas
            // that stay checked, and of single-area pages, are left for the list view loop.
            foreach (DeprecatedExamCheckedListBox chkbox in di)
            {
                int length = chkbox.Items.Count;
                bool bool_isMSK = false;
                int int_headneck = -1;
                // A checked item whose text is "Musculoskeletal" is unchecked after the loop, not
                // inside it; if there are several, only the last index is kept.
                foreach (var item in chkbox.CheckedIndices)
                {
                    if (length <= (int)item) { break; }
                    // Areas 17 to 22 are left alone here; the test compares SystemAreaID values,
                    // not list positions.
                    int int_AreaID = ((clsExamSystemAreasData)chkbox.Items[(int)item]).SystemAreaID;
                    if (int_AreaID < 17 || int_AreaID > 22)
                        if (chkbox.GetItemText(chkbox.Items[(int)item]) == "Musculoskeletal")
                        {
                            bool_isMSK = true;
                            int_headneck = (int)item;
                        }
                        else
                            chkbox.SetItemChecked((int)item, false);
                }

                if (bool_isMSK)
                    chkbox.SetItemChecked(int_headneck, false);

                // This test compares list positions with 17 to 22, not area IDs.
                foreach (var item in chkbox.SelectedIndices)
                {
                    if (chkbox.Items.Count <= (int)item) { break; }
                    if ((int)item < 17 || (int)item > 22)
                        chkbox.SetSelected((int)item,false);
                }
            }

            // SelectItem toggles each maroon row off, which removes its ExamItem or clears the
            // page's Clarifier.
            foreach (ListView lst in ii)
            {
                TabPage parnetTabPage = (TabPage)(lst.Parent.Parent);
                foreach (ListViewItem lsi in lst.Items)
                {
                    if (lsi.ForeColor == Color.Maroon)
                    {
                        SelectItem(parnetTabPage, lst, lsi);
                    }
                }
            }
            bool_IsExamsLoaded = false;
            
        }

        /// <summary>
        /// Restores a saved selection from a table of row elements with ExamElementID attributes,
        /// the shape Save produces. The row's ExamID attribute is not read; each element's type
        /// comes from the ExamElements table.
        /// </summary>
        public void Load(XDocument VisitExamElements, int _ExamType)
        {
            if (VisitExamElements != null)
            {
                // Lazy query, run again on each Contains call below.
                IEnumerable<int> ExamElementIDs = VisitExamElements.Element("table")
                    .Elements("row").Select(o =>
                        DataConversion.ToInteger(o.Attribute("ExamElementID").Value));
                
                // order by display order
                var yy = MibemexVariables.GetData<IEnumerable<clsExamElementsData>>("ExamElements")
                                .Where(o => ExamElementIDs.Contains(o.ExamElementID))
                                .OrderBy(n => n.DisplayOrder);


                IEnumerable<IGrouping<int, clsExamElementsData>> el =
                    yy.GroupBy(z => z.ExamTypeID).
                    Select(et => et);

                // When no saved element matches, this initial 1 makes the page for type 1 the one
                // selected at the end.
                int pagenuminit = 1;

                foreach (IGrouping<int, clsExamElementsData> q4 in el)
                {
                    // Elements are grouped by ExamTypeID, and that ID is both the page key and the
                    // suffix of its "Areas" and "Elements" controls.
                    pagenuminit = q4.First().ExamTypeID;

                foreach (IGrouping<int, clsExamElementsData> sa in
                    from g in q4
                    group g by g.SystemAreaID into et
                    select et)
                {
                        int int_SystemAreaID = sa.First().SystemAreaID;
                        // Single-area pages have no "Areas" box, so they skip this step; their
                        // rows already exist.
                        DeprecatedExamCheckedListBox clbx = (DeprecatedExamCheckedListBox)ht_Controls["Areas" + pagenuminit.ToString()];
                        if (clbx != null)
                        {
                            clbx.TabIndex = 2;
                            clbx.TabStop = true;
                            clsExamSystemAreasData esad_Item = clbx.Items.Cast<clsExamSystemAreasData>().Where(o => o.SystemAreaID == int_SystemAreaID).FirstOrDefault();

                            // Checking raises ItemCheck, which fills the area's rows. This must
                            // come before the row loop below, or the rows would not exist yet.
                            if (esad_Item != null)
                                clbx.SetItemChecked(clbx.Items.IndexOf(esad_Item), true);
                        }
                    }

                    // Throws a null reference when a saved type has no page, for example type 15
                    // on a visit that does not show it.
                    ListView lstv_Exams = (ListView)ht_Controls["Elements" + pagenuminit.ToString()];
                    lstv_Exams.TabIndex = 3;
                    lstv_Exams.TabStop = true;
                    // SelectItem toggles, so these rows must start unselected; a row that is
                    // already maroon would be deselected.
                    foreach (ListViewItem lvi in lstv_Exams.Items.Cast<ListViewItem>().Where(o => ExamElementIDs.Contains(DataConversion.ToInteger(o.Tag))))
                    {
                        SelectItem((TabPage)ht_Pages[pagenuminit], lstv_Exams, lvi);
                    }
                }

                    // Selects the last group's page on the TabControl holding page 1; a missing
                    // page is swallowed.
                    try
                    {
                        ((TabControl)((TabPage)ht_Pages[1]).Parent)
                            .SelectedTab = (TabPage)ht_Pages[pagenuminit];
                    } catch {}

                // IF PatientEncounter is loading, and not a new note,
                // then do not reset/reload the default exam
                // else, the note will be saved has having the weird NEW note default exam
                bool_IsExamsLoaded = true;
            }
        }

        public void Load(Mibemex.DataAccess.Office.VisitExamElements.clsVisitExamElementsData VisitExamElements, int _ExamType)
        {

        }

        /// <summary>
        /// Writes every maroon row of every page, clarifier rows included, in the row shape that
        /// Load reads back.
        /// </summary>
        public void Save(Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData Visit)
        {
            IEnumerable<ListView> l1 = ht_Controls.Values.Cast<Control>()
                .Where(o => o.GetType() == typeof(ListView))
                .Cast<ListView>();

            XDocument xdoc_Save = new XDocument();
            XElement xel_VisitExamElements = new XElement("table");
            // The ExamValue getter throws when CurrentExamID is set to an ID without an Exam node.
            xel_VisitExamElements.Add(new XAttribute("ExamID", CurrentExamID));
            xel_VisitExamElements.Add(new XAttribute("ExamValue", ExamValue));

            foreach (ListView sender in l1)
            {
                Control cont_tp = sender.Parent;
                // Walks up the parent chain to the enclosing TabPage, whose Tag gives the exam
                // type; a list view outside any TabPage ends in a null reference.
                while (cont_tp.GetType() != typeof(TabPage))
                {
                    cont_tp = cont_tp.Parent;
                }
                var tp_exam = (TabPage)cont_tp;
                string str_ExamID = tp_exam.Tag.ToString();
                foreach (ListViewItem Lvi in sender.Items)
                {
                    // Maroon rows count as selected, the same rule SelectItem, Reset and
                    // ResetExams use.
                    if (Lvi.ForeColor == Color.Maroon)
                    {
                        xel_VisitExamElements.Add(new XElement("row",
                            new XAttribute("ExamID", str_ExamID),
                            new XAttribute("ExamElementID", Lvi.Tag.ToString())));
                    }
                }
            }

            xdoc_Save.Add(xel_VisitExamElements);
            // The visit takes the selected elements, each under its exam page's type.
            Visit.ExamElements = xel_VisitExamElements.Elements("row").Select(o => new Mibemex.DataAccess.Office.VisitExamElements.clsVisitExamElementsData { VisitID = Visit.VisitID, ExamTypeID = DataConversion.ToInteger(o.Attribute("ExamID").Value), ExamElementID = DataConversion.ToInteger(o.Attribute("ExamElementID").Value) }).ToList();
        }
    
    }
}
