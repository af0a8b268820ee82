/*
 * A public front over clsPatient that passes each call and its arguments straight through and
 * returns its result unchanged. Each instance makes its own clsOffice and hands it to its
 * clsPatient, which opens its contexts from that office.
 */
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Patient
{
    /// <summary>
    /// Forwards every call unchanged to clsPatient.
    /// </summary>
    public class Patient
    {
        clsOffice cls_Office;
        clsPatient cls_Patient;

        public Patient()
        {
            // This instance's own office object, shared with cls_Patient below.
            cls_Office = new clsOffice();
            cls_Patient = new clsPatient(cls_Office);
        }

        public void AddPatient(clsPatientData Data)
        {
            cls_Patient.AddPatient(Data);
        }
        public void UpdatePatient(clsPatientData Data)
        {
            cls_Patient.UpdatePatient(Data);
        }
        public void DeletePatient(string _OfficeID, string _ID)
        {
            cls_Patient.DeletePatient(_OfficeID, _ID);
        }
        public clsPatientData GetPatient(string _OfficeID, string _ID)
        {
            return cls_Patient.GetPatient(_OfficeID, _ID);
        }
        public clsPatientData[] GetPatients(string _OfficeID)
        {
            return cls_Patient.GetPatients(_OfficeID);
        }
        public clsPatientData[] GetPatients(IEnumerable<string> _OfficeIDs)
        {
            return cls_Patient.GetPatients(_OfficeIDs);
        }
        public clsPatientData[] GetPatients(string _OfficeID, DateTime? LastTimestamp)
        {
            return cls_Patient.GetPatients(_OfficeID, LastTimestamp);
        }
        /// <summary>
        /// Returns the total that clsPatient.DeletePatients adds up over one stored-procedure call
        /// per office.
        /// </summary>
        public int DeletePatients(List<clsPatientData> Patients)
        {
            return cls_Patient.DeletePatients(Patients);
        }
    }
}
