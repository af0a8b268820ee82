/*
 * Routes element set and unset requests to six settable controls fetched from the shared
 * MibemexVariables store, and relays the unset notifications those controls raise. The constructor
 * fetches each control by key and subscribes one handler to all six. That handler queues events in
 * a shared list while no "Editor" entry exists, and raises ElementUnset once one does.
 * loadFromPoints and loadExamFromPoints dispatch saved points by element type to the Set methods,
 * which pass IDs to the matching control. The Trailblazer methods edit the grdTrailblazerProblems
 * grid held by the shared DecisionXML object, and ValidateTrailblazerProblem totals its columns
 * into two labels before handing the tab control to SetDecision.
 */
using System;
using DataConversion = Mibemex.DataConversion;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.Business.Decision;
using Mibemex.Business.History;
using Mibemex.Business.Exam;
using Mibemex.UIControls;

namespace Mibemex.Business.DocumentEditor
{
    public class clsDocumentEditorInterface
    {
        public delegate void elemClicked(object sender, interfaceArg e);
        /// <summary>
        /// Raised by BraleNia_ElementUnset only after the "Editor" entry exists, with the control's
        /// original event args and checked flag.
        /// </summary>
        public event BraleNiaUnset ElementUnset;

        bool bool_IsAuditPrep = false;
        /// <summary>
        /// The six controls are read from MibemexVariables once in the constructor and never
        /// reassigned; every Set method dereferences them, so each key must be registered before
        /// this class is constructed.
        /// </summary>
        iBraleNiaSettable ctrlHistory;
        iBraleNiaSettable ctrlIPPEHistory;
        iBraleNiaSettable ctrlAWVHistory;
        iBraleNiaSettable ctrlExam;
        iBraleNiaSettable ctrlDecision;
        iBraleNiaSettable ctrlAMADecision;

        public clsDocumentEditorInterface(bool _IsAuditPrep)
        {
            bool_IsAuditPrep = _IsAuditPrep;

            ctrlHistory = MibemexVariables.GetData<iBraleNiaSettable>("HistoryControl");
            // Removing before adding means this instance's handler is attached at most once per
            // control; a handler from another instance has a different target, so it is not
            // matched by the removal.
            ctrlHistory.ElementUnset -= new BraleNiaUnset(BraleNia_ElementUnset);
            ctrlHistory.ElementUnset += new BraleNiaUnset(BraleNia_ElementUnset);

            ctrlIPPEHistory = MibemexVariables.GetData<iBraleNiaSettable>("IPPEHistoryControl");
            ctrlIPPEHistory.ElementUnset -= new BraleNiaUnset(BraleNia_ElementUnset);
            ctrlIPPEHistory.ElementUnset += new BraleNiaUnset(BraleNia_ElementUnset);

            ctrlAWVHistory = MibemexVariables.GetData<iBraleNiaSettable>("AWVHistoryControl");
            ctrlAWVHistory.ElementUnset -= new BraleNiaUnset(BraleNia_ElementUnset);
            ctrlAWVHistory.ElementUnset += new BraleNiaUnset(BraleNia_ElementUnset);

            ctrlExam = MibemexVariables.GetData<iBraleNiaSettable>("ExamControl");
            ctrlExam.ElementUnset -= new BraleNiaUnset(BraleNia_ElementUnset);
            ctrlExam.ElementUnset += new BraleNiaUnset(BraleNia_ElementUnset);

            ctrlDecision = MibemexVariables.GetData<iBraleNiaSettable>("DecisionControl");
            ctrlDecision.ElementUnset -= new BraleNiaUnset(BraleNia_ElementUnset);
            ctrlDecision.ElementUnset += new BraleNiaUnset(BraleNia_ElementUnset);

            ctrlAMADecision = MibemexVariables.GetData<iBraleNiaSettable>("AMADecisionControl");
            ctrlAMADecision.ElementUnset -= new BraleNiaUnset(BraleNia_ElementUnset);
            ctrlAMADecision.ElementUnset += new BraleNiaUnset(BraleNia_ElementUnset);
        }

