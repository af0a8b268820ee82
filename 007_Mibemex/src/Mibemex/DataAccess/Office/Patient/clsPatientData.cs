using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.DataAccess.Office.Patient
{
    /// <summary>
    /// Plain data copy of one Patients row, shared by the server and the local SQLite model; Revision
    /// and RevisionDate are the sync markers (DateTime.MinValue stands for a missing date).
    /// </summary>
    public class clsPatientData
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public clsPatientData()
        {
            PatientID = "";
            LastName = "";
            FirstName = "";
            DOB = "";
            Gender = "";
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        public string PatientID { get { return _PatientID; } set { if (!Equals(_PatientID, value)) { _PatientID = value; OnPropertyChanged("PatientID"); } } }
        private string _PatientID;
        public string OfficeID { get { return _OfficeID; } set { if (!Equals(_OfficeID, value)) { _OfficeID = value; OnPropertyChanged("OfficeID"); } } }
        private string _OfficeID;
        public string LastName { get { return _LastName; } set { if (!Equals(_LastName, value)) { _LastName = value; OnPropertyChanged("LastName"); } } }
        private string _LastName;
        public string FirstName { get { return _FirstName; } set { if (!Equals(_FirstName, value)) { _FirstName = value; OnPropertyChanged("FirstName"); } } }
        private string _FirstName;
        public string DOB { get { return _DOB; } set { if (!Equals(_DOB, value)) { _DOB = value; OnPropertyChanged("DOB"); } } }
        private string _DOB;
        public string Gender { get { return _Gender; } set { if (!Equals(_Gender, value)) { _Gender = value; OnPropertyChanged("Gender"); } } }
        private string _Gender;
        /// <summary>
        /// Set while the patient exists only on the visit screen; the visit save stores it first.
        /// </summary>
        public bool isNewPatient { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Field-by-field comparison used to decide whether a save changes anything.
        /// </summary>
        public static bool operator ==(clsPatientData first, iPatients second)
        {
            if (System.Object.ReferenceEquals(first, second))
            {
                return true;
            }
            if (((object)first == null) || (second == null))
            {
                return false;
            }
            bool ret = true;
            ret &= first.PatientID == second.PatientID;
            ret &= first.OfficeID == second.OfficeID;
            ret &= first.LastName == second.LastName;
            ret &= first.FirstName == second.FirstName;
            ret &= first.DOB == second.DOB;
            ret &= first.Gender == second.Gender;
            ret &= first.Revision == second.Revision;
            ret &= first.RevisionDate == (second.RevisionDate ?? DateTime.MinValue);
            return ret;
        }
        public static bool operator !=(clsPatientData first, iPatients second)
        {
            return !(first == second);
        }

        private static clsPatientData From(iPatients orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsPatientData
            {
                PatientID = orig.PatientID,
                OfficeID = orig.OfficeID,
                LastName = orig.LastName,
                FirstName = orig.FirstName,
                DOB = orig.DOB,
                Gender = orig.Gender,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };
        }
        public static implicit operator clsPatientData(OfficeServer.Patients orig)
        {
            return From(orig);
        }
        public static implicit operator clsPatientData(OfficeServerSqlite.Patients orig)
        {
            return From(orig);
        }

        /// <summary>
        /// Writes orig into a row of the given context. When dest is null, the row is looked up by
        /// its keys; if none exists a new, unattached entity is made and the caller adds it to its
        /// set. Returns null when orig is null.
        /// </summary>
        public static iPatients CopyProperties(clsPatientData orig, object dest, DbContext ef_Office = null, bool isOfficeServer = true)
        {
            if ((object)orig == null)
            {
                return null;
            }
            if (dest == null)
            {
                if (isOfficeServer)
                {
                    dest = ((OfficeServer.efOffice)ef_Office).Patients.Where(o => o.PatientID == orig.PatientID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServer.Patients();
                }
                else
                {
                    dest = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Patients.Where(o => o.PatientID == orig.PatientID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServerSqlite.Patients();
                }
            }
            return CopyProperties(orig, (iPatients)dest);
        }

        /// <summary>
        /// Copies orig onto dest, raising the revision when the data differs from a stored row or
        /// orig was never saved, and writes the resulting Revision and RevisionDate back to orig.
        /// </summary>
        private static iPatients CopyProperties(clsPatientData orig, iPatients dest)
        {
            DateTime revDate = orig.RevisionDate;
            int revision = orig.Revision;

            if ((orig != dest) && (dest.PatientID != null) || (revision == 0))
            {
                revision += 1;
                revDate = AuditTrail.GetTimeStamp(false);
            }

            dest.PatientID = orig.PatientID;
            dest.OfficeID = orig.OfficeID;
            dest.LastName = orig.LastName;
            dest.FirstName = orig.FirstName;
            dest.DOB = orig.DOB;
            dest.Gender = orig.Gender;
            dest.Revision = revision;
            dest.RevisionDate = revDate == DateTime.MinValue ? null : (DateTime?)revDate;

            orig.Revision = revision;
            orig.RevisionDate = revDate;

            return dest;
        }

        public clsPatientData Clone()
        {
            return new clsPatientData
            {
                PatientID = PatientID,
                OfficeID = OfficeID,
                LastName = LastName,
                FirstName = FirstName,
                DOB = DOB,
                Gender = Gender,
                Revision = Revision,
                RevisionDate = RevisionDate,
            };
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(obj, this);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Patients." + propertyName));
        }
    }
}
