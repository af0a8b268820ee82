/*
 * Compares the diagnosis codes a provider entered against those a reviewer entered, producing a
 * total and a count of matches. Each constructor passes every diagnosis to AddDiagnosis, which
 * files it on the provider or reviewer side by its Provider flag. Calculate runs only after all
 * diagnoses are added, because scoring reads the finished tallies. In visit-wide mode codes are
 * compared as two distinct sets for the whole visit; otherwise they are compared per Ordinal group
 * and counted per entry. The interface-based constructor also returns the input as an XML table.
 */
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitProcedures;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office
{
    public class DiagnosisCalculations
    {
        /// <summary>
        /// Only Calculate sets DiagnosisTotal and DiagnosisAccurate; both stay 0 when the first
        /// constructor gets null or no diagnoses.
        /// </summary>
        public int DiagnosisTotal = 0;
        public int DiagnosisAccurate = 0;

        /// <summary>
        /// Counted only in per-procedure mode, once per added entry, even when a repeated
        /// Ordinal/DiagnosisOrdinal pair overwrites an earlier code.
        /// </summary>
        private int ProviderDiagnosisCount = 0;
        private int ReviewerDiagnosisCount = 0;

        /// <summary>
        /// These start at -1, so the first Ordinal of 0 or more becomes the maximum; they decide
        /// which side CalculateByProcedure treats as the longer list.
        /// </summary>
        private int ProviderMaxOrdinal = -1;
        private int ReviewerMaxOrdinal = -1;

        /// <summary>
        /// Keyed by Ordinal, then by DiagnosisOrdinal, holding the diagnosis code. These are filled
        /// in both modes and have the same shape the ProcedureCalculations constructor takes.
        /// </summary>
        public Dictionary<int, Dictionary<int, string>> dictProviderDx = new Dictionary<int, Dictionary<int, string>>();
        public Dictionary<int, Dictionary<int, string>> dictReviewerDx = new Dictionary<int, Dictionary<int, string>>();

        /// <summary>
        /// Filled only in visit-wide mode; as sets they hold each code once per side.
        /// </summary>
        private HashSet<string> ProviderDxCodes = new HashSet<string>();
        private HashSet<string> ReviewerDxCodes = new HashSet<string>();

        /// <summary>
        /// Both paths assign DiagnosisDoc, as an out parameter requires; with null or empty input
        /// it is null and the totals remain 0.
        /// </summary>
        public DiagnosisCalculations(IEnumerable<VisitDiagnosis.iBaseVisitDiagnosis> diagnoses, out XDocument DiagnosisDoc, bool VisitWide = false)
        {
            if (diagnoses != null && diagnoses.Any())
            {
                DiagnosisDoc = new XDocument();

                var diagnosisXml = new XElement("table");

                foreach (var diagnosis in diagnoses)
                {
                    AddDiagnosis(diagnosis, VisitWide);
                    // Adds one row per diagnosis, in input order, inside a single table element.
                    diagnosisXml.Add(MakeXElement(diagnosis));
                }

                // Runs after the loop because the totals depend on every diagnosis having been
                // added.
                Calculate(VisitWide);

                DiagnosisDoc.Add(diagnosisXml);
            }
            else
            {
                DiagnosisDoc = null;
            }
        }

        /// <summary>
        /// Unlike the other constructor, this one does not check procedures for null and builds no
        /// XML; the diagnoses come from each procedure's Diagnoses list.
        /// </summary>
        public DiagnosisCalculations(IEnumerable<VisitProcedures.clsVisitProceduresData> procedures, bool VisitWide = false)
        {
            foreach (var proc in procedures)
            {
                foreach (var diagnosis in proc.Diagnoses)
                {
                    AddDiagnosis(diagnosis, VisitWide);
                }
            }

            Calculate(VisitWide);
        }

        /// <summary>
        /// Same filing logic as the iBaseVisitDiagnosis overload, for clsVisitDiagnosisData
        /// arguments; the two bodies must change together for both constructors to score alike.
        /// </summary>
        private void AddDiagnosis(VisitDiagnosis.clsVisitDiagnosisData diagnosis, bool VisitWide)
        {
            if (diagnosis.Provider)
            {
                if (!dictProviderDx.ContainsKey(diagnosis.Ordinal))
                {
                    dictProviderDx[diagnosis.Ordinal] = new Dictionary<int, string>();

                    if (diagnosis.Ordinal > ProviderMaxOrdinal)
                        ProviderMaxOrdinal = diagnosis.Ordinal;
                }

                // A repeated DiagnosisOrdinal within the same Ordinal replaces the earlier code.
                dictProviderDx[diagnosis.Ordinal][diagnosis.DiagnosisOrdinal] = diagnosis.DiagnosisCode;

                if (VisitWide)
                {
                    if (!ProviderDxCodes.Contains(diagnosis.DiagnosisCode))
                    {
                        ProviderDxCodes.Add(diagnosis.DiagnosisCode);
                    }
                }
                else
                {
                    ProviderDiagnosisCount++;
                }
            }
            else
            {
                if (!dictReviewerDx.ContainsKey(diagnosis.Ordinal))
                {
                    dictReviewerDx[diagnosis.Ordinal] = new Dictionary<int, string>();

                    if (diagnosis.Ordinal > ReviewerMaxOrdinal)
                        ReviewerMaxOrdinal = diagnosis.Ordinal;
                }

                dictReviewerDx[diagnosis.Ordinal][diagnosis.DiagnosisOrdinal] = diagnosis.DiagnosisCode;

                if (VisitWide)
                {
                    if (!ReviewerDxCodes.Contains(diagnosis.DiagnosisCode))
                    {
                        ReviewerDxCodes.Add(diagnosis.DiagnosisCode);
                    }
                }
                else
                {
                    ReviewerDiagnosisCount++;
                }
            }
        }

        private void AddDiagnosis(VisitDiagnosis.iBaseVisitDiagnosis diagnosis, bool VisitWide)
        {
            // Any entry with Provider false is filed on the reviewer side.
            if (diagnosis.Provider)
            {
                if (!dictProviderDx.ContainsKey(diagnosis.Ordinal))
                {
                    dictProviderDx[diagnosis.Ordinal] = new Dictionary<int, string>();

                    if (diagnosis.Ordinal > ProviderMaxOrdinal)
                        ProviderMaxOrdinal = diagnosis.Ordinal;
                }

                dictProviderDx[diagnosis.Ordinal][diagnosis.DiagnosisOrdinal] = diagnosis.DiagnosisCode;

                if (VisitWide)
                {
                    if (!ProviderDxCodes.Contains(diagnosis.DiagnosisCode))
                    {
                        ProviderDxCodes.Add(diagnosis.DiagnosisCode);
                    }
                }
                else
                {
                    ProviderDiagnosisCount++;
                }
            }
            else
            {
                if (!dictReviewerDx.ContainsKey(diagnosis.Ordinal))
                {
                    dictReviewerDx[diagnosis.Ordinal] = new Dictionary<int, string>();

                    if (diagnosis.Ordinal > ReviewerMaxOrdinal)
                        ReviewerMaxOrdinal = diagnosis.Ordinal;
                }

                dictReviewerDx[diagnosis.Ordinal][diagnosis.DiagnosisOrdinal] = diagnosis.DiagnosisCode;

                if (VisitWide)
                {
                    if (!ReviewerDxCodes.Contains(diagnosis.DiagnosisCode))
                    {
                        ReviewerDxCodes.Add(diagnosis.DiagnosisCode);
                    }
                }
                else
                {
                    ReviewerDiagnosisCount++;
                }
            }
        }

        private XElement MakeXElement(VisitDiagnosis.iBaseVisitDiagnosis dx)
        {
            return new XElement("row",
                new XElement("Provider", dx.Provider),
                new XElement("Ordinal", dx.Ordinal),
                new XElement("ProcedureCode", dx.ProcedureCode),
                new XElement("DiagnosisCode", dx.DiagnosisCode),
                new XElement("DiagnosisDescription", dx.DiagnosisDescription),
                new XElement("Version", dx.Version),
                new XElement("DiagnosisOrdinal", dx.DiagnosisOrdinal));
        }

        private void Calculate(bool VisitWide)
        {
            if (VisitWide)
            {
                CalculateVisitWide();
            }
            else
            {
                CalculateByProcedure();
            }
        }

        /// <summary>
        /// The larger set sets the total; on equal size the reviewer set is used, which gives the
        /// same count. Example: provider {A,B,C} and reviewer {B,D} give a total of 3 and 1
        /// accurate.
        /// </summary>
        private void CalculateVisitWide()
        {
            HashSet<string> providerList;
            HashSet<string> reviewerList;

            if (ProviderDxCodes.Count > ReviewerDxCodes.Count)
            {
                providerList = ProviderDxCodes;
                reviewerList = ReviewerDxCodes;
            }
            else
            {
                providerList = ReviewerDxCodes;
                reviewerList = ProviderDxCodes;
            }

            DiagnosisTotal = providerList.Count;


            // An intersection has the same count whichever set it starts from, so only the total
            // depends on which set is larger.
            DiagnosisAccurate = providerList.Intersect(reviewerList).Count();

        }

        /// <summary>
        /// Total is the larger of the two entry counts; the accurate count sums matches within each
        /// Ordinal present on both sides.
        /// </summary>
        private void CalculateByProcedure()
        {
            if (ProviderDiagnosisCount > ReviewerDiagnosisCount)
            {
                DiagnosisTotal = ProviderDiagnosisCount;
            }
            else
            {
                DiagnosisTotal = ReviewerDiagnosisCount;
            }

            Dictionary<int, Dictionary<int, string>> dictLongerList, dictShorterList;

            // The longer list is picked by highest Ordinal, not by entry count, and ties make the
            // provider side the shorter one. Only Ordinals present on both sides contribute, so
            // this choice does not change the sum.
            if (ProviderMaxOrdinal > ReviewerMaxOrdinal)
            {
                dictShorterList = dictReviewerDx;
                dictLongerList = dictProviderDx;
            }
            else
            {
                dictShorterList = dictProviderDx;
                dictLongerList = dictReviewerDx;
            }

            foreach (var procKey in dictShorterList.Keys)
            {
                if (dictLongerList.TryGetValue(procKey, out var diagnoses))
                {
                    // Intersect compares distinct codes, so a code listed twice under one Ordinal
                    // matches once. Example: provider Ordinal 1 {A,B}, reviewer Ordinal 1 {B} and
                    // reviewer Ordinal 2 {C}: Ordinal 1 adds 1, and Ordinal 2 has no provider
                    // entry and adds nothing.
                    DiagnosisAccurate += dictShorterList[procKey].Values.Intersect(diagnoses.Values).Count();
                }
            }
        }
    }
}
