/*
 * Drives the office management window and its CSV import dialog with no user input, using real
 * forms, reflection into private members and an EF command interceptor. One test opens the window
 * on each of its ten tab tags and checks layout and wiring. Others run the private grid search,
 * write a grid to a temporary CSV and read it back through the import dialog, and build audit rows
 * from the static management log. That log is shared static state, so the tests that use it clear
 * it before and after. The send test registers an in-memory table store with DbInterception and
 * removes it in a finally block so later tests do not see it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business.Management;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.FlatFile;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Specialties;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The office management window (005 Management) and its import dialog.</summary>
    public class ManagementTests
    {
        /// <summary>
        /// Walks the control tree depth first, yielding each control before its descendants, so
        /// buttons and grids inside nested panels and split containers are found too; the walk is
        /// lazy and reads the tree as it is enumerated.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }

        /// <summary>
        /// Reads the non-public Events list that every Component keeps, then looks up the key
        /// Control uses for Click.
        /// </summary>
        private static bool HasClickHandler(Control c)
        {
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
            // The key is tried as ClickEvent and then as EventClick, so whichever of these private
            // static fields Control declares is used; if neither exists, key is null and the next
            // call throws.
            FieldInfo key = typeof(Control).GetField("ClickEvent", BindingFlags.NonPublic | BindingFlags.Static)
                ?? typeof(Control).GetField("EventClick", BindingFlags.NonPublic | BindingFlags.Static);
            // A non-null entry means at least one handler was added to Click; it does not say
            // which handler.
            return events[key.GetValue(null)] != null;
        }

        [Fact]
        public void ManagementWindowOpensOnEachTabWithItsControlsLaidOutAndWired()
        {
            var office = new clsOfficesData { OfficeID = "O1", Name = "Office One" };
            // Each tag names a tab, and the form is expected to select the tab whose Tag equals
            // the string passed to its constructor.
            string[] tags = { "Patient", "Attending Provider", "Requesting Provider", "Resident", "Fee Schedule", "Note Macros", "Modifier", "Specialty", "Risk Elements", "Payor" };
            foreach (string tag in tags)
            {
                using (var frm = new frmManagement(tag, office, null, null))
                {
                    // The form's loading-image helper is closed before the tab is inspected.
                    frm.cls_LoadingImage.CloseWorkingImage();
                    // Passing false to Find searches only the form's direct children, and Single
                    // fails if the tab control is missing, nested or duplicated.
                    var tabs = (TabControl)frm.Controls.Find("tabcManagement", false).Single();
                    Assert.Equal(10, tabs.TabPages.Count);
                    Assert.Equal(tag, tabs.SelectedTab.Tag);
                    Assert.Equal("Office Management", frm.Text);

                    TabPage page = tabs.SelectedTab;
                    // The form is never shown, so layout is run by hand on the page and then on
                    // its only TableLayoutPanel before any size is read.
                    page.PerformLayout();
                    var panel = page.Controls.OfType<TableLayoutPanel>().Single();
                    panel.PerformLayout();
                    // Buttons that are hidden, or whose parent is hidden, are skipped, so only the
                    // buttons a tab shows must be wired and sized.
                    foreach (Button button in AllControls(page).OfType<Button>().Where(b => b.Visible && b.Parent.Visible))
                    {
                        Assert.True(HasClickHandler(button), tag + ": " + button.Name + " is not wired");
                        Assert.True(button.Width > 0 && button.Height > 0, tag + ": " + button.Name + " has no size");
                    }
                    // The grid (or list) fills the lower part of the tab, below the buttons.
                    Control list = AllControls(page).First(c => c is DataGridView || c is ListBox || c is SplitContainer);
                    // A height above 100 pixels is taken as proof that layout stretched the list,
                    // rather than leaving it at zero or a small default.
                    Assert.True(list.Height > 100, tag + ": " + list.Name + " is not laid out");
                }
            }
        }

        [Fact]
        public void GridSearchFiltersRowsOnTheChosenColumnTakingQuotesAndWildcardsLiterally()
        {
            // The values hold an apostrophe, a percent sign and square brackets, which are quote
            // and wildcard characters in DataView RowFilter syntax, plus one numeric string.
            var dt = new DataTable();
            dt.Columns.Add("Provider ID");
            dt.Columns.Add("Last Name");
            dt.Rows.Add("A1", "O'Brien");
            dt.Rows.Add("A2", "50% Off");
            dt.Rows.Add("A3", "Smith [Jr]");
            dt.Rows.Add("A4", "5000");
            using (var frm = new frmManagement("Attending Provider", new clsOfficesData { OfficeID = "O1" }, null, null))
            using (var grid = new DataGridView { DataSource = dt })
            {
                // SearchDataGridView is private, so it is reached by reflection and called with
                // the grid, the column name and the search text.
                MethodInfo search = typeof(frmManagement).GetMethod("SearchDataGridView", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<string, string, string[]> shown = (field, value) =>
                {
                    search.Invoke(frm, new object[] { grid, field, value });
                    // The result is read through the table's DefaultView, so the search is
                    // expected to filter that view rather than hide grid rows.
                    return dt.DefaultView.Cast<DataRowView>().Select(r => (string)r["Provider ID"]).ToArray();
                };
                // The match is expected to ignore case and contain the text: 'o'b' finds O'Brien,
                // and the apostrophe must not end the filter string.
                Assert.Equal(new[] { "A1" }, shown("Last Name", "o'b"));
                // '50%' matches only '50% Off' and not '5000', so the percent sign is taken as
                // text and not as a wildcard.
                Assert.Equal(new[] { "A2" }, shown("Last Name", "50%"));
                Assert.Equal(new[] { "A3" }, shown("Last Name", "[Jr]"));
                // Text that is only whitespace removes the filter, and all four rows show again.
                Assert.Equal(new[] { "A1", "A2", "A3", "A4" }, shown("Last Name", "  "));
                // '4' on Provider ID finds only A4, so the search uses the chosen column and not
                // Last Name.
                Assert.Equal(new[] { "A4" }, shown("Provider ID", "4"));
            }
        }

        [Fact]
        public void ExportedGridReadsBackThroughTheImportDialogWithTheSameRows()
        {
            // The table mixes text that needs CSV quoting (a comma, embedded double quotes), a
            // bool column and an object column that is hidden in the grid.
            var dt = new DataTable();
            dt.Columns.Add("Provider ID");
            dt.Columns.Add("Last Name");
            dt.Columns.Add("First Name");
            dt.Columns.Add("Archived", typeof(bool));
            dt.Columns.Add("Data", typeof(object));
            dt.Rows.Add("AP1", "Smith, Jr.", "Ann \"Annie\"", true, new object());
            dt.Rows.Add("AP2", "Doe", "Bob", false, new object());
            // A GUID-named file in the temp folder avoids clashes between runs; the finally block
            // deletes it even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // Setting a BindingContext lets the DataSource bind, so the grid builds its columns
            // and rows without being placed on a form.
            using (var grid = new DataGridView { BindingContext = new BindingContext(), DataSource = dt })
            {
                // Hiding Data is expected to keep it out of the export, since only four column
                // names are read back.
                grid.Columns["Data"].Visible = false;
                try
                {
                    clsManagement.WriteGridToCSV(grid, file);
                    using (var import = new frmImport { origin = "AttendingProvider" })
                    {
                        import.LoadFile(file);
                        // The grid's "Archived" arrives as the "Archive" the attending provider import reads.
                        Assert.Equal(new[] { "Provider ID", "Last Name", "First Name", "Archive" }, import.resultDT.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                        // Rows are compared after turning Archived into its string form, so the
                        // bool is expected back as True or False text, with the comma and quotes
                        // restored exactly.
                        Assert.Equal(dt.Rows.Cast<DataRow>().Select(r => new[] { r[0], r[1], r[2], r[3].ToString() }), import.resultDT.Rows.Cast<DataRow>().Select(r => r.ItemArray));
                    }
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void ManagementLogRowCarriesTheGatheredItemsVisitsAndChanges()
        {
            // The management log is static and shared, so it is cleared first to keep entries from
            // other tests out of the built row.
            clsManagement.ClearManagementLog();
            var before = new clsPatientData { PatientID = "P1", OfficeID = "O1", FirstName = "Ann", LastName = "Lee", DOB = "", Gender = "Female" };
            var after = new clsPatientData { PatientID = "P1", OfficeID = "O1", FirstName = "Anne", LastName = "Lee", DOB = "", Gender = "Female" };
            // Three entries are logged: a full patient object with a visits document holding V1, a
            // bare ID P2, and the field differences between before and after; MakeManagementLogRow
            // then folds all three into one audit row.
            clsManagement.LogManagement(after, "Patient", XDocument.Parse("<table><row><visitID>V1</visitID></row></table>"));
            clsManagement.LogManagement("P2", "Patient");
            clsManagement.getChanges(before, after, (int)LogArea.Patient);

            // The action and area arrive as display text ('Edited', 'Patient') and are expected to
            // map to the LogAction and LogArea values.
            AuditTrailData row = clsManagement.MakeManagementLogRow(null, "Edited", "Patient", null);
            Assert.Equal((int)LogArea.Patient, row.AreaID);
            Assert.Equal((int)LogAction.Edited, row.ActionID);
            Assert.Equal(new[] { "P1", "P2" }, row.PrimaryIds.Descendants("UID").Select(e => e.Value));
            // The displayed name is last name, comma, first name, taken from the logged object, so
            // it shows the edited first name Anne.
            Assert.Equal("Lee, Anne", row.PrimaryIds.Descendants("displayedName").First().Value);
            Assert.Equal(new[] { "V1" }, row.AffectedIDs.Descendants("visitID").Select(e => e.Value));
            // Only FirstName differs between the two patients, which gives one entry formatted as
            // label, old value, arrow, new value.
            Assert.Equal(new[] { "First Name - Ann --> Anne" }, row.Columns.Descendants("Change").Select(e => e.Value));

            // 'Sent To' maps to LogAction.Sent, and the last argument, O2, is expected among the
            // OfficeID elements of the row's office XML.
            AuditTrailData sent = clsManagement.MakeManagementLogRow(null, "Sent To", "Attending Provider", "O2");
            Assert.Equal((int)LogAction.Sent, sent.ActionID);
            Assert.Equal((int)LogArea.AttendingProvider, sent.AreaID);
            Assert.Contains("O2", sent.OfficeXML.Descendants("OfficeID").Select(e => e.Value));
            // Cleared again so later tests start with an empty log.
            clsManagement.ClearManagementLog();
        }

        // The office tables, read through EF's ordered list, whose outer columns are its inner query's.
        class OrderedOfficeTables : OfficeTables
        {
            public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> context)
            {
                // The alias is rewritten before the base class handles the command, because the
                // base class only ever sees the rewritten text.
                command.CommandText = command.CommandText.Replace("[Project1]", "[Extent1]");
                base.ReaderExecuting(command, context);
            }
        }

        [Fact]
        public void ClosingTheOverwriteQuestionWhileSendingLeavesNoLogForTheNextSave()
        {
            // Session values are set, and then the office connection settings are set so that a
            // connection string can be built; the commands sent over it are answered by the
            // interceptor.
            Program.SetSessionValues();
            foreach (string key in new[] { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword" })
                MibemexVariables.SetData(key, "localhost");
            MibemexVariables.SetData("IsWindowsAuthentication", true);
            var office = new OrderedOfficeTables();
            // Two specialties are seeded in office O2 with numbers 1 and 2, which the sent
            // specialties share, so each send meets an existing row and asks whether to overwrite
            // it.
            foreach (string number in new[] { "1", "2" })
                office.Insert("Specialties", new Dictionary<string, object> { ["SpecialtyID"] = "S" + number, ["OfficeID"] = "O2", ["Specialty"] = "Old " + number, ["SpecialtyNumber"] = number, ["Revision"] = 1, ["RevisionDate"] = DBNull.Value });
            var sent = new[] { "1", "2" }.Select(n => new clsSpecialtiesData { SpecialtyID = "N" + n, OfficeID = "O1", Specialty = "New " + n, SpecialtyNumber = n }).ToArray();
            var connection = new OfficeConnection();
            // The store is registered with EF for the whole process, and the finally block removes
            // it so other tests reach their own stores.
            DbInterception.Add(office);
            try
            {
                clsManagement.ClearManagementLog();
                // Yes overwrites the first specialty; the question about the second is closed.
                var asked = new List<frmError>();
                // WhileShown runs the send and calls the callback for each frmError it sees; the
                // same dialog can be reported more than once, so a list records which dialogs were
                // already answered.
                StartTests.WhileShown<frmError>(() => new clsManagement(null, null, null).SendSpecialties(new[] { "O2" }, sent), question =>
                {
                    if (asked.Contains(question)) return;
                    asked.Add(question);
                    // The first question is accepted through its AcceptButton, and any later
                    // question is closed without an answer.
                    if (asked.Count == 1) ((Button)question.AcceptButton).PerformClick(); else question.Close();
                });
                // Exactly two questions are expected, one for each existing specialty.
                Assert.Equal(2, asked.Count);
                // Only the first row takes the sent name; the second keeps its old value.
                Assert.Equal("New 1", office.Table("Specialties")[0]["Specialty"]);
                // The next Edited Specialty row has no UIDs, so the interrupted send left nothing
                // in the log.
                Assert.Empty(clsManagement.MakeManagementLogRow(null, "Edited", "Specialty", null).PrimaryIds.Descendants("UID"));
            }
            finally
            {
                DbInterception.Remove(office);
                DbInterception.Remove(connection);
                clsManagement.ClearManagementLog();
            }
        }

        [Fact]
        public void ImportDialogReadsQuotedFieldsAndMapsHeadersOntoTheImportersColumns()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // The CSV has a quoted field holding a comma, escaped doubled quotes, and a quoted
            // field with a bare newline inside it, which a line-by-line reader would split.
            File.WriteAllText(file, "Provider ID,Last Name,First Name\r\nRP1,\"Smith, Jr.\",\"Ann \"\"Annie\"\"\"\r\nRP2,Doe,\"Two\nLines\"\r\n");
            try
            {
                // AddBlankColumns adds the importer's columns that the file lacks, here Specialty
                // and Archive, and fills them with empty strings.
                using (var import = new frmImport { origin = "RequestingProvider", AddBlankColumns = true })
                {
                    import.LoadFile(file);
                    DataTable dt = import.resultDT;

                    // The requesting provider import reads "ProviderID"; the file's "Provider ID" lands there.
                    Assert.Equal(new[] { "ProviderID", "Last Name", "First Name", "Specialty", "Archive" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    // Two rows prove that the newline inside quotes did not start a third row.
                    Assert.Equal(2, dt.Rows.Count);
                    Assert.Equal(new object[] { "RP1", "Smith, Jr.", "Ann \"Annie\"", "", "" }, dt.Rows[0].ItemArray);
                    Assert.Equal("Two\nLines", dt.Rows[1]["First Name"]);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
