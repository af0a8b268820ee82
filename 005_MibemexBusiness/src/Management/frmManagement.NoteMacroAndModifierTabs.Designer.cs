namespace Mibemex.Business.Management
{
    public partial class frmManagement : System.Windows.Forms.Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
        /// <summary>
        /// Lays out the rest of the note macro tab, the modifier tab and the start of the specialty
        /// tab; InitializeComponentPart6 goes on from pnlSpecialtyPanel.
        /// </summary>
        private void InitializeComponentPart5()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tlpNoteMacroButtons.TabIndex = 13;
            // 
            // bttnNoteMacrosClose
            // 
            this.bttnNoteMacrosClose.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnNoteMacrosClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosClose.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosClose.Location = new System.Drawing.Point(2, 116);
            this.bttnNoteMacrosClose.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosClose.Name = "bttnNoteMacrosClose";
            this.bttnNoteMacrosClose.Size = new System.Drawing.Size(171, 35);
            this.bttnNoteMacrosClose.TabIndex = 17;
            this.bttnNoteMacrosClose.Text = "Close";
            this.bttnNoteMacrosClose.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosClose.Click += new System.EventHandler(this.bttnNoteMacrosClose_Click);
            // 
            // bttnNoteMacrosExportToFile
            // 
            this.bttnNoteMacrosExportToFile.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpNoteMacroButtons.SetColumnSpan(this.bttnNoteMacrosExportToFile, 2);
            this.bttnNoteMacrosExportToFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosExportToFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosExportToFile.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosExportToFile.Location = new System.Drawing.Point(177, 116);
            this.bttnNoteMacrosExportToFile.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosExportToFile.Name = "bttnNoteMacrosExportToFile";
            this.bttnNoteMacrosExportToFile.Size = new System.Drawing.Size(259, 35);
            this.bttnNoteMacrosExportToFile.TabIndex = 21;
            this.bttnNoteMacrosExportToFile.Text = "Export To File…";
            this.bttnNoteMacrosExportToFile.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosExportToFile.Click += new System.EventHandler(this.bttnNoteMacrosExportToFile_Click);
            // 
            // bttnNoteMacrosPrintReport
            // 
            this.bttnNoteMacrosPrintReport.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnNoteMacrosPrintReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosPrintReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosPrintReport.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosPrintReport.Location = new System.Drawing.Point(2, 78);
            this.bttnNoteMacrosPrintReport.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosPrintReport.Name = "bttnNoteMacrosPrintReport";
            this.bttnNoteMacrosPrintReport.Size = new System.Drawing.Size(171, 34);
            this.bttnNoteMacrosPrintReport.TabIndex = 16;
            this.bttnNoteMacrosPrintReport.Text = "Print Report…";
            this.bttnNoteMacrosPrintReport.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosPrintReport.Click += new System.EventHandler(this.bttnNoteMacrosPrintReport_Click);
            // 
            // bttnNoteMacrosDelete
            // 
            this.bttnNoteMacrosDelete.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnNoteMacrosDelete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosDelete.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosDelete.Location = new System.Drawing.Point(2, 40);
            this.bttnNoteMacrosDelete.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosDelete.Name = "bttnNoteMacrosDelete";
            this.bttnNoteMacrosDelete.Size = new System.Drawing.Size(171, 34);
            this.bttnNoteMacrosDelete.TabIndex = 15;
            this.bttnNoteMacrosDelete.Text = "Delete…";
            this.bttnNoteMacrosDelete.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosDelete.Click += new System.EventHandler(this.bttnNoteMacrosDelete_Click);
            // 
            // bttnNoteMacrosSave
            // 
            this.bttnNoteMacrosSave.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnNoteMacrosSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosSave.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosSave.Location = new System.Drawing.Point(2, 2);
            this.bttnNoteMacrosSave.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosSave.Name = "bttnNoteMacrosSave";
            this.bttnNoteMacrosSave.Size = new System.Drawing.Size(171, 34);
            this.bttnNoteMacrosSave.TabIndex = 14;
            this.bttnNoteMacrosSave.Text = "Save";
            this.bttnNoteMacrosSave.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosSave.Click += new System.EventHandler(this.bttnNoteMacrosSave_Click);
            // 
            // bttnNoteMacrosImportFromFile
            // 
            this.bttnNoteMacrosImportFromFile.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpNoteMacroButtons.SetColumnSpan(this.bttnNoteMacrosImportFromFile, 2);
            this.bttnNoteMacrosImportFromFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosImportFromFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosImportFromFile.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosImportFromFile.Location = new System.Drawing.Point(177, 78);
            this.bttnNoteMacrosImportFromFile.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosImportFromFile.Name = "bttnNoteMacrosImportFromFile";
            this.bttnNoteMacrosImportFromFile.Size = new System.Drawing.Size(259, 34);
            this.bttnNoteMacrosImportFromFile.TabIndex = 20;
            this.bttnNoteMacrosImportFromFile.Text = "Import From File…";
            this.bttnNoteMacrosImportFromFile.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosImportFromFile.Click += new System.EventHandler(this.bttnNoteMacrosImportFromFile_Click);
            // 
            // bttnNoteMacrosCopyFromAnotherOffice
            // 
            this.bttnNoteMacrosCopyFromAnotherOffice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpNoteMacroButtons.SetColumnSpan(this.bttnNoteMacrosCopyFromAnotherOffice, 2);
            this.bttnNoteMacrosCopyFromAnotherOffice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosCopyFromAnotherOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosCopyFromAnotherOffice.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosCopyFromAnotherOffice.Location = new System.Drawing.Point(177, 40);
            this.bttnNoteMacrosCopyFromAnotherOffice.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosCopyFromAnotherOffice.Name = "bttnNoteMacrosCopyFromAnotherOffice";
            this.bttnNoteMacrosCopyFromAnotherOffice.Size = new System.Drawing.Size(259, 34);
            this.bttnNoteMacrosCopyFromAnotherOffice.TabIndex = 19;
            this.bttnNoteMacrosCopyFromAnotherOffice.Text = "Copy From Another Office…";
            this.bttnNoteMacrosCopyFromAnotherOffice.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosCopyFromAnotherOffice.Click += new System.EventHandler(this.bttnNoteMacrosCopyFromAnotherOffice_Click);
            // 
            // bttnNoteMacrosSendToAnotherOffice
            // 
            this.bttnNoteMacrosSendToAnotherOffice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpNoteMacroButtons.SetColumnSpan(this.bttnNoteMacrosSendToAnotherOffice, 2);
            this.bttnNoteMacrosSendToAnotherOffice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnNoteMacrosSendToAnotherOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacrosSendToAnotherOffice.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacrosSendToAnotherOffice.Location = new System.Drawing.Point(177, 2);
            this.bttnNoteMacrosSendToAnotherOffice.Margin = new System.Windows.Forms.Padding(2);
            this.bttnNoteMacrosSendToAnotherOffice.Name = "bttnNoteMacrosSendToAnotherOffice";
            this.bttnNoteMacrosSendToAnotherOffice.Size = new System.Drawing.Size(259, 34);
            this.bttnNoteMacrosSendToAnotherOffice.TabIndex = 18;
            this.bttnNoteMacrosSendToAnotherOffice.Text = "Send To Another Office…";
            this.bttnNoteMacrosSendToAnotherOffice.UseVisualStyleBackColor = false;
            this.bttnNoteMacrosSendToAnotherOffice.Click += new System.EventHandler(this.bttnNoteMacrosSendToAnotherOffice_Click);
            // 
            // bttnRemoveMacro
            // 
            this.bttnRemoveMacro.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.bttnRemoveMacro, 2);
            this.bttnRemoveMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnRemoveMacro.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnRemoveMacro.ForeColor = System.Drawing.Color.Navy;
            this.bttnRemoveMacro.Location = new System.Drawing.Point(278, 440);
            this.bttnRemoveMacro.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bttnRemoveMacro.Name = "bttnRemoveMacro";
            this.bttnRemoveMacro.Size = new System.Drawing.Size(137, 34);
            this.bttnRemoveMacro.TabIndex = 25;
            this.bttnRemoveMacro.Text = "<< Remove";
            this.bttnRemoveMacro.UseVisualStyleBackColor = false;
            this.bttnRemoveMacro.Click += new System.EventHandler(this.bttnRemoveMacro_Click);
            // 
            // bttnAddMacro
            // 
            this.bttnAddMacro.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.bttnAddMacro, 2);
            this.bttnAddMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnAddMacro.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnAddMacro.ForeColor = System.Drawing.Color.Navy;
            this.bttnAddMacro.Location = new System.Drawing.Point(278, 390);
            this.bttnAddMacro.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bttnAddMacro.Name = "bttnAddMacro";
            this.bttnAddMacro.Size = new System.Drawing.Size(137, 34);
            this.bttnAddMacro.TabIndex = 24;
            this.bttnAddMacro.Text = "Add >>";
            this.bttnAddMacro.UseVisualStyleBackColor = false;
            this.bttnAddMacro.Click += new System.EventHandler(this.bttnAddMacro_Click);
            // 
            // lblNoteMacroHeading
            // 
            this.lblNoteMacroHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.lblNoteMacroHeading, 2);
            this.lblNoteMacroHeading.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoteMacroHeading.ForeColor = System.Drawing.Color.Maroon;
            this.lblNoteMacroHeading.Location = new System.Drawing.Point(262, 7);
            this.lblNoteMacroHeading.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.lblNoteMacroHeading.Name = "lblNoteMacroHeading";
            this.lblNoteMacroHeading.Size = new System.Drawing.Size(107, 18);
            this.lblNoteMacroHeading.TabIndex = 0;
            this.lblNoteMacroHeading.Text = "Note Macros";
            this.lblNoteMacroHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbxMacroToInsert
            // 
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.lbxMacroToInsert, 2);
            this.lbxMacroToInsert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxMacroToInsert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbxMacroToInsert.FormattingEnabled = true;
            this.lbxMacroToInsert.HorizontalScrollbar = true;
            this.lbxMacroToInsert.Location = new System.Drawing.Point(455, 346);
            this.lbxMacroToInsert.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.lbxMacroToInsert.Name = "lbxMacroToInsert";
            this.pnlNoteMacroMaintenance.SetRowSpan(this.lbxMacroToInsert, 4);
            this.lbxMacroToInsert.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxMacroToInsert.Size = new System.Drawing.Size(352, 327);
            this.lbxMacroToInsert.TabIndex = 26;
            this.lbxMacroToInsert.SelectedIndexChanged += new System.EventHandler(this.lbxMacroToInsert_SelectedIndexChanged);
            this.lbxMacroToInsert.DoubleClick += new System.EventHandler(this.lbxMacroToInsert_DoubleClick);
            // 
            // lbxMacros
            // 
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.lbxMacros, 3);
            this.lbxMacros.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxMacros.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbxMacros.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbxMacros.FormattingEnabled = true;
            this.lbxMacros.HorizontalScrollbar = true;
            this.lbxMacros.Location = new System.Drawing.Point(10, 346);
            this.lbxMacros.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.lbxMacros.Name = "lbxMacros";
            this.pnlNoteMacroMaintenance.SetRowSpan(this.lbxMacros, 4);
            this.lbxMacros.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxMacros.Size = new System.Drawing.Size(259, 327);
            this.lbxMacros.TabIndex = 23;
            this.lbxMacros.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbxNoteMacros_DrawItem);
            this.lbxMacros.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbxMacros_MeasureItem);
            this.lbxMacros.SelectedIndexChanged += new System.EventHandler(this.lbxMacros_SelectedIndexChanged);
            this.lbxMacros.DoubleClick += new System.EventHandler(this.lbxMacros_DoubleClick);
            // 
            // gbxArchiveNotes
            // 
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.gbxArchiveNotes, 3);
            this.gbxArchiveNotes.Controls.Add(this.rbtnShowNotes);
            this.gbxArchiveNotes.Controls.Add(this.rbtnHideNotes);
            this.gbxArchiveNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxArchiveNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxArchiveNotes.ForeColor = System.Drawing.Color.Navy;
            this.gbxArchiveNotes.Location = new System.Drawing.Point(10, 309);
            this.gbxArchiveNotes.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.gbxArchiveNotes.Name = "gbxArchiveNotes";
            this.gbxArchiveNotes.Size = new System.Drawing.Size(259, 37);
            this.gbxArchiveNotes.TabIndex = 22;
            this.gbxArchiveNotes.TabStop = false;
            this.gbxArchiveNotes.Text = "Archived Macros";
            // 
            // rbtnShowNotes
            // 
            this.rbtnShowNotes.AutoSize = true;
            this.rbtnShowNotes.Location = new System.Drawing.Point(10, 15);
            this.rbtnShowNotes.Name = "rbtnShowNotes";
            this.rbtnShowNotes.Size = new System.Drawing.Size(52, 17);
            this.rbtnShowNotes.TabIndex = 0;
            this.rbtnShowNotes.Text = "Show";
            this.rbtnShowNotes.UseVisualStyleBackColor = true;
            // 
            // rbtnHideNotes
            // 
            this.rbtnHideNotes.AutoSize = true;
            this.rbtnHideNotes.Checked = true;
            this.rbtnHideNotes.Location = new System.Drawing.Point(80, 15);
            this.rbtnHideNotes.Name = "rbtnHideNotes";
            this.rbtnHideNotes.Size = new System.Drawing.Size(47, 17);
            this.rbtnHideNotes.TabIndex = 1;
            this.rbtnHideNotes.TabStop = true;
            this.rbtnHideNotes.Text = "Hide";
            this.rbtnHideNotes.UseVisualStyleBackColor = true;
            this.rbtnHideNotes.CheckedChanged += new System.EventHandler(this.rbtnHideNotes_CheckedChanged);
            // 
            // cbxArchiveNote
            // 
            this.cbxArchiveNote.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.cbxArchiveNote.AutoSize = true;
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.cbxArchiveNote, 2);
            this.cbxArchiveNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxArchiveNote.ForeColor = System.Drawing.Color.Navy;
            this.cbxArchiveNote.Location = new System.Drawing.Point(278, 140);
            this.cbxArchiveNote.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.cbxArchiveNote.Name = "cbxArchiveNote";
            this.cbxArchiveNote.Size = new System.Drawing.Size(102, 17);
            this.cbxArchiveNote.TabIndex = 5;
            this.cbxArchiveNote.Text = "Archive Macro";
            this.cbxArchiveNote.UseVisualStyleBackColor = true;
            // 
            // tlpNoteMacroSearch
            // 
            this.tlpNoteMacroSearch.ColumnCount = 2;
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.tlpNoteMacroSearch, 2);
            this.tlpNoteMacroSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpNoteMacroSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpNoteMacroSearch.Controls.Add(this.bttnClearNoteMacroSearch, 1, 0);
            this.tlpNoteMacroSearch.Controls.Add(this.txtNoteMacrosSearchText, 0, 0);
            this.tlpNoteMacroSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpNoteMacroSearch.Location = new System.Drawing.Point(372, 279);
            this.tlpNoteMacroSearch.Margin = new System.Windows.Forms.Padding(0);
            this.tlpNoteMacroSearch.Name = "tlpNoteMacroSearch";
            this.tlpNoteMacroSearch.RowCount = 1;
            this.tlpNoteMacroSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpNoteMacroSearch.Size = new System.Drawing.Size(438, 28);
            this.tlpNoteMacroSearch.TabIndex = 28;
            // 
            // bttnClearNoteMacroSearch
            // 
            this.bttnClearNoteMacroSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearNoteMacroSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearNoteMacroSearch.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearNoteMacroSearch.Location = new System.Drawing.Point(437, 2);
            this.bttnClearNoteMacroSearch.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.bttnClearNoteMacroSearch.Name = "bttnClearNoteMacroSearch";
            this.bttnClearNoteMacroSearch.Size = new System.Drawing.Size(24, 22);
            this.bttnClearNoteMacroSearch.TabIndex = 24;
            this.bttnClearNoteMacroSearch.Text = "X";
            this.bttnClearNoteMacroSearch.UseVisualStyleBackColor = true;
            this.bttnClearNoteMacroSearch.Click += new System.EventHandler(this.bttnClearNoteMacroSearch_Click);
            // 
            // txtNoteMacrosSearchText
            // 
            this.txtNoteMacrosSearchText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.txtNoteMacrosSearchText.Location = new System.Drawing.Point(3, 8);
            this.txtNoteMacrosSearchText.Margin = new System.Windows.Forms.Padding(3, 2, 3, 5);
            this.txtNoteMacrosSearchText.Name = "txtNoteMacrosSearchText";
            this.txtNoteMacrosSearchText.Size = new System.Drawing.Size(428, 20);
            this.txtNoteMacrosSearchText.TabIndex = 23;
            this.txtNoteMacrosSearchText.TextChanged += new System.EventHandler(this.txtNoteMacrosSearchText_TextChanged);
            // 
            // lblNoteMacrosSearch
            // 
            this.lblNoteMacrosSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblNoteMacrosSearch.AutoSize = true;
            this.lblNoteMacrosSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoteMacrosSearch.ForeColor = System.Drawing.Color.Navy;
            this.lblNoteMacrosSearch.Location = new System.Drawing.Point(375, 259);
            this.lblNoteMacrosSearch.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.lblNoteMacrosSearch.Name = "lblNoteMacrosSearch";
            this.lblNoteMacrosSearch.Size = new System.Drawing.Size(44, 13);
            this.lblNoteMacrosSearch.TabIndex = 22;
            this.lblNoteMacrosSearch.Text = "Search:";
            // 
            // flpMacroPoints
            // 
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.flpMacroPoints, 3);
            this.flpMacroPoints.Controls.Add(this.lblNoteMacroPointValue);
            this.flpMacroPoints.Controls.Add(this.txtNoteMacroPointValue);
            this.flpMacroPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMacroPoints.Location = new System.Drawing.Point(7, 234);
            this.flpMacroPoints.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.flpMacroPoints.Name = "flpMacroPoints";
            this.flpMacroPoints.Size = new System.Drawing.Size(265, 25);
            this.flpMacroPoints.TabIndex = 10;
            // 
            // lblNoteMacroPointValue
            // 
            this.lblNoteMacroPointValue.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lblNoteMacroPointValue.AutoSize = true;
            this.lblNoteMacroPointValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoteMacroPointValue.ForeColor = System.Drawing.Color.Navy;
            this.lblNoteMacroPointValue.Location = new System.Drawing.Point(3, 6);
            this.lblNoteMacroPointValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblNoteMacroPointValue.Name = "lblNoteMacroPointValue";
            this.lblNoteMacroPointValue.Size = new System.Drawing.Size(74, 13);
            this.lblNoteMacroPointValue.TabIndex = 0;
            this.lblNoteMacroPointValue.Text = "Point Value:";
            // 
            // txtNoteMacroPointValue
            // 
            this.txtNoteMacroPointValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoteMacroPointValue.Location = new System.Drawing.Point(83, 3);
            this.txtNoteMacroPointValue.MaxLength = 3;
            this.txtNoteMacroPointValue.Name = "txtNoteMacroPointValue";
            this.txtNoteMacroPointValue.Size = new System.Drawing.Size(40, 20);
            this.txtNoteMacroPointValue.TabIndex = 1;
            this.txtNoteMacroPointValue.TextChanged += new System.EventHandler(this.checkNum);
            this.txtNoteMacroPointValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNoteMacroPointValue_KeyPress);
            // 
            // flpMacroType
            // 
            this.pnlNoteMacroMaintenance.SetColumnSpan(this.flpMacroType, 4);
            this.flpMacroType.Controls.Add(this.rbtnNoteMacrosIssues);
            this.flpMacroType.Controls.Add(this.rbtnNoteMacrosRecommendations);
            this.flpMacroType.Controls.Add(this.rbtnNoteMacrosOther);
            this.flpMacroType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMacroType.Location = new System.Drawing.Point(106, 137);
            this.flpMacroType.Margin = new System.Windows.Forms.Padding(0);
            this.flpMacroType.Name = "flpMacroType";
            this.flpMacroType.Size = new System.Drawing.Size(266, 30);
            this.flpMacroType.TabIndex = 7;
            // 
            // rbtnNoteMacrosIssues
            // 
            this.rbtnNoteMacrosIssues.AutoSize = true;
            this.rbtnNoteMacrosIssues.Checked = true;
            this.rbtnNoteMacrosIssues.Location = new System.Drawing.Point(3, 6);
            this.rbtnNoteMacrosIssues.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.rbtnNoteMacrosIssues.Name = "rbtnNoteMacrosIssues";
            this.rbtnNoteMacrosIssues.Size = new System.Drawing.Size(55, 17);
            this.rbtnNoteMacrosIssues.TabIndex = 0;
            this.rbtnNoteMacrosIssues.TabStop = true;
            this.rbtnNoteMacrosIssues.Text = "Issues";
            this.rbtnNoteMacrosIssues.UseVisualStyleBackColor = true;
            this.rbtnNoteMacrosIssues.CheckedChanged += new System.EventHandler(this.rbtnNoteMacroType_CheckedChanged);
            // 
            // rbtnNoteMacrosRecommendations
            // 
            this.rbtnNoteMacrosRecommendations.AutoSize = true;
            this.rbtnNoteMacrosRecommendations.Location = new System.Drawing.Point(64, 6);
            this.rbtnNoteMacrosRecommendations.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.rbtnNoteMacrosRecommendations.Name = "rbtnNoteMacrosRecommendations";
            this.rbtnNoteMacrosRecommendations.Size = new System.Drawing.Size(109, 17);
            this.rbtnNoteMacrosRecommendations.TabIndex = 1;
            this.rbtnNoteMacrosRecommendations.Text = "Recommendations";
            this.rbtnNoteMacrosRecommendations.UseVisualStyleBackColor = true;
            this.rbtnNoteMacrosRecommendations.CheckedChanged += new System.EventHandler(this.rbtnNoteMacroType_CheckedChanged);
            // 
            // rbtnNoteMacrosOther
            // 
            this.rbtnNoteMacrosOther.AutoSize = true;
            this.rbtnNoteMacrosOther.Location = new System.Drawing.Point(179, 6);
            this.rbtnNoteMacrosOther.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.rbtnNoteMacrosOther.Name = "rbtnNoteMacrosOther";
            this.rbtnNoteMacrosOther.Size = new System.Drawing.Size(51, 17);
            this.rbtnNoteMacrosOther.TabIndex = 2;
            this.rbtnNoteMacrosOther.Text = "Other";
            this.rbtnNoteMacrosOther.UseVisualStyleBackColor = true;
            this.rbtnNoteMacrosOther.CheckedChanged += new System.EventHandler(this.rbtnNoteMacroType_CheckedChanged);
            // 
            // Modifiers
            // 
            this.Modifiers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Modifiers.Controls.Add(this.pnlModifierMaintenance);
            this.Modifiers.Location = new System.Drawing.Point(184, 4);
            this.Modifiers.Name = "Modifiers";
            this.Modifiers.Size = new System.Drawing.Size(824, 680);
            this.Modifiers.TabIndex = 8;
            this.Modifiers.Tag = "Modifier";
            this.Modifiers.Text = "Modifiers";
            this.Modifiers.UseVisualStyleBackColor = true;
            // 
            // pnlModifierMaintenance
            // 
            this.pnlModifierMaintenance.BackColor = System.Drawing.Color.Silver;
            this.pnlModifierMaintenance.ColumnCount = 5;
            this.pnlModifierMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.97F));
            this.pnlModifierMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.71F));
            this.pnlModifierMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.45F));
            this.pnlModifierMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.87F));
            this.pnlModifierMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 267F));
            this.pnlModifierMaintenance.Controls.Add(this.lblModifierHeading, 1, 0);
            this.pnlModifierMaintenance.Controls.Add(this.bttnHelpModifier, 4, 0);
            this.pnlModifierMaintenance.Controls.Add(this.lblModifersCode, 0, 1);
            this.pnlModifierMaintenance.Controls.Add(this.txtModifierCode, 0, 2);
            this.pnlModifierMaintenance.Controls.Add(this.lblModifierDescription, 0, 3);
            this.pnlModifierMaintenance.Controls.Add(this.txtModifierDescription, 0, 4);
            this.pnlModifierMaintenance.Controls.Add(this.lblModifierSearch, 2, 6);
            this.pnlModifierMaintenance.Controls.Add(this.tlpModifiersButtons, 3, 1);
            this.pnlModifierMaintenance.Controls.Add(this.pnlModifierGrid, 0, 7);
            this.pnlModifierMaintenance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlModifierMaintenance.Location = new System.Drawing.Point(0, 0);
            this.pnlModifierMaintenance.Margin = new System.Windows.Forms.Padding(0);
            this.pnlModifierMaintenance.Name = "pnlModifierMaintenance";
            this.pnlModifierMaintenance.RowCount = 8;
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.pnlModifierMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlModifierMaintenance.Size = new System.Drawing.Size(820, 676);
            this.pnlModifierMaintenance.TabIndex = 0;
            // 
            // pnlModifierGrid
            // 
            this.pnlModifierGrid.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlModifierGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlModifierMaintenance.SetColumnSpan(this.pnlModifierGrid, 5);
            this.pnlModifierGrid.Controls.Add(this.grdModifiers);
            this.pnlModifierGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlModifierGrid.Location = new System.Drawing.Point(10, 219);
            this.pnlModifierGrid.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.pnlModifierGrid.Name = "pnlModifierGrid";
            this.pnlModifierGrid.Size = new System.Drawing.Size(800, 452);
            this.pnlModifierGrid.TabIndex = 5;
            // 
            // grdModifiers
            // 
            this.grdModifiers.AllowUserToAddRows = false;
            this.grdModifiers.AllowUserToDeleteRows = false;
            this.grdModifiers.AllowUserToOrderColumns = true;
            this.grdModifiers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdModifiers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.grdModifiers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdModifiers.DefaultCellStyle = dataGridViewCellStyle11;
            this.grdModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdModifiers.Location = new System.Drawing.Point(0, 0);
            this.grdModifiers.Name = "grdModifiers";
            this.grdModifiers.ReadOnly = true;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdModifiers.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.grdModifiers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdModifiers.Size = new System.Drawing.Size(796, 448);
            this.grdModifiers.StandardTab = true;
            this.grdModifiers.TabIndex = 1;
            this.grdModifiers.SelectionChanged += new System.EventHandler(this.grdModifiers_SelectionChanged);
            this.grdModifiers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            // 
            // tlpModifiersButtons
            // 
            this.tlpModifiersButtons.ColumnCount = 2;
            this.pnlModifierMaintenance.SetColumnSpan(this.tlpModifiersButtons, 2);
            this.tlpModifiersButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpModifiersButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tlpModifiersButtons.Controls.Add(this.tlpSearchModifiers, 0, 5);
            this.tlpModifiersButtons.Controls.Add(this.bttnSaveModifiers, 0, 0);
            this.tlpModifiersButtons.Controls.Add(this.bttnDeleteModifiers, 0, 1);
            this.tlpModifiersButtons.Controls.Add(this.bttnPrintModifiers, 0, 2);
            this.tlpModifiersButtons.Controls.Add(this.bttnCloseModifiers, 0, 3);
            this.tlpModifiersButtons.Controls.Add(this.bttnExportModifiers, 1, 3);
            this.tlpModifiersButtons.Controls.Add(this.bttnImportModifiers, 1, 2);
            this.tlpModifiersButtons.Controls.Add(this.bttnCopyModifiers, 1, 1);
            this.tlpModifiersButtons.Controls.Add(this.bttnSendModifiers, 1, 0);
            this.tlpModifiersButtons.Controls.Add(this.bttnModifierFromProvided, 1, 4);
            this.tlpModifiersButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpModifiersButtons.Location = new System.Drawing.Point(346, 25);
            this.tlpModifiersButtons.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.tlpModifiersButtons.Name = "tlpModifiersButtons";
            this.tlpModifiersButtons.RowCount = 6;
            this.pnlModifierMaintenance.SetRowSpan(this.tlpModifiersButtons, 6);
            this.tlpModifiersButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.35472F));
            this.tlpModifiersButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.35472F));
            this.tlpModifiersButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.57823F));
            this.tlpModifiersButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.57823F));
            this.tlpModifiersButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.07599F));
            this.tlpModifiersButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.05811F));
            this.tlpModifiersButtons.Size = new System.Drawing.Size(464, 191);
            this.tlpModifiersButtons.TabIndex = 6;
            // 
            // tlpSearchModifiers
            // 
            this.tlpSearchModifiers.ColumnCount = 2;
            this.tlpModifiersButtons.SetColumnSpan(this.tlpSearchModifiers, 2);
            this.tlpSearchModifiers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearchModifiers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpSearchModifiers.Controls.Add(this.bttnClearModifierSearch, 1, 0);
            this.tlpSearchModifiers.Controls.Add(this.txtSearchModifiers, 0, 0);
            this.tlpSearchModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSearchModifiers.Location = new System.Drawing.Point(0, 164);
            this.tlpSearchModifiers.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSearchModifiers.Name = "tlpSearchModifiers";
            this.tlpSearchModifiers.RowCount = 1;
            this.tlpSearchModifiers.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSearchModifiers.Size = new System.Drawing.Size(464, 27);
            this.tlpSearchModifiers.TabIndex = 28;
            // 
            // bttnClearModifierSearch
            // 
            this.bttnClearModifierSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearModifierSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearModifierSearch.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearModifierSearch.Location = new System.Drawing.Point(437, 2);
            this.bttnClearModifierSearch.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.bttnClearModifierSearch.Name = "bttnClearModifierSearch";
            this.bttnClearModifierSearch.Size = new System.Drawing.Size(24, 22);
            this.bttnClearModifierSearch.TabIndex = 24;
            this.bttnClearModifierSearch.Text = "X";
            this.bttnClearModifierSearch.UseVisualStyleBackColor = true;
            this.bttnClearModifierSearch.Click += new System.EventHandler(this.bttnClearModifierSearch_Click);
            // 
            // txtSearchModifiers
            // 
            this.txtSearchModifiers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.txtSearchModifiers.Location = new System.Drawing.Point(3, 8);
            this.txtSearchModifiers.Margin = new System.Windows.Forms.Padding(3, 2, 3, 5);
            this.txtSearchModifiers.Name = "txtSearchModifiers";
            this.txtSearchModifiers.Size = new System.Drawing.Size(428, 20);
            this.txtSearchModifiers.TabIndex = 23;
            this.txtSearchModifiers.TextChanged += new System.EventHandler(this.txtSearchModifiers_TextChanged);
            // 
            // bttnCloseModifiers
            // 
            this.bttnCloseModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCloseModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnCloseModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCloseModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCloseModifiers.Location = new System.Drawing.Point(2, 101);
            this.bttnCloseModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnCloseModifiers.Name = "bttnCloseModifiers";
            this.bttnCloseModifiers.Size = new System.Drawing.Size(181, 29);
            this.bttnCloseModifiers.TabIndex = 10;
            this.bttnCloseModifiers.Text = "Close";
            this.bttnCloseModifiers.UseVisualStyleBackColor = false;
            this.bttnCloseModifiers.Click += new System.EventHandler(this.bttnCloseModifiers_Click);
            // 
            // bttnPrintModifiers
            // 
            this.bttnPrintModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnPrintModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnPrintModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPrintModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnPrintModifiers.Location = new System.Drawing.Point(2, 68);
            this.bttnPrintModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnPrintModifiers.Name = "bttnPrintModifiers";
            this.bttnPrintModifiers.Size = new System.Drawing.Size(181, 29);
            this.bttnPrintModifiers.TabIndex = 9;
            this.bttnPrintModifiers.Text = "Print Report…";
            this.bttnPrintModifiers.UseVisualStyleBackColor = false;
            this.bttnPrintModifiers.Click += new System.EventHandler(this.bttnPrintModifiers_Click);
            // 
            // bttnDeleteModifiers
            // 
            this.bttnDeleteModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnDeleteModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnDeleteModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnDeleteModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnDeleteModifiers.Location = new System.Drawing.Point(2, 35);
            this.bttnDeleteModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnDeleteModifiers.Name = "bttnDeleteModifiers";
            this.bttnDeleteModifiers.Size = new System.Drawing.Size(181, 29);
            this.bttnDeleteModifiers.TabIndex = 8;
            this.bttnDeleteModifiers.Text = "Delete…";
            this.bttnDeleteModifiers.UseVisualStyleBackColor = false;
            this.bttnDeleteModifiers.Click += new System.EventHandler(this.bttnDeleteModifiers_Click);
            // 
            // bttnSaveModifiers
            // 
            this.bttnSaveModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSaveModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSaveModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSaveModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSaveModifiers.Location = new System.Drawing.Point(2, 2);
            this.bttnSaveModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnSaveModifiers.Name = "bttnSaveModifiers";
            this.bttnSaveModifiers.Size = new System.Drawing.Size(181, 29);
            this.bttnSaveModifiers.TabIndex = 7;
            this.bttnSaveModifiers.Text = "Save";
            this.bttnSaveModifiers.UseVisualStyleBackColor = false;
            this.bttnSaveModifiers.Click += new System.EventHandler(this.bttnSaveModifiers_Click);
            // 
            // bttnExportModifiers
            // 
            this.bttnExportModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnExportModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnExportModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnExportModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnExportModifiers.Location = new System.Drawing.Point(187, 101);
            this.bttnExportModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnExportModifiers.Name = "bttnExportModifiers";
            this.bttnExportModifiers.Size = new System.Drawing.Size(275, 29);
            this.bttnExportModifiers.TabIndex = 14;
            this.bttnExportModifiers.Text = "Export To File…";
            this.bttnExportModifiers.UseVisualStyleBackColor = false;
            this.bttnExportModifiers.Click += new System.EventHandler(this.bttnExportModifiers_Click);
            // 
            // bttnImportModifiers
            // 
            this.bttnImportModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnImportModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnImportModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnImportModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnImportModifiers.Location = new System.Drawing.Point(187, 68);
            this.bttnImportModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnImportModifiers.Name = "bttnImportModifiers";
            this.bttnImportModifiers.Size = new System.Drawing.Size(275, 29);
            this.bttnImportModifiers.TabIndex = 13;
            this.bttnImportModifiers.Text = "Import From File…";
            this.bttnImportModifiers.UseVisualStyleBackColor = false;
            this.bttnImportModifiers.Click += new System.EventHandler(this.bttnImportModifiers_Click);
            // 
            // bttnCopyModifiers
            // 
            this.bttnCopyModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCopyModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnCopyModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCopyModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCopyModifiers.Location = new System.Drawing.Point(187, 35);
            this.bttnCopyModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnCopyModifiers.Name = "bttnCopyModifiers";
            this.bttnCopyModifiers.Size = new System.Drawing.Size(275, 29);
            this.bttnCopyModifiers.TabIndex = 12;
            this.bttnCopyModifiers.Text = "Copy From Another Office…";
            this.bttnCopyModifiers.UseVisualStyleBackColor = false;
            this.bttnCopyModifiers.Click += new System.EventHandler(this.bttnCopyModifiers_Click);
            // 
            // bttnSendModifiers
            // 
            this.bttnSendModifiers.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSendModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSendModifiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSendModifiers.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSendModifiers.Location = new System.Drawing.Point(187, 2);
            this.bttnSendModifiers.Margin = new System.Windows.Forms.Padding(2);
            this.bttnSendModifiers.Name = "bttnSendModifiers";
            this.bttnSendModifiers.Size = new System.Drawing.Size(275, 29);
            this.bttnSendModifiers.TabIndex = 11;
            this.bttnSendModifiers.Text = "Send To Another Office…";
            this.bttnSendModifiers.UseVisualStyleBackColor = false;
            this.bttnSendModifiers.Click += new System.EventHandler(this.bttnSendModifiers_Click);
            // 
            // bttnModifierFromProvided
            // 
            this.bttnModifierFromProvided.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnModifierFromProvided.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnModifierFromProvided.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnModifierFromProvided.ForeColor = System.Drawing.Color.Maroon;
            this.bttnModifierFromProvided.Location = new System.Drawing.Point(187, 134);
            this.bttnModifierFromProvided.Margin = new System.Windows.Forms.Padding(2);
            this.bttnModifierFromProvided.Name = "bttnModifierFromProvided";
            this.bttnModifierFromProvided.Size = new System.Drawing.Size(275, 29);
            this.bttnModifierFromProvided.TabIndex = 15;
            this.bttnModifierFromProvided.Text = "Import From Provided…";
            this.bttnModifierFromProvided.UseVisualStyleBackColor = false;
            this.bttnModifierFromProvided.Click += new System.EventHandler(this.bttnModifierFromProvided_Click);
            // 
            // txtModifierDescription
            // 
            this.pnlModifierMaintenance.SetColumnSpan(this.txtModifierDescription, 3);
            this.txtModifierDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtModifierDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModifierDescription.Location = new System.Drawing.Point(10, 118);
            this.txtModifierDescription.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.txtModifierDescription.MaxLength = MODIFIER_DESC_MAX_LENGTH;
            this.txtModifierDescription.Name = "txtModifierDescription";
            this.txtModifierDescription.Size = new System.Drawing.Size(323, 20);
            this.txtModifierDescription.TabIndex = 4;
            // 
            // lblModifierHeading
            // 
            this.lblModifierHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.pnlModifierMaintenance.SetColumnSpan(this.lblModifierHeading, 2);
            this.lblModifierHeading.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifierHeading.ForeColor = System.Drawing.Color.Maroon;
            this.lblModifierHeading.Location = new System.Drawing.Point(234, 6);
            this.lblModifierHeading.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.lblModifierHeading.Name = "lblModifierHeading";
            this.lblModifierHeading.Size = new System.Drawing.Size(87, 18);
            this.lblModifierHeading.TabIndex = 0;
            this.lblModifierHeading.Text = "Modifiers";
            this.lblModifierHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblModifierDescription
            // 
            this.lblModifierDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblModifierDescription.AutoSize = true;
            this.pnlModifierMaintenance.SetColumnSpan(this.lblModifierDescription, 2);
            this.lblModifierDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifierDescription.ForeColor = System.Drawing.Color.Navy;
            this.lblModifierDescription.Location = new System.Drawing.Point(10, 102);
            this.lblModifierDescription.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblModifierDescription.Name = "lblModifierDescription";
            this.lblModifierDescription.Size = new System.Drawing.Size(123, 13);
            this.lblModifierDescription.TabIndex = 3;
            this.lblModifierDescription.Text = "Modifier Description";
            // 
            // bttnHelpModifier
            // 
            this.bttnHelpModifier.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.bttnHelpModifier.AutoSize = true;
            this.bttnHelpModifier.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpModifier.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.bttnHelpModifier.FlatAppearance.BorderSize = 0;
            this.bttnHelpModifier.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpModifier.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpModifier.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpModifier.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpModifier.Location = new System.Drawing.Point(795, 3);
            this.bttnHelpModifier.MaximumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpModifier.MinimumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpModifier.Name = "bttnHelpModifier";
            this.bttnHelpModifier.Size = new System.Drawing.Size(22, 22);
            this.bttnHelpModifier.TabIndex = 136;
            this.bttnHelpModifier.TabStop = false;
            this.bttnHelpModifier.UseVisualStyleBackColor = true;
            this.bttnHelpModifier.Click += new System.EventHandler(this.bttnHelpModifier_Click);
            // 
            // lblModifersCode
            // 
            this.lblModifersCode.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblModifersCode.AutoSize = true;
            this.lblModifersCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifersCode.ForeColor = System.Drawing.Color.Navy;
            this.lblModifersCode.Location = new System.Drawing.Point(10, 29);
            this.lblModifersCode.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblModifersCode.Name = "lblModifersCode";
            this.lblModifersCode.Size = new System.Drawing.Size(58, 26);
            this.lblModifersCode.TabIndex = 1;
            this.lblModifersCode.Text = "Modifier Code";
            // 
            // txtModifierCode
            // 
            this.txtModifierCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtModifierCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModifierCode.Location = new System.Drawing.Point(10, 58);
            this.txtModifierCode.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.txtModifierCode.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtModifierCode.Name = "txtModifierCode";
            this.txtModifierCode.Size = new System.Drawing.Size(69, 20);
            this.txtModifierCode.TabIndex = 2;
            this.txtModifierCode.Enter += new System.EventHandler(this.ClearData_Click);
            this.txtModifierCode.Leave += new System.EventHandler(this.txtModifierCode_Leave);
            // 
            // lblModifierSearch
            // 
            this.lblModifierSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblModifierSearch.AutoSize = true;
            this.lblModifierSearch.Location = new System.Drawing.Point(289, 195);
            this.lblModifierSearch.Margin = new System.Windows.Forms.Padding(3, 20, 3, 0);
            this.lblModifierSearch.Name = "lblModifierSearch";
            this.lblModifierSearch.Size = new System.Drawing.Size(44, 13);
            this.lblModifierSearch.TabIndex = 22;
            this.lblModifierSearch.Text = "Search:";
            // 
            // Specialty
            // 
            this.Specialty.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Specialty.Controls.Add(this.pnlSpecialtyMaintenance);
            this.Specialty.Location = new System.Drawing.Point(184, 4);
            this.Specialty.Name = "Specialty";
            this.Specialty.Size = new System.Drawing.Size(824, 680);
            this.Specialty.TabIndex = 9;
            this.Specialty.Tag = "Specialty";
            this.Specialty.Text = "Specialties";
            this.Specialty.UseVisualStyleBackColor = true;
            // 
            // pnlSpecialtyMaintenance
            // 
            this.pnlSpecialtyMaintenance.BackColor = System.Drawing.Color.Silver;
            this.pnlSpecialtyMaintenance.ColumnCount = 5;
            this.pnlSpecialtyMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.97F));
            this.pnlSpecialtyMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.71F));
            this.pnlSpecialtyMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.45F));
            this.pnlSpecialtyMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.87F));
            this.pnlSpecialtyMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 267F));
            this.pnlSpecialtyMaintenance.Controls.Add(this.lblSpecialtyHeading, 1, 0);
            this.pnlSpecialtyMaintenance.Controls.Add(this.bttnHelpSpecialty, 4, 0);
            this.pnlSpecialtyMaintenance.Controls.Add(this.lblSpecialtyCode, 0, 1);
            this.pnlSpecialtyMaintenance.Controls.Add(this.txtSpecialtyCode, 0, 2);
            this.pnlSpecialtyMaintenance.Controls.Add(this.lblSpecialtyName, 0, 3);
            this.pnlSpecialtyMaintenance.Controls.Add(this.txtSpecialtyName, 0, 4);
            this.pnlSpecialtyMaintenance.Controls.Add(this.lblSearchSpecialties, 2, 6);
            this.pnlSpecialtyMaintenance.Controls.Add(this.tlpSpecialtyButtons, 3, 1);
            this.pnlSpecialtyMaintenance.Controls.Add(this.pnlSpecialtyPanel, 0, 7);
            this.pnlSpecialtyMaintenance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSpecialtyMaintenance.Location = new System.Drawing.Point(0, 0);
            this.pnlSpecialtyMaintenance.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSpecialtyMaintenance.Name = "pnlSpecialtyMaintenance";
            this.pnlSpecialtyMaintenance.RowCount = 8;
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.pnlSpecialtyMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlSpecialtyMaintenance.Size = new System.Drawing.Size(820, 676);
            this.pnlSpecialtyMaintenance.TabIndex = 0;
            // 
            // txtSpecialtyCode
            // 
            this.txtSpecialtyCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSpecialtyCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSpecialtyCode.Location = new System.Drawing.Point(10, 58);
            this.txtSpecialtyCode.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.txtSpecialtyCode.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtSpecialtyCode.Name = "txtSpecialtyCode";
            this.txtSpecialtyCode.Size = new System.Drawing.Size(69, 20);
            this.txtSpecialtyCode.TabIndex = 2;
            this.txtSpecialtyCode.Enter += new System.EventHandler(this.ClearData_Click);
            this.txtSpecialtyCode.Leave += new System.EventHandler(this.txtSpecialtyCode_Leave);
            // 
            // bttnHelpSpecialty
            // 
            this.bttnHelpSpecialty.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.bttnHelpSpecialty.AutoSize = true;
            this.bttnHelpSpecialty.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpSpecialty.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.bttnHelpSpecialty.FlatAppearance.BorderSize = 0;
            this.bttnHelpSpecialty.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpSpecialty.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpSpecialty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpSpecialty.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpSpecialty.Location = new System.Drawing.Point(795, 3);
            this.bttnHelpSpecialty.MaximumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpSpecialty.MinimumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpSpecialty.Name = "bttnHelpSpecialty";
            this.bttnHelpSpecialty.Size = new System.Drawing.Size(22, 22);
            this.bttnHelpSpecialty.TabIndex = 136;
            this.bttnHelpSpecialty.TabStop = false;
            this.bttnHelpSpecialty.UseVisualStyleBackColor = true;
            this.bttnHelpSpecialty.Click += new System.EventHandler(this.bttnHelpSpecialty_Click);
            // 
            // pnlSpecialtyPanel
            // 
            this.pnlSpecialtyPanel.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlSpecialtyPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlSpecialtyMaintenance.SetColumnSpan(this.pnlSpecialtyPanel, 5);
            this.pnlSpecialtyPanel.Controls.Add(this.grdSpecialties);
            this.pnlSpecialtyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSpecialtyPanel.Location = new System.Drawing.Point(10, 219);
            this.pnlSpecialtyPanel.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
        }
    }
}
