/*
 * A modal dialog that collects one name. OK and Cancel set the form's DialogResult, and Enter and
 * Esc press them through AcceptButton and CancelButton. The caller then reads FeeScheduleName, and
 * the text box allows at most 255 characters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.Business.Management
{
    /// <summary>
    /// Asks for the new name of the selected fee schedule (Rename on the Fee Schedules tab). The
    /// name is checked by clsManagement.RenameFeeSchedule.
    /// </summary>
    public class frmFeeScheduleName : Form
    {
        private IContainer components = null;
        private Label label1;
        private TextBox txtFeeScheduleName;
        private Button bttnOK;
        private Button bttnCancel;

        public frmFeeScheduleName()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the text as typed, untrimmed and possibly empty; nothing in this form checks it.
        /// </summary>
        public string FeeScheduleName
        {
            get
            {
                return this.txtFeeScheduleName.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtFeeScheduleName = new TextBox();
            this.bttnOK = new Button();
            this.bttnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(33, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(246, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please enter a new name for the Fee Schedule.";
            // 
            // txtFeeScheduleName
            // 
            this.txtFeeScheduleName.Location = new Point(35, 33);
            this.txtFeeScheduleName.MaxLength = 255;
            this.txtFeeScheduleName.Name = "txtFeeScheduleName";
            this.txtFeeScheduleName.Size = new Size(273, 20);
            this.txtFeeScheduleName.TabIndex = 1;
            // 
            // bttnOK
            // 
            this.bttnOK.BackColor = Color.WhiteSmoke;
            this.bttnOK.DialogResult = DialogResult.OK;
            this.bttnOK.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = Color.Maroon;
            this.bttnOK.Location = new Point(225, 60);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new Size(83, 27);
            this.bttnOK.TabIndex = 10;
            this.bttnOK.Text = "OK";
            this.bttnOK.UseVisualStyleBackColor = false;
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = Color.WhiteSmoke;
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = Color.Maroon;
            this.bttnCancel.Location = new Point(36, 60);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new Size(83, 27);
            this.bttnCancel.TabIndex = 9;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            // 
            // frmFeeScheduleName
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new Size(342, 95);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.txtFeeScheduleName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFeeScheduleName";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Fee Schedule Name";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
