using System;
using System.Windows.Forms;
using System.Drawing;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, Mibemex.UIControls.iLockable
    {
        /// <summary>
        /// Call once only; rerunning appends duplicate row/column styles and event handlers.
        /// </summary>
        private void InitializeComponentPart3()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle68 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle69 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle70 = new System.Windows.Forms.DataGridViewCellStyle();
            tlpRequestingButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tlpRequestingButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tlpRequestingButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tlpRequestingButtons.Controls.Add(this.tlpRequestingSearch, 0, 5);
            tlpRequestingButtons.Controls.Add(this.rbtnRequestingProviderID, 0, 4);
            tlpRequestingButtons.Controls.Add(this.rbtnRequestingProviderFirstName, 2, 4);
            tlpRequestingButtons.Controls.Add(this.rbtnRequestingProviderLastName, 1, 4);
            tlpRequestingButtons.Controls.Add(this.bttnCloseRequestingProvider, 0, 3);
            tlpRequestingButtons.Controls.Add(this.bttnExportRequestingProvider, 1, 3);
            tlpRequestingButtons.Controls.Add(this.bttnPrintRequestingProvider, 0, 2);
            tlpRequestingButtons.Controls.Add(this.bttnImportRequestingProvider, 1, 2);
            tlpRequestingButtons.Controls.Add(this.bttnDeleteRequestingProvider, 0, 1);
            tlpRequestingButtons.Controls.Add(this.bttnCopyRequestingProvider, 1, 1);
            tlpRequestingButtons.Controls.Add(this.bttnSendRequestingProvider, 1, 0);
            tlpRequestingButtons.Controls.Add(this.bttnSaveRequestingProvider, 0, 0);
            tlpRequestingButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpRequestingButtons.Location = new System.Drawing.Point(346, 25);
            tlpRequestingButtons.Margin = new Padding(10, 0, 10, 0);
            tlpRequestingButtons.Name = "tlpRequestingButtons";
            tlpRequestingButtons.RowCount = 6;
            pnlRequestingProviderMaintenance.SetRowSpan(tlpRequestingButtons, 6);
            tlpRequestingButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.27749F));
            tlpRequestingButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.27749F));
            tlpRequestingButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.5F));
            tlpRequestingButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.5F));
            tlpRequestingButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 14F));
            tlpRequestingButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 16F));
            tlpRequestingButtons.Size = new System.Drawing.Size(464, 191);
            tlpRequestingButtons.TabIndex = 2;
            // 
            // tlpRequestingSearch
            // 
            tlpRequestingSearch.ColumnCount = 2;
            tlpRequestingButtons.SetColumnSpan(tlpRequestingSearch, 3);
            tlpRequestingSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpRequestingSearch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            tlpRequestingSearch.Controls.Add(this.bttnClearRequestingSearch, 1, 0);
            tlpRequestingSearch.Controls.Add(this.txtSearchRequestingProvider, 0, 0);
            tlpRequestingSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpRequestingSearch.Location = new System.Drawing.Point(0, 158);
            tlpRequestingSearch.Margin = new Padding(0);
            tlpRequestingSearch.Name = "tlpRequestingSearch";
            tlpRequestingSearch.RowCount = 1;
            tlpRequestingSearch.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tlpRequestingSearch.Size = new System.Drawing.Size(464, 33);
            tlpRequestingSearch.TabIndex = 28;
            bttnClearRequestingSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnClearRequestingSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnClearRequestingSearch.ForeColor = System.Drawing.Color.Maroon;
            bttnClearRequestingSearch.Location = new System.Drawing.Point(437, 6);
            bttnClearRequestingSearch.Margin = new Padding(3, 6, 3, 4);
            bttnClearRequestingSearch.Name = "bttnClearRequestingSearch";
            bttnClearRequestingSearch.Size = new System.Drawing.Size(24, 23);
            bttnClearRequestingSearch.TabIndex = 24;
            bttnClearRequestingSearch.Text = "X";
            bttnClearRequestingSearch.UseVisualStyleBackColor = true;
            bttnClearRequestingSearch.Click += new System.EventHandler(this.bttnClearRequestingSearch_Click);

            txtSearchRequestingProvider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            txtSearchRequestingProvider.Location = new System.Drawing.Point(3, 8);
            txtSearchRequestingProvider.Margin = new Padding(3, 2, 3, 5);
            txtSearchRequestingProvider.Name = "txtSearchRequestingProvider";
            txtSearchRequestingProvider.Size = new System.Drawing.Size(428, 20);
            txtSearchRequestingProvider.TabIndex = 23;
            txtSearchRequestingProvider.TextChanged += new System.EventHandler(this.txtSearchRequestingProvider_TextChanged);
            // 
            // rbtnRequestingProviderID
            // 
            rbtnRequestingProviderID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            rbtnRequestingProviderID.AutoSize = true;
            rbtnRequestingProviderID.Checked = true;
            rbtnRequestingProviderID.Location = new System.Drawing.Point(25, 138);
            rbtnRequestingProviderID.Margin = new Padding(25, 3, 3, 3);
            rbtnRequestingProviderID.Name = "rbtnRequestingProviderID";
            rbtnRequestingProviderID.Size = new System.Drawing.Size(78, 17);
            rbtnRequestingProviderID.TabIndex = 19;
            rbtnRequestingProviderID.TabStop = true;
            rbtnRequestingProviderID.Text = "Provider ID";
            rbtnRequestingProviderID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            rbtnRequestingProviderID.UseVisualStyleBackColor = true;
            rbtnRequestingProviderID.CheckedChanged += new System.EventHandler(this.rbtnRequestingProviderSearch_CheckedChanged);
            // 
            // rbtnRequestingProviderFirstName
            // 
            rbtnRequestingProviderFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            rbtnRequestingProviderFirstName.AutoSize = true;
            rbtnRequestingProviderFirstName.Location = new System.Drawing.Point(327, 138);
            rbtnRequestingProviderFirstName.Name = "rbtnRequestingProviderFirstName";
            rbtnRequestingProviderFirstName.Size = new System.Drawing.Size(75, 17);
            rbtnRequestingProviderFirstName.TabIndex = 21;
            rbtnRequestingProviderFirstName.Text = "First Name";
            rbtnRequestingProviderFirstName.UseVisualStyleBackColor = true;
            rbtnRequestingProviderFirstName.CheckedChanged += new System.EventHandler(this.rbtnRequestingProviderSearch_CheckedChanged);
            // 
            // rbtnRequestingProviderLastName
            // 
            rbtnRequestingProviderLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            rbtnRequestingProviderLastName.AutoSize = true;
            rbtnRequestingProviderLastName.Location = new System.Drawing.Point(188, 138);
            rbtnRequestingProviderLastName.Name = "rbtnRequestingProviderLastName";
            rbtnRequestingProviderLastName.Size = new System.Drawing.Size(76, 17);
            rbtnRequestingProviderLastName.TabIndex = 20;
            rbtnRequestingProviderLastName.Text = "Last Name";
            rbtnRequestingProviderLastName.UseVisualStyleBackColor = true;
            rbtnRequestingProviderLastName.CheckedChanged += new System.EventHandler(this.rbtnRequestingProviderSearch_CheckedChanged);
            bttnCloseRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnCloseRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnCloseRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnCloseRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnCloseRequestingProvider.Location = new System.Drawing.Point(2, 101);
            bttnCloseRequestingProvider.Margin = new Padding(2);
            bttnCloseRequestingProvider.Name = "bttnCloseRequestingProvider";
            bttnCloseRequestingProvider.Size = new System.Drawing.Size(181, 29);
            bttnCloseRequestingProvider.TabIndex = 14;
            bttnCloseRequestingProvider.Text = "Close";
            bttnCloseRequestingProvider.UseVisualStyleBackColor = false;
            bttnCloseRequestingProvider.Click += new System.EventHandler(this.bttnCloseRequestingProvider_Click);
            bttnExportRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpRequestingButtons.SetColumnSpan(bttnExportRequestingProvider, 2);
            bttnExportRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnExportRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnExportRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnExportRequestingProvider.Location = new System.Drawing.Point(187, 101);
            bttnExportRequestingProvider.Margin = new Padding(2);
            bttnExportRequestingProvider.Name = "bttnExportRequestingProvider";
            bttnExportRequestingProvider.Size = new System.Drawing.Size(275, 29);
            bttnExportRequestingProvider.TabIndex = 18;
            bttnExportRequestingProvider.Text = "Export To File…";
            bttnExportRequestingProvider.UseVisualStyleBackColor = false;
            bttnExportRequestingProvider.Click += new System.EventHandler(this.bttnExportRequestingProvider_Click);
            bttnPrintRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnPrintRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnPrintRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnPrintRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnPrintRequestingProvider.Location = new System.Drawing.Point(2, 68);
            bttnPrintRequestingProvider.Margin = new Padding(2);
            bttnPrintRequestingProvider.Name = "bttnPrintRequestingProvider";
            bttnPrintRequestingProvider.Size = new System.Drawing.Size(181, 29);
            bttnPrintRequestingProvider.TabIndex = 13;
            bttnPrintRequestingProvider.Text = "Print Report…";
            bttnPrintRequestingProvider.UseVisualStyleBackColor = false;
            bttnPrintRequestingProvider.Click += new System.EventHandler(this.bttnPrintRequestingProvider_Click);
            bttnImportRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpRequestingButtons.SetColumnSpan(bttnImportRequestingProvider, 2);
            bttnImportRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnImportRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnImportRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnImportRequestingProvider.Location = new System.Drawing.Point(187, 68);
            bttnImportRequestingProvider.Margin = new Padding(2);
            bttnImportRequestingProvider.Name = "bttnImportRequestingProvider";
            bttnImportRequestingProvider.Size = new System.Drawing.Size(275, 29);
            bttnImportRequestingProvider.TabIndex = 17;
            bttnImportRequestingProvider.Text = "Import From File…";
            bttnImportRequestingProvider.UseVisualStyleBackColor = false;
            bttnImportRequestingProvider.Click += new System.EventHandler(this.bttnImportRequestingProvider_Click);
            bttnDeleteRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnDeleteRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnDeleteRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnDeleteRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnDeleteRequestingProvider.Location = new System.Drawing.Point(2, 35);
            bttnDeleteRequestingProvider.Margin = new Padding(2);
            bttnDeleteRequestingProvider.Name = "bttnDeleteRequestingProvider";
            bttnDeleteRequestingProvider.Size = new System.Drawing.Size(181, 29);
            bttnDeleteRequestingProvider.TabIndex = 12;
            bttnDeleteRequestingProvider.Text = "Delete…";
            bttnDeleteRequestingProvider.UseVisualStyleBackColor = false;
            bttnDeleteRequestingProvider.Click += new System.EventHandler(this.bttnDeleteRequestingProvider_Click);
            bttnCopyRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpRequestingButtons.SetColumnSpan(bttnCopyRequestingProvider, 2);
            bttnCopyRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnCopyRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnCopyRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnCopyRequestingProvider.Location = new System.Drawing.Point(187, 35);
            bttnCopyRequestingProvider.Margin = new Padding(2);
            bttnCopyRequestingProvider.Name = "bttnCopyRequestingProvider";
            bttnCopyRequestingProvider.Size = new System.Drawing.Size(275, 29);
            bttnCopyRequestingProvider.TabIndex = 16;
            bttnCopyRequestingProvider.Text = "Copy From Another Office…";
            bttnCopyRequestingProvider.UseVisualStyleBackColor = false;
            bttnCopyRequestingProvider.Click += new System.EventHandler(this.bttnCopyRequestingProvider_Click);
            bttnSendRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpRequestingButtons.SetColumnSpan(bttnSendRequestingProvider, 2);
            bttnSendRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnSendRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnSendRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnSendRequestingProvider.Location = new System.Drawing.Point(187, 2);
            bttnSendRequestingProvider.Margin = new Padding(2);
            bttnSendRequestingProvider.Name = "bttnSendRequestingProvider";
            bttnSendRequestingProvider.Size = new System.Drawing.Size(275, 29);
            bttnSendRequestingProvider.TabIndex = 15;
            bttnSendRequestingProvider.Text = "Send To Another Office…";
            bttnSendRequestingProvider.UseVisualStyleBackColor = false;
            bttnSendRequestingProvider.Click += new System.EventHandler(this.bttnSendRequestingProvider_Click);
            bttnSaveRequestingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnSaveRequestingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnSaveRequestingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bttnSaveRequestingProvider.ForeColor = System.Drawing.Color.Maroon;
            bttnSaveRequestingProvider.Location = new System.Drawing.Point(2, 2);
            bttnSaveRequestingProvider.Margin = new Padding(2);
            bttnSaveRequestingProvider.Name = "bttnSaveRequestingProvider";
            bttnSaveRequestingProvider.Size = new System.Drawing.Size(181, 29);
            bttnSaveRequestingProvider.TabIndex = 11;
            bttnSaveRequestingProvider.Text = "Save";
            bttnSaveRequestingProvider.UseVisualStyleBackColor = false;
            bttnSaveRequestingProvider.Click += new System.EventHandler(this.bttnSaveRequestingProvider_Click);
            lblRequestingProviderID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblRequestingProviderID.AutoSize = true;
            lblRequestingProviderID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRequestingProviderID.ForeColor = System.Drawing.Color.Navy;
            lblRequestingProviderID.Location = new System.Drawing.Point(10, 25);
            lblRequestingProviderID.Margin = new Padding(10, 0, 3, 0);
            lblRequestingProviderID.Name = "lblRequestingProviderID";
            lblRequestingProviderID.Size = new System.Drawing.Size(58, 26);
            lblRequestingProviderID.TabIndex = 1;
            lblRequestingProviderID.Text = "Provider ID";
            lblRequestingProviderFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblRequestingProviderFirstName.AutoSize = true;
            lblRequestingProviderFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRequestingProviderFirstName.ForeColor = System.Drawing.Color.Navy;
            lblRequestingProviderFirstName.Location = new System.Drawing.Point(199, 38);
            lblRequestingProviderFirstName.Name = "lblRequestingProviderFirstName";
            lblRequestingProviderFirstName.Size = new System.Drawing.Size(67, 13);
            lblRequestingProviderFirstName.TabIndex = 5;
            lblRequestingProviderFirstName.Text = "First Name";
            lblRequestingProviderLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblRequestingProviderLastName.AutoSize = true;
            lblRequestingProviderLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRequestingProviderLastName.ForeColor = System.Drawing.Color.Navy;
            lblRequestingProviderLastName.Location = new System.Drawing.Point(85, 38);
            lblRequestingProviderLastName.Name = "lblRequestingProviderLastName";
            lblRequestingProviderLastName.Size = new System.Drawing.Size(67, 13);
            lblRequestingProviderLastName.TabIndex = 3;
            lblRequestingProviderLastName.Text = "Last Name";
            txtRequestingProviderLastName.Dock = System.Windows.Forms.DockStyle.Fill;
            txtRequestingProviderLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtRequestingProviderLastName.Location = new System.Drawing.Point(85, 54);
            txtRequestingProviderLastName.MaxLength = MAX_FS_MOD_LENGTH;
            txtRequestingProviderLastName.Name = "txtRequestingProviderLastName";
            txtRequestingProviderLastName.Size = new System.Drawing.Size(108, 20);
            txtRequestingProviderLastName.TabIndex = 4;
            bttnHelpRequestingProvider.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            bttnHelpRequestingProvider.AutoSize = true;
            bttnHelpRequestingProvider.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            bttnHelpRequestingProvider.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            bttnHelpRequestingProvider.FlatAppearance.BorderSize = 0;
            bttnHelpRequestingProvider.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            bttnHelpRequestingProvider.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            bttnHelpRequestingProvider.FlatStyle = FlatStyle.Flat;
            bttnHelpRequestingProvider.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            bttnHelpRequestingProvider.Location = new System.Drawing.Point(795, 3);
            bttnHelpRequestingProvider.MaximumSize = new System.Drawing.Size(22, 22);
            bttnHelpRequestingProvider.MinimumSize = new System.Drawing.Size(22, 22);
            bttnHelpRequestingProvider.Name = "bttnHelpRequestingProvider";
            bttnHelpRequestingProvider.Size = new System.Drawing.Size(22, 22);
            bttnHelpRequestingProvider.TabIndex = 136;
            bttnHelpRequestingProvider.TabStop = false;
            bttnHelpRequestingProvider.UseVisualStyleBackColor = true;
            bttnHelpRequestingProvider.Click += new EventHandler(bttnHelpRequestingProvider_Click);
            lblRequestingProviderSearch.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            lblRequestingProviderSearch.AutoSize = true;
            lblRequestingProviderSearch.Location = new System.Drawing.Point(292, 198);
            lblRequestingProviderSearch.Margin = new Padding(3, 2, 0, 5);
            lblRequestingProviderSearch.Name = "lblRequestingProviderSearch";
            lblRequestingProviderSearch.Size = new System.Drawing.Size(44, 13);
            lblRequestingProviderSearch.TabIndex = 22;
            lblRequestingProviderSearch.Text = "Search:";
            txtRequestingProviderFirstName.Dock = System.Windows.Forms.DockStyle.Fill;
            txtRequestingProviderFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtRequestingProviderFirstName.Location = new System.Drawing.Point(199, 54);
            txtRequestingProviderFirstName.MaxLength = MAX_FS_MOD_LENGTH;
            txtRequestingProviderFirstName.Name = "txtRequestingProviderFirstName";
            txtRequestingProviderFirstName.Size = new System.Drawing.Size(134, 20);
            txtRequestingProviderFirstName.TabIndex = 6;
            txtRequestingProviderID.Dock = System.Windows.Forms.DockStyle.Fill;
            txtRequestingProviderID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtRequestingProviderID.Location = new System.Drawing.Point(10, 54);
            txtRequestingProviderID.Margin = new Padding(10, 3, 3, 3);
            txtRequestingProviderID.MaxLength = MAX_FS_MOD_LENGTH;
            txtRequestingProviderID.Name = "txtRequestingProviderID";
            txtRequestingProviderID.Size = new System.Drawing.Size(69, 20);
            txtRequestingProviderID.TabIndex = 2;
            txtRequestingProviderID.Enter += new System.EventHandler(this.ClearData_Click);
            txtRequestingProviderID.Leave += new System.EventHandler(this.txtRequestingProviderID_Leave);
            pnlRequestingProviderMaintenance.SetColumnSpan(cboRequestingProviderSpecialty, 2);
            cboRequestingProviderSpecialty.Dock = System.Windows.Forms.DockStyle.Fill;
            cboRequestingProviderSpecialty.DrawMode = DrawMode.OwnerDrawVariable;
            cboRequestingProviderSpecialty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboRequestingProviderSpecialty.FormattingEnabled = true;
            cboRequestingProviderSpecialty.Location = new System.Drawing.Point(10, 118);
            cboRequestingProviderSpecialty.Margin = new Padding(10, 3, 3, 3);
            cboRequestingProviderSpecialty.Name = "cboRequestingProviderSpecialty";
            cboRequestingProviderSpecialty.Size = new System.Drawing.Size(183, 21);
            cboRequestingProviderSpecialty.TabIndex = 8;
            cboRequestingProviderSpecialty.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboRequestingProviderSpecialty_DrawItem);
            cboRequestingProviderSpecialty.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            cboRequestingProviderSpecialty.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboDropDownStyleCombo_KeyPress);
            lblRequestingProviderSpecialty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblRequestingProviderSpecialty.AutoSize = true;
            pnlRequestingProviderMaintenance.SetColumnSpan(lblRequestingProviderSpecialty, 3);
            lblRequestingProviderSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRequestingProviderSpecialty.ForeColor = System.Drawing.Color.Navy;
            lblRequestingProviderSpecialty.Location = new System.Drawing.Point(10, 102);
            lblRequestingProviderSpecialty.Margin = new Padding(10, 0, 3, 0);
            lblRequestingProviderSpecialty.Name = "lblRequestingProviderSpecialty";
            lblRequestingProviderSpecialty.Size = new System.Drawing.Size(143, 13);
            lblRequestingProviderSpecialty.TabIndex = 7;
            lblRequestingProviderSpecialty.Text = "Specialty/Sub-Specialty";
            cbxRequestingProviderPhysicianAssistant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            cbxRequestingProviderPhysicianAssistant.AutoSize = true;
            cbxRequestingProviderPhysicianAssistant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxRequestingProviderPhysicianAssistant.ForeColor = System.Drawing.Color.Navy;
            cbxRequestingProviderPhysicianAssistant.Location = new System.Drawing.Point(199, 151);
            cbxRequestingProviderPhysicianAssistant.Name = "cbxRequestingProviderPhysicianAssistant";
            cbxRequestingProviderPhysicianAssistant.Size = new System.Drawing.Size(134, 17);
            cbxRequestingProviderPhysicianAssistant.TabIndex = 10;
            cbxRequestingProviderPhysicianAssistant.Text = "Physician Assistant";
            cbxRequestingProviderPhysicianAssistant.UseVisualStyleBackColor = true;
            cbxRequestingProviderPhysicianAssistant.Visible = false;
            cbxRequestingProviderArchive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            cbxRequestingProviderArchive.AutoSize = true;
            cbxRequestingProviderArchive.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxRequestingProviderArchive.ForeColor = System.Drawing.Color.Navy;
            cbxRequestingProviderArchive.Location = new System.Drawing.Point(199, 121);
            cbxRequestingProviderArchive.Name = "cbxRequestingProviderArchive";
            cbxRequestingProviderArchive.Size = new System.Drawing.Size(134, 17);
            cbxRequestingProviderArchive.TabIndex = 9;
            cbxRequestingProviderArchive.Text = "Archive Provider";
            cbxRequestingProviderArchive.UseVisualStyleBackColor = true;

            //
            // Resident (tab page)
            //
            this.Resident.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Resident.Controls.Add(this.pnlResidentMaintenance);
            this.Resident.Location = new System.Drawing.Point(184, 4);
            this.Resident.Name = "Resident";
            this.Resident.Size = new System.Drawing.Size(824, 680);
            this.Resident.TabIndex = 4;
            this.Resident.Tag = "Resident";
            this.Resident.Text = "Residents";
            this.Resident.UseVisualStyleBackColor = true;
            //
            // pnlResidentMaintenance
            //
            this.pnlResidentMaintenance.BackColor = System.Drawing.Color.Silver;
            this.pnlResidentMaintenance.ColumnCount = 5;
            this.pnlResidentMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.97F));
            this.pnlResidentMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.71F));
            this.pnlResidentMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.45F));
            this.pnlResidentMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.87F));
            this.pnlResidentMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 267F));
            this.pnlResidentMaintenance.Controls.Add(this.tlpResidentButtons, 3, 1);
            this.pnlResidentMaintenance.Controls.Add(this.cbxArchiveResident, 2, 3);
            this.pnlResidentMaintenance.Controls.Add(this.cbxNursePractitioner, 0, 4);
            this.pnlResidentMaintenance.Controls.Add(this.bttnHelpResident, 4, 0);
            this.pnlResidentMaintenance.Controls.Add(this.cbxPhysicianAssistant, 0, 3);
            this.pnlResidentMaintenance.Controls.Add(this.lblResidentHeading, 1, 0);
            this.pnlResidentMaintenance.Controls.Add(this.txtResidentID, 0, 2);
            this.pnlResidentMaintenance.Controls.Add(this.lblResidentID, 0, 1);
            this.pnlResidentMaintenance.Controls.Add(this.panel4, 0, 6);
            this.pnlResidentMaintenance.Controls.Add(this.txtResidentFirstName, 2, 2);
            this.pnlResidentMaintenance.Controls.Add(this.txtResidentLastName, 1, 2);
            this.pnlResidentMaintenance.Controls.Add(this.lblResidentFirstName, 2, 1);
            this.pnlResidentMaintenance.Controls.Add(this.lblResidentLastName, 1, 1);
            this.pnlResidentMaintenance.Controls.Add(this.lblSearchResident, 2, 5);
            this.pnlResidentMaintenance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlResidentMaintenance.Location = new System.Drawing.Point(0, 0);
            this.pnlResidentMaintenance.Margin = new Padding(0);
            this.pnlResidentMaintenance.Name = "pnlResidentMaintenance";
            this.pnlResidentMaintenance.RowCount = 7;
            this.pnlResidentMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlResidentMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlResidentMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.pnlResidentMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.pnlResidentMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.pnlResidentMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            this.pnlResidentMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlResidentMaintenance.Size = new System.Drawing.Size(820, 676);
            this.pnlResidentMaintenance.TabIndex = 0;
            //
            // tlpResidentButtons
            //
            this.tlpResidentButtons.ColumnCount = 3;
            this.pnlResidentMaintenance.SetColumnSpan(this.tlpResidentButtons, 2);
            this.tlpResidentButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpResidentButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpResidentButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpResidentButtons.Controls.Add(this.tlpSearchResident, 0, 5);
            this.tlpResidentButtons.Controls.Add(this.rbtnResidentID, 0, 4);
            this.tlpResidentButtons.Controls.Add(this.rbtnResidentFirstName, 2, 4);
            this.tlpResidentButtons.Controls.Add(this.rbtnResidentLastName, 1, 4);
            this.tlpResidentButtons.Controls.Add(this.bttnCloseResident, 0, 3);
            this.tlpResidentButtons.Controls.Add(this.bttnSendResident, 1, 0);
            this.tlpResidentButtons.Controls.Add(this.bttnSaveResident, 0, 0);
            this.tlpResidentButtons.Controls.Add(this.bttnPrintResident, 0, 2);
            this.tlpResidentButtons.Controls.Add(this.bttnCopyResident, 1, 1);
            this.tlpResidentButtons.Controls.Add(this.bttnDeleteResident, 0, 1);
            this.tlpResidentButtons.Controls.Add(this.bttnExportResident, 1, 3);
            this.tlpResidentButtons.Controls.Add(this.bttnImportResident, 1, 2);
            this.tlpResidentButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpResidentButtons.Location = new System.Drawing.Point(346, 25);
            this.tlpResidentButtons.Margin = new Padding(10, 0, 10, 0);
            this.tlpResidentButtons.Name = "tlpResidentButtons";
            this.tlpResidentButtons.RowCount = 6;
            pnlResidentMaintenance.SetRowSpan(tlpResidentButtons, 5);
            this.tlpResidentButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.27749F));
            this.tlpResidentButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.27749F));
            this.tlpResidentButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.tlpResidentButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.tlpResidentButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.tlpResidentButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16F));
            this.tlpResidentButtons.Size = new System.Drawing.Size(464, 191);
            this.tlpResidentButtons.TabIndex = 2;
            //
            // tlpSearchResident
            //
            this.tlpSearchResident.ColumnCount = 2;
            this.tlpResidentButtons.SetColumnSpan(this.tlpSearchResident, 3);
            this.tlpSearchResident.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearchResident.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpSearchResident.Controls.Add(this.bttnClearResidentSearch, 1, 0);
            this.tlpSearchResident.Controls.Add(this.txtSearchResident, 0, 0);
            this.tlpSearchResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSearchResident.Location = new System.Drawing.Point(0, 158);
            this.tlpSearchResident.Margin = new Padding(0);
            this.tlpSearchResident.Name = "tlpSearchResident";
            this.tlpSearchResident.RowCount = 1;
            this.tlpSearchResident.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSearchResident.Size = new System.Drawing.Size(464, 33);
            this.tlpSearchResident.TabIndex = 28;
            // 
            // bttnClearResidentSearch
            // 
            this.bttnClearResidentSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearResidentSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearResidentSearch.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearResidentSearch.Location = new System.Drawing.Point(437, 6);
            this.bttnClearResidentSearch.Margin = new Padding(3, 6, 3, 4);
            this.bttnClearResidentSearch.Name = "bttnClearResidentSearch";
            this.bttnClearResidentSearch.Size = new System.Drawing.Size(24, 23);
            this.bttnClearResidentSearch.TabIndex = 23;
            this.bttnClearResidentSearch.Text = "X";
            this.bttnClearResidentSearch.UseVisualStyleBackColor = true;
            this.bttnClearResidentSearch.Click += new System.EventHandler(this.bttnClearResidentSearch_Click);
            // 
            // txtSearchResident
            // 
            this.txtSearchResident.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearchResident.Location = new System.Drawing.Point(3, 8);
            this.txtSearchResident.Margin = new Padding(3, 2, 3, 5);
            this.txtSearchResident.Name = "txtSearchResident";
            this.txtSearchResident.Size = new System.Drawing.Size(428, 20);
            this.txtSearchResident.TabIndex = 22;
            this.txtSearchResident.TextChanged += new System.EventHandler(this.txtSearchResident_TextChanged);
            // 
            // rbtnResidentID
            // 
            this.rbtnResidentID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbtnResidentID.AutoSize = true;
            this.rbtnResidentID.Checked = true;
            this.rbtnResidentID.Location = new System.Drawing.Point(25, 138);
            this.rbtnResidentID.Margin = new Padding(25, 3, 3, 3);
            this.rbtnResidentID.Name = "rbtnResidentID";
            this.rbtnResidentID.Size = new System.Drawing.Size(81, 17);
            this.rbtnResidentID.TabIndex = 18;
            this.rbtnResidentID.TabStop = true;
            this.rbtnResidentID.Text = "Resident ID";
            this.rbtnResidentID.UseVisualStyleBackColor = true;
            this.rbtnResidentID.Click += new System.EventHandler(this.rbtnResidentLastName_Click);
            // 
            // rbtnResidentFirstName
            // 
            this.rbtnResidentFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbtnResidentFirstName.AutoSize = true;
            this.rbtnResidentFirstName.Location = new System.Drawing.Point(327, 138);
            this.rbtnResidentFirstName.Name = "rbtnResidentFirstName";
            this.rbtnResidentFirstName.Size = new System.Drawing.Size(75, 17);
            this.rbtnResidentFirstName.TabIndex = 20;
            this.rbtnResidentFirstName.Text = "First Name";
            this.rbtnResidentFirstName.UseVisualStyleBackColor = true;
            this.rbtnResidentFirstName.Click += new System.EventHandler(this.rbtnResidentLastName_Click);
            // 
            // rbtnResidentLastName
            // 
            this.rbtnResidentLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbtnResidentLastName.AutoSize = true;
            this.rbtnResidentLastName.Location = new System.Drawing.Point(188, 138);
            this.rbtnResidentLastName.Name = "rbtnResidentLastName";
            this.rbtnResidentLastName.Size = new System.Drawing.Size(76, 17);
            this.rbtnResidentLastName.TabIndex = 19;
            this.rbtnResidentLastName.Text = "Last Name";
            this.rbtnResidentLastName.UseVisualStyleBackColor = true;
            this.rbtnResidentLastName.Click += new System.EventHandler(this.rbtnResidentLastName_Click);

            //
            // bttnCloseResident
            //
            this.bttnCloseResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCloseResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnCloseResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCloseResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCloseResident.Location = new System.Drawing.Point(2, 101);
            this.bttnCloseResident.Margin = new Padding(2);
            this.bttnCloseResident.Name = "bttnCloseResident";
            this.bttnCloseResident.Size = new System.Drawing.Size(181, 29);
            this.bttnCloseResident.TabIndex = 13;
            this.bttnCloseResident.Text = "Close";
            this.bttnCloseResident.UseVisualStyleBackColor = false;
            this.bttnCloseResident.Click += new System.EventHandler(this.bttnCloseResident_Click);
            //
            // bttnSendResident
            //
            this.bttnSendResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpResidentButtons.SetColumnSpan(this.bttnSendResident, 2);
            this.bttnSendResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSendResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSendResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSendResident.Location = new System.Drawing.Point(187, 2);
            this.bttnSendResident.Margin = new Padding(2);
            this.bttnSendResident.Name = "bttnSendResident";
            this.bttnSendResident.Size = new System.Drawing.Size(275, 29);
            this.bttnSendResident.TabIndex = 14;
            this.bttnSendResident.Text = "Send To Another Office…";
            this.bttnSendResident.UseVisualStyleBackColor = false;
            this.bttnSendResident.Click += new System.EventHandler(this.bttnSendResident_Click);
            //
            // bttnSaveResident
            //
            this.bttnSaveResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSaveResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSaveResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSaveResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSaveResident.Location = new System.Drawing.Point(2, 2);
            this.bttnSaveResident.Margin = new Padding(2);
            this.bttnSaveResident.Name = "bttnSaveResident";
            this.bttnSaveResident.Size = new System.Drawing.Size(181, 29);
            this.bttnSaveResident.TabIndex = 10;
            this.bttnSaveResident.Text = "Save";
            this.bttnSaveResident.UseVisualStyleBackColor = false;
            this.bttnSaveResident.Click += new System.EventHandler(this.bttnSaveResident_Click);
            //
            // bttnPrintResident
            //
            this.bttnPrintResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnPrintResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnPrintResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPrintResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnPrintResident.Location = new System.Drawing.Point(2, 68);
            this.bttnPrintResident.Margin = new Padding(2);
            this.bttnPrintResident.Name = "bttnPrintResident";
            this.bttnPrintResident.Size = new System.Drawing.Size(181, 29);
            this.bttnPrintResident.TabIndex = 12;
            this.bttnPrintResident.Text = "Print Report…";
            this.bttnPrintResident.UseVisualStyleBackColor = false;
            this.bttnPrintResident.Click += new System.EventHandler(this.bttnPrintResident_Click);
            //
            // bttnCopyResident
            //
            this.bttnCopyResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpResidentButtons.SetColumnSpan(this.bttnCopyResident, 2);
            this.bttnCopyResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnCopyResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCopyResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCopyResident.Location = new System.Drawing.Point(187, 35);
            this.bttnCopyResident.Margin = new Padding(2);
            this.bttnCopyResident.Name = "bttnCopyResident";
            this.bttnCopyResident.Size = new System.Drawing.Size(275, 29);
            this.bttnCopyResident.TabIndex = 15;
            this.bttnCopyResident.Text = "Copy From Another Office…";
            this.bttnCopyResident.UseVisualStyleBackColor = false;
            this.bttnCopyResident.Click += new System.EventHandler(this.bttnCopyResident_Click);
            //
            // bttnDeleteResident
            //
            this.bttnDeleteResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnDeleteResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnDeleteResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnDeleteResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnDeleteResident.Location = new System.Drawing.Point(2, 35);
            this.bttnDeleteResident.Margin = new Padding(2);
            this.bttnDeleteResident.Name = "bttnDeleteResident";
            this.bttnDeleteResident.Size = new System.Drawing.Size(181, 29);
            this.bttnDeleteResident.TabIndex = 11;
            this.bttnDeleteResident.Text = "Delete…";
            this.bttnDeleteResident.UseVisualStyleBackColor = false;
            this.bttnDeleteResident.Click += new System.EventHandler(this.bttnDeleteResident_Click);
            //
            // bttnExportResident
            //
            this.bttnExportResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpResidentButtons.SetColumnSpan(this.bttnExportResident, 2);
            this.bttnExportResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnExportResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnExportResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnExportResident.Location = new System.Drawing.Point(187, 101);
            this.bttnExportResident.Margin = new Padding(2);
            this.bttnExportResident.Name = "bttnExportResident";
            this.bttnExportResident.Size = new System.Drawing.Size(275, 29);
            this.bttnExportResident.TabIndex = 17;
            this.bttnExportResident.Text = "Export To File…";
            this.bttnExportResident.UseVisualStyleBackColor = false;
            this.bttnExportResident.Click += new System.EventHandler(this.bttnExportResident_Click);
            //
            // bttnImportResident
            //
            this.bttnImportResident.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpResidentButtons.SetColumnSpan(this.bttnImportResident, 2);
            this.bttnImportResident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnImportResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnImportResident.ForeColor = System.Drawing.Color.Maroon;
            this.bttnImportResident.Location = new System.Drawing.Point(187, 68);
            this.bttnImportResident.Margin = new Padding(2);
            this.bttnImportResident.Name = "bttnImportResident";
            this.bttnImportResident.Size = new System.Drawing.Size(275, 29);
            this.bttnImportResident.TabIndex = 16;
            this.bttnImportResident.Text = "Import From File…";
            this.bttnImportResident.UseVisualStyleBackColor = false;
            this.bttnImportResident.Click += new System.EventHandler(this.bttnImportResident_Click);
            //
            // cbxArchiveResident
            //
            this.cbxArchiveResident.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.cbxArchiveResident.AutoSize = true;
            this.cbxArchiveResident.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxArchiveResident.ForeColor = System.Drawing.Color.Navy;
            this.cbxArchiveResident.Location = new System.Drawing.Point(210, 99);
            this.cbxArchiveResident.Name = "cbxArchiveResident";
            this.cbxArchiveResident.Size = new System.Drawing.Size(123, 17);
            this.cbxArchiveResident.TabIndex = 9;
            this.cbxArchiveResident.Text = "Archive Resident";
            this.cbxArchiveResident.UseVisualStyleBackColor = true;
            //
            // cbxNursePractitioner
            //
            this.cbxNursePractitioner.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.cbxNursePractitioner.AutoSize = true;
            this.pnlResidentMaintenance.SetColumnSpan(this.cbxNursePractitioner, 2);
            this.cbxNursePractitioner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxNursePractitioner.ForeColor = System.Drawing.Color.Navy;
            this.cbxNursePractitioner.Location = new System.Drawing.Point(10, 134);
            this.cbxNursePractitioner.Margin = new Padding(10, 3, 3, 3);
            this.cbxNursePractitioner.Name = "cbxNursePractitioner";
            this.cbxNursePractitioner.Size = new System.Drawing.Size(128, 17);
            this.cbxNursePractitioner.TabIndex = 8;
            this.cbxNursePractitioner.Text = "Nurse Practitioner";
            this.cbxNursePractitioner.UseVisualStyleBackColor = true;
            this.cbxNursePractitioner.Visible = false;
            //
            // bttnHelpResident
            //
            this.bttnHelpResident.Anchor = ((System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.bttnHelpResident.AutoSize = true;
            this.bttnHelpResident.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpResident.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.bttnHelpResident.FlatAppearance.BorderSize = 0;
            this.bttnHelpResident.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpResident.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpResident.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpResident.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpResident.Location = new System.Drawing.Point(795, 3);
            this.bttnHelpResident.MaximumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpResident.MinimumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpResident.Name = "bttnHelpResident";
            this.bttnHelpResident.Size = new System.Drawing.Size(22, 22);
            this.bttnHelpResident.TabIndex = 136;
            this.bttnHelpResident.TabStop = false;
            this.bttnHelpResident.UseVisualStyleBackColor = true;
            this.bttnHelpResident.Click += new System.EventHandler(this.bttnHelpResident_Click);
            //
            // cbxPhysicianAssistant
            //
            this.cbxPhysicianAssistant.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.cbxPhysicianAssistant.AutoSize = true;
            this.pnlResidentMaintenance.SetColumnSpan(this.cbxPhysicianAssistant, 2);
            this.cbxPhysicianAssistant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPhysicianAssistant.ForeColor = System.Drawing.Color.Navy;
            this.cbxPhysicianAssistant.Location = new System.Drawing.Point(10, 99);
            this.cbxPhysicianAssistant.Margin = new Padding(10, 3, 3, 3);
            this.cbxPhysicianAssistant.Name = "cbxPhysicianAssistant";
            this.cbxPhysicianAssistant.Size = new System.Drawing.Size(135, 17);
            this.cbxPhysicianAssistant.TabIndex = 7;
            this.cbxPhysicianAssistant.Text = "Physician Assistant";
            this.cbxPhysicianAssistant.UseVisualStyleBackColor = true;
            this.cbxPhysicianAssistant.Visible = false;
            //
            // lblResidentHeading
            //
            this.lblResidentHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.pnlResidentMaintenance.SetColumnSpan(this.lblResidentHeading, 2);
            this.lblResidentHeading.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResidentHeading.ForeColor = System.Drawing.Color.Maroon;
            this.lblResidentHeading.Location = new System.Drawing.Point(211, 7);
            this.lblResidentHeading.Margin = new Padding(3, 0, 15, 0);
            this.lblResidentHeading.Name = "lblResidentHeading";
            this.lblResidentHeading.Size = new System.Drawing.Size(110, 18);
            this.lblResidentHeading.TabIndex = 0;
            this.lblResidentHeading.Text = "Residents";
            this.lblResidentHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // txtResidentID
            //
            this.txtResidentID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtResidentID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResidentID.Location = new System.Drawing.Point(10, 58);
            this.txtResidentID.Margin = new Padding(10, 3, 3, 3);
            this.txtResidentID.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtResidentID.Name = "txtResidentID";
            this.txtResidentID.Size = new System.Drawing.Size(69, 20);
            this.txtResidentID.TabIndex = 2;
            this.txtResidentID.Enter += new System.EventHandler(this.ClearData_Click);
            this.txtResidentID.Leave += new System.EventHandler(this.txtResidentID_Leave);
            //
            // lblResidentID
            //
            this.lblResidentID.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblResidentID.AutoSize = true;
            this.lblResidentID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResidentID.ForeColor = System.Drawing.Color.Navy;
            this.lblResidentID.Location = new System.Drawing.Point(10, 29);
            this.lblResidentID.Margin = new Padding(10, 0, 3, 0);
            this.lblResidentID.Name = "lblResidentID";
            this.lblResidentID.Size = new System.Drawing.Size(61, 26);
            this.lblResidentID.TabIndex = 1;
            this.lblResidentID.Text = "Resident ID";
            //
            // panel4
            //
            this.panel4.BackColor = System.Drawing.Color.Gainsboro;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlResidentMaintenance.SetColumnSpan(this.panel4, 5);
            this.panel4.Controls.Add(this.grdResident);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(10, 219);
            this.panel4.Margin = new Padding(10, 3, 10, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(800, 454);
            this.panel4.TabIndex = 23;
            //
            // grdResident
            //
            this.grdResident.AllowUserToAddRows = false;
            this.grdResident.AllowUserToDeleteRows = false;
            this.grdResident.AllowUserToOrderColumns = true;
            this.grdResident.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle68.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle68.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle68.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle68.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle68.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle68.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle68.WrapMode = DataGridViewTriState.True;
            this.grdResident.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle68;
            this.grdResident.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle69.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle69.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle69.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle69.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle69.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle69.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle69.WrapMode = DataGridViewTriState.False;
            this.grdResident.DefaultCellStyle = dataGridViewCellStyle69;
            this.grdResident.Dock = DockStyle.Fill;
            this.grdResident.Location = new System.Drawing.Point(0, 0);
            this.grdResident.Name = "grdResident";
            this.grdResident.ReadOnly = true;
            dataGridViewCellStyle70.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle70.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle70.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle70.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle70.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle70.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle70.WrapMode = DataGridViewTriState.True;
            this.grdResident.RowHeadersDefaultCellStyle = dataGridViewCellStyle70;
            this.grdResident.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdResident.Size = new System.Drawing.Size(796, 450);
            this.grdResident.StandardTab = true;
            this.grdResident.TabIndex = 1;
            this.grdResident.SelectionChanged += new System.EventHandler(this.grdResident_SelectionChanged);
            this.grdResident.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            //
            // txtResidentFirstName
            //
            this.txtResidentFirstName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtResidentFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResidentFirstName.Location = new System.Drawing.Point(199, 58);
            this.txtResidentFirstName.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtResidentFirstName.Name = "txtResidentFirstName";
            this.txtResidentFirstName.Size = new System.Drawing.Size(134, 20);
            this.txtResidentFirstName.TabIndex = 6;
            //
            // txtResidentLastName
            //
            this.txtResidentLastName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtResidentLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResidentLastName.Location = new System.Drawing.Point(85, 58);
            this.txtResidentLastName.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtResidentLastName.Name = "txtResidentLastName";
            this.txtResidentLastName.Size = new System.Drawing.Size(108, 20);
            this.txtResidentLastName.TabIndex = 4;
            //
            // lblResidentFirstName
            //
            this.lblResidentFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblResidentFirstName.AutoSize = true;
        }
    }
}
