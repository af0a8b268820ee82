/*
 * Holds one document's fields and page list as a change-notifying object, and converts it to and
 * from the OfficeServer and OfficeServerSqlite entity models and XML. Reads go through the
 * explicit casts, which turn a null Visible into true and a null RevisionDate into
 * DateTime.MinValue. Writes go through the public CopyProperties: it finds or creates the matching
 * entity, then hands it to the private overload that copies fields and pages. That overload uses
 * the custom != against iDocument to decide whether a save bumps Revision, and it writes the
 * result back into this object.
 */
using Mibemex.DataAccess.Office.Pages;
using OfficeServer;
using OfficeServerSqlite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Document
{
    public class clsDocumentsData
    {
        #region "Properties"

        /// <summary>
        /// Each of these setters assigns and raises PropertyChanged only when the new value
        /// differs, so assigning the current value is silent.
        /// </summary>
        public string DocumentID { get { return strDocumentID; } set { if (strDocumentID != value) { strDocumentID = value; OnPropertyChanged("DocumentID"); } } }
        public string DocumentParentID { get { return strDocumentParentID; } set { if (strDocumentParentID != value) { strDocumentParentID = value; OnPropertyChanged("DocumentParentID"); } } }
        public string DocumentName { get { return strDocumentName; } set { if (strDocumentName != value) { strDocumentName = value; OnPropertyChanged("DocumentName"); } } }
        public string VisitID { get { return strVisitID; } set { if (strVisitID != value) { strVisitID = value; OnPropertyChanged("VisitID"); } } }
        public bool Visible { get { return blnVisible; } set { if (blnVisible != value) { blnVisible = value; OnPropertyChanged("Visible"); } } }
        public string OfficeID { get { return strOfficeID; } set { if (strOfficeID != value) { strOfficeID = value; OnPropertyChanged("OfficeID"); } } }
        /// <summary>
        /// Revision and RevisionDate are auto-properties and raise no notification; the private
        /// CopyProperties rewrites both on save.
        /// </summary>
        public Int32 Revision { get; set; }
        public DateTime RevisionDate { get; set; }
        public Int32 DocumentSecondaryID
        {
            get { return intDocumentSecondaryID; }
            set
            {
                if (intDocumentSecondaryID != value)
                {
                    intDocumentSecondaryID = value;
                    OnPropertyChanged("DocumentSecondaryID");
                }
            }
        }
        /// <summary>
        /// Change is detected by list reference only; adding to or removing from the existing list
        /// raises nothing.
        /// </summary>
        public List<Mibemex.DataAccess.Office.Pages.clsPagesData> Pages { get { return lstPages; } set { if (lstPages != value) { lstPages = value; OnPropertyChanged("Pages"); } } }

        #endregion
        #region "Events"

        /// <summary>
        /// Raised with the property name prefixed by Documents., e.g. Documents.DocumentName.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region "Operators"

        /// <summary>
        /// Compares this object with an entity field by field, normalising the entity's nullable
        /// values the way the casts do, so a freshly cast object equals its source. Since &amp;=
        /// does not short-circuit, the pages are compared even when a scalar already differs.
        /// </summary>
        public static bool operator ==(clsDocumentsData first, iDocument second)
        {
            if (ReferenceEquals(first, second)) return true;
            if ((object)first == null || (object)second == null) return false;

            bool blnReturn = true;

            blnReturn &= first.DocumentID == second.DocumentID;
            blnReturn &= first.DocumentParentID == second.DocumentParentID;
            blnReturn &= first.DocumentName == second.DocumentName;
            // An empty VisitID counts as null on either side, so an empty string in memory matches
            // a null column.
            blnReturn &= (first.VisitID == "" ? null : first.VisitID) == (second.VisitID == "" ? null : second.VisitID);
            // A null Visible in the entity counts as true, matching the casts below.
            blnReturn &= first.Visible == (second.Visible == null || second.Visible.Value == true ? true : false);
            blnReturn &= first.OfficeID == second.OfficeID;
            blnReturn &= first.Revision == second.Revision;
            // Only the date part is compared, as culture-formatted short date text, with a null
            // entity date taken as DateTime.MinValue; 10:00 and 17:30 on the same day are equal.
            blnReturn &= first.RevisionDate.ToShortDateString() == (second.RevisionDate == null ? DateTime.MinValue : second.RevisionDate.Value).ToShortDateString();
            blnReturn &= first.DocumentSecondaryID == second.DocumentSecondaryID;
            // The page collection is cast according to the entity's concrete type; anything that
            // is not an OfficeServer.Documents is treated as the Sqlite model.
            if (second is OfficeServer.Documents)
                blnReturn &= clsPagesData.ComparePages(first.Pages, (ICollection<OfficeServer.Pages>)second.Pages);
            else
                blnReturn &= clsPagesData.ComparePages(first.Pages, (ICollection<OfficeServerSqlite.Pages>)second.Pages);

            return blnReturn;
        }
        public static bool operator !=(clsDocumentsData first, iDocument second)
        {
            return !(first == second);
        }

        #endregion
        #region "Casting"

        /// <summary>
        /// A null Visible becomes true, a null RevisionDate becomes DateTime.MinValue, and pages go
        /// through clsPagesData.ConvertList; the initializer overwrites the GUID the constructor
        /// generated.
        /// </summary>
        public static explicit operator clsDocumentsData(OfficeServer.Documents orig)
        {
            if (orig == null) return null;
            return new clsDocumentsData()
            {
                DocumentID = orig.DocumentID,
                DocumentParentID = orig.DocumentParentID,
                DocumentName = orig.DocumentName,
                VisitID = orig.VisitID,
                Visible = orig.Visible == null ? true : orig.Visible.Value,
                OfficeID = orig.OfficeID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate == null ? DateTime.MinValue : orig.RevisionDate.Value,
                DocumentSecondaryID = orig.DocumentSecondaryID,
                Pages = clsPagesData.ConvertList(orig.Pages)
            };
        }
        public static explicit operator clsDocumentsData(OfficeServerSqlite.Documents orig)
        {
            if (orig == null) return null;
            return new clsDocumentsData(){
                DocumentID = orig.DocumentID,
                DocumentParentID = orig.DocumentParentID,
                DocumentName = orig.DocumentName,
                VisitID = orig.VisitID,
                Visible = orig.Visible == null ? true : orig.Visible.Value,
                OfficeID = orig.OfficeID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate == null ? DateTime.MinValue : orig.RevisionDate.Value,
                DocumentSecondaryID = orig.DocumentSecondaryID,
                Pages = clsPagesData.ConvertList(orig.Pages)
            };
       } 

        /// <summary>
        /// Expects DocumentID, DocumentParentID, DocumentName, DocumentSecondaryID and Pages child
        /// elements. A missing one makes Element return null and .Value throw, and a non-integer
        /// DocumentSecondaryID makes Int32.Parse throw. An element with no children yields null.
        /// Unlike the constructor's default, Visible starts false here.
        /// </summary>
        public static explicit operator clsDocumentsData(XElement orig)
        {
            if (orig == null || !orig.HasElements) return null;
            
            return new clsDocumentsData()
            {
                DocumentID = orig.Element("DocumentID").Value,
                DocumentParentID = orig.Element("DocumentParentID").Value,
                DocumentName = orig.Element("DocumentName").Value,
                VisitID = null,
                Visible = false,
                OfficeID = null,
                Revision = 1,
                RevisionDate = DateTime.MinValue,
                DocumentSecondaryID = Int32.Parse(orig.Element("DocumentSecondaryID").Value),
                Pages = clsPagesData.ConvertList(orig.Element("Pages").Elements("Page"))
            };
        }

        /// <summary>
        /// Pages are passed through clsPagesData.ClonePages rather than assigned directly, and
        /// PropertyChanged subscribers are not carried over.
        /// </summary>
        public clsDocumentsData Clone()
        {
            return new clsDocumentsData()
            {
                DocumentID = DocumentID,
                DocumentParentID = DocumentParentID,
                DocumentName = DocumentName,
                VisitID = VisitID,
                Visible = Visible,
                OfficeID = OfficeID,
                Revision = Revision,
                RevisionDate = RevisionDate,
                DocumentSecondaryID = DocumentSecondaryID,
                Pages = clsPagesData.ClonePages(Pages)
            };
        }
        /// <summary>
        /// Copies only the scalar fields, leaving the entity's pages untouched. A DateTime.MinValue
        /// RevisionDate is kept as is here, whereas CopyProperties stores it as null.
        /// </summary>
        public static explicit operator OfficeServer.Documents(clsDocumentsData orig)
        {
            if (orig == null) return null;
            var d = new OfficeServer.Documents()
            {
                DocumentID = orig.DocumentID,
                DocumentParentID = orig.DocumentParentID,
                DocumentName = orig.DocumentName,
                VisitID = orig.VisitID,
                Visible = orig.Visible,
                OfficeID = orig.OfficeID,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate,
                DocumentSecondaryID = orig.DocumentSecondaryID
            };
            
            return d;
        }

        /// <summary>
        /// Because dest is passed by value, any replacement entity chosen here reaches the caller
        /// only through the returned iDocument, so callers must use that return value.
        /// isOfficeServer picks both the entity type and the context type that ef_Office is cast
        /// to; a mismatch throws InvalidCastException.
        /// </summary>
        public static iDocument CopyProperties(clsDocumentsData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                if(orig == null)
                {
                    // A null source clears the target, so the method returns null below.
                    dest = null;
                }
                else if (isOfficeServer)
                {
                    // If the given entity belongs to another document, the one with orig's ID is
                    // looked up in the context, and a blank one is made when none exists. With
                    // matching IDs, the given entity is used unchanged.
                    if (((OfficeServer.Documents)dest).DocumentID != orig.DocumentID)
                    {
                        dest = ((OfficeServer.efOffice)ef_Office).Documents.Where(o => o.DocumentID == orig.DocumentID).FirstOrDefault();
                        if (dest == null)
                        {
                            dest = new OfficeServer.Documents();
                        }
                    }
                }
                else if (((OfficeServerSqlite.Documents)dest).DocumentID != orig.DocumentID)
                {
                    dest = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Documents.Where(o => o.DocumentID == orig.DocumentID).FirstOrDefault();
                    if (dest == null)
                    {
                        dest = new OfficeServerSqlite.Documents();
                    }
                }

            }
            else
            {
                // With no target given, the entity with orig's ID is loaded if present, otherwise
                // a new one is created; this method does not call Add on it.
                if (orig != null)
                {
                    if (isOfficeServer)
                    {
                        var dTmp = ((OfficeServer.efOffice)ef_Office).Documents.Where(o => o.DocumentID == orig.DocumentID);
                        if (dTmp.Any())
                        {
                            dest = dTmp.First();
                        }
                    }
                    else
                    {
                        var dTmp = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).Documents.Where(o => o.DocumentID == orig.DocumentID);
                        if (dTmp.Any())
                        {
                            dest = dTmp.First();
                        }
                    }

                    if (dest == null)
                    {
                        if (isOfficeServer)
                        {
                            dest = new OfficeServer.Documents();
                        }
                        else
                        {
                            dest = new OfficeServerSqlite.Documents();
                        }
                    }
                }
            }

            if (dest == null || orig == null)
                return null;

            if (isOfficeServer)
            {
                // Casting to iDocument makes overload resolution pick the private overload, which
                // is more specific than object; without the cast this method would call itself
                // again.
                return CopyProperties(orig, (iDocument)(OfficeServer.Documents)dest, ef_Office, isOfficeServer);
            }
            else
            {
                return CopyProperties(orig, (iDocument)(OfficeServerSqlite.Documents)dest, ef_Office, isOfficeServer);
            }
        }
        static iDocument CopyProperties(clsDocumentsData orig, iDocument dest, DbContext ef_Office, bool isOfficeServer)
        {
            var dtRevisionDate = orig.RevisionDate;
            var intRevision = orig.Revision;
            // Runs before any field is copied, so the custom != compares against the entity's
            // stored state. For example, orig Revision 3 against a differing saved entity gives
            // Revision 4 and a new audit timestamp. Against an identical entity, or a target whose
            // DocumentID is null, Revision stays 3 with orig's date.
            if (orig != dest && dest.DocumentID != null)
            {
                intRevision = intRevision + 1;
                dtRevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp(false);
            }

            dest.DocumentID = orig.DocumentID;
            dest.DocumentParentID = orig.DocumentParentID;
            dest.DocumentName = orig.DocumentName;
            dest.VisitID = orig.VisitID;
            dest.Visible = orig.Visible;
            dest.OfficeID = orig.OfficeID;
            dest.Revision = intRevision;
            // DateTime.MinValue is stored as a null column, the inverse of the read casts.
            dest.RevisionDate = dtRevisionDate == DateTime.MinValue ? (DateTime?)null : dtRevisionDate;
            // Writing the new revision back keeps the caller's object in step with what is saved,
            // so a later compare against the entity finds no change.
            orig.Revision = intRevision;
            orig.RevisionDate = dtRevisionDate;
            if (isOfficeServer)
            {
                clsPagesData.CopyProperties<OfficeServer.Pages>(orig.Pages, (ICollection<OfficeServer.Pages>)dest.Pages, ef_Office, isOfficeServer);
            }
            else
            {
                clsPagesData.CopyProperties<OfficeServerSqlite.Pages>(orig.Pages, (ICollection<OfficeServerSqlite.Pages>)dest.Pages, ef_Office, isOfficeServer);
            }
            return dest;
        }

        #endregion
        #region Child Classes



        #endregion

        /// <summary>
        /// This helper will Notify the PropertyChanged Event to the Parent Object
        /// </summary>
        /// <param name="propertyName">This Property that is passed is Appended to the child object name in the class that should call this function</param>
        void OnPropertyChanged(string propertyName)
        {
            // validate
            if (PropertyChanged != null)
            {
                // raise event
                PropertyChanged(this, new PropertyChangedEventArgs("Documents." + propertyName));
            }
        }

        /// <summary>
        /// Pages must not be null, or the foreach throws NullReferenceException; the forced
        /// collection runs after every page's image is released.
        /// </summary>
        public void ReleaseImages()
        {
            foreach (Mibemex.DataAccess.Office.Pages.clsPagesData pg in this.Pages)
            {
                if (pg != null)
                {
                    pg.ReleaseImage();
                }
            }
            System.GC.Collect();
        }
        
        /// <summary>
        /// Differs from operator ==: an empty VisitID and a null one are unequal here, RevisionDate
        /// is compared by its Date part, and Pages match when they are the same reference or equal
        /// element by element through SequenceEqual.
        /// </summary>
        public override bool Equals(object obj)
        {
            clsDocumentsData temp = obj as clsDocumentsData;

            if(temp != null)
            {
                return DocumentID == temp.DocumentID && DocumentParentID == temp.DocumentParentID && DocumentName == temp.DocumentName
                    && VisitID == temp.VisitID && Visible == temp.Visible && OfficeID == temp.OfficeID && DocumentSecondaryID == temp.DocumentSecondaryID
                    && Revision == temp.Revision && RevisionDate.Date == temp.RevisionDate.Date
                    && (Pages == temp.Pages || Pages != null && temp.Pages != null && Pages.SequenceEqual(temp.Pages));
            }

            return false;
        }

        /// <summary>
        /// Reads the backing fields, so changing a property changes the hash. Revision and
        /// RevisionDate are left out, and so are the pages, which Equals compares by content.
        /// </summary>
        public override int GetHashCode()
        {
            // Every field hashed here is also compared by Equals using the same string equality,
            // so equal objects get equal hashes.
            int hashCode = -393475690;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDocumentID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDocumentParentID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDocumentName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
            hashCode = hashCode * -1521134295 + blnVisible.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + intDocumentSecondaryID.GetHashCode();
            return hashCode;
        }

        #region Private Member Variables

        /// <summary>
        /// These defaults match what the constructor assigns, except DocumentID, which it replaces
        /// with a new GUID.
        /// </summary>
        private string strDocumentID = null;
        private string strDocumentParentID = null;
        private string strDocumentName = "";
        private string strVisitID = null;
        private bool blnVisible = true;
        private string strOfficeID = null;
        private Int32 intDocumentSecondaryID = -1;
        List<Mibemex.DataAccess.Office.Pages.clsPagesData> lstPages = null;

        #endregion

        // Constructor
        public clsDocumentsData()
        {
            // The N format gives 32 hex digits without hyphens, so each new object has its own ID
            // until a cast or initializer overwrites it. Nothing can be subscribed yet, so these
            // setter calls notify no one.
            this.DocumentID = Guid.NewGuid().ToString("N");
            this.DocumentParentID = null;
            this.DocumentName = "";
            this.VisitID = null;
            this.Visible = true;
            this.OfficeID = null;
            this.DocumentSecondaryID = -1;
            this.Revision = 1;
            this.RevisionDate = DateTime.MinValue;
        }
    }
}
