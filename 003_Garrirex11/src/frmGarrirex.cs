using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using Mibemex;
using OfficeServer;
using Mibemex.Dialog;
using System.Drawing;
using System.Diagnostics;
using Mibemex.DataAccess;
using System.Data;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.DataAccess.FlatFile;
using Mibemex.Business.Patient;
using System.ComponentModel;
using System.Data.Entity;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using ProvidedServer;
using Mibemex.DataAccess.Provided;
using System.Runtime.InteropServices;


namespace Garrirex_11
{
    public partial class frmGarrirex : Form, iLockable
    {
        //Lock source from the main window that you can subscribe to
        private iLockable LockSource;
        
        //connection to the office database
        private Mibemex.DataAccess.Office.clsOffice office;

        //connection to the provided database
        private Mibemex.DataAccess.Provided.clsProvided provided;

        //list of providers for the office
        private List<GarrirexProviderRow> lstGarrirexProviders;

        //list of all specialties from the provided db
        private List<ProvidedServer.Specialties> lstProvSpecialties;

        //list of all office specialties (maps to the provided db)
        private List<OfficeServer.Specialties> lstSpecialties;
        /// <summary>
        /// The office's own specialties, used to find a provider's specialty by ID. lstSpecialties
        /// instead holds the provided-db specialties that fill cbxSpecialty.
        /// </summary>
        private List<OfficeServer.Specialties> lstOfficeSpecialties;

        //list of national frequency codes
        private List<ProvidedServer.NationalBilledData> lstNationalBilledData;

        //list of all cpt codes
        private List<ProvidedServer.CPTCodes> lstCPTCodes;

        //list of all addon codes
        private List<ProvidedServer.Addon> lstAddonCodes;

        //list of all service types
        private List<ProvidedServer.ServiceTypes> lstServiceTypes;

        //list of all subservice types
        private List<ProvidedServer.SubServiceTypes> lstSubServiceTypes;

        //list of all rows inserted into the frequency lists table
        private List<GarrirexListRow> lstGarrirexListRow;

        //wrapper class around the datatable and grid to provide easier manipulation
        GarrirexGridView _GarrirexGridView;
        //indicates if we are currently editing a frequency list loaded from the frequency list table
        bool bool_IsEditing = false;
        //indicates if frequencies are being filled in, so percentages are not recalculated for every cell
        bool bool_IsGettingBilled = false;
        //ID of the edited row
        string str_EditingListID = "";

        //image that says loading…
        clsLoadingImage cls_LoadingImage = new clsLoadingImage((Form)null);

        public frmGarrirex(Mibemex.DataAccess.Office.User.iLoginUser User, iLockable lockSource)
        {
            InitializeComponent();

            LockSource = lockSource;
            SelectedUser = User;
            // lockSource must be non-null. The subscription is removed in
            // frmGarriRex_FormClosed.
            LockSource.onLock += Lock;
        }

        private void frmGarrirex_Load(object sender, EventArgs e)
        {
            //Set fore color to black
            grdFrequencyLists.ForeColor = Color.Black;

            //Change font to a regular font
            grdFrequencyLists.Font = new Font(grdFrequencyLists.Font, FontStyle.Regular);

            //close loading image so we don't try to find it
            cls_LoadingImage.ShowWorkingImage(false);

            //show the office name
            this.Text += " - " + MibemexVariables.GetData<string>("OfficeName");

            //connect to office and provided databases
            office = new Mibemex.DataAccess.Office.clsOffice();
            provided = new Mibemex.DataAccess.Provided.clsProvided();

            //fill in the sampling combo box
            int[] SamplingItems = new int[] { 1,2,3,4,5,6,7,8,9,10,11,12 };
            cbxSampling.DataSource = SamplingItems;
            cbxSampling.SelectedItem = 12;

            //get the office id
            string str_OfficeID = MibemexVariables.GetData<string>("OfficeID");
            
            //make a list of providers to put into the provider box
            lstGarrirexProviders = new List<GarrirexProviderRow>();

            //make a list of specialties to put into the specialty box
            lstSpecialties = new List<OfficeServer.Specialties>();

            //make another list of office specialties used by the provider box
            lstOfficeSpecialties = new List<OfficeServer.Specialties>();
            
            //fill the provider box
            using (OfficeServer.efOffice ef_Office = office.GetEntity(false))
            {
                //go through all providers in the office, order by last name
                foreach (OfficeServer.ProvidersAttending pa in (from p in ef_Office.ProvidersAttending
                                                   where p.OfficeID == str_OfficeID
                                                   orderby p.LastName
                                                   select p))
                {
                    //make a row to add to the box
                    GarrirexProviderRow _ProviderRow = new GarrirexProviderRow();
                    _ProviderRow.ProviderID = pa.ProviderID;
                    // Example: "Smith, Jane #12", or "Jane #12" with an empty last name. LastName
                    // is read for its length, so it must not be null.
                    _ProviderRow.Name = (pa.LastName.Length > 0 ? pa.LastName + ", " + pa.FirstName + " #" + pa.ProviderID : (pa.FirstName + " #" + pa.ProviderID).Trim());
                    _ProviderRow.FeeScheduleID = pa.FeeScheduleID;
                    _ProviderRow.SpecialtyID = pa.SpecialtyID;
                    
                    //add the row to the list
                    lstGarrirexProviders.Add(_ProviderRow);
                }

                //get all office specialties
                lstOfficeSpecialties = ef_Office.Specialties.Where((s => s.OfficeID == str_OfficeID)).OrderBy(s => s.SpecialtyNumber).ToList();
            }

            //insert a blank row in the provider box
            lstGarrirexProviders.Insert(0, new GarrirexProviderRow());

            //fill in the combo boxes; include the provider's specialty ID as well in case we need them
            cbxProvider.ValueMember = "ProviderID";
            cbxProvider.DisplayMember = "Name";
            // Binding selects the blank first row, whose null ProviderID skips ResetGrid. That
            // matters because cbxYear has no items yet, and ResetGrid unboxes its SelectedItem to
            // int.
            cbxProvider.DataSource = lstGarrirexProviders;
            

            //national frequency codes will be filled in here
            lstNationalBilledData = new List<ProvidedServer.NationalBilledData>();

            //cpt codes will be filled in here
            lstCPTCodes = new List<ProvidedServer.CPTCodes>();

            //addon codes will be filled in here
            lstAddonCodes = new List<ProvidedServer.Addon>();

            //service types will be filled in here
            lstServiceTypes = new List<ProvidedServer.ServiceTypes>();

            //subservice types will be filled in here
            lstSubServiceTypes = new List<ProvidedServer.SubServiceTypes>();

            //list of specialties from the provided db
            lstProvSpecialties = new List<ProvidedServer.Specialties>();

            //connection to the provided db
            using (ProvidedServer.efProvided ef_Provided = provided.GetEntity(true, false, false))
            {
                //fill in the national billed data
                lstNationalBilledData = ef_Provided.NationalBilledData.Select(o => new
                {
                    o.AllowedServices,
                    o.BeginDate,
                    o.EndDate,
                    o.ID,
                    o.ProcedureCode,
                    o.SpecialtyCode
                }).AsEnumerable().Select(o => new ProvidedServer.NationalBilledData
                {
                    AllowedServices = o.AllowedServices,
                    BeginDate = o.BeginDate,
                    EndDate = o.EndDate,
                    ID = o.ID,
                    ProcedureCode = o.ProcedureCode,
                    SpecialtyCode = o.SpecialtyCode,
                    MasterID = string.Empty,
                }).ToList();

                //fill in the cpt codes
                lstCPTCodes = ef_Provided.CPTCodes.Select(
                    o => new
                    {
                        o.Code,
                        o.ServiceTypeID,
                        o.SubServiceTypeID,
                        o.BeginDate,
                        o.EndDate,
                        o.New,
                        o.Established
                    }
                ).AsEnumerable().Select(
                    o => new ProvidedServer.CPTCodes
                    {
                        Code = o.Code,
                        ServiceTypeID = o.ServiceTypeID,
                        SubServiceTypeID = o.SubServiceTypeID,
                        BeginDate = o.BeginDate,
                        EndDate = o.EndDate,
                        New = o.New,
                        Established = o.Established
                    }
                ).ToList();

                //fill in the addon codes
                lstAddonCodes = (from a in ef_Provided.Addon select a).ToList();

                //fill in the service types
                lstServiceTypes = ef_Provided.ServiceTypes.Select(
                    s => new
                    {
                        s.ServiceType,
                        s.ServiceTypeID,
                        s.ParentId,
                        s.BeginDate,
                        s.EndDate
                    }
                ).AsEnumerable().Select(
                    s => new ProvidedServer.ServiceTypes
                    {
                        ServiceType = s.ServiceType,
                        ServiceTypeID = s.ServiceTypeID,
                        ParentId = s.ParentId,
                        BeginDate = s.BeginDate,
                        EndDate = s.EndDate
                    }
                ).ToList();

                //fill in the subservice types
                lstSubServiceTypes = ef_Provided.SubServiceTypes.Select(
                    s => new
                    {
                        s.TypeID,
                        s.ID,
                        s.Type,
                        s.BeginDate,
                        s.EndDate
                    }
                ).AsEnumerable().Select(
                    s => new ProvidedServer.SubServiceTypes
                    {
                        TypeID = s.TypeID,
                        ID = s.ID,
                        Type = s.Type,
                        BeginDate = s.BeginDate,
                        EndDate = s.EndDate
                    }
                ).ToList();


                //get the provided db specialties
                lstProvSpecialties = (from s in ef_Provided.Specialties
                                     orderby s.Specialty
                                     select s).ToList();
                
            }

            //insert a blank item in the office specialty list
            //if this item is selected, the specialty criteria does not
            //filter frequencies
            lstSpecialties.Insert(0, new OfficeServer.Specialties());

            //convert the provided specialities into office specialties
            foreach (ProvidedServer.Specialties s in lstProvSpecialties)
            {
                //convert the provided dbi specialty into an office specialty
                OfficeServer.Specialties _OfficeSpecialty = new OfficeServer.Specialties();
                _OfficeSpecialty.OfficeID = "1234"; //make sure no office could possibly get this as an id to hack in their special codes
                _OfficeSpecialty.Specialty = s.Specialty;
                // SpecialtyID and SpecialtyNumber both carry the provided-db ID, so lookups that
                // compare against either field find these entries.
                _OfficeSpecialty.SpecialtyID = s.SpecialtyID.ToString();
                _OfficeSpecialty.SpecialtyNumber = s.SpecialtyID;

                //add the office specialty to the specialty list
                lstSpecialties.Add(_OfficeSpecialty);
            }
            
            //fill in the combo boxes
            cbxSpecialty.ValueMember = "SpecialtyID";
            cbxSpecialty.DisplayMember = "Specialty";
            // Index 0 is the blank item. It means no specialty filter and is saved as null.
            cbxSpecialty.DataSource = lstSpecialties;


            //fill in years; from start year 2011 to this year
            List<int> lstYears = new List<int>();
            for (int i = 2011; i <= DateTime.Today.Year; i++)
            {
                lstYears.Add(i);
            }
            cbxYear.DataSource = lstYears;
            // Years run from 2011 through the current year. Selecting the last one fires
            // cbxYear_SelectedIndexChanged, which builds the grid.
            cbxYear.SelectedIndex = cbxYear.Items.Count - 1;

            //reset frequency data grids; changing the combo boxes should generate events which will
            //call this, but do it explicitly just in case
            ResetFrequencyLists();

            FormSizer.LoadSize(this);
            // Called after FormSizer.LoadSize, so it works with the restored Bounds.
            SetWindowPos(Handle, 0, 0, 0, Bounds.Width, Bounds.Height, 0x42);
            try
            {
                // If Nuke throws, falls back to closing every top-level window titled "Mibemex
                // Loading Image".
                clsLoadingImage.Nuke();
            }
            catch
            {
                nukeLoadingImages();
            }
        }


