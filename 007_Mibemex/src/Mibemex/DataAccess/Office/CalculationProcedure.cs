/*
 * Builds a comparable snapshot of one procedure entry (code, units, modifiers, diagnosis codes,
 * fee, RVU) from visit procedure or diagnosis records, then scores it against another snapshot.
 * CompareWholeProcedure drives the scoring by calling CompareProcedure, CompareModifier and,
 * unless diagnoses are scored visit-wide, CompareDiagnosis, and packs the resulting total/accurate
 * pairs into ProcedureStats. CheckUpdatesNeeded compares the snapshot with a
 * clsVisitProceduresData record and returns ProcedureChanges flags, which UpdateFromProcedure uses
 * to copy only the changed groups of fields. Every constructor sets Modifiers and DiagnosisCodes
 * to a list, and IsBlank and the count properties rely on that.
 */
namespace Mibemex.DataAccess.Office {
    using System.Collections.Generic;
    using System.Linq;

    using Mibemex.DataAccess.Office.VisitDiagnosis;
    using Mibemex.DataAccess.Office.VisitProcedures;

    public class CalculationProcedure {
        public string ProcedureCode { get; set; }
        public List<string> Modifiers { get; set; }
        public bool IsSingleProcedure { get; set; }
        public int Units { get; set; }
        public decimal Fee { get; set; }
        public decimal RVU { get; set; }

        /// <summary>
        /// An Ordinal of -1 makes IsOtherService false, and CompareProcedure then scores the entry
        /// as 0 of 0.
        /// </summary>
        public readonly int Ordinal;
        public readonly bool Provider;
        /// <summary>
        /// Public, non-readonly field that UpdateFromProcedure replaces; it must stay non-null
        /// because IsBlank and TotalDiagnoses read its Count.
        /// </summary>
        public List<string> DiagnosisCodes;

        /// <summary>
        /// Blank means no procedure code and no diagnosis codes, so an entry built from a diagnosis
        /// alone is not blank even with an empty code.
        /// </summary>
        public bool IsBlank { get { return string.IsNullOrEmpty(this.ProcedureCode) && this.DiagnosisCodes.Count == 0; } }
        public bool IsOtherService { get { return (this.Ordinal != -1); } }
        /// <summary>
        /// A single procedure counts once whatever its Units; otherwise each unit counts, e.g.
        /// Units 3 gives 3.
        /// </summary>
        public int TotalProcedures { get { return this.IsSingleProcedure ? 1 : this.Units; } }
        public int TotalModifiers { get { return this.Modifiers.Count; } }
        public int TotalDiagnoses { get { return this.DiagnosisCodes.Count; } }

        /// <summary>
        /// The modifier list is copied with ToList and the diagnosis codes are projected into a new
        /// list, so later changes to the record's lists don't alter this object.
        /// </summary>
        public CalculationProcedure(clsVisitProceduresData pData) {
            Provider = pData.Provider;
            Ordinal = pData.Ordinal;
            ProcedureCode = pData.Code;
            Units = pData.Units;
            IsSingleProcedure = pData.SingleProcedure;
            this.Modifiers = pData.lstModifiers.ToList();
            this.DiagnosisCodes = pData.Diagnoses.Select(o => o.DiagnosisCode).ToList();
            this.Fee = pData.fee;
            this.RVU = pData.RVU;
        }

        /// <summary>
        /// Modifiers come from parsing the record's modifier value through GetModifiers, and the
        /// diagnosis list starts empty.
        /// </summary>
        public CalculationProcedure(iBaseVisitProcedure pData) {
            Provider = pData.Provider;
            Ordinal = pData.Ordinal;
            ProcedureCode = pData.Code;
            Units = pData.Units;
            IsSingleProcedure = pData.SingleProcedure;
            this.Modifiers = clsVisitProceduresData.GetModifiers(pData.modifier);
            this.DiagnosisCodes = new List<string>();
            this.Fee = pData.fee;
            this.RVU = pData.RVU;
        }

