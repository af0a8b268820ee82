/*
 * Holds a procedure line in a form a UI can bind to and maps it to and from the two entity models.
 * Each scalar property raises PropertyChanged only when its value actually changes. Reading runs
 * through the explicit operators, which copy the scalars with From and convert the diagnosis rows
 * in DiagnosisOrdinal order; writing runs through CopyProperties, which fills the row and rebuilds
 * its diagnosis rows from Diagnoses. == compares the ten scalar fields, while Equals and
 * GetHashCode keep reference identity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

using Mibemex.DataAccess.Office.VisitDiagnosis;

namespace Mibemex.DataAccess.Office.VisitProcedures
{
    /// <summary>
    /// One procedure line of a visit (provider or reviewer side, by Ordinal) with its diagnoses.
    /// The modifiers are held in modifier as one comma-separated string; lstModifiers splits it.
    /// </summary>
    public class clsVisitProceduresData : iProcedureData
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing fields of the notifying properties; writing them directly raises no event.
        /// </summary>
        private string strVisitID;
        private bool blnProvider;
        private int intOrdinal;
        private string strCode;
        private string strDescription;
        private string strModifier;
        private decimal decFee;
        private decimal decRVU;
        private int intUnits;
        private bool blnSingleProcedure;

        public clsVisitProceduresData()
        {
            // Defaults: no visit, Provider false, Ordinal -1, one unit, no fee or RVU and an empty
            // diagnosis list; no handler can be attached yet, so these assignments notify nobody.
            VisitID = null;
            Provider = false;
            Ordinal = -1;
            Code = "";
            Description = "";
            modifier = "";
            fee = 0;
            RVU = 0;
            Units = 1;
            SingleProcedure = false;
            Diagnoses = new List<clsVisitDiagnosisData>();
        }

        /// <summary>
        /// Each setter compares first, so assigning the current value raises nothing.
        /// </summary>
        public string VisitID { get { return strVisitID; } set { if (strVisitID != value) { strVisitID = value; OnPropertyChanged("VisitID"); } } }
        public bool Provider { get { return blnProvider; } set { if (blnProvider != value) { blnProvider = value; OnPropertyChanged("Provider"); } } }
        public int Ordinal { get { return intOrdinal; } set { if (intOrdinal != value) { intOrdinal = value; OnPropertyChanged("Ordinal"); } } }
        public string Code { get { return strCode; } set { if (strCode != value) { strCode = value; OnPropertyChanged("Code"); } } }
        public string Description { get { return strDescription; } set { if (strDescription != value) { strDescription = value; OnPropertyChanged("Description"); } } }
        public string modifier { get { return strModifier; } set { if (strModifier != value) { strModifier = value; OnPropertyChanged("modifier"); } } }
        public decimal fee { get { return decFee; } set { if (decFee != value) { decFee = value; OnPropertyChanged("fee"); } } }
        public decimal RVU { get { return decRVU; } set { if (decRVU != value) { decRVU = value; OnPropertyChanged("RVU"); } } }
        public int Units { get { return intUnits; } set { if (intUnits != value) { intUnits = value; OnPropertyChanged("Units"); } } }
        public bool SingleProcedure { get { return blnSingleProcedure; } set { if (blnSingleProcedure != value) { blnSingleProcedure = value; OnPropertyChanged("SingleProcedure"); } } }

        /// <summary>
        /// Not part of == and raises no change event.
        /// </summary>
        public List<clsVisitDiagnosisData> Diagnoses { get; set; }

        /// <summary>
        /// The modifiers of this line, in stored order.
        /// </summary>
        public List<string> lstModifiers
        {
            // The getter builds a new list from modifier each time, so adding to the returned list
            // changes nothing; assign a whole list instead. Setting ["25", "59"] stores "25,59",
            // and setting null stores an empty string.
            get { return GetModifiers(modifier); }
            set { modifier = value == null ? "" : string.Join(",", value); }
        }

        public List<string> CopyModifierList()
        {
            // Copies a list that lstModifiers already built fresh, so the caller gets an
            // independent list either way.
            return lstModifiers.ToList();
        }

        /// <summary>
        /// Splits a stored modifier string ("25,59") into its modifiers; null or blank gives none.
        /// </summary>
        public static List<string> GetModifiers(string modifiers)
        {
            if (string.IsNullOrWhiteSpace(modifiers))
            {
                return new List<string>();
            }
            // Each part is trimmed and empty parts dropped: " 25, ,59 " gives ["25", "59"].
            return modifiers.Split(',').Select(o => o.Trim()).Where(o => o.Length > 0).ToList();
        }

        /// <summary>
        /// The right side may be any iProcedureData, including a stored row. The same reference, or
        /// two nulls, gives true; only one null gives false.
        /// </summary>
        public static bool operator ==(clsVisitProceduresData first, iProcedureData second)
        {
            if (System.Object.ReferenceEquals(first, second))
            {
                return true;
            }
            // Casting first to object keeps this null test from calling this operator again.
            if (((object)first == null) || (second == null))
            {
                return false;
            }
            return first.VisitID == second.VisitID
                && first.Provider == second.Provider
                && first.Ordinal == second.Ordinal
                && first.Code == second.Code
                && first.Description == second.Description
                && first.modifier == second.modifier
                && first.fee == second.fee
                && first.RVU == second.RVU
                && first.Units == second.Units
                && first.SingleProcedure == second.SingleProcedure;
        }
        public static bool operator !=(clsVisitProceduresData first, iProcedureData second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Copies the ten scalars only; Diagnoses stays the constructor's empty list.
        /// </summary>
        private static clsVisitProceduresData From(iProcedureData orig)
        {
            return new clsVisitProceduresData
            {
                VisitID = orig.VisitID,
                Provider = orig.Provider,
                Ordinal = orig.Ordinal,
                Code = orig.Code,
                Description = orig.Description,
                modifier = orig.modifier,
                fee = orig.fee,
                RVU = orig.RVU,
                Units = orig.Units,
                SingleProcedure = orig.SingleProcedure,
            };
        }

        public static explicit operator clsVisitProceduresData(OfficeServer.VisitProcedures orig)
        {
            if (orig == null)
            {
                return null;
            }
            clsVisitProceduresData retVal = From(orig);
            // Sorting by DiagnosisOrdinal, the numbering CopyProperties writes, keeps the
            // diagnosis order through a write and a later read.
            retVal.Diagnoses = orig.VisitDiagnosis.OrderBy(o => o.DiagnosisOrdinal).Select(o => (clsVisitDiagnosisData)o).ToList();
            return retVal;
        }
        public static explicit operator clsVisitProceduresData(OfficeServerSqlite.VisitProcedures orig)
        {
            if (orig == null)
            {
                return null;
            }
            clsVisitProceduresData retVal = From(orig);
            retVal.Diagnoses = orig.VisitDiagnosis.OrderBy(o => o.DiagnosisOrdinal).Select(o => (clsVisitDiagnosisData)o).ToList();
            return retVal;
        }

        /// <summary>
        /// Writes orig and its diagnoses into dest (a server or SQLite row) under visitID. The
        /// diagnoses of dest are replaced by those of orig.
        /// </summary>
        public static iVisitProcedures CopyProperties(clsVisitProceduresData orig, object dest, DbContext ef_Office, string visitID, bool isOfficeServer = true)
        {
            // Casting orig to object avoids the custom ==. dest must be a row of the model
            // isOfficeServer names, since the diagnosis code below casts it to that model's type.
            if ((object)orig == null || dest == null)
            {
                return null;
            }
            iVisitProcedures target = (iVisitProcedures)dest;
            target.VisitID = visitID;
            target.Provider = orig.Provider;
            target.Ordinal = orig.Ordinal;
            target.Code = orig.Code;
            target.Description = orig.Description;
            target.modifier = orig.modifier;
            target.fee = orig.fee;
            target.RVU = orig.RVU;
            target.Units = orig.Units;
            target.SingleProcedure = orig.SingleProcedure;
            // orig gets the same visitID, so it names the visit it was written under.
            orig.VisitID = visitID;

            // Diagnosis rows are numbered from 0 in Diagnoses order, e.g. three diagnoses get
            // DiagnosisOrdinal 0, 1 and 2.
            int ordinal = 0;
            if (isOfficeServer)
            {
                OfficeServer.VisitProcedures proc = (OfficeServer.VisitProcedures)dest;
                OfficeServer.efOffice ef = ef_Office as OfficeServer.efOffice;
                // The old diagnosis rows leave the procedure and, when ef_Office is this model's
                // context, its set too; a context of the other model makes the as-cast null and
                // only the procedure's collection is emptied.
                foreach (var old in proc.VisitDiagnosis.ToList())
                {
                    proc.VisitDiagnosis.Remove(old);
                    ef?.VisitDiagnosis.Remove(old);
                }
                foreach (clsVisitDiagnosisData dx in orig.Diagnoses)
                {
                    OfficeServer.VisitDiagnosis row = new OfficeServer.VisitDiagnosis();
                    // Each diagnosis object of orig is rewritten with the procedure's keys before
                    // being copied into a new row, so the caller's objects carry the saved values.
                    dx.VisitID = visitID;
                    dx.Provider = orig.Provider;
                    dx.Ordinal = orig.Ordinal;
                    dx.ProcedureCode = orig.Code;
                    dx.DiagnosisOrdinal = ordinal++;
                    clsVisitDiagnosisData.CopyProperties(dx, row, true);
                    proc.VisitDiagnosis.Add(row);
                }
            }
            else
            {
                OfficeServerSqlite.VisitProcedures proc = (OfficeServerSqlite.VisitProcedures)dest;
                OfficeServerSqlite.efOfficeSqlite ef = ef_Office as OfficeServerSqlite.efOfficeSqlite;
                foreach (var old in proc.VisitDiagnosis.ToList())
                {
                    proc.VisitDiagnosis.Remove(old);
                    ef?.VisitDiagnosis.Remove(old);
                }
                foreach (clsVisitDiagnosisData dx in orig.Diagnoses)
                {
                    OfficeServerSqlite.VisitDiagnosis row = new OfficeServerSqlite.VisitDiagnosis();
                    dx.VisitID = visitID;
                    dx.Provider = orig.Provider;
                    dx.Ordinal = orig.Ordinal;
                    dx.ProcedureCode = orig.Code;
                    dx.DiagnosisOrdinal = ordinal++;
                    clsVisitDiagnosisData.CopyProperties(dx, row, false);
                    proc.VisitDiagnosis.Add(row);
                }
            }
            return target;
        }

        public clsVisitProceduresData Clone()
        {
            // Scalars are copied; the new Diagnoses list holds the same diagnosis objects, so
            // editing one through the clone changes it in the original too.
            clsVisitProceduresData retVal = From(this);
            retVal.Diagnoses = new List<clsVisitDiagnosisData>(Diagnoses);
            return retVal;
        }

        public override bool Equals(object obj)
        {
            // Reference identity, unlike ==, so list lookups such as Contains or Remove find only
            // this exact object; GetHashCode stays in step with that.
            return ReferenceEquals(obj, this);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Names arrive prefixed, e.g. a change to fee is reported as "VisitProcedures.fee".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VisitProcedures." + propertyName));
        }
    }
}
