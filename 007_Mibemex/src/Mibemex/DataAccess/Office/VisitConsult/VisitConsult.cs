using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.VisitConsult
{
    /// <summary>
    /// Business layer to get, update, delete and insert operations 
    /// of the VisitConsult in the Office Database
    /// </summary>
    internal class clsVisitConsult
    {
        /// <summary>
        /// Global instance of the entity framework class obtained from
        /// the Office class
        /// </summary>
        private clsOffice cls_Office;

        /// <summary>
        /// Constructor of the class clsVisitConsult, the constructor needs the
        /// access to the routines that access the Office database context
        /// </summary>
        /// <param name="_Office">Instance of the Office class that
        /// creates the connection to the Database.</param>
        public clsVisitConsult(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Save VisitConsult if it exists or create a new one if does not exists.
        /// </summary>
        /// <param name="VCData">VisitConsult object that will be saved in the database</param>
        /// <param name="visitID">the visitID where the VisitConsult object belongs.</param>
        public void SaveVisitConsult(clsVisitConsultData VCData, string visitID)
        {
            // Only the row stored for the visit with the same question number is updated. Rows
            // for other questions of the same visit are left as they are.
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitConsult savVisitConsult = null;
                var q =
                    from p in ef_Office.VisitConsult
                    where p.VisitID == visitID && p.QuestionNumber == VCData.QuestionNumber
                    select p;
                if (q.Any())
                {
                    savVisitConsult = q.First();
                    // CopyProperties overwrites VisitID only when visitID is non-null. The entity
                    // is tracked by ef_Office, so SaveChanges persists the copied values.
                    clsVisitConsultData.CopyProperties(VCData, savVisitConsult, visitID);
                    ef_Office.SaveChanges();
                }
                else
                {
                    // AddVisitConsult opens a context of its own. ef_Office holds no pending
                    // changes at this point, so nothing is lost when it is disposed.
                    AddVisitConsult(VCData, visitID);
                }
            }
        }

        /// <summary>
        /// Add the specified VisitConsult.
        /// </summary>
        /// <param name="VCData">VisitConsult Object to save.</param>
        /// <param name="visitID">VisitID to attach a VisitConsult.</param>
        public void AddVisitConsult(clsVisitConsultData VCData, string visitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitConsult newVisitConsult = new OfficeServer.VisitConsult();
                // With a null visitID, the new row keeps the VisitID the entity was constructed
                // with, because CopyProperties skips that field.
                clsVisitConsultData.CopyProperties(VCData, newVisitConsult, visitID);
                ef_Office.VisitConsult.Add(newVisitConsult);
                ef_Office.SaveChanges();
            }
        }


        /// <summary>
        /// This routine deletes a VisitConsult from the database
        /// given it VisitID.
        /// </summary>
        /// <param name="_VisitID">VisitID to remove all VisitConsult</param>
        public void DeleteVisitConsult(string _VisitID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Every row of the visit is removed. A visit with no row removes nothing.
                List<OfficeServer.VisitConsult> deleteVisitConsult = ef_Office.VisitConsult.Where(p => p.VisitID == _VisitID).ToList();
                ef_Office.VisitConsult.RemoveRange(deleteVisitConsult);
                ef_Office.SaveChanges();
            }

        }

        /// <summary>
        /// Get the visit consult with the specific _VisitID
        /// </summary>
        /// <returns>All VisitConsult with the specified VisitID.</returns>
        /// <param name="_VisitID">VisitID Instance.</param>
        public IEnumerable<clsVisitConsultData> GetVisitConsult(String _VisitID)
        {
            // Rows are copied into an array before the context is disposed, so the returned
            // sequence can be enumerated afterwards. A visit with no rows gives an empty array,
            // never null.
            clsVisitConsultData[] listVisitConsult;
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity(false))
            {
                var VisitConsultInfo =
                    from p in ef_Office.VisitConsult
                    where p.VisitID == _VisitID
                    select p;
                int i = 0;
                // Count() and the foreach below each run a separate query. The array is sized from
                // the first of them.
                listVisitConsult = new clsVisitConsultData[VisitConsultInfo.Count()];
                foreach (OfficeServer.VisitConsult q in VisitConsultInfo)
                {
                    listVisitConsult[i] = (clsVisitConsultData)q;
                    i++;
                }
            }
            return listVisitConsult.AsEnumerable();
        }
    }

    /// <summary>
    /// User Interface layer to get, update, delete and insert operations 
    /// of the VisitConsult in the Office Database
    /// </summary>
    public class clsVisitConsultData : iPatientQuestionData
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
        /// Constructor of the clsVisitConsultData Class, to initialize VisitID, QuestionNumber and Continue
        /// with predetermined values.
        /// </summary>
        public clsVisitConsultData()
        {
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
                if (blnContinue != value)
                {
                    blnContinue = value;
                    OnPropertyChanged("Continue");
                }
            }
        }

        /// <summary>
        /// Compare two clsVisitConsultData classes and return if it is the same.
        /// </summary>
        /// <param name="first">First Instance to compare.</param>
        /// <param name="second">Second Instance to compare.</param>
        public static bool operator ==(clsVisitConsultData first, iVisitConsult second)
        {
            // Field-wise equality between the data class and any entity implementing
            // iVisitConsult. VisitID takes part, so rows of different visits never compare equal.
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
        /// Compare two clsVisitConsultData classes and return if it is different.
        /// </summary>
        /// <param name="first">First Instance to compare.</param>
        /// <param name="second">Second Instance to compare.</param>
        public static bool operator !=(clsVisitConsultData first, iVisitConsult second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Converts a OfficeServer.VisitConsult type into a clsVisitConsultData type
        /// </summary>
        /// <param name="orig">Instance of OfficeServer.VisitConsult</param>
        public static explicit operator clsVisitConsultData(OfficeServer.VisitConsult orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsVisitConsultData
            {
                VisitID = orig.VisitID,
                QuestionNumber = orig.QuestionNumber,
                Continue = orig.Continue
            };
        }

        /// <summary>
        /// Converts a OfficeServerSqlite.VisitConsult type into a clsVisitConsultData type
        /// </summary>
        /// <param name="orig">Instance of OfficeServerSqlite.VisitConsult</param>
        public static explicit operator clsVisitConsultData(OfficeServerSqlite.VisitConsult orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsVisitConsultData
            {
                VisitID = orig.VisitID,
                QuestionNumber = orig.QuestionNumber,
                Continue = orig.Continue
            };
        }

        /// <summary>
        /// Converts a XElement value type into a clsVisitConsultData type
        /// </summary>
        /// <param name="orig">Origin</param>
        /// <returns>Instance of clsVisitConsultData with XElement data.</returns>
        public static explicit operator clsVisitConsultData(XElement orig)
        {
            // A null or childless element gives null. Otherwise the VisitID, QuestionNumber and
            // Continue children must all exist, or Value throws NullReferenceException.
            // QuestionNumber must parse as an int. Continue maps empty text to null, "1" to true
            // and any other text to false, so <Continue>true</Continue> gives false.
            return orig == null || !orig.HasElements
                ? null
                : new clsVisitConsultData
                {
                    VisitID = orig.Element("VisitID").Value,
                    QuestionNumber = int.Parse(orig.Element("QuestionNumber").Value),
                    Continue = orig.Element("Continue").Value == "" ? new bool?() : (orig.Element("Continue").Value == "1" ? true : false)
                };
        }

        /// <summary>
        /// Compare two lists of VisitConsult and return false if any property is different.
        /// </summary>
        /// <param name="first">The first List to compare.</param>
        /// <param name="second">The second List to compare.</param>
        public static bool CompareList(List<clsVisitConsultData> first, ICollection<OfficeServer.VisitConsult> second)
        {
            // The comparison is order-sensitive, so lists holding the same rows in a different
            // order compare unequal. VisitID, QuestionNumber and Continue must all match.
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
                if (first.ElementAt(i) != (iVisitConsult)second.ElementAt(i))
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Convert an ICollection of VisitConsult OfficeServer to a list of
        /// of clsVisitConsultData
        /// </summary>
        /// <returns>The list of clsVisitConsultData converted.</returns>
        /// <param name="orig">Origin.</param>
        public static List<clsVisitConsultData> ConvertList(ICollection<OfficeServer.VisitConsult> orig)
        {
            if (orig == null)
            {
                return new List<clsVisitConsultData>();
            }

            List<clsVisitConsultData> retValue = new List<clsVisitConsultData>();
            foreach (OfficeServer.VisitConsult q in orig)
            {
                retValue.Add((clsVisitConsultData)q);
            }
            return retValue;
        }

        /// <summary>
        /// Convert an ICollection of VisitConsult OfficeServerSqlite to a list of
        /// of clsVisitConsultData
        /// </summary>
        /// <returns>The list of clsVisitConsultData converted.</returns>
        /// <param name="orig">Origin.</param>
        public static List<clsVisitConsultData> ConvertList(ICollection<OfficeServerSqlite.VisitConsult> orig)
        {
            if (orig == null)
            {
                return new List<clsVisitConsultData>();
            }

            List<clsVisitConsultData> retValue = new List<clsVisitConsultData>();
            foreach (OfficeServerSqlite.VisitConsult q in orig)
            {
                retValue.Add((clsVisitConsultData)q);
            }
            return retValue;
        }

        /// <summary>
        /// Convert the specifed text to a list of
        /// of clsVisitConsultData
        /// </summary>
        /// <returns>The list of clsVisitConsultData converted.</returns>
        /// <param name="orig">Origin.</param>
        public static List<clsVisitConsultData> ConvertList(string orig)
        {
            // Null or empty text gives an empty list. Otherwise the text must be XML with a
            // <table> root holding <row> elements. Malformed text throws XmlException, and another
            // root name leads to NullReferenceException.
            if (string.IsNullOrEmpty(orig))
            {
                return new List<clsVisitConsultData>();
            }

            List<clsVisitConsultData> retValue = new List<clsVisitConsultData>();
            XDocument docSnapshot = XDocument.Parse(orig);
            foreach (XElement q in docSnapshot.Element("table").Elements("row"))
            {
                // A <row> with no child elements adds a null entry.
                retValue.Add((clsVisitConsultData)q);
            }
            return retValue;
        }

        /// <summary>
        /// Makes dest match orig, keyed by QuestionNumber. Matching entries are updated in place,
        /// new numbers are added, and numbers absent from orig are removed from dest.
        /// QuestionNumber must be unique in both dest and orig, or Dictionary.Add throws
        /// ArgumentException. orig must not be null, and dest may be null only when orig is empty.
        /// ef_Office must be an efOffice when isOfficeServer is true and an efOfficeSqlite
        /// otherwise.
        /// </summary>
        public static ICollection<T> CopyProperties<T>(
            List<clsVisitConsultData> orig,
            ICollection<T> dest,
            DbContext ef_Office, string visitID, bool isOfficeServer = true) where T : iVisitConsult
        {
            if (orig.Any())
            {
                Dictionary<int, iVisitConsult> destDict = new Dictionary<int, iVisitConsult>();
                Dictionary<int, clsVisitConsultData> origDict = new Dictionary<int, clsVisitConsultData>();


                if (dest.Any())
                {
                    foreach (T q in dest)
                    {
                        destDict.Add(q.QuestionNumber, q);
                    }
                }

                foreach (var dat in orig)
                {
                    iVisitConsult vc = null;
                    if (destDict.ContainsKey(dat.QuestionNumber))
                    {
                        vc = destDict[dat.QuestionNumber];
                        clsVisitConsultData.CopyProperties(dat, vc, isOfficeServer, visitID);
                    }
                    else
                    {
                        if (isOfficeServer)
                        {
                            // Reuses a row the context already holds for this question. The lookup
                            // uses the visitID argument, as does the copy below.
                            var q = from o in ((OfficeServer.efOffice)ef_Office).VisitConsult
                                    where o.VisitID == visitID && o.QuestionNumber == dat.QuestionNumber
                                    select o;
                            if (q.Any())
                                vc = q.First();
                            else
                                vc = new OfficeServer.VisitConsult();
                        }
                        else
                        {
                            var q = from o in ((OfficeServerSqlite.efOfficeSqlite)ef_Office).VisitConsult
                                    where o.VisitID == visitID && o.QuestionNumber == dat.QuestionNumber
                                    select o;
                            if (q.Any())
                                vc = q.First();
                            else
                                vc = new OfficeServerSqlite.VisitConsult();
                        }
                        // The entity's runtime type must be T, or this cast throws
                        // InvalidCastException.
                        dest.Add((T)clsVisitConsultData.CopyProperties(dat, vc, isOfficeServer, visitID));
                    }
                    // This is recorded after the entry is applied. A duplicate QuestionNumber in
                    // orig therefore throws with earlier changes already made to dest.
                    origDict.Add(dat.QuestionNumber, dat);
                }

                // This loop enumerates destDict, a snapshot of dest, so removing from dest inside
                // it is allowed. Entries added above are never removed.
                foreach (KeyValuePair<int, iVisitConsult> q in destDict)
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
        /// Fills dest from orig and returns it. A null orig returns null and leaves dest untouched.
        /// A null dest gets a new entity that is not attached to any context. isOfficeServer must
        /// match the runtime type of dest, or the cast throws InvalidCastException.
        /// </summary>
        public static iVisitConsult CopyProperties(clsVisitConsultData orig, object dest, string visitID, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                if (orig == (iVisitConsult)null)
                {
                    // This clears only the local parameter. The caller's object is not changed.
                    dest = null;
                }
            }
            else
            {
                if (orig != (iVisitConsult)null)
                {
                    if (isOfficeServer) dest = new OfficeServer.VisitConsult(); else dest = new OfficeServerSqlite.VisitConsult();
                }
            }

            if (dest == null || orig == (iVisitConsult)null)
            {
                return null;
            }

            if (isOfficeServer)
                return CopyProperties(orig, (OfficeServer.VisitConsult)dest, isOfficeServer, visitID);
            else
                return CopyProperties(orig, (OfficeServerSqlite.VisitConsult)dest, isOfficeServer, visitID);
        }
        private static iVisitConsult CopyProperties(
            clsVisitConsultData orig,
            iVisitConsult dest,
            bool isOfficeServer, string visitID)
        {
            // A null visitID keeps the VisitID already on dest. The VisitID held by orig is never
            // copied.
            if (visitID != null)
            {
                dest.VisitID = visitID;
            }
            dest.QuestionNumber = orig.QuestionNumber;
            dest.Continue = orig.Continue;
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
                // The name is sent with a prefix, for example "VisitConsult.Continue". Listeners
                // must match that prefixed form.
                PropertyChanged(this, new PropertyChangedEventArgs("VisitConsult." + propertyName));
            }
        }

        public override bool Equals(object obj)
        {
            clsVisitConsultData other = obj as clsVisitConsultData;
            // The object casts bypass the custom == operator, so equality here is by reference
            // only.
            return (object)other != null && (object)other == (object)this;
        }

        /// <summary>
        /// The hash is built from mutable fields. An instance changed while inside a hash-based
        /// collection can no longer be found there.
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
    /// Main Class to update, get, delete and update the VisitConsult in
    /// the Office database
    /// </summary>
    public class VisitConsult
    {
        /// <summary>
        /// Object that contains data access and connection to the Office database
        /// </summary>
        private clsOffice cls_Office;

        /// <summary>
        /// Object that contains data access and methods with the VisitConsult
        /// </summary>
        private clsVisitConsult cls_VisitConsult;

        /// <summary>
        /// Each facade creates its own clsOffice. Every operation opens and disposes its own
        /// context.
        /// </summary>
        public VisitConsult()
        {
            cls_Office = new clsOffice();
            cls_VisitConsult = new clsVisitConsult(cls_Office);
        }

        /// <summary>
        /// Save or Add a VisitConsult to the Database if it already exists
        /// </summary>
        /// <param name="VCData">VisitConsult.</param>
        /// <param name="visitID">VisitID.</param>
        public void SaveVisitConsult(clsVisitConsultData VCData, string visitID)
        {
            cls_VisitConsult.SaveVisitConsult(VCData, visitID);
        }


        /// <summary>
        /// Add a VisitConsult to the Database.
        /// </summary>
        /// <param name="VCData">VisitConsult to save in database.</param>
        /// <param name="visitID">VisitID to whom it belongs.</param>
        public void AddVisitConsult(clsVisitConsultData VCData, string visitID)
        {
            cls_VisitConsult.AddVisitConsult(VCData, visitID);
        }

        /// <summary>
        /// This routine delete a VisitConsult from the database
        /// given it VisitConsult.
        /// </summary>
        /// <param name="_VisitConsultID">VisitConsultID to remove</param>
        public void DeleteVisitConsult(string _VisitConsultID)
        {
            // The argument is matched against VisitID, so it must be a visit identifier.
            cls_VisitConsult.DeleteVisitConsult(_VisitConsultID);
        }

        /// <summary>
        /// Gets the VisitConsult of a visit.
        /// </summary>
        /// <returns>The VisitConsult list.</returns>
        /// <param name="_VisitID">VisitID where to search in database.</param>
        public IEnumerable<clsVisitConsultData> GetVisitConsult(string _VisitID)
        {
            return cls_VisitConsult.GetVisitConsult(_VisitID);
        }
    }
}
