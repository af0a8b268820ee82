/*
 * Tests the billed frequency screen, its list-name and total dialog, the report data path, and the
 * file import, export and spreadsheet menus, all by driving WinForms controls. GridScreen builds
 * the screen from a fixed set of CPT and addon codes and fills the grid by giving the year box a
 * data source. SetFrequency, Frequencies and Percentage then write and read grid cells by code.
 * Dialogs opened by a handler are answered by WhenDialogOpens, which polls the open forms on a
 * timer on the same UI thread. It must be armed before the call that shows the dialog. Handlers
 * are called by reflection with a null sender.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Garrirex_11;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.UIControls;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The billed frequency screen (003 Garrirex11) and its dialogs.</summary>
    public class GarrirexTests
    {
        [Fact]
        public void ScreenIsLaidOutForItsUserAndLocksWithItsLockSource()
        {
            var source = new LockSource();
            var user = new TestUser();
            using (var frm = new frmGarrirex(user, source))
            {
                // Creating the handle builds the controls that the Find calls look for.
                IntPtr handle = frm.Handle;
                Assert.Same(user, frm.SelectedUser);
                foreach (string name in new[] { "grdGarrirex", "cbxProvider", "cbxSpecialty", "cbxYear", "cbxSampling", "bttnGetBilledVisits", "grdFrequencyLists", "bttnSave", "bttnLoad", "bttnDeleteList", "treeServiceTypes", "txtCodeSearch", "bttnReports", "mnuGarrirex" })
                    Assert.Single(frm.Controls.Find(name, true));

                int unlocks = 0;
                // Counts onUnlock raises, so the test can show that Unlock fires the event exactly
                // once.
                frm.onUnlock += (s, e) => unlocks++;
                Control redacted = frm.Controls.Find("Redacted", true).Single();
                // Only the lock arrives through the source's event; unlocking goes through the
                // form's own Unlock method.
                source.RaiseLock();
                Assert.True(frm.Locked);
                // Index 0 puts the cover on top of every other control.
                Assert.Equal(0, frm.Controls.GetChildIndex(redacted));

                frm.Unlock(source, EventArgs.Empty);
                Assert.False(frm.Locked);
                Assert.Equal(1, unlocks);
            }
        }

        [Fact]
        public void FrequenciesGiveEachCodeItsShareOfItsServiceGroup()
        {
            using (var frm = GridScreen())
            {
                DataGridView grid = (DataGridView)frm.Controls.Find("grdGarrirex", true).Single();
                // The addon code and the split "A/Bx2" code come in beside the plain codes.
                Assert.Equal(new[] { "99203", "99213", "99214", "99417", "G0001" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Code"].Value.ToString()).OrderBy(c => c));

                SetFrequency(grid, "99213", 30);
                SetFrequency(grid, "99214", 10);
                SetFrequency(grid, "99203", 5);
                SetFrequency(grid, "99417", 7);

                // 99213 and 99214 are both established codes in service 1, sub-type 1, so they
                // share one group: 30 of 40 is 0.75 and 10 of 40 is 0.25.
                Assert.Equal(0.75m, Percentage(grid, "99213"));
                Assert.Equal(0.25m, Percentage(grid, "99214"));
                // A new-patient code is a group of its own.
                Assert.Equal(1m, Percentage(grid, "99203"));
                // Addon codes get no share.
                Assert.Equal(0m, Percentage(grid, "99417"));
            }
        }

        [Fact]
        public void ListNameDialogRefusesAnEmptyName()
        {
            // A name of spaces only, which must count as empty.
            using (var dialog = new frmBilledFrequencyListName("  "))
            {
                // Shown modeless so the test keeps running past Show.
                dialog.Show();
                var timer = new Timer { Interval = 50 };
                // The refusal message shown inside PerformClick is modal. The timer ticks while
                // that message runs its own loop, then closes the first form that is not the
                // dialog, so PerformClick can return.
                timer.Tick += (s, e) =>
                {
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dialog);
                    if (message == null) return;
                    timer.Stop();
                    message.Close();
                };
                timer.Start();
                ((Button)dialog.Controls.Find("bttnOK", true).Single()).PerformClick();
                timer.Dispose();
                // A refused name leaves DialogResult at None, so the dialog stays open.
                Assert.Equal(DialogResult.None, dialog.DialogResult);

                dialog.Controls.Find("txtBilledFrequencyListName", true).Single().Text = "Spring";
                ((Button)dialog.Controls.Find("bttnOK", true).Single()).PerformClick();
                // With a real name, OK closes the dialog with OK and the name comes back through
                // BilledFrequencyListName.
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Spring", dialog.BilledFrequencyListName);
            }
        }

        [Fact]
        public void TotalThatIsNoWholeNumberGivesNoTotal()
        {
            // Built with a bool instead of a name, the dialog reads UtilizationTotal from the same
            // text box the name dialog uses.
            using (var dialog = new frmBilledFrequencyListName(true))
            {
                Control total = dialog.Controls.Find("txtBilledFrequencyListName", true).Single();
                // A thousands separator and a value beyond int range both give 0 instead of a
                // partial or overflowed number.
                foreach (string pasted in new[] { "1,200", "12345678901" })
                {
                    total.Text = pasted;
                    Assert.Equal(0, dialog.UtilizationTotal);
                }
                total.Text = "400";
                // A plain whole number comes through unchanged.
                Assert.Equal(400, dialog.UtilizationTotal);
            }
        }

        [Fact]
        public void ReportDataOfTwoListsLoadsIntoTheReportWithTheirShares()
        {
            var list = new GarrirexReportList();
            // The office list holds the addon code 99417, which must stay out of the shares; the
            // national list is split evenly.
            list.Add("Office", new Dictionary<string, int> { { "99213", 30 }, { "99214", 10 }, { "99417", 4 } });
            list.Add("National", new Dictionary<string, int> { { "99213", 50 }, { "99214", 50 } });
            XDocument xml = list.ToReportXml("Utilization", new clsOfficesData { Name = "Main St" }, 2020, "12", CPTCodes(), AddonCodes(),
                new List<ProvidedServer.ServiceTypes> { new ProvidedServer.ServiceTypes { ServiceTypeID = 1, ServiceType = "Office Visit" } },
                new List<ProvidedServer.SubServiceTypes> { new ProvidedServer.SubServiceTypes { TypeID = 1, ID = 1, Type = "Established" } });
            // Inserts a displayPageNumbers element as the header's first child and hands the
            // loader that text, not the XDocument.
            string text = xml.ToString(SaveOptions.DisableFormatting).Replace("<table><Header>", "<table><Header><displayPageNumbers>True</displayPageNumbers>");

            var data = new ReportsGenerator.DataLoading.GarrirexData();
            data.LoadData(text, new ReportsGenerator.DataLoading.ReportInformation.ReportPreferences());

            // Two data sets, one for each Add call, in the order added.
            Assert.Equal(2, data.totalNumberOfDataSets);
            Assert.Equal("2020", data.dataYear);
            var visits = data.services.Single(s => s.serviceTypeID == "1");
            Assert.Equal("Office Visit", visits.serviceTypeName);
            var code = visits.serviceCodes.Single(c => c.code == "99213");
            Assert.Equal(new[] { "Office", "National" }, code.dataSets.Select(d => d.name));
            Assert.Equal(new[] { 30, 50 }, code.dataSets.Select(d => d.frequency));
            // Percent runs from 0 to 100 here, not as a fraction: 30 of 40 is 75, and 50 of 100 is
            // 50.
            Assert.Equal(new[] { 75f, 50f }, code.dataSets.Select(d => d.percent));
            // Addon codes land in a service group of their own with ID 100000000 and get 0 percent
            // in every data set.
            var addon = data.services.Single(s => s.serviceTypeID == "100000000").serviceCodes.Single();
            Assert.Equal(new[] { 0f, 0f }, addon.dataSets.Select(d => d.percent));
        }

        [Fact]
        public void ExportedCsvImportsBackIntoTheSameFrequencies()
        {
            // A fresh temp file name, so runs do not collide; the finally block removes the file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                Dictionary<string, int> exported;
                using (var frm = GridScreen())
                {
                    DataGridView grid = (DataGridView)frm.Controls.Find("grdGarrirex", true).Single();
                    // A four-digit frequency and an addon frequency are both exported, so the
                    // round trip covers codes with and without a share.
                    SetFrequency(grid, "99213", 1200);
                    SetFrequency(grid, "99417", 7);
                    exported = Frequencies(grid);
                    // Armed before the handler runs, because the save dialog blocks the handler
                    // until the timer fills in the path.
                    WhenDialogOpens("Export Billed Frequency List", d => PickFile(d, file, "Save"));
                    Invoke(frm, "exportUtilizationBilledFrequenciesToolStripMenuItem_Click");
                }
                // The first line is the header row and must begin with the code, frequency and
                // percentage columns.
                Assert.StartsWith("Code,Frequency,Percentage", File.ReadAllLines(file)[0]);

                using (var frm = GridScreen())
                {
                    DataGridView grid = (DataGridView)frm.Controls.Find("grdGarrirex", true).Single();
                    // Two forms share this title: the file chooser, and the preview with a grid,
                    // told apart by withGrid. Both timers are armed before the import starts.
                    WhenDialogOpens("Import From File", d => PickFile(d, file, "Open"));
                    WhenDialogOpens("Import From File", d => ((Button)d.Controls.Find("bttnOK", true).Single()).PerformClick(), true);
                    Invoke(frm, "importUtilizationBilledFrequenciesToolStripMenuItem_Click");
                    // The reloaded grid must hold exactly the exported frequencies, for every
                    // code.
                    Assert.Equal(exported, Frequencies(grid));
                    // 99213 holds its group's whole count (1200 of 1200, with 99214 at 0), so its
                    // share is 1.
                    Assert.Equal(1m, Percentage(grid, "99213"));
                }
            }
            finally
            {
                    File.Delete(file);
            }
        }

        [Fact]
        public void ImportByPercentageTakesEachShareOfTheEnteredTotal()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // One share is written with a percent sign and one as a bare number; both are taken as
            // percentages of the entered total.
            File.WriteAllText(file, "Code,Frequency\r\n99213,25%\r\n99214,12.5\r\n");
            try
            {
                using (var frm = GridScreen())
                {
                    DataGridView grid = (DataGridView)frm.Controls.Find("grdGarrirex", true).Single();
                    WhenDialogOpens("Import From File", d => PickFile(d, file, "Open"));
                    WhenDialogOpens("Import From File", d => ((Button)d.Controls.Find("bttnOK", true).Single()).PerformClick(), true);
                    // The total dialog gets 400: 25% of 400 is 100, and 12.5% of 400 is 50.
                    WhenDialogOpens("Utilization Total", d => { d.Controls.Find("txtBilledFrequencyListName", true).Single().Text = "400"; ((Button)d.Controls.Find("bttnOK", true).Single()).PerformClick(); });
                    Invoke(frm, "byPercentageToolStripMenuItem_Click");
                    Assert.Equal(100, Frequencies(grid)["99213"]);
                    Assert.Equal(50, Frequencies(grid)["99214"]);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ReportSavedToExcelIsWrittenAsTheMhtExcelOpens()
        {
            var list = new GarrirexReportList();
            list.Add("Office", new Dictionary<string, int> { { "99213", 30 }, { "99214", 10 } });
            string xml = list.ToReportXml("Utilization", new clsOfficesData { Name = "Main St" }, 2020, "12", CPTCodes(), AddonCodes(),
                new List<ProvidedServer.ServiceTypes> { new ProvidedServer.ServiceTypes { ServiceTypeID = 1, ServiceType = "Office Visit" } },
                new List<ProvidedServer.SubServiceTypes>()).ToString(SaveOptions.DisableFormatting);
            string xlsx = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            // The current directory applies to the whole process, so it is saved here and restored
            // in finally to keep other tests unaffected.
            string cwd = Environment.CurrentDirectory;
            // Started from the program's folder, as the README's start command does.
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(frmGarrirex).Assembly.Location);
            try
            {
                using (var options = new Mibemex.Business.Reports.Reporting.frmReportOptionsMin(xml, "Garrirex", new LockSource()))
                {
                    IntPtr handle = options.Handle;
                    ((RadioButton)options.Controls.Find("rbtnSendToExcel", true).Single()).Checked = true;
                    // The save dialog opens inside the click, so its answer is armed first.
                    WhenDialogOpens("Save As", d => PickFile(d, xlsx, "Save"));
                    // Excel itself (COM) is a host these machines lack; its error ends the click.
                    Assert.Throws<TargetInvocationException>(() => Invoke(options, "bttnPrint_Click"));
                }
                // The report is written as an .mht beside the chosen path; the test reads it after
                // the click has failed.
                string mht = File.ReadAllText(Path.ChangeExtension(xlsx, ".mht"));
                Assert.Contains("<td>99213</td>", mht);
                // 30 of 40 appears as a percent with two decimals.
                Assert.Contains("<td>75.00%</td>", mht);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                File.Delete(Path.ChangeExtension(xlsx, ".mht"));
            }
        }

        /// <summary>The screen with its grid built for 2020 from a few codes, as the year box builds it.</summary>
        private static frmGarrirex GridScreen()
        {
            // An empty service-type list is put in session data before the screen is built.
            MibemexVariables.SetData<IEnumerable<clsServiceTypesData>>("ServiceTypes", new List<clsServiceTypesData>());
            var frm = new frmGarrirex(new TestUser(), new LockSource());
            IntPtr handle = frm.Handle;
            // The code lists go into private fields before the year box gets its source, because
            // setting DataSource is what fills the grid from them.
            SetField(frm, "lstCPTCodes", CPTCodes());
            SetField(frm, "lstAddonCodes", AddonCodes());
            ComboBox year = (ComboBox)frm.Controls.Find("cbxYear", true).Single();
            year.DataSource = new List<int> { 2020 };
            return frm;
        }

        private static List<ProvidedServer.CPTCodes> CPTCodes()
        {
            // Five entries in service 1, sub-type 1: two established codes, one new-patient code,
            // a split code, and an established code that ended before the grid's year.
            DateTime begin = new DateTime(2011, 1, 1), end = new DateTime(2099, 12, 31);
            return new List<ProvidedServer.CPTCodes>
            {
                new ProvidedServer.CPTCodes { Code = "99213", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99214", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99203", ServiceTypeID = 1, SubServiceTypeID = 1, New = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99213/G0001x2", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = end },
                new ProvidedServer.CPTCodes { Code = "99215", ServiceTypeID = 1, SubServiceTypeID = 1, Established = true, BeginDate = begin, EndDate = new DateTime(2015, 12, 31) },
            };
        }

        private static List<ProvidedServer.Addon> AddonCodes()
        {
            return new List<ProvidedServer.Addon> { new ProvidedServer.Addon { Code = "99417", BeginDate = new DateTime(2011, 1, 1), EndDate = new DateTime(2099, 12, 31) } };
        }

        private static Dictionary<string, int> Frequencies(DataGridView grid)
        {
            // Maps each row's code to its frequency. The cast needs the cell to hold a boxed int,
            // and ToDictionary throws on a repeated code.
            return grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => r.Cells["Code"].Value.ToString(), r => (int)r.Cells["Frequency"].Value);
        }

        private static void Invoke(object target, string handler)
        {
            // Calls a private handler with a null sender. Any exception it throws arrives wrapped
            // in TargetInvocationException, as the report test expects.
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Acts on the next open form of that title as a user would (a form of the dialog's own, with its file list, when fileDialog).</summary>
        private static void WhenDialogOpens(string title, Action<Form> act, bool withGrid = false)
        {
            // Polls every 100 ms on the UI thread; ticks are still handled while a modal dialog
            // runs its own message loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Matches on title and visibility, and on whether a grdPreview grid is present, so
                // two dialogs with one title are told apart.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible && (f.Controls.Find("grdPreview", true).Any() == withGrid));
                if (dialog == null) return;
                // Stopped before acting, so each timer answers one dialog only.
                timer.Stop();
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        /// <summary>Types the file name into a file dialog and presses its button.</summary>
        private static void PickFile(Form dialog, string file, string button)
        {
            // The first control of exactly type ComboBox with an editable drop-down is taken as
            // the file name box; subclasses are skipped.
            Control name = All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = file;
            // Button text is compared with & removed, so a mnemonic such as &Save still matches.
            All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Yields every descendant depth first, each parent before its children.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static void SetFrequency(DataGridView grid, string code, int frequency)
        {
            // Exactly one row must carry the code, or Single throws.
            grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Code"].Value.ToString() == code).Cells["Frequency"].Value = frequency;
        }

        private static decimal Percentage(DataGridView grid, string code)
        {
            // Reads the cell as decimal, so shares compare exactly with decimal literals such as
            // 0.75m.
            return Convert.ToDecimal(grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Code"].Value.ToString() == code).Cells["Percentage"].Value);
        }

        private class LockSource : iLockable
        {
            public event EventHandler onLock;
            public event EventHandler onUnlock;
            public bool Locked { get; set; }
            public void Lock(object sender, EventArgs e) { }
            public void Unlock(object sender, EventArgs e) { }
            public iLoginUser SelectedUser { get; set; }
            public void RaiseLock() { onLock(this, EventArgs.Empty); }
        }

        private class TestUser : iLoginUser
        {
            /// <summary>
            /// Grants every permission asked for.
            /// </summary>
            public bool HasPermission(string permission) { return true; }
            public bool IsMibemexUser { get { return true; } }
            public string UserID { get { return "u1"; } }
            public string UserDisplay { get { return "Coder"; } }
            public string UserName { get { return "coder"; } }
            public string FirstName { get { return ""; } }
            public string LastName { get { return ""; } }
            public Dictionary<string, clsOfficesData> OfficeLookup { get { return new Dictionary<string, clsOfficesData>(); } }
            public IEnumerable<iLoginUserOffice> UserOfficeSet { get { return new iLoginUserOffice[0]; } }
            public void SetOfficeVisibility(string officeID, bool isVisible) { }
            public void ReplaceUserOffices(iLoginUser newOfficeUser) { }
        }
    }
}
