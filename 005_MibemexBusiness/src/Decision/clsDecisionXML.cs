/*
 * Builds and maintains an in-memory XML decision document for one visit and ties it to a set of
 * WinForms controls. SetControls has to run first: it indexes controls by Name and hooks check
 * boxes and combo boxes, and ReloadUserRiskElements then fills the three risk ListViews from lists
 * that LoadTables keeps in MibemexVariables. Each user toggle adds or removes an item element in
 * the document. The shared calculator from MibemexVariables is then pointed at this document and
 * run, and its result is read back into lblMDMLevel. LoadCMS and LoadTrailblazers restore a saved
 * visit into the controls, Save copies control state back into the visit objects, and mdm_Type
 * chooses the branch that every step uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Data;
using System.Xml;
using Mibemex.DataAccess.Provided.RiskElements;
using Mibemex.Business.Calculator;
using Mibemex.DataAccess.Office.VisitTrailblazerDecision;
using Mibemex.DataAccess.Office.VisitCMSDecision;
using Mibemex.DataAccess.Office.VisitMaster;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Mibemex.Business.Decision
{
    /// <summary>
    /// Implements UIControls.iBraleNiaEventHook. The Click event is the class's outward channel:
    /// unticking a check box, changing a combo box and removing a risk item each raise it with an
    /// interfaceArg whose TypeID is 3.
    /// </summary>
    public class clsDecisionXML : UIControls.iBraleNiaEventHook
    {
        #region Private Variables
        /// <summary>
        /// Name-to-control index that SetControls fills, nested controls included. Most methods
        /// cast entries by fixed names such as lblMDMLevel or lsvPresentingProblemRisk, so those
        /// controls must be indexed before the method runs. The Hashtable indexer returns null for
        /// a missing key, and the cast and member access that follow then throw.
        /// </summary>
        private Hashtable ht_Controls;
        /// <summary>
        /// The decision document this instance owns. CreateXML gives it a fixed skeleton and the
        /// Add/Remove methods edit item elements inside it. After each calculator call the code
        /// reads the Level and Value attributes back from it.
        /// </summary>
        private XDocument xdoc_Decision;
        /// <summary>
        /// Chooses the branch: CMS and Other both use the CMS subtree, and Trailblazer uses its
        /// own.
        /// </summary>
        private MDMType mdm_Type;
        private bool bool_RiskEventsInitialized;

        #endregion
        #region XML Nodes Variables
        // Base Element name
        string m_strDecision = "Decision";
        // MDM Type Elenment Names
        string a_strLevel = "Level";
        /// <summary>
        /// Element and attribute names shared by CreateXML and the lookups below. RemoveRiskItem
        /// and several readers also use the literals "RiskItem", "ID", "Level" and "Value"
        /// directly, so renaming one of these fields does not rename those uses.
        /// </summary>
        string m_strCMS = "CMS";
        string a_strValue = "Value";
        string m_strRisk = "Risk";
        string m_strRiskItem = "RiskItem";
        string m_strTrailblazer = "Trailblazer";
        string m_strDiagnosis = "Diagnosis";
        string m_strDiagnosisItem = "DiagnosisItem";
        string a_strID = "ID";
        string m_strComplexity = "Complexity";
        string m_strComplexityItem = "ComplexityItem";
        string m_strManagement = "Management";
        string m_strManagementItem = "ManagementItem";
        string m_strData = "Data";
        string m_strDataItem = "DataItem";
        // Risk Types
        string m_strPresenting = "Presenting";
        string m_strDiagnostic = "Diagnostic";
        // Static numInstances to keep track of the number of instances the class has.  Useful for determining if there is overlap in object instances.
        static int numInstances = 0;
        /// <summary>
        /// The constructor increments numInstances and the finalizer decrements it, so the count
        /// covers instances not yet finalized, which can lag behind objects no longer referenced.
        /// instanceNum copies the count at construction, so numbers can repeat. For example, A gets
        /// 1 and B gets 2; once A is finalized the count is 1, so a new C also gets 2.
        /// </summary>
        int instanceNum = 0; // An index for each instance
        #endregion

        // Event stuff
        public event UIControls.clsDelegates.elemClicked Click;

        /// <summary>
        /// Matches any single whitespace character. Decision_HelpText removes every match so that
        /// headings compare the same regardless of spaces and line breaks. It is compiled once per
        /// instance and reused on every hover.
        /// </summary>
        private Regex stripWhitespace = new Regex(@"\s", RegexOptions.Compiled);

        /// <summary>
        /// Other never gets its own subtree. The getters, risk methods and calculator calls treat
        /// it as CMS, and DecisionTypeID maps it to 1 like CMS.
        /// </summary>
        public enum MDMType
        {
            CMS,
            Trailblazer,
            Other,
        };

        public delegate void elemClicked(object sender, interfaceArg e);

        /// <summary>
        /// Order matters. The XML skeleton must exist before anything reads an attribute from it.
        /// LoadTables also reads "OfficeID" from MibemexVariables, so that value must be set
        /// before the first instance is built.
        /// </summary>
        public clsDecisionXML(MDMType mdmType)
        {
            numInstances++;
            instanceNum = numInstances;
            xdoc_Decision = new XDocument();
            CreateXML();
            LoadTables();
            // mdm_Type is assigned after the document is built. CreateXML always builds both
            // branches whatever the type, so SetMDMType can switch branches later without
            // rebuilding.
            mdm_Type = mdmType;
            // The control index starts empty. Every method that looks up a control by name needs
            // SetControls to have run.
            ht_Controls = new Hashtable();
        }
        ~clsDecisionXML()
        {
            numInstances--;
        }

        /// <summary>
        /// Changes only the branch that later calls use. Items already under the previous branch
        /// stay in the document, and list highlights are left as they are.
        /// </summary>
        public void SetMDMType(MDMType mdmType)
        {
            mdm_Type = mdmType;
        }

        /// <summary>
        /// Reads the Level attribute of the active branch, not the root Decision element's Level.
        /// Until a calculation has filled it, the value is the empty string written by CreateXML.
        /// </summary>
        public string DecisionLevel
        {
            get
            {
                switch (mdm_Type)
                {
                    case MDMType.CMS:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute(a_strLevel).Value;
                    case MDMType.Trailblazer:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Attribute(a_strLevel).Value;
                    case MDMType.Other:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute(a_strLevel).Value;
                    default:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute(a_strLevel).Value;
                }
            }
        }
        /// <summary>
        /// Uses the same branch choice as DecisionLevel, for the Value attribute. SetDecision
        /// copies this same attribute into ComponentLabel.
        /// </summary>
        public string DecisionValue
        {
            get
            {
                switch (mdm_Type)
                {
                    case MDMType.CMS:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute(a_strValue).Value;
                    case MDMType.Trailblazer:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Attribute(a_strValue).Value;
                    case MDMType.Other:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute(a_strValue).Value;
                    default:
                        return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute(a_strValue).Value;
                }
            }
        }

        /// <summary>
        /// Builds the fixed skeleton. The CMS branch holds a Risk element (with Presenting,
        /// Diagnostic and Management containers), plus Diagnosis and Complexity. The Trailblazer
        /// branch holds Diagnosis (with a DiagnosisCount attribute), Management, Data and its own
        /// Risk with the same three containers. Every attribute starts as the empty string. Later
        /// lookups chain Element calls with no null checks, so removing or renaming an element here
        /// makes those chains return null and throw.
        /// </summary>
        private void CreateXML()
        {
            // Trailblazer has two Management elements at different depths. The direct child
            // receives ManagementItem entries from AddTBManagementItem, while Risk/Management
            // receives RiskItem entries from AddManagementItem.
            xdoc_Decision.Add(
                new XElement(m_strDecision,
                    new XAttribute(a_strLevel, ""),
                    new XElement(m_strCMS,
                        new XAttribute(a_strLevel, ""),
                        new XAttribute(a_strValue, ""),
                        new XElement(m_strRisk,
                            new XAttribute(a_strLevel, ""),
                            new XAttribute(a_strValue, ""),
                            new XElement(m_strPresenting),
                            new XElement(m_strDiagnostic),
                            new XElement(m_strManagement)
                            ),
                        new XElement(m_strDiagnosis,
                            new XAttribute(a_strLevel, ""),
                            new XAttribute(a_strValue, "")
                            ),
                        new XElement(m_strComplexity,
                            new XAttribute(a_strLevel, ""),
                            new XAttribute(a_strValue, "")
                            )
                        ),
                    new XElement(m_strTrailblazer,
                        new XAttribute(a_strLevel, ""),
                        new XAttribute(a_strValue, ""),
                        new XElement(m_strDiagnosis,
                            new XAttribute("DiagnosisCount", ""),
                            new XAttribute(a_strLevel, ""),
                            new XAttribute(a_strValue, "")
                            ),
                        new XElement(m_strManagement,
                            new XAttribute(a_strLevel, ""),
                            new XAttribute(a_strValue, "")
                            ),
                        new XElement(m_strData,
                            new XAttribute(a_strLevel, ""),
                            new XAttribute(a_strValue, "")
                            ),
                        new XElement(m_strRisk,
                            new XAttribute(a_strLevel, ""),
                            new XAttribute(a_strValue, ""),
                            new XElement(m_strPresenting),
                            new XElement(m_strDiagnostic),
                            new XElement(m_strManagement)
                            )
                        )
                    )
                );
        }

        /// <summary>
        /// Reloads provided and office-defined risk element lists into MibemexVariables under
        /// "RiskElements" and "UserRiskElements". The Set*Risk builders and AddRiskItem read them
        /// back from there, so this must run before a list is built or an item is added.
        /// </summary>
        private void LoadTables()
        {
            // Like the other reference tables, the lists load once per session. The main window
            // sets the office's own list again when an office is opened or Management changes it.
            if (!MibemexVariables.DataExists("RiskElements"))
            {
                // Load Provided Risk Elements
                IEnumerable<clsRiskElementsData> cre = (new RiskElements()).GetRiskElements();
                // Set Tables
                MibemexVariables.SetData<IEnumerable<clsRiskElementsData>>("RiskElements", cre);
                // The encounter detail report and the document editor read the same list as "ProvidedRiskElements".
                MibemexVariables.SetData<IEnumerable<clsRiskElementsData>>("ProvidedRiskElements", cre);
            }
            // Each list is tested on its own, so removing only "UserRiskElements" from the session
            // makes the next call reload just the office list and keep the provided one.
            if (!MibemexVariables.DataExists("UserRiskElements"))
            {
                // Load User Risk Elements
                IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> ure = (new Mibemex.DataAccess.Office.RiskElements.RiskElements()).GetRiskElements(MibemexVariables.GetData<string>("OfficeID"));
                MibemexVariables.SetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("UserRiskElements", ure);
            }
        }

        /// <summary>
        /// Unhooks what SetControls and ReloadUserRiskElements hooked. The hover delegates are
        /// tested for null because they exist only after ReloadUserRiskElements has run, and the
        /// foreach needs SetControls to have created controlsWithEventHandler. Afterwards the list
        /// is null, and a later SetControls creates a new one and hooks again.
        /// </summary>
        public void cleanUp()
        {
            if (PresentingItemMouseHover != null)
            {
                ListView tempView = (ListView)ht_Controls["lsvPresentingProblemRisk"];
                tempView.ItemMouseHover -= PresentingItemMouseHover;
                tempView.MouseLeave -= mouseLeaveDecision;
            }

            if (DiagnosticItemMouseHover != null)
            {
                ListView tempView = (ListView)ht_Controls["lsvDiagnosticProblemsRisk"];
                tempView.ItemMouseHover -= DiagnosticItemMouseHover;
                tempView.MouseLeave -= mouseLeaveDecision;
            }

            if (ManagementItemMouseHover != null)
            {
                ListView tempView = (ListView)ht_Controls["lsvManagementOptionsRisk"];
                tempView.ItemMouseHover -= ManagementItemMouseHover;
                tempView.MouseLeave -= mouseLeaveDecision;
            }

            foreach (Control c in controlsWithEventHandler)
            {
                if (c as CheckBox != null)
                {
                    ((CheckBox)c).CheckStateChanged -= checkChangeHandler;
                }
                if (c as ComboBox != null)
                {
                    ((ComboBox)c).SelectedIndexChanged -= checkChangeHandler;
                }
            }
            controlsWithEventHandler.Clear();
            controlsWithEventHandler = null;
        }

        /// <summary>
        /// Rebuilds the three risk lists while keeping the user's selections. For each list it
        /// records the Tag text of every Maroon (selected) row, clears the items, rebuilds from the
        /// session lists, then makes the matching rows Maroon and bold again. Re-marking changes
        /// only the look and does not call AddPresentingItem and the like, because the RiskItem
        /// elements for those IDs are still in the document. An ID whose row no longer exists is
        /// removed from the document instead.
        /// </summary>
        public void ReloadUserRiskElements(bool _Initialized)
        {
            // setup our risk item mouse hover event pointers if they aren't
            // already setup
            if (ManagementItemMouseHover == null)
            {
                // Each delegate is created only while its field is null, so repeated reloads reuse
                // the same delegate objects. cleanUp reads the same fields to decide what to
                // unhook.
                ManagementItemMouseHover = new ListViewItemMouseHoverEventHandler(lsvManagementOptionsRisk_ItemMouseHover);
            }
            if (PresentingItemMouseHover == null)
            {
                PresentingItemMouseHover = new ListViewItemMouseHoverEventHandler(lsvPresentingProblemRisk_ItemMouseHover);
            }
            if (DiagnosticItemMouseHover == null)
            {
                DiagnosticItemMouseHover = new ListViewItemMouseHoverEventHandler(lsvDiagnosticProblemsRisk_ItemMouseHover);
            }
            if (mouseLeaveDecision == null)
            {
                mouseLeaveDecision = new EventHandler(Decision_MouseLeave);
            }
            bool_RiskEventsInitialized = _Initialized;
            // Rebuilds from the session's lists, which the main window refreshes when user risk
            // elements are added or deleted elsewhere.
            LoadTables();
            // A single list serves all three passes. It is cleared after each pass so that
            // selections from one list are never applied to the next.
            List<string> persistSelections = new List<string>();
            // Reload Presenting Problem Risk List
            ListView _Risk = (ListView)ht_Controls["lsvPresentingProblemRisk"];
            foreach (ListViewItem lvi in _Risk.Items)
            {
                // Header rows have White text on DarkGray, so only item rows can be captured here.
                // For example, rows tagged 5 (Maroon) and 7 (Black) leave persistSelections
                // holding just "5".
                if (lvi.ForeColor == Color.Maroon)
                {
                    persistSelections.Add(lvi.Tag.ToString());
                }
            }

            // The handlers are attached to the ListView itself, so clearing and refilling Items
            // below does not detach them.
            _Risk.ItemMouseHover += PresentingItemMouseHover;
            _Risk.MouseLeave += mouseLeaveDecision;

            _Risk.Items.Clear();
            SetPresentingProblemRisk(_Risk);

            // striped selections back on the items in the risklist
            foreach (string strRiskElement in persistSelections)
            {
                // Matching uses Tag text, so an int Tag 5 and a string Tag "5" both match "5".
                // When several rows share that text, FirstOrDefault takes the first.
                ListViewItem lvi = _Risk.Items.Cast<ListViewItem>().Where(e => e.Tag.ToString() == strRiskElement).FirstOrDefault();
                if (lvi != null)
                {
                    lvi.ForeColor = Color.Maroon;
                    lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                } else
                {
                    // The row is missing from the rebuilt list, for example an office element
                    // deleted elsewhere. Its RiskItem is dropped through RemovePresentingItem,
                    // which also raises Click and refreshes the risk label.
                    RemovePresentingItem(strRiskElement);
                }
            }
            persistSelections.Clear();

            // Reload Diagnostic Problem Risk List

            _Risk = (ListView)ht_Controls["lsvDiagnosticProblemsRisk"];
            foreach (ListViewItem lvi in _Risk.Items)
            {
                if (lvi.ForeColor == Color.Maroon)
                {
                    persistSelections.Add(lvi.Tag.ToString());
                }
            }

            _Risk.ItemMouseHover += DiagnosticItemMouseHover;
            _Risk.MouseLeave += mouseLeaveDecision;
            _Risk.Items.Clear();
            SetDiagnositicProblemRisk(_Risk);

            // striped selections back on the items in the risklist
            foreach (string strRiskElement in persistSelections)
            {
                ListViewItem lvi = _Risk.Items.Cast<ListViewItem>().Where(e => e.Tag.ToString() == strRiskElement).FirstOrDefault();
                if (lvi != null)
                {
                    lvi.ForeColor = Color.Maroon;
                    lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                } else
                {
                    RemoveDiagnosticItem(strRiskElement);
                }
            }
            persistSelections.Clear();

            // Reload Management Options Risk List
            _Risk = (ListView)ht_Controls["lsvManagementOptionsRisk"];
            foreach (ListViewItem lvi in _Risk.Items)
            {
                if (lvi.ForeColor == Color.Maroon)
                {
                    persistSelections.Add(lvi.Tag.ToString());
                }
            }
            _Risk.ItemMouseHover += ManagementItemMouseHover;
            _Risk.MouseLeave += mouseLeaveDecision;
            _Risk.Items.Clear();
            SetManagementOptionsRisk(_Risk);
            // striped selections back on the items in the risklist
            foreach (string strRiskElement in persistSelections)
            {
                ListViewItem lvi = _Risk.Items.Cast<ListViewItem>().Where(e => e.Tag.ToString() == strRiskElement).FirstOrDefault();
                if (lvi != null)
                {
                    lvi.ForeColor = Color.Maroon;
                    lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                } else
                {
                    RemoveManagementItem(strRiskElement);
                }
            }
            // Set to true once all three lists are rebuilt, whatever the caller passed in.
            bool_RiskEventsInitialized = true;
        }

        /// <summary>
        /// The three hover handlers pass the row's display text as the help key, so the lookup
        /// depends on the description text, not the element ID. Header rows such as "Low" are
        /// looked up too.
        /// </summary>
        public void lsvPresentingProblemRisk_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            Decision_HelpText(e.Item.Text);
        }
        public void lsvDiagnosticProblemsRisk_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            Decision_HelpText(e.Item.Text);
        }
        public void lsvManagementOptionsRisk_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            Decision_HelpText(e.Item.Text);
        }
        /// <summary>
        /// Clears the shared HelpText box first, so a heading with no match leaves it empty. On
        /// first use the help file is loaded from the relative path Help/EZhelp.xml, which resolves
        /// against the process's current directory, and it is then cached in helpTextxdoc for this
        /// instance. Each child of the first Decision element must hold the heading text in its
        /// first child and the help text in its last child.
        /// </summary>
        public void Decision_HelpText(string DecisionHeading)
        {
            MibemexVariables.GetData<RichTextBox>("HelpText").Text = "";
            if (helpTextxdoc == null)
            {
                helpTextxdoc = new XmlDocument();
                helpTextxdoc.Load("Help/EZhelp.xml");
            }
            // GetElementsByTagName searches the whole file in document order, and index 0 takes
            // the first Decision element. If there is none, the indexer yields null and the loop
            // throws.
            foreach (XmlNode Decisions in helpTextxdoc.DocumentElement.GetElementsByTagName("Decision")[0].ChildNodes)
            {
                string helpXmlNodeText = Decisions.FirstChild.ChildNodes[0].Value;
                // Both sides lose all whitespace and are lowercased before the comparison, so
                // "Minimal Risk" and "minimal   risk" both become "minimalrisk". The loop does not
                // stop at a match, so the last matching entry wins.
                DecisionHeading = stripWhitespace.Replace(DecisionHeading, "");
                helpXmlNodeText = stripWhitespace.Replace(helpXmlNodeText, "");
                DecisionHeading = DecisionHeading.ToLower();
                helpXmlNodeText = helpXmlNodeText.ToLower();
                
                if (DecisionHeading == helpXmlNodeText)
                {
                    MibemexVariables.GetData<RichTextBox>("HelpText").Text = Decisions.LastChild.ChildNodes[0].Value;
                }
            }
        }
        /// <summary>
        /// Hooked to MouseLeave on each risk list, so the help text clears when the pointer leaves
        /// a list.
        /// </summary>
        public void Decision_MouseLeave(object sender, EventArgs e)
        {
            MibemexVariables.GetData<RichTextBox>("HelpText").Text = "";
        }
        /// <summary>
        /// Appends four bands in the fixed order Minimal, Low, Moderate, High, drawn from category
        /// 1 of both session lists. Each band is a header row followed by provided rows, then
        /// office rows, of that level. Rows whose level is outside 1 to 4 are never shown. Items
        /// are appended without clearing, so callers clear first, as ReloadUserRiskElements does.
        /// </summary>
        public void SetPresentingProblemRisk(ListView _Risk)
        { // Builds Presenting Problem Display List
            // Get Risk Element rows for Presenting Problems
            IEnumerable<clsRiskElementsData> cre = from r in MibemexVariables.GetData<IEnumerable<clsRiskElementsData>>("RiskElements")
                                                   where r.CategoryID == 1
                                                   select r;

            // The office list uses different property names (RiskCategoryID, RiskLevelID,
            // RiskDescription, RiskElementID) from the provided list, so the two lists get
            // parallel queries.
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> ure = from r in MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("UserRiskElements")
                                                   where r.RiskCategoryID == 1
                                                   select r;

            // Get Risk Element rows for each level
            // Minimal
            IEnumerable<clsRiskElementsData> Minimal = from m in cre where m.LevelID == 1 select m;
            // The level queries are deferred. They run when the foreach loops below enumerate
            // them, against whatever the session lists hold at that moment.
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserMinimal = from m in ure where m.RiskLevelID == 1 select m;
            // Low
            IEnumerable<clsRiskElementsData> Low = from m in cre where m.LevelID == 2 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserLow = from m in ure where m.RiskLevelID == 2 select m;
            // Moderate
            IEnumerable<clsRiskElementsData> Moderate = from m in cre where m.LevelID == 3 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserModerate = from m in ure where m.RiskLevelID == 3 select m;
            // High
            IEnumerable<clsRiskElementsData> High = from m in cre where m.LevelID == 4 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserHigh = from m in ure where m.RiskLevelID == 4 select m;

            // Create Panel to Display List Items
            Panel pnl_PTY_Container = new Panel();
            pnl_PTY_Container.Dock = DockStyle.Fill;

            // A Details view with one column and no header makes the ListView act as a
            // single-column list. Width -2 sizes the column to its header, and the final statement
            // then replaces that width.
            _Risk.CheckBoxes = false;
            _Risk.View = View.Details;
            _Risk.Columns.Add("");
            _Risk.Columns[0].Width = -2;
            _Risk.HeaderStyle = ColumnHeaderStyle.None;

            // Header rows are marked by BackColor DarkGray and Tag -1. The click and key handlers
            // skip rows by that BackColor, and restore loops compare IDs as text, so "-1" never
            // matches as long as no stored ID is "-1".
            ListViewItem lvi = new ListViewItem("Minimal");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Minimal)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                // Tag holds the element ID. Every later lookup, save and restore compares
                // Tag.ToString() with stored IDs, so only the ID's text matters.
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserMinimal)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("Low");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Low)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserLow)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("Moderate");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Moderate)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserModerate)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("High");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in High)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserHigh)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }
            _Risk.FullRowSelect = true;
            _Risk.Activation = ItemActivation.OneClick;
            _Risk.MultiSelect = false;
            // The column is set to the list width minus 15, so a 300-pixel list gets a 285-pixel
            // column. The width is taken at build time, so a later resize does not adjust it.
            _Risk.Columns[0].Width = _Risk.Width - 15;
        }
        /// <summary>
        /// Acts only on the left button. GetItemAt returns the row under the pointer, or null over
        /// empty space, and header rows are filtered out by BackColor before the toggle.
        /// </summary>
        public void PresentingProblemClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ListViewItem lvi = ((ListView)sender).GetItemAt(e.X, e.Y);
                if (lvi != null && lvi.BackColor != Color.DarkGray) { PresentingItem(lvi); }
            }
        }
        /// <summary>
        /// Space toggles the first selected row; with MultiSelect false there is at most one.
        /// Header rows are filtered the same way as for clicks.
        /// </summary>
        public void PresentingProblemKeyPress(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                if (((ListView)sender).SelectedItems.Count > 0)
                {
                    ListViewItem lvi = ((ListView)sender).SelectedItems[0];
                    if (lvi.BackColor != Color.DarkGray) { PresentingItem(lvi); }
                }
            }
        }
        /// <summary>
        /// Selection state lives only in the row's look: Maroon bold text means selected and Black
        /// regular text means not selected. Save, Reset, ReloadUserRiskElements and the restore
        /// loops all test ForeColor == Color.Maroon, so a color change here must be made in all of
        /// them. Each toggle also adds or removes the RiskItem in the document and refreshes the
        /// risk label.
        /// </summary>
        public void PresentingItem(ListViewItem lvi)
        {
            Console.WriteLine(lvi.ForeColor.ToString());
            // Header rows have White text, so this test does not exclude them. The callers skip
            // headers by BackColor instead.
            if (lvi.ForeColor != Color.DarkGray)
            {
                if (lvi.ForeColor != Color.Maroon)
                {
                    lvi.ForeColor = Color.Maroon;
                    lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                    AddPresentingItem(lvi.Tag.ToString());
                }
                else
                {
                    lvi.ForeColor = Color.Black;
                    lvi.Font = new Font(lvi.Font, FontStyle.Regular);
                    RemovePresentingItem(lvi.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// Same layout as SetPresentingProblemRisk, drawn from category 2 of both session lists.
        /// </summary>
        public void SetDiagnositicProblemRisk(ListView _Risk)
        { // Builds Diagnostic Problem Display List
            // Get Risk Element rows for Diagnostic Problems
            IEnumerable<clsRiskElementsData> cre = from r in MibemexVariables.GetData<IEnumerable<clsRiskElementsData>>("RiskElements")
                                                   where r.CategoryID == 2
                                                   select r;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> ure = from r in MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("UserRiskElements")
                                                   where r.RiskCategoryID == 2
                                                   select r;
            // Get Risk Element rows for each level
            // Minimal
            IEnumerable<clsRiskElementsData> Minimal = from m in cre where m.LevelID == 1 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserMinimal = from m in ure where m.RiskLevelID == 1 select m;
            // Low
            IEnumerable<clsRiskElementsData> Low = from m in cre where m.LevelID == 2 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserLow = from m in ure where m.RiskLevelID == 2 select m;
            // Moderate
            IEnumerable<clsRiskElementsData> Moderate = from m in cre where m.LevelID == 3 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserModerate = from m in ure where m.RiskLevelID == 3 select m;
            // High
            IEnumerable<clsRiskElementsData> High = from m in cre where m.LevelID == 4 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserHigh = from m in ure where m.RiskLevelID == 4 select m;

            // Create Panel to Display List Items
            Panel pnl_DIA_Container = new Panel();
            pnl_DIA_Container.Dock = DockStyle.Fill;

            _Risk.CheckBoxes = false;
            _Risk.View = View.Details;
            _Risk.Columns.Add("");
            _Risk.Columns[0].Width = -2;
            _Risk.HeaderStyle = ColumnHeaderStyle.None;

            ListViewItem lvi = new ListViewItem("Minimal");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Minimal)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserMinimal)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("Low");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Low)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserLow)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("Moderate");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Moderate)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserModerate)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("High");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in High)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserHigh)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }
            _Risk.FullRowSelect = true;
            _Risk.Activation = ItemActivation.OneClick;
            _Risk.MultiSelect = false;
            _Risk.Columns[0].Width = _Risk.Width - 15;
        }
        /// <summary>
        /// Uses the same left-button and header filtering as PresentingProblemClick.
        /// </summary>
        public void DiagnositicProblemClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ListViewItem lvi = ((ListView)sender).GetItemAt(e.X, e.Y);
                if (lvi != null && lvi.BackColor != Color.DarkGray) { DiagnositicItem(lvi); }
            }
        }
        public void DiagnositicProblemKeyPress(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                if (((ListView)sender).SelectedItems.Count > 0)
                {
                    ListViewItem lvi = ((ListView)sender).SelectedItems[0];
                    if (lvi.BackColor != Color.DarkGray) { DiagnositicItem(lvi); }
                }
            }
        }
        /// <summary>
        /// Follows PresentingItem's color rule. Its remove path goes through RemoveDiagnosticItem,
        /// which runs one more risk calculation than the other two lists do.
        /// </summary>
        public void DiagnositicItem(ListViewItem lvi)
        {
            if (lvi.ForeColor != Color.DarkGray)
            {
                if (lvi.ForeColor != Color.Maroon)
                {
                    lvi.ForeColor = Color.Maroon;
                    lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                    AddDiagnosticItem(lvi.Tag.ToString());
                }
                else
                {
                    lvi.ForeColor = Color.Black;
                    lvi.Font = new Font(lvi.Font, FontStyle.Regular);
                    RemoveDiagnosticItem(lvi.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// Same layout as SetPresentingProblemRisk, drawn from category 3 of both session lists.
        /// </summary>
        public void SetManagementOptionsRisk(ListView _Risk)
        { // Builds Management Options Display List
            // Get Risk Element rows for Management Options
            IEnumerable<clsRiskElementsData> cre = from r in MibemexVariables.GetData<IEnumerable<clsRiskElementsData>>("RiskElements")
                                                   where r.CategoryID == 3
                                                   select r;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> ure = from r in MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("UserRiskElements")
                                                   where r.RiskCategoryID == 3
                                                   select r;
            // Get Risk Element rows for each level
            // Minimal
            IEnumerable<clsRiskElementsData> Minimal = from m in cre where m.LevelID == 1 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserMinimal = from m in ure where m.RiskLevelID == 1 select m;
            // Low
            IEnumerable<clsRiskElementsData> Low = from m in cre where m.LevelID == 2 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserLow = from m in ure where m.RiskLevelID == 2 select m;
            // Moderate
            IEnumerable<clsRiskElementsData> Moderate = from m in cre where m.LevelID == 3 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserModerate = from m in ure where m.RiskLevelID == 3 select m;
            // High
            IEnumerable<clsRiskElementsData> High = from m in cre where m.LevelID == 4 select m;
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> UserHigh = from m in ure where m.RiskLevelID == 4 select m;

            // Create Panel to Display List Items
            Panel pnl_MGT_Container = new Panel();
            pnl_MGT_Container.Dock = DockStyle.Fill;

            _Risk.CheckBoxes = false;
            _Risk.View = View.Details;
            _Risk.Columns.Add("");
            _Risk.Columns[0].Width = -2;
            _Risk.HeaderStyle = ColumnHeaderStyle.None;

            ListViewItem lvi = new ListViewItem("Minimal");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Minimal)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserMinimal)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("Low");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Low)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserLow)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("Moderate");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in Moderate)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserModerate)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }

            lvi = new ListViewItem("High");
            lvi.BackColor = Color.DarkGray;
            lvi.ForeColor = Color.White;
            lvi.Font = new Font(lvi.Font, FontStyle.Bold);
            lvi.Tag = -1;
            _Risk.Items.Add(lvi);
            foreach (clsRiskElementsData richtxtbx in High)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.Description);
                rtb.Tag = richtxtbx.ElementID;
                _Risk.Items.Add(rtb);
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData richtxtbx in UserHigh)
            {
                ListViewItem rtb = new ListViewItem(richtxtbx.RiskDescription);
                rtb.Tag = richtxtbx.RiskElementID;
                _Risk.Items.Add(rtb);
            }
            _Risk.FullRowSelect = true;
            _Risk.Activation = ItemActivation.OneClick;
            _Risk.MultiSelect = false;
            _Risk.Columns[0].Width = _Risk.Width - 15;
        }
        public void ManagementOptionsClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ListViewItem lvi = ((ListView)sender).GetItemAt(e.X, e.Y);
                if (lvi != null && lvi.BackColor != Color.DarkGray) { ManagementOptionsItem(lvi); }
            }
        }
        public void ManagementOptionsKeyPress(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                if (((ListView)sender).SelectedItems.Count > 0)
                {
                    ListViewItem lvi = ((ListView)sender).SelectedItems[0];
                    if (lvi.BackColor != Color.DarkGray) { ManagementOptionsItem(lvi); }
                }
            }
        }
        /// <summary>
        /// Follows PresentingItem's color rule, writing to the Management container under the
        /// active branch's Risk element.
        /// </summary>
        public void ManagementOptionsItem(ListViewItem lvi)
        {
            if (lvi.ForeColor != Color.DarkGray)
            {
                if (lvi.ForeColor != Color.Maroon)
                {
                    lvi.ForeColor = Color.Maroon;
                    lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                    AddManagementItem(lvi.Tag.ToString());
                }
                else
                {
                    lvi.ForeColor = Color.Black;
                    lvi.Font = new Font(lvi.Font, FontStyle.Regular);
                    RemoveManagementItem(lvi.Tag.ToString());
                }
            }
        }

        // CMS Level Diagnistic Methods
        public void AddCMSDiagnosisItem(int _DiagID, string _Value)
        {
            // Appends a DiagnosisItem element with ID "12" and the given text under CMS/Diagnosis,
            // without checking whether the ID already exists. Adding ID 12 twice leaves two
            // elements, and RemoveCMSDiagnosisItem then deletes both.
            XElement parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strDiagnosis);
            XElement xel = new XElement(m_strDiagnosisItem, new XAttribute(a_strID, _DiagID.ToString()));
            xel.Value = _Value;
            parent.Add(xel);
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetDiagnosis();
        }

        /// <summary>
        /// Shared handler for every hooked check box and combo box; it does nothing unless Click
        /// has subscribers. A check box raises Click only when it becomes unchecked, with
        /// CatagoryID 0. A combo box raises it on every selection change, with CatagoryID 1. Both
        /// use TypeID 3 and take ElementID from the Tag text, or 0 when that text is not an
        /// integer: Tag "17" gives 17 and Tag "abc" gives 0.
        /// </summary>
        private void handleCheckChange(object sender, EventArgs e)
        {
            if (Click != null)
            {
                if (sender as CheckBox != null)
                {
                    CheckBox cb = (CheckBox)sender;
                    if (!cb.Checked)
                    {
                        interfaceArg p = new interfaceArg();
                        p.TypeID = 3;
                        if (!Int32.TryParse(cb.Tag.ToString(), out p.ElementID))
                        {
                            p.ElementID = 0;
                        }
                        p.CatagoryID = 0;
                        Click(sender, p);
                    }
                }
                if (sender as ComboBox != null)
                {
                    ComboBox cb = (ComboBox)sender;
                    interfaceArg p = new interfaceArg();
                    p.TypeID = 3;
                    if (!Int32.TryParse(cb.Tag.ToString(), out p.ElementID))
                    {
                        p.ElementID = 0;
                    }
                    p.CatagoryID = 1;
                    Click(sender, p);

                }


            }
        }
        /// <summary>
        /// Removes every DiagnosisItem whose ID text equals the integer's text. When nothing
        /// matches, only the label refresh happens. Each item needs an ID attribute, because the
        /// filter reads it directly.
        /// </summary>
        public void RemoveCMSDiagnosisItem(int _DiagID)
        {
            xdoc_Decision.Element(m_strDecision)
                           .Element(m_strCMS)
                           .Element(m_strDiagnosis)
                           .Elements(m_strDiagnosisItem)
                           .Where(o => o.Attribute(a_strID).Value == _DiagID.ToString())
                           .Remove();
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetDiagnosis();
        }
        /// <summary>
        /// Points the shared calculator at this instance's document before calculating, because the
        /// calculator is a single session object that other methods and instances also assign. It
        /// then reads the active branch's Diagnosis Value and Level and formats them as "Value -
        /// Level", with "None" for an empty Value. For example, Value "2" with Level "Low" gives "2
        /// - Low", and a node never calculated gives "None - ".
        /// </summary>
        public string GetDiagnosis()
        {
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").DecisionXML = xdoc_Decision;
            string dec_Val;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    // Calculate amd set the CMS decision for diagnosis management
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSDiagnosisManagementOptions();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strDiagnosis).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strDiagnosis).Attribute("Level").Value;

                case MDMType.Trailblazer:
                    // Calculate and set the Trailblazer decision for diagnosis
                    // Trailblazer does not have a 1-4 scale
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDiagnosis();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strDiagnosis).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strDiagnosis).Attribute("Level").Value;

                // Other runs the CMS calculation and reads the CMS branch, as the default case
                // does.
                case MDMType.Other:
                    // Calculate amd set the CMS decision for diagnosis management
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSDiagnosisManagementOptions();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strDiagnosis).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strDiagnosis).Attribute("Level").Value;

                default:
                    // Calculate amd set the CMS decision for diagnosis management
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSDiagnosisManagementOptions();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strDiagnosis).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strDiagnosis).Attribute("Level").Value;

            }
        }
        // CMS Level Complexity Methods
        public void AddCMSComplexityItem(int _DiagID, string _Value)
        {
            // Same shape as AddCMSDiagnosisItem, under CMS/Complexity. The label then shows
            // GetComplexity's result.
            XElement parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strComplexity);
            XElement xel = new XElement(m_strComplexityItem, new XAttribute(a_strID, _DiagID.ToString()));
            xel.Value = _Value;
            parent.Add(xel);
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetComplexity();
        }
        public void RemoveCMSComplexityItem(int _DiagID)
        {
            xdoc_Decision.Element(m_strDecision)
                           .Element(m_strCMS)
                           .Element(m_strComplexity)
                           .Elements(m_strComplexityItem)
                           .Where(o => o.Attribute(a_strID).Value == _DiagID.ToString())
                           .Remove();
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetComplexity();
        }

        /// <summary>
        /// For CMS, Other and default, recalculates and reads CMS/Complexity. For Trailblazer, runs
        /// the management-options calculation and reads Trailblazer's direct Management child,
        /// because that branch has no Complexity element. Formatting follows GetDiagnosis.
        /// </summary>
        public string GetComplexity()
        {
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").DecisionXML = xdoc_Decision;
            string dec_Val;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    // Calculate amd set the CMS decision for amount and complexity
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSAmountComplexityOfData();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strComplexity).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strComplexity).Attribute("Level").Value;

                case MDMType.Trailblazer:
                    // Calculate and set the Trailblazer decision
                    // Trailblazer does not have a 1-4 scale
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerManagementOptions();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strManagement).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strManagement).Attribute("Level").Value;

                case MDMType.Other:
                    // Calculate amd set the CMS decision for amount and complexity
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSAmountComplexityOfData();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strComplexity).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strComplexity).Attribute("Level").Value;

                default:
                    // Calculate amd set the CMS decision for amount and complexity
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSAmountComplexityOfData();
                    dec_Val = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strComplexity).Attribute(a_strValue).Value;
                    return ((dec_Val == "") ? "None" : dec_Val) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strComplexity).Attribute("Level").Value;

            }
        }

        // TrailBlazer Level Diagnsi Methods
        public void SetTBDiagnosis(int _TotalPoints)
        {
            // Stores the total as the DiagnosisCount attribute of Trailblazer/Diagnosis, so 3
            // becomes DiagnosisCount "3". CreateXML always creates that element, so documents
            // built here take the update branch. The label then shows GetDiagnosis, which reruns
            // the Trailblazer diagnosis calculation when mdm_Type is Trailblazer.
            XElement parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer);
            if (parent.Elements(m_strDiagnosis).Count() == 0)
            {
                XElement xel = new XElement(m_strDiagnosis,
                    new XAttribute("DiagnosisCount", _TotalPoints),
                    new XAttribute("Level", ""),
                    new XAttribute("Value", "")
                    );
            }
            else
            {
                parent.Element(m_strDiagnosis).Attribute("DiagnosisCount").Value = _TotalPoints.ToString();
            }
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetDiagnosis();
        }

        // TrailBlazer Level Management Option Methods
        public void RemoveTBManagement(string _ManagementID, bool _Calculate)
        {
            // Removes only the first ManagementItem whose ID equals _ManagementID; an absent ID or
            // an empty container does nothing. With _Calculate false, a caller can remove several
            // items and refresh lblMDMLevel once at the end.
            XElement parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strManagement);
            if (parent.HasElements)
            {
                XElement xel = parent.Elements(m_strManagementItem)
                               .Where(o => o.Attribute(a_strID).Value == _ManagementID)
                               .FirstOrDefault();
                if (xel != null)
                {
                    xel.Remove();
                }
            }
            if (_Calculate) { ((Label)ht_Controls["lblMDMLevel"]).Text = GetComplexity(); }
        }
        /// <summary>
        /// Appends without checking for the ID. Because RemoveTBManagement drops one match per
        /// call, an item added twice needs two removes.
        /// </summary>
        public void AddTBManagementItem(string _ManagementID, string _Value, bool _Calculate)
        {
            XElement parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strManagement);
            XElement xel = new XElement(m_strManagementItem, new XAttribute(a_strID, _ManagementID));
            xel.Value = _Value;
            parent.Add(xel);
            if (_Calculate) { ((Label)ht_Controls["lblMDMLevel"]).Text = GetComplexity(); }
        }

        // TrailBlazer Data Methods
        public string GetData()
        {
            // Always recalculates and reads the Trailblazer Data node, whatever mdm_Type is, and
            // formats the result like GetDiagnosis.
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").DecisionXML = xdoc_Decision;
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDataReviewed();
            string dec_Value = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strData).Attribute(a_strValue).Value;
            return ((dec_Value == "") ? "None" : dec_Value) + " - " + xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strData).Attribute("Level").Value;

        }
        public void AddTBDataItem(string _DataID, string _Value)
        {
            XElement parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strData);
            // As with the CMS items, a repeated ID produces a second element. RemoveTBDataItem
            // removes only the first match.
            XElement xel = new XElement(m_strDataItem, new XAttribute(a_strID, _DataID));
            xel.Value = _Value;
            parent.Add(xel);
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetData();


        }
        public void RemoveTBDataItem(string _DataID)
        {
            XElement parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strData);
            if (parent.HasElements)
            {
                XElement xel = parent.Elements(m_strDataItem)
                               .Where(o => o.Attribute(a_strID).Value == _DataID)
                               .FirstOrDefault();
                if (xel != null)
                {
                    xel.Remove();
                }
            }
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetData();
        }

        // Risk Methods
        public void AddPresentingItem(string _ItemID)
        {
            // Every MDMType value has a case, with Other mapped to the CMS branch. The switch has
            // no default, so parent could stay null only for a value outside the enum.
            XElement parent = null;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strPresenting);
                    break;
                case MDMType.Trailblazer:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strRisk).Element(m_strPresenting);
                    break;
                case MDMType.Other:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strPresenting);
                    break;
            }
            // For Trailblazer the item goes under Trailblazer/Risk/Presenting, so the calculator
            // sees it only when scoring the Trailblazer branch.
            AddRiskItem(parent, _ItemID);
        }
        public void RemovePresentingItem(string _ItemID)
        {
            XElement parent = null;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strPresenting);
                    break;
                case MDMType.Trailblazer:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strRisk).Element(m_strPresenting);
                    break;
                case MDMType.Other:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strPresenting);
                    break;
            }
            // Uses the same container choice as AddPresentingItem, so add and remove always
            // address the same element.
            RemoveRiskItem(parent, _ItemID);
        }
        public void AddDiagnosticItem(string _ItemID)
        {
            XElement parent = null;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strDiagnostic);
                    break;
                case MDMType.Trailblazer:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strRisk).Element(m_strDiagnostic);
                    break;
                case MDMType.Other:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strDiagnostic);
                    break;
            }
            AddRiskItem(parent, _ItemID);
        }
        public void RemoveDiagnosticItem(string _ItemID)
        {
            XElement parent = null;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strDiagnostic);
                    break;
                case MDMType.Trailblazer:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strRisk).Element(m_strDiagnostic);
                    break;
                case MDMType.Other:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strDiagnostic);
                    break;
            }
            RemoveRiskItem(parent, _ItemID);
            // Diagnostic removal also forces a risk recalculation. Other's items live in the CMS
            // branch, so Other is scored as CMS.
            MibemexVariables.GetData<clsMibemexCalculator>("Calculator").CalculateMDMRisk((mdm_Type == MDMType.CMS || mdm_Type == MDMType.Other) ? clsMibemexCalculator.MDMType.CMS : clsMibemexCalculator.MDMType.Trailblazer);
        }
        /// <summary>
        /// Management risk rows go under Risk/Management of the active branch, not the Trailblazer
        /// Management child that AddTBManagementItem fills.
        /// </summary>
        public void AddManagementItem(string _ItemID)
        {
            XElement parent = null;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strManagement);
                    break;
                case MDMType.Trailblazer:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strRisk).Element(m_strManagement);
                    break;
                case MDMType.Other:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strManagement);
                    break;
            }
            AddRiskItem(parent, _ItemID);
        }
        public void RemoveManagementItem(string _ItemID)
        {
            XElement parent = null;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strManagement);
                    break;
                case MDMType.Trailblazer:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strRisk).Element(m_strManagement);
                    break;
                case MDMType.Other:
                    parent = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Element(m_strManagement);
                    break;
            }
            RemoveRiskItem(parent, _ItemID);
        }

        /// <summary>
        /// Looks up the element's level, first in the provided list by ElementID text and then in
        /// the office list by RiskElementID. It writes a RiskItem element such as ID "12" with
        /// Level "3" into the given container. Because the provided list is searched first, an
        /// office ID whose text equals a provided ID takes the provided row's level. There is no
        /// duplicate check, but the toggle methods add only when a row turns Maroon, which keeps
        /// one item per selected row.
        /// </summary>
        private void AddRiskItem(XElement _RiskType, string _ItemID)
        {
            string level = "";
            clsRiskElementsData linqRiskElements = MibemexVariables.GetData<IEnumerable<clsRiskElementsData>>("RiskElements").Where(o => o.ElementID.ToString() == _ItemID).FirstOrDefault();
            if (linqRiskElements == null) // if there is not data in the risk elements, its either a duff element or a user created one
            {
                level = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("UserRiskElements").Where(o => o.RiskElementID == _ItemID).Select(o => o.RiskLevelID).FirstOrDefault().ToString();
            } else
            {
                level = linqRiskElements.LevelID.ToString();
            }
            XElement xel = new XElement(m_strRiskItem);
            xel.Add(new XAttribute(a_strID, _ItemID));
            xel.Add(new XAttribute(a_strLevel, level));
            // _RiskType is the container chosen by the caller's switch, for example
            // CMS/Risk/Presenting.
            _RiskType.Add(xel);

            // Tell the UI to change the risk label
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetRisk();
        }
        /// <summary>
        /// Removes every RiskItem with the given ID; none matching is a no-op. It then raises Click
        /// with this object as sender, TypeID 3, CatagoryID 6 and ElementID parsed from the ID, or
        /// 0 when the ID is not an integer.
        /// </summary>
        private void RemoveRiskItem(XElement _RiskType, string _ItemID)
        {
            _RiskType.Elements("RiskItem").Where(o => o.Attribute("ID").Value == _ItemID.ToString()).Remove();
            if (Click != null)
            {
                interfaceArg p = new interfaceArg();
                p.TypeID = 3;
                if (!Int32.TryParse(_ItemID, out p.ElementID))
                {
                    p.ElementID = 0;
                }
                p.CatagoryID = 6;
                Click(this, p);
            }

            // Tell the UI to change the risk label
            ((Label)ht_Controls["lblMDMLevel"]).Text = GetRisk();
        }
        /// <summary>
        /// Each case computes the scheme flag again from mdm_Type: 0 for CMS, 1 otherwise. Other
        /// keeps its items in the CMS branch, so it is scored as CMS and read from there.
        /// </summary>
        private string GetRisk()
        {
            // Assigning the document first makes the calculator score this instance's items rather
            // than those of whichever document it held before.
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").DecisionXML = xdoc_Decision;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk((clsMibemexCalculator.MDMType)((mdm_Type == MDMType.CMS) ? 0 : 1));
                    // Risk results come only from the branch's Risk Value attribute. Unlike
                    // GetDiagnosis, no Level is appended and an empty Value comes back as empty
                    // text.
                    return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Attribute(a_strValue).Value;

                case MDMType.Trailblazer:
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk((clsMibemexCalculator.MDMType)((mdm_Type == MDMType.CMS) ? 0 : 1));
                    return xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Element(m_strRisk).Attribute(a_strValue).Value;

                case MDMType.Other:
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk(clsMibemexCalculator.MDMType.CMS);
                    return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Attribute(a_strValue).Value;
                default:
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk((clsMibemexCalculator.MDMType)((mdm_Type == MDMType.CMS) ? 0 : 1));
                    return xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Element(m_strRisk).Attribute(a_strValue).Value;
            }
        }

        // Decision XML
        public XDocument DecisionXML
        {
            // Returns the live document this instance edits. Changes a caller makes through it
            // show up in later calculations here.
            get { return xdoc_Decision; }
        }

        /// <summary>
        /// Reruns every part calculation for the active branch, then the overall decision level,
        /// and finally the CPT code; the decision-level step comes after the part steps.
        /// ComponentLabel is updated only while DecisionControl is visible. For MDMType.Other
        /// neither case matches, so only CalculateCPTCode runs.
        /// </summary>
        public void SetDecision()
        {
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").DecisionXML = xdoc_Decision;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSAmountComplexityOfData();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSDiagnosisManagementOptions();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk(clsMibemexCalculator.MDMType.CMS);

                    // Runs after the diagnosis, complexity and risk steps above.
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSDecisionLevel();
                    // Decison Section - update the label to show the new decision level
                    if (MibemexVariables.GetData<Control>("DecisionControl").Visible)
                    {
                        MibemexVariables.GetData<Label>("ComponentLabel").Text = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute("Value").Value;
                    }
                    break;
                case MDMType.Trailblazer:
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDiagnosis();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerManagementOptions();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDataReviewed();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk(clsMibemexCalculator.MDMType.Trailblazer);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDecisionLevel();
                    // Decison Section - update the label to show the new decision level
                    if (MibemexVariables.GetData<Control>("DecisionControl").Visible)
                    {
                        MibemexVariables.GetData<Label>("ComponentLabel").Text = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Attribute("Value").Value;
                    }
                    break;
            }
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();

        }
        /// <summary>
        /// Refreshes lblMDMLevel for the part on the selected tab. The tab order is 0 diagnosis, 1
        /// complexity, 2 risk for CMS, and 0 diagnosis, 1 management, 2 data, 3 risk for
        /// Trailblazer. Any other index leaves the label unchanged. It then reruns every
        /// calculation as SetDecision() does; for Other only the CPT code step runs.
        /// </summary>
        public void SetDecision(TabControl _MDM)
        {
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").DecisionXML = xdoc_Decision;
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    // The Get* call already runs one calculation; the full sequence after it then
                    // recalculates all parts, so the order of these two steps does not change the
                    // final document.
                    switch (_MDM.SelectedIndex)
                    {
                        case 0:
                            ((Label)ht_Controls["lblMDMLevel"]).Text = GetDiagnosis();
                            break;
                        case 1:
                            ((Label)ht_Controls["lblMDMLevel"]).Text = GetComplexity();
                            break;
                        case 2:
                            ((Label)ht_Controls["lblMDMLevel"]).Text = GetRisk();
                            break;
                    }

                    // Calculate and set values that may be effected by the base data for CMS
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSAmountComplexityOfData();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSDiagnosisManagementOptions();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk(clsMibemexCalculator.MDMType.CMS);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCMSDecisionLevel();

                    // Decison Section - update the label to show the new decision level
                    if (MibemexVariables.GetData<Control>("DecisionControl").Visible)
                    {
                        MibemexVariables.GetData<Label>("ComponentLabel").Text = xdoc_Decision.Element(m_strDecision).Element(m_strCMS).Attribute("Value").Value;
                    }
                    break;
                case MDMType.Trailblazer:
                    switch (_MDM.SelectedIndex)
                    {
                        case 0:
                            ((Label)ht_Controls["lblMDMLevel"]).Text = GetDiagnosis();
                            break;
                        case 1:
                            ((Label)ht_Controls["lblMDMLevel"]).Text = GetComplexity();
                            break;
                        case 2:
                            ((Label)ht_Controls["lblMDMLevel"]).Text = GetData();
                            break;
                        case 3:
                            ((Label)ht_Controls["lblMDMLevel"]).Text = GetRisk();
                            break;
                    }
                    // Calculate and set values that may be effected by the base data for Trailblazer
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDiagnosis();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerManagementOptions();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDataReviewed();
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateMDMRisk(clsMibemexCalculator.MDMType.Trailblazer);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateTrailblazerDecisionLevel();
                    // Decison Section - update the label to show the new decision level
                    if (MibemexVariables.GetData<Control>("DecisionControl").Visible)
                    {
                        MibemexVariables.GetData<Label>("ComponentLabel").Text = xdoc_Decision.Element(m_strDecision).Element(m_strTrailblazer).Attribute("Value").Value;
                    }
                    break;
            }
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
        }
        public void UpdateCode()
        {

        }
        /// <summary>
        /// Numeric form of mdm_Type: 2 for Trailblazer and 1 for every other value, Other included.
        /// </summary>
        public int DecisionTypeID
        {
            get
            {
                switch (mdm_Type)
                {
                    case MDMType.CMS:
                        return 1;
                    case MDMType.Trailblazer:
                        return 2;
                    case MDMType.Other:
                        return 1;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Walks the control tree depth first. It hooks every CheckBox and ComboBox to
        /// handleCheckChange and indexes every named control by Name. When two controls share a
        /// name, the first one reached keeps the key. Calling it again on the same tree leaves the
        /// index unchanged, but hooks the handler a second time and adds the controls to
        /// controlsWithEventHandler again.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            // load the on-change handle here
            if (checkChangeHandler == null)
            {
                checkChangeHandler = new EventHandler(this.handleCheckChange);
            }
            if (controlsWithEventHandler == null)
            {
                controlsWithEventHandler = new List<Control>();

            }

            // Times each call, nested calls included, and prints the milliseconds to the console,
            // so a deep tree prints one line per container.
            DateTime startTime = DateTime.Now;

            foreach (Control c in _Controls)
            {
                if (c as CheckBox != null)
                {
                    ((CheckBox)c).CheckStateChanged += checkChangeHandler;
                    controlsWithEventHandler.Add(c);
                }
                if (c as ComboBox != null)
                {
                    ((ComboBox)c).SelectedIndexChanged += checkChangeHandler;
                    controlsWithEventHandler.Add(c);

                }
                // Unnamed controls are not indexed and cannot be reached through ht_Controls,
                // although their check box or combo box handler is still hooked.
                if (c.Name.Length > 0 && !ht_Controls.Contains(c.Name))
                {
                    ht_Controls.Add(c.Name, c);
                }
                if (c.HasChildren)
                {
                    // Recursion reuses the same handler and list, so nested controls are tracked
                    // exactly like top-level ones.
                    SetControls(c.Controls);
                }
            }

            TimeSpan elapsed = DateTime.Now - startTime;
            Console.WriteLine("making new setting controls inner: {0}", elapsed.TotalMilliseconds);
        }

        public Hashtable DecisionControls
        {
            get { return ht_Controls; }
        }

        /// <summary>
        /// Returns the controls to a blank visit. It sets each combo to an empty selection and
        /// unchecks each checked box, and each uncheck raises Click through handleCheckChange.
        /// Every Maroon risk row is toggled off through the same methods that user clicks use,
        /// which removes its RiskItem and recalculates. Only controls whose exact type is ComboBox
        /// or CheckBox are touched; subclasses are not.
        /// </summary>
        public void Reset()
        {
            // Reset Combos
            foreach (ComboBox o in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(ComboBox)))
            {
                o.SelectedItem = "";
            }

            // Uncheck All Checkboxes

            foreach (var o in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(CheckBox)))
            {
                CheckBox tmp_cb = (CheckBox)o;
                // Only boxes that are checked get changed, so only those fire CheckStateChanged
                // and raise Click.
                if (tmp_cb.Checked) { tmp_cb.Checked = false; }
            }
            // Unhighlight Risk Elements
            foreach (ListViewItem lvi in ((ListView) ht_Controls["lsvPresentingProblemRisk"]).Items.Cast<ListViewItem>().Where(o => o.ForeColor == Color.Maroon)) PresentingItem(lvi);
            // Toggling inside the loop changes only item colors, not the Items collection, so the
            // filtered enumeration keeps running. Each row turns Black and leaves the filter.
            foreach (ListViewItem lvi in ((ListView)ht_Controls["lsvDiagnosticProblemsRisk"]).Items.Cast<ListViewItem>().Where(o => o.ForeColor == Color.Maroon)) DiagnositicItem(lvi);
            foreach (ListViewItem lvi in ((ListView)ht_Controls["lsvManagementOptionsRisk"]).Items.Cast<ListViewItem>().Where(o => o.ForeColor == Color.Maroon)) ManagementOptionsItem(lvi);
            // Tab and grid resets depend on the branch; Other resets no tabs and no grid.
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    ((TabControl) ht_Controls["tabcMarshfield"]).SelectedIndex = 0;
                    ((TabControl) ht_Controls["tabcManagementOptionsSelected"]).SelectedIndex = 0;
                    break;
                case MDMType.Trailblazer:
                    ((DataGridView) ht_Controls["grdTrailblazerProblems"]).Rows.Clear();
                    ((Label) ht_Controls["lblPlausibleDiagnoses"]).Text = "0";
                    ((Label) ht_Controls["lblNewDrugs"]).Text = "0";
                    ((TabControl) ht_Controls["tabcTrailblazers"]).SelectedIndex = 0;
                    ((TabControl) ht_Controls["tabcManagementOptionsSelected"]).SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Restores a saved CMS visit into the controls. Combos are matched by substring: the first
        /// item whose text contains the stored number is selected, so a stored 4 selects "4+".
        /// Check boxes are only ever set to true here, so calling Reset first clears earlier state.
        /// Check boxes map to fields the same way Save reads them back, for example
        /// cbxOpenPercutaneous holds ReviewLabTests, so a change on one side needs the same change
        /// on the other.
        /// </summary>
        public void LoadCMS(clsVisitCMSDecisionData VisitDecisionData)
        {
            ComboBox cbo;

            // Combo Box for Self VisitCMSDecisionData.NumberOfDiagnosis.ToString();
            cbo = (ComboBox)ht_Controls["cboSelf"];
            // A stored value that matches no item leaves the combo's current selection as it is.
            IEnumerable<string> lstSel = from o in cbo.Items.Cast<string>() where o.Contains(VisitDecisionData.NumberOfDiagnosis.ToString()) select o;
            if (lstSel.Any()) { cbo.SelectedItem = lstSel.First(); }
            // Combo Box for Visualization Of Image VisitCMSDecisionData.EstablishedImproved.ToString();
            cbo = (ComboBox)ht_Controls["cboVisualizationOfImage"];
            IEnumerable<string> lstVis = from o in cbo.Items.Cast<string>() where o.Contains(VisitDecisionData.EstablishedImproved.ToString()) select o;
            if (lstVis.Any()) { cbo.SelectedItem = lstVis.First(); }
            // Combo Box For Medical Section CPT VisitCMSDecisionData.EstablishedFailing.ToString();
            cbo = (ComboBox)ht_Controls["cboMedicalSectionCPT"];
            IEnumerable<string> lstMed = from o in cbo.Items.Cast<string>() where o.Contains(VisitDecisionData.EstablishedFailing.ToString()) select o;
            if (lstMed.Any()) { cbo.SelectedItem = lstMed.First(); }
            // Combo Box for Diagnosis VisitCMSDecisionData.NewNoAdditionalWork.ToString();
            cbo = (ComboBox)ht_Controls["cboDiagnosis"];
            IEnumerable<string> lstDia = from o in cbo.Items.Cast<string>() where o.Contains(VisitDecisionData.NewNoAdditionalWork.ToString()) select o;
            if (lstDia.Any()) { cbo.SelectedItem = lstDia.First(); }
            // Combo Box for Drug Management VisitCMSDecisionData.NewAdditionalWork.ToString();
            cbo = (ComboBox)ht_Controls["cboDrugManagement"];
            IEnumerable<string> lstDM = from o in cbo.Items.Cast<string>() where o.Contains(VisitDecisionData.NewAdditionalWork.ToString()) select o;
            if (lstDM.Any()) { cbo.SelectedItem = lstDM.First(); }

            // Check Boxes
            if (VisitDecisionData.ReviewLabTests) { ((CheckBox)ht_Controls["cbxOpenPercutaneous"]).Checked = true; }
            if (VisitDecisionData.ReviewRadiology) { ((CheckBox)ht_Controls["cbxClosed"]).Checked = true; }
            if (VisitDecisionData.ReviewMedicine) { ((CheckBox)ht_Controls["bxComplexInsulin"]).Checked = true; }
            if (VisitDecisionData.DiscussTests) { ((CheckBox)ht_Controls["cbxConservative"]).Checked = true; }
            if (VisitDecisionData.IndependentReview) { ((CheckBox)ht_Controls["cbxJoint"]).Checked = true; }
            if (VisitDecisionData.DiscussOldRecords) { ((CheckBox)ht_Controls["cbxDecision"]).Checked = true; }
            if (VisitDecisionData.ReviewOldRecords) { ((CheckBox)ht_Controls["cbxOther"]).Checked = true; }

            string strData = "";
            // Risk holds GZip-compressed XML of the shape table > row with a RiskElementID
            // attribute, as Save writes it. A null or blank payload leaves the lists unchanged.
            if (VisitDecisionData.Risk != null)
            {
                strData = DataConversion.GZipToString(VisitDecisionData.Risk);
                if (strData.Trim().Length > 0)
                {
                    XDocument xelData = XDocument.Parse(strData);
                    // RiskIDs is deferred and is re-enumerated for each Contains test. It reads
                    // the document already parsed, so the text is parsed only once.
                    IEnumerable<string> RiskIDs = from o in xelData.Element("table").Elements("row")
                                                  select o.Attribute("RiskElementID").Value;

                    // Check Presenting Problem Risk Boxes
                    foreach (ListView _control in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(ListView)))
                    {
                        // Scans every ListView in the index and toggles the rows whose Tag text
                        // appears among the saved IDs. A row that is already Maroon would turn
                        // off, so the lists should start unselected. Any list other than the
                        // presenting and diagnostic ones is handled as management.
                        foreach (ListViewItem lvi in _control.Items.Cast<ListViewItem>().Where(o => RiskIDs.Contains(o.Tag.ToString())))
                        {
                            if (_control.Name == "lsvPresentingProblemRisk")
                            {
                                PresentingItem(lvi);
                            }
                            else if (_control.Name == "lsvDiagnosticProblemsRisk")
                            {
                                DiagnositicItem(lvi);
                            }
                            else
                            {
                                ManagementOptionsItem(lvi);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Restores a saved Trailblazer visit. Unlike LoadCMS, check boxes are assigned both ways
        /// from the stored flags. Counts go into combo Text as digits, with 0 shown as empty and 4
        /// as "4+": 0 gives "", 2 gives "2" and 4 gives "4+". Save reverses this mapping.
        /// </summary>
        public void LoadTrailblazers(clsVisitTrailblazerDecisionData VisitDecisionData)
        {
            // Checkboxes
            // Placement of Cast, Splint, Traction
            ((CheckBox)ht_Controls["cbxOpenPercutaneous"]).Checked = VisitDecisionData.OpenProcedure;
            // Physical Therapy
            ((CheckBox)ht_Controls["cbxPhysical"]).Checked = VisitDecisionData.PhysicalTherapy;
            // Closed Treatment of Disclocation
            ((CheckBox)ht_Controls["cbxClosed"]).Checked = VisitDecisionData.ClosedTreatment;
            // Venous Access/IV Fluids
            ((CheckBox)ht_Controls["cbxIVFluid"]).Checked = VisitDecisionData.IVFluids;
            // Complex Insulin
            ((CheckBox)ht_Controls["bxComplexInsulin"]).Checked = VisitDecisionData.ComplexInsulin;
            // Conservative Measures
            ((CheckBox)ht_Controls["cbxConservative"]).Checked = VisitDecisionData.ConservativeMeasures;
            // Radiation Therapy
            ((CheckBox)ht_Controls["cbxRadiationTherapy"]).Checked = VisitDecisionData.RadiationTherapy;
            // Joint Injection
            ((CheckBox)ht_Controls["cbxJoint"]).Checked = VisitDecisionData.JointInjection;
            // Patient Education
            ((CheckBox)ht_Controls["cbxPatientEducation"]).Checked = VisitDecisionData.PatientEducation;
            // Decision to admit the patient to the hospital or SNF
            ((CheckBox)ht_Controls["cbxDecision"]).Checked = VisitDecisionData.AdmitHospital;
            // I Discussed the Case and Management Options with the Patient
            ((CheckBox)ht_Controls["cbxDiscuss"]).Checked = VisitDecisionData.DiscussCaseManagement_Options;
            // I Ordered Other Services
            ((CheckBox)ht_Controls["cbxOther"]).Checked = VisitDecisionData.Other;

            ((ComboBox)ht_Controls["cboLaboratory"]).Text = VisitDecisionData.LabProcedures.ToString().Replace("0", "").Replace("4", "4+");
            ((ComboBox)ht_Controls["cboImagingStudies"]).Text = VisitDecisionData.RadiologyProcedures.ToString().Replace("0", "").Replace("4", "4+");
            ((ComboBox)ht_Controls["cboMedicalSectionCPT"]).Text = VisitDecisionData.MedicalProcedures.ToString().Replace("0", "").Replace("4", "4+");
            ((ComboBox)ht_Controls["cboVisualizationOfImage"]).Text = VisitDecisionData.IndependentVisualizations.ToString().Replace("0", "").Replace("4", "4+");

            // I Ordered Other Services
            ((CheckBox)ht_Controls["cbxOther"]).Checked = VisitDecisionData.Other;
            // Discuss the results of the test
            ((CheckBox)ht_Controls["cbxDiscussTestResults"]).Checked = VisitDecisionData.DiscussTestResults;
            // I discussed the reason data was reviewed
            ((CheckBox)ht_Controls["cbxDiscussCaseResults"]).Checked = VisitDecisionData.DiscussCaseDataReviewed;
            // Physiologic Monitoring
            ((CheckBox)ht_Controls["cbxPhysiologicMonitoring"]).Checked = VisitDecisionData.PhysiologicMonitoring;
            // Order to review test listed without summary
            ((CheckBox)ht_Controls["cbxOrderReviewWithout"]).Checked = VisitDecisionData.OrderNoSummary;
            // Order to review test listed with written summary
            ((CheckBox)ht_Controls["cbxOrderReviewWith"]).Checked = VisitDecisionData.OrderSummary;

            // Problems Grid & Plausible Diagnosis / New Drugs
            DataGridView grdProblems = (DataGridView)ht_Controls["grdTrailblazerProblems"];
            string strData = "";
            // DecisionProblems holds GZip-compressed table > row XML. Each row is appended as a
            // new grid row, so Reset should clear the grid first.
            if (VisitDecisionData.DecisionProblems != null)
            {
                strData = DataConversion.GZipToString(VisitDecisionData.DecisionProblems);
                if (strData.Trim().Length > 0)
                {
                    XDocument xelData = XDocument.Parse(strData);
                    foreach (XElement e in xelData.Element("table").Elements("row"))
                    {
                        int rownum = grdProblems.Rows.Add();
                        DataGridViewRow dgvr = grdProblems.Rows[rownum];
                        for (int col = 0; col < grdProblems.Columns.Count; col++)
                        {
                            // Each column is filled from the attribute named after the column with
                            // spaces removed, so a column "My Column" reads attribute MyColumn.
                            // Every column must have that attribute, because the value is read
                            // without a null check.
                            dgvr.Cells[col].Value = e.Attribute(grdProblems.Columns[col].Name.Replace(" ", "")).Value;
                        }
                    }
                    /* set the plural diagnosis count and the new drugs count */
                    // Plausible Diagnosis
                    IEnumerable<string> col1 = from tp in grdProblems.Rows.Cast<DataGridViewRow>() select DataConversion.ToString(tp.Cells[1].Value);
                    // Sums the numeric cells in column 1 of every row, skipping empty ones, and
                    // caps the display at "4+". Cells "1", "", "2" give 3; cells "3", "2" give 5,
                    // shown as "4+". Column 2 below is treated the same way for lblNewDrugs.
                    int intTMP = 0;
                    foreach (string t in col1) { if (t.Length > 0) { intTMP += DataConversion.ToInteger(t); } }
                    ((Label)ht_Controls["lblPlausibleDiagnoses"]).Text = (intTMP >= 4 ? "4+" : intTMP.ToString());

                    // New Drugs
                    IEnumerable<string> col2 = from tp in grdProblems.Rows.Cast<DataGridViewRow>() select DataConversion.ToString(tp.Cells[2].Value);
                    intTMP = 0;
                    foreach (string t in col2) { if (t.Length > 0) { intTMP += DataConversion.ToInteger(t); } }
                    ((Label)ht_Controls["lblNewDrugs"]).Text = (intTMP >= 4 ? "4+" : intTMP.ToString());

                    //Set the decision.
                    TabControl MDM = (TabControl)ht_Controls["tabcTrailblazers"];
                    // The decision is recalculated only when problem rows were loaded, and before
                    // the risk rows are restored. Restoring the risk rows then refreshes the risk
                    // part through AddRiskItem.
                    SetDecision(MDM);
                }
            }

            /* Setup Decision Risk Elements */
            if (VisitDecisionData.DecisionRisk != null)
            {
                strData = DataConversion.GZipToString(VisitDecisionData.DecisionRisk);
                if (strData.Trim().Length > 0)
                {
                    XDocument xelData = XDocument.Parse(strData);
                    // Same ID extraction as LoadCMS, from DecisionRisk; a null or blank payload
                    // skips the restore.
                    IEnumerable<string> RiskIDs = from o in xelData.Element("table").Elements("row")
                                                  select o.Attribute("RiskElementID").Value;

                    // Check Presenting Problem Risk Boxes
                    foreach (ListView _control in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(ListView)))
                    {
                        foreach (ListViewItem lvi in _control.Items.Cast<ListViewItem>().Where(o => RiskIDs.Contains(o.Tag.ToString())))
                        {
                            if (_control.Name == "lsvPresentingProblemRisk")
                            {
                                PresentingItem(lvi);
                            }
                            else if (_control.Name == "lsvDiagnosticProblemsRisk")
                            {
                                DiagnositicItem(lvi);
                            }
                            else
                            {
                                ManagementOptionsItem(lvi);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the control state into the visit's decision object for the active branch,
        /// creating one and attaching it when Visit has none. MDMType.Other matches neither case,
        /// so nothing is written for it. VisitID comes from the session, not from Visit.
        /// </summary>
        public void Save(clsVisitMasterData Visit)
        {
            clsVisitCMSDecisionData cmsDecision;
            clsVisitTrailblazerDecisionData trailDecision;

            switch (mdm_Type)
            {
                case MDMType.CMS:
                    VisitCMSDecision cms_Decision = new VisitCMSDecision();
                    if (Visit.CMSDecision != null)
                    {
                        cmsDecision = Visit.CMSDecision;
                    } else
                    {
                        cmsDecision = new clsVisitCMSDecisionData();
                        Visit.CMSDecision = cmsDecision;
                    }
                    // Visit ID
                    cmsDecision.VisitID = MibemexVariables.GetData<string>("VisitID");

                    // Combo Box for Self 
                    ComboBox cbo_self = (ComboBox)ht_Controls["cboSelf"];
                    // A combo with no selection, or an empty one, leaves the stored field as it
                    // was. A choice such as "4+" is saved as 4 once the plus sign is removed.
                    if (cbo_self.SelectedItem != null && cbo_self.SelectedItem.ToString() != "")
                    {
                        cmsDecision.NumberOfDiagnosis = DataConversion.ToInteger(cbo_self.SelectedItem.ToString().Replace("+", ""));
                    }

                    // Combo Box for Visualization of Image
                    ComboBox cbo_visImage = (ComboBox)ht_Controls["cboVisualizationOfImage"];
                    if (cbo_visImage.SelectedItem != null && cbo_visImage.SelectedItem.ToString() != "")
                    {
                        cmsDecision.EstablishedImproved = DataConversion.ToInteger(cbo_visImage.SelectedItem.ToString().Replace("+", ""));
                    }
                    
                    // Combo Box for Medical Section CPT code
                    ComboBox cbo_medSectCPT = (ComboBox)ht_Controls["cboMedicalSectionCPT"];
                    if (cbo_medSectCPT.SelectedItem != null && cbo_medSectCPT.SelectedItem.ToString() != "")
                    {
                        cmsDecision.EstablishedFailing = DataConversion.ToInteger(cbo_medSectCPT.SelectedItem.ToString().Replace("+", ""));
                    }

                    // Combo Box for Diagnosis
                    ComboBox cbo_Diagnosis = (ComboBox)ht_Controls["cboDiagnosis"];
                    if (cbo_Diagnosis.SelectedItem != null && cbo_Diagnosis.SelectedItem.ToString() != "")
                    {
                        cmsDecision.NewNoAdditionalWork = DataConversion.ToInteger(cbo_Diagnosis.SelectedItem.ToString().Replace("+", ""));
                    }

                    // Combo Box for Drug Management
                    ComboBox cbo_drugManagement = (ComboBox)ht_Controls["cboDrugManagement"];
                    if (cbo_drugManagement.SelectedItem != null && cbo_drugManagement.SelectedItem.ToString() != "")
                    {
                        cmsDecision.NewAdditionalWork = DataConversion.ToInteger(cbo_drugManagement.SelectedItem.ToString().Replace("+", ""));
                    }

                    // Review Lab Tests
                    cmsDecision.ReviewLabTests = ((CheckBox)ht_Controls["cbxOpenPercutaneous"]).Checked;
                    // Review Radiology or Reports
                    cmsDecision.ReviewRadiology = ((CheckBox)ht_Controls["cbxClosed"]).Checked;
                    // Review Medicine Section
                    cmsDecision.ReviewMedicine = ((CheckBox)ht_Controls["bxComplexInsulin"]).Checked;

                    // Discuss test with performing physician
                    cmsDecision.DiscussTests = ((CheckBox)ht_Controls["cbxConservative"]).Checked;
                    // Independent review of image or tracing
                    cmsDecision.IndependentReview = ((CheckBox)ht_Controls["cbxJoint"]).Checked;

                    // Discussion of management options
                    cmsDecision.DiscussOldRecords = ((CheckBox)ht_Controls["cbxDecision"]).Checked;
                    // Review old medical records
                    cmsDecision.ReviewOldRecords = ((CheckBox)ht_Controls["cbxOther"]).Checked;

                    // Presenting Problem Risk Elements
                    IEnumerable<ListView> lvs = ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(ListView)).Cast<ListView>();
                    
                    // Collects the Tag of every Maroon row in every ListView in the index, in
                    // whatever order the Hashtable yields the lists. The result is a table of row
                    // elements with a RiskElementID attribute, then compressed; LoadCMS reads the
                    // same shape. With nothing selected, an empty table is still written.
                    XDocument risk = new XDocument();
                    XElement xel = new XElement("table");
                    foreach (var o in lvs)
                    {
                        foreach (var i in o.Items.Cast<ListViewItem>())
                        {
                            if (i.ForeColor == Color.Maroon)
                            {
                                xel.Add(new XElement("row", new XAttribute("RiskElementID", i.Tag.ToString())));
                            }
                        }
                    }
                    risk.Add(xel);
                    cmsDecision.Risk = DataConversion.StringToGZip(risk.ToString());
                    
                    break;
                case MDMType.Trailblazer:
                    // Reuses the existing Trailblazer object or attaches a new one, as the CMS
                    // case does.
                    if (Visit.TrailblazerDecision != null)
                    {
                        trailDecision = Visit.TrailblazerDecision;
                    } else
                    {
                        trailDecision = new clsVisitTrailblazerDecisionData();
                        Visit.TrailblazerDecision = trailDecision;
                    }
                    // Visit ID
                    trailDecision.VisitID = MibemexVariables.GetData<string>("VisitID");
                    // Placement of Cast, Splint, Traction
                    trailDecision.OpenProcedure = ((CheckBox)ht_Controls["cbxOpenPercutaneous"]).Checked;
                    // Physical Therapy
                    trailDecision.PhysicalTherapy = ((CheckBox)ht_Controls["cbxPhysical"]).Checked;
                    // Closed Treatment of Disclocation
                    trailDecision.ClosedTreatment = ((CheckBox)ht_Controls["cbxClosed"]).Checked;
                    // Venous Access/IV Fluids
                    trailDecision.IVFluids = ((CheckBox)ht_Controls["cbxIVFluid"]).Checked;
                    // Complex Insulin
                    trailDecision.ComplexInsulin = ((CheckBox)ht_Controls["bxComplexInsulin"]).Checked;
                    // Conservative Measures
                    trailDecision.ConservativeMeasures = ((CheckBox)ht_Controls["cbxConservative"]).Checked;
                    // Radiation Therapy
                    trailDecision.RadiationTherapy = ((CheckBox)ht_Controls["cbxRadiationTherapy"]).Checked;
                    // Joint Injection
                    trailDecision.JointInjection = ((CheckBox)ht_Controls["cbxJoint"]).Checked;
                    // Patient Education
                    trailDecision.PatientEducation = ((CheckBox)ht_Controls["cbxPatientEducation"]).Checked;
                    // Decision to admit the patient to the hospital or SNF
                    trailDecision.AdmitHospital = ((CheckBox)ht_Controls["cbxDecision"]).Checked;
                    // I Discussed the Case and Management Options with the Patient
                    trailDecision.DiscussCaseManagement_Options = ((CheckBox)ht_Controls["cbxDiscuss"]).Checked;
                    // I Ordered Other Services
                    trailDecision.Other = ((CheckBox)ht_Controls["cbxOther"]).Checked;

                    ComboBox cbx = (ComboBox)ht_Controls["cboLaboratory"];
                    // Empty text saves 0, "4+" saves 4, and anything else goes through
                    // DataConversion.ToInteger, the reverse of LoadTrailblazers' display mapping:
                    // "" gives 0, "2" gives 2 and "4+" gives 4.
                    trailDecision.LabProcedures = (cbx.Text == "") ? 0 : (cbx.Text == "4+") ? 4 : DataConversion.ToInteger(cbx.Text);
                    cbx = (ComboBox)ht_Controls["cboImagingStudies"];
                    trailDecision.RadiologyProcedures = (cbx.Text == "") ? 0 : (cbx.Text == "4+") ? 4 : DataConversion.ToInteger(cbx.Text);
                    cbx = (ComboBox)ht_Controls["cboMedicalSectionCPT"];
                    trailDecision.MedicalProcedures = (cbx.Text == "") ? 0 : (cbx.Text == "4+") ? 4 : DataConversion.ToInteger(cbx.Text);
                    cbx = (ComboBox)ht_Controls["cboVisualizationOfImage"];
                    trailDecision.IndependentVisualizations = (cbx.Text == "") ? 0 : (cbx.Text == "4+") ? 4 : DataConversion.ToInteger(cbx.Text);

                    // Discuss the results of the test
                    trailDecision.DiscussTestResults = ((CheckBox)ht_Controls["cbxDiscussTestResults"]).Checked;
                    // I discussed the reason data was reviewed
                    trailDecision.DiscussCaseDataReviewed = ((CheckBox)ht_Controls["cbxDiscussCaseResults"]).Checked;
                    // Physiologic Monitoring
                    trailDecision.PhysiologicMonitoring = ((CheckBox)ht_Controls["cbxPhysiologicMonitoring"]).Checked;
                    // Order to review test listed without summary
                    trailDecision.OrderNoSummary = ((CheckBox)ht_Controls["cbxOrderReviewWithout"]).Checked;
                    // Order to review test listed with written summary
                    trailDecision.OrderSummary = ((CheckBox)ht_Controls["cbxOrderReviewWith"]).Checked;

                    // Problems Grid
                    DataGridView grdProblems = (DataGridView)ht_Controls["grdTrailblazerProblems"];
                    XDocument xp = new XDocument();
                    XElement xep = new XElement("table");
                    foreach (DataGridViewRow o in grdProblems.Rows)
                    {
                        // Leaves the last grid row, by index, out of the saved table. Every other
                        // row becomes a row element with one attribute per column, named after the
                        // column with spaces removed and holding the cell text, or empty for a
                        // null cell.
                        if (grdProblems.Rows.Count - 1 != grdProblems.Rows.IndexOf(o))
                        {
                            XElement xer = new XElement("row");
                            foreach (DataGridViewColumn i in grdProblems.Columns)
                            {
                                string strData = "";
                                if (o.Cells[i.Name].Value != null) { strData = o.Cells[i.Name].Value.ToString(); }
                                xer.Add(new XAttribute(i.Name.Replace(" ", ""), strData));
                            }
                            xep.Add(xer);
                        }
                    }
                    xp.Add(xep);
                    // Stored compressed, in the same shape that LoadTrailblazers parses and
                    // appends back into the grid.
                    trailDecision.DecisionProblems = DataConversion.StringToGZip(xp.ToString());

                    // Trailblazer Presenting Problem Risk
                    IEnumerable<ListView> trailLvs = ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(ListView)).Cast<ListView>();
                    
                    // Risk selection is saved exactly as in the CMS case, into DecisionRisk.
                    XDocument trailRisk = new XDocument();
                    XElement trailXel = new XElement("table");
                    foreach (var o in trailLvs)
                    {
                        foreach (var i in o.Items.Cast<ListViewItem>())
                        {
                            if (i.ForeColor == Color.Maroon)
                            {
                                trailXel.Add(new XElement("row", new XAttribute("RiskElementID", i.Tag.ToString())));
                            }
                        }
                    }
                    trailRisk.Add(trailXel);
                    trailDecision.DecisionRisk = DataConversion.StringToGZip(trailRisk.ToString());
                    
                    VisitTrailblazerDecision trail_Decision = new VisitTrailblazerDecision();
                    break;
            }
        }

        /// <summary>
        /// A single delegate that SetControls creates and reuses for every control, so cleanUp
        /// removes the same delegate it added. controlsWithEventHandler records the hooked controls
        /// for that purpose; it is null until SetControls runs and again after cleanUp.
        /// </summary>
        EventHandler checkChangeHandler;
        List<Control> controlsWithEventHandler;

        #region Building the UI - Diagnostic, Decision, Management
        /// <summary>
        /// Null until ReloadUserRiskElements creates them. cleanUp uses null to tell whether they
        /// were ever hooked.
        /// </summary>
        private ListViewItemMouseHoverEventHandler ManagementItemMouseHover;
        private ListViewItemMouseHoverEventHandler PresentingItemMouseHover;
        private ListViewItemMouseHoverEventHandler DiagnosticItemMouseHover;
        private EventHandler mouseLeaveDecision;
        /// <summary>
        /// Help file cache, null until the first help lookup. Once loaded it is not read again,
        /// even if the file changes.
        /// </summary>
        private XmlDocument helpTextxdoc;
        #endregion
    }
}
