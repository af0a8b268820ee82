/*
 * Turns recorded problem values into one problem level from 0 (none) to 4 (high), and maps problem
 * IDs to their display texts. A caller passes values by ID to SetElement, which files each ID into
 * a per-kind counter or into the moderate or high dictionary. GetLevel then tests the tiers from
 * high down and returns the first one that matches. The ID-to-text table is static and shared by
 * all instances; it is built when still null, on construction or on the first call to IsProblem or
 * GetElementText. The three public Use flags switch on the extra categories, which otherwise never
 * affect the level.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.VisitAMADecision
{
    public class clsAMAProblems
    {
        /// <summary>
        /// Display texts returned by GetElementText, one per problem kind, keyed in the static
        /// table by the enum value.
        /// </summary>
        private const string SELF_LIMITED = "Self-limited or minor problem(s)";
        private const string STABLE_CHRONIC = "Stable chronic illness(es)";
        private const string ACUTE_UNCOMPLICATED = "Acute, uncomplicated illness(es) or injury(ies)";
        private const string CHRONIC_EXACERBATED = "Chronic illness(es) with exacerbation, progression, or side effects of treatment";
        private const string UNDIAGNOSED_NEW = "Undiagnosed new problem(s) with uncertain prognosis";
        private const string ACUTE_SYSTEMIC = "Acute illness(es) with systemic symptoms";
        private const string ACUTE_COMPLICATED = "Acute complicated injury(ies)";
        private const string CHRONIC_SEVERE = "Chronic illness(es) with severe exacerbation, progression, or side effects of treatment";
        private const string ACUTE_THREAT = "Acute or chronic illness(es) or injury(ies) that pose(s) a threat to life or bodily function";
        private const string STABLE_ACUTE = "Stable, acute illness(es)";
        private const string ACUTE_UNCOMPLICATED_HOSPITAL = "Acute, uncomplicated illness(es) or injury(ies) requiring hospital inpatient or observation level of care";
        private const string MULTIPLE_MORBIDITIES = "Multiple morbidities requiring intensive management";

        /// <summary>
        /// Levels returned by GetLevel, where higher means more complex. The order matters because
        /// GetLevel returns the first tier that matches, testing from HIGH down.
        /// </summary>
        private const int NONE = 0;
        private const int MINIMAL = 1;
        private const int LOW = 2;
        private const int MODERATE = 3;
        private const int HIGH = 4;

        /// <summary>
        /// These default to false. While a flag is false, SetElement still stores its counter, but
        /// GetLevel ignores it.
        /// </summary>
        public bool UseStableAcute;
        public bool UseAcuteUncomplicatedHospital;
        public bool UseMultipleMorbidities;

        /// <summary>
        /// Per-kind values set by SetElement. They start at 0, so a kind that is never set never
        /// raises the level.
        /// </summary>
        private int intSelfLimited;
        private int intStable;
        private int intAcuteUncomplicated;
        private int intStableAcute;
        private int intAcuteUncomplicatedHospital;
        private int intMultipleMorbidities;

        /// <summary>
        /// Keyed by problem ID, each holding the last value set for that ID. GetLevel looks only at
        /// the sum of the values, so an entry set to 0 counts the same as an absent one.
        /// </summary>
        private Dictionary<int, int> dictProblemsHigh = new Dictionary<int, int>();
        private Dictionary<int, int> dictProblemsModerate = new Dictionary<int, int>();

        /// <summary>
        /// Shared by all instances, and null until BuildDictionary first runs.
        /// </summary>
        private static Dictionary<int, string> dictProblemDescriptions;

        public clsAMAProblems()
        {
            BuildDictionary();
        }

        /// <summary>
        /// Builds the table only while it is still null, so repeated calls from the constructor and
        /// from the static lookups keep the first table.
        /// </summary>
        private static void BuildDictionary()
        {
            if (dictProblemDescriptions == null)
            {
                dictProblemDescriptions = new Dictionary<int, string>
                {
                    { (int)AMADecisionProblems.SelfLimited, SELF_LIMITED },
                    { (int)AMADecisionProblems.StableChronic, STABLE_CHRONIC },
                    { (int)AMADecisionProblems.AcuteUncomplicated, ACUTE_UNCOMPLICATED },
                    { (int)AMADecisionProblems.ChronicExacerbated, CHRONIC_EXACERBATED },
                    { (int)AMADecisionProblems.UndiagnosedNew, UNDIAGNOSED_NEW },
                    { (int)AMADecisionProblems.AcuteSystemic, ACUTE_SYSTEMIC },
                    { (int)AMADecisionProblems.AcuteComplicated, ACUTE_COMPLICATED },
                    { (int)AMADecisionProblems.ChronicSevere, CHRONIC_SEVERE },
                    { (int)AMADecisionProblems.AcuteThreat, ACUTE_THREAT },
                    { (int)AMADecisionProblems.StableAcute, STABLE_ACUTE },
                    { (int)AMADecisionProblems.AcuteUncomplicatedHospital, ACUTE_UNCOMPLICATED_HOSPITAL },
                    { (int)AMADecisionProblems.MultipleMorbidities, MULTIPLE_MORBIDITIES }
                };
            }
        }

        public static bool IsProblem(int ID)
        {
            // Static callers can arrive before any instance exists, so the table is built here if
            // needed. Only the twelve IDs in the table return true.
            if (dictProblemDescriptions == null) BuildDictionary();
            return dictProblemDescriptions.ContainsKey(ID);
        }

        public void SetElement(int ID, int value)
        {
            // IDs not listed here are ignored. A second call for the same ID overwrites the
            // earlier value rather than adding to it.
            switch ((AMADecisionProblems)ID)
            {
                case AMADecisionProblems.SelfLimited:
                    intSelfLimited = value;
                    break;
                case AMADecisionProblems.StableChronic:
                    intStable = value;
                    break;
                case AMADecisionProblems.AcuteUncomplicated:
                    intAcuteUncomplicated = value;
                    break;
                case AMADecisionProblems.ChronicExacerbated:
                case AMADecisionProblems.UndiagnosedNew:
                case AMADecisionProblems.AcuteSystemic:
                case AMADecisionProblems.AcuteComplicated:
                    dictProblemsModerate[ID] = value;
                    break;
                case AMADecisionProblems.ChronicSevere:
                case AMADecisionProblems.AcuteThreat:
                    dictProblemsHigh[ID] = value;
                    break;
                case AMADecisionProblems.StableAcute:
                    intStableAcute = value;
                    break;
                case AMADecisionProblems.AcuteUncomplicatedHospital:
                    intAcuteUncomplicatedHospital = value;
                    break;
                case AMADecisionProblems.MultipleMorbidities:
                    intMultipleMorbidities = value;
                    break;
            }
        }

        /// <summary>
        /// Example: with intStable = 1, intSelfLimited = 1 and nothing else set, no high or
        /// moderate test passes. The LOW test passes on intStable == 1, so 2 is returned. A high
        /// entry such as ChronicSevere set to 0 makes Any true but the sum 0, so it does not give
        /// HIGH.
        /// </summary>
        public byte GetLevel()
        {
            //One or more chronic illnesses with severe exacerbation, progression, or 
            //side effects of treatment OR Acute or chronic illness or injury that pose(s) a threat to life or bodily function 
            if (dictProblemsHigh.Any() && dictProblemsHigh.Values.Sum() > 0)
                return HIGH;
            // Multiple morbidities count only when UseMultipleMorbidities is set and the value is
            // at least 2. A value of 1 falls through, and no lower tier tests it again.
            if (this.UseMultipleMorbidities && this.intMultipleMorbidities > 1)
                return HIGH;
            // This is tested before the moderate dictionary, but both paths return MODERATE, so
            // their order does not change the result.
            if (this.intStable >= 2)
                return MODERATE;

            //One or more chronic illnesses with exacerbation, progression, or side effects of treatment, OR
            //Two or more stable chronic illnesses, OR
            //Undiagnosed new problem with uncertain prognosis,OR
            //Acute illness with systemic symptoms, OR
            //Acute complicated injuries (eg, Head injury with brief loss of consciousness)
            if (dictProblemsModerate.Any() && dictProblemsModerate.Values.Sum() > 0)
                return MODERATE;

            //Two or more Self-limited or minor problems, OR 
            //One stable, chronic illness, OR
            //Acute, uncomplicated illness or injury
            if (this.intStable == 1 || this.intSelfLimited >= 2 || this.intAcuteUncomplicated > 0)
                return LOW;
            // These two gated categories can only reach LOW. With their flags off they are
            // skipped, and a visit holding only them returns NONE.
            if (this.UseAcuteUncomplicatedHospital && this.intAcuteUncomplicatedHospital > 0)
                return LOW;
            if (this.UseStableAcute && this.intStableAcute > 0)
                return LOW;

            //One self-limited or minor problem, e.g., cold, insect bite, tinea corporis
            if (this.intSelfLimited > 0)
                return MINIMAL;
            // Reached when nothing above matched, for example on a fresh instance with no
            // SetElement calls.
            return NONE;
        }

        /// <summary>
        /// Returns null, not an empty string, for an ID outside the table, so callers must check
        /// for null.
        /// </summary>
        public static string GetElementText(int id)
        {
            if (dictProblemDescriptions == null) BuildDictionary();
            string text;
            if (dictProblemDescriptions.TryGetValue(id, out text))
                return text;
            return null;
        }
    }
}
