/*
 * Builds a bordered panel with a read-only source row grid above a target row grid, each with its
 * label, plus a group of two radio buttons that decides the match.
 */
using System.Windows.Forms;

namespace Mibemex.Business.Sync
{
    /// <summary>
    /// One possible match of the merge: the source and target rows, and whether they are the same
    /// record (use target, tag "3") or different (add the source, tag "2"). The twin of
    /// SyncConflictControl without the new ID and password boxes; frmSyncConflictInterface finds
    /// its parts by their tags.
    /// </summary>
    public class MergeMatchControl : UserControl
    {
        public DataGridView dgvTarget;
        public DataGridView dgvSource;
        public GroupBox gbxSameOrDiff;
        /// <summary>
        /// Starts checked, so each match defaults to "same, use target" until the user picks the
        /// other button.
        /// </summary>
        public RadioButton rbtnSameUseTarget;
        public RadioButton rbtnDifferent;
        private Label label1;
        private Label label2;

        public MergeMatchControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.dgvTarget = new DataGridView();
            this.dgvSource = new DataGridView();
            this.gbxSameOrDiff = new GroupBox();
            this.rbtnSameUseTarget = new RadioButton();
            this.rbtnDifferent = new RadioButton();
            this.label1 = new Label();
            this.label2 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSource)).BeginInit();
            this.gbxSameOrDiff.SuspendLayout();
            this.SuspendLayout();

            foreach (DataGridView dgv in new[] { this.dgvSource, this.dgvTarget })
            {
                dgv.AllowUserToAddRows = false;
                dgv.AllowUserToDeleteRows = false;
                dgv.AllowUserToOrderColumns = true;
                dgv.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                dgv.MultiSelect = false;
                dgv.ReadOnly = true;
                dgv.ScrollBars = ScrollBars.Horizontal;
                dgv.SelectionMode = DataGridViewSelectionMode.CellSelect;
                dgv.Size = new System.Drawing.Size(555, 75);
            }
            this.dgvSource.Location = new System.Drawing.Point(47, 81);
            this.dgvSource.Name = "dgvSource";
            this.dgvSource.Tag = "source";
            this.dgvTarget.Location = new System.Drawing.Point(47, 162);
            this.dgvTarget.Name = "dgvTarget";
            this.dgvTarget.Tag = "target";

            this.gbxSameOrDiff.Controls.Add(this.rbtnSameUseTarget);
            this.gbxSameOrDiff.Controls.Add(this.rbtnDifferent);
            this.gbxSameOrDiff.Location = new System.Drawing.Point(3, 3);
            this.gbxSameOrDiff.Name = "gbxSameOrDiff";
            this.gbxSameOrDiff.Size = new System.Drawing.Size(250, 72);
            this.gbxSameOrDiff.Tag = "1";
            this.gbxSameOrDiff.Text = "Possible match";

            this.rbtnSameUseTarget.AutoSize = true;
            this.rbtnSameUseTarget.Checked = true;
            this.rbtnSameUseTarget.Location = new System.Drawing.Point(6, 19);
            this.rbtnSameUseTarget.Name = "rbtnSameUseTarget";
            this.rbtnSameUseTarget.Tag = "3";
            this.rbtnSameUseTarget.Text = "These are the same (use target)";

            this.rbtnDifferent.AutoSize = true;
            this.rbtnDifferent.Location = new System.Drawing.Point(6, 42);
            this.rbtnDifferent.Name = "rbtnDifferent";
            this.rbtnDifferent.Tag = "2";
            this.rbtnDifferent.Text = "These are different (add source)";

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 81);
            this.label1.Text = "Source";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 162);
            this.label2.Text = "Target";

            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.dgvTarget);
            this.Controls.Add(this.dgvSource);
            this.Controls.Add(this.gbxSameOrDiff);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "MergeMatchControl";
            this.Size = new System.Drawing.Size(605, 243);
            this.Tag = "matchControl";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSource)).EndInit();
            this.gbxSameOrDiff.ResumeLayout(false);
            this.gbxSameOrDiff.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
