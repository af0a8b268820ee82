namespace Mibemex.UIControls
{
    partial class NullableDateTimePicker
    {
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

        #region Component Designer generated code

        private System.Windows.Forms.MaskedTextBox mtbDate;
        private System.Windows.Forms.DateTimePicker dtpBackground;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mtbDate = new System.Windows.Forms.MaskedTextBox();
            this.dtpBackground = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // mtbDate
            // 
            this.mtbDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mtbDate.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Insert;
            this.mtbDate.Location = new System.Drawing.Point(0, 0);
            this.mtbDate.Mask = "00/00/0000";
            this.mtbDate.Name = "mtbDate";
            this.mtbDate.Size = new System.Drawing.Size(71, 20);
            this.mtbDate.TabIndex = 0;
            this.mtbDate.ValidatingType = typeof(System.DateTime);
            this.mtbDate.Enter += new System.EventHandler(this.mtbDate_Enter);
            this.mtbDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mtbDate_KeyDown);
            this.mtbDate.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mtbDate_KeyUp);
            this.mtbDate.Validated += new System.EventHandler(this.mtbDate_Validated);
            // 
            // dtpBackground
            // 
            this.dtpBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpBackground.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpBackground.Location = new System.Drawing.Point(0, 0);
            this.dtpBackground.MaxDate = System.DateTime.Today.AddDays(1).AddSeconds(-1);
            this.dtpBackground.MinDate = new System.DateTime(1880, 1, 1, 0, 0, 0, 0);
            this.dtpBackground.Name = "dtpBackground";
            this.dtpBackground.Size = new System.Drawing.Size(104, 20);
            this.dtpBackground.TabIndex = 1;
            this.dtpBackground.TabStop = false;
            this.dtpBackground.ValueChanged += new System.EventHandler(this.dtpBackground_ValueChanged);
            // 
            // NullableDateTimePicker
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mtbDate);
            this.Controls.Add(this.dtpBackground);
            this.MinimumSize = new System.Drawing.Size(104, 23);
            this.Name = "NullableDateTimePicker";
            this.Size = new System.Drawing.Size(104, 23);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
