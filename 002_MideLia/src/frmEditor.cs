/*
 * A Windows Forms editor window that plays two roles for the form that owns it: a patient view
 * (iPatient) and a lockable screen (iLockable). Patient, provider and visit values are read
 * straight from its own controls. Patient details and all management lists are passed on to the
 * owning iPatient, so both forms show the same data. The dirty flag is kept locally while an
 * audit-prep item is selected and by the owner otherwise. Locking brings the Redacted panel to the
 * front; clicking that panel opens frmUnlock, which can unlock the form or abort it.
 */
using Mibemex;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DataAccess = Mibemex.DataAccess;
using NoteMacros = Mibemex.DataAccess.Office.NoteMacros;
using Business = Mibemex.Business;
using UIControls = Mibemex.UIControls;

namespace MideLia
{
	public partial class frmEditor : Form, UIControls.iPatient, UIControls.iLockable
	{
		#region "Enums/Properties"
		private int minimizedWidth = 23;
		private int padding = 10;
		private moveAction Action = moveAction.None;
		Cursor curMove = Cursors.SizeAll, curResize = Cursors.SizeNWSE, curChange = Cursors.Hand;

		/// <summary>
		/// Maps tree nodes to integer keys, so a node picked in the tree can be turned back into
		/// its number.
		/// </summary>
		Dictionary<TreeNode, int> catLookup = new Dictionary<TreeNode, int>();
		private int elem = -1;
		private int typ = -1;
		private int cat = -1;
		public const string NEW_MANAGEMENT_ITEM_ID = " - - - - - - - ADD NEW MANAGEMENT ITEM - - - - - - - ";
		/// <summary>
		/// Keeps the AuditedDocumentID of the audit-prep item passed to the constructor; it stays
		/// "" when no item is given.
		/// </summary>
		private string AuditPrepOriginalAuditedDocumentID = "";
		/// <summary>
		/// Set once in the constructor from the "OfficeID" entry of MibemexVariables.
		/// </summary>
		private string str_OfficeID = "";

		ToolTip tt_Description = new ToolTip();

		private int normalWidth;
		private DataAccess.Office.Documents.clsNotesData editingNote;
		private Rectangle originalRectangle;
		private Point startOffset;
		private TreeNode selectedNode;
		private Cursor pen;

		Dictionary<string, DataAccess.Office.Document.clsDocumentsData> dictOriginalDocuments;
		Dictionary<string, DataAccess.Office.Document.clsDocumentsData> dictAuditedDocuments;
		/// <summary>
		/// Created up front, unlike the original and audited dictionaries above, which are not
		/// given a value here.
		/// </summary>
		Dictionary<string, DataAccess.Office.Document.clsDocumentsData> dictReplaced = new Dictionary<string, DataAccess.Office.Document.clsDocumentsData>();

		NoteMacros.NoteMacros cls_NoteMacros = new NoteMacros.NoteMacros();
		private DataAccess.Office.clsOffice cls_Office = new DataAccess.Office.clsOffice();

		/// <summary>
		/// Holds the dirty state only while selectedAuditPrep is set; otherwise isDirtyDocument
		/// reads and writes the owner's flag.
		/// </summary>
		private bool isEditorDirty;

		private bool bool_IsMouseDown;
		private List<NoteMacros.clsNoteMacrosData> noteMacros;

		private Point pt_Start;
		private Point pt_Current;
		private Point pt_End;
		private DataAccess.Office.Documents.Document cls_Document;
		private DataAccess.Office.Pages.PageGraphics cls_Page;
		private clsIcons cls_Icons;
		private ContextMenu cmnu_RightClick;
		private WebBrowser webReport;
		/// <summary>
		/// The owning form: the constructor subscribes to its events, and the list setters and
		/// SetPatientInformation pass data to it.
		/// </summary>
		private UIControls.iPatient parentForm;
		private Business.DocumentEditor.clsDocumentEditorInterface cls_DocumentEditorInterface;

		private string otherGUID = "";
		private bool isAutoCursor = true;
		private Color DefaultToolBackColor = SystemColors.Control;
		private Color DefaultToolForeColor = SystemColors.ControlText;
		private Color SelectedToolBackColor = Color.Maroon;
		private Color SelectedToolForeColor = Color.White;

		#endregion "Enums/Properties"

