namespace Mibemex.Security
{
    partial class frmAuditLog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Auditor A opened Visit 1 at 8:30 am EDT");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Auditor A closed Visit 1 at 8:35 am EDT");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Auditor B opened Visit 1 at 2:59 pm EDT");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Auditor B removed HPI-Location From Visit 1 at 3:00 pm EDT");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Auditor B added HPI-Quality To Visit 1 at 3:01 pm EDT");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Auditor B Edited Visit 1", new System.Windows.Forms.TreeNode[] {
            treeNode4,
            treeNode5});
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Auditor B closed Visit 1 at 3:05 pm EDT");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("01/01/2014", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode6,
            treeNode7});
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Auditor A synched visit 1 from workstation1.example at 1:00 pm EDT");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("01/02/2014", new System.Windows.Forms.TreeNode[] {
            treeNode9});
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Auditor B opened Visit 1 at 12:00 pm EDT");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Auditor A added HPI-Location To Visit 1 at 12:00 pm EDT");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("Auditor B Edited Visit 1", new System.Windows.Forms.TreeNode[] {
            treeNode12});
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("Auditor B closed Visit 1 at 12:02 pm EDT");
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("01/03/2014", new System.Windows.Forms.TreeNode[] {
            treeNode11,
            treeNode13,
            treeNode14});
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("Auditor B Edited Patient 001 at 4:59 pm EDT");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("Auditor B Deleted Visit 4 on 4:59 pm EDT");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("01/05/2014", new System.Windows.Forms.TreeNode[] {
            treeNode16,
            treeNode17});
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("Sample Office", new System.Windows.Forms.TreeNode[] {
            treeNode8,
            treeNode10,
            treeNode15,
            treeNode18});
            System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode("Auditor A opened Visit 1 at 8:30 am EDT");
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("Auditor A closed Visit 1 at 8:35 am EDT");
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("01/01/2014", new System.Windows.Forms.TreeNode[] {
            treeNode20,
            treeNode21});
            System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode("Important Office", new System.Windows.Forms.TreeNode[] {
            treeNode22});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAuditLog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.bttnClear = new System.Windows.Forms.Button();
            this.grpQuery = new System.Windows.Forms.GroupBox();
            this.bttnQuery = new System.Windows.Forms.Button();
            this.rbtnManual = new System.Windows.Forms.RadioButton();
            this.rbtnAuto = new System.Windows.Forms.RadioButton();
            this.bttnSelectNone = new System.Windows.Forms.Button();
            this.bttnSelectAll = new System.Windows.Forms.Button();
            this.bttnPrintReport = new System.Windows.Forms.Button();
            this.cboAction = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lbxOffice = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cboAuditor = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cboArea = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpDateTo = new System.Windows.Forms.DateTimePicker();
            this.dtpDateFrom = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.lblInvalid = new System.Windows.Forms.Label();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.grpQuery.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.Controls.Add(this.bttnClear);
            this.panel1.Controls.Add(this.grpQuery);
            this.panel1.Controls.Add(this.bttnSelectNone);
            this.panel1.Controls.Add(this.bttnSelectAll);
            this.panel1.Controls.Add(this.bttnPrintReport);
            this.panel1.Controls.Add(this.cboAction);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.lbxOffice);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.cboAuditor);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.cboArea);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.dtpDateTo);
            this.panel1.Controls.Add(this.dtpDateFrom);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(187, 524);
            this.panel1.TabIndex = 0;
            // 
            // bttnClear
            // 
            this.bttnClear.Location = new System.Drawing.Point(4, 399);
            this.bttnClear.Name = "bttnClear";
            this.bttnClear.Size = new System.Drawing.Size(178, 26);
            this.bttnClear.TabIndex = 8;
            this.bttnClear.Text = "Clear Filters";
            this.bttnClear.UseVisualStyleBackColor = true;
            this.bttnClear.Click += new System.EventHandler(this.bttnClear_Click);
            // 
            // grpQuery
            // 
            this.grpQuery.Controls.Add(this.bttnQuery);
            this.grpQuery.Controls.Add(this.rbtnManual);
            this.grpQuery.Controls.Add(this.rbtnAuto);
            this.grpQuery.Location = new System.Drawing.Point(4, 431);
            this.grpQuery.Name = "grpQuery";
            this.grpQuery.Size = new System.Drawing.Size(178, 62);
            this.grpQuery.TabIndex = 9;
            this.grpQuery.TabStop = false;
            this.grpQuery.Text = "Query Mode";
            // 
            // bttnQuery
            // 
            this.bttnQuery.Enabled = false;
            this.bttnQuery.Location = new System.Drawing.Point(96, 14);
            this.bttnQuery.Name = "bttnQuery";
            this.bttnQuery.Size = new System.Drawing.Size(76, 42);
            this.bttnQuery.TabIndex = 2;
            this.bttnQuery.Text = "Query Now";
            this.bttnQuery.UseVisualStyleBackColor = true;
            this.bttnQuery.Click += new System.EventHandler(this.bttnQuery_Click);
            // 
            // rbtnManual
            // 
            this.rbtnManual.AutoSize = true;
            this.rbtnManual.Location = new System.Drawing.Point(6, 39);
            this.rbtnManual.Name = "rbtnManual";
            this.rbtnManual.Size = new System.Drawing.Size(60, 17);
            this.rbtnManual.TabIndex = 1;
            this.rbtnManual.Text = "Manual";
            this.rbtnManual.UseVisualStyleBackColor = true;
            // 
            // rbtnAuto
            // 
            this.rbtnAuto.AutoSize = true;
            this.rbtnAuto.Checked = true;
            this.rbtnAuto.Location = new System.Drawing.Point(7, 16);
            this.rbtnAuto.Name = "rbtnAuto";
            this.rbtnAuto.Size = new System.Drawing.Size(47, 17);
            this.rbtnAuto.TabIndex = 0;
            this.rbtnAuto.TabStop = true;
            this.rbtnAuto.Text = "Auto";
            this.rbtnAuto.UseVisualStyleBackColor = true;
            this.rbtnAuto.CheckedChanged += new System.EventHandler(this.rbtnAuto_CheckedChanged);
            // 
            // bttnSelectNone
            // 
            this.bttnSelectNone.Location = new System.Drawing.Point(96, 370);
            this.bttnSelectNone.Name = "bttnSelectNone";
            this.bttnSelectNone.Size = new System.Drawing.Size(87, 23);
            this.bttnSelectNone.TabIndex = 7;
            this.bttnSelectNone.Text = "Select None";
            this.bttnSelectNone.UseVisualStyleBackColor = true;
            this.bttnSelectNone.Click += new System.EventHandler(this.bttnSelectNone_Click);
            // 
            // bttnSelectAll
            // 
            this.bttnSelectAll.Location = new System.Drawing.Point(3, 370);
            this.bttnSelectAll.Name = "bttnSelectAll";
            this.bttnSelectAll.Size = new System.Drawing.Size(87, 23);
            this.bttnSelectAll.TabIndex = 6;
            this.bttnSelectAll.Text = "Select All";
            this.bttnSelectAll.UseVisualStyleBackColor = true;
            this.bttnSelectAll.Click += new System.EventHandler(this.bttnSelectAll_Click);
            // 
            // bttnPrintReport
            // 
            this.bttnPrintReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnPrintReport.Location = new System.Drawing.Point(4, 499);
            this.bttnPrintReport.Name = "bttnPrintReport";
            this.bttnPrintReport.Size = new System.Drawing.Size(179, 22);
            this.bttnPrintReport.TabIndex = 10;
            this.bttnPrintReport.Text = "Print Report…";
            this.bttnPrintReport.UseVisualStyleBackColor = true;
            this.bttnPrintReport.Click += new System.EventHandler(this.bttnPrintReport_Click);
            // 
            // cboAction
            // 
            this.cboAction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction.FormattingEnabled = true;
            this.cboAction.Items.AddRange(new object[] {
            "",
            "Opened",
            "Closed",
            "Edited",
            "Created",
            "Sent To",
            "Received From",
            "Synched from",
            "Deleted",
            "Added",
            "Removed",
            "Started",
            "Stopped"});
            this.cboAction.Location = new System.Drawing.Point(4, 129);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new System.Drawing.Size(179, 21);
            this.cboAction.TabIndex = 3;
            this.cboAction.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbo_Draw);
            this.cboAction.SelectedIndexChanged += new System.EventHandler(this.cboAction_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(71, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Area";
            // 
            // lbxOffice
            // 
            this.lbxOffice.FormattingEnabled = true;
            this.lbxOffice.Items.AddRange(new object[] {
            "Sample Office",
            "Important Office",
            "Unimportant Office",
            "Silly Office",
            "Serious Office"});
            this.lbxOffice.Location = new System.Drawing.Point(4, 230);
            this.lbxOffice.Name = "lbxOffice";
            this.lbxOffice.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxOffice.Size = new System.Drawing.Size(179, 134);
            this.lbxOffice.TabIndex = 5;
            this.lbxOffice.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbxOffice_DrawItem);
            this.lbxOffice.SelectedIndexChanged += new System.EventHandler(this.lbxOffice_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(69, 214);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Office";
            // 
            // cboAuditor
            // 
            this.cboAuditor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboAuditor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAuditor.FormattingEnabled = true;
            this.cboAuditor.Items.AddRange(new object[] {
            "",
            "Auditor A",
            "Auditor B"});
            this.cboAuditor.Location = new System.Drawing.Point(4, 179);
            this.cboAuditor.Name = "cboAuditor";
            this.cboAuditor.Size = new System.Drawing.Size(179, 21);
            this.cboAuditor.TabIndex = 4;
            this.cboAuditor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbo_Draw);
            this.cboAuditor.SelectedIndexChanged += new System.EventHandler(this.cboAuditor_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(67, 163);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Auditor";
            // 
            // cboArea
            // 
            this.cboArea.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArea.FormattingEnabled = true;
            this.cboArea.Items.AddRange(new object[] {
            "",
            "Visits",
            "Patients",
            "Attending Providers",
            "Requesting Providers",
            "Residents",
            "Risk Elements",
            "Fee Schedules",
            "Note Macros",
            "Modifiers",
            "Specialties",
            "Payors",
            "Admin",
            "Loggin"});
            this.cboArea.Location = new System.Drawing.Point(4, 79);
            this.cboArea.Name = "cboArea";
            this.cboArea.Size = new System.Drawing.Size(179, 21);
            this.cboArea.TabIndex = 2;
            this.cboArea.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbo_Draw);
            this.cboArea.SelectedIndexChanged += new System.EventHandler(this.cboArea_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(68, 113);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Action";
            // 
            // dtpDateTo
            // 
            this.dtpDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDateTo.Location = new System.Drawing.Point(100, 34);
            this.dtpDateTo.Name = "dtpDateTo";
            this.dtpDateTo.Size = new System.Drawing.Size(82, 20);
            this.dtpDateTo.TabIndex = 1;
            this.dtpDateTo.Value = new System.DateTime(2015, 4, 9, 23, 59, 0, 0);
            this.dtpDateTo.CloseUp += new System.EventHandler(this.dtpCloseUp);
            this.dtpDateTo.ValueChanged += new System.EventHandler(this.dtpDateTo_ValueChanged);
            this.dtpDateTo.DropDown += new System.EventHandler(this.dtpDropDown);
            this.dtpDateTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtpKeyDown);
            this.dtpDateTo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dtpKeyUp);
            // 
            // dtpDateFrom
            // 
            this.dtpDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDateFrom.Location = new System.Drawing.Point(3, 34);
            this.dtpDateFrom.Name = "dtpDateFrom";
            this.dtpDateFrom.Size = new System.Drawing.Size(82, 20);
            this.dtpDateFrom.TabIndex = 0;
            this.dtpDateFrom.Value = new System.DateTime(2014, 1, 1, 0, 0, 0, 0);
            this.dtpDateFrom.CloseUp += new System.EventHandler(this.dtpCloseUp);
            this.dtpDateFrom.ValueChanged += new System.EventHandler(this.dtpDateFrom_ValueChanged);
            this.dtpDateFrom.DropDown += new System.EventHandler(this.dtpDropDown);
            this.dtpDateFrom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtpKeyDown);
            this.dtpDateFrom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dtpKeyUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(124, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "To";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "From";
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.Location = new System.Drawing.Point(189, 28);
            this.treeView1.Name = "treeView1";
            treeNode1.Name = "Node3";
            treeNode1.Text = "Auditor A opened Visit 1 at 8:30 am EDT";
            treeNode2.Name = "Node5";
            treeNode2.Text = "Auditor A closed Visit 1 at 8:35 am EDT";
            treeNode3.Name = "Node6";
            treeNode3.Text = "Auditor B opened Visit 1 at 2:59 pm EDT";
            treeNode4.ForeColor = System.Drawing.Color.Red;
            treeNode4.Name = "Node7";
            treeNode4.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            treeNode4.Text = "Auditor B removed HPI-Location From Visit 1 at 3:00 pm EDT";
            treeNode5.Name = "Node8";
            treeNode5.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            treeNode5.Text = "Auditor B added HPI-Quality To Visit 1 at 3:01 pm EDT";
            treeNode6.Name = "Node6";
            treeNode6.Text = "Auditor B Edited Visit 1";
            treeNode7.Name = "Node3";
            treeNode7.Text = "Auditor B closed Visit 1 at 3:05 pm EDT";
            treeNode8.Name = "Node1";
            treeNode8.Text = "01/01/2014";
            treeNode9.Name = "Node9";
            treeNode9.Text = "Auditor A synched visit 1 from workstation1.example at 1:00 pm EDT";
            treeNode10.Name = "Node2";
            treeNode10.Text = "01/02/2014";
            treeNode11.Name = "Node5";
            treeNode11.Text = "Auditor B opened Visit 1 at 12:00 pm EDT";
            treeNode12.Name = "Node11";
            treeNode12.Text = "Auditor A added HPI-Location To Visit 1 at 12:00 pm EDT";
            treeNode13.Name = "Node7";
            treeNode13.Text = "Auditor B Edited Visit 1";
            treeNode14.Name = "Node4";
            treeNode14.Text = "Auditor B closed Visit 1 at 12:02 pm EDT";
            treeNode15.Name = "Node10";
            treeNode15.Text = "01/03/2014";
            treeNode16.Name = "Node1";
            treeNode16.Text = "Auditor B Edited Patient 001 at 4:59 pm EDT";
            treeNode17.Name = "Node2";
            treeNode17.Text = "Auditor B Deleted Visit 4 on 4:59 pm EDT";
            treeNode18.Name = "Node0";
            treeNode18.Text = "01/05/2014";
            treeNode19.Name = "Node0";
            treeNode19.Text = "Sample Office";
            treeNode20.Name = "Node2";
            treeNode20.Text = "Auditor A opened Visit 1 at 8:30 am EDT";
            treeNode21.Name = "Node3";
            treeNode21.Text = "Auditor A closed Visit 1 at 8:35 am EDT";
            treeNode22.Name = "Node4";
            treeNode22.Text = "01/01/2014";
            treeNode23.Name = "Node1";
            treeNode23.Text = "Important Office";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode19,
            treeNode23});
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(643, 495);
            this.treeView1.TabIndex = 1;
            this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseUp);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(189, 1);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(72, 25);
            this.button2.TabIndex = 2;
            this.button2.Text = "Expand All";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(267, 1);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(72, 25);
            this.button3.TabIndex = 3;
            this.button3.Text = "Collapse All";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // lblInvalid
            // 
            this.lblInvalid.AutoSize = true;
            this.lblInvalid.BackColor = System.Drawing.Color.Yellow;
            this.lblInvalid.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInvalid.ForeColor = System.Drawing.Color.Black;
            this.lblInvalid.Location = new System.Drawing.Point(359, 2);
            this.lblInvalid.Name = "lblInvalid";
            this.lblInvalid.Size = new System.Drawing.Size(466, 24);
            this.lblInvalid.TabIndex = 16;
            this.lblInvalid.Text = "Data on the server has been deleted outside Mibemex";
            this.lblInvalid.Visible = false;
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
            this.Redacted.Size = new System.Drawing.Size(844, 535);
            this.Redacted.TabIndex = 22;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(186, 229);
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
            this.clickBlocker.Size = new System.Drawing.Size(847, 538);
            this.clickBlocker.TabIndex = 23;
            // 
            // frmAuditLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(836, 527);
            this.Controls.Add(this.lblInvalid);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(852, 566);
            this.Name = "frmAuditLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Audit Log";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAuditLog_FormClosed);
            this.Load += new System.EventHandler(this.frmAuditLog_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grpQuery.ResumeLayout(false);
            this.grpQuery.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cboAction;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListBox lbxOffice;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cboAuditor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboArea;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dtpDateTo;
        private System.Windows.Forms.DateTimePicker dtpDateFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bttnPrintReport;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label lblInvalid;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.Panel clickBlocker;
        private System.Windows.Forms.Button bttnSelectNone;
        private System.Windows.Forms.Button bttnSelectAll;
        private System.Windows.Forms.GroupBox grpQuery;
        private System.Windows.Forms.Button bttnQuery;
        private System.Windows.Forms.RadioButton rbtnManual;
        private System.Windows.Forms.RadioButton rbtnAuto;
        private System.Windows.Forms.Button bttnClear;
    }
}
