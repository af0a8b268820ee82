/*
 * Holds one requesting-provider record in memory and moves it to and from the entity rows of two
 * Entity Framework models, the server one and the SQLite one, through the shared
 * iProvidersRequesting interface. Rows become objects through the implicit conversions, which all
 * go through From. Objects go back through the public CopyProperties, which finds or makes the
 * target row and hands it to the private overload. That overload compares the object with the row
 * using the == operator to decide whether Revision and RevisionDate move forward. It then copies
 * every field and writes the new revision back onto the object, so object and row agree after each
 * save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.DataAccess.Office.ProvidersRequesting
{
    /// <summary>
    /// Plain data copy of one ProvidersRequesting row, shared by the server and the local SQLite model; Revision
    /// and RevisionDate are the sync markers (DateTime.MinValue stands for a missing date).
    /// </summary>
    public class clsProvidersRequestingData
    {
        /// <summary>
        /// Raised by the property setters below with the name prefixed by "ProvidersRequesting.";
        /// Revision and RevisionDate never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OfficeID and SpecialtyID start as null while the names start empty; Revision 0 marks a
        /// record never saved, so the first CopyProperties gives it revision 1.
        /// </summary>
        public clsProvidersRequestingData()
        {
            ProviderID = "";
            LastName = "";
            FirstName = "";
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        /// <summary>
        /// The setters compare with the static object.Equals, a value comparison for strings, so
        /// assigning the same text again raises no event.
        /// </summary>
        public string ProviderID { get { return _ProviderID; } set { if (!Equals(_ProviderID, value)) { _ProviderID = value; OnPropertyChanged("ProviderID"); } } }
        private string _ProviderID;
        public string OfficeID { get { return _OfficeID; } set { if (!Equals(_OfficeID, value)) { _OfficeID = value; OnPropertyChanged("OfficeID"); } } }
        private string _OfficeID;
        public string FirstName { get { return _FirstName; } set { if (!Equals(_FirstName, value)) { _FirstName = value; OnPropertyChanged("FirstName"); } } }
        private string _FirstName;
        public string LastName { get { return _LastName; } set { if (!Equals(_LastName, value)) { _LastName = value; OnPropertyChanged("LastName"); } } }
        private string _LastName;
        public string SpecialtyID { get { return _SpecialtyID; } set { if (!Equals(_SpecialtyID, value)) { _SpecialtyID = value; OnPropertyChanged("SpecialtyID"); } } }
        private string _SpecialtyID;
        public bool PhysicianAssistant { get { return _PhysicianAssistant; } set { if (!Equals(_PhysicianAssistant, value)) { _PhysicianAssistant = value; OnPropertyChanged("PhysicianAssistant"); } } }
        private bool _PhysicianAssistant;
        public bool Archive { get { return _Archive; } set { if (!Equals(_Archive, value)) { _Archive = value; OnPropertyChanged("Archive"); } } }
        private bool _Archive;
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Field-by-field comparison used to decide whether a save changes anything.
        /// </summary>
        public static bool operator ==(clsProvidersRequestingData first, iProvidersRequesting second)
        {
            // This also covers both sides being null.
            if (System.Object.ReferenceEquals(first, second))
            {
                return true;
            }
            // The cast to object keeps this null check from calling the overloaded operator again.
            if (((object)first == null) || (second == null))
            {
                return false;
            }
            bool ret = true;
            // Every field must match, the revision markers included, so a row stored with a
            // different Revision counts as changed even when its data is equal.
            ret &= first.ProviderID == second.ProviderID;
            ret &= first.OfficeID == second.OfficeID;
            ret &= first.FirstName == second.FirstName;
            ret &= first.LastName == second.LastName;
            ret &= first.SpecialtyID == second.SpecialtyID;
            ret &= first.PhysicianAssistant == second.PhysicianAssistant;
            ret &= first.Archive == second.Archive;
            ret &= first.Revision == second.Revision;
            // A null date on the row equals the DateTime.MinValue the object uses for no date.
            ret &= first.RevisionDate == (second.RevisionDate ?? DateTime.MinValue);
            return ret;
        }
        public static bool operator !=(clsProvidersRequestingData first, iProvidersRequesting second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Null passes through, so converting the result of FirstOrDefault gives null when no row
        /// was found.
        /// </summary>
        private static clsProvidersRequestingData From(iProvidersRequesting orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsProvidersRequestingData
            {
                ProviderID = orig.ProviderID,
                OfficeID = orig.OfficeID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                SpecialtyID = orig.SpecialtyID,
                PhysicianAssistant = orig.PhysicianAssistant,
                Archive = orig.Archive,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };
        }
        public static implicit operator clsProvidersRequestingData(OfficeServer.ProvidersRequesting orig)
        {
            return From(orig);
        }
        public static implicit operator clsProvidersRequestingData(OfficeServerSqlite.ProvidersRequesting orig)
        {
            return From(orig);
        }

        /// <summary>
        /// Writes orig into a row of the given context. When dest is null, the row is looked up by
        /// its keys; if none exists a new, unattached entity is made and the caller adds it to its
        /// set. Returns null when orig is null.
        /// </summary>
        public static iProvidersRequesting CopyProperties(clsProvidersRequestingData orig, object dest, DbContext ef_Office = null, bool isOfficeServer = true)
        {
            // The cast to object makes this a reference check rather than a call of the overloaded
            // ==.
            if ((object)orig == null)
            {
                return null;
            }
            if (dest == null)
            {
                if (isOfficeServer)
                {
                    // The row is looked up by the pair ProviderID and OfficeID; a new entity made
                    // here is not added to the context.
                    dest = ((OfficeServer.efOffice)ef_Office).ProvidersRequesting.Where(o => o.ProviderID == orig.ProviderID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServer.ProvidersRequesting();
                }
                else
                {
                    dest = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).ProvidersRequesting.Where(o => o.ProviderID == orig.ProviderID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new OfficeServerSqlite.ProvidersRequesting();
                }
            }
            // A dest that is not an iProvidersRequesting makes this cast throw
            // InvalidCastException.
            return CopyProperties(orig, (iProvidersRequesting)dest);
        }

        /// <summary>
        /// Copies orig onto dest, raising the revision when the data differs from a stored row or
        /// orig was never saved, and writes the resulting Revision and RevisionDate back to orig.
        /// </summary>
        private static iProvidersRequesting CopyProperties(clsProvidersRequestingData orig, iProvidersRequesting dest)
        {
            DateTime revDate = orig.RevisionDate;
            int revision = orig.Revision;

            // && binds tighter than ||, so the revision moves when the data differs from a row
            // that has a ProviderID, or whenever orig is still at revision 0. Example: orig at
            // revision 3 against a stored row with another LastName gives 4 and a new time stamp.
            // Against an identical row it stays 3 with its date, and against a row whose
            // ProviderID is null it also stays 3.
            if ((orig != dest) && (dest.ProviderID != null) || (revision == 0))
            {
                revision += 1;
                revDate = AuditTrail.GetTimeStamp(false);
            }

            dest.ProviderID = orig.ProviderID;
            dest.OfficeID = orig.OfficeID;
            dest.FirstName = orig.FirstName;
            dest.LastName = orig.LastName;
            dest.SpecialtyID = orig.SpecialtyID;
            dest.PhysicianAssistant = orig.PhysicianAssistant;
            dest.Archive = orig.Archive;
            dest.Revision = revision;
            // DateTime.MinValue goes to the row as null, the reverse of what From does.
            dest.RevisionDate = revDate == DateTime.MinValue ? null : (DateTime?)revDate;

            // Written back so that a second save of the same object against the same row finds
            // them equal and leaves the revision as it is.
            orig.Revision = revision;
            orig.RevisionDate = revDate;

            return dest;
        }

        /// <summary>
        /// The copy has no PropertyChanged subscribers, since the event is not copied.
        /// </summary>
        public clsProvidersRequestingData Clone()
        {
            return new clsProvidersRequestingData
            {
                ProviderID = ProviderID,
                OfficeID = OfficeID,
                FirstName = FirstName,
                LastName = LastName,
                SpecialtyID = SpecialtyID,
                PhysicianAssistant = PhysicianAssistant,
                Archive = Archive,
                Revision = Revision,
                RevisionDate = RevisionDate,
            };
        }

        /// <summary>
        /// Equality is by reference only; the == operator against a row is the field comparison, so
        /// two clones are not Equals.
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
            // Subscribers see names such as "ProvidersRequesting.LastName", not the bare property
            // name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ProvidersRequesting." + propertyName));
        }
    }
}