        #region Windows Dll functions and stuff

        // adjust the form window position by calling Win32 API
        // when the form is not visible yet
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

        // callback implementation
        // enum all the windows and send wm_close message to it
        public delegate bool IECallBack(int hwnd, int lParam);

        [DllImport("user32.Dll")]
        public static extern int EnumWindows(IECallBack x, int y);

        [DllImport("User32.Dll")]
        public static extern void GetWindowText(int h, StringBuilder s, int nMaxCount);

        [DllImport("User32.Dll")]
        public static extern void GetClassName(int h, StringBuilder s, int nMaxCount);

        [DllImport("User32.Dll")]
        public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        private static StringBuilder sb;
        private static StringBuilder sbc;
        private static IntPtr windowHandle;
        /// <summary>
        /// Runs once per top-level window. Returning true keeps the enumeration going so every
        /// matching window is reached. The buffers are static and shared across calls.
        /// </summary>
        private static bool EnumWindowCallBack(int hwnd, int lParam)
        {
            windowHandle = (IntPtr)hwnd;
            sb = new StringBuilder(1024);
            sbc = new StringBuilder(256);
            GetClassName(hwnd, sbc, sbc.Capacity);
            GetWindowText((int)windowHandle, sb, sb.Capacity);
            // Matches the exact window title only.
            if (sb.Length > 0 && sb.ToString() == "Mibemex Loading Image")
            {
                RemoveLoadingImage(windowHandle);
            }

            return true;
        }

        private static void RemoveLoadingImage(IntPtr hwnd)
        {
            // The message is posted rather than sent, so this returns without waiting on the
            // target window.
            PostMessage(hwnd, 0x10, 0, 0);
        }
        private void nukeLoadingImages()
        {
            EnumWindows(EnumWindowCallBack, 0);
        }

        #endregion

