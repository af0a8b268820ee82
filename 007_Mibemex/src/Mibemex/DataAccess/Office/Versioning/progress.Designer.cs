using System.Drawing;
using System.Windows.Forms;


namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class progress : Form
    {
        private System.ComponentModel.IContainer components;
        public ProgressBar progAmountComplete;

        public progress()
        {
            InitializeComponent();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(progress));
            this.progAmountComplete = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progAmountComplete
            // 
            this.progAmountComplete.Location = new System.Drawing.Point(0, -2);
            this.progAmountComplete.Name = "progAmountComplete";
            this.progAmountComplete.Size = new System.Drawing.Size(526, 53);
            this.progAmountComplete.TabIndex = 0;
            // 
            // progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(525, 50);
            this.ControlBox = false;
            this.Controls.Add(this.progAmountComplete);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "progress";
            this.Text = "Updating Database";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
