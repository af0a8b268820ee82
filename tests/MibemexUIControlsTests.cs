/*
 * Drives the shared controls and dialogs directly: real forms are created, protected handlers are
 * called through small subclasses, and private methods are reached by reflection. Modal dialogs
 * are answered by a WinForms timer that polls Application.OpenForms and clicks or closes the
 * dialog, because showing it blocks the test until it ends. FormSizer.IsEnabled,
 * MyFilter.SuppressKeys and the session variables are static state shared across tests, so each
 * test sets them before relying on them. The timing tests use real sleeps, and the waits are
 * several times the debounce interval.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The shared controls and dialogs of 013 that the screens use.</summary>
    public class MibemexUIControlsTests
    {
        [Fact]
        public void FormSizerSavesAndRestoresASizeThroughTheRegistry()
        {
            // IsEnabled is static and shared with other tests, so each test sets it before saving.
            FormSizer.IsEnabled = true;
            // The size is stored under the form's name, so a second form with the same name reads
            // what the first one saved; Manual start position keeps the location as given.
            using (var saved = new Form { Name = "frmSizerTest", StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(410, 290) })
            {
                // SaveSize is called inside the using block, while the form still holds its size.
                FormSizer.SaveSize(saved);
            }
            using (var restored = new Form { Name = "frmSizerTest", StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(200, 150) })
            {
                FormSizer.LoadSize(restored);
                // The 200 by 150 size is replaced by the saved 410 by 290.
                Assert.Equal(new Size(410, 290), restored.Size);
            }
        }

        [Fact]
        public void FormSizerRestoresAMaximizedFormAndSavesNothingWhenDisabled()
        {
            FormSizer.IsEnabled = true;
            // A maximized form is expected to store its window state, so the restored form comes
            // back maximized instead of at a fixed size.
            using (var saved = new Form { Name = "frmSizerMax", WindowState = FormWindowState.Maximized })
            {
                FormSizer.SaveSize(saved);
            }
            using (var restored = new Form { Name = "frmSizerMax" })
            {
                FormSizer.LoadSize(restored);
                Assert.Equal(FormWindowState.Maximized, restored.WindowState);
            }

            // With IsEnabled false, SaveSize is expected to write nothing for frmSizerOff, so the
            // restore below keeps its own 200 by 150.
            FormSizer.IsEnabled = false;
            using (var saved = new Form { Name = "frmSizerOff", Size = new Size(410, 290) })
            {
                FormSizer.SaveSize(saved);
            }
            FormSizer.IsEnabled = true;
            using (var restored = new Form { Name = "frmSizerOff", Size = new Size(200, 150) })
            {
                FormSizer.LoadSize(restored);
                Assert.Equal(new Size(200, 150), restored.Size);
            }
        }

        [Fact]
        public void DebouncerRunsOnceAfterABurst()
        {
            int runs = 0;
            // Interlocked keeps the count correct if the action runs on another thread.
            using (var debouncer = new Debouncer(100, () => Interlocked.Increment(ref runs)))
            {
                // Five calls 20 ms apart all fall inside the 100 ms wait, so each call restarts it
                // and the action runs once, about 100 ms after the last call; the 600 ms sleep
                // leaves room for that run.
                for (int i = 0; i < 5; i++)
                {
                    debouncer.Invoke();
                    Thread.Sleep(20);
                }
                Thread.Sleep(600);
                Assert.Equal(1, runs);
            }
        }

        [Fact]
        public void DebouncerDisposedBeforeTheWaitEndsRunsNothing()
        {
            int runs = 0;
            var debouncer = new Debouncer(200, () => Interlocked.Increment(ref runs));
            debouncer.Invoke();
            // Disposing 200 ms before the wait ends is expected to cancel the pending run, so the
            // count is still zero 500 ms later.
            debouncer.Dispose();
            Thread.Sleep(500);
            Assert.Equal(0, runs);
        }

        [Fact]
        public void NullableDateTimePickerKeepsAnEmptyValue()
        {
            using (var picker = new NullableDateTimePicker())
            {
                picker.Value = new DateTime(1980, 7, 4);
                // The text uses a month/day/year mask.
                Assert.Equal("07/04/1980", picker.Text);
                Assert.Equal(new DateTime(1980, 7, 4), picker.Value);

                int changes = 0;
                picker.ValueChanged += (s, e) => changes++;
                // Setting null reads back as DateTime.MinValue, shows the empty mask and raises
                // ValueChanged exactly once.
                picker.Value = null;
                Assert.Equal(DateTime.MinValue, picker.Value);
                Assert.Equal("  /  /    ", picker.Text);
                Assert.Equal(1, changes);

                // A date past the end of today is out of range, so it clears the field too.
                picker.Value = DateTime.Today.AddDays(2);
                Assert.Equal(DateTime.MinValue, picker.Value);
            }
        }

        /// <summary>Calls the key and focus handlers as the form would.</summary>
        private class KeyedDatePicker : MibemexDateTimePicker
        {
            /// <summary>
            /// OnKeyUp, OnEnter and OnLeave are protected, so the subclass exposes them to raise
            /// the same events the form would.
            /// </summary>
            public void ReleaseKey(Keys key) { OnKeyUp(new KeyEventArgs(key)); }
            public void TabThrough() { OnEnter(EventArgs.Empty); OnLeave(EventArgs.Empty); }
        }

        [Fact]
        public void MibemexDateTimePickerStaysBlankWhenTabbedThroughAndClearsAsTheLastControl()
        {
            using (var form = new Form())
            {
                var picker = new KeyedDatePicker();
                form.Controls.Add(picker);
                // The picker is shown on a form so that focus and tab handling have a parent.
                form.Show();
                picker.Value = null;
                // Entering and leaving a blank picker must not fill in a date.
                picker.TabThrough();
                Assert.Equal(DateTime.MinValue, picker.Value);

                // Delete empties the picker and moves on; the last control has nothing to move to.
                picker.Value = new DateTime(1980, 7, 4);
                picker.ReleaseKey(Keys.Delete);
                Assert.Equal(DateTime.MinValue, picker.Value);
            }
        }

        [Fact]
        public void PastedTextAfterAWordPictureIsKept()
        {
            using (var box = new NoImageRichTextBox())
            {
                // StripImages is private, so it is reached by reflection and given a raw RTF
                // string.
                var strip = typeof(NoImageRichTextBox).GetMethod("StripImages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // The whole \shppict group holding the picture is removed, and the text 'b' after
                // it survives, which gives 'ab'.
                Assert.Equal(@"{\rtf1 ab}", (string)strip.Invoke(box, new object[] { @"{\rtf1 a{\*\shppict{\pict 01}}b}" }));
            }
        }

        [Fact]
        public void MultiDropDownReturnsThePickedItems()
        {
            var table = new DataTable();
            table.Columns.Add("ProviderID", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(1, "Adams");
            table.Rows.Add(2, "Baker");
            table.Rows.Add(3, "Clark");

            using (var form = new Form())
            {
                // NoFilterText is the text shown when nothing is selected.
                var mdd = new MultiDropDown.MultiDropDown { NoFilterText = "All Providers" };
                form.Controls.Add(mdd);
                form.Show();
                // Values come from ProviderID and display text comes from Name.
                mdd.SetDataSource(table, "ProviderID", "Name");

                int updates = 0;
                mdd.SelectedUpdated += (s, e) => updates++;
                // Selecting 1 and 3 by ProviderID picks Adams and Clark; the text joins their
                // names with '; ', and SelectedUpdated fires once for the whole call, not once per
                // item.
                mdd.SetSelectedItems("ProviderID", new[] { 1, 3 });
                Assert.Equal(new[] { 1, 3 }, mdd.GetSelectedValues<int>());
                Assert.Equal(new[] { "Adams", "Clark" }, mdd.GetSelectedDisplays<string>());
                Assert.Equal("Adams; Clark", mdd.Text);
                Assert.Equal(1, updates);

                // An empty selection shows NoFilterText instead of an empty string.
                mdd.SetSelectedItems("ProviderID", new int[0]);
                Assert.Empty(mdd.GetSelectedValues<int>());
                Assert.Equal("All Providers", mdd.Text);
                form.Close();
            }
        }

        [Fact]
        public void MultiDropDownWithNoSelectionCommittedReturnsNoValues()
        {
            // A drop-down that was never given a data source or shown must still return empty
            // sequences and not throw.
            using (var mdd = new MultiDropDown.MultiDropDown())
            {
                Assert.Empty(mdd.GetSelectedValues<int>());
                Assert.Empty(mdd.GetSelectedDisplays<string>());
            }
        }

        [Fact]
        public void InputBoxReturnsTheTypedLine()
        {
            // InputBox.Show blocks until its dialog closes, so a timer on the same UI thread fills
            // in the text box and clicks OK once the Macro window appears.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Macro");
                // Ticks that run before the dialog opens find nothing and wait for the next tick.
                if (box == null) return;
                timer.Stop();
                box.Controls.OfType<TextBox>().Single().Text = "Follow-up in two weeks";
                box.AcceptButton.PerformClick();
            };
            timer.Start();
            string value = "";
            // value is passed by ref and receives the typed text when OK is clicked.
            DialogResult result = InputBox.Show(null, "Macro", "Name:", ref value, 50);
            timer.Dispose();
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Follow-up in two weeks", value);
        }

        [Fact]
        public void UnlockWithAPasswordThatFailsStaysLocked()
        {
            Program.SetSessionValues();
            // The office connection as the connection screen leaves it; no server is reached.
            foreach (var key in new[] { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword" })
                MibemexVariables.SetData(key, "office");
            MibemexVariables.SetData("IsWindowsAuthentication", false);
            // UnknownUser has the display name 'someone', which the prompt label shows.
            using (var unlock = new frmUnlock(new UnknownUser()))
            {
                unlock.Show();
                Assert.Equal("Please Enter Password for someone", unlock.Controls.OfType<Label>().Single().Text);
                unlock.Controls.OfType<TextBox>().Single().Text = "wrong";

                // The login refusal is shown in a message box: close it as a user would.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                // The refusal box blocks the OK click until it closes, so the timer closes
                // whichever form other than the unlock screen appears.
                timer.Tick += (s, e) =>
                {
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != unlock);
                    if (message == null) return;
                    timer.Stop();
                    message.Close();
                };
                timer.Start();
                unlock.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                timer.Dispose();

                // After a failed password the dialog result stays None and the form stays open, so
                // the caller stays locked.
                Assert.Equal(DialogResult.None, unlock.DialogResult);
                Assert.True(unlock.Visible);
            }
        }

        [Fact]
        public void UnlockLiftsTheKeySuppressionThatMyFilterApplies()
        {
            var filter = new MyFilter();
            // 0x0100 and 0x0200 are the Windows key-down and mouse-move messages.
            var keyDown = Message.Create(IntPtr.Zero, 0x0100, IntPtr.Zero, IntPtr.Zero);
            var mouseMove = Message.Create(IntPtr.Zero, 0x0200, IntPtr.Zero, IntPtr.Zero);

            // SuppressKeys is static; while it is set, key-down is swallowed (true) and mouse
            // moves pass (false).
            MyFilter.SuppressKeys = true;
            Assert.True(filter.PreFilterMessage(ref keyDown));
            Assert.False(filter.PreFilterMessage(ref mouseMove));

            // Creating frmUnlock is expected to clear SuppressKeys so key-down passes again; its
            // shut-down button closes the form with Abort.
            using (var unlock = new frmUnlock())
            {
                Assert.False(filter.PreFilterMessage(ref keyDown));
                Assert.Equal(DialogResult.Abort, unlock.bttnShutDown.DialogResult);
            }
        }

        /// <summary>A login user of no kind the login manager knows.</summary>
        private class UnknownUser : iLoginUser
        {
            /// <summary>
            /// Grants no permission and lists no offices, and its office setters do nothing.
            /// </summary>
            public bool HasPermission(string permission) { return false; }
            public bool IsMibemexUser { get { return true; } }
            public string UserID { get { return "u1"; } }
            public string UserDisplay { get { return "someone"; } }
            public string UserName { get { return "someone"; } }
            public string FirstName { get { return ""; } }
            public string LastName { get { return ""; } }
            public Dictionary<string, clsOfficesData> OfficeLookup { get { return new Dictionary<string, clsOfficesData>(); } }
            public IEnumerable<iLoginUserOffice> UserOfficeSet { get { return new iLoginUserOffice[0]; } }
            public void SetOfficeVisibility(string officeID, bool isVisible) { }
            public void ReplaceUserOffices(iLoginUser newOfficeUser) { }
        }

        [Fact]
        public void ControlFreezerLetsTheCallerGoOnWhereWindowsCannotBeLocked()
        {
            using (var form = new Form())
            {
                var grid = new DataGridView();
                grid.Columns.Add("Name", "Name");
                form.Controls.Add(grid);
                form.Show();
                // Suspend and Resume wrap the row add on a shown form; the add must still go
                // through.
                grid.Suspend();
                grid.Rows.Add("Adams");
                grid.Resume();
                // The new row that the grid keeps for user input is filtered out, which leaves
                // only Adams.
                Assert.Single(grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow));
            }
        }

        [Fact]
        public void TabDrawingFillsTheSelectedTabMaroonAndHighlightsOthersByCondition()
        {
            using (var form = new Form())
            using (var bitmap = new Bitmap(200, 40))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // DrawTabControl is called directly with the Graphics of a bitmap, so what it
                // draws can be read pixel by pixel.
                var tabs = new TabControl { DrawMode = TabDrawMode.OwnerDrawFixed };
                tabs.TabPages.Add("Visits");
                tabs.TabPages.Add("Notes");
                form.Controls.Add(tabs);
                form.Show();

                var bounds = new Rectangle(0, 0, 80, 20);
                // Tab 0 drawn as Selected fills its bounds maroon; the pixel at (1,1) lies inside
                // the 80 by 20 rectangle.
                clsTabControlDrawing.DrawTabControl(tabs, new DrawItemEventArgs(g, tabs.Font, bounds, 0, DrawItemState.Selected));
                Assert.Equal(Color.Maroon.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());

                bounds = new Rectangle(100, 0, 80, 20);
                // This overload takes a predicate on the tab page; Notes matches it, so the
                // unselected tab is filled goldenrod at (101,1), inside the second rectangle.
                clsTabControlDrawing.DrawTabControl(p => p.Text == "Notes", tabs, new DrawItemEventArgs(g, tabs.Font, bounds, 1, DrawItemState.None));
                Assert.Equal(Color.Goldenrod.ToArgb(), bitmap.GetPixel(101, 1).ToArgb());
            }
        }
    }
}