        /// <summary>
        /// Represents a diagnosis as a one-unit single procedure with zero fee and RVU whose only
        /// diagnosis code is the one from dx.
        /// </summary>
        public CalculationProcedure(iBaseVisitDiagnosis dx) {
            Provider = dx.Provider;
            Ordinal = dx.Ordinal;
            ProcedureCode = dx.ProcedureCode;
            Units = 1;
            IsSingleProcedure = true;
            this.Modifiers = new List<string>();
            this.DiagnosisCodes = new List<string>();
            this.DiagnosisCodes.Add(dx.DiagnosisCode);
            this.Fee = 0;
            this.RVU = 0;
        }

        /// <summary>
        /// Same as the procedure-only constructor, but the diagnosis codes are taken from dxSet in
        /// enumeration order.
        /// </summary>
        public CalculationProcedure(iBaseVisitProcedure pData, IEnumerable<iBaseVisitDiagnosis> dxSet) {
            Provider = pData.Provider;
            Ordinal = pData.Ordinal;
            ProcedureCode = pData.Code;
            Units = pData.Units;
            IsSingleProcedure = pData.SingleProcedure;
            this.Modifiers = clsVisitProceduresData.GetModifiers(pData.modifier);
            this.DiagnosisCodes = dxSet.Select(o => o.DiagnosisCode).ToList();
            this.Fee = pData.fee;
            this.RVU = pData.RVU;
        }

        /// <summary>
        /// Builds an entry with an empty code and no diagnoses, so it is always blank; only fee,
        /// RVU and unit data are carried.
        /// </summary>
        public CalculationProcedure(bool provider, int ordinal, decimal fee, decimal rvu, int units, bool SingleProcedure) {
            Provider = provider;
            Ordinal = ordinal;
            ProcedureCode = string.Empty;
            Units = units;
            IsSingleProcedure = SingleProcedure;
            this.Modifiers = new List<string>();
            this.DiagnosisCodes = new List<string>();
            this.Fee = fee;
            this.RVU = rvu;
        }
        #region Comparison of Procedure Functions

        /// <summary>
        /// With no counterpart, everything in this entry counts as missed: a multi-unit entry with
        /// Units 4 and two modifiers yields procedure 4/0 and modifiers 2/0. This null branch does
        /// not check IsOtherService, unlike CompareProcedure, and it reports this entry's diagnosis
        /// count even when VisitWideDiagnosis is true.
        /// </summary>
        public ProcedureStats CompareWholeProcedure(CalculationProcedure other, bool VisitWideDiagnosis) {
            if (other == null)
            {
                return new ProcedureStats {
                    ProcedureTotal = this.IsBlank ? 0 : this.TotalProcedures,
                    ProcedureAccurate = 0,
                    ModTotal = this.TotalModifiers,
                    ModAccurate = 0,
                    DxTotal = this.TotalDiagnoses,
                    DxAccurate = 0,
                };
            }
            int ProcTotal, ProcCorrect, ModTotal, ModCorrect, DxTotal, DxCorrect;
            this.CompareProcedure(other, out ProcTotal, out ProcCorrect);
            // CompareModifier and CompareDiagnosis read other's lists directly, so they depend on
            // the null check above.
            this.CompareModifier(other, out ModTotal, out ModCorrect);
            // When diagnoses are scored across the whole visit, they are left out of this
            // per-procedure score as 0 of 0.
            if (!VisitWideDiagnosis)
            {
                this.CompareDiagnosis(other, out DxTotal, out DxCorrect);
            }
            else
            {
                DxTotal = 0;
                DxCorrect = 0;
            }

            return new ProcedureStats {
                ProcedureTotal = ProcTotal,
                ProcedureAccurate = ProcCorrect,
                ModTotal = ModTotal,
                ModAccurate = ModCorrect,
                DxTotal = DxTotal,
                DxAccurate = DxCorrect,
            };
        }

