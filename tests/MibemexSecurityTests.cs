/*
 * Tests the office picker form against a user built in memory, with the office connection settings
 * filled so that no server is reached. Each test shows the form, reads its private controls by
 * reflection, and either sets them directly or calls the public LogInOffice. Search filtering
 * takes effect on later window messages, so PumpUntil runs the message loop until the list reaches
 * the expected count or time runs out. A local lock source raises the main window's lock to check
 * that the form covers itself and stops listening once closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.UserOffices;
using Mibemex.Security.Office_Login;
using Mibemex.UIControls;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The office picker, audit log and Administrator Panel of 012.</summary>
    public class MibemexSecurityTests
    {
        /// <summary>The main window's side of locking: it only hands on its user and its onLock.</summary>
        private class LockSource : iLockable
        {
            /// <summary>
            /// Raising these events is how a test reaches the handlers a form attached to this
            /// source.
            /// </summary>
            public event EventHandler onLock;
            public event EventHandler onUnlock;
            public bool Locked { get; set; }
            public void Lock(object sender, EventArgs e) { onLock?.Invoke(this, e); }
            public void Unlock(object sender, EventArgs e) { onUnlock?.Invoke(this, e); }
            public iLoginUser SelectedUser { get; set; }
        }

        /// <summary>
        /// One user link is built per tuple. The second Select copies each new office's OfficeID
        /// onto its link, since the initializer sets only the name, so link and office agree on the
        /// ID.
        /// </summary>
        private static clsUsersData UserWithOffices(params (string name, bool visible)[] offices)
        {
            // The office connection as the connection screen leaves it; no server is reached.
            foreach (var key in new[] { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword" })
                MibemexVariables.SetData(key, "office");
            MibemexVariables.SetData("IsWindowsAuthentication", false);
            var user = new clsUsersData { UserID = "u1", FirstName = "Ann", LastName = "Lee" };
            user.Offices = offices.Select(o => new clsUserOfficesData
            {
                UserID = "u1",
                Office = new clsOfficesData { Name = o.name },
                Visible = o.visible
            }).Select(l => { l.OfficeID = l.Office.OfficeID; return l; }).ToList();
            return user;
        }

        private static void PumpUntil(Func<bool> done, int ms = 3000)
        {
            // Returns as soon as done() holds, or after ms milliseconds (3000 by default), pumping
            // messages every 10 ms. It never fails on timeout, so the assert that follows reports
            // the problem.
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static T Field<T>(object o, string name)
        {
            // Searches both public and non-public instance fields, so designer controls are found
            // whatever their access.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        private static List<string> Names(ListBox lbx)
        {
            return lbx.Items.Cast<clsOfficesData>().Select(o => o.Name).ToList();
        }

        [Fact]
        public void OfficesListsTheUsersVisibleOfficesAndTheSearchFiltersThem()
        {
            // Three visible offices and one hidden one; the list shows only the visible ones,
            // sorted by name.
            var user = UserWithOffices(("Southside", true), ("North Branch", true), ("Northgate", true), ("North Hidden", false));
            using (var form = new frmOffices(user, new LockSource { SelectedUser = user }, null, null))
            {
                form.Show();
                var lbx = Field<ListBox>(form, "lbxOffices");
                Assert.Equal(new[] { "North Branch", "Northgate", "Southside" }, Names(lbx));

                // The leading space does not stop the two visible matches; the hidden match stays
                // out, and the first match becomes selected.
                Field<TextBox>(form, "txtSearch").Text = " North";
                PumpUntil(() => lbx.Items.Count == 2);
                Assert.Equal(new[] { "North Branch", "Northgate" }, Names(lbx));
                Assert.Equal(0, lbx.SelectedIndex);

                Field<TextBox>(form, "txtSearch").Text = "zzz";
                PumpUntil(() => lbx.Items.Count == 0);
                Assert.Empty(Names(lbx));
            }
        }

        [Fact]
        public void OkLogsIntoTheChosenOfficeAndRemembersIt()
        {
            var user = UserWithOffices(("Eastside", true), ("Westside", true));
            using (var form = new frmOffices(user, new LockSource { SelectedUser = user }, null, null))
            {
                form.Show();
                var lbx = Field<ListBox>(form, "lbxOffices");
                // Index 1 is Westside because the list is sorted by name.
                lbx.SelectedIndex = 1;
                // Sets SelectedOffice, the global OfficeID and OfficeName, and the last office
                // kept in the registry, which the next form reads to preselect it.
                form.LogInOffice();

                var chosen = user.Offices.Single(o => o.OfficeName == "Westside").Office;
                Assert.Same(chosen, form.SelectedOffice);
                Assert.Equal(chosen.OfficeID, MibemexVariables.GetData<string>("OfficeID"));
                Assert.Equal("Westside", MibemexVariables.GetData<string>("OfficeName"));
                Assert.Equal(chosen.OfficeID, new OfficeDatabase().GetLastOfficeFromRegistry());
            }
            // Opened again, the remembered office is the one selected.
            using (var form = new frmOffices(user, new LockSource { SelectedUser = user }, null, null))
            {
                form.Show();
                Assert.Equal("Westside", ((clsOfficesData)Field<ListBox>(form, "lbxOffices").SelectedItem).Name);
            }
        }

        [Fact]
        public void LockFromTheMainWindowCoversTheOfficesScreen()
        {
            var user = UserWithOffices(("Eastside", true));
            var source = new LockSource { SelectedUser = user };
            using (var form = new frmOffices(user, source, null, null))
            {
                form.Show();
                source.Lock(source, EventArgs.Empty);
                Assert.True(form.Locked);
                Assert.Same(Field<Panel>(form, "Redacted"), form.Controls[0]);
                // Locked is reset by hand after Close; a second lock that leaves it false shows
                // the closed form no longer handles the source's onLock.
                form.Close();
                // Closed, it is no longer locked by the source.
                form.Locked = false;
                source.Lock(source, EventArgs.Empty);
                Assert.False(form.Locked);
            }
        }
    }
}