		/// <summary>
		/// Only owner is required. Every other argument can be left out, and each null one is
		/// simply skipped: no ElementUnset hook, no lock wiring, no audit-prep ID.
		/// </summary>
		public frmEditor(UIControls.iPatient owner, Business.DocumentEditor.clsDocumentEditorInterface Interface = null, DataAccess.Office.VisitAuditPrep.clsVisitAuditPrepData selectedItem = null, UIControls.iLockable LockSource = null, System.Timers.Timer pollTimer = null, System.Timers.Timer idleTimer = null, bool showCursors = false)
		{
			InitializeComponent();

			// The loading image is created and hidden at once, so it appears only when explicitly
			// shown.
			WorkingImage = new clsLoadingImage(this);
			WorkingImage.ShowWorkingImage(false);

			parentForm = owner;
			// Owner events for patient, provider list, note macro and visit date changes are
			// routed to this form's handlers.
			parentForm.onPatientChange += frm_MainPatientChange;
			parentForm.onProviderListUpdate += frm_MainProviderListUpdated;
			parentForm.onNoteMacroUpdate += frm_Main_NoteMacroChange;
			parentForm.onVisitDateChange += frm_Main_onVisitDateChange;

			cls_DocumentEditorInterface = Interface;
			if (cls_DocumentEditorInterface != null)
			{
				// Removing the handler before adding it keeps a single subscription, even if this
				// interface instance was already wired to this handler.
				cls_DocumentEditorInterface.ElementUnset -= cls_DocumentEditorInterface_ElementUnset;
				cls_DocumentEditorInterface.ElementUnset += cls_DocumentEditorInterface_ElementUnset;
			}

			frm_Main_PollTimer = pollTimer;
			frm_Main_IdleTimer = idleTimer;

			str_OfficeID = MibemexVariables.GetData<string>("OfficeID");

			selectedAuditPrep = selectedItem;
			if (selectedItem != null)
				AuditPrepOriginalAuditedDocumentID = selectedItem.AuditedDocumentID;

			// The showCursors argument sets both the menu check mark and the visibility of the
			// cursor tool panel, so the two start out matching.
			tsmiCursors.Checked = showCursors;
			pnlTools.Visible = showCursors;

			// Lock and unlock requests from the lock source are routed to this form's Lock and
			// Unlock methods.
			if (LockSource != null)
			{
				LockSource.onLock += Lock;
				LockSource.onUnlock += Unlock;
			}
			this.LockSource = LockSource;
		}

		public void noteMacrosChanged(List<string> passedNote)
		{
		}

		public event EventHandler onVisitDateChange;

		public event DataAccess.Office.DataChangeEvent onDataChange;

		#region "iPatient Properties"
		public String PatientID
		{
			get
			{
				return txtPatientID.Text;
			}
		}
		public string FirstName
		{
			get
			{
				return txtFirstName.Text;
			}
		}
		public string LastName
		{
			get
			{
				return txtLastName.Text;
			}
		}
		public DateTime VisitDate
		{
			get
			{
				return dtpVisitDate.Value;
			}
		}
		public DateTime DOB
		{
			get
			{
				// An empty DOB picker is reported as DateTime.MinValue rather than a null, because
				// the property type is not nullable.
				if (dtpDOB.Value.HasValue == true)
				{
					return dtpDOB.Value.Value;
				}
				else
				{
					return DateTime.MinValue;
				}
			}
		}
		public string Gender
		{
			get
			{
				return txtGender.Text;
			}
		}
		public String AttendingProviderID
		{
			get
			{
				// Gives "" when the provider combo has no selected value.
				if (cboProvider.SelectedValue != null)
				{
					return cboProvider.SelectedValue.ToString();
				}
				else
				{
					return "";
				}

			}
		}

