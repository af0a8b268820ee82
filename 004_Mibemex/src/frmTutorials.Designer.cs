namespace Mibemex
{
	partial class frmTutorials
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.WebBrowser webTutorials;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTutorials));
			this.webTutorials = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webTutorials
			// 
			this.webTutorials.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webTutorials.Location = new System.Drawing.Point(0, 0);
			this.webTutorials.MaximumSize = new System.Drawing.Size(782, 560);
			this.webTutorials.MinimumSize = new System.Drawing.Size(782, 560);
			this.webTutorials.Name = "webTutorials";
			this.webTutorials.ScrollBarsEnabled = false;
			this.webTutorials.Size = new System.Drawing.Size(782, 560);
			this.webTutorials.TabIndex = 0;
			// 
			// frmTutorials
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.webTutorials);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(800, 600);
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "frmTutorials";
			this.Text = "Mibemex 11 Tutorials";
			this.Load += new System.EventHandler(this.frmTutorials_Load);
			this.ResumeLayout(false);
		}
	}
}
