using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.DataAccess.Office.Specialties
{
    /// <summary>
    /// Plain data copy of one Specialties row, shared by the server and the local SQLite model; Revision
    /// and RevisionDate are the sync markers (DateTime.MinValue stands for a missing date).
    /// </summary>
    public class clsSpecialtiesData
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public clsSpecialtiesData()
        {
            SpecialtyID = Guid.NewGuid().ToString("N");
            Specialty = "";
            SpecialtyNumber = "";
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        public string SpecialtyID { get { return _SpecialtyID; } set { if (!Equals(_SpecialtyID, value)) { _SpecialtyID = value; OnPropertyChanged("SpecialtyID"); } } }
        private string _SpecialtyID;
        public string OfficeID { get { return _OfficeID; } set { if (!Equals(_OfficeID, value)) { _OfficeID = value; OnPropertyChanged("OfficeID"); } } }
        private string _OfficeID;
        public string Specialty { get { return _Specialty; } set { if (!Equals(_Specialty, value)) { _Specialty = value; OnPropertyChanged("Specialty"); } } }
        private string _Specialty;
        public string SpecialtyNumber { get { return _SpecialtyNumber; } set { if (!Equals(_SpecialtyNumber, value)) { _SpecialtyNumber = value; OnPropertyChanged("SpecialtyNumber"); } } }
        private string _SpecialtyNumber;
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Field-by-field comparison used to decide whether a save changes anything.
        /// </summary>
        public static bool operator ==(clsSpecialtiesData first, iSpecialties second)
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
            ret &= first.SpecialtyID == second.SpecialtyID;
            ret &= first.OfficeID == second.OfficeID;
            ret &= first.Specialty == second.Specialty;
            ret &= first.SpecialtyNumber == second.SpecialtyNumber;
            ret &= first.Revision == second.Revision;
            ret &= first.RevisionDate == (second.RevisionDate ?? DateTime.MinValue);
            return ret;
        }
        public static bool operator !=(clsSpecialtiesData first, iSpecialties second)
        {
            return !(first == second);
        }

        private static clsSpecialtiesData From(iSpecialties orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsSpecialtiesData
            {
                SpecialtyID = orig.SpecialtyID,
                OfficeID = orig.OfficeID,
                Specialty = orig.Specialty,
                SpecialtyNumber = orig.SpecialtyNumber,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };
        }
        public static implicit operator clsSpecialtiesData(OfficeServer.Specialties orig)
        {
            return From(orig);
        }
        public static implicit operator clsSpecialtiesData(OfficeServerSqlite.Specialties orig)
        {
            return From(orig);
        }

        /// <summary>
        /// Writes orig into a row of the given context. When dest is null, the row is looked up by
        /// its keys; if none exists a new, unattached entity is made and the caller adds it to its
        /// set. Returns null when orig is null.
        /// </summary>
        public static iSpecialties CopyProperties(clsSpecialtiesData orig, object dest, DbContext ef_Office = null, bool isOfficeServer = true)
        {
            if ((object)orig == null)
            {
                return null;
            }
            if (dest == null)
            {
                if (isOfficeServer)
                {
                    dest = ((OfficeServer.efOffice)ef_Office).Specialties.Where(o => o.SpecialtyID == orig.SpecialtyID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServer.Specialties();
                }
                else
                {
                    dest = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Specialties.Where(o => o.SpecialtyID == orig.SpecialtyID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServerSqlite.Specialties();
                }
            }
            return CopyProperties(orig, (iSpecialties)dest);
        }

        /// <summary>
        /// Copies orig onto dest, raising the revision when the data differs from a stored row or
        /// orig was never saved, and writes the resulting Revision and RevisionDate back to orig.
        /// </summary>
        private static iSpecialties CopyProperties(clsSpecialtiesData orig, iSpecialties dest)
        {
            DateTime revDate = orig.RevisionDate;
            int revision = orig.Revision;

            if ((orig != dest) && (dest.SpecialtyID != null) || (revision == 0))
            {
                revision += 1;
                revDate = AuditTrail.GetTimeStamp(false);
            }

            dest.SpecialtyID = orig.SpecialtyID;
            dest.OfficeID = orig.OfficeID;
            dest.Specialty = orig.Specialty;
            dest.SpecialtyNumber = orig.SpecialtyNumber;
            dest.Revision = revision;
            dest.RevisionDate = revDate == DateTime.MinValue ? null : (DateTime?)revDate;

            orig.Revision = revision;
            orig.RevisionDate = revDate;

            return dest;
        }

        public clsSpecialtiesData Clone()
        {
            return new clsSpecialtiesData
            {
                SpecialtyID = SpecialtyID,
                OfficeID = OfficeID,
                Specialty = Specialty,
                SpecialtyNumber = SpecialtyNumber,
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
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Specialties." + propertyName));
        }
    }
}
