using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.VisitIncidentTo
{
    /// <summary>
    /// Business layer to get, update, delete and insert operations 
    /// of the VisitIncidentTo in the Office Database
    /// </summary>
    internal class clsVisitIncidentTo
    {
        /// <summary>
        /// Global instance of the entity framework class obtained from
        /// the Office class
        /// </summary>
        private clsOffice cls_Office;

        /// <summary>
        /// Constructor of the class clsVisitIncidentTo, 
        /// the constructor needs the access to the routines
        /// that access the Office database context
        /// </summary>
        /// <param name="_Office">Instance of the Office class that
        /// creates the connection to the Database.</param>
        public clsVisitIncidentTo(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Save VisitIncidentTo if it exists or create a new one if does not exists.
        /// </summary>
        /// <param name="VCData">VisitIncidentTo object that will be saved in the database</param>
        /// <param name="visitID">the visitID where the VisitIncidentTo object belongs.</param>
        public void SaveVisitIncidentTo(clsVisitIncidentToData VCData, string visitID)
        {
            // Only the row stored for the visit with the same question number is updated. Rows
            // for other questions of the same visit are left as they are.
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitIncidentTo savVisitIncidentTo = null;
                var q =
                    from p in ef_Office.VisitIncidentTo
                    where p.VisitID == visitID && p.QuestionNumber == VCData.QuestionNumber
                    select p;
                if (q.Any())
                {
                    savVisitIncidentTo = q.First();
                    // CopyProperties writes visitID over VCData.VisitID, so the row keeps the
                    // visit it was found under. The entity is tracked by ef_Office, so SaveChanges
                    // persists the copied values.
                    clsVisitIncidentToData.CopyProperties(VCData, savVisitIncidentTo, visitID);
                    ef_Office.SaveChanges();
                }
                else
                {
                    // AddVisitIncidentTo opens a context of its own. ef_Office holds no pending
                    // changes at this point, so nothing is lost when it is disposed.
                    AddVisitIncidentTo(VCData, visitID);
                }
            }
        }

        /// <summary>
        /// Add the specified VisitIncidentTo.
        /// </summary>
        /// <param name="VITData">VisitIncidentTo Instance.</param>
        /// <param name="visitID">the visitID where the object belongs.</param>
        public void AddVisitIncidentTo(clsVisitIncidentToData VITData, string visitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitIncidentTo newVitIncidentTo = new OfficeServer.VisitIncidentTo();
                // The new row's VisitID comes from the visitID argument, not from VITData.VisitID.
                clsVisitIncidentToData.CopyProperties(VITData, newVitIncidentTo, visitID);
                ef_Office.VisitIncidentTo.Add(newVitIncidentTo);
                ef_Office.SaveChanges();
            }
        }


        /// <summary>
        /// This routine deletes a VisitIncidentTo from the database
        /// given it VisitID.
        /// </summary>
        /// <param name="_VisitID">VisitID to remove all VisitIncidentTo</param>
        public void DeleteVisitIncidentTo(string _VisitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Every row stored for the visit is removed. A visit with no row leaves nothing
                // to remove.
                ef_Office.VisitIncidentTo.RemoveRange(ef_Office.VisitIncidentTo.Where(p => p.VisitID == _VisitID));
                ef_Office.SaveChanges();
            }

        }

        /// <summary>
        /// Gets the VisitIncidentTo of the specific visitid.
        /// </summary>
        /// <returns>The VisitIncidentTo isntance.</returns>
        /// <param name="_VisitID">VisitID Instance.</param>
        public clsVisitIncidentToData GetVisitIncidentTo(string _VisitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                IQueryable<OfficeServer.VisitIncidentTo> VisitIncidentToQuery = ef_Office.VisitIncidentTo.Where(p => p.VisitID == _VisitID);
                var _VisitIncidentToinfo = from p in VisitIncidentToQuery
                                           select p;
                // Returns null when the visit has no row. With several rows, only the first is
                // returned. The result is a detached copy, so edits to it persist only through
                // SaveVisitIncidentTo.
                if (_VisitIncidentToinfo.Count() > 0)
                {

                    return (clsVisitIncidentToData)_VisitIncidentToinfo.First<OfficeServer.VisitIncidentTo>();
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// User Interface layer to get, update, delete and insert operations 
    /// of the VisitIncidentTo in the Office Database
    /// </summary>
    public class clsVisitIncidentToData : iPatientQuestionData
    {
        /// <summary>
        /// The visit identifier.
        /// </summary>
        private string strVisitID;

        /// <summary>
        /// The Question Number.
        /// </summary>
        private int intQuestionNumber;

        /// <summary>
        /// Continue with the visit or not
        /// </summary>
        private bool? blnContinue;

        /// <summary>
        /// Constructor of the clsVisitIncidentToData Class, to initialize VisitID, QuestionNumber and Continue
        /// with predetermined values.
        /// </summary>
        public clsVisitIncidentToData()
        {
            // The setters run here, but nothing can be subscribed to PropertyChanged yet, so
            // construction raises no event.
            VisitID = null;
            QuestionNumber = -1;
            Continue = false;
        }

        /// <summary>
        /// Event that notifies Property Changes of the instance.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the visit identifier.
        /// </summary>
        /// <value>The visit identifier.</value>
        public string VisitID
        {
            get
            {
                return strVisitID;
            }
            set
            {
                // The event fires only on an actual change. Strings compare by value, so assigning
                // an equal string raises nothing.
                if (strVisitID != value)
                {
                    strVisitID = value;
                    OnPropertyChanged("VisitID");
                }
            }
        }

        /// <summary>
        /// Gets or sets the question number.
        /// </summary>
        /// <value>The question number.</value>
        public int QuestionNumber
        {

            get
            {
                return intQuestionNumber;
            }
            set
            {
                if (intQuestionNumber != value)
                {
                    intQuestionNumber = value;
                    OnPropertyChanged("QuestionNumber");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Continue value to continue the visit or not.
        /// </summary>
        /// <value>The continue value.</value>
        public bool? Continue
        {

            get
            {
                return blnContinue;
            }
            set
            {
                // Nullable comparison treats null as different from false, so moving between null
                // and false raises the event.
                if (blnContinue != value)
                {
                    blnContinue = value;
                    OnPropertyChanged("Continue");
                }
            }
        }

        /// <summary>
        /// Compare two clsVisitIncidentToData classes and return if it is the same.
        /// </summary>
        /// <param name="first">First Instance to compare.</param>
        /// <param name="second">Second Instance to compare.</param>
        public static bool operator ==(clsVisitIncidentToData first, iVisitIncidentTo second)
        {
            bool blnRetValue = true;
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // Casting first to object keeps this null check from re-entering the operator.
            if (((object)first == null) || (second == null))
            {
                return false;
            }

            blnRetValue = blnRetValue && (first.VisitID == second.VisitID);
            blnRetValue = blnRetValue && (first.QuestionNumber == second.QuestionNumber);
            blnRetValue = blnRetValue && (first.Continue == second.Continue);
            return blnRetValue;
        }

        /// <summary>
        /// Compare two clsVisitIncidentToData classes and return if it is different.
        /// </summary>
        /// <param name="first">First Instance to compare.</param>
        /// <param name="second">Second Instance to compare.</param>
        public static bool operator !=(clsVisitIncidentToData first, iVisitIncidentTo second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Converts a OfficeServer.VisitIncidentTo type into a clsVisitIncidentToData type
        /// </summary>
        /// <param name="orig">Instance of OfficeServer.VisitIncidentTo</param>
        public static explicit operator clsVisitIncidentToData(OfficeServer.VisitIncidentTo orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsVisitIncidentToData
            {
                VisitID = orig.VisitID,
                QuestionNumber = orig.QuestionNumber,
                Continue = orig.Continue
            };
        }

        /// <summary>
        /// Converts a OfficeServerSqlite.VisitIncidentTo type into a clsVisitIncidentToData type
        /// </summary>
        /// <param name="orig">Instance of OfficeServerSqlite.VisitIncidentTo</param>
        public static explicit operator clsVisitIncidentToData(OfficeServerSqlite.VisitIncidentTo orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsVisitIncidentToData
            {
                VisitID = orig.VisitID,
                QuestionNumber = orig.QuestionNumber,
                Continue = orig.Continue
            };
        }

        /// <summary>
        /// Converts a XElement value type into a clsVisitIncidentToData type
        /// </summary>
        /// <param name="orig">Origin</param>
        /// <returns>Instance of clsVisitIncidentToData with XElement data.</returns>
        public static explicit operator clsVisitIncidentToData(XElement orig)
        {
            // A null or childless element gives null. Otherwise the VisitID, QuestionNumber and
            // Continue children must all exist, or Value throws NullReferenceException.
            // QuestionNumber must parse as an int, or int.Parse throws FormatException. Continue
            // maps empty text to null, "1" to true and any other text to false, so both
            // <Continue>0</Continue> and <Continue>true</Continue> give false.
            return orig == null || !orig.HasElements
                ? null
                : new clsVisitIncidentToData
                {
                    VisitID = orig.Element("VisitID").Value,
                    QuestionNumber = int.Parse(orig.Element("QuestionNumber").Value),
                    Continue = orig.Element("Continue").Value == "" ? new bool?() : (orig.Element("Continue").Value == "1" ? true : false)
                };
        }

        /// <summary>
        /// Fills dest from orig and returns it as iVisitIncidentTo. A null orig returns null and
        /// leaves dest untouched. A null dest with a non-null orig gets a new entity of the kind
        /// chosen by isOfficeServer. That entity is not attached to any context, so the caller must
        /// add it. isOfficeServer must match the runtime type of dest, or the cast below throws
        /// InvalidCastException.
        /// </summary>
        public static iVisitIncidentTo CopyProperties(clsVisitIncidentToData orig, object dest, string visitID, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                // Casting null to the interface selects the custom == operator. With orig null,
                // ReferenceEquals makes it return true.
                if (orig == (iVisitIncidentTo)null)
                {
                    // This clears only the local parameter. The caller's object is not changed.
                    dest = null;
                }
            }
            else
            {
                if (orig != (iVisitIncidentTo)null)
                {
                    if (isOfficeServer) dest = new OfficeServer.VisitIncidentTo(); else dest = new OfficeServerSqlite.VisitIncidentTo();
                }
            }

            if (dest == null || orig == (iVisitIncidentTo)null)
            {
                return null;
            }

            if (isOfficeServer)
                return CopyProperties(orig, (OfficeServer.VisitIncidentTo)dest, isOfficeServer, visitID);
            else
                return CopyProperties(orig, (OfficeServerSqlite.VisitIncidentTo)dest, isOfficeServer, visitID);
        }
        private static iVisitIncidentTo CopyProperties(
            clsVisitIncidentToData orig,
            iVisitIncidentTo dest,
            bool isOfficeServer, string visitID)
        {

            // VisitID always comes from the visitID argument, even when that argument is null. The
            // VisitID held by orig is never copied.
            dest.VisitID = visitID;
            dest.QuestionNumber = orig.QuestionNumber;
            dest.Continue = orig.Continue;
            return dest;
        }


        /// <summary>
        /// Compare two lists of VisitIncidentTo and return false if any property is different.
        /// </summary>
        /// <param name="first">The first List to compare.</param>
        /// <param name="second">The second List to compare.</param>
        public static bool CompareList(List<clsVisitIncidentToData> first, ICollection<OfficeServer.VisitIncidentTo> second)
        {
            // The comparison is order-sensitive, so lists holding the same rows in a different
            // order compare unequal. Each pair goes through the custom operator, so VisitID,
            // QuestionNumber and Continue must all match.
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if ((first == null) || (second == null))
            {
                return false;
            }

            if (first.Count != second.Count)
            {
                return false;
            }

            for (int i = 0; i < first.Count; i++)
            {
                // The cast to the interface picks the custom != operator rather than a reference
                // comparison.
                if (first.ElementAt(i) != (iVisitIncidentTo)second.ElementAt(i))
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Convert an ICollection of VisitIncidentTo OfficeServer to a list of
        /// of clsVisitIncidentToData
        /// </summary>
        /// <returns>The list of clsVisitIncidentToData converted.</returns>
        /// <param name="orig">Origin.</param>
        public static List<clsVisitIncidentToData> ConvertList(ICollection<OfficeServer.VisitIncidentTo> orig)
        {
            // Never returns null. A null collection gives an empty list.
            if (orig == null)
            {
                return new List<clsVisitIncidentToData>();
            }

            List<clsVisitIncidentToData> retValue = new List<clsVisitIncidentToData>();
            foreach (OfficeServer.VisitIncidentTo q in orig)
            {
                retValue.Add((clsVisitIncidentToData)q);
            }
            return retValue;
        }

        /// <summary>
        /// Convert an ICollection of VisitIncidentTo OfficeServerSqlite to a list of
        /// of clsVisitIncidentToData
        /// </summary>
        /// <returns>The list of clsVisitIncidentToData converted.</returns>
        /// <param name="orig">Origin.</param>
        public static List<clsVisitIncidentToData> ConvertList(ICollection<OfficeServerSqlite.VisitIncidentTo> orig)
        {
            if (orig == null)
            {
                return new List<clsVisitIncidentToData>();
            }

            List<clsVisitIncidentToData> retValue = new List<clsVisitIncidentToData>();
            foreach (OfficeServerSqlite.VisitIncidentTo q in orig)
            {
                retValue.Add((clsVisitIncidentToData)q);
            }
            return retValue;
        }

        /// <summary>
        /// Convert the specifed text to a list of
        /// of clsVisitIncidentToData
        /// </summary>
        /// <returns>The list of clsVisitIncidentToData converted.</returns>
        /// <param name="orig">Origin.</param>
        public static List<clsVisitIncidentToData> ConvertList(string orig)
        {
            // Null or empty text gives an empty list. Otherwise the text must be XML with a
            // <table> root holding <row> elements. A row with <QuestionNumber>2</QuestionNumber>
            // and <Continue>1</Continue> gives QuestionNumber 2 and Continue true. Malformed text
            // throws XmlException. A different root name makes Element return null, and the loop
            // then throws NullReferenceException.
            if (string.IsNullOrEmpty(orig))
            {
                return new List<clsVisitIncidentToData>();
            }

            List<clsVisitIncidentToData> retValue = new List<clsVisitIncidentToData>();
            XDocument docSnapshot = XDocument.Parse(orig);
            foreach (XElement q in docSnapshot.Element("table").Elements("row"))
            {
                // A <row> with no child elements adds a null entry instead of being skipped.
                retValue.Add((clsVisitIncidentToData)q);
            }
            return retValue;
        }

        /// <summary>
        /// Makes dest match orig, keyed by QuestionNumber. Matching entries are updated in place,
        /// new numbers get an entry, and entries whose number is absent from orig are removed from
        /// dest. QuestionNumber must be unique within both dest and orig, or Dictionary.Add throws
        /// ArgumentException. orig must not be null, and dest may be null only when orig is empty.
        /// ef_Office must be an efOffice when isOfficeServer is true and an efOfficeSqlite
        /// otherwise.
        /// </summary>
        public static ICollection<T> CopyProperties<T>(
            List<clsVisitIncidentToData> orig,
            ICollection<T> dest,
            DbContext ef_Office, string visitID, bool isOfficeServer = true) where T : iVisitIncidentTo
        {
            if (orig.Any())
            {
                Dictionary<int, iVisitIncidentTo> destDict = new Dictionary<int, iVisitIncidentTo>();
                Dictionary<int, clsVisitIncidentToData> origDict = new Dictionary<int, clsVisitIncidentToData>();

                if (dest.Any())
                {
                    foreach (T q in dest)
                    {
                        // A duplicate QuestionNumber already in dest throws here, before anything
                        // is changed.
                        destDict.Add(q.QuestionNumber, q);
                    }
                }

                foreach (var dat in orig)
                {
                    iVisitIncidentTo viti = null;
                    if (destDict.ContainsKey(dat.QuestionNumber))
                    {
                        viti = destDict[dat.QuestionNumber];
                        clsVisitIncidentToData.CopyProperties(dat, viti, isOfficeServer, visitID);
                    }
                    else
                    {
                        if (isOfficeServer)
                        {
                            // Reuses a row the context already holds for this question rather than
                            // creating a second one. The lookup uses the visitID argument, as does
                            // the copy below.
                            var q = from o in ((OfficeServer.efOffice)ef_Office).VisitIncidentTo
                                    where o.VisitID == visitID && o.QuestionNumber == dat.QuestionNumber
                                    select o;
                            if (q.Any())
                                viti = q.First();
                            else
                                viti = new OfficeServer.VisitIncidentTo();
                        }
                        else
                        {
                            var q = from o in ((OfficeServerSqlite.efOfficeSqlite)ef_Office).VisitIncidentTo
                                    where o.VisitID == visitID && o.QuestionNumber == dat.QuestionNumber
                                    select o;
                            if (q.Any())
                                viti = q.First();
                            else
                                viti = new OfficeServerSqlite.VisitIncidentTo();
                        }
                        // The entity's runtime type must be T, or this cast throws
                        // InvalidCastException.
                        dest.Add((T)clsVisitIncidentToData.CopyProperties(dat, viti, isOfficeServer, visitID));
                    }
                    // This is recorded after the entry is applied. A duplicate QuestionNumber in
                    // orig therefore throws here with the earlier changes already made to dest.
                    origDict.Add(dat.QuestionNumber, dat);
                }

                // This loop enumerates destDict, a snapshot of dest, so removing from dest inside
                // it is allowed. Entries added above are not in destDict, so they are always kept.
                foreach (KeyValuePair<int, iVisitIncidentTo> q in destDict)
                {
                    if (!origDict.ContainsKey(q.Key))
                    {
                        dest.Remove((T)q.Value);
                    }
                }
            }
            else
            {
                // An empty orig empties dest. A null dest is returned as null.
                if (dest != null && !orig.Any())
                {
                    dest.Clear();
                }
            }
            return dest;
        }

        /// <summary>
        /// Event that notifies Property Changes of the instance.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // The name is sent with a prefix, for example "VisitIncidentTo.QuestionNumber".
                // Listeners must match that prefixed form.
                PropertyChanged(this, new PropertyChangedEventArgs("VisitIncidentTo." + propertyName));
            }
        }

        /// <summary>
        /// Equality here is by reference, because the object casts bypass the custom == operator.
        /// Two distinct instances holding the same values are not Equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            clsVisitIncidentToData other = obj as clsVisitIncidentToData;
            return (object)other != null && (object)other == (object)this;
        }

        /// <summary>
        /// The hash is built from mutable fields. An instance changed after being placed in a
        /// hash-based collection can no longer be found there.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1654219727;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
            hashCode = hashCode * -1521134295 + intQuestionNumber.GetHashCode();
            hashCode = hashCode * -1521134295 + blnContinue.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Main Class to update, get, delete and update the VisitIncidentTo in
    /// the Office database
    /// </summary>
    public class VisitIncidentTo
    {
        /// <summary>
        /// Object that contains data access and connection to the Office database
        /// </summary>
        private clsOffice cls_Office;

        /// <summary>
        /// Object that contains data access and methods with the VisitIncidentTo
        /// </summary>
        private clsVisitIncidentTo cls_VisitIncidentTo;

        /// <summary>
        /// Each facade creates its own clsOffice. Every operation opens and disposes its own
        /// context through it.
        /// </summary>
        public VisitIncidentTo()
        {
            cls_Office = new clsOffice();
            cls_VisitIncidentTo = new clsVisitIncidentTo(cls_Office);
        }

        /// <summary>
        /// Save or Add a VisitIncidentTo to the Database if it already exists
        /// </summary>
        /// <param name="VITData">VisitIncidentTo object.</param>
        /// <param name="visitID">VisitID to whom the VisitIncidentTo object belongs.</param>
        public void SaveVisitIncidentTo(clsVisitIncidentToData VITData, string visitID)
        {
            cls_VisitIncidentTo.SaveVisitIncidentTo(VITData, visitID);
        }


        /// <summary>
        /// Add a VisitIncidentTo to the Database.
        /// </summary>
        /// <param name="VITData">VisitIncidentTo Object.</param>
        /// <param name="visitID">VisitID to whom it belongs.</param>
        public void AddVisitIncidentTo(clsVisitIncidentToData VITData, string visitID)
        {
            cls_VisitIncidentTo.AddVisitIncidentTo(VITData, visitID);
        }

        /// <summary>
        /// This routine delete a VisitIncidentTo from the database
        /// given it VisitIncidentTo.
        /// </summary>
        /// <param name="_VisitIncidentToID">VisitIncidentToID to remove</param>
        public void DeleteVisitIncidentTo(string _VisitIncidentToID)
        {
            // The argument is matched against VisitID, so it must be a visit identifier.
            cls_VisitIncidentTo.DeleteVisitIncidentTo(_VisitIncidentToID);
        }

        /// <summary>
        /// Gets the VisitIncidentTo of a visit.
        /// </summary>
        /// <returns>The VisitIncidentTo.</returns>
        /// <param name="_VisitID">VisitID where to search in database.</param>
        public clsVisitIncidentToData GetVisitIncidentTo(string _VisitID)
        {
            return cls_VisitIncidentTo.GetVisitIncidentTo(_VisitID);
        }
    }
}
