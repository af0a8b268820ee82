/*
 * Stores, reads, updates and deletes resident rows, opening a new OfficeServer.efOffice context
 * from the shared clsOffice in every method and disposing it before the method returns. Writes go
 * through clsResidentsData.CopyProperties, which finds or creates the target entity, copies the
 * fields, decides whether Revision and RevisionDate advance, and writes the resulting revision
 * values back into the caller's object. Reads turn entities into clsResidentsData through the
 * explicit cast operators, which turn a null RevisionDate into DateTime.MinValue; CopyProperties
 * turns MinValue back into null. The data class also raises prefixed change notifications and
 * compares itself field by field against iResidents, and conflictCompareTupleResidents compares
 * two resident pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mibemex.DataAccess.Office.Audit_Trail;

using System.ComponentModel;
using System.Data.Entity;

namespace Mibemex.DataAccess.Office.Residents
{
    /// <summary>
    /// Data-access class for residents; its only state is the clsOffice it was built with.
    /// </summary>
    class clsResidents
    {
        /// <summary>
        /// Supplies the efOffice contexts; each method asks for a new one, so no tracked entity
        /// carries over from one call to the next.
        /// </summary>
        clsOffice cls_Office;

        public clsResidents(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Add a new Resident to the Database.
        /// </summary>
        /// <param name="RData"></param>
        public void AddResidents(clsResidentsData RData)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                OfficeServer.Residents tmpResidents = new OfficeServer.Residents();
                clsResidentsData.CopyProperties((clsResidentsData)RData, tmpResidents, efOffice);
                // These are set after CopyProperties, so they override whatever revision it
                // computed; a resident added here always starts at Revision 1 with the current
                // timestamp. RData itself keeps the values CopyProperties wrote into it.
                tmpResidents.RevisionDate = AuditTrail.GetTimeStamp(false);
                tmpResidents.Revision = 1;
                efOffice.Residents.Add(tmpResidents);
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// Add a new Resident to the Database.
        /// </summary>
        /// <param name="RData"></param>
        public void AddResidents(IEnumerable<clsResidentsData> RData)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // Revision values in this overload come only from CopyProperties; unlike the
                // single-resident overload, nothing forces Revision 1.
                foreach (clsResidentsData res in RData)
                {
                    OfficeServer.Residents tmpResidents = new OfficeServer.Residents();
                    clsResidentsData.CopyProperties(res, tmpResidents, efOffice);
                    efOffice.Residents.Add(tmpResidents);
                }
                // One SaveChanges for the whole batch, which EF runs in a single transaction, so
                // either every resident in RData is stored or none is.
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// Update Residents in the Database.
        /// </summary>
        /// <param name="RData"></param>
        public void UpdateResidents(clsResidentsData RData)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // Matches on both ResidentID and OfficeID; First throws InvalidOperationException
                // when no such row exists, so an unknown resident makes the update fail rather
                // than insert.
                OfficeServer.Residents tmpResidents = efOffice.Residents.Where(p => p.ResidentID == RData.ResidentID && p.OfficeID == RData.OfficeID).First();
                // The tracked entity is passed as dest, so CopyProperties skips its own lookup; if
                // the stored row differs from RData, an RData Revision of 3 is saved as 4 with a
                // new timestamp and written back into RData.
                clsResidentsData.CopyProperties(RData, tmpResidents, efOffice);
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// Delete a new resident from the Database.
        /// </summary>
        /// <param name="_ResidentID"></param>
        public void DeleteResidents(string _OfficeID, string _ResidentID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // First throws when the resident is not in this office, so nothing is deleted in
                // that case.
                OfficeServer.Residents remove = efOffice.Residents.Where(p => p.OfficeID == _OfficeID && p.ResidentID == _ResidentID).First();
                // References to the resident are cleared through SetRefsNull before the row itself
                // is removed. Single quotes in the ID are doubled before it is passed on.
                efOffice.SetRefsNull(remove.ResidentID.Replace("'", "''"), _OfficeID, "Residents", "ResidentID");
                efOffice.Residents.Remove(remove);
                efOffice.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the resident data.
        /// </summary>
        /// <returns></returns>
        public clsResidentsData? GetResident(string _OfficeID, string _ResidentID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                clsResidentsData? retVal;

                // Unlike the update and delete methods, FirstOrDefault gives null for a missing
                // resident, and that null is returned.
                var myObj = efOffice.Residents.Where(p => p.OfficeID == _OfficeID && p.ResidentID == _ResidentID).FirstOrDefault();
                if (myObj != null)
                {
                    retVal = (clsResidentsData)myObj;
                    return retVal;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns every record with this ResidentID in either of the two offices, one entry per
        /// matching row, or an empty sequence when neither office has one.
        /// </summary>
        public IEnumerable<clsResidentsData> GetComparableResidents(string ResidentID, string Office1ID, string Office2ID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                clsResidentsData[] retVal;

                // The rows are converted to clsResidentsData inside the using block, so the
                // returned array does not depend on the context after it is disposed.
                var tmpobjList = efOffice.Residents.Where(p => p.ResidentID == ResidentID && ((p.OfficeID == Office1ID) || (p.OfficeID == Office2ID))).ToList();
                int i = 0;
                retVal = new clsResidentsData[tmpobjList.Count];
                foreach (OfficeServer.Residents tmpObj in tmpobjList)
                {
                    retVal[i] = (clsResidentsData)tmpObj;
                    i += 1;
                }
                return retVal.AsEnumerable();
            }
        }

        /// <summary>
        /// Returns every resident of the office, archived ones included, ordered by LastName and
        /// then FirstName.
        /// </summary>
        public IEnumerable<clsResidentsData> GetResidents(string _OfficeID)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                clsResidentsData[] retVal;

                var tmpobjList = efOffice.Residents.Where(p => p.OfficeID == _OfficeID).OrderBy(p => p.LastName).ThenBy(p => p.FirstName).ToList();
                int i = 0;
                retVal = new clsResidentsData[tmpobjList.Count];
                foreach (OfficeServer.Residents tmpObj in tmpobjList)
                {
                    retVal[i] = (clsResidentsData)tmpObj;
                    i += 1;
                }
                return retVal.AsEnumerable();
            }
        }

        internal IEnumerable<clsResidentsData>? GetResidents(string _OfficeID, DateTime? LastTimestamp)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                clsResidentsData[] retVal;

                // With LastTimestamp null, the whole office is returned. Otherwise only rows whose
                // RevisionDate is strictly later are returned, so a row stamped exactly at
                // LastTimestamp is left out, as is any row with a null RevisionDate.
                var tmpobjList = efOffice.Residents.Where(p => p.OfficeID == _OfficeID && (p.RevisionDate > LastTimestamp || LastTimestamp == null)).OrderBy(p => p.LastName).ThenBy(p => p.FirstName).ToList();
                int i = 0;
                retVal = new clsResidentsData[tmpobjList.Count];
                foreach (OfficeServer.Residents tmpObj in tmpobjList)
                {
                    retVal[i] = (clsResidentsData)tmpObj;
                    i += 1;
                }
                if (retVal!=null)
                {
                    return retVal.AsEnumerable();
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Update the incoming resident in the Database. If it does not exists
        /// it is added to the office Database.
        /// </summary>
        internal void SaveResident(clsResidentsData SelectedResident)
        {
            using (OfficeServer.efOffice efOffice = cls_Office.GetEntity(false))
            {
                // Looks the resident up by ResidentID and OfficeID. A missing resident is created
                // and added, and an existing one is overwritten in place; both paths use
                // CopyProperties and one SaveChanges.
                var tmpResidents = efOffice.Residents.Where(o => ((o.ResidentID == SelectedResident.ResidentID) && (o.OfficeID == SelectedResident.OfficeID))).FirstOrDefault();
                if (tmpResidents == null)
                {
                    tmpResidents = new OfficeServer.Residents();
                    clsResidentsData.CopyProperties(SelectedResident, tmpResidents, efOffice);
                    efOffice.Residents.Add(tmpResidents);
                }
                else
                {
                    clsResidentsData.CopyProperties(SelectedResident, tmpResidents, efOffice);
                }
                efOffice.SaveChanges();
            }
        }
    } // class

    /*******************************************/
    /* clsResidentsData
    /********************************************/
    public class clsResidentsData
    {
        /// <summary>
        /// Raised by the setters of ResidentID, OfficeID, LastName, FirstName and Archive, and only
        /// when the value actually changes. Revision, RevisionDate and VisitMastersRef raise
        /// nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private string strResidentID;
        private string strOfficeID;
        private string strLastName;
        private string strFirstName;
        private bool blnArchive;
        /// <summary>
        /// Visit rows linked to the resident. Only the cast from OfficeServer.Residents fills this;
        /// the SQLite cast, the constructor and Clone leave it null.
        /// </summary>
        private ICollection<OfficeServer.VisitMaster> _VisitMasterRef;

        /// <summary>
        /// Starts with an empty ID and names, a null OfficeID and a RevisionDate of MinValue, which
        /// CopyProperties would store as a null RevisionDate.
        /// </summary>
        public clsResidentsData()
        {
            ResidentID = "";
            OfficeID = null;
            LastName = "";
            FirstName = "";
            Archive = false;
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        public string ResidentID { get { return strResidentID; } set { if (strResidentID != value) { strResidentID = value; OnPropertyChanged("ResidentID"); } } }
        public string OfficeID { get { return strOfficeID; } set { if (strOfficeID != value) { strOfficeID = value; OnPropertyChanged("OfficeID"); } } }
        public string LastName { get { return strLastName; } set { if (strLastName != value) { strLastName = value; OnPropertyChanged("LastName"); } } }
        public string FirstName { get { return strFirstName; } set { if (strFirstName != value) { strFirstName = value; OnPropertyChanged("FirstName"); } } }
        public bool Archive { get { return blnArchive; } set { if (blnArchive != value) { blnArchive = value; OnPropertyChanged("Archive"); } } }
        public ICollection<OfficeServer.VisitMaster> VisitMastersRef { get { return _VisitMasterRef; } internal set { _VisitMasterRef = value; } }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Every field must match, but RevisionDate is compared only to the day through
        /// ToShortDateString, so two stamps on the same day at different hours count as equal. A
        /// null RevisionDate on second is read as MinValue.
        /// </summary>
        public static bool operator ==(clsResidentsData first, iResidents second)
        {
            bool ret = true;

            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(first, second))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)first == null) || (second == null))
            {
                return false;
            }

            ret &= first.ResidentID == second.ResidentID;
            ret &= first.OfficeID == second.OfficeID;
            ret &= first.LastName == second.LastName;
            ret &= first.FirstName == second.FirstName;
            ret &= first.Archive == second.Archive;
            ret &= first.Revision == second.Revision;
            ret &= (first.RevisionDate.ToShortDateString() == (second.RevisionDate == null ? DateTime.MinValue : (DateTime)second.RevisionDate).ToShortDateString());

            return ret;
        }
        public static bool operator !=(clsResidentsData first, iResidents second)
        {
            return (!(first == second));
        }

        /// <summary>
        /// Builds a detached data object from an OfficeServer entity. A null RevisionDate becomes
        /// MinValue, the entity's VisitMaster collection is kept as VisitMastersRef, and a null
        /// entity gives null.
        /// </summary>
        public static explicit operator clsResidentsData(OfficeServer.Residents orig)
        {
            if (orig == null)
            {
                return null;
            }
            else
            {
                clsResidentsData retVal = new clsResidentsData
                {
                    ResidentID = orig.ResidentID,
                    OfficeID = orig.OfficeID,
                    LastName = orig.LastName,
                    FirstName = orig.FirstName,
                    Archive = orig.Archive,
                    VisitMastersRef = orig.VisitMaster,
                    Revision = orig.Revision,
                    RevisionDate = orig.RevisionDate == null ? DateTime.MinValue : (DateTime)orig.RevisionDate,
                };
                return retVal;
            }

        }
        /// <summary>
        /// Same mapping for the SQLite entity, but without the visit collection.
        /// </summary>
        public static explicit operator clsResidentsData(OfficeServerSqlite.Residents orig)
        {
            if (orig == null)
            {
                return null;
            }
            else
            {
                clsResidentsData retVal = new clsResidentsData
                {
                    ResidentID = orig.ResidentID,
                    OfficeID = orig.OfficeID,
                    LastName = orig.LastName,
                    FirstName = orig.FirstName,
                    Archive = orig.Archive,
                    Revision = orig.Revision,
                    RevisionDate = orig.RevisionDate == null ? DateTime.MinValue : (DateTime)orig.RevisionDate,
                };
                return retVal;
            }

        }

        /// <summary>
        /// Reverse conversion into a new OfficeServer entity. RevisionDate is copied as it is, so
        /// MinValue stays MinValue here instead of becoming null as it does in CopyProperties.
        /// </summary>
        public static explicit operator OfficeServer.Residents(clsResidentsData orig)
        {
            if (orig == (iResidents)null)
            {
                return null;
            }
            else
            {
                OfficeServer.Residents retVal = new OfficeServer.Residents
                {
                    ResidentID = orig.ResidentID,
                    OfficeID = orig.OfficeID,
                    LastName = orig.LastName,
                    FirstName = orig.FirstName,
                    Archive = orig.Archive,
                    Revision = orig.Revision,
                    RevisionDate = orig.RevisionDate,
                };
                return retVal;
            }
        }
        /// <summary>
        /// Entry point for all writes. With dest given and orig null, it returns dest unchanged.
        /// With dest null, it looks for a stored row with orig's ResidentID and OfficeID in the
        /// context chosen by isOfficeServer, or else makes a new entity that is not added to the
        /// context. When both are present, the private overload does the copy; any other
        /// combination returns null.
        /// </summary>
        public static iResidents? CopyProperties(clsResidentsData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                // Casting null to iResidents sends the test through the custom == operator, whose
                // ReferenceEquals check is true only when orig itself is null.
                if (orig == (iResidents)null)
                {
                    return (iResidents)dest;
                }
            }
            else if (orig != (iResidents)null)
            {
                if (isOfficeServer)
                {
                    // ef_Office must be an efOffice here, or an efOfficeSqlite in the other
                    // branch; otherwise the cast throws InvalidCastException.
                    OfficeServer.efOffice efOffice = (OfficeServer.efOffice)ef_Office;
                    var tmpDest = efOffice.Residents.Where(o => (o.ResidentID == orig.ResidentID) && (o.OfficeID == orig.OfficeID));
                    if (tmpDest.Any())
                    {
                        dest = tmpDest.First();
                    }
                    else
                    {
                        if (dest == null)
                        {
                            dest = new OfficeServer.Residents();
                        }
                    }
                }
                else
                {
                    OfficeServerSqlite.efOfficeSqlite efOffice = (OfficeServerSqlite.efOfficeSqlite)ef_Office;
                    var tmpDest = efOffice.Residents.Where(o => o.ResidentID == orig.ResidentID && o.OfficeID == orig.OfficeID);
                    if (tmpDest.Any())
                    {
                        dest = tmpDest.First();
                    }
                    else
                    {
                        if (dest == null)
                        {
                            dest = new OfficeServerSqlite.Residents();
                        }
                    }
                }
            }

            if ((dest != null) && (orig != (iResidents)null))
            {
                if (isOfficeServer)
                {
                    return CopyProperties(orig, (OfficeServer.Residents)dest, isOfficeServer);
                }
                return CopyProperties(orig, (OfficeServerSqlite.Residents)dest, isOfficeServer);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// The revision advances only when dest already has a ResidentID and differs from orig by
        /// the == rules. For example, orig at Revision 2 copied onto a changed stored row gives 3
        /// and a new timestamp, while an identical row keeps 2 and orig's date. The result is
        /// written to both dest and orig.
        /// </summary>
        private static iResidents CopyProperties(clsResidentsData orig, iResidents dest, bool isOfficeServer)
        {
            DateTime revDate = orig.RevisionDate;
            int revision = orig.Revision;

            if ((orig != dest) && (dest.ResidentID != null))
            {
                revision += 1;
                revDate = AuditTrail.GetTimeStamp(false);
            }

            dest.ResidentID = orig.ResidentID;
            dest.OfficeID = orig.OfficeID;
            dest.LastName = orig.LastName;
            dest.FirstName = orig.FirstName;
            dest.Archive = orig.Archive;
            dest.Revision = revision;
            // MinValue means never stamped and is stored as null, which the casts read back as
            // MinValue.
            dest.RevisionDate = revDate == DateTime.MinValue ? null : (DateTime?)revDate;

            orig.Revision = revision;
            orig.RevisionDate = revDate;

            return dest;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Listeners receive prefixed names such as "Residents.LastName", not the bare property
            // name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Residents." + propertyName));
        }
        /// <summary>
        /// Copies every field except VisitMastersRef; the copy starts with no PropertyChanged
        /// subscribers.
        /// </summary>
        public clsResidentsData Clone()
        {
            clsResidentsData retVal = new clsResidentsData()
            {
                ResidentID = ResidentID,
                OfficeID = OfficeID,
                LastName = LastName,
                FirstName = FirstName,
                Archive = Archive,
                Revision = Revision,
                RevisionDate = RevisionDate,
            };

            return retVal;
        }
        /// <summary>
        /// Equal only to the very same instance, unlike the field-by-field == operator.
        /// </summary>
        public override bool Equals(object? obj)
        {
            clsResidentsData? residentObj = obj as clsResidentsData;
            return (residentObj != null) && ReferenceEquals(residentObj, this);
        }
        /// <summary>
        /// Mixes every field into the hash, so the hash changes whenever any of them is set to a
        /// new value.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -1712341955;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strResidentID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strLastName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strFirstName);
            hashCode = hashCode * -1521134295 + blnArchive.GetHashCode();
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Pairs two residents as Item1 and Item2.
    /// </summary>
    public class conflictCompareTupleResidents : Tuple<clsResidentsData, clsResidentsData>
    {
        public conflictCompareTupleResidents(clsResidentsData sourceRes, clsResidentsData targetRes) : base(sourceRes, targetRes)
        {
        }

        /// <summary>
        /// Compares the pairs on ResidentID, FirstName, LastName and Archive of both items only.
        /// OfficeID and the revision fields are ignored, so records from different offices can
        /// match.
        /// </summary>
        public bool Equals(Tuple<clsResidentsData, clsResidentsData> conflictTuple)
        {
            bool ret = true;
            ret &= Item1.ResidentID == conflictTuple.Item1.ResidentID;
            ret &= Item1.FirstName == conflictTuple.Item1.FirstName;
            ret &= Item1.LastName == conflictTuple.Item1.LastName;
            ret &= Item1.Archive == conflictTuple.Item1.Archive;
            ret &= Item2.ResidentID == conflictTuple.Item2.ResidentID;
            ret &= Item2.FirstName == conflictTuple.Item2.FirstName;
            ret &= Item2.LastName == conflictTuple.Item2.LastName;
            ret &= Item2.Archive == conflictTuple.Item2.Archive;

            return ret;
        }
    }
}
