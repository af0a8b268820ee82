/*
 * Shows audit-trail records as a tree: office or area nodes at the top, day nodes under them, and
 * under each day one line or one group per recorded action. The tree is rebuilt whenever the
 * filter panel's dates, auditor, action, area or office selection changes. Load fills the filter
 * lists and the id-to-name dictionaries that the tree builder needs, then calls FilterVisits.
 * FilterVisits queries AuditTrail for matching and deleted trails and passes the combined list to
 * GenerateTreeView, which turns each row into text and nests it through AddNode and
 * AddOfficeNodesInOrder. When constructed with visit IDs, the form runs in a visit mode that fixes
 * the office list, widens the date range and gathers further visit IDs from drawn rows to look up
 * their deleted trails. The shared flags isLoading, isSelecting and isDateChange keep programmatic
 * changes and open date pickers from starting one refilter per change, and a covering panel driven
 * by Locked hides the content until the user unlocks it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Business.Reports.Reporting;
using System.IO;
using Mibemex.UIControls;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Administration;
using Mibemex.DataAccess.Provided.Actions;
using Mibemex.DataAccess.Office.Active_Directory;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Mibemex.Security
{
    public partial class frmAuditLog : Form, Mibemex.UIControls.Reports.iReportable, iLockable
    {
        /// <summary>
        /// Parent form that locking, the current user and the administrator flag are delegated to;
        /// when null, this form falls back to CurrentUser and treats the user as a
        /// non-administrator.
        /// </summary>
        iLockable lockForm;
        /// <summary>
        /// Set by Select All and Clear Filters while they change several controls at once, so that
        /// FilterVisits returns at once instead of rebuilding the tree for each intermediate
        /// change.
        /// </summary>
        bool isSelecting = false;

        /// <summary>
        /// User shown to unlock dialogs and returned by SelectedUser when there is no parent
        /// lockForm.
        /// </summary>
        iLoginUser CurrentUser;

        /// <summary>
        /// True when the last FilterVisits call got at least one deleted trail; together with
        /// AuditTrail.ValidateRows it decides whether the yellow warning label is shown.
        /// </summary>
        private bool foundDeleted = false;

        /// <summary>
        /// Offices bound to lbxOffice and used to turn an OfficeID into a display name while the
        /// tree is built; Load copies it before inserting extra entries.
        /// </summary>
        List<clsOfficesData> Offices = new List<clsOfficesData>();

        /// <summary>
        /// OfficeIDs known only from deleted-office records; GenerateTreeView adds " [Deleted]" to
        /// the top node of any office whose ID is in this list.
        /// </summary>
        List<string> lstDeletedOfficeIDs = new List<string>();

        /// <summary>
        /// Cache of report document bytes keyed by AuditedXMLID, so a second request for the same
        /// encounter detail report does not fetch it again.
        /// </summary>
        Dictionary<string, byte[]> AccessedDocuments = new Dictionary<string, byte[]>();

        /// <summary>
        /// Office that Load preselects in lbxOffice when not in visit mode.
        /// </summary>
        clsOfficesData SelectedOffice;

        /// <summary>
        /// Busy indicator shown around Load, each FilterVisits call and each document fetch; it is
        /// created in Load, so FilterVisits must not run before Load.
        /// </summary>
        clsLoadingImage cls_LoadingImage;
        /// <summary>
        /// Right-click menu whose items are looked up by the Name values "Encounter Detail",
        /// "Affected" and "Items" in treeView1_MouseUp.
        /// </summary>
        private ContextMenu cmnu_RightClick;

        /// <summary>
        /// Node that the right-click menu handlers read; it is set by BeforeSelect, AfterSelect and
        /// by a mouse-up over a node.
        /// </summary>
        TreeNode selectedNode1;

        /// <summary>
        /// Removes every character that is not a capital letter, plus any "US", to build a time
        /// zone abbreviation; for example "US Mountain Standard Time" becomes "MST" and "Eastern
        /// Daylight Time" becomes "EDT".
        /// </summary>
        private Regex abreviation = new Regex(@"([^A-Z])|US", RegexOptions.Compiled);

        /// <summary>
        /// Data access object that supplies audit trails, deleted trails and deleted offices, and
        /// checks row signatures for the whole session.
        /// </summary>
        AuditTrail at;
        Users usr;
        Actions act;

        /// <summary>
        /// ActionID to ActionName map, filled in Load; GenerateTreeView indexes it directly, so an
        /// action missing here throws while the tree is built.
        /// </summary>
        Dictionary<int, string> actions;
        /// <summary>
        /// AreaID to AreaName map, filled in Load; it names the top node of trails that have no
        /// office and is indexed directly during grouping.
        /// </summary>
        Dictionary<int, string> Areas;

        /// <summary>
        /// True while Load or the tree builder changes control values, so the SelectedIndexChanged
        /// and ValueChanged handlers do not start a refilter.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// Null for the general log; when set, the form runs in visit mode, every query is
        /// restricted to these visits, and the office list and selection buttons are disabled.
        /// </summary>
        private List<string> VisitIDs;

        /// <summary>
        /// Constructor for use from the administration form; it repeats the CommonInitialize steps
        /// inline, takes the caller's office list as is, and leaves CurrentUser unset, so
        /// SelectedUser comes from MainForm.
        /// </summary>
        public frmAuditLog(Administration.frmAdmin MainForm, List<clsOfficesData> offices, clsOfficesData currentOffice)
        {
            InitializeComponent();
            VisitIDs = null;
            at = new AuditTrail();
            lockForm = MainForm;
            Offices = offices;
            SelectedOffice = currentOffice;
            usr = new Users();
            act = new Actions();
            actions = new Dictionary<int, string>();
            Areas = new Dictionary<int, string>();
        }

        /// <summary>
        /// Visit-mode constructor; the offices passed in fill the list, and Load later adds any
        /// further offices found in the trails.
        /// </summary>
        public frmAuditLog(iLockable parentForm, iLoginUser selectedUser, List<clsOfficesData> selectedOffices, List<string> visitIDs)
        {
            CommonInitialize();
            this.lockForm = parentForm;
            VisitIDs = visitIDs;
            if (VisitIDs != null)
            {
                // Works on a separate copy because GenerateTreeView adds the visit IDs it meets,
                // and the caller's visitIDs list must stay the exact query filter.
                additionalVisitIDs = new List<string>();
                additionalVisitIDs.AddRange(VisitIDs);
            }

            Offices.AddRange(selectedOffices);

            CurrentUser = selectedUser;
        }

        /// <summary>
        /// General-log constructor; it lists every office from the Offices data class and
        /// preselects currentOffice.
        /// </summary>
        public frmAuditLog(iLockable parentForm, iLoginUser selectedUser, clsOfficesData currentOffice)
        {
            CommonInitialize();
            this.lockForm = parentForm;

            IEnumerable<clsOfficesData> offices = new Offices().GetOffices();

            // When no office list can be read, only the current office is offered so the list box
            // still has an entry to select.
            if (offices != null)
            {
                Offices.AddRange(offices);
            }
            else
            {
                Offices.Add(currentOffice);
            }

            SelectedOffice = currentOffice;

            VisitIDs = null;
            CurrentUser = selectedUser;
        }

        /// <summary>
        /// Shared setup for the two iLockable constructors: controls first, then fresh data access
        /// objects and empty id-to-name maps for Load to fill.
        /// </summary>
        private void CommonInitialize()
        {
            InitializeComponent();
            at = new AuditTrail();
            usr = new Users();
            act = new Actions();
            actions = new Dictionary<int, string>();
            Areas = new Dictionary<int, string>();
        }

        /// <summary>
        /// Text of the last office node appended at the end of the tree, used by
        /// AddOfficeNodesInOrder to skip the sorted-insert search when nodes arrive already in
        /// order.
        /// </summary>
        private string lastOffice = "";
        /// <summary>
        /// Rows gathered by one FilterVisits call; FilterVisits empties it at the end of each call,
        /// so it never carries rows from one filter to the next.
        /// </summary>
        private List<AuditTrailData> lstAuditTrail = new List<AuditTrailData>();

        #region generate initial tree
        /// <summary>
        /// Rebuilds treeView1 from the given rows. Rows are grouped by office or area, then by
        /// local calendar day, and each row's action is turned into a readable line or grouped
        /// node. On the initial load in visit mode, it may also add offices to lbxOffice.
        /// </summary>
        private void GenerateTreeView(List<AuditTrailData> table, bool isInitialLoad = false)
        {
            // Reset together with Nodes.Clear so that the first office node is always appended,
            // which AddOfficeNodesInOrder relies on before it reads Nodes[0].
            lastOffice = "";

            treeView1.Nodes.Clear();
            // ELBENOR-2439,2650 Show less recent date/times first
            table.Reverse();

            // The list was just reversed in place, so the caller's list order changes too. Each
            // row is grouped by the OfficeID in its OfficeXML row; when OfficeXML has no row, the
            // key is an empty ID plus the area name, so office-less trails get a top node named
            // after their area.
            var data = from o in table
                       group o by new { OfficeID = o.OfficeXML.Element("table").Element("row") != null ? o.OfficeXML.Element("table").Element("row").Element("OfficeID").Value : "", AreaName = o.OfficeXML.Element("table").Element("row") != null ? "" : Areas[o.AreaID] } into g
                       select g;

            // Uses the daylight or standard name of the local zone, whichever applies right now,
            // for every row, even rows stamped in the other season.
            string timeZone = TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now) ? TimeZone.CurrentTimeZone.DaylightName : TimeZone.CurrentTimeZone.StandardName;

            // The capital K survives the regex below, so "Alaskan Daylight Time" becomes "AKDT"
            // instead of "ADT".
            if (timeZone.StartsWith("Alaska"))
            {
                timeZone = timeZone.Replace("Alaska", "AlasKa");
            }
            else if (timeZone == "West Pacific Standard Time")
            {
                timeZone = "CHST";
            }

            // For example "Pacific Standard Time" becomes "PST".
            string timeZoneAbbreviation = abreviation.Replace(timeZone, "");

            // A zone whose name reduces to CUT or UTC is shown as UTC, followed by its base offset
            // when that offset is not zero.
            if (timeZoneAbbreviation == "CUT" || timeZoneAbbreviation == "UTC")
            {
                timeZoneAbbreviation = "UTC";
                TimeSpan utcOffset = TimeZoneInfo.Local.BaseUtcOffset;

                if (utcOffset.Hours != 0 || utcOffset.Minutes != 0)
                {
                    // The hh\:mm format gives no sign, so the sign is written here; a base offset
                    // of minus three hours gives "UTC - 03:00".
                    timeZoneAbbreviation += (utcOffset < TimeSpan.Zero ? " - " : " + ") + utcOffset.ToString(@"hh\:mm");
                }
            }

            // Records whether offices were added to lbxOffice during this build, so the whole list
            // can be reselected after the rebinding.
            bool isModified = false;
            foreach (var officeGroup in data)
            {
                TreeNode OfficeNode;
                // An area name in the key means the trails have no office row, so the area name
                // becomes the node text.
                if (officeGroup.Key.AreaName != "")
                {
                    OfficeNode = new TreeNode(officeGroup.Key.AreaName);
                }
                else
                {
                    // The name is taken from the loaded office list first; the trail's own
                    // OfficeXML name is used when the office is not in that list, and "Unknown
                    // Office" is used when that is missing too.
                    string officeName = Offices
                                     .Where(o => o.OfficeID == officeGroup.Key.OfficeID)
                                     .Select(o => o.Name)
                                     .FirstOrDefault();
                    if (officeName == null)
                    {
                        XDocument officeXML = officeGroup.Select(o => o.OfficeXML).FirstOrDefault();
                        if (officeXML != null)
                        {
                            officeName = officeXML.Element("table").Element("row") != null ? officeXML.Element("table").Element("row").Element("Name").Value : "Unknown Office";
                        }
                        else
                        {
                            officeName = "Unknown Office";
                        }
                    }

                    // The check on an existing suffix avoids writing " [Deleted]" twice, because
                    // Load already adds it to the names of deleted offices it puts into Offices.
                    if (lstDeletedOfficeIDs.Contains(officeGroup.Key.OfficeID) && !officeName.EndsWith("[Deleted]"))
                    {
                        officeName += " [Deleted]";
                    }

                    OfficeNode = new TreeNode(officeName);
                }

                // Expand on a node not yet in a view is recorded and takes effect once the node is
                // added.
                OfficeNode.Expand();

                // In visit mode on the first build, an office met in the trails that has no entry
                // with the same ID and name is added to the list box. Offices is re-sorted by name
                // and rebound, with isLoading set so the rebinding does not trigger another
                // filter.
                if (isInitialLoad && VisitIDs != null && (!string.IsNullOrEmpty(officeGroup.Key.OfficeID.Trim())) &&
                    !Offices.Where(o => o.OfficeID == officeGroup.Key.OfficeID && o.Name == OfficeNode.Text).Any())
                {
                    clsOfficesData off = new clsOfficesData();
                    off.Name = OfficeNode.Text;
                    off.OfficeID = officeGroup.Key.OfficeID;
                    isLoading = true;
                    Offices.Add(off);
                    Offices = Offices.OrderBy(o => o.Name).ToList();
                    lbxOffice.DataSource = Offices;
                    isModified = true;
                    isLoading = false;
                }

                // Each row's UTC stamp is converted to local time and reduced to its date by a
                // short-date round trip, so rows group by local calendar day and days sort oldest
                // first.
                var days = from o in officeGroup
                           group o by DateTime.Parse(TimeZoneInfo.ConvertTimeFromUtc(o.TimeStamp, TimeZoneInfo.Local).ToShortDateString()) into x
                           orderby x.Key
                           select x;

                foreach (var day in days)
                {
                    // ELBENOR-2439,2650 Group so items display in order of oldest to most recent
                    // order by ascending date/time so least recent is first, then area, then specific item, then element within item
                    var orderedList = day.OrderBy(o => o.TimeStamp).ThenBy(o => o.AreaID).ThenBy(o => o.PrimaryIds?.Element("PrimaryIds")?.Element("table")?.Element("row")?.Element("displayedName")?.Value ?? "").ThenBy(o => o.ElementName);
                    // Rows within a day are ordered by time, then area, then the first displayed
                    // name, then element name, so rows that belong to one group sit next to each
                    // other.
                    TreeNode TimeStampNode = new TreeNode(day.Key.ToShortDateString());
                    TimeStampNode.Expand();
                    // Open grouping node that later rows of the same day may join. Branches that
                    // should not join an earlier group set it to null, and it is never carried
                    // into the next day.
                    TreeNode GroupingNode = null; // for grouping save and delete actions
                    // Minute-level time text, user name and area of the current action-3 or
                    // sent/received group; a change in any of them starts a new group.
                    string lastSignature = "";
                    string lastName = "";
                    int lastArea = 0;
                    // Last edit reason written into a visit group within this day, so repeated
                    // reasons are shown once instead of once per edited element.
                    string lastReason = null;
                    foreach (AuditTrailData row in orderedList)
                    {
                        // Every row is expected to carry a user row with both name fields; the
                        // names only trim whitespace.
                        string lastname = row.UserXML.Element("table").Element("row").Element("LastName").Value?.Trim();
                        string firstname = row.UserXML.Element("table").Element("row").Element("FirstName").Value?.Trim();
                        string name;
                        // With both parts "Ann" and "Lee" the prefix is "Ann, Lee "; with one part
                        // empty it is that part plus a space, such as "Lee ".
                        if (string.IsNullOrEmpty(firstname) || string.IsNullOrEmpty(lastname))
                        {
                            name = firstname + lastname + " ";
                        }
                        else
                        {
                            name = firstname + ", " + lastname + " ";
                        }
                        // TrimStart with an empty array trims whitespace, so a row with no user
                        // name gives an empty prefix instead of a leading space.
                        name = name.TrimStart(new char[] { });
                        string actionName = actions[row.ActionID] + " ";
                        string adj = "";
                        string areaName = row.ElementName + " ";
                        string name3 = "";
                        string text = "";
                        string displayedName = "";
                        string identifier = "";
                        // Local clock time plus the zone abbreviation, for example "03:00 PM EDT".
                        // Group signatures compare this text, so they have minute resolution.
                        string actionPerformed = TimeZoneInfo.ConvertTimeFromUtc(row.TimeStamp, TimeZoneInfo.Local).ToString("hh:mm tt") + " " + timeZoneAbbreviation;
                        string text2;
                        string typeName;
                        // The preposition only appears in the general visit text built in the last
                        // else of the visit case: "to " for actions 5 and 9, "from " for 6, 7 and
                        // 10.
                        switch (row.ActionID)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 8:
                            case 11:
                            case 12:
                            case 19:
                                adj = "";
                                break;
                            case 5:
                            case 9:
                                adj = "to ";
                                break;
                            case 6:
                            case 7:
                            case 10:
                                adj = "from ";
                                break;
                            default:
                                adj = "";
                                break;
                        }

                        text2 = "";
                        typeName = "";

                        // Rows that fail the signature check are drawn in red by every
                        // node-building branch below.
                        bool isInvalid = !AuditTrail.ValidateSignature(row);

                        // Builds text2, the line for this row, and for some areas adds grouped
                        // nodes directly; most areas only set typeName here and are finished by
                        // the list block or the final placement below.
                        switch (row.AreaID)
                        {
                            case 1:
                                if (row.ActionID != 5 && row.ActionID != 6) // Sending Visits shouldn't add up the items sent because it wasn't opened
                                {
                                    // name3 is the comma-joined SecondaryID shown as the visit
                                    // number, and text is the comma-joined visitID, used later as
                                    // the key for grouping edits to the same visit.
                                    name3 = String.Join(",", row.AffectedIDs.Element("table").Elements("row").Select(o => o.Element("SecondaryID").Value).ToArray());
                                    text = string.Join(",", row.AffectedIDs.Element("table").Elements("row").Select(o => o.Element("visitID").Value).ToArray());

                                    // In visit mode, each visit met here is added to
                                    // additionalVisitIDs, so the deleted-trail query in
                                    // FilterVisits also covers it.
                                    if (additionalVisitIDs != null)
                                    {
                                        if (!additionalVisitIDs.Contains(text))
                                        {
                                            additionalVisitIDs.Add(text);
                                        }
                                    }
                                }

                                // A visit merge gets one parent node with a child per merged
                                // visit. Action 7 is in AddNode's grouping range, so each child
                                // goes under mergeNode, and the final placement below skips action
                                // 7 rows outside area 16.
                                if (row.ActionID == 7)
                                {
                                    TreeNode mergeNode = new TreeNode(name + "Merged Visits at " + actionPerformed);

                                    foreach (var id in row.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                                    {
                                        displayedName = (id as XElement).Element("displayedName").Value;
                                        AddNode(displayedName, row, mergeNode, TimeStampNode, isInvalid);
                                    }

                                    TimeStampNode.Nodes.Add(mergeNode);
                                }
                                else if (row.ActionID == 8)
                                {
                                    // For example "Ann, Lee <action name> Visit 12 at 03:00 PM
                                    // EDT", with the element name in the middle.
                                    text2 = name + actionName + areaName + name3 + " at " + actionPerformed;
                                }
                                else if (row.ActionID == 17)
                                {
                                    text2 = name + "Moved " + areaName + name3 + " to Deleted Visits at " + actionPerformed;
                                }
                                else if (row.ActionID == 3 || row.ActionID == 9 || row.ActionID == 10)
                                {
                                    // This short form has no user or time.
                                    text2 = actionName + areaName;
                                }
                                else if (row.ActionID == 1 || row.ActionID == 2)
                                {
                                    text2 = name + actionName + "Visit " + name3 + " at " + actionPerformed;
                                }
                                else if (row.ActionID == 5)
                                {
                                    // Sent and received visit rows take their name from the first
                                    // PrimaryIds row and the other office from the first
                                    // AffectedIDs row, and are later grouped under a "Sent Visits"
                                    // or "Received Visits" node.
                                    displayedName = row.PrimaryIds.Element("PrimaryIds").Element("table").Element("row").Element("displayedName").Value;
                                    text2 = "Sent " + displayedName + " to " + row.AffectedIDs.Element("table").Element("row").Element("Name").Value;
                                }
                                else if (row.ActionID == 6)
                                {
                                    displayedName = row.PrimaryIds.Element("PrimaryIds").Element("table").Element("row").Element("displayedName").Value;
                                    text2 = "Received " + displayedName + " from " + row.AffectedIDs.Element("table").Element("row").Element("Name").Value;
                                }
                                else
                                {
                                    // Adds " from Audit Prep" to the text of action 4 when
                                    // AffectedIDs carries an AuditPrep element.
                                    string auditPrepXML = row.ActionID == 4 && row.AffectedIDs.Element("table").Element("AuditPrep") != null ? " from Audit Prep" : string.Empty;
                                    // When the element itself is named Visit, the extra "Visit "
                                    // word is left out, so the line does not read "Visit Visit
                                    // 12".
                                    if (areaName.Trim() == "Visit") //ELBENOR-5421 Save As
                                    {
                                        text2 = name + actionName + areaName + adj + name3 + auditPrepXML + " at " + actionPerformed;
                                    }
                                    else
                                    {
                                        text2 = name + actionName + areaName + adj + "Visit " + name3 + auditPrepXML + " at " + actionPerformed;
                                    }
                                }
                                break;
                            // Areas 2 to 11 only set a type name here; their lines are built in
                            // the list block after this switch.
                            case 2:
                                typeName = "Patient ";
                                break;
                            case 3:
                                typeName = "Attending Provider ";
                                break;
                            case 4:
                                typeName = "Requesting Provider ";
                                break;
                            case 5:
                                typeName = "Resident ";
                                break;
                            case 6:
                                typeName = "Risk Element ";
                                break;
                            case 7:
                                typeName = "Fee Schedule ";
                                break;
                            case 8:
                                typeName = "Note Macro ";
                                break;
                            case 9:
                                typeName = "Modifier ";
                                break;
                            case 10:
                                typeName = "Specialty ";
                                break;
                            case 11:
                                typeName = "Payor ";
                                break;
                            case 12:
                            case 19:
                                // Users (area 12) and principals (area 19) share this branch. For
                                // actions 20 and 7, one parent node is created and each listed
                                // identity is added under it as "name #UID".
                                typeName = row.AreaID == 12 ? "User " : "Principal ";

                                TreeNode MergeNode = null;
                                if (row.ActionID == 20)
                                {
                                    MergeNode = new TreeNode(text2 = name + actionName + areaName.TrimEnd() + "s at " + actionPerformed);
                                }
                                else if (row.ActionID == 7)
                                {
                                    MergeNode = new TreeNode(text2 = name + "Merged " + areaName.TrimEnd() + "s at " + actionPerformed);
                                }

                                // For actions other than 20 and 7, each pass overwrites text2, so
                                // the final line names the last listed identity.
                                foreach (var id in row.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                                {
                                    identifier = (id as XElement).Element("UID").Value;
                                    displayedName = (id as XElement).Element("displayedName").Value;

                                    // Several identities in one action 20 are shown as one UID
                                    // list, for example "u1, u2", with the element name set to
                                    // "Users ".
                                    if (row.ActionID == 20 && row.PrimaryIds.Element("PrimaryIds").Element("table").Elements("row").Count() > 1)
                                    {
                                        displayedName = string.Join(", ", row.PrimaryIds.Element("PrimaryIds").Element("table").Elements("row").Select(o => o.Element("UID").Value).ToArray());
                                        areaName = "Users ";
                                    }

                                    if (row.ActionID == 3)
                                    {
                                        text2 = actionName + areaName;
                                    }
                                    else
                                    {
                                        text2 = name + actionName + areaName + displayedName + " at " + actionPerformed;
                                    }

                                    if (row.ActionID == 20)
                                    {
                                        AddNode(displayedName + " #" + identifier, row, MergeNode, TimeStampNode, isInvalid);
                                    }
                                    else if (row.ActionID == 7)
                                    {
                                        AddNode(displayedName + " #" + identifier, row, MergeNode, TimeStampNode, isInvalid);
                                    }
                                }
                                if (MergeNode != null)
                                {
                                    TimeStampNode.Nodes.Add(MergeNode);
                                }

                                break;
                            // Login rows name the account from the first PrimaryIds row, for
                            // example "Ann, Lee <action> Login for jdoe at 09:15 AM EDT".
                            case 13:
                                typeName = "Login ";
                                displayedName = row.PrimaryIds.Element("PrimaryIds").Element("table").Elements("row").Select(o => o.Element("displayedName").Value
                                 ).FirstOrDefault();
                                text2 = name + actionName + typeName + "for " + displayedName + " at " + actionPerformed;

                                break;
                            case 14:
                                typeName = "Report";
                                // Avoids "Report Report" when the element name already ends with
                                // Report.
                                if (areaName.Trim().EndsWith("Report"))
                                {
                                    text2 = name + actionName + areaName + "at " + actionPerformed;
                                }
                                else
                                {
                                    text2 = name + actionName + areaName + "Report at " + actionPerformed;
                                }
                                break;
                            // An empty element name gives "... <action> Visit Summaries at ...".
                            case 15:
                                typeName = "Visit Summaries";
                                if (areaName.Trim() != "")
                                {
                                    text2 = name + actionName + areaName + typeName + " at " + actionPerformed;
                                }
                                else
                                {
                                    text2 = name + actionName + typeName + " at " + actionPerformed;
                                }
                                break;
                            // Office rows replace the action name for actions 20, 21, 8, 22 and 7
                            // with the fixed words shown, and other actions keep the name from the
                            // actions map.
                            case 16:
                                typeName = "Office ";
                                if (row.ActionID == 20)
                                {
                                    actionName = "Imported ";
                                }
                                else if (row.ActionID == 21)
                                {
                                    actionName = "Exported ";
                                }
                                else if (row.ActionID == 8)
                                {
                                    actionName = "Deleted ";
                                }
                                else if (row.ActionID == 22)
                                {
                                    actionName = "Failed to Delete ";
                                }
                                else if (row.ActionID == 7)
                                {
                                    actionName = "Merged ";
                                }

                                displayedName = row.PrimaryIds.Element("PrimaryIds").Element("table").Elements("row").Select(o => o.Element("displayedName").Value
                                ).FirstOrDefault();
                                // Action 3 only builds the short text here; the identifier is kept
                                // so the grouping step below can start an "Edited Office" group
                                // keyed by it.
                                if (row.ActionID == 3)
                                {
                                    identifier = row.PrimaryIds.Element("PrimaryIds").Element("table").Elements("row").Select(o => o.Element("UID").Value).FirstOrDefault();
                                    text2 = actionName + areaName;
                                }
                                else
                                {
                                    text2 = name + actionName + typeName + displayedName + " at " + actionPerformed;
                                }
                                break;
                            // For actions 9 and 10 with PrimaryIds, the displayed name is kept so
                            // these rows can be grouped under one "Edited User Group" node below.
                            case 17:
                                if ((row.ActionID == 9 || row.ActionID == 10) && (row.PrimaryIds.Element("PrimaryIds") != null))
                                {
                                    displayedName = row.PrimaryIds.Element("PrimaryIds").Element("table").Element("row").Element("displayedName").Value;
                                    text2 = actionName + areaName;
                                }
                                else
                                {
                                    text2 = name + actionName + areaName + "at " + actionPerformed;
                                }
                                break;
                            // For example "Ann, Lee <action> <element> Clinic A at 10:00 AM EDT".
                            case 18:
                                displayedName = row.PrimaryIds.Element("PrimaryIds").Element("table").Elements("row").Select(o => o.Element("displayedName").Value
                                  ).FirstOrDefault();
                                text2 = name + actionName + areaName + displayedName + " at " + actionPerformed;
                                break;
                        }

                        // Areas 2 to 11 hold rows for lists of records such as patients, providers
                        // and payors. Actions that touch many records at once are folded into
                        // parent nodes kept in ExtraNodes, and these are added to the day after
                        // all the row's records are processed.
                        if (row.AreaID >= 2 && row.AreaID <= 11) //Lists of patients, providers, payors and other types
                        {
                            // For received rows, the comma-joined names of all source offices,
                            // used in the "Copied ... from" heading.
                            string MergeJoinString = "";

                            // Parent nodes for this row, keyed by target OfficeID for sent or
                            // received rows, or by "I/E", "Merge" or "Delete"; null when the
                            // action needs no parent.
                            Dictionary<string, TreeNode> ExtraNodes = null;
                            if (row.ActionID >= 5 && row.ActionID <= 7 || row.ActionID == 20 || row.ActionID == 21) //Sent/Received/Merged/Imported/Exported
                            {
                                ExtraNodes = new Dictionary<string, TreeNode>();

                                // Import and export share one parent node, except for fee
                                // schedules (area 7), which get one node per schedule further
                                // down. Area 10 is written as "Specialties" because typeName plus
                                // "s" would give "Specialtys".
                                if (row.ActionID >= 20 && row.AreaID != 7)
                                {
                                    TreeNode ImportExportNode = new TreeNode(name + actionName + (row.AreaID != 10 ? typeName.Trim() + "s" : "Specialties") + " at " + actionPerformed);
                                    ExtraNodes.Add("I/E", ImportExportNode);
                                }
                                else
                                {
                                    if (row.ActionID == 6) //Received
                                    {
                                        foreach (var affectedO in row.AffectedIDs.Element("table").Nodes())
                                        {
                                            if (MergeJoinString == "")
                                            {
                                                MergeJoinString = (affectedO as XElement).Element("Name").Value;
                                            }
                                            else
                                            {
                                                MergeJoinString += ", " + (affectedO as XElement).Element("Name").Value;
                                            }
                                        }
                                    }
                                    else if (row.ActionID == 7) //Merged
                                    {
                                        // Merged records of one row share one "Merged <type>s"
                                        // parent node.
                                        TreeNode MergedNode = new TreeNode(name + "Merged " + (row.AreaID != 10 ? typeName.Trim() + "s" : "Specialties") + " at " + actionPerformed);
                                        ExtraNodes.Add("Merge", MergedNode);
                                    }
                                }
                            }

                            // A bulk delete gets one parent node; fee schedule (7) and note macro
                            // (8) deletions are shown one line per item instead.
                            if (row.ActionID == 8 && row.AreaID != 7 && row.AreaID != 8) //Deleted specialties/payors/other types
                            {
                                ExtraNodes = new Dictionary<string, TreeNode>();
                                TreeNode DeleteNode = new TreeNode(name + actionName + (row.AreaID != 10 ? typeName.Trim() + "s" : "Specialties") + " at " + actionPerformed);
                                ExtraNodes.Add("Delete", DeleteNode);
                            }

                            // Each PrimaryIds row is one affected record; its UID, displayed name
                            // and OfficeID decide where its line goes.
                            foreach (var id in row.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                            {
                                identifier = (id as XElement).Element("UID").Value;
                                displayedName = (id as XElement).Element("displayedName").Value;
                                string officeID = (id as XElement).Element("OfficeID").Value;

                                if (row.ActionID == 3)
                                {
                                    text2 = actionName + areaName;
                                }
                                else if (row.ActionID == 5 || row.ActionID == 6) //Sent/Received
                                {
                                    // The target office name comes from the loaded list, or else
                                    // from the row's first AffectedIDs entry, or else "Unknown
                                    // Office".
                                    string officeName;
                                    clsOfficesData offData = Offices.Find(o => o.OfficeID == officeID);
                                    if (offData == null)
                                    {
                                        officeName = row.AffectedIDs.Element("table")?.Element("row")?.Element("Name").Value ?? "Unknown Office";
                                    }
                                    else
                                    {
                                        officeName = offData.Name;
                                    }

                                    // A fee schedule that was sent gets a line of its own instead
                                    // of a parent node per office.
                                    if (row.AreaID == 7 && row.ActionID == 5)
                                    {
                                        text2 = name + "Sent " + typeName + displayedName + " to " + officeName + " at " + actionPerformed;
                                        GroupingNode = null;
                                        AddNode(text2, row, GroupingNode, TimeStampNode, isInvalid);
                                    }
                                    else
                                    {
                                        // Patients (2) and payors (11) also show their UID, for
                                        // example "Smith #1042", because names alone may repeat.
                                        string idText = displayedName;
                                        if (row.AreaID == 2 || row.AreaID == 11) //payors, patients
                                        {
                                            idText = idText + " #" + identifier;
                                        }

                                        // One parent node per target office: sending five patients
                                        // to two offices gives two "Sent Patients to ..." nodes,
                                        // holding the five lines between them.
                                        if (ExtraNodes.ContainsKey(officeID))
                                        {
                                            AddNode(idText, row, ExtraNodes[officeID], TimeStampNode, isInvalid);
                                        }
                                        else
                                        {
                                            string newName = null;

                                            if (row.ActionID == 5) //Sent
                                            {
                                                newName = name + "Sent " + (row.AreaID != 10 ? typeName.Trim() + "s" : "Specialties") + " to " + officeName + " at " + actionPerformed;
                                            }
                                            else
                                            {
                                                newName = name + "Copied " + (row.AreaID != 10 ? typeName.Trim() + "s" : "Specialties") + " from " + MergeJoinString + " at " + actionPerformed;
                                            }

                                            // A received row uses the same keying, but its heading
                                            // names every source office through MergeJoinString
                                            // instead of the target.
                                            ExtraNodes.Add(officeID, new TreeNode(newName));

                                            AddNode(idText, row, ExtraNodes[officeID], TimeStampNode, isInvalid);
                                        }
                                    }
                                }
                                else if (row.ActionID == 7) //Merged
                                {
                                    string idText = displayedName;
                                    if (row.AreaID == 2 || row.AreaID == 11) //payors, patients
                                    {
                                        idText = idText + " #" + identifier;
                                    }

                                    AddNode(idText, row, ExtraNodes["Merge"], TimeStampNode, isInvalid);
                                }
                                else if (row.ActionID == 20 || row.ActionID == 21) //Imported/Exported Fee Schedules, Specialties, Payors
                                {
                                    string idText = displayedName;
                                    if (row.AreaID == 2 || row.AreaID == 11) //payors, patients
                                    {
                                        idText = idText + " #" + identifier;
                                    }

                                    // Imported or exported fee schedules get a full line of their
                                    // own; other list types go under the shared "I/E" node.
                                    if (row.AreaID == 7)
                                    {
                                        text2 = name + actionName + typeName + displayedName + " at " + actionPerformed;
                                        GroupingNode = null;
                                        AddNode(text2, row, GroupingNode, TimeStampNode, isInvalid);
                                    }
                                    else
                                    {
                                        AddNode(idText, row, ExtraNodes["I/E"], TimeStampNode, isInvalid);
                                    }
                                }
                                else
                                {
                                    // For other actions, text2 is rebuilt for each record, so the
                                    // final placement below uses the last record's line.
                                    string idText = displayedName;
                                    if (row.AreaID == 2 || row.AreaID == 11)
                                    {
                                        idText += " #" + identifier;
                                    }

                                    text2 = name + actionName + typeName + idText + " at " + actionPerformed;
                                }

                                // Deletions go under the bulk "Delete" node, except fee schedules
                                // and note macros, which are added one line per item with no
                                // grouping.
                                if (row.ActionID == 8)
                                {
                                    if (row.AreaID != 7 && row.AreaID != 8) //Deleted specialties/payors/other types
                                    {
                                        string idText = displayedName;
                                        if (row.AreaID == 2 || row.AreaID == 11) //payors, patients
                                        {
                                            idText = idText + " #" + identifier;
                                        }
                                        AddNode(idText, row, ExtraNodes["Delete"], TimeStampNode, isInvalid);
                                    }
                                    else //Deleted Fee Schedule or Note Macro
                                    {
                                        GroupingNode = null;
                                        AddNode(text2, row, GroupingNode, TimeStampNode, isInvalid);
                                    }
                                }
                            }

                            // Parent nodes are added after all records, so each appears once with
                            // all its children in place.
                            if (ExtraNodes != null && ExtraNodes.Count > 0)
                            {
                                foreach (var item in ExtraNodes.Values)
                                {
                                    TimeStampNode.Nodes.Add(item);
                                }
                            }
                        }

                        // Final placement of text2 for this row. It is skipped for merges outside
                        // the office area, which are already in place, and for list rows whose
                        // actions were placed above. For example, area 3 with action 8 is skipped,
                        // while area 12 with action 8 is placed here.
                        if (row.ActionID != 7 || row.AreaID == 16)
                        {
                            // Because && binds tighter than ||, the last part passes either area
                            // 12 deletions, or any action other than 8, 5, 6, 20 and 21.
                            if (row.AreaID == 1 || row.AreaID > 12 || (row.AreaID == 12 && row.ActionID == 8 || row.ActionID != 8 && row.ActionID != 5 && row.ActionID != 6 && row.ActionID != 20 && row.ActionID != 21))
                            {
                                TreeNode node = new TreeNode(text2);
                                node.Expand();

                                // FilterVisits later sets Reason to null on every listed row, so
                                // rows that carry a reason or a report link are tagged with a
                                // clone instead of the listed instance.
                                if (row.AuditedXMLID != null || row.Reason != null)
                                {
                                    node.Tag = row.Clone();
                                }
                                else
                                {
                                    node.Tag = row;
                                }

                                if (isInvalid)
                                {
                                    node.ForeColor = System.Drawing.Color.Red;
                                }

                                if (row.Deleted)
                                {
                                    node.BackColor = System.Drawing.Color.Yellow;
                                }

                                // A created visit (area 1, action 4) ends any open group. When
                                // AffectedIDs holds an AuditPrep element, a child line lists its
                                // visit date and IDs, with "None" for any ID that is missing.
                                if (row.AreaID == 1 && row.ActionID == 4)
                                {
                                    if (GroupingNode != null)
                                    {
                                        GroupingNode = null;
                                    }

                                    XElement auditPrep = row.AffectedIDs.Element("table").Element("AuditPrep");
                                    if (auditPrep != null)
                                    {
                                        string patientID = auditPrep.Element("PatientID")?.Value;
                                        if (string.IsNullOrEmpty(patientID))
                                        {
                                            patientID = "None";
                                        }
                                        string providerID = auditPrep.Element("ProviderID")?.Value;
                                        if (string.IsNullOrEmpty(providerID))
                                        {
                                            providerID = "None";
                                        }
                                        // The VisitDate is parsed directly, so an AuditPrep
                                        // element is expected to always carry one.
                                        DateTime visitDate = DateTime.Parse(auditPrep.Element("VisitDate")?.Value);
                                        TreeNode auditPrepNode = new TreeNode("Using Audit Prep Record with Visit Date: " + visitDate.ToShortDateString() + ", Provider ID: " + providerID + ", Patient ID: " + patientID);
                                        if (isInvalid)
                                        {
                                            auditPrepNode.ForeColor = System.Drawing.Color.Red;
                                        }
                                        if (row.Deleted)
                                        {
                                            auditPrepNode.BackColor = System.Drawing.Color.Yellow;
                                        }
                                        node.Nodes.Add(auditPrepNode);
                                    }
                                    TimeStampNode.Nodes.Add(node);
                                }
                                else if (row.ActionType == 2 && row.AreaID == 1 && row.ActionID != 4 && row.ActionID != 8 && row.ActionID != 5 && row.ActionID != 6 && row.ActionID < 11)
                                {
                                    // ELBENOR-2439 Group visit actions by visit
                                    if (GroupingNode == null || (string)GroupingNode.Tag != text)
                                    {
                                        // Visit edits of action type 2 are grouped by visit: a run
                                        // of edits to visit 12 shares one "Edited Visit 12" node,
                                        // and any row for another visit in between starts a new
                                        // group, even for visit 12 again.
                                        GroupingNode = new TreeNode(name + "Edited Visit " + name3 + " at " + actionPerformed);
                                        GroupingNode.Expand();
                                        GroupingNode.Tag = text;
                                        TimeStampNode.Nodes.Add(GroupingNode);
                                    }

                                    // A reason line is added only when the reason differs from the
                                    // last one written this day, and the full reason also becomes
                                    // the tooltip of each edit line.
                                    if (row.Reason != null)
                                    {
                                        if (lastReason != row.Reason.Reason)
                                        {
                                            lastReason = row.Reason.Reason;
                                            TreeNode reasonNode = new TreeNode("Reason For Edit: " + row.Reason.Reason.Replace("\n", " "));
                                            if (isInvalid)
                                            {
                                                reasonNode.ForeColor = System.Drawing.Color.Red;
                                            }
                                            if (row.Deleted)
                                            {
                                                reasonNode.BackColor = System.Drawing.Color.Yellow;
                                            }
                                            reasonNode.Tag = row.Clone();
                                            GroupingNode.Nodes.Add(reasonNode);
                                        }
                                        // Deleted rows show the bare reason text, without the
                                        // "Reason: " label.
                                        node.ToolTipText = (row.Deleted ? "" : "Reason: ") + row.Reason.Reason;
                                    }
                                    GroupingNode.Nodes.Add(node);
                                }
                                else
                                {
                                    // Action 3 rows for list areas, offices and principals are
                                    // grouped: a new "Edited <type> <name>" node starts when the
                                    // minute, user, area or record identifier changes, so two
                                    // changes to one patient in the same minute share a node.
                                    if (row.ActionID == 3 && (row.AreaID > 1 && row.AreaID < 13 || row.AreaID == 16 || row.AreaID == 19))
                                    {
                                        if (GroupingNode == null || lastSignature != actionPerformed || lastName != name || lastArea != row.AreaID)
                                        {
                                            string idText = displayedName;
                                            if (row.AreaID == 2 || row.AreaID == 11)
                                            {
                                                idText = idText + " #" + identifier;
                                            }
                                            GroupingNode = new TreeNode(name + "Edited " + typeName + idText + " at " + actionPerformed);
                                            lastSignature = actionPerformed;
                                            lastName = name;
                                            lastArea = row.AreaID;
                                            GroupingNode.Expand();
                                            GroupingNode.Tag = identifier;
                                            TimeStampNode.Nodes.Add(GroupingNode);
                                        }
                                        else if ((string)GroupingNode.Tag != identifier)
                                        {
                                            string idText = displayedName;
                                            if (row.AreaID == 2 || row.AreaID == 11)
                                            {
                                                idText = idText + " #" + identifier;
                                            }
                                            // Same minute, user and area but another record: a new
                                            // group starts without updating the signature fields,
                                            // which still match.
                                            GroupingNode = new TreeNode(name + "Edited " + typeName + idText + " at " + actionPerformed);
                                            GroupingNode.Expand();
                                            GroupingNode.Tag = identifier;
                                            TimeStampNode.Nodes.Add(GroupingNode);
                                        }
                                        // continue skips the general placement below, so the row
                                        // appears only inside its group.
                                        GroupingNode.Nodes.Add(node);
                                        continue;
                                    }

                                    // Sent and received visit rows are grouped per user and minute
                                    // under "Sent Visits" or "Received Visits". The tag "1+5" or
                                    // "1+6" keeps sent and received rows of the same minute apart.
                                    if ((row.ActionID == 5 || row.ActionID == 6) && row.AreaID == 1)
                                    {
                                        string groupTag = row.AreaID.ToString() + "+" + row.ActionID.ToString();
                                        string groupText = (row.ActionID == 5 ? "Sent Visits at " : "Received Visits at ") + actionPerformed;
                                        if (GroupingNode == null || lastSignature != actionPerformed || lastName != name)
                                        {
                                            GroupingNode = new TreeNode(name + groupText);
                                            lastSignature = actionPerformed;
                                            lastName = name;
                                            GroupingNode.Expand();
                                            GroupingNode.Tag = groupTag;
                                            TimeStampNode.Nodes.Add(GroupingNode);
                                        }
                                        else if ((string)GroupingNode.Tag != groupTag)
                                        {
                                            GroupingNode = new TreeNode(name + groupText);
                                            GroupingNode.Expand();
                                            GroupingNode.Tag = groupTag;
                                            TimeStampNode.Nodes.Add(GroupingNode);
                                        }
                                        GroupingNode.Nodes.Add(node);
                                        continue;
                                    }

                                    // User group rows with a displayed name are grouped under one
                                    // "Edited User Group" node per name, as long as the rows are
                                    // next to each other.
                                    if (row.AreaID == 17 && (row.ActionID == 9 || row.ActionID == 10) && displayedName != "")    // GROUP object is OpComponentData
                                    {
                                        if (GroupingNode == null || (string)GroupingNode.Tag != displayedName)
                                        {
                                            GroupingNode = new TreeNode(name + "Edited User Group " + displayedName + " at " + actionPerformed);
                                            GroupingNode.Expand();
                                            GroupingNode.Tag = displayedName;
                                            TimeStampNode.Nodes.Add(GroupingNode);
                                        }
                                        GroupingNode.Nodes.Add(node);
                                        continue;
                                    }

                                    // Area 20 rows with action 8 become one node that counts the
                                    // deleted audit preps, "Deleted 1 Audit Prep" or "Deleted 3
                                    // Audit Preps", with one child line per prep. Unlike other
                                    // rows, these children take no tag or colours.
                                    if (row.AreaID == 20 && row.ActionID == 8)
                                    {
                                        var auditPreps = row.PrimaryIds.Element("PrimaryIds").Element("table").Elements("row").Select(o => new
                                        {
                                            PatientID = o.Element("PatientID").Value,
                                            ProviderID = o.Element("ProviderID").Value,
                                            VisitDate = o.Element("VisitDate").Value
                                        });
                                        int prepCount = auditPreps.Count();
                                        if (prepCount > 1)
                                        {
                                            GroupingNode = new TreeNode(string.Format("{0}Deleted {1} Audit Preps at {2}", name, prepCount, actionPerformed));
                                        }
                                        else
                                        {
                                            GroupingNode = new TreeNode(string.Format("{0}Deleted {1} Audit Prep at {2}", name, prepCount, actionPerformed));
                                        }
                                        foreach (var prep in auditPreps)
                                        {
                                            string patientID = string.IsNullOrEmpty(prep.PatientID) ? "None" : prep.PatientID;
                                            string providerID = string.IsNullOrEmpty(prep.ProviderID) ? "None" : prep.ProviderID;
                                            // Each prep must have a parseable VisitDate.
                                            string visitDate = DateTime.Parse(prep.VisitDate).ToShortDateString();
                                            GroupingNode.Nodes.Add("Visit Date: " + visitDate + ", Provider ID: " + providerID + ", Patient ID: " + patientID);
                                        }
                                        TimeStampNode.Nodes.Add(GroupingNode);
                                        GroupingNode = null;
                                    }
                                    else if (row.AreaID == 20 && row.ActionID == 4)
                                    {
                                        // Area 20 rows with action 4 become a "Created Audit Prep
                                        // Visit" node with one data child, built from the first
                                        // PrimaryIds row; when there is no such row, nothing is
                                        // added.
                                        if (GroupingNode != null)
                                        {
                                            GroupingNode = null;
                                        }

                                        XElement prepRow = row.PrimaryIds.Element("PrimaryIds").Element("table").Element("row");
                                        if (prepRow != null)
                                        {
                                            displayedName = prepRow.Element("VisitID").Value;
                                            string patientID = prepRow.Element("PatientID")?.Value;
                                            if (string.IsNullOrEmpty(patientID))
                                            {
                                                patientID = "None";
                                            }
                                            string providerID = prepRow.Element("ProviderID")?.Value;
                                            if (string.IsNullOrEmpty(providerID))
                                            {
                                                providerID = "None";
                                            }
                                            string visitDate = DateTime.Parse(prepRow.Element("VisitDate").Value).ToShortDateString();
                                            TreeNode createdNode = new TreeNode(name + "Created Audit Prep Visit " + displayedName + " at " + actionPerformed);
                                            TreeNode prepDataNode = new TreeNode("Audit Prep Data: Visit Date: " + visitDate + ", Provider ID: " + providerID + ", Patient ID: " + patientID);
                                            if (isInvalid)
                                            {
                                                createdNode.ForeColor = System.Drawing.Color.Red;
                                                prepDataNode.ForeColor = System.Drawing.Color.Red;
                                            }
                                            if (row.Deleted)
                                            {
                                                createdNode.BackColor = System.Drawing.Color.Yellow;
                                                prepDataNode.BackColor = System.Drawing.Color.Yellow;
                                            }
                                            createdNode.Nodes.Add(prepDataNode);
                                            TimeStampNode.Nodes.Add(createdNode);
                                            createdNode.Expand();
                                        }
                                    }
                                    else
                                    {
                                        // Any other row ends the current group, so a later row of
                                        // a groupable kind starts a new group instead of joining
                                        // one from before this row.
                                        if (GroupingNode != null)
                                        {
                                            GroupingNode = null;
                                        }
                                        TimeStampNode.Nodes.Add(node);
                                    }
                                }
                            }
                        }
                    }
                    // Day nodes are added in ascending date order because the days query is
                    // ordered by its key.
                    OfficeNode.Nodes.Add(TimeStampNode);
                }
                // Office nodes arrive in grouping order, not by name, so they are inserted in
                // sorted position.
                AddOfficeNodesInOrder(OfficeNode);
            }

            // Rebinding lbxOffice in visit mode can change the selection, so every entry is
            // selected again under isLoading to keep its change handler from refiltering.
            isLoading = true;
            if (isModified && VisitIDs != null)
            {
                for (int i = 0; i < lbxOffice.Items.Count; i++)
                {
                    lbxOffice.SetSelected(i, true);
                }
            }
            isLoading = false;
        }



        /// <summary>
        /// Adds a top-level node so that top-level names stay in ascending string.Compare order.
        /// For example, after "B" and "D" are appended, "C" is compared, found to be not after "D",
        /// and inserted at index 1.
        /// </summary>
        private void AddOfficeNodesInOrder(TreeNode OfficeNode)
        {
            // Fast path: a name that sorts after the last appended one goes at the end. lastOffice
            // is updated only here, so inserted names never become the comparison point.
            if (lastOffice == "" || string.Compare(OfficeNode.Text, lastOffice) > 0)
            {
                lastOffice = OfficeNode.Text;
                treeView1.Nodes.Add(OfficeNode);
            }
            else
            {
                // Reaching this branch means lastOffice is set, so at least one node has already
                // been added in this build and Nodes[0] exists.
                int index = 0;
                TreeNode node = treeView1.Nodes[0];
                if (node != null)
                {
                    // Walks up and back to the first top-level node; for Nodes[0] this loop does
                    // not move.
                    while (node.Parent != null || node.PrevNode != null)
                    {
                        if (node.Parent != null)
                        {
                            node = node.Parent;
                        }
                        else
                        {
                            node = node.PrevNode;
                        }
                    }
                    // Counts the top-level nodes that sort before the new name; the new node is
                    // inserted in front of the first one that is equal to it or sorts after it.
                    while (node != null)
                    {
                        if (string.Compare(OfficeNode.Text, node.Text) <= 0)
                        {
                            break;
                        }
                        index++;
                        node = node.NextNode;
                    }

                    treeView1.Nodes.Insert(index, OfficeNode);
                }
                else
                {
                    treeView1.Nodes.Add(OfficeNode);
                }
            }
        }

        /// <summary>
        /// Builds one tagged, coloured line for a row. Sent, received, merge, delete, import and
        /// export lines (actions 5 to 8, 20 and 21) go under the given parent node. Every other
        /// line, and any line with no parent node, goes under the day node with the reason as its
        /// tooltip.
        /// </summary>
        private void AddNode(string text, AuditTrailData row, TreeNode groupingNode, TreeNode timeStampNode, bool isInvalid)
        {
            TreeNode node = new TreeNode(text);
            node.Expand();

            // The clone is used for the same reason as in the final placement step: FilterVisits
            // sets Reason to null on the listed rows after the build.
            if (row.AuditedXMLID != null || row.Reason != null)
            {
                node.Tag = row.Clone();
            }
            else
            {
                node.Tag = row;
            }

            if (isInvalid)
            {
                node.ForeColor = System.Drawing.Color.Red;
            }

            if (row.Deleted)
            {
                node.BackColor = System.Drawing.Color.Yellow;
            }

            // ELBENOR-2439,2650 keep save and delete actions within their original grouping nodes where applicable
            if (groupingNode != null)
            {
                // Lines placed under a parent node return here without a reason tooltip.
                if (row.ActionID >= 5 && row.ActionID <= 8 || row.ActionID == 20 || row.ActionID == 21)
                {
                    groupingNode.Nodes.Add(node);
                    return;
                }
                else
                {
                    // This only clears the parameter; the caller's GroupingNode is not affected.
                    groupingNode = null;
                }
            }

            if (row.Reason != null)
            {
                node.ToolTipText = (row.Deleted ? "" : "Reason: ") + row.Reason.Reason;
            }

            timeStampNode.Nodes.Add(node);
        }

        #endregion

        #region filtering tree
        /// <summary>
        /// Set when a filter request arrives while a date picker is being changed, so CloseUp or
        /// KeyUp knows to run the deferred filter.
        /// </summary>
        bool needsFilter = false;
        /// <summary>
        /// Set while the date handlers correct a value themselves, so the ValueChanged event raised
        /// by that correction returns without doing anything.
        /// </summary>
        bool DateSetProgrammatically = false;

        /// <summary>
        /// Dates of the last filter run from each picker, used to skip refiltering when only the
        /// time part of a picker's value changes.
        /// </summary>
        private DateTime? oldDateFrom = null;
        private DateTime? oldDateTo = null;
        /// <summary>
        /// Queries the trails that match the current filters and rebuilds the tree. With
        /// isInitialLoad in visit mode it builds the tree twice: once to gather additional visit
        /// IDs, and again after adding the deleted trails for those visits.
        /// </summary>
        private void FilterVisits(bool isInitialLoad = false)
        {
            // Returns without setting needsFilter, so callers that set isSelecting must call this
            // again once they are done.
            if (isSelecting)
            {
                return;
            }

            // While a picker drop-down is open or an arrow key is held, the request is only noted;
            // dtpCloseUp or dtpKeyUp runs it later.
            if (isDateChange)
            {
                needsFilter = true;
                return;
            }
            needsFilter = false;

            try
            {
                // cls_LoadingImage is created in Load, so this method must not run before Load.
                treeView1.SuspendLayout(); // prevent screen flashing while rebuilding trees
                treeView1.Nodes.Clear();
                cls_LoadingImage.ShowWorkingImage(true);
                // Whole local days are converted to UTC: from the 3rd to the 5th in a UTC-5 zone
                // gives 05:00 UTC on the 3rd to 04:59:59.999 UTC on the 6th.
                DateTime beginDate = new DateTime(dtpDateFrom.Value.Year, dtpDateFrom.Value.Month, dtpDateFrom.Value.Day, 0, 0, 0).ToUniversalTime(),
                    endDate = new DateTime(dtpDateTo.Value.Year, dtpDateTo.Value.Month, dtpDateTo.Value.Day, 23, 59, 59, 999).ToUniversalTime();
                // The blank first entries carry "" and -1, so they are passed on exactly like a
                // missing selection.
                string auditor = cboAuditor.SelectedValue == null ? "" : cboAuditor.SelectedValue.ToString();
                int action = cboAction.SelectedValue == null ? -1 : (int)cboAction.SelectedValue;
                int area = cboArea.SelectedValue == null ? -1 : (int)cboArea.SelectedValue;
                // Includes "" when the "(None)" entry is selected, which is how office-less trails
                // are requested.
                List<string> officeIDs = lbxOffice.SelectedItems.Cast<clsOfficesData>().Select(o => o.OfficeID).ToList();

                Stopwatch sw = new Stopwatch();
                sw.Start();
                // The elapsed times are only written to the console.
                lstAuditTrail.AddRange(at.GetAuditTrails(officeIDs, auditor, action, area, beginDate, endDate, VisitIDs));
                sw.Stop();
                long t = sw.ElapsedMilliseconds;
                Console.WriteLine("getting audit trails: {0}", t);

                sw.Restart();
                // In the general log, or on any later filter in visit mode, deleted trails are
                // fetched for the same filters and merged in before a single build.
                if (additionalVisitIDs == null || !isInitialLoad)
                {
                    List<AuditTrailData> deletedTrails = at.GetDeletedTrails(officeIDs, auditor, action, area, beginDate, endDate, additionalVisitIDs);
                    // Deleted trails always show the warning label, whatever the signature check
                    // says.
                    foundDeleted = deletedTrails.Count > 0;
                    lstAuditTrail.AddRange(deletedTrails);
                    sw.Stop();
                    t = sw.ElapsedMilliseconds;
                    Console.WriteLine("getting deleted audit trails: {0}", t);

                    sw.Restart();
                    GenerateTreeView(lstAuditTrail, isInitialLoad);
                    sw.Stop();
                    t = sw.ElapsedMilliseconds;
                    Console.WriteLine("Generating tree: {0}", t);
                }
                else
                {
                    // we can't search for changes made to additional IDs with the time stamp because some of the changes may have been made BEFORE the sent date.
                    // but we can find any deleted records...because they are sent to a separate table
                    GenerateTreeView(lstAuditTrail, isInitialLoad);
                    // This first build gathers additionalVisitIDs from the rows it draws. Its tree
                    // is then replaced by the second build below.
                    sw.Stop();
                    t = sw.ElapsedMilliseconds;
                    Console.WriteLine("Generating tree: {0}", t);
                    // The deleted-trail query uses every loaded office, not only the selected
                    // ones.
                    officeIDs = Offices.Select(o => o.OfficeID).ToList();
                    sw.Restart();
                    List<AuditTrailData> deletedTrails = at.GetDeletedTrails(officeIDs, auditor, action, area, beginDate, endDate, additionalVisitIDs);
                    foundDeleted = deletedTrails.Count > 0;
                    lstAuditTrail.AddRange(deletedTrails);
                    sw.Stop();
                    t = sw.ElapsedMilliseconds;
                    Console.WriteLine("getting deleted audit trails: {0}", t);
                    sw.Restart();
                    // GenerateTreeView reverses the list in place on each call, so this second
                    // build also runs over a reordered list; the grouping sorts again by time
                    // within each day.
                    GenerateTreeView(lstAuditTrail, false); // we need to re-do the whole tree because we are only searching based on ID, not timestamp
                    sw.Stop();
                    t = sw.ElapsedMilliseconds;
                    Console.WriteLine("Generating tree: {0}", t); 
                }

                // The label is shown when deleted trails were found or, provided rows were
                // returned, when AuditTrail.ValidateRows returns false.
                if (foundDeleted || (!at.ValidateRows() && lstAuditTrail.Count > 0))
                {
                    lblInvalid.Visible = true;
                }
                else
                {
                    lblInvalid.Visible = false;
                }

                #region dispose of trails
                // Reasons are cleared and entries set to null so the list holds no rows between
                // filters; nodes still refer to their tagged rows or clones.
                int lstAuditTrailCount = lstAuditTrail.Count;
                for (int i = 0; i < lstAuditTrailCount; i++)
                {
                    lstAuditTrail[i].Reason = null;
                    lstAuditTrail[i] = null;
                }
                #endregion
                lstAuditTrail.Clear();
            }
            finally
            {
                // Runs even when a query or build throws, so the busy indicator is closed and the
                // tree resumes layout.
                cls_LoadingImage.CloseWorkingImage();
                treeView1.ResumeLayout();
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Fills the filter controls, the id-to-name maps and the office list (adding deleted
        /// offices), sets the default dates and selection, then runs the first filter. isLoading
        /// stays set until the controls are ready, so their change handlers don't filter early.
        /// </summary>
        private void frmAuditLog_Load(object sender, EventArgs e)
        {
            cls_LoadingImage = new clsLoadingImage(null);
            try
            {
                cls_LoadingImage.ShowWorkingImage(true);
                isLoading = true;
                // Restores the saved window size; FormClosed saves it again.
                FormSizer.LoadSize(this);
                Stopwatch sw = new Stopwatch();
                sw.Start();
                #region context menus
                // The menu item Names are the keys that treeView1_MouseUp uses to show or hide
                // each item; "Affected" and "Items" call the same handler.
                cmnu_RightClick = new ContextMenu();
                MenuItem mnuiView = new MenuItem("View Encounter Detail Report");
                mnuiView.Name = "Encounter Detail";
                mnuiView.Click += new EventHandler(mnui_Change_Click);
                MenuItem mnuiDetails = new MenuItem("Show Affected Visits");
                mnuiDetails.Name = "Affected";
                mnuiDetails.Visible = false;
                mnuiDetails.Click += new EventHandler(mnui_ShowAffectedItems_Click);
                MenuItem mnuiShow = new MenuItem("Show Affected Items");
                mnuiShow.Name = "Items";
                mnuiShow.Visible = false;
                mnuiShow.Click += new EventHandler(mnui_ShowAffectedItems_Click);
                cmnu_RightClick.MenuItems.Add(mnuiView);
                cmnu_RightClick.MenuItems.Add(mnuiDetails);
                cmnu_RightClick.MenuItems.Add(mnuiShow);
                #endregion
                // allActions fills both the actions map and the action combo box, and
                // GetActionTypes' result is not kept.
                List<Mibemex.DataAccess.Provided.Actions.clsActionsData> allActions = act.GetActions();
                act.GetActionTypes();

                sw.Stop();
                long t = sw.ElapsedMilliseconds;
                Console.WriteLine("piddly stuff: {0}", t);
                sw.Restart();
                List<clsAuditTrailAreasData> allAreas = act.GetAuditTrailAreas();
                sw.Stop();
                t = sw.ElapsedMilliseconds;
                Console.WriteLine("getting Areas from database: {0}", t);
                sw.Restart();

                // The maps are filled before the blank -1 entries are inserted, so -1 never
                // appears as a key.
                foreach (clsAuditTrailAreasData area in allAreas)
                {
                    Areas.Add(area.AreaID, area.AreaName);
                }

                allAreas.Insert(0, new clsAuditTrailAreasData { AreaID = -1, AreaName = "" });

                // Copies the list into a new List, so the inserts below don't change the list the
                // caller passed in.
                Offices = Offices.Select(o => o).ToList();
                if (VisitIDs == null)
                {
                    // "(None)" carries an empty OfficeID and selects office-less trails; a deleted
                    // office is added once, with " [Deleted]", when its ID is not already listed,
                    // then the whole list is sorted by name.
                    Offices.Insert(0, new clsOfficesData { OfficeID = "", Name = "(None)" });

                    foreach (var data in at.getDeletedOffices())
                    {
                        string OfficeID = data.PrimaryIds.Element("PrimaryIds").Element("table").Element("row").Element("UID").Value;

                        if (!Offices.Exists(o => o.OfficeID == OfficeID))
                        {
                            string Name = data.PrimaryIds.Element("PrimaryIds").Element("table").Element("row").Element("displayedName").Value;

                            Offices.Insert(Offices.Count, new clsOfficesData { OfficeID = OfficeID, Name = Name + " [Deleted]" });
                            lstDeletedOfficeIDs.Add(OfficeID);
                        }
                    }

                    Offices = Offices.OrderBy(o => o.Name).ToList();
                }
                else
                {
                    // In visit mode, deleted offices are only recorded for the " [Deleted]" label,
                    // not added to the list, and only when their ID is not among the current
                    // office IDs. When GetOfficeIDs returns null, none are recorded.
                    IEnumerable<string> OfficeIDs = new Offices().GetOfficeIDs();
                    if (OfficeIDs != null)
                    {
                        HashSet<string> foundIDs = new HashSet<string>(OfficeIDs);

                        foreach (var data in at.getDeletedOffices())
                        {
                            string officeID = data.PrimaryIds.Element("PrimaryIds").Element("table").Element("row").Element("UID").Value;
                            if (!foundIDs.Contains(officeID))
                            {
                                lstDeletedOfficeIDs.Add(officeID);
                            }
                        }
                    }
                }

                //ADD users in system
                List<iLoginUser> users = new List<iLoginUser>();
                // A blank user with an empty UserID is put first, so the first auditor entry means
                // no auditor filter.
                List<clsUsersData> MibemexUsers = usr.GetUsersOnly().ToList();
                MibemexUsers.Insert(0, new clsUsersData { FirstName = "", LastName = "", UserID = "" });
                List<ADUser> ADUsers = new clsADUserAccess().GetADUsers();

                users.AddRange(MibemexUsers);

                // Only when directory users exist is the combined list sorted by last and first
                // name; the blank user has empty names, so it still sorts first.
                if (ADUsers.Count > 0)
                {
                    users.AddRange(ADUsers);

                    users = (from u in users
                             orderby u.LastName, u.FirstName
                             select u).ToList();
                }

                foreach (clsActionsData action in allActions)
                {
                    this.actions.Add(action.ActionID, action.ActionName);
                }

                allActions.Insert(0, new clsActionsData { ActionID = -1, ActionName = "", ActionType = -1 });

                // Binding with ValueMember makes SelectedValue return UserID, AreaID or ActionID,
                // which FilterVisits passes to the query.
                cboAuditor.DisplayMember = "UserName";
                cboAuditor.ValueMember = "UserID";
                cboAuditor.DataSource = users;

                cboArea.DisplayMember = "AreaName";
                cboArea.ValueMember = "AreaID";
                cboArea.DataSource = allAreas;

                cboAction.DisplayMember = "ActionName";
                cboAction.ValueMember = "ActionID";
                cboAction.DataSource = allActions;

                // The list box items are clsOfficesData objects, which FilterVisits and the print
                // handler cast directly.
                lbxOffice.DisplayMember = "Name";
                lbxOffice.ValueMember = "OfficeID";
                lbxOffice.DataSource = Offices;

                #region Filtering
                treeView1.Nodes.Clear();
                // Setting the pickers during load does not filter, because isLoading is still set.
                dtpDateTo.Value = DateTime.Now;
                if (VisitIDs == null)
                {
                    dtpDateFrom.Value = DateTime.Today.AddDays(-7);
                }
                else
                {
                    // Visit mode starts from a fixed early date, so a visit's full history is
                    // within range.
                    dtpDateFrom.Value = new DateTime(2016, 1, 1, 0, 0, 0);
                }
                if (VisitIDs == null)
                {
                    lbxOffice.SelectedItems.Clear();
                    if (SelectedOffice != null)
                    {
                        // When the current office is not in the list, Find returns null, IndexOf
                        // returns -1 and the selection stays empty.
                        lbxOffice.SelectedIndex = lbxOffice.Items.IndexOf(Offices.Find(o => o.OfficeID == SelectedOffice.OfficeID));
                    }
                    else
                    {
                        lbxOffice.SelectedIndex = 0; //none
                    }
                }
                else
                {
                    // Visit mode selects every office and disables the list and its buttons; owner
                    // drawing then lets lbxOffice_DrawItem paint the names in white.
                    for (int i = 0; i < lbxOffice.Items.Count; i++)
                    {
                        lbxOffice.SetSelected(i, true);
                    }
                    lbxOffice.Enabled = false;
                    bttnSelectAll.Enabled = false;
                    bttnSelectNone.Enabled = false;
                    lbxOffice.DrawMode = DrawMode.OwnerDrawFixed;
                    Text = "Visit Audit Log";
                }
                isLoading = false;
                sw.Stop();
                t = sw.ElapsedMilliseconds;
                Console.WriteLine("getting selection stuff: {0}", t);
                sw.Restart();
                // The first filter runs explicitly, since isLoading suppressed every handler while
                // the controls were set.
                FilterVisits(true);
                sw.Stop();
                t = sw.ElapsedMilliseconds;
                Console.WriteLine("filtering: {0}", t);
                // The Cancel item has no handler; choosing it only closes the menu.
                cmnu_RightClick.MenuItems.Add(new MenuItem("Cancel"));
                cboArea.SelectedIndex = 0;
                #endregion
            }
            finally
            {
                // The busy indicator is closed even if loading throws.
                cls_LoadingImage.CloseWorkingImage();
            }
        }
        /// <summary>
        /// Opens the affected-items dialog for the selected node's row. Lock events are linked both
        /// ways while it is open, and an Abort from the dialog is passed on as this form's
        /// DialogResult.
        /// </summary>
        private void mnui_ShowAffectedItems_Click(object sender, EventArgs e)
        {
            // The menu that calls this is only shown when the node's Tag is an AuditTrailData.
            AuditTrailData data = (AuditTrailData)selectedNode1.Tag;
            frmViewAffectedIDs Details = null;
            try
            {
                // Only an administration parent can supply the administrator flag; any other
                // parent, or none, opens the dialog as a non-administrator.
                if (lockForm != null)
                {
                    Administration.frmAdmin admin = lockForm as Administration.frmAdmin;
                    if (admin != null)
                    {
                        Details = new frmViewAffectedIDs(data.AffectedIDs, data.OfficeXML, lockForm.SelectedUser, admin.bool_IsAdministrator);
                    }
                    else
                    {
                        Details = new frmViewAffectedIDs(data.AffectedIDs, data.OfficeXML, lockForm.SelectedUser, false);
                    }
                }
                else
                {
                    Details = new frmViewAffectedIDs(data.AffectedIDs, data.OfficeXML, SelectedUser, false);
                }

                // Unlocking the dialog also unlocks this form, and locking this form also locks
                // the dialog; both links are removed once the modal call returns.
                Details.onUnlock += new EventHandler(Unlock);
                onLock += new EventHandler(Details.Lock);
                DialogResult dlgRslt = Details.ShowDialog(this);
                Details.onUnlock -= new EventHandler(Unlock);
                onLock -= new EventHandler(Details.Lock);
                if (dlgRslt == DialogResult.Abort)
                {
                    this.DialogResult = DialogResult.Abort;
                }
            }
            finally
            {
                // The dialog is disposed only if ShowDialog or closing has not already done so.
                if (Details != null)
                {
                    if (!(Details.IsDisposed))
                    {
                        Details.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the node that the menu handlers will act on.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            selectedNode1 = e.Node;
        }
        /// <summary>
        /// Selects the node under the cursor on any mouse button, then chooses which context menu
        /// items to show from the tagged row.
        /// </summary>
        private void treeView1_MouseUp(object sender, MouseEventArgs e)
        {
            //ELBENOR-2439 Find the node so people can right click, otherwise it only selects node on left click
            TreeNode mouseClickNode = treeView1.GetNodeAt(e.X, e.Y);
            // Without this, a right click would leave the earlier node selected, since only left
            // clicks select in the tree.
            if (mouseClickNode != null && (object)selectedNode1 != (object)mouseClickNode)
            {
                selectedNode1 = mouseClickNode;
            }

            // Rows linked to a report document offer the encounter detail report; patient rows
            // (area 2) also offer the affected visits list.
            if (e.Button == MouseButtons.Right && selectedNode1 != null && selectedNode1.Tag != null)
            {
                Mibemex.DataAccess.Office.Audit_Trail.AuditTrailData node = selectedNode1.Tag as Mibemex.DataAccess.Office.Audit_Trail.AuditTrailData;
                if (node != null && !string.IsNullOrEmpty(node.AuditedXMLID))
                {
                    cmnu_RightClick.MenuItems["Items"].Visible = false;
                    cmnu_RightClick.MenuItems["Encounter Detail"].Visible = true;

                    if (node.AreaID == 2) //we can only view a list of visits for a patient's audit logs
                    {
                        cmnu_RightClick.MenuItems["Affected"].Visible = true;
                    }
                    else
                    {
                        cmnu_RightClick.MenuItems["Affected"].Visible = false;
                    }
                    cmnu_RightClick.Show((Control)sender, e.Location);
                    treeView1.SelectedNode = selectedNode1;
                    return;
                }
            }

            // Other rows offer "Show Affected Items" only when their AffectedIDs table has child
            // elements.
            if (e.Button == MouseButtons.Right && selectedNode1 != null && selectedNode1.Tag is AuditTrailData && ((AuditTrailData)selectedNode1.Tag).AffectedIDs.Element("table").HasElements)
            {
                cmnu_RightClick.MenuItems["Encounter Detail"].Visible = false;
                cmnu_RightClick.MenuItems["Affected"].Visible = false;
                cmnu_RightClick.MenuItems["Items"].Visible = true;
                cmnu_RightClick.Show((Control)sender, e.Location);
                treeView1.SelectedNode = selectedNode1;
                return;
            }

            // Makes the visible selection match the node the menu will use.
            if (selectedNode1 != null)
            {
                treeView1.SelectedNode = selectedNode1;
            }
        }
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            selectedNode1 = e.Node;
        }
        /// <summary>
        /// Collapse All button.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            treeView1.CollapseAll();
        }
        /// <summary>
        /// Expand All button.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            treeView1.ExpandAll();
        }

        /// <summary>
        /// Keeps the start date no later than now and no later than the end date, then refilters in
        /// Auto mode, but only when the date part differs from the last date filtered on.
        /// </summary>
        private void dtpDateFrom_ValueChanged(object sender, EventArgs e)
        {
            // Ignores the ValueChanged raised by the corrections below.
            if (DateSetProgrammatically)
            {
                return;
            }

            if (dtpDateFrom.Value > DateTime.Now)
            {
                DateSetProgrammatically = true;
                dtpDateFrom.Value = DateTime.Now;
            }
            else if (dtpDateFrom.Value.Date > dtpDateTo.Value.Date)
            {
                // A start date after the end date is moved back to the end date, so the range is
                // never reversed.
                DateSetProgrammatically = true;
                dtpDateFrom.Value = dtpDateTo.Value;
            }

            // oldDateFrom is only updated after a filter run, so a change that was skipped (Manual
            // mode, loading) still counts as changed next time.
            bool oldDateChanged = oldDateFrom.HasValue ? oldDateFrom.Value.Date != dtpDateFrom.Value.Date : true;

            // Cleared only after the corrections have raised their own events, so the final check
            // here never sees it set.
            DateSetProgrammatically = false;
            if (oldDateChanged && !isLoading && rbtnAuto.Checked && !DateSetProgrammatically)
            {
                FilterVisits(false);
                oldDateFrom = dtpDateFrom.Value.Date;
            }
        }

        /// <summary>
        /// Mirror of the start-date handler: keeps the end date no later than now and no earlier
        /// than the start date, then refilters in Auto mode when its date part changed.
        /// </summary>
        private void dtpDateTo_ValueChanged(object sender, EventArgs e)
        {
            if (DateSetProgrammatically)
            {
                return;
            }

            if (dtpDateTo.Value > DateTime.Now)
            {
                DateSetProgrammatically = true;
                dtpDateTo.Value = DateTime.Now;
            }
            else if (dtpDateTo.Value.Date < dtpDateFrom.Value.Date)
            {
                // An end date before the start date is moved up to the start date.
                DateSetProgrammatically = true;
                dtpDateTo.Value = dtpDateFrom.Value;
            }

            // With no previous end date stored, any change counts.
            bool oldDateChanged = oldDateTo.HasValue ? oldDateTo.Value.Date != dtpDateTo.Value.Date : true;

            DateSetProgrammatically = false;
            if (oldDateChanged && !isLoading && rbtnAuto.Checked)
            {
                FilterVisits(false);
                oldDateTo = dtpDateTo.Value.Date;
            }
        }
        /// <summary>
        /// The three filter combo boxes refilter on change in Auto mode, except while loading.
        /// </summary>
        private void cboArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isLoading && rbtnAuto.Checked)
            {
                FilterVisits(false);
            }
        }
        private void cboAuditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isLoading && rbtnAuto.Checked)
            {
                FilterVisits(false);
            }
        }
        private void cboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isLoading && rbtnAuto.Checked)
            {
                FilterVisits(false);
            }
        }
        /// <summary>
        /// Selecting an office refilters on each change in Auto mode, except while loading; bulk
        /// selection code sets isSelecting so that FilterVisits returns at once.
        /// </summary>
        private void lbxOffice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isLoading && rbtnAuto.Checked)
            {
                FilterVisits(false);
            }
        }
        /// <summary>
        /// Passes the current tree, date range and selected offices to the report options dialog;
        /// an empty tree shows a message instead.
        /// </summary>
        private void bttnPrintReport_Click(object sender, EventArgs e)
        {
            ReportsGenerator.DataLoading.auditLogReportData reportData = new ReportsGenerator.DataLoading.auditLogReportData();

            // Nodes[0] is already the first top-level node; the loop below walks up and back in
            // case that ever differs.
            TreeNode root = treeView1.Nodes.Count > 0 ? treeView1.Nodes[0] : null;
            if (root != null)
            {
                while (root.Parent != null || root.PrevNode != null)
                {
                    if (root.Parent != null)
                    {
                        root = root.Parent;
                    }
                    else
                    {
                        root = root.PrevNode;
                    }
                }

                // The report receives the tree itself, not a copy, as its data.
                reportData.dataRoot = root;
                reportData.reportData.dateFrom = dtpDateFrom.Value.ToShortDateString();
                reportData.reportData.dateTo = dtpDateTo.Value.ToShortDateString();

                // "(None)" is skipped. onlyOfficeID ends up as the last real office, and is
                // cleared below unless exactly one office was recorded.
                foreach (clsOfficesData off in lbxOffice.SelectedItems)
                {
                    if (off.OfficeID != "")
                    {
                        reportData.officeData.GetOfficeData(off);
                        reportData.officeData.onlyOfficeID = off.OfficeID;
                    }
                }

                if (reportData.officeData.dictOffices.Count != 1)
                {
                    reportData.officeData.onlyOfficeID = null;
                }

                // The administrator flag is only known when the parent is the administration form.
                bool admin = false;
                if (lockForm != null)
                {
                    Administration.frmAdmin frmadmin = lockForm as Administration.frmAdmin;
                    if (frmadmin != null)
                    {
                        admin = frmadmin.bool_IsAdministrator;
                    }
                }

                // The options dialog may dispose of itself while being constructed, so it is shown
                // only if it is not yet disposed.
                using (frmReportOptionsMin reportOptions = new frmReportOptionsMin(reportData, "Audit Log Report", this, null, admin))
                {
                    if (!reportOptions.IsDisposed)
                    {
                        reportOptions.onUnlock += new EventHandler(Unlock);
                        DialogResult result = reportOptions.ShowDialog(this);
                        reportOptions.onUnlock -= new EventHandler(Unlock);
                        // An Abort from the report dialog closes this form with Abort as its
                        // result.
                        if (result == DialogResult.Abort)
                        {
                            this.DialogResult = DialogResult.Abort;
                            this.Close();
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "The report is empty.");
            }
        }
        /// <summary>
        /// Opens the report document linked to the selected row, fetching it once per AuditedXMLID
        /// and writing it to a uniquely named .docx file in the temp folder.
        /// </summary>
        private void mnui_Change_Click(object sender, EventArgs e)
        {
            AuditTrailData data = selectedNode1.Tag as AuditTrailData;
            if (data != null)
            {
                if (data.AuditedXMLID != null)
                {
                    byte[] doc;
                    // A cached null counts as a miss, so a failed fetch is tried again on the next
                    // request.
                    if (!AccessedDocuments.TryGetValue(data.AuditedXMLID, out doc) || doc == null)
                    {
                        cls_LoadingImage.ShowWorkingImage(false);
                        doc = new AuditTrail().GetDocument(data.AuditedXMLID);
                        AccessedDocuments[data.AuditedXMLID] = doc;
                        cls_LoadingImage.CloseWorkingImage();
                    }
                    if (doc != null)
                    {
                        // A new GUID for each open means two views of the same document never
                        // share a file.
                        string temp = Path.GetTempPath() + Guid.NewGuid().ToString() + ".docx";
                        File.WriteAllBytes(temp, doc);
                        Business.Reports.CreateSelectedReport.OpenReport(temp, this);
                    }
                }
            }
        }
        #endregion

        #region lock

        /// <summary>
        /// Raised when the form is unlocked; the dialogs opened from this form use it to unlock
        /// their owner.
        /// </summary>
        public event EventHandler onUnlock;

        /// <summary>
        /// Handles clicks on the lock cover panel and its label. It unlocks after a successful
        /// unlock dialog, or at once for an administration parent that has no selected user and an
        /// administrator flag set.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            frmUnlock unlock = null;
            try
            {
                // The unlock dialog is given the parent's selected user when a parent exists,
                // otherwise this form's CurrentUser.
                if (lockForm != null)
                {
                    if (lockForm.SelectedUser != null)
                    {
                        unlock = new frmUnlock(lockForm.SelectedUser);
                    }
                    else
                    {
                        var admin = lockForm as Administration.frmAdmin;
                        if (admin != null && admin.bool_IsAdministrator)
                        {
                            this.Locked = false;
                            return;
                        }
                        // The cast picks the frmUnlock constructor that takes an iLoginUser.
                        unlock = new frmUnlock((iLoginUser)null);
                    }
                }
                else
                {
                    unlock = new frmUnlock(CurrentUser);
                }

                var result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    this.Locked = false;
                    return;
                }
                else if (result == DialogResult.Abort)
                {
                    // An Abort from the unlock dialog becomes this form's result, so its caller
                    // can tell the session was aborted.
                    this.DialogResult = DialogResult.Abort;
                }
            }
            finally
            {
                // The dialog is disposed in every path, including the early returns.
                if (unlock != null)
                {
                    if (unlock.IsDisposed == false)
                    {
                        unlock.Dispose();
                    }
                }
            }
        }

        private bool _locked = false;
        /// <summary>
        /// Shows or hides the lock cover. Setting true brings the Redacted panel over all other
        /// controls; setting false sends it back, focuses the form and raises onUnlock.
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
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    Redacted.SendToBack();
                    this.Focus();
                    if (onUnlock != null)
                    {
                        onUnlock.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Locks this form and passes the lock on to any dialogs that subscribed to onLock while
        /// open.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            if (onLock != null)
            {
                onLock.Invoke(this, e);
            }
        }

        /// <summary>
        /// Raised after this form locks; an open affected-items dialog subscribes so it locks too.
        /// </summary>
        public event EventHandler onLock;

        /// <summary>
        /// Used as the handler that lets child dialogs unlock this form.
        /// </summary>
        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            if (onUnlock != null)
            {
                onUnlock.Invoke(this, new EventArgs());
            }
        }

        #endregion

        #region iReportable
        /// <summary>
        /// Members of the report interface that this form does not provide; each one throws
        /// NotSupportedException when read.
        /// </summary>
        public Mibemex.DataAccess.Office.Office.clsOfficesData[] selectedOffices
        {
            get { throw new NotSupportedException(); }
        }

        public DataGridView DataGrid
        {
            get { throw new NotSupportedException(); }
        }


        public DateTime beginDate
        {
            get { throw new NotSupportedException(); }
        }

        public DateTime endDate
        {
            get { throw new NotSupportedException(); }
        }

        public bool isVisit
        {
            get { throw new NotSupportedException(); }
        }

        public string provider
        {
            get { throw new NotSupportedException(); }
        }

        public Mibemex.UIControls.Reports.summary stats
        {
            get { throw new NotSupportedException(); }
        }


        /// <summary>
        /// the current user according to the control
        /// </summary>
        public iLoginUser SelectedUser
        {
            // Reads the user from the parent when there is one, so the form follows the parent's
            // login; otherwise it uses CurrentUser.
            get
            {
                if (lockForm != null)
                {
                    return lockForm.SelectedUser;
                }
                else
                {
                    return CurrentUser;
                }
            }
            // Writes go to the same place reads come from.
            set
            {
                if (lockForm != null)
                {
                    lockForm.SelectedUser = value;
                }
                else
                {
                    CurrentUser = value;
                }
            }
        }

        /// <summary>
        /// Saved report options cannot be applied to this form; the call always throws.
        /// </summary>
        public void updateControl(Mibemex.DataAccess.Office.ReportOptions.clsReportOptionsData savedReport, bool OverrideFilter, bool OverrideColumnSort, bool UseFilteredProviders)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// True while a date picker's drop-down is open or an Up or Down arrow key is held;
        /// FilterVisits only records needsFilter in that time.
        /// </summary>
        private bool isDateChange = false;
        /// <summary>
        /// Visit IDs used for the deleted-trail query in visit mode. It starts as a copy of
        /// VisitIDs and grows with each visit drawn; it stays null in the general log.
        /// </summary>
        private List<string> additionalVisitIDs;

        #region buttons and stuff
        /// <summary>
        /// Selects every office under isSelecting, so the list's change handler runs no filter per
        /// item, then filters once in Auto mode.
        /// </summary>
        private void bttnSelectAll_Click(object sender, EventArgs e)
        {
            isSelecting = true;
            lbxOffice.BeginUpdate();
            for (int i = 0; i < lbxOffice.Items.Count; i++)
            {
                lbxOffice.SetSelected(i, true);
            }
            lbxOffice.EndUpdate();
            isSelecting = false;
            if (rbtnAuto.Checked)
            {
                FilterVisits();
            }
        }

        /// <summary>
        /// Clears the selection and then selects the first entry, when a "(None)" entry exists.
        /// There is no isSelecting guard, so in Auto mode the list's own change handler refilters.
        /// </summary>
        private void bttnSelectNone_Click(object sender, EventArgs e)
        {
            lbxOffice.SelectedItems.Clear();
            if (Offices.Exists(o => o.OfficeID == ""))
            {
                lbxOffice.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Manual mode runs the filter only from here.
        /// </summary>
        private void bttnQuery_Click(object sender, EventArgs e)
        {
            FilterVisits();
        }

        /// <summary>
        /// Switching back to Auto applies any filter changes made in Manual mode at once; Manual
        /// enables the Query button.
        /// </summary>
        private void rbtnAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnAuto.Checked)
            {
                bttnQuery.Enabled = false;

                FilterVisits();
            }
            else
            {
                bttnQuery.Enabled = true;
            }
        }

        /// <summary>
        /// Resets every filter to its default under isSelecting, then filters once in Auto mode.
        /// </summary>
        private void bttnClear_Click(object sender, EventArgs e)
        {
            // The date handlers still run while this is set, but the FilterVisits calls they make
            // return at once.
            isSelecting = true;
            dtpDateTo.Value = DateTime.Now;
            cboAction.SelectedIndex = 0;
            cboArea.SelectedIndex = 0;
            cboAuditor.SelectedIndex = 0;
            // In the general log the start goes back seven days and the first office entry is
            // selected; visit mode keeps its office selection and its fixed start date.
            if (VisitIDs == null)
            {
                dtpDateFrom.Value = DateTime.Today.AddDays(-7);
                lbxOffice.SelectedItems.Clear();
                lbxOffice.SelectedIndex = 0;
            }
            else
            {
                dtpDateFrom.Value = new DateTime(2016, 1, 1, 0, 0, 0);
            }

            isSelecting = false;
            if (rbtnAuto.Checked)
            {
                FilterVisits();
            }
        }
        #endregion

        /// <summary>
        /// All three filter combo boxes draw their items through the shared display-member helper.
        /// </summary>
        private void cbo_Draw(object sender, DrawItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBoxWithDisplayMember_DrawItem(sender, e);
        }

        /// <summary>
        /// Saves the window size and clears and disposes of the tree when the form closes.
        /// </summary>
        private void frmAuditLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            FormSizer.SaveSize(this);

            treeView1.Nodes.Clear();
            treeView1.Dispose();
        }

        /// <summary>
        /// Only paints items while the list is disabled, which happens in visit mode, where owner
        /// drawing shows each office name in white.
        /// </summary>
        private void lbxOffice_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (!lbxOffice.Enabled)
            {
                // Make sure the item index is valid
                if (e.Index < 0)
                {
                    return;
                }
                ListBox lb = (ListBox)sender;
                e.DrawBackground();
                // Items are cast to clsOfficesData, matching the data source bound in Load.
                e.Graphics.DrawString(((clsOfficesData)lb.Items[e.Index]).Name.ToString(), lb.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Closing a picker's drop-down ends the date change and runs any filter that was deferred
        /// while it was open.
        /// </summary>
        private void dtpCloseUp(object sender, EventArgs e)
        {
            isDateChange = false;
            if (needsFilter)
            {
                FilterVisits();
            }
        }

        /// <summary>
        /// Opening the calendar defers filtering until the drop-down closes, so browsing through
        /// months does not refilter each time.
        /// </summary>
        private void dtpDropDown(object sender, EventArgs e)
        {
            isDateChange = true;
        }

        /// <summary>
        /// Holding Up or Down steps the date repeatedly, so filtering waits for the key to be
        /// released.
        /// </summary>
        private void dtpKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                isDateChange = true;
            }
        }

        /// <summary>
        /// Any key release ends the date change and runs a deferred filter if one was noted.
        /// </summary>
        private void dtpKeyUp(object sender, KeyEventArgs e)
        {
            isDateChange = false;
            if (needsFilter)
            {
                FilterVisits();
            }
        }

        /// <summary>
        /// Grid-save members of a shared interface; this form has no grid to save, so both do
        /// nothing.
        /// </summary>
        public void SuspendGridSave()
        {
            return;
        }
        public void ResumeGridSave(bool DoSave)
        {
            return;
        }
    }
}
