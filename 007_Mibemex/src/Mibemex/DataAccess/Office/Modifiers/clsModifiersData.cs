/*
 * Holds one modifier record as a plain object with change notification and converts it to and from
 * the OfficeServer and OfficeServerSqlite Modifiers entities, which both implement iModifiers. The
 * CopyProperties overloads write these values into entities, decide whether the revision number
 * and timestamp move forward, and write the result back to the source object. The list overload
 * keeps an entity collection in step with a list: it updates matches by ModifierID, attaches
 * existing or new entities for the rest and removes entities that are no longer listed. The
 * equality checks compare all fields, but only the calendar date of RevisionDate.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;
using AuditTrail = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail;
using OfficeServer;
using OfficeServerSqlite;
#endregion

namespace Mibemex.DataAccess.Office.Modifiers
{
    public class clsModifiersData
    {
        private string strModifier;
        private string strOfficeID;
        private string strDescription;
        private string strModifierID;

        /// <summary>
        /// A new object gets a fresh 32-digit hex GUID without hyphens as its ModifierID and starts
        /// at revision 0, so the first CopyProperties raises it to revision 1 with a current
        /// timestamp.
        /// </summary>
        public clsModifiersData()
        {
            Modifier = "";
            OfficeID = null;
            Description = "";
            ModifierID = Guid.NewGuid().ToString("N");
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        /// <summary>
        /// Raised by the four string properties, and only when the value actually changes; Revision
        /// and RevisionDate raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public string Modifier
        {
            get { return strModifier; }
            set
            {
                if (strModifier != value)
                {
                    strModifier = value;
                    OnPropertyChanged("Modifier");
                }
            }
        }

        public string OfficeID
        {
            get { return strOfficeID; }
            set
            {
                if (strOfficeID != value)
                {
                    strOfficeID = value;
                    OnPropertyChanged("OfficeID");
                }
            }
        }

        public string Description
        {
            get { return strDescription; }
            set
            {
                if (strDescription != value)
                {
                    strDescription = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public string ModifierID
        {
            get { return strModifierID; }
            set
            {
                if (strModifierID != value)
                {
                    strModifierID = value;
                    OnPropertyChanged("ModifierID");
                }
            }
        }

        public int Revision { get; set; }

        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Compares this object against either entity type through iModifiers, which lets
        /// CompareList and the revision check in CopyProperties tell whether the stored values
        /// differ from this object.
        /// </summary>
        public static bool operator ==(
            clsModifiersData first,
            iModifiers second)
        {
            //variable resopnsible for passing the strict equality test, each member comparison is and'ed to the rest, any member that fails back out to an absolute inequality
            bool seek = true;

            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)first == null) || (second == null))
            {
                return false;
            }

            //compare each singled out variable for equality 
            seek = (seek & (first.Modifier == second.Modifier))
                   & (first.OfficeID == second.OfficeID)
                   & (first.Description == second.Description)
                   & (first.ModifierID == second.ModifierID)
                   & (first.Revision == second.Revision);

            // string comparison for Revision date to eliminate date storage precision errors.
            return seek & (first.RevisionDate.ToShortDateString() == (second.RevisionDate.HasValue ? second.RevisionDate.Value.ToShortDateString() : DateTime.MinValue.ToShortDateString()));
        }

        public static bool operator !=(
            clsModifiersData first,
            iModifiers second)
        {
            return !(first == second);
        }

        /// <summary>
        /// A null RevisionDate on the entity becomes DateTime.MinValue here, and CopyProperties
        /// turns MinValue back into null, so an unset date survives a round trip.
        /// </summary>
        public static explicit operator clsModifiersData(
            OfficeServer.Modifiers orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsModifiersData
            {
                Modifier = orig.Modifier,
                OfficeID = orig.OfficeID,
                Description = orig.Description,
                ModifierID = orig.ModifierID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };
        }

        /// <summary>
        /// Same mapping as the OfficeServer conversion, applied to the SQLite entity.
        /// </summary>
        public static explicit operator clsModifiersData(
            OfficeServerSqlite.Modifiers orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsModifiersData
            {
                Modifier = orig.Modifier,
                OfficeID = orig.OfficeID,
                Description = orig.Description,
                ModifierID = orig.ModifierID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
            };
        }

        /// <summary>
        /// The lists are equal only when both are null or the same reference, or when they have
        /// equal counts and equal items at every index, so the same records in a different order
        /// compare unequal.
        /// </summary>
        public static bool CompareList(
            List<clsModifiersData> first,
            ICollection<OfficeServer.Modifiers> second)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }
            if (first.Count != second.Count)
            {
                return false;
            }
            for (int indx = 0; indx < first.Count; indx++)
            {
                if (first[indx] != second.ElementAt(indx))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null collection yields an empty list rather than null, and each entity is converted in
        /// enumeration order.
        /// </summary>
        public static List<clsModifiersData> ConvertList(
            ICollection<OfficeServer.Modifiers> orig)
        {
            if (orig == null)
            {
                return new List<clsModifiersData>();
            }
            List<clsModifiersData> outlist = new List<clsModifiersData>();
            foreach (OfficeServer.Modifiers mo in orig)
            {
                outlist.Add((clsModifiersData)mo);
            }
            return outlist;
        }

        public static List<clsModifiersData> ConvertList(
            ICollection<OfficeServerSqlite.Modifiers> orig)
        {
            if (orig == null)
            {
                return new List<clsModifiersData>();
            }
            List<clsModifiersData> outlist = new List<clsModifiersData>();
            foreach (OfficeServerSqlite.Modifiers mo in orig)
            {
                outlist.Add((clsModifiersData)mo);
            }
            return outlist;
        }

        /// <summary>
        /// Synchronises dest with orig by ModifierID. Items already in dest are updated in place.
        /// Other items are taken from the database when a row with that ModifierID exists there, in
        /// any office, or are created new, and are then added to dest. Entities left in dest that
        /// orig no longer lists are removed, and a duplicate ModifierID in orig or dest makes
        /// Dictionary.Add throw ArgumentException. For example, if dest holds A and B and orig
        /// holds B and C, then B is updated, C is fetched or created and added, and A is removed.
        /// </summary>
        public static ICollection<T> CopyProperties<T>(List<clsModifiersData> orig, ICollection<T> dest, DbContext ef_Office, bool isOfficeServer = true)
            where T : iModifiers
        {
            if (orig.Any())
            {
                Dictionary<string, iModifiers> existing = new Dictionary<string, iModifiers>();
                Dictionary<string, clsModifiersData> current = new Dictionary<string, clsModifiersData>();
                if (dest.Any())
                {
                    foreach (T modifiers in dest)
                    {
                        existing.Add(modifiers.ModifierID, modifiers);
                    }
                }
                foreach (clsModifiersData dat in orig)
                {
                    iModifiers mo = null;
                    if (existing.ContainsKey(dat.ModifierID))
                    {
                        mo = existing[dat.ModifierID];
                        CopyProperties(dat, mo, isOfficeServer);
                    }
                    else
                    {
                        if (isOfficeServer)
                        {
                            // isOfficeServer decides which context type ef_Office is cast to, and
                            // a mismatch throws InvalidCastException.
                            var moQ = ((efOffice)ef_Office).Modifiers.Where(o => o.ModifierID == dat.ModifierID);
                            if (moQ.Any())
                            {
                                mo = moQ.First();
                            }
                            else
                            {
                                mo = new OfficeServer.Modifiers();
                            }
                        }
                        else
                        {
                            var moQ = ((efOfficeSqlite)ef_Office).Modifiers.Where(o => o.ModifierID == dat.ModifierID);
                            if (moQ.Any())
                            {
                                mo = moQ.First();
                            }
                            else
                            {
                                mo = new OfficeServerSqlite.Modifiers();
                            }
                        }
                        // The returned iModifiers is cast to T, so T must be the entity type that
                        // matches isOfficeServer.
                        dest.Add((T)CopyProperties(dat, mo, isOfficeServer));
                    }
                    current.Add(dat.ModifierID, dat);
                }
                // This runs after the loop and walks only the entities that were in dest before
                // it, so newly added entities are never removed here.
                foreach (KeyValuePair<string, iModifiers> mo in existing)
                {
                    if (!current.ContainsKey(mo.Key))
                    {
                        dest.Remove((T)mo.Value);
                    }
                }
            }
            else
            {
                if (dest != null && (!orig.Any()))
                {
                    dest.Clear();
                }
            }
            return dest;
        }

        /// <summary>
        /// A null dest is replaced by a new entity of the type chosen by isOfficeServer, and a null
        /// orig returns null without writing anything. A dest of the other entity type throws
        /// InvalidCastException.
        /// </summary>
        public static iModifiers CopyProperties(clsModifiersData orig, object dest, bool isOfficeServer = true)
        {
            if (dest == null)
            {
                if (isOfficeServer)
                {
                    dest = new OfficeServer.Modifiers();
                }
                else
                {
                    dest = new OfficeServerSqlite.Modifiers();
                }
            }
            if (orig == null)
            {
                return null;
            }
            if (isOfficeServer)
            {
                return CopyProperties(orig, (OfficeServer.Modifiers)dest, isOfficeServer);
            }
            else
            {
                return CopyProperties(orig, (OfficeServerSqlite.Modifiers)dest, isOfficeServer);
            }
        }

        /// <summary>
        /// The revision moves forward when dest already has a ModifierID and any compared field
        /// differs, or when orig is still at revision 0. For example, orig at revision 2 with a
        /// changed Description, copied onto a stored row at revision 2, gives revision 3 and a new
        /// timestamp. An unchanged row keeps revision 2 and its date, and a new entity with no
        /// ModifierID keeps whatever revision orig carries.
        /// </summary>
        private static iModifiers CopyProperties(clsModifiersData orig, iModifiers dest, bool isOfficeServer)
        {
            DateTime dt = orig.RevisionDate;
            int revision = orig.Revision;

            if ((orig != dest && dest != null && dest.ModifierID != null) || revision == 0)
            {
                revision++;
                dt = AuditTrail.GetTimeStamp(false);
            }

            dest.Modifier = orig.Modifier;
            dest.OfficeID = orig.OfficeID;
            dest.Description = orig.Description;
            dest.ModifierID = orig.ModifierID;
            dest.Revision = revision;
            dest.RevisionDate = dt == DateTime.MinValue ? (DateTime?)null : dt;

            // Writing the outcome back keeps the caller's object in step with the stored row, so
            // copying the same unchanged object a second time does not bump the revision again.
            orig.Revision = revision;
            orig.RevisionDate = dt;

            return dest;
        }
        /// <summary>
        /// Prefixes the property name with "Modifiers.", so subscribers receive names such as
        /// Modifiers.Description rather than the bare property name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("Modifiers." + propertyName));
            }
        }

        /// <summary>
        /// The copy keeps the same ModifierID, so Equals treats it as equal to the original, and it
        /// starts with no PropertyChanged subscribers.
        /// </summary>
        public clsModifiersData Clone()
        {
            return new clsModifiersData
            {
                Modifier = Modifier,
                OfficeID = OfficeID,
                Description = Description,
                ModifierID = ModifierID,
                Revision = Revision,
                RevisionDate = RevisionDate,
            };
        }

        /// <summary>
        /// RevisionDate is compared by its short date string, so two times on the same day are
        /// equal; ToShortDateString follows the current culture.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is clsModifiersData data
                && Modifier == data.Modifier
                && OfficeID == data.OfficeID
                && Description == data.Description
                && ModifierID == data.ModifierID
                && Revision == data.Revision
                && RevisionDate.ToShortDateString() == data.RevisionDate.ToShortDateString();
        }

        /// <summary>
        /// Combines the field hashes by multiplying the running value by a fixed constant before
        /// adding each next hash, and null strings contribute 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1250413912;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strModifier);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDescription);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strModifierID);
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            return hashCode;
        }
    }
}
