/*
 * A Windows Forms screen for maintaining office records, with one tab each for patients, attending
 * and requesting providers, residents, fee schedules, note macros, modifiers, specialties, risk
 * elements and payors. The constructor builds the controls, shows a working image, gives each
 * search box its own debouncer tied to a search or filter method, joins an optional lock source,
 * stores the office, user, caller and timers, and opens the tab whose Tag matches the requested
 * name. Static reload flags are shared by every instance of the form in the process. The tab strip
 * is owner-drawn through a shared drawing helper. Patient grid export is handed to the management
 * helper as CSV.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;

namespace Mibemex.Business.Management
{
    /// <summary>
    /// Main class for the business specific Management Screen.
    /// </summary>
    /// <remarks>
    /// This class takes care of the business logic for Management and Management specific validation. 
    /// </remarks>
    public partial class frmManagement : Form, UIControls.Reports.iReportable, iLockable
    {
        #region Constants and Fields

        private const int MODIFIER_DESC_MAX_LENGTH = 1056;
        private const int MAX_MACRO_NAME_LENGTH = 100;
        /// <summary>
        /// Message text that lists the accepted gender values, either as full words or as single
        /// letters, so "Female" and "F" are both listed as valid.
        /// </summary>
        private const string GENDER_IMPORT_MESSAGE = "The gender entered may be \"Male\", \"Female\", \"Other\", \"Unknown\", \"M\", \"F\", \"O\", or \"U\".";
        private const int MAX_FS_MOD_LENGTH = 50;
        private const int MAX_FS_CODE_LENGTH = 255;
        /// <summary>
        /// Static, so one thread reference is shared by every instance of this form rather than
        /// held per window.
        /// </summary>
        public static Thread Working_Thread;
        /// <summary>
        /// True when any of six reload flags is set. isReloadingPatients is not part of the check,
        /// so a patient reload on its own leaves this false; with only isReloadingPayors set, it
        /// returns true.
        /// </summary>
        public static bool isReloadingAny {
            get {
                return isReloadingAPs  ||  isReloadingRPs || isReloadingResidents || isReloadingFeeSchedules || isReloadingPayors || isReloadingRisks;
            }
        }
        /// <summary>
        /// All of these flags are static, so a value set by one open form is seen by every other
        /// instance until it is reset.
        /// </summary>
        public static bool isReloadingPatients = false;
        public static bool isReloadingAPs = false;
        public static bool isReloadingRPs = false;
        public static bool isReloadingResidents = false;
        public static bool isReloadingFeeSchedules = false;
        public static bool isReloadingPayors = false;
        public static bool isReloadingRisks = false;

        /// <summary>
        /// Public and created in the constructor before InitializeComponent, so it exists by the
        /// time the working image is shown.
        /// </summary>
        public clsLoadingImage cls_LoadingImage;
        /// <summary>
        /// Stays null unless the constructor receives a caller.
        /// </summary>
        private iPatient callingParent = null;
        /// <summary>
        /// Set only when a lock source is passed to the constructor, which also subscribes Lock to
        /// its onLock event.
        /// </summary>
        private iLockable LockSource = null;
        private clsManagement cls_Management = null;
        private clsOfficesData myOD;
        private clsFeeScheduleData currentFeeSchedule;
        /// <summary>
        /// Anchored at both ends: an optional minus sign, one to seven integer digits, then an
        /// optional point with one or two decimals. "1234567.89" and "-5.1" match, while "12345678"
        /// fails with eight integer digits and ".5" fails because at least one integer digit is
        /// needed.
        /// </summary>
        private Regex Decimal92 = new Regex(@"^-?([0-9]{1,7})(\.[0-9]{1,2})?$", RegexOptions.Compiled);
        /// <summary>
        /// Same shape with up to four integer digits and up to five decimals: "1234.56789" matches,
        /// while "12345.1" and "1.123456" both fail.
        /// </summary>
        private Regex Decimal95 = new Regex(@"^-?([0-9]{1,4})(\.[0-9]{1,5})?$", RegexOptions.Compiled);
        /// <summary>
        /// Pixel-sized bold font for the tab captions. The DrawItem handler recreates it if it has
        /// become null.
        /// </summary>
        private Font ftArial11 = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
        private ToolTip ttFeeSchedules = new ToolTip();
        /// <summary>
        /// Both timers come from the constructor and default to null when the caller passes none,
        /// so code that uses them must allow for null.
        /// </summary>
        private System.Timers.Timer frm_Main_PollTimer;
        private System.Timers.Timer frm_Main_IdleTimer;
        /// <summary>
        /// section and subsection are copied from the constructor after the starting tab has been
        /// chosen.
        /// </summary>
        private string section = null;
        private string subsection = null;
        /// <summary>
        /// Decides the window title: "Visit Management" when true, "Office Management" otherwise.
        /// </summary>
        private bool isUpdatingVisit = false;
        private clsPatientData lastSavedPat;
        private clsAttendingProviderData lastSavedAP;
        private clsProvidersRequestingData lastSavedPR;
        private clsPayorsData lastSavedPY;
        private clsFeeScheduleWithoutXMLData lastSavedFS;
        private clsResidentsData lastSavedRes;
        /// <summary>
        /// Declared as IEnumerable, so any value built from a deferred query may be run again each
        /// time it is enumerated.
        /// </summary>
        private IEnumerable<clsPatientData> PatLookup;
        private IEnumerable<clsAttendingProviderData> APLookup;
        private IEnumerable<clsProvidersRequestingData> RPLookup;
        private IEnumerable<clsResidentsData> ResidentLookup;
        private IEnumerable<clsFeeScheduleWithoutXMLData> FSLookup;
        private IEnumerable<clsPayorsData> PayorLookup;
        private IEnumerable<clsRiskElementsData> RiskLookup;
        /// <summary>
        /// One debouncer per search box, each built with its own search or filter method and this
        /// form.
        /// </summary>
        private Debouncer PatientSearchDebouncer;
        private Debouncer AttendingSearchDebouncer;
        private Debouncer RequestingSearchDebouncer;
        private Debouncer ResidentSearchDebouncer;
        private Debouncer MacroSearchDebouncer;
        private Debouncer ModifierSearchDebouncer;
        private Debouncer SpecialtySearchDebouncer;
        private Debouncer RiskSearchDebouncer;
        private Debouncer PayorSearchDebouncer;
        private bool isRemovingNM = false;
        private StringBuilder mysb = new StringBuilder();
        /// <summary>
        /// Backing field for the lock state.
        /// </summary>
        private bool _locked;
        /// <summary>
        /// Both start as empty strings rather than null.
        /// </summary>
        private string locPrefix = "", officeID = "";
        /// <summary>
        /// Holds both upper- and lower-case vowels, so a membership test on this string matches a
        /// vowel of either case.
        /// </summary>
        private const string Vowels = "AEIOUaeiou";
        #endregion

        #region Controls

        /// <summary>
        /// The control fields below are assigned by InitializeComponent, which the constructor
        /// calls before using any of them.
        /// </summary>
        private TabControl tabcManagement;
        private TabPage Attending_Provider;
        private TabPage Requesting_Provider;
        private Panel pnlAttendingProviderPatientInformation;
        private TabPage tabcPatient;
        private TextBox txtSearchAttendingProvider;
        private TabPage Resident;
        private TabPage Fee_Schedule;
        private TabPage Note_Macros;
        private TabPage Modifiers;
        private TabPage Specialty;
        private TabPage Risk_Elements;
        private TabPage Payer;
        private Label lblAttendingProviderSearch;
        private RadioButton rbtnAttendingProviderFirstName;
        private RadioButton rbtnAttendingProviderLastName;
        private RadioButton rbtnAttendingProviderID;
        private Label lblAttendingProviderID;
        private TextBox txtAttendingProviderLastName;
        private Label lblAttendingProviderLastName;
        private TextBox txtAttendingProviderFirstName;
        private Label lblAttendingProviderFirstName;
        private TextBox txtAttendingProviderID;
        private Label lblAdminSearch;
        private RadioButton rbtnPatientFirstName;
        private RadioButton rbtnPatientLastName;
        private RadioButton rbtnPatientID;
        private Label lblPatientID;
        private TextBox txtPatientLastName;
        private Label lblPatientLastName;
        private Label lblPatientDOB;
        private TextBox txtPatientFirstName;
        private Label lblPatientFirstName;
        private TextBox txtPatientID;
        private GroupBox gbxPatientGender;
        private RadioButton rbtnPatientGenderFemale;
        private RadioButton rbtnPatientGenderMale;
        private TextBox txtPatientSearch;
        private Panel pnlPatientGrid;
        private ComboBox cboAttendingProviderSpecialty;
        private Label lblAttendingProviderSpecialtySubSpecialty;
        private Button bttnCopyPatient;
        private Button bttnSendPatient;
        private Button bttnImportPatient;
        private Button bttnExportPatient;
        private CheckBox cbxArchiveAttendingProvider;
        private ComboBox cboAttendingProviderDefaultFeeSchedule;
        private Label lblAttendingProviderDefaultFeeSchedule;
        private ComboBox cboAttendingProviderDefaultExam;
        private Label lblAttendingProviderDefaultExamType;
        private Button bttnClosePatient;
        private Button bttnPrintPatient;
        private Button bttnSavePatient;
        private Button bttnDeletePatient;
        private Button bttnCloseAttendingProvider;
        private Button bttnPrintAttendingProvider;
        private Button bttnSaveAttendingProvider;
        private Button bttnDeleteAttendingProvider;
        private Button bttnCopyAttendingProvider;
        private Button bttnSendAttendingProvider;
        private Button bttnImportAttendingProvider;
        private Button bttnExportAttendingProvider;
        private Button bttnClose;
        private Button bttnPrintFees;
        private Button bttnSaveFees;
        private Button bttnDeleteFees;
        private Button bttnCopyFees;
        private Button bttnSendFees;
        private Button btnImportFees;
        private Button bttnExportFees;
        private ComboBox cboMedicareAllowableFee;
        private Label lblMedicareAllowableFeeSchedules;
        private ComboBox cboFeeSchedule;
        private Label lblFeeScheduleFeeSchedule;
        private Button bttnRename;
        private DataGridView grdFeeSchedule;
        private Button bttnNewFees;
        private Label lblYear;
        private ComboBox cboYear;
        private Button bttnDownload;
        private Button bttnNoteMacrosClose;
        private Button bttnNoteMacrosPrintReport;
        private Button bttnNoteMacrosSave;
        private Button bttnNoteMacrosDelete;
        private Button bttnNoteMacrosCopyFromAnotherOffice;
        private Button bttnNoteMacrosSendToAnotherOffice;
        private Button bttnNoteMacrosImportFromFile;
        private Button bttnNoteMacrosExportToFile;
        private Label lblNoteMacrosDirections;
        private ListBox lbxMacros;
        private TextBox txtNoteMacrosSearchText;
        private ListBox lbxMacroToInsert;
        private Panel pnlModifierGrid;
        private Button bttnCloseModifiers;
        private Button bttnPrintModifiers;
        private Button bttnSaveModifiers;
        private Button bttnDeleteModifiers;
        private Button bttnCopyModifiers;
        private Button bttnSendModifiers;
        private Button bttnImportModifiers;
        private Button bttnExportModifiers;
        private DataGridView grdModifiers;
        private TextBox txtSpecialtyName;
        private Label lblSpecialtyName;
        private DataGridView grdPatients;
        private Button bttnSpecialtyClose;
        private Button bttnSpecialtyPrint;
        private Button bttnSpecialtySave;
        private Button bttnSpecialtyDelete;
        private Button bttnSpecialtyCopyFromOffice;
        private Button bttnSpecialtySendToOffice;
        private Button bttnSpecialtyImport;
        private Button bttnSpecialtyExport;
        private Panel pnlSpecialtyPanel;
        private DataGridView grdSpecialties;
        private Button bttnCloseRiskElement;
        private Button bttnPrintRiskElement;
        private Button bttnSaveRiskElement;
        private Button bttnDeleteRiskElement;
        private Button bttnCopyRiskElement;
        private Button bttnSendRiskElement;
        private Button bttnImportRiskElement;
        private Button bttnExportRiskElement;
        private ComboBox cboRiskLevel;
        private Label lblRiskLevel;
        private ComboBox cboRiskType;
        private Label lblRiskType;
        private TextBox txtRiskElementContents;
        private Label lblRiskElementContents;
        private Panel panel2;
        private DataGridView grdRiskElements;
        private Label lblPayorID;
        private TextBox txtPayor;
        private Label lblPayor;
        private TextBox txtPayorID;
        private Panel pnlPayors;
        private DataGridView grdPayors;
        private Button bttnClosePayers;
        private Button bttnPrintPayer;
        private Button bttnSavePayer;
        private Button bttnDeletePayer;
        private Button bttnCopyPayers;
        private Button bttnSendPayers;
        private Button bttnImportPayers;
        private Button bttnExportPayers;
        private TreeView treeFeeSchedule;
        private CheckBox cbxAttendingProviderPhysicianAssistant;
        private DataGridView grdAttendingProvider;
        private CheckBox cbxRequestingProviderPhysicianAssistant;
        private Button bttnCloseRequestingProvider;
        private Button bttnPrintRequestingProvider;
        private Button bttnSaveRequestingProvider;
        private Button bttnDeleteRequestingProvider;
        private Button bttnCopyRequestingProvider;
        private Button bttnSendRequestingProvider;
        private Button bttnImportRequestingProvider;
        private Button bttnExportRequestingProvider;
        private CheckBox cbxRequestingProviderArchive;
        private ComboBox cboRequestingProviderSpecialty;
        private Label lblRequestingProviderSpecialty;
        private Label lblRequestingProviderSearch;
        private RadioButton rbtnRequestingProviderFirstName;
        private RadioButton rbtnRequestingProviderLastName;
        private RadioButton rbtnRequestingProviderID;
        private TextBox txtSearchRequestingProvider;
        private Panel panel1;
        private DataGridView grdRequestingProviders;
        private CheckBox cbxPhysicianAssistant;
        private Button bttnCloseResident;
        private Button bttnPrintResident;
        private Button bttnSaveResident;
        private Button bttnDeleteResident;
        private Button bttnCopyResident;
        private Button bttnSendResident;
        private Button bttnImportResident;
        private Button bttnExportResident;
        private CheckBox cbxArchiveResident;
        private Label lblSearchResident;
        private RadioButton rbtnResidentFirstName;
        private RadioButton rbtnResidentLastName;
        private RadioButton rbtnResidentID;
        private Label lblResidentID;
        private TextBox txtResidentLastName;
        private Label lblResidentLastName;
        private TextBox txtResidentFirstName;
        private Label lblResidentFirstName;
        private TextBox txtResidentID;
        private TextBox txtSearchResident;
        private Panel panel4;
        private DataGridView grdResident;
        private Label lblNoteMacrosSearch;
        private Label lblSearchSpecialties;
        private TextBox txtSearchSpecialties;
        private TextBox txtModifierDescription;
        private Label lblModifierDescription;
        private Label lblModifersCode;
        private TextBox txtModifierCode;
        private Label lblPayorHeading;
        private ComboBox cboDefaultFeeSchedulePayor;
        private Label lblDefaultFeeSchedulePayor;
        private Label lblRequestingProviderID;
        private TextBox txtRequestingProviderLastName;
        private Label lblRequestingProviderLastName;
        private TextBox txtRequestingProviderFirstName;
        private Label lblRequestingProviderFirstName;
        private TextBox txtRequestingProviderID;
        private Label lblAttendingProviderHeading;
        private Label lblRequestingProviderHeading;
        private Label lblResidentHeading;
        private Label lblFeeScheduleHeading;
        private Label lblNoteMacroHeading;
        private Label lblNoteMacrosMacroContents;
        private RadioButton rbtnNoteMacrosRecommendations;
        private RadioButton rbtnNoteMacrosOther;
        private RadioButton rbtnNoteMacrosIssues;
        private Label lblNoteMacrosMacroType;
        private Label lblNoteMacrosMacroName;
        private TextBox txtMacroName;
        private Label lblModifierHeading;
        private Label lblSpecialtyHeading;
        private Label lblRiskElementHeading;
        private Button bttnNoteMacroNew;
        private TextBox txtNoteMacroPointValue;
        private Label lblNoteMacroPointValue;
        private Button bttnNewRiskElement;
        private CheckBox cbxNursePractitioner;
        private TextBox txtSpecialtyCode;
        private Label lblSpecialtyCode;
        private Button bttnAddMacro;
        private Button bttnRemoveMacro;
        private Label lblVisitNoteMacros;
        private Button bttnHelpPatient;
        private Button bttnHelpAttendingProvider;
        private Button bttnHelpRequestingProvider;
        private Button bttnHelpResident;
        private Button bttnHelpFeeSchedule;
        private Button bttnHelpNoteMacro;
        private Button bttnHelpModifier;
        private Button bttnHelpSpecialty;
        private Button bttnHelpRiskElement;
        private Button bttnHelpPayor;
        private Label label1;
        private ComboBox cboQuarter;
        /// <summary>
        /// Macro contents are edited in a spell-checking rich text box, and spellchkMain is the
        /// spelling worker declared next to it.
        /// </summary>
        private NHunspellComponent.Spelling.CustomPaintRichText txtMacroContents;
        private NHunspellComponent.Spelling.SpellingWorker spellchkMain;
        private TableLayoutPanel tlpPatientButtons;
        private TableLayoutPanel pnlPatientMaintenance;
        private Label lblPatientHeading;
        private TableLayoutPanel pnlAttendingProviderMaintenance;
        private TableLayoutPanel tlpAttendingButtons;
        private TableLayoutPanel pnlRequestingProviderMaintenance;
        private TableLayoutPanel tlpRequestingButtons;
        private TableLayoutPanel pnlResidentMaintenance;
        private TableLayoutPanel tlpResidentButtons;
        private TableLayoutPanel pnlFeeScheduleMaintenance;
        private TableLayoutPanel tlpFeeScheduleButtons;
        private TableLayoutPanel pnlNoteMacroMaintenance;
        private TableLayoutPanel tlpNoteMacroButtons;
        private TableLayoutPanel pnlModifierMaintenance;
        private TableLayoutPanel tlpModifiersButtons;
        private TableLayoutPanel pnlSpecialtyMaintenance;
        private TableLayoutPanel tlpSpecialtyButtons;
        private TableLayoutPanel pnlRiskElementMaintenance;
        private TableLayoutPanel tlpRiskButtons;
        private TableLayoutPanel pnlPayerMaintenance;
        private TableLayoutPanel tlpPayorsButtons;
        private SplitContainer pnlFeeScheduleCPTRVU;
        private Panel pnlCreateFeeschedule;
        private Label label4;
        private Label label3;
        private Label label2;
        private TextBox txtCreateFeeScheduleName;
        private ComboBox cboCreateFeescheduleYear;
        private ComboBox cboCreateFeescheduleQuarter;
        private Button bttnCreateFeescheduleCancel;
        private Button bttnCreateFeescheduleOK;
        private Panel Redacted;
        private Label lblUnlock;
        private Panel clickBlocker;
        private NullableDateTimePicker dtpPatientDOB;
        private GroupBox gbxArchiveNotes;
        private RadioButton rbtnHideNotes;
        private RadioButton rbtnShowNotes;
        private CheckBox cbxArchiveNote;
        private RadioButton rbtnPatientGenderUnknown;
        private RadioButton rbtnPatientGenderOther;
        private TableLayoutPanel tlpGender;
        private Button bttnSpecialtyFromProvided;
        private Button bttnModifierFromProvided;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox cbxArchiveFeeSchedule;
        private TextBox txtSearchModifiers;
        private Label lblModifierSearch;
        private TextBox txtSearchRisks;
        private Label lblRiskSearch;
        private TextBox txtSearchPayors;
        private RadioButton rbtnPayorID;
        private RadioButton rbtnPayorName;
        private RadioButton rbtnPayorFee;
        private Label lblPayorSearch;
        private TableLayoutPanel tlpPatientSearch;
        private Button bttnClearPatientSearch;
        private TableLayoutPanel tlpAttendingSearch;
        private Button bttnClearAttendingSearch;
        private TableLayoutPanel tlpRequestingSearch;
        private Button bttnClearRequestingSearch;
        private TableLayoutPanel tlpSearchResident;
        private Button bttnClearResidentSearch;
        private TableLayoutPanel tlpNoteMacroSearch;
        private Button bttnClearNoteMacroSearch;
        private TableLayoutPanel tlpSearchModifiers;
        private Button bttnClearModifierSearch;
        private TableLayoutPanel tlpSearchSpecialties;
        private Button bttnClearSpecialtySearch;
        private TableLayoutPanel tlpSearchRisk;
        private Button bttnClearRiskSearch;
        private TableLayoutPanel tableLayoutPanel10;
        private Button bttnClearPayorSearch;
        private FlowLayoutPanel flpMacroPoints;
        private FlowLayoutPanel flpMacroType;
        private CheckBox cbxFeeForQP;
        private ToolTip ttManagement;
        #endregion

        #region Methods

        /// <summary>
        /// Optional parameters let a caller pass only the tab name, office, user and caller.
        /// Section, subsection, lock source and timers default to null, and isUpdatingVisit
        /// defaults to false.
        /// </summary>
        public frmManagement(string _TabName, clsOfficesData SelectedOffice, iLoginUser SelectedUser, iPatient caller, string section = null, string subsection = null, iLockable lockSource = null, System.Timers.Timer pollTimer = null, System.Timers.Timer idleTimer = null, bool isUpdatingVisit = false)
        {
            // The loading image is created before the controls are built, so ShowWorkingImage can
            // run as soon as InitializeComponent returns.
            if (cls_LoadingImage == null)
                cls_LoadingImage = new clsLoadingImage(this);
            InitializeComponent();
            // The working image is shown only after InitializeComponent, because it depends on the
            // form's controls existing.
            cls_LoadingImage.ShowWorkingImage();
            // Each debouncer is bound to one search or filter method and to this form.
            // MacroSearchDebouncer calls FilterNoteMacros, while the others call their Search
            // methods.
            PatientSearchDebouncer = new Debouncer(SearchPatient, this);
            AttendingSearchDebouncer = new Debouncer(SearchAttending, this);
            RequestingSearchDebouncer = new Debouncer(SearchRequesting, this);
            ResidentSearchDebouncer = new Debouncer(SearchResidents, this);
            MacroSearchDebouncer = new Debouncer(FilterNoteMacros, this);
            ModifierSearchDebouncer = new Debouncer(SearchModifiers, this);
            SpecialtySearchDebouncer = new Debouncer(SearchSpecialties, this);
            RiskSearchDebouncer = new Debouncer(SearchRisks, this);
            PayorSearchDebouncer = new Debouncer(SearchPayors, this);

            // Subscribing stores a delegate to this form's Lock method in the lock source's event,
            // so the lock source keeps a reference to this form until the handler is removed.
            if (lockSource != null)
            {
                LockSource = lockSource;
                LockSource.onLock += Lock;
            }

            // The this qualifier is needed because the parameters have the same names as the
            // members being assigned.
            this.SelectedOffice = SelectedOffice;
            this.SelectedUser = SelectedUser;

            // When caller is null, callingParent keeps its null default.
            if (caller != null)
            {

                callingParent = caller;
            }

            this.isUpdatingVisit = isUpdatingVisit;
            // The title reflects the mode: a visit update shows "Visit Management", and every
            // other use shows "Office Management".
            if( isUpdatingVisit )
            {
                this.Text = "Visit Management";
            }
            else
            {
                this.Text = "Office Management";
            }
            // The timers are only stored here and may be null.
            frm_Main_PollTimer = pollTimer;
            frm_Main_IdleTimer = idleTimer;


            // Set the Tab specified in the caller class if any.
            tabcManagement.SelectedTab = tabcManagement.TabPages.Cast<TabPage>().Where((o) => o.Tag as String == _TabName).First();
            // The lookup before this line compares each tab's Tag, cast with as String, to
            // _TabName and takes First(), so an unmatched name throws InvalidOperationException. A
            // null _TabName matches the first tab whose Tag is null or not a string. Tooltips are
            // then set for the tab that was chosen.
            SetToolTips(tabcManagement.SelectedTab);
            // Stored only after the tab has been selected and its tooltips set, so nothing that
            // runs earlier in the constructor sees these values.
            this.section = section;
            this.subsection = subsection;
        }

        /// <summary>
        /// Handles owner-drawn tab captions by passing the sender, the event arguments and the bold
        /// Arial font to the shared drawing helper.
        /// </summary>
        private void tabcManagement_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Rebuilds the font if the field is null, so drawing never gets a null font.
            if (ftArial11 == null)
                ftArial11 = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
            clsTabControlDrawing.DrawTabControl(sender, e, ftArial11);
        }

        /// <summary>
        /// Exports the rows of the patient grid to CSV under the "Patients" label by calling the
        /// management helper.
        /// </summary>
        private void bttnExportPatient_Click(object sender, EventArgs e)
        {
            cls_Management.ExportToCSV("Patients", grdPatients);
        }
        #endregion

        /// <summary>
        /// Imports the user32 HideCaret function, which takes the window handle of the control
        /// whose caret should be hidden.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "HideCaret")]
        public static extern long HideCaret(IntPtr hwnd);

        // For iReportable
        public event DataChangeEvent onDataChange;

    }
}
