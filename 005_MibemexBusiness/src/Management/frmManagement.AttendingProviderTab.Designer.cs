namespace Mibemex.Business.Management
{
    public partial class frmManagement : System.Windows.Forms.Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
        /// <summary>
        /// Lays out the rest of the patient tab, the attending provider tab and the start of the
        /// requesting provider tab; InitializeComponentPart3 goes on from tlpRequestingButtons.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tlpGender.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGender.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGender.Controls.Add(this.rbtnPatientGenderMale, 0, 0);
            this.tlpGender.Controls.Add(this.rbtnPatientGenderFemale, 1, 0);
            this.tlpGender.Controls.Add(this.rbtnPatientGenderOther, 0, 1);
            this.tlpGender.Controls.Add(this.rbtnPatientGenderUnknown, 1, 1);
            this.tlpGender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGender.Location = new System.Drawing.Point(1, 15);
            this.tlpGender.Name = "tlpGender";
            this.tlpGender.RowCount = 2;
            this.tlpGender.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGender.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGender.Size = new System.Drawing.Size(197, 54);
            this.tlpGender.TabIndex = 0;
            // 
            // rbtnPatientGenderFemale
            // 
            this.rbtnPatientGenderFemale.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.rbtnPatientGenderFemale.AutoSize = true;
            this.rbtnPatientGenderFemale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnPatientGenderFemale.ForeColor = System.Drawing.Color.Black;
            this.rbtnPatientGenderFemale.Location = new System.Drawing.Point(101, 5);
            this.rbtnPatientGenderFemale.Name = "rbtnPatientGenderFemale";
            this.rbtnPatientGenderFemale.Size = new System.Drawing.Size(70, 17);
            this.rbtnPatientGenderFemale.TabIndex = 1;
            this.rbtnPatientGenderFemale.Text = "Female";
            this.rbtnPatientGenderFemale.UseVisualStyleBackColor = true;
            // 
            // rbtnPatientGenderUnknown
            // 
            this.rbtnPatientGenderUnknown.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.rbtnPatientGenderUnknown.AutoSize = true;
            this.rbtnPatientGenderUnknown.Checked = true;
            this.rbtnPatientGenderUnknown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnPatientGenderUnknown.ForeColor = System.Drawing.Color.Black;
            this.rbtnPatientGenderUnknown.Location = new System.Drawing.Point(101, 32);
            this.rbtnPatientGenderUnknown.Name = "rbtnPatientGenderUnknown";
            this.rbtnPatientGenderUnknown.Size = new System.Drawing.Size(70, 17);
            this.rbtnPatientGenderUnknown.TabIndex = 3;
            this.rbtnPatientGenderUnknown.TabStop = true;
            this.rbtnPatientGenderUnknown.Text = "Unknown";
            this.rbtnPatientGenderUnknown.UseVisualStyleBackColor = true;
            // 
            // rbtnPatientGenderMale
            // 
            this.rbtnPatientGenderMale.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.rbtnPatientGenderMale.AutoSize = true;
            this.rbtnPatientGenderMale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnPatientGenderMale.ForeColor = System.Drawing.Color.Black;
            this.rbtnPatientGenderMale.Location = new System.Drawing.Point(3, 5);
            this.rbtnPatientGenderMale.Name = "rbtnPatientGenderMale";
            this.rbtnPatientGenderMale.Size = new System.Drawing.Size(70, 17);
            this.rbtnPatientGenderMale.TabIndex = 0;
            this.rbtnPatientGenderMale.Text = "Male";
            this.rbtnPatientGenderMale.UseVisualStyleBackColor = true;
            // 
            // rbtnPatientGenderOther
            // 
            this.rbtnPatientGenderOther.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.rbtnPatientGenderOther.AutoSize = true;
            this.rbtnPatientGenderOther.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnPatientGenderOther.ForeColor = System.Drawing.Color.Black;
            this.rbtnPatientGenderOther.Location = new System.Drawing.Point(3, 32);
            this.rbtnPatientGenderOther.Name = "rbtnPatientGenderOther";
            this.rbtnPatientGenderOther.Size = new System.Drawing.Size(70, 17);
            this.rbtnPatientGenderOther.TabIndex = 2;
            this.rbtnPatientGenderOther.Text = "Other";
            this.rbtnPatientGenderOther.UseVisualStyleBackColor = true;
            // 
            // lblPatientHeading
            // 
            this.lblPatientHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.pnlPatientMaintenance.SetColumnSpan(this.lblPatientHeading, 1);
            this.lblPatientHeading.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPatientHeading.ForeColor = System.Drawing.Color.Maroon;
            this.lblPatientHeading.Location = new System.Drawing.Point(226, 7);
            this.lblPatientHeading.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.lblPatientHeading.Name = "lblPatientHeading";
            this.lblPatientHeading.Size = new System.Drawing.Size(101, 18);
            this.lblPatientHeading.TabIndex = 0;
            this.lblPatientHeading.Text = "Patients";
            this.lblPatientHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // dtpPatientDOB
            // 
            this.dtpPatientDOB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtpPatientDOB.Location = new System.Drawing.Point(217, 113);
            this.dtpPatientDOB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dtpPatientDOB.Name = "dtpPatientDOB";
            this.dtpPatientDOB.Size = new System.Drawing.Size(120, 51);
            this.dtpPatientDOB.TabIndex = 9;
            // 
            // Attending_Provider
            // 
            this.Attending_Provider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Attending_Provider.Controls.Add(this.pnlAttendingProviderMaintenance);
            this.Attending_Provider.Location = new System.Drawing.Point(184, 4);
            this.Attending_Provider.Name = "Attending_Provider";
            this.Attending_Provider.Size = new System.Drawing.Size(824, 680);
            this.Attending_Provider.TabIndex = 2;
            this.Attending_Provider.Tag = "Attending Provider";
            this.Attending_Provider.Text = "Attending Providers";
            this.Attending_Provider.UseVisualStyleBackColor = true;
            // 
            // pnlAttendingProviderMaintenance
            // 
            this.pnlAttendingProviderMaintenance.BackColor = System.Drawing.Color.Silver;
            this.pnlAttendingProviderMaintenance.ColumnCount = 5;
            this.pnlAttendingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.97F));
            this.pnlAttendingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.71F));
            this.pnlAttendingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.45F));
            this.pnlAttendingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.87F));
            this.pnlAttendingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 267F));
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderHeading, 1, 0);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.bttnHelpAttendingProvider, 4, 0);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderID, 0, 1);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderLastName, 1, 1);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderFirstName, 2, 1);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.txtAttendingProviderID, 0, 2);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.txtAttendingProviderLastName, 1, 2);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.txtAttendingProviderFirstName, 2, 2);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderSpecialtySubSpecialty, 0, 3);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderDefaultExamType, 2, 3);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.cboAttendingProviderSpecialty, 0, 4);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.cboAttendingProviderDefaultExam, 2, 4);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderDefaultFeeSchedule, 0, 5);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.cbxAttendingProviderPhysicianAssistant, 2, 5);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.cboAttendingProviderDefaultFeeSchedule, 0, 6);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.cbxArchiveAttendingProvider, 2, 6);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.lblAttendingProviderSearch, 2, 7);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.tlpAttendingButtons, 3, 1);
            this.pnlAttendingProviderMaintenance.Controls.Add(this.pnlAttendingProviderPatientInformation, 0, 8);
            this.pnlAttendingProviderMaintenance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAttendingProviderMaintenance.Location = new System.Drawing.Point(0, 0);
            this.pnlAttendingProviderMaintenance.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAttendingProviderMaintenance.Name = "pnlAttendingProviderMaintenance";
            this.pnlAttendingProviderMaintenance.RowCount = 9;
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.pnlAttendingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlAttendingProviderMaintenance.Size = new System.Drawing.Size(820, 676);
            this.pnlAttendingProviderMaintenance.TabIndex = 0;
            // 
            // tlpAttendingButtons
            // 
            this.tlpAttendingButtons.ColumnCount = 3;
            this.pnlAttendingProviderMaintenance.SetColumnSpan(this.tlpAttendingButtons, 2);
            this.tlpAttendingButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpAttendingButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpAttendingButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpAttendingButtons.Controls.Add(this.tlpAttendingSearch, 0, 5);
            this.tlpAttendingButtons.Controls.Add(this.rbtnAttendingProviderID, 0, 4);
            this.tlpAttendingButtons.Controls.Add(this.rbtnAttendingProviderFirstName, 2, 4);
            this.tlpAttendingButtons.Controls.Add(this.rbtnAttendingProviderLastName, 1, 4);
            this.tlpAttendingButtons.Controls.Add(this.bttnCloseAttendingProvider, 0, 3);
            this.tlpAttendingButtons.Controls.Add(this.bttnExportAttendingProvider, 1, 3);
            this.tlpAttendingButtons.Controls.Add(this.bttnPrintAttendingProvider, 0, 2);
            this.tlpAttendingButtons.Controls.Add(this.bttnImportAttendingProvider, 1, 2);
            this.tlpAttendingButtons.Controls.Add(this.bttnDeleteAttendingProvider, 0, 1);
            this.tlpAttendingButtons.Controls.Add(this.bttnCopyAttendingProvider, 1, 1);
            this.tlpAttendingButtons.Controls.Add(this.bttnSendAttendingProvider, 1, 0);
            this.tlpAttendingButtons.Controls.Add(this.bttnSaveAttendingProvider, 0, 0);
            this.tlpAttendingButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAttendingButtons.Location = new System.Drawing.Point(346, 25);
            this.tlpAttendingButtons.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.tlpAttendingButtons.Name = "tlpAttendingButtons";
            this.tlpAttendingButtons.RowCount = 6;
            this.pnlAttendingProviderMaintenance.SetRowSpan(this.tlpAttendingButtons, 7);
            this.tlpAttendingButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.27749F));
            this.tlpAttendingButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.27749F));
            this.tlpAttendingButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.tlpAttendingButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.5F));
            this.tlpAttendingButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.tlpAttendingButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16F));
            this.tlpAttendingButtons.Size = new System.Drawing.Size(464, 191);
            this.tlpAttendingButtons.TabIndex = 2;
            // 
            // tlpAttendingSearch
            // 
            this.tlpAttendingSearch.ColumnCount = 2;
            this.tlpAttendingButtons.SetColumnSpan(this.tlpAttendingSearch, 3);
            this.tlpAttendingSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAttendingSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpAttendingSearch.Controls.Add(this.bttnClearAttendingSearch, 1, 0);
            this.tlpAttendingSearch.Controls.Add(this.txtSearchAttendingProvider, 0, 0);
            this.tlpAttendingSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAttendingSearch.Location = new System.Drawing.Point(0, 158);
            this.tlpAttendingSearch.Margin = new System.Windows.Forms.Padding(0);
            this.tlpAttendingSearch.Name = "tlpAttendingSearch";
            this.tlpAttendingSearch.RowCount = 1;
            this.tlpAttendingSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpAttendingSearch.Size = new System.Drawing.Size(464, 33);
            this.tlpAttendingSearch.TabIndex = 28;
            // 
            // bttnClearAttendingSearch
            // 
            this.bttnClearAttendingSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearAttendingSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearAttendingSearch.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearAttendingSearch.Location = new System.Drawing.Point(437, 6);
            this.bttnClearAttendingSearch.Margin = new System.Windows.Forms.Padding(3, 6, 3, 4);
            this.bttnClearAttendingSearch.Name = "bttnClearAttendingSearch";
            this.bttnClearAttendingSearch.Size = new System.Drawing.Size(24, 23);
            this.bttnClearAttendingSearch.TabIndex = 24;
            this.bttnClearAttendingSearch.Text = "X";
            this.bttnClearAttendingSearch.UseVisualStyleBackColor = true;
            this.bttnClearAttendingSearch.Click += new System.EventHandler(this.bttnClearAttendingSearch_Click);
            // 
            // txtSearchAttendingProvider
            // 
            this.txtSearchAttendingProvider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.txtSearchAttendingProvider.Location = new System.Drawing.Point(3, 8);
            this.txtSearchAttendingProvider.Margin = new System.Windows.Forms.Padding(3, 2, 3, 5);
            this.txtSearchAttendingProvider.Name = "txtSearchAttendingProvider";
            this.txtSearchAttendingProvider.Size = new System.Drawing.Size(428, 20);
            this.txtSearchAttendingProvider.TabIndex = 23;
            this.txtSearchAttendingProvider.TextChanged += new System.EventHandler(this.txtSearchAttendingProvider_TextChanged);
            // 
            // rbtnAttendingProviderID
            // 
            this.rbtnAttendingProviderID.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.rbtnAttendingProviderID.AutoSize = true;
            this.rbtnAttendingProviderID.Checked = true;
            this.rbtnAttendingProviderID.Location = new System.Drawing.Point(25, 138);
            this.rbtnAttendingProviderID.Margin = new System.Windows.Forms.Padding(25, 3, 3, 3);
            this.rbtnAttendingProviderID.Name = "rbtnAttendingProviderID";
            this.rbtnAttendingProviderID.Size = new System.Drawing.Size(78, 17);
            this.rbtnAttendingProviderID.TabIndex = 19;
            this.rbtnAttendingProviderID.TabStop = true;
            this.rbtnAttendingProviderID.Text = "Provider ID";
            this.rbtnAttendingProviderID.UseVisualStyleBackColor = true;
            this.rbtnAttendingProviderID.CheckedChanged += new System.EventHandler(this.rbtnAttendingProviderSearch_CheckedChanged);
            // 
            // rbtnAttendingProviderFirstName
            // 
            this.rbtnAttendingProviderFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.rbtnAttendingProviderFirstName.AutoSize = true;
            this.rbtnAttendingProviderFirstName.Location = new System.Drawing.Point(327, 138);
            this.rbtnAttendingProviderFirstName.Name = "rbtnAttendingProviderFirstName";
            this.rbtnAttendingProviderFirstName.Size = new System.Drawing.Size(75, 17);
            this.rbtnAttendingProviderFirstName.TabIndex = 21;
            this.rbtnAttendingProviderFirstName.Text = "First Name";
            this.rbtnAttendingProviderFirstName.UseVisualStyleBackColor = true;
            this.rbtnAttendingProviderFirstName.CheckedChanged += new System.EventHandler(this.rbtnAttendingProviderSearch_CheckedChanged);
            // 
            // rbtnAttendingProviderLastName
            // 
            this.rbtnAttendingProviderLastName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.rbtnAttendingProviderLastName.AutoSize = true;
            this.rbtnAttendingProviderLastName.Location = new System.Drawing.Point(188, 138);
            this.rbtnAttendingProviderLastName.Name = "rbtnAttendingProviderLastName";
            this.rbtnAttendingProviderLastName.Size = new System.Drawing.Size(76, 17);
            this.rbtnAttendingProviderLastName.TabIndex = 20;
            this.rbtnAttendingProviderLastName.Text = "Last Name";
            this.rbtnAttendingProviderLastName.UseVisualStyleBackColor = true;
            this.rbtnAttendingProviderLastName.CheckedChanged += new System.EventHandler(this.rbtnAttendingProviderSearch_CheckedChanged);
            // 
            // bttnSendAttendingProvider
            // 
            this.bttnSendAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpAttendingButtons.SetColumnSpan(this.bttnSendAttendingProvider, 2);
            this.bttnSendAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSendAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSendAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSendAttendingProvider.Location = new System.Drawing.Point(187, 2);
            this.bttnSendAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnSendAttendingProvider.Name = "bttnSendAttendingProvider";
            this.bttnSendAttendingProvider.Size = new System.Drawing.Size(275, 29);
            this.bttnSendAttendingProvider.TabIndex = 16;
            this.bttnSendAttendingProvider.Text = "Send To Another Office…";
            this.bttnSendAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnSendAttendingProvider.Click += new System.EventHandler(this.bttnSendAttendingProvider_Click);
            // 
            // bttnSaveAttendingProvider
            // 
            this.bttnSaveAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSaveAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSaveAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSaveAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSaveAttendingProvider.Location = new System.Drawing.Point(2, 2);
            this.bttnSaveAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnSaveAttendingProvider.Name = "bttnSaveAttendingProvider";
            this.bttnSaveAttendingProvider.Size = new System.Drawing.Size(181, 29);
            this.bttnSaveAttendingProvider.TabIndex = 12;
            this.bttnSaveAttendingProvider.Text = "Save";
            this.bttnSaveAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnSaveAttendingProvider.Click += new System.EventHandler(this.bttnSaveAttendingProvider_Click);
            // 
            // bttnPrintAttendingProvider
            // 
            this.bttnPrintAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnPrintAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnPrintAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPrintAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnPrintAttendingProvider.Location = new System.Drawing.Point(2, 68);
            this.bttnPrintAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnPrintAttendingProvider.Name = "bttnPrintAttendingProvider";
            this.bttnPrintAttendingProvider.Size = new System.Drawing.Size(181, 29);
            this.bttnPrintAttendingProvider.TabIndex = 14;
            this.bttnPrintAttendingProvider.Text = "Print Report…";
            this.bttnPrintAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnPrintAttendingProvider.Click += new System.EventHandler(this.bttnPrintAttendingProvider_Click);
            // 
            // bttnCopyAttendingProvider
            // 
            this.bttnCopyAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpAttendingButtons.SetColumnSpan(this.bttnCopyAttendingProvider, 2);
            this.bttnCopyAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnCopyAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCopyAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCopyAttendingProvider.Location = new System.Drawing.Point(187, 35);
            this.bttnCopyAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnCopyAttendingProvider.Name = "bttnCopyAttendingProvider";
            this.bttnCopyAttendingProvider.Size = new System.Drawing.Size(275, 29);
            this.bttnCopyAttendingProvider.TabIndex = 17;
            this.bttnCopyAttendingProvider.Text = "Copy From Another Office…";
            this.bttnCopyAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnCopyAttendingProvider.Click += new System.EventHandler(this.bttnCopyAttendingProvider_Click);
            // 
            // bttnDeleteAttendingProvider
            // 
            this.bttnDeleteAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnDeleteAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnDeleteAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnDeleteAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnDeleteAttendingProvider.Location = new System.Drawing.Point(2, 35);
            this.bttnDeleteAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnDeleteAttendingProvider.Name = "bttnDeleteAttendingProvider";
            this.bttnDeleteAttendingProvider.Size = new System.Drawing.Size(181, 29);
            this.bttnDeleteAttendingProvider.TabIndex = 13;
            this.bttnDeleteAttendingProvider.Text = "Delete…";
            this.bttnDeleteAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnDeleteAttendingProvider.Click += new System.EventHandler(this.bttnDeleteAttendingProvider_Click);
            // 
            // bttnCloseAttendingProvider
            // 
            this.bttnCloseAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCloseAttendingProvider.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnCloseAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnCloseAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCloseAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCloseAttendingProvider.Location = new System.Drawing.Point(2, 101);
            this.bttnCloseAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnCloseAttendingProvider.Name = "bttnCloseAttendingProvider";
            this.bttnCloseAttendingProvider.Size = new System.Drawing.Size(181, 29);
            this.bttnCloseAttendingProvider.TabIndex = 15;
            this.bttnCloseAttendingProvider.Text = "Close";
            this.bttnCloseAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnCloseAttendingProvider.Click += new System.EventHandler(this.CloseManagement_Click);
            // 
            // bttnExportAttendingProvider
            // 
            this.bttnExportAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpAttendingButtons.SetColumnSpan(this.bttnExportAttendingProvider, 2);
            this.bttnExportAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnExportAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnExportAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnExportAttendingProvider.Location = new System.Drawing.Point(187, 101);
            this.bttnExportAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnExportAttendingProvider.Name = "bttnExportAttendingProvider";
            this.bttnExportAttendingProvider.Size = new System.Drawing.Size(275, 29);
            this.bttnExportAttendingProvider.TabIndex = 19;
            this.bttnExportAttendingProvider.Text = "Export To File…";
            this.bttnExportAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnExportAttendingProvider.Click += new System.EventHandler(this.bttnExportAttendingProvider_Click);
            // 
            // bttnImportAttendingProvider
            // 
            this.bttnImportAttendingProvider.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlpAttendingButtons.SetColumnSpan(this.bttnImportAttendingProvider, 2);
            this.bttnImportAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnImportAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnImportAttendingProvider.ForeColor = System.Drawing.Color.Maroon;
            this.bttnImportAttendingProvider.Location = new System.Drawing.Point(187, 68);
            this.bttnImportAttendingProvider.Margin = new System.Windows.Forms.Padding(2);
            this.bttnImportAttendingProvider.Name = "bttnImportAttendingProvider";
            this.bttnImportAttendingProvider.Size = new System.Drawing.Size(275, 29);
            this.bttnImportAttendingProvider.TabIndex = 18;
            this.bttnImportAttendingProvider.Text = "Import From File…";
            this.bttnImportAttendingProvider.UseVisualStyleBackColor = false;
            this.bttnImportAttendingProvider.Click += new System.EventHandler(this.bttnImportAttendingProvider_Click);
            // 
            // cboAttendingProviderDefaultExam
            // 
            this.cboAttendingProviderDefaultExam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboAttendingProviderDefaultExam.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboAttendingProviderDefaultExam.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAttendingProviderDefaultExam.FormattingEnabled = true;
            this.cboAttendingProviderDefaultExam.Location = new System.Drawing.Point(199, 134);
            this.cboAttendingProviderDefaultExam.Name = "cboAttendingProviderDefaultExam";
            this.cboAttendingProviderDefaultExam.Size = new System.Drawing.Size(134, 21);
            this.cboAttendingProviderDefaultExam.TabIndex = 9;
            this.cboAttendingProviderDefaultExam.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboAttendingProviderDefaultExam_DrawItem);
            this.cboAttendingProviderDefaultExam.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboAttendingProviderDefaultExam.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboDropDownStyleCombo_KeyPress);
            // 
            // cboAttendingProviderSpecialty
            // 
            this.pnlAttendingProviderMaintenance.SetColumnSpan(this.cboAttendingProviderSpecialty, 2);
            this.cboAttendingProviderSpecialty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboAttendingProviderSpecialty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboAttendingProviderSpecialty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAttendingProviderSpecialty.FormattingEnabled = true;
            this.cboAttendingProviderSpecialty.Location = new System.Drawing.Point(10, 134);
            this.cboAttendingProviderSpecialty.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.cboAttendingProviderSpecialty.Name = "cboAttendingProviderSpecialty";
            this.cboAttendingProviderSpecialty.Size = new System.Drawing.Size(183, 21);
            this.cboAttendingProviderSpecialty.TabIndex = 8;
            this.cboAttendingProviderSpecialty.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboAttendingProviderSpecialty_DrawItem);
            this.cboAttendingProviderSpecialty.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboAttendingProviderSpecialty.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboDropDownStyleCombo_KeyPress);
            // 
            // lblAttendingProviderDefaultExamType
            // 
            this.lblAttendingProviderDefaultExamType.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblAttendingProviderDefaultExamType.AutoSize = true;
            this.lblAttendingProviderDefaultExamType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderDefaultExamType.ForeColor = System.Drawing.Color.Navy;
            this.lblAttendingProviderDefaultExamType.Location = new System.Drawing.Point(199, 115);
            this.lblAttendingProviderDefaultExamType.Name = "lblAttendingProviderDefaultExamType";
            this.lblAttendingProviderDefaultExamType.Size = new System.Drawing.Size(112, 13);
            this.lblAttendingProviderDefaultExamType.TabIndex = 7;
            this.lblAttendingProviderDefaultExamType.Text = "Default Exam Type";
            // 
            // lblAttendingProviderHeading
            // 
            this.lblAttendingProviderHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.pnlAttendingProviderMaintenance.SetColumnSpan(this.lblAttendingProviderHeading, 2);
            this.lblAttendingProviderHeading.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderHeading.ForeColor = System.Drawing.Color.Maroon;
            this.lblAttendingProviderHeading.Location = new System.Drawing.Point(164, 7);
            this.lblAttendingProviderHeading.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.lblAttendingProviderHeading.Name = "lblAttendingProviderHeading";
            this.lblAttendingProviderHeading.Size = new System.Drawing.Size(157, 18);
            this.lblAttendingProviderHeading.TabIndex = 0;
            this.lblAttendingProviderHeading.Text = "Attending Providers";
            this.lblAttendingProviderHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblAttendingProviderSpecialtySubSpecialty
            // 
            this.lblAttendingProviderSpecialtySubSpecialty.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblAttendingProviderSpecialtySubSpecialty.AutoSize = true;
            this.pnlAttendingProviderMaintenance.SetColumnSpan(this.lblAttendingProviderSpecialtySubSpecialty, 2);
            this.lblAttendingProviderSpecialtySubSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderSpecialtySubSpecialty.ForeColor = System.Drawing.Color.Navy;
            this.lblAttendingProviderSpecialtySubSpecialty.Location = new System.Drawing.Point(10, 115);
            this.lblAttendingProviderSpecialtySubSpecialty.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblAttendingProviderSpecialtySubSpecialty.Name = "lblAttendingProviderSpecialtySubSpecialty";
            this.lblAttendingProviderSpecialtySubSpecialty.Size = new System.Drawing.Size(143, 13);
            this.lblAttendingProviderSpecialtySubSpecialty.TabIndex = 6;
            this.lblAttendingProviderSpecialtySubSpecialty.Text = "Specialty/Sub-Specialty";
            // 
            // bttnHelpAttendingProvider
            // 
            this.bttnHelpAttendingProvider.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.bttnHelpAttendingProvider.AutoSize = true;
            this.bttnHelpAttendingProvider.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpAttendingProvider.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.bttnHelpAttendingProvider.FlatAppearance.BorderSize = 0;
            this.bttnHelpAttendingProvider.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpAttendingProvider.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpAttendingProvider.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpAttendingProvider.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpAttendingProvider.Location = new System.Drawing.Point(795, 3);
            this.bttnHelpAttendingProvider.MaximumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpAttendingProvider.MinimumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpAttendingProvider.Name = "bttnHelpAttendingProvider";
            this.bttnHelpAttendingProvider.Size = new System.Drawing.Size(22, 22);
            this.bttnHelpAttendingProvider.TabIndex = 136;
            this.bttnHelpAttendingProvider.TabStop = false;
            this.bttnHelpAttendingProvider.UseVisualStyleBackColor = true;
            this.bttnHelpAttendingProvider.Click += new System.EventHandler(this.bttnHelpAttendingProvider_Click);
            // 
            // pnlAttendingProviderPatientInformation
            // 
            this.pnlAttendingProviderPatientInformation.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlAttendingProviderPatientInformation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlAttendingProviderMaintenance.SetColumnSpan(this.pnlAttendingProviderPatientInformation, 5);
            this.pnlAttendingProviderPatientInformation.Controls.Add(this.grdAttendingProvider);
            this.pnlAttendingProviderPatientInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAttendingProviderPatientInformation.Location = new System.Drawing.Point(10, 219);
            this.pnlAttendingProviderPatientInformation.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.pnlAttendingProviderPatientInformation.Name = "pnlAttendingProviderPatientInformation";
            this.pnlAttendingProviderPatientInformation.Size = new System.Drawing.Size(800, 454);
            this.pnlAttendingProviderPatientInformation.TabIndex = 23;
            // 
            // grdAttendingProvider
            // 
            this.grdAttendingProvider.AllowUserToAddRows = false;
            this.grdAttendingProvider.AllowUserToDeleteRows = false;
            this.grdAttendingProvider.AllowUserToOrderColumns = true;
            this.grdAttendingProvider.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdAttendingProvider.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.grdAttendingProvider.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdAttendingProvider.DefaultCellStyle = dataGridViewCellStyle5;
            this.grdAttendingProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdAttendingProvider.Location = new System.Drawing.Point(0, 0);
            this.grdAttendingProvider.Name = "grdAttendingProvider";
            this.grdAttendingProvider.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdAttendingProvider.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.grdAttendingProvider.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdAttendingProvider.Size = new System.Drawing.Size(796, 450);
            this.grdAttendingProvider.StandardTab = true;
            this.grdAttendingProvider.TabIndex = 1;
            this.grdAttendingProvider.SelectionChanged += new System.EventHandler(this.grdAttendingProvider_SelectionChanged);
            this.grdAttendingProvider.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdAttendingProvider_CellMouseDoubleClick);
            this.grdAttendingProvider.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            // 
            // txtAttendingProviderLastName
            // 
            this.txtAttendingProviderLastName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAttendingProviderLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAttendingProviderLastName.Location = new System.Drawing.Point(85, 54);
            this.txtAttendingProviderLastName.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtAttendingProviderLastName.Name = "txtAttendingProviderLastName";
            this.txtAttendingProviderLastName.Size = new System.Drawing.Size(108, 20);
            this.txtAttendingProviderLastName.TabIndex = 4;
            // 
            // lblAttendingProviderID
            // 
            this.lblAttendingProviderID.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblAttendingProviderID.AutoSize = true;
            this.lblAttendingProviderID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderID.ForeColor = System.Drawing.Color.Navy;
            this.lblAttendingProviderID.Location = new System.Drawing.Point(10, 25);
            this.lblAttendingProviderID.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblAttendingProviderID.Name = "lblAttendingProviderID";
            this.lblAttendingProviderID.Size = new System.Drawing.Size(58, 26);
            this.lblAttendingProviderID.TabIndex = 1;
            this.lblAttendingProviderID.Text = "Provider ID";
            // 
            // txtAttendingProviderFirstName
            // 
            this.txtAttendingProviderFirstName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAttendingProviderFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAttendingProviderFirstName.Location = new System.Drawing.Point(199, 54);
            this.txtAttendingProviderFirstName.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtAttendingProviderFirstName.Name = "txtAttendingProviderFirstName";
            this.txtAttendingProviderFirstName.Size = new System.Drawing.Size(134, 20);
            this.txtAttendingProviderFirstName.TabIndex = 5;
            // 
            // lblAttendingProviderDefaultFeeSchedule
            // 
            this.lblAttendingProviderDefaultFeeSchedule.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblAttendingProviderDefaultFeeSchedule.AutoSize = true;
            this.pnlAttendingProviderMaintenance.SetColumnSpan(this.lblAttendingProviderDefaultFeeSchedule, 2);
            this.lblAttendingProviderDefaultFeeSchedule.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderDefaultFeeSchedule.ForeColor = System.Drawing.Color.Navy;
            this.lblAttendingProviderDefaultFeeSchedule.Location = new System.Drawing.Point(10, 165);
            this.lblAttendingProviderDefaultFeeSchedule.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblAttendingProviderDefaultFeeSchedule.Name = "lblAttendingProviderDefaultFeeSchedule";
            this.lblAttendingProviderDefaultFeeSchedule.Size = new System.Drawing.Size(127, 13);
            this.lblAttendingProviderDefaultFeeSchedule.TabIndex = 10;
            this.lblAttendingProviderDefaultFeeSchedule.Text = "Default Fee Schedule";
            // 
            // txtAttendingProviderID
            // 
            this.txtAttendingProviderID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAttendingProviderID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAttendingProviderID.Location = new System.Drawing.Point(10, 54);
            this.txtAttendingProviderID.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.txtAttendingProviderID.MaxLength = MAX_FS_MOD_LENGTH;
            this.txtAttendingProviderID.Name = "txtAttendingProviderID";
            this.txtAttendingProviderID.Size = new System.Drawing.Size(69, 20);
            this.txtAttendingProviderID.TabIndex = 2;
            this.txtAttendingProviderID.Enter += new System.EventHandler(this.ClearData_Click);
            this.txtAttendingProviderID.Leave += new System.EventHandler(this.txtAttendingProviderID_Leave);
            // 
            // cbxAttendingProviderPhysicianAssistant
            // 
            this.cbxAttendingProviderPhysicianAssistant.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.cbxAttendingProviderPhysicianAssistant.AutoSize = true;
            this.cbxAttendingProviderPhysicianAssistant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxAttendingProviderPhysicianAssistant.ForeColor = System.Drawing.Color.Navy;
            this.cbxAttendingProviderPhysicianAssistant.Location = new System.Drawing.Point(199, 161);
            this.cbxAttendingProviderPhysicianAssistant.Name = "cbxAttendingProviderPhysicianAssistant";
            this.cbxAttendingProviderPhysicianAssistant.Size = new System.Drawing.Size(134, 17);
            this.cbxAttendingProviderPhysicianAssistant.TabIndex = 11;
            this.cbxAttendingProviderPhysicianAssistant.Text = "Physician Assistant";
            this.cbxAttendingProviderPhysicianAssistant.UseVisualStyleBackColor = true;
            // 
            // lblAttendingProviderLastName
            // 
            this.lblAttendingProviderLastName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblAttendingProviderLastName.AutoSize = true;
            this.lblAttendingProviderLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderLastName.ForeColor = System.Drawing.Color.Navy;
            this.lblAttendingProviderLastName.Location = new System.Drawing.Point(85, 38);
            this.lblAttendingProviderLastName.Name = "lblAttendingProviderLastName";
            this.lblAttendingProviderLastName.Size = new System.Drawing.Size(67, 13);
            this.lblAttendingProviderLastName.TabIndex = 3;
            this.lblAttendingProviderLastName.Text = "Last Name";
            // 
            // lblAttendingProviderFirstName
            // 
            this.lblAttendingProviderFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblAttendingProviderFirstName.AutoSize = true;
            this.lblAttendingProviderFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderFirstName.ForeColor = System.Drawing.Color.Navy;
            this.lblAttendingProviderFirstName.Location = new System.Drawing.Point(199, 38);
            this.lblAttendingProviderFirstName.Name = "lblAttendingProviderFirstName";
            this.lblAttendingProviderFirstName.Size = new System.Drawing.Size(67, 13);
            this.lblAttendingProviderFirstName.TabIndex = 5;
            this.lblAttendingProviderFirstName.Text = "First Name";
            // 
            // lblAttendingProviderSearch
            // 
            this.lblAttendingProviderSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblAttendingProviderSearch.AutoSize = true;
            this.lblAttendingProviderSearch.Location = new System.Drawing.Point(292, 198);
            this.lblAttendingProviderSearch.Margin = new System.Windows.Forms.Padding(3, 2, 0, 5);
            this.lblAttendingProviderSearch.Name = "lblAttendingProviderSearch";
            this.lblAttendingProviderSearch.Size = new System.Drawing.Size(44, 13);
            this.lblAttendingProviderSearch.TabIndex = 22;
            this.lblAttendingProviderSearch.Text = "Search:";
            // 
            // cboAttendingProviderDefaultFeeSchedule
            // 
            this.pnlAttendingProviderMaintenance.SetColumnSpan(this.cboAttendingProviderDefaultFeeSchedule, 2);
            this.cboAttendingProviderDefaultFeeSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboAttendingProviderDefaultFeeSchedule.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboAttendingProviderDefaultFeeSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAttendingProviderDefaultFeeSchedule.FormattingEnabled = true;
            this.cboAttendingProviderDefaultFeeSchedule.Location = new System.Drawing.Point(10, 184);
            this.cboAttendingProviderDefaultFeeSchedule.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.cboAttendingProviderDefaultFeeSchedule.Name = "cboAttendingProviderDefaultFeeSchedule";
            this.cboAttendingProviderDefaultFeeSchedule.Size = new System.Drawing.Size(183, 21);
            this.cboAttendingProviderDefaultFeeSchedule.TabIndex = 12;
            this.cboAttendingProviderDefaultFeeSchedule.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.FeeScheduleName_DrawItem);
            this.cboAttendingProviderDefaultFeeSchedule.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboAttendingProviderDefaultFeeSchedule.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboDropDownStyleCombo_KeyPress);
            // 
            // cbxArchiveAttendingProvider
            // 
            this.cbxArchiveAttendingProvider.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.cbxArchiveAttendingProvider.AutoSize = true;
            this.cbxArchiveAttendingProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxArchiveAttendingProvider.ForeColor = System.Drawing.Color.Navy;
            this.cbxArchiveAttendingProvider.Location = new System.Drawing.Point(199, 187);
            this.cbxArchiveAttendingProvider.Name = "cbxArchiveAttendingProvider";
            this.cbxArchiveAttendingProvider.Size = new System.Drawing.Size(134, 17);
            this.cbxArchiveAttendingProvider.TabIndex = 13;
            this.cbxArchiveAttendingProvider.Text = "Archive Provider";
            this.cbxArchiveAttendingProvider.UseVisualStyleBackColor = true;
            // 
            // Requesting_Provider
            // 
            this.Requesting_Provider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Requesting_Provider.Controls.Add(this.pnlRequestingProviderMaintenance);
            this.Requesting_Provider.Location = new System.Drawing.Point(184, 4);
            this.Requesting_Provider.Name = "Requesting_Provider";
            this.Requesting_Provider.Size = new System.Drawing.Size(824, 680);
            this.Requesting_Provider.TabIndex = 3;
            this.Requesting_Provider.Tag = "Requesting Provider";
            this.Requesting_Provider.Text = "Requesting Providers";
            this.Requesting_Provider.UseVisualStyleBackColor = true;
            // 
            // pnlRequestingProviderMaintenance
            // 
            this.pnlRequestingProviderMaintenance.BackColor = System.Drawing.Color.Silver;
            this.pnlRequestingProviderMaintenance.ColumnCount = 5;
            this.pnlRequestingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.97F));
            this.pnlRequestingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.71F));
            this.pnlRequestingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.45F));
            this.pnlRequestingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.87F));
            this.pnlRequestingProviderMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 267F));
            this.pnlRequestingProviderMaintenance.Controls.Add(this.lblRequestingProviderHeading, 1, 0);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.bttnHelpRequestingProvider, 4, 0);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.lblRequestingProviderID, 0, 1);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.lblRequestingProviderLastName, 1, 1);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.lblRequestingProviderFirstName, 2, 1);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.txtRequestingProviderID, 0, 2);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.txtRequestingProviderLastName, 1, 2);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.txtRequestingProviderFirstName, 2, 2);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.lblRequestingProviderSpecialty, 0, 3);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.cboRequestingProviderSpecialty, 0, 4);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.cbxRequestingProviderArchive, 2, 4);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.cbxRequestingProviderPhysicianAssistant, 2, 5);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.lblRequestingProviderSearch, 2, 6);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.tlpRequestingButtons, 3, 1);
            this.pnlRequestingProviderMaintenance.Controls.Add(this.panel1, 0, 7);
            this.pnlRequestingProviderMaintenance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRequestingProviderMaintenance.Location = new System.Drawing.Point(0, 0);
            this.pnlRequestingProviderMaintenance.Margin = new System.Windows.Forms.Padding(0);
            this.pnlRequestingProviderMaintenance.Name = "pnlRequestingProviderMaintenance";
            this.pnlRequestingProviderMaintenance.RowCount = 8;
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.pnlRequestingProviderMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlRequestingProviderMaintenance.Size = new System.Drawing.Size(820, 676);
            this.pnlRequestingProviderMaintenance.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlRequestingProviderMaintenance.SetColumnSpan(this.panel1, 5);
            this.panel1.Controls.Add(this.grdRequestingProviders);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(10, 219);
            this.panel1.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 454);
            this.panel1.TabIndex = 23;
            // 
            // grdRequestingProviders
            // 
            this.grdRequestingProviders.AllowUserToAddRows = false;
            this.grdRequestingProviders.AllowUserToDeleteRows = false;
            this.grdRequestingProviders.AllowUserToOrderColumns = true;
            this.grdRequestingProviders.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdRequestingProviders.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.grdRequestingProviders.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdRequestingProviders.DefaultCellStyle = dataGridViewCellStyle8;
            this.grdRequestingProviders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdRequestingProviders.Location = new System.Drawing.Point(0, 0);
            this.grdRequestingProviders.Name = "grdRequestingProviders";
            this.grdRequestingProviders.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdRequestingProviders.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.grdRequestingProviders.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdRequestingProviders.Size = new System.Drawing.Size(796, 450);
            this.grdRequestingProviders.StandardTab = true;
            this.grdRequestingProviders.TabIndex = 1;
            this.grdRequestingProviders.SelectionChanged += new System.EventHandler(this.grdRequestingProviders_SelectionChanged);
            this.grdRequestingProviders.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdRequestingProviders_CellMouseDoubleClick);
            this.grdRequestingProviders.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            // 
            // lblRequestingProviderHeading
            // 
            this.lblRequestingProviderHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.pnlRequestingProviderMaintenance.SetColumnSpan(this.lblRequestingProviderHeading, 2);
            this.lblRequestingProviderHeading.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRequestingProviderHeading.ForeColor = System.Drawing.Color.Maroon;
            this.lblRequestingProviderHeading.Location = new System.Drawing.Point(158, 7);
            this.lblRequestingProviderHeading.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.lblRequestingProviderHeading.Name = "lblRequestingProviderHeading";
            this.lblRequestingProviderHeading.Size = new System.Drawing.Size(163, 18);
            this.lblRequestingProviderHeading.TabIndex = 0;
            this.lblRequestingProviderHeading.Text = "Requesting Providers";
            this.lblRequestingProviderHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tlpRequestingButtons.ColumnCount = 3;
            this.pnlRequestingProviderMaintenance.SetColumnSpan(this.tlpRequestingButtons, 2);
        }
    }
}
