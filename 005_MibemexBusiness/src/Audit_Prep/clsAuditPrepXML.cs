/*
 * Backs an audit-prep form by keeping one visit's procedures, with their modifiers and diagnoses,
 * in an in-memory XML document, exposing the form's controls as typed properties, and loading
 * lookup data. SetControls must run first, because every form property finds its control by name
 * in the index that SetControls builds. LoadTables and LoadOfficeData each start worker threads
 * and block until they finish. The first stores procedure, modifier and diagnosis lists in
 * MibemexVariables for autocomplete and combo loading; the second fills DataTables and then binds
 * them to the provider, fee schedule and payor combos. Each procedure is keyed by its Ordinal
 * attribute string, and the modifier and diagnosis calls find their procedure by that key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business.DiagnosisCodeList;
using Mibemex.Business.ProcedureList;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.DiagnosisCodes;
using Mibemex.DataAccess.Provided.Modifiers;
using Mibemex.DataAccess.Provided.Procedures;
using Mibemex.UIControls;

namespace Mibemex.Business.Audit_Prep
{
    /// <summary>
    /// Holds one session's state: the XML document, a name-to-control index, the office lookup
    /// tables, a cached patient list and a session ID. Loader threads write the table fields, and
    /// callers read them only after the matching Wait returns.
    /// </summary>
    public class clsAuditPrepXML
    {
        #region Properties

        #region XML Constants

        /// <summary>
        /// Names used to build and search the XML. Entries starting with a_ become attributes of
        /// each ProviderProcedure element, and the rest become element names.
        /// </summary>
        private string m_strAuditPrep = "AuditPrep";
        private string m_strPatientID = "PatientID";
        private string m_strPatientFirstName = "PatientFirstName";
        private string m_strPatientLastName = "PatientLastName";
        private string m_strPatientDOB = "PatientDOB";
        private string m_strPatientGender = "PatientGender";
        private string m_strPatientStatus = "PatientStatus";
        private string m_strAttendingProviderID = "AttendingProviderID";
        private string m_strRequestingProviderID = "RequestingProviderID";
        private string m_strPayorID = "PayorID";
        private string m_strUserID = "UserID";
        private string m_strFeeSchedule = "FeeScheduleID";
        private string m_strVisitDate = "VisitDate";
        private string m_strProviderProcedures = "ProviderProcedures";
        private string m_strProviderProcedure = "ProviderProcedure";
        private string a_strProviderProcedurePrimary = "Primary";
        private string a_strProviderProcedureOrdinal = "Ordinal";
        private string a_strProviderProcedure = "Procedure";

        /// <summary>
        /// AuditedDocumentID is part of the root skeleton, while Modifier and Diagnosis are
        /// repeatable child elements added under a ProviderProcedure.
        /// </summary>
        private string m_auditedDocument = "AuditedDocumentID";
        private string m_strProviderModifier = "Modifier";
        private string m_strProviderDiagnosis = "Diagnosis";

        #endregion

        /// <summary>
        /// Returned by AuditPrepXML as the live object. The procedure, modifier and diagnosis
        /// methods change it in place, so a caller holding the reference sees every change.
        /// </summary>
        private XDocument xdoc_AuditPrep;
        /// <summary>
        /// Maps each control's Name to the control. SetControls fills it, and the form-backed
        /// properties read it, so those properties throw a NullReferenceException for any name
        /// SetControls has not added.
        /// </summary>
        private Hashtable ht_Controls;
        /// <summary>
        /// Reassigned by both LoadTables and LoadOfficeData; each call gets a new waiter for its
        /// own batch of threads.
        /// </summary>
        private ThreadWaiter tw_LoadTables;
        /// <summary>
        /// Patient list cached by GetPatientData; it stays null until the first fetch and is then
        /// reused while a longer ID is typed.
        /// </summary>
        private IEnumerable<clsPatientData> PatientData;
        /// <summary>
        /// Set once in the constructor to a GUID in "N" format, which is 32 hex digits with no
        /// hyphens.
        /// </summary>
        public string auditPrepID;
        private clsDocumentsData _AuditedDocument;
        private string _auditedDocumentID;
        private string _savedVisitsAuditedDocumentID;

        #region Office Data

        /// <summary>
        /// Each table is built on a worker thread during LoadOfficeData and bound to its combo
        /// after the waiter returns. Every table a loader builds starts with a blank placeholder
        /// row.
        /// </summary>
        private DataTable dt_AttendingProviders;
        private DataTable dt_RequestingProviders;
        private DataTable dt_FeeSchedules;
        private DataTable dt_Payors;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// The XML skeleton is built before anything else, so AddProcedure can find
        /// ProviderProcedures at once; the control index stays empty until SetControls runs.
        /// </summary>
        public clsAuditPrepXML()
        {
            xdoc_AuditPrep = new XDocument();
            this.CreateXML();

            ht_Controls = new Hashtable();
            auditPrepID = Guid.NewGuid().ToString("N");
        }

        #endregion

        #region XML Methods

        private void CreateXML()
        {
            // Every scalar element starts empty, and ProviderProcedures starts with no children.
            // All procedure, modifier and diagnosis methods navigate AuditPrep and then
            // ProviderProcedures, and only this call creates them.
            xdoc_AuditPrep.Add(new XElement(m_strAuditPrep,
                                            new XElement(m_strPatientID),
                                            new XElement(m_strPatientFirstName),
                                            new XElement(m_strPatientLastName),
                                            new XElement(m_strPatientGender),
                                            new XElement(m_strPatientDOB),
                                            new XElement(m_strPatientStatus),
                                            new XElement(m_strAttendingProviderID),
                                            new XElement(m_strRequestingProviderID),
                                            new XElement(m_strPayorID),
                                            new XElement(m_strUserID),
                                            new XElement(m_strFeeSchedule),
                                            new XElement(m_strVisitDate),
                                            new XElement(m_auditedDocument),
                                            new XElement(m_strProviderProcedures)));
        }

        #endregion

        #region Load Tables

        public void LoadTables()
        {
            // The count passed to AddThreads is kept equal to the array length (3 here, 5 in
            // LoadOfficeData). Keep the two in step when adding a loader.
            tw_LoadTables = new ThreadWaiter(500);

            // The loaders store their results in MibemexVariables under Procedures_Code,
            // Procedures_Description, Modifiers, DiagnosisCodes_Code and
            // DiagnosisCodes_Description. The modifier filter reads VisitDate from there when that
            // sequence is enumerated, so that key must be set by then.
            Thread[] threads = new Thread[]
                               {
                                   new Thread(this.RunLoadProcedures),
                                   new Thread(this.RunLoadModifiers),
                                   new Thread(this.RunLoadDiagnosisCodes)
                               };

            // Wait blocks the calling thread until all three loaders finish. The autocomplete and
            // modifier lists read from MibemexVariables expect this data to already be stored.
            this.tw_LoadTables.AddThreads(threads, 3);
            this.tw_LoadTables.Wait();
        }

        #endregion

        #region Audit Prep Methods

        /// <summary>
        /// Returns the document itself, not a copy.
        /// </summary>
        public XDocument AuditPrepXML
        {
            get { return this.xdoc_AuditPrep; }
        }

        #region Patient Data

        public string PatientID
        {
            // GetPatientData matches patients against this text by exact string equality.
            get { return ((TextBox)this.ht_Controls["txtPatientID"]).Text; }
            set { ((TextBox)this.ht_Controls["txtPatientID"]).Text = value; }
        }

        public string PatientFirstName
        {
            get { return ((TextBox)this.ht_Controls["txtFirstName"]).Text; }
            set { ((TextBox)this.ht_Controls["txtFirstName"]).Text = value; }
        }

        public string PatientLastName
        {
            get { return ((TextBox)this.ht_Controls["txtLastName"]).Text; }
            set { ((TextBox)this.ht_Controls["txtLastName"]).Text = value; }
        }

        /// <summary>
        /// Typed as object so that a cleared picker can yield null.
        /// </summary>
        public object PatientDOB
        {
            get
            {
                // Reading Value on an empty DateTime? throws InvalidOperationException, which the
                // catch turns into null. A missing control (NullReferenceException) or a control
                // of the wrong type (InvalidCastException) also ends here and returns null.
                try
                {
                    DateTime? ThisValue = ((NullableDateTimePicker)this.ht_Controls["dtpDOB"]).Value;
                    return ThisValue.Value;
                }
                catch
                {
                    return null;
                }
            }
            // The cast accepts null or a boxed DateTime; any other type throws
            // InvalidCastException.
            set { ((NullableDateTimePicker)this.ht_Controls["dtpDOB"]).Value = (DateTime?)value; }
        }

        /// <summary>
        /// True means male. The getter reads only rbtnMale, and the setter sets both radios so that
        /// exactly one of them is checked.
        /// </summary>
        public bool PatientGender
        {
            get { return ((RadioButton)this.ht_Controls["rbtnMale"]).Checked; }
            set
            {
                ((RadioButton)this.ht_Controls["rbtnMale"]).Checked = value;
                ((RadioButton)this.ht_Controls["rbtnFemale"]).Checked = !value;
            }
        }

        /// <summary>
        /// True means established. The setter drives both radios so they never disagree.
        /// </summary>
        public bool PatientStatus
        {
            get { return ((RadioButton)this.ht_Controls["rbtnEstablished"]).Checked; }
            set
            {
                ((RadioButton)this.ht_Controls["rbtnNew"]).Checked = !value;
                ((RadioButton)this.ht_Controls["rbtnEstablished"]).Checked = value;
            }
        }

        #endregion

        #region Office Data

        public string AttendingProviderID
        {
            // The selected item is cast to DataRowView, so the combo needs the DataTable binding
            // made by LoadOfficeData. With nothing selected, the getter returns an empty string.
            get
            {
                ComboBox cboAttendingProvider = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);

                if (cboAttendingProvider.SelectedItem != null)
                {
                    return ((DataRowView)cboAttendingProvider.SelectedItem)["ProviderID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ComboBox cboAttendingProvider = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);

                // IDs are compared as strings and the first match wins. Passing "" selects the
                // blank placeholder row that the loader puts first; an ID that is not in the list
                // clears the selection instead of throwing.
                var CurrentItem = cboAttendingProvider.Items.Cast<DataRowView>().Where(o => o["ProviderID"].ToString() == value);

                if (CurrentItem.Any())
                {
                    cboAttendingProvider.SelectedItem = CurrentItem.First();
                }
                else
                {
                    cboAttendingProvider.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as AttendingProviderID against cboRequestingProvider, including
        /// the blank first row that "" selects.
        /// </summary>
        public string RequestingProviderID
        {
            get
            {
                ComboBox cboRequestingProvider = ((ComboBox)this.ht_Controls["cboRequestingProvider"]);

                if (cboRequestingProvider.SelectedItem != null)
                {
                    return ((DataRowView)cboRequestingProvider.SelectedItem)["ProviderID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ComboBox cboRequestingProvider = ((ComboBox)this.ht_Controls["cboRequestingProvider"]);

                var CurrentItem = cboRequestingProvider.Items.Cast<DataRowView>().Where(o => o["ProviderID"].ToString() == value);

                if (CurrentItem.Any())
                {
                    cboRequestingProvider.SelectedItem = CurrentItem.First();
                }
                else
                {
                    cboRequestingProvider.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Reads and writes the PayorID column of the bound payor table; an unmatched ID leaves
        /// nothing selected.
        /// </summary>
        public string PayorID
        {
            get
            {
                ComboBox cboPayor = ((ComboBox)this.ht_Controls["cboPayor"]);

                if (cboPayor.SelectedItem != null)
                {
                    return ((DataRowView)cboPayor.SelectedItem)["PayorID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ComboBox cboPayor = ((ComboBox)this.ht_Controls["cboPayor"]);

                var CurrentItem = cboPayor.Items.Cast<DataRowView>().Where(o => o["PayorID"].ToString() == value);

                if (CurrentItem.Any())
                {
                    cboPayor.SelectedItem = CurrentItem.First();
                }
                else
                {
                    cboPayor.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Reads the UserID column through a DataRowView cast, so the reviewer combo must be bound
        /// to rows that carry that column.
        /// </summary>
        public string UserID
        {
            get
            {
                ComboBox cboReviewer = ((ComboBox)this.ht_Controls["cboReviewer"]);

                if (cboReviewer.SelectedItem != null)
                {
                    return ((DataRowView)cboReviewer.SelectedItem)["UserID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ComboBox cboReviewer = ((ComboBox)this.ht_Controls["cboReviewer"]);

                var CurrentItem = cboReviewer.Items.Cast<DataRowView>().Where(o => o["UserID"].ToString() == value);

                if (CurrentItem.Any())
                {
                    cboReviewer.SelectedItem = CurrentItem.First();
                }
                else
                {
                    cboReviewer.SelectedItem = null;
                }
            }
        }
        /// <summary>
        /// On a first load that returns no schedules, LoadOfficeData binds this combo to a null
        /// table. In that case no item can be matched, and the getter yields an empty string.
        /// </summary>
        public string FeeScheduleID
        {
            get
            {
                ComboBox cboFeeSchedule = ((ComboBox)this.ht_Controls["cboFeeSchedule"]);

                if (cboFeeSchedule.SelectedItem != null)
                {
                    return ((DataRowView)cboFeeSchedule.SelectedItem)["FeeScheduleID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ComboBox cboFeeSchedule = ((ComboBox)this.ht_Controls["cboFeeSchedule"]);

                var CurrentItem = cboFeeSchedule.Items.Cast<DataRowView>().Where(o => o["FeeScheduleID"].ToString() == value);

                if (CurrentItem.Any())
                {
                    cboFeeSchedule.SelectedItem = CurrentItem.First();
                }
                else
                {
                    cboFeeSchedule.SelectedItem = null;
                }
            }
        }

        #endregion

        #region Visit Data

        /// <summary>
        /// Read from the picker each time. SetProcedureText filters CPT codes against this value,
        /// and assigning a date outside the picker's MinDate..MaxDate throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime VisitDate
        {
            get { return ((DateTimePicker)this.ht_Controls["dtpVisitDate"]).Value; }
            set { ((DateTimePicker)this.ht_Controls["dtpVisitDate"]).Value = value; }
        }


        /// <summary>
        /// True means the facility radio; the setter keeps the non-facility radio as its opposite.
        /// </summary>
        public bool RVULocation
        {
            get { return ((RadioButton)this.ht_Controls["rbtnFacility"]).Checked; }
            set
            {
                ((RadioButton)this.ht_Controls["rbtnFacility"]).Checked = value;
                ((RadioButton)this.ht_Controls["rbtnNonFacility"]).Checked = !value;
            }
        }

        /// <summary>
        /// The getter returns RTF markup from rtbNotes only. The setter writes the same RTF into
        /// both rtbNotes and rtxNoteMacros, so the two start equal, but later edits to either are
        /// separate.
        /// </summary>
        public string Notes
        {
            get { return ((RichTextBox)this.ht_Controls["rtbNotes"]).Rtf; }
            set
            {
                ((RichTextBox)this.ht_Controls["rtxNoteMacros"]).Rtf = value;
                ((RichTextBox)this.ht_Controls["rtbNotes"]).Rtf = value;
            }
        }

        /// <summary>
        /// Plain-text view of the same rtbNotes content that Notes returns as RTF.
        /// </summary>
        public string NotesText
        {
            get { return ((RichTextBox)this.ht_Controls["rtbNotes"]).Text; }
            set { ((RichTextBox)this.ht_Controls["rtbNotes"]).Text = value; }
        }

        /// <summary>
        /// Plain text of rtxNoteMacros, which the Notes setter also writes.
        /// </summary>
        public string MacroText
        {
            get { return ((RichTextBox)this.ht_Controls["rtxNoteMacros"]).Text; }
            set { ((RichTextBox)this.ht_Controls["rtxNoteMacros"]).Text = value; }
        }

        #endregion

        #region Document Data

        /// <summary>
        /// These values are held in fields only; setting them touches neither the form nor the XML.
        /// </summary>
        public clsDocumentsData AuditedDocument
        {
            get { return _AuditedDocument; }
            set { _AuditedDocument = value; }
        }

        public string auditedDocumentID
        {
            get { return _auditedDocumentID; }
            set { _auditedDocumentID = value; }
        }

        public string SavedVisitsAuditedDocumentID
        {
            get { return _savedVisitsAuditedDocumentID; }
            set { _savedVisitsAuditedDocumentID = value; }
        }

        #endregion

        #endregion

        #region Hashtable Controls

        /// <summary>
        /// Walks the control tree depth-first and indexes every control by Name, including controls
        /// nested in containers. Hashtable.Add throws ArgumentException on a repeated key, so two
        /// controls with the same name, several unnamed controls, or a second call on the same form
        /// fails partway through.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            foreach (Control c in _Controls)
            {
                this.ht_Controls.Add(c.Name, c);
                if (c.HasChildren)
                {
                    this.SetControls(c.Controls);
                }
            }
        }

        #endregion

        #region Procedures

        public void AddProcedure(string _Ordinal, string _Procedure, string _Primary)
        {
            // Appends a ProviderProcedure whose three attributes hold the given strings, for
            // example Ordinal "1". Nothing checks for an existing ordinal, and later lookups take
            // the first match, so an element added with a repeated ordinal cannot be reached by
            // them.
            XElement xeAddProcedure = new XElement(m_strProviderProcedure,
                                                   new XAttribute(a_strProviderProcedureOrdinal, _Ordinal),
                                                   new XAttribute(a_strProviderProcedurePrimary, _Primary),
                                                   new XAttribute(a_strProviderProcedure, _Procedure));

            xdoc_AuditPrep.Element(m_strAuditPrep).Element(m_strProviderProcedures).Add(xeAddProcedure);
        }

        public void UpdateProcedure(string _Ordinal, string _Procedure)
        {
            // Matches the Ordinal attribute by exact string comparison, so "1" and "01" are
            // different keys, and First throws InvalidOperationException when nothing matches.
            // Only the Procedure attribute changes; Primary and the child elements stay as they
            // are.
            XElement xeUpdateProcedure = xdoc_AuditPrep.Element(m_strAuditPrep).Element(m_strProviderProcedures).
                Elements(m_strProviderProcedure).
                Where(o => o.Attribute(a_strProviderProcedureOrdinal).Value == _Ordinal).First();

            xeUpdateProcedure.Attribute(a_strProviderProcedure).Value = _Procedure;
        }

        public void RemoveProcedure(string _Ordinal)
        {
            XElement xeRemoveProcedure = xdoc_AuditPrep.Element(m_strAuditPrep).Element(m_strProviderProcedures).
                Elements(m_strProviderProcedure).
                Where(o => o.Attribute(a_strProviderProcedureOrdinal).Value == _Ordinal).First();

            // Removing the element also drops its Modifier and Diagnosis children. The remaining
            // ordinals are not renumbered: removing "2" from "1", "2", "3" leaves "1" and "3".
            xeRemoveProcedure.Remove();
        }

        #endregion

        #region Modifiers

        public void AddModifier(string _Ordinal, string _Modifier)
        {
            // The modifier is stored as the text of a new child element, and the same value can be
            // added more than once.
            XElement xeAddModifier = new XElement(m_strProviderModifier, _Modifier);

            // Throws InvalidOperationException when no procedure has this ordinal yet, so
            // AddProcedure must come first.
            XElement xeProvProcedure = xdoc_AuditPrep.Element(m_strAuditPrep).Element(m_strProviderProcedures).
                Elements(m_strProviderProcedure).
                Where(o => o.Attribute(a_strProviderProcedureOrdinal).Value == _Ordinal).First();

            xeProvProcedure.Add(xeAddModifier);
        }


        public void RemoveModifier(string _Ordinal, string _Modifier)
        {
            // Finds the first procedure with the ordinal, then its first Modifier whose text
            // matches exactly. With duplicates, removing "A" from "A", "A" leaves one. Either
            // First throws when nothing matches.
            XElement xeRemoveModifier = xdoc_AuditPrep.Element(m_strAuditPrep).Element(m_strProviderProcedures).
                Elements(m_strProviderProcedure).
                Where(o => o.Attribute(a_strProviderProcedureOrdinal).Value == _Ordinal).First().
                Elements(m_strProviderModifier).
                Where(p => p.Value == _Modifier).First();

            xeRemoveModifier.Remove();
        }

        #endregion

        #region Diagnosis

        public void AddDiagnosis(string _Ordinal, string _Diagnosis)
        {
            // Works like AddModifier. Modifiers and diagnoses share the procedure element and are
            // told apart only by element name.
            XElement xeAddDiagnosis = new XElement(m_strProviderDiagnosis, _Diagnosis);

            XElement xeProvProcedure = xdoc_AuditPrep.Element(m_strAuditPrep).Element(m_strProviderProcedures).
                Elements(m_strProviderProcedure).
                Where(o => o.Attribute(a_strProviderProcedureOrdinal).Value == _Ordinal).First();

            xeProvProcedure.Add(xeAddDiagnosis);
        }

        public void RemoveDiagnosis(string _Ordinal, string _Diagnosis)
        {
            // Removes only the first Diagnosis with matching text under the first procedure with
            // that ordinal, and throws InvalidOperationException if either is missing.
            XElement xeRemoveDiagnosis = xdoc_AuditPrep.Element(m_strAuditPrep).Element(m_strProviderProcedures).
                Elements(m_strProviderProcedure).
                Where(o => o.Attribute(a_strProviderProcedureOrdinal).Value == _Ordinal).First().
                Elements(m_strProviderDiagnosis).
                Where(p => p.Value == _Diagnosis).First();

            xeRemoveDiagnosis.Remove();
        }

        #endregion

        #region Procedure Data

        private void RunLoadProcedures()
        {
            // The raw list is fetched only when MibemexVariables lacks it, so later runs reuse the
            // stored data. The two derived lists are rebuilt on every run.
            if (!MibemexVariables.DataExists("Procedures"))
            {
                var procedures = new DataAccess.Provided.Procedures.Procedures().GetProcedures();

                MibemexVariables.SetData("Procedures", procedures);
            }

            // Display puts the code first, so code "X100" with description "Sample" gives "X100
            // Sample", while result2 gives "Sample X100". SetProcedureText picks one list by
            // _IsDescription, and autocomplete matches from the start of each entry, so this order
            // decides which part the user types first.
            var result =
                MibemexVariables.GetData<IEnumerable<clsProceduresData>>("Procedures").Select(
                    o => new clsProcedureList
                             {
                                 Code = o.Code,
                                 Description = o.Description,
                                 Display = o.Code + " " + o.Description,
                                 beginDate = o.BeginDate,
                                 endDate = o.EndDate
                             });

            var result2 =
                MibemexVariables.GetData<IEnumerable<clsProceduresData>>("Procedures").Select(
                    o => new clsProcedureList
                             {
                                 Code = o.Code,
                                 Description = o.Description,
                                 Display = o.Description + " " + o.Code,
                                 beginDate = o.BeginDate,
                                 endDate = o.EndDate
                             });

            // ToList runs the queries now, so the stored values are fixed lists of the
            // List<clsProcedureList> type that SetProcedureText asks for.
            var tempresult = result.ToList();
            var tempresult2 = result2.ToList();

            MibemexVariables.SetData("Procedures_Code", tempresult);
            MibemexVariables.SetData("Procedures_Description", tempresult2);
        }

        public void SetProcedureText(TextBox _ProcedureText, bool _IsDescription, bool _IsEM)
        {
            // Builds a new suggestion set on each call and replaces the text box's previous one.
            AutoCompleteStringCollection data = new AutoCompleteStringCollection();

            if (!_IsEM)
            {
                // Both lists are ordered by Code, so the description-first list is also in code
                // order rather than in alphabetical order by description.
                var procList = from o in
                                   ((_IsDescription)
                                        ? MibemexVariables.GetData<List<clsProcedureList>>("Procedures_Description")
                                        : MibemexVariables.GetData<List<clsProcedureList>>("Procedures_Code")).Cast
                                       <clsProcedureList>()
                               orderby o.Code
                               select o.Display;

                data.AddRange(procList.ToArray());
            }
            else
            {
                // Keeps the codes whose BeginDate..EndDate range contains the form's visit date,
                // with both ends inclusive, and orders them by service type and then sub-service
                // type. Distinct drops codes that repeat across rows. CPTCodes is only read here,
                // never loaded, so it must already be in MibemexVariables.
                var procList =
                    MibemexVariables.GetData<IEnumerable<clsCPTCodeData>>("CPTCodes")
                        .Where(o => o.BeginDate <= VisitDate && o.EndDate >= VisitDate)
                        .OrderBy(o => o.ServiceTypeID)
                        .ThenBy(o => o.SubServiceTypeID)
                        .Select(o => o.Code).Distinct();

                data.AddRange(procList.ToArray());
            }

            // CustomSource must be set for AutoCompleteSource.CustomSource to show anything.
            // SuggestAppend both drops down the matches and completes the typed text inline.
            _ProcedureText.AutoCompleteCustomSource = data;
            _ProcedureText.AutoCompleteSource = AutoCompleteSource.CustomSource;
            _ProcedureText.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }

        #endregion

        #region Modifier Data

        private void RunLoadModifiers()
        {
            // Unlike the procedure and diagnosis loaders, this one calls the data source on every
            // run without checking MibemexVariables first.
            Modifiers modifers = new Modifiers();

            // Where and OrderBy are deferred: GetModifiers runs now, but the date filter reads
            // VisitDate from MibemexVariables each time the stored sequence is enumerated. A later
            // change to that value therefore changes which modifiers appear.
            var returnModifiers =
                modifers.GetModifiers()
                    .Where(
                        o =>
                        o.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate")
                        && o.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate"))
                    .OrderBy(o => o.Modifier);

            MibemexVariables.SetData<IEnumerable<clsModifiersData>>("Modifiers", returnModifiers);
        }

        public void LoadModifiers(ComboBox _Modifiers)
        {
            // Starts a background thread and returns at once without waiting, so the combo may not
            // be filled yet when this call returns.
            Thread t = new Thread(() => this.RunLoadModifierCombo(_Modifiers));
            t.Start();
        }

        private void RunLoadModifierCombo(ComboBox _Modifiers)
        {
            // ToList enumerates the stored sequence, which applies the date filter at this moment,
            // and makes a copy; inserting into the copy leaves the stored Modifiers entry
            // unchanged.
            IList<clsModifiersData> modifiers = MibemexVariables.GetData<IEnumerable<clsModifiersData>>("Modifiers").ToList();
            // An empty clsModifiersData at index 0 gives the combo a blank first choice, like the
            // blank rows in the office tables.
            modifiers.Insert(0, new clsModifiersData());

            WindowsControlsFunctions functions = new WindowsControlsFunctions(_Modifiers);
            functions.LoadItems(modifiers, "Modifier", "Modifier");
        }

        public void SearchModifiers(ComboBox _Modifiers, string _Search)
        {
            // Selection goes through the same helper class as loading, keyed on the Modifier
            // field.
            WindowsControlsFunctions functions = new WindowsControlsFunctions(_Modifiers);
            functions.SelectItem("Modifier", _Search);
        }

        #endregion

        #region Diagnosis Data

        private void RunLoadDiagnosisCodes()
        {
            // Follows the same fetch-once-then-derive pattern as RunLoadProcedures, but the codes
            // are ordered by Code before projection and Version is carried along.
            if (!MibemexVariables.DataExists("DiagnosisCodes"))
            {
                var diag = new DiagnosisCodes().GetDiagnosisCodes();

                MibemexVariables.SetData("DiagnosisCodes", diag);
            }

            // Ordering uses the untrimmed Code, while both displayed parts are trimmed: code " A1
            // " with description "Sample " gives "A1 Sample" here and "Sample A1" in result2.
            var result =
                MibemexVariables.GetData<IEnumerable<clsDiagnosisCodesData>>("DiagnosisCodes")
                    .OrderBy(o => o.Code)
                    .Select(o => new clsDiagnosisCodeList()
                                     {
                                         Code = o.Code.Trim(),
                                         Description = o.Description.Trim(),
                                         Display = o.Code.Trim() + " " + o.Description.Trim(),
                                         beginDate = o.BeginDate,
                                         endDate = o.EndDate,
                                         Version = o.Version
                                     }
                );

            var result2 =
                MibemexVariables.GetData<IEnumerable<clsDiagnosisCodesData>>("DiagnosisCodes")
                    .OrderBy(o => o.Code)
                    .Select(o => new clsDiagnosisCodeList()
                                     {
                                         Code = o.Code.Trim(),
                                         Description = o.Description.Trim(),
                                         Display = o.Description.Trim() + " " + o.Code.Trim(),
                                         beginDate = o.BeginDate,
                                         endDate = o.EndDate,
                                         Version = o.Version
                                     }
                );

            // Materialized so that each stored entry is a fixed list rather than a query that runs
            // again on every read.
            List<clsDiagnosisCodeList> tempresult = result.ToList();
            List<clsDiagnosisCodeList> tempresult2 = result2.ToList();

            MibemexVariables.SetData("DiagnosisCodes_Code", tempresult);
            MibemexVariables.SetData("DiagnosisCodes_Description", tempresult2);
        }

        #endregion

        #region Office Data Load

        public void LoadOfficeData()
        {
            // Blocks until all five loaders finish and then binds the filled tables. The binding
            // runs on the calling thread, which must be the thread that owns the combos.
            tw_LoadTables = new ThreadWaiter(500);

            Thread[] threads = new Thread[]
                               {
                                   new Thread(this.RunLoadAttendingProviders),
                                   new Thread(this.RunLoadRequestingProviders),
                                   new Thread(this.RunLoadUsers),
                                   new Thread(this.RunLoadFeeSchedules),
                                   new Thread(this.RunLoadPayors)
                               };

            this.tw_LoadTables.AddThreads(threads, 5);
            this.tw_LoadTables.Wait();

            ComboBox cboAttendingProvider = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);
            // ValueMember and DisplayMember are set before DataSource so the binding uses the
            // intended columns from the start. The property getters read the ID columns through
            // DataRowView regardless.
            cboAttendingProvider.ValueMember = "ProviderID";
            cboAttendingProvider.DisplayMember = "Name";
            cboAttendingProvider.DataSource = dt_AttendingProviders;

            ComboBox cboRequestingProvider = ((ComboBox)this.ht_Controls["cboRequestingProvider"]);
            cboRequestingProvider.ValueMember = "ProviderID";
            cboRequestingProvider.DisplayMember = "Name";
            cboRequestingProvider.DataSource = dt_RequestingProviders;

            ComboBox cboFeeSchedule = ((ComboBox)this.ht_Controls["cboFeeSchedule"]);
            cboFeeSchedule.ValueMember = "FeeScheduleID";
            cboFeeSchedule.DisplayMember = "Name";
            cboFeeSchedule.DataSource = dt_FeeSchedules;

            ComboBox cboPayor = ((ComboBox)this.ht_Controls["cboPayor"]);
            cboPayor.ValueMember = "PayorID";
            cboPayor.DisplayMember = "Name";
            cboPayor.DataSource = dt_Payors;
        }

        private void RunLoadAttendingProviders()
        {
            // Runs on a worker thread under LoadOfficeData and on the caller's thread under
            // ReloadAttendingProviders. Archived providers are filtered out before the rows are
            // built.
            IEnumerable<clsAttendingProviderData> AttendingProviders = new AttendingProvider().GetAttendingProviders(MibemexVariables.GetData<string>("OfficeID"));
            AttendingProviders = AttendingProviders.Where(AP => !AP.Archive);

            dt_AttendingProviders = new DataTable();
            dt_AttendingProviders.Columns.Add(new DataColumn("ProviderID", typeof(string)));
            dt_AttendingProviders.Columns.Add(new DataColumn("Name", typeof(string)));
            dt_AttendingProviders.Columns.Add(new DataColumn("DefaultFeeSchedule", typeof(string)));

            // The placeholder row goes first, so index 0 of the bound combo is always the blank
            // choice that the setters reach with "".
            DataRow dr = dt_AttendingProviders.NewRow();
            dr["ProviderID"] = "";
            dr["Name"] = "";
            dr["DefaultFeeSchedule"] = "";

            dt_AttendingProviders.Rows.Add(dr);

            if (AttendingProviders != null)
            {
                foreach (clsAttendingProviderData Provider in AttendingProviders)
                {
                    dr = dt_AttendingProviders.NewRow();
                    dr["ProviderID"] = Provider.ProviderID;
                    // The display name is the last name, a comma, the first name, then # and the
                    // ID, for example "LastName, FirstName #P1", so providers with the same name
                    // remain distinguishable.
                    dr["Name"] = Provider.LastName + ", " + Provider.FirstName + " #" + Provider.ProviderID;
                    dr["DefaultFeeSchedule"] = Provider.FeeScheduleID;

                    dt_AttendingProviders.Rows.Add(dr);
                }
            }
        }

        private void RunLoadRequestingProviders()
        {
            // Builds the same table shape as the attending list, without the fee schedule column;
            // archived requesting providers are dropped.
            IEnumerable<clsProvidersRequestingData> Providers = new ProvidersRequesting().GetProvidersRequesting(MibemexVariables.GetData<string>("OfficeID"));
            Providers = Providers.Where(RP => !RP.Archive);

            dt_RequestingProviders = new DataTable();
            dt_RequestingProviders.Columns.Add(new DataColumn("ProviderID", typeof(string)));
            dt_RequestingProviders.Columns.Add(new DataColumn("Name", typeof(string)));

            DataRow dr = dt_RequestingProviders.NewRow();
            dr["ProviderID"] = "";
            dr["Name"] = "";

            dt_RequestingProviders.Rows.Add(dr);

            if (Providers != null)
            {
                foreach (clsProvidersRequestingData Provider in Providers)
                {
                    dr = dt_RequestingProviders.NewRow();
                    dr["ProviderID"] = Provider.ProviderID;
                    dr["Name"] = Provider.LastName + ", " + Provider.FirstName + " #" + Provider.ProviderID;

                    dt_RequestingProviders.Rows.Add(dr);
                }
            }
        }

        private void RunLoadUsers()
        {
        }

        private void RunLoadFeeSchedules()
        {
            IEnumerable<clsFeeScheduleWithoutXMLData> Schedules = new FeeSchedules().GetFeeSchedulesWithoutXML(MibemexVariables.GetData<string>("OfficeID"));

            // Returning here, before any table is created, leaves dt_FeeSchedules at its previous
            // value, which is null on the first load.
            if (Schedules == null)
            {
                return;
            }

            dt_FeeSchedules = new DataTable();
            dt_FeeSchedules.Columns.Add(new DataColumn("FeeScheduleID", typeof(string)));
            dt_FeeSchedules.Columns.Add(new DataColumn("Name", typeof(string)));

            DataRow dr = dt_FeeSchedules.NewRow();
            dr["FeeScheduleID"] = "";
            // The placeholder row shows a single space as its name, and its FeeScheduleID is "".
            dr["Name"] = " ";

            dt_FeeSchedules.Rows.Add(dr);

            foreach (clsFeeScheduleWithoutXMLData Schedule in Schedules)
            {
                dr = dt_FeeSchedules.NewRow();
                dr["FeeScheduleID"] = Schedule.FeeScheduleID;
                dr["Name"] = Schedule.FeeScheduleName;

                dt_FeeSchedules.Rows.Add(dr);
            }
        }

        private void RunLoadPayors()
        {
            // Every returned payor is kept; unlike the provider loaders, this one has no archive
            // filter.
            IEnumerable<clsPayorsData> Payors = new Payors().GetPayors(MibemexVariables.GetData<string>("OfficeID"));

            dt_Payors = new DataTable();
            dt_Payors.Columns.Add(new DataColumn("PayorID", typeof(string)));
            dt_Payors.Columns.Add(new DataColumn("Name", typeof(string)));

            DataRow dr = dt_Payors.NewRow();
            dr["PayorID"] = "";
            dr["Name"] = "";

            dt_Payors.Rows.Add(dr);

            if (Payors != null)
            {
                foreach (clsPayorsData Payor in Payors)
                {
                    dr = dt_Payors.NewRow();
                    dr["PayorID"] = Payor.PayorID;
                    dr["Name"] = Payor.PayorName;

                    dt_Payors.Rows.Add(dr);
                }
            }
        }

        #endregion

        #region Patient Data Load

        public void GetPatientData(bool _IsLoading)
        {
            // The list is fetched only while loading or while the ID has at most one character,
            // and otherwise the cache is reused. Typing "4" and then "42" fetches on "4" and
            // reuses the list on "42"; clearing the box (length 0) fetches again.
            if (PatientID.Length <= 1 | _IsLoading)
            {
                Mibemex.DataAccess.Office.Patient.Patient patient = new Mibemex.DataAccess.Office.Patient.Patient();
                PatientData = patient.GetPatients(MibemexVariables.GetData<string>("OfficeID"));
            }

            // When a load returns no list, the fields reset to defaults: no names, male, no birth
            // date and a new patient.
            if (PatientData == null & _IsLoading)
            {
                this.PatientFirstName = "";
                this.PatientLastName = "";
                this.PatientGender = true;
                this.PatientDOB = null;
                this.PatientStatus = false;
            }
            else if (PatientData != null)
            {
                // Matching is exact on PatientID, and the first match wins.
                var Data = PatientData.Where(o => o.PatientID == this.PatientID);

                if (Data.Any())
                {
                    clsPatientData Patient = Data.First();

                    this.PatientFirstName = Patient.FirstName;
                    this.PatientLastName = Patient.LastName;
                    // Gender is male only when the stored text equals "male" after lower-casing;
                    // any other value selects female.
                    this.PatientGender = Patient.Gender.ToLower() == "male";
                    this.PatientDOB = Patient.DOB.ToDateTime();
                    // A patient found in the list is always marked established.
                    this.PatientStatus = true;
                }
                else
                {
                    // An ID with no match clears the fields the same way, so a partly typed ID
                    // blanks the form until it matches.
                    this.PatientFirstName = "";
                    this.PatientLastName = "";
                    this.PatientGender = true;
                    this.PatientDOB = null;
                    this.PatientStatus = false;
                }
            }
            else
            {
                this.PatientFirstName = "";
                this.PatientLastName = "";
                this.PatientGender = true;
                this.PatientDOB = null;
                this.PatientStatus = false;
            }
        }

        #endregion

        #region Connect to Attending Provider Server

        public void ReloadAttendingProviders()
        {
            // The provider query runs on the calling thread, which may be a worker. Invoke then
            // runs only the rebinding on the combo's UI thread and blocks until it finishes.
            this.RunLoadAttendingProviders();

            ComboBox cboAttendingProvider = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);
            cboAttendingProvider.Invoke((MethodInvoker)(() =>
            {
                //Assign source data
                cboAttendingProvider.ValueMember = "ProviderID";
                cboAttendingProvider.DisplayMember = "Name";
                // dt_AttendingProviders now refers to the newly built table, so the combo's rows
                // come from the fresh query.
                cboAttendingProvider.DataSource = dt_AttendingProviders;
            }));
        }

        public void SetVisibleAdditionalProviders()
        {
            ComboBox cboAttendingProvider = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);

            //Remove selected provider and neutral
            if ((cboAttendingProvider.SelectedItem != null) && (((DataRowView)cboAttendingProvider.SelectedItem)["Name"].ToString().Trim().Length > 0))
            {
                // Works on a copy, so the table bound to the attending-provider combo keeps all of
                // its rows.
                var providers = dt_AttendingProviders.Copy();

                DataRow removeRow =
                    providers.AsEnumerable().Where(
                        o => o["ProviderID"].Equals(((DataRowView)cboAttendingProvider.SelectedItem)["ProviderID"])).FirstOrDefault();

                //Remove row from list so it cannot be chosen twice
                providers.Rows.Remove(removeRow);
            }
        }

        #endregion
    }
}
