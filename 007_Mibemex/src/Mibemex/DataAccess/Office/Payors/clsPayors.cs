/*
 * Maps payor rows between database entities and a change-notifying data object, and performs
 * inserts, reads, updates, deletes and upserts on them. Each operation opens its own context from
 * the shared clsOffice, runs its query or change, and disposes the context before returning, so
 * reads copy entities into clsPayorsData arrays first. Writes go through
 * clsPayorsData.CopyProperties, which moves field values onto an entity. It raises Revision and
 * RevisionDate when the data differs from an entity that already has a PayorID, and writes the new
 * revision back into the caller's object. conflictCompareTuplePayors pairs two payor versions and
 * compares them by identity, name and default fee schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Transactions;
using OfficeServer;
using OfficeServerSqlite;
using Mibemex.DataAccess.Office.Audit_Trail;
using AuditTrail = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail;
using System.Data.Entity;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Xml.Linq;
using System.Linq.Expressions;
using System.Data.Common;
using Mibemex.DataAccess.Office.FeeSchedules;

namespace Mibemex.DataAccess.Office.Payors
{
    /// <summary>
    /// Holds no state beyond the clsOffice it uses to open a fresh context for each call.
    /// </summary>
    internal class clsPayors
    {
        private clsOffice cls_Office;
        public clsPayors(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddPayors(clsPayorsData PData)
        {
           
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.Payors payors = new OfficeServer.Payors();

                // The next two lines overwrite whatever revision CopyProperties computed, so a
                // newly added row is stored with Revision 1 and the current timestamp; PData keeps
                // the values CopyProperties wrote back into it.
                clsPayorsData.CopyProperties(PData, payors, ef_Office);

                payors.RevisionDate = AuditTrail.GetTimeStamp();
                payors.Revision = 1;
                ef_Office.Payors.Add(payors);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Builds every entity first, then stores them with one AddRange and one SaveChanges. Each
        /// row gets its own GetTimeStamp call, and an empty sequence adds nothing.
        /// </summary>
        public void AddPayors(IEnumerable<clsPayorsData> MData)
        {
            
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                List<OfficeServer.Payors> listpayors = new List<OfficeServer.Payors>();
                foreach (var PData in MData)
                {
                    OfficeServer.Payors payors = new OfficeServer.Payors();

                    clsPayorsData.CopyProperties(PData, payors, ef_Office);

                    payors.RevisionDate = AuditTrail.GetTimeStamp();
                    payors.Revision = 1;
                    listpayors.Add(payors);
                }
                ef_Office.Payors.AddRange(listpayors);
                ef_Office.SaveChanges();
            }
        }

        public void UpdatePayors(clsPayorsData PData)
        {
            
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no row matches both PayorID and
                // OfficeID, so this only updates existing payors; SavePayor handles the missing
                // case.
                OfficeServer.Payors payors = ef_Office.Payors.Where(p => p.PayorID == PData.PayorID && p.OfficeID == PData.OfficeID).First();

                // Example: the stored row and PData both have Revision 3, but PData has a new
                // PayorName. The == comparison fails, so the entity and PData both become Revision
                // 4 with a fresh timestamp. If every compared field matches, Revision stays 3 and
                // RevisionDate is taken from PData.
                clsPayorsData.CopyProperties(PData, payors,ef_Office);

                ef_Office.SaveChanges();
            }
        }

        public void DeletePayors(string _OfficeID, string _PayorID)
        {
           
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws when the payor does not exist in that office.
                OfficeServer.Payors payors = ef_Office.Payors.Where(p => p.PayorID == _PayorID && p.OfficeID == _OfficeID).First();
                // SetRefsNull runs before the row is removed and receives the table and key column
                // names plus the PayorID with each single quote doubled, so A'B is passed as A''B.
                ef_Office.SetRefsNull(payors.PayorID.Replace("'", "''"), _OfficeID, "Payors", "PayorID");
                ef_Office.Payors.Remove(payors);
                ef_Office.SaveChanges();
            }
        }

        public clsPayorsData GetPayor(string _OfficeID, string _PayorID)
        {

            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // FirstOrDefault yields null for a missing payor, which is returned rather than
                // thrown. The explicit operator builds a new clsPayorsData, so the result stays
                // usable after the context is disposed.
                var payor = ef_Office.Payors.Where(o => o.OfficeID == _OfficeID && o.PayorID == _PayorID).FirstOrDefault();
                if (payor != null)
                {
                    return (clsPayorsData)payor;
                }
                else
                {
                    return null;
                }
            }
        }

        public IEnumerable<clsPayorsData> GetPayors(string _OfficeID)
        {
            clsPayorsData[] _Payors;

            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {

                // ToList runs the query inside the using block, ordered by PayorName. Copying into
                // an array means nothing is read from the context after it is disposed; an office
                // with no payors gives an empty array.
                var payors = ef_Office.Payors.Where(p => p.OfficeID == _OfficeID).OrderBy(p => p.PayorName).ToList();

                int i = 0;
                _Payors = new clsPayorsData[payors.Count()];
                foreach (var payor in payors)
                {
                    _Payors[i] = (clsPayorsData)payor;
                    i = i + 1;
                }
            }

            return _Payors.AsEnumerable<clsPayorsData>();
        }

        public IEnumerable<clsPayorsData> GetComparablePayors(string PayorID, string Office1ID, string Office2ID)
        {
            clsPayorsData[] _Payors;

            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Matches a single PayorID in either office; if Office1ID equals Office2ID, only
                // that one office is searched.
                var payors = ef_Office.Payors
                    .Where(p=>p.PayorID==PayorID && (p.OfficeID ==Office1ID || p.OfficeID == Office2ID))
                    .OrderBy(p => p.PayorName).ToList();
                if (payors != null)
                {
                    int i = 0;
                    _Payors = new clsPayorsData[payors.Count()];
                    foreach (var payor in payors)
                    {
                        _Payors[i] = (clsPayorsData)payor;
                        i = i + 1;
                    }
                }
                else
                {
                    _Payors = null;
                }
            }
            if (_Payors != null)
            {
                return _Payors.AsEnumerable<clsPayorsData>();
            }
            else
            {
                return null;
            }
        
        }

        /// <summary>
        /// A null LastTimestamp returns every payor of the office. Otherwise only rows with a
        /// strictly later RevisionDate are returned, so a row stamped exactly at LastTimestamp is
        /// excluded. In the SQL comparison, rows whose RevisionDate is null do not pass when
        /// LastTimestamp has a value.
        /// </summary>
        internal IEnumerable<clsPayorsData> GetPayors(string _OfficeID, DateTime? LastTimestamp)
        {
            clsPayorsData[] _Payors;

            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                var payors = ef_Office.Payors.Where(p => p.OfficeID == _OfficeID &&
                    (p.RevisionDate > LastTimestamp || LastTimestamp == null))
                    .OrderBy(p => p.PayorName).ToList();
                if (payors != null)
                {
                    int i = 0;
                    _Payors = new clsPayorsData[payors.Count()];
                    foreach (var payor in payors)
                    {
                        _Payors[i] = (clsPayorsData)payor;
                        i = i + 1;
                    }
                }
                else
                {
                    _Payors = null;
                }
            }
            if (_Payors != null)
            {
                return _Payors.AsEnumerable<clsPayorsData>();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<clsPayorsData> GetPayors()
        {
            clsPayorsData[] _Payors;

            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // This query is unfiltered and unordered, spanning every office. Count() runs it
                // once as a count, and the foreach below runs it again to read the rows.
                var payors = ef_Office.Payors.Select(p => p);

                int i = 0;
                _Payors = new clsPayorsData[payors.Count()];
                foreach (var payor in payors)
                {
                    _Payors[i] = (clsPayorsData)payor;
                    i = i + 1;
                }
            }

            return _Payors.AsEnumerable<clsPayorsData>();
        }

        /// <summary>
        /// Upserts by PayorID and OfficeID: a missing row is created from SelectedPayor and an
        /// existing one is overwritten. Unlike AddPayors, Revision and RevisionDate come only from
        /// CopyProperties.
        /// </summary>
        internal void SavePayor(clsPayorsData SelectedPayor)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.Payors payors = ef_Office.Payors.Where(o => o.PayorID == SelectedPayor.PayorID && o.OfficeID == SelectedPayor.OfficeID).FirstOrDefault();
                if (payors == null)
                {
                    // Doesn't exist
                    payors = new OfficeServer.Payors();

                    // For a new entity, CopyProperties bumps the revision only when that entity
                    // already reports a PayorID. Otherwise SelectedPayor's own Revision and
                    // RevisionDate are stored, with DateTime.MinValue stored as null.
                    clsPayorsData.CopyProperties(SelectedPayor, payors,ef_Office);

                    ef_Office.Payors.Add(payors);
                }
                else
                {
                    clsPayorsData.CopyProperties(SelectedPayor, payors,ef_Office);
                }
                // Now save the changes
                ef_Office.SaveChanges();
            }
        }
    }

    /// <summary>
    /// A detached copy of one payor row that raises PropertyChanged on each real change, converts
    /// to and from the server and Sqlite entity types, and computes revision bumps when written
    /// onto an entity.
    /// </summary>
    public class clsPayorsData
    {
        private string strPayorID; 
        private string strOfficeID; 
        private string strPayorName; 
        private string strDefaultFeeScheduleID; 

        /// <summary>
        /// Kept in memory only: the conversions, CopyProperties, Clone and Equals never read or
        /// write it, so only DefaultFeeScheduleID reaches the database.
        /// </summary>
        private clsFeeScheduleData _DefaultFeeSchedule; 
 
        /// <summary>
        /// Revision 0 and RevisionDate DateTime.MinValue mark a payor that has never been stamped;
        /// CopyProperties stores that MinValue as a null RevisionDate.
        /// </summary>
        public clsPayorsData()
        { 
            PayorID = ""; 
            OfficeID = null; 
            PayorName = ""; 

            DefaultFeeScheduleID = null; 

            Revision = 0;
            RevisionDate = DateTime.MinValue; 
        }

        /// <summary>
        /// Raised with names prefixed by "Payors.", so a PayorName change arrives as
        /// "Payors.PayorName".
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public string PayorID
        {
            get
            {
                return strPayorID;
            }
            set
            {
                // The string != operator compares ordinally, so assigning the same text again
                // raises no event.
                if (strPayorID != value)
                {
                    strPayorID = value;
                    OnPropertyChanged("PayorID");
                }
            }
        }

        public string OfficeID
        {
            get
            {
                return strOfficeID;
            }
            set
            {
                if (strOfficeID != value)
                {
                    strOfficeID = value;
                    OnPropertyChanged("OfficeID");
                }
            }
        }

        public string PayorName
        {
            get
            {
                return strPayorName;
            }
            set
            {
                if (strPayorName != value)
                {
                    strPayorName = value;
                    OnPropertyChanged("PayorName");
                }
            }
        }

        public string DefaultFeeScheduleID
        {
            get
            {
                return strDefaultFeeScheduleID;
            }
            set
            {
                if (strDefaultFeeScheduleID != value)
                {
                    strDefaultFeeScheduleID = value;
                    OnPropertyChanged("DefaultFeeScheduleID");
                }
            }
        }

        public clsFeeScheduleData DefaultFeeSchedule 
        { 
            get 
            { 
                return _DefaultFeeSchedule; 
            } 
            set 
            { 
                // Compared by reference, so assigning a different but equal fee schedule object
                // still swaps subscriptions and raises the event.
                if ((object)_DefaultFeeSchedule != (object)value) 
                { 
                    if (_DefaultFeeSchedule != null) 
                    { 
                        // Unsubscribing the old schedule first stops its later changes from being
                        // forwarded as changes of this payor.
                        _DefaultFeeSchedule.PropertyChanged -= SubElementPropertyChange; 
                    } 
 
                    _DefaultFeeSchedule = value; 
 
                    if (_DefaultFeeSchedule != null) 
                    { 
                        _DefaultFeeSchedule.PropertyChanged += SubElementPropertyChange; 
                    } 
 
                    OnPropertyChanged("DefaultFeeSchedule"); 
                } 
            } 
        } 



        /// <summary>
        /// Revision and RevisionDate are plain properties that raise no PropertyChanged;
        /// CopyProperties updates both after writing an entity.
        /// </summary>
        public Int32 Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Compares a payor field by field with any iPayors entity. RevisionDate matches at day
        /// level through ToShortDateString, so two stamps on the same day at different times count
        /// as equal, and a null entity RevisionDate is treated as DateTime.MinValue.
        /// DefaultFeeSchedule is not compared.
        /// </summary>
        public static bool
            operator ==(clsPayorsData first, iPayors second)
        {
            bool result = true;

            // covers object equivalence (if both are null, or both are the same object)
            if ((object)first == (object)second)
            {
                return true;
            }

            // covers if either are null, and if the other is not it can't equal
            if ((object)first == null || second == null)
            {
                return false;
            }


            result = result &&
                first.PayorID == second.PayorID &&
                first.OfficeID == second.OfficeID &&
                first.PayorName == second.PayorName &&
                first.DefaultFeeScheduleID == second.DefaultFeeScheduleID &&
                first.Revision == second.Revision &&
                first.RevisionDate.ToShortDateString() == ((second.RevisionDate == null) ? DateTime.MinValue.ToShortDateString() : second.RevisionDate.Value.ToShortDateString());

            return result;
        }

        public static bool operator !=(clsPayorsData first, iPayors second)
        {
            return !(first == second);
        }

        /// <summary>
        /// A null entity gives null, and a null entity RevisionDate becomes DateTime.MinValue.
        /// </summary>
        public static explicit operator clsPayorsData(OfficeServer.Payors orig)
        {
            if (orig == null)
            {
                return null;
            }

            var result = new clsPayorsData()
            {
                PayorID = orig.PayorID,
                OfficeID = orig.OfficeID,
                PayorName = orig.PayorName,
                DefaultFeeScheduleID = orig.DefaultFeeScheduleID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };

            return result;
        }

        /// <summary>
        /// Same mapping as the server entity conversion, applied to the Sqlite entity type.
        /// </summary>
        public static explicit operator clsPayorsData(OfficeServerSqlite.Payors orig)
        {
            if (orig == null)
            {
                return null;
            }

            var result = new clsPayorsData()
            {
                PayorID = orig.PayorID,
                OfficeID = orig.OfficeID,
                PayorName = orig.PayorName,
                DefaultFeeScheduleID = orig.DefaultFeeScheduleID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };

            return result;
        }

        /// <summary>
        /// The cast to iPayors selects the custom == operator, which is true here only for a null
        /// orig. RevisionDate is copied as is, so DateTime.MinValue is stored rather than turned
        /// into null as CopyProperties does.
        /// </summary>
        public static explicit operator OfficeServer.Payors(clsPayorsData orig)
        {
            if (orig == (iPayors)null)
            {
                return null;
            }

            var result = new OfficeServer.Payors()
            {
                PayorID = orig.PayorID,
                OfficeID = orig.OfficeID,
                PayorName = orig.PayorName,
                DefaultFeeScheduleID = orig.DefaultFeeScheduleID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate,
            };

            return result;
        }

        /// <summary>
        /// Writes orig onto an entity tied to ef_Office. When dest is null, it looks up the row
        /// with orig's PayorID and OfficeID, or builds a new entity of the matching type, which is
        /// not added to the context. Because dest is passed by value, callers get that entity only
        /// through the return value. Returns null when orig is null.
        /// </summary>
        public static iPayors CopyProperties(
            clsPayorsData orig, 
            object dest, 
            DbContext ef_Office,
            bool isOfficeServer = true)
        {
            if (dest == null)
            {
                if (orig == (iPayors)null)
                {
                    dest = null;
                }
                else
                {
                    if (isOfficeServer)
                    {
                        // ef_Office must be an efOffice when isOfficeServer is true, and an
                        // efOfficeSqlite otherwise, or this cast throws InvalidCastException.
                        var queryPayors = ((efOffice)ef_Office).Payors.Where(o => o.PayorID == orig.PayorID && o.OfficeID == orig.OfficeID);
                        if (queryPayors.Any())
                        {
                            dest = queryPayors.First();
                        }
                        else if (dest == null)
                        {
                            dest = new OfficeServer.Payors();
                        }
                    }
                    else
                    {
                        var queryPayors = ((efOfficeSqlite)ef_Office).Payors.Where(o => o.PayorID == orig.PayorID && o.OfficeID == orig.OfficeID);
                        if (queryPayors.Any())
                        {
                            dest = queryPayors.First();
                        }
                        else if (dest == null)
                        {
                            dest = new OfficeServerSqlite.Payors();
                        }
                    }
                }
            }

            if (dest != null && orig != (iPayors)null)
            {
                if (isOfficeServer)
                {
                    // dest must be an entity of the type selected by isOfficeServer, or the cast
                    // throws.
                    return CopyProperties(orig, (OfficeServer.Payors)dest, isOfficeServer);
                }
                else
                {
                    return CopyProperties(orig, (OfficeServerSqlite.Payors)dest, isOfficeServer);
                }
            }

            return null;
        }

        /// <summary>
        /// The bump applies only when dest already has a PayorID and differs from orig under the ==
        /// operator, which includes Revision. Example: orig has Revision 2 and dest has Revision 5,
        /// with other fields equal. They differ on Revision, so both become 3, not 6, because the
        /// bump starts from orig's value.
        /// </summary>
        private static iPayors CopyProperties(clsPayorsData orig,
            iPayors dest,
            bool isOfficeServer)
        {

            var iRevision = orig.Revision;
            var dtRevisionDate = orig.RevisionDate;


            if ((orig != dest) && (dest.PayorID != null))
            {
                iRevision = iRevision + 1;
                dtRevisionDate = AuditTrail.GetTimeStamp(); // Timestamp is only set if the values are not the same
            }

            dest.PayorID = orig.PayorID;
            dest.OfficeID = orig.OfficeID;
            dest.PayorName = orig.PayorName;
            dest.DefaultFeeScheduleID = orig.DefaultFeeScheduleID;

            dest.Revision = iRevision;
            // The unset DateTime.MinValue stamp is stored as null on the entity, while orig keeps
            // MinValue.
            dest.RevisionDate = ((dtRevisionDate != DateTime.MinValue) ? dtRevisionDate : (DateTime?)null);

            // Writing the result back keeps the caller's object in step with the entity, so an
            // immediate second call with the same values finds no difference and does not bump
            // again.
            orig.Revision = iRevision;
            orig.RevisionDate = dtRevisionDate;

            return dest;
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs("Payors." + propertyName));
            }
        }

        /// <summary>
        /// Forwards fee schedule changes through OnPropertyChanged, which prepends "Payors." to the
        /// name the schedule raised.
        /// </summary>
        private void SubElementPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Returns a copy of this object.
        /// </summary>
        /// <returns>A new object of the same type and value as this object.</returns>
        public clsPayorsData Clone()
        {
            // DefaultFeeSchedule and PropertyChanged subscribers are not copied, so the clone
            // starts without them.
            var clone = new clsPayorsData()
            {
                PayorID = PayorID,
                OfficeID = OfficeID,
                PayorName = PayorName,
                DefaultFeeScheduleID = DefaultFeeScheduleID,
                Revision = Revision,
                RevisionDate = RevisionDate
            };

            return clone;
        }

        /// <summary>
        /// Unlike ==, this compares RevisionDate exactly and accepts only clsPayorsData, so an
        /// entity passed as object is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as clsPayorsData;
            if ((object)other == null)
            {
                return false;
            }

            return PayorID == other.PayorID &&
                OfficeID == other.OfficeID &&
                PayorName == other.PayorName &&
                DefaultFeeScheduleID == other.DefaultFeeScheduleID &&
                Revision == other.Revision &&
                RevisionDate == other.RevisionDate;
        }

        public override int GetHashCode()
        {
            // Combines hashes of the same six values that Equals compares with a repeated
            // multiply-and-add, so equal objects hash alike.
            var hashCode = -4100586;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPayorID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPayorName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDefaultFeeScheduleID);
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Pairs a source and a target version of a payor as Item1 and Item2, in constructor order.
    /// </summary>
    public class conflictCompareTuplePayors : Tuple<clsPayorsData, clsPayorsData>
    {
        public conflictCompareTuplePayors(clsPayorsData sourceRes, clsPayorsData targetRes) : base(sourceRes, targetRes)
        {
        }
        /// <summary>
        /// Matches only PayorID, PayorName and DefaultFeeScheduleID of both items, ignoring
        /// OfficeID and revision data. This overloads rather than overrides Equals(object), so
        /// collections and object-typed calls still use Tuple's own equality. conflictTuple and all
        /// four items must be non-null.
        /// </summary>
        public bool Equals(Tuple<clsPayorsData, clsPayorsData> conflictTuple)
        {
            bool result = true;
            result = result &&
                this.Item1.PayorID == conflictTuple.Item1.PayorID &&
                this.Item1.PayorName == conflictTuple.Item1.PayorName &&
                this.Item1.DefaultFeeScheduleID == conflictTuple.Item1.DefaultFeeScheduleID &&

                this.Item2.PayorID == conflictTuple.Item2.PayorID &&
                this.Item2.PayorName == conflictTuple.Item2.PayorName &&
                this.Item2.DefaultFeeScheduleID == conflictTuple.Item2.DefaultFeeScheduleID;

            return result;
        }
    }
}
