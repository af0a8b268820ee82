using System.Collections.Generic;
using System.Linq;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    public partial class GarrirexReport
    {
        // The workbook embedded behind the chart being written.
        private byte[] ChartData;

        /// <summary>
        /// The chart's source sheet: data set names in row 1 from column B, then one row per code
        /// with its percent in each data set, as the chart's formulas read them.
        /// </summary>
        private static byte[] GenerateChartWorkbook(GarrirexData.SubServiceStruct service)
        {
            List<IEnumerable<object>> rows = new List<IEnumerable<object>>();
            if (service.serviceCodes.Count > 0)
                rows.Add(new object[] { null }.Concat(service.serviceCodes[0].dataSets.Select(o => (object)o.name)));
            foreach (GarrirexData.ServiceCodeStruct code in service.serviceCodes)
                rows.Add(new object[] { code.code }.Concat(code.dataSets.Select(o => (object)o.percent)));
            return WordCharts.GenerateChartWorkbook(rows);
        }
    }
}
