/*
 * Keeps the state of a WinForms patient screen. It maps control names to controls, found by
 * walking the form's control tree, and exposes typed properties that read and write those
 * controls. Most setters also copy the value into shared MibemexVariables records (patient data,
 * visit master, visit final, calculator) and raise OnFieldChange. The constructor builds a small
 * XDocument skeleton and loads the service type, sub-service type and addon lists into
 * MibemexVariables once per session, then stores the bound iPatient screen that backs Visit and
 * Service. Service types appear in a TreeView built recursively by level and parent ID, each
 * node's Tag holding a serviceSubservicePoint, and ReloadServiceTypes rebuilds that tree for the
 * visit date's year. Question answer counts come from the XML of the attached question object.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;
using Mibemex.UIControls;
using Mibemex.Business.Questions;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Visit_Final;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.Business.Calculator;
using Mibemex.DataAccess.Office.Document;
using System.ComponentModel;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.SubServiceTypes;
using System.Data;
using Mibemex.Business.Patient;

namespace Mibemex.Business.Patient
{
    /// <summary>
    /// Screen-state wrapper for the patient screen. Every control is looked up by name in
    /// ht_Controls, so property accessors throw NullReferenceException until SetControls has
    /// registered that name. Most setters also push the value into the shared MibemexVariables
    /// records and then raise OnFieldChange.
    /// </summary>
    public class clsPatientXML 
        : INotifyPropertyChanged
    {
        #region Private Variables
        // Controls
        private ThreadWaiter tw_PatientLoad;

        /// <summary>
        /// A parameterless void delegate type; the public noClearing field holds an instance of it.
        /// </summary>
        public delegate void clearNo();

        /// <summary>
        /// Keyed by each control's Name. SetControls fills it, and the first control found under a
        /// given name wins. Hashtable returns null for an absent key, so the casts in the accessors
        /// yield null rather than throwing.
        /// </summary>
        private Hashtable ht_Controls;

        // Patient XML
        private System.Xml.Linq.XDocument xdoc_Patient;
        /// <summary>
        /// Counts instances that have not yet been finalized: the constructor increments it and the
        /// finalizer decrements it.
        /// </summary>
        static private int numInstances;
        /// <summary>
        /// Copies the count at construction, so numbers can repeat. For example, create A (1) and B
        /// (2); after A is finalized the count is 1, so a new C also gets 2.
        /// </summary>
        private int instanceNum;
        #region Data
        /// <summary>
        /// Name of the root element that CreateXML adds to xdoc_Patient.
        /// </summary>
        private string m_strPatient = "Patient";
        /// <summary>
        /// Name of the root's first child element, created empty by CreateXML.
        /// </summary>
        private string m_auditedDocument = "AuditedDocumentID";

        /// <summary>
        /// The bound screen. Visit and Service read and write through it, so both throw while it is
        /// null.
        /// </summary>
        private iPatient _Patient;
        private Mibemex.DataAccess.Office.Document.clsDocumentsData _AuditedDocument;
        /// <summary>
        /// Set only through auditedDocumentID, which setAuditedDocument and clearAuditedDocument
        /// use; clearing stores "" rather than null.
        /// </summary>
        private string _auditedDocumentID;
        /// <summary>
        /// Backs ServiceTypeID; kept separately from Service, and neither updates the other.
        /// </summary>
        private int _ServiceTypeID;
        /// <summary>
        /// Starts at 1 and has no setter here, so HistoryScreenID returns 1.
        /// </summary>
        private int _HistoryScreenID = 1;
        /// <summary>
        /// Backs SplitVisitValid. It is separate from the SplitVisit auto-property and from
        /// IsSplitVisit(), which reads the checkbox.
        /// </summary>
        private bool bool_IsSplitVisit;

        /// <summary>
        /// Raised here only by the SplitVisitValid setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Receives the control that changed (or a tree node, or null for ServiceTypeID) and the
        /// matching fieldType value.
        /// </summary>
        public event Change OnFieldChange;
        #endregion

        // Tables
        private DataTable dt_AttendingProviders = new DataTable();
        private DataTable dt_RequestingProviders = new DataTable();
        private DataTable dt_Users = new DataTable();
        private DataTable dt_FeeSchedules = new DataTable();
        private DataTable dt_Payors = new DataTable();
        private DataTable dt_Residents = new DataTable();

        private object lockobj = new object();
        #endregion


        #region Constructor/Destructor
        /// <summary>
        /// Set from outside; getNumberYes and getNumberNo return 0 while it is null.
        /// </summary>
        public Mibemex.Business.Questions.clsQuestionsXML question;
        public clearNo noClearing;

        /// <summary>
        /// The order matters: the XDocument must exist before CreateXML adds to it. LoadTables may
        /// block on loader threads. ht_Controls starts empty, so control-backed members fail until
        /// SetControls runs.
        /// </summary>
        public clsPatientXML(iPatient boundScreen)
        {
            numInstances++;
            instanceNum = numInstances;

            xdoc_Patient = new XDocument();

            CreateXML();
            // On the first instance in a session this blocks the constructor while the lists load;
            // later instances return at once.
            LoadTables();
            ht_Controls = new Hashtable();
            this._Patient = boundScreen;
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread at an unpredictable time, so
        /// numInstances lags behind the instances actually in use.
        /// </summary>
        ~clsPatientXML()
        {
            numInstances--;

        }

        public void cleanUp()
        {
        }
        #endregion Constructor/Destructor


        #region Public Functions
        

        /// <summary>
        /// Produces &lt;Patient&gt;&lt;AuditedDocumentID/&gt;&lt;PreventiveSplitVisitQuestions
        /// Valid=""/&gt;&lt;/Patient&gt;. An XDocument allows only one root element, so a second
        /// call would throw InvalidOperationException.
        /// </summary>
        private void CreateXML()
        {
            xdoc_Patient.Add(new System.Xml.Linq.XElement(m_strPatient,
                new System.Xml.Linq.XElement(m_auditedDocument),
                new System.Xml.Linq.XElement("PreventiveSplitVisitQuestions",
                    new XAttribute("Valid", "")
                )));
        }

        /// <summary>
        /// Returns the live document, not a copy, so changes a caller makes are seen by every later
        /// reader.
        /// </summary>
        public System.Xml.Linq.XDocument PatientXML
        {
            get { return this.xdoc_Patient; }
        }

        private void UpdateCode()
        {
        }
        /// <summary>
        /// Reads the NumYes attribute of element "Question" + ID under the Questions root; ID 7
        /// looks up Question7. It returns 0 when question, its XML or that element is missing. A
        /// missing Questions root or NumYes attribute still throws, because Element and Attribute
        /// return null.
        /// </summary>
        public int getNumberYes(int QuestionID)
        {
            if (this.question == null)
            {
                return 0;
            }
            if (this.question.QuestionXML == null)
            {
                return 0;
            }
            if (this.question.QuestionXML.Element("Questions").Element("Question" + QuestionID.ToString()) == null)
            {
                return 0;
            }

            // The element is looked up a second time here; the check above only guards that it
            // exists.
            return DataConversion.ToInteger(this.question.QuestionXML.Element("Questions").Element("Question" + QuestionID.ToString()).Attribute("NumYes").Value);
        }
        /// <summary>
        /// Same lookup as getNumberYes but reads the NumNo attribute, with the same 0 results and
        /// the same throwing cases.
        /// </summary>
        public int getNumberNo(int QuestionID)
        {
            if (this.question == null)
            {
                return 0;
            }
            if (this.question.QuestionXML == null)
            {
                return 0;
            }
            if (this.question.QuestionXML.Element("Questions").Element("Question" + QuestionID.ToString()) == null)
            {
                return 0;
            }

            return DataConversion.ToInteger(this.question.QuestionXML.Element("Questions").Element("Question" + QuestionID.ToString()).Attribute("NumNo").Value);
        }

        #region Controls Properties

        /// <summary>
        /// Three-valued: isNull is tested first, so a null state wins over IsYes; otherwise the
        /// result is IsYes.
        /// </summary>
        public bool? isTransportingNeonate
        {
            get
            {
                ctrlPatientQuestion ctrl_returnValue = (ctrlPatientQuestion)this.ht_Controls["ctrlTransportingNeonate"];
                if (ctrl_returnValue.isNull)
                {
                    return null;
                }
                else if (ctrl_returnValue.IsYes)
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Lifted bool? comparisons: true and false set IsYes, and only null sets isNull.
                // Any other effect on isNull depends on ctrlPatientQuestion.
                if (value == true)
                {
                    ((ctrlPatientQuestion)this.ht_Controls["ctrlTransportingNeonate"]).IsYes = true;
                }
                else if (value == false)
                {
                    ((ctrlPatientQuestion)this.ht_Controls["ctrlTransportingNeonate"]).IsYes = false;
                }
                else if (value == null)
                {
                    ((ctrlPatientQuestion)this.ht_Controls["ctrlTransportingNeonate"]).isNull = true;
                }
            }
        }
        /// <summary>
        /// The setter always writes both the PatientData and the VisitMasterData records and raises
        /// OnFieldChange, even when the text already matched.
        /// </summary>
        public string PatientID
        {
            get { return ((TextBox)this.ht_Controls["txtPatientID"]).Text; }
            set
            {
                // The TextBox is written only when the text differs, so assigning the current
                // value leaves the control untouched.
                if (((TextBox)this.ht_Controls["txtPatientID"]).Text != value) { ((TextBox)this.ht_Controls["txtPatientID"]).Text = value; }
                MibemexVariables.GetData<clsPatientData>("PatientData").PatientID = value;
                MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").PatientID = value;
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["txtPatientID"], fieldType.PatientID);
                }
            }
        }


        /// <summary>
        /// Unlike PatientID, this copies into the PatientData record only.
        /// </summary>
        public string PatientFirstName
        {
            get { 
                string s = ((TextBox)this.ht_Controls["txtFirstName"]).Text; 
                return s; 
            }
            set
            {
                if (((TextBox)this.ht_Controls["txtFirstName"]).Text != value) { ((TextBox)this.ht_Controls["txtFirstName"]).Text = value; }
                MibemexVariables.GetData<clsPatientData>("PatientData").FirstName = value;
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["txtFirstName"], fieldType.PatientFirstName);
                }
            }
        }

        /// <summary>
        /// Writes the control and PatientData.LastName, then raises OnFieldChange with the
        /// last-name TextBox.
        /// </summary>
        public string PatientLastName
        {
            get { return ((TextBox)this.ht_Controls["txtLastName"]).Text; }
            set
            {
                if (((TextBox)this.ht_Controls["txtLastName"]).Text != value) { ((TextBox)this.ht_Controls["txtLastName"]).Text = value; }
                MibemexVariables.GetData<clsPatientData>("PatientData").LastName = value;
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["txtLastName"], fieldType.PatientLastName);
                }
            }
        }


        /// <summary>
        /// Returns a boxed DateTime, or null when the picker is empty or reading it throws.
        /// </summary>
        public object PatientDOB
        {
            get { 
                try
                {
                    return ((NullableDateTimePicker)this.ht_Controls["dtpDOB"]).Value.Value;
                }
                catch { return null; }
            }
            set
            {
                // val and value are both object, so != compares references; two boxed equal dates
                // count as different, and the picker is assigned again.
                object val = ((NullableDateTimePicker)this.ht_Controls["dtpDOB"]).Value;

                try
                {
                    // The cast accepts only null or a DateTime; any other type throws
                    // InvalidCastException, and the catch clears the picker.
                    if (val != value) { ((NullableDateTimePicker)this.ht_Controls["dtpDOB"]).Value = (DateTime?)value; }
                }
                catch
                {
                    ((NullableDateTimePicker)this.ht_Controls["dtpDOB"]).Value = null;
                }
                // Stores the date as a current-culture short date string, or "" for null. A value
                // that is neither null nor DateTime was cleared in the catch above but throws
                // InvalidCastException here.
                MibemexVariables.GetData<clsPatientData>("PatientData").DOB = value == null ? "" : ((DateTime)value).ToShortDateString();
                // The CPT code is recalculated before OnFieldChange fires, so handlers see the
                // updated calculator.
                MibemexVariables.GetData<clsMibemexCalculator>("Calculator").CalculateCPTCode();
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["dtpDOB"], fieldType.PatientDOB);
                }
            }
        }
        /// <summary>
        /// true means Male. Both radio buttons are set explicitly rather than relying on group
        /// behaviour.
        /// </summary>
        public bool PatientGender
        {
            get { return ((RadioButton)this.ht_Controls["rbtnMale"]).Checked; }
            set
            {
                if (((RadioButton)this.ht_Controls["rbtnMale"]).Checked != value)
                {
                    ((RadioButton)this.ht_Controls["rbtnMale"]).Checked = value;
                    ((RadioButton)this.ht_Controls["rbtnFemale"]).Checked = !value;
                }
                // The Male/Female string is written and the CPT code recalculated on every set,
                // even when the buttons already matched.
                MibemexVariables.GetData<clsPatientData>("PatientData").Gender = value == true ? "Male" : "Female";
                MibemexVariables.GetData<clsMibemexCalculator>("Calculator").CalculateCPTCode();
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["rbtnMale"], fieldType.PatientGender);
                }
            }
        }
        /// <summary>
        /// true means Established. The getter reads rbtnEstablished, but OnFieldChange receives
        /// rbtnNew as the sender.
        /// </summary>
        public bool PatientStatus
        {
            get { return ((RadioButton)this.ht_Controls["rbtnEstablished"]).Checked; }
            set
            {
                if (((RadioButton)this.ht_Controls["rbtnEstablished"]).Checked != value)
                {
                    ((RadioButton)this.ht_Controls["rbtnNew"]).Checked = !value;
                    ((RadioButton)this.ht_Controls["rbtnEstablished"]).Checked = value;
                }
                // Stored on the visit master record as "Established" or "New", followed by a CPT
                // recalculation.
                MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").Status = value == true ? "Established" : "New";
                MibemexVariables.GetData<clsMibemexCalculator>("Calculator").CalculateCPTCode();
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["rbtnNew"], fieldType.PatientStatus);
                }
            }
        }
                
        /// <summary>
        /// The combo's items must be DataRowView rows; the ProviderID column is read from the
        /// selected row.
        /// </summary>
        public string AttendingProviderID
        {
            get {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["ProviderID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);
                // Searches only when nothing is selected or the selected ID differs. With rows
                // whose ProviderID is 5 and 12, value "12" selects the second row; an unmatched
                // value clears the selection, and duplicate IDs pick the first. No shared record
                // is written, unlike PayorID.
                if (cbo.SelectedItem == null || (((DataRowView)cbo.SelectedItem)["ProviderID"].ToString() != value))
                {
                    IEnumerable<DataRowView> result =
                        from o
                        in cbo.Items.Cast<DataRowView>()
                        where o["ProviderID"].ToString() == value
                        select o;
                    if (result.Any())
                    {
                        cbo.SelectedItem = result.First();
                    }
                    else
                    {
                        cbo.SelectedItem = null;
                    }
                }
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["cboAttendingProvider"], fieldType.AttendingProvider);
                }
            }            
        }

        /// <summary>
        /// Name column of the selected attending-provider row, or "" when none is selected.
        /// </summary>
        public string AttendingProviderName
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["Name"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Stores the object on the visit, then selects the combo row with its ProviderID. A null
        /// value passes "", which clears the selection unless some row has an empty ProviderID.
        /// </summary>
        public clsProvidersRequestingData RequestingProvider
        {
            get { return this.Visit.RequestingProvider;  }
            set
            {
                this.Visit.RequestingProvider = value;
                this.RequestingProviderID = value != null ? value.ProviderID : "";
            }
        }
        
        /// <summary>
        /// Read from the combo's selected row, so it can differ from Visit.RequestingProvider if
        /// the combo had no matching row.
        /// </summary>
        public string RequestingProviderID
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboRequestingProvider"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["ProviderID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboRequestingProvider"]);
                // Same matching rule as AttendingProviderID: the first row with an equal
                // ProviderID string is selected, otherwise the selection is cleared.
                if (cbo.SelectedItem == null || (((DataRowView)cbo.SelectedItem)["ProviderID"].ToString() != value))
                {
                    IEnumerable<DataRowView> result =
                        from o
                        in cbo.Items.Cast<DataRowView>()
                        where o["ProviderID"].ToString() == value
                        select o;
                    if (result.Any())
                    {
                        cbo.SelectedItem = result.First();
                    }
                    else
                    {
                        cbo.SelectedItem = null;
                    }
                }
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["cboRequestingProvider"], fieldType.RequestingProvider);
                }
            }
        }

        #region Provider's Default RVU Setting Read-only Property

        /// <summary>
        /// Reads the ProviderDefaultExam column of the selected attending-provider row; a DBNull
        /// value also comes back as "" through ToString.
        /// </summary>
        public string AttendingProviderDefaultExamID
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboAttendingProvider"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["ProviderDefaultExam"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
       
        #endregion

        /// <summary>
        /// Name column of the selected requesting-provider row, or "" when none is selected.
        /// </summary>
        public string RequestingProviderName
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboRequestingProvider"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["Name"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// The PayorID column of the selected payor row, or "" when none is selected.
        /// </summary>
        public string PayorID
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboPayor"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["PayorID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboPayor"]);
                if (cbo.SelectedItem == null || (((DataRowView)cbo.SelectedItem)["PayorID"].ToString() != value))
                {
                    IEnumerable<DataRowView> result =
                        from o
                        in cbo.Items.Cast<DataRowView>()
                        where o["PayorID"].ToString() == value
                        select o;
                    if (result.Any())
                    {
                        cbo.SelectedItem = result.First();
                    }
                    else
                    {
                        cbo.SelectedItem = null;
                    }
                }
                // The requested value is stored even when no row matched, so the visit record and
                // the combo can then disagree.
                MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").PayorID = value;
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["cboPayor"], fieldType.Payor);
                }
            }            
        }

        /// <summary>
        /// Name column of the selected payor row, or "" when none is selected.
        /// </summary>
        public string PayorName
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboPayor"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["Name"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Read from the cboReviewer combo's Name column; there is no setter.
        /// </summary>
        public string UserName
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboReviewer"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["Name"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// The FeeScheduleID column of the selected row, or "" when none is selected.
        /// </summary>
        public string FeeScheduleID
        {
            get
            {
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboFeeSchedule"]);
                if (cbo.SelectedItem != null)
                {
                    return ((DataRowView)cbo.SelectedItem)["FeeScheduleID"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set { 
                ComboBox cbo = ((ComboBox)this.ht_Controls["cboFeeSchedule"]);
                if (cbo.SelectedItem == null || (cbo.SelectedItem != null && ((DataRowView)cbo.SelectedItem)["FeeScheduleID"].ToString() != value))
                {
                    IEnumerable<DataRowView> result =
                        from o
                        in cbo.Items.Cast<DataRowView>()
                        where o["FeeScheduleID"].ToString() == value
                        select o;
                    if (result.Any())
                    {
                        cbo.SelectedItem = result.First();
                    }
                    else
                    {
                        cbo.SelectedItem = null;
                    }
                }
                // As with PayorID, VisitFinalData receives the requested ID whether or not a combo
                // row matched.
                MibemexVariables.GetData<clsVisitFinalData>("VisitFinalData").FeeScheduleID = value;
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["cboFeeSchedule"], fieldType.Feeschedule);
                }
            }
        }

        /// <summary>
        /// Returns null.
        /// </summary>
        public System.Xml.Linq.XDocument FeeScheduleData
        {
            get { return null; }
         }

        /// <summary>
        /// Replacing the screen redirects Visit and Service to the new object.
        /// </summary>
        public iPatient PatientScreen
        {
            get
            {
                return _Patient;
            }
            set
            {
                _Patient = value;
            }
        }

        /// <summary>
        /// Pass-through to the bound screen; null is possible, and ServiceTypeID checks for it.
        /// </summary>
        public Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData Visit
        {
            get
            {
                return this._Patient.Visit;
            }
            set
            {
                this._Patient.Visit = value;
            }
        }

        public clsDocumentsData AuditedDocument
        {
            get 
            {
                return _AuditedDocument;
            }
            set
            {
                _AuditedDocument = value;
            }
        }

        public string auditedDocumentID
        {
            get
            {
                return _auditedDocumentID;
            }
            set
            {
                _auditedDocumentID = value;
            }
        }

        public bool IsResetting { get; set; }

        /// <summary>
        /// Walks Service.Parent upward, nearest parent first. For service C under B under A it
        /// returns [B.ServiceTypeID, A.ServiceTypeID]. Service itself is excluded, and the list is
        /// empty when there is no service or no parent.
        /// </summary>
        public List<int> Parents
        {
            get
            {
                if (this.Service != null)
                {
                    if (this.Service.Parent != null)
                    {
                        List<int> list_Parents = new List<int>();
                        clsServiceTypesData _Parent = this.Service.Parent;
                        while (_Parent != null)
                        {
                            list_Parents.Add(_Parent.ServiceTypeID);
                            _Parent = _Parent.Parent;
                        }
                        return list_Parents;
                    }
                }
                return new List<int>();
            }
        }


        /// <summary>
        /// Pass-through to the bound screen; SetServiceType assigns it from the selected tree node.
        /// </summary>
        public clsServiceTypesData Service
        {
            get
            {
                return _Patient.Service;
            }
            set
            {
                _Patient.Service = value;
            }
        }


        /// <summary>
        /// Copies into the visit when one exists. It does not change the tree selection or Service;
        /// OnFieldChange receives the tree's selected node, or null when nothing is selected.
        /// </summary>
        public int ServiceTypeID
        {
            get
            {
                return _ServiceTypeID;
            }
            set
            {
                _ServiceTypeID = value;
                if (this.Visit != null) { this.Visit.ServiceTypeID = value; }
                
                if (OnFieldChange != null)
                {
                    if (((System.Windows.Forms.TreeView)this.ht_Controls["lbxServiceType"]).SelectedNode != null)
                    {
                        System.Windows.Forms.TreeNode sl = null;
                        sl = ((System.Windows.Forms.TreeView)this.ht_Controls["lbxServiceType"]).SelectedNode;
                        OnFieldChange(sl, fieldType.ServiceType);
                    }
                    else
                    {
                        OnFieldChange(null, fieldType.ServiceType);
                    }
                }
            }
        }

        /// <summary>
        /// true means Facility. It copies into VisitMasterData.RVUFacility but raises no event and
        /// does not recalculate.
        /// </summary>
        public bool RVULocation
        {
            get { return ((RadioButton)this.ht_Controls["rbtnFacility"]).Checked; }
            set
            {
                if (((RadioButton)this.ht_Controls["rbtnFacility"]).Checked != value)
                {
                    ((RadioButton)this.ht_Controls["rbtnFacility"]).Checked = value;
                    ((RadioButton)this.ht_Controls["rbtnNonFacility"]).Checked = !value;
                }
                MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").RVUFacility = value;
            }
        }

        /// <summary>
        /// Stored twice: under its own "VisitDate" key and on VisitMasterData. ReloadServiceTypes
        /// uses the picker's year, while getSubserviceType filters by the record's date. A
        /// DateTimePicker throws ArgumentOutOfRangeException outside its MinDate to MaxDate range.
        /// </summary>
        public DateTime VisitDate
        {
            get { return ((DateTimePicker)this.ht_Controls["dtpVisitDate"]).Value; }
            set
            {
                if (((DateTimePicker)this.ht_Controls["dtpVisitDate"]).Value != value) { ((DateTimePicker)this.ht_Controls["dtpVisitDate"]).Value = value; }
                MibemexVariables.SetData<DateTime>("VisitDate", value);
                MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").VisitDate = value;
                if (OnFieldChange != null)
                {
                    OnFieldChange(this.ht_Controls["dtpVisitDate"], fieldType.VisitDate);
                }
            }
        }


        /// <summary>
        /// Raises PropertyChanged on every set, including when the value is unchanged.
        /// </summary>
        public bool SplitVisitValid
        {
            get { return this.bool_IsSplitVisit; }
            set
            {
                this.bool_IsSplitVisit = value;
                NotifyPropertyChanged("SplitVisitValid");
            }
        }

        /// <summary>
        /// A plain flag with no link to the cbxSplitVisit checkbox or to SplitVisitValid.
        /// </summary>
        public bool SplitVisit { get; set; }

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Reads the checkbox directly, so it reflects the UI rather than either split-visit
        /// property.
        /// </summary>
        public bool IsSplitVisit()
        {
            return ((CheckBox)this.ht_Controls["cbxSplitVisit"]).Checked;
        }

        /// <summary>
        /// Reads and writes the checkbox only: no shared record and no OnFieldChange.
        /// </summary>
        public bool isSharedVisit
        {
            get {
            return ((CheckBox)this.ht_Controls["cbxSharedVisit"]).Checked;
        }
            set { 
                ((CheckBox)this.ht_Controls["cbxSharedVisit"]).Checked = value; }
        }

        /// <summary>
        /// Stores the ID and shows the name. It leaves the AuditedDocument property and the
        /// AuditedDocumentID XML element unchanged, and a null argument throws.
        /// </summary>
        public void setAuditedDocument(Mibemex.DataAccess.Office.Document.clsDocumentsData dat)
        {
            this.auditedDocumentID = dat.DocumentID;
            ((System.Windows.Forms.TextBox)this.ht_Controls["txtDocument"]).Text = dat.DocumentName;
        }
        
        /// <summary>
        /// Resets the ID to "" and empties the document TextBox; the AuditedDocument property is
        /// left as it was.
        /// </summary>
        public void clearAuditedDocument()
        {
            this.auditedDocumentID = "";
            ((System.Windows.Forms.TextBox)this.ht_Controls["txtDocument"]).Text = "";
        }

        #endregion

        #region Control Functions
        /// <summary>
        /// Depth-first walk over the whole control tree. Calling it again adds only names not
        /// already present, so an entry still points at the old control after a replacement with
        /// the same name.
        /// </summary>
        public void SetControls(System.Windows.Forms.Control.ControlCollection _Controls)
        {
            foreach (System.Windows.Forms.Control ctrl in _Controls)
            {
                if (!this.ht_Controls.Contains(ctrl.Name))
                {
                    this.ht_Controls.Add(ctrl.Name, ctrl);
                }
                if (ctrl.HasChildren)
                {
                    SetControls(ctrl.Controls);
                }
            }
        }

        /// <summary>
        /// Highlights Button to Red
        /// </summary>
        /// <param name="_bttn">Button in Form to Highlight</param>
        private void HighlightButton(System.Windows.Forms.Button _bttn)
        {
            // FlatAppearance border settings apply only with FlatStyle.Flat, which is set last.
            _bttn.ForeColor = System.Drawing.Color.White;
            _bttn.BackColor = System.Drawing.Color.Maroon;
            _bttn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            _bttn.FlatAppearance.BorderSize = 2;
            _bttn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        }

        /// <summary>
        /// Remove Highlighted Button
        /// </summary>
        /// <param name="_bttn">Button in Form to Remove its Highlight</param>
        private void RemoveHighlightButton(System.Windows.Forms.Button _bttn)
        {
            // Restores standard style and visual-style back colour; the flat border settings are
            // left as they were and have no effect outside Flat style.
            _bttn.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            _bttn.UseVisualStyleBackColor = true;
            _bttn.ForeColor = System.Drawing.Color.Black;
        }
        #endregion

        #region Public ComboBox Data Loading Functions
        private void LoadTables()
        {
            // Like the history tables, these load once per session and are shared by later
            // instances.
            if (MibemexVariables.DataExists("ServiceTypes") && MibemexVariables.DataExists("SubServiceTypes") && MibemexVariables.DataExists("Addons"))
            {
                return;
            }
            // Loader threads are handed to ThreadWaiter with their count; Wait at the end keeps
            // the constructor from returning before it completes.
            tw_PatientLoad = new ThreadWaiter(500);

            Thread[] myThreads = new Thread[] { 
                new Thread(new ThreadStart(RunLoadServiceTypes)),
                new Thread(new ThreadStart(RunLoadSubServiceTypes)),
                
                new Thread(new ThreadStart(RunLoadOtherQuestions))
            };
            tw_PatientLoad.AddThreads(myThreads, myThreads.Length);
            // Addons load on the calling thread, between registering the worker threads and
            // waiting on them.
            IEnumerable<clsAddonData> Addons = new Addons().getAddons();
            MibemexVariables.SetData<IEnumerable<clsAddonData>>("Addons", Addons);
            tw_PatientLoad.Wait();
        }
        
        /// <summary>
        /// Sorted by ServiceTypeID. The stored value is a deferred orderby query, so every
        /// enumeration re-sorts the loaded source.
        /// </summary>
        private void RunLoadServiceTypes()
        {
            IEnumerable<clsServiceTypesData> ServiceTypes = new ServiceTypes().GetServiceTypes();
            ServiceTypes = from s in ServiceTypes orderby s.ServiceTypeID select s;
            MibemexVariables.SetData<IEnumerable<clsServiceTypesData>>("ServiceTypes", ServiceTypes);
        }
        /// <summary>
        /// Sorted by ID and stored the same deferred way under "SubServiceTypes".
        /// </summary>
        private void RunLoadSubServiceTypes()
        {
            IEnumerable<clsSubServiceTypesData> SubServiceTypes = new SubServiceTypes().GetSubService_Types();
            SubServiceTypes = from s in SubServiceTypes orderby s.ID select s;
            MibemexVariables.SetData<IEnumerable<clsSubServiceTypesData>>("SubServiceTypes", SubServiceTypes);
        }
        
        /// <summary>
        /// Builds one service node whose children are the sub-service types with TypeID equal to
        /// the service's ID. Their BeginDate to EndDate range must include the visit master
        /// record's date, inclusive at both ends. The parent's Tag has a null sub-service; each
        /// child's Tag pairs the service with its sub-service.
        /// </summary>
        private TreeNode getSubserviceType(clsServiceTypesData serviceType, bool ShouldOrderAlphabetically)
        {
            int ServiceTypeID = serviceType.ServiceTypeID;
            TreeNode node = new TreeNode(serviceType.ServiceType);
            serviceSubservicePoint point = new serviceSubservicePoint(serviceType, null);
            node.Tag = point;
            IEnumerable<clsSubServiceTypesData> SubServiceTypes = from s
                                                                  in MibemexVariables.GetData<IEnumerable<clsSubServiceTypesData>>("SubServiceTypes")
                                                                  where (s.TypeID == ServiceTypeID && s.BeginDate <= MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").VisitDate && s.EndDate >= MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").VisitDate)
                                                                  select s;
            if (ShouldOrderAlphabetically)
            {
                SubServiceTypes = from o in SubServiceTypes
                                  orderby o.Type
                                  select o;
            }
            else
            {
                SubServiceTypes = from o in SubServiceTypes
                                  orderby o.ID
                                  select o;
            }
            // When no sub-service matches, the node is returned with no children.
            if (SubServiceTypes.Any())
            {
                foreach (clsSubServiceTypesData SubServiceType in SubServiceTypes)
                {
                    TreeNode node_Sub = new TreeNode(SubServiceType.Type);
                    point = new serviceSubservicePoint(serviceType, SubServiceType);
                    node_Sub.Tag = point;
                    node.Nodes.Add(node_Sub);
                }
            }
            return node;

        }
        
        /// <summary>
        /// Depth-first, pre-order search of curNode's descendants; the first node whose tag's
        /// service ID matches is returned. Every node must carry a serviceSubservicePoint Tag, or
        /// the cast or member access throws.
        /// </summary>
        private TreeNode findNode(TreeNode curNode, int serviceTypeID)
        {
            foreach (TreeNode n in curNode.Nodes)
            {
                if (((serviceSubservicePoint)n.Tag).serviceType.ServiceTypeID == serviceTypeID)
                {
                    return n;
                }
                else if (n.Nodes.Count > 0)
                {
                    TreeNode node = findNode(n, serviceTypeID);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// subserviceTypeID is not used. The loop does not stop at a match, so when an ID appears
        /// under several roots, the match found last wins. For ID 9 under roots 1 and 3, root 3's
        /// node is selected. When nothing matches it returns false and leaves the selection
        /// unchanged.
        /// </summary>
        public bool setServiceSubserviceType(int serviceTypeID, int subserviceTypeID)
        {
            TreeView class_ServiceTypes = (System.Windows.Forms.TreeView)ht_Controls["lbxServiceType"];
            TreeNode node = null;
            foreach (TreeNode n in class_ServiceTypes.Nodes)
            {
                if (((serviceSubservicePoint)n.Tag).serviceType.ServiceTypeID == serviceTypeID)
                {
                    node = n;
                }
                else if (n.Nodes.Count > 0)
                {
                    TreeNode existNode = findNode(n, serviceTypeID);
                    if (existNode != null)
                    {
                        node = existNode;
                    }
                }
            }
            if (node == null)
            {
                return false;
            }
            // Setting SelectedNode raises the TreeView's selection events, so handlers attached to
            // the tree run here.
            class_ServiceTypes.SelectedNode = node;
            return true;
        }

        /// <summary>
        /// Rebuilds the tree for the visit date's year with the "OrderAlphabetically" setting. An empty setting counts as
        /// False. Boolean.Parse throws on any value other than true or false, case-insensitive.
        /// AddRange is marshalled through Invoke, which needs the tree's handle to exist.
        /// </summary>
        public void ReloadServiceTypes()
        {
            TreeView tree = ((System.Windows.Forms.TreeView)this.ht_Controls["lbxServiceType"]);
            // Captured before Clear; the removed node's Tag is still readable afterwards and is
            // used to restore the selection.
            TreeNode oldSelectedNode = tree.SelectedNode;
            tree.Nodes.Clear();

            MibemexConfiguration _Config = new MibemexConfiguration();

            string configValue = _Config.GetValue("OrderAlphabetically", false);
            if (configValue == "") { configValue = "False"; }
            bool ShouldOrder = Boolean.Parse(configValue);
            // Level 1 with parent -1 selects the root services; the year comes from the visit date
            // picker.
            TreeNode[] nodes = clsPatientXML.LoadServiceTypes(tree, 1, -1, ShouldOrder, VisitDate.Year);
            tree.Invoke((MethodInvoker)(() => { tree.Nodes.AddRange(nodes); }));

            // The service type chosen before is chosen again where the new tree has it.
            // Only when nothing ends up selected does the code pick the first root, or show label4
            // and disable the tree if there are no nodes at all.
            if (oldSelectedNode != null) { setServiceSubserviceType(((serviceSubservicePoint)oldSelectedNode.Tag).serviceType.ServiceTypeID, -1); }
            if (tree.SelectedNode == null)
            {
                if (tree.Nodes.Count > 0)
                {
                    tree.SelectedNode = tree.Nodes[0];
                    ((Label)this.ht_Controls["label4"]).Visible = false;
                    tree.Enabled = true;
                }
                else
                {
                    ((Label)this.ht_Controls["label4"]).Visible = true;
                    tree.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds the tree one level at a time. At each call it keeps the services whose
        /// ServiceLevel equals level and whose ParentID equals parent, then recurses with level + 1
        /// and each service's ID. A child whose ServiceLevel is not exactly its parent's level + 1
        /// is never reached.
        /// </summary>
        public static TreeNode[] LoadServiceTypes(TreeView _ServiceTypeListBox, int level, int parent = -1, bool ShouldOrderAlphabetically = false, int serviceYear = -1, Dictionary<int, TreeNode> NodesDict = null)
        {
            // Only a top-level call can pass -1, because the recursion forwards serviceYear
            // unchanged.
            if (serviceYear == -1) { return null; }
            // Month-first and day-first cultures both read 01/01 as the first day of the year, so
            // a service is kept when its date range covers that day. For year Y, a service that
            // ends in the middle of Y is shown, but one that starts later in Y is not.
            DateTime serviceDate = DateTime.Parse("01/01/" + serviceYear.ToString());
            List<TreeNode> nodes = new List<TreeNode>();
            IEnumerable<clsServiceTypesData> allServices = from o in MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes")
                                                           where (o.BeginDate <= serviceDate && o.EndDate >= serviceDate)
                                                           && o.ServiceLevel == level
                                                           && o.ParentID == parent
                                                           select o;
            if (ShouldOrderAlphabetically)
            {
                allServices = from o in allServices
                              orderby o.ServiceType
                              select o;
            }
            else
            {
                allServices = from o in allServices
                              orderby o.ServiceTypeID
                              select o;
            }
            foreach (clsServiceTypesData serviceType in allServices)
            {
                serviceSubservicePoint point = new serviceSubservicePoint(serviceType, null);
                TreeNode node = new TreeNode(serviceType.ServiceType);
                node.Tag = point;
                node.Nodes.AddRange(LoadServiceTypes(_ServiceTypeListBox, level + 1, serviceType.ServiceTypeID, ShouldOrderAlphabetically, serviceYear, NodesDict));
                nodes.Add(node);

                if (NodesDict != null)
                {
                    // Dictionary.Add throws ArgumentException if a ServiceTypeID is already
                    // present.
                    NodesDict.Add(serviceType.ServiceTypeID, node);
                }
            }
            return nodes.ToArray();
        }

        /// <summary>
        /// Keeps the rows for which YearFilter(BeginDate, EndDate) returns true. The same
        /// ExistingServices set is passed through the whole recursion, so each ServiceTypeID
        /// appears at most once in the entire tree.
        /// </summary>
        public static TreeNode[] LoadServiceTypes(TreeView _ServiceTypeListBox, int level, Func<DateTime?, DateTime?, bool> YearFilter, int parent = -1, bool ShouldOrderAlphabetically = false, HashSet<int> ExistingServices = null)
        {
            if (YearFilter == null) { return null; }
            if(ExistingServices == null ) { ExistingServices = new HashSet<int>(); }

            List<TreeNode> nodes = new List<TreeNode>();
            IEnumerable<clsServiceTypesData> allServices = from o in MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes")
                                                           where YearFilter(o.BeginDate, o.EndDate)
                                                           && o.ServiceLevel == level
                                                           && o.ParentID == parent
                                                           select o;
            if (ShouldOrderAlphabetically)
            {
                allServices = from o in allServices
                              orderby o.ServiceType, o.EndDate descending
                              select o;
            }
            else
            {
                // Ordering by EndDate descending after the ID means that, of two rows with ID 4,
                // the later-ending one is added and the other is skipped. Under alphabetical order
                // the tie-break applies only between rows with the same name.
                allServices = from o in allServices
                              orderby o.ServiceTypeID, o.EndDate descending
                              select o;
            }
            foreach (clsServiceTypesData serviceType in allServices)
            {
                if (!ExistingServices.Contains(serviceType.ServiceTypeID)) {

                    serviceSubservicePoint point = new serviceSubservicePoint(serviceType, null);
                    TreeNode node = new TreeNode(serviceType.ServiceType);
                    node.Tag = point;
                    node.Nodes.AddRange(LoadServiceTypes(_ServiceTypeListBox, level + 1, YearFilter, serviceType.ServiceTypeID, ShouldOrderAlphabetically, ExistingServices));
                    nodes.Add(node);
                    // The ID is recorded after its children are built, so the set covers every ID
                    // placed anywhere in the tree so far.
                    ExistingServices.Add(serviceType.ServiceTypeID);
                }
            }
            return nodes.ToArray();
        }

        public int HistoryScreenID
        {
            get { return _HistoryScreenID; }
        }


        /// <summary>
        /// Takes Service from the selected node's Tag; no selection or a null Tag gives null. A Tag
        /// of another type throws InvalidCastException, and ServiceTypeID is not changed.
        /// </summary>
        public void SetServiceType(TreeView _ServiceTypeListBox)
        {
            if (_ServiceTypeListBox.SelectedNode != null)
            {
                serviceSubservicePoint point = (serviceSubservicePoint)_ServiceTypeListBox.SelectedNode.Tag;
                if (point != null)
                {
                    this.Service = point.serviceType;
                }
                else
                {
                    this.Service = null;
                }
            }
            else
            {
                this.Service = null;
            }

        }
        /// <summary>
        /// The argument is a tree node despite its name. The node's Tag service supplies the help
        /// text, or "" when the node, its Tag or the service is null.
        /// </summary>
        public string GetServiceSubserviceTypeHelpText(TreeNode _ServiceTypeListBox)
        {
            if (_ServiceTypeListBox == null) { return ""; }
            if (_ServiceTypeListBox.Tag == null) { return ""; }
            if (((serviceSubservicePoint)_ServiceTypeListBox.Tag).serviceType != null)
            {
                return ((serviceSubservicePoint)_ServiceTypeListBox.Tag).serviceType.HelpText;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// An index of -1 means no selection and gives ""; any other out-of-range index throws. The
        /// item is turned into sub-service data through WindowsControlsFunctions.GetItem.
        /// </summary>
        public string GetSubServiceTypeHelpText(ListBox _SubServiceTypeListBox, int _Index)
        {
            if (_Index != -1)
            {
                object curobj = _SubServiceTypeListBox.Items[_Index];
                WindowsControlsFunctions func = new WindowsControlsFunctions(_SubServiceTypeListBox);
                int _IDsub = func.GetItem<clsSubServiceTypesData>(curobj).ID;
                return (func.GetItem<clsSubServiceTypesData>(curobj)).HelpText;
            }
            else
            {
                return "";
            }
        }

        #endregion

        #region Private Functions
        private void RunLoadOtherQuestions()
        {
        }
        #endregion

        
        /// <summary>
        /// Casting a null lookup result gives null, so this returns null rather than throwing when
        /// no tab control was registered under that name.
        /// </summary>
        public TabControl PatientTabs
        {
            get { return ((TabControl)this.ht_Controls["tabcPatientTabs"]); }
        }

        #endregion
    }
}
