/*
 * Holds one office's point-preference settings in memory and converts them to and from the two
 * entity types read from the server database and the SQLite database. Entity columns are nullable,
 * while this class uses plain ints and bools. The explicit conversions turn a null int into -1 and
 * a null bool into true. CopyProperties turns -1 back into null when it writes to an entity
 * through iPointPreferences. The == operator applies the same null-to-default mapping, so an
 * object produced by a conversion compares equal to the entity it came from. The four-argument
 * CopyProperties first finds the entity by OfficeID in the given DbContext, or creates one, and
 * then copies the values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using PointPreferences_OfficeServer = OfficeServer.PointPreferences;
using PointPreferences_OfficeServerSqlite = OfficeServerSqlite.PointPreferences;

namespace Mibemex.DataAccess.Office.PointPreferences
{
    /// <summary>
    /// Plain value holder; no code here adds, saves or deletes rows, so persisting is left to
    /// whoever owns the DbContext passed to CopyProperties.
    /// </summary>
    public class clsPointPreferencesData
    {
        #region Private variables

        /// <summary>
        /// Never set by the constructor, the conversions or CopyProperties, so it stays null unless
        /// a caller assigns it.
        /// </summary>
        private string strPointPreferenceID;
        private string strDepartmentID;
        private string strOfficeID;
        /// <summary>
        /// For every int field, -1 stands for a null column: the conversions write -1 when the
        /// column is null, and CopyProperties writes null back when it sees -1.
        /// </summary>
        private int intVarianceNegative1;
        private int intVarianceNegative2;
        private int intVarianceNegative3;
        private int intVarianceNegative4;
        private int intVarianceNegative5;
        private int intVariancePositive1;
        private int intVariancePositive2;
        private int intVariancePositive3;
        private int intVariancePositive4;
        private int intVariancePositive5;
        private int intVarianceWrongCategory;
        private int intDiagnosisError;
        /// <summary>
        /// A fresh instance has false in both bool fields, but a conversion from an entity with a
        /// null column gives true.
        /// </summary>
        private bool blnIndividualDiagnosis;
        private int intProcedureError;
        private bool blnIndividualProcedure;
        private int intIT;
        private int intTP;
        /// <summary>
        /// Starts as an empty Percentages element, but the conversions copy the entity value as is,
        /// so it can become null.
        /// </summary>
        private string strPercentagesXML;
        #endregion

        /// <summary>
        /// Every int starts at -1, so a new instance means "no value" in each numeric column;
        /// CopyProperties would write all of these as null.
        /// </summary>
        public clsPointPreferencesData()
        {
            this.DepartmentID = null;
            this.OfficeID = null;
            this.VarianceNegative1 = -1;
            this.VarianceNegative2 = -1;
            this.VarianceNegative3 = -1;
            this.VarianceNegative4 = -1;
            this.VarianceNegative5 = -1;
            this.VariancePositive1 = -1;
            this.VariancePositive2 = -1;
            this.VariancePositive3 = -1;
            this.VariancePositive4 = -1;
            this.VariancePositive5 = -1;
            this.VarianceWrongCategory = -1;
            this.DiagnosisError = -1;
            this.IndividualDiagnosis = false;
            this.ProcedureError = -1;
            this.IndividualProcedure = false;
            this.IT = -1;
            this.TP = -1;
            this.PercentagesXML = @"<Percentages/>";
        }

        #region Public properties
        /// <summary>
        /// Every property in this region wraps its backing field. The inequality guard only skips a
        /// redundant store: after the setter runs, the field always equals value.
        /// </summary>
        public string PointPreferenceID
        {
            get { return strPointPreferenceID; }
            set
            {
                if (strPointPreferenceID != value)
                    strPointPreferenceID = value;
            }
        }

        public string DepartmentID
        {
            get { return strDepartmentID; }
            set
            {
                if (strDepartmentID != value)
                    strDepartmentID = value;
            }
        }

        public string OfficeID
        {
            get { return strOfficeID; }
            set
            {
                if (strOfficeID != value)
                    strOfficeID = value;
            }
        }

        public int VarianceNegative1
        {
            get { return intVarianceNegative1; }
            set
            {
                if (intVarianceNegative1 != value)
                    intVarianceNegative1 = value;
            }
        }

        public int VarianceNegative2
        {
            get { return intVarianceNegative2; }
            set
            {
                if (intVarianceNegative2 != value)
                    intVarianceNegative2 = value;
            }
        }

        public int VarianceNegative3
        {
            get { return intVarianceNegative3; }
            set
            {
                if (intVarianceNegative3 != value)
                    intVarianceNegative3 = value;
            }
        }

        public int VarianceNegative4
        {
            get { return intVarianceNegative4; }
            set
            {
                if (intVarianceNegative4 != value)
                    intVarianceNegative4 = value;
            }
        }

        public int VarianceNegative5
        {
            get { return intVarianceNegative5; }
            set
            {
                if (intVarianceNegative5 != value)
                    intVarianceNegative5 = value;
            }
        }

        public int VariancePositive1
        {
            get { return intVariancePositive1; }
            set
            {
                if (intVariancePositive1 != value)
                    intVariancePositive1 = value;
            }
        }

        public int VariancePositive2
        {
            get { return intVariancePositive2; }
            set
            {
                if (intVariancePositive2 != value)
                    intVariancePositive2 = value;
            }
        }

        public int VariancePositive3
        {
            get { return intVariancePositive3; }
            set
            {
                if (intVariancePositive3 != value)
                    intVariancePositive3 = value;
            }
        }

        public int VariancePositive4
        {
            get { return intVariancePositive4; }
            set
            {
                if (intVariancePositive4 != value)
                    intVariancePositive4 = value;
            }
        }

        public int VariancePositive5
        {
            get { return intVariancePositive5; }
            set
            {
                if (intVariancePositive5 != value)
                    intVariancePositive5 = value;
            }
        }

        public int VarianceWrongCategory
        {
            get { return intVarianceWrongCategory; }
            set
            {
                if (intVarianceWrongCategory != value)
                    intVarianceWrongCategory = value;
            }
        }

        public int DiagnosisError
        {
            get { return intDiagnosisError; }
            set
            {
                if (intDiagnosisError != value)
                    intDiagnosisError = value;
            }
        }

        public bool IndividualDiagnosis
        {
            get { return blnIndividualDiagnosis; }
            set
            {
                if (blnIndividualDiagnosis != value)
                    blnIndividualDiagnosis = value;
            }
        }

        public int ProcedureError
        {
            get { return intProcedureError; }
            set
            {
                if (intProcedureError != value)
                    intProcedureError = value;
            }
        }

        public bool IndividualProcedure
        {
            get { return blnIndividualProcedure; }
            set
            {
                if (blnIndividualProcedure != value)
                    blnIndividualProcedure = value;
            }
        }

        public int IT
        {
            get { return intIT; }
            set
            {
                if (intIT != value)
                    intIT = value;
            }
        }

        public int TP
        {
            get { return intTP; }
            set
            {
                if (intTP != value)
                    intTP = value;
            }
        }

        public string PercentagesXML
        {
            get { return strPercentagesXML; }
            set
            {
                if (strPercentagesXML != value)
                    strPercentagesXML = value;
            }
        }
        #endregion

        /// <summary>
        /// Compares field by field and joins the results with &amp;=, so all fields are checked
        /// even after a mismatch. PointPreferenceID is not compared.
        /// </summary>
        public static bool operator ==(clsPointPreferencesData first, iPointPreferences second)
        {
            bool bhoReturn = true;
            // Identical references, or both operands null, count as equal before any field is
            // read.
            if (ReferenceEquals(first, second)) return true;
            // Exactly one side null means not equal, and this also keeps the reads below from
            // throwing.
            if (first is null || second is null) return false;

            // String == is an ordinal, case-sensitive comparison, so "A1" and "a1" differ as
            // OfficeIDs.
            bhoReturn &= first.DepartmentID == second.DepartmentID;
            bhoReturn &= first.OfficeID == second.OfficeID;
            // Null on the interface side is read as -1, as in the conversions. Example:
            // second.VarianceNegative1 null and first.VarianceNegative1 -1 match, while first at 0
            // does not.
            bhoReturn &= first.VarianceNegative1 == (second.VarianceNegative1 ?? -1);
            bhoReturn &= first.VarianceNegative2 == (second.VarianceNegative2 ?? -1);
            bhoReturn &= first.VarianceNegative3 == (second.VarianceNegative3 ?? -1);
            bhoReturn &= first.VarianceNegative4 == (second.VarianceNegative4 ?? -1);
            bhoReturn &= first.VarianceNegative5 == (second.VarianceNegative5 ?? -1);
            bhoReturn &= first.VariancePositive1 == (second.VariancePositive1 ?? -1);
            bhoReturn &= first.VariancePositive2 == (second.VariancePositive2 ?? -1);
            bhoReturn &= first.VariancePositive3 == (second.VariancePositive3 ?? -1);
            bhoReturn &= first.VariancePositive4 == (second.VariancePositive4 ?? -1);
            bhoReturn &= first.VariancePositive5 == (second.VariancePositive5 ?? -1);
            bhoReturn &= first.VarianceWrongCategory == (second.VarianceWrongCategory ?? -1);
            bhoReturn &= first.DiagnosisError == (second.DiagnosisError ?? -1);
            // A null bool counts as true, so a fresh instance (false) does not match an entity
            // whose column is null.
            bhoReturn &= first.IndividualDiagnosis == (second.IndividualDiagnosis ?? true);
            bhoReturn &= first.ProcedureError == (second.ProcedureError ?? -1);
            bhoReturn &= first.IndividualProcedure == (second.IndividualProcedure ?? true);
            bhoReturn &= first.IT == (second.IT ?? -1);
            bhoReturn &= first.TP == (second.TP ?? -1);
            // Exact string comparison: XML that differs only in whitespace or attribute order
            // counts as different.
            bhoReturn &= first.PercentagesXML == second.PercentagesXML;
            return (bhoReturn);
        }

        /// <summary>
        /// Same operand types as ==, so the result is just its negation, including the null cases.
        /// </summary>
        public static bool operator !=(clsPointPreferencesData first, iPointPreferences second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Returns null for a null entity. Every nullable int becomes -1 when null, and every
        /// nullable bool becomes true when null. The strings are copied unchanged, so a null
        /// PercentagesXML replaces the constructor default.
        /// </summary>
        public static explicit operator clsPointPreferencesData(PointPreferences_OfficeServer orig)
        {
            // Without this check the initializer below would throw on the first member read.
            if (orig == null) return null;
            clsPointPreferencesData dest = new clsPointPreferencesData()
            {
                DepartmentID = orig.DepartmentID,
                OfficeID = orig.OfficeID,
                VarianceNegative1 = orig.VarianceNegative1 ?? -1,
                VarianceNegative2 = orig.VarianceNegative2 ?? -1,
                VarianceNegative3 = orig.VarianceNegative3 ?? -1,
                VarianceNegative4 = orig.VarianceNegative4 ?? -1,
                VarianceNegative5 = orig.VarianceNegative5 ?? -1,
                VariancePositive1 = orig.VariancePositive1 ?? -1,
                VariancePositive2 = orig.VariancePositive2 ?? -1,
                VariancePositive3 = orig.VariancePositive3 ?? -1,
                VariancePositive4 = orig.VariancePositive4 ?? -1,
                VariancePositive5 = orig.VariancePositive5 ?? -1,
                VarianceWrongCategory = orig.VarianceWrongCategory ?? -1,
                DiagnosisError = orig.DiagnosisError ?? -1,
                IndividualDiagnosis = orig.IndividualDiagnosis ?? true,
                ProcedureError = orig.ProcedureError ?? -1,
                IndividualProcedure = orig.IndividualProcedure ?? true,
                IT = orig.IT ?? -1,
                TP = orig.TP ?? -1,
                PercentagesXML = orig.PercentagesXML,
            };
            return (dest);
        }

        /// <summary>
        /// Same mapping as the conversion from the server entity, applied to the SQLite entity
        /// type.
        /// </summary>
        public static explicit operator clsPointPreferencesData(PointPreferences_OfficeServerSqlite orig)
        {
            if (orig == null) return null;
            clsPointPreferencesData dest = new clsPointPreferencesData()
            {
                DepartmentID = orig.DepartmentID,
                OfficeID = orig.OfficeID,
                VarianceNegative1 = orig.VarianceNegative1 ?? -1,
                VarianceNegative2 = orig.VarianceNegative2 ?? -1,
                VarianceNegative3 = orig.VarianceNegative3 ?? -1,
                VarianceNegative4 = orig.VarianceNegative4 ?? -1,
                VarianceNegative5 = orig.VarianceNegative5 ?? -1,
                VariancePositive1 = orig.VariancePositive1 ?? -1,
                VariancePositive2 = orig.VariancePositive2 ?? -1,
                VariancePositive3 = orig.VariancePositive3 ?? -1,
                VariancePositive4 = orig.VariancePositive4 ?? -1,
                VariancePositive5 = orig.VariancePositive5 ?? -1,
                VarianceWrongCategory = orig.VarianceWrongCategory ?? -1,
                DiagnosisError = orig.DiagnosisError ?? -1,
                IndividualDiagnosis = orig.IndividualDiagnosis ?? true,
                ProcedureError = orig.ProcedureError ?? -1,
                IndividualProcedure = orig.IndividualProcedure ?? true,
                IT = orig.IT ?? -1,
                TP = orig.TP ?? -1,
                PercentagesXML = orig.PercentagesXML,
            };
            return (dest);
        }

        /// <summary>
        /// With a null dest and a non-null orig, reuses the stored row with the same OfficeID, or
        /// else makes a new entity of the type chosen by isOfficeServer. It then overwrites all
        /// mapped fields and returns that entity. Returns null when orig is null.
        /// </summary>
        public static iPointPreferences CopyProperties(clsPointPreferencesData orig, iPointPreferences dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (dest == null)
            {
                if (orig != null)
                {
                    // ef_Office is cast through object to the concrete context, so passing a
                    // context of the other kind throws InvalidCastException.
                    if (isOfficeServer)
                    {
                        // Matches on OfficeID alone. If several rows share it, First takes
                        // whichever the database returns first. Any and First each send a query.
                        var destExisting = from o in ((OfficeServer.efOffice)(object)ef_Office).PointPreferences
                                            where o.OfficeID == orig.OfficeID
                                            select o;
                        if (destExisting.Any()) dest = destExisting.First();
                    }
                    else
                    {
                        var destExisting = from o in ((OfficeServerSqlite.efOfficeSqlite)(object)ef_Office).PointPreferences
                                            where o.OfficeID == orig.OfficeID
                                            select o;
                        if (destExisting.Any()) dest = destExisting.First();
                    }

                    // Reached when the query found nothing. The new entity is only created here;
                    // nothing in this method adds it to the context.
                    if (dest == null)
                    {
                        if (isOfficeServer)
                        {
                            dest = new PointPreferences_OfficeServer();
                        }
                        else
                        {
                            dest = new PointPreferences_OfficeServerSqlite();
                        }
                    }
                }
            }
            // A null orig always leads here, whether or not a dest was passed in.
            if (dest == null || orig == null) return (null);

            dest.DepartmentID = orig.DepartmentID;
            dest.OfficeID = orig.OfficeID;
            // Undoes the -1 marker: default for int? is null. Example: VarianceNegative1 -1 is
            // stored as null, and 7 is stored as 7. A real value of -1 cannot be kept and is
            // written as null.
            dest.VarianceNegative1 = orig.VarianceNegative1 != -1 ? (int?)orig.VarianceNegative1 : default;
            dest.VarianceNegative2 = orig.VarianceNegative2 != -1 ? (int?)orig.VarianceNegative2 : default;
            dest.VarianceNegative3 = orig.VarianceNegative3 != -1 ? (int?)orig.VarianceNegative3 : default;
            dest.VarianceNegative4 = orig.VarianceNegative4 != -1 ? (int?)orig.VarianceNegative4 : default;
            dest.VarianceNegative5 = orig.VarianceNegative5 != -1 ? (int?)orig.VarianceNegative5 : default;
            dest.VariancePositive1 = orig.VariancePositive1 != -1 ? (int?)orig.VariancePositive1 : default;
            dest.VariancePositive2 = orig.VariancePositive2 != -1 ? (int?)orig.VariancePositive2 : default;
            dest.VariancePositive3 = orig.VariancePositive3 != -1 ? (int?)orig.VariancePositive3 : default;
            dest.VariancePositive4 = orig.VariancePositive4 != -1 ? (int?)orig.VariancePositive4 : default;
            dest.VariancePositive5 = orig.VariancePositive5 != -1 ? (int?)orig.VariancePositive5 : default;
            dest.VarianceWrongCategory = orig.VarianceWrongCategory != -1 ? (int?)orig.VarianceWrongCategory : default;
            dest.DiagnosisError = orig.DiagnosisError != -1 ? (int?)orig.DiagnosisError : default;
            // The bools are copied directly, so a false from the constructor default is written as
            // false, not null.
            dest.IndividualDiagnosis = orig.IndividualDiagnosis;
            dest.ProcedureError = orig.ProcedureError != -1 ? (int?)orig.ProcedureError : default;
            dest.IndividualProcedure = orig.IndividualProcedure;
            dest.IT = orig.IT != -1 ? (int?)orig.IT : default;
            dest.TP = orig.TP != -1 ? (int?)orig.TP : default;
            dest.PercentagesXML = orig.PercentagesXML;
            return (dest);
        }
        
        /// <summary>
        /// Same field mapping as the overload above, but with no lookup and no null checks: a null
        /// orig or dest throws NullReferenceException on the first assignment.
        /// </summary>
        public static iPointPreferences CopyProperties(clsPointPreferencesData orig, iPointPreferences dest)
        {
            dest.DepartmentID = orig.DepartmentID;
            dest.OfficeID = orig.OfficeID;
            dest.VarianceNegative1 = orig.VarianceNegative1 != -1 ? (int?)orig.VarianceNegative1 : default;
            dest.VarianceNegative2 = orig.VarianceNegative2 != -1 ? (int?)orig.VarianceNegative2 : default;
            dest.VarianceNegative3 = orig.VarianceNegative3 != -1 ? (int?)orig.VarianceNegative3 : default;
            dest.VarianceNegative4 = orig.VarianceNegative4 != -1 ? (int?)orig.VarianceNegative4 : default;
            dest.VarianceNegative5 = orig.VarianceNegative5 != -1 ? (int?)orig.VarianceNegative5 : default;
            dest.VariancePositive1 = orig.VariancePositive1 != -1 ? (int?)orig.VariancePositive1 : default;
            dest.VariancePositive2 = orig.VariancePositive2 != -1 ? (int?)orig.VariancePositive2 : default;
            dest.VariancePositive3 = orig.VariancePositive3 != -1 ? (int?)orig.VariancePositive3 : default;
            dest.VariancePositive4 = orig.VariancePositive4 != -1 ? (int?)orig.VariancePositive4 : default;
            dest.VariancePositive5 = orig.VariancePositive5 != -1 ? (int?)orig.VariancePositive5 : default;
            dest.VarianceWrongCategory = orig.VarianceWrongCategory != -1 ? (int?)orig.VarianceWrongCategory : default;
            dest.DiagnosisError = orig.DiagnosisError != -1 ? (int?)orig.DiagnosisError : default;
            dest.IndividualDiagnosis = orig.IndividualDiagnosis;
            dest.ProcedureError = orig.ProcedureError != -1 ? (int?)orig.ProcedureError : default;
            dest.IndividualProcedure = orig.IndividualProcedure;
            dest.IT = orig.IT != -1 ? (int?)orig.IT : default;
            dest.TP = orig.TP != -1 ? (int?)orig.TP : default;
            dest.PercentagesXML = orig.PercentagesXML;
            return (dest);
        }

        #region Overridden Methods
        /// <summary>
        /// Both operands are cast to object, so this is reference equality and the custom == above
        /// is not used. Two separate instances with identical values are not Equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var test = obj as clsPointPreferencesData;
            return ((object)test != null && (object)test == (object)this);
        }

        /// <summary>
        /// Folds every field, PointPreferenceID included, into one int by multiply-and-add;
        /// overflow wraps under the default unchecked context. Null strings hash to 0 through
        /// EqualityComparer.Default. Since Equals only matches the same instance, equal objects
        /// always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -195223323;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPointPreferenceID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strDepartmentID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + intVarianceNegative1.GetHashCode();
            hashCode = hashCode * -1521134295 + intVarianceNegative2.GetHashCode();
            hashCode = hashCode * -1521134295 + intVarianceNegative3.GetHashCode();
            hashCode = hashCode * -1521134295 + intVarianceNegative4.GetHashCode();
            hashCode = hashCode * -1521134295 + intVarianceNegative5.GetHashCode();
            hashCode = hashCode * -1521134295 + intVariancePositive1.GetHashCode();
            hashCode = hashCode * -1521134295 + intVariancePositive2.GetHashCode();
            hashCode = hashCode * -1521134295 + intVariancePositive3.GetHashCode();
            hashCode = hashCode * -1521134295 + intVariancePositive4.GetHashCode();
            hashCode = hashCode * -1521134295 + intVariancePositive5.GetHashCode();
            hashCode = hashCode * -1521134295 + intVarianceWrongCategory.GetHashCode();
            hashCode = hashCode * -1521134295 + intDiagnosisError.GetHashCode();
            hashCode = hashCode * -1521134295 + blnIndividualDiagnosis.GetHashCode();
            hashCode = hashCode * -1521134295 + intProcedureError.GetHashCode();
            hashCode = hashCode * -1521134295 + blnIndividualProcedure.GetHashCode();
            hashCode = hashCode * -1521134295 + intIT.GetHashCode();
            hashCode = hashCode * -1521134295 + intTP.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strPercentagesXML);
            return hashCode;
        }
        #endregion
    }
}