        /// <summary>
        /// Load the service type tree, then fill the grid with all cpt and addon codes
        /// valid in the selected year
        /// </summary>
        private void ResetGrid()
        {
            //clear out the service tree
            treeServiceTypes.Nodes.Clear();

            //load the nodes for the tree
            TreeNode[] nodes = Mibemex.Business.Patient.clsPatientXML.LoadServiceTypes(treeServiceTypes, 1, -1, false, (int)cbxYear.SelectedItem, null);

            // The nodes are built first and then added in one AddRange through Invoke on the
            // tree's thread.
            treeServiceTypes.Invoke((MethodInvoker)delegate
            {
                treeServiceTypes.Nodes.AddRange(nodes);
            });
            
            //store a new id for the frequency list
            MibemexVariables.SetData<string>("FrequencyListID", Guid.NewGuid().ToString("N"));
            
            //make a datatable to plug into the grid
            _GarrirexGridView = new GarrirexGridView();

            //make the columns
            _GarrirexGridView.AddColumn("ServiceTypeID", typeof(int), true);
            _GarrirexGridView.AddColumn("SubServiceTypeID", typeof(int), true);
            _GarrirexGridView.AddColumn("StatusCode", typeof(byte), true);
            _GarrirexGridView.AddColumn("Code", typeof(string), true);
            _GarrirexGridView.AddColumn("Fee", typeof(string), true);
            _GarrirexGridView.AddColumn("TotalFee", typeof(string), true);
            _GarrirexGridView.AddColumn("Frequency", typeof(int), false);
            _GarrirexGridView.AddColumn("Percentage", typeof(decimal), true);
            
            //get the service types and their respective cpt codes in the selected year

            var lstCombinedCodes = (from c in lstCPTCodes
                                    where (c.EndDate.Value.Year >= (int)cbxYear.SelectedItem)
                                    && (!(c.BeginDate.Value.Year > (int)cbxYear.SelectedItem))
                                    orderby c.ServiceTypeID
                                    select new
                                    {
                                        c.Code,
                                        c.ServiceTypeID,
                                        c.SubServiceTypeID,
                                        StatusCode = (byte)((c.New ? 1 : 0) + (c.Established ? 2 : 0))
                                    }).ToList();

            // Addon codes follow the same year rule with one row per code (the first of each
            // group). All of them go under the addon service type with subservice -1 and status 0.
            foreach (ProvidedServer.Addon a in (from a in lstAddonCodes
                                                where (a.EndDate.Year >= (int)cbxYear.SelectedItem)
                                                 && (!(a.BeginDate.Year > (int)cbxYear.SelectedItem))
                                                group a by a.Code into g
                                                select g.First() into a
                                                orderby a.Code
                                                select a).ToList())
            {
                lstCombinedCodes.Add
                (
                    new
                    {
                        Code = a.Code,
                        ServiceTypeID = (int?)CombinedCodeRow.ADDON_SERVICE_ID,
                        SubServiceTypeID = (int?)-1,
                        StatusCode = (byte)0
                    }
                );             
            }

            //put them into the datatable
            //the items are sorted in descending order of servicetypeid because subservice ids can be reused
            foreach (var r in (from o in lstCombinedCodes
                               orderby o.ServiceTypeID descending, o.Code, o.StatusCode
                               select o))
            {
                string str_CodeString = r.Code;
                // A row is added only for a code not already present. With the descending
                // ServiceTypeID order, a code listed under several service types stays under the
                // highest ID.
                if (!_GarrirexGridView.CodeExists(str_CodeString))
                {
                    if (str_CodeString != null)
                    {
                        // A code holding "x" is read in the form "first/secondxN" and needs a "/"
                        // before the "x" part, because arr_1[1] is taken. Example: "A/Bx2" yields
                        // "A" and "B". "A" is used unless it is already in the grid, then "B" is
                        // used, and the row is skipped when both exist.
                        if (str_CodeString.Contains("x"))
                        {
                            string[] arr_1 = str_CodeString.Split('/');
                            string[] arr_2 = arr_1[1].Split('x');
                            if (!_GarrirexGridView.CodeExists(arr_1[0]))
                            {
                                str_CodeString = arr_1[0];
                            }
                            else if (_GarrirexGridView.CodeExists(arr_2[0]))
                            {
                                continue;
                            }
                            else
                            {
                                str_CodeString = arr_2[0];
                            }
                        }
                        GarrirexGridViewRow _Row = new GarrirexGridViewRow();
                        _Row.ServiceTypeID = (int)r.ServiceTypeID;
                        _Row.SubServiceTypeID = (int)r.SubServiceTypeID;
                        _Row.StatusCode = r.StatusCode;
                        _Row.Code = str_CodeString;
                        _Row.Fee = 0.00.ToString("C");
                        _Row.Frequency = 0;
                        _Row.TotalFee = 0.00.ToString("C");
                        _Row.Percentage = "0.00";

                        _GarrirexGridView.AddRow(_Row);
                    }
                }
            }

            //save the sort order
            DataGridViewColumn dgvc_Sort = grdGarrirex.SortedColumn;
            // Rebinding the DataSource below drops the grid's sort and scroll position, so both
            // are captured first and restored at the end.
            SortOrder so_Sort = grdGarrirex.SortOrder;
            int index_scroll = grdGarrirex.FirstDisplayedScrollingRowIndex;

            //bind a datatable to the grid
            grdGarrirex.DataSource = _GarrirexGridView.GetGarrirexGridView();

            //adjust column properties
            DataGridViewTextBoxColumn dgvtbc_Frequency = grdGarrirex.Columns["Frequency"] as DataGridViewTextBoxColumn;
            if (dgvtbc_Frequency != null)
            {
                dgvtbc_Frequency.MaxInputLength = 10; //enough to hold 1,000,000,000
            }

            grdGarrirex.Columns["ServiceTypeID"].Visible = false;
            grdGarrirex.Columns["SubServiceTypeID"].Visible = false;
            grdGarrirex.Columns["StatusCode"].Visible = false;
            grdGarrirex.Columns["Code"].ReadOnly = true;
            grdGarrirex.Columns["TotalFee"].ReadOnly = true;
            grdGarrirex.Columns["TotalFee"].Visible = false;
            grdGarrirex.Columns["Fee"].Visible = false;
            grdGarrirex.Columns["Percentage"].ReadOnly = true;
            // Percentage holds a fraction such as 0.25, which the "P" format shows as a percent.
            grdGarrirex.Columns["Percentage"].DefaultCellStyle.Format = "P";

            //no list loaded
            UpdateBilledFrequencyName(" ");

            //restore the sort order
            if ((dgvc_Sort != null) && (grdGarrirex.Columns.Contains(dgvc_Sort.Name)))
            {
                if (so_Sort != SortOrder.None)
                {
                    DataGridViewColumn dgvc_SortColumn = grdGarrirex.Columns[dgvc_Sort.Name];
                    if (so_Sort == SortOrder.Ascending)
                    {
                        grdGarrirex.Sort(dgvc_SortColumn, System.ComponentModel.ListSortDirection.Ascending);
                    }
                    else if (so_Sort == SortOrder.Descending)
                    {
                        grdGarrirex.Sort(dgvc_SortColumn, System.ComponentModel.ListSortDirection.Descending);
                    }
                }
            }
            else if (grdGarrirex.Columns.Contains("Code"))
            {
                DataGridViewColumn dgvc_SortColumn = grdGarrirex.Columns["Code"];
                grdGarrirex.Sort(dgvc_SortColumn, System.ComponentModel.ListSortDirection.Ascending);
            }

            //restore the scroll position
            RestoreScroll(index_scroll);
        }

        
        /// <summary>
        /// fill the frequency lists grid from the office database
        /// </summary>
        private void ResetFrequencyLists()
        {

            //create a new datatable to plug into the frequency list grid
            DataTable dt_List = new DataTable();

            dt_List.Columns.Add(new DataColumn("ID", typeof(string)));
            dt_List.Columns.Add(new DataColumn("Name", typeof(string)));
            dt_List.Columns.Add(new DataColumn("Provider", typeof(string)));
            dt_List.Columns.Add(new DataColumn("FeeSchedule", typeof(string)));
            dt_List.Columns.Add(new DataColumn("Specialty", typeof(string)));
            dt_List.Columns.Add(new DataColumn("SpecialtyID", typeof(string)));
            dt_List.Columns.Add(new DataColumn("DataYear", typeof(string)));
            dt_List.Columns.Add(new DataColumn("DataSampling", typeof(string)));


            //create a new list to hold the additional data on the list rows
            lstGarrirexListRow = new List<GarrirexListRow>();

            using (OfficeServer.efOffice ef_Office = office.GetEntity(false))
            {
                string str_OfficeID = MibemexVariables.GetData<string>("OfficeID");

                //select the list for the office
                var qry_Lists = from l in ef_Office.BilledFrequency
                                where (l.OfficeID == str_OfficeID)
                                select new
                                {
                                    l.BilledFrequencyID,
                                    l.BilledFrequencyListName,
                                    l.BilledFrequencyData,
                                    Provider = (from p in ef_Office.ProvidersAttending
                                                where p.ProviderID == l.ProviderID
                                                && p.OfficeID == l.OfficeID
                                                select new
                                                {
                                                    p.ProviderID,
                                                    p.FirstName,
                                                    p.LastName,
                                                    FeeSchedule = (from f in ef_Office.FeeSchedules
                                                                   where f.FeeScheduleID == p.FeeScheduleID
                                                                   && f.OfficeID == l.OfficeID
                                                                   select new
                                                                   {
                                                                       ID = f.FeeScheduleID,
                                                                       Name = f.FeeScheduleName
                                                                   }).FirstOrDefault()
                                                }).FirstOrDefault(),
                                    l.SpecialtyID
                                };

                // Materializes the query first, so the gzip and XML work below runs in memory
                // rather than in the database query.
                foreach (var q in qry_Lists.ToList())
                {
                    //make a new row to hold the combination of the models        
                    GarrirexListRow _Row = new GarrirexListRow();
                    _Row.ID = q.BilledFrequencyID;
                    _Row.Name = q.BilledFrequencyListName;

                    //fill in the provider details
                    if (q.Provider != null)
                    {
                        _Row.ProviderID = q.Provider.ProviderID;
                         _Row.Provider = (q.Provider.LastName.Length > 0 ? q.Provider.LastName + ", " + q.Provider.FirstName + " #" + q.Provider.ProviderID : (q.Provider.FirstName + " #" + q.Provider.ProviderID).Trim());

                            //fill the fee schedule in as well
                        if (q.Provider.FeeSchedule != null)
                        {
                            _Row.FeeScheduleID = q.Provider.FeeSchedule.ID;
                            _Row.FeeSchedule = q.Provider.FeeSchedule.Name;
                        }
                    }
                    else //if there is a blank provider, use blank values
                    {
                        _Row.ProviderID = "";
                        _Row.Provider = "";

                        _Row.FeeScheduleID = "";
                        _Row.FeeSchedule = "";
                    }

                    //fill in the specialty
                    if (!string.IsNullOrEmpty(q.SpecialtyID))
                    {
                        string str_ConvertedSpecialty = q.SpecialtyID.Trim();
                        // After trimming, an ID longer than 10 characters or one not found in the
                        // provided db is shown as blank.
                        if (str_ConvertedSpecialty.Length <= 10)
                        {
                            ProvidedServer.Specialties _ProvidedSpecialty = lstProvSpecialties.Where(s => s.SpecialtyID == str_ConvertedSpecialty).FirstOrDefault();
                            if (_ProvidedSpecialty != null)
                            {
                                _Row.SpecialtyID = _ProvidedSpecialty.SpecialtyID.ToString();
                                _Row.Specialty = _ProvidedSpecialty.Specialty;
                            }
                            else
                            {
                                _Row.SpecialtyID = "";
                                _Row.Specialty = "";
                            }
                        }
                        else
                        {
                            _Row.SpecialtyID = "";
                            _Row.Specialty = "";
                        }
                    }
                    else
                    {
                        _Row.SpecialtyID = "";
                        _Row.Specialty = "";
                    }

                    //extract data needed for the datagrid
                    XElement xml_Data = XDocument.Parse(q.BilledFrequencyData.GZipToString()).Elements().FirstOrDefault();
                    DataRow dr_List = dt_List.NewRow();
                    dr_List["ID"] = _Row.ID;
                    dr_List["Name"] = _Row.Name;
                    dr_List["Provider"] = _Row.Provider;
                    dr_List["FeeSchedule"] = _Row.FeeSchedule;
                    dr_List["Specialty"] = _Row.Specialty;
                    dr_List["SpecialtyID"] = _Row.SpecialtyID;

                    if (xml_Data != null)
                    {
                        if (xml_Data.Attributes("Year").Any())
                        {
                            dr_List["DataYear"] = int.Parse(xml_Data.Attribute("Year").Value);
                        }
                        if (xml_Data.Attributes("Sampling").Any())
                        {
                            dr_List["DataSampling"] = int.Parse(xml_Data.Attribute("Sampling").Value);
                        }
                    }

                    dt_List.Rows.Add(dr_List);


                    //and keep the details of the row
                    lstGarrirexListRow.Add(_Row);
                }

                //plug the datatable into the grid
                grdFrequencyLists.DataSource = dt_List;



                //format columns
                grdFrequencyLists.Columns["ID"].Visible = false;
                grdFrequencyLists.Columns["FeeSchedule"].Visible = false;
                grdFrequencyLists.Columns["SpecialtyID"].Visible = false;
                grdFrequencyLists.ClearSelection();
            }
        }