        /* This EventListener listens if an element is unset and calls the ElementUnset EventHandler for elements
         * who listen to that event...
         */
        private void BraleNia_ElementUnset(BraleNiaUnsetEventArgs e, Boolean isChecked)
        {
            // The presence of the "Editor" entry decides between queuing the event in the shared
            // list and raising ElementUnset.
            if(!MibemexVariables.DataExists("Editor"))
            {
                // We shouldn't try to unset the element yet, as we're loading the document (might need ratings that aren't loaded yet)
                List<BraleNiaUnsetEventArgs> elementsToUnset = MibemexVariables.GetData <List<BraleNiaUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");
                // The shared list may not exist yet; a new one is created and written back to the
                // store at the end of this branch.
                if (elementsToUnset == null) elementsToUnset = new List<BraleNiaUnsetEventArgs>();

                // First let's find out if this element is in the list:
                Int32 oldEventIndex = elementsToUnset.FindIndex(old => (old.ElementTypeID == e.ElementTypeID && old.CategoryID == e.CategoryID && old.OtherGUID == e.OtherGUID && old.ElementID == e.ElementID));
                // Matching on element type, category, OtherGUID and element ID drops the earlier
                // entry, so every add here follows the removal of any match and this method keeps
                // at most one queued event per element.
                if (oldEventIndex > -1) elementsToUnset.RemoveAt(oldEventIndex);
                // An unset is always queued; a set is queued only when Ordinal is not "-1". So a
                // set with Ordinal "-1" arriving after a queued unset of the same element just
                // cancels that unset and queues nothing.
                if (!isChecked || e.Ordinal != "-1")
                    elementsToUnset.Add(e);
                MibemexVariables.SetData<List<BraleNiaUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument", elementsToUnset);
                return;
            }
            // With no subscribers the event is dropped rather than queued; the same Ordinal filter
            // as the queue applies.
            if(ElementUnset != null)
                if (!isChecked || e.Ordinal != "-1") // only fire for checked stuff if it's a set, not an unset, or if it's not typed text
                    ElementUnset(e, isChecked);
        }
        /// <summary>
        /// Only points of element type 2 are applied, each selecting its exam item; points of any
        /// other type are skipped.
        /// </summary>
        public void loadExamFromPoints(List<clsPointsData> points)
        {
            foreach (clsPointsData p in points)
            {
                Int32 elementTypeID = p.ElementTypeID;
                Int32 elementID = p.ElementID;
                Int32 categoryID = p.ElementCategoryID;

                switch (elementTypeID)
                {
                    case 2: SetExamItemSelected(elementID.ToString(), true);
                        break;
                }
            }
        }
        /// <summary>
        /// Dispatches each point by element type: 1 goes to the history controls with ordinal -1, 2
        /// to the exam control, and 3 to the decision controls by category. Types 4 and 5, and any
        /// other type, change nothing.
        /// </summary>
        public void loadFromPoints(List<clsPointsData> points)
        {
            foreach (clsPointsData p in points)
            {
                Int32 elementTypeID = p.ElementTypeID;
                Int32 elementID = p.ElementID;
                Int32 categoryID = p.ElementCategoryID;
                String otherGUID = p.OtherGUID;
                switch (elementTypeID)
                {
                    case 1: SetHistoryChecked(elementID, categoryID.ToString(), true, -1, otherGUID); break;
                    case 2: SetExamItemSelected(elementID.ToString(), true); break;
                    // Categories 1, 2, 4 and 5 all set a decision item with the default ordinal
                    // -1. Category 6 goes through SetDecisionRisk with type "6", which has no '+',
                    // so the element is set in category 6 on both decision controls. Any other
                    // category, such as 3, has no effect.
                    case 3: switch (categoryID)
                        {
                            case 1:
                            case 2: SetDecisionItem(elementID.ToString(), true);
                                break;
                            case 4: SetDecisionItem(elementID.ToString(), true);
                                break;
                            case 5: SetDecisionItem(elementID.ToString(), true);
                                break;
                            case 6: SetDecisionRisk("6", elementID.ToString(), true);
                                break;
                        }
                        break;
                    case 4: break;
                    case 5: break;
                }
            }
        }

