/*
 * Builds and edits an in-memory XML record of a visit's end step, and drives the WinForms controls
 * of the End tab. The record holds time, procedures keyed by ordinal and a provider flag,
 * variance, medical-necessity answers, and provider and reviewer EM code elements. Controls are
 * reached by name through a Hashtable that SetControls fills, so SetControls must run before any
 * control-backed property, Reset, SetVisitData or LoadAuditPrep. LoadTables loads procedures,
 * modifiers, diagnosis codes and fee schedules on background threads into the shared
 * MibemexVariables store, and methods that read those tables call tw_LoadTables.Wait first. Reset
 * clears everything for the next visit, and Save recomputes the variance before copying it to the
 * visit record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Data;

using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.Business.DiagnosisCodeList;
using Mibemex.Business.ProcedureList;
using Mibemex.Business.Decision;
using CPTCodes = Mibemex.DataAccess.Provided.CPTCodes;


namespace Mibemex.Business.End
{
    /// <summary>
    /// The XML helpers touch only the document, but the control-backed properties and loaders write
    /// to WinForms controls and must run on the UI thread unless they marshal through Invoke or
    /// BeginInvoke themselves, as SetProcedureText, LoadModifiers and RunLoadTables do.
    /// </summary>
    public class clsEndXML
    {
        /// <summary>
        /// Reset replaces this document with a new instance, so a reference taken from EndXML
        /// before a Reset still points at the old one.
        /// </summary>
        private XDocument xdoc_End;
        /// <summary>
        /// Maps each control's Name to the control; filled only by SetControls, where the first
        /// control found under a name is kept and later ones with the same name are ignored.
        /// </summary>
        private Hashtable ht_Controls;
        /// <summary>
        /// True only while LoadAuditPrep runs; SetVisitData reads it to decide how
        /// str_EditingProviderEM is applied to the provider list.
        /// </summary>
        private bool bool_IsEditing;
        /// <summary>
        /// SetVisitData, SetProcedureText and LoadModifiers call Wait on this before reading the
        /// shared tables that the thread registered by LoadTables fills.
        /// </summary>
        private ThreadWaiter tw_LoadTables = new ThreadWaiter(500);
        
        /// <summary>
        /// Element and attribute names of the End document; the medical-necessity element is named
        /// "table" and each answered question is stored as a "Row" element inside it.
        /// </summary>
        private string m_strEnd = "End";
        private string m_strTime = "Time";
        private string m_strFaceToFace = "FaceToFace";
        private string m_strCounseling = "Counseling";
        private string m_strProcedures = "Procedures";
        private string m_strProcedure= "Procedure";
        private string m_strVariance = "Variance";
        private string m_strMedicalNecessity = "table";
        private string m_strMet = "Met";
        private string m_strCode = "Code";
        private string m_strFee = "Fee";
        private string m_strRVU = "RVU";
        private string m_strOrdinal = "Ordinal";
        private string m_strPrimary = "Primary";
        private string m_strProvider = "Provider";
        private string m_strModifier = "Modifier";
        private string m_strDiagnosis = "Diagnosis";
        private string m_strProviderEM = "ProviderEM";
        private string m_strReviewerEM = "ReviewerEM";
        private string m_strQuestion = "Row";

        /// <summary>
        /// Starts as "", becomes null after Reset and "" when LoadAuditPrep finds no EM row;
        /// SetVisitData copies it into the provider list except when not editing and it is null.
        /// </summary>
        private string str_EditingProviderEM = "";
        /// <summary>
        /// While true, the ProviderEMList setter does not select a matching code, though it still
        /// clears the selection when no item has the code; Reset sets it back to false.
        /// </summary>
        public bool bool_ProviderEMSet = false;

        /// <summary>
        /// Fee schedule rows bound to the cboFeeSchedule combo; its first row is a blank entry with
        /// an empty ID, built by RunLoadFeeSchedules or passed in to ReloadFeeSchedules.
        /// </summary>
        public DataTable dt_FeeSchedules;
        /// <summary>
        /// Created by LoadMedicalNecessity, so SetListCodes and the click handlers depend on that
        /// method having run first.
        /// </summary>
        private ListBox lbxMNQCodes;
        private Panel pnlQuestions;
        private Panel pnlMNQParent;

        /// <summary>
        /// The document skeleton exists at once, but the controls table stays empty until
        /// SetControls is called.
        /// </summary>
        public clsEndXML()
        {
            this.xdoc_End = new XDocument();
            CreateXML();

            this.ht_Controls = new Hashtable();
        }

        /// <summary>
        /// Produces End with a Time element holding FaceToFace and Counseling, an empty Procedures
        /// list, an empty Variance and a "table" element whose Met attribute is "". An XDocument
        /// holds one root element, so this works only on a new document, which is why Reset creates
        /// one first.
        /// </summary>
        private void CreateXML()
        {
            xdoc_End.Add(new XElement(m_strEnd,
                    new XElement(m_strTime,
                        new XElement(m_strFaceToFace),
                        new XElement(m_strCounseling)),
                    new XElement(m_strProcedures),
                    new XElement(m_strVariance, ""),
                    new XElement(m_strMedicalNecessity, new XAttribute(m_strMet, ""))));
        }

        /// <summary>
        /// A null ordinal becomes "-1", the marker of the EM row that UpdateOrdinals skips and
        /// LoadAuditPrep treats as EM. Primary and Provider are stored as "True" or "False" from
        /// bool.ToString, the same text GetProcedure compares against. No check is made for an
        /// existing row with the same ordinal and side, and lookups then find the first.
        /// </summary>
        public void AddProcedure(string _CodeID, string _Ordinal, double _Fee, double _RVU, bool _bIsProvider, bool _bIsPrimary)
        {
            if (_Ordinal == null)
            {
                _Ordinal = "-1";
            }

            XElement xelmProcedure = new XElement(m_strProcedure,
                    new XAttribute(m_strCode, _CodeID),
                    new XAttribute(m_strFee, _Fee),
                    new XAttribute(m_strRVU, _RVU),
                    new XAttribute(m_strOrdinal, _Ordinal),
                    new XAttribute(m_strPrimary, _bIsPrimary.ToString()),
                    new XAttribute(m_strProvider, _bIsProvider.ToString()));

            xdoc_End.Element(m_strEnd).Element(m_strProcedures).Add(xelmProcedure);
        }

        /// <summary>
        /// Primary rows are never removed; for any other row the side is renumbered after removal,
        /// so provider ordinals 1, 2, 3 with 2 removed leave 1 and 2. GetProcedure throws
        /// InvalidOperationException when no row matches.
        /// </summary>
        public void RemoveProcedure(string _Ordinal, bool _bIsProvider)
        {
            XElement xelmProcedure = GetProcedure(_Ordinal, _bIsProvider);

            if (xelmProcedure.Attribute(m_strPrimary).Value == false.ToString())
            {
                xelmProcedure.Remove();

                UpdateOrdinals(_bIsProvider);
            }
        }

        /// <summary>
        /// Modifiers are appended as child elements with no duplicate check, so the same modifier
        /// can appear twice on one row.
        /// </summary>
        public void AddProcedureModifier(string _Ordinal, bool _bIsProvider, string _Modifier)
        {
            GetProcedure(_Ordinal, _bIsProvider).Add(new XElement(m_strModifier, _Modifier));
        }

        /// <summary>
        /// Removes only the first child with this text, and throws InvalidOperationException from
        /// First when the row has no such modifier.
        /// </summary>
        public void RemoveProcedureModifier(string _Ordinal, bool _bIsProvider, string _Modifier)
        {
            GetProcedure(_Ordinal, _bIsProvider).Elements(m_strModifier).Where(i => i.Value == _Modifier).First().Remove();            
        }

        /// <summary>
        /// Matches both the ordinal text and the side, comparing the side to "True" or "False";
        /// First throws InvalidOperationException when nothing matches, and null ordinals map to
        /// the EM row's "-1" as in AddProcedure.
        /// </summary>
        private XElement GetProcedure(string _Ordinal, bool _bIsProvider)
        {
            if (_Ordinal == null)
            {
                _Ordinal = "-1";
            }

            return xdoc_End.Element(m_strEnd).Element(m_strProcedures).Elements(m_strProcedure).Where(e => e.Attribute(m_strOrdinal).Value == _Ordinal.ToString() && e.Attribute(m_strProvider).Value == _bIsProvider.ToString()).First();
        }

        /// <summary>
        /// Diagnoses are appended like modifiers, with no duplicate check.
        /// </summary>
        public void AddProcedureDiagnosis(string _Ordinal, bool _bIsProvider, string _Diagnosis)
        {
            GetProcedure(_Ordinal, _bIsProvider).Add(new XElement(m_strDiagnosis, _Diagnosis));
        }

        /// <summary>
        /// Overwrites the existing Fee attribute rather than adding anything; AddProcedureRVU below
        /// does the same for RVU.
        /// </summary>
        public void AddProcedureFee(string _Ordinal, bool _bIsProvider, double _dFee)
        {
            GetProcedure(_Ordinal, _bIsProvider).Attribute(m_strFee).Value = _dFee.ToString();
        }

        public void AddProcedureRVU(string _Ordinal, bool _bIsProvider, double _dRVU)
        {
            GetProcedure(_Ordinal, _bIsProvider).Attribute(m_strRVU).Value = _dRVU.ToString();
        }

        /// <summary>
        /// Removes the first diagnosis with this text and throws InvalidOperationException when
        /// there is none.
        /// </summary>
        public void RemoveProcedureDiagnosis(string _Ordinal, bool _bIsProvider, string _Diagnosis)
        {
            GetProcedure(_Ordinal, _bIsProvider).Elements(m_strDiagnosis).Where(i => i.Value == _Diagnosis).First().Remove();
        }

        /// <summary>
        /// Reassigns ordinals 1, 2, 3… in numeric order of the current ordinals, for one side only. The
        /// EM row with "-1" keeps its ordinal.
        /// </summary>
        private void UpdateOrdinals(bool _bIsProvider)
        {
            // Ordering uses the value from DataConversion.ToInteger rather than the attribute
            // text, so the sort follows the numbers and not string order.
            var lst = from o in xdoc_End.Element(m_strEnd).Element(m_strProcedures).Elements(m_strProcedure) where o.Attribute(m_strProvider).Value == _bIsProvider.ToString() && o.Attribute(m_strOrdinal).Value != "-1" orderby DataConversion.ToInteger(o.Attribute(m_strOrdinal).Value) ascending select o;

            // Renumbering walks the sorted rows from 1, so ordinals 1, 3, 7 become 1, 2, 3.
            int i = 1;
            foreach (XElement xelm in lst)
            {
                xelm.Attribute(m_strOrdinal).Value = i.ToString();
                i += 1;
            }
        }

        /// <summary>
        /// Counts every procedure row on the side, the "-1" EM row included, and adds one; an EM
        /// row plus two others on the provider side gives 4.
        /// </summary>
        private int GetLastOrdinal(bool _bIsProvider)
        {
            return (from o in xdoc_End.Element(m_strEnd).Element(m_strProcedures).Elements(m_strProcedure) where o.Attribute(m_strProvider).Value == _bIsProvider.ToString() select o).Count() + 1;
        }

        /// <summary>
        /// The provider EM element sits directly under End with fee and RVU of 0; adding the same
        /// code twice creates two elements and lookups then find the first.
        /// </summary>
        public void AddProviderEMItem(string _CodeID)
        {
            XElement xelmProviderEM = new XElement(m_strProviderEM,
                    new XAttribute(m_strCode, _CodeID),
                    new XAttribute(m_strFee, (double)0),
                    new XAttribute(m_strRVU, (double)0));

            xdoc_End.Element(m_strEnd).Add(xelmProviderEM);
        }

        /// <summary>
        /// Looks up by code only and throws InvalidOperationException when no provider EM element
        /// has it; the modifier, fee and RVU methods below all go through this.
        /// </summary>
        private XElement GetProviderEM(string _CodeID)
        {
            return xdoc_End.Element(m_strEnd).Elements(m_strProviderEM).Where(e => e.Attribute(m_strCode).Value == _CodeID).First();
        }

        public void AddProviderEMModifier(string _CodeID, string _Modifier)
        {
            GetProviderEM(_CodeID).Add(new XElement(m_strModifier, _Modifier));

        }

        /// <summary>
        /// Removes the first matching modifier and throws InvalidOperationException when there is
        /// none.
        /// </summary>
        public void RemoveProviderEMModifier(string _CodeID, string _Modifier)
        {
            GetProviderEM(_CodeID).Elements(m_strModifier).Where(i => i.Value == _Modifier).First().Remove();
        }

        public void AddProviderFee(string _CodeID, double _dFee)
        {
            GetProviderEM(_CodeID).Attribute(m_strFee).Value = _dFee.ToString();
        }

        public void AddProviderRVU(string _CodeID, double _dRVU)
        {
            GetProviderEM(_CodeID).Attribute(m_strRVU).Value = _dRVU.ToString();
        }

        /// <summary>
        /// Met becomes "True" or "False", replacing the "" set by CreateXML.
        /// </summary>
        public void AddMedicalNecessityAttr(bool _bMet)
        {
            xdoc_End.Element(m_strEnd).Element(m_strMedicalNecessity).Attribute(m_strMet).Value = _bMet.ToString();
        }

        /// <summary>
        /// Each call appends a new Row, so answering the same question twice leaves two rows.
        /// </summary>
        public void AddMedicalNecessityQuestion(string _Number, string _Continue)
        {
            XElement xelmMedicalNecessityQuestion = new XElement(m_strQuestion,
                    new XAttribute("QuestionNumber", _Number),
                    new XAttribute("Selection", _Continue));

            xdoc_End.Element(m_strEnd).Element(m_strMedicalNecessity).Add(xelmMedicalNecessityQuestion);
        }

        /// <summary>
        /// Unlike the other remove methods, a missing question is a no-op instead of an exception,
        /// and only the first matching row is removed.
        /// </summary>
        public void RemoveNecessityQuestion(string _QuestionID)
        {
            IEnumerable<XElement> elm_test = xdoc_End.Element(m_strEnd).Element(m_strMedicalNecessity).Elements(m_strQuestion).Where(e => e.Attribute("QuestionNumber").Value == _QuestionID);
            if (elm_test.Any())
                elm_test.First().Remove();
        }



        /// <summary>
        /// Fee and RVU are stored as the given strings, whereas provider EM elements start at 0 and
        /// are set later.
        /// </summary>
        public void AddReviewerEMItem(string _CodeID, string _FeeID, string _RVUID)
        {
            XElement xelmReviewerEM = new XElement(m_strReviewerEM,
                    new XAttribute(m_strCode, _CodeID),
                    new XAttribute(m_strFee, _FeeID),
                    new XAttribute(m_strRVU, _RVUID));

            xdoc_End.Element(m_strEnd).Add(xelmReviewerEM);
        }

        /// <summary>
        /// Looks up by code only and throws InvalidOperationException when no reviewer EM element
        /// has it.
        /// </summary>
        private XElement GetReviewerEM(string _CodeID)
        {
            return xdoc_End.Element(m_strEnd).Elements(m_strReviewerEM).Where(e => e.Attribute(m_strCode).Value == _CodeID).First();
        }

        public void AddReviewerEMModifier(string _CodeID, string _Modifier)
        {
            GetReviewerEM(_CodeID).Add(new XElement(m_strModifier, _Modifier));

        }

        public void RemoveReviewerEMModifier(string _CodeID, string _Modifier)
        {
            GetReviewerEM(_CodeID).Elements(m_strModifier).Where(i => i.Value == _Modifier).First().Remove();
        }

        public void AddReviewerFee(string _CodeID, double _dFee)
        {
            GetReviewerEM(_CodeID).Attribute(m_strFee).Value = _dFee.ToString();
        }

        public void AddReviewerRVU(string _CodeID, double _dRVU)
        {
            GetReviewerEM(_CodeID).Attribute(m_strRVU).Value = _dRVU.ToString();
        }

        /// <summary>
        /// Returns the live document, not a copy, so edits made through it change this object's
        /// state.
        /// </summary>
        public XDocument EndXML
        {
            get { return xdoc_End; }
        }

        /// <summary>
        /// Blocks until the background table loads finish, then fills the read-only boxes from the
        /// shared PatientXML, HistoryXML, ExamXML, DecisionXML and VisitFinalData objects.
        /// </summary>
        public void SetVisitData()
        {
            tw_LoadTables.Wait();
            DateTime dtmToday = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate;
            VisitDate = dtmToday.ToShortDateString();

            // Both branches write str_EditingProviderEM into the list except the non-editing one
            // when it is null after Reset; an empty value matches no code, so the setter clears
            // the selection.
            if (bool_IsEditing == false)
            {
                if (str_EditingProviderEM != null)
                    ProviderEMList = str_EditingProviderEM;
            }
            else
                ProviderEMList = str_EditingProviderEM;

            object objDOB = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientDOB;

            if (objDOB != null)
            {
                //Calculate the age.
                var age = dtmToday.Year - ((DateTime)objDOB).Year;

                if (dtmToday.Month < ((DateTime)objDOB).Month && age != 0)
                    age--;
                else if (dtmToday.Month == ((DateTime)objDOB).Month && age != 0 && dtmToday.Day < ((DateTime)objDOB).Day)
                    age--;

                Age = age.ToString();
            }
            else
                Age = "";

            // With no final data yet the combo is given "0".
            if (MibemexVariables.GetData<DataAccess.Office.Visit_Final.clsVisitFinalData>("VisitFinalData") == null)
                Variance = "0";
            else
                Variance = MibemexVariables.GetData<DataAccess.Office.Visit_Final.clsVisitFinalData>("VisitFinalData").Variance;

            PatientID = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientID;
            // Shows "Last, First" when a last name is present and the first name alone otherwise.
            PatientName = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientLastName.Length > 0 ? MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientLastName + ", " + MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientFirstName : MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientFirstName;
            // PatientStatus true means an established patient and false a new one; gender true is
            // shown as M.
            Status = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientStatus == true ? "Established" : "New";
            Gender = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientGender == true ? "M" : "F";

            // First throws InvalidOperationException when no service type has the patient's
            // ServiceTypeID.
            ServiceType = MibemexVariables.GetData<IEnumerable<DataAccess.Provided.ServiceTypes.clsServiceTypesData>>("ServiceTypes").Where(o => o.ServiceTypeID == MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").ServiceTypeID).Select(o => o.ServiceType).First();

            Provider = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").AttendingProviderName;
            Requester = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").RequestingProviderName;
            User = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").UserName;
            Payor = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PayorName;
            History = MibemexVariables.GetData<Business.History.clsHistoryXML>("HistoryXML").HistoryValue;
            Exam = MibemexVariables.GetData<Business.Exam.clsExamXML>("ExamXML").ExamValue;
            Decision = MibemexVariables.GetData<clsDecisionXML>("DecisionXML").DecisionValue;

            // Through the FeeScheduleID setter this selects the matching fee schedule row, or
            // clears the combo when no row has the ID.
            FeeScheduleID = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").FeeScheduleID;
        }

        /// <summary>
        /// The variance of the provider's code against the reviewer's on the visit date, kept with
        /// the visit's final data and shown on the End tab.
        /// </summary>
        public void SetVariance()
        {
            // The calculator is built from the shared CPT code and add-on tables and is told the
            // visit date before it compares the two codes.
            Calculator.VarianceCalculator calculator = new Calculator.VarianceCalculator(MibemexVariables.GetData<IEnumerable<CPTCodes.clsCPTCodeData>>("CPTCodes"), MibemexVariables.GetData<IEnumerable<DataAccess.Provided.Addons.clsAddonData>>("Addons"));
            calculator.VisitDate = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate;
            // ProviderEM comes from the visit's final data and ReviewerEM from the shared
            // calculator, so both must be in place for a meaningful result.
            calculator.CalculateVariance(ProviderEM, ReviewerEM);
            MibemexVariables.GetData<DataAccess.Office.Visit_Final.clsVisitFinalData>("VisitFinalData").Variance = calculator.Variance;
            ((ComboBox)ht_Controls["cboVariance"]).SelectedIndex = -1;
            Variance = calculator.Variance;
        }

        /// <summary>
        /// The code picked in the provider's list is the provider's code; the variance follows it.
        /// </summary>
        public void SetProviderCode()
        {
            // An empty provider list selection leaves the stored provider code as it was, but the
            // variance is recalculated either way.
            if (ProviderEMList != "")
                ProviderEM = ProviderEMList;
            SetVariance();
        }

        #region "Controls"
        /// <summary>
        /// The reviewer's code is the one the calculator gives the visit.
        /// </summary>
        public string ReviewerEM
        {
            get 
            {
                // Yields "" when there is no shared calculator or it has no code; the setter
                // ignores its value.
                return MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator")?.CPTCode ?? "";
            }
            set 
            {
            }
        }
        /// <summary>
        /// The provider's code, kept with the visit's final data and selected in the provider's list.
        /// </summary>
        public string ProviderEM
        {
            get 
            {
                // Yields "" when there is no final data record.
                return MibemexVariables.GetData<DataAccess.Office.Visit_Final.clsVisitFinalData>("VisitFinalData")?.ProviderCode ?? "";
            }
            set 
            {
                // Writing also selects the code in the provider list, subject to
                // bool_ProviderEMSet.
                MibemexVariables.GetData<DataAccess.Office.Visit_Final.clsVisitFinalData>("VisitFinalData").ProviderCode = value;
                ProviderEMList = value;
            }
        }
        /// <summary>
        /// Always reads "0" and ignores writes.
        /// </summary>
        public string Hypothermia
        {
            get 
            {
                return "0";
            }
            set 
            {
            }
        }
        /// <summary>
        /// An empty box reads as "0", while the setter writes the text as given, so writing "" and
        /// reading back yields "0"; Prolonged, FaceToFace and Counseling below behave the same.
        /// </summary>
        public string Psychiatric
        {
            get 
            {
                if (((TextBox)ht_Controls["txtPsychiatric"]).Text.Length != 0)
                    return ((TextBox)ht_Controls["txtPsychiatric"]).Text;
                else
                    return "0";
            }
            set { ((TextBox)ht_Controls["txtPsychiatric"]).Text = value; }
        }
        public string Prolonged
        {
            get 
            {
                if (((TextBox)ht_Controls["txtProlonged"]).Text.Length != 0)
                    return ((TextBox)ht_Controls["txtProlonged"]).Text;
                else
                    return "0";
            }
            set { ((TextBox)ht_Controls["txtProlonged"]).Text = value; }
        }
        public string FaceToFace
        {
            get 
            {
                if (((TextBox)ht_Controls["txtFaceToFace"]).Text.Length != 0)
                    return ((TextBox)ht_Controls["txtFaceToFace"]).Text;
                else
                    return "0";
            }
            set { ((TextBox)ht_Controls["txtFaceToFace"]).Text = value; }
        }
        public string Counseling
        {
            get 
            {
                if (((TextBox)ht_Controls["txtCounseling"]).Text.Length != 0)
                    return ((TextBox)ht_Controls["txtCounseling"]).Text;
                else
                    return "0";
            }
            set { ((TextBox)ht_Controls["txtCounseling"]).Text = value; }
        }
        /// <summary>
        /// Reads the selected item's text, or "" when nothing is selected; the setter applies the
        /// same string as both item and value.
        /// </summary>
        public string Variance
        {
            get 
            {
                ComboBox cbo_variance = (ComboBox)ht_Controls["cboVariance"];

                if (cbo_variance.SelectedItem != null)
                    return cbo_variance.SelectedItem.ToString();
                else
                    return "";
            }
            set
            {
                ComboBox cboVariance = (ComboBox)ht_Controls["cboVariance"];

                cboVariance.SelectedItem = value;
                cboVariance.SelectedValue = value;
            }
        }

        /// <summary>
        /// Items are CPT code objects bound with Code as display and value member in
        /// SetEMProviderCodes.
        /// </summary>
        public string ProviderEMList
        {
            get
            {
                ListBox cbo_ProviderEM = (ListBox)ht_Controls["lbxProviderEM"];
                object objProviderEM = cbo_ProviderEM.SelectedItem;
                
                if (objProviderEM != null)
                {
                    CPTCodes.clsCPTCodeData cpt = (CPTCodes.clsCPTCodeData)objProviderEM;
                    // Reading has a side effect: it scrolls the list so the selected code is the
                    // top row.
                    cbo_ProviderEM.TopIndex = cbo_ProviderEM.Items.IndexOf(cpt);

                    return cpt.Code;
                }
                else
                {
                    return "";
                }

            }
            set
            {
                ListBox pnl_ProviderEM = (ListBox)ht_Controls["lbxProviderEM"];
                // A code found in the list is selected only while bool_ProviderEMSet is false; a
                // code found nowhere clears the selection in every case.
                if (((IEnumerable<CPTCodes.clsCPTCodeData>)(from CPTCodes.clsCPTCodeData o in pnl_ProviderEM.Items where o.Code == value select o)).Any())
                {
                    if (bool_ProviderEMSet == false)
                    {
                        pnl_ProviderEM.SelectedValue = value;
                    }
                }
                else
                {
                    pnl_ProviderEM.SelectedItem = null;
                }
            }
        }


        /// <summary>
        /// These write-only properties each put a value into a named TextBox and have no getter, so
        /// the text can only be read from the control itself.
        /// </summary>
        public string VisitDate
        {
            set { ((TextBox)ht_Controls["txtVisitDate"]).Text = value; }
        }
        public string Age
        {
            set { ((TextBox)ht_Controls["txtAge"]).Text =value; }
        }
        public string PatientID
        {
            set { ((TextBox)ht_Controls["txtPatientID"]).Text = value; }
        }
        public string PatientName
        {
            set { ((TextBox)ht_Controls["txtPatientName"]).Text = value; }
        }
        public string Status
        {
            set { ((TextBox)ht_Controls["txtStatus"]).Text = value; }
        }
        public string Gender
        {
            set { ((TextBox)ht_Controls["txtGender"]).Text = value; }
        }
        public string ServiceType
        {
            set { ((TextBox)ht_Controls["txtServiceType"]).Text = value; }
        }
        public string SubServiceType
        {
            set { ((TextBox)ht_Controls["txtSubServiceType"]).Text = value; }
        }
        public string Provider
        {
            set { ((TextBox)ht_Controls["txtProviderName"]).Text =  value; }
        }
        public string Requester
        {
            set { ((TextBox)ht_Controls["txtRequesterName"]).Text =  value; }
        }
        public string Resident
        {
            set { ((TextBox)ht_Controls["txtResidentName"]).Text = value; }
        }
        public string User
        {
            set { ((TextBox)ht_Controls["txtUserName"]).Text = value; }
        }
        public string Payor
        {
            set { ((TextBox)ht_Controls["txtPayorName"]).Text = value; }
        }
        public string History
        {
            set { ((TextBox)ht_Controls["txtHistoryLevel"]).Text = value; }
        }
        public string Exam
        {
            set { ((TextBox)ht_Controls["txtExamLevel"]).Text = value; }
        }
        public string Decision
        {
            set { ((TextBox)ht_Controls["txtDecisionLevel"]).Text = value; }
        }
        public string EMFee
        {
            set { ((TextBox)ht_Controls["txtEMFee"]).Text = value; }
        }
        public string ProcedureFee
        {
            set { ((TextBox)ht_Controls["txtProcedureFee"]).Text = value; }
        }
        public string TotalFee
        {
            set { ((TextBox)ht_Controls["txtTotalFee"]).Text = value; }
        }
        public string EMRVU
        {
            set { ((TextBox)ht_Controls["txtEMRVU"]).Text = value; }
        }
        public string ProcedureRVU
        {
            set { ((TextBox)ht_Controls["txtProcedureRVU"]).Text = value; }
        }
        public string TotalRVU
        {
            set { ((TextBox)ht_Controls["txtTotalRVU"]).Text = value; }
        }

        public string FeeScheduleID
        {
            // The blank first row has an empty ID, so "no schedule" and "blank row selected" both
            // yield "".
            get
            {
                ComboBox cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
                if (cboFeeSchedule.SelectedItem == null)
                    return "";
                else
                    return cboFeeSchedule.SelectedValue.ToString();
            }
            set
            {
                ComboBox cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
                // Items must be DataRowView rows from the bound DataTable, or Cast throws
                // InvalidCastException; passing "" selects the blank first row.
                var objRow = cboFeeSchedule.Items.Cast<DataRowView>().Where(o => o["FeeScheduleID"].ToString() == value).FirstOrDefault();
                if (objRow == null)
                {
                    cboFeeSchedule.SelectedItem = null;
                }
                else
                {
                    cboFeeSchedule.SelectedItem = objRow;
                }
            }
        }

        #endregion

        /// <summary>
        /// Walks the whole control tree; unnamed controls are not registered but their children
        /// still are, and later calls only add names not already present.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            foreach (Control con in _Controls)
            {
                if (con.Name.Length > 0)
                {
                    if (!ht_Controls.Contains(con.Name))
                        ht_Controls.Add(con.Name, con);
                }

                if (con.HasChildren)
                {
                    SetControls(con.Controls);
                }
            }            
        }

        #region "Load Tables"
        #region "Procedure"
        /// <summary>
        /// The raw procedure list is fetched once and cached; each call rebuilds two display lists
        /// from it, one "Code Description" and one "Description Code".
        /// </summary>
        private void RunLoadProcedures()
        {
            if (!MibemexVariables.DataExists("Procedures"))
            {
                var qry = new DataAccess.Provided.Procedures.Procedures().GetProcedures();
                MibemexVariables.SetData<IEnumerable<DataAccess.Provided.Procedures.clsProceduresData>>("Procedures", qry);
            }

            IEnumerable<Business.ProcedureList.clsProcedureList> lst = MibemexVariables.GetData<IEnumerable<DataAccess.Provided.Procedures.clsProceduresData>>("Procedures").Select(o => new Business.ProcedureList.clsProcedureList { Code = o.Code, Description = o.Description, Display = o.Code + " " + o.Description, beginDate = o.BeginDate, endDate = o.EndDate }); 
            IEnumerable<Business.ProcedureList.clsProcedureList> lstDescription = MibemexVariables.GetData<IEnumerable<DataAccess.Provided.Procedures.clsProceduresData>>("Procedures").Select(o => new Business.ProcedureList.clsProcedureList { Code = o.Code, Description = o.Description, Display = o.Description + " " + o.Code, beginDate = o.BeginDate, endDate = o.EndDate });


            // Materialising the projections means the stored lists hold fixed objects instead of
            // re-running the Select every time they are read.
            var list1 = lst.ToList();
            var list2 = lstDescription.ToList();

            MibemexVariables.SetData<List<Business.ProcedureList.clsProcedureList>>("Procedures_Code", list1);
            MibemexVariables.SetData<List<Business.ProcedureList.clsProcedureList>>("Procedures_Description", list2);
        }

        /// <summary>
        /// Waits for the table loads, then sets the autocomplete source on the box's UI thread
        /// through Invoke, which blocks until the delegate finishes.
        /// </summary>
        public void SetProcedureText(TextBox _ProcedureText, bool _IsEM, bool _IsDescription)
        {

            AutoCompleteStringCollection acsc_Procedures = new AutoCompleteStringCollection();

            tw_LoadTables.Wait();

            _ProcedureText.Invoke((MethodInvoker)delegate
            {
                if (_IsEM == true)
                {
                    // EM mode offers bare CPT codes valid on the visit date, begin and end dates
                    // inclusive, ordered by service type and then code.
                    IEnumerable<string> lstPROCCodes = from o in (from o in MibemexVariables.GetData<IEnumerable<DataAccess.Provided.CPTCodes.clsCPTCodeData>>("CPTCodes") where o.BeginDate <= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate && o.EndDate >= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate orderby o.ServiceTypeID, o.Code ascending select o) select o.Code;
                    acsc_Procedures.AddRange(lstPROCCodes.ToArray());

                    _ProcedureText.AutoCompleteCustomSource = acsc_Procedures;
                    _ProcedureText.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    _ProcedureText.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }
                else
                {
                    // Other modes offer the procedure display strings, description-first or
                    // code-first, still ordered by code, with the same inclusive date check.
                    IEnumerable<string> lstPROCCodes = from Business.ProcedureList.clsProcedureList o in (_IsDescription == true ? MibemexVariables.GetData<List<Business.ProcedureList.clsProcedureList>>("Procedures_Description") : MibemexVariables.GetData<List<Business.ProcedureList.clsProcedureList>>("Procedures_Code")) where o.beginDate <= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate && o.endDate >= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate orderby o.Code ascending select o.Display;

                    acsc_Procedures.AddRange(lstPROCCodes.ToArray());

                    _ProcedureText.AutoCompleteCustomSource = acsc_Procedures;
                    _ProcedureText.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    _ProcedureText.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }

            });
        }
        #endregion

        #region "Provider Codes"

        /// <summary>
        /// Binds the provider list to CPT codes valid on the visit date, ordered by code, with each
        /// code kept once.
        /// </summary>
        public void SetEMProviderCodes(ListBox _ProviderEM)
        {
            _ProviderEM.SelectionMode = SelectionMode.One;
            IEnumerable<CPTCodes.clsCPTCodeData> emCPTCodes = from o in MibemexVariables.GetData<IEnumerable<CPTCodes.clsCPTCodeData>>("CPTCodes") where o.BeginDate <= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate && o.EndDate >= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate orderby o.Code ascending select o;
            List<CPTCodes.clsCPTCodeData> clean = new List<CPTCodes.clsCPTCodeData>();
            int iInt = emCPTCodes.Count();
            List<string> existsCodes = new List<string>();
            // The first row for each code in that order wins; two rows for the same code leave
            // only the earlier one.
            foreach (CPTCodes.clsCPTCodeData cpt in emCPTCodes.ToList())
            {
                if (existsCodes.Contains(cpt.Code.ToString()) == false)
                {
                    clean.Add(cpt);
                    existsCodes.Add(cpt.Code.ToString());
                }
            }
            _ProviderEM.DisplayMember = "Code";
            _ProviderEM.ValueMember = "Code";
            _ProviderEM.DataSource = clean;

            // Selecting the reviewer's code scrolls it into view as the top row, and the selection
            // is then cleared at the end, so the list opens at the reviewer's code with nothing
            // chosen.
            if (this.ReviewerEM != null && this.ReviewerEM != "")
            {
                _ProviderEM.SelectedValue = this.ReviewerEM;
                CPTCodes.clsCPTCodeData cpt = (CPTCodes.clsCPTCodeData)_ProviderEM.SelectedItem;
                if (cpt != null)
                {
                    _ProviderEM.TopIndex = _ProviderEM.Items.IndexOf(cpt);
                }
            }

            _ProviderEM.SelectedItem = null;
        }

        /// <summary>
        /// The item must be a CPT code object; its description goes into the shared HelpText box.
        /// </summary>
        public void GetEMProviderHelpText(object _Item)
        {
            CPTCodes.clsCPTCodeData cpt = (CPTCodes.clsCPTCodeData)_Item;
            MibemexVariables.GetData<RichTextBox>("HelpText").Text = cpt.Description;
        }
        #endregion


        #region "Modifiers"

        /// <summary>
        /// Provided modifiers are filtered by the shared VisitDate and sorted; the filter is
        /// deferred, so the visit date is read again each time the stored query is enumerated.
        /// </summary>
        public void RunLoadModifiers()
        {
            DataAccess.Provided.Modifiers.Modifiers modifiers = new DataAccess.Provided.Modifiers.Modifiers();
            IOrderedEnumerable<DataAccess.Provided.Modifiers.clsModifiersData> qry = modifiers.GetModifiers().Where(o => o.BeginDate <= MibemexVariables.GetData<System.DateTime>("VisitDate") && o.EndDate >= MibemexVariables.GetData<System.DateTime>("VisitDate")).OrderBy(o => o.Modifier);
            IEnumerable<DataAccess.Office.Modifiers.clsModifiersData> officeModifiers = new DataAccess.Office.Modifiers.Modifiers().GetModifiers(MibemexVariables.GetData<string>("OfficeID"));
            
            // When the office list is null the "OfficeModifiers" key is not written, and
            // LoadModifiers reads whatever it already holds.
            if (officeModifiers != null)
            {
                if (MibemexVariables.GetData<System.DateTime>("VisitDate") > DataConversion.ToDateTime("2008-12-31"))
                {
                    // For visits after the cutoff date modifier "21" is left out of the office
                    // list; earlier visits keep every office modifier.
                    IOrderedEnumerable<DataAccess.Office.Modifiers.clsModifiersData> qry1 = officeModifiers.Where(m => m.Modifier != "21").OrderBy(m=>m.Modifier);
                    MibemexVariables.SetData<IEnumerable<DataAccess.Office.Modifiers.clsModifiersData>>("OfficeModifiers", qry1);
                }
                else
                {
                    IEnumerable<DataAccess.Office.Modifiers.clsModifiersData> qry1 = officeModifiers.Select(m => m);

                    MibemexVariables.SetData<IEnumerable<DataAccess.Office.Modifiers.clsModifiersData>>("OfficeModifiers", qry1);
                }
            }
            
            MibemexVariables.SetData<IEnumerable<DataAccess.Provided.Modifiers.clsModifiersData>>("Modifiers", qry);
        }

        /// <summary>
        /// Merges both modifier sources into one combo; office modifiers come first, and a provided
        /// modifier is added only when no office modifier has the same code, so the office
        /// description wins.
        /// </summary>
        public void LoadModifiers(ComboBox _Modifiers)
        {
            tw_LoadTables.Wait();
            IEnumerable<DataAccess.Provided.Modifiers.clsModifiersData> c_modifiers = MibemexVariables.GetData<IEnumerable<DataAccess.Provided.Modifiers.clsModifiersData>>("Modifiers");
            IEnumerable<DataAccess.Office.Modifiers.clsModifiersData> o_modifiers = MibemexVariables.GetData<IEnumerable<DataAccess.Office.Modifiers.clsModifiersData>>("OfficeModifiers");
            DataTable dt_office = new DataTable();
            dt_office.Columns.Add("Modifier");
            dt_office.Columns.Add("Description");

            if (o_modifiers != null)
            {
                foreach (DataAccess.Office.Modifiers.clsModifiersData o_item in o_modifiers)
                {
                    DataRow dr = dt_office.NewRow();
                    dr["Modifier"] = o_item.Modifier;
                    dr["Description"] = o_item.Description;
                    dt_office.Rows.Add(dr);
                }
            }

            foreach (DataAccess.Provided.Modifiers.clsModifiersData item in c_modifiers)
            {
                bool exists = false;

                if (o_modifiers != null && (from m in o_modifiers where m.Modifier == item.Modifier select m).FirstOrDefault() != null)
                {
                    exists = true;
                }

                if (exists == false)
                {
                    DataRow dr = dt_office.NewRow();
                    dr["Modifier"] = item.Modifier;
                    dr["Description"] = item.Description;
                    dt_office.Rows.Add(dr);
                }
            }

            // The merged rows are sorted by modifier text; with office 25 and provided 25 and 59,
            // the rows are 25 with the office description, then 59.
            var dt_qry = dt_office.AsEnumerable().OrderBy(o => o.Field<string>("Modifier"));
            _Modifiers.Invoke((MethodInvoker)delegate
            {
                List<DataAccess.Provided.Modifiers.clsModifiersData> lstModifiers = new List<DataAccess.Provided.Modifiers.clsModifiersData>();
                
                foreach (DataRow row in dt_qry)
                {
                    DataAccess.Provided.Modifiers.clsModifiersData itm = new DataAccess.Provided.Modifiers.clsModifiersData();
                    itm.Modifier = row["Modifier"].ToString();
                    itm.Description = row["Description"].ToString();
                    lstModifiers.Add(itm);
                }

                // An empty first entry lets the combo show no modifier selected.
                lstModifiers.Insert(0, new DataAccess.Provided.Modifiers.clsModifiersData());

                _Modifiers.ValueMember = "Modifier";
                _Modifiers.DisplayMember = "Modifier";
                _Modifiers.DataSource = lstModifiers;
            });
        }


        /// <summary>
        /// Loads only the provided modifiers, with an empty first entry, through
        /// WindowsControlsFunctions using Modifier as both display and value.
        /// </summary>
        private void RunLoadModifierCombo(ComboBox _Modifiers)
        {
            List<DataAccess.Provided.Modifiers.clsModifiersData> qry = MibemexVariables.GetData<IEnumerable<DataAccess.Provided.Modifiers.clsModifiersData>>("Modifiers").ToList();
            qry.Insert(0, new DataAccess.Provided.Modifiers.clsModifiersData());
            WindowsControlsFunctions wcf = new WindowsControlsFunctions(_Modifiers);
            wcf.LoadItems<List<DataAccess.Provided.Modifiers.clsModifiersData>>(qry, "Modifier", "Modifier");
        }

        /// <summary>
        /// Passes the search text and the Modifier member to WindowsControlsFunctions.SelectItem
        /// for this combo.
        /// </summary>
        public void SearchModifiers(ComboBox _Modifiers, string _Search)
        {
            WindowsControlsFunctions wcf = new WindowsControlsFunctions(_Modifiers);
            wcf.SelectItem("Modifier", _Search);
        }
        #endregion


        #region "Diagnosis"
        /// <summary>
        /// Same pattern as procedures: fetch once, then build code-first and description-first
        /// lists, with codes and descriptions trimmed and both ordered by code.
        /// </summary>
        private void RunLoadDiagnosisCodes()
        {
            if (!MibemexVariables.DataExists("DiagnosisCodes"))
            {
                var qry = new DataAccess.Provided.DiagnosisCodes.DiagnosisCodes().GetDiagnosisCodes();
                MibemexVariables.SetData<IEnumerable<DataAccess.Provided.DiagnosisCodes.clsDiagnosisCodesData>>("DiagnosisCodes", qry);
            }
            
            List<clsDiagnosisCodeList> lstDxCode = (from o in MibemexVariables.GetData<IEnumerable<DataAccess.Provided.DiagnosisCodes.clsDiagnosisCodesData>>("DiagnosisCodes") orderby o.Code ascending select new clsDiagnosisCodeList { Code = o.Code.Trim(), Description = o.Description.Trim(), Display = o.Code.Trim() + " " + o.Description.Trim(), beginDate = o.BeginDate, endDate = o.EndDate }).ToList();
            List<clsDiagnosisCodeList> lstDxDesc = (from o in MibemexVariables.GetData<IEnumerable<DataAccess.Provided.DiagnosisCodes.clsDiagnosisCodesData>>("DiagnosisCodes") orderby o.Code ascending select new clsDiagnosisCodeList { Code = o.Code.Trim(), Description = o.Description.Trim(), Display = o.Description.Trim() + " " + o.Code.Trim(), beginDate = o.BeginDate, endDate = o.EndDate }).ToList();

            MibemexVariables.SetData<List<clsDiagnosisCodeList>>("DiagnosisCodes_Code", lstDxCode);
            MibemexVariables.SetData<List<clsDiagnosisCodeList>>("DiagnosisCodes_Description", lstDxDesc);
        }
        #endregion


        #region "Fee Schedules"
        /// <summary>
        /// Without a table it reloads synchronously on the calling thread; with one it adopts that
        /// table as is. Binding happens only if the combo has been registered.
        /// </summary>
        public void ReloadFeeSchedules(System.Data.DataTable preloadedDT = null)
        {
            if (preloadedDT == null)
            {
                RunLoadFeeSchedules();
            }
            else
            {
                dt_FeeSchedules = preloadedDT;
            }

            ComboBox cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
            if (cboFeeSchedule != null)
            {
                cboFeeSchedule.DataSource = dt_FeeSchedules;
                cboFeeSchedule.ValueMember = "FeeScheduleID";
                cboFeeSchedule.DisplayMember = "Name";
            }
        }

        /// <summary>
        /// The table starts with a blank row whose ID is "" and name is a space, so the combo can
        /// show no schedule; a null result leaves only that row, and FeeScheduleData is always null
        /// here.
        /// </summary>
        private void RunLoadFeeSchedules()
        {
            var fsCollection = new DataAccess.Office.FeeSchedules.FeeSchedules().GetFeeSchedulesWithoutXML(MibemexVariables.GetData<string>("OfficeID"));
            this.dt_FeeSchedules = new DataTable();
            dt_FeeSchedules.Columns.Add(new DataColumn("FeeScheduleID", typeof(string)));
            dt_FeeSchedules.Columns.Add(new DataColumn("Name", typeof(string)));
            dt_FeeSchedules.Columns.Add(new DataColumn("FeeScheduleData", typeof(XDocument)));

            DataRow dr = dt_FeeSchedules.NewRow();
            dr["FeeScheduleID"] = "";
            dr["Name"] = " ";
            dr["FeeScheduleData"] = null;
            dt_FeeSchedules.Rows.Add(dr);

            if (fsCollection == null)
            {
                return;
            }
            foreach (var fs in fsCollection)
            {
                dr = dt_FeeSchedules.NewRow();
                dr["FeeScheduleID"] = fs.FeeScheduleID;
                dr["Name"] = fs.FeeScheduleName;
                dr["FeeScheduleData"] = null;
                dt_FeeSchedules.Rows.Add(dr);
            }
        }
        #endregion

        #region "Load and Calculate"

        /// <summary>
        /// Hands a single thread running RunLoadTables to tw_LoadTables, whose Wait is what the
        /// other methods use to wait for the loads.
        /// </summary>
        public void LoadTables()
        {
            Thread[] thrds = new Thread[1];
            thrds[0] = new Thread(this.RunLoadTables);
            this.tw_LoadTables.AddThreads(thrds, 1);
        }

        /// <summary>
        /// Runs the four loaders in parallel under a separate waiter, waits for all of them, then
        /// binds the fee schedules; each loader writes its own shared keys.
        /// </summary>
        private void RunLoadTables()
        {
            ThreadWaiter thw_loadTablesThread = new ThreadWaiter(50);
            Thread[] thrds = new Thread[4];
            thrds[0] = new Thread(RunLoadProcedures);
            thrds[1] = new Thread(RunLoadModifiers);
            thrds[2] = new Thread(RunLoadDiagnosisCodes);
            thrds[3] = new Thread(RunLoadFeeSchedules); 

            thw_loadTablesThread.AddThreads(thrds, 4);
               
            thw_loadTablesThread.Wait();
            ComboBox cboFeeSchedule = (ComboBox)ht_Controls["cboFeeSchedule"];
            if (cboFeeSchedule != null) {
                MethodInvoker bind = delegate
                {
                    cboFeeSchedule.DataSource = dt_FeeSchedules;
                    cboFeeSchedule.ValueMember = "FeeScheduleID";
                    cboFeeSchedule.DisplayMember = "Name";
                };
                // BeginInvoke: the UI thread may be blocked in tw_LoadTables.Wait() on this thread.
                if (cboFeeSchedule.InvokeRequired)
                    cboFeeSchedule.BeginInvoke(bind);
                else
                    bind();
            }
        }
        #endregion
        #endregion

        #region "Functions"
        /// <summary>
        /// Prepares the form for the next visit. The conversion factor falls back to "100.00" when
        /// it is not configured. It is parsed with the invariant culture, as MibemexConfiguration
        /// writes its "100.00" default.
        /// </summary>
        public void Reset()
        {
            string confactor = new MibemexConfiguration().GetValue("conversionFactor", false, false);
            if (confactor == "")
                confactor = "100.00";
            MibemexVariables.SetData<float>("conversionFactor", float.Parse(confactor, System.Globalization.CultureInfo.InvariantCulture));

            // A new document is needed because CreateXML can add a root only once per document.
            this.xdoc_End = new XDocument();
            CreateXML();

            this.bool_IsEditing = false;
            str_EditingProviderEM = null;
            bool_ProviderEMSet = false;

            // tabControl1 and tabPage1 must be registered, or the casts return null and the
            // assignment throws.
            TabControl tab = (TabControl)ht_Controls["tabControl1"];
            TabPage tabPage = (TabPage)ht_Controls["tabPage1"];

            //Select the specified tab
            tab.SelectedTab = tabPage;

            ((TextBox)ht_Controls["txtProlonged"]).Text = "";
            ((TextBox)ht_Controls["txtPsychiatric"]).Text = "";

            ((Panel)ht_Controls["pnlProviderEM"]).Controls.Clear();
            ((Panel)ht_Controls["pnlProviderProcedures"]).Controls.Clear();
            ((Panel)ht_Controls["pnlReviewerEM"]).Controls.Clear();
            ((Panel)ht_Controls["pnlReviewerProcedures"]).Controls.Clear();
            // These setters write "" into the boxes, which the getters then report as "0".
            FaceToFace = "";
            Counseling = "";
            
            //Reset Note
            if (MibemexVariables.DataExists("VisitNoteMacros"))
                MibemexVariables.GetData<List<string>>("VisitNoteMacros").Clear();
            
            // The shared rtxNoteMacros box must exist, since it is cleared unconditionally.
            MibemexVariables.GetData<RichTextBox>("rtxNoteMacros").Text = "";
            //Reset MNMs
            if (this.pnlMNQParent != null)
            {
                this.clearMedicalNecessityQuestions();
                this.pnlMNQParent.Controls.Clear();
                this.LoadMedicalNecessity(this.pnlMNQParent);
            }

            if (xdoc_End.Element(m_strEnd).Element(m_strMedicalNecessity).HasElements)
            {
                foreach (XElement x in  xdoc_End.Element(m_strEnd).Element(m_strMedicalNecessity).Elements())
                {
                    x.Remove();
                }
            }

            // Recomputes the shared calculator's code for the cleared form.
            Calculate();
        }

        /// <summary>
        /// Rebuilds the medical-necessity panel the same way Reset does, without touching the
        /// document or other controls.
        /// </summary>
        public void ResetMedicalNecessity()
        {
            if (this.pnlMNQParent != null)
            {
                this.clearMedicalNecessityQuestions();
                this.pnlMNQParent.Controls.Clear();
                this.LoadMedicalNecessity(this.pnlMNQParent);
            }
        }

        /// <summary>
        /// Any exception from the calculator, including a missing shared calculator, is swallowed,
        /// so callers get no signal that nothing was computed.
        /// </summary>
        public void Calculate()
        {
            try {
                MibemexVariables.GetData<Business.Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
            }
            catch { }
        }

        public void ctrl_EndDxEMProc_DxAgree_Change(object sender, EventArgs e)
        {
        }

        private void ctrl_EndDxProc_DxAgree_Change(object sender, EventArgs eventargs)
        {
        }

        private void ctrl_EndDxProc_CheckState_Change(object sender, EventArgs eventargs)
        {
        }

        private void ctrl_EndDxProc_Text_Change(object sender, EventArgs eventargs)
        {
        }

        /// <summary>
        /// Remembers the panel for Reset, and returns early if it is already filled, so earlier
        /// list box and panel instances stay in use.
        /// </summary>
        public void LoadMedicalNecessity(Panel _Panel)
        {
            this.pnlMNQParent = _Panel;

            if (_Panel.Controls.Count > 0)
                return;


            IEnumerable<DataAccess.Provided.MedicalNecessityQuestions.clsMedicalNecessityQuestionsData> qry;
            // The questions are fetched once and cached, then filtered by the shared VisitDate and
            // ordered from the highest number down.
            if (!MibemexVariables.DataExists("MedicalNecessityQuestions"))
            {
                qry = new DataAccess.Provided.MedicalNecessityQuestions.MedicalNecessityQuestions().GetMedicalNecessityQuestions();
                MibemexVariables.SetData<IEnumerable<DataAccess.Provided.MedicalNecessityQuestions.clsMedicalNecessityQuestionsData>>("MedicalNecessityQuestions", qry);
            }
            else
            {
                qry = MibemexVariables.GetData<IEnumerable<DataAccess.Provided.MedicalNecessityQuestions.clsMedicalNecessityQuestionsData>>("MedicalNecessityQuestions");
            }

            var qry2 = qry.Where(o => o.BeginDate <= MibemexVariables.GetData<System.DateTime>("VisitDate") && o.EndDate >= MibemexVariables.GetData<System.DateTime>("VisitDate")).OrderByDescending(o => o.Number);

            // The code list starts hidden; ValidateMedicalNecessityQuestion shows it only for a
            // yes to question 2.
            lbxMNQCodes = new ListBox();
            lbxMNQCodes.SelectionMode = SelectionMode.One;
            lbxMNQCodes.Width = 150;
            lbxMNQCodes.Height = 120;
            lbxMNQCodes.Dock = DockStyle.Left;
            lbxMNQCodes.Visible = false;
            lbxMNQCodes.Click += new EventHandler(lbxMNQCodes_Click);

            pnlQuestions = new Panel();

            int iCount = qry2.Count();

            foreach (DataAccess.Provided.MedicalNecessityQuestions.clsMedicalNecessityQuestionsData item in qry2)
            {
                string question = item.Question.Trim();
                string number = item.Number.ToString().Trim();
                iCount -= 1;
            }

            // The Fill panel is added before the Left-docked list box; WinForms lays out the
            // later-added list box first, and the panel takes the remaining space.
            pnlQuestions.Dock = DockStyle.Fill;
            _Panel.Controls.Add(pnlQuestions);

            _Panel.Controls.Add(lbxMNQCodes);
        }

        /// <summary>
        /// A picked code is passed to the calculator, then SetProviderCode copies the provider
        /// list's selection and recomputes the variance.
        /// </summary>
        private void lbxMNQCodes_Click(object sender, EventArgs e)
        {
            if (lbxMNQCodes.SelectedIndex != -1)
            {
                MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode(lbxMNQCodes.Text);
                SetProviderCode();
            }
        }

        /// <summary>
        /// Rebinds the medical-necessity code list, trying to reselect the object that was selected
        /// before the rebind.
        /// </summary>
        public void SetListCodes()
        {
            CPTCodes.clsCPTCodeData currentSelection = null;
            if (lbxMNQCodes.SelectedItem != null)
                currentSelection = (CPTCodes.clsCPTCodeData)lbxMNQCodes.SelectedItem;
            
            // Polls every 50 ms until PatientXML exists, so this blocks the calling thread until
            // then.
            while (MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML") == null)
            {
                System.Threading.Thread.Sleep(50);
            }

            if (MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").Service == null)
            {
                return;
            }

            // Keeps codes valid on the visit date whose service type the patient's Service accepts
            // through isChildOf, and whose Established flag matches the patient's status or equals
            // their New flag.
            var qry = (from o in MibemexVariables.GetData<IEnumerable<CPTCodes.clsCPTCodeData>>("CPTCodes")
                      where o.BeginDate <= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate
                      && o.EndDate >= MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").VisitDate
                      && MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").Service.isChildOf(o.ServiceTypeID)
                      && (o.Established == MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").PatientStatus
                      || o.Established == o.New)
                       orderby o.Code ascending select o);

            lbxMNQCodes.DisplayMember = "Code";
            lbxMNQCodes.ValueMember = "Code";
            lbxMNQCodes.DataSource = qry.ToList();
            
            lbxMNQCodes.SelectedItem = currentSelection;
        }

        private void bttnYes_Click(object sender, EventArgs e)
        {
        }

        private void bttnNo_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles an answer to question 1, 2 or 3; any other number only clears the DC label
        /// modifier. The first ListBox among the question panel's siblings is the code list.
        /// </summary>
        private void ValidateMedicalNecessityQuestion(Panel _Questions, string _Number, bool? _Yes)
        {
            int iStart = MibemexVariables.GetData<IEnumerable<DataAccess.Provided.MedicalNecessityQuestions.clsMedicalNecessityQuestionsData>>("MedicalNecessityQuestions").Select(o => o.Number).Max();

            int iSkip = (from n in MibemexVariables.GetData<IEnumerable<DataAccess.Provided.MedicalNecessityQuestions.clsMedicalNecessityQuestionsData>>("MedicalNecessityQuestions") where n.Number > DataConversion.ToInteger(_Number) orderby n.Number ascending select n.Number).FirstOrDefault();

            // DC is removed before any answer can add it back, so repeated answers do not stack
            // more than one copy.
            if (MibemexVariables.GetData<System.ComponentModel.BindingList<string>>("LabelModifiers").Contains("DC"))
                MibemexVariables.GetData<System.ComponentModel.BindingList<string>>("LabelModifiers").Remove("DC");

            if (_Number == "1")
            {
                ListBox lst = (ListBox)(from Control l in _Questions.Parent.Controls where l.GetType() == typeof(ListBox) select l).FirstOrDefault();
                if (lst != null)
                    lst.Visible = false;

                // A yes to question 1 marks necessity as not met, clears both flags, recomputes
                // and hides the code list's panel; no answer clears the flags and recomputes
                // without touching Met.
                if (_Yes == true)
                {
                    this.AddMedicalNecessityAttr(false);
                    MibemexVariables.SetData<bool>("IsMedicalNecessityAssignedCode", false);
                    MibemexVariables.SetData<bool>("IsMedicalNecessityMDM", false);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
                    ((Panel)lst.Parent).Visible = false;
                }
                else if (_Yes == null)
                {
                    MibemexVariables.SetData<bool>("IsMedicalNecessityAssignedCode", false);
                    MibemexVariables.SetData<bool>("IsMedicalNecessityMDM", false);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
                }
            }
            else if (_Number == "2")
            {
                // The code list is shown only on a yes, and when a code is already picked the
                // calculator is rerun with it.
                ListBox lst = (ListBox)(from Control l in _Questions.Parent.Controls where l.GetType() == typeof(ListBox) select l).FirstOrDefault();
                if (lst != null)
                {
                    lst.Visible = (_Yes == true);
                    lst.Click += new EventHandler(_EMCodes_Click);
                    if (lbxMNQCodes.SelectedIndex != -1)
                        MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode(lbxMNQCodes.Text);                  
                }

                // Yes marks necessity met, adds DC and sets the assigned-code flag; any other
                // answer marks it not met, clears both flags and recomputes.
                if (_Yes == true)
                {
                    this.AddMedicalNecessityAttr(true);
                    MibemexVariables.GetData<System.ComponentModel.BindingList<string>>("LabelModifiers").Add("DC");
                    MibemexVariables.SetData<bool>("IsMedicalNecessityAssignedCode", true);
                    MibemexVariables.SetData<bool>("IsMedicalNecessityMDM", false);
                }
                else
                {
                    this.AddMedicalNecessityAttr(false);
                    MibemexVariables.SetData<bool>("IsMedicalNecessityAssignedCode", false);
                    MibemexVariables.SetData<bool>("IsMedicalNecessityMDM", false);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
                }
            }
            else if (_Number == "3")
            {
                ListBox lst = (ListBox)(from Control l in _Questions.Parent.Controls where l.GetType() == typeof(ListBox) select l).FirstOrDefault();

                if (lst != null)
                    lst.Visible = false;

                // Yes marks necessity met, adds DC, sets the MDM flag and calls the calculator
                // with true; any other answer marks it not met and clears MDM. The assigned-code
                // flag is left as it was.
                if (_Yes == true)
                {
                    this.AddMedicalNecessityAttr(true);
                    MibemexVariables.GetData<System.ComponentModel.BindingList<string>>("LabelModifiers").Add("DC");
                    MibemexVariables.SetData<bool>("IsMedicalNecessityMDM", true);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode(true);
                }
                else
                {
                    this.AddMedicalNecessityAttr(false);
                    MibemexVariables.SetData<bool>("IsMedicalNecessityMDM", false);
                    MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
                }

                ((Panel)lst.Parent).Visible = false;
            }
        }

        /// <summary>
        /// Hides the panel holding the list once a row is selected.
        /// </summary>
        private void _EMCodes_Click(object sender, EventArgs e)
        {
            ListBox lst = (ListBox)sender;
            if (lst.SelectedIndex > -1)
                ((Panel)lst.Parent).Visible = false;
        }

        private void clearMedicalNecessityQuestions()
        {
        }

        #region EM
        private void LoadOtherProcedure(XElement xelmRow, XDocument xdocDiagnosis)
        {
        }

        private void LoadEMProcedure(XElement xelmRow, XDocument xdocDiagnosis)
        {
        }
        #endregion
        #endregion       

        public void LoadVisit(string _VisitID)
        {
        }

        /// <summary>
        /// Starts from a full Reset, then replays the saved procedure rows with bool_IsEditing set.
        /// xdocProcedures must have a "table" root whose rows carry an Ordinal attribute.
        /// </summary>
        public void LoadAuditPrep(XDocument xdocProcedures, XDocument xdocModifiers, XDocument xdocDiagnosis)
        {
            Reset();

            bool_IsEditing = true;

            //Select Procedures
            if (xdocProcedures.Element("table").Elements().Count() > 0)
                ((Panel)ht_Controls["pnlProviderEM"]).Controls.Clear();

            if (xdocProcedures.Element("table").Elements().Count() > 0)
                ((Panel)ht_Controls["pnlProviderProcedures"]).Controls.Clear();

            // With no "-1" EM row, the provider code in the final data and the editing code are
            // both set to "".
            if (xdocProcedures.Element("table").Elements().Where(o => o.Attribute("Ordinal").Value == "-1").Count() == 0)
            {
                ((Panel)ht_Controls["pnlProviderEM"]).Controls.Clear();
                ProviderEM = "";
                str_EditingProviderEM = "";
            }

            foreach (XElement xelmRow in xdocProcedures.Element("table").Elements())
            {
                string strOrdinal = xelmRow.Attribute("Ordinal").Value;

                // Rows with no Provider attribute get Provider "1" written onto the caller's
                // document, so the input is modified.
                if (xelmRow.Attribute(m_strProvider) == null)
                {
                    xelmRow.SetAttributeValue(m_strProvider, 1.ToString());
                }

                // Each row goes to the EM loader when its ordinal is "-1" and to the
                // other-procedure loader otherwise.
                if (strOrdinal == "-1")
                {
                    LoadEMProcedure(xelmRow, xdocDiagnosis);
                }
                else
                {
                    LoadOtherProcedure(xelmRow, xdocDiagnosis);
                }
            }

            ListBox cbo_ProviderEM = (ListBox)ht_Controls["lbxProviderEM"];

            // The provider list is rebuilt after the rows are loaded, and only then is editing
            // switched off.
            SetEMProviderCodes(cbo_ProviderEM);
            bool_IsEditing = false;
        }

        public void LoadForSplit()
        {
            bool splitVisit =MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").SplitVisit;
        }

        /// <summary>
        /// The variance is recalculated first so the value copied to Visit.Final is current, and
        /// the provider code is copied alongside it.
        /// </summary>
        public void Save(bool _IsSplitVisit, DataAccess.Office.VisitMaster.clsVisitMasterData Visit)
        {
            SetVariance();
            Visit.Final.ProviderCode = ProviderEM;
            Visit.Final.Variance = MibemexVariables.GetData<DataAccess.Office.Visit_Final.clsVisitFinalData>("VisitFinalData").Variance;
        }
    }
}
