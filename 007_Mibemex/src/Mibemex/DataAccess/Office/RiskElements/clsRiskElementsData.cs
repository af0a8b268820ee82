/*
 * Holds one risk element with change notification and moves its values to and from the
 * OfficeServer and OfficeServerSqlite entities. The explicit casts read entities, turning a null
 * Archive into false and a null RevisionDate into DateTime.MinValue. CopyProperties finds or
 * creates the target entity in the given context, copies the fields, advances Revision and
 * RevisionDate when its condition holds, and writes the resulting revision values back into the
 * source object. The == operator compares field by field against iRiskElements, while Equals
 * compares by reference.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Data.OleDb;
using System.ComponentModel;

using Mibemex.DataAccess.Office.Audit_Trail;

#pragma warning disable CS8632, CS1591

namespace Mibemex.DataAccess.Office.RiskElements
{
    public class clsRiskElementsData
    {
        /// <summary>
        /// Raised by the setters of the six backed properties only on an actual change, with names
        /// prefixed "RiskElements."; Revision and RevisionDate raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private string strRiskElementID;
        private string strOfficeID;
        private int intRiskCategoryID;
        private int intRiskLevelID;
        private string strRiskDescription;
        private bool blnArchive;

        public clsRiskElementsData()
        {

            // Each new object gets a new GUID written as 32 hex digits without hyphens, so even an
            // unsaved element has its own ID.
            RiskElementID = Guid.NewGuid().ToString("N");
            OfficeID = null;
            RiskCategoryID = -1;
            RiskLevelID = -1;
            RiskDescription = "";
            Archive = false;
            Revision = 0;
            RevisionDate = DateTime.MinValue;
        }

        public string RiskElementID { get { return strRiskElementID; } set { if (strRiskElementID != value) { strRiskElementID = value; OnPropertyChanged("RiskElementID"); } } }
        public string OfficeID { get { return strOfficeID; } set { if (strOfficeID != value) { strOfficeID = value; OnPropertyChanged("OfficeID"); } } }
        public int RiskCategoryID { get { return intRiskCategoryID; } set { if (intRiskCategoryID != value) { intRiskCategoryID = value; OnPropertyChanged("RiskCategoryID"); } } }
        public int RiskLevelID { get { return intRiskLevelID; } set { if (intRiskLevelID != value) { intRiskLevelID = value; OnPropertyChanged("RiskLevelID"); } } }
        public string RiskDescription { get { return strRiskDescription; } set { if (strRiskDescription != value) { strRiskDescription = value; OnPropertyChanged("RiskDescription"); } } }
        public bool Archive { get { return blnArchive; } set { if (blnArchive != value) { blnArchive = value; OnPropertyChanged("Archive"); } } }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Every field must match, and RevisionDate is compared as a full value with the time
        /// included; a null RevisionDate on second never equals first's.
        /// </summary>
        public static bool operator ==(clsRiskElementsData first, iRiskElements second)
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

            ret &= first.RiskElementID == second.RiskElementID;
            ret &= first.OfficeID == second.OfficeID;
            ret &= first.RiskCategoryID == second.RiskCategoryID;
            ret &= first.RiskLevelID == second.RiskLevelID;
            ret &= first.RiskDescription == second.RiskDescription;
            ret &= first.Archive == second.Archive;
            ret &= first.Revision == second.Revision;
            ret &= first.RevisionDate == second.RevisionDate;

            return ret;
        }
        public static bool operator !=(clsRiskElementsData first, iRiskElements second)
        {
            return (!(first == second));
        }

        public static explicit operator clsRiskElementsData(OfficeServer.RiskElements orig)
        {
            if (orig == null)
            {
                return null;
            }
            else
            {
                // A null Archive reads as false and a null RevisionDate as MinValue.
                clsRiskElementsData retVal = new clsRiskElementsData
                {
                    RiskElementID = orig.RiskElementID,
                    OfficeID = orig.OfficeID,
                    RiskCategoryID = orig.RiskCategoryID,
                    RiskLevelID = orig.RiskLevelID,
                    RiskDescription = orig.RiskDescription,
                    Archive = orig.Archive == null ? false : (bool)orig.Archive,
                    Revision = orig.Revision,
                    RevisionDate = orig.RevisionDate == null ? DateTime.MinValue : (DateTime)orig.RevisionDate,
                };
                return retVal;
            }
        }
        public static explicit operator clsRiskElementsData(OfficeServerSqlite.RiskElements orig)
        {
            if (orig == null)
            {
                return null;
            }
            else
            {
                clsRiskElementsData retVal = new clsRiskElementsData
                {
                    RiskElementID = orig.RiskElementID,
                    OfficeID = orig.OfficeID,
                    RiskCategoryID = orig.RiskCategoryID,
                    RiskLevelID = orig.RiskLevelID,
                    RiskDescription = orig.RiskDescription,
                    Archive = orig.Archive == null ? false : (bool)orig.Archive,
                    Revision = orig.Revision,
                    RevisionDate = orig.RevisionDate == null ? DateTime.MinValue : (DateTime)orig.RevisionDate,
                };
                return retVal;
            }
        }

        /// <summary>
        /// Works like the resident version, except that dest given with orig null yields null
        /// rather than dest. With dest null, it finds the stored element by RiskElementID and
        /// OfficeID in the context chosen by isOfficeServer, or makes a new one that is not added
        /// to the context.
        /// </summary>
        public static iRiskElements? CopyProperties(clsRiskElementsData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                if (orig == (iRiskElements)null)
                {
                    // Clearing dest makes the final check fail, so this case returns null.
                    dest = null;
                }
            }
            else if (orig != (iRiskElements)null)
            {
                if (isOfficeServer)
                {
                    OfficeServer.efOffice efOffice = (OfficeServer.efOffice)ef_Office;
                    // ef_Office must match isOfficeServer, or the cast above throws
                    // InvalidCastException.
                    var tmpDest = efOffice.RiskElements.Where(o => (o.RiskElementID == orig.RiskElementID) && (orig.OfficeID == o.OfficeID));
                    if (tmpDest.Any())
                    {
                        dest = tmpDest.First();
                    }
                    else
                    {
                        if (dest == null)
                        {
                            dest = new OfficeServer.RiskElements();
                        }
                    }
                }
                else
                {
                    OfficeServerSqlite.efOfficeSqlite efOffice = (OfficeServerSqlite.efOfficeSqlite)ef_Office;
                    var tmpDest = efOffice.RiskElements.Where(o => (o.RiskElementID == orig.RiskElementID) && (orig.OfficeID == o.OfficeID));
                    if (tmpDest.Any())
                    {
                        dest = tmpDest.First();
                    }
                    else
                    {
                        if (dest == null)
                        {
                            dest = new OfficeServerSqlite.RiskElements();
                        }
                    }
                }
            }


            if ((dest != null) && (orig != (iRiskElements)null))
            {
                if (isOfficeServer)
                {
                    return CopyProperties(orig, (OfficeServer.RiskElements)dest, isOfficeServer);
                }
                return CopyProperties(orig, (OfficeServerSqlite.RiskElements)dest, isOfficeServer);
            }
            else
            {
                return null;
            }
        }
        private static iRiskElements? CopyProperties(clsRiskElementsData orig, iRiskElements dest, bool isOfficeServer)
        {
            DateTime revDate = orig.RevisionDate;
            int revision = orig.Revision;

            // && binds tighter than ||, so the revision also advances whenever orig.Revision is 0.
            // A new object at Revision 0 is saved as 1 with a fresh timestamp, and orig at
            // Revision 4 copied onto a differing stored element becomes 5; otherwise orig's values
            // are kept.
            if ((orig != dest) && (dest.RiskElementID != null) || (revision == 0))
            {
                revision += 1;
                revDate = AuditTrail.GetTimeStamp(false);
            }

            dest.RiskElementID = orig.RiskElementID;
            dest.OfficeID = orig.OfficeID;
            dest.RiskCategoryID = orig.RiskCategoryID;
            dest.RiskLevelID = orig.RiskLevelID;
            dest.RiskDescription = orig.RiskDescription;
            dest.Archive = orig.Archive;
            dest.Revision = revision;
            // MinValue is stored as null, matching the casts that read null back as MinValue.
            dest.RevisionDate = revDate == DateTime.MinValue ? null : (DateTime?)revDate;

            // The source object receives the same revision values, so after saving it agrees with
            // the row.
            orig.Revision = revision;
            orig.RevisionDate = revDate;

            return dest;
        }

        /// <summary>
        /// Copies this object's fields into another data object as they are, with no revision
        /// change; dest raises its own PropertyChanged for each field that changes.
        /// </summary>
        private void CopyProperties(clsRiskElementsData dest)
        {
            DateTime revDate = RevisionDate;
            int revision = Revision;

            dest.RiskElementID = RiskElementID;
            dest.OfficeID = OfficeID;
            dest.RiskCategoryID = RiskCategoryID;
            dest.RiskLevelID = RiskLevelID;
            dest.RiskDescription = RiskDescription;
            dest.Archive = Archive;
            dest.Revision = revision;
            dest.RevisionDate = revDate;
        }
        
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RiskElements." + propertyName));
        }

        /// <summary>
        /// The constructor's fresh GUID is overwritten by this object's ID; the copy has the same
        /// values and no subscribers.
        /// </summary>
        public clsRiskElementsData Clone()
        {
            clsRiskElementsData retVal = new clsRiskElementsData()
            {
                RiskElementID = RiskElementID,
                OfficeID = OfficeID,
                RiskCategoryID = RiskCategoryID,
                RiskLevelID = RiskLevelID,
                RiskDescription = RiskDescription,
                Archive = Archive,
                Revision = Revision,
                RevisionDate = RevisionDate,
            };

            return retVal;
        }
        /// <summary>
        /// Equal only to the same instance, unlike the field-by-field == operator.
        /// </summary>
        public override bool Equals(object? obj)
        {
            clsRiskElementsData? riskElementsData = obj as clsRiskElementsData;
            return (riskElementsData != null) && ReferenceEquals(riskElementsData, this);
        }
        /// <summary>
        /// The hash covers every field, so it changes whenever any of them is set to a new value.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -1911442501;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strRiskElementID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + intRiskCategoryID.GetHashCode();
            hashCode = hashCode * -1521134295 + intRiskLevelID.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strRiskDescription);
            hashCode = hashCode * -1521134295 + blnArchive.GetHashCode();
            hashCode = hashCode * -1521134295 + Revision.GetHashCode();
            hashCode = hashCode * -1521134295 + RevisionDate.GetHashCode();
            return hashCode;
        }
    }

}
