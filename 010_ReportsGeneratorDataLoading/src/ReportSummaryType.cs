/*
 * Lists five values: basic and extended audit summary, custom provider accuracy, productivity.
 */
namespace ReportsGenerator.DataLoading
{
    public enum ReportSummaryType
    {
        BasicAuditSummary,
        BasicCustomProviderAccuracy,
        ExtendedAuditSummary,
        ExtendedCustomProviderAccuracy,
        Productivity
    }

}
