/*
 * Carries one attending-provider row between the office database entities (server and SQLite) and
 * the code that edits them. Reading goes through the two implicit conversions, which copy the
 * shared iAttendingProvider fields and attach the related specialty and fee schedule. Writing goes
 * through CopyProperties, which uses the == operator to decide whether the row really changes.
 * When it does, Revision is raised and RevisionDate stamped on both the entity and this object, so
 * the caller holds what was stored. Property setters notify subscribers only when a value actually
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.DataAccess.Office.Attending_Provider
{
    /// <summary>
    /// Plain data copy of one ProvidersAttending row, shared by the server and the local SQLite model; Revision
    /// and RevisionDate are the sync markers (DateTime.MinValue stands for a missing date).
    /// </summary>
    public class clsAttendingProviderData
    {
        /// <summary>
        /// Raised by the property setters with the name prefixed, e.g.
        /// "ProvidersAttending.LastName". Revision, RevisionDate, ProviderMasterID, Specialty and
        /// FeeSchedule never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public clsAttendingProviderData()
        {
            // OfficeID, SpecialtyID, ExamTypeID, FeeScheduleID, PayorID, Notes and ReauditDate
            // start null. Revision 0 marks an object never saved, which CopyProperties turns into
            // revision 1 on its first write.
            ProviderID = "";
            LastName = "";
            FirstName = "";
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        /// <summary>
        /// Each setter checks Equals first, so assigning the same value again, such as "" to an
        /// empty name, raises no event.
        /// </summary>
        public string ProviderID { get { return _ProviderID; } set { if (!Equals(_ProviderID, value)) { _ProviderID = value; OnPropertyChanged("ProviderID"); } } }
        private string _ProviderID;
        public string OfficeID { get { return _OfficeID; } set { if (!Equals(_OfficeID, value)) { _OfficeID = value; OnPropertyChanged("OfficeID"); } } }
        private string _OfficeID;
        public string LastName { get { return _LastName; } set { if (!Equals(_LastName, value)) { _LastName = value; OnPropertyChanged("LastName"); } } }
        private string _LastName;
        public string FirstName { get { return _FirstName; } set { if (!Equals(_FirstName, value)) { _FirstName = value; OnPropertyChanged("FirstName"); } } }
        private string _FirstName;
        public string SpecialtyID { get { return _SpecialtyID; } set { if (!Equals(_SpecialtyID, value)) { _SpecialtyID = value; OnPropertyChanged("SpecialtyID"); } } }
        private string _SpecialtyID;
        public int? ExamTypeID { get { return _ExamTypeID; } set { if (!Equals(_ExamTypeID, value)) { _ExamTypeID = value; OnPropertyChanged("ExamTypeID"); } } }
        private int? _ExamTypeID;
        public string FeeScheduleID { get { return _FeeScheduleID; } set { if (!Equals(_FeeScheduleID, value)) { _FeeScheduleID = value; OnPropertyChanged("FeeScheduleID"); } } }
        private string _FeeScheduleID;
        public string PayorID { get { return _PayorID; } set { if (!Equals(_PayorID, value)) { _PayorID = value; OnPropertyChanged("PayorID"); } } }
        private string _PayorID;
        public string Notes { get { return _Notes; } set { if (!Equals(_Notes, value)) { _Notes = value; OnPropertyChanged("Notes"); } } }
        private string _Notes;
        public bool PhysicianAssistant { get { return _PhysicianAssistant; } set { if (!Equals(_PhysicianAssistant, value)) { _PhysicianAssistant = value; OnPropertyChanged("PhysicianAssistant"); } } }
        private bool _PhysicianAssistant;
        public bool Archive { get { return _Archive; } set { if (!Equals(_Archive, value)) { _Archive = value; OnPropertyChanged("Archive"); } } }
        private bool _Archive;
        public DateTime? ReauditDate { get { return _ReauditDate; } set { if (!Equals(_ReauditDate, value)) { _ReauditDate = value; OnPropertyChanged("ReauditDate"); } } }
        private DateTime? _ReauditDate;
        /// <summary>
        /// The provider's specialty and default fee schedule rows, when read from the database.
        /// </summary>
        public Specialties.clsSpecialtiesData Specialty { get; set; }
        public FeeSchedules.clsFeeScheduleWithoutXMLData FeeSchedule { get; set; }
        /// <summary>
        /// Identifies the provider across offices when it is copied from one to another.
        /// </summary>
        public string ProviderMasterID { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Field-by-field comparison used to decide whether a save changes anything.
        /// </summary>
        public static bool operator ==(clsAttendingProviderData first, iAttendingProvider second)
        {
            // The same reference, including both null, counts as equal; casting to object in the
            // next check keeps it from calling this operator recursively.
            if (System.Object.ReferenceEquals(first, second))
            {
                return true;
            }
            if (((object)first == null) || (second == null))
            {
                return false;
            }
            // Compares every column CopyProperties writes, Revision and RevisionDate included, so
            // an object whose Revision lags the row counts as different. Specialty, FeeSchedule
            // and ProviderMasterID are not compared.
            bool ret = true;
            ret &= first.ProviderID == second.ProviderID;
            ret &= first.OfficeID == second.OfficeID;
            ret &= first.LastName == second.LastName;
            ret &= first.FirstName == second.FirstName;
            ret &= first.SpecialtyID == second.SpecialtyID;
            ret &= first.ExamTypeID == second.ExamTypeID;
            ret &= first.FeeScheduleID == second.FeeScheduleID;
            ret &= first.PayorID == second.PayorID;
            ret &= first.Notes == second.Notes;
            ret &= first.PhysicianAssistant == second.PhysicianAssistant;
            ret &= first.Archive == second.Archive;
            ret &= first.ReauditDate == second.ReauditDate;
            ret &= first.Revision == second.Revision;
            // The row keeps a missing date as null and this object keeps it as DateTime.MinValue,
            // so null on the row equals MinValue here.
            ret &= first.RevisionDate == (second.RevisionDate ?? DateTime.MinValue);
            return ret;
        }
        public static bool operator !=(clsAttendingProviderData first, iAttendingProvider second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Shared by both conversions and works on any iAttendingProvider; a null RevisionDate
        /// becomes DateTime.MinValue.
        /// </summary>
        private static clsAttendingProviderData From(iAttendingProvider orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsAttendingProviderData
            {
                ProviderID = orig.ProviderID,
                OfficeID = orig.OfficeID,
                LastName = orig.LastName,
                FirstName = orig.FirstName,
                SpecialtyID = orig.SpecialtyID,
                ExamTypeID = orig.ExamTypeID,
                FeeScheduleID = orig.FeeScheduleID,
                PayorID = orig.PayorID,
                Notes = orig.Notes,
                PhysicianAssistant = orig.PhysicianAssistant,
                Archive = orig.Archive,
                ReauditDate = orig.ReauditDate,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };
        }
        public static implicit operator clsAttendingProviderData(OfficeServer.ProvidersAttending orig)
        {
            clsAttendingProviderData retVal = From(orig);
            // The related rows are attached only for a non-null entity and are read from its
            // Specialties and FeeSchedules properties.
            if (retVal != null)
            {
                retVal.Specialty = orig.Specialties;
                retVal.FeeSchedule = (FeeSchedules.clsFeeScheduleWithoutXMLData)orig.FeeSchedules;
            }
            return retVal;
        }
        public static implicit operator clsAttendingProviderData(OfficeServerSqlite.ProvidersAttending orig)
        {
            clsAttendingProviderData retVal = From(orig);
            // Same as the server conversion, for the SQLite entity.
            if (retVal != null)
            {
                retVal.Specialty = orig.Specialties;
                retVal.FeeSchedule = (FeeSchedules.clsFeeScheduleWithoutXMLData)orig.FeeSchedules;
            }
            return retVal;
        }

        /// <summary>
        /// Writes orig into a row of the given context. When dest is null, the row is looked up by
        /// its keys; if none exists a new, unattached entity is made and the caller adds it to its
        /// set. Returns null when orig is null.
        /// </summary>
        public static iAttendingProvider CopyProperties(clsAttendingProviderData orig, object dest, DbContext ef_Office = null, bool isOfficeServer = true)
        {
            // A given dest must implement iAttendingProvider or the cast below throws.
            // isOfficeServer picks which context type ef_Office is cast to for the lookup.
            if ((object)orig == null)
            {
                return null;
            }
            if (dest == null)
            {
                if (isOfficeServer)
                {
                    // The lookup uses both keys. A found row is tracked, so its changes save with
                    // the context; a new entity still has to be added by the caller.
                    dest = ((OfficeServer.efOffice)ef_Office).ProvidersAttending.Where(o => o.ProviderID == orig.ProviderID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServer.ProvidersAttending();
                }
                else
                {
                    dest = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).ProvidersAttending.Where(o => o.ProviderID == orig.ProviderID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServerSqlite.ProvidersAttending();
                }
            }
            return CopyProperties(orig, (iAttendingProvider)dest);
        }

        /// <summary>
        /// Copies orig onto dest, raising the revision when the data differs from a stored row or
        /// orig was never saved, and writes the resulting Revision and RevisionDate back to orig.
        /// </summary>
        private static iAttendingProvider CopyProperties(clsAttendingProviderData orig, iAttendingProvider dest)
        {
            // Starts from the caller's revision values, which are kept unchanged when nothing
            // differs.
            DateTime revDate = orig.RevisionDate;
            int revision = orig.Revision;

            // && binds before ||, so the revision rises when the data differs from a destination
            // that already has a ProviderID, or whenever orig.Revision is 0. Example: an orig at
            // revision 3 that equals the stored row stays at 3 with its old date. Change LastName
            // and it becomes 4 with the local UTC time. A destination with a null ProviderID and
            // an orig at revision 2 stays at 2.
            if ((orig != dest) && (dest.ProviderID != null) || (revision == 0))
            {
                revision += 1;
                revDate = AuditTrail.GetTimeStamp(false);
            }

            dest.ProviderID = orig.ProviderID;
            dest.OfficeID = orig.OfficeID;
            dest.LastName = orig.LastName;
            dest.FirstName = orig.FirstName;
            dest.SpecialtyID = orig.SpecialtyID;
            dest.ExamTypeID = orig.ExamTypeID;
            dest.FeeScheduleID = orig.FeeScheduleID;
            dest.PayorID = orig.PayorID;
            dest.Notes = orig.Notes;
            dest.PhysicianAssistant = orig.PhysicianAssistant;
            dest.Archive = orig.Archive;
            dest.ReauditDate = orig.ReauditDate;
            dest.Revision = revision;
            // DateTime.MinValue is written as null, the inverse of the conversions.
            dest.RevisionDate = revDate == DateTime.MinValue ? null : (DateTime?)revDate;

            // Written back so a later save or comparison from the same object starts at the stored
            // revision instead of raising it again.
            orig.Revision = revision;
            orig.RevisionDate = revDate;

            return dest;
        }

        /// <summary>
        /// Copies the column fields only. The related Specialty and FeeSchedule, ProviderMasterID
        /// and PropertyChanged subscribers are not carried over.
        /// </summary>
        public clsAttendingProviderData Clone()
        {
            return new clsAttendingProviderData
            {
                ProviderID = ProviderID,
                OfficeID = OfficeID,
                LastName = LastName,
                FirstName = FirstName,
                SpecialtyID = SpecialtyID,
                ExamTypeID = ExamTypeID,
                FeeScheduleID = FeeScheduleID,
                PayorID = PayorID,
                Notes = Notes,
                PhysicianAssistant = PhysicianAssistant,
                Archive = Archive,
                ReauditDate = ReauditDate,
                Revision = Revision,
                RevisionDate = RevisionDate,
            };
        }

        /// <summary>
        /// Equals and GetHashCode stay reference-based, so dictionaries and List.Contains treat two
        /// objects holding the same data as different.
        /// </summary>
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
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ProvidersAttending." + propertyName));
        }
    }
}
