/*
 * Backs a visit summary screen: controls registered by name supply filter values, visits for the
 * selected offices load into dt_Visits, and FilterVisits copies the matching rows into a new table
 * bound to grdVisits before reapplying sort, row colours and Calculate's totals. SetControls must
 * run first, and LoadOffices before the office-based loaders and GetVisitMaster, since they read
 * the office list selection. Filters persist through MibemexConfiguration, column layout through a
 * GridLayout.xml file cached in static fields that every instance shares, and sort order through
 * OfficeDatabase. Delete, archive and restore actions update the visit store, write audit entries,
 * drop rows from dt_Visits and refilter.
 */
namespace Mibemex.Business.Visit_Summary
{
    using Mibemex.DataAccess.Office.Office;
    using Mibemex.DataAccess.Office.Specialties;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Mibemex.DataAccess.Office.Attending_Provider;
    using Mibemex.DataAccess.Office;
    using Mibemex.DataAccess.Office.NoteMacros;
    using Mibemex.DataAccess.Office.Audit_Trail;
    using Mibemex.DataAccess.Office.User;
    using Mibemex.DataAccess.Office.VisitMaster;
    using Mibemex.DataAccess.Office.VisitSummaries;
    using Mibemex.DataAccess.Provided.CPTCodes;
    using System.Transactions;
    using UserPermissions;
    using Mibemex.Business.Reports.Reporting;
    using OfficeServer;
    using System.Security.Principal;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One instance serves one screen of the given SummaryType. All filtering, totals and grid work
    /// go through controls looked up by name in ht_Controls, so a member throws when a control it
    /// needs was never registered.
    /// </summary>
    public class clsVisitSummary
    {
        #region Class Variables
        /// <summary>
        /// Full result of the last GetVisitMaster call. Filters never change it; they copy matching
        /// rows into a new table for the grid. Delete, archive and restore actions remove rows from
        /// it directly.
        /// </summary>
        public DataTable dt_Visits;
        /// <summary>
        /// Maps each control's Name to the control and is filled by SetControls. When two controls
        /// share a name, the first one found keeps the key.
        /// </summary>
        private Hashtable ht_Controls;
        private SummaryType summary_Type;
        /// <summary>
        /// While true, FilterVisits does nothing and SaveGridLayout returns at once. This stops
        /// control changes made while settings or layout are being restored from refiltering or
        /// from overwriting the saved layout.
        /// </summary>
        public bool isloading;
        /// <summary>
        /// Set by LoadGridLayout when no layout file was found and the default layout was applied
        /// instead.
        /// </summary>
        public bool NeedsColumnHide = false;
        /// <summary>
        /// Created on first use by LoadFilterSettings or SaveFilterSettings; ClearAllFilters
        /// replaces it with a new instance.
        /// </summary>
        private MibemexConfiguration config = null;
        /// <summary>
        /// Set after the first denied write to the default layout path, so later denied saves to
        /// that path are only logged instead of shown in a dialog.
        /// </summary>
        bool FailedGridSave = false;
        /// <summary>
        /// Static, so every instance shares the cached Columns element. Each layout save replaces
        /// it, and so does LoadGridLayout when a report passes its own columns.
        /// </summary>
        public static XElement xelm_Columns;
        /// <summary>
        /// Static cache of the parsed layout document. While it is non-null, LoadGridLayout and
        /// SortDataTableColumns skip reading the file.
        /// </summary>
        public static XDocument xml_GridLayout;
        /// <summary>
        /// Initial value only. Each constructor call reassigns the directory and the path, and
        /// because both are static the change applies to all instances.
        /// </summary>
        private static String GridLayoutDirectory = Path.Combine((Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)), "Mibemex");
        private static String GridLayoutPath = Path.Combine(GridLayoutDirectory, "GridLayout.xml");
        public bool autoQuery = true;
        public ThreadWaiter othertw_LoadData = new ThreadWaiter(500);
        /// <summary>
        /// Maps SpecialtyID to the specialty name. RunLoadSpecialties rebuilds it and
        /// GetVisitMaster hands it to the data layer.
        /// </summary>
        private Dictionary<String, String> SpecialtyLookup;
        /// <summary>
        /// Orders the (ordinal, column) pairs in LoadGridLayout before display indexes are
        /// assigned.
        /// </summary>
        private ColumnComparer columnComparer = new ColumnComparer();
        /// <summary>
        /// Raised by FilterVisits when building the grid throws OutOfMemoryException. With no
        /// handler attached, that exception is logged like any other.
        /// </summary>
        public event onException onMemoryException;

        /// <summary>
        /// Stays true until LoadFilterSettings reads the user's permission. When false,
        /// FilterVisits limits rows to the signed-in user's reviews, and a saved reviewer filter is
        /// not restored.
        /// </summary>
        private bool bool_CanViewOtherVisits = true;

        #endregion
        #region Class Variables

        /// <summary>
        /// Replaced on every GetVisitMaster call and set to null by ClearData;
        /// GetVisitSummariesObject reads through it.
        /// </summary>
        public Mibemex.DataAccess.Office.VisitSummaries.VisitSummaries cls_VisitSummaries = new Mibemex.DataAccess.Office.VisitSummaries.VisitSummaries();

        /// <summary>
        /// May be null. In that case the permission check allows other users' visits, and
        /// LoadOffices lists no offices.
        /// </summary>
        private iLoginUser user = null;

        private efOffice ef_Office;
        private Mibemex.DataAccess.Office.clsOffice cls_Office;

        /// <summary>
        /// Chooses which pair of trailing flags GetVisitMaster passes to GetVisitSummaries.
        /// </summary>
        public enum SummaryType
        {

            VisitSummary = 0,
            VisitSummaryArchive = 1,
            DeletedVisits = 2
        }

        public delegate void onException(object sender, Exception ex);

        #endregion
        #region Class functions

        /// <summary>
        /// Constructing any instance redirects the static layout path for all instances. It uses
        /// MibemexVariables.MibemexDirectory when the server configuration is in use, otherwise a
        /// Mibemex folder under the roaming application data folder. When no office entity is
        /// passed, one is fetched from clsOffice.
        /// </summary>
        public clsVisitSummary( SummaryType _Type, iLoginUser SelectedUser, efOffice OfficeEntity = null)
        {
            this.summary_Type = _Type;

            this.ht_Controls = new System.Collections.Hashtable();

            this.cls_Office = new Mibemex.DataAccess.Office.clsOffice();

            if (new MibemexConfiguration().UseServerConfig)
            {
                GridLayoutDirectory = MibemexVariables.MibemexDirectory;
            }
            else
            {
                GridLayoutDirectory = System.IO.Path.Combine((Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)), "Mibemex");
            }

            GridLayoutPath = Path.Combine(GridLayoutDirectory, "GridLayout.xml");

