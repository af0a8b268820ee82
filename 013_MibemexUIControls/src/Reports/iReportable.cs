using System;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.ReportOptions;

namespace Mibemex.UIControls.Reports
{
    /// <summary>
    /// An interface that allows the Report Sidebar Control to interact with different types of Reports.
    /// </summary>
    public interface iReportable : iLockable
    {
        /// <summary>
        /// Gets a list of Offices from workstation settings a user has selected.
        /// </summary>
        clsOfficesData[] selectedOffices { get; }

        /// <summary>
        /// Gets the Container for report data.
        /// </summary>
        DataGridView DataGrid { get; }

        /// <summary>
        /// Gets the begin date of the report.
        /// </summary>
        DateTime beginDate { get; }

        /// <summary>
        /// Gets the end date of the report.
        /// </summary>
        DateTime endDate { get; }

        /// <summary>
        /// Gets a value indicating whether the data is visit or document.
        /// </summary>
        bool isVisit { get; }

        /// <summary>
        /// Gets a value indicating what providers have been selected, "All Providers" to display all.
        /// </summary>
        string provider { get; }

        /// <summary>
        /// Gets summary information.
        /// </summary>
        summary stats { get; }

        /// <summary>
        /// Method for Report Sidebar to pass back a Report Options Profile when saving the current reports filters.
        /// </summary>
        /// <param name="savedReport">The savedReport the user has selected.</param>
        /// <param name="FilterOverride">Override flag for filter save info.</param>
        /// <param name="ColumnSortOverride">Override flag for column sort save info.</param>
        void updateControl(clsReportOptionsData savedReport, bool FilterOverride, bool ColumnSortOverride, bool UseFilteredProviders);

        /// <summary>
        /// (Re-Match 30) Will suspend the data grid view performing a save of the column width, etc. when 
        /// filtering/etc is performed.  This will reduce the amount of calls necesary to save each increment.
        /// </summary>
        void SuspendGridSave();

        /// <summary>
        /// Will Allow data grid view saving to resume and match in the database.
        /// </summary>
        /// <param name="DoSave">On true, will automatically save.</param>
        void ResumeGridSave(bool DoSave);
    }

    /// <summary>
    /// Structure to keep track of various graded elements.
    /// </summary>
    public struct summary
    {
        /// <summary>
        /// Total visits displayed in the report.
        /// </summary>
        public int totalVisits;

        /// <summary>
        /// Total amount billed in the report.
        /// </summary>
        public decimal billed;

        /// <summary>
        /// Number of visits accurately coded.
        /// </summary>
        public int NumAccuratelyCoded;

        /// <summary>
        /// Percent of visits accurately coded.
        /// </summary>
        public float PercentAccuratelyCoded;

        /// <summary>
        /// Number of visits under coded.
        /// </summary>
        public int NumUnderCoded;

        /// <summary>
        /// Percent of visits under coded.
        /// </summary>
        public float PercentUnderCoded;

        /// <summary>
        /// Amount of money under coded.
        /// </summary>
        public decimal Underbilled;

        /// <summary>
        /// Number of visits over coded.
        /// </summary>
        public int NumOverCoded;

        /// <summary>
        /// Percent of visits over coded.
        /// </summary>
        public float PercentOverCoded;

        /// <summary>
        /// Amount of money over coded.
        /// </summary>
        public decimal Overbilled;

        /// <summary>
        /// Number of visits with wrong category.
        /// </summary>
        public int NumWrongCategory;

        /// <summary>
        /// Percent of visits with wrong category.
        /// </summary>
        public float PercentWrongCategory;

        /// <summary>
        /// Number of visits coded wrong in Diagnosis.
        /// </summary>
        public int NumDiagnosisAccuracy;

        /// <summary>
        /// Percent of wrong visits coded in Diagnosis.
        /// </summary>
        public float PercentDiagnosisAccuracy;

        /// <summary>
        /// Number of wrong visits coded in surgical procedure category.
        /// </summary>
        public int NumProcedureAccuracy;

        /// <summary>
        /// Percent of wrong visits coded in surgical procedure category.
        /// </summary>
        public float PercentProcedureAccuracy;

        /// <summary>
        /// Nun pof non compliant TP.
        /// </summary>
        public int NumNonCompliantTP;

        /// <summary>
        /// Percent of non-complient TP.
        /// </summary>
        public float PercentNonCompliantTP;

        /// <summary>
        /// Percent of visits/docs coded inaccurate.
        /// </summary>
        public float PercentFinancialError;

        /// <summary>
        /// These totals are strings rather than numbers, so they cannot be summed or compared
        /// without parsing, and they default to null.
        /// </summary>
        public string str_TotalProvRVU;
        /// <summary>
        /// Kept next to the provider total so provider and user RVU totals can be reported side by
        /// side.
        /// </summary>
        public string str_TotalUserRVU;
        /// <summary>
        /// Points are also held as strings, unlike the int counts above.
        /// </summary>
        public string str_TotalPoints;
        /// <summary>
        /// Possible points sits beside total points, so the two can be shown together; both are
        /// strings and may be null.
        /// </summary>
        public string str_PossiblePoints;
    }
}
