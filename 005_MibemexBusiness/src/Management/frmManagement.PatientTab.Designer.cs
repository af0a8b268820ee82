namespace Mibemex.Business.Management
{
    public partial class frmManagement : System.Windows.Forms.Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabcManagement = new System.Windows.Forms.TabControl();
            this.tabcPatient = new System.Windows.Forms.TabPage();
            this.pnlPatientMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.pnlPatientGrid = new System.Windows.Forms.Panel();
            this.grdPatients = new System.Windows.Forms.DataGridView();
            this.tlpPatientButtons = new System.Windows.Forms.TableLayoutPanel();
            this.bttnSavePatient = new System.Windows.Forms.Button();
            this.bttnDeletePatient = new System.Windows.Forms.Button();
            this.bttnPrintPatient = new System.Windows.Forms.Button();
            this.bttnClosePatient = new System.Windows.Forms.Button();
            this.bttnCopyPatient = new System.Windows.Forms.Button();
            this.rbtnPatientID = new System.Windows.Forms.RadioButton();
            this.rbtnPatientFirstName = new System.Windows.Forms.RadioButton();
            this.rbtnPatientLastName = new System.Windows.Forms.RadioButton();
            this.bttnImportPatient = new System.Windows.Forms.Button();
            this.bttnExportPatient = new System.Windows.Forms.Button();
            this.bttnSendPatient = new System.Windows.Forms.Button();
            this.tlpPatientSearch = new System.Windows.Forms.TableLayoutPanel();
            this.txtPatientSearch = new System.Windows.Forms.TextBox();
            this.bttnClearPatientSearch = new System.Windows.Forms.Button();
            this.lblPatientDOB = new System.Windows.Forms.Label();
            this.txtPatientLastName = new System.Windows.Forms.TextBox();
            this.txtPatientFirstName = new System.Windows.Forms.TextBox();
            this.bttnHelpPatient = new System.Windows.Forms.Button();
            this.lblPatientID = new System.Windows.Forms.Label();
            this.txtPatientID = new System.Windows.Forms.TextBox();
            this.lblPatientLastName = new System.Windows.Forms.Label();
            this.lblPatientFirstName = new System.Windows.Forms.Label();
            this.lblAdminSearch = new System.Windows.Forms.Label();
            this.gbxPatientGender = new System.Windows.Forms.GroupBox();
            this.tlpGender = new System.Windows.Forms.TableLayoutPanel();
            this.rbtnPatientGenderFemale = new System.Windows.Forms.RadioButton();
            this.rbtnPatientGenderUnknown = new System.Windows.Forms.RadioButton();
            this.rbtnPatientGenderMale = new System.Windows.Forms.RadioButton();
            this.rbtnPatientGenderOther = new System.Windows.Forms.RadioButton();
            this.lblPatientHeading = new System.Windows.Forms.Label();
            this.dtpPatientDOB = new Mibemex.UIControls.NullableDateTimePicker();
            this.Attending_Provider = new System.Windows.Forms.TabPage();
            this.pnlAttendingProviderMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.tlpAttendingButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpAttendingSearch = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearAttendingSearch = new System.Windows.Forms.Button();
            this.txtSearchAttendingProvider = new System.Windows.Forms.TextBox();
            this.rbtnAttendingProviderID = new System.Windows.Forms.RadioButton();
            this.rbtnAttendingProviderFirstName = new System.Windows.Forms.RadioButton();
            this.rbtnAttendingProviderLastName = new System.Windows.Forms.RadioButton();
            this.bttnSendAttendingProvider = new System.Windows.Forms.Button();
            this.bttnSaveAttendingProvider = new System.Windows.Forms.Button();
            this.bttnPrintAttendingProvider = new System.Windows.Forms.Button();
            this.bttnCopyAttendingProvider = new System.Windows.Forms.Button();
            this.bttnDeleteAttendingProvider = new System.Windows.Forms.Button();
            this.bttnCloseAttendingProvider = new System.Windows.Forms.Button();
            this.bttnExportAttendingProvider = new System.Windows.Forms.Button();
            this.bttnImportAttendingProvider = new System.Windows.Forms.Button();
            this.cboAttendingProviderDefaultExam = new System.Windows.Forms.ComboBox();
            this.cboAttendingProviderSpecialty = new System.Windows.Forms.ComboBox();
            this.lblAttendingProviderDefaultExamType = new System.Windows.Forms.Label();
            this.lblAttendingProviderHeading = new System.Windows.Forms.Label();
            this.lblAttendingProviderSpecialtySubSpecialty = new System.Windows.Forms.Label();
            this.bttnHelpAttendingProvider = new System.Windows.Forms.Button();
            this.pnlAttendingProviderPatientInformation = new System.Windows.Forms.Panel();
            this.grdAttendingProvider = new System.Windows.Forms.DataGridView();
            this.txtAttendingProviderLastName = new System.Windows.Forms.TextBox();
            this.lblAttendingProviderID = new System.Windows.Forms.Label();
            this.txtAttendingProviderFirstName = new System.Windows.Forms.TextBox();
            this.lblAttendingProviderDefaultFeeSchedule = new System.Windows.Forms.Label();
            this.txtAttendingProviderID = new System.Windows.Forms.TextBox();
            this.cbxAttendingProviderPhysicianAssistant = new System.Windows.Forms.CheckBox();
            this.lblAttendingProviderLastName = new System.Windows.Forms.Label();
            this.lblAttendingProviderFirstName = new System.Windows.Forms.Label();
            this.lblAttendingProviderSearch = new System.Windows.Forms.Label();
            this.cboAttendingProviderDefaultFeeSchedule = new System.Windows.Forms.ComboBox();
            this.cbxArchiveAttendingProvider = new System.Windows.Forms.CheckBox();
            this.Requesting_Provider = new System.Windows.Forms.TabPage();
            this.pnlRequestingProviderMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grdRequestingProviders = new System.Windows.Forms.DataGridView();
            this.lblRequestingProviderHeading = new System.Windows.Forms.Label();
            this.tlpRequestingButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpRequestingSearch = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearRequestingSearch = new System.Windows.Forms.Button();
            this.txtSearchRequestingProvider = new System.Windows.Forms.TextBox();
            this.rbtnRequestingProviderID = new System.Windows.Forms.RadioButton();
            this.rbtnRequestingProviderFirstName = new System.Windows.Forms.RadioButton();
            this.rbtnRequestingProviderLastName = new System.Windows.Forms.RadioButton();
            this.bttnCloseRequestingProvider = new System.Windows.Forms.Button();
            this.bttnExportRequestingProvider = new System.Windows.Forms.Button();
            this.bttnPrintRequestingProvider = new System.Windows.Forms.Button();
            this.bttnImportRequestingProvider = new System.Windows.Forms.Button();
            this.bttnDeleteRequestingProvider = new System.Windows.Forms.Button();
            this.bttnCopyRequestingProvider = new System.Windows.Forms.Button();
            this.bttnSendRequestingProvider = new System.Windows.Forms.Button();
            this.bttnSaveRequestingProvider = new System.Windows.Forms.Button();
            this.lblRequestingProviderID = new System.Windows.Forms.Label();
            this.lblRequestingProviderFirstName = new System.Windows.Forms.Label();
            this.lblRequestingProviderLastName = new System.Windows.Forms.Label();
            this.txtRequestingProviderLastName = new System.Windows.Forms.TextBox();
            this.bttnHelpRequestingProvider = new System.Windows.Forms.Button();
            this.lblRequestingProviderSearch = new System.Windows.Forms.Label();
            this.txtRequestingProviderFirstName = new System.Windows.Forms.TextBox();
            this.txtRequestingProviderID = new System.Windows.Forms.TextBox();
            this.cboRequestingProviderSpecialty = new System.Windows.Forms.ComboBox();
            this.lblRequestingProviderSpecialty = new System.Windows.Forms.Label();
            this.cbxRequestingProviderPhysicianAssistant = new System.Windows.Forms.CheckBox();
            this.cbxRequestingProviderArchive = new System.Windows.Forms.CheckBox();
            this.Resident = new System.Windows.Forms.TabPage();
            this.pnlResidentMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.tlpResidentButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpSearchResident = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearResidentSearch = new System.Windows.Forms.Button();
            this.txtSearchResident = new System.Windows.Forms.TextBox();
            this.rbtnResidentID = new System.Windows.Forms.RadioButton();
            this.rbtnResidentFirstName = new System.Windows.Forms.RadioButton();
            this.rbtnResidentLastName = new System.Windows.Forms.RadioButton();
            this.bttnCloseResident = new System.Windows.Forms.Button();
            this.bttnSendResident = new System.Windows.Forms.Button();
            this.bttnSaveResident = new System.Windows.Forms.Button();
            this.bttnPrintResident = new System.Windows.Forms.Button();
            this.bttnCopyResident = new System.Windows.Forms.Button();
            this.bttnDeleteResident = new System.Windows.Forms.Button();
            this.bttnExportResident = new System.Windows.Forms.Button();
            this.bttnImportResident = new System.Windows.Forms.Button();
            this.cbxArchiveResident = new System.Windows.Forms.CheckBox();
            this.cbxNursePractitioner = new System.Windows.Forms.CheckBox();
            this.bttnHelpResident = new System.Windows.Forms.Button();
            this.cbxPhysicianAssistant = new System.Windows.Forms.CheckBox();
            this.lblResidentHeading = new System.Windows.Forms.Label();
            this.txtResidentID = new System.Windows.Forms.TextBox();
            this.lblResidentID = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.grdResident = new System.Windows.Forms.DataGridView();
            this.txtResidentFirstName = new System.Windows.Forms.TextBox();
            this.txtResidentLastName = new System.Windows.Forms.TextBox();
            this.lblResidentFirstName = new System.Windows.Forms.Label();
            this.lblResidentLastName = new System.Windows.Forms.Label();
            this.lblSearchResident = new System.Windows.Forms.Label();
            this.Fee_Schedule = new System.Windows.Forms.TabPage();
            this.pnlCreateFeeschedule = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCreateFeeScheduleName = new System.Windows.Forms.TextBox();
            this.cboCreateFeescheduleYear = new System.Windows.Forms.ComboBox();
            this.cboCreateFeescheduleQuarter = new System.Windows.Forms.ComboBox();
            this.bttnCreateFeescheduleCancel = new System.Windows.Forms.Button();
            this.bttnCreateFeescheduleOK = new System.Windows.Forms.Button();
            this.pnlFeeScheduleMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.tlpFeeScheduleButtons = new System.Windows.Forms.TableLayoutPanel();
            this.bttnSaveFees = new System.Windows.Forms.Button();
            this.bttnDeleteFees = new System.Windows.Forms.Button();
            this.bttnSendFees = new System.Windows.Forms.Button();
            this.bttnCopyFees = new System.Windows.Forms.Button();
            this.bttnPrintFees = new System.Windows.Forms.Button();
            this.btnImportFees = new System.Windows.Forms.Button();
            this.bttnClose = new System.Windows.Forms.Button();
            this.bttnExportFees = new System.Windows.Forms.Button();
            this.pnlFeeScheduleCPTRVU = new System.Windows.Forms.SplitContainer();
            this.treeFeeSchedule = new System.Windows.Forms.TreeView();
            this.grdFeeSchedule = new System.Windows.Forms.DataGridView();
            this.bttnHelpFeeSchedule = new System.Windows.Forms.Button();
            this.lblFeeScheduleHeading = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblFeeScheduleFeeSchedule = new System.Windows.Forms.Label();
            this.cboMedicareAllowableFee = new System.Windows.Forms.ComboBox();
            this.bttnDownload = new System.Windows.Forms.Button();
            this.lblYear = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblMedicareAllowableFeeSchedules = new System.Windows.Forms.Label();
            this.cboYear = new System.Windows.Forms.ComboBox();
            this.cboQuarter = new System.Windows.Forms.ComboBox();
            this.cboFeeSchedule = new System.Windows.Forms.ComboBox();
            this.bttnNewFees = new System.Windows.Forms.Button();
            this.bttnRename = new System.Windows.Forms.Button();
            this.cbxArchiveFeeSchedule = new System.Windows.Forms.CheckBox();
            this.Note_Macros = new System.Windows.Forms.TabPage();
            this.pnlNoteMacroMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.bttnHelpNoteMacro = new System.Windows.Forms.Button();
            this.lblVisitNoteMacros = new System.Windows.Forms.Label();
            this.txtMacroContents = new NHunspellComponent.Spelling.CustomPaintRichText();
            this.lblNoteMacrosMacroName = new System.Windows.Forms.Label();
            this.txtMacroName = new System.Windows.Forms.TextBox();
            this.bttnNoteMacroNew = new System.Windows.Forms.Button();
            this.lblNoteMacrosMacroType = new System.Windows.Forms.Label();
            this.lblNoteMacrosMacroContents = new System.Windows.Forms.Label();
            this.lblNoteMacrosDirections = new System.Windows.Forms.Label();
            this.tlpNoteMacroButtons = new System.Windows.Forms.TableLayoutPanel();
            this.bttnNoteMacrosClose = new System.Windows.Forms.Button();
            this.bttnNoteMacrosExportToFile = new System.Windows.Forms.Button();
            this.bttnNoteMacrosPrintReport = new System.Windows.Forms.Button();
            this.bttnNoteMacrosDelete = new System.Windows.Forms.Button();
            this.bttnNoteMacrosSave = new System.Windows.Forms.Button();
            this.bttnNoteMacrosImportFromFile = new System.Windows.Forms.Button();
            this.bttnNoteMacrosCopyFromAnotherOffice = new System.Windows.Forms.Button();
            this.bttnNoteMacrosSendToAnotherOffice = new System.Windows.Forms.Button();
            this.bttnRemoveMacro = new System.Windows.Forms.Button();
            this.bttnAddMacro = new System.Windows.Forms.Button();
            this.lblNoteMacroHeading = new System.Windows.Forms.Label();
            this.lbxMacroToInsert = new System.Windows.Forms.ListBox();
            this.lbxMacros = new System.Windows.Forms.ListBox();
            this.gbxArchiveNotes = new System.Windows.Forms.GroupBox();
            this.rbtnShowNotes = new System.Windows.Forms.RadioButton();
            this.rbtnHideNotes = new System.Windows.Forms.RadioButton();
            this.cbxArchiveNote = new System.Windows.Forms.CheckBox();
            this.tlpNoteMacroSearch = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearNoteMacroSearch = new System.Windows.Forms.Button();
            this.txtNoteMacrosSearchText = new System.Windows.Forms.TextBox();
            this.lblNoteMacrosSearch = new System.Windows.Forms.Label();
            this.flpMacroPoints = new System.Windows.Forms.FlowLayoutPanel();
            this.lblNoteMacroPointValue = new System.Windows.Forms.Label();
            this.txtNoteMacroPointValue = new System.Windows.Forms.TextBox();
            this.flpMacroType = new System.Windows.Forms.FlowLayoutPanel();
            this.rbtnNoteMacrosIssues = new System.Windows.Forms.RadioButton();
            this.rbtnNoteMacrosRecommendations = new System.Windows.Forms.RadioButton();
            this.rbtnNoteMacrosOther = new System.Windows.Forms.RadioButton();
            this.Modifiers = new System.Windows.Forms.TabPage();
            this.pnlModifierMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.pnlModifierGrid = new System.Windows.Forms.Panel();
            this.grdModifiers = new System.Windows.Forms.DataGridView();
            this.tlpModifiersButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpSearchModifiers = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearModifierSearch = new System.Windows.Forms.Button();
            this.txtSearchModifiers = new System.Windows.Forms.TextBox();
            this.bttnCloseModifiers = new System.Windows.Forms.Button();
            this.bttnPrintModifiers = new System.Windows.Forms.Button();
            this.bttnDeleteModifiers = new System.Windows.Forms.Button();
            this.bttnSaveModifiers = new System.Windows.Forms.Button();
            this.bttnExportModifiers = new System.Windows.Forms.Button();
            this.bttnImportModifiers = new System.Windows.Forms.Button();
            this.bttnCopyModifiers = new System.Windows.Forms.Button();
            this.bttnSendModifiers = new System.Windows.Forms.Button();
            this.bttnModifierFromProvided = new System.Windows.Forms.Button();
            this.txtModifierDescription = new System.Windows.Forms.TextBox();
            this.lblModifierHeading = new System.Windows.Forms.Label();
            this.lblModifierDescription = new System.Windows.Forms.Label();
            this.bttnHelpModifier = new System.Windows.Forms.Button();
            this.lblModifersCode = new System.Windows.Forms.Label();
            this.txtModifierCode = new System.Windows.Forms.TextBox();
            this.lblModifierSearch = new System.Windows.Forms.Label();
            this.Specialty = new System.Windows.Forms.TabPage();
            this.pnlSpecialtyMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.txtSpecialtyCode = new System.Windows.Forms.TextBox();
            this.bttnHelpSpecialty = new System.Windows.Forms.Button();
            this.pnlSpecialtyPanel = new System.Windows.Forms.Panel();
            this.grdSpecialties = new System.Windows.Forms.DataGridView();
            this.lblSpecialtyCode = new System.Windows.Forms.Label();
            this.tlpSpecialtyButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpSearchSpecialties = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearSpecialtySearch = new System.Windows.Forms.Button();
            this.txtSearchSpecialties = new System.Windows.Forms.TextBox();
            this.bttnSpecialtySave = new System.Windows.Forms.Button();
            this.bttnSpecialtyDelete = new System.Windows.Forms.Button();
            this.bttnSpecialtyPrint = new System.Windows.Forms.Button();
            this.bttnSpecialtyClose = new System.Windows.Forms.Button();
            this.bttnSpecialtyExport = new System.Windows.Forms.Button();
            this.bttnSpecialtyImport = new System.Windows.Forms.Button();
            this.bttnSpecialtyCopyFromOffice = new System.Windows.Forms.Button();
            this.bttnSpecialtySendToOffice = new System.Windows.Forms.Button();
            this.bttnSpecialtyFromProvided = new System.Windows.Forms.Button();
            this.txtSpecialtyName = new System.Windows.Forms.TextBox();
            this.lblSpecialtyHeading = new System.Windows.Forms.Label();
            this.lblSpecialtyName = new System.Windows.Forms.Label();
            this.lblSearchSpecialties = new System.Windows.Forms.Label();
            this.Risk_Elements = new System.Windows.Forms.TabPage();
            this.pnlRiskElementMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.lblRiskElementHeading = new System.Windows.Forms.Label();
            this.tlpRiskButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpSearchRisk = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearRiskSearch = new System.Windows.Forms.Button();
            this.txtSearchRisks = new System.Windows.Forms.TextBox();
            this.bttnNewRiskElement = new System.Windows.Forms.Button();
            this.bttnSaveRiskElement = new System.Windows.Forms.Button();
            this.bttnDeleteRiskElement = new System.Windows.Forms.Button();
            this.bttnPrintRiskElement = new System.Windows.Forms.Button();
            this.bttnCloseRiskElement = new System.Windows.Forms.Button();
            this.bttnExportRiskElement = new System.Windows.Forms.Button();
            this.bttnImportRiskElement = new System.Windows.Forms.Button();
            this.bttnCopyRiskElement = new System.Windows.Forms.Button();
            this.bttnSendRiskElement = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grdRiskElements = new System.Windows.Forms.DataGridView();
            this.cboRiskType = new System.Windows.Forms.ComboBox();
            this.cboRiskLevel = new System.Windows.Forms.ComboBox();
            this.lblRiskType = new System.Windows.Forms.Label();
            this.txtRiskElementContents = new System.Windows.Forms.TextBox();
            this.lblRiskLevel = new System.Windows.Forms.Label();
            this.bttnHelpRiskElement = new System.Windows.Forms.Button();
            this.lblRiskElementContents = new System.Windows.Forms.Label();
            this.lblRiskSearch = new System.Windows.Forms.Label();
            this.Payer = new System.Windows.Forms.TabPage();
            this.pnlPayerMaintenance = new System.Windows.Forms.TableLayoutPanel();
            this.cboDefaultFeeSchedulePayor = new System.Windows.Forms.ComboBox();
            this.pnlPayors = new System.Windows.Forms.Panel();
            this.grdPayors = new System.Windows.Forms.DataGridView();
            this.tlpPayorsButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClearPayorSearch = new System.Windows.Forms.Button();
            this.txtSearchPayors = new System.Windows.Forms.TextBox();
            this.bttnClosePayers = new System.Windows.Forms.Button();
            this.bttnPrintPayer = new System.Windows.Forms.Button();
            this.bttnDeletePayer = new System.Windows.Forms.Button();
            this.bttnSavePayer = new System.Windows.Forms.Button();
            this.bttnExportPayers = new System.Windows.Forms.Button();
            this.bttnImportPayers = new System.Windows.Forms.Button();
            this.bttnCopyPayers = new System.Windows.Forms.Button();
            this.bttnSendPayers = new System.Windows.Forms.Button();
            this.rbtnPayorID = new System.Windows.Forms.RadioButton();
            this.rbtnPayorName = new System.Windows.Forms.RadioButton();
            this.rbtnPayorFee = new System.Windows.Forms.RadioButton();
            this.bttnHelpPayor = new System.Windows.Forms.Button();
            this.lblDefaultFeeSchedulePayor = new System.Windows.Forms.Label();
            this.lblPayorHeading = new System.Windows.Forms.Label();
            this.txtPayor = new System.Windows.Forms.TextBox();
            this.lblPayorID = new System.Windows.Forms.Label();
            this.lblPayor = new System.Windows.Forms.Label();
            this.txtPayorID = new System.Windows.Forms.TextBox();
            this.lblPayorSearch = new System.Windows.Forms.Label();
            this.spellchkMain = new NHunspellComponent.Spelling.SpellingWorker();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            this.cbxFeeForQP = new System.Windows.Forms.CheckBox();
            this.ttManagement = new System.Windows.Forms.ToolTip(this.components);
            this.tabcManagement.SuspendLayout();
            this.tabcPatient.SuspendLayout();
            this.pnlPatientMaintenance.SuspendLayout();
            this.pnlPatientGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPatients)).BeginInit();
            this.tlpPatientButtons.SuspendLayout();
            this.tlpPatientSearch.SuspendLayout();
            this.gbxPatientGender.SuspendLayout();
            this.tlpGender.SuspendLayout();
            this.Attending_Provider.SuspendLayout();
            this.pnlAttendingProviderMaintenance.SuspendLayout();
            this.tlpAttendingButtons.SuspendLayout();
            this.tlpAttendingSearch.SuspendLayout();
            this.pnlAttendingProviderPatientInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdAttendingProvider)).BeginInit();
            this.Requesting_Provider.SuspendLayout();
            this.pnlRequestingProviderMaintenance.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdRequestingProviders)).BeginInit();
            this.tlpRequestingButtons.SuspendLayout();
            this.tlpRequestingSearch.SuspendLayout();
            this.Resident.SuspendLayout();
            this.pnlResidentMaintenance.SuspendLayout();
            this.tlpResidentButtons.SuspendLayout();
            this.tlpSearchResident.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdResident)).BeginInit();
            this.Fee_Schedule.SuspendLayout();
            this.pnlCreateFeeschedule.SuspendLayout();
            this.pnlFeeScheduleMaintenance.SuspendLayout();
            this.tlpFeeScheduleButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFeeScheduleCPTRVU)).BeginInit();
            this.pnlFeeScheduleCPTRVU.Panel1.SuspendLayout();
            this.pnlFeeScheduleCPTRVU.Panel2.SuspendLayout();
            this.pnlFeeScheduleCPTRVU.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFeeSchedule)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.Note_Macros.SuspendLayout();
            this.pnlNoteMacroMaintenance.SuspendLayout();
            this.tlpNoteMacroButtons.SuspendLayout();
            this.gbxArchiveNotes.SuspendLayout();
            this.tlpNoteMacroSearch.SuspendLayout();
            this.flpMacroPoints.SuspendLayout();
            this.flpMacroType.SuspendLayout();
            this.Modifiers.SuspendLayout();
            this.pnlModifierMaintenance.SuspendLayout();
            this.pnlModifierGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdModifiers)).BeginInit();
            this.tlpModifiersButtons.SuspendLayout();
            this.tlpSearchModifiers.SuspendLayout();
            this.Specialty.SuspendLayout();
            this.pnlSpecialtyMaintenance.SuspendLayout();
            this.pnlSpecialtyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSpecialties)).BeginInit();
            this.tlpSpecialtyButtons.SuspendLayout();
            this.tlpSearchSpecialties.SuspendLayout();
            this.Risk_Elements.SuspendLayout();
            this.pnlRiskElementMaintenance.SuspendLayout();
            this.tlpRiskButtons.SuspendLayout();
            this.tlpSearchRisk.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdRiskElements)).BeginInit();
            this.Payer.SuspendLayout();
            this.pnlPayerMaintenance.SuspendLayout();
            this.pnlPayors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPayors)).BeginInit();
            this.tlpPayorsButtons.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabcManagement
            // 
            this.tabcManagement.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabcManagement.Controls.Add(this.tabcPatient);
            this.tabcManagement.Controls.Add(this.Attending_Provider);
            this.tabcManagement.Controls.Add(this.Requesting_Provider);
            this.tabcManagement.Controls.Add(this.Resident);
            this.tabcManagement.Controls.Add(this.Fee_Schedule);
            this.tabcManagement.Controls.Add(this.Note_Macros);
            this.tabcManagement.Controls.Add(this.Modifiers);
            this.tabcManagement.Controls.Add(this.Specialty);
            this.tabcManagement.Controls.Add(this.Risk_Elements);
            this.tabcManagement.Controls.Add(this.Payer);
            this.tabcManagement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabcManagement.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabcManagement.ItemSize = new System.Drawing.Size(30, 180);
            this.tabcManagement.Location = new System.Drawing.Point(0, 0);
            this.tabcManagement.Multiline = true;
            this.tabcManagement.Name = "tabcManagement";
            this.tabcManagement.SelectedIndex = 0;
            this.tabcManagement.Size = new System.Drawing.Size(1012, 688);
            this.tabcManagement.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabcManagement.TabIndex = 0;
            this.tabcManagement.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabcManagement_DrawItem);
            this.tabcManagement.SelectedIndexChanged += new System.EventHandler(this.tabcManagement_SelectedIndexChanged);
            this.tabcManagement.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabcManagement_KeyDown);
            // 
            // tabcPatient
            // 
            this.tabcPatient.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabcPatient.Controls.Add(this.pnlPatientMaintenance);
            this.tabcPatient.Location = new System.Drawing.Point(184, 4);
            this.tabcPatient.Name = "tabcPatient";
            this.tabcPatient.Size = new System.Drawing.Size(824, 680);
            this.tabcPatient.TabIndex = 1;
            this.tabcPatient.Tag = "Patient";
            this.tabcPatient.Text = "Patients";
            this.tabcPatient.UseVisualStyleBackColor = true;
            // 
            // pnlPatientMaintenance
            // 
            this.pnlPatientMaintenance.BackColor = System.Drawing.Color.Silver;
            this.pnlPatientMaintenance.ColumnCount = 5;
            this.pnlPatientMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.91209F));
            this.pnlPatientMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22.98052F));
            this.pnlPatientMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22.625F));
            this.pnlPatientMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.48239F));
            this.pnlPatientMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 269F));
            this.pnlPatientMaintenance.Controls.Add(this.pnlPatientGrid, 0, 6);
            this.pnlPatientMaintenance.Controls.Add(this.tlpPatientButtons, 3, 1);
            this.pnlPatientMaintenance.Controls.Add(this.lblPatientDOB, 2, 3);
            this.pnlPatientMaintenance.Controls.Add(this.txtPatientLastName, 1, 2);
            this.pnlPatientMaintenance.Controls.Add(this.txtPatientFirstName, 2, 2);
            this.pnlPatientMaintenance.Controls.Add(this.bttnHelpPatient, 4, 0);
            this.pnlPatientMaintenance.Controls.Add(this.lblPatientID, 0, 1);
            this.pnlPatientMaintenance.Controls.Add(this.txtPatientID, 0, 2);
            this.pnlPatientMaintenance.Controls.Add(this.lblPatientLastName, 1, 1);
            this.pnlPatientMaintenance.Controls.Add(this.lblPatientFirstName, 2, 1);
            this.pnlPatientMaintenance.Controls.Add(this.lblAdminSearch, 2, 5);
            this.pnlPatientMaintenance.Controls.Add(this.gbxPatientGender, 0, 3);
            this.pnlPatientMaintenance.Controls.Add(this.lblPatientHeading, 2, 0);
            this.pnlPatientMaintenance.Controls.Add(this.dtpPatientDOB, 2, 4);
            this.pnlPatientMaintenance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPatientMaintenance.Location = new System.Drawing.Point(0, 0);
            this.pnlPatientMaintenance.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPatientMaintenance.Name = "pnlPatientMaintenance";
            this.pnlPatientMaintenance.RowCount = 7;
            this.pnlPatientMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlPatientMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.pnlPatientMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.pnlPatientMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.pnlPatientMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 57F));
            this.pnlPatientMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this.pnlPatientMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlPatientMaintenance.Size = new System.Drawing.Size(820, 676);
            this.pnlPatientMaintenance.TabIndex = 0;
            // 
            // pnlPatientGrid
            // 
            this.pnlPatientGrid.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlPatientGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPatientMaintenance.SetColumnSpan(this.pnlPatientGrid, 5);
            this.pnlPatientGrid.Controls.Add(this.grdPatients);
            this.pnlPatientGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPatientGrid.Location = new System.Drawing.Point(10, 219);
            this.pnlPatientGrid.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.pnlPatientGrid.Name = "pnlPatientGrid";
            this.pnlPatientGrid.Size = new System.Drawing.Size(800, 454);
            this.pnlPatientGrid.TabIndex = 23;
            // 
            // grdPatients
            // 
            this.grdPatients.AllowUserToAddRows = false;
            this.grdPatients.AllowUserToDeleteRows = false;
            this.grdPatients.AllowUserToOrderColumns = true;
            this.grdPatients.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdPatients.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdPatients.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdPatients.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdPatients.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdPatients.Location = new System.Drawing.Point(0, 0);
            this.grdPatients.Name = "grdPatients";
            this.grdPatients.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdPatients.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.grdPatients.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdPatients.Size = new System.Drawing.Size(796, 450);
            this.grdPatients.StandardTab = true;
            this.grdPatients.TabIndex = 1;
            this.grdPatients.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdPatients_CellMouseDoubleClick);
            this.grdPatients.SelectionChanged += new System.EventHandler(this.grdPatients_SelectionChanged);
            this.grdPatients.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            // 
            // tlpPatientButtons
            // 
            this.tlpPatientButtons.ColumnCount = 3;
            this.pnlPatientMaintenance.SetColumnSpan(this.tlpPatientButtons, 2);
            this.tlpPatientButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpPatientButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpPatientButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpPatientButtons.Controls.Add(this.bttnSavePatient, 0, 0);
            this.tlpPatientButtons.Controls.Add(this.bttnDeletePatient, 0, 1);
            this.tlpPatientButtons.Controls.Add(this.bttnPrintPatient, 0, 2);
            this.tlpPatientButtons.Controls.Add(this.bttnClosePatient, 0, 3);
            this.tlpPatientButtons.Controls.Add(this.bttnCopyPatient, 1, 1);
            this.tlpPatientButtons.Controls.Add(this.rbtnPatientID, 0, 4);
            this.tlpPatientButtons.Controls.Add(this.rbtnPatientFirstName, 1, 4);
            this.tlpPatientButtons.Controls.Add(this.rbtnPatientLastName, 3, 4);
            this.tlpPatientButtons.Controls.Add(this.bttnImportPatient, 1, 2);
            this.tlpPatientButtons.Controls.Add(this.bttnExportPatient, 1, 3);
            this.tlpPatientButtons.Controls.Add(this.bttnSendPatient, 1, 0);
            this.tlpPatientButtons.Controls.Add(this.tlpPatientSearch, 0, 5);
            this.tlpPatientButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPatientButtons.Location = new System.Drawing.Point(347, 25);
            this.tlpPatientButtons.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.tlpPatientButtons.Name = "tlpPatientButtons";
            this.tlpPatientButtons.RowCount = 6;
            this.pnlPatientMaintenance.SetRowSpan(this.tlpPatientButtons, 5);
            this.tlpPatientButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.27749F));
            this.tlpPatientButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.27749F));
            this.tlpPatientButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.tlpPatientButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.tlpPatientButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.tlpPatientButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16F));
            this.tlpPatientButtons.Size = new System.Drawing.Size(463, 191);
            this.tlpPatientButtons.TabIndex = 138;
            // 
            // bttnSavePatient
            // 
            this.bttnSavePatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSavePatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSavePatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSavePatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSavePatient.Location = new System.Drawing.Point(2, 2);
            this.bttnSavePatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnSavePatient.Name = "bttnSavePatient";
            this.bttnSavePatient.Size = new System.Drawing.Size(181, 29);
            this.bttnSavePatient.TabIndex = 10;
            this.bttnSavePatient.Text = "Save";
            this.bttnSavePatient.UseVisualStyleBackColor = false;
            this.bttnSavePatient.Click += new System.EventHandler(this.bttnSavePatient_Click);
            // 
            // bttnDeletePatient
            // 
            this.bttnDeletePatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnDeletePatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnDeletePatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnDeletePatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnDeletePatient.Location = new System.Drawing.Point(2, 35);
            this.bttnDeletePatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnDeletePatient.Name = "bttnDeletePatient";
            this.bttnDeletePatient.Size = new System.Drawing.Size(181, 29);
            this.bttnDeletePatient.TabIndex = 11;
            this.bttnDeletePatient.Text = "Delete…";
            this.bttnDeletePatient.UseVisualStyleBackColor = false;
            this.bttnDeletePatient.Click += new System.EventHandler(this.bttnPatientDelete_Click);
            // 
            // bttnPrintPatient
            // 
            this.bttnPrintPatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnPrintPatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnPrintPatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPrintPatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnPrintPatient.Location = new System.Drawing.Point(2, 68);
            this.bttnPrintPatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnPrintPatient.Name = "bttnPrintPatient";
            this.bttnPrintPatient.Size = new System.Drawing.Size(181, 29);
            this.bttnPrintPatient.TabIndex = 12;
            this.bttnPrintPatient.Text = "Print Report…";
            this.bttnPrintPatient.UseVisualStyleBackColor = false;
            this.bttnPrintPatient.Click += new System.EventHandler(this.bttnPrintPatient_Click);
            // 
            // bttnClosePatient
            // 
            this.bttnClosePatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnClosePatient.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnClosePatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClosePatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClosePatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClosePatient.Location = new System.Drawing.Point(2, 101);
            this.bttnClosePatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnClosePatient.Name = "bttnClosePatient";
            this.bttnClosePatient.Size = new System.Drawing.Size(181, 29);
            this.bttnClosePatient.TabIndex = 13;
            this.bttnClosePatient.Text = "Close";
            this.bttnClosePatient.UseVisualStyleBackColor = false;
            this.bttnClosePatient.Click += new System.EventHandler(this.CloseManagement_Click);
            // 
            // bttnCopyPatient
            // 
            this.bttnCopyPatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpPatientButtons.SetColumnSpan(this.bttnCopyPatient, 2);
            this.bttnCopyPatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnCopyPatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCopyPatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCopyPatient.Location = new System.Drawing.Point(187, 35);
            this.bttnCopyPatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnCopyPatient.Name = "bttnCopyPatient";
            this.bttnCopyPatient.Size = new System.Drawing.Size(274, 29);
            this.bttnCopyPatient.TabIndex = 15;
            this.bttnCopyPatient.Text = "Copy From Another Office…";
            this.bttnCopyPatient.UseVisualStyleBackColor = false;
            this.bttnCopyPatient.Click += new System.EventHandler(this.bttnCopyPatient_Click);
            // 
            // rbtnPatientID
            // 
            this.rbtnPatientID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbtnPatientID.AutoSize = true;
            this.rbtnPatientID.Checked = true;
            this.rbtnPatientID.Location = new System.Drawing.Point(25, 140);
            this.rbtnPatientID.Margin = new System.Windows.Forms.Padding(25, 3, 3, 1);
            this.rbtnPatientID.Name = "rbtnPatientID";
            this.rbtnPatientID.Size = new System.Drawing.Size(72, 17);
            this.rbtnPatientID.TabIndex = 18;
            this.rbtnPatientID.TabStop = true;
            this.rbtnPatientID.Text = "Patient ID";
            this.rbtnPatientID.UseVisualStyleBackColor = true;
            this.rbtnPatientID.CheckedChanged += new System.EventHandler(this.rbtnPatientSearch_CheckedChanged);
            // 
            // rbtnPatientFirstName
            // 
            this.rbtnPatientFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbtnPatientFirstName.AutoSize = true;
            this.rbtnPatientFirstName.Location = new System.Drawing.Point(188, 140);
            this.rbtnPatientFirstName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.rbtnPatientFirstName.Name = "rbtnPatientFirstName";
            this.rbtnPatientFirstName.Size = new System.Drawing.Size(75, 17);
            this.rbtnPatientFirstName.TabIndex = 19;
            this.rbtnPatientFirstName.Text = "First Name";
            this.rbtnPatientFirstName.UseVisualStyleBackColor = true;
            this.rbtnPatientFirstName.CheckedChanged += new System.EventHandler(this.rbtnPatientSearch_CheckedChanged);
            // 
            // rbtnPatientLastName
            // 
            this.rbtnPatientLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbtnPatientLastName.AutoSize = true;
            this.rbtnPatientLastName.Location = new System.Drawing.Point(326, 140);
            this.rbtnPatientLastName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.rbtnPatientLastName.Name = "rbtnPatientLastName";
            this.rbtnPatientLastName.Size = new System.Drawing.Size(76, 17);
            this.rbtnPatientLastName.TabIndex = 20;
            this.rbtnPatientLastName.Text = "Last Name";
            this.rbtnPatientLastName.UseVisualStyleBackColor = true;
            this.rbtnPatientLastName.CheckedChanged += new System.EventHandler(this.rbtnPatientSearch_CheckedChanged);
            // 
            // bttnImportPatient
            // 
            this.bttnImportPatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpPatientButtons.SetColumnSpan(this.bttnImportPatient, 2);
            this.bttnImportPatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnImportPatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnImportPatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnImportPatient.Location = new System.Drawing.Point(187, 68);
            this.bttnImportPatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnImportPatient.Name = "bttnImportPatient";
            this.bttnImportPatient.Size = new System.Drawing.Size(274, 29);
            this.bttnImportPatient.TabIndex = 16;
            this.bttnImportPatient.Text = "Import From File…";
            this.bttnImportPatient.UseVisualStyleBackColor = false;
            this.bttnImportPatient.Click += new System.EventHandler(this.bttnImportPatient_Click);
            // 
            // bttnExportPatient
            // 
            this.bttnExportPatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpPatientButtons.SetColumnSpan(this.bttnExportPatient, 2);
            this.bttnExportPatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnExportPatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnExportPatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnExportPatient.Location = new System.Drawing.Point(187, 101);
            this.bttnExportPatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnExportPatient.Name = "bttnExportPatient";
            this.bttnExportPatient.Size = new System.Drawing.Size(274, 29);
            this.bttnExportPatient.TabIndex = 17;
            this.bttnExportPatient.Text = "Export To File…";
            this.bttnExportPatient.UseVisualStyleBackColor = false;
            this.bttnExportPatient.Click += new System.EventHandler(this.bttnExportPatient_Click);
            // 
            // bttnSendPatient
            // 
            this.bttnSendPatient.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpPatientButtons.SetColumnSpan(this.bttnSendPatient, 2);
            this.bttnSendPatient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSendPatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSendPatient.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSendPatient.Location = new System.Drawing.Point(187, 2);
            this.bttnSendPatient.Margin = new System.Windows.Forms.Padding(2);
            this.bttnSendPatient.Name = "bttnSendPatient";
            this.bttnSendPatient.Size = new System.Drawing.Size(274, 29);
            this.bttnSendPatient.TabIndex = 14;
            this.bttnSendPatient.Text = "Send To Another Office…";
            this.bttnSendPatient.UseVisualStyleBackColor = false;
            this.bttnSendPatient.Click += new System.EventHandler(this.bttnSendPatient_Click);
            // 
            // tlpPatientSearch
            // 
            this.tlpPatientSearch.ColumnCount = 2;
            this.tlpPatientButtons.SetColumnSpan(this.tlpPatientSearch, 3);
            this.tlpPatientSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPatientSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpPatientSearch.Controls.Add(this.txtPatientSearch, 0, 0);
            this.tlpPatientSearch.Controls.Add(this.bttnClearPatientSearch, 1, 0);
            this.tlpPatientSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPatientSearch.Location = new System.Drawing.Point(0, 158);
            this.tlpPatientSearch.Margin = new System.Windows.Forms.Padding(0);
            this.tlpPatientSearch.Name = "tlpPatientSearch";
            this.tlpPatientSearch.RowCount = 1;
            this.tlpPatientSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPatientSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tlpPatientSearch.Size = new System.Drawing.Size(463, 33);
            this.tlpPatientSearch.TabIndex = 23;
            // 
            // txtPatientSearch
            // 
            this.txtPatientSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPatientSearch.Location = new System.Drawing.Point(3, 7);
            this.txtPatientSearch.Margin = new System.Windows.Forms.Padding(3, 7, 3, 5);
            this.txtPatientSearch.Name = "txtPatientSearch";
            this.txtPatientSearch.Size = new System.Drawing.Size(427, 20);
            this.txtPatientSearch.TabIndex = 22;
            this.txtPatientSearch.TextChanged += new System.EventHandler(this.txtPatientSearch_TextChanged);
            // 
            // bttnClearPatientSearch
            // 
            this.bttnClearPatientSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearPatientSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearPatientSearch.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearPatientSearch.Location = new System.Drawing.Point(436, 6);
            this.bttnClearPatientSearch.Margin = new System.Windows.Forms.Padding(3, 6, 3, 5);
            this.bttnClearPatientSearch.Name = "bttnClearPatientSearch";
            this.bttnClearPatientSearch.Size = new System.Drawing.Size(24, 22);
            this.bttnClearPatientSearch.TabIndex = 23;
            this.bttnClearPatientSearch.Text = "X";
            this.bttnClearPatientSearch.UseVisualStyleBackColor = true;
            this.bttnClearPatientSearch.Click += new System.EventHandler(this.bttnClearPatientSearch_Click);
            // 
            // lblPatientDOB
            // 
            this.lblPatientDOB.AutoSize = true;
            this.lblPatientDOB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPatientDOB.ForeColor = System.Drawing.Color.Navy;
            this.lblPatientDOB.Location = new System.Drawing.Point(216, 92);
            this.lblPatientDOB.Name = "lblPatientDOB";
            this.lblPatientDOB.Size = new System.Drawing.Size(45, 13);
            this.lblPatientDOB.TabIndex = 8;
            this.lblPatientDOB.Text = "D.O.B.";
            // 
            // txtPatientLastName
            // 
            this.txtPatientLastName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPatientLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPatientLastName.Location = new System.Drawing.Point(91, 55);
            this.txtPatientLastName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPatientLastName.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtPatientLastName.Name = "txtPatientLastName";
            this.txtPatientLastName.Size = new System.Drawing.Size(118, 20);
            this.txtPatientLastName.TabIndex = 4;
            // 
            // txtPatientFirstName
            // 
            this.txtPatientFirstName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPatientFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPatientFirstName.Location = new System.Drawing.Point(217, 55);
            this.txtPatientFirstName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPatientFirstName.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtPatientFirstName.Name = "txtPatientFirstName";
            this.txtPatientFirstName.Size = new System.Drawing.Size(116, 20);
            this.txtPatientFirstName.TabIndex = 6;
            // 
            // bttnHelpPatient
            // 
            this.bttnHelpPatient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnHelpPatient.AutoSize = true;
            this.bttnHelpPatient.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpPatient.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.bttnHelpPatient.FlatAppearance.BorderSize = 0;
            this.bttnHelpPatient.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpPatient.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpPatient.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpPatient.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpPatient.Location = new System.Drawing.Point(795, 3);
            this.bttnHelpPatient.MaximumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpPatient.MinimumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpPatient.Name = "bttnHelpPatient";
            this.bttnHelpPatient.Size = new System.Drawing.Size(22, 22);
            this.bttnHelpPatient.TabIndex = 136;
            this.bttnHelpPatient.TabStop = false;
            this.bttnHelpPatient.UseVisualStyleBackColor = true;
            this.bttnHelpPatient.Click += new System.EventHandler(this.bttnHelpPatient_Click);
            // 
            // lblPatientID
            // 
            this.lblPatientID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPatientID.AutoSize = true;
            this.lblPatientID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPatientID.ForeColor = System.Drawing.Color.Navy;
            this.lblPatientID.Location = new System.Drawing.Point(10, 39);
            this.lblPatientID.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblPatientID.Name = "lblPatientID";
            this.lblPatientID.Size = new System.Drawing.Size(64, 13);
            this.lblPatientID.TabIndex = 1;
            this.lblPatientID.Text = "Patient ID";
            // 
            // txtPatientID
            // 
            this.txtPatientID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPatientID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPatientID.Location = new System.Drawing.Point(10, 55);
            this.txtPatientID.Margin = new System.Windows.Forms.Padding(10, 3, 4, 3);
            this.txtPatientID.MaxLength = MAX_FS_CODE_LENGTH;
            this.txtPatientID.Name = "txtPatientID";
            this.txtPatientID.Size = new System.Drawing.Size(73, 20);
            this.txtPatientID.TabIndex = 2;
            this.txtPatientID.Enter += new System.EventHandler(this.ClearData_Click);
            this.txtPatientID.Leave += new System.EventHandler(this.txtPatientID_Leave);
            // 
            // lblPatientLastName
            // 
            this.lblPatientLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPatientLastName.AutoSize = true;
            this.lblPatientLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPatientLastName.ForeColor = System.Drawing.Color.Navy;
            this.lblPatientLastName.Location = new System.Drawing.Point(90, 39);
            this.lblPatientLastName.Name = "lblPatientLastName";
            this.lblPatientLastName.Size = new System.Drawing.Size(67, 13);
            this.lblPatientLastName.TabIndex = 3;
            this.lblPatientLastName.Text = "Last Name";
            // 
            // lblPatientFirstName
            // 
            this.lblPatientFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPatientFirstName.AutoSize = true;
            this.lblPatientFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPatientFirstName.ForeColor = System.Drawing.Color.Navy;
            this.lblPatientFirstName.Location = new System.Drawing.Point(216, 39);
            this.lblPatientFirstName.Name = "lblPatientFirstName";
            this.lblPatientFirstName.Size = new System.Drawing.Size(67, 13);
            this.lblPatientFirstName.TabIndex = 5;
            this.lblPatientFirstName.Text = "First Name";
            // 
            // lblAdminSearch
            // 
            this.lblAdminSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAdminSearch.AutoSize = true;
            this.lblAdminSearch.Location = new System.Drawing.Point(290, 197);
            this.lblAdminSearch.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this.lblAdminSearch.Name = "lblAdminSearch";
            this.lblAdminSearch.Size = new System.Drawing.Size(44, 13);
            this.lblAdminSearch.TabIndex = 21;
            this.lblAdminSearch.Text = "Search:";
            // 
            // gbxPatientGender
            // 
            this.pnlPatientMaintenance.SetColumnSpan(this.gbxPatientGender, 2);
            this.gbxPatientGender.Controls.Add(this.tlpGender);
            this.gbxPatientGender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxPatientGender.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbxPatientGender.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxPatientGender.ForeColor = System.Drawing.Color.Navy;
            this.gbxPatientGender.Location = new System.Drawing.Point(10, 92);
            this.gbxPatientGender.Margin = new System.Windows.Forms.Padding(10, 0, 4, 3);
            this.gbxPatientGender.Name = "gbxPatientGender";
            this.gbxPatientGender.Padding = new System.Windows.Forms.Padding(1, 1, 1, 3);
            this.pnlPatientMaintenance.SetRowSpan(this.gbxPatientGender, 2);
            this.gbxPatientGender.Size = new System.Drawing.Size(199, 72);
            this.gbxPatientGender.TabIndex = 7;
            this.gbxPatientGender.TabStop = false;
            this.gbxPatientGender.Text = "Gender";
            this.gbxPatientGender.UseCompatibleTextRendering = true;
            // 
            // tlpGender
            // 
            this.tlpGender.ColumnCount = 2;
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
            this.InitializeComponentPart7();
        }

        #endregion
    }
}
