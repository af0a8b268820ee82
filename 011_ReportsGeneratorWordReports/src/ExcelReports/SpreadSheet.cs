using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ReportsGenerator.DataLoading;
using ReportsGenerator.WordReports;

namespace ReportsGenerator.ExcelReports
{
    /// <summary>
    /// One worksheet of a report: the title, then header and data rows as the matching Word report
    /// shows them, saved as an .xlsx file. Shared by every spreadsheet report.
    /// </summary>
    class SpreadSheet
    {
        private readonly List<IEnumerable<object>> rows = new List<IEnumerable<object>>();

        public SpreadSheet(string title)
        {
            rows.Add(new object[] { title });
        }

        public void AddRow(IEnumerable<object> values)
        {
            rows.Add(values.ToList());
        }

        public void AddRow(params object[] values)
        {
            rows.Add(values);
        }

        public void Save(string filePath)
        {
            File.WriteAllBytes(filePath, WordCharts.GenerateChartWorkbook(rows));
        }

        /// <summary>
        /// A list report: the columns headerColumns names (through their headerText, in that order),
        /// or every column when none is named, then one row per item.
        /// </summary>
        public void AddList<T>(IEnumerable<T> items, List<string> headerColumns, Dictionary<string, string> headerText, params (string header, Func<T, object> value)[] columns)
        {
            var visible = columns.ToList();
            if (headerColumns != null && headerColumns.Count > 0)
            {
                visible = new List<(string header, Func<T, object> value)>();
                foreach (string key in headerColumns)
                {
                    string text;
                    if (headerText.TryGetValue(key, out text))
                        visible.AddRange(columns.Where(o => o.header == text));
                }
            }
            AddRow(visible.Select(o => (object)o.header));
            foreach (T item in items)
                AddRow(visible.Select(o => o.value(item)));
        }

        /// <summary>The header texts of the visit columns the report selected.</summary>
        public static List<object> VisitHeaders(List<string> headerColumns)
        {
            Dictionary<string, string> text = ReportColumns.GetColumnHeaderText(true);
            Dictionary<string, string> variables = ReportColumns.GetHeaderVariables();
            return headerColumns.Where(o => text.ContainsKey(o) && variables.ContainsKey(o)).Select(o => (object)text[o]).ToList();
        }

        /// <summary>The values of the visit columns the report selected, in the order of VisitHeaders.</summary>
        public static List<object> VisitValues(List<string> headerColumns, LoadVisitData visit)
        {
            Dictionary<string, string> text = ReportColumns.GetColumnHeaderText(true);
            return headerColumns.Where(o => text.ContainsKey(o) && visit.HeaderVariables.ContainsKey(o))
                .Select(o => (object)visit.GetHeaderData(visit.HeaderVariables[o])).ToList();
        }

        /// <summary>Every provider (or other) group of every office.</summary>
        public static IEnumerable<T> Groups<T>(OfficeInformation officeData) where T : OfficeInformation.ProviderClassVisits
        {
            return officeData.dictOffices.Values.Where(o => o.providerVisitList != null).SelectMany(o => o.providerVisitList).OfType<T>();
        }

        /// <summary>
        /// Visit reports: per group a row with its name, its visits in the selected columns, then
        /// its totals.
        /// </summary>
        public void AddVisitGroups<T>(IEnumerable<T> groups, List<string> headerColumns, Func<T, string> name, Func<T, object[]> totals) where T : OfficeInformation.ProviderClassVisits
        {
            AddRow(SpreadSheet.VisitHeaders(headerColumns));
            foreach (T group in groups)
            {
                AddRow(name(group));
                foreach (LoadVisitData visit in group.visitList ?? new List<LoadVisitData>())
                    AddRow(VisitValues(headerColumns, visit));
                AddRow(new object[] { "Total" }.Concat(totals(group)));
            }
        }

        /// <summary>The audit totals of a group, as label and value pairs.</summary>
        public static object[] Totals(clsReportTotals stats)
        {
            AuditSummaryStatistics a = stats.AuditSummaryStats;
            var cells = new List<object>();
            // The basic Custom Provider Accuracy totals have no audit summary.
            if (a != null)
                cells.AddRange(new object[] {
                "Visits", a.VisitCount, "E/M", a.EMCount, "Accurate", a.EMAccurate, "Accurate %", a.EMAccuratePercentExcel,
                "Under Coded", a.UnderCoded, "Over Coded", a.OverCoded, "Wrong Category", a.WrongCategory,
                "Provider RVU", a.ProviderRVU, "User RVU", a.UserRVU, "Points", a.ProviderPointFraction
            });
            if (stats.DxStats != null)
                cells.AddRange(new object[] { "Diagnoses", stats.DxStats.Total, "Diagnoses Correct", stats.DxStats.Correct });
            if (stats.ProcedureStats != null)
                cells.AddRange(new object[] { "Procedures", stats.ProcedureStats.Total, "Procedures Correct", stats.ProcedureStats.Correct });
            if (stats.ModStats != null)
                cells.AddRange(new object[] { "Modifiers", stats.ModStats.Total, "Modifiers Correct", stats.ModStats.Correct });
            return cells.ToArray();
        }
    }
}
