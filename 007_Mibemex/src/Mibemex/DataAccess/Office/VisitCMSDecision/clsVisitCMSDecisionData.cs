/*
 * Holds one visit's CMS decision values as an object that reports changes, and converts them to
 * and from two entity types and an XML string. Missing whole numbers are kept here as -1 and are
 * null on the entity side. The explicit operators map null to -1 when reading, and the private
 * CopyProperties maps -1 back to null when writing. The public CopyProperties finds or makes the
 * target entity through the given context before copying. The == operator compares against an
 * entity field by field, while Equals only checks identity.
 */
using Mibemex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.VisitCMSDecision
{
    public class clsVisitCMSDecisionData
    {
        private string strVisitID;
        /// <summary>
        /// Each count field uses -1 to mean no value; the constructor sets it, and so does every
        /// conversion that meets a null or empty input.
        /// </summary>
        private int intNumberOfDiagnosis;
        private int intEstablishedImproved;
        private int intEstablishedFailing;
        private int intNewNoAdditionalWork;
        private int intNewAdditionalWork;
        private bool blnReviewLabTests;
        private bool blnReviewRadiology;
        private bool blnReviewMedicine;
        private bool blnDiscussTests;
        private bool blnIndependentReview;
        private bool blnDiscussOldRecords;
        private bool blnReviewOldRecords;
        /// <summary>
        /// Compressed data, compared by its decompressed text in ==, but by reference in the Risk
        /// setter and in GetHashCode.
        /// </summary>
        private byte[] btRisk;
        /// <summary>
        /// These three fields are public, so writing them directly skips the change check and the
        /// PropertyChanged event that the OptionLevel, DataLevel and RiskLevel properties raise.
        /// </summary>
        public byte? _OptionLevel = null;
        public byte? _DataLevel = null;
        public byte? _RiskLevel = null;

        /// <summary>
        /// Starts every count at -1 and every flag at false, so under == its counts equal null
        /// counts on an entity. The three level fields stay null.
        /// </summary>
        public clsVisitCMSDecisionData()
        {
            this.VisitID = null;
            this.NumberOfDiagnosis = -1;
            this.EstablishedImproved = -1;
            this.EstablishedFailing = -1;
            this.NewNoAdditionalWork = -1;
            this.NewAdditionalWork = -1;
            this.ReviewLabTests = false;
            this.ReviewRadiology = false;
            this.ReviewMedicine = false;
            this.DiscussTests = false;
            this.IndependentReview = false;
            this.DiscussOldRecords = false;
            this.ReviewOldRecords = false;
            this.Risk = null;
        }
        /// <summary>
        /// Raised through OnPropertyChanged only when a setter actually changes a value, with the
        /// property name prefixed by "VisitCMSDecision.".
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;
        public byte? OptionLevel
        {
            get
            {
                return this._OptionLevel;
            }
            set
            {
                // Both sides are lifted to int? for the test, so a change from null to 0, or from
                // 0 to null, counts as a change and raises the event.
                if ((int?)this._OptionLevel != (int?)value)
                {
                    this._OptionLevel = value;
                    this.OnPropertyChanged("OptionLevel");
                }
            }
        }
        public byte? DataLevel
        {
            get
            {
                return this._DataLevel;
            }
            set
            {
                if ((int?)this._DataLevel != (int?)value)
                {
                    this._DataLevel = value;
                    this.OnPropertyChanged("DataLevel");
                }
            }
        }
        public byte? RiskLevel
        {
            get
            {
                return this._RiskLevel;
            }
            set
            {
                if ((int?)this._RiskLevel != (int?)value)
                {
                    this._RiskLevel = value;
                    this.OnPropertyChanged("RiskLevel");
                }
            }
        }
        public string VisitID
        {
            get
            {
                return this.strVisitID;
            }
            set
            {
                // Strings compare by value here, so setting the same text again raises nothing,
                // while a change from null to an empty string does raise the event.
                if (this.strVisitID != value)
                {
                    this.strVisitID = value;
                    this.OnPropertyChanged("VisitID");
                }
            }
        }
        public int NumberOfDiagnosis
        {
            get
            {
                return this.intNumberOfDiagnosis;
            }
            set
            {
                if (this.intNumberOfDiagnosis != value)
                {
                    this.intNumberOfDiagnosis = value;
                    this.OnPropertyChanged("NumberOfDiagnosis");
                }
            }
        }
        public int EstablishedImproved
        {
            get
            {
                return this.intEstablishedImproved;
            }
            set
            {
                if (this.intEstablishedImproved != value)
                {
                    this.intEstablishedImproved = value;
                    this.OnPropertyChanged("EstablishedImproved");
                }
            }
        }
        public int EstablishedFailing
        {
            get
            {
                return this.intEstablishedFailing;
            }
            set
            {
                if (this.intEstablishedFailing != value)
                {
                    this.intEstablishedFailing = value;
                    this.OnPropertyChanged("EstablishedFailing");
                }
            }
        }
        public int NewNoAdditionalWork
        {
            get
            {
                return this.intNewNoAdditionalWork;
            }
            set
            {
                if (this.intNewNoAdditionalWork != value)
                {
                    this.intNewNoAdditionalWork = value;
                    this.OnPropertyChanged("NewNoAdditionalWork");
                }
            }
        }
        public int NewAdditionalWork
        {
            get
            {
                return this.intNewAdditionalWork;
            }
            set
            {
                if (this.intNewAdditionalWork != value)
                {
                    this.intNewAdditionalWork = value;
                    this.OnPropertyChanged("NewAdditionalWork");
                }
            }
        }
        public bool ReviewLabTests
        {
            get
            {
                return this.blnReviewLabTests;
            }
            set
            {
                if (this.blnReviewLabTests != value)
                {
                    this.blnReviewLabTests = value;
                    this.OnPropertyChanged("ReviewLabTests");
                }
            }
        }
        public bool ReviewRadiology
        {
            get
            {
                return this.blnReviewRadiology;
            }
            set
            {
                if (this.blnReviewRadiology != value)
                {
                    this.blnReviewRadiology = value;
                    this.OnPropertyChanged("ReviewRadiology");
                }
            }
        }
        public bool ReviewMedicine
        {
            get
            {
                return this.blnReviewMedicine;
            }
            set
            {
                if (this.blnReviewMedicine != value)
                {
                    this.blnReviewMedicine = value;
                    this.OnPropertyChanged("ReviewMedicine");
                }
            }
        }
        public bool DiscussTests
        {
            get
            {
                return this.blnDiscussTests;
            }
            set
            {
                if (this.blnDiscussTests != value)
                {
                    this.blnDiscussTests = value;
                    this.OnPropertyChanged("DiscussTests");
                }
            }
        }
        public bool IndependentReview
        {
            get
            {
                return this.blnIndependentReview;
            }
            set
            {
                if (this.blnIndependentReview != value)
                {
                    this.blnIndependentReview = value;
                    this.OnPropertyChanged("IndependentReview");
                }
            }
        }
        public bool DiscussOldRecords
        {
            get
            {
                return this.blnDiscussOldRecords;
            }
            set
            {
                if (this.blnDiscussOldRecords != value)
                {
                    this.blnDiscussOldRecords = value;
                    this.OnPropertyChanged("DiscussOldRecords");
                }
            }
        }
        public bool ReviewOldRecords
        {
            get
            {
                return this.blnReviewOldRecords;
            }
            set
            {
                if (this.blnReviewOldRecords != value)
                {
                    this.blnReviewOldRecords = value;
                    this.OnPropertyChanged("ReviewOldRecords");
                }
            }
        }
        public byte[] Risk
        {
            get
            {
                return this.btRisk;
            }
            set
            {
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still raises the event.
                if (this.btRisk != value)
                {
                    this.btRisk = value;
                    this.OnPropertyChanged("Risk");
                }
            }
        }
        /// <summary>
        /// Compares against an entity, not against another data object. Each nullable count on the
        /// entity is read as -1 when it is null, so a -1 here equals a null there:
        /// NumberOfDiagnosis -1 and null match, but 0 and null do not. OptionLevel, DataLevel and
        /// RiskLevel are not compared.
        /// </summary>
        public static bool operator ==(clsVisitCMSDecisionData first, iVisitCMSDecision second)
        {
            bool blnEqual = true;

            // The same reference, including both sides null, is equal without reading any field.
            if (Object.ReferenceEquals(first, second))
            {
                return true;
            }

            // The casts to object make these plain reference tests rather than calls back into
            // this operator.
            if (((object)first == null) || ((object)second == null))
            {
                return false;
            }

            // Risk is compared by decompressed content through CompareGZIPFields. Two different
            // compressed byte arrays holding the same text are therefore equal, and a failure to
            // decompress makes the whole result false.
            blnEqual = blnEqual && first.VisitID == second.VisitID &&
            first.NumberOfDiagnosis == (second.NumberOfDiagnosis == null ? -1 : second.NumberOfDiagnosis.Value) &&
            first.EstablishedImproved == (second.EstablishedImproved == null ? -1 : second.EstablishedImproved.Value) &&
            first.EstablishedFailing == (second.EstablishedFailing == null ? -1 : second.EstablishedFailing.Value) &&
            first.NewNoAdditionalWork == (second.NewNoAdditionalWork == null ? -1 : second.NewNoAdditionalWork.Value) &&
            first.NewAdditionalWork == (second.NewAdditionalWork == null ? -1 : second.NewAdditionalWork.Value) &&
            first.ReviewLabTests == second.ReviewLabTests &&
            first.ReviewRadiology == second.ReviewRadiology &&
            first.ReviewMedicine == second.ReviewMedicine &&
            first.DiscussTests == second.DiscussTests &&
            first.IndependentReview == second.IndependentReview &&
            first.DiscussOldRecords == second.DiscussOldRecords &&
            first.ReviewOldRecords == second.ReviewOldRecords &&
            clsVisitCMSDecisionData.CompareGZIPFields(first.Risk, second.Risk);

            return blnEqual;
        }

        /// <summary>
        /// Defined as the negation of ==, so the same field rules and null handling apply.
        /// </summary>
        public static bool operator !=(clsVisitCMSDecisionData first, iVisitCMSDecision second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Reads a server entity: null maps to null, each null count becomes -1, and the flags,
        /// Risk and the three levels are copied as they are.
        /// </summary>
        public static explicit operator clsVisitCMSDecisionData(OfficeServer.VisitCMSDecision orig)
        {
            if (orig == null)
            {
                return null;
            }
            else
            {
                return new clsVisitCMSDecisionData()
                {
                    VisitID = orig.VisitID,
                    NumberOfDiagnosis = orig.NumberOfDiagnosis == null ? -1 : orig.NumberOfDiagnosis.Value,
                    EstablishedImproved = orig.EstablishedImproved == null ? -1 : orig.EstablishedImproved.Value,
                    EstablishedFailing = orig.EstablishedFailing == null ? -1 : orig.EstablishedFailing.Value,
                    NewNoAdditionalWork = orig.NewNoAdditionalWork == null ? -1 : orig.NewNoAdditionalWork.Value,
                    NewAdditionalWork = orig.NewAdditionalWork == null ? -1 : orig.NewAdditionalWork.Value,
                    ReviewLabTests = orig.ReviewLabTests,
                    ReviewRadiology = orig.ReviewRadiology,
                    ReviewMedicine = orig.ReviewMedicine,
                    DiscussTests = orig.DiscussTests,
                    IndependentReview = orig.IndependentReview,
                    DiscussOldRecords = orig.DiscussOldRecords,
                    ReviewOldRecords = orig.ReviewOldRecords,
                    Risk = orig.Risk,
                    OptionLevel = orig.OptionLevel,
                    DataLevel = orig.DataLevel,
                    RiskLevel = orig.RiskLevel
                };
            }
        }

        /// <summary>
        /// Same mapping as the server conversion, for the SQLite entity type. A field added to one
        /// mapping is absent from the other unless it is added there too.
        /// </summary>
        public static explicit operator clsVisitCMSDecisionData(OfficeServerSqlite.VisitCMSDecision orig)
        {
            if (orig == null)
            {
                return null;
            }
            else
            {
                return new clsVisitCMSDecisionData()
                {
                    VisitID = orig.VisitID,
                    NumberOfDiagnosis = orig.NumberOfDiagnosis == null ? -1 : orig.NumberOfDiagnosis.Value,
                    EstablishedImproved = orig.EstablishedImproved == null ? -1 : orig.EstablishedImproved.Value,
                    EstablishedFailing = orig.EstablishedFailing == null ? -1 : orig.EstablishedFailing.Value,
                    NewNoAdditionalWork = orig.NewNoAdditionalWork == null ? -1 : orig.NewNoAdditionalWork.Value,
                    NewAdditionalWork = orig.NewAdditionalWork == null ? -1 : orig.NewAdditionalWork.Value,
                    ReviewLabTests = orig.ReviewLabTests,
                    ReviewRadiology = orig.ReviewRadiology,
                    ReviewMedicine = orig.ReviewMedicine,
                    DiscussTests = orig.DiscussTests,
                    IndependentReview = orig.IndependentReview,
                    DiscussOldRecords = orig.DiscussOldRecords,
                    ReviewOldRecords = orig.ReviewOldRecords,
                    Risk = orig.Risk,
                    OptionLevel = orig.OptionLevel,
                    DataLevel = orig.DataLevel,
                    RiskLevel = orig.RiskLevel
                };
            }
        }

        /// <summary>
        /// Builds an object from XML whose root element is CMSDecision. Null or empty input, or a
        /// root with no child elements, gives null.
        /// </summary>
        public static explicit operator clsVisitCMSDecisionData(string orig)
        {
            if (orig == null || orig == "")
            {
                return null;
            }
            else
            {
                // Element returns null when the root is not named CMSDecision, and the next line
                // then throws NullReferenceException. XDocument.Parse itself throws on text that
                // is not well-formed XML.
                XElement el = XDocument.Parse(orig).Element("CMSDecision");
                if (!el.HasElements)
                {
                    return null;
                }
                else
                {
                    // Every named child must be present, because reading Value from a missing
                    // element throws. An empty count element gives -1, and other text goes through
                    // int.Parse, which throws on non-numbers:
                    // "<NumberOfDiagnosis>3</NumberOfDiagnosis>" gives 3, and an empty one gives
                    // -1. A flag is true only for the exact text "1", so "true" reads as false.
                    // Risk is Base64-decoded when it is not empty. OptionLevel, DataLevel and
                    // RiskLevel are not read and stay null.
                    return new clsVisitCMSDecisionData()
                    {
                        VisitID = el.Element("VisitID").Value,
                        NumberOfDiagnosis = el.Element("NumberOfDiagnosis").Value == "" ?
                            -1 : int.Parse(el.Element("NumberOfDiagnosis").Value),
                        EstablishedImproved = el.Element("EstablishedImproved").Value == "" ?
                            -1 : int.Parse(el.Element("EstablishedImproved").Value),
                        EstablishedFailing = el.Element("EstablishedFailing").Value == "" ?
                            -1 : int.Parse(el.Element("EstablishedFailing").Value),
                        NewNoAdditionalWork = el.Element("NewNoAdditionalWork").Value == "" ?
                            -1 : int.Parse(el.Element("NewNoAdditionalWork").Value),
                        NewAdditionalWork = el.Element("NewAdditionalWork").Value == "" ?
                            -1 : int.Parse(el.Element("NewAdditionalWork").Value),
                        ReviewLabTests = el.Element("ReviewLabTests").Value == "1",
                        ReviewRadiology = el.Element("ReviewRadiology").Value == "1",
                        ReviewMedicine = el.Element("ReviewMedicine").Value == "1",
                        DiscussTests = el.Element("DiscussTests").Value == "1",
                        IndependentReview = el.Element("IndependentReview").Value == "1",
                        DiscussOldRecords = el.Element("DiscussOldRecords").Value == "1",
                        ReviewOldRecords = el.Element("ReviewOldRecords").Value == "1",
                        Risk = (el.Element("Risk").Value != "") ? Convert.FromBase64String(el.Element("Risk").Value) : null
                    };
                }
            }
        }

        /// <summary>
        /// Resolves the target entity and then copies into it. With a record but no target, the
        /// existing row is looked up by visitID, and a new entity is made if none exists; the
        /// new entity is not added to the context here. The copied VisitID comes from the visitID
        /// argument, not from orig. With no record, the target is returned untouched, or null if
        /// there is none.
        /// </summary>
        public static iVisitCMSDecision CopyProperties(clsVisitCMSDecisionData orig, object dest, System.Data.Entity.DbContext ef_Office,
            string visitID, bool isOfficeServer = true)
        {
            // When a target is already given, no lookup is done and the copy goes straight into
            // that target.
            if (orig != null && dest == null)
            {
                /*This is probably a save operation.*/
                if (isOfficeServer)
                {
                    // The context must be of the type that isOfficeServer selects; a mismatch
                    // throws InvalidCastException at this cast.
                    var ef_office = (OfficeServer.efOffice)ef_Office;
                    // FirstOrDefault takes the first row with this visit ID, so if several exist,
                    // only that one is updated.
                    var VCDecision =
                        ef_office.VisitCMSDecision.Where(o => o.VisitID == visitID).FirstOrDefault();
                    if (VCDecision != null)
                    {
                        dest = VCDecision;
                    }
                    else if (dest == null)
                    {
                        dest = new OfficeServer.VisitCMSDecision();
                    }
                }
                else
                {
                    // Same lookup as above, against the SQLite context and entity types.
                    var ef_office = (OfficeServerSqlite.efOfficeSqlite)ef_Office;
                    var VCDecision =
                        ef_office.VisitCMSDecision.Where(o => o.VisitID == visitID).FirstOrDefault();
                    if (VCDecision != null)
                    {
                        dest = VCDecision;
                    }
                    else if (dest == null)
                    {
                        dest = new OfficeServerSqlite.VisitCMSDecision();
                    }
                }
            }
            else if (orig == null)
            {
                // With nothing to copy, the given target comes back unchanged; it must implement
                // iVisitCMSDecision or this cast throws.
                return (dest != null ? (iVisitCMSDecision)dest : null);
            }

            // Casts the target to the entity type that isOfficeServer selects before calling the
            // private overload. A target of the other type throws InvalidCastException.
            return (dest == null || orig == null ? null : clsVisitCMSDecisionData.CopyProperties(orig,
            (isOfficeServer ? (iVisitCMSDecision)(OfficeServer.VisitCMSDecision)dest : (OfficeServerSqlite.VisitCMSDecision)dest), isOfficeServer, visitID));
        }

        /// <summary>
        /// Writes every field onto the target and returns that same target. Counts of -1 become
        /// null, the reverse of the explicit conversions, so an unset count stays unset through a
        /// round trip. The three levels are copied too, although == ignores them.
        /// </summary>
        private static iVisitCMSDecision CopyProperties(clsVisitCMSDecisionData orig, iVisitCMSDecision dest, bool isOfficeServer, string visitID)
        {
            // Takes the visit ID from the argument, so the row matches the visit used for the
            // lookup whatever orig.VisitID holds.
            dest.VisitID = visitID;
            // Only -1 means no value; any other number, including 0 or other negative values, is
            // stored as given.
            dest.NumberOfDiagnosis = orig.NumberOfDiagnosis == -1 ? (int?)null : orig.NumberOfDiagnosis;
            dest.EstablishedImproved = orig.EstablishedImproved == -1 ? (int?)null : orig.EstablishedImproved;
            dest.EstablishedFailing = orig.EstablishedFailing == -1 ? (int?)null : orig.EstablishedFailing;
            dest.NewNoAdditionalWork = orig.NewNoAdditionalWork == -1 ? (int?)null : orig.NewNoAdditionalWork;
            dest.NewAdditionalWork = orig.NewAdditionalWork == -1 ? (int?)null : orig.NewAdditionalWork;
            dest.ReviewLabTests = orig.ReviewLabTests;
            dest.ReviewRadiology = orig.ReviewRadiology;
            dest.ReviewMedicine = orig.ReviewMedicine;
            dest.DiscussTests = orig.DiscussTests;
            dest.IndependentReview = orig.IndependentReview;
            dest.DiscussOldRecords = orig.DiscussOldRecords;
            dest.ReviewOldRecords = orig.ReviewOldRecords;
            dest.Risk = orig.Risk;
            dest.OptionLevel = orig.OptionLevel;
            dest.DataLevel = orig.DataLevel;
            dest.RiskLevel = orig.RiskLevel;
            return dest;
        }

        /// <summary>
        /// Listeners receive names such as "VisitCMSDecision.ReviewLabTests", so a handler that
        /// checks for the bare property name never matches.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("VisitCMSDecision." + propertyName));
            }
        }

        /// <summary>
        /// Decompresses both arrays with DataConversion.GZipToString and compares the resulting
        /// strings, so equal text counts as equal even when the compressed bytes differ. Any
        /// exception during decompression returns false instead of propagating.
        /// </summary>
        private static bool CompareGZIPFields(byte[] first, byte[] second)
        {
            try
            {
                string strFirst = DataConversion.GZipToString(first);
                string strSecond = DataConversion.GZipToString(second);
                return strFirst == strSecond;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Identity only: two separate objects with the same values are not equal here, though ==
        /// against an entity compares by value. Hash-based collections therefore treat each
        /// instance as distinct.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as clsVisitCMSDecisionData;

            if (item == null)
            {
                return false;
            }

            return Object.ReferenceEquals(item, this);
        }

        /// <summary>
        /// Folds the visit ID, counts, flags and Risk into one value by repeated multiply-and-add.
        /// The levels are left out. Risk hashes by array reference, so equal bytes held in separate
        /// arrays usually give different hashes. Because the hash depends on fields that can
        /// change, changing a property after adding the object to a hash-based collection leaves it
        /// under its old hash there.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1418697932;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
            hashCode = hashCode * -1521134295 + intNumberOfDiagnosis.GetHashCode();
            hashCode = hashCode * -1521134295 + intEstablishedImproved.GetHashCode();
            hashCode = hashCode * -1521134295 + intEstablishedFailing.GetHashCode();
            hashCode = hashCode * -1521134295 + intNewNoAdditionalWork.GetHashCode();
            hashCode = hashCode * -1521134295 + intNewAdditionalWork.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewLabTests.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewRadiology.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewMedicine.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDiscussTests.GetHashCode();
            hashCode = hashCode * -1521134295 + blnIndependentReview.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDiscussOldRecords.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewOldRecords.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(btRisk);
            return hashCode;
        }
    }
}
