/*
 * Builds a two-tab Preferences dialog in code, then gives its controls to a clsPreferences
 * instance before wiring handlers and loading the general and point settings. Save stores only the
 * point preferences and closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.Business.Preferences
{
    /// <summary>
    /// The Preferences screen: the controls that clsPreferences finds by name and binds (default exam type,
    /// code search by code or description, RVU type, consult verification) and the office's point preferences.
    /// </summary>
    public class frmPreferences : Form
    {
        private readonly clsPreferences cls_Preferences = new clsPreferences();
        private Button bttnSave, bttnClose;

        public frmPreferences()
        {
            // Every named control must exist before the form's Controls collection is handed to
            // SetControls on the next line.
            InitializeComponent();
            cls_Preferences.SetControls(Controls);
            cls_Preferences.SetHandlers();
            cls_Preferences.LoadPreferenceSettings();
            cls_Preferences.LoadPointPreferences();
        }

        private void InitializeComponent()
        {
            Text = "Preferences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(560, 470);
            var tabs = new TabControl { Name = "tabPreferences", Location = new Point(8, 8), Size = new Size(544, 420) };
            var tabGeneral = new TabPage("General") { Name = "tabGeneral" };
            var tabPoints = new TabPage("Points") { Name = "tabPoints" };
            tabs.TabPages.AddRange(new[] { tabGeneral, tabPoints });

            int row = 0;
            T General<T>(string caption, T control) where T : Control
            {
                tabGeneral.Controls.Add(new Label { Text = caption, Location = new Point(10, 14 + row * 30), Size = new Size(190, 20) });
                control.Location = new Point(205, 10 + row++ * 30);
                control.Width = 200;
                tabGeneral.Controls.Add(control);
                return control;
            }
            General("Default exam type:", new ComboBox { Name = "cboExamTypes" });
            General("Diagnosis search by:", new ComboBox { Name = "cboDxAutoText" });
            General("CPT search by:", new ComboBox { Name = "cboCPTAutoText" });
            var grpRVU = General("RVU type:", new GroupBox { Name = "grpRVU", Height = 110 });
            row += 3;
            string[] rvus = { "rbtnRVUWork", "Work", "rbtnRVUPE", "Practice expense", "rbtnRVUMalpractice", "Malpractice", "rbtnRVUTotal", "Total" };
            for (int i = 0; i < 4; i++)
                grpRVU.Controls.Add(new RadioButton { Name = rvus[i * 2], Text = rvus[i * 2 + 1], Tag = (i + 1).ToString(), Location = new Point(10, 16 + i * 22), Size = new Size(180, 20) });
            General("", new CheckBox { Name = "cbxRequireConsultVerification", Text = "Require consult verification" });

            void Points(string caption, int x, int y, params Control[] controls)
            {
                tabPoints.Controls.Add(new Label { Text = caption, Location = new Point(x, y + 4), Size = new Size(110, 20) });
                for (int i = 0; i < controls.Length; i++)
                {
                    controls[i].Location = new Point(x + 112 + i * 58, y);
                    controls[i].Width = 54;
                    tabPoints.Controls.Add(controls[i]);
                }
            }
            TextBox Box(string name) => new TextBox { Name = name };
            ComboBox Numbers(string name, int from, int to, int step) => new ComboBox { Name = name, DataSource = Enumerable.Range(0, (to - from) / step + 1).Select(i => (from + i * step).ToString()).ToList() };
            Points("Variance +1..+5:", 10, 10, Enumerable.Range(1, 5).Select(i => (Control)Box("txtVar" + i)).ToArray());
            Points("Variance -1..-5:", 10, 38, Enumerable.Range(1, 5).Select(i => (Control)Box("txtVarNeg" + i)).ToArray());
            Points("Wrong category:", 10, 66, Box("txtWC"));
            Points("Teaching physician:", 10, 94, Box("txtTP"));
            Points("Incident to:", 10, 122, Box("txtIncidentTo"));
            Points("No code:", 10, 150, Box("txtNoCode"));
            Points("Diagnosis error:", 270, 66, Box("txtDx"));
            Points("Procedure error:", 270, 122, Box("txtProc"));
            var grpDx = new GroupBox { Name = "grpDx", Location = new Point(440, 56), Size = new Size(90, 54) };
            grpDx.Controls.Add(new RadioButton { Name = "rbtnPerDx", Text = "Each", Location = new Point(6, 12), Size = new Size(80, 18) });
            grpDx.Controls.Add(new RadioButton { Name = "rbtnAllDx", Text = "All", Location = new Point(6, 30), Size = new Size(80, 18), Checked = true });
            var grpProc = new GroupBox { Name = "grpProc", Location = new Point(440, 112), Size = new Size(90, 54) };
            grpProc.Controls.Add(new RadioButton { Name = "rbtnPerProc", Text = "Each", Location = new Point(6, 12), Size = new Size(80, 18) });
            grpProc.Controls.Add(new RadioButton { Name = "rbtnAllProc", Text = "All", Location = new Point(6, 30), Size = new Size(80, 18), Checked = true });
            tabPoints.Controls.AddRange(new Control[] { grpDx, grpProc });
            Points("Percent min 1..5:", 10, 190, Enumerable.Range(1, 5).Select(i => (Control)Numbers("cboPercentMin" + i, 0, 100, 5)).ToArray());
            Points("Percent max 1..5:", 10, 218, Enumerable.Range(1, 5).Select(i => (Control)Numbers("cboPercentMax" + i, 0, 100, 5)).ToArray());
            Points("Months 1..3:", 10, 246, Enumerable.Range(1, 3).Select(i => (Control)Numbers("cboMonths" + i, 1, 12, 1)).ToArray());
            Points("Days 1..2:", 10, 274, Enumerable.Range(1, 2).Select(i => (Control)Numbers("cboDays" + i, 0, 90, 5)).ToArray());
            Points("Re-audit days:", 10, 302, Numbers("cboReauditDays", 0, 365, 5));
            Points("Notification:", 10, 330, new DateTimePicker { Name = "dtpNotificationBegin", Format = DateTimePickerFormat.Short }, new DateTimePicker { Name = "dtpNotificationEnd", Format = DateTimePickerFormat.Short });
            foreach (var picker in tabPoints.Controls.OfType<DateTimePicker>())
                picker.Width = 100;
            tabPoints.Controls["dtpNotificationEnd"].Left += 50;

            bttnSave = new Button { Name = "bttnSave", Text = "&Save", Location = new Point(376, 436), Size = new Size(85, 26) };
            bttnSave.Click += (s, e) => { cls_Preferences.SavePointPreferences(); DialogResult = DialogResult.OK; };
            bttnClose = new Button { Name = "bttnClose", Text = "&Close", Location = new Point(467, 436), Size = new Size(85, 26), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { tabs, bttnSave, bttnClose });
            CancelButton = bttnClose;
        }
    }
}