        /// <summary>
        /// The three history controls are tried in order, and the item is set only on the first
        /// whose ContainsElement returns true. If none holds the ID, nothing happens.
        /// </summary>
        public void SetHistoryChecked(int _HistoryItemID, string categoryID, bool _IsChecked, int ordinal, String otherGUID = "")
        {

            if (this.ctrlHistory.ContainsElement(_HistoryItemID))
            {
                ctrlHistory.BraleNiaSetElement(_HistoryItemID.ToString(), _IsChecked, categoryID.ToInteger(), ordinal);
                return;
            }
            if (this.ctrlIPPEHistory.ContainsElement(_HistoryItemID))
            {
                ctrlIPPEHistory.BraleNiaSetElement(_HistoryItemID.ToString(), _IsChecked, categoryID.ToInteger(), ordinal);
                return;
            }
            if (this.ctrlAWVHistory.ContainsElement(_HistoryItemID))
            {
                ctrlAWVHistory.BraleNiaSetElement(_HistoryItemID.ToString(), _IsChecked, categoryID.ToInteger(), ordinal);
            }
        }

        public void SetExamItemSelected(string _ExamItemID, bool _IsSelected)
        {
            ctrlExam.BraleNiaSetElement(_ExamItemID, _IsSelected);
        }

        #region Trailblazer-Specific stuff

        /// <summary>
        /// Each Trailblazer method looks up DecisionXML and casts its grdTrailblazerProblems entry
        /// on every call instead of keeping a reference.
        /// </summary>
        public void AddTrailblazerProblem()
        {
            clsDecisionXML decisionXML = MibemexVariables.GetData<clsDecisionXML>("DecisionXML");
            DataGridView dgvProblem = (DataGridView)decisionXML.DecisionControls["grdTrailblazerProblems"];

            dgvProblem.Rows.Add();
        }

        public void RemoveTrailblazerProblem()
        {
            clsDecisionXML decisionXML = MibemexVariables.GetData<clsDecisionXML>("DecisionXML");
            DataGridView dgvProblem = (DataGridView)decisionXML.DecisionControls["grdTrailblazerProblems"];

            // The index is two below the row count, clamped to 0, and removal happens only when it
            // is positive. With 4 rows, the row at index 2 is removed; with 2 rows the index is 0
            // and nothing is removed, so this method never removes the first row.
            int rowCount = dgvProblem.Rows.Count - 2 > 0 ? dgvProblem.Rows.Count - 2 : 0;
            if (rowCount > 0)
            {
                dgvProblem.Rows.RemoveAt(rowCount);
            }
        }

        public void AddTrailblazerDiagnosis()
        {
            clsDecisionXML decisionXML = MibemexVariables.GetData<clsDecisionXML>("DecisionXML");
            DataGridView dgvProblem = (DataGridView)decisionXML.DecisionControls["grdTrailblazerProblems"];

            int rows = dgvProblem.Rows.Count;
            // A grid holding one row gets a second row first, so that Count - 2 below is a valid
            // index. For example, 1 row becomes 2 rows and the row at index 0 is used.
            if (rows == 1)
            {
                dgvProblem.Rows.Add();
            }

            DataGridViewRow workRow = dgvProblem.Rows[dgvProblem.Rows.Count - 2];

            // Column 1 holds the per-row diagnosis count. A negative value is clamped to 0 before
            // the increment, so it becomes 1, and a value of 2 becomes 3.
            int numplausible = DataConversion.ToInteger(workRow.Cells[1].Value);
            if (numplausible < 0)
                numplausible = 0;

            workRow.Cells[1].Value = numplausible += 1;
        }

        public void RemoveTrailblazerDiagnosis()
        {
            clsDecisionXML decisionXML = MibemexVariables.GetData<clsDecisionXML>("DecisionXML");
            DataGridView dgvProblem = (DataGridView)decisionXML.DecisionControls["grdTrailblazerProblems"];
        }

