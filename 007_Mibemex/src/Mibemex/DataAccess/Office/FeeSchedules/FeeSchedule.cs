/*
 * Holds a fee schedule's header fields (ID, office, name, revision number, revision date and
 * archive flag) without its XML content, and moves those fields between this plain object and the
 * two entity types, one for the server context and one for the SQLite context. The explicit casts
 * read an entity into this class and turn a null revision date into DateTime.MinValue. The public
 * CopyProperties goes the other way: it finds or creates the target entity, then hands it to the
 * private overload, which raises the revision when the contents differ. FeeSchedules is a thin
 * facade that builds one clsOffice, shares it with one clsFeeSchedule, and forwards each call to
 * it.
 */
using Mibemex.DataAccess.Office.Audit_Trail;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Linq;
using System.Linq;
using System.ComponentModel;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.FeeSchedules
{
    public class clsFeeScheduleWithoutXMLData
    {
        /// <summary>
        /// Starts with null IDs, an empty name, revision 0, Archive false and DateTime.MinValue as
        /// the date, which is the value that later stands for "no revision date" when copied to an
        /// entity. No handler can be attached yet, so these setters notify nobody.
        /// </summary>
        public clsFeeScheduleWithoutXMLData() 
        {
            FeeScheduleID = null;
            OfficeID = null;
            FeeScheduleName = "";
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        /// <summary>
        /// Raised only by the three string setters; Revision, RevisionDate and Archive are
        /// auto-properties and change without notice.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private string strFeeScheduleID;
        /// <summary>
        /// Fee Schedule ID
        /// </summary>
        public string FeeScheduleID
        {
            get { return this.strFeeScheduleID; }
            set
            {
                // Assigns and notifies only on a real change, so setting the same string again
                // raises nothing; OfficeID and FeeScheduleName use the same guard.
                if (this.strFeeScheduleID != value)
                {
                    this.strFeeScheduleID = value;
                    this.OnPropertyChanged("FeeScheduleID");
                }
            }
        }

        private string strOfficeID;
        /// <summary>
        /// Fee Schedule OfficeID
        /// </summary>
        public string OfficeID
        {
            get { return this.strOfficeID; }
            set
            {
                if (this.strOfficeID != value)
                {
                    this.strOfficeID = value;
                    this.OnPropertyChanged("OfficeID");
                }
            }
        }

        private string strFeeScheduleName;
        /// <summary>
        /// Fee Schedule FeeScheduleName
        /// </summary>
        public string FeeScheduleName
        {
            get { return this.strFeeScheduleName; }
            set
            {
                if (this.strFeeScheduleName != value)
                {
                    this.strFeeScheduleName = value;
                    this.OnPropertyChanged("FeeScheduleName");
                }
            }
        }

        /// <summary>
        /// Fee Schedule Revision
        /// </summary>
        public int Revision { get; set; }

        /// <summary>
        /// Fee Schedule RevisionDate
        /// </summary>
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Fee Schedule Archive
        /// </summary>
        public bool Archive { get; set; }

        /// <summary>
        /// Returns true if the contents of First are the same as the content of Second
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator == (clsFeeScheduleWithoutXMLData first, iFeeSchedules second)
        {
            // The same reference, including both sides being null, counts as equal.
            if (ReferenceEquals(first, second))
                return true;

            // After the check above, a null here means exactly one side is null, so the result is
            // false and the member reads below never touch a null reference.
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
                return false;

            // Compares field by field, but compares dates only through ToShortDateString in the
            // current culture, so 10:00 and 15:30 on the same day match. A null date on the entity
            // side becomes DateTime.MinValue, the same "no date" value the casts and the private
            // CopyProperties use.
            return
            (
                first.FeeScheduleID == second.FeeScheduleID
                && first.OfficeID == second.OfficeID
                && first.FeeScheduleName == second.FeeScheduleName
                && first.Revision == second.Revision
                && first.RevisionDate.ToShortDateString() == (second.RevisionDate.HasValue ? second.RevisionDate.Value : DateTime.MinValue).ToShortDateString()
                && first.Archive == second.Archive
            );
        }

        /// <summary>
        /// Returns true if the contents of First are NOT the same as the content of Second
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator != (clsFeeScheduleWithoutXMLData first, iFeeSchedules second)
        {
            // Defined as the negation of ==, so the two operators cannot disagree.
            return !(first == second);
        }

        /// <summary>
        /// Cast operator to help cls-wrap datadata objects without pagedata
        /// </summary>
        /// <param name="orig"></param>
        /// <returns></returns>
        public static explicit operator clsFeeScheduleWithoutXMLData(OfficeServer.FeeSchedules orig)
        {
            // A null entity casts to null rather than to an empty object.
            if (orig == null)
                return null;

            // A null RevisionDate becomes DateTime.MinValue here, and the private CopyProperties
            // turns MinValue back into null, so "no date" survives a round trip.
            return new clsFeeScheduleWithoutXMLData()
            {
                FeeScheduleID = orig.FeeScheduleID,
                OfficeID = orig.OfficeID,
                FeeScheduleName = orig.FeeScheduleName,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
                Archive = orig.Archive
            };
        }

        /// <summary>
        /// Cast operator to accept sqlite FeeSchedule objects
        /// </summary>
        /// <param name="orig"></param>
        /// <returns></returns>
        public static explicit operator clsFeeScheduleWithoutXMLData(OfficeServerSqlite.FeeSchedules orig)
        {
            // Uses the same mapping as the server cast, so both stores produce matching objects
            // for the same row.
            if (orig == null)
                return null;

            return new clsFeeScheduleWithoutXMLData()
            {
                FeeScheduleID = orig.FeeScheduleID,
                OfficeID = orig.OfficeID,
                FeeScheduleName = orig.FeeScheduleName,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
                Archive = orig.Archive
            };
        }

        /// <summary>
        /// Copies the properties of the orig object to a FeeSchedules object, and returns that object
        /// </summary>
        /// <param name="orig"></param>
        public static iFeeSchedules CopyProperties(clsFeeScheduleWithoutXMLData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            // Creates a blank entity of the type chosen by isOfficeServer when none is given; this
            // runs before the null check on orig, so with a null orig the new entity is dropped
            // and null is returned.
            if (dest == null)
                dest = isOfficeServer ? new OfficeServer.FeeSchedules() : (object)new OfficeServerSqlite.FeeSchedules();

            if (orig == null)
                return null;

            // Casts ef_Office to the concrete context that isOfficeServer selects, so a context of
            // the other type throws InvalidCastException here.
            if (isOfficeServer)
            {
                var query = from o in ((OfficeServer.efOffice)ef_Office).FeeSchedules
                            where o.FeeScheduleID == orig.FeeScheduleID
                            select o;
                if (query.Any())
                {
                    // An existing row with the same FeeScheduleID replaces whatever dest the
                    // caller passed in, so a supplied dest is used only for schedules not yet in
                    // the context.
                    dest = query.First();
                }
                else
                {
                    ((iFeeSchedules)dest).FeeScheduleData = new EntitySet<OfficeServer.FeeScheduleData>();
                }
            }
            else
            {
                var query = from o in ((OfficeServerSqlite.efOfficeSqlite)ef_Office).FeeSchedules
                            where o.FeeScheduleID == orig.FeeScheduleID
                            select o;
                // Same lookup against the SQLite context.
                if (query.Any())
                {
                    dest = query.First();
                }
                else
                {
                    ((iFeeSchedules)dest).FeeScheduleData = new EntitySet<OfficeServerSqlite.FeeScheduleData>();
                }
            }

            //Return Based on the Server type
            if (isOfficeServer)
            {
                // The cast always fits, because dest was either created as this type above or read
                // from the matching context.
                return CopyProperties(orig, (OfficeServer.FeeSchedules)dest, isOfficeServer);
            }
            else
            {
                return CopyProperties(orig, (OfficeServerSqlite.FeeSchedules)dest, isOfficeServer);
            }

        }

        /// <summary>
        /// Writes orig's header fields onto dest. Only when they differ from what dest already
        /// holds does it raise the revision by one and take a fresh time from
        /// AuditTrail.GetTimeStamp(false). Example: orig at revision 4, copied to a new blank
        /// entity, differs from it, so both get revision 5 and the new time; copying again to that
        /// same entity finds them equal and keeps 5.
        /// </summary>
        private static iFeeSchedules CopyProperties(clsFeeScheduleWithoutXMLData orig, iFeeSchedules dest, bool isOfficeServer)
        {
            DateTime revisionDate = orig.RevisionDate;
            int revision = orig.Revision;
            // Uses the == operator above, so a change of time within the same day does not count
            // as a difference.
            if (orig != dest)
            {
                revision++;
                revisionDate = AuditTrail.GetTimeStamp(false);
            }

            dest.FeeScheduleID = orig.FeeScheduleID;
            dest.OfficeID = orig.OfficeID;
            dest.FeeScheduleName = orig.FeeScheduleName;
            dest.Revision = revision;
            // Stores DateTime.MinValue as null, the reverse of the casts' mapping.
            dest.RevisionDate = revisionDate == DateTime.MinValue ? null : (DateTime?)revisionDate;
            dest.Archive = orig.Archive;

            // Writing the new values back to orig is what makes a repeated call with the same pair
            // compare equal and leave the revision alone.
            orig.Revision = revision; //Keep the original object up-to-date on its revision number too
            orig.RevisionDate = revisionDate; //And save the revision date

            return dest;
        }

        /// <summary>
        /// Prefixes the name with "FeeSchedules.", so handlers receive names like
        /// "FeeSchedules.OfficeID" rather than the bare property name; the null check skips raising
        /// when nobody has subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs("FeeSchedules." + propertyName));
        }

        /// <summary>
        /// Returns true if both objects hold the same six fields the hash code reads.
        /// </summary>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Unlike ==, this compares RevisionDate exactly, including the time, and accepts only
            // this class. An entity object is therefore never Equals to it, even where == returns
            // true.
            clsFeeScheduleWithoutXMLData obj2 = obj as clsFeeScheduleWithoutXMLData;
            return (obj2 != null) && obj2.FeeScheduleID == FeeScheduleID && obj2.OfficeID == OfficeID && obj2.FeeScheduleName == FeeScheduleName
                && obj2.Revision == Revision && obj2.RevisionDate == RevisionDate && obj2.Archive == Archive;
        }

        public override int GetHashCode()
        {
            // Mixes in the same six fields that Equals compares, using repeated multiply-and-add,
            // so objects that are Equals share a hash. All six are settable, so the hash follows
            // any later edit.
            int hashCode = -933743025;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.strFeeScheduleID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.strFeeScheduleName);
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            hashCode = hashCode * -1521134295 + Archive.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Each method forwards its arguments unchanged to the one clsFeeSchedule instance and returns
    /// its result, if any.
    /// </summary>
    public class FeeSchedules
    {
        private clsOffice cls_Office;
        private clsFeeSchedule cls_FeeSchedule;

        public FeeSchedules()
        {
            // The office object is created first and passed into clsFeeSchedule, so both share one
            // instance for this object's lifetime.
            this.cls_Office = new clsOffice();
            this.cls_FeeSchedule = new clsFeeSchedule(this.cls_Office);
        }

        /// <summary>
        /// Calls FeeSchedule.AddFeeSchedule
        /// </summary>
        /// <param name="BFData"></param>
        public string AddFeeSchedule(clsFeeScheduleData BFData)
        {
            return cls_FeeSchedule.AddFeeSchedule(BFData);
        }

        /// <summary>
        /// Calls FeeSchedule.CopyFeeSchedule
        /// </summary>
        /// <param name="baseOfficeID"></param>
        /// <param name="targetOfficeID"></param>
        /// <param name="newFeeScheduleID"></param>
        /// <param name="oldFeeScheduleID"></param>
        public void CopyFeeSchedule(string baseOfficeID, string targetOfficeID, string newFeeScheduleID, string oldFeeScheduleID)
        {
            cls_FeeSchedule.CopyFeeSchedule(baseOfficeID, targetOfficeID, newFeeScheduleID, oldFeeScheduleID);
        }

        /// <summary>
        /// Argument order differs from CopyFeeSchedule: here the target fee schedule ID comes
        /// before the base one, while CopyFeeSchedule takes the new ID before the old.
        /// </summary>
        public void CopyReplaceFeeSchedule(string baseOfficeID, string targetOfficeID, string targetFeeScheduleID, string baseFeeScheduleID)
        {
            cls_FeeSchedule.CopyReplaceFeeSchedule(baseOfficeID, targetOfficeID, targetFeeScheduleID, baseFeeScheduleID);
        }

        /// <summary>
        /// Calls FeeSchedule.AddFeeSchedules
        /// </summary>
        /// <param name="BFData"></param>
        public void AddFeeSchedules(IEnumerable<clsFeeScheduleData> BFData)
        {
            cls_FeeSchedule.AddFeeSchedules(BFData);
        }

        /// <summary>
        /// Passes all five values through unchanged and returns clsFeeSchedule's integer result.
        /// </summary>
        public int CreateFeeschedule(string FeescheduleID, string Officeid,string FeescheduleName, DateTime EffectiveDate,string ProvDB)
        {
            return cls_FeeSchedule.CreateFeeschedule(FeescheduleID, Officeid, FeescheduleName, EffectiveDate,ProvDB);
        }


        /// <summary>
        /// Calls FeeSchedule.UpdateFeeSchedule
        /// </summary>
        /// <param name="BFData"></param>
        public void UpdateFeeSchedule(clsFeeScheduleData BFData, bool ContentUpdated = false)
        {
            // ContentUpdated defaults to false and is passed through as given.
            cls_FeeSchedule.UpdateFeeSchedule(BFData, ContentUpdated);
        }


        /// <summary>
        /// Updates the FeeScheduleName field on the provided clsFeeScheduleWithoutXMLData object
        /// </summary>
        /// <param name="FSData"></param>
        public void RenameFeeSchedule(clsFeeScheduleWithoutXMLData FSData)
        {
            // Passes the object itself, not a copy, to clsFeeSchedule.
            cls_FeeSchedule.RenameFeeSchedule(FSData);
        }

        /// <summary>
        /// Calls FeeSchedule.DeleteFeeSchedule
        /// </summary>
        /// <param name="_FeeScheduleID"></param>
        public void DeleteFeeSchedule(string _FeeScheduleID)
        {
            cls_FeeSchedule.DeleteFeeSchedule(_FeeScheduleID);
        }

        /// <summary>
        /// Calls FeeSchedule.GetFeeSchedule
        /// </summary>
        /// <param name="_FeeScheduleID"></param>
        /// <returns></returns>
        public clsFeeScheduleData GetFeeSchedule(string _FeeScheduleID)
        {
            return cls_FeeSchedule.GetFeeSchedule(_FeeScheduleID);
        }

        /// <summary>
        /// Looks up by office ID and name, both forwarded as given.
        /// </summary>
        public string GetFeeScheduleID(string officeID, string _FeeScheduleName)
        {
            return cls_FeeSchedule.GetFeeScheduleID(officeID, _FeeScheduleName);
        }

        /// <summary>
        /// Calls FeeSchedule.GetFeeSchedules
        /// </summary>
        /// <param name="_OfficeID"></param>
        /// <returns></returns>
        [Obsolete("Use GetFeeSchedulesWithoutXML instead. This would obtain the FeeScheduleDataData objects for every FS, which is too performance-intensive")]
        public IEnumerable<clsFeeScheduleData> GetFeeSchedules(string _OfficeID)
        {
            return cls_FeeSchedule.GetFeeSchedules(_OfficeID);
        }

        /// <summary>
        /// Calls FeeSchedule.GetFeeSchedules
        /// </summary>
        /// <param name="_OfficeID"></param>
        /// <returns></returns>
        [Obsolete("Use GetFeeSchedulesWithoutXML instead. This would obtain the FeeScheduleDataData objects for every FS, which is too performance-intensive")]
        public IEnumerable<clsFeeScheduleData> GetFeeSchedules(string _OfficeID, DateTime? LastTimestamp)
        {
            return cls_FeeSchedule.GetFeeSchedules(_OfficeID, LastTimestamp);
        }

        /// <summary>
        /// Calls cls_FeeSchedule.GetFeeSchedule, but without setting the "XmlData" field; helps us sync many feeschedules in less time.
        /// </summary>
        /// <param name="_FeeScheduleID"></param>
        /// <returns></returns>
        public clsFeeScheduleWithoutXMLData GetFeeScheduleWithoutXML(string _FeeScheduleID)
        {
            // Returns the header-only object produced by clsFeeSchedule, with no XML content
            // attached.
            return cls_FeeSchedule.GetFeeScheduleWithoutXML(_FeeScheduleID);
        }

        /// <summary>
        /// Calls cls_FeeSchedule.GetFeeSchedulesWithoutXML
        /// </summary>
        /// <param name="_OfficeID"></param>
        /// <returns></returns>
        public IEnumerable<clsFeeScheduleWithoutXMLData> GetFeeSchedulesWithoutXML(string _OfficeID)
        {
            return cls_FeeSchedule.GetFeeSchedulesWithoutXML(_OfficeID);
        }

        /// <summary>
        /// Calls cls_FeeSchedule.GetFeeSchedulesWithoutXML, passing in a timestamp to filter results
        /// </summary>
        /// <param name="_OfficeID"></param>
        /// <param name="LastTimestamp"></param>
        /// <returns></returns>
        public IEnumerable<clsFeeScheduleWithoutXMLData> GetFeeSchedulesWithoutXML(string _OfficeID, DateTime? LastTimestamp)
        {
            // A null LastTimestamp is forwarded as is; the one-argument overload calls a separate
            // clsFeeSchedule overload instead of passing null.
            return cls_FeeSchedule.GetFeeSchedulesWithoutXML(_OfficeID, LastTimestamp);
        }

        public List<clsFeeSchedulesDataData> getFeesAndRVUs(IEnumerable<string> Procedures, IEnumerable<string> Modifiers, string FeescheduleID)
        {
            // Procedures and Modifiers are not enumerated here, so any deferred query behind them
            // runs inside clsFeeSchedule.
            return cls_FeeSchedule.getFeesAndRVUs(Procedures, Modifiers, FeescheduleID);
        }

        /// <summary>
        /// Calls FeeSchedule.SaveFeeSchedule
        /// </summary>
        /// <param name="SelectedFeeSchedule"></param>
        public void SaveFeeSchedule(clsFeeScheduleData SelectedFeeSchedule)
        {
            cls_FeeSchedule.SaveFeeSchedule(SelectedFeeSchedule);
        }

        public Dictionary<string, string> GetMatchingFeeSchedules(string receivingOfficeID, string sendingOfficeID, string tableName, IEnumerable<string> qrySelectedProviders)
        {
            // The receiving office ID comes before the sending one, and the dictionary is returned
            // exactly as clsFeeSchedule builds it.
            return cls_FeeSchedule.GetMatchingFeeSchedules(receivingOfficeID,sendingOfficeID, tableName, qrySelectedProviders);
        }
    }
}
