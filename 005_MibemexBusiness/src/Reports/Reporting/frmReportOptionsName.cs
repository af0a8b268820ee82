/*
 * Dialog that asks for a name for a set of saved report options and two visibility choices, read
 * back through read-only properties after it closes with OK or Cancel. Name input is capped at 75
 * characters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.Business.Reports.Reporting
{
    public class frmReportOptionsName : Form
    {
        private IContainer components;
        private Label lblReportOptionsName;
        private TextBox txtReportOptionName;
        private Button bttnOK;
        private Button bttnCancel;
        private CheckBox cbxUserGlobal;
        private CheckBox cbxOfficeGlobal;

        public frmReportOptionsName()
        {
            InitializeComponent();
        }
        public string ReportOptionName { get { return txtReportOptionName.Text; } }
        public bool isUserGlobal { get { return cbxUserGlobal.Checked; } }
        public bool isOfficeGlobal { get { return cbxOfficeGlobal.Checked; } }

        private void frmReportOptionsName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter submits through OK unless Cancel has focus, so pressing Enter on a focused
            // Cancel button still cancels. The handler marks the key as handled so it is not
            // processed again.
            if (e.KeyChar == Convert.ToChar(Keys.Enter) && !bttnCancel.Focused)
            {
                e.Handled = true;
                bttnOK.PerformClick();
            }            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmReportOptionsName));
            this.lblReportOptionsName = new Label();
            this.txtReportOptionName = new TextBox();
            this.bttnOK = new Button();
            this.bttnCancel = new Button();
            this.cbxUserGlobal = new CheckBox();
            this.cbxOfficeGlobal = new CheckBox();
            this.SuspendLayout();
            // 
            // lblReportOptionsName
            // 
            this.lblReportOptionsName.AutoSize = true;
            this.lblReportOptionsName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblReportOptionsName.ForeColor = Color.Navy;
            this.lblReportOptionsName.Location = new Point(17, 9);
            this.lblReportOptionsName.Name = "lblReportOptionsName";
            this.lblReportOptionsName.Size = new Size(250, 13);
            this.lblReportOptionsName.TabIndex = 0;
            this.lblReportOptionsName.Text = "Please enter a name for your Saved Report Options";
            // 
            // txtReportOptionName
            // 
            this.txtReportOptionName.Location = new Point(20, 31);
            this.txtReportOptionName.MaxLength = 75;
            this.txtReportOptionName.Name = "txtReportOptionName";
            this.txtReportOptionName.Size = new Size(247, 20);
            this.txtReportOptionName.TabIndex = 1;
            // 
            // bttnOK
            // 
            this.bttnOK.DialogResult = DialogResult.OK;
            this.bttnOK.Location = new Point(192, 105);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new Size(75, 23);
            this.bttnOK.TabIndex = 4;
            this.bttnOK.Text = "OK";
            this.bttnOK.UseVisualStyleBackColor = true;
            // 
            // bttnCancel
            // 
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Location = new Point(20, 105);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new Size(75, 23);
            this.bttnCancel.TabIndex = 5;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            // 
            // cbxUserGlobal
            // 
            this.cbxUserGlobal.AutoSize = true;
            this.cbxUserGlobal.Location = new Point(20, 80);
            this.cbxUserGlobal.Name = "cbxUserGlobal";
            this.cbxUserGlobal.Size = new Size(194, 17);
            this.cbxUserGlobal.TabIndex = 3;
            this.cbxUserGlobal.Text = "Make this Report visible to all Users";
            this.cbxUserGlobal.UseVisualStyleBackColor = true;
            // 
            // cbxOfficeGlobal
            // 
            this.cbxOfficeGlobal.AutoSize = true;
            this.cbxOfficeGlobal.Location = new Point(20, 57);
            this.cbxOfficeGlobal.Name = "cbxOfficeGlobal";
            this.cbxOfficeGlobal.Size = new Size(199, 17);
            this.cbxOfficeGlobal.TabIndex = 2;
            this.cbxOfficeGlobal.Text = "Make this Report visible in all Offices";
            this.cbxOfficeGlobal.UseVisualStyleBackColor = true;
            // 
            // frmReportOptionsName
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new Size(284, 138);
            this.Controls.Add(this.cbxOfficeGlobal);
            this.Controls.Add(this.cbxUserGlobal);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.txtReportOptionName);
            this.Controls.Add(this.lblReportOptionsName);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportOptionsName";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Report Options Name";
            this.KeyPress += new KeyPressEventHandler(this.frmReportOptionsName_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