        /// <summary>
        /// When the provider changes, change all the provider related information
        /// then reload the grid
        /// </summary>
        private void cbxProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            //if a provider has been selected
            if (cbxProvider.SelectedItem != null)
            {
                //convert the provider into an garrirex provider row so we can get tot the info we need
                GarrirexProviderRow _ProviderRow = (GarrirexProviderRow)cbxProvider.SelectedItem;

                //if provider is -None-, blank out everything
                if (_ProviderRow.ProviderID == null)
                {
                    txtFeeSchedule.Text = "";
                    txtProviderSpecialty.Text = "";
                    cbxSpecialty.SelectedItem = null;
                }
                else
                {
                    //find the provider's specialty
                    OfficeServer.Specialties _ProviderSpecialty = lstOfficeSpecialties.Where(i => i.SpecialtyID == _ProviderRow.SpecialtyID).FirstOrDefault();

                    //display its name in the specialty text box
                    txtProviderSpecialty.Text = _ProviderSpecialty != null ? _ProviderSpecialty.Specialty : "";
                    string str_SpecialtyNumber = _ProviderSpecialty != null ? _ProviderSpecialty.SpecialtyNumber : "";

                    //if the provider did have a specialty, try and find it in the list of specialties and then select
                    //the matching item
                    if (_ProviderSpecialty != null)
                    {
                        // The provider's SpecialtyNumber is compared with both fields of each
                        // item, so it matches the provided-db entry with that ID. If nothing
                        // matches, no item is selected.
                        cbxSpecialty.SelectedItem = cbxSpecialty.Items.Cast<OfficeServer.Specialties>().Where(i => i.SpecialtyID == str_SpecialtyNumber || i.SpecialtyNumber == str_SpecialtyNumber).FirstOrDefault();      
                    }
                    else //if the provider did not have a specialty, select the top blank item
                    {
                        cbxSpecialty.SelectedIndex = 0;
                    }

                    // Only a real provider rebuilds the grid. Choosing the blank row just clears
                    // the provider fields.
                    ResetGrid();
                }

                grdFrequencyLists.ClearSelection();
            }
        }


