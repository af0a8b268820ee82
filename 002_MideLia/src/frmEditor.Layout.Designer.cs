namespace MideLia
{
    /// <summary>
    /// The icons of a loaded document's pages. Nothing reads them yet (ApplyIcons has no
    /// implementation); it keeps the document they belong to.
    /// </summary>
    class clsIcons
    {
        public Mibemex.DataAccess.Office.Documents.Document Document { get; private set; }

        public clsIcons(Mibemex.DataAccess.Office.Documents.Document document)
        {
            Document = document;
        }
    }

    partial class frmEditor
    {
        /// <summary>
        /// What a drag or an arrow key does to the focused box.
        /// </summary>
        private enum moveAction { None, Move, ResizeTop, ResizeBottom }

        /// <summary>
        /// The element ID a note macro box is stored with: 4, as ChangeNote gives a box changed
        /// to a macro.
        /// </summary>
        private enum Colors { Red = 4 }

        public Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData Service
        {
            get
            {
                if (parentForm != null)
                    return parentForm.Service;
                else
                    return null;
            }
            set { parentForm.Service = value; }
        }

        /// <summary>Font of the red badge numbers in the element tree.</summary>
        private System.Drawing.Font Arial12 = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        /// <summary>Font of the side panel's tab captions.</summary>
        private System.Drawing.Font TabFont = new System.Drawing.Font("Arial", 11, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

        /// <summary>
        /// The node a new box is drawn for (or a box is changed to), and the type its preview box
        /// is drawn in while dragging.
        /// </summary>
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            selectedNode = e.Node;
            if (e.Node.Tag is Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData)
                typ = (int)Mibemex.DataAccess.Office.FormEnum.ElementTypes.Macro;
            else if (e.Node.Tag is Mibemex.DataAccess.Office.Documents.ElementPoint && ((Mibemex.DataAccess.Office.Documents.ElementPoint)e.Node.Tag).Element != null)
                typ = ((Mibemex.DataAccess.Office.Documents.ElementPoint)((Mibemex.DataAccess.Office.Documents.ElementPoint)e.Node.Tag).TypeElement.Tag).ID;
            else
                typ = -1;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditor));
            this.mstpMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.printSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.changeUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeOfficeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.managementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.patientToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.attendingProviderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCursors = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblPatientID = new System.Windows.Forms.Label();
            this.txtPatientID = new System.Windows.Forms.TextBox();
            this.lblLastName = new System.Windows.Forms.Label();
            this.txtLastName = new System.Windows.Forms.TextBox();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.txtFirstName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtGender = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.dtpDOB = new Mibemex.UIControls.NullableDateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.dtpVisitDate = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.cboProvider = new System.Windows.Forms.ComboBox();
            this.bttnHelpBraleNia = new System.Windows.Forms.Button();
            this.pnlLeftDock = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpDocuments = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.bttnOriginalBrowse = new System.Windows.Forms.Button();
            this.bttnOriginalRemove = new System.Windows.Forms.Button();
            this.lsvOriginalDocuments = new System.Windows.Forms.DataGridView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblAuditedDocuments = new System.Windows.Forms.Label();
            this.bttnAuditedBrowse = new System.Windows.Forms.Button();
            this.bttnAuditedRemove = new System.Windows.Forms.Button();
            this.lsvAuditedDocuments = new System.Windows.Forms.DataGridView();
            this.tpElements = new System.Windows.Forms.TabPage();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.tpCollapseExpand = new System.Windows.Forms.TabPage();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlInnerTop = new System.Windows.Forms.Panel();
            this.bttnOpen = new System.Windows.Forms.Button();
            this.bttnSave = new System.Windows.Forms.Button();
            this.bttnPrint = new System.Windows.Forms.Button();
            this.lblDocumentName = new System.Windows.Forms.Label();
            this.txtDocumentName = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bttnPrevious = new System.Windows.Forms.Button();
            this.lblPages = new System.Windows.Forms.Label();
            this.bttnNext = new System.Windows.Forms.Button();
            this.pnlTools = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlCursors = new System.Windows.Forms.Panel();
            this.bttnAuto = new System.Windows.Forms.Button();
            this.bttnMove = new System.Windows.Forms.Button();
            this.bttnResize = new System.Windows.Forms.Button();
            this.bttnDraw = new System.Windows.Forms.Button();
            this.bttnAssign = new System.Windows.Forms.Button();
            this.pnlPicture = new System.Windows.Forms.Panel();
            this.pbxPage = new System.Windows.Forms.PictureBox();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.ofd_Open = new System.Windows.Forms.OpenFileDialog();
            this.prnt_Dialog = new System.Windows.Forms.PrintDialog();
            this.column = new System.Windows.Forms.ColumnHeader();
            this.col1 = new System.Windows.Forms.ColumnHeader();
            this.mstpMain.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlLeftDock.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpDocuments.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lsvOriginalDocuments)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lsvAuditedDocuments)).BeginInit();
            this.tpElements.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlInnerTop.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlTools.SuspendLayout();
            this.pnlCursors.SuspendLayout();
            this.pnlPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxPage)).BeginInit();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // mstpMain
            // 
            this.mstpMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.managementToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.mstpMain.Location = new System.Drawing.Point(0, 0);
            this.mstpMain.Name = "mstpMain";
            this.mstpMain.Size = new System.Drawing.Size(1264, 24);
            this.mstpMain.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.toolStripMenuItem1,
            this.printSetupToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripMenuItem3,
            this.changeUserToolStripMenuItem,
            this.changeOfficeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Text = "&Open…";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.printSetupToolStripMenuItem.Name = "printSetupToolStripMenuItem";
            this.printSetupToolStripMenuItem.Text = "Print Set&up…";
            this.printSetupToolStripMenuItem.Click += new System.EventHandler(this.printSetupToolStripMenuItem_Click);
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Text = "Print Pre&view…";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printToolStripMenuItem.Text = "&Print…";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.changeUserToolStripMenuItem.Name = "changeUserToolStripMenuItem";
            this.changeUserToolStripMenuItem.Text = "Change &User…";
            this.changeUserToolStripMenuItem.Visible = false;
            this.changeUserToolStripMenuItem.Click += new System.EventHandler(this.changeUserToolStripMenuItem_Click);
            this.changeOfficeToolStripMenuItem.Name = "changeOfficeToolStripMenuItem";
            this.changeOfficeToolStripMenuItem.Text = "Change O&ffice…";
            this.changeOfficeToolStripMenuItem.Visible = false;
            this.changeOfficeToolStripMenuItem.Click += new System.EventHandler(this.changeOfficeToolStripMenuItem_Click);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // managementToolStripMenuItem
            // 
            this.managementToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.patientToolStripMenuItem,
            this.attendingProviderToolStripMenuItem});
            this.managementToolStripMenuItem.Name = "managementToolStripMenuItem";
            this.managementToolStripMenuItem.Text = "&Management";
            this.patientToolStripMenuItem.Name = "patientToolStripMenuItem";
            this.patientToolStripMenuItem.Text = "&Patient…";
            this.patientToolStripMenuItem.Click += new System.EventHandler(this.patientToolStripMenuItem_Click);
            this.attendingProviderToolStripMenuItem.Name = "attendingProviderToolStripMenuItem";
            this.attendingProviderToolStripMenuItem.Text = "&Attending Provider…";
            this.attendingProviderToolStripMenuItem.Click += new System.EventHandler(this.attendingProviderToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCursors});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Text = "&View";
            this.tsmiCursors.Name = "tsmiCursors";
            this.tsmiCursors.Text = "&Cursor Tools";
            this.tsmiCursors.Click += new System.EventHandler(this.tsmiCursors_Click);
            // 
            // pnlTop: the patient and visit of the document
            // 
            this.pnlTop.Controls.Add(this.lblPatientID);
            this.pnlTop.Controls.Add(this.txtPatientID);
            this.pnlTop.Controls.Add(this.lblLastName);
            this.pnlTop.Controls.Add(this.txtLastName);
            this.pnlTop.Controls.Add(this.lblFirstName);
            this.pnlTop.Controls.Add(this.txtFirstName);
            this.pnlTop.Controls.Add(this.label3);
            this.pnlTop.Controls.Add(this.txtGender);
            this.pnlTop.Controls.Add(this.label7);
            this.pnlTop.Controls.Add(this.dtpDOB);
            this.pnlTop.Controls.Add(this.label6);
            this.pnlTop.Controls.Add(this.dtpVisitDate);
            this.pnlTop.Controls.Add(this.label5);
            this.pnlTop.Controls.Add(this.cboProvider);
            this.pnlTop.Controls.Add(this.bttnHelpBraleNia);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1264, 48);
            this.pnlTop.TabIndex = 1;
            this.lblPatientID.AutoSize = true;
            this.lblPatientID.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPatientID.ForeColor = System.Drawing.Color.Maroon;
            this.lblPatientID.Location = new System.Drawing.Point(8, 4);
            this.lblPatientID.Name = "lblPatientID";
            this.lblPatientID.Text = "Patient ID";
            this.lblPatientID.Click += new System.EventHandler(this.lblPatientID_Click);
            this.txtPatientID.Location = new System.Drawing.Point(8, 20);
            this.txtPatientID.Name = "txtPatientID";
            this.txtPatientID.ReadOnly = true;
            this.txtPatientID.Size = new System.Drawing.Size(110, 20);
            this.txtPatientID.TabIndex = 1;
            this.txtPatientID.TextChanged += new System.EventHandler(this.txtPatientID_TextChanged);
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new System.Drawing.Point(126, 4);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Text = "Last Name";
            this.txtLastName.Location = new System.Drawing.Point(126, 20);
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.ReadOnly = true;
            this.txtLastName.Size = new System.Drawing.Size(130, 20);
            this.txtLastName.TabIndex = 2;
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(264, 4);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Text = "First Name";
            this.txtFirstName.Location = new System.Drawing.Point(264, 20);
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.ReadOnly = true;
            this.txtFirstName.Size = new System.Drawing.Size(130, 20);
            this.txtFirstName.TabIndex = 3;
            this.txtFirstName.TextChanged += new System.EventHandler(this.txtFirstName_TextChanged);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(402, 4);
            this.label3.Name = "label3";
            this.label3.Text = "Gender";
            this.txtGender.Location = new System.Drawing.Point(402, 20);
            this.txtGender.Name = "txtGender";
            this.txtGender.ReadOnly = true;
            this.txtGender.Size = new System.Drawing.Size(60, 20);
            this.txtGender.TabIndex = 4;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(470, 4);
            this.label7.Name = "label7";
            this.label7.Text = "DOB";
            this.dtpDOB.Enabled = false;
            this.dtpDOB.Location = new System.Drawing.Point(470, 20);
            this.dtpDOB.Name = "dtpDOB";
            this.dtpDOB.Size = new System.Drawing.Size(110, 20);
            this.dtpDOB.TabIndex = 5;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(588, 4);
            this.label6.Name = "label6";
            this.label6.Text = "Visit Date";
            this.dtpVisitDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpVisitDate.Location = new System.Drawing.Point(588, 20);
            this.dtpVisitDate.Name = "dtpVisitDate";
            this.dtpVisitDate.Size = new System.Drawing.Size(110, 20);
            this.dtpVisitDate.TabIndex = 6;
            this.dtpVisitDate.ValueChanged += new System.EventHandler(this.dtpVisitDate_ValueChanged);
            this.dtpVisitDate.CloseUp += new System.EventHandler(this.dtpVisitDate_CloseUp);
            this.dtpVisitDate.DropDown += new System.EventHandler(this.dtpVisitDate_DropDown);
            this.dtpVisitDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtpVisitDate_KeyDown);
            this.dtpVisitDate.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dtpVisitDate_KeyUp);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(706, 4);
            this.label5.Name = "label5";
            this.label5.Text = "Attending Provider";
            this.cboProvider.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProvider.Location = new System.Drawing.Point(706, 20);
            this.cboProvider.Name = "cboProvider";
            this.cboProvider.Size = new System.Drawing.Size(220, 21);
            this.cboProvider.TabIndex = 7;
            this.cboProvider.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboProvider_DrawItem);
            this.cboProvider.SelectedIndexChanged += new System.EventHandler(this.cboProvider_SelectedIndexChanged);
            this.bttnHelpBraleNia.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpBraleNia.FlatAppearance.BorderSize = 0;
            this.bttnHelpBraleNia.Image = ((System.Drawing.Image)(resources.GetObject("bttnHelpBraleNia.Image")));
            this.bttnHelpBraleNia.Location = new System.Drawing.Point(934, 20);
            this.bttnHelpBraleNia.Name = "bttnHelpBraleNia";
            this.bttnHelpBraleNia.Size = new System.Drawing.Size(20, 20);
            this.bttnHelpBraleNia.TabIndex = 8;
            this.bttnHelpBraleNia.Text = "?";
            this.bttnHelpBraleNia.Click += new System.EventHandler(this.bttnHelpBraleNia_Click);
            // 
            // pnlLeftDock: the side panel (documents, elements, collapse tab)
            // 
            this.pnlLeftDock.AutoSize = true;
            this.pnlLeftDock.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLeftDock.Controls.Add(this.tabControl1);
            this.pnlLeftDock.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeftDock.Name = "pnlLeftDock";
            this.pnlLeftDock.TabIndex = 2;
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Right;
            this.tabControl1.Controls.Add(this.tpDocuments);
            this.tabControl1.Controls.Add(this.tpElements);
            this.tabControl1.Controls.Add(this.tpCollapseExpand);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl1.ItemSize = new System.Drawing.Size(110, 20);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowToolTips = true;
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.Size = new System.Drawing.Size(300, 700);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.tabControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseDown);
            // 
            // tpDocuments
            // 
            this.tpDocuments.Controls.Add(this.lsvAuditedDocuments);
            this.tpDocuments.Controls.Add(this.panel2);
            this.tpDocuments.Controls.Add(this.lsvOriginalDocuments);
            this.tpDocuments.Controls.Add(this.panel3);
            this.tpDocuments.Name = "tpDocuments";
            this.tpDocuments.Text = "Documents";
            this.tpDocuments.ToolTipText = "Click to view";
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.bttnOriginalBrowse);
            this.panel3.Controls.Add(this.bttnOriginalRemove);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(270, 28);
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(2, 7);
            this.label1.Name = "label1";
            this.label1.Text = "Original Documents";
            this.bttnOriginalBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnOriginalBrowse.Location = new System.Drawing.Point(150, 2);
            this.bttnOriginalBrowse.Name = "bttnOriginalBrowse";
            this.bttnOriginalBrowse.Size = new System.Drawing.Size(58, 23);
            this.bttnOriginalBrowse.Text = "Add…";
            this.bttnOriginalBrowse.Click += new System.EventHandler(this.bttnOriginalBrowse_Click);
            this.bttnOriginalRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnOriginalRemove.Location = new System.Drawing.Point(210, 2);
            this.bttnOriginalRemove.Name = "bttnOriginalRemove";
            this.bttnOriginalRemove.Size = new System.Drawing.Size(58, 23);
            this.bttnOriginalRemove.Text = "Remove";
            this.bttnOriginalRemove.Click += new System.EventHandler(this.bttnOriginalRemove_Click);
            this.lsvOriginalDocuments.AllowUserToAddRows = false;
            this.lsvOriginalDocuments.AllowUserToDeleteRows = false;
            this.lsvOriginalDocuments.AllowUserToResizeRows = false;
            this.lsvOriginalDocuments.BackgroundColor = System.Drawing.SystemColors.Window;
            this.lsvOriginalDocuments.ColumnHeadersVisible = false;
            this.lsvOriginalDocuments.Dock = System.Windows.Forms.DockStyle.Top;
            this.lsvOriginalDocuments.MultiSelect = false;
            this.lsvOriginalDocuments.Name = "lsvOriginalDocuments";
            this.lsvOriginalDocuments.ReadOnly = true;
            this.lsvOriginalDocuments.RowHeadersVisible = false;
            this.lsvOriginalDocuments.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.lsvOriginalDocuments.Size = new System.Drawing.Size(270, 280);
            this.lsvOriginalDocuments.TabIndex = 1;
            this.lsvOriginalDocuments.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.lsvOriginalDocuments_DataError);
            this.lsvOriginalDocuments.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.lsvOriginalDocuments_RowsAdded);
            this.lsvOriginalDocuments.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lsvOriginalDocuments_MouseUp);
            this.panel2.Controls.Add(this.lblAuditedDocuments);
            this.panel2.Controls.Add(this.bttnAuditedBrowse);
            this.panel2.Controls.Add(this.bttnAuditedRemove);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(270, 28);
            this.lblAuditedDocuments.AutoSize = true;
            this.lblAuditedDocuments.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAuditedDocuments.Location = new System.Drawing.Point(2, 7);
            this.lblAuditedDocuments.Name = "lblAuditedDocuments";
            this.lblAuditedDocuments.Text = "Audited Documents";
            this.bttnAuditedBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnAuditedBrowse.Location = new System.Drawing.Point(150, 2);
            this.bttnAuditedBrowse.Name = "bttnAuditedBrowse";
            this.bttnAuditedBrowse.Size = new System.Drawing.Size(58, 23);
            this.bttnAuditedBrowse.Text = "Add…";
            this.bttnAuditedBrowse.Click += new System.EventHandler(this.bttnAuditedBrowse_Click);
            this.bttnAuditedRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnAuditedRemove.Location = new System.Drawing.Point(210, 2);
            this.bttnAuditedRemove.Name = "bttnAuditedRemove";
            this.bttnAuditedRemove.Size = new System.Drawing.Size(58, 23);
            this.bttnAuditedRemove.Text = "Remove";
            this.bttnAuditedRemove.Click += new System.EventHandler(this.bttnAuditedRemove_Click);
            this.lsvAuditedDocuments.AllowUserToAddRows = false;
            this.lsvAuditedDocuments.AllowUserToDeleteRows = false;
            this.lsvAuditedDocuments.AllowUserToResizeRows = false;
            this.lsvAuditedDocuments.BackgroundColor = System.Drawing.SystemColors.Window;
            this.lsvAuditedDocuments.ColumnHeadersVisible = false;
            this.lsvAuditedDocuments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lsvAuditedDocuments.MultiSelect = false;
            this.lsvAuditedDocuments.Name = "lsvAuditedDocuments";
            this.lsvAuditedDocuments.ReadOnly = true;
            this.lsvAuditedDocuments.RowHeadersVisible = false;
            this.lsvAuditedDocuments.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.lsvAuditedDocuments.TabIndex = 3;
            this.lsvAuditedDocuments.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.lsvAuditedDocuments_DataError);
            this.lsvAuditedDocuments.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.lsvAuditedDocuments_RowsAdded);
            this.lsvAuditedDocuments.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lsvAuditedDocuments_MouseUp);
            // 
            // tpElements
            // 
            this.tpElements.Controls.Add(this.treeView1);
            this.tpElements.Name = "tpElements";
            this.tpElements.Text = "Elements";
            this.tpElements.ToolTipText = "Click to view";
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Name = "treeView1";
            this.treeView1.TabIndex = 0;
            this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // tpCollapseExpand: its Tag is true while the panel is expanded
            // 
            this.tpCollapseExpand.Name = "tpCollapseExpand";
            this.tpCollapseExpand.Tag = true;
            this.tpCollapseExpand.Text = "C\no\nl\nl\na\np\ns\ne";
            this.tpCollapseExpand.ToolTipText = "Click to collapse panel";
            // 
            // pnlMain: the document's page and its tools
            // 
            this.pnlMain.Controls.Add(this.pnlPicture);
            this.pnlMain.Controls.Add(this.pnlTools);
            this.pnlMain.Controls.Add(this.panel1);
            this.pnlMain.Controls.Add(this.pnlInnerTop);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.TabIndex = 3;
            this.pnlInnerTop.Controls.Add(this.bttnOpen);
            this.pnlInnerTop.Controls.Add(this.bttnSave);
            this.pnlInnerTop.Controls.Add(this.bttnPrint);
            this.pnlInnerTop.Controls.Add(this.lblDocumentName);
            this.pnlInnerTop.Controls.Add(this.txtDocumentName);
            this.pnlInnerTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInnerTop.Name = "pnlInnerTop";
            this.pnlInnerTop.Size = new System.Drawing.Size(900, 34);
            this.bttnOpen.Location = new System.Drawing.Point(4, 5);
            this.bttnOpen.Name = "bttnOpen";
            this.bttnOpen.Size = new System.Drawing.Size(75, 24);
            this.bttnOpen.TabIndex = 0;
            this.bttnOpen.Text = "Open";
            this.bttnOpen.Click += new System.EventHandler(this.bttnOpen_Click);
            this.bttnSave.Location = new System.Drawing.Point(83, 5);
            this.bttnSave.Name = "bttnSave";
            this.bttnSave.Size = new System.Drawing.Size(75, 24);
            this.bttnSave.TabIndex = 1;
            this.bttnSave.Text = "Save";
            this.bttnSave.Click += new System.EventHandler(this.bttnSave_Click);
            this.bttnPrint.Location = new System.Drawing.Point(162, 5);
            this.bttnPrint.Name = "bttnPrint";
            this.bttnPrint.Size = new System.Drawing.Size(75, 24);
            this.bttnPrint.TabIndex = 2;
            this.bttnPrint.Text = "Print";
            this.bttnPrint.Click += new System.EventHandler(this.bttnPrint_Click);
            this.lblDocumentName.AutoSize = true;
            this.lblDocumentName.Location = new System.Drawing.Point(250, 10);
            this.lblDocumentName.Name = "lblDocumentName";
            this.lblDocumentName.Text = "Document Name";
            this.txtDocumentName.Location = new System.Drawing.Point(345, 7);
            this.txtDocumentName.MaxLength = 100;
            this.txtDocumentName.Name = "txtDocumentName";
            this.txtDocumentName.Size = new System.Drawing.Size(300, 20);
            this.txtDocumentName.TabIndex = 3;
            this.txtDocumentName.TextChanged += new System.EventHandler(this.txtDocumentName_TextChanged);
            this.panel1.Controls.Add(this.bttnPrevious);
            this.panel1.Controls.Add(this.lblPages);
            this.panel1.Controls.Add(this.bttnNext);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(900, 32);
            this.bttnPrevious.Location = new System.Drawing.Point(4, 4);
            this.bttnPrevious.Name = "bttnPrevious";
            this.bttnPrevious.Size = new System.Drawing.Size(75, 24);
            this.bttnPrevious.Text = "< Previous";
            this.bttnPrevious.Click += new System.EventHandler(this.bttn_Previous_Click);
            this.lblPages.AutoSize = true;
            this.lblPages.Location = new System.Drawing.Point(90, 9);
            this.lblPages.Name = "lblPages";
            this.lblPages.Text = "Page 0 of 0";
            this.bttnNext.Location = new System.Drawing.Point(170, 4);
            this.bttnNext.Name = "bttnNext";
            this.bttnNext.Size = new System.Drawing.Size(75, 24);
            this.bttnNext.Text = "Next >";
            this.bttnNext.Click += new System.EventHandler(this.bttn_Next_Click);
            // 
            // pnlTools: the cursor tools (View > Cursor Tools)
            // 
            this.pnlTools.Controls.Add(this.pnlCursors);
            this.pnlTools.Controls.Add(this.label2);
            this.pnlTools.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new System.Drawing.Size(80, 400);
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 18);
            this.label2.Text = "Cursor";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pnlCursors.Controls.Add(this.bttnAuto);
            this.pnlCursors.Controls.Add(this.bttnMove);
            this.pnlCursors.Controls.Add(this.bttnResize);
            this.pnlCursors.Controls.Add(this.bttnDraw);
            this.pnlCursors.Controls.Add(this.bttnAssign);
            this.pnlCursors.Location = new System.Drawing.Point(0, 20);
            this.pnlCursors.Name = "pnlCursors";
            this.pnlCursors.Size = new System.Drawing.Size(80, 140);
            this.bttnAuto.Location = new System.Drawing.Point(4, 0);
            this.bttnAuto.Name = "bttnAuto";
            this.bttnAuto.Size = new System.Drawing.Size(72, 24);
            this.bttnAuto.Tag = "Auto";
            this.bttnAuto.Text = "Auto";
            this.bttnAuto.Click += new System.EventHandler(this.bttnCursor_Click);
            this.bttnMove.Location = new System.Drawing.Point(4, 28);
            this.bttnMove.Name = "bttnMove";
            this.bttnMove.Size = new System.Drawing.Size(72, 24);
            this.bttnMove.Tag = "Move";
            this.bttnMove.Text = "Move";
            this.bttnMove.Click += new System.EventHandler(this.bttnCursor_Click);
            this.bttnResize.Location = new System.Drawing.Point(4, 56);
            this.bttnResize.Name = "bttnResize";
            this.bttnResize.Size = new System.Drawing.Size(72, 24);
            this.bttnResize.Tag = "Resize";
            this.bttnResize.Text = "Resize";
            this.bttnResize.Click += new System.EventHandler(this.bttnCursor_Click);
            this.bttnDraw.Location = new System.Drawing.Point(4, 84);
            this.bttnDraw.Name = "bttnDraw";
            this.bttnDraw.Size = new System.Drawing.Size(72, 24);
            this.bttnDraw.Tag = "Draw";
            this.bttnDraw.Text = "Draw";
            this.bttnDraw.Click += new System.EventHandler(this.bttnCursor_Click);
            this.bttnAssign.Location = new System.Drawing.Point(4, 112);
            this.bttnAssign.Name = "bttnAssign";
            this.bttnAssign.Size = new System.Drawing.Size(72, 24);
            this.bttnAssign.Tag = "Assign";
            this.bttnAssign.Text = "Assign";
            this.bttnAssign.Click += new System.EventHandler(this.bttnCursor_Click);
            // 
            // pnlPicture / pbxPage: the page, sized to its image
            // 
            this.pnlPicture.AutoScroll = true;
            this.pnlPicture.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlPicture.Controls.Add(this.pbxPage);
            this.pnlPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPicture.Name = "pnlPicture";
            this.pbxPage.Location = new System.Drawing.Point(0, 0);
            this.pbxPage.Name = "pbxPage";
            this.pbxPage.Size = new System.Drawing.Size(10, 10);
            this.pbxPage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxPage.TabStop = false;
            this.pbxPage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
            this.pbxPage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
            this.pbxPage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseMove);
            this.pbxPage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            this.pbxPage.MouseEnter += new System.EventHandler(this.pbxPage_MouseEnter);
            this.pbxPage.MouseLeave += new System.EventHandler(this.pbxPage_MouseLeave);
            // 
            // Redacted: the lock cover, raised by Locked
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Name = "Redacted";
            this.Redacted.Size = new System.Drawing.Size(1264, 801);
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F);
            this.lblUnlock.Location = new System.Drawing.Point(359, 317);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // ofd_Open
            // 
            this.ofd_Open.Multiselect = true;
            // 
            // frmEditor
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1264, 801);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlLeftDock);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.mstpMain);
            this.Controls.Add(this.Redacted);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.mstpMain;
            this.Name = "frmEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BraleNia Document Editor";
            this.Load += new System.EventHandler(this.frmEditor_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditor_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmEditor_FormClosed);
            this.Resize += new System.EventHandler(this.frmEditor_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmEditor_KeyDown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmEditor_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmEditor_DragEnter);
            this.mstpMain.ResumeLayout(false);
            this.mstpMain.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.tpDocuments.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lsvOriginalDocuments)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lsvAuditedDocuments)).EndInit();
            this.tpElements.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.pnlLeftDock.ResumeLayout(false);
            this.pnlInnerTop.ResumeLayout(false);
            this.pnlInnerTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlCursors.ResumeLayout(false);
            this.pnlTools.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbxPage)).EndInit();
            this.pnlPicture.ResumeLayout(false);
            this.pnlPicture.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
