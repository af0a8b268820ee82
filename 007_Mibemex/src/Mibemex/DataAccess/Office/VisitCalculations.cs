namespace Mibemex.DataAccess.Office
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Mibemex.DataAccess.Office.VisitDiagnosis;
    using Mibemex.DataAccess.Office.VisitProcedures;

    /// <summary>
    /// Scores one visit: the reviewer's procedure lines, modifiers and diagnoses against the
    /// provider's, over DiagnosisCalculations and ProcedureCalculations, and hands back the
    /// procedure and diagnosis XML they build.
    /// </summary>
    public class VisitCalculations
    {
        private readonly ProcedureCalculations procedureCalculations;

        public int ProcedureTotal { get; private set; }
        public int ProcedureAccurate { get; private set; }
        public int DxTotal { get; private set; }
        public int DxAccurate { get; private set; }
        public int ModTotal { get; private set; }
        public int ModAccurate { get; private set; }

        /// <summary>
        /// DiagnosisByVisit scores the diagnoses for the visit as a whole instead of per line.
        /// </summary>
        public VisitCalculations(IEnumerable<iBaseVisitProcedure> procedures, IEnumerable<iBaseVisitDiagnosis> diagnoses, out XDocument diagnosisDocument, out XDocument procedureDocument, bool DiagnosisByVisit)
        {
            List<iBaseVisitProcedure> procs = procedures?.ToList() ?? new List<iBaseVisitProcedure>();

            DiagnosisCalculations dc = new DiagnosisCalculations(diagnoses, out diagnosisDocument, DiagnosisByVisit);
            DxTotal = dc.DiagnosisTotal;
            DxAccurate = dc.DiagnosisAccurate;

            procedureCalculations = new ProcedureCalculations(procs, dc.dictProviderDx, dc.dictReviewerDx, out procedureDocument);
            ProcedureTotal = procedureCalculations.Total;
            ProcedureAccurate = procedureCalculations.Accurate;

            // Modifiers are compared line by line: the provider's line against the reviewer's line
            // of the same ordinal; a line with no counterpart counts its own modifiers as total.
            var provider = procs.Where(o => o.Provider).GroupBy(o => o.Ordinal).ToDictionary(g => g.Key, g => new CalculationProcedure(g.Last()));
            var reviewer = procs.Where(o => !o.Provider).GroupBy(o => o.Ordinal).ToDictionary(g => g.Key, g => new CalculationProcedure(g.Last()));
            int modTotal = 0, modAccurate = 0;
            foreach (int ordinal in provider.Keys.Union(reviewer.Keys))
            {
                CalculationProcedure p, r;
                provider.TryGetValue(ordinal, out p);
                reviewer.TryGetValue(ordinal, out r);
                if (p != null && r != null)
                {
                    int total, accurate;
                    r.CompareModifier(p, out total, out accurate);
                    modTotal += total;
                    modAccurate += accurate;
                }
                else
                {
                    modTotal += (p ?? r).TotalModifiers;
                }
            }
            ModTotal = modTotal;
            ModAccurate = modAccurate;
        }

        public FeeRVUData GetFSTotals(bool UseOther)
        {
            return procedureCalculations.GetFSTotals(UseOther);
        }
    }
}