		/// <summary>
		/// Always returns "".
		/// </summary>
		public string RequestingProviderID
		{
			get
			{
				return "";
			}
		}
		/// <summary>
		/// Always reads as ""; values assigned to it are discarded.
		/// </summary>
		public string AuditedDocumentID
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		/// <summary>
		/// Always reads as ""; values assigned to it are discarded.
		/// </summary>
		public string SavedVisitsAuditedDocumentID
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		/// <summary>
		/// Always returns null.
		/// </summary>
		public DataAccess.Office.Document.clsAuditedDocumentData AuditedDocument
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region "iPatient Methods"
		/// <summary>
		/// A null row is ignored. Otherwise the text boxes and DOB picker are filled, the selected
		/// audit-prep item (if any) gets the patient and its ID, and last the owner receives the
		/// same row.
		/// </summary>
		public void SetPatientInformation(DataAccess.Office.Patient.clsPatientData PatientRow)
		{
			if (PatientRow == null)
				return;

			txtPatientID.Text = PatientRow.PatientID;
			txtPatientID.Text = PatientRow.PatientID;
			txtFirstName.Text = PatientRow.FirstName;
			txtLastName.Text = PatientRow.LastName;
			txtGender.Text = PatientRow.Gender;
			dtpDOB.Value = DataConversion.ToDateTime(PatientRow.DOB);
			if (selectedAuditPrep != null)
			{
				selectedAuditPrep.Patient = PatientRow;
				selectedAuditPrep.Patient.PatientID = PatientRow.PatientID;
				selectedAuditPrep.PatientID = PatientRow.PatientID;
			}

			parentForm.SetPatientInformation(PatientRow);

		}
		public void SetPatientInformation(DataGridViewRow PatientRow)
		{
			if (PatientRow == null)
				return;

			// Only the PatientID of the row's "Data" cell object is copied into this form.
			DataAccess.Office.Patient.clsPatientData Data = (DataAccess.Office.Patient.clsPatientData)PatientRow.Cells["Data"].Value;
			txtPatientID.Text = Data.PatientID;

		}
		public void SetAttendingProviderInformation(DataGridViewRow ProviderRow)
		{
			if (ProviderRow == null)
				return;

			// The provider is found in the combo's DataTable by ProviderID. Single quotes are
			// doubled so the ID stays one string literal in the filter; for example O'Neil is
			// matched as 'O''Neil'. The combo text is set to column 1 of the first match; an empty
			// ID or no match leaves the combo unchanged.
			DataAccess.Office.Attending_Provider.clsAttendingProviderData Data = (DataAccess.Office.Attending_Provider.clsAttendingProviderData)ProviderRow.Cells["Data"].Value;

			DataTable list = (DataTable)cboProvider.DataSource;

			if (!string.IsNullOrEmpty(Data.ProviderID))
			{
				DataRow[] records = list.Select("ProviderID = '" + Data.ProviderID.ToString().Replace("'", "''") + "'");

				if (records != null)
				{
					if (records.Any())
					{
						cboProvider.Text = records.First()[1].ToString();
					}
				}
			}

		}
		/// <summary>
		/// Uses the same lookup as the DataGridViewRow overload, but takes the provider object
		/// directly; a null argument returns at once.
		/// </summary>
		public void SetAttendingProviderInformation(Mibemex.DataAccess.Office.Attending_Provider.clsAttendingProviderData ProviderRow, int Tries = 0)
		{
			if (ProviderRow == null)
				return;

			DataTable list = (DataTable)cboProvider.DataSource;

			if (!string.IsNullOrEmpty(ProviderRow.ProviderID))
			{
				DataRow[] records = list.Select("ProviderID = '" + ProviderRow.ProviderID.ToString().Replace("'", "''") + "'");

				if (records != null)
				{
					if (records.Any())
					{
						cboProvider.Text = records.First()[1].ToString();
					}
				}
			}

		}

		public void SetRequestingProviderInformation(DataGridViewRow ProviderRow)
		{
		}
		public void LoadOfficeData()
		{
		}
		public void AddMacroToVisit(string textToAdd)
		{
		}
		public void AddMacrosToVisit(List<NoteMacros.clsNoteMacrosData> macros)
		{

		}
		public string getNotes()
		{
			return "";
		}
		public List<NoteMacros.clsNoteMacrosData> getNoteMacros()
		{
			return null;
		}
		/// <summary>
		/// Passes the macro list to subscribers of onNoteMacroUpdate; noteText is not passed on.
		/// </summary>
		public void setNoteMacros(List<NoteMacros.clsNoteMacrosData> macros, string noteText)
		{
			onNoteMacroUpdate?.Invoke(macros, new EventArgs());
		}
		/// <summary>
		/// The document held so far is flagged isLoading before the reference is replaced with the
		/// new one.
		/// </summary>
		public void setDocument(DataAccess.Office.Document.clsAuditedDocumentData Document, bool auditPrepCalledFromPatientScreen)
		{
			if (AuditedDocumentData != null)
				AuditedDocumentData.isLoading = true;

			AuditedDocumentData = Document;
		}

		public void setVisitDate(DateTime newDate)
		{
		}

