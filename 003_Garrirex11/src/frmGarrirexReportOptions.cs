/*
 * Offers a report title, a data year from 2011 to the current year and a checked list of data
 * sets, then turns the checked sets into one report. Load fills the list once, from the office's
 * saved billed frequency lists and one national entry per specialty. Report checks the count,
 * computes national frequencies for the chosen year, builds report XML and opens
 * frmReportOptionsMin with it. The form also follows its owner's lock: the constructor subscribes
 * Lock to the owner's onLock, a full-size panel covers the inputs until frmUnlock succeeds, and
 * FormClosed removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.Business.Reports.Reporting;

namespace Garrirex_11
{
    /// <summary>
    /// The billed frequency report's options: the user picks 2 to 5 data sets (the office's saved
    /// lists and the national data of a specialty) and a year; the report data goes to the report
    /// options dialog as the "Garrirex" report. Abort from it (or from unlocking) is this dialog's
    /// result too.
    /// </summary>
    public class frmGarrirexReportOptions : Form, iLockable
    {
        /// <summary>
        /// One entry of clbDataSets, shown by Name. A saved list carries Frequencies and maybe
        /// Sampling, with SpecialtyID null. A national entry carries only SpecialtyID, and a
        /// non-null SpecialtyID is how bttnReport_Click tells the two apart.
        /// </summary>
        private class DataSetItem
        {
            public string Name;
            public string SpecialtyID;
            public Dictionary<string, int> Frequencies;
            public int? Sampling;
            public override string ToString() { return Name; }
        }

        /// <summary>
        /// Inclusive bounds on the checked count, enforced in bttnReport_Click. label3 states the
        /// same range as literal text, so both must change together.
        /// </summary>
        private const int MIN_DATASETS = 2;
        private const int MAX_DATASETS = 5;

        private List<ProvidedServer.NationalBilledData> lstNationalBilledData;
        private List<OfficeServer.Specialties> lstSpecialties;
        private List<ProvidedServer.CPTCodes> lstCPTCodes;
        private List<ProvidedServer.Addon> lstAddonCodes;
        private List<ProvidedServer.ServiceTypes> lstServiceTypes;
        private List<ProvidedServer.SubServiceTypes> lstSubServiceTypes;
        private iLockable LockSource;

        private IContainer components = null;
        private Label label1;
        private TextBox txtTitle;
        private Label label2;
        private ComboBox cbxYear;
        private Label label3;
        private CheckedListBox clbDataSets;
        private Button bttnReport;
        private Button bttnCancel;
        private Panel Redacted;
        private Label lblUnlock;

        /// <summary>
        /// The constructor only keeps the lists, and nothing is read until Load and Report. The
        /// handler added to the owner's onLock is removed in FormClosed; without that, the owner
        /// would keep calling Lock on a closed form.
        /// </summary>
        public frmGarrirexReportOptions(List<ProvidedServer.NationalBilledData> _NationalBilledData, List<OfficeServer.Specialties> _Specialties,
            List<ProvidedServer.CPTCodes> _CPTCodes, List<ProvidedServer.Addon> _AddonCodes,
            List<ProvidedServer.ServiceTypes> _ServiceTypes, List<ProvidedServer.SubServiceTypes> _SubServiceTypes, iLockable owner)
        {
            InitializeComponent();
            lstNationalBilledData = _NationalBilledData;
            lstSpecialties = _Specialties;
            lstCPTCodes = _CPTCodes;
            lstAddonCodes = _AddonCodes;
            lstServiceTypes = _ServiceTypes;
            lstSubServiceTypes = _SubServiceTypes;
            LockSource = owner;
            if (LockSource != null)
            {
                SelectedUser = LockSource.SelectedUser;
                LockSource.onLock += Lock;
            }
        }

        private void frmGarrirexReportOptions_Load(object sender, EventArgs e)
        {
            List<int> lstYears = new List<int>();
            for (int i = 2011; i <= DateTime.Today.Year; i++)
            {
                lstYears.Add(i);
            }
            cbxYear.DataSource = lstYears;
            cbxYear.SelectedIndex = cbxYear.Items.Count - 1;

            //the office's saved lists
            string str_OfficeID = MibemexVariables.GetData<string>("OfficeID");
            // ToList runs the query to the end before the loop, and each item keeps only its
            // decoded dictionary, so nothing uses the context after it is disposed.
            using (OfficeServer.efOffice ef_Office = new Mibemex.DataAccess.Office.clsOffice().GetEntity(false))
            {
                foreach (OfficeServer.BilledFrequency l in ef_Office.BilledFrequency.Where(l => l.OfficeID == str_OfficeID).OrderBy(l => l.BilledFrequencyListName).ToList())
                {
                    int? year, sampling;
                    // The stored year only labels the entry, so a list saved for year Y shows as
                    // "Name (Y)". Its frequencies are used as saved, whatever year the combo box
                    // holds.
                    Dictionary<string, int> dic_Frequencies = GarrirexReportList.ReadListData(l.BilledFrequencyData, out year, out sampling);
                    clbDataSets.Items.Add(new DataSetItem
                    {
                        Name = l.BilledFrequencyListName + (year.HasValue ? " (" + year + ")" : ""),
                        Frequencies = dic_Frequencies,
                        Sampling = sampling
                    });
                }
            }

            //the national data of each specialty
            foreach (OfficeServer.Specialties s in lstSpecialties.Where(s => !string.IsNullOrEmpty(s.SpecialtyID)))
            {
                // National entries hold no frequencies yet; they are computed at report time for
                // the chosen year. Specialties with an empty ID are skipped, so every national
                // entry has a non-null SpecialtyID.
                clbDataSets.Items.Add(new DataSetItem { Name = "National " + s.Specialty, SpecialtyID = s.SpecialtyID });
            }
        }

        private void bttnReport_Click(object sender, EventArgs e)
        {
            // CheckedItems keeps the list's order, not the order of ticking, so the data sets
            // enter the report in list order.
            List<DataSetItem> lstChecked = clbDataSets.CheckedItems.Cast<DataSetItem>().ToList();
            // With 1 or 6 sets checked, the user gets an information message and the form stays
            // open for a new choice.
            if (lstChecked.Count < MIN_DATASETS || lstChecked.Count > MAX_DATASETS)
            {
                frmError _frmError = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgProduct = DialogProduct.Garrirex,
                    DlgType = DialogType.Information,
                    DlgTitle = "Billed Frequency Report",
                    DlgReason = "Please choose from " + MIN_DATASETS + " to " + MAX_DATASETS + " data sets to compare.",
                    DlgMessage = ""
                });
                _frmError.ShowDialog(this);
                return;
            }

            int year = (int)cbxYear.SelectedItem;
            GarrirexReportList _GarrirexReportList = new GarrirexReportList();
            foreach (DataSetItem item in lstChecked)
            {
                _GarrirexReportList.Add(item.Name, item.SpecialtyID != null ? GarrirexReportList.NationalFrequencies(lstNationalBilledData, item.SpecialtyID, year) : item.Frequencies);
            }
            // Sampling comes from the first checked saved list that has one, else 12. For example,
            // checking National X, List A without sampling and List B with 6 gives "6".
            DataSetItem first = lstChecked.FirstOrDefault(i => i.Sampling.HasValue);
            string str_Sampling = (first != null ? first.Sampling.Value : 12).ToString();

            Mibemex.DataAccess.Office.Office.clsOfficesData office = new Mibemex.DataAccess.Office.Office.Offices().GetOffice(MibemexVariables.GetData<string>("OfficeID"), true);
            XDocument xdoc_Report = _GarrirexReportList.ToReportXml(txtTitle.Text, office, year, str_Sampling, lstCPTCodes, lstAddonCodes, lstServiceTypes, lstSubServiceTypes);

            // Report leaves this form open, because bttnReport has no DialogResult. Only Abort
            // from the report dialog closes this form, by setting this form's DialogResult.
            using (frmReportOptionsMin frm = new frmReportOptionsMin(xdoc_Report.ToString(SaveOptions.DisableFormatting), "Garrirex", this))
            {
                if (frm.ShowDialog(this) == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                }
            }
        }

        private void frmGarrirexReportOptions_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (LockSource != null)
            {
                LockSource.onLock -= Lock;
            }
        }

        #region iLockable

        /// <summary>
        /// Lock raises onLock after locking itself, which passes the lock on to this form's own
        /// subscribers. onUnlock fires each time Locked is set to false.
        /// </summary>
        public event EventHandler onLock;
        public event EventHandler onUnlock;

        bool _locked;
        /// <summary>
        /// The Redacted panel fills the form, so bringing it to the front covers every input and
        /// button, and sending it back uncovers them. Setting false raises onUnlock even if the
        /// form was not locked.
        /// </summary>
        public bool Locked
        {
            get
            {
                return _locked;
            }
            set
            {
                _locked = value;
                if (value)
                {
                    this.Redacted.BringToFront();
                    this.Redacted.Focus();
                }
                else
                {
                    this.Redacted.SendToBack();
                    this.Focus();
                    if (onUnlock != null)
                    {
                        onUnlock(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Has the EventHandler signature so that the constructor can attach it to the owner's
        /// onLock.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            this.Locked = true;
            if (onLock != null)
            {
                onLock(this, e);
            }
        }

        public void Unlock(object sender, EventArgs e)
        {
            this.Locked = false;
        }

        public Mibemex.DataAccess.Office.User.iLoginUser SelectedUser { get; set; }

        /// <summary>
        /// Both the panel and its label are wired here. OK from frmUnlock unlocks the form, Abort
        /// closes this modal form with Abort, and any other answer leaves it locked.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock frm_Unlock = new frmUnlock(this.SelectedUser))
            {
                DialogResult dr_Result = frm_Unlock.ShowDialog(this);
                if (dr_Result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (dr_Result == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Redacted is added last, so it starts behind every other control until Locked brings it
        /// forward. bttnCancel is also the CancelButton, so Esc closes the form with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtTitle = new TextBox();
            this.label2 = new Label();
            this.cbxYear = new ComboBox();
            this.label3 = new Label();
            this.clbDataSets = new CheckedListBox();
            this.bttnReport = new Button();
            this.bttnCancel = new Button();
            this.Redacted = new Panel();
            this.lblUnlock = new Label();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Report Title";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new Point(15, 28);
            this.txtTitle.MaxLength = 100;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new Size(300, 20);
            this.txtTitle.TabIndex = 1;
            this.txtTitle.Text = "Billed Frequency Report";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 56);
            this.label2.Name = "label2";
            this.label2.Text = "Data Year";
            // 
            // cbxYear
            // 
            this.cbxYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxYear.Location = new Point(15, 72);
            this.cbxYear.Name = "cbxYear";
            this.cbxYear.Size = new Size(120, 21);
            this.cbxYear.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 102);
            this.label3.Name = "label3";
            this.label3.Text = "Data sets to compare (2 to 5)";
            // 
            // clbDataSets
            // 
            this.clbDataSets.CheckOnClick = true;
            this.clbDataSets.Location = new Point(15, 118);
            this.clbDataSets.Name = "clbDataSets";
            this.clbDataSets.Size = new Size(300, 184);
            this.clbDataSets.TabIndex = 3;
            // 
            // bttnReport
            // 
            this.bttnReport.BackColor = Color.WhiteSmoke;
            this.bttnReport.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnReport.ForeColor = Color.Maroon;
            this.bttnReport.Location = new Point(232, 312);
            this.bttnReport.Name = "bttnReport";
            this.bttnReport.Size = new Size(83, 27);
            this.bttnReport.TabIndex = 4;
            this.bttnReport.Text = "Report";
            this.bttnReport.UseVisualStyleBackColor = false;
            this.bttnReport.Click += new EventHandler(this.bttnReport_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = Color.WhiteSmoke;
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = Color.Maroon;
            this.bttnCancel.Location = new Point(15, 312);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new Size(83, 27);
            this.bttnCancel.TabIndex = 5;
            this.bttnCancel.Text = "Close";
            this.bttnCancel.UseVisualStyleBackColor = false;
            // 
            // Redacted
            // 
            this.Redacted.BackColor = Color.LightGray;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Dock = DockStyle.Fill;
            this.Redacted.Name = "Redacted";
            this.Redacted.TabIndex = 6;
            this.Redacted.Click += new EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new Point(70, 150);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new EventHandler(this.Redacted_Click);
            // 
            // frmGarrirexReportOptions
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new Size(330, 350);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxYear);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.clbDataSets);
            this.Controls.Add(this.bttnReport);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.Redacted);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGarrirexReportOptions";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Billed Frequency Report";
            this.Load += new EventHandler(this.frmGarrirexReportOptions_Load);
            this.FormClosed += new FormClosedEventHandler(this.frmGarrirexReportOptions_FormClosed);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
