/*
 * Stores and loads saved report option sets through an Entity Framework office context and maps
 * them to a plain data object. clsReportOptions opens a fresh context from clsOffice for each call
 * and disposes it before returning, so every object it hands back is a detached copy. Writes go
 * through clsReportOptionsData.CopyProperties, which fills an entity implementing iReportOptions
 * before SaveChanges runs. clsReportOptionsData carries the fields and raises change notifications
 * from its setters. It keeps the Attending and Requesting provider lists as XML text, with parsed
 * ID lists cached beside them. reportOptionData is a separate value holder that splits
 * comma-separated strings into arrays.
 */
using OfficeServer;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.User;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using System.ComponentModel;
using System.Xml.Linq;
using Mibemex.DataAccess.Provided.Reports;
using Mibemex.DataAccess.Provided;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.ReportOptions
{
    /// <summary>
    /// Value holder built by splitting three comma-separated strings. A struct made with its
    /// default constructor has all three arrays and the name null.
    /// </summary>
    public struct reportOptionData
    {
        public string[] columns, defaults, special;
        public string name;
        /// <summary>
        /// Each raw string must be non-null, since Split is called on it directly. Split keeps
        /// empty pieces, so "a,,b" gives three entries with an empty middle one, and "" gives one
        /// empty entry rather than an empty array.
        /// </summary>
        public reportOptionData(string thename, string rawColumns, string rawDefaults, string rawSpecial)
        {
            name = thename;
            columns = rawColumns.Split(',');
            defaults = rawDefaults.Split(',');
            special = rawSpecial.Split(',');
        }
    }

    /// <summary>
    /// Data-access wrapper for the ReportOptions set. It holds no context of its own: each method
    /// gets one from the clsOffice passed to the constructor, and the using block disposes it, so
    /// nothing stays tracked between calls.
    /// </summary>
    class clsReportOptions
    {
        private clsOffice cls_Office;

        public clsReportOptions(clsOffice _Office)
        {
            this.cls_Office = _Office;
        }

        /// <summary>
        /// Inserts a new row. Because Target is passed in non-null, CopyProperties skips its lookup
        /// by ID and only copies fields into it, so this method never updates an existing row.
        /// </summary>
        public void AddReportOption(clsReportOptionsData ROData)
        {
            using (efOffice io = cls_Office.GetEntity(false))
            {
                OfficeServer.ReportOptions Target = new OfficeServer.ReportOptions();
                clsReportOptionsData.CopyProperties(ROData, Target, io);

                io.ReportOptions.Add(Target);
                io.SaveChanges();
            }
        }

        /// <summary>
        /// Loads the tracked entity with the same ID and overwrites its fields, so SaveChanges
        /// writes them as an update. First throws InvalidOperationException when no row has that
        /// ID, so new data has to go through AddReportOption instead.
        /// </summary>
        public void UpdateReportOption(clsReportOptionsData ROData)
        {
            using (efOffice io = cls_Office.GetEntity(false))
            {
                OfficeServer.ReportOptions Target = io.ReportOptions.Where(p => p.ReportOptionsID == ROData.ReportOptionsID).First();
                clsReportOptionsData.CopyProperties(ROData, Target, io);
                io.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the matching row converted to a detached clsReportOptionsData, or null when none
        /// matches. Count and First each run their own query against the database.
        /// </summary>
        public clsReportOptionsData GetReportOption(string _ReportOptionsID)
        {
            using (efOffice io = cls_Office.GetEntity(false))
            {
                IQueryable<OfficeServer.ReportOptions> IQ_Results = io.ReportOptions.Where(o => o.ReportOptionsID == _ReportOptionsID);
                if (IQ_Results.Count() > 0)
                {
                    return (clsReportOptionsData)IQ_Results.First();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Lists the option sets a user may see in one office, ordered by name. A row qualifies
        /// when it is shared (both UserID and ADUserSID null) or belongs to this user, and when it
        /// has no office or has this office. For example, a row with UserID, ADUserSID and OfficeID
        /// all null is returned for every user in every office. Returns null, not an empty
        /// sequence, when nothing matches.
        /// </summary>
        public IEnumerable<clsReportOptionsData> GetReportOptions(iLoginUser _User, string _OfficeID)
        {
            using (efOffice io = cls_Office.GetEntity(false))
            {
                IOrderedQueryable<OfficeServer.ReportOptions> IO_Return;

                // Mibemex users are matched on UserID; every other user is matched on the SID
                // bytes in the branch below.
                if (_User.IsMibemexUser)
                {
                    IO_Return = io.ReportOptions.Where(o =>
                        ((o.UserID == null && o.ADUserSID == null) ||
                        o.UserID == _User.UserID) &&
                        (o.OfficeID == null || o.OfficeID == _OfficeID)
                    ).OrderBy(o => o.ReportOptionsName);
                }
                else
                {
                    // A user who is not a Mibemex user must be an ADUser. For any other type the
                    // as-cast yields null and reading UserSID throws.
                    byte[] SID = (_User as ADUser).UserSID;

                    // SID is captured by the expression and sent with the query, so the comparison
                    // runs in the database rather than on array references in memory.
                    IO_Return = io.ReportOptions.Where(o =>
                        ((o.UserID == null && o.ADUserSID == null) ||
                        o.ADUserSID == SID) &&
                        (o.OfficeID == null || o.OfficeID == _OfficeID)
                    ).OrderBy(o => o.ReportOptionsName);
                }

                // Results are copied into an array while the context is still open; returning the
                // query itself would leave the caller enumerating a disposed context. Each Count
                // call runs its own query, here and again for the array size.
                if (IO_Return.Count() > 0)
                {
                    int count = 0;
                    clsReportOptionsData[] retvals = new clsReportOptionsData[IO_Return.Count()];
                    foreach (OfficeServer.ReportOptions inst in IO_Return)
                    {
                        // The explicit conversion makes detached copies, so edits to them reach
                        // the database only when passed back to UpdateReportOption.
                        retvals[count] = (clsReportOptionsData)inst;
                        count++;
                    }
                    return retvals.AsEnumerable();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Rebinds a list box to the reports whose TypeID is 1, ordered by SortOrderID. It needs no
        /// instance state and opens no office context.
        /// </summary>
        public static void updateControls(ListBox sideListBox)
        {
            clsProvided provided = new clsProvided();
            var reports = new Provided.Reports.Reports().GetReports().Where(o => o.TypeID == 1).OrderBy(o => o.SortOrderID);
            // DataSource is cleared first because a Windows Forms ListBox throws when Items is
            // modified while a data source is bound.
            sideListBox.DataSource = null;
            sideListBox.Items.Clear();
            // Both members name the Name property of each report, so SelectedValue and the shown
            // text are the same string.
            sideListBox.ValueMember = "Name";
            sideListBox.DisplayMember = "Name";
            // ToList materializes the query, so the control binds to a fixed list rather than a
            // query that would run again.
            sideListBox.DataSource = reports.ToList();
        }

        /// <summary>
        /// Removes the row with the same ID if one exists. A missing row is not an error:
        /// SaveChanges still runs and has nothing to write.
        /// </summary>
        public void DeleteReportOption(clsReportOptionsData ROData)
        {
            using (efOffice io = cls_Office.GetEntity(false))
            {
                OfficeServer.ReportOptions Target = io.ReportOptions.Where(o => o.ReportOptionsID == ROData.ReportOptionsID).FirstOrDefault();

                if (Target != null)
                {
                    io.ReportOptions.Remove(Target);
                }

                io.SaveChanges();
            }
        }
    }

    /// <summary>
    /// Detached copy of one ReportOptions row. Each setter raises PropertyChanged only when the new
    /// value differs from the stored one, and strings compare by value.
    /// </summary>
    public class clsReportOptionsData
    {
        private string strReportOptionsID;
        private string strUserID;
        private string strOfficeID;
        private string strVisitSummaryXML;
        private bool blnHistoryLevel;
        private bool blnExamLevel;
        private bool blnDecisionLevel;
        private bool blnNotes;
        private bool blnProviderMod;
        private bool blnReviewerMod;
        private bool blnReviewerDx;
        private bool blnProviderDx;
        private bool blnProviderProcedure;
        private bool blnReviewerProcedure;
        private bool blnProviderProcedureModifiers;
        private bool blnReviewerProcedureModifiers;
        private string strReportOptionsName;
        private string strStatus;
        private string strVariance;
        private string strBilledEM;
        private string strAttending;
        private string strRequesting;
        private string strSpecialty;
        private string strService;
        private string strSubService;
        private string strNoteMacro;
        private string strReviewer;
        private byte[] btADUserSID;

        /// <summary>
        /// Caches of the parsed Attending and Requesting ID lists. The matching setter resets each
        /// to null, so the next read parses again.
        /// </summary>
        private List<string> _AttendingIDs;
        private List<string> _RequestingIDs;

        public string ReportOptionsID
        {
            get { return strReportOptionsID; }
            set
            {
                if (strReportOptionsID != value)
                {
                    strReportOptionsID = value;
                    OnPropertyChanged("ReportOptionsID");
                }
            }
        }
        public string UserID
        {
            get { return strUserID; }
            set
            {
                if (strUserID != value)
                {
                    strUserID = value;
                    OnPropertyChanged("UserID");
                }
            }
        }
        public string OfficeID
        {
            get { return strOfficeID; }
            set
            {
                if (strOfficeID != value)
                {
                    strOfficeID = value;
                    OnPropertyChanged("OfficeID");
                }
            }
        }
        public string VisitSummaryXML
        {
            get { return strVisitSummaryXML; }
            set
            {
                if (strVisitSummaryXML != value)
                {
                    strVisitSummaryXML = value;
                    OnPropertyChanged("VisitSummaryXML");
                }
            }
        }
        public bool HistoryLevel
        {
            get { return blnHistoryLevel; }
            set
            {
                if (blnHistoryLevel != value)
                {
                    blnHistoryLevel = value;
                    OnPropertyChanged("HistoryLevel");
                }
            }
        }
        public bool ExamLevel
        {
            get { return blnExamLevel; }
            set
            {
                if (blnExamLevel != value)
                {
                    blnExamLevel = value;
                    OnPropertyChanged("ExamLevel");
                }
            }
        }
        public bool DecisionLevel
        {
            get { return blnDecisionLevel; }
            set
            {
                if (blnDecisionLevel != value)
                {
                    blnDecisionLevel = value;
                    OnPropertyChanged("DecisionLevel");
                }
            }
        }
        public bool Notes
        {
            get { return blnNotes; }
            set
            {
                if (blnNotes != value)
                {
                    blnNotes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }
        public bool ProviderMod
        {
            get { return blnProviderMod; }
            set
            {
                if (blnProviderMod != value)
                {
                    blnProviderMod = value;
                    OnPropertyChanged("ProviderMod");
                }
            }
        }
        public bool ReviewerMod
        {
            get { return blnReviewerMod; }
            set
            {
                if (blnReviewerMod != value)
                {
                    blnReviewerMod = value;
                    OnPropertyChanged("ReviewerMod");
                }
            }
        }
        public bool ReviewerDx
        {
            get { return blnReviewerDx; }
            set
            {
                if (blnReviewerDx != value)
                {
                    blnReviewerDx = value;
                    OnPropertyChanged("ReviewerDx");
                }
            }
        }
        public bool ProviderDx
        {
            get { return blnProviderDx; }
            set
            {
                if (blnProviderDx != value)
                {
                    blnProviderDx = value;
                    OnPropertyChanged("ProviderDx");
                }
            }
        }
        public bool ProviderProcedure
        {
            get { return blnProviderProcedure; }
            set
            {
                if (blnProviderProcedure != value)
                {
                    blnProviderProcedure = value;
                    OnPropertyChanged("ProviderProcedure");
                }
            }
        }
        public bool ReviewerProcedure
        {
            get { return blnReviewerProcedure; }
            set
            {
                if (blnReviewerProcedure != value)
                {
                    blnReviewerProcedure = value;
                    OnPropertyChanged("ReviewerProcedure");
                }
            }
        }
        public bool ProviderProcedureModifiers
        {
            get { return blnProviderProcedureModifiers; }
            set
            {
                if (blnProviderProcedureModifiers != value)
                {
                    blnProviderProcedureModifiers = value;
                    OnPropertyChanged("ProviderProcedureModifiers");
                }
            }
        }
        public bool ReviewerProcedureModifiers
        {
            get { return blnReviewerProcedureModifiers; }
            set
            {
                if (blnReviewerProcedureModifiers != value)
                {
                    blnReviewerProcedureModifiers = value;
                    OnPropertyChanged("ReviewerProcedureModifiers");
                }
            }
        }
        public string ReportOptionsName
        {
            get { return strReportOptionsName; }
            set
            {
                if (strReportOptionsName != value)
                {
                    strReportOptionsName = value;
                    OnPropertyChanged("ReportOptionsName");
                }
            }
        }
        public string Status
        {
            get { return strStatus; }
            set
            {
                if (strStatus != value)
                {
                    strStatus = value;
                    OnPropertyChanged("Status");
                }
            }
        }
        public string Variance
        {
            get { return strVariance; }
            set
            {
                if (strVariance != value)
                {
                    strVariance = value;
                    OnPropertyChanged("Variance");
                }
            }
        }
        public string BilledEM
        {
            get { return strBilledEM; }
            set
            {
                if (strBilledEM != value)
                {
                    strBilledEM = value;
                    OnPropertyChanged("BilledEM");
                }
            }
        }
        /// <summary>
        /// The only way to change Attending from outside, since its setter is private. The IDs are
        /// stored as Providers XML; a null or empty list stores null, which clears Attending, and
        /// AttendingIDs then returns null without parsing.
        /// </summary>
        public void SetAttending(List<string> IDs)
        {
            Attending = ProviderIDsToXML(IDs);
        }
        public string Attending
        {
            get { return strAttending; }
            private set
            {
                if (strAttending != value)
                {
                    strAttending = value;
                    // Dropping the cache makes AttendingIDs parse the new XML on its next read
                    // instead of returning the old list.
                    _AttendingIDs = null;
                    OnPropertyChanged("Attending");
                }
            }
        }
        /// <summary>
        /// Same as SetAttending, for Requesting and RequestingIDs.
        /// </summary>
        public void SetRequesting(List<string> IDs)
        {
            Requesting = ProviderIDsToXML(IDs);
        }
        public string Requesting
        {
            get { return strRequesting; }
            private set
            {
                if (strRequesting != value)
                {
                    strRequesting = value;
                    _RequestingIDs = null;
                    OnPropertyChanged("Requesting");
                }
            }
        }
        public string Specialty
        {
            get { return strSpecialty; }
            set
            {
                if (strSpecialty != value)
                {
                    strSpecialty = value;
                    OnPropertyChanged("Specialty");
                }
            }
        }
        public string Service
        {
            get { return strService; }
            set
            {
                if (strService != value)
                {
                    strService = value;
                    OnPropertyChanged("Service");
                }
            }
        }
        public string SubService
        {
            get { return strSubService; }
            set
            {
                if (strSubService != value)
                {
                    strSubService = value;
                    OnPropertyChanged("SubService");
                }
            }
        }
        public string NoteMacro
        {
            get { return strNoteMacro; }
            set
            {
                if (strNoteMacro != value)
                {
                    strNoteMacro = value;
                    OnPropertyChanged("NoteMacro");
                }
            }
        }
        public string Reviewer
        {
            get { return strReviewer; }
            set
            {
                if (strReviewer != value)
                {
                    strReviewer = value;
                    OnPropertyChanged("Reviewer");
                }
            }
        }
        public byte[] ADUserSID
        {
            get { return btADUserSID; }
            set
            {
                // Reference comparison: assigning the same array instance is no change, while any
                // other array counts as one, even with equal bytes.
                if (btADUserSID != value)
                {
                    btADUserSID = value;
                    OnPropertyChanged("ADUserSID");
                }
            }
        }

        /// <summary>
        /// Parsed from Attending on first read and then cached until Attending changes. Stays null
        /// while Attending is null, empty or not valid Providers XML; in that case it is parsed
        /// again on every read.
        /// </summary>
        public List<string> AttendingIDs
        {
            get
            {
                if (_AttendingIDs == null && strAttending != null)
                {
                    _AttendingIDs = XProviderToList(strAttending);
                }
                return _AttendingIDs;
            }
        }

        /// <summary>
        /// Same caching as AttendingIDs, reset by the Requesting setter.
        /// </summary>
        public List<string> RequestingIDs
        {
            get
            {
                if (_RequestingIDs == null && strRequesting != null)
                {
                    _RequestingIDs = XProviderToList(strRequesting);
                }
                return _RequestingIDs;
            }
        }

        /// <summary>
        /// A new object gets a fresh 32-character hex ID from Guid format N and a single empty
        /// Options element as visit summary, which is well-formed XML. Every flag starts false.
        /// UserID, OfficeID, Variance, Service, SubService and ADUserSID start null, and the
        /// remaining strings start empty. No handler can be attached yet, so these setters raise no
        /// events.
        /// </summary>
        public clsReportOptionsData()
        {
            ReportOptionsID = Guid.NewGuid().ToString("N");
            UserID = null;
            OfficeID = null;
            VisitSummaryXML = "<Options/>";
            HistoryLevel = false;
            ExamLevel = false;
            DecisionLevel = false;
            Notes = false;
            ProviderMod = false;
            ReviewerMod = false;
            ReviewerDx = false;
            ProviderDx = false;
            ProviderProcedure = false;
            ReviewerProcedure = false;
            ProviderProcedureModifiers = false;
            ReviewerProcedureModifiers = false;
            ReportOptionsName = "";
            Status = "";
            Variance = null;
            BilledEM = "";
            Attending = "";
            Requesting = "";
            Specialty = "";
            Service = null;
            SubService = null;
            NoteMacro = "";
            Reviewer = "";
            ADUserSID = null;
        }

        /// <summary>
        /// Reads the text of each ID child of a root element named Providers, in document order.
        /// Any failure returns null instead of throwing; this includes text that is not XML and a
        /// root with another name, where Element gives null. Example: Providers holding ID 7 then
        /// ID 3 gives ["7","3"].
        /// </summary>
        private List<string> XProviderToList(string providers)
        {
            try
            {
                return XDocument.Parse(providers)
                    .Element("Providers")
                    .Elements("ID")
                    .Select(o => o.Value)
                    .ToList();
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Raised by every setter that changes a value, with names carrying the prefix added in
        /// OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compares field by field against any iReportOptions, so a data object can be compared
        /// directly with an entity row. Two references to the same object, or two nulls, are equal;
        /// exactly one null is not. ADUserSID is left out, as it is in Equals and GetHashCode.
        /// </summary>
        public static bool operator ==(clsReportOptionsData first, iReportOptions second)
        {
            bool returnIfTrue = true;
            if ((object)first == (object)second)
            {
                return true;
            }
            else if (((object)first == null || second == null))
            {
                return false;
            }
            else
            {
                return
                    returnIfTrue
                    && first.ReportOptionsID == second.ReportOptionsID
                    && first.UserID == second.UserID
                    && first.OfficeID == second.OfficeID
                    && first.VisitSummaryXML == second.VisitSummaryXML
                    && first.HistoryLevel == second.HistoryLevel
                    && first.ExamLevel == second.ExamLevel
                    && first.DecisionLevel == second.DecisionLevel
                    && first.Notes == second.Notes
                    && first.ProviderMod == second.ProviderMod
                    && first.ReviewerMod == second.ReviewerMod
                    && first.ReviewerDx == second.ReviewerDx
                    && first.ProviderDx == second.ProviderDx
                    && first.ProviderProcedure == second.ProviderProcedure
                    && first.ReviewerProcedure == second.ReviewerProcedure
                    && first.ProviderProcedureModifiers == second.ProviderProcedureModifiers
                    && first.ReviewerProcedureModifiers == second.ReviewerProcedureModifiers
                    && first.ReportOptionsName == second.ReportOptionsName
                    && first.Status == second.Status
                    && first.Variance == second.Variance
                    && first.BilledEM == second.BilledEM
                    && first.Attending == second.Attending
                    && first.Requesting == second.Requesting
                    && first.Specialty == second.Specialty
                    && first.Service == second.Service
                    && first.SubService == second.SubService
                    && first.NoteMacro == second.NoteMacro
                    && first.Reviewer == second.Reviewer;
            }
        }
        /// <summary>
        /// Negation of the operator above, with the same null rules.
        /// </summary>
        public static bool operator !=(clsReportOptionsData first, iReportOptions second)
        {
            return !(first == second);
        }
        /// <summary>
        /// Builds a detached copy of an entity row, and null gives null. The twelve flag properties
        /// are written as false, not read from orig. Attending and Requesting are set through their
        /// private setters, so the ID caches start empty and parse on first read.
        /// </summary>
        public static explicit operator clsReportOptionsData(OfficeServer.ReportOptions orig)
        {
            return (orig == null) ? null : new clsReportOptionsData()
            {
                ReportOptionsID = orig.ReportOptionsID,
                UserID = orig.UserID,
                OfficeID = orig.OfficeID,
                VisitSummaryXML = orig.VisitSummaryXML,
                HistoryLevel = false,
                ExamLevel = false,
                DecisionLevel = false,
                Notes = false,
                ProviderMod = false,
                ReviewerMod = false,
                ReviewerDx = false,
                ProviderDx = false,
                ProviderProcedure = false,
                ReviewerProcedure = false,
                ProviderProcedureModifiers = false,
                ReviewerProcedureModifiers = false,
                ReportOptionsName = orig.ReportOptionsName,
                Status = orig.Status,
                Variance = orig.Variance,
                BilledEM = orig.BilledEM,
                Attending = orig.Attending,
                Requesting = orig.Requesting,
                Specialty = orig.Specialty,
                Service = orig.Service,
                SubService = orig.SubService,
                NoteMacro = orig.NoteMacro,
                Reviewer = orig.Reviewer,
                ADUserSID = orig.ADUserSID
            };
        }
        /// <summary>
        /// Same mapping for a row from the SQLite context, so callers on either store get the same
        /// data object.
        /// </summary>
        public static explicit operator clsReportOptionsData(OfficeServerSqlite.ReportOptions orig)
        {
            return (orig == null) ? null : new clsReportOptionsData()
            {
                ReportOptionsID = orig.ReportOptionsID,
                UserID = orig.UserID,
                OfficeID = orig.OfficeID,
                VisitSummaryXML = orig.VisitSummaryXML,
                HistoryLevel = false,
                ExamLevel = false,
                DecisionLevel = false,
                Notes = false,
                ProviderMod = false,
                ReviewerMod = false,
                ReviewerDx = false,
                ProviderDx = false,
                ProviderProcedure = false,
                ReviewerProcedure = false,
                ProviderProcedureModifiers = false,
                ReviewerProcedureModifiers = false,
                ReportOptionsName = orig.ReportOptionsName,
                Status = orig.Status,
                Variance = orig.Variance,
                BilledEM = orig.BilledEM,
                Attending = orig.Attending,
                Requesting = orig.Requesting,
                Specialty = orig.Specialty,
                Service = orig.Service,
                SubService = orig.SubService,
                NoteMacro = orig.NoteMacro,
                Reviewer = orig.Reviewer,
                ADUserSID = orig.ADUserSID
            };
        }
        /// <summary>
        /// Fills a destination entity from orig and returns it typed as iReportOptions. With a
        /// non-null dest the fields are copied straight into it. With dest null, the row with
        /// orig's ID is looked up in ef_Office. That context must be an efOffice when
        /// isOfficeServer is true and an efOfficeSqlite otherwise, or the cast throws. A found row
        /// is tracked, so SaveChanges updates it. A newly created entity is not added to the
        /// context, so the caller must add it. A null orig gives null and leaves the caller's
        /// object untouched.
        /// </summary>
        public static iReportOptions CopyProperties(clsReportOptionsData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest != null && orig == null)
            {
                dest = null;
            }
            else if (dest == null && orig != null)
            {
                if (isOfficeServer)
                {
                    IQueryable<OfficeServer.ReportOptions> existingRow = ((efOffice)ef_Office).ReportOptions.Where(o => o.ReportOptionsID == orig.ReportOptionsID);
                    if (existingRow.Any())
                    {
                        dest = existingRow.First();
                    }
                    else if (dest == null)
                    {
                        dest = new OfficeServer.ReportOptions();
                    }
                }
                else
                {
                    IQueryable<OfficeServerSqlite.ReportOptions> existingRow = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).ReportOptions.Where(o => o.ReportOptionsID == orig.ReportOptionsID);
                    if (existingRow.Any())
                    {
                        dest = existingRow.First();
                    }
                    else if (dest == null)
                    {
                        dest = new OfficeServerSqlite.ReportOptions();
                    }
                }
            }

            // dest must implement iReportOptions; the cast throws for any other object.
            return dest == null || orig == null ? null : CopyProperties(orig, (iReportOptions)dest, isOfficeServer);
        }
        /// <summary>
        /// Field copy used by both stores. As in the conversions, each flag is set to false instead
        /// of taken from orig.
        /// </summary>
        private static iReportOptions CopyProperties(clsReportOptionsData orig, iReportOptions dest, bool isOfficeServer)
        {
            dest.ReportOptionsID = orig.ReportOptionsID;
            dest.UserID = orig.UserID;
            dest.OfficeID = orig.OfficeID;
            dest.VisitSummaryXML = orig.VisitSummaryXML;
            dest.HistoryLevel = false;
            dest.ExamLevel = false;
            dest.DecisionLevel = false;
            dest.Notes = false;
            dest.ProviderMod = false;
            dest.ReviewerMod = false;
            dest.ReviewerDx = false;
            dest.ProviderDx = false;
            dest.ProviderProcedure = false;
            dest.ReviewerProcedure = false;
            dest.ProviderProcedureModifiers = false;
            dest.ReviewerProcedureModifiers = false;
            dest.ReportOptionsName = orig.ReportOptionsName;
            dest.Status = orig.Status;
            dest.Variance = orig.Variance;
            dest.BilledEM = orig.BilledEM;
            dest.Attending = orig.Attending;
            dest.Requesting = orig.Requesting;
            dest.Specialty = orig.Specialty;
            dest.Service = orig.Service;
            dest.SubService = orig.SubService;
            dest.NoteMacro = orig.NoteMacro;
            dest.Reviewer = orig.Reviewer;
            dest.ADUserSID = orig.ADUserSID;
            return dest;
        }
        /// <summary>
        /// Prefixes the property name, so a change to Status is reported as "ReportOptions.Status".
        /// The null check skips the event when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("ReportOptions." + propertyName));
            }
        }
        /// <summary>
        /// Equal when obj is a clsReportOptionsData with the same value in every property except
        /// ADUserSID. Null, or an object of any other type, is never equal. Strings compare by
        /// value, ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            clsReportOptionsData inst = obj as clsReportOptionsData;
            return inst != null && inst.ReportOptionsID == ReportOptionsID && inst.UserID == UserID && inst.OfficeID == OfficeID && inst.VisitSummaryXML == VisitSummaryXML
                && inst.HistoryLevel == HistoryLevel && inst.ExamLevel == ExamLevel && inst.DecisionLevel == DecisionLevel && inst.Notes == Notes
                && inst.ProviderMod == ProviderMod && inst.ReviewerMod == ReviewerMod && inst.ReviewerDx == ReviewerDx && inst.ProviderDx == ProviderDx
                && inst.ProviderProcedure == ProviderProcedure && inst.ReviewerProcedure == ReviewerProcedure
                && inst.ProviderProcedureModifiers == ProviderProcedureModifiers && inst.ReviewerProcedureModifiers == ReviewerProcedureModifiers
                && inst.ReportOptionsName == ReportOptionsName && inst.Status == Status && inst.Variance == Variance && inst.BilledEM == BilledEM
                && inst.Attending == Attending && inst.Requesting == Requesting && inst.Specialty == Specialty && inst.Service == Service
                && inst.SubService == SubService && inst.NoteMacro == NoteMacro && inst.Reviewer == Reviewer;
        }
        /// <summary>
        /// Combines the same fields that Equals compares, so equal objects hash alike. The value
        /// follows mutable properties, so an instance used as a dictionary or set key must not be
        /// changed while stored there.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 910360844;
            // Null strings hash to 0 through the default comparer. The multiply-and-add overflows
            // freely and wraps in the default unchecked context.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strReportOptionsID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitSummaryXML);
            hashCode = hashCode * -1521134295 + blnHistoryLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + blnExamLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDecisionLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + blnNotes.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderMod.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerMod.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerDx.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderDx.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderProcedure.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerProcedure.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderProcedureModifiers.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerProcedureModifiers.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strReportOptionsName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strStatus);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVariance);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strBilledEM);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strAttending);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strRequesting);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strSpecialty);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strService);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strSubService);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strNoteMacro);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strReviewer);
            return hashCode;
        }

        /// <summary>
        /// Builds a Providers root with one ID element per distinct ID. Distinct keeps the first
        /// occurrence of each, so ["7","3","7"] gives ID 7 then ID 3. Null or empty input gives
        /// null.
        /// </summary>
        private string ProviderIDsToXML(List<string> IDs)
        {
            if (IDs == null || IDs.Count == 0)
            {
                return null;
            }

            XDocument xdoc = new XDocument();
            XElement xID;
            XElement xelements = new XElement("Providers");

            foreach (string ID in IDs.Distinct())
            {
                xID = new XElement("ID", ID);
                xelements.Add(xID);
            }

            xdoc.Add(xelements);
            // XDocument.ToString writes no XML declaration, so the stored text begins at the
            // Providers element and is indented.
            return xdoc.ToString();
        }
        /// <summary>
        /// Returns null for null or empty text and when parsing throws. Otherwise it returns the
        /// values of the ID elements found directly under the document.
        /// </summary>
        private List<string> ProviderXMLToIDs(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            try
            {
                List<string> retvals = new List<string>();
                XDocument xdoc = XDocument.Parse(xml);

                foreach (XElement xID in xdoc.Elements("ID"))
                {
                    retvals.Add(xID.Value);
                }

                return retvals;
            }
            catch { return null; }
        }
    }
}