		/// <summary>
		/// This and the following list setters only forward to the owner and do nothing when there
		/// is none.
		/// </summary>
		public void SetPatientList(IEnumerable<DataAccess.Office.Patient.clsPatientData> ManagementPatientList)
		{
			if (parentForm != null)
				parentForm.SetPatientList(ManagementPatientList);

		}
		public void SetAttendingProviderList(IEnumerable<DataAccess.Office.Attending_Provider.clsAttendingProviderData> ManagementAPList)
		{
			if (parentForm != null)
				parentForm.SetAttendingProviderList(ManagementAPList);
		}

		public void SetRequestingProviderList(IEnumerable<DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData> ManagementRPList)
		{
			if (parentForm != null)
				parentForm.SetRequestingProviderList(ManagementRPList);
		}

		public void SetResidentList(IEnumerable<DataAccess.Office.Residents.clsResidentsData> ManagementResidentList)
		{
			if (parentForm != null)
				parentForm.SetResidentList(ManagementResidentList);
		}

		public void SetFeeScheduleList(IEnumerable<DataAccess.Office.FeeSchedules.clsFeeScheduleWithoutXMLData> ManagementFSList)
		{
			if (parentForm != null)
				parentForm.SetFeeScheduleList(ManagementFSList);
		}

		public void SetPayorList(IEnumerable<DataAccess.Office.Payors.clsPayorsData> ManagementPayorList)
		{
			if (parentForm != null)
				parentForm.SetPayorList(ManagementPayorList);
		}

		public void SetRiskElementList(IEnumerable<DataAccess.Office.RiskElements.clsRiskElementsData> ManagementRiskList)
		{
			if (parentForm != null)
				parentForm.SetRiskElementList(ManagementRiskList);
		}
		/// <summary>
		/// Returns a fixed name that callers can use to tell this iPatient implementation apart
		/// from others.
		/// </summary>
		public string getIPatientType()
		{
			return "frmEditor";
		}
		#endregion

		public void UpdateDocumentName()
		{
		}
		/// <summary>
		/// Writes are dropped while isLoading is true, so values set during loading do not mark the
		/// document as changed.
		/// </summary>
		public bool isDirtyDocument
		{
			set
			{
				if (isLoading == false)
				{
					if (selectedAuditPrep == null)
						parentForm.isDirtyDocument = value;
					else
						isEditorDirty = value;
				}

			}
			get
			{
				if (selectedAuditPrep == null)
					return parentForm.isDirtyDocument;
				else
					return isEditorDirty;
			}
		}

		DataAccess.Office.Document.clsAuditedDocumentData AuditedDocumentData;
		DataAccess.Office.VisitAuditPrep.clsVisitAuditPrepData selectedAuditPrep;

		IEnumerable<NoteMacros.clsNoteMacrosData> notes;
		private Business.DocumentEditor.clsDocumentEditorXML braleNiaXML;
		private bool isClearing;
		DataAccess.Office.Documents.clsNotesData HoveredNote;
		bool isUpdatingNM;
		private UIControls.iLockable LockSource;
		private System.Timers.Timer frm_Main_PollTimer;
		private System.Timers.Timer frm_Main_IdleTimer;
		public event EventHandler onAbort;
		private bool _locked;

		/// <summary>
		/// Clicking the Redacted overlay does something only while the form is locked. frmUnlock
		/// gets the current user: OK unlocks the form, while Abort sets the form's DialogResult to
		/// Abort and raises onAbort; any other result leaves the form locked.
		/// </summary>
		private void Redacted_Click(object sender, EventArgs e)
		{
			if (_locked)
			{
				using (frmUnlock unlockForm = new frmUnlock(SelectedUser))
				{
					DialogResult rslt = unlockForm.ShowDialog(this);

					if (rslt == DialogResult.OK)
					{
						this.Locked = false;
					}
					else if (rslt == DialogResult.Abort)
					{
						this.DialogResult = System.Windows.Forms.DialogResult.Abort;
						if (onAbort != null)
							onAbort(this, e);
					}
				}
			}
		}

