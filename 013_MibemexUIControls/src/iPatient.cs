using System;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.ServiceTypes;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.RiskElements;

namespace Mibemex.UIControls
{
    //tells Login control that the Parent (passed into Login constructor) can manage Visits
    public interface iPatient
    {
        /// <summary>
        /// sets PatientID, Name Displayed
        /// </summary>
        /// <param name="PatientRow">populates PatientID, Name, DOB, and sex</param>
        void SetPatientInformation(clsPatientData PatientRow);
        /// <summary>
        /// Separate from SetPatientInformation, so adding a patient and selecting one are distinct
        /// calls on the implementer.
        /// </summary>
        void AddPatient(clsPatientData PatientRow);
        /// <summary>
        /// sets PatientID, Name Displayed
        /// </summary>
        /// <param name="PatientRow"></param>
        void SetPatientInformation(DataGridViewRow PatientRow);
        /// <summary>
        /// the current Visit data
        /// </summary>
        clsVisitMasterData Visit { get; set; }//for Login Control
        /// <summary>
        /// the office where this patient is or will be seen
        /// </summary>
        clsOfficesData SelectedOffice { get; set; }//for Login Control
        /// <summary>
        ///  User Logged In
        /// </summary>
        iLoginUser SelectedUser { get; set; }//for Login Control
        /// <summary>
        /// sets attendingProviderId, Name Displayed
        /// </summary>
        void SetAttendingProviderInformation(DataGridViewRow ProviderRow);

      /// <summary>
      /// Tries is an optional parameter defaulting to 0, so callers that omit it pass 0;
      /// implementers must accept that value.
      /// </summary>
      void SetAttendingProviderInformation(clsAttendingProviderData ProviderRow, int Tries = 0);
        /// <summary>
        /// sets requestingProviderId, Name Displayed
        /// </summary>
        void SetRequestingProviderInformation(DataGridViewRow ProviderRow);

      /// <summary>
      /// Same optional Tries convention as the attending overload; the DataGridViewRow overload
      /// above has no such parameter.
      /// </summary>
      void SetRequestingProviderInformation(clsProvidersRequestingData ProviderRow, int Tries = 0);
      /// <summary>
      /// Takes the fee schedule type without XML, so implementers cannot rely on XML content being
      /// present here.
      /// </summary>
      void SetFeeScheduleInformation(clsFeeScheduleWithoutXMLData FeeScheduleRow, int Tries = 0);
      /// <summary>
      /// The parameter is named ProviderRow but carries payor data; callers must pass a
      /// clsPayorsData.
      /// </summary>
      void SetPayorInformation(clsPayorsData ProviderRow, int Tries = 0);
      /// <summary>
      /// The parameter is named ProviderRow but carries resident data; Tries defaults to 0 as in
      /// the other setters.
      /// </summary>
      void SetResidentInformation(clsResidentsData ProviderRow, int Tries = 0);


        /// <summary>
        /// gets the auditing provider name and resident name selected in user control
        /// </summary>
        void LoadOfficeData();
        /// <summary>
        /// Takes raw text, while AddMacrosToVisit takes macro objects; both routes add to the
        /// visit.
        /// </summary>
        void AddMacroToVisit(string textToAdd);

        // for Res/AA split note Macro purposes
        void AddMacrosToVisit(List<clsNoteMacrosData> macros);
        List<clsNoteMacrosData> getNoteMacros();
        string getNotes();
        /// <summary>
        /// Macros and note text are set together in one call, so implementers receive both in a
        /// single step.
        /// </summary>
        void setNoteMacros(List<clsNoteMacrosData> macros, string noteText);
        /// <summary>
        /// The flag tells implementers whether audit prep came from the patient screen.
        /// </summary>
        void setDocument(clsAuditedDocumentData Document, bool auditPrepCalledFromPatientScreen);
        void setVisitDate(DateTime newDate);
        /// <summary>
        /// The Set*List methods take IEnumerable, so implementers should not assume a materialized
        /// collection.
        /// </summary>
        void SetPatientList(IEnumerable<clsPatientData> ManagementPatientList);
        void SetAttendingProviderList(IEnumerable<clsAttendingProviderData> ManagementAPList);
        void SetRequestingProviderList(IEnumerable<clsProvidersRequestingData> ManagementRPList);
        void SetResidentList(IEnumerable<clsResidentsData> ManagementResidentList);
        void SetFeeScheduleList(IEnumerable<clsFeeScheduleWithoutXMLData> ManagementFSList);
        void SetPayorList(IEnumerable<clsPayorsData> ManagementPayorList);
        void SetRiskElementList(IEnumerable<clsRiskElementsData> ManagementRiskList);
        string getIPatientType();
        void UpdateDocumentName();

        /// <summary>
        /// All four events use plain EventHandler, so subscribers get no typed payload and must
        /// read state back through this interface.
        /// </summary>
        event EventHandler onPatientChange;
        event EventHandler onProviderListUpdate;
        event EventHandler onNoteMacroUpdate;
        event EventHandler onVisitDateChange;

        //Currently selected visit date
        DateTime VisitDate { get; }
        /// <summary>
        /// Get the currently selected patient ID
        /// </summary>
        string PatientID { get; }
        /// <summary>
        /// Get the first name of the currently selected patient
        /// </summary>
        string FirstName { get; }
        /// <summary>
        /// Get last name of the currently selected patient
        /// </summary>
        string LastName { get; }
        /// <summary>
        /// Get the date of birth of the currently selected patient
        /// </summary>
        DateTime DOB { get; }
        /// <summary>
        /// Get the gender of the currently selected patient
        /// </summary>
        string Gender { get; }
        /// <summary>
        /// Gets the currently selected Attending Provider's account name
        /// </summary>
        string AttendingProviderID { get; }
        /// <summary>
        /// Gets the currently selected Requesting Provider's account name
        /// </summary>
        string RequestingProviderID { get; }
        /// <summary>
        /// Document being edited by auditor (NULL if none)
        /// </summary>
        string AuditedDocumentID { get; set; }
        /// <summary>
        /// Kept separate from AuditedDocumentID, which names the document being edited; this one is
        /// settable too, so implementers hold both values independently.
        /// </summary>
        string SavedVisitsAuditedDocumentID { get; set; }//calculated on the fly
        clsAuditedDocumentData AuditedDocument { get; }
        /// <summary>
        /// service calealculated from patient FeeScheduleID
        /// </summary>
        clsServiceTypesData Service { get; set; }
        /// <summary>
        /// Settable by callers as well as implementers, so either side can mark or clear the
        /// unsaved-document state.
        /// </summary>
        bool isDirtyDocument { get; set; }
    }
 
}
