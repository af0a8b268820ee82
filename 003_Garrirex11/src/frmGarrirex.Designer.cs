namespace Garrirex_11
{
    partial class frmGarrirex
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGarrirex));
            this.grdGarrirex = new System.Windows.Forms.DataGridView();
            this.gbxCriteria = new System.Windows.Forms.GroupBox();
            this.txtProviderSpecialty = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.bttnHelpPatientScreen = new System.Windows.Forms.Button();
            this.bttnClearData = new System.Windows.Forms.Button();
            this.bttnGetBilledVisits = new System.Windows.Forms.Button();
            this.cbxYear = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxSampling = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxProvider = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxSpecialty = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFeeSchedule = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.boxFrequencyLists = new System.Windows.Forms.GroupBox();
            this.bttnDeleteList = new System.Windows.Forms.Button();
            this.bttnLoad = new System.Windows.Forms.Button();
            this.bttnSave = new System.Windows.Forms.Button();
            this.grdFrequencyLists = new System.Windows.Forms.DataGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblBilledFrequencyName = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.treeServiceTypes = new System.Windows.Forms.TreeView();
            this.lblCodeSearch = new System.Windows.Forms.Label();
            this.txtCodeSearch = new System.Windows.Forms.TextBox();
            this.mnuGarrirex = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.retrievedSavedReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importUtilizationBilledFrequenciesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.byUtilizationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.byPercentageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportUtilizationBilledFrequenciesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.garrirexHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.garrirexUsersManualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.licenseAgreementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disclaimerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeSerialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.dataVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.bttnReports = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.grdGarrirex)).BeginInit();
            this.gbxCriteria.SuspendLayout();
            this.boxFrequencyLists.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdFrequencyLists)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.mnuGarrirex.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdGarrirex
            // 
            this.grdGarrirex.AllowUserToAddRows = false;
            this.grdGarrirex.AllowUserToDeleteRows = false;
            this.grdGarrirex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grdGarrirex.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdGarrirex.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdGarrirex.Location = new System.Drawing.Point(13, 269);
            this.grdGarrirex.MultiSelect = false;
            this.grdGarrirex.Name = "grdGarrirex";
            this.grdGarrirex.Size = new System.Drawing.Size(578, 449);
            this.grdGarrirex.TabIndex = 0;
            this.grdGarrirex.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdGarrirex_CellEndEdit);
            this.grdGarrirex.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.grdGarrirex_CellValidating);
            this.grdGarrirex.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdGarrirex_CellValueChanged);
            // 
            // gbxCriteria
            // 
            this.gbxCriteria.Controls.Add(this.txtProviderSpecialty);
            this.gbxCriteria.Controls.Add(this.label8);
            this.gbxCriteria.Controls.Add(this.label7);
            this.gbxCriteria.Controls.Add(this.bttnHelpPatientScreen);
            this.gbxCriteria.Controls.Add(this.bttnClearData);
            this.gbxCriteria.Controls.Add(this.bttnGetBilledVisits);
            this.gbxCriteria.Controls.Add(this.cbxYear);
            this.gbxCriteria.Controls.Add(this.label5);
            this.gbxCriteria.Controls.Add(this.cbxSampling);
            this.gbxCriteria.Controls.Add(this.label4);
            this.gbxCriteria.Controls.Add(this.cbxProvider);
            this.gbxCriteria.Controls.Add(this.label1);
            this.gbxCriteria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxCriteria.ForeColor = System.Drawing.Color.Maroon;
            this.gbxCriteria.Location = new System.Drawing.Point(600, 35);
            this.gbxCriteria.Name = "gbxCriteria";
            this.gbxCriteria.Size = new System.Drawing.Size(399, 246);
            this.gbxCriteria.TabIndex = 2;
            this.gbxCriteria.TabStop = false;
            this.gbxCriteria.Text = "List Criteria";
            // 
            // txtProviderSpecialty
            // 
            this.txtProviderSpecialty.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtProviderSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProviderSpecialty.ForeColor = System.Drawing.Color.Black;
            this.txtProviderSpecialty.Location = new System.Drawing.Point(93, 76);
            this.txtProviderSpecialty.Name = "txtProviderSpecialty";
            this.txtProviderSpecialty.ReadOnly = true;
            this.txtProviderSpecialty.Size = new System.Drawing.Size(213, 20);
            this.txtProviderSpecialty.TabIndex = 169;
            this.txtProviderSpecialty.TabStop = false;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(93, 60);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(213, 13);
            this.label8.TabIndex = 168;
            this.label8.Text = "Provider Specialty";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(258, 177);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 13);
            this.label7.TabIndex = 167;
            this.label7.Text = "Month(s)";
            // 
            // bttnHelpPatientScreen
            // 
            this.bttnHelpPatientScreen.AutoSize = true;
            this.bttnHelpPatientScreen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpPatientScreen.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.bttnHelpPatientScreen.FlatAppearance.BorderSize = 0;
            this.bttnHelpPatientScreen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpPatientScreen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpPatientScreen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpPatientScreen.Image = ((System.Drawing.Image)(resources.GetObject("bttnHelpPatientScreen.Image")));
            this.bttnHelpPatientScreen.Location = new System.Drawing.Point(379, 0);
            this.bttnHelpPatientScreen.MaximumSize = new System.Drawing.Size(20, 20);
            this.bttnHelpPatientScreen.MinimumSize = new System.Drawing.Size(20, 20);
            this.bttnHelpPatientScreen.Name = "bttnHelpPatientScreen";
            this.bttnHelpPatientScreen.Size = new System.Drawing.Size(20, 20);
            this.bttnHelpPatientScreen.TabIndex = 14;
            this.bttnHelpPatientScreen.TabStop = false;
            this.bttnHelpPatientScreen.UseVisualStyleBackColor = true;
            this.bttnHelpPatientScreen.Click += new System.EventHandler(this.bttnHelpPatientScreen_Click);
            // 
            // bttnClearData
            // 
            this.bttnClearData.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnClearData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearData.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearData.Location = new System.Drawing.Point(7, 210);
            this.bttnClearData.Name = "bttnClearData";
            this.bttnClearData.Size = new System.Drawing.Size(150, 28);
            this.bttnClearData.TabIndex = 166;
            this.bttnClearData.Text = "Clear Data/New List";
            this.bttnClearData.UseVisualStyleBackColor = false;
            this.bttnClearData.Click += new System.EventHandler(this.bttnClearData_Click);
            // 
            // bttnGetBilledVisits
            // 
            this.bttnGetBilledVisits.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnGetBilledVisits.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnGetBilledVisits.ForeColor = System.Drawing.Color.Maroon;
            this.bttnGetBilledVisits.Location = new System.Drawing.Point(241, 210);
            this.bttnGetBilledVisits.Name = "bttnGetBilledVisits";
            this.bttnGetBilledVisits.Size = new System.Drawing.Size(150, 28);
            this.bttnGetBilledVisits.TabIndex = 165;
            this.bttnGetBilledVisits.Text = "Load Billed Visits";
            this.bttnGetBilledVisits.UseVisualStyleBackColor = false;
            this.bttnGetBilledVisits.Click += new System.EventHandler(this.bttnGetBilledVisits_Click);
            // 
            // cbxYear
            // 
            this.cbxYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxYear.ForeColor = System.Drawing.Color.Black;
            this.cbxYear.FormattingEnabled = true;
            this.cbxYear.Location = new System.Drawing.Point(93, 124);
            this.cbxYear.Name = "cbxYear";
            this.cbxYear.Size = new System.Drawing.Size(213, 21);
            this.cbxYear.TabIndex = 9;
            this.cbxYear.SelectedIndexChanged += new System.EventHandler(this.cbxYear_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(93, 108);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(213, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Data Year";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxSampling
            // 
            this.cbxSampling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSampling.DropDownWidth = 100;
            this.cbxSampling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSampling.ForeColor = System.Drawing.Color.Black;
            this.cbxSampling.FormattingEnabled = true;
            this.cbxSampling.Location = new System.Drawing.Point(93, 174);
            this.cbxSampling.Name = "cbxSampling";
            this.cbxSampling.Size = new System.Drawing.Size(164, 21);
            this.cbxSampling.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(93, 158);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(213, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Data Sampling";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxProvider
            // 
            this.cbxProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxProvider.ForeColor = System.Drawing.Color.Black;
            this.cbxProvider.FormattingEnabled = true;
            this.cbxProvider.Location = new System.Drawing.Point(93, 32);
            this.cbxProvider.Name = "cbxProvider";
            this.cbxProvider.Size = new System.Drawing.Size(213, 21);
            this.cbxProvider.TabIndex = 1;
            this.cbxProvider.SelectedIndexChanged += new System.EventHandler(this.cbxProvider_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(93, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(213, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Provider";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxSpecialty
            // 
            this.cbxSpecialty.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cbxSpecialty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSpecialty.ForeColor = System.Drawing.Color.Black;
            this.cbxSpecialty.FormattingEnabled = true;
            this.cbxSpecialty.Location = new System.Drawing.Point(142, 316);
            this.cbxSpecialty.Name = "cbxSpecialty";
            this.cbxSpecialty.Size = new System.Drawing.Size(249, 21);
            this.cbxSpecialty.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(142, 300);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(249, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Billed Frequency Specialty";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtFeeSchedule
            // 
            this.txtFeeSchedule.BackColor = System.Drawing.Color.White;
            this.txtFeeSchedule.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFeeSchedule.ForeColor = System.Drawing.Color.Black;
            this.txtFeeSchedule.Location = new System.Drawing.Point(19, 190);
            this.txtFeeSchedule.Name = "txtFeeSchedule";
            this.txtFeeSchedule.ReadOnly = true;
            this.txtFeeSchedule.Size = new System.Drawing.Size(186, 20);
            this.txtFeeSchedule.TabIndex = 3;
            this.txtFeeSchedule.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(16, 174);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Fee Schedule";
            this.label2.Visible = false;
            // 
            // boxFrequencyLists
            // 
            this.boxFrequencyLists.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.boxFrequencyLists.Controls.Add(this.bttnDeleteList);
            this.boxFrequencyLists.Controls.Add(this.bttnLoad);
            this.boxFrequencyLists.Controls.Add(this.bttnSave);
            this.boxFrequencyLists.Controls.Add(this.grdFrequencyLists);
            this.boxFrequencyLists.Controls.Add(this.label3);
            this.boxFrequencyLists.Controls.Add(this.cbxSpecialty);
            this.boxFrequencyLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.boxFrequencyLists.ForeColor = System.Drawing.Color.Maroon;
            this.boxFrequencyLists.Location = new System.Drawing.Point(600, 303);
            this.boxFrequencyLists.Name = "boxFrequencyLists";
            this.boxFrequencyLists.Size = new System.Drawing.Size(399, 381);
            this.boxFrequencyLists.TabIndex = 3;
            this.boxFrequencyLists.TabStop = false;
            this.boxFrequencyLists.Text = "Billed Frequency Lists";
            // 
            // bttnDeleteList
            // 
            this.bttnDeleteList.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bttnDeleteList.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnDeleteList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnDeleteList.ForeColor = System.Drawing.Color.Maroon;
            this.bttnDeleteList.Location = new System.Drawing.Point(6, 343);
            this.bttnDeleteList.Name = "bttnDeleteList";
            this.bttnDeleteList.Size = new System.Drawing.Size(115, 28);
            this.bttnDeleteList.TabIndex = 168;
            this.bttnDeleteList.Text = "Delete…";
            this.bttnDeleteList.UseVisualStyleBackColor = false;
            this.bttnDeleteList.Click += new System.EventHandler(this.bttnDeleteList_Click);
            // 
            // bttnLoad
            // 
            this.bttnLoad.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bttnLoad.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnLoad.ForeColor = System.Drawing.Color.Maroon;
            this.bttnLoad.Location = new System.Drawing.Point(6, 300);
            this.bttnLoad.Name = "bttnLoad";
            this.bttnLoad.Size = new System.Drawing.Size(115, 28);
            this.bttnLoad.TabIndex = 167;
            this.bttnLoad.Text = "Load/Edit";
            this.bttnLoad.UseVisualStyleBackColor = false;
            this.bttnLoad.Click += new System.EventHandler(this.bttnLoad_Click);
            // 
            // bttnSave
            // 
            this.bttnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bttnSave.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSave.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSave.Location = new System.Drawing.Point(276, 343);
            this.bttnSave.Name = "bttnSave";
            this.bttnSave.Size = new System.Drawing.Size(115, 28);
            this.bttnSave.TabIndex = 165;
            this.bttnSave.Text = "Save…";
            this.bttnSave.UseVisualStyleBackColor = false;
            this.bttnSave.Click += new System.EventHandler(this.bttnSave_Click);
            // 
            // grdFrequencyLists
            // 
            this.grdFrequencyLists.AllowUserToAddRows = false;
            this.grdFrequencyLists.AllowUserToDeleteRows = false;
            this.grdFrequencyLists.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdFrequencyLists.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.grdFrequencyLists.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdFrequencyLists.Location = new System.Drawing.Point(6, 19);
            this.grdFrequencyLists.MultiSelect = false;
            this.grdFrequencyLists.Name = "grdFrequencyLists";
            this.grdFrequencyLists.ReadOnly = true;
            this.grdFrequencyLists.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdFrequencyLists.Size = new System.Drawing.Size(387, 267);
            this.grdFrequencyLists.TabIndex = 0;
            this.grdFrequencyLists.DoubleClick += new System.EventHandler(this.grdFrequencyLists_DoubleClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblBilledFrequencyName);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.treeServiceTypes);
            this.groupBox1.Controls.Add(this.lblCodeSearch);
            this.groupBox1.Controls.Add(this.txtCodeSearch);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtFeeSchedule);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.ForeColor = System.Drawing.Color.Maroon;
            this.groupBox1.Location = new System.Drawing.Point(13, 35);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(578, 228);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Search Criteria";
            // 
            // lblBilledFrequencyName
            // 
            this.lblBilledFrequencyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBilledFrequencyName.ForeColor = System.Drawing.Color.Navy;
            this.lblBilledFrequencyName.Location = new System.Drawing.Point(16, 60);
            this.lblBilledFrequencyName.Name = "lblBilledFrequencyName";
            this.lblBilledFrequencyName.Size = new System.Drawing.Size(189, 95);
            this.lblBilledFrequencyName.TabIndex = 27;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(278, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(170, 13);
            this.label6.TabIndex = 26;
            this.label6.Text = "Search Service/Subservice Types";
            // 
            // treeServiceTypes
            // 
            this.treeServiceTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeServiceTypes.Location = new System.Drawing.Point(211, 34);
            this.treeServiceTypes.Name = "treeServiceTypes";
            this.treeServiceTypes.Size = new System.Drawing.Size(361, 188);
            this.treeServiceTypes.TabIndex = 25;
            this.treeServiceTypes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeServiceTypes_AfterSelect);
            // 
            // lblCodeSearch
            // 
            this.lblCodeSearch.AutoSize = true;
            this.lblCodeSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodeSearch.ForeColor = System.Drawing.Color.Black;
            this.lblCodeSearch.Location = new System.Drawing.Point(66, 16);
            this.lblCodeSearch.Name = "lblCodeSearch";
            this.lblCodeSearch.Size = new System.Drawing.Size(74, 13);
            this.lblCodeSearch.TabIndex = 23;
            this.lblCodeSearch.Text = "Search Codes";
            // 
            // txtCodeSearch
            // 
            this.txtCodeSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCodeSearch.Location = new System.Drawing.Point(51, 32);
            this.txtCodeSearch.Name = "txtCodeSearch";
            this.txtCodeSearch.Size = new System.Drawing.Size(106, 20);
            this.txtCodeSearch.TabIndex = 24;
            this.txtCodeSearch.TextChanged += new System.EventHandler(this.txtCodeSearch_TextChanged);
            // 
            // mnuGarrirex
            // 
            this.mnuGarrirex.BackColor = System.Drawing.Color.Gainsboro;
            this.mnuGarrirex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.mnuGarrirex.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.dataToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mnuGarrirex.Location = new System.Drawing.Point(0, 0);
            this.mnuGarrirex.Name = "mnuGarrirex";
            this.mnuGarrirex.Size = new System.Drawing.Size(1016, 24);
            this.mnuGarrirex.TabIndex = 5;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.retrievedSavedReportsToolStripMenuItem,
            this.toolStripMenuItem3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // retrievedSavedReportsToolStripMenuItem
            // 
            this.retrievedSavedReportsToolStripMenuItem.Name = "retrievedSavedReportsToolStripMenuItem";
            this.retrievedSavedReportsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.R)));
            this.retrievedSavedReportsToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.retrievedSavedReportsToolStripMenuItem.Text = "&Retrieved Saved Reports…";
            this.retrievedSavedReportsToolStripMenuItem.Visible = false;
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(249, 6);
            this.toolStripMenuItem3.Visible = false;
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // dataToolStripMenuItem
            // 
            this.dataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importUtilizationBilledFrequenciesToolStripMenuItem,
            this.exportUtilizationBilledFrequenciesToolStripMenuItem});
            this.dataToolStripMenuItem.Name = "dataToolStripMenuItem";
            this.dataToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.dataToolStripMenuItem.Text = "&Data";
            // 
            // importUtilizationBilledFrequenciesToolStripMenuItem
            // 
            this.importUtilizationBilledFrequenciesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.byUtilizationToolStripMenuItem,
            this.byPercentageToolStripMenuItem});
            this.importUtilizationBilledFrequenciesToolStripMenuItem.Name = "importUtilizationBilledFrequenciesToolStripMenuItem";
            this.importUtilizationBilledFrequenciesToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.importUtilizationBilledFrequenciesToolStripMenuItem.Text = "&Import Utilization/Billed Frequencies…";
            this.importUtilizationBilledFrequenciesToolStripMenuItem.Click += new System.EventHandler(this.importUtilizationBilledFrequenciesToolStripMenuItem_Click);
            // 
            // byUtilizationToolStripMenuItem
            // 
            this.byUtilizationToolStripMenuItem.Name = "byUtilizationToolStripMenuItem";
            this.byUtilizationToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.byUtilizationToolStripMenuItem.Text = "By &Utilization…";
            this.byUtilizationToolStripMenuItem.Visible = false;
            this.byUtilizationToolStripMenuItem.Click += new System.EventHandler(this.byUtilizationToolStripMenuItem_Click);
            // 
            // byPercentageToolStripMenuItem
            // 
            this.byPercentageToolStripMenuItem.Name = "byPercentageToolStripMenuItem";
            this.byPercentageToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.byPercentageToolStripMenuItem.Text = "By &Percentage…";
            this.byPercentageToolStripMenuItem.Visible = false;
            this.byPercentageToolStripMenuItem.Click += new System.EventHandler(this.byPercentageToolStripMenuItem_Click);
            // 
            // exportUtilizationBilledFrequenciesToolStripMenuItem
            // 
            this.exportUtilizationBilledFrequenciesToolStripMenuItem.Name = "exportUtilizationBilledFrequenciesToolStripMenuItem";
            this.exportUtilizationBilledFrequenciesToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.exportUtilizationBilledFrequenciesToolStripMenuItem.Text = "&Export Utilization/Billed Frequencies...";
            this.exportUtilizationBilledFrequenciesToolStripMenuItem.Click += new System.EventHandler(this.exportUtilizationBilledFrequenciesToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.garrirexHelpToolStripMenuItem,
            this.garrirexUsersManualToolStripMenuItem,
            this.toolStripMenuItem4,
            this.licenseAgreementToolStripMenuItem,
            this.disclaimerToolStripMenuItem,
            this.toolStripMenuItem5,
            this.checkForUpdatesToolStripMenuItem,
            this.changeSerialNumberToolStripMenuItem,
            this.toolStripMenuItem6,
            this.dataVersionToolStripMenuItem,
            this.toolStripMenuItem2});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.Visible = false;
            // 
            // garrirexHelpToolStripMenuItem
            // 
            this.garrirexHelpToolStripMenuItem.Name = "garrirexHelpToolStripMenuItem";
            this.garrirexHelpToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.garrirexHelpToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.garrirexHelpToolStripMenuItem.Text = "&Garrirex Help…";
            this.garrirexHelpToolStripMenuItem.Click += new System.EventHandler(this.mibemexHelpToolStripMenuItem_Click);
            // 
            // garrirexUsersManualToolStripMenuItem
            // 
            this.garrirexUsersManualToolStripMenuItem.Name = "garrirexUsersManualToolStripMenuItem";
            this.garrirexUsersManualToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.garrirexUsersManualToolStripMenuItem.Text = "Garrirex User's &Manual…";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(216, 6);
            // 
            // licenseAgreementToolStripMenuItem
            // 
            this.licenseAgreementToolStripMenuItem.Name = "licenseAgreementToolStripMenuItem";
            this.licenseAgreementToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.licenseAgreementToolStripMenuItem.Text = "&License Agreement…";
            // 
            // disclaimerToolStripMenuItem
            // 
            this.disclaimerToolStripMenuItem.Name = "disclaimerToolStripMenuItem";
            this.disclaimerToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.disclaimerToolStripMenuItem.Text = "&Disclaimer…";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(216, 6);
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check For &Updates…";
            // 
            // changeSerialNumberToolStripMenuItem
            // 
            this.changeSerialNumberToolStripMenuItem.Name = "changeSerialNumberToolStripMenuItem";
            this.changeSerialNumberToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.changeSerialNumberToolStripMenuItem.Text = "Change &Serial Number…";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(216, 6);
            // 
            // dataVersionToolStripMenuItem
            // 
            this.dataVersionToolStripMenuItem.Name = "dataVersionToolStripMenuItem";
            this.dataVersionToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.dataVersionToolStripMenuItem.Text = "Data &Version…";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(219, 22);
            this.toolStripMenuItem2.Text = "&About Mibemex";
            // 
            // bttnReports
            // 
            this.bttnReports.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnReports.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnReports.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.bttnReports.ForeColor = System.Drawing.Color.Maroon;
            this.bttnReports.Location = new System.Drawing.Point(742, 690);
            this.bttnReports.Name = "bttnReports";
            this.bttnReports.Size = new System.Drawing.Size(115, 28);
            this.bttnReports.TabIndex = 0;
            this.bttnReports.Text = "Reports";
            this.bttnReports.UseVisualStyleBackColor = false;
            this.bttnReports.Click += new System.EventHandler(this.bttnReports_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.button1.ForeColor = System.Drawing.Color.Maroon;
            this.button1.Location = new System.Drawing.Point(876, 690);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(115, 28);
            this.button1.TabIndex = 6;
            this.button1.Text = "Exit";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.bttnClose_Click);
            // 
            // Redacted
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Name = "Redacted";
            this.Redacted.Size = new System.Drawing.Size(1264, 768);
            this.Redacted.TabIndex = 22;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(359, 317);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(473, 76);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // clickBlocker
            // 
            this.clickBlocker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            this.clickBlocker.Location = new System.Drawing.Point(0, 0);
            this.clickBlocker.Name = "clickBlocker";
            this.clickBlocker.Size = new System.Drawing.Size(1264, 768);
            this.clickBlocker.TabIndex = 23;
            // 
            // frmGarrirex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.bttnReports);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.boxFrequencyLists);
            this.Controls.Add(this.gbxCriteria);
            this.Controls.Add(this.grdGarrirex);
            this.Controls.Add(this.mnuGarrirex);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "frmGarrirex";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GarriRex";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGarriRex_FormClosed);
            this.Load += new System.EventHandler(this.frmGarrirex_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdGarrirex)).EndInit();
            this.gbxCriteria.ResumeLayout(false);
            this.gbxCriteria.PerformLayout();
            this.boxFrequencyLists.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdFrequencyLists)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.mnuGarrirex.ResumeLayout(false);
            this.mnuGarrirex.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.DataGridView grdGarrirex;
        private System.Windows.Forms.GroupBox gbxCriteria;
        public System.Windows.Forms.TextBox txtFeeSchedule;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ComboBox cbxProvider;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cbxSpecialty;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox cbxSampling;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cbxYear;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox boxFrequencyLists;
        private System.Windows.Forms.Button bttnGetBilledVisits;
        private System.Windows.Forms.DataGridView grdFrequencyLists;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblCodeSearch;
        private System.Windows.Forms.TextBox txtCodeSearch;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TreeView treeServiceTypes;
        private System.Windows.Forms.Button bttnSave;
        private System.Windows.Forms.Button bttnClearData;
        private System.Windows.Forms.Button bttnLoad;
        private System.Windows.Forms.MenuStrip mnuGarrirex;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem retrievedSavedReportsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem garrirexHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem garrirexUsersManualToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem licenseAgreementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disclaimerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeSerialNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem dataVersionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem dataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importUtilizationBilledFrequenciesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportUtilizationBilledFrequenciesToolStripMenuItem;
        private System.Windows.Forms.Button bttnDeleteList;
        private System.Windows.Forms.ToolStripMenuItem byUtilizationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem byPercentageToolStripMenuItem;
        private System.Windows.Forms.Button bttnReports;
        private System.Windows.Forms.Button button1;
        public System.Windows.Forms.Label lblBilledFrequencyName;
        private System.Windows.Forms.Button bttnHelpPatientScreen;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.TextBox txtProviderSpecialty;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.Panel clickBlocker;
    }
}
