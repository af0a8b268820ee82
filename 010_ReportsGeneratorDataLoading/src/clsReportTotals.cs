namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Collected statistics for each summary group
    /// </summary>
    public class clsReportTotals
    {
        // Preferences and context information

        private bool ExcludeProcedureOnlyPreference;
        /// <summary>
        /// Together these flags decide which statistics objects exist; each is null when its flag
        /// is false.
        /// </summary>
        private bool IncludeFeesAndEM;
        private bool IncludeProcedureDxTotals;
        private bool IncludeModStats;

        // Group name, reported above the summary

        public string ProviderName;

        // Summary statistics

        /// <summary>
        /// Each report summary has two blocks( differing exams/history, and level summary ) consisting of thirteen collected values.
        /// </summary>
        public AuditSummaryStatistics AuditSummaryStats;

        // Accuracy stats

        /// <summary>
        /// Dx and Fee related accuracy rates
        /// </summary>
        public AccuracyStatistics DxStats;
        public AccuracyStatistics ProcedureStats;
        public AccuracyStatistics ModStats;

        /// <summary>
        /// Constructor. Sets the report type, and preferences for the report, automatically instantiatintg the objects appropriate to the report type/ options.
        /// </summary>
        /// <param name="type">The report type (summary v detail are not distinct)</param>
        /// <param name="ExcludeProcedureOnly">Include Procedure codes which are "Only"s</param>
        /// <param name="HasModStats">Report has modifier info, instantiate appropriate object</param>
        /// <param name="providerName">Provider name to store, may be null ( assignment uses null also)</param>
        public clsReportTotals( ReportSummaryType type, bool ExcludeProcedureOnly, bool HasModStats, string providerName = null)
        {
            ExcludeProcedureOnlyPreference = ExcludeProcedureOnly;
            IncludeModStats = HasModStats;
            ProviderName = providerName;
            // Any type not listed, including defaults, turns on both fee/EM and
            // procedure/diagnosis totals, as Productivity does.
            switch ( type )
            {
                case ReportSummaryType.BasicAuditSummary :
                    IncludeFeesAndEM = true;
                    break;
                // This type has no audit summary, so AuditSummaryStats stays null.
                case ReportSummaryType.BasicCustomProviderAccuracy :
                    IncludeProcedureDxTotals = true;
                    break;
                case ReportSummaryType.ExtendedAuditSummary:
                    case ReportSummaryType.ExtendedCustomProviderAccuracy :
                case ReportSummaryType.Productivity :
                    IncludeFeesAndEM = true;
                    IncludeProcedureDxTotals = true;
                    break;
                default:
                    IncludeFeesAndEM = true;
                    IncludeProcedureDxTotals = true;
                    break;
            }

            if ( IncludeFeesAndEM )
            {
                AuditSummaryStats = new AuditSummaryStatistics();
            }
            if ( IncludeProcedureDxTotals )
            {
                DxStats = new AccuracyStatistics();
                ProcedureStats = new AccuracyStatistics();
            }
            if ( IncludeModStats )
            {
                ModStats = new AccuracyStatistics();
            }
        }

        /// <summary>
        /// Processing an individual visit, AuditSummaryStats descendant class of SummaryStatistics handles the counting of totals , accurate, inaccurate.
        /// </summary>
        /// <param name="visitData"></param>
        public void AddVisit(LoadVisitData visitData)
        {
            // Guarded by the same flags as the constructor, because the objects are null when
            // excluded.
            if ( IncludeFeesAndEM )
            {
                AuditSummaryStats.AddVisit( visitData, ExcludeProcedureOnlyPreference );
            }
            if ( IncludeProcedureDxTotals )
            {
                DxStats.Add( visitData.diagnosisTotal, visitData.diagnosisAccurate, visitData.diagnosisInaccurate );
                ProcedureStats.Add( visitData.proceduresTotal, visitData.proceduresAccurate, visitData.proceduresInaccurate );
            }
            if ( IncludeModStats )
            {
                ModStats.Add( visitData.modifiersTotal, visitData.modifiersAccurate, visitData.modifiersInaccurate );
            }
        }

        public void Add(clsReportTotals otherTotals)
        {
            // Each block is merged only when present on this object. The other object must have
            // been built with at least the same options, because its matching block is passed even
            // when it is null.
            AuditSummaryStats?.Add(otherTotals.AuditSummaryStats);
            DxStats?.Add(otherTotals.DxStats);
            ProcedureStats?.Add(otherTotals.ProcedureStats);
            ModStats?.Add(otherTotals.ModStats);
        }
    }
}