        public void CompareProcedure(CalculationProcedure other, out int ProcedureTotal, out int ProcedureAccurate) {
            if (this.IsOtherService) {
                if (other == null) {
                    ProcedureTotal = this.IsBlank ? 0 : this.TotalProcedures;
                    ProcedureAccurate = 0;
                    return;
                }
                // Unit counts matter only when neither side is a single procedure; if either is
                // single, every outcome is scored out of 1.
                bool MultipleProceduresPossible = !(this.IsSingleProcedure || other.IsSingleProcedure);
                // With one side blank, nothing is accurate and the total comes from the non-blank
                // side, e.g. this blank and other with Units 3, both multi-unit, gives 3/0.
                if (other.IsBlank) {
                    if (this.IsBlank) {
                        ProcedureTotal = 0;
                        ProcedureAccurate = 0;
                        return;
                    } else {
                        ProcedureTotal = MultipleProceduresPossible ? this.Units : 1;
                        ProcedureAccurate = 0;
                        return;
                    }
                } else {
                    if (this.IsBlank) {
                        ProcedureTotal = MultipleProceduresPossible ? other.Units : 1;
                        ProcedureAccurate = 0;
                        return;
                    } else {
                        // Both procedures have codes
                        if (this.ProcedureCode == other.ProcedureCode) {
                            // Same procedure code
                            if (other.Units == this.Units) { // Same Units count
                                if (!MultipleProceduresPossible) {
                                    ProcedureAccurate = 1;
                                    ProcedureTotal = 1;
                                    return;
                                } else {
                                    ProcedureTotal = this.Units;
                                    ProcedureAccurate = this.Units;
                                    return;
                                }
                            } else { // Different unit counts
                                if (!MultipleProceduresPossible) {
                                    ProcedureAccurate = 0;
                                    ProcedureTotal = 1;
                                    return;
                                } else {
                                    // The larger unit count becomes the total and the smaller the
                                    // accurate count, e.g. this Units 3 and other Units 5 gives
                                    // 5/3.
                                    if (other.Units > this.Units) {
                                        ProcedureTotal = other.Units;
                                        ProcedureAccurate = this.Units;
                                        return;
                                    } else {
                                        ProcedureTotal = this.Units;
                                        ProcedureAccurate = other.Units;
                                        return;
                                    }
                                }
                            }
                        } else {
                            // Different codes score nothing accurate; the total is the larger
                            // Units when both sides are multi-unit, e.g. 2 and 4 gives 4/0,
                            // otherwise 1/0.
                            ProcedureTotal = MultipleProceduresPossible ? other.Units > this.Units ? other.Units : this.Units : 1;
                            ProcedureAccurate = 0;
                            return;
                        }
                    }
                }
            } else {
                // Entries with Ordinal -1 are not scored here.
                ProcedureTotal = 0;
                ProcedureAccurate = 0;
                return;
            }
        }

        /// <summary>
        /// The total is the larger modifier count and the accurate count is the number of distinct
        /// modifiers on both sides, because Intersect drops duplicates: ["25","59"] against ["25"]
        /// scores 2/1, and ["25","25"] against ["25","25"] also scores 2/1.
        /// </summary>
        public void CompareModifier(CalculationProcedure other, out int ModTotal, out int ModAccurate) {
            ModTotal = other.Modifiers.Count > this.Modifiers.Count ? other.Modifiers.Count : this.Modifiers.Count;
            ModAccurate = other.Modifiers.Intersect(this.Modifiers).Count();
        }

        public void CompareDiagnosis(CalculationProcedure other, out int DxTotal, out int DxAccurate) {
            // A blank side scores nothing accurate and the total is the other side's count; a
            // blank entry has no diagnosis codes, so the general formula below would give the same
            // numbers.
            if (other.IsBlank) {
                DxTotal = this.DiagnosisCodes.Count;
                DxAccurate = 0;
                return;
            } else if (this.IsBlank) {
                DxTotal = other.DiagnosisCodes.Count;
                DxAccurate = 0;
                return;
            } else {
                // e.g. this {A,B,C} against other {B,D}: total 3, accurate 1.
                DxTotal = other.DiagnosisCodes.Count > this.DiagnosisCodes.Count ? other.DiagnosisCodes.Count : this.DiagnosisCodes.Count;
                DxAccurate = other.DiagnosisCodes.Intersect(this.DiagnosisCodes).Count();
            }
        }