		/// <summary>
		/// isDiff is worked out before _locked changes, so onUnlock is raised only on a real change
		/// from locked to unlocked and not when an unlocked form is unlocked again. Locking brings
		/// the Redacted panel to the front and gives it focus; unlocking sends it back and focuses
		/// the form.
		/// </summary>
		public bool Locked
		{
			get { return _locked; }
			set
			{
				bool isDiff = (!(_locked == value));

				_locked = value;
				if (value)
				{
					Redacted.BringToFront();
					Redacted.Focus();
				}
				else
				{
					Redacted.SendToBack();
					this.Focus();
					if (onUnlock != null & isDiff)
						onUnlock(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Locks the form and then passes the lock on through this form's own onLock event, so
		/// anything listening to this form is locked too.
		/// </summary>
		public void Lock(object sender, EventArgs e)
		{
			this.Locked = true;

			if (onLock != null)
				onLock(this, e);
		}

		public event EventHandler onLock;

		/// <summary>
		/// No event is raised here directly; the Locked setter raises onUnlock when the state
		/// actually changes.
		/// </summary>
		public void Unlock(object sender, EventArgs e)
		{
			this.Locked = false;

		}
		public event EventHandler onUnlock;

		private bool patientUpdatedProgrammatically;
		private bool isVisitChange;
		private bool isChangingDocs;
		private clsLoadingImage WorkingImage;
		private bool selectedAuditedDocProgrammaticallyChanged;
		private DataAccess.Office.Documents.Documents clsDocuments;
		private bool selectedOrigDocProgrammaticallyChanged;
		private DateTime? originalDocumentTimestamp;
		private bool isClosed;

		Cursor currentCursor;

		private DataAccess.Office.Points.clsPointsData focusedPoint;
		private int CurrentPageIndex;
		private Dictionary<string, DataAccess.Office.Images.clsImagesData> ImagesLookup;
		private DataAccess.Office.Document.clsDocumentsData SelectedDocument;
		private bool providerChangedByMibemex;
		private bool isDateChange;
		private bool needsDateChange;
		private bool programSelection;
		private DataAccess.Office.Office.clsOfficesData _SelectedOffice;
		private DataAccess.Office.User.iLoginUser _SelectedUser;
		private bool isLoading;
		private DateTime? AuditedDocumentTimestamp;

		#region "Controls"
		private IContainer components;
		private Panel pnlTop;
		private Panel pnlLeftDock;
		private Label lblPatientID;
		private Label label7;
		private DateTimePicker dtpVisitDate;
		private Label label6;
		private ComboBox cboProvider;
		private Label label5;
		private Label lblLastName;
		private Label lblFirstName;
		private Panel pnlMain;
		private Label label1;
		private PictureBox pbxPage;
		private OpenFileDialog ofd_Open;
		private MenuStrip mstpMain;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem printSetupToolStripMenuItem;
		private ToolStripMenuItem printToolStripMenuItem;
		private PrintDialog prnt_Dialog;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem exitToolStripMenuItem;
		private Panel pnlInnerTop;
		private Button bttnOpen;
		private Button bttnPrint;
		private Button bttnSave;
		private Panel panel1;
		private Label lblPages;
		private Button bttnPrevious;
		private Button bttnNext;
		private TextBox txtDocumentName;
		private Label lblDocumentName;
		private Label lblAuditedDocuments;
		private Button bttnAuditedBrowse;
		private Panel panel2;
		private Button bttnAuditedRemove;
		private Panel panel3;
		private Button bttnOriginalRemove;
		private Button bttnOriginalBrowse;
		private DataGridView lsvOriginalDocuments;
		private DataGridView lsvAuditedDocuments;
		private ToolStripMenuItem managementToolStripMenuItem;
		private ToolStripMenuItem patientToolStripMenuItem;
		private ToolStripMenuItem attendingProviderToolStripMenuItem;
		private ToolStripMenuItem printPreviewToolStripMenuItem;
		/// <summary>
		/// Public, as are txtLastName, txtFirstName and txtGender, so code outside the form can
		/// reach them; the iPatient name, ID and gender properties read their Text.
		/// </summary>
		public TextBox txtPatientID;
		public TextBox txtLastName;
		public TextBox txtFirstName;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem changeUserToolStripMenuItem;
		private ToolStripMenuItem changeOfficeToolStripMenuItem;
		private ColumnHeader column;
		private ColumnHeader col1;
		private TabControl tabControl1;
		private TabPage tpDocuments;
		private TabPage tpElements;
		private TreeView treeView1;
		private TabPage tpCollapseExpand;
		private UIControls.NullableDateTimePicker dtpDOB;
		private Panel Redacted;
		private Label lblUnlock;
		private Button bttnHelpBraleNia;
		private Panel pnlTools;
		private Button bttnResize;
		private Button bttnMove;
		private Button bttnDraw;
		private Button bttnAuto;
		private Button bttnAssign;
		private Label label2;
		private Panel pnlCursors;
		private Panel pnlPicture;
		private ToolStripMenuItem viewToolStripMenuItem;
		private ToolStripMenuItem tsmiCursors;
		public TextBox txtGender;
		private Label label3;
		#endregion
	}
}
