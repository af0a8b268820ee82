/*
 * Scores a reviewer's procedure coding against a provider's and accumulates fee and RVU totals for
 * both. Each constructor passes every procedure to AddProcedure, which drops codeless entries that
 * have no supporting diagnoses. It adds Ordinal -1 entries to the E/M totals and stores the rest
 * by Ordinal, and FindAccuracy then runs once over the stored entries. The second constructor must
 * set the diagnosis dictionaries and HasReadDx before its loop, since AddProcedure reads them; it
 * also returns the input as an XML table. GetFSTotals reports the rounded sums afterward.
 */
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitProcedures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office
{
    public class ProcedureCalculations
    {
        /// <summary>
        /// FindAccuracy sets both, counting units, or one per Ordinal flagged as a single
        /// procedure.
        /// </summary>
        public int Accurate = 0;
        public int Total = 0;

        // Provider totals keeping E/M Procedures and Other Procedures separate
        public decimal UserEMFee = 0;
        /// <summary>
        /// The User fields hold totals from entries whose Provider flag is false.
        /// </summary>
        public decimal UserEMRVU = 0;
        public decimal ProviderEMFee = 0;
        public decimal ProviderEMRVU = 0;
        public decimal UserOtherFee = 0;
        public decimal UserOtherRVU = 0;
        public decimal ProviderOtherFee = 0;
        public decimal ProviderOtherRVU = 0;

        /// <summary>
        /// Incremented for each stored non-E/M entry, including one whose Ordinal repeats and
        /// replaces an earlier entry.
        /// </summary>
        public int DistinctProviderCount = 0;
        public int DistinctReviewerCount = 0;

        /// <summary>
        /// Keyed by Ordinal; the last entry with a given Ordinal wins.
        /// </summary>
        private Dictionary<int, VisitProcedures.iBaseVisitProcedure> dictProviderProc = new Dictionary<int, VisitProcedures.iBaseVisitProcedure>();
        private Dictionary<int, VisitProcedures.iBaseVisitProcedure> dictReviewerProc = new Dictionary<int, VisitProcedures.iBaseVisitProcedure>();

        public ProcedureCalculations(IEnumerable<VisitProcedures.iBaseVisitProcedure> procedures)
        {
            foreach (var procedure in procedures)
            {
                AddProcedure(procedure);
            }

            FindAccuracy();
        }

        /// <summary>
        /// Set only by the XML-producing constructor; HasReadDx makes AddProcedure check codeless
        /// entries against these instead of against their own Diagnoses.
        /// </summary>
        private Dictionary<int, Dictionary<int, string>> ProviderDx;
        private Dictionary<int, Dictionary<int, string>> ReviewerDx;
        private bool HasReadDx;

        public ProcedureCalculations(IEnumerable<VisitProcedures.iBaseVisitProcedure> procedures, Dictionary<int, Dictionary<int, string>> dictProviderDx, Dictionary<int, Dictionary<int, string>> dictReviewerDx, out XDocument procedureDocument)
        {
            // With null or empty input nothing is added, procedureDocument is null and all totals
            // stay 0.
            if (procedures != null && procedures.Any())
            {
                ProviderDx = dictProviderDx;
                ReviewerDx = dictReviewerDx;

                HasReadDx = true;

                procedureDocument = new XDocument();

                var procedureXml = new XElement("table");

                foreach (var procedure in procedures)
                {
                    AddProcedure(procedure);

                    procedureXml.Add(MakeXElement(procedure));
                }

                procedureDocument.Add(procedureXml);

                FindAccuracy();
            }
            else
            {
                procedureDocument = null;
            }
        }

        /// <summary>
        /// Sums are rounded after adding: fees to 2 places and RVUs to 5. Math.Round on decimal
        /// uses banker's rounding by default, so 10.125 becomes 10.12. UseOther adds the non-E/M
        /// totals to the E/M ones.
        /// </summary>
        public FeeRVUData GetFSTotals(bool UseOther)
        {
            if (UseOther)
            {
                return new FeeRVUData()
                {
                    ProviderFee = Math.Round(ProviderEMFee + ProviderOtherFee, 2),
                    ProviderRVU = Math.Round(ProviderEMRVU + ProviderOtherRVU, 5),
                    UserFee = Math.Round(UserEMFee + UserOtherFee, 2),
                    UserRVU = Math.Round(UserEMRVU + UserOtherRVU, 5)
                };
            }
            else
            {
                return new FeeRVUData()
                {
                    ProviderFee = Math.Round(ProviderEMFee, 2),
                    ProviderRVU = Math.Round(ProviderEMRVU, 5),
                    UserFee = Math.Round(UserEMFee, 2),
                    UserRVU = Math.Round(UserEMRVU, 5)
                };
            }
        }

        private void AddProcedure(VisitProcedures.iBaseVisitProcedure procedure)
        {
            // A codeless procedure is kept only when diagnoses support its Ordinal.
            if (string.IsNullOrEmpty(procedure.Code))
            {
                if (HasReadDx)
                {
                    if (procedure.Provider)
                    {
                        // If the dictionary is null, the null-conditional yields null, which does
                        // not equal false, so the entry is kept.
                        if (ProviderDx?.ContainsKey(procedure.Ordinal) == false)
                        {
                            return;
                        }
                    }
                    else if (ReviewerDx?.ContainsKey(procedure.Ordinal) == false)
                    {
                        return;
                    }
                }
                else
                {
                    // Without the dictionaries, only the concrete type carries a Diagnoses list;
                    // any other implementation with no code is dropped.
                    var userRecord = procedure as VisitProcedures.clsVisitProceduresData;

                    if (userRecord == null || !userRecord.Diagnoses.Any())
                    {
                        return;
                    }
                }
            }

            if (procedure.Provider)
            {
                // Ordinal -1 marks E/M entries: their fee and RVU are added once, ignoring Units,
                // and they are never scored.
                if (procedure.Ordinal == -1)
                {
                    ProviderEMFee += procedure.fee;
                    ProviderEMRVU += procedure.RVU;
                }
                else
                {
                    dictProviderProc[procedure.Ordinal] = procedure;
                    DistinctProviderCount++;

                    // Other procedures count once per unit; for example, a fee of 50 with 3 units
                    // adds 150.
                    ProviderOtherFee += procedure.fee * procedure.Units;
                    ProviderOtherRVU += procedure.RVU * procedure.Units;
                }
            }
            else
            {
                if (procedure.Ordinal == -1)
                {
                    UserEMFee += procedure.fee;
                    UserEMRVU += procedure.RVU;
                }
                else
                {
                    DistinctReviewerCount++;

                    dictReviewerProc[procedure.Ordinal] = procedure;

                    UserOtherFee += procedure.fee * procedure.Units;
                    UserOtherRVU += procedure.RVU * procedure.Units;
                }
            }
        }

        /// <summary>
        /// Total is reset here but Accurate is not; each constructor calls this once.
        /// </summary>
        private void FindAccuracy()
        {
            Total = 0;

            // Empty dictionaries give 0, so the loop does not run; stored ordinals below 1 are
            // never scored.
            int highestReviewerOrdinal = dictReviewerProc.Keys.Any() ? dictReviewerProc.Keys.Max() : 0;

            int highestProviderOrdinal = dictProviderProc.Keys.Any() ? dictProviderProc.Keys.Max() : 0;

            int maxOrdinal = highestReviewerOrdinal > highestProviderOrdinal ? highestReviewerOrdinal : highestProviderOrdinal;

            for (int i = 1; i <= maxOrdinal; i++)
            {
                var containsReviewerProc = dictReviewerProc.TryGetValue(i, out var reviewerProc);

                var containsProviderProc = dictProviderProc.TryGetValue(i, out var providerProc);

                // A single-procedure flag on either side makes the Ordinal count as one,
                // regardless of Units.
                var singleProc = (reviewerProc != null && reviewerProc.SingleProcedure) ||
                                 (providerProc != null && providerProc.SingleProcedure);

                if (containsReviewerProc && containsProviderProc)
                {
                    if (singleProc)
                    {
                        Total++;

                        if (reviewerProc.Code == providerProc.Code && reviewerProc.Units == providerProc.Units)
                        {
                            Accurate++;
                        }
                    }
                    else
                    {
                        // Total gets the larger unit count, and on a code match Accurate gains the
                        // smaller, since both branches reduce to it. Example: reviewer 3 units,
                        // provider 2, same code: Total +3, Accurate +2.
                        Total += reviewerProc.Units > providerProc.Units ? reviewerProc.Units : providerProc.Units;

                        if (reviewerProc.Code == providerProc.Code)
                        {
                            if (reviewerProc.Units > providerProc.Units)
                            {
                                Accurate += reviewerProc.Units - (reviewerProc.Units - providerProc.Units);
                            }
                            else
                            {
                                Accurate += providerProc.Units - (providerProc.Units - reviewerProc.Units);
                            }
                        }
                    }
                }
                else
                {
                    // An Ordinal present on one side only adds to Total, never to Accurate.
                    if (containsReviewerProc || containsProviderProc)
                    {
                        if (singleProc)
                        {
                            Total++;
                        }
                        else
                        {
                            // Whichever side exists supplies the units.
                            Total += reviewerProc == null ? providerProc.Units : reviewerProc.Units;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row per procedure in input order; the element order here becomes the column
        /// order of the table.
        /// </summary>
        private XElement MakeXElement(VisitProcedures.iBaseVisitProcedure procedure)
        {
            return new XElement("row",
                new XElement("Provider", procedure.Provider),
                new XElement("Ordinal", procedure.Ordinal),
                new XElement("Code", procedure.Code),
                new XElement("Description", procedure.Description),
                new XElement("modifier", procedure.modifier),
                new XElement("fee", procedure.fee),
                new XElement("RVU", procedure.RVU),
                new XElement("Units", procedure.Units),
                new XElement("SingleProcedure", procedure.SingleProcedure)
                );
        }
    }
}