        /// <summary>
        /// Returns the ProcedureChanges flags for the field groups that differ between this entry
        /// and update; None means nothing needs copying.
        /// </summary>
        public ProcedureChanges CheckUpdatesNeeded(clsVisitProceduresData update){
            ProcedureChanges Result = ProcedureChanges.None;
            // Without an update record, each group that holds data is flagged: a non-blank entry
            // flags Procedure, any modifier flags Modifier and any diagnosis flags Diagnosis.
            if (update == null) {
                if (!this.IsBlank)
                    Result |= ProcedureChanges.Procedure;
                if (this.Modifiers.Count > 0)
                    Result |= ProcedureChanges.Modifier;
                if (this.DiagnosisCodes.Count > 0)
                    Result |= ProcedureChanges.Diagnosis;
            } else {
                // Code, single-procedure flag and units form one group, and a difference in any of
                // them flags Procedure.
                if (
                    this.ProcedureCode != update.Code ||
                    this.IsSingleProcedure != update.SingleProcedure ||
                    this.Units != update.Units)
                    Result |= ProcedureChanges.Procedure;
                if (!Result.HasFlag(ProcedureChanges.Modifier)) {
                    // Modifiers are compared as a multiset: each modifier here is removed once
                    // from a copy of the update's list, so order is ignored but repeats count,
                    // e.g. ["a","b"] against ["b","a"] is unchanged, while ["a","a"] against
                    // ["a","b"] is flagged because the second "a" is not found.
                    if (this.Modifiers.Count == update.lstModifiers.Count) {
                        List<string> First = this.Modifiers.ToList();
                        List<string> Second = update.lstModifiers.ToList();
                        foreach (string str in First) {
                            if (!Second.Remove(str)) {
                                Result |= ProcedureChanges.Modifier;
                                break;
                            }
                        }
                        if (Second.Count != 0)
                            Result |= ProcedureChanges.Modifier;
                    } else {
                        Result |= ProcedureChanges.Modifier;
                    }
                }
                // Diagnosis codes get the same count check and multiset comparison, against the
                // codes projected from update.Diagnoses.
                if (this.DiagnosisCodes.Count == update.Diagnoses.Count) {
                    List<string> First = this.DiagnosisCodes.ToList();
                    List<string> Second = update.Diagnoses.Select(o => o.DiagnosisCode).ToList();
                    foreach (string str in First) {
                        if (!Second.Remove(str)) {
                            Result |= ProcedureChanges.Diagnosis;
                            break;
                        }
                    }
                    if (Second.Count != 0)
                        Result |= ProcedureChanges.Diagnosis;
                } else {
                    Result |= ProcedureChanges.Diagnosis;
                }
            }

            return Result;
        }

        private bool VisitProcedureBlank(clsVisitProceduresData proc) {
            return proc.Diagnoses.Count == 0 && string.IsNullOrEmpty(proc.Code);
        }


        /// <summary>
        /// Copies from update only the groups flagged in changesNeeded, such as the value returned
        /// by CheckUpdatesNeeded; update must be non-null whenever any flag is set. Ordinal and
        /// Provider are readonly, and Fee and RVU are not touched here.
        /// </summary>
        public void UpdateFromProcedure(clsVisitProceduresData update, ProcedureChanges changesNeeded) {
            if (changesNeeded.HasFlag(ProcedureChanges.Procedure)) {
                ProcedureCode = update.Code;
                IsSingleProcedure = update.SingleProcedure;
                Units = update.Units;
            }
            if (changesNeeded.HasFlag(ProcedureChanges.Modifier)) {
                Modifiers = update.CopyModifierList();
            }
            if (changesNeeded.HasFlag(ProcedureChanges.Diagnosis)) {
                DiagnosisCodes = update.Diagnoses.Select(o => o.DiagnosisCode).ToList();
            }
        }
        #endregion
    }
    /// <summary>
    /// Counter pairs built by CompareWholeProcedure: each Total is how many items were scored and
    /// each Accurate how many matched, and for the values built there Accurate never exceeds Total.
    /// </summary>
    public class ProcedureStats {
        public int ProcedureTotal;
        public int ProcedureAccurate;
        public int ModTotal;
        public int ModAccurate;
        public int DxTotal;
        public int DxAccurate;
    }
}
