/*
 * A borderless form with one progress bar that closes itself once the bar is full. It counts in
 * one of two ways. update() adds one step per call. update(key, totals) can be called from any
 * thread: it passes control to the form's thread and ticks off one key of a table of totals,
 * giving each key an equal share of the bar.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.Business.Administration
{
    public class loadingBar : Form
    {
        public Hashtable lockit = new Hashtable();
        public int maxiumum;
        /// <summary>
        /// Keys not yet ticked off. When it is empty, the next doUpdate refills it from a clone of
        /// totals, so a run starts with the first keyed call.
        /// </summary>
        private Hashtable theHashes = new Hashtable();
        public Hashtable totals;
        public string key = "";
        private IContainer components = null;
        private ProgressBar progressBar1;
        public int current;
        public loadingBar(int _Maximum)
        {
            InitializeComponent();
            progressBar1.Value = 0;
            progressBar1.Maximum = _Maximum;

        }

        private void doUpdate()
        {
            if (theHashes.Count == 0)
            { theHashes = (Hashtable)totals.Clone(); }
            if (theHashes.ContainsKey(key))
                theHashes.Remove(key);
            // Each call adds floor(Maximum / totals.Count), for example 25 for 4 keys on 100, even
            // when key was already removed.
            progressBar1.Increment((int)((float)1 / totals.Count * progressBar1.Maximum));
            // The shares are rounded down (3 totals on 100 give 99), so the last key fills the bar.
            if (theHashes.Count == 0)
                progressBar1.Value = progressBar1.Maximum;
            if (progressBar1.Value == progressBar1.Maximum)
                Close();
        }

        public void update()
        {
            progressBar1.Increment(1);
            Console.WriteLine(progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString());
            if (progressBar1.Value == progressBar1.Maximum)
                Close();
        }

        public void update(string key, Hashtable totals)
        {
            this.key = key;
            this.totals = totals;
            // Invoke runs doUpdate on the form's thread and waits for it to finish; doUpdate reads
            // key and totals from the fields set just above.
            this.Invoke(new MethodInvoker(delegate { doUpdate(); }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private delegate void doTheUpdate();

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(loadingBar));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(545, 24);
            this.progressBar1.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 24);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "loadingBar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "loadingBar";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
