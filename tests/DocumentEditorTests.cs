/*
 * Drives the visit document editor form without showing it. The test creates its window handle,
 * plants a one-page document and a selected tree node in private fields, and calls the form's
 * private mouse and key handlers by reflection. Stub classes take the place of the visit screen
 * (Owner), the lock source and the element panel (Panel). Panel records every element the editor
 * checks or unchecks, so drawing and deleting boxes can be asserted as a list of calls.
 * EditorWithPage works in a set order: panel settings, handle, document fields, page picture and
 * layout, then tree selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MideLia;
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Images;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.UIControls;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The document editor (002 MideLia) of a visit.</summary>
    public class DocumentEditorTests : IDisposable
    {
        public DocumentEditorTests()
        {
            // The office connection as the connection screen leaves it; no server is reached.
            foreach (var key in new[] { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword" })
                MibemexVariables.SetData(key, "office");
            MibemexVariables.SetData("IsWindowsAuthentication", false);
        }

        public void Dispose()
        {
        }

        [Fact]
        public void EditorIsLaidOutAndFollowsItsLockSource()
        {
            var source = new LockSource();
            using (var editor = new frmEditor(new Owner(), null, null, source))
            {
                // Reading Handle creates the form's window without showing it, so its controls
                // exist for the checks below.
                IntPtr handle = editor.Handle;
                // Controls.Find with searchAllChildren looks through nested containers, and
                // Assert.Single also fails if a name is used twice.
                foreach (string name in new[] { "lsvOriginalDocuments", "lsvAuditedDocuments", "pbxPage", "treeView1", "tabControl1", "cboProvider", "dtpVisitDate", "pnlTools", "bttnSave", "bttnPrevious", "bttnNext", "mstpMain" })
                    Assert.Single(editor.Controls.Find(name, true));
                // The tools panel starts hidden.
                Assert.False(editor.Controls.Find("pnlTools", true).Single().Visible);

                // The redaction cover must exist before locking; the test checks only where it
                // sits after the lock.
                Control redacted = editor.Controls.Find("Redacted", true).Single();
                source.RaiseLock();
                Assert.True(editor.Locked);
                // Child index 0 is the top of the WinForms z-order, so while locked the cover lies
                // over every other control.
                Assert.Equal(0, editor.Controls.GetChildIndex(redacted));
                source.RaiseUnlock();
                // Unlocking through the source must clear Locked; where the cover sits after
                // unlocking is not checked.
                Assert.False(editor.Locked);
            }
        }

        [Fact]
        public void BoxDrawnForAnElementChecksItAndDeletingTheBoxUnchecksIt()
        {
            // The recording panel is registered as the History panel, so checks of the selected
            // History element land in its Calls list.
            var history = new Panel();
            using (var editor = EditorWithPage(history))
            {
                // A 100 by 70 box drawn while element 42 is selected must check that element once
                // in category 7, which the panel records as "42 True 7".
                DrawBox(editor, new Point(50, 40), new Point(150, 110));
                Assert.Equal(new[] { "42 True 7" }, history.Calls);

                // Clicking the box centre (100, 75) focuses the box. Delete then removes its point
                // and unchecks the same element.
                Click(editor, new Point(100, 75));
                Press(editor, Keys.Delete);
                Assert.Equal(new[] { "42 True 7", "42 False 7" }, history.Calls);
                // No points are left on the page after the delete.
                Assert.Empty(Page(editor).PageNotes.GetPoints());
            }
        }

        [Fact]
        public void ArrowKeysMoveTheFocusedBoxAndShiftArrowsResizeIt()
        {
            using (var editor = EditorWithPage(new Panel()))
            {
                DrawBox(editor, new Point(50, 40), new Point(150, 110));
                Click(editor, new Point(100, 75));
                // Right moves the whole box one pixel: StartX 50 becomes 51 and EndX 150 becomes
                // 151.
                Press(editor, Keys.Right);
                // Shift with Down resizes instead of moving: only EndY changes, from 110 to 111,
                // while StartY stays 40.
                Press(editor, Keys.Down | Keys.Shift);
                clsPointsData point = Page(editor).PageNotes.GetPoints().Single().point;
                Assert.Equal(new[] { 51, 40, 151, 111 }, new[] { point.StartX, point.StartY, point.EndX, point.EndY });
            }
        }

        [Fact]
        public void DraggingTextOverTheEditorIsRefused()
        {
            using (var editor = new frmEditor(new Owner(), null, null, new LockSource()))
            {
                var drag = new DragEventArgs(new DataObject(DataFormats.Text, "some text"), 0, 10, 10, DragDropEffects.All, DragDropEffects.Copy);
                // For text offered by drag, the enter handler must set Effect to None, so no drop
                // is allowed.
                Invoke(editor, "frmEditor_DragEnter", drag);
                Assert.Equal(DragDropEffects.None, drag.Effect);
            }
        }

        /// <summary>
        /// An editor showing a one-page audited copy, with a History element node (ID 42 of
        /// category 7) selected in its tree.
        /// </summary>
        private static frmEditor EditorWithPage(Panel history)
        {
            // Every element-panel setting is filled, so the editor finds a panel for any element
            // type. Only HistoryControl gets the recording panel the caller inspects.
            foreach (string key in new[] { "HistoryControl", "IPPEHistoryControl", "AWVHistoryControl", "ExamControl", "DecisionControl", "AMADecisionControl" })
                MibemexVariables.SetData<iBraleNiaSettable>(key, key == "HistoryControl" ? history : new Panel());
            var editor = new frmEditor(new Owner(), new clsDocumentEditorInterface(false), null, new LockSource());
            // The handle is created before the private fields are set and the controls are looked
            // up.
            IntPtr handle = editor.Handle;

            // An audited copy a1 of original o1, with one blank 400 by 300 page and no points.
            var data = new clsDocumentsData { DocumentID = "a1", DocumentParentID = "o1", DocumentName = "Scan" };
            data.Pages = new List<clsPagesData> { new clsPagesData { PageID = "p1", ImageID = "i1", PageNumber = 1, Image = new clsImagesData { ImageID = "i1", PhysicalImage = new Bitmap(400, 300) }, Points = new List<clsPointsData>() } };
            var document = new Document();
            document.LoadDocument(data);
            // The editor's current document, page and selected document are set directly by
            // reflection, not through its document lists.
            Set(editor, "cls_Document", document);
            Set(editor, "cls_Page", document.GetFirstPage());
            Set(editor, "SelectedDocument", data);
            var page = (PictureBox)editor.Controls.Find("pbxPage", true).Single();
            // The page image goes into the picture box and its container is laid out before any
            // mouse handler is driven.
            page.Image = document.GetFirstPage().GetGraphics();
            page.Parent.PerformLayout();

            var tree = (TreeView)editor.Controls.Find("treeView1", true).Single();
            var type = new TreeNode("History");
            // Each node's Tag is an ElementPoint linking it to its type and category nodes. The
            // element carries ID 42 and its category ID 7, the values the panel later records.
            type.Tag = new ElementPoint { TypeElement = type, ID = 1 };
            var category = new TreeNode("Review of Systems");
            category.Tag = new ElementPoint { TypeElement = type, CategoryElement = category, ID = 7 };
            var element = new TreeNode("Fever");
            element.Tag = new ElementPoint { TypeElement = type, CategoryElement = category, Element = element, ID = 42 };
            category.Nodes.Add(element);
            type.Nodes.Add(category);
            tree.Nodes.Add(type);
            // The tree's handle is created before its element node is selected.
            IntPtr treeHandle = tree.Handle;
            tree.SelectedNode = element;
            return editor;
        }

        private static void DrawBox(frmEditor editor, Point from, Point to)
        {
            // A full drag, in order: a plain move to the start corner, a press there, a move to
            // the far corner with the left button held, then a release there. The first move tells
            // the handlers where the pointer is before the press.
            Invoke(editor, "pictureBox_MouseMove", new MouseEventArgs(MouseButtons.None, 0, from.X, from.Y, 0));
            Invoke(editor, "pictureBox_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Invoke(editor, "pictureBox_MouseMove", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            Invoke(editor, "pictureBox_MouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        /// <summary>Selects the box under the point: the pointer goes there, is pressed and let go.</summary>
        private static void Click(frmEditor editor, Point at)
        {
            Invoke(editor, "pictureBox_MouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
            Invoke(editor, "pictureBox_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
            Invoke(editor, "pictureBox_MouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
        }

        private static void Press(frmEditor editor, Keys keys)
        {
            // Calls the form's KeyDown handler directly. Modifier keys travel inside the Keys
            // value, as in Keys.Down | Keys.Shift.
            Invoke(editor, "frmEditor_KeyDown", new KeyEventArgs(keys));
        }

        private static PageGraphics Page(frmEditor editor)
        {
            // Reads the editor's private current page so tests can inspect its points.
            return (PageGraphics)typeof(frmEditor).GetField("cls_Page", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
        }

        private static void Set(object target, string name, object value)
        {
            // Sets a private instance field of frmEditor. A misspelt name makes GetField return
            // null, and the call then throws.
            typeof(frmEditor).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static void Invoke(frmEditor editor, string handler, EventArgs e)
        {
            // Calls a private handler with the editor as sender. Reflection wraps any exception
            // the handler throws in TargetInvocationException.
            typeof(frmEditor).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, e });
        }

        /// <summary>A visit screen's element panel that records what the editor sets on it.</summary>
        private class Panel : iBraleNiaSettable
        {
            public List<string> Calls = new List<string>();
            /// <summary>
            /// Claims every element, so the editor treats this panel as holding whatever element it
            /// asks about.
            /// </summary>
            public bool ContainsElement(int intElementID = -1, string strElementID = null) { return true; }
            /// <summary>
            /// Records each call as "ID checked category", the string form the tests compare.
            /// </summary>
            public void BraleNiaSetElement(string ElementID, bool isChecked, int categoryID = -1, int ordinal = -1) { Calls.Add(ElementID + " " + isChecked + " " + categoryID); }
            public event BraleNiaUnset ElementUnset;
        }

        private class LockSource : iLockable
        {
            public event EventHandler onLock;
            public event EventHandler onUnlock;
            public bool Locked { get; set; }
            public void Lock(object sender, EventArgs e) { }
            public void Unlock(object sender, EventArgs e) { }
            public iLoginUser SelectedUser { get; set; }
            /// <summary>
            /// Raising with no subscriber throws, so the editor must attach its handlers during
            /// construction.
            /// </summary>
            public void RaiseLock() { onLock(this, EventArgs.Empty); }
            public void RaiseUnlock() { onUnlock(this, EventArgs.Empty); }
        }

        /// <summary>A visit screen with no visit and no documents.</summary>
        private class Owner : iPatient
        {
            public void SetPatientInformation(clsPatientData PatientRow) { }
            public void AddPatient(clsPatientData PatientRow) { }
            public void SetPatientInformation(DataGridViewRow PatientRow) { }
            public clsVisitMasterData Visit { get; set; }
            /// <summary>
            /// Only the office has an ID; the visit, user and service stay null.
            /// </summary>
            public clsOfficesData SelectedOffice { get; set; } = new clsOfficesData { OfficeID = "1" };
            public iLoginUser SelectedUser { get; set; }
            public void SetAttendingProviderInformation(DataGridViewRow ProviderRow) { }
            public void SetAttendingProviderInformation(clsAttendingProviderData ProviderRow, int Tries = 0) { }
            public void SetRequestingProviderInformation(DataGridViewRow ProviderRow) { }
            public void SetRequestingProviderInformation(clsProvidersRequestingData ProviderRow, int Tries = 0) { }
            public void SetFeeScheduleInformation(clsFeeScheduleWithoutXMLData FeeScheduleRow, int Tries = 0) { }
            public void SetPayorInformation(clsPayorsData ProviderRow, int Tries = 0) { }
            public void SetResidentInformation(clsResidentsData ProviderRow, int Tries = 0) { }
            public void LoadOfficeData() { }
            public void AddMacroToVisit(string textToAdd) { }
            public void AddMacrosToVisit(List<clsNoteMacrosData> macros) { }
            public List<clsNoteMacrosData> getNoteMacros() { return new List<clsNoteMacrosData>(); }
            public string getNotes() { return ""; }
            public void setNoteMacros(List<clsNoteMacrosData> macros, string noteText) { }
            public void setDocument(clsAuditedDocumentData Document, bool auditPrepCalledFromPatientScreen) { }
            public void setVisitDate(DateTime newDate) { }
            public void SetPatientList(IEnumerable<clsPatientData> ManagementPatientList) { }
            public void SetAttendingProviderList(IEnumerable<clsAttendingProviderData> ManagementAPList) { }
            public void SetRequestingProviderList(IEnumerable<clsProvidersRequestingData> ManagementRPList) { }
            public void SetResidentList(IEnumerable<clsResidentsData> ManagementResidentList) { }
            public void SetFeeScheduleList(IEnumerable<clsFeeScheduleWithoutXMLData> ManagementFSList) { }
            public void SetPayorList(IEnumerable<clsPayorsData> ManagementPayorList) { }
            public void SetRiskElementList(IEnumerable<clsRiskElementsData> ManagementRiskList) { }
            public string getIPatientType() { return "frmPatient"; }
            public void UpdateDocumentName() { }
            public event EventHandler onPatientChange;
            public event EventHandler onProviderListUpdate;
            public event EventHandler onNoteMacroUpdate;
            public event EventHandler onVisitDateChange;
            public DateTime VisitDate { get { return new DateTime(2020, 3, 4); } }
            public string PatientID { get { return "P1"; } }
            public string FirstName { get { return "Ann"; } }
            public string LastName { get { return "Lee"; } }
            public DateTime DOB { get { return new DateTime(1970, 1, 1); } }
            public string Gender { get { return "F"; } }
            public string AttendingProviderID { get { return ""; } }
            public string RequestingProviderID { get { return ""; } }
            public string AuditedDocumentID { get; set; }
            public string SavedVisitsAuditedDocumentID { get; set; }
            public clsAuditedDocumentData AuditedDocument { get { return null; } }
            public clsServiceTypesData Service { get; set; }
            public bool isDirtyDocument { get; set; }
        }
    }
}
