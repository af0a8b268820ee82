/*
 * Drives the audit log form and the administrator panel through their private members by
 * reflection, and never reaches a database server. SetConnections fills the global connection
 * settings first, because each test builds forms that read them. A local lock source stands in for
 * the main window and raises the lock events the forms subscribe to. OfficeEntry builds and signs
 * audit rows, which go straight into the private tree-building method; the tests then read the
 * resulting TreeView nodes. Modal dialogs are handled by a WinForms timer whose ticks run inside
 * the dialog's message loop, so each dialog is inspected and closed before the call that opened it
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Security;
using Mibemex.Security.Administration;
using Mibemex.UIControls;
using Mibemex.Business.Reports.Reporting;
using ReportsGenerator.DataLoading;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The audit log and the Administrator Panel of 012.</summary>
    public class MibemexSecurityAuditTests
    {
        /// <summary>
        /// Minimal iLockable: Lock and Unlock only raise onLock and onUnlock with this object as
        /// sender, so a test can fire the main window's lock at any form subscribed to this source.
        /// Locked and SelectedUser are plain settable properties.
        /// </summary>
        private class LockSource : iLockable
        {
            public event EventHandler onLock;
            public event EventHandler onUnlock;
            public bool Locked { get; set; }
            public void Lock(object sender, EventArgs e) { onLock?.Invoke(this, e); }
            public void Unlock(object sender, EventArgs e) { onUnlock?.Invoke(this, e); }
            public iLoginUser SelectedUser { get; set; }
        }

        /// <summary>
        /// Sets Path, Database, Username and Password for both the Office and Provided connections
        /// to the lower-cased connection name (OfficePath becomes "office") and turns Windows
        /// authentication off. The delete test calls it again in a finally block to restore a key
        /// it removed.
        /// </summary>
        private static void SetConnections()
        {
            // The connections as the connection screen leaves them; no server is reached.
            foreach (var db in new[] { "Office", "Provided" })
                foreach (var key in new[] { "Path", "Database", "Username", "Password" })
                    MibemexVariables.SetData(db + key, db.ToLower());
            MibemexVariables.SetData("IsWindowsAuthentication", false);
        }

        /// <summary>
        /// Finds only non-public instance fields by exact name. A missing name makes GetField
        /// return null, so the GetValue call throws.
        /// </summary>
        private static object Member(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Calls the form's private GenerateTreeView with the rows as a List and false as its
        /// second argument, so the tree is built from these rows rather than a query; tests then
        /// read it from the treeView1 field.
        /// </summary>
        private static void BuildTree(frmAuditLog form, params AuditTrailData[] rows)
        {
            form.GetType().GetMethod("GenerateTreeView", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { rows.ToList(), false });
        }

        /// <summary>An office entry (area 16) by Ann Lee, signed as AuditTrail signs it when saved.</summary>
        private static AuditTrailData OfficeEntry(clsOfficesData office, string displayedName, DateTime utc)
        {
            // OfficeXML and PrimaryIds must already contain the table elements that rows are
            // appended to here. Area 16 and action 4 are the codes the tests label as an office
            // entry and "Created".
            var row = new AuditTrailData { AreaID = 16, ActionID = 4, ActionType = 2, ElementName = "Office", TimeStamp = utc };
            row.OfficeXML.Element("table").Add(new XElement("row", new XElement("OfficeID", office.OfficeID), new XElement("Name", office.Name)));
            row.UserXML = AuditTrail.MakeUserXML(new clsUsersData { UserID = "u1", FirstName = "Ann", LastName = "Lee" });
            // displayedName is the text the tree shows for the entry, so two entries for the same
            // office can read differently.
            row.PrimaryIds.Element("PrimaryIds").Element("table").Add(new XElement("row",
                new XElement("UID", office.OfficeID), new XElement("OfficeID", office.OfficeID), new XElement("displayedName", displayedName)));
            // The signature is computed last over the finished row, so any field changed after
            // this returns no longer matches CheckSum.
            row.CheckSum = AuditTrail.generateSignature(row);
            return row;
        }

        [Fact]
        public void AuditLogTreeGroupsEntriesByOfficeAndDayAndMarksATamperedEntryRed()
        {
            SetConnections();
            var office = new clsOfficesData { Name = "Eastside" };
            // With one office in the list the tree gets a single office node; the private actions
            // map then gets id 4 so that entry text can name the action.
            using (var form = new frmAuditLog(new LockSource(), null, new List<clsOfficesData> { office }, null))
            {
                ((Dictionary<int, string>)Member(form, "actions"))[4] = "Created";
                DateTime day = new DateTime(2024, 3, 1, 15, 0, 0, DateTimeKind.Utc);
                var good = OfficeEntry(office, "Eastside", day);
                // Same office and day, five minutes later, with a different displayed name.
                // Changing ElementName after signing leaves its CheckSum stale.
                var tampered = OfficeEntry(office, "Westside", day.AddMinutes(5));
                tampered.ElementName = "Changed after signing";

                BuildTree(form, good, tampered);

                var tree = (TreeView)Member(form, "treeView1");
                TreeNode officeNode = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Eastside", officeNode.Text);
                TreeNode dayNode = officeNode.Nodes.Cast<TreeNode>().Single();
                // The day node shows the local date of the UTC timestamp, so close to midnight it
                // can differ from the UTC date.
                Assert.Equal(TimeZoneInfo.ConvertTimeFromUtc(day, TimeZoneInfo.Local).ToShortDateString(), dayNode.Text);

                // Both entries fall under the one day node in time order. Each reads first name,
                // comma, last name, action label, element name and displayed name, then the time.
                // Only the entry that fails validation is coloured red.
                var entries = dayNode.Nodes.Cast<TreeNode>().ToList();
                Assert.Equal(2, entries.Count);
                Assert.StartsWith("Ann, Lee Created Office Eastside at ", entries[0].Text);
                Assert.NotEqual(Color.Red, entries[0].ForeColor);
                Assert.StartsWith("Ann, Lee Created Office Westside at ", entries[1].Text);
                Assert.Equal(Color.Red, entries[1].ForeColor);
            }
        }

        [Fact]
        public void AnEntryReadBackFromItsDatetimeColumnStillMatchesItsSignature()
        {
            var row = OfficeEntry(new clsOfficesData { Name = "Eastside" }, "Eastside", new DateTime(2024, 3, 1, 15, 0, 0, 2, DateTimeKind.Utc));
            // SQL Server's datetime keeps 1/300 s: .002 is stored and read back as .00333.
            row.TimeStamp = new DateTime(2024, 3, 1, 15, 0, 0).AddTicks(33333);
            // The read-back value has Unspecified kind and is 33333 ticks past the second, against
            // 20000 when signed, about 1.3 ms off. ValidateSignature must still match it.
            Assert.True(AuditTrail.ValidateSignature(row));
        }

        [Fact]
        public void ReceivedVisitsAreHeadedAsReceivedNotSent()
        {
            SetConnections();
            var office = new clsOfficesData { Name = "Eastside" };
            using (var form = new frmAuditLog(new LockSource(), null, new List<clsOfficesData> { office }, null))
            {
                ((Dictionary<int, string>)Member(form, "actions"))[6] = "Received";
                // An office-shaped entry is reused and moved to area 1 with action 6, which the
                // tree heads as visits.
                var row = OfficeEntry(office, "Visit 7", new DateTime(2024, 3, 1, 15, 0, 0, DateTimeKind.Utc));
                row.AreaID = 1;
                row.ActionID = 6;
                // The AffectedIDs name supplies the office shown after "from" in the visit's text.
                row.AffectedIDs.Element("table").Add(new XElement("row", new XElement("Name", "Westside")));
                BuildTree(form, row);

                // Nodes[0].Nodes[0] are the office and day nodes. Under the day is one group node
                // for the action, and its single child carries the visit line.
                TreeNode group = ((TreeView)Member(form, "treeView1")).Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.StartsWith("Ann, Lee Received Visits at ", group.Text);
                Assert.Equal("Received Visit 7 from Westside", group.Nodes.Cast<TreeNode>().Single().Text);
            }
        }

        [Fact]
        public void PrintHandsTheShownTreeAndDatesToTheReportOptions()
        {
            SetConnections();
            var office = new clsOfficesData { Name = "Eastside" };
            using (var form = new frmAuditLog(new LockSource(), null, new List<clsOfficesData> { office }, null))
            {
                ((Dictionary<int, string>)Member(form, "actions"))[4] = "Created";
                BuildTree(form, OfficeEntry(office, "Eastside", new DateTime(2024, 3, 1, 15, 0, 0, DateTimeKind.Utc)));

                // bttnPrintReport_Click shows the report options dialog modally, so Invoke blocks.
                // Each 50 ms tick runs inside that dialog's loop, captures its ReportableData and
                // closes it so Invoke returns. The timer is stopped first so it does not fire
                // again. If the dialog never opens, handed stays null and IsType fails.
                object handed = null;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().OfType<frmReportOptionsMin>().FirstOrDefault();
                    if (dialog != null)
                    {
                        timer.Stop();
                        handed = Member(dialog, "ReportableData");
                        dialog.Close();
                    }
                };
                timer.Start();
                form.GetType().GetMethod("bttnPrintReport_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
                timer.Dispose();

                var data = Assert.IsType<auditLogReportData>(handed);
                // The report receives the tree's root node itself, plus both picker dates as
                // short-date strings.
                Assert.Same(((TreeView)Member(form, "treeView1")).Nodes[0], data.dataRoot);
                Assert.Equal(((DateTimePicker)Member(form, "dtpDateFrom")).Value.ToShortDateString(), data.reportData.dateFrom);
                Assert.Equal(((DateTimePicker)Member(form, "dtpDateTo")).Value.ToShortDateString(), data.reportData.dateTo);
            }
        }

        [Fact]
        public void AdminPanelOpensWithItsEditFieldsOffUntilSomethingIsPickedAndLocksWithTheMainWindow()
        {
            SetConnections();
            var source = new LockSource();
            using (var admin = new frmAdmin(null, source))
            {
                // Only the two lists and the add button start enabled. Every field and button that
                // edits a principal or user stays disabled until something is selected.
                Assert.True(admin.bool_IsAdministrator);
                foreach (var name in new[] { "lbxPrincipals", "lbxADUser", "bttnAddPrincipal" })
                    Assert.True(((Control)Member(admin, name)).Enabled, name);
                foreach (var name in new[] { "txtPrincipalName", "clbxGroupOffices", "clbxGroupPermission", "bttnADSavePrincipal", "bttnDeletePrincipal", "txtADFirst", "txtADLast", "bttnSaveADUser" })
                    Assert.False(((Control)Member(admin, name)).Enabled, name);

                // Firing the source's lock sets the panel's Locked and puts its Redacted control
                // first in Controls, in front of the rest.
                source.Lock(source, EventArgs.Empty);
                Assert.True(admin.Locked);
                Assert.Same(Member(admin, "Redacted"), admin.Controls[0]);
            }
        }

        [Fact]
        public void DeletingAPrincipalGoesOnWhenTheQuestionIsAnsweredOk()
        {
            SetConnections();
            // With no office server named, the office access fails at once.
            MibemexVariables.RemoveData("OfficePath");
            using (var admin = new frmAdmin(null, new LockSource()))
            {
                // The principal is placed straight into the private SelectedPrincipal field, with
                // its SID in binary form, so the click handler has something to delete without the
                // list being filled.
                var sid = new SecurityIdentifier("S-1-5-32-545");
                var bytes = new byte[sid.BinaryLength];
                sid.GetBinaryForm(bytes, 0);
                admin.GetType().GetField("SelectedPrincipal", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(admin, new ADPrincipalData { ObjectSID = bytes, DisplayName = "Clinic Staff", IsGroup = true });

                // Each dialog is answered OK; the delete itself then fails.
                var titles = new List<string>();
                // Every 50 ms, each open error dialog's title is recorded and its DialogResult set
                // to OK, which closes a modal form. The list is copied first because closing
                // changes OpenForms.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (var dialog in Application.OpenForms.Cast<Form>().OfType<frmError>().ToList())
                    {
                        titles.Add(dialog.Text);
                        dialog.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                try
                {
                    admin.GetType().GetMethod("bttnDeletePrincipal_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(admin, new object[] { admin, EventArgs.Empty });
                }
                finally
                {
                    // Done in finally so that a throwing handler leaves neither the timer running
                    // nor OfficePath missing for later tests.
                    timer.Dispose();
                    SetConnections();
                }

                // Exactly two dialogs in this order, so answering the question with OK lets the
                // delete go on and reach its failing office access.
                Assert.Equal(new[] { "Delete Principal?", "Error Deleting Principal" }, titles);
            }
        }
    }
}