        /// <summary>
        /// Works like AddTrailblazerDiagnosis but increments column 2 of the same second-to-last
        /// row.
        /// </summary>
        public void AddTrailblazerDrugs()
        {
            clsDecisionXML decisionXML = MibemexVariables.GetData<clsDecisionXML>("DecisionXML");
            DataGridView dgvProblem = (DataGridView)decisionXML.DecisionControls["grdTrailblazerProblems"];

            if (dgvProblem.Rows.Count == 1)
            {
                dgvProblem.Rows.Add();
            }

            DataGridViewRow workRow = dgvProblem.Rows[dgvProblem.Rows.Count - 2];

            int numnewdrugs = DataConversion.ToInteger(workRow.Cells[2].Value);
            if (numnewdrugs < 0)
                numnewdrugs = 0;

            workRow.Cells[2].Value = numnewdrugs += 1;
        }

        public void ValidateTrailblazerProblem()
        {
            clsDecisionXML decisionXML = MibemexVariables.GetData<clsDecisionXML>("DecisionXML");
            Hashtable decisionControls = decisionXML.DecisionControls;

            DataGridView grdProblem = (DataGridView)decisionControls["grdTrailblazerProblems"];

            // Sums column 1 over every grid row, skipping cells whose string form is empty. Rows
            // holding 1, 2 and a blank give 3, shown as "3"; rows holding 3 and 2 give 5, shown as
            // "4+".
            var total = from DataGridViewRow tp in grdProblem.Rows
                        select DataConversion.ToString(tp.Cells[1].Value);

            Int32 plausibles = 0;

            foreach (string st in total)
            {
                if (st.Length > 0)
                {
                    plausibles += DataConversion.ToInteger(st);
                }
            }

            Label lblplausible = (Label)decisionControls["lblPlausibleDiagnoses"];
            lblplausible.Text = (plausibles >= 4) ? "4+" : plausibles.ToString();

            // Column 2 is totalled the same way into lblNewDrugs, with 4 or more also shown as
            // "4+".
            var dostotal = from DataGridViewRow tp in grdProblem.Rows
                           select DataConversion.ToString(tp.Cells[2].Value);

            Int32 dosages = 0;

            foreach (string st in dostotal)
            {
                if (st.Length > 0)
                {
                    dosages += DataConversion.ToInteger(st);
                }
            }

            Label lbldosage = (Label)decisionControls["lblNewDrugs"];
            lbldosage.Text = (dosages >= 4) ? "4+" : dosages.ToString();

            TabControl tablebControl = (TabControl)decisionControls["tabcTrailblazers"];
            // SetDecision is called last, after both labels hold the new totals.
            decisionXML.SetDecision(tablebControl);
        }
        #endregion

        /// <summary>
        /// Sets the item only on the decision control, with category -1; SetAMADecisionItem below
        /// does the same on the AMA decision control.
        /// </summary>
        public void SetDecisionItem(String _DecisionItemID, Boolean _Add, int ordinal = -1)
        {
            ctrlDecision.BraleNiaSetElement(_DecisionItemID, _Add, -1, ordinal);
        }
        public void SetAMADecisionItem(String _DecisionItemID, Boolean _Add, int ordinal = -1)
        {
            ctrlAMADecision.BraleNiaSetElement(_DecisionItemID, _Add, -1, ordinal);
        }

        public void SetDecisionRisk(String _RiskTypeID, String _RiskID, Boolean isChecked)
        {
            // A type string of the form "type+id" overrides both arguments: "7+12" sets element
            // "12" in category 7 on both decision controls and ignores _RiskID. Without a '+',
            // _RiskID is set in category 6 whatever the type string holds. Any parts after the
            // second are ignored.
            string[] idarray = _RiskTypeID.Split('+');
            if (idarray.Count() <= 1)
            {
                ctrlDecision.BraleNiaSetElement(_RiskID, isChecked, 6);
                ctrlAMADecision.BraleNiaSetElement(_RiskID, isChecked, 6);
            }
            else
            {
                ctrlDecision.BraleNiaSetElement(idarray[1], isChecked, DataConversion.ToInteger(idarray[0]));
                ctrlAMADecision.BraleNiaSetElement(idarray[1], isChecked, DataConversion.ToInteger(idarray[0]));
            }
        }
    }
}