        /// <summary>
        /// When the year of service selection changes, reload the grid for that year
        /// </summary>
        private void cbxYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            grdFrequencyLists.ClearSelection();
            ResetGrid();
        }

        /// <summary>
        /// Get all the billed visit info then update the datatable bound to the grid
        /// with the correct frequencies
        /// </summary>
        private void bttnGetBilledVisits_Click(object sender, EventArgs e)
        {
            int index_scroll = grdGarrirex.FirstDisplayedScrollingRowIndex;//scroll position
            // Keeps CellValueChanged from recalculating percentages for every frequency written
            // below. SetPercentages runs once at the end instead.
            bool_IsGettingBilled = true;
            //query all visits
            if (cbxProvider.SelectedItem != null)
            {
                using (OfficeServer.efOffice ef_Office = office.GetEntity(false))
                {
                    string str_OfficeID = MibemexVariables.GetData<string>("OfficeID");
                   
                    List<string> lst_CptCodes;

                    //if provider is null, get visits performed by the office
                    if (((GarrirexProviderRow)cbxProvider.SelectedItem).ProviderID == null)
                    {
                        GarrirexReportList _GarrirexReportList = new GarrirexReportList();


                        //---------------GET ALL VISITS OF THE YEAR PERFORMED BY OFFICE-----

                        int year = (int)cbxYear.SelectedItem;
                        // Only visits dated in the selected year that are neither deleted nor
                        // archived are counted. Each visit yields its final provider code string,
                        // which may be null or empty and is skipped in the count below.
                        lst_CptCodes = ef_Office.VisitMaster
                                                .Where(vm => vm.VisitDate.Value.Year == year
                                                && vm.Deleted == false
                                                && vm.Archive == false
                                                && vm.OfficeID == str_OfficeID
                                                ) //toggle archive is a rare action and applies to old visits
                                                .Select(vm => vm.VisitFinal.ProviderCode)
                                                .ToList();

                        //---------------END GET ALL VISITS OF THE YEAR PERFORMED BY OFFICE-----

                    }
                    else
                    {
                        string str_ProviderID = ((GarrirexProviderRow)cbxProvider.SelectedItem).ProviderID;

                        //---------------GET ALL VISITS OF YEAR PERFORMED BY PROVIDER-----

                        int year = (int)cbxYear.SelectedItem;
                        lst_CptCodes = ef_Office.VisitMaster
                                                .Where(vm => vm.VisitDate.Value.Year == year
                                                && vm.Deleted == false
                                                && vm.Archive == false
                                                && vm.AttendingProviderID == str_ProviderID
                                                && vm.OfficeID == str_OfficeID
                                                ) //toggle archive is a rare action and applies to old visits
                                                .Select(vm => vm.VisitFinal.ProviderCode)
                                                .ToList();

                        //---------------END GET ALL VISITS OF YEAR PERFORMED BY PROVIDER-----
                    }

                    //update the grid's datatable with the new frequencies
                    DataTable dt_Grid = grdGarrirex.DataSource as DataTable;
                    if (dt_Grid == null)
                    {
                        bool_IsGettingBilled = false;
                        return;
                    }
                    dt_Grid.BeginLoadData();


                    foreach (DataRow dr in dt_Grid.Rows)
                    {
                        if (dr["Code"] != null)
                        {
                            string str_Code = dr["Code"].ToString();
                            // Matching is by substring, not by equality. A visit's provider code
                            // string counts toward every grid code it contains, and one visit
                            // string may hold several codes.
                            var codes = lst_CptCodes.Where(c => !String.IsNullOrEmpty(c) && c.Contains(str_Code));
                            int frequency = codes.Count();
                            if (frequency > 0)
                            {
                                var xcodes = codes.Where(t => t.Contains("x"));
                                if (xcodes.Any())
                                {
                                    // Codes carrying an "x" multiplier are taken out of the plain
                                    // count and added back with their multiplier. Example: grid
                                    // code 99213 with visit strings "99213" and "99213x3/…" counts
                                    // 2, minus 1, plus 3, giving 4.
                                    frequency -= xcodes.Count();
                                    foreach (string xcode in xcodes)
                                    {
                                        int xintpos = xcode.IndexOf(str_Code);
                                        if (xintpos > -1)
                                        {
                                            // The string is cut from where this grid code starts
                                            // and then up to the first "/", so only this code's
                                            // own segment is read. "99213x3/…" becomes "99213x3",
                                            // and splitting that on "x" leaves "3".
                                            string[] sxcode_1 = xcode.Substring(xintpos).Split('/');
                                            if (sxcode_1.Count() > 0)
                                            {
                                                string[] sxcode_2 = sxcode_1[0].Split('x');
                                                if (sxcode_2.Count() > 1)
                                                {
                                                    int sum = sxcode_2[1].ToInteger();
                                                    // A multiplier of zero, a negative one, or one that
                                                    // does not read as a number counts as a single
                                                    // visit.
                                                    if (sum > 0)
                                                    {
                                                        frequency += sum;
                                                    }
                                                    else
                                                    {
                                                        frequency++;
                                                    }
                                                }
                                                else
                                                {
                                                    // When this code's segment has no "x" (the "x"
                                                    // belonged to another code in the same string), the
                                                    // visit subtracted above is counted back as one.
                                                    frequency++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }                            
                            // Scales the year's count to the chosen number of sampling months and
                            // truncates. Example: 25 visits with 6 months gives 25 * 6 / 12 =
                            // 12.5, stored as 12. With 12 months the count is unchanged.
                            double newfrequency = (frequency * Double.Parse(cbxSampling.SelectedItem.ToString()) / 12);
                            dr["Frequency"] = (int)newfrequency;
                        }

                    }
                    
                    dt_Grid.EndLoadData();
                }
            }
            // Runs even when no provider item was selected, so percentages always match the
            // frequencies shown.
            SetPercentages();
            UpdateBilledFrequencyName(" ");

            bool_IsGettingBilled = false;
            RestoreScroll(index_scroll);
        }

        private void RestoreScroll(int index)
        {
            // -1 means no row was displayed, so nothing is restored. An index past the end clamps
            // to the last row.
            if (index > -1)
            {
                int int_Rows = grdGarrirex.Rows.Count;
                if (int_Rows > index)
                {
                    grdGarrirex.FirstDisplayedScrollingRowIndex = index;
                }
                else if ((int_Rows - 1) >= 0)
                {
                    grdGarrirex.FirstDisplayedScrollingRowIndex = int_Rows - 1;
                }
            }
        }

        /// <summary>
        /// Each row's share is its frequency over the total of rows with the same ServiceTypeID,
        /// SubServiceTypeID and StatusCode. Example: frequencies 30 and 10 in one group give 0.75
        /// and 0.25. Every row rescans all rows for its group sum, so bulk fills call this once at
        /// the end.
        /// </summary>
        private void SetPercentages()
        {
            foreach (DataGridViewRow r in grdGarrirex.Rows)
            {
                string str_ServiceTypeID = r.Cells["ServiceTypeID"].Value.ToString(); //must use .tostring so addon group can be null instead of 0
                byte StatusCode = (byte)(r.Cells["StatusCode"].Value ?? 0);
                string str_SubServiceTypeID = r.Cells["SubServiceTypeID"].Value.ToString(); //must use .ToString so addon group can be null instead of 0
                // Every row's Frequency must hold an int for this cast. ResetGrid seeds each row
                // with 0.
                double d_Frequency = (int)r.Cells["Frequency"].Value;
                if (str_ServiceTypeID == CombinedCodeRow.STR_ADDON_SERVICE_ID)
                {
                    //addon codes don't get percentages
                    r.Cells["Percentage"].Value = "0";
                }
                else
                {
                    //get the sum of the frequencies
                    double int_Sum = (from DataGridViewRow em in grdGarrirex.Rows.Cast<DataGridViewRow>()
                                      where (em.Cells["ServiceTypeID"].Value.ToString() == str_ServiceTypeID) &&
                                      (em.Cells["SubServiceTypeID"].Value.ToString() == str_SubServiceTypeID) &&
                                      ((byte)(em.Cells["StatusCode"].Value ?? 0) == StatusCode)
                                      select (int)em.Cells["Frequency"].Value
                                      ).Sum();

                    // A group whose total is 0 gets "0" instead of a division by zero.
                    if (int_Sum > 0)
                    {
                        r.Cells["Percentage"].Value = (d_Frequency / int_Sum).ToString();
                    }
                    else
                    {
                        r.Cells["Percentage"].Value = "0";
                    } 
                }
                
            }
        }


        /// <summary>
        /// when the search string changes, select the first matching row
        /// </summary>
        private void txtCodeSearch_TextChanged(object sender, EventArgs e)
        {
            //if there were provider rows
            if (grdGarrirex.Rows.Count > 0)
            {
                //find the first row that's code contains the text typed in
                DataGridViewRow dr_Row = (from DataGridViewRow o in grdGarrirex.Rows.Cast<DataGridViewRow>()
                                          where o.Cells["Code"].Value.ToString().Contains(txtCodeSearch.Text)
                                          select o).FirstOrDefault();
                if (dr_Row != null)
                {
                    //deselect all previously selected rows
                    foreach (DataGridViewRow r in grdGarrirex.SelectedRows)
                    {
                        r.Selected = false;
                    }

                    //scroll to the row and select it
                    dr_Row.Selected = true;
                    grdGarrirex.FirstDisplayedScrollingRowIndex = dr_Row.Index;
                }
            }
        }

        private void selectPertainingCode(TreeNode selectedNode)
        {
        }


        /// <summary>
        /// When the selection of the tree changes, scroll the grid to show the rows for that service type
        /// </summary>
        private void treeServiceTypes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //get the selected node
            TreeNode n_Selected_Node = treeServiceTypes.SelectedNode;

            //while the node has children, go down to its first child
            while ((n_Selected_Node.Parent == null && n_Selected_Node.Nodes.Count > 0)
                || (n_Selected_Node.Nodes.Count > 0))
            {
               n_Selected_Node = n_Selected_Node.Nodes[0];
            }

            //get the tag to get the ids for the row of the node
            serviceSubservicePoint node_Selected_Tag = (serviceSubservicePoint)n_Selected_Node.Tag;
            
            if (n_Selected_Node != null)
            {
                //find a row whose service type id is a child of that service type id
                DataGridViewRow dr_Row = (from DataGridViewRow s in grdGarrirex.Rows.Cast<DataGridViewRow>()
                                          where (s.Cells["ServiceTypeID"].Value != null) && (node_Selected_Tag.serviceType.isChildOf(s.Cells["ServiceTypeID"].Value.ToString().ToInteger()))
                                          select s).FirstOrDefault();

                //deselect all previously selected rows
                foreach (DataGridViewRow r in grdGarrirex.SelectedRows)
                {
                    r.Selected = false;
                }

                //scroll to the row that was found
                if (dr_Row != null)
                {
                    dr_Row.Selected = true;
                    grdGarrirex.FirstDisplayedScrollingRowIndex = dr_Row.Index;
                }
            }
        }


        /// <summary>
        /// Save the frequency list under a name asked from the user
        /// </summary>
        private void bttnSave_Click(object sender, EventArgs e)
        {
            using (OfficeServer.efOffice ef_Office = office.GetEntity(false))
            {
                string str_DefaultListName = "";
                if (bool_IsEditing)
                {
                    OfficeServer.BilledFrequency qry_EditingList = ef_Office.BilledFrequency.Where(b => b.BilledFrequencyID == str_EditingListID).FirstOrDefault();
                    if (qry_EditingList != null)
                    {
                        str_DefaultListName = qry_EditingList.BilledFrequencyListName;
                    }
                }

                //ask for a name until the list is saved or the user cancels
                while (true)
                {
                    using (frmBilledFrequencyListName frm_BilledFrequencyListName = new frmBilledFrequencyListName(str_DefaultListName))
                    {
                        // Any result other than OK returns before SaveChanges, so nothing is
                        // written.
                        if (frm_BilledFrequencyListName.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }

                        string str_BilledFrequencyListName = frm_BilledFrequencyListName.BilledFrequencyListName;
                        string OfficeID = MibemexVariables.GetData<string>("OfficeID");
                        // Names are matched within the office. A matching list is overwritten in
                        // place, keeping its ID, only after the user answers Yes. Otherwise the
                        // name dialog opens again.
                        OfficeServer.BilledFrequency qry_BilledFrequency = ef_Office.BilledFrequency.Where(l => l.BilledFrequencyListName == str_BilledFrequencyListName && l.OfficeID == OfficeID).FirstOrDefault();

                        if (qry_BilledFrequency != null)
                        {
                            frmError frmLocked = new frmError(new DialogInfo {
                                DlgProduct = DialogProduct.Garrirex,
                                DlgButtons = DialogButtons.YesNo,
                                DlgType = DialogType.Question,
                                DlgTitle = "Billed Frequency Lists Exists",
                                DlgReason = "Would you like to update the Billed Frequency List named [" + str_BilledFrequencyListName + "] ?",
                                DlgMessage = "" });

                            //if the user does not want to overwrite, ask for another name
                            if (frmLocked.ShowDialog(this) != DialogResult.Yes)
                            {
                                continue;
                            }

                            // The blank first item (index 0) is stored as null.
                            qry_BilledFrequency.ProviderID = cbxProvider.SelectedIndex > 0 ? cbxProvider.SelectedValue.ToString() : null;
                            qry_BilledFrequency.SpecialtyID = cbxSpecialty.SelectedIndex > 0 ? cbxSpecialty.SelectedValue.ToString() : null;

                            // Stored shape: a "table" element with Year and Sampling attributes
                            // and one "row" per grid row with Code and Frequency, gzip-compressed.
                            // ResetFrequencyLists and LoadList read this same shape.
                            XDocument xdoc_Data = new XDocument();
                            XElement xele_Table = new XElement("table");
                            xele_Table.Add(new XAttribute("Year", cbxYear.SelectedItem));
                            xele_Table.Add(new XAttribute("Sampling", cbxSampling.SelectedItem));
                            foreach (DataGridViewRow r in grdGarrirex.Rows)
                            {
                                XElement xele_Row = new XElement("row");
                                xele_Row.Add(new XAttribute("Code", r.Cells["Code"].Value));
                                xele_Row.Add(new XAttribute("Frequency", r.Cells["Frequency"].Value));
                                xele_Table.Add(xele_Row);
                            }
                            xdoc_Data.Add(xele_Table);
                            qry_BilledFrequency.BilledFrequencyData = xdoc_Data.ToString().StringToGZip();
                            break;
                        }
                        else
                        {
                            OfficeServer.BilledFrequency _List = new OfficeServer.BilledFrequency();
                            // A new list gets a GUID in "N" format, 32 hex digits without dashes,
                            // as its ID.
                            _List.BilledFrequencyID = Guid.NewGuid().ToString("N");
                            _List.OfficeID = MibemexVariables.GetData<string>("OfficeID");
                            _List.BilledFrequencyListName = frm_BilledFrequencyListName.BilledFrequencyListName;
                            _List.ProviderID = cbxProvider.SelectedIndex > 0 ? cbxProvider.SelectedValue.ToString() : null;
                            _List.SpecialtyID = cbxSpecialty.SelectedIndex > 0 ? cbxSpecialty.SelectedValue.ToString() : null;

                            XDocument xdoc_Data = new XDocument();
                            XElement xele_Table = new XElement("table");
                            xele_Table.Add(new XAttribute("Year", cbxYear.SelectedItem));
                            xele_Table.Add(new XAttribute("Sampling", cbxSampling.SelectedItem));
                            foreach (DataGridViewRow r in grdGarrirex.Rows)
                            {
                                XElement xele_Row = new XElement("row");
                                xele_Row.Add(new XAttribute("Code", r.Cells["Code"].Value));
                                xele_Row.Add(new XAttribute("Frequency", r.Cells["Frequency"].Value));
                                xele_Table.Add(xele_Row);
                            }
                            xdoc_Data.Add(xele_Table);
                            _List.BilledFrequencyData = xdoc_Data.ToString().StringToGZip();
                            ef_Office.BilledFrequency.Add(_List);
                            break;
                        }
                    }
                }

                //save changes
                ef_Office.SaveChanges();
            }
            // Reloads so the lists grid shows the new or overwritten entry.
            ResetFrequencyLists();
        }


        /// <summary>
        /// double click on a frequency list to load it
        /// </summary>
        private void grdFrequencyLists_DoubleClick(object sender, EventArgs e)
        {
            LoadList();
        }

        /// <summary>
        /// when clearing the data, set the criteria to default values and reload the grid
        /// </summary>
        private void bttnClearData_Click(object sender, EventArgs e)
        {
            // Each assignment may fire a handler that rebuilds the grid. ResetGrid still runs once
            // explicitly so the grid is fresh even when no selection changed.
            cbxProvider.SelectedIndex = 0;
            cbxSpecialty.SelectedIndex = 0;
            cbxSampling.SelectedItem = 12;
            cbxYear.SelectedItem = DateTime.Today.Year;

            grdFrequencyLists.ClearSelection();

            ResetGrid();

            // Leaving edit mode makes the next save start with a blank default name.
            bool_IsEditing = false;
            str_EditingListID = "";
        }


        /// <summary>
        /// Load a frequency list from the office database
        /// </summary>
        private void LoadList()
        {
            //we edit the saved list when saving a list, so I need to deliniate the difference only if editing for saving
            bool_IsEditing = true;
            // Suppresses per-cell percentage updates while frequencies are written. SetPercentages
            // runs once afterwards, and the flag is cleared at the end.
            bool_IsGettingBilled = true;

            //only one should be able to be selected due to the grdview's set up
            if (grdFrequencyLists.SelectedRows.Count > 0)
            {
                //set up a connection to the office database
                using (OfficeServer.efOffice ef_Office = office.GetEntity(false))
                {
                    string str_OfficeID = MibemexVariables.GetData<string>("OfficeID");
                    string str_ListID = grdFrequencyLists.SelectedRows[0].Cells["ID"].Value.ToString();
                    string str_Name = grdFrequencyLists.SelectedRows[0].Cells["Name"].Value.ToString();
                    // Kept so that bttnSave_Click can offer this list's name as the default.
                    str_EditingListID = str_ListID;

                    //query the list itself
                    OfficeServer.BilledFrequency qryList = ef_Office.BilledFrequency.Where(l => l.OfficeID == str_OfficeID && l.BilledFrequencyID == str_ListID).FirstOrDefault();

                    if (qryList != null)
                    {
                        ResetGrid(); //blank out the grid

                        //blank out the frequencies, as the remaining provider or specialty criteria may not match up to what was saved inthe frequency list
                        //and we need something for the grid to show
                        foreach (DataGridViewRow dr in grdGarrirex.Rows)
                        {
                            dr.Cells["Frequency"].Value = 0;
                        }

                        //set provider
                        if (qryList.ProviderID == "")
                        {
                            cbxProvider.SelectedIndex = 0;
                        }
                        else
                        {
                            // Selecting a provider fires cbxProvider_SelectedIndexChanged, which
                            // rebuilds the grid for a non-blank provider. If no item matches,
                            // nothing is selected.
                            cbxProvider.SelectedItem = cbxProvider.Items.Cast<GarrirexProviderRow>().Where(i => i.ProviderID == qryList.ProviderID).FirstOrDefault();
                        }

                        //set specialty
                        if (qryList.SpecialtyID == "") //if blank
                        {
                            cbxSpecialty.SelectedIndex = 0;
                        }
                        else //otherwise, do a comparison becuase the specialties may not match or one of them may not exist
                        {
                            // A saved specialty ID can match either field. The provided-db entries
                            // carry the same value in both.
                            cbxSpecialty.SelectedItem = cbxSpecialty.Items.Cast<OfficeServer.Specialties>().Where(i => i.SpecialtyID == qryList.SpecialtyID || i.SpecialtyNumber == qryList.SpecialtyID).FirstOrDefault();
                        }

                        //read the xml data into a list using linq to xml

                        XElement xml_Data = XDocument.Parse(qryList.BilledFrequencyData.GZipToString()).Elements().FirstOrDefault();

                        //set the grid data from the query
                        if (xml_Data != null)
                        {
                            if (xml_Data.Attributes("Year").Any())
                            {
                                // Changing the year fires cbxYear_SelectedIndexChanged, which
                                // rebuilds the grid. int.Parse throws if the stored attribute is
                                // not a whole number.
                                cbxYear.SelectedItem = int.Parse(xml_Data.Attribute("Year").Value);
                            }
                            else
                            {
                                cbxYear.SelectedItem = DateTime.Today.Year;
                            }
                            if (xml_Data.Attributes("Sampling").Any())
                            {
                                cbxSampling.SelectedItem = int.Parse(xml_Data.Attribute("Sampling").Value);
                            }
                            else
                            {
                                cbxSampling.SelectedItem = 12;
                            }
                            // Frequencies are applied last, after provider and year are set,
                            // because those selections fire handlers that rebuild the grid through
                            // ResetGrid and put every frequency back to 0. Rows are matched by
                            // exact code, and saved codes that are not in the grid are ignored.
                            foreach (XElement xelm_Row in xml_Data.Elements())
                            {
                                DataGridViewRow dr = grdGarrirex.Rows.Cast<DataGridViewRow>().Where(g => g.Cells["Code"].Value != null
                                    && g.Cells["Code"].Value.ToString() == xelm_Row.Attribute("Code").Value).FirstOrDefault();
                                if (dr != null)
                                {
                                    // Only the Frequency cell is written. Percentages follow from
                                    // SetPercentages after the loop.
                                    dr.Cells["Frequency"].Value = xelm_Row.Attribute("Frequency").Value;
                                }
                            }
                        }



                        //update the label to the name of the list we loaded

                        UpdateBilledFrequencyName(str_Name);
                    }
                }
                // Runs once after all frequencies are in, because bool_IsGettingBilled held back
                // the per-cell updates.
                SetPercentages(); //percentages are based off the number shown
            }
            bool_IsGettingBilled = false;
        }

        /// <summary>
        /// Update the lable that shows which list was loaded
        /// </summary>
        private void UpdateBilledFrequencyName(string BilledFrequencyName)
        {
            lblBilledFrequencyName.Text = BilledFrequencyName;
        }

        /// <summary>
        /// load the selected frequency list
        /// </summary>
        private void bttnLoad_Click(object sender, EventArgs e)
        {
            LoadList();
        }

        private void importUtilizationBilledFrequenciesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //import frequencies as utilization
            ImportData(false);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
            base.Dispose();
        }


        private void chooseCreateChangeOfficesDepartmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
           
        }

        private void bttnDeleteList_Click(object sender, EventArgs e)
        {
            if (grdFrequencyLists.SelectedRows.Count > 0)
            {
                frmError otherlock = new frmError(new DialogInfo
                {
                    DlgType = DialogType.Question,
                    DlgTitle = "Delete Billed Frequency List",
                    DlgReason = "Are you sure you would like to delete [" + grdFrequencyLists.SelectedRows[0].Cells["Name"].Value.ToString() + "] ?",
                    DlgMessage = "You cannot restore Deleted data.",
                    DlgButtons = DialogButtons.YesNo,
                    DlgProduct = DialogProduct.Garrirex
                });
                if (otherlock.ShowDialog(this) == DialogResult.Yes)
                {
                    using (OfficeServer.efOffice ef_Office = office.GetEntity(false))
                    {
                        string str_ListID = grdFrequencyLists.SelectedRows[0].Cells["ID"].Value.ToString();
                        // Deletes by ID after the user confirms, then reloads the lists grid.
                        OfficeServer.BilledFrequency _List = ef_Office.BilledFrequency.Where(l => l.BilledFrequencyID == str_ListID).FirstOrDefault();
                        if (_List != null)
                        {
                            ef_Office.BilledFrequency.Remove(_List);
                            ef_Office.SaveChanges();
                            ResetFrequencyLists();
                        }
                    }
                }
            }
        }

        private void byUtilizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportData(false);
        }

        private void ImportData(bool _IsPercentage)
        {
            using (frmImport _frmImport = new frmImport())
            {
                _frmImport.origin = "BilledFrequency";
                if (_frmImport.ShowDialog(this) == DialogResult.OK)
                {
                    DataTable dt_Datanbi = _frmImport.resultDT;

                    int imported_total = 0;
                    // If the total dialog is not confirmed, imported_total stays 0 and every
                    // percentage row imports as 0.
                    if (_IsPercentage)
                    {
                        frmBilledFrequencyListName _frmBilledFrequencyListName = new frmBilledFrequencyListName(true);
                        if (_frmBilledFrequencyListName.ShowDialog(this) == DialogResult.OK)
                        {
                            imported_total = _frmBilledFrequencyListName.UtilizationTotal;
                        }
                    }
                    bool problem_max = false;
                    bool problem_min = false;
                    cls_LoadingImage.ShowWorkingImage(false);
                    ControlFreezer.Suspend(grdGarrirex);
                    int index_scroll = grdGarrirex.FirstDisplayedScrollingRowIndex;
                    DataTable dt_Grid = null;
                    try
                    {
                        Dictionary<string, int> dic_CodesFrequencies = new Dictionary<string, int>();
                        if (_IsPercentage)
                        {
                            foreach (DataRow r in dt_Datanbi.Rows)
                            {
                                bool percentsign = false;
                                string str_Frequency = r["Frequency"].ToString();
                                if (str_Frequency.Contains("%"))
                                {
                                    str_Frequency = str_Frequency.Replace("%", "").Replace(",", "");
                                    percentsign = true;
                                }
                                double double_Frequency = 0;
                                if (double.TryParse(str_Frequency, out double_Frequency))
                                {
                                    int imported_percentage;
                                    if (percentsign)
                                    {
                                        imported_percentage = (int)((double)(double_Frequency / 100d) * imported_total);
                                    }
                                    else
                                    {
                                        // Without a percent sign, the value is a percentage of the
                                        // entered total. Example: 12.5 with a total of 400 gives
                                        // 50.
                                        imported_percentage = (int)((double)(double_Frequency / 100d) * imported_total);
                                    }
                                    // Out-of-range values are clamped and flagged for the warning
                                    // after the import. Example: -5 becomes 0, and 2,000,000,000
                                    // becomes MAX_FREQUENCY.
                                    if (imported_percentage < 0)
                                    {
                                        imported_percentage = 0;
                                        problem_min = true;
                                    }
                                    else if (imported_percentage > MAX_FREQUENCY)
                                    {
                                        imported_percentage = MAX_FREQUENCY;
                                        problem_max = true;
                                    }
                                    // A code repeated in the file keeps its last value.
                                    dic_CodesFrequencies[r["Code"].ToString()] = imported_percentage;
                                }
                            }
                        }
                        else
                        {
                            foreach (DataRow r in dt_Datanbi.Rows)
                            {
                                int int_Frequency;
                                // Thousands separators are stripped, so "1,500" reads as 1500.
                                // Rows that still do not parse are skipped.
                                if (int.TryParse(r["Frequency"].ToString().Replace(",", ""), out int_Frequency))
                                {
                                    if (int_Frequency < 0)
                                    {
                                        int_Frequency = 0;
                                        problem_min = true;
                                    }
                                    else if (int_Frequency > MAX_FREQUENCY)
                                    {
                                        int_Frequency = MAX_FREQUENCY;
                                        problem_max = true;
                                    }
                                    dic_CodesFrequencies[r["Code"].ToString()] = int_Frequency;
                                }
                            }
                        }

                        dt_Grid = grdGarrirex.DataSource as DataTable;
                        if (dt_Grid != null)
                        {
                            dt_Grid.BeginLoadData();
                            foreach (DataRow dr in dt_Grid.Rows)
                            {
                                string str_GridCode = dr["Code"].ToString();
                                if (dic_CodesFrequencies.ContainsKey(str_GridCode))
                                {
                                    dr["Frequency"] = dic_CodesFrequencies[str_GridCode];
                                }
                                else
                                {
                                    // Grid codes missing from the import are set to 0, so an
                                    // import replaces every frequency rather than merging with
                                    // them.
                                    dr["Frequency"] = 0;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when the import throws, so the grid is resumed, the scroll
                        // restored and the loading image closed.
                        if (dt_Grid != null)
                        {
                            dt_Grid.EndLoadData();
                        }
                        ControlFreezer.Resume(grdGarrirex);
                        RestoreScroll(index_scroll);
                        cls_LoadingImage.CloseWorkingImage();
                    }
                    SetPercentages();
                    if (problem_min || problem_max)
                    {
                        DialogInfo _DialogInfo = new DialogInfo();
                        _DialogInfo.DlgType = DialogType.Information;
                        _DialogInfo.DlgButtons = DialogButtons.OK;
                        _DialogInfo.DlgTitle = "Import Error";
                        // Chooses the message for values only under 0, only over the limit, or
                        // both.
                        if (!problem_max)
                        {
                            _DialogInfo.DlgReason = "Some imported frequencies were under 0.";
                            _DialogInfo.DlgMessage = "Numbers under 0 have been set to 0.";
                        }
                        else if (!problem_min)
                        {
                            _DialogInfo.DlgReason = "Some imported frequencies were over the limit of 1 billion.";
                            _DialogInfo.DlgMessage = "Numbers over 1 billion have been set to 1 billion";
                        }
                        else
                        {
                            _DialogInfo.DlgReason = "Some imported frequencies were under 0 or over the limit of 1 billion.";
                            _DialogInfo.DlgMessage = "Numbers under 0 have been set to 0, and numbers over 1 billion have been set to 1 billion";                            
                        }
                        frmError _frmError = new frmError(_DialogInfo);
                        _frmError.ShowDialog(this);
                    }
                }
            }
        }

        private void byPercentageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportData(true);
        }


        private void exportUtilizationBilledFrequenciesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog_Export = new SaveFileDialog();

            // Set the file dialog box properties
            saveFileDialog_Export.Title = "Export Billed Frequency List";
            saveFileDialog_Export.Filter = "Spreadsheet (*.csv)|*.csv";
            saveFileDialog_Export.FileName = "Billed Frequency List";
            saveFileDialog_Export.RestoreDirectory = true;

            // Create the export spreadsheet file and save it to the folder selected
            if (saveFileDialog_Export.ShowDialog(this) == DialogResult.OK)
            {
                cls_LoadingImage = new clsLoadingImage((Form)null);
                cls_LoadingImage.ShowWorkingImage(false);
                if (saveFileDialog_Export.FileName != "")
                {
                    // OpenFile creates the chosen file or overwrites it.
                    Stream stream = saveFileDialog_Export.OpenFile();
                    StreamWriter sw = new StreamWriter(stream);

                    //first row is column names
                    string[] header = grdGarrirex.Columns.Cast<DataGridViewColumn>()
                              .Where(o => o.Visible && o.HeaderText != "Fee").Select(o => o.HeaderText).ToArray();
                    sw.WriteLine(string.Join(",", header));
                    foreach (DataGridViewRow dgvr_Row in grdGarrirex.Rows)
                    {
                        string[] o = dgvr_Row.Cells.Cast<DataGridViewCell>()
                              .Where(c => c.Visible && !c.OwningRow.IsNewRow && c.OwningColumn.HeaderText != "Fee")
                              .Select(c => c.Value.ToString())
                              .ToArray();
                        // Quotes are doubled, and a field containing a comma or quote is wrapped in quotes.
                        // Example: A,B is written as "A,B".
                        for (int int_Index = 0; int_Index < o.Length; int_Index++)
                        {
                            o[int_Index] = o[int_Index].Replace("\"", "\"\"");
                            if (o[int_Index].Contains(",") || o[int_Index].Contains("\""))
                            {
                                o[int_Index] = "\"" + o[int_Index] + "\"";
                            }
                        }
                        sw.WriteLine(string.Join(",", o));
                    }
                   
                    sw.Close();
                    stream.Close();
                }
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        private void bttnReports_Click(object sender, EventArgs e)
        {
            using (frmGarrirexReportOptions _frmGarrirexReportOptions = new frmGarrirexReportOptions(lstNationalBilledData, lstSpecialties, lstCPTCodes, lstAddonCodes, lstServiceTypes, lstSubServiceTypes, this))
            {
                // While the reports dialog is open, an unlock raised by it unlocks this form too.
                // Removing the handler afterwards works because a new delegate for the same method
                // and target compares equal.
                _frmGarrirexReportOptions.onUnlock += new EventHandler(Unlock);
                DialogResult result = _frmGarrirexReportOptions.ShowDialog(this);
                _frmGarrirexReportOptions.onUnlock -= new EventHandler(Unlock);
                // Abort from the reports dialog closes this form with Abort as its result.
                if (result == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                    this.Close();
                }
            }
        }

        private void bttnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Help Menu
        private void mibemexHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("GarriRex.htm");
        } 

        private void mibemexUsersManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = "Help\\Mibemex_Manual.pdf",
                Verb = "Open"
            });
        }

        private void mibemexTutorialsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://vendor.example/tutorials11");
        }

        #endregion

        private void grdGarrirex_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (grdGarrirex.Columns[e.ColumnIndex].HeaderText.Equals("Frequency"))
            {
                // Commas are removed before parsing, so "1,000" is accepted as 1000. Empty input
                // is rejected, and ESC cancels the edit.
                string str_Frequency = e.FormattedValue.ToString().Replace(",", "");
                if (string.IsNullOrEmpty(str_Frequency))
                {
                    grdGarrirex.Rows[e.RowIndex].ErrorText = "Please enter a valid frequency amount";
                    e.Cancel = true;
                }
                else
                {
                    int int_Frequency;
                    if (!int.TryParse(str_Frequency, out int_Frequency) || int_Frequency < 0 || int_Frequency > MAX_FREQUENCY)
                    {
                        string errorMessage = "Please enter a whole number between 0 and 1 billion for a frequency";
                        grdGarrirex.Rows[e.RowIndex].ErrorText = errorMessage + ".";
                        e.Cancel = true;

                        MessageBox.Show(this, errorMessage + ", or press ESC to cancel.", "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void grdGarrirex_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            grdGarrirex.Rows[e.RowIndex].ErrorText = String.Empty;
            
        }

        private void grdGarrirex_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Column indexes follow the AddColumn order in ResetGrid: 6 is Frequency and 7 is
            // Percentage. Excluding 7 keeps the percentage writes below from re-entering this
            // recalculation.
            if (e.RowIndex > -1 && e.ColumnIndex < 7) // within bounds of grid column 6 = Frequency
            {
                DataGridViewRow dr_Row = grdGarrirex.Rows[e.RowIndex];
                double int_Frequency = dr_Row.Cells["Frequency"].Value.ToString().ToDouble();
                double double_Fee = dr_Row.Cells["Fee"].Value.ToString().Replace("$", "").ToDouble();
                // TotalFee is frequency times fee, with "$" stripped from the fee text. Example: 4
                // times "$25.00" gives $100.00.
                // Written only when it changes: the write raises this event again for column 5
                // (Mono's grid raises it even for an unchanged value).
                string str_TotalFee = (int_Frequency * double_Fee).ToString("C");
                if (!str_TotalFee.Equals(dr_Row.Cells["TotalFee"].Value))
                {
                    dr_Row.Cells["TotalFee"].Value = str_TotalFee;
                }


                // A direct edit of a Frequency cell refreshes the shares in that row's group.
                // During bulk fills bool_IsGettingBilled skips this step.
                if (e.ColumnIndex == 6 && !bool_IsGettingBilled)
                {
                    string str_ServiceTypeID = dr_Row.Cells["ServiceTypeID"].Value.ToString();
                    string str_SubServiceTypeID = dr_Row.Cells["SubServiceTypeID"].Value.ToString();
                    byte StatusCode = (byte)(dr_Row.Cells["StatusCode"].Value ?? 0);
                    var qry_Em = from DataGridViewRow em in grdGarrirex.Rows.Cast<DataGridViewRow>()
                                 where (em.Cells["ServiceTypeID"].Value.ToString() == str_ServiceTypeID)
                                 && (em.Cells["SubServiceTypeID"].Value.ToString() == str_SubServiceTypeID)
                                 && ((byte)(em.Cells["StatusCode"].Value ?? 0) == StatusCode)
                                 select em;

                    double int_Sum = (from DataGridViewRow em in qry_Em.Cast<DataGridViewRow>()
                                      select (int)em.Cells["Frequency"].Value).Sum();

                    foreach (DataGridViewRow em in qry_Em)
                    {
                        double int_EmFrequency = (int)em.Cells["Frequency"].Value;
                        if (int_Sum > 0)
                        {
                            em.Cells["Percentage"].Value = (int_EmFrequency / int_Sum).ToString();
                        }
                        else
                        {
                            em.Cells["Percentage"].Value = "0";
                        } 
                    }
                }

                if (!bool_IsGettingBilled)
                {
                    SetPercentages();
                }
            }
            
        }

        private void bttnHelpPatientScreen_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("GarriRex.htm");
        }

        #region Lock/Unlock

        public event System.EventHandler onUnlock;
        private void Redacted_Click(object sender, EventArgs e)
        {
            
            using (frmUnlock frm_Unlock = new frmUnlock(this.SelectedUser))
            {
                DialogResult dr_Result = frm_Unlock.ShowDialog(this);

                // OK unlocks the form. Abort is passed on as this form's DialogResult. Any other
                // result leaves the form locked.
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

        bool _locked;
        public bool Locked
        {
            get
            {
                return _locked;
            }
            set
            {
                _locked = value;
                // Locking raises the Redacted panel over the form. Unlocking sends it back and
                // notifies onUnlock subscribers.
                if (value == true)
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

        //the lock function to subscibe to
        public void Lock(Object sender, EventArgs e)
        {
            this.Locked = true;
            // Passes the lock on to this form's own onLock subscribers after locking.
            if (onLock != null)
            {
                onLock(this, e);
            }
        }

        //the onlock event
        public event System.EventHandler onLock;

        public void Unlock(Object sender, EventArgs e)
        {
            // The Locked setter raises onUnlock.
            this.Locked = false;
        }


        #endregion
        
        #region iUser
        public Mibemex.DataAccess.Office.User.iLoginUser SelectedUser { get; set; }

        private void frmGarriRex_FormClosed(object sender, FormClosedEventArgs e)
        {
            Mibemex.UIControls.FormSizer.SaveSize(this);
            if (LockSource != null)
            {
                // Unsubscribing keeps the lock source from calling Lock on a closed form.
                LockSource.onLock -= Lock;
            }
        }


        #endregion

        public Mibemex.DataAccess.Office.Office.clsOfficesData SelectedOffice { get; set; }
        /// <summary>
        /// Upper bound shared by import clamping and cell validation. 1000000000 has 10 digits,
        /// which matches the Frequency column's MaxInputLength.
        /// </summary>
        const int MAX_FREQUENCY = 1000000000;
        const string STR_MAX_FREQUENCY = "1 billion";
    }
}
