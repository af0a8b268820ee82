namespace Mibemex
{
	partial class frmHelp
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.WebBrowser webHelp;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHelp));
			this.webHelp = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webHelp
			// 
			this.webHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webHelp.Location = new System.Drawing.Point(0, 0);
			this.webHelp.MinimumSize = new System.Drawing.Size(20, 20);
			this.webHelp.Name = "webHelp";
			this.webHelp.Size = new System.Drawing.Size(1008, 730);
			this.webHelp.TabIndex = 0;
			// 
			// frmHelp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.Controls.Add(this.webHelp);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmHelp";
			this.Text = "Mibemex Help";
			this.Load += new System.EventHandler(this.frmHelp_Load);
			this.ResumeLayout(false);
		}
	}
}
