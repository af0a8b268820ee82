using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using static ReportsGenerator.WordReports.WordHeaders;

namespace ReportsGenerator.WordReports
{
    public partial class billedCodeTotalsReport
    {
        private List<HeaderValues> pageHeaderColumns = new List<HeaderValues>();

        // The workbook embedded behind the chart being written: its codes in row 1 and fee
        // differences in row 2, from column B, as the chart's formulas read them.
        private byte[] ChartData;

        public class CodeTotals
        {
            public string code;
            public int count;
            public double providerRVUs;
            public double userRVUs;
            public decimal difference;
        }

        public class GraphData
        {
            public string codeTitle;
            public decimal feeDifference;
        }

        /// <summary>
        /// The fee difference chart of up to 15 codes: the chart part takes rId + chartIds, the
        /// drawing chartIds + 1.
        /// </summary>
        private Paragraph GenerateSummaryChart(MainDocumentPart mainDocumentPart1, List<GraphData> feeDifferenceCodes, UInt32Value chartIds)
        {
            string chartFileId = "rId" + chartIds.ToString();
            ChartPart chartPart = mainDocumentPart1.AddNewPart<ChartPart>(chartFileId);
            GenerateSummaryChartPartContent(chartPart, feeDifferenceCodes);
            ChartData = WordCharts.GenerateChartWorkbook(new[]
            {
                new object[] { null }.Concat(feeDifferenceCodes.Select(o => (object)o.codeTitle)),
                new object[] { "Fee Difference" }.Concat(feeDifferenceCodes.Select(o => (object)o.feeDifference))
            });
            EmbeddedPackagePart excelPackagePart = chartPart.AddNewPart<EmbeddedPackagePart>("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "rId1");
            GenerateSummaryEmbeddedPackagePartContent(excelPackagePart);
            return WordCharts.GenerateChartParagraph(chartFileId, (uint)chartIds + 1U, 5943600L, 3200400L, "Billed CPT Fee Differences");
        }
    }
}