            if (OfficeEntity != null)
            {
                ef_Office = OfficeEntity;
            }
            else
            {
                ef_Office = this.cls_Office.GetEntity();
            }

            
            user = SelectedUser;
        }
        /// <summary>
        /// Keeps a layout file write in SaveGridLayout from overlapping the layout file read in
        /// SortDataTableColumns on the same instance.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Only the office entity is refreshed here. The office list, filter lists and visits keep
        /// their current contents until their loaders run again.
        /// </summary>
        public void ChangeOffice()
        {
            this.ef_Office = this.cls_Office.GetEntity();
        }
        /// <summary>
        /// Releases the loaded visits and the control map. Afterwards ht_Controls is null, so any
        /// member that looks up a control throws; a new instance has to be built to continue.
        /// </summary>
        public void ClearData()
        {
            this.cls_VisitSummaries?.ClearData();
            this.cls_VisitSummaries = null;
            if (this.dt_Visits != null)
            {
                this.dt_Visits.Clear();
                this.dt_Visits = null;
            }
            this.ht_Controls.Clear();
            this.ht_Controls = null;
            this.user = null;
        }
        /// <summary>
        /// Walks the control tree depth first and registers every named control. Children are still
        /// visited when their parent is unnamed or already registered. Must be called with the
        /// form's controls before any property, loader or filter below is used.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            foreach (Control c in _Controls)
            {
                if (c.Name.Length > 0 && !this.ht_Controls.Contains(c.Name))
                {
                    this.ht_Controls.Add(c.Name, c);
                }
                if (c.HasChildren)
                {
                    this.SetControls(c.Controls);
                }
            }
        }


        /// <summary>
        /// Reads the audit-date radio button. Setting it also sets the visit-date button to the
        /// opposite value, so the pair always disagrees after a set.
        /// </summary>
        public bool AuditDateFilter
        {

            get
            {
                return ((RadioButton)this.ht_Controls["rbtnAuditDate"]).Checked;
            }
            set
            {
                ((RadioButton)this.ht_Controls["rbtnAuditDate"]).Checked = value;
                ((RadioButton)this.ht_Controls["rbtnVisitDate"]).Checked = !value;
            }
        }
        /// <summary>
        /// BeginDate and EndDate pass straight through to the dateBegin and dateEnd pickers.
        /// Setting a value outside a picker's MinDate to MaxDate range makes the picker throw.
        /// </summary>
        public DateTime BeginDate
        {
            get
            {
                return ((DateTimePicker)this.ht_Controls["dateBegin"]).Value;
            }
            set
            {
                ((DateTimePicker)this.ht_Controls["dateBegin"]).Value = value;
            }
        }
        public DateTime EndDate
        {
            get
            {
                return ((DateTimePicker)this.ht_Controls["dateEnd"]).Value;
            }
            set
            {
                ((DateTimePicker)this.ht_Controls["dateEnd"]).Value = value;
            }
        }
        /// <summary>
        /// Returns the selected item's text, or an empty string when nothing is selected;
        /// FilterVisits treats an empty value as no status filter.
        /// </summary>
        public string Status
        {
            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboStatus"];
                if (cbo.SelectedItem != null)
                {
                    return cbo.SelectedItem.ToString();
                }
                return "";
            }
            set
            {
                ((ComboBox)this.ht_Controls["cboStatus"]).SelectedItem = (object)value;
            }
        }
        /// <summary>
        /// Both no selection and a selected empty entry read as null, so the blank entry means no
        /// variance filter. The values Overcoded and Undercoded get special handling in
        /// FilterVisits; any other value must match Var exactly.
        /// </summary>
        public string Variance
        {
            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboVariance"];
                if (cbo.SelectedItem != null)
                {
                    if (cbo.SelectedItem.ToString() != "")
                        return cbo.SelectedItem.ToString();
                    return null;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    ((ComboBox)this.ht_Controls["cboVariance"]).SelectedItem = (object)value;
                }
                else
                {
                    ((ComboBox)this.ht_Controls["cboVariance"]).SelectedItem = (object)value.ToString();
                }
            }
        }
        /// <summary>
        /// Items must be strings, because the getter casts the selection directly. The value is
        /// trimmed before FilterVisits looks for it as a substring of Provider Code.
        /// </summary>
        public string EMCode
        {
            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboBilledEM"];
                if (cbo.SelectedItem != null)
                {
                    return ((string)cbo.SelectedItem).Trim();
                }
                return null;
            }
            set
            {
                ((ComboBox)this.ht_Controls["cboBilledEM"]).SelectedItem = (object)value;

            }
        }
        /// <summary>
        /// Lists the ProviderID of every selected attending provider in selection order, or null
        /// when the drop-down has no selection list. Each selected item must be a DataRowView from
        /// the table built by SetProviderFilterList.
        /// </summary>
        public List<string> AttendingIDs
        {
            get
            {
                MultiDropDown.MultiDropDown cbo = (MultiDropDown.MultiDropDown)ht_Controls["mddAttending"];
                if (cbo.SelectedItems != null)
                {
                    List<string> returnIDs = new List<string>();
                    foreach (DataRowView selected in (List<object>)cbo.SelectedItems)
                    {
                        returnIDs.Add(selected.Row["ProviderID"].ToString());
                    }
                    return returnIDs;
                }
                return null;
            }
        }
        /// <summary>
        /// The loop overwrites its result on each pass, so the getter returns only the last
        /// selected ProviderID, or an empty string when the selection list is empty. FilterVisits
        /// uses it only to decide whether the attending filter is active.
        /// </summary>
        public string AttendingProvider
        {
            get
            {
                MultiDropDown.MultiDropDown cbo = (MultiDropDown.MultiDropDown)ht_Controls["mddAttending"];
                if (cbo.SelectedItems != null)
                {
                    string returnString = "";
                    foreach (var selected in (List<object>)cbo.SelectedItems)
                    {
                        returnString = ((DataRowView)selected).Row["ProviderID"].ToString();
                    }
                    return returnString;
                }
                return null;
            }
            // Keeps only the already selected rows whose ProviderID equals the value. A provider
            // that is not already selected cannot be added this way, and a null value clears the
            // selection.
            set
            {
                var cbo = (MultiDropDown.MultiDropDown)ht_Controls["mddAttending"];
                var tempy = cbo.SelectedItems.Cast<DataRowView>().Where(o => o["ProviderID"].ToString() == value);
                cbo.SelectedItems = tempy.ToList<object>();



            }
        }
        /// <summary>
        /// Same as AttendingIDs, but for the requesting provider drop-down.
        /// </summary>
        public List<string> RequestingIDs
        {
            get
            {
                MultiDropDown.MultiDropDown cbo = (MultiDropDown.MultiDropDown)ht_Controls["mddRequesting"];
                if (cbo.SelectedItems != null)
                {
                    List<string> returnIDs = new List<string>();
                    foreach (DataRowView selected in (List<object>)cbo.SelectedItems)
                    {
                        returnIDs.Add(selected.Row["ProviderID"].ToString());
                    }
                    return returnIDs;
                }
                return null;
            }
        }
        /// <summary>
        /// Mirrors AttendingProvider for the requesting drop-down: the getter returns only the last
        /// selected ID and the setter can only narrow the selection.
        /// </summary>
        public string RequestingProvider
        {
            get
            {
                MultiDropDown.MultiDropDown cbo = (MultiDropDown.MultiDropDown)ht_Controls["mddRequesting"];
                if (cbo.SelectedItems != null)
                {
                    string returnString = "";
                    foreach (var selected in (List<object>)cbo.SelectedItems)
                    {
                        returnString = ((DataRowView)selected).Row["ProviderID"].ToString();
                    }
                    return returnString;
                }
                return null;
            }
            set
            {
                var cbo = (MultiDropDown.MultiDropDown)ht_Controls["mddRequesting"];
                var tempy = cbo.SelectedItems.Cast<DataRowView>().Where(o => o["ProviderID"].ToString() == value);
                cbo.SelectedItems = tempy.ToList<object>();

            }
        }
        /// <summary>
        /// Items are clsSpecialtiesData from RunLoadSpecialties. The blank first item reads as an
        /// empty string, which FilterVisits treats as no filter. The setter selects the first item
        /// with a matching name and clears the selection when none matches.
        /// </summary>
        public string Specialty
        {
            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboSpecialty"];
                if (cbo.SelectedItem != null)
                {
                    return ((clsSpecialtiesData)cbo.SelectedItem).Specialty;
                }
                return null;
            }
            set
            {
                var cbo = (ComboBox)ht_Controls["cboSpecialty"];
                var _value = cbo.Items.Cast<clsSpecialtiesData>().Where(o => o.Specialty == value).FirstOrDefault();
                ((ComboBox)this.ht_Controls["cboSpecialty"]).SelectedItem = (object)_value;
            }
        }
        /// <summary>
        /// Reads the selection as a string; a non-string item or an empty string yields null. The
        /// setter selects the matching entry built by setServiceType, or clears the selection when
        /// there is none.
        /// </summary>
        public string ServiceType
        {
            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboServiceCategory"];

                var tempy = cbo.SelectedItem as string;
                if (tempy != null && !string.IsNullOrEmpty(tempy))
                {
                    return tempy.Trim();
                }
                return null;
            }
            set
            {
                var cbo = (ComboBox)ht_Controls["cboServiceCategory"];
                var _value = cbo.Items.Cast<string>().Where(o => o == value).FirstOrDefault();

                cbo.SelectedItem = (object)_value;
            }
        }
        /// <summary>
        /// An empty selection reads as null. The setter clears the selection when the value is not
        /// among the items built by setSubServiceType.
        /// </summary>
        public string SubServiceType
        {
            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboSubCategory"];
                if (cbo.SelectedItem != null && cbo.SelectedItem.ToString() != "")
                    return cbo.SelectedItem.ToString();
                return null;
            }
            set
            {
                var cbo = (ComboBox)ht_Controls["cboSubCategory"];
                var _value = cbo.Items.Cast<string>().Where(o => o == value).FirstOrDefault();
                cbo.SelectedItem = (object)_value;
            }
        }
        /// <summary>
        /// Items are clsNoteMacrosData from RunLoadNoteMacros. The blank first item returns an
        /// empty name, which FilterVisits skips.
        /// </summary>
        public string NoteMacro
        {
            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboNoteMacro"];
                if (cbo.SelectedItem != null)
                {
                    return ((clsNoteMacrosData)cbo.SelectedItem).MacroName;
                }
                return null;
            }
            set
            {
                var cbo = (ComboBox)ht_Controls["cboNoteMacro"];
                var _value = cbo.Items.Cast<clsNoteMacrosData>().Where(o => o.MacroName == value).FirstOrDefault();
                ((ComboBox)this.ht_Controls["cboNoteMacro"]).SelectedItem = (object)_value;
            }
        }
        /// <summary>
        /// Returns the UserID of the selected reviewer row, or null. The items must be DataRowView
        /// rows with a UserID column; the setter selects the first row with a matching ID or clears
        /// the selection.
        /// </summary>
        public string User
        {

            get
            {
                ComboBox cbo = (ComboBox)ht_Controls["cboReviewerUser"];
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["UserID"].ToString();
                }
                return null;
            }
            set
            {
                var cbo = (ComboBox)ht_Controls["cboReviewerUser"];
                var _value = cbo.Items.Cast<DataRowView>().Where(o => o["UserID"].ToString() == value);
                cbo.SelectedItem = (object)_value.FirstOrDefault();

            }
        }
        #endregion
        #region loadFilterSettings
        /// <summary>
        /// Wraps a single control for the list overload, which restores values into the controls
        /// registered by SetControls.
        /// </summary>
        public void LoadFilterSettings(Control _ctrls)
        {
            LoadFilterSettings(new List<Control>() { _ctrls });
        }

        /// <summary>
        /// Restores saved filter values by matching each child of the saved Filters element to a
        /// registered control by element name, then refilters. isloading stays true while the
        /// values are applied, so the control changes do not each trigger a filter. When no Filters
        /// element exists, the method returns without filtering.
        /// </summary>
        public void LoadFilterSettings(List<Control> _ctrls)
        {
            // Toggle on loading text
            this.isloading = true;
            // tempA records that the begin date has been applied, and tempB holds an end date read
            // before that point. Example: if dateEnd comes before dateBegin in the XML, tempB
            // keeps the end date, and applying dateBegin lets the check below assign it to
            // dateEnd.
            bool tempA = false;
            DateTime? tempB = null;
            if (this.config == null)
            {
                this.config = new MibemexConfiguration();
            }
            XElement xelm_Filter = this.config.GetXML("Filters", false);
            // Read before the saved filters are checked, so a limited reviewer's own-visits rule
            // is in force for FilterVisits even when no filters were saved.
            bool_CanViewOtherVisits = this.user?.HasPermission(PermissionTypes.Access_Other_Users_Visits) ?? true;

            if (xelm_Filter == null)
            {
                this.isloading = false;
                return;
            }
            if (xelm_Filter.Value != null)
            {
                foreach (XElement xelm_Element in xelm_Filter.Elements())
                {
                    if (this.ht_Controls.ContainsKey(xelm_Element.Name.ToString()))
                    {
                        Control ctrl = (Control)this.ht_Controls[xelm_Element.Name.ToString()];
                        if (ctrl is RadioButton)
                        {
                            // Only the exact text True checks the button; any other saved text
                            // unchecks it.
                            if (xelm_Element.Value == "True")
                                ((RadioButton)ctrl).Checked = true;
                            else
                            {
                                ((RadioButton)ctrl).Checked = false;
                            }
                        }
                        else if (ctrl is DateTimePicker)
                        {
                            // GET TEXT FROM SETTINGS
                            DateTime temp_Dt = DataConversion.ToDateTime(xelm_Element.Value);

                            // SKIP DATA IF IT IS NOT VALID
                            if (temp_Dt.Date == DateTime.MinValue.Date || temp_Dt < (((DateTimePicker)ctrl).MinDate) || temp_Dt > (((DateTimePicker)ctrl).MaxDate))
                                continue;

                            // A begin date is applied directly. The skip above has already dropped
                            // values outside the picker's MinDate to MaxDate range, so this
                            // assignment cannot hit the picker's range exception.
                            if (((DateTimePicker)ctrl).Name == "dateBegin")
                            {
                                tempA = true;
                                ((DateTimePicker)ctrl).Value = temp_Dt;
                            }
                            else
                            {
                                // Any other picker value is held in tempB until the begin date is
                                // set; after that, it is written through Text as a short date
                                // string.
                                if (!tempA)
                                {
                                    tempB = temp_Dt;
                                }
                                else
                                {
                                    ((DateTimePicker)ctrl).Text = temp_Dt.ToShortDateString();
                                }
                            }

                            // Runs after every date element once both values are present, so a
                            // held end date can be assigned to dateEnd more than once; each
                            // assignment uses the same value.
                            if (tempA && tempB != null)
                                ((DateTimePicker)this.ht_Controls["dateEnd"]).Value = (DateTime)tempB;
                        }
                        else if (ctrl is ComboBox)
                        {
                            string filterText = xelm_Element.Value;
                            // The saved reviewer is skipped for users without access to other
                            // users' visits, which keeps their own-visits restriction in place.
                            if (xelm_Element.Name == "cboReviewerUser" && !bool_CanViewOtherVisits)
                                continue;
                            ((ComboBox)ctrl).Text = filterText;
                        }
                        else if (ctrl is Button)
                        {
                            // Saved text True disables the button and turns autoQuery on; any
                            // other text enables the button and turns autoQuery off.
                            if (xelm_Element.Value == "True")
                            {
                                ((Button)ctrl).Enabled = false;
                                this.autoQuery = true;
                            }
                            else
                            {
                                ((Button)ctrl).Enabled = true;
                                this.autoQuery = false;
                            }
                        }
                        else if (ctrl is MultiDropDown.MultiDropDown)
                        {
                            MultiDropDown.MultiDropDown cbo_multi = (MultiDropDown.MultiDropDown)ctrl;
                            // The drop-down's no-filter text means nothing was selected. Otherwise
                            // the saved text is split on semicolon-space, so a saved value of two
                            // display strings yields two entries to reselect.
                            if (xelm_Element.Value != cbo_multi.NoFilterText)
                            {
                                string[] filterArray = xelm_Element.Value.Split(new string[] { "; " }, StringSplitOptions.None);
                                cbo_multi.SetSelection(filterArray);
                            }
                        }
                    }
                }

                // toggle off loading text
                this.isloading = false;

                // update data
                this.FilterVisits(loadGrid: true);
            }

        }
        #endregion
        #region saveFilterSettings
        /// <summary>
        /// Writes the current filter values into the Filters element and saves the configuration.
        /// Only the panel's direct children are examined, plus one level inside nested Panels
        /// (radio buttons only) and GroupBoxes (radio buttons and date pickers); deeper controls
        /// are not saved. Existing elements are found with Descendants and updated in place, so
        /// saved values for controls that are not on the panel stay as they were.
        /// </summary>
        public void SaveFilterSettings(Panel FilterPanel)
        {
            if (this.config == null)
            {
                this.config = new MibemexConfiguration();
            }
            // A null result starts a fresh Filters element rather than failing.
            XElement root = this.config.GetXML("Filters");
            if (root == null)
            {
                root = new XElement("Filters");
            }
            foreach (Control ctrl in FilterPanel.Controls)
            {
                if (ctrl is Panel)
                {
                    foreach (Control c in ctrl.Controls)
                    {
                        if (c is RadioButton)
                        {
                            RadioButton radBtn = (RadioButton)c;
                            XElement nameElement = root.Descendants(radBtn.Name).FirstOrDefault();
                            if (nameElement == null)
                            {
                                root.Add(new XElement(radBtn.Name, radBtn.Checked.ToString()));
                                continue;
                            }
                            nameElement.Value = radBtn.Checked.ToString();
                        }
                    }
                    continue;
                }
                if (ctrl is GroupBox)
                {
                    foreach (Control c in ctrl.Controls)
                    {
                        if (c is RadioButton)
                        {
                            RadioButton radBtn = (RadioButton)c;
                            XElement nameElement = root.Descendants(radBtn.Name).FirstOrDefault();
                            if (nameElement == null)
                            {
                                root.Add(new XElement(radBtn.Name, radBtn.Checked.ToString()));
                            }
                            else
                            {
                                nameElement.Value = radBtn.Checked.ToString();
                            }
                        }

                        if (c is DateTimePicker)
                        {
                            DateTimePicker dtpicker = (DateTimePicker)c;
                            XElement nameElement = root.Descendants(dtpicker.Name).FirstOrDefault();

                            // An end date of today or later is removed from the settings instead
                            // of saved, so on the next load dateEnd keeps the value the form gave
                            // it. Example: an end date of yesterday is stored as yyyy-MM-dd, while
                            // today's date drops the element.
                            if (dtpicker.Name == "dateEnd")
                            {
                                if (dtpicker.Value.Date >= DateTime.Now.Date)
                                {
                                    if (nameElement != null)
                                        nameElement.Remove();
                                    continue;
                                }
                            }

                            // The fixed yyyy-MM-dd format keeps the saved text the same whatever
                            // the current culture's date format is.
                            string txt_dt = dtpicker.Value.ToString("yyyy-MM-dd");
                            if (nameElement == null)
                            {
                                root.Add(new XElement(dtpicker.Name, txt_dt));
                                continue;
                            }

                            nameElement.Value = txt_dt;

                            continue;
                        }
                    }
                    continue;
                }
                if (ctrl is ComboBox)
                {
                    ComboBox cbo_Control = (ComboBox)ctrl;
                    XElement nameElement = root.Descendants(cbo_Control.Name).FirstOrDefault();
                    // The whole element is replaced with CDATA content, so text containing
                    // characters such as ampersand or angle brackets is stored without escaping.
                    XElement replacement = new XElement(cbo_Control.Name, new XCData(cbo_Control.Text));

                    if (nameElement == null)
                    {
                        root.Add(replacement);
                        continue;
                    }
                    nameElement.ReplaceWith(replacement);
                    continue;
                }

                if (ctrl is MultiDropDown.MultiDropDown)
                {
                    MultiDropDown.MultiDropDown cbo_Control = (MultiDropDown.MultiDropDown)ctrl;
                    XElement nameElement = root.Descendants(cbo_Control.Name).FirstOrDefault();
                    // Saved as the drop-down's Text, which LoadFilterSettings later splits on
                    // semicolon-space to reselect items.
                    XElement replacement = new XElement(cbo_Control.Name, new XCData(cbo_Control.Text));

                    if (nameElement == null)
                    {
                        root.Add(replacement);
                        continue;
                    }
                    nameElement.ReplaceWith(replacement);
                    continue;
                }
                if (ctrl is RadioButton)
                {
                    RadioButton radBtn = (RadioButton)ctrl;
                    XElement nameElement = root.Descendants(radBtn.Name).FirstOrDefault();
                    if (nameElement == null)
                    {
                        root.Add(new XElement(radBtn.Name, radBtn.Checked.ToString()));
                    }
                    else
                    {
                        nameElement.Value = radBtn.Checked.ToString();
                    }
                }
            }

            this.config.SetValue("Filters", root, false);
            this.config.SaveChanges();
        }
        #endregion
        #region clearAllFilters
        /// <summary>
        /// Removes the saved Filters entry through a new configuration object, which also replaces
        /// the one the load and save methods reuse. The controls keep their current values.
        /// </summary>
        public void ClearAllFilters()
        {
            this.config = new MibemexConfiguration();
            this.config.DeleteValue("Filters");
        }
        #endregion

        /// <summary>
        /// Checks every registered control whose Text, with ampersand mnemonics removed, equals a
        /// listed column name; for example, a control labelled &amp;Visit Dt. matches the column
        /// Visit Dt.. Every such control must be a CheckBox, because the cast throws for any other
        /// type. Checkboxes for unlisted columns are left as they are.
        /// </summary>
        public void LoadGridPicker(IEnumerable<String> _Columns)
        {
            this.ht_Controls.Values.Cast<Control>().Where(o => _Columns.Contains(o.Text.Replace("&", ""))).Cast<CheckBox>().ToList().ForEach(o => o.Checked = true);
        }

        /// <summary>
        /// Captures each grid column's name, visibility, display index and width as XML. A normal
        /// save writes the file and updates the static cache, while soft only refreshes the cache.
        /// The file records column Name, but the soft and fallback versions record HeaderText, so
        /// they differ for any column whose header differs from its name. Nothing happens while
        /// isloading is set.
        /// </summary>
        public void SaveGridLayout(bool soft = false, String FilePath = null)
        {
            if (this.isloading)
                return;

            if (!soft)
            {
                String SaveDirectory = GridLayoutDirectory;

                String GridLayoutTemp = GridLayoutPath;

                // An explicit path redirects the write. Access errors on that path always show a
                // dialog and leave FailedGridSave unchanged.
                if (FilePath != null)
                {
                    SaveDirectory = Path.GetDirectoryName(FilePath);
                    GridLayoutTemp = FilePath;
                }

                String fileName = Path.GetFileName(GridLayoutTemp);

                try
                {
                    if (!System.IO.Directory.Exists(SaveDirectory))
                    {
                        System.IO.Directory.CreateDirectory(SaveDirectory);
                    }

                    using (FileStream fs = new FileStream(GridLayoutTemp, FileMode.Create, FileAccess.Write))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            // The lock keeps this write from overlapping the layout read in
                            // SortDataTableColumns on the same instance.
                            lock (lockObj)
                            {
                                if ((ht_Controls?.ContainsKey("grdVisits") ?? false))
                                {
                                    DataGridView grd = (DataGridView)ht_Controls["grdVisits"];

                                    StringBuilder sb = new StringBuilder();

                                    sb.Append("<Columns>");

                                    foreach (DataGridViewColumn col in grd.Columns)
                                    {
                                        sb.Append("<Column>");
                                        sb.Append("<Name>" + col.Name + "</Name>");
                                        sb.Append("<Visible>" + col.Visible.ToString() + "</Visible>");
                                        sb.Append("<Ordinal>" + col.DisplayIndex.ToString() + "</Ordinal>");
                                        sb.Append("<Width>" + col.Width.ToString() + "</Width>");
                                        sb.Append("</Column>");
                                    }

                                    sb.Append("</Columns>");

                                    // Column names are inserted into the XML text unescaped, so
                                    // ampersands are turned into &amp; before parsing. Example: a
                                    // column named A&B is written as A&amp;B and reads back as
                                    // A&B.
                                    sb.Replace("&", "&amp;");

                                    xml_GridLayout = XDocument.Parse(sb.ToString());

                                    xelm_Columns = xml_GridLayout.Element("Columns");

                                    if (!soft)
                                        sw.WriteLine(sb.ToString());
                                }
                            }
                        }
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // The error dialog appears the first time the default path is denied and every
                    // time an explicit path is denied; later denials of the default path are only
                    // logged.
                    if (!this.FailedGridSave || FilePath != null)
                    {
                        Mibemex.Dialog.DialogInfo.DialogInfo di = new Dialog.DialogInfo.DialogInfo();
                        di.DlgButtons = Dialog.DialogInfo.DialogButtons.OK;
                        di.DlgType = Dialog.DialogInfo.DialogType.Error;
                        di.DlgTitle = "Error Saving Grid Layout";
                        if (FilePath != null)
                            di.DlgReason = "The Grid Layout file could not be saved.";
                        else
                            di.DlgReason = "Changes to the Visit Summaries grid will not be saved.";

                        di.DlgMessage = "Access was denied to " + fileName + ". Please contact your administrator to resolve this issue.";
                        Mibemex.Dialog.frmError err = new Dialog.frmError(di);
                        err.e = ex;
                        err.ShowDialog();
                    }
                    else
                        Mibemex.Dialog.frmError.logException(ex);

                    // After a denied default save, the in-memory layout is still rebuilt from the
                    // grid, so later layout loads in this session use the current columns.
                    if (FilePath == null)
                    {
                        FailedGridSave = true;

                        DataGridView grd = (DataGridView)ht_Controls["grdVisits"];

                        StringBuilder sb = new StringBuilder();

                        sb.Append("<Columns>");

                        foreach (DataGridViewColumn col in grd.Columns)
                        {
                            sb.Append("<Column>");
                            sb.Append("<Name>" + col.HeaderText + "</Name>");
                            sb.Append("<Visible>" + col.Visible.ToString() + "</Visible>");
                            sb.Append("<Ordinal>" + col.DisplayIndex.ToString() + "</Ordinal>");
                            sb.Append("<Width>" + col.Width.ToString() + "</Width>");
                            sb.Append("</Column>");
                        }

                        sb.Append("</Columns>");

                        sb.Replace("&", "&amp;");

                        xml_GridLayout = XDocument.Parse(sb.ToString());

                        xelm_Columns = xml_GridLayout.Element("Columns");
                    }
                }
            }
            else
            {
                // A soft save rebuilds only the static cache and writes no file.
                DataGridView grd = (DataGridView)this.ht_Controls["grdVisits"];
                StringBuilder sb = new StringBuilder();
                sb.Append("<Columns>");
                foreach (DataGridViewColumn col in grd.Columns)
                {
                    sb.Append("<Column>");
                    sb.Append("<Name>" + col.HeaderText + "</Name>");
                    sb.Append("<Visible>" + col.Visible.ToString() + "</Visible>");
                    sb.Append("<Ordinal>" + col.DisplayIndex.ToString() + "</Ordinal>");
                    sb.Append("<Width>" + col.Width.ToString() + "</Width>");
                    sb.Append("</Column>");
                }
                sb.Append("</Columns>");
                sb.Replace("&", "&amp;");
                xml_GridLayout = XDocument.Parse(sb.ToString());
                xelm_Columns = xml_GridLayout.Element("Columns");
            }
        }

        /// <summary>
        /// Reorders the columns of a freshly loaded visit table to match the saved layout, so the
        /// tables FilterVisits copies from it inherit that order. The file is read only when
        /// nothing is cached. Errors are logged, and the table keeps whatever order it had reached.
        /// </summary>
        public void SortDataTableColumns(DataTable dt) 
        {
            try
            {
                if (xml_GridLayout == null && System.IO.File.Exists(GridLayoutPath))
                {
                    lock (lockObj)
                    {
                        using (FileStream fs = new FileStream(GridLayoutPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            xml_GridLayout = XDocument.Load(fs);
                            clsVisitSummary.xelm_Columns = xml_GridLayout.Element("Columns");
                        }
                    }
                }

                if (clsVisitSummary.xelm_Columns != null)
                {
                    // Saved ordinals past the last column are clamped to it. Example: a 5-column
                    // table has maxVIC 4, so a saved ordinal of 9 moves that column to index 4.
                    // Each SetOrdinal shifts the columns between the old and new positions, so
                    // columns are placed in file order and a later move can displace an earlier
                    // one.
                    int maxVIC = dt.Columns.Count - 1;
                    foreach (XElement xelm_Column in clsVisitSummary.xelm_Columns.Elements("Column"))
                    {
                        // If the grid contains the column
                        if (dt.Columns.Contains(xelm_Column.Element("Name").Value))
                        {
                            Int32 VIC = DataConversion.ToInteger(xelm_Column.Element("Ordinal").Value);

                            if (VIC > maxVIC)
                            {
                                VIC = maxVIC;
                            }
                            // Set column display index
                            dt.Columns[xelm_Column.Element("Name").Value].SetOrdinal(VIC);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Dialog.frmError.logException(e);
            }
        }

        /// <summary>
        /// Applies a column layout to grdVisits from, in order: the cached layout, the file at
        /// GridLayoutPath, GridLayout.xml in MibemexDirectory, or the default layout when no report
        /// columns were passed. SavedReportColumns replace the static xelm_Columns, so they stay in
        /// effect for later calls. isloading is forced on for the duration and then restored, so
        /// SaveGridLayout and FilterVisits do nothing if they are reached while columns move.
        /// </summary>
        public void LoadGridLayout(XElement SavedReportColumns = null, float? AdjustmentFactor = null)
        {
            bool tempisLoading = isloading;
            isloading = true;
            try
            {

                DataGridView grd = (DataGridView)this.ht_Controls["grdVisits"];

                if (xml_GridLayout == null)
                {
                    if (System.IO.File.Exists(GridLayoutPath))
                    {
                        using (FileStream fs = new FileStream(GridLayoutPath, FileMode.Open, FileAccess.Read))
                        {
                            xml_GridLayout = XDocument.Load(fs);
                            clsVisitSummary.xelm_Columns = xml_GridLayout.Element("Columns");
                            fs.Close();
                        }
                    }
                    else if (System.IO.File.Exists(Path.Combine(MibemexVariables.MibemexDirectory, "GridLayout.xml")))
                    {
                        using (FileStream fs = new FileStream(Path.Combine(MibemexVariables.MibemexDirectory, "GridLayout.xml"), FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            xml_GridLayout = XDocument.Load(fs);
                            clsVisitSummary.xelm_Columns = xml_GridLayout.Element("Columns");
                            fs.Close();
                        }
                    }
                    else
                    {
                        // With no file and no report columns, LoadDefaultGridLayout reads the
                        // default file and calls back into this method with its columns and a DPI
                        // factor. Because xml_GridLayout is non-null by then, the nested call goes
                        // straight to applying columns instead of repeating this search.
                        if (SavedReportColumns == null)
                        {
                            // load default column layout
                            this.LoadDefaultGridLayout();
                            this.NeedsColumnHide = true;
                            this.GetVisitNotes();
                            isloading = tempisLoading;
                            return;
                        }
                    }
                }

                if (SavedReportColumns != null)
                {
                    clsVisitSummary.xelm_Columns = SavedReportColumns;
                }

                if (clsVisitSummary.xelm_Columns != null)
                {
                    // Ordinals above the last index or below zero are clamped to the last index.
                    // Example: with 12 grid columns, a saved ordinal of 15 or -1 becomes 11. Saved
                    // columns that the grid lacks are ignored.
                    int maxVIC = grd.Columns.Count - 1;

                    List<Tuple<int, XElement>> columns = new List<Tuple<int, XElement>>();

                    foreach (XElement xelm_Column in clsVisitSummary.xelm_Columns.Elements("Column"))
                    {
                        // If the grid contains the column
                        String name = xelm_Column.Element("Name")?.Value;
                        if (name != null && grd.Columns.Contains(name))
                        {
                            Int32 VIC = DataConversion.ToInteger(xelm_Column.Element("Ordinal")?.Value);

                            if (VIC > maxVIC || VIC < 0)
                            {
                                VIC = maxVIC;
                            }

                            columns.Add(new Tuple<int, XElement>(VIC, xelm_Column));
                        }
                    }

                    // Display indexes are assigned one column at a time in the order
                    // columnComparer gives. Each assignment shifts other columns, so that order
                    // decides the final arrangement.
                    columns.Sort(columnComparer);
                    foreach (Tuple<int, XElement> column in columns)
                    {
                        // set column visibility
                        string name = column.Item2.Element("Name")?.Value;
                        // Visibility comes from the saved Visible text through
                        // DataConversion.ToBoolean.
                        grd.Columns[name].Visible = DataConversion.ToBoolean(column.Item2.Element("Visible")?.Value);
                        grd.Columns[name].DisplayIndex = column.Item1;

                        //Set Column Width
                        int width = DataConversion.ToInteger(column.Item2.Element("Width")?.Value);
                        // A negative width leaves the column at its current width. With an
                        // AdjustmentFactor, widths are scaled and truncated; for example, a factor
                        // of 1.25 turns 150 into 187.
                        if (width > -1)
                        {
                            if (AdjustmentFactor != null)
                            {
                                width = (int)(((float)AdjustmentFactor) * width);
                            }
                            grd.Columns[name].Width = width;
                        }

                        // A grid column still named Sub Category is renamed to SubService Type,
                        // the name the data column carries. The rename happens after the layout
                        // has been applied under the old name.
                        if (grd.Columns[name].Name == "Sub Category")
                            grd.Columns[name].Name = "SubService Type";
                    }
                }
                this.GetVisitNotes();
            }
            catch (Exception err)
            {
                Dialog.frmError.logException(err);
            }
            // The sort order is reapplied even when the layout step failed and was logged.
            this.LoadSortOrder();
            isloading = tempisLoading;

        }

        /// <summary>
        /// Loads DefaultGridLayout.xml into the static cache and applies it scaled for the grid's
        /// DPI. The file name is appended to MibemexDirectory by plain concatenation, so that
        /// directory string must end with a path separator. A missing or unreadable file is logged
        /// and leaves the grid as it is.
        /// </summary>
        public void LoadDefaultGridLayout()
        {
            try
            {
                DataGridView grd = (DataGridView)this.ht_Controls["grdVisits"];

                using (FileStream fs = new FileStream(MibemexVariables.MibemexDirectory + "DefaultGridLayout.xml", FileMode.Open, FileAccess.Read))
                {
                    xml_GridLayout = XDocument.Load(fs);
                    clsVisitSummary.xelm_Columns = xml_GridLayout.Element("Columns");
                }

                Screen screen = Screen.FromControl((Control)grd);
                float dpiFactor = 0f;
                using (Graphics graphics = grd.CreateGraphics())
                {
                    // Widths in the default file are taken as 96-DPI values. At 144 DPI the factor
                    // is 1.5, so a saved width of 80 becomes 120.
                    dpiFactor = graphics.DpiX / 96;
                }

                LoadGridLayout(xelm_Columns, dpiFactor);
            }
            catch (Exception err)
            {
                Dialog.frmError.logException(err);
            }
            this.LoadSortOrder();
        }

        /// <summary>
        /// Stores the grid's current sort as the column name, a plus sign and the SortOrder number,
        /// such as Visit Dt.+1 for ascending or Visit Dt.+2 for descending. An unsorted grid stores
        /// nothing, so the previously saved sort remains.
        /// </summary>
        public void SaveSortOrder()
        {
            if (this.ht_Controls.ContainsKey("grdVisits"))
            {
                DataGridView grd = (DataGridView)this.ht_Controls["grdVisits"];
                // get sort info
                String sortCol = grd.SortedColumn?.Name ?? "";
                SortOrder order = grd.SortOrder;
                if (sortCol != "" && order != SortOrder.None)
                {
                    // save sort info
                    String sortStr = sortCol + "+" + ((int)order);
                    OfficeDatabase db = new OfficeDatabase();
                    db.SaveVSSortStringToRegistry(sortStr);
                }
            } 
        }

        /// <summary>
        /// Reapplies the saved sort only when the grid has a data source and the column still
        /// exists. The string must split into exactly two parts, so a column name containing a plus
        /// sign is never restored. A number other than the ascending or descending value is
        /// ignored, while non-numeric text makes int.Parse throw.
        /// </summary>
        public void LoadSortOrder()
        {
            if (this.ht_Controls.ContainsKey("grdVisits"))
            {
                DataGridView grd = (DataGridView)this.ht_Controls["grdVisits"];
                //Load sort
                OfficeDatabase db = new OfficeDatabase();
                // apply sort
                String sortStr = db.GetVSSortStringFromRegistry();
                if (sortStr != "" && grd.DataSource != null)
                {
                    String[] sortArr = sortStr.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                    if (sortArr.Count() == 2)
                    {
                        string sortCol = sortArr[0];
                        string sortOrder = sortArr[1];
                        if (!string.IsNullOrEmpty(sortCol) && !string.IsNullOrEmpty(sortOrder) && grd.Columns.Contains(sortCol))
                        {
                            switch ((SortOrder)int.Parse(sortOrder))
                            {
                                case SortOrder.Ascending:
                                    grd.Sort(grd.Columns[sortCol], ListSortDirection.Ascending);
                                    break;
                                case SortOrder.Descending:
                                    grd.Sort(grd.Columns[sortCol], ListSortDirection.Descending);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        

        /// <summary>
        /// Fills the provider, specialty and note macro filters from the offices selected in
        /// lbxVisitMasterOffices, so LoadOffices must have selected offices first. The specialty
        /// and macro loaders bind through Invoke, so those combo boxes need created handles; the
        /// provider lists are set directly.
        /// </summary>
        public void LoadOfficeData()
        {
            RunLoadAttendingProviders();
            RunLoadRequestingProviders();
            
            RunLoadSpecialties();
            RunLoadNoteMacros();
        }

        /// <summary>
        /// Providers are sorted by last name, then first name, before Distinct. Distinct keeps the
        /// first of any equal FilterProviderData items, so the sort survives deduplication. A null
        /// result leaves the drop-down unchanged.
        /// </summary>
        public void RunLoadRequestingProviders()
        {
            DataAccess.Office.ProvidersRequesting.ProvidersRequesting cls_ProvidersRequesting = new DataAccess.Office.ProvidersRequesting.ProvidersRequesting();

            // Get a list of providers
            IEnumerable<DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData> dta_Providers = null;

            ListBox lbxOffices = (ListBox)ht_Controls["lbxVisitMasterOffices"];

            var officesIDList = lbxOffices.SelectedItems.Cast<clsOfficesData>().Select(o => o.OfficeID);
            dta_Providers = cls_ProvidersRequesting.GetProvidersRequesting(officesIDList);

            if (dta_Providers != null)
            {
                SetProviderFilterList(dta_Providers.OrderBy(o => o.LastName).ThenBy(o => o.FirstName).Select(o=>new FilterProviderData(o)).Distinct(), false);
            }
        }
        /// <summary>
        /// Same as the requesting loader but for attending providers; it also prints the elapsed
        /// milliseconds to the console.
        /// </summary>
        public void RunLoadAttendingProviders()
        {
            Stopwatch sw = new Stopwatch();
            sw.Reset();
            sw.Start();
            DataAccess.Office.Attending_Provider.AttendingProvider cls_Providers = new DataAccess.Office.Attending_Provider.AttendingProvider();


            var officesIDList = ((ListBox)ht_Controls["lbxVisitMasterOffices"]).SelectedItems.Cast<clsOfficesData>().Select(o => o.OfficeID);

            // Get a list of providers
            DataAccess.Office.Attending_Provider.clsAttendingProviderData[] dta_Providers = cls_Providers.GetAttendingProviders(officesIDList);

            if (dta_Providers != null)
            {
                var filterProviders = (dta_Providers.OrderBy(o => o.LastName).ThenBy(o => o.FirstName).Select(o => new FilterProviderData(o)).Distinct());
                SetProviderFilterList(filterProviders, true);
                sw.Stop();
                long cd = sw.ElapsedMilliseconds;
                Console.WriteLine("loadAttendingProviders: {0}", cd);
            }
        }

        /// <summary>
        /// Builds the table behind a provider drop-down, with ProviderID as the value, Display as
        /// the shown text, and a blank first row. FilterVisits compares selected Display strings
        /// with Provider #ProviderID built from each visit row, so Display must take that form for
        /// the provider filters to keep any rows.
        /// </summary>
        private void SetProviderFilterList(IEnumerable<FilterProviderData> providers, bool isAttending)
        {
            DataTable dt = new DataTable();

            // setup the columns
            dt.Columns.Add(new DataColumn("ProviderID", typeof(string)));
            dt.Columns.Add(new DataColumn("Display", typeof(string)));
            dt.Columns.Add(new DataColumn("Name", typeof(string)));

            // create a new *blank* datarow for the DataTable
            DataRow drpBlank = dt.NewRow();

            // insert the defaults into the "blank" datarow
            drpBlank["ProviderID"] = "";
            drpBlank["Display"] = "";
            drpBlank["Name"] = "";

            dt.Rows.Add(drpBlank);
            foreach(FilterProviderData providerData in providers)
            {
                DataRow row = dt.NewRow();
                row["ProviderID"] = providerData.ProviderID;
                row["Display"] = providerData.ProviderDisplay;
                row["Name"] = providerData.ProviderName;
                dt.Rows.Add(row);
            }

            ((MultiDropDown.MultiDropDown)(isAttending ? (Control)ht_Controls["mddAttending"] : ht_Controls["mddRequesting"])).SetDataSource(dt, "ProviderID", "Display");

        }

        /// <summary>
        /// Fills the specialty filter for the selected offices after rebuilding SpecialtyLookup
        /// from the full list. ToDictionary throws if two returned rows share a SpecialtyID, so IDs
        /// must be unique across the selected offices. The combo box then gets one entry per
        /// specialty name, sorted by name, with a blank entry first.
        /// </summary>
        private void RunLoadSpecialties()
        {
            Stopwatch sw = new Stopwatch();
            sw.Reset();
            sw.Start();
            DataAccess.Office.Specialties.Specialties cls_Specialties = new DataAccess.Office.Specialties.Specialties();
            ListBox lbxOffices = (ListBox)ht_Controls["lbxVisitMasterOffices"];
            ComboBox cboSpecialty;

            SpecialtyLookup = new Dictionary<string, string>();

            List<clsSpecialtiesData> SpecialtiesData = null;

            // OfType skips any selected item that is not clsOfficesData, whereas the Cast used by
            // the other loaders would throw.
            var officesIDList = lbxOffices.SelectedItems.OfType<clsOfficesData>().Select(o => o.OfficeID);

            SpecialtiesData = cls_Specialties.GetSpecialties(officesIDList);

            SpecialtyLookup = (from o in SpecialtiesData select o).ToDictionary(o => o.SpecialtyID, o => o.Specialty);

            // Grouping keeps the first row for each specialty name, so a name that appears under
            // several IDs is listed once, carrying that first row's ID.
            SpecialtiesData = (from o in SpecialtiesData
                               group o by o.Specialty into grp
                               select grp.FirstOrDefault()).ToList();

            if (SpecialtiesData != null)
            {
                SpecialtiesData = (from o in SpecialtiesData
                                   where o != null
                                   orderby o.Specialty
                                   select o).ToList();

                DataAccess.Office.Specialties.clsSpecialtiesData cls_sptData = new DataAccess.Office.Specialties.clsSpecialtiesData();
                cls_sptData.SpecialtyID = "";
                cls_sptData.Specialty = "";
                SpecialtiesData.Insert(0, cls_sptData);
                cboSpecialty = (ComboBox)ht_Controls["cboSpecialty"];
                // Invoke runs the binding on the combo box's UI thread, which lets this loader be
                // called from a worker thread.
                cboSpecialty.Invoke(new MethodInvoker(delegate
                {
                    cboSpecialty.DisplayMember = "Specialty";
                    cboSpecialty.ValueMember = "SpecialtyID";
                    cboSpecialty.DataSource = SpecialtiesData;
                }));
            }
            sw.Stop();
            long e = sw.ElapsedMilliseconds;
            Console.WriteLine("loadSpecialties: {0}", e);
        }
        /// <summary>
        /// Fills the note macro filter with one entry per macro name. After Distinct, rows are
        /// ordered by name and then MacroTypeID and grouped by name; grouping keeps that order
        /// within each group, so the row with the lowest MacroTypeID represents each name. A null
        /// result still binds a list holding only the blank entry.
        /// </summary>
        private void RunLoadNoteMacros()
        {
            Stopwatch sw = new Stopwatch();
            sw.Reset();
            sw.Start();
            Mibemex.DataAccess.Office.NoteMacros.NoteMacros cls_NoteMacros = new Mibemex.DataAccess.Office.NoteMacros.NoteMacros();

            var officesIDList = ((ListBox)ht_Controls["lbxVisitMasterOffices"]).SelectedItems.Cast<clsOfficesData>().Select(o => o.OfficeID);

            clsNoteMacrosData[] dta_NoteMacros;
            clsNoteMacrosData[] arr_DistinctNoteMacros = null;

            dta_NoteMacros = cls_NoteMacros.GetNoteMacros(officesIDList);

            if (dta_NoteMacros != null)
            {
                arr_DistinctNoteMacros = dta_NoteMacros.Distinct().ToArray();
            }
            else
            {
                arr_DistinctNoteMacros = null;
            }

            if (arr_DistinctNoteMacros != null)
            {

                arr_DistinctNoteMacros = (from o in arr_DistinctNoteMacros
                                          orderby o.MacroName, o.MacroTypeID
                                          group o by o.MacroName into g
                                          select g.First()).ToArray();

                List<clsNoteMacrosData> lstNoteMacros = arr_DistinctNoteMacros.ToList();

                clsNoteMacrosData cls_NoteMacros_Data = new clsNoteMacrosData();
                cls_NoteMacros_Data.NoteMacroID = "";
                cls_NoteMacros_Data.MacroName = "";
                lstNoteMacros.Insert(0, cls_NoteMacros_Data);
                ComboBox cboNoteMacro = (ComboBox)ht_Controls["cboNoteMacro"];
                cboNoteMacro.Invoke(new MethodInvoker(delegate
                {
                    cboNoteMacro.DisplayMember = "MacroName";
                    cboNoteMacro.ValueMember = "NoteMacroID";
                    cboNoteMacro.DataSource = lstNoteMacros;
                }));
            }
            else
            {
                List<clsNoteMacrosData> lstNoteMacros = new List<clsNoteMacrosData>();

                clsNoteMacrosData cls_NoteMacros_Data = new clsNoteMacrosData();
                cls_NoteMacros_Data.NoteMacroID = "";
                cls_NoteMacros_Data.MacroName = "";
                lstNoteMacros.Insert(0, cls_NoteMacros_Data);
                ComboBox cboNoteMacro = (ComboBox)ht_Controls["cboNoteMacro"];
                cboNoteMacro.Invoke(new MethodInvoker(delegate
                {
                    cboNoteMacro.DisplayMember = "MacroName";
                    cboNoteMacro.ValueMember = "NoteMacroID";
                    cboNoteMacro.DataSource = lstNoteMacros;
                }));
            }
            sw.Stop();
            long e = sw.ElapsedMilliseconds;
            Console.WriteLine("loadNoteMacros: {0}", e);
        }
        /// <summary>
        /// Binds the signed-in user's visible offices to lbxVisitMasterOffices and selects only the
        /// office stored as OfficeID in MibemexVariables.
        /// </summary>
        public void LoadOffices()
        {
            IEnumerable<iLoginUserOffice> user_Offices = Enumerable.Empty<iLoginUserOffice>();
            if(this.user != null)
            {
                user_Offices = this.user.UserOfficeSet;
            }

            List<clsOfficesData> lstResult = (from o in user_Offices
                                              where o.Visible
                                              select o.Office).ToList();

            ListBox lbxOffices = (ListBox)ht_Controls["lbxVisitMasterOffices"];
            lbxOffices.ValueMember = "OfficeID";
            lbxOffices.DisplayMember = "Name";

            lbxOffices.DataSource = lstResult;

            // This expects the current OfficeID to be among the visible offices. If it is not,
            // First throws. With no user the list is empty and nothing is selected.
            var match = lbxOffices.Items.Cast<clsOfficesData>().Where(o => o.OfficeID == MibemexVariables.GetData<string>("OfficeID"));
            lbxOffices.SelectedItems.Clear();
            if (lstResult.Count > 0)
            {
                lbxOffices.SelectedItems.Add(match.First());
            }

        }
        /// <summary>
        /// Loads visits for the selected offices and date range into dt_Visits, reorders its
        /// columns from the saved layout, and filters it into the grid. A fresh VisitSummaries
        /// receives the AD user, office and specialty lookups, so RunLoadSpecialties must have run
        /// for SpecialtyLookup to be set. The summary type sets the last two flags: both false for
        /// current visits, the last true for the archive, and the one before it true for deleted
        /// visits.
        /// </summary>
        public void GetVisitMaster(bool isVisitDate, DateTime dtBegin, DateTime dtEnd, Dictionary<string, string> ADLookup)
        {
            if (this.dt_Visits != null)
            {
                this.dt_Visits.Clear();
                System.GC.Collect();
            }
            ListBox lbxOffices = (ListBox)ht_Controls["lbxVisitMasterOffices"];
            var officesIDList = lbxOffices.SelectedItems.Cast<clsOfficesData>().Select(o => o.OfficeID);
            // Office names for the lookup come from every listed office, not only the selected
            // ones; ToDictionary throws on a repeated OfficeID.
            var officesLookup = lbxOffices.Items.Cast<clsOfficesData>().ToDictionary(o => o.OfficeID, o => o.Name);

            if (officesIDList != null)
            {
                cls_VisitSummaries = new DataAccess.Office.VisitSummaries.VisitSummaries();
                cls_VisitSummaries.ADUserLookup = ADLookup;
                cls_VisitSummaries.OfficeLookup = officesLookup;
                cls_VisitSummaries.SpecialtyLookup = SpecialtyLookup;

                switch (this.summary_Type)
                {
                    case SummaryType.VisitSummary:
                        dt_Visits = cls_VisitSummaries.GetVisitSummaries(officesIDList, isVisitDate, dtBegin, dtEnd, null, null, false, false);
                        break;
                    case SummaryType.VisitSummaryArchive:
                        dt_Visits = cls_VisitSummaries.GetVisitSummaries(officesIDList, isVisitDate, dtBegin, dtEnd, null, null, false, true);
                        break;
                    case SummaryType.DeletedVisits:
                        dt_Visits = cls_VisitSummaries.GetVisitSummaries(officesIDList, isVisitDate, dtBegin, dtEnd, null, null, true, false);
                        break;
                }

                // Columns are reordered in the source table before FilterVisits copies it, so the
                // copied tables keep the saved order.
                SortDataTableColumns(dt_Visits);

                Stopwatch sw = new Stopwatch();
                sw.Restart();
                this.FilterVisits(loadGrid: true);
                sw.Stop();
                System.Console.WriteLine("FilterVisits: " + sw.ElapsedMilliseconds.ToString());
            }
        }
        /// <summary>
        /// Shows the notes and the issues-and-recommendations macro names for the current grid row.
        /// The row is read from the bound table's DefaultView at the current cell's row index; with
        /// no current cell, it falls back to the first selected row. With nothing selected, both
        /// boxes are cleared.
        /// </summary>
        public void GetVisitNotes()
        {
            DataGridView grd = (DataGridView)ht_Controls["grdVisits"];

            RichTextBox txtBox_Control = (RichTextBox)ht_Controls["rtbxSelectedVisitNotes"];
            RichTextBox iandr = (RichTextBox)ht_Controls["rtxNoteMacros"];

            if (grd.Rows.GetRowCount(DataGridViewElementStates.Selected)> 0) {
                int row = grd.CurrentCellAddress.Y;
                DataRowView rowToReadFrom = null;
                if (row > -1)
                {
                    rowToReadFrom = ((DataTable)grd.DataSource).DefaultView[row];
                }
                else {
                    rowToReadFrom = (DataRowView)grd.SelectedRows[0].DataBoundItem;
                }
               
                if (rowToReadFrom != null)
                {
                    txtBox_Control.Rtf = rowToReadFrom["Notes"].ToString();


                    if (rowToReadFrom["issuesAndRecommendations"].ToString() != "")
                    {
                        // The column must hold XML shaped as table, row and macroName elements;
                        // names are unescaped, sorted and shown one per line. Malformed text
                        // throws here, and when called from LoadGridLayout that exception is
                        // caught and logged there.
                        XDocument xdoc_Macro = XDocument.Parse(rowToReadFrom["issuesAndRecommendations"].ToString());
                        var test = xdoc_Macro.Element("table").Elements("row")
                                   .Select(o => Unescape(o.Element("macroName").Value))
                                   .OrderBy(o => o);

                        string join = string.Join("\r\n", test);
                        iandr.Text = join;
                    }
                    else
                    {
                        iandr.Text = "";
                    }

                }
                else
                {
                    iandr.Text = "";
                }
            }
            else
            {
                iandr.Text = "";
                txtBox_Control.Rtf = "";
            }

        }

    
        /// <summary>
        /// Turns XML entity text back into characters. &amp;amp; is replaced last, so doubly
        /// escaped text loses only one level: &amp;amp;lt; becomes &amp;lt;, not &lt;.
        /// </summary>
        public static string Unescape(string input)
        {
            return input.Replace("&quot;", "\"").Replace("&apos;", "'")
               .Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");

        }

        /// <summary>
        /// Recomputes all summary figures from the rows currently bound to grdVisits, so the
        /// results reflect the active filters, and writes them to the text boxes. Visit counts skip
        /// Procedure Only rows when ExcludeProcedureOnly is set, while fee, difference, accuracy,
        /// RVU and point totals use every bound row. Category percentages read 0 when no visits are
        /// counted.
        /// </summary>
        public void Calculate()
        {
            DataGridView grd = (DataGridView)ht_Controls["grdVisits"];
            List<DataRow> lstFiltered = ((DataTable)grd.DataSource)?.AsEnumerable().ToList();

            if(lstFiltered == null)
            {
                lstFiltered = new List<DataRow>();
            }

            MibemexConfiguration config = new MibemexConfiguration();
            bool exclude_ProcedureOnly = DataConversion.ToBoolean(config.TryGetValue("ExcludeProcedureOnly", false, false));

            double TotalProviderFees = lstFiltered.Select(o => DataConversion.ToDouble(o["ProviderFee"].ToString().Replace("$", ""))).Sum();

            Int32 OverBilledCount = 0;
            Int32 UnderBilledCount = 0;
            Int32 WrongCategoryCount = 0;
            Int32 AccuratelyCoded = 0;
            Int32 MiscModCount = 0;


            foreach (DataRow row in lstFiltered)
            {
                if (exclude_ProcedureOnly && row["Service Type"].ToString() == "Procedure Only")
                    continue;

                // MiscModCount counts every visit that is not excluded and is the denominator for
                // the category percentages below.
                MiscModCount++;
                // Var is classified in order: a positive number is over-billed, text containing a
                // minus sign is under-billed, WC is wrong category, zero is accurate, and anything
                // else is only logged. A WC row also counts as over- or under-billed from the sign
                // of Diff, with RVUs deciding when Diff is zero. Example: WC with Diff $0.00,
                // ProviderRVU 2.1 and UserRVU 1.9 counts as wrong category and over-billed; equal
                // RVUs add to neither.
                if (DataConversion.ToInteger(row["Var"]) > 0)
                {
                    OverBilledCount++;
                }
                else if (row["Var"].ToString().Contains('-'))
                {
                    UnderBilledCount++;
                }
                else if (row["Var"].Equals("WC"))
                {
                    WrongCategoryCount++;
                    if (DataConversion.ToDouble(row["Diff"].ToString().Replace("$", "")) > 0)
                    {
                        OverBilledCount++;
                    }
                    else if (DataConversion.ToDouble(row["Diff"].ToString().Replace("$", "")) == 0)
                    {
                        if (DataConversion.ToDouble(row["ProviderRVU"]) > DataConversion.ToDouble(row["UserRVU"]))
                        {
                            OverBilledCount++;
                        }
                        else if (DataConversion.ToDouble(row["ProviderRVU"]) < DataConversion.ToDouble(row["UserRVU"]))
                        {
                            UnderBilledCount++;
                        }
                    }
                    else
                    {
                        UnderBilledCount++;
                    }
                }
                else if (DataConversion.ToInteger(row["Var"]) == 0)
                {
                    AccuratelyCoded++;
                }
                else
                {
                    Console.WriteLine(String.Format("Invalid Var value on visit {0}: {1}", row["VisitID"], row["Var"]));
                }

            }

            // With ExcludeProcedureOnly off, the total equals the counted visits. With it on, the
            // total is the grid row count, which includes the Procedure Only rows skipped above.
            int TotalVisits;
            if (!exclude_ProcedureOnly)
                TotalVisits = MiscModCount;
            else
                TotalVisits = grd.Rows.Count;
            Int32 AccurateCount = AccuratelyCoded;
            // When no visits are counted, 0/0 gives NaN, which is reset to 0. AccuratelyCoded
            // never exceeds MiscModCount, so infinity cannot occur here.
            double AccuratelyCodedPercent = (double)AccurateCount / MiscModCount;
            if (Double.IsNaN(AccuratelyCodedPercent))
            {
                AccuratelyCodedPercent = 0;
            }

            Int32 OverbilledCountIn = OverBilledCount;
            // The over-billed amount sums every positive Diff across all bound rows, excluded ones
            // included, after removing dollar signs.
            double TotalOverBilledAmt = lstFiltered.Where(o => DataConversion.ToDouble(o["Diff"].ToString().Replace("$", "")) > 0).Select(o => DataConversion.ToDouble(o["Diff"].ToString().Replace("$", ""))).Sum();
            double OverBilledCountPercent = (double)OverbilledCountIn / MiscModCount;
            if (Double.IsNaN(OverBilledCountPercent) || double.IsInfinity(OverBilledCountPercent))
            {
                OverBilledCountPercent = 0;
            }

            Int32 UnderbilledCountIn = UnderBilledCount;
            // The under-billed amount also accepts accounting-style negatives: ($12.50) becomes
            // -12.50 after the replacements, and its absolute value 12.50 is added.
            double TotalUnderBilledAmt = lstFiltered.Where(o => DataConversion.ToDouble(o["Diff"].ToString().Replace("$", "").Replace("(", "-").Replace(")", "")) < 0).Select(o => Math.Abs(DataConversion.ToDouble(o["Diff"].ToString().Replace("$", "").Replace("(", "-").Replace(")", "")))).Sum();

            double UnderBilledCountPercent = (double)UnderbilledCountIn / MiscModCount;
            if (Double.IsNaN(UnderBilledCountPercent) || double.IsInfinity(UnderBilledCountPercent))
            {
                UnderBilledCountPercent = 0;
            }

            Int32 WrongCategoryCountIn = WrongCategoryCount;
            double WrongCategoryCountPercent = (double)WrongCategoryCountIn / MiscModCount;
            if (Double.IsNaN(WrongCategoryCountPercent) || double.IsInfinity(WrongCategoryCountPercent))
            {
                WrongCategoryCountPercent = 0;
            }

            // TP counts rows whose TP value is an asterisk; its percentage uses TotalVisits as the
            // denominator.
            Int32 TP = lstFiltered.Count(o => o["TP"].Equals("*"));
            double TPPercent = (double)TP / TotalVisits;
            if (Double.IsNaN(TPPercent) || double.IsInfinity(TPPercent))
            {
                TPPercent = 0;
            }

            //format the percentage done
            AccuratelyCodedPercent = Math.Round(AccuratelyCodedPercent * 100, 2);
            UnderBilledCountPercent = Math.Round(UnderBilledCountPercent * 100, 2);
            OverBilledCountPercent = Math.Round(OverBilledCountPercent * 100, 2);
            WrongCategoryCountPercent = Math.Round(WrongCategoryCountPercent * 100, 2);
            TPPercent = Math.Round(TPPercent * 100, 2);

            // calculate Financial Error
            string finErrorSetting = config.GetValue("FinErrAbsolute", false);
            double finError = 0;
            if (finErrorSetting == "")
            {
                finError = Math.Round((TotalOverBilledAmt + TotalUnderBilledAmt) / TotalProviderFees, 4) * 100;
                config.SetValue("FinErrAbsolute", "Y", false);
                config.SaveChanges();
            }
            else if (finErrorSetting == "Y")
            {
                finError = Math.Round((TotalOverBilledAmt + TotalUnderBilledAmt) / TotalProviderFees, 4) * 100;
            }
            else
            {
                finError = Math.Round((TotalOverBilledAmt - TotalUnderBilledAmt) / TotalProviderFees, 4) * 100;
            }
            // Zero total fees make the ratio NaN or infinite, which is shown as 0.
            if (Double.IsNaN(finError) || Double.IsInfinity(finError))
            {
                finError = 0;
            }

            int ProcedureTotal = lstFiltered.Sum(o => DataConversion.ToInteger(o["ProceduresTotal"]));
            int ProcedureAccurate = lstFiltered.Sum(o => DataConversion.ToInteger(o["ProceduresAccurate"]));
            Console.WriteLine(ProcedureAccurate + " / " + ProcedureTotal);
            // When no procedures are counted, the division gives NaN or infinity, and the accuracy
            // is taken as 1, which is shown as 100. Diagnosis and modifier accuracy below follow
            // the same rule.
            double ProcedurePercent = (double)ProcedureAccurate / (double)ProcedureTotal;
            if (Double.IsNaN(ProcedurePercent) || Double.IsInfinity(ProcedurePercent))
            {
                ProcedurePercent = 1;
            }

            ProcedurePercent = Math.Round(ProcedurePercent * 100, 2);


            int DiagnosisTotal = lstFiltered.Sum(o => DataConversion.ToInteger(o["DiagnosisTotal"]));
            int DiagnosisAccurate = lstFiltered.Sum(o => DataConversion.ToInteger(o["DiagnosisAccurate"]));
            Console.WriteLine(DiagnosisAccurate + " / " + DiagnosisTotal);
            double DiagnosisPercent = (double)DiagnosisAccurate / (double)DiagnosisTotal;
            if (Double.IsNaN(DiagnosisPercent) || Double.IsInfinity(DiagnosisPercent))
            {
                DiagnosisPercent = 1;
            }

            DiagnosisPercent = Math.Round(DiagnosisPercent * 100, 2);

            int ModifierTotal = lstFiltered.Sum(o => DataConversion.ToInteger(o["Modifier Total"]));
            int ModifierAccurate = lstFiltered.Sum(o => DataConversion.ToInteger(o["Modifier Accurate"]));
            Console.WriteLine(ModifierAccurate + " / " + ModifierTotal);
            double ModifierPercent = (double)ModifierAccurate / (double)ModifierTotal;
            if (Double.IsNaN(ModifierPercent) || Double.IsInfinity(ModifierPercent))
            {
                ModifierPercent = 1;
            }

            ModifierPercent = Math.Round(ModifierPercent * 100, 2);

            //formated RVU
            double ProvRVU = Math.Round(lstFiltered.Select(o => DataConversion.ToDouble(o["ProviderRVU"])).Sum(), 2);
            double UserRVU = Math.Round(lstFiltered.Select(o => DataConversion.ToDouble(o["UserRVU"])).Sum(), 2);

            // Points are shown as earned over possible, for example 1,240/1,500.
            int TotalPoints = lstFiltered.Select(o => DataConversion.ToInteger(o["Points"])).Sum();
            int PossiblePoints = lstFiltered.Select(o => DataConversion.ToInteger(o["PossiblePoints"])).Sum();
            
            ((TextBox)ht_Controls["txtTotalVisits"]).Text = TotalVisits.ToString("#,##0");
            ((TextBox)ht_Controls["txtAccuratelyCoded"]).Text = AccuratelyCoded.ToString("#,##0");
            ((TextBox)ht_Controls["txtUnderBilled"]).Text = UnderBilledCount.ToString("#,##0");
            ((TextBox)ht_Controls["txtOverBilled"]).Text = OverBilledCount.ToString("#,##0");
            ((TextBox)ht_Controls["txtWrongCategory"]).Text = WrongCategoryCount.ToString("#,##0");
            ((TextBox)ht_Controls["txtAccuratelyCodedPercent"]).Text = AccuratelyCodedPercent.ToString();
            ((TextBox)ht_Controls["txtUnderBilledPercent"]).Text = UnderBilledCountPercent.ToString();
            ((TextBox)ht_Controls["txtOverBilledPercent"]).Text = OverBilledCountPercent.ToString();
            ((TextBox)ht_Controls["txtWrongCategoryPercent"]).Text = WrongCategoryCountPercent.ToString();
            ((TextBox)ht_Controls["txtProcedureAccuracy"]).Text = ProcedureTotal.ToString("#,##0");
            ((TextBox)ht_Controls["txtProcedureAccuracyPercent"]).Text = Math.Round(ProcedurePercent, 2).ToString();
            ((TextBox)ht_Controls["txtDiagnosisAccuracy"]).Text = DiagnosisTotal.ToString("#,##0");
            ((TextBox)ht_Controls["txtDiagnosisAccuracyPercent"]).Text = DiagnosisPercent.ToString();
            ((TextBox)ht_Controls["txtModifierAccuracy"]).Text = ModifierTotal.ToString("#,##0");
            ((TextBox)ht_Controls["txtModifierAccuracyPercent"]).Text = ModifierPercent.ToString();
            ((TextBox)ht_Controls["txtNonCompliantTP"]).Text = TP.ToString("#,##0");
            ((TextBox)ht_Controls["txtNonCompliantTPPercent"]).Text = TPPercent.ToString();
            ((TextBox)ht_Controls["txtTotalBilled"]).Text = TotalProviderFees.ToString("N");
            ((TextBox)ht_Controls["txtUnderBilledAmount"]).Text = TotalUnderBilledAmt.ToString("N");
            ((TextBox)ht_Controls["txtOverBilledAmount"]).Text = TotalOverBilledAmt.ToString("N");
            ((TextBox)ht_Controls["txtFinancialError"]).Text = finError.ToString();
            ((TextBox)ht_Controls["txtProvRVU"]).Text = ProvRVU.ToString();
            ((TextBox)ht_Controls["txtUserRVU"]).Text = UserRVU.ToString();
            ((TextBox)ht_Controls["txtTotalPoints"]).Text = TotalPoints.ToString("#,##0")+ "/" + PossiblePoints.ToString("#,##0");
        }

        /// <summary>
        /// Fills the service type filter with each distinct Service Type in dt_Visits plus every
        /// leading prefix split on space-hyphen-space, sorted, with a blank entry. Example: A - B -
        /// C adds A twice and A - B, and Distinct leaves A, A - B and A - B - C. Because
        /// FilterVisits matches service type with Contains, choosing A keeps every row whose type
        /// contains that text.
        /// </summary>
        public void setServiceType()
        {
            List<String> strList_Columns = new List<string>();
            strList_Columns.Add("");
            strList_Columns.AddRange(dt_Visits.Rows.Cast<DataRow>().Where(p => p["Service Type"].ToString() != "").Select(p => p["Service Type"].ToString()).Distinct().AsEnumerable());
            // The loop runs over a copy because it appends to strList_Columns.
            List<string> setterVal = new List<string>(strList_Columns);
            foreach (string entry in setterVal)
            {
                string[] temp = entry.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                if(temp.Length > 1)
                {
                    string firstct = temp[0];
                    strList_Columns.Add(firstct);
                    if (temp.Length > 2)
                    {
                        strList_Columns.Add(temp[0]);
                        for(int i = 1; i < temp.Length - 1; i++)
                        {
                            firstct = firstct + " - " + temp[i];
                            strList_Columns.Add(firstct);
                        }
                    }
                }
            }
            ComboBox cbo_temp = (ComboBox)ht_Controls["cboServiceCategory"];
            cbo_temp.DataSource = strList_Columns.Distinct().OrderBy(o => o).ToList();
        }

        /// <summary>
        /// Fills the sub-service filter with each distinct non-empty SubService Type in dt_Visits,
        /// sorted, with the blank entry sorting first.
        /// </summary>
        public void setSubServiceType()
        {
            List<String> strList_Columns = new List<string>();
            strList_Columns.Add("");
            strList_Columns.AddRange(dt_Visits.Rows.Cast<DataRow>().Where(p => p["SubService Type"].ToString() != "").Select(p => p["SubService Type"].ToString()).Distinct().AsEnumerable());
            ComboBox cbo_temp = (ComboBox)ht_Controls["cboSubCategory"];
            cbo_temp.DataSource = strList_Columns.OrderBy(o => o).ToList();
        }


        /// <summary>
        /// Colours grid rows that are linked to another visit. Rows with a ChildVisitID get red
        /// text with yellow selection text; rows with only a ParentVisitID get cornflower blue text
        /// with green-yellow selection text. Grid row i is matched to DefaultView row i of the
        /// bound table.
        /// </summary>
        public void ColourRows()
        {
            DataGridView dgv = (DataGridView)ht_Controls["grdVisits"];
            Int32 visit = dgv.Rows.Count;
            DataTable dtableData = (DataTable)dgv.DataSource;

            for (Int32 i = 0; i < visit; i++)
            {
                DataRowView drv = dtableData.DefaultView[i];
                // if there is a child reference
                if (drv["ChildVisitID"] != null && drv["ChildVisitID"].ToString() != "")
                {
                    DataGridViewRow dgvrow = dgv.Rows[i];
                    dgvrow.DefaultCellStyle.ForeColor = Color.Red;
                    dgvrow.DefaultCellStyle.SelectionForeColor = Color.Yellow;
                }
                // if there is a parent reference
                else if (drv["ParentVisitID"] != null && drv["ParentVisitID"].ToString() != "")
                {
                    DataGridViewRow dgvrow = dgv.Rows[i];
                    dgvrow.DefaultCellStyle.ForeColor = Color.CornflowerBlue;
                    dgvrow.DefaultCellStyle.SelectionForeColor = Color.GreenYellow;
                }
            }
        }
        /// <summary>
        /// Rebuilds the grid from dt_Visits using the current filter controls, then reapplies sort,
        /// row colours and totals, and also the saved layout when loadGrid is set. It does nothing
        /// while isloading is set or before any visits are loaded. The filters form a deferred LINQ
        /// chain, and each property such as Status is read inside its lambda, so the controls are
        /// read again for every row when the chain runs.
        /// </summary>
        public void FilterVisits(bool loadGrid = true)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();


            DataGridView grd = (DataGridView)ht_Controls["grdVisits"];

            {
                if (this.dt_Visits != null)
                {
                    if (!this.isloading)
                    {
                        try
                        {
                            // Create a separate table
                            var lst_Return = dt_Visits.AsEnumerable();

                            // Filter the table based on the data from the controls
                            // Status
                            if (!string.IsNullOrEmpty(Status))
                            {
                                lst_Return = lst_Return.Where(o => o["Stat"].ToString().Contains(Status));
                            }
                            // Var
                            if (!string.IsNullOrEmpty(Variance))
                            {
                                // Overcoded keeps positive Var values plus WC rows with a positive
                                // Diff or a higher provider RVU. Undercoded keeps Var text
                                // containing a minus sign plus WC rows with a negative Diff or a
                                // lower provider RVU. Any other choice must equal the Var text
                                // exactly.
                                if (Variance == "Overcoded")
                                {
                                    lst_Return = lst_Return.Where(o => (DataConversion.ToInteger(o["Var"]) > 0 || ((o["Var"].ToString().Trim() == "WC") && ((DataConversion.ToDouble(o["Diff"].ToString().Replace("$", "")) > 0) || (DataConversion.ToDouble(o["ProviderRVU"]) > DataConversion.ToDouble(o["UserRVU"]))))));
                                }
                                else if (Variance == "Undercoded")
                                {
                                    lst_Return = lst_Return.Where(o => (o["Var"].ToString().Contains('-') || ((o["Var"].ToString().Trim() == "WC") && ((DataConversion.ToDouble(o["Diff"].ToString().Replace("$", "")) < 0) || (DataConversion.ToDouble(o["ProviderRVU"]) < DataConversion.ToDouble(o["UserRVU"]))))));
                                }
                                else
                                {
                                    lst_Return = lst_Return.Where(o => (o["Var"].ToString() == Variance));
                                }

                            }
                            // EM Code
                            if (!string.IsNullOrEmpty(EMCode))
                            {
                                // This is a substring match, so an EM code of 9921 also matches
                                // 99213.
                                lst_Return = lst_Return.Where(o => o["Provider Code"].ToString().Contains(EMCode));
                            }

                            //Attending
                            if (!string.IsNullOrEmpty(AttendingProvider))
                            {
                                // A visit stays only when the text Provider #ProviderID built from
                                // it equals one of the selected display strings exactly.
                                // AttendingProvider is read only to see whether anything is
                                // selected.
                                HashSet<string> hashProviders = new HashSet<string>((((MultiDropDown.MultiDropDown)this.ht_Controls["mddAttending"]).GetSelectedDisplays<String>()));
                                lst_Return = lst_Return.Where(v => (hashProviders.Contains(v["Provider"] + " #" + v["ProviderID"])));
                            }
                            //Requesting
                            if (!string.IsNullOrEmpty(RequestingProvider))
                            {
                                // Same exact-text match for requesting providers, built from
                                // Requester and RequestingProviderID.
                                HashSet<string> hashProviders = new HashSet<string>((((MultiDropDown.MultiDropDown)this.ht_Controls["mddRequesting"]).GetSelectedDisplays<String>()));
                                lst_Return = lst_Return.Where(v => (hashProviders.Contains(v["Requester"] + " #" + v["RequestingProviderID"])));
                            }

                            // Specialty
                            if (!string.IsNullOrEmpty(Specialty))
                            {
                                // Specialty must equal the name exactly, unlike the service type
                                // filters, which match substrings.
                                lst_Return = lst_Return.Where(o => o["Specialty"].ToString().Equals(Specialty));
                            }
                            // Service Type
                            if (!string.IsNullOrEmpty(ServiceType))
                            {
                                lst_Return = lst_Return.Where(o => o["Service Type"].ToString().Contains(ServiceType));
                            }
                            // Sub-Service Type
                            if (!string.IsNullOrEmpty(SubServiceType))
                            {
                                lst_Return = lst_Return.Where(o => o["SubService Type"].ToString().Contains(SubServiceType));
                            }

                            // Notemacro
                            if (!string.IsNullOrEmpty(NoteMacro))
                            {
                                // MacroNames holds a HashSet of macro names for each row; a row
                                // whose value is not a HashSet is dropped.
                                lst_Return = lst_Return.Where(o => (o["MacroNames"] as HashSet<string>)?.Contains(NoteMacro) ?? false);
                            }

                            // Reviewer
                            if (!string.IsNullOrEmpty(User) || !bool_CanViewOtherVisits)
                                if (bool_CanViewOtherVisits)
                                    lst_Return = lst_Return.Where(o => o["ReviewerID"].ToString() == User);
                                else
                                {
                                    // always show the visit corresponding to the login user if they are a limited reviewer
                                    string userID = user?.UserID ?? "";

                                    // With an empty user ID, a limited reviewer gets no reviewer
                                    // restriction at all.
                                    if (!string.IsNullOrEmpty(userID))
                                        lst_Return = lst_Return.Where(o => o["ReviewerID"].ToString() == userID);
                                }

                            // update grid
                            if (lst_Return.Any())
                            {
                                // The source is cleared before the new table is built and bound.
                                // Any and CopyToDataTable each run the filter chain, so the rows
                                // are filtered twice.
                                grd.DataSource = null;

                                // Copy the new table
                                DataTable temp = lst_Return.CopyToDataTable();

                                // Set Column Captions
                                foreach (DataColumn dc in temp.Columns)
                                {
                                    // Captions are copied from dt_Visits, and the grid headers are
                                    // then set from them, so the headers show captions rather than
                                    // column names.
                                    dc.Caption = dt_Visits.Columns[dc.ColumnName].Caption;
                                }

                                // set the datasource, apply style to some columns, and apply coloring
                                grd.DataSource = temp;

                                foreach (DataGridViewColumn dc in grd.Columns)
                                {
                                    dc.HeaderText = dt_Visits.Columns[dc.Name].Caption;
                                }


                                // These four columns must exist in the bound table. A missing one
                                // throws, which sends the method to the catch branch, and that
                                // branch binds an empty table.
                                grd.Columns["Audit Dt."].DefaultCellStyle.Format = "MM/dd/yyyy";
                                grd.Columns["Visit Dt."].DefaultCellStyle.Format = "MM/dd/yyyy";
                                grd.Columns["Revision Dt."].DefaultCellStyle.Format = "MM/dd/yyyy";
                                grd.Columns["DOB"].DefaultCellStyle.Format = "MM/dd/yyyy";

                                // Sort, colours and totals run after binding because each reads
                                // the newly bound grid. ColourRows indexes DefaultView by grid
                                // row, which stays in step because a bound grid sorts through that
                                // view.
                                this.LoadSortOrder();
                                this.ColourRows();
                                this.Calculate();
                            }
                            else
                            {
                                // Copy the new table
                                DataTable temp = dt_Visits.Clone();

                                // set the datasource
                                grd.DataSource = temp;
                                // When no rows match, an empty clone with the same columns is
                                // bound, so the totals show zero; the layout is still reapplied
                                // below when loadGrid is set.
                                this.Calculate();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Technically, we aren't out of memory, but there's no point in continuing this function
                            if (ex is System.OutOfMemoryException && onMemoryException != null)
                            {
                                // An out-of-memory failure is passed to the onMemoryException
                                // handler, and the method returns without binding an empty table
                                // or reloading the layout.
                                this.onMemoryException(this, ex);
                                return;
                            }

                            Console.WriteLine(ex.Message);
                            Console.WriteLine(ex.InnerException);
                            Console.WriteLine(ex.StackTrace);
                            Dialog.frmError.logException(ex);

                            // Any other failure is logged, and an empty clone is bound so the grid
                            // and totals show no rows.
                            DataTable temp = dt_Visits.Clone();

                            // set the datasource
                            grd.DataSource = temp;
                            this.Calculate();
                        }

                        sw.Stop();
                        long c = sw.ElapsedMilliseconds;
                        cumulativeTime += c;

                        Console.WriteLine("filtering data (filterVisits) {0} cumulative: {1}", c, cumulativeTime);

                        if (!this.isloading && loadGrid)
                        {
                            this.LoadGridLayout();
                        }
                       
                    }

                }
            }
            

          
        }

        /// <summary>
        /// Total milliseconds spent filtering on this instance; it is only printed to the console.
        /// </summary>
        long cumulativeTime;

        /// <summary>
        /// Soft-deletes the selected rows after a Yes/No confirmation. For each selected visit not
        /// already deleted, it writes an audit entry and removes the visit, its child and its
        /// parent from dt_Visits. After the loop, the collected IDs are marked deleted in one call
        /// and FilterVisits rebuilds the grid. Removing rows from dt_Visits does not disturb the
        /// loop, because the grid is bound to the separate table FilterVisits copied.
        /// </summary>
        public void DeleteVisit(Form CallingForm)
        {
            if (this.dt_Visits != null)
            {
                DataGridView grd = (DataGridView)ht_Controls["grdVisits"];

                DataAccess.Office.VisitMaster.VisitMaster visitmst = new DataAccess.Office.VisitMaster.VisitMaster();

                DialogResult dgr;

                // get selected rows
                Int32 selectedRC = grd.Rows.GetRowCount(DataGridViewElementStates.Selected);

                if (selectedRC <= 0)
                    return;

                // get total rows
                Int32 totalRC = grd.Rows.Count;


                // The message wording follows the count: one visit reads as a deleted visit,
                // several read as deleted visits.
                Dialog.frmError newdialog = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = Dialog.DialogInfo.DialogButtons.YesNo,
                    DlgTitle = String.Format("Delete {0} Visit{1}?", selectedRC, (selectedRC > 1 ? "s" : "")),
                    DlgMessage = String.Format("This action will not permanently delete the visit{0}, but the visit{0} will be retained as{1}deleted visit{0}.", (selectedRC > 1 ? "s" : ""), (selectedRC > 1 ? " " : " a ")),
                    DlgType = Dialog.DialogInfo.DialogType.Question
                });

                dgr = newdialog.ShowDialog();

                clsLoadingImage ld = new clsLoadingImage(null);
                try
                {
                    if (dgr == DialogResult.Yes)
                    {
                        ld.ShowWorkingImage(true);

                        // Begin Audit Trail for visit delete
                        Mibemex.DataAccess.Office.Audit_Trail.AuditTrail objAudit_Visit = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail();


                        String[] arrvarVisitIDS = new String[selectedRC];


                        DataTable dtbl_VisitSummary = (DataTable)grd.DataSource;


                        Int32 delcount = 0;

                        // Grid row i is read through DefaultView row i of the bound table. The
                        // loop stops once it has handled as many selected rows as the selection
                        // count.
                        for (Int32 i = 0; i < totalRC; i++)
                        {
                            if (grd.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                            {

                                DataRowView currentRow = dtbl_VisitSummary.DefaultView[i];
                                String visitID = currentRow["VisitMasterID"].ToString();
                                // The visit is reloaded from the store so its current Deleted flag
                                // and ChildVisitID are used rather than the grid's copy.
                                DataAccess.Office.VisitMaster.clsVisitMasterData visit = visitmst.GetVisitMaster(visitID, true);
                                if (visit != null)
                                {

                                    if (!visit.Deleted)
                                    {
                                        // get parent visit ID
                                        String sParent = currentRow["ParentVisitID"].ToString();

                                        arrvarVisitIDS[delcount] = visitID;
                                        // publish audit trail for set


                                        objAudit_Visit.LogVisitMovedToDeleted(visit, frmReportOptionsMin.generateReport, CallingForm, user);

                                        // Linked rows are dropped as well: the visit's child, and
                                        // its parent when the row has one.
                                        List<DataRow> rows = dt_Visits.Rows.Cast<DataRow>().Where(v => (v["VisitMasterID"].Equals(visit.ChildVisitID) || ((sParent != "") && v["VisitMasterID"].Equals(sParent)))).ToList();
                                        if (rows != null && rows.Any())
                                        {
                                            foreach (DataRow row in rows)
                                            {
                                                dt_Visits.Rows.Remove(row);
                                            }
                                        }

                                        // remove the delete visit
                                        DataRow delRow = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(visitID)).FirstOrDefault();
                                        if (delRow != null)
                                            dt_Visits.Rows.Remove(delRow);
                                    }
                                }
                        
                                delcount = delcount + 1;
                                // upon delete completion leave for loop
                                if (delcount >= selectedRC)
                                {
                                    break;
                                }
                            }

                        }
                        // delete all visits selected
                        visitmst.SetVisitMasterDeleted(arrvarVisitIDS);

                        FilterVisits();
                    }
                }
                finally
                {
                    ld.CloseWorkingImage();
                }

            }
        }

        /// <summary>
        /// Permanently deletes the selected visits after a Yes/No confirmation, inside one
        /// TransactionScope that is completed only after every selected row is processed; an
        /// exception before that point leaves the scope uncompleted. A visit that can no longer be
        /// found in the store only has its row removed.
        /// </summary>
        public void DeleteVisitPermanent(Form CallingForm)
        {
            DataGridView grd = (DataGridView)ht_Controls["grdVisits"];
            // get selected rows
            Int32 selectedRC = grd.Rows.GetRowCount(DataGridViewElementStates.Selected);

            if (selectedRC <= 0)
                return;

            // get total rows
            Int32 totalRC = grd.Rows.Count;

            Dialog.frmError newdialog = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo()
            {
                DlgButtons = Dialog.DialogInfo.DialogButtons.YesNo,
                DlgTitle = String.Format("Permanently delete {0} visit{1}?", selectedRC, (selectedRC > 1 ? "s" : "")),
                DlgMessage = String.Format("Clicking 'Yes' will permanently delete {0} visit{1}.  Your visit{1} cannot be recovered if this action is completed.", selectedRC, (selectedRC > 1 ? "s" : "")),
                DlgType = Dialog.DialogInfo.DialogType.Question
            });

            DialogResult dgr = newdialog.ShowDialog();

            clsLoadingImage ld = new clsLoadingImage(null);
            if (dgr == DialogResult.Yes)
            {
                try
                {
                    ld.ShowWorkingImage(true);

                    DataAccess.Office.clsOffice ef = new DataAccess.Office.clsOffice();

                    using (var context = ef.GetEntity())
                    {

                        using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<System.Transactions.TransactionOptions>("TransactionOptions")))
                        {


                            // Begin Audit Trail for visit delete
                            Mibemex.DataAccess.Office.Audit_Trail.AuditTrail objAudit_Visit = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail();

                            DataTable dtbl_VisitSummary = (DataTable)grd.DataSource;

                            Int32 delcount = 0;
                            for (Int32 i = 0; i < totalRC; i++)
                            {
                                if (grd.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                                {

                                    DataRowView currentRow = dtbl_VisitSummary.DefaultView[i];
                                    String str_VisitID = currentRow["VisitMasterID"].ToString();
                                    String str_childVisitID = "";

                                    // load visit control
                                    Mibemex.DataAccess.Office.VisitMaster.VisitMaster cls_VisitMaster = new Mibemex.DataAccess.Office.VisitMaster.VisitMaster();
                                    clsVisitMasterData cls_VisitMaster_Data = cls_VisitMaster.GetVisitMaster(str_VisitID, true);

                                    if (cls_VisitMaster_Data != null)
                                    {
                                        if (cls_VisitMaster_Data.ChildVisit != null)
                                        {
                                            str_childVisitID = cls_VisitMaster_Data.ChildVisit.VisitID;
                                        }

                                        // When the row is a child, the IDs swap: the parent
                                        // becomes the visit to delete and audit, and the child's
                                        // ID is kept for row removal. Example: selecting child C
                                        // of parent P deletes P and removes rows P and C.
                                        string parentID = currentRow["ParentVisitID"].ToString();
                                        if (parentID != null && parentID != "")
                                        {
                                            str_childVisitID = str_VisitID;
                                            str_VisitID = parentID;
                                            cls_VisitMaster_Data = cls_VisitMaster.GetVisitMaster(str_VisitID, true);
                                        }
                                        // delete visit control
                                        cls_VisitMaster.DeleteVisitMaster(str_VisitID);
                                        objAudit_Visit.LogVisitPermanentDelete(cls_VisitMaster_Data, frmReportOptionsMin.generateReport, CallingForm, user);

                                        DataRow rmVis = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(str_VisitID)).FirstOrDefault();
                                        if (rmVis != null)
                                            dt_Visits.Rows.Remove(rmVis);

                                        if (str_childVisitID != "")
                                        {
                                            DataRow rmPar = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(str_childVisitID)).FirstOrDefault();
                                            if (rmPar != null)
                                                dt_Visits.Rows.Remove(rmPar);
                                        }
                                    }
                                    else
                                    {
                                        // visit was already deleted
                                        DataRow rmVis = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(str_VisitID)).FirstOrDefault();
                                        if (rmVis != null)
                                            dt_Visits.Rows.Remove(rmVis);
                                    }
                                    delcount = delcount + 1;
                                    // upon delete completion leave for loop

                                    if (delcount >= selectedRC)
                                    {
                                        break;
                                    }
                                }

                            }
                            scope.Complete();
                        }
                    }
                    FilterVisits();
                }
                finally
                {
                    ld.CloseWorkingImage();
                }
            }
        }

        /// <summary>
        /// Restores soft-deleted visits without asking for confirmation. Only visits whose stored
        /// Deleted flag is set are audited and collected. Their rows and any linked child or parent
        /// rows are removed from dt_Visits, then the collected IDs are restored in one call and the
        /// grid is refiltered.
        /// </summary>
        public void RestoreVisit(Form CallingForm)
        {
            DataGridView grd = (DataGridView)ht_Controls["grdVisits"];
            DataAccess.Office.VisitMaster.VisitMaster visitmst = new DataAccess.Office.VisitMaster.VisitMaster();
            Mibemex.DataAccess.Office.Audit_Trail.AuditTrail objAudit_Visit = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail();
            // get selected rows
            Int32 selectedRC = grd.Rows.GetRowCount(DataGridViewElementStates.Selected);

            if (selectedRC <= 0)
                return;

            // get total rows
            Int32 totalRC = grd.Rows.Count;


            String[] arrRestoredVisits = new String[selectedRC];


            DataTable dtbl_VisitSummary = (DataTable)grd.DataSource;



            clsLoadingImage ld = new clsLoadingImage(null);
            try
            {
                ld.ShowWorkingImage(true);
                Int32 restcount = 0;
                for (Int32 i = 0; i < totalRC; i++)
                {
                    if (grd.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                    {
                        DataRowView currentRow = dtbl_VisitSummary.DefaultView[i];
                        string visitID = currentRow["VisitMasterID"].ToString();
                        DataAccess.Office.VisitMaster.clsVisitMasterData visit = visitmst.GetVisitMaster(visitID, true);
                        if (visit != null)
                        {
                            if (visit.Deleted)
                            {
                                string sParent = currentRow["ParentVisitID"].ToString();
                                List<DataRow> rows = dt_Visits.Rows.Cast<DataRow>().Where(v => (v["VisitMasterID"].Equals(visit.ChildVisitID) || ((sParent != "") && v["VisitMasterID"].Equals(sParent)))).ToList();
                                if(rows != null && rows.Any()) {
                                foreach (DataRow row in rows){
                                        dt_Visits.Rows.Remove(row);
                                    }
                                }

                                // set restore variable for set
                                arrRestoredVisits[restcount] = visitID;

                                // publish audit trail for restore
                                objAudit_Visit.LogVisitUnDeleted(visit, frmReportOptionsMin.generateReport, CallingForm, user);

                                DataRow delRow = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(visitID)).FirstOrDefault();
                                if (delRow != null)
                                    dt_Visits.Rows.Remove(delRow);
                            }
                        }

                        restcount++;
                        // upon restore completion leave for loop
                        if (restcount > selectedRC)
                        {
                            break;
                        }

                    }
                }
                // restore all visits selected
                visitmst.SetVisitMasterRestoredFromDeleted(arrRestoredVisits);

                FilterVisits();
            }
            finally
            {
                ld.CloseWorkingImage();
            }

        }

        /// <summary>
        /// Archives the selected visits after confirmation. Visits that exist and are not yet
        /// archived are audited, collected and removed together with their linked child and parent
        /// rows. A selected row whose visit is missing or already archived is simply removed from
        /// dt_Visits. The collected IDs are archived in one call before refiltering.
        /// </summary>
        public void ArchiveVisit(Form CallingForm)
        {
            if (this.dt_Visits != null)
            {

                DataGridView grd = (DataGridView)ht_Controls["grdVisits"];
                DataAccess.Office.VisitMaster.VisitMaster visitmst = new DataAccess.Office.VisitMaster.VisitMaster();

                DialogResult dgr;

                // get selected rows
                Int32 selectedRC = grd.Rows.GetRowCount(DataGridViewElementStates.Selected);

                if (selectedRC <= 0)
                    return;

                // get total rows
                Int32 totalRC = grd.Rows.Count;

                Dialog.frmError newdialog = new Dialog.frmError(new Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = Dialog.DialogInfo.DialogButtons.YesNo,
                    DlgTitle = String.Format("Archive {0} Visit{1}?", selectedRC, (selectedRC > 1 ? "s" : "")),
                    DlgMessage = String.Format("This action will move{1}visit{0} to the archive.", (selectedRC > 1 ? "s" : ""), (selectedRC > 1 ? " " : " a ")),
                    DlgType = Dialog.DialogInfo.DialogType.Question
                });

                dgr = newdialog.ShowDialog();

                clsLoadingImage ld = new clsLoadingImage(null);
                try
                {
                    if (dgr == DialogResult.Yes)
                    {
                        ld.ShowWorkingImage(true);

                        // Begin Audit Trail for visit archive
                        Mibemex.DataAccess.Office.Audit_Trail.AuditTrail objAudit_Visit = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail();

                        String[] arrvarVisitIDS = new String[selectedRC];

                        Int32 archCount = 0;

                        DataTable dtbl_VisitSummary = (DataTable)grd.DataSource;

                        for (Int32 i = 0; i < totalRC; i++)
                        {
                            if (grd.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                            {

                                DataRowView currentRow = dtbl_VisitSummary.DefaultView[i];

                                string visitID = currentRow["VisitMasterID"].ToString();

                                DataAccess.Office.VisitMaster.clsVisitMasterData visit = visitmst.GetVisitMaster(visitID, true);

                                if (visit != null && !visit.Archive)
                                {
                                    // get parent visit ID
                                    String parentvisitID = currentRow["ParentVisitID"].ToString();

                                    List<DataRow> rows = dt_Visits.Rows.Cast<DataRow>().Where(v => (v["VisitMasterID"].Equals(visit.ChildVisitID) || ((parentvisitID != "") && v["VisitMasterID"].Equals(parentvisitID)))).ToList();
                                    if(rows != null && rows.Any()) {
                                    foreach (DataRow row in rows){
                                            dt_Visits.Rows.Remove(row);
                                        }
                                    }
                                    // set archive variable for set
                                    arrvarVisitIDS[archCount] = visitID;

                                    // publish audit trail for set
                                    objAudit_Visit.LogVisitArchived(visit, frmReportOptionsMin.generateReport, CallingForm, user);

                                    // remove the archived visit
                                    DataRow delRow = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(visitID)).FirstOrDefault();
                                    if (delRow != null)
                                        dt_Visits.Rows.Remove(delRow);
                                }
                                else
                                {
                                    DataRow delRow = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(currentRow["VisitMasterID"].ToString())).FirstOrDefault();
                                    if (delRow != null)
                                        dt_Visits.Rows.Remove(delRow);
                                }

                                archCount = archCount + 1;
                                // upon archive completion leave for loop

                                if (archCount > selectedRC)
                                {
                                    break;
                                }
                            }

                        }
                        // archive all visits selected
                        visitmst.SetVisitMasterArchived(arrvarVisitIDS);

                        FilterVisits();
                    }
                }
                finally
                {
                    ld.CloseWorkingImage();
                }
            }
        }


        /// <summary>
        /// Moves archived visits back out of the archive without confirmation. It follows the same
        /// steps as RestoreVisit but checks the Archive flag and writes an unarchive audit entry.
        /// </summary>
        public void RestoreArchivedVisit(Form CallingForm)
        {
            DataGridView grd = (DataGridView)ht_Controls["grdVisits"];
            DataAccess.Office.VisitMaster.VisitMaster visitmst = new DataAccess.Office.VisitMaster.VisitMaster();
            Mibemex.DataAccess.Office.Audit_Trail.AuditTrail objAudit_Visit = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail();
            // get selected rows
            Int32 selectedRC = grd.Rows.GetRowCount(DataGridViewElementStates.Selected);

            if (selectedRC <= 0)
                return;

            // get total rows
            Int32 totalRC = grd.Rows.Count;


            String[] arrRestoredVisits = new String[selectedRC];


            DataTable dtbl_VisitSummary = (DataTable)grd.DataSource;

            Int32 restcount = 0;

            clsLoadingImage ld = new clsLoadingImage(null);
            try
            {

                ld.ShowWorkingImage(true);
                for (Int32 i = 0; i < totalRC; i++)
                {
                    if (grd.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                    {

                        DataRowView currentRow = dtbl_VisitSummary.DefaultView[i];
                        String visitID = currentRow["VisitMasterID"].ToString();
                        DataAccess.Office.VisitMaster.clsVisitMasterData visit = visitmst.GetVisitMaster(visitID, true);

                        if (visit != null)
                        {
                            if (visit.Archive)
                            {
                                String sParent = currentRow["ParentVisitID"].ToString();
                                List<DataRow> rows = dt_Visits.Rows.Cast<DataRow>().Where(v => (v["VisitMasterID"].Equals(visit.ChildVisitID) || ((sParent != "") && v["VisitMasterID"].Equals(sParent)))).ToList();
                                if(rows != null && rows.Any()) {
                                foreach (DataRow row in rows){
                                        dt_Visits.Rows.Remove(row);
                                    }
                                }

                                // set restore variable for set
                                arrRestoredVisits[restcount] = visitID;

                                // publish audit trail for restore

                                objAudit_Visit.LogVisitUnArchived(visit, frmReportOptionsMin.generateReport, CallingForm, user);

                                DataRow delRow = dt_Visits.Rows.Cast<DataRow>().Where(v => v["VisitMasterID"].Equals(visitID)).FirstOrDefault();
                                if (delRow != null)
                                    dt_Visits.Rows.Remove(delRow);
                            }
                        }

                        restcount = restcount + 1;
                        // upon restore completion leave for loop
                        if (restcount >= selectedRC)
                        {
                            break;
                        }

                    }
                }
                // restore all visits selected
                visitmst.SetVisitMasterRestoredFromArchived(arrRestoredVisits);

                FilterVisits();
            }
            finally
            {
                ld.CloseWorkingImage();
            }
        }


        #region Open Notes

        public void LoadDocumentEditorImages()
        {
        }
        #endregion

        #region Members


        /// <summary>
        /// Delegates to the VisitSummaries instance last set by GetVisitMaster or the constructor;
        /// after ClearData that field is null.
        /// </summary>
        public Mibemex.DataAccess.Office.VisitSummaries.VisitSummariesObjects GetVisitSummariesObject(string VisitID)
        {
            return this.cls_VisitSummaries.GetVisitSummariesObject(VisitID);
        }

        public void LoadProvidedData()
        {
        }

        /// <summary>
        /// Fills the billed EM code filter from the Provider Code values in dt_Visits, with a blank
        /// entry first. Values are sorted before deduplication, and the order holds because
        /// Distinct keeps first occurrences. dt_Visits must already be loaded.
        /// </summary>
        public void RunLoadEMCodes()
        {

            List<String> strList_EMCode = new List<string>();
            strList_EMCode.Add("");
            strList_EMCode.AddRange(dt_Visits.Rows.Cast<DataRow>().Where(p => p["Provider Code"].ToString().Trim() != "").OrderBy(p => p["Provider Code"].ToString()).Select(p => p["Provider Code"].ToString()).Distinct().AsEnumerable());
            ((ComboBox)ht_Controls["cboBilledEM"]).DataSource = strList_EMCode;
        }
        #endregion
    }
}
