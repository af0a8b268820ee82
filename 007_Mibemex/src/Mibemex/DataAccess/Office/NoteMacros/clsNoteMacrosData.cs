/*
 * Holds one note macro as an object that raises change notifications, and converts it to and from
 * the two entity shapes (OfficeServer and OfficeServerSqlite), XML rows and lists of each. Reads
 * go through the explicit operators, which replace missing nullable values with defaults. Writes
 * go through the CopyProperties overloads, which first compare the object with the target entity
 * and only then copy fields, raising Revision and taking a fresh timestamp when they differ. The
 * generic CopyProperties synchronises a whole collection keyed by NoteMacroID, updating matches,
 * adding new rows and removing those not present in the source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;


namespace Mibemex.DataAccess.Office.NoteMacros
{
    public class clsNoteMacrosData
    {
        /// <summary>
        /// Raised only by the property setters with a changed value; Revision, RevisionDate and
        /// Archive are auto-properties and never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        String strNoteMacroID;
        String strOfficeID;
        int intMacroTypeID;
        String strMacroName;
        String strMacroContents;
        int intMacroPointValue;

        public clsNoteMacrosData()
        { 
            // Format "N" gives 32 hex digits without hyphens, so a new object already has a unique
            // ID before any save.
            NoteMacroID = Guid.NewGuid().ToString("N");
            MacroName = "";
            MacroContents = "";
            MacroPointValue = 0;
            // The constructor uses -1 as the "no type" value, while the entity and XML conversions
            // fall back to 1 when the stored type is null.
            MacroTypeID = -1;
            OfficeID = null;
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        /// <summary>
        /// Setters store and notify only when the value actually changes, so assigning the same
        /// value twice raises no event.
        /// </summary>
        public String NoteMacroID
        {
            get { return strNoteMacroID; }
            set
            {
                if (strNoteMacroID != value)
                {
                    strNoteMacroID = value;
                    OnPropertyChanged("NoteMacroID");
                }
            }
        }

        public String OfficeID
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

        public int MacroTypeID
        {
            get { return intMacroTypeID; }
            set
            {
                if (intMacroTypeID != value)
                {
                    intMacroTypeID = value;
                    OnPropertyChanged("MacroTypeID");
                }
            }
        }

        public String MacroName
        {
            get { return strMacroName; }
            set
            {
                if (strMacroName != value)
                {
                    strMacroName = value;
                    OnPropertyChanged("MacroName");
                }
            }
        }

        public String MacroContents
        {
            get { return strMacroContents; }
            set
            {
                if (strMacroContents != value)
                {
                    strMacroContents = value;
                    OnPropertyChanged("MacroContents");
                }
            }
        }

        public Int32 Revision { get; set; }

        public DateTime RevisionDate { get; set; }

        public int MacroPointValue
        {
            get { return intMacroPointValue; }
            set
            {
                if (intMacroPointValue != value)
                {
                    intMacroPointValue = value;
                    OnPropertyChanged("MacroPointValue");
                }
            }
        }

        /// <summary>
        /// Compares a data object with any iNoteMacros entity field by field, treating the entity's
        /// nulls as the conversion defaults (point value 0, type 1, date MinValue); the
        /// CopyProperties overloads rely on this to decide whether a revision bump is due.
        /// </summary>
        public static bool operator ==(clsNoteMacrosData first, iNoteMacros second)
        {
            bool operationSuccessful = true;

            //Check object reference before comparing
            if (Object.ReferenceEquals(first, second))
                return true;

            // The cast to Object makes this a reference check so this operator is not re-entered;
            // second is an interface, so its == is already a reference check.
            if ((Object)first == null || (second == null))
                return false;

            // RevisionDate is compared through ToShortDateString, so only the calendar date in the
            // current culture counts: 10:00 and 18:30 on the same day compare equal, unlike in
            // Equals, which compares the full DateTime.
            operationSuccessful = operationSuccessful
                    && first.NoteMacroID == second.NoteMacroID
                    && first.MacroName == second.MacroName
                    && first.MacroContents == second.MacroContents
                    && first.MacroPointValue == (second.MacroPointValue ?? 0)
                    && first.MacroTypeID == (second.MacroTypeID ?? 1)
                    && first.OfficeID == second.OfficeID
                    && first.Revision == second.Revision
                    && first.RevisionDate.ToShortDateString() == (second.RevisionDate ?? DateTime.MinValue).ToShortDateString()
                    && first.Archive == second.Archive;


            return operationSuccessful;
        }

        /// <summary>
        /// Defined as the plain negation of ==, so it also ignores the time of day in RevisionDate.
        /// </summary>
        public static bool operator !=(clsNoteMacrosData first, iNoteMacros second)
        {
            bool operationSuccessful = true;

            operationSuccessful = !(first == second);

            return operationSuccessful;
        }

        /// <summary>
        /// A null collection gives an empty list rather than null; a null element is kept as a null
        /// entry because the explicit operator returns null for it.
        /// </summary>
        public static List<clsNoteMacrosData> ConvertList(ICollection<OfficeServer.NoteMacros> orig)
        {
            if (orig == null)
                return new List<clsNoteMacrosData>();

            List<clsNoteMacrosData> dest = new List<clsNoteMacrosData>();

            foreach (var macros in orig)
                dest.Add((clsNoteMacrosData)macros);

            return dest;
        }

        public static List<clsNoteMacrosData> ConvertList(ICollection<OfficeServerSqlite.NoteMacros> orig)
        {
            if (orig == null)
                return new List<clsNoteMacrosData>();

            List<clsNoteMacrosData> dest = new List<clsNoteMacrosData>();

            foreach (var macros in orig)
                dest.Add((clsNoteMacrosData)macros);

            return dest;
        }

        /// <summary>
        /// Expects a document whose root element is table with row children; a null or empty string
        /// yields an empty list, while text that is not well-formed XML makes XDocument.Parse
        /// throw.
        /// </summary>
        public static List<clsNoteMacrosData> ConvertList(string orig)
        {
            if (string.IsNullOrEmpty(orig))
                return new List<clsNoteMacrosData>();

            XDocument questionsDocument = XDocument.Parse(orig);

            List<clsNoteMacrosData> dest = new List<clsNoteMacrosData>();

            // If the root is not named table, Element returns null and this loop throws; a row
            // with no child elements is added as a null entry.
            foreach (XElement macro in questionsDocument.Element("table").Elements("row"))
                dest.Add((clsNoteMacrosData)macro);

            return dest;
        }

        /// <summary>
        /// Nullable entity columns fall back to 0 for the point value, 1 for the type and MinValue
        /// for the date; name and contents have every match of
        /// clsNoteMacros.regNonPrintableCharacters replaced by a space.
        /// </summary>
        public static explicit operator clsNoteMacrosData(OfficeServer.NoteMacros orig)
        {
            if (orig == null)
                return null;

            var res = new clsNoteMacrosData()
            {
                NoteMacroID = orig.NoteMacroID,
                MacroName = clsNoteMacros.regNonPrintableCharacters.Replace(orig.MacroName, " "),
                MacroContents = clsNoteMacros.regNonPrintableCharacters.Replace(orig.MacroContents, " "),
                MacroPointValue = orig.MacroPointValue ?? 0,
                MacroTypeID = orig.MacroTypeID ?? 1,
                OfficeID = orig.OfficeID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
                Archive = orig.Archive
            };

            return res;
        }

        /// <summary>
        /// Same mapping as the OfficeServer operator except that name and contents are taken as
        /// stored, with no character replacement.
        /// </summary>
        public static explicit operator clsNoteMacrosData(OfficeServerSqlite.NoteMacros orig)
        {
            if (orig == null)
                return null;

            var res = new clsNoteMacrosData()
            {
                NoteMacroID = orig.NoteMacroID,
                MacroName = orig.MacroName,
                MacroContents = orig.MacroContents,
                MacroPointValue = orig.MacroPointValue ?? 0,
                MacroTypeID = orig.MacroTypeID ?? 1,
                OfficeID = orig.OfficeID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
                Archive = orig.Archive
            };

            return res;
        }

        /// <summary>
        /// Only five child elements are read; OfficeID, Revision and RevisionDate keep the
        /// constructor values (null, 0, MinValue). A missing child makes .Value throw, and a
        /// non-numeric point value or type makes int.Parse throw FormatException.
        /// </summary>
        public static explicit operator clsNoteMacrosData(XElement orig)
        {
            if (orig == null || !orig.HasElements)
                return null;

            var res = new clsNoteMacrosData()
            {
                NoteMacroID = orig.Element("NoteMacroID").Value,
                MacroName = clsNoteMacros.regNonPrintableCharacters.Replace(orig.Element("macroName").Value, " "),
                MacroContents = clsNoteMacros.regNonPrintableCharacters.Replace(orig.Element("macroContents").Value, " "),
                MacroPointValue = int.Parse(orig.Element("MacroPointValue").Value),
                MacroTypeID = int.Parse(orig.Element("macroType").Value),
                Archive = false
            };

            return res;
        }

        /// <summary>
        /// Produces a new, detached entity; a MinValue RevisionDate is written as a real value
        /// here, unlike in CopyProperties, which stores null for it.
        /// </summary>
        public static explicit operator OfficeServer.NoteMacros(clsNoteMacrosData orig)
        {
            if (orig == null)
                return null;

            var res = new OfficeServer.NoteMacros()
            {
                NoteMacroID = orig.NoteMacroID,
                MacroName = orig.MacroName,
                MacroContents = orig.MacroContents,
                MacroPointValue = orig.MacroPointValue,
                MacroTypeID = orig.MacroTypeID,
                OfficeID = orig.OfficeID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };

            // Archive is always false on the result, whatever orig.Archive holds.
            res.Archive = false;

            return res;
        }

        /// <summary>
        /// Resolves the target entity when the caller has none: it looks the ID up in the context
        /// chosen by isOfficeServer and reuses the tracked row if found, otherwise creates a new
        /// entity that is not added to the context here. A null orig always gives null.
        /// </summary>
        public static iNoteMacros CopyProperties(
              clsNoteMacrosData orig,
              Object dest,
              System.Data.Entity.DbContext ef_Office,
              bool isOfficeServer = true)
        {
            if (dest == null)
            {
                if (orig != null)
                {
                    if (isOfficeServer)
                    {
                        var qDest = (from o in (ef_Office as OfficeServer.efOffice).NoteMacros
                                     where o.NoteMacroID == orig.NoteMacroID
                                     select o);

                        if (qDest.Any())
                            dest = qDest.First();
                        else
                            dest = new OfficeServer.NoteMacros();
                    }
                    else
                    {
                        var qDest = (from o in (ef_Office as OfficeServerSqlite.efOfficeSqlite).NoteMacros
                                     where o.NoteMacroID == orig.NoteMacroID
                                     select o);

                        if (qDest.Any())
                            dest = qDest.First();
                        else
                            dest = new OfficeServerSqlite.NoteMacros();
                    }
                }
                else
                    return null;
            }
            else
            {
                if (orig == null)
                    dest = null;
            }

            if ((dest == null) || (orig == null))
                return null;

            // dest must match isOfficeServer: an OfficeServerSqlite entity passed with
            // isOfficeServer true, or the reverse, makes this cast throw InvalidCastException.
            if (isOfficeServer)
                return CopyProperties(orig, (OfficeServer.NoteMacros)dest, isOfficeServer);
            else
                return CopyProperties(orig, (OfficeServerSqlite.NoteMacros)dest, isOfficeServer);
        }

        /// <summary>
        /// Unlike the public OfficeServer overload, this one leaves orig's Revision and
        /// RevisionDate untouched; only dest receives the new values.
        /// </summary>
        private static iNoteMacros CopyProperties(
            clsNoteMacrosData orig,
            iNoteMacros dest,
            bool isOfficeServer = true)
        {
            /********************************************************************************
             * Update the DateTime regardless of dest or orig
             * Check to see if the Revision needs an update. 
             ********************************************************************************/
            //Get a two point precision timestamp 
            DateTime revisionDate = orig.RevisionDate;
            int revisionNum = orig.Revision;
            // The comparison must run before any field is copied, since afterwards the two would
            // always match. A bump happens when dest already has an ID and differs in a compared
            // field, or when orig was never revised: orig.Revision 3 with a changed name gives
            // dest.Revision 4, and Revision 0 always becomes 1.
            if ((orig != dest && dest.NoteMacroID != null)
                || (revisionNum == 0))
            {
                revisionNum += 1;
                revisionDate = AuditTrail.GetTimeStamp(false);
            }

            dest.NoteMacroID = orig.NoteMacroID;

            dest.MacroName = orig.MacroName;
            dest.MacroContents = orig.MacroContents;
            dest.MacroPointValue = orig.MacroPointValue;
            dest.MacroTypeID = orig.MacroTypeID;
            dest.OfficeID = orig.OfficeID;
            dest.Revision = revisionNum;
            // MinValue stands for "no date" and is stored as a null column.
            dest.RevisionDate = (revisionDate != DateTime.MinValue ? revisionDate : (DateTime?)null);

            dest.Archive = orig.Archive;

            return dest;
        }

        /// <summary>
        /// Always bumps when orig and dest differ, with no special case for Revision 0 or an unset
        /// ID; a null dest is replaced by a new entity, which then differs in every field and so
        /// gets a bump.
        /// </summary>
        public static OfficeServer.NoteMacros CopyProperties(
               clsNoteMacrosData orig,
               OfficeServer.NoteMacros dest)
        {
            if (orig == null)
                return null;

            if (dest == null)
                dest = new OfficeServer.NoteMacros();

            /********************************************************************************
             * Update the DateTime regardless of dest or orig
             * Check to see if the Revision needs an update. 
             ********************************************************************************/
            //Get a two point precision timestamp 
            DateTime revisionDate = orig.RevisionDate;
            int revisionNum = orig.Revision;
            // Copies Archive from orig, unlike the explicit conversion, which always writes false.
            if (orig != dest)
            {
                revisionNum += 1;
                revisionDate = AuditTrail.GetTimeStamp(false);
            }

            dest.NoteMacroID = orig.NoteMacroID; ;
            dest.MacroName = orig.MacroName;
            dest.MacroContents = orig.MacroContents;
            dest.MacroPointValue = orig.MacroPointValue;
            dest.MacroTypeID = orig.MacroTypeID;
            dest.OfficeID = orig.OfficeID;
            dest.Archive = orig.Archive;

            dest.Revision = revisionNum;
            dest.RevisionDate = (revisionDate != DateTime.MinValue ? revisionDate : (DateTime?)null);

            //Finally update the orig values
            orig.Revision = revisionNum;
            // Writing the new values back keeps the caller's object equal to the stored row, so a
            // second call with the same pair finds no difference and does not bump again.
            orig.RevisionDate = revisionDate;

            return dest;
        }

        /// <summary>
        /// This function will copy the original to the destination
        /// When *What is in the destination is best determined using
        /// a foreach loop in 'orig' rather than 'dest' removing only
        /// items that are not found, adding only items that are not
        /// found and updating only the information that is found in each.
        /// 
        /// This form of copying is faster than doing nested loops with
        /// .Single() pulling a single record each time
        /// </summary>
        public static ICollection<T> CopyProperties<T>(
                   List<clsNoteMacrosData> orig,
                   ICollection<T> dest,
                   System.Data.Entity.DbContext ef_Office,
                   bool isOfficeServer = true) where T : iNoteMacros
        {
            // Example: dest holds A and B, orig holds B and C. B is updated in place, C is looked
            // up or created and added, and A is removed. An empty orig clears dest entirely.
            if (orig.Any())
            {
                Dictionary<String, iNoteMacros> dictDest = new Dictionary<String, iNoteMacros>();
                Dictionary<String, clsNoteMacrosData> dictOrig = new Dictionary<String, clsNoteMacrosData>();

                // Starts as every incoming ID; IDs already in dest are removed below, so the batch
                // query fetches only rows not yet loaded.
                var QueryOrigMacroIDs = orig.Select(o => o.NoteMacroID).ToList();

                // The batch query is limited to the office of the first item in orig.
                String OfficeID = orig.FirstOrDefault()?.OfficeID;

                //Make a dictionary, it will speed up the search to O(1)
                if (dest.Any())
                {
                    // Dictionary.Add throws ArgumentException if dest holds two entities with the
                    // same NoteMacroID.
                    foreach (T dat in dest)
                    {
                        dictDest.Add(dat.NoteMacroID, dat);
                        QueryOrigMacroIDs.Remove(dat.NoteMacroID);
                    }
                }

                var QueryNoteMacros = (List<OfficeServer.NoteMacros>)null;

                // Only the OfficeServer context gets a single batch query, since its Contains
                // turns into one IN filter; the SQLite path and a null OfficeID query once per
                // missing item below.
                if (isOfficeServer && OfficeID != null)
                {
                    QueryNoteMacros = (from o in (ef_Office as OfficeServer.efOffice).NoteMacros
                                       where o.OfficeID == OfficeID
                                             && (QueryOrigMacroIDs.Contains(o.NoteMacroID))
                                       select o).ToList();
                }

                foreach (clsNoteMacrosData dat in orig)
                {
                    iNoteMacros dest2 = null;

                    // Items already in dest are updated in place through the private overload, so
                    // their revision rule (including the Revision 0 case) applies.
                    if (dictDest.ContainsKey(dat.NoteMacroID))
                    {
                        dest2 = dictDest[dat.NoteMacroID];
                        CopyProperties(dat, dest2, isOfficeServer);
                    }
                    else
                    {
                        if (isOfficeServer)
                        {
                            if (QueryNoteMacros == null)
                            {
                                var DBExecute = (from o in (ef_Office as OfficeServer.efOffice).NoteMacros
                                                 where o.NoteMacroID == dat.NoteMacroID
                                                       && o.OfficeID == dat.OfficeID
                                                 select o);
                                if (DBExecute.Any())
                                    dest2 = DBExecute.First();
                                else
                                    dest2 = new OfficeServer.NoteMacros();
                            }
                            else
                            {
                                // Searches the rows already fetched in memory instead of querying
                                // the database again for each item.
                                var mapMacrosToNoteMacro = QueryNoteMacros.Where(o => o.NoteMacroID == dat.NoteMacroID).FirstOrDefault();

                                if (mapMacrosToNoteMacro != null)
                                    dest2 = mapMacrosToNoteMacro;
                                else
                                    dest2 = new OfficeServer.NoteMacros();
                            }
                        }
                        else
                        {
                            var DBExecute = (from o in (ef_Office as OfficeServerSqlite.efOfficeSqlite).NoteMacros
                                             where o.NoteMacroID == dat.NoteMacroID
                                                   && o.OfficeID == dat.OfficeID
                                             select o);
                            if (DBExecute.Any())
                                dest2 = DBExecute.First();
                            else
                                dest2 = new OfficeServerSqlite.NoteMacros();
                        }

                        // The entity found or created is filled from dat and added to dest whether
                        // it came from the database or is new.
                        dest.Add((T)CopyProperties(dat, dest2, isOfficeServer));
                    }

                    // Records which IDs are present in orig for the removal pass; a repeated ID in
                    // orig makes Add throw ArgumentException.
                    dictOrig.Add(dat.NoteMacroID, dat);
                }

                // Iterates the dictionary rather than dest itself, so removing from dest does not
                // change the sequence being enumerated.
                foreach (var kvp in dictDest)
                {
                    if (!dictOrig.ContainsKey(kvp.Key))
                        dest.Remove((T)kvp.Value);
                }
            }
            else
            {
                //If destination has information, but the orig item that is passed is empty
                //  then we will remove everything from the destination, rather than
                //  doing nothing.
                if (dest != null)
                {
                    if (!orig.Any())
                    {
                        // Runs only when orig is empty, so passing an empty list deletes every
                        // item in dest rather than leaving it unchanged.
                        dest.Clear();
                    }
                }
            }

            return dest;
        }

        /// <summary>
        /// Prefixes the property name with "NoteMacros.", so listeners receive names such as
        /// NoteMacros.MacroName rather than the bare property name.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("NoteMacros." + propertyName));
        }

        public Boolean Archive { get; set; }

        /// <summary>
        /// Copies every field including NoteMacroID, so the clone is Equals to the source; handlers
        /// attached to PropertyChanged are not carried over.
        /// </summary>
        public clsNoteMacrosData Clone()
        {
            return new clsNoteMacrosData()
            {
                NoteMacroID = NoteMacroID,
                MacroName = MacroName,
                MacroContents = MacroContents,
                MacroPointValue = MacroPointValue,
                MacroTypeID = MacroTypeID,
                OfficeID = OfficeID,
                Revision = Revision,
                RevisionDate = RevisionDate,
                Archive = Archive
            };
        }

        public override bool Equals(object obj)
        {
            clsNoteMacrosData p2 = obj as clsNoteMacrosData;

            if ((Object)p2 == null)
                return false;

            // Compares the full RevisionDate including time, so two objects that == treats as
            // equal can still differ here.
            return p2.NoteMacroID == NoteMacroID && p2.OfficeID == OfficeID && p2.MacroTypeID == MacroTypeID && p2.MacroName == MacroName
                && p2.MacroContents == MacroContents && p2.MacroPointValue == MacroPointValue && p2.Revision == Revision
                && p2.RevisionDate == RevisionDate && p2.Archive == Archive;
        }

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal objects give equal hashes. All the
        /// fields are mutable, so changing one alters the hash of an object already stored in a
        /// hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1089584132;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strNoteMacroID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + intMacroTypeID.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strMacroName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strMacroContents);
            hashCode = hashCode * -1521134295 + intMacroPointValue.GetHashCode();
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            hashCode = hashCode * -1521134295 + Archive.GetHashCode();
            return hashCode;
        }
    }
}
