/*
 * Splits provider totals into groups of fifteen billed codes with their fee differences, one list
 * per chart, and builds an empty single-column bordered table of two rows. The two methods share
 * no state, and neither depends on the other being called first.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;
using System.Linq;
using static ReportsGenerator.DataLoading.billedCodeTotalsData;

namespace ReportsGenerator.WordReports
{
    public partial class billedCodeTotalsReport
    {

        /// <summary>
        /// Each input row becomes one GraphData entry, in input order. For example, 32 rows give
        /// groups of 15, 15 and 2, and an empty list gives no groups.
        /// </summary>
        private List<List<GraphData>> CompileChartData(List<providerTotalsStruct> dataList)
        {
            List<List<GraphData>> chartDataList = new List<List<GraphData>>();

            List<GraphData> tempList = new List<GraphData>();

            // Counts one more than the records in the current group, so it reaches 16 right after
            // the fifteenth record is added.
            int recCount = 1;

            foreach (providerTotalsStruct row in dataList)
            {

                GraphData record = new GraphData();

                record.codeTitle = row.billedCPT;

                record.feeDifference = row.totalFeeDifference;


                tempList.Add(record);

                recCount++;

                if (recCount > 15)
                {

                    chartDataList.Add(tempList);
                    tempList = new List<GraphData>();

                    // Resetting to 1 means the check after the loop sees no leftover records when
                    // the count divides evenly by fifteen.
                    recCount = 1;

                };

            }

            // Skipped when the last group was already flushed inside the loop, so no empty group
            // is added.
            if (recCount > 1)
            {
                chartDataList.Add(tempList);

            }


            return chartDataList;

        }

        private Table GenerateCodeTable()
        {


            Table result = new Table();


            TableGrid tableGrid1 = new TableGrid();
            GridColumn gridColumn1 = new GridColumn() { Width = "10600" };

            tableGrid1.Append(gridColumn1);

            // In OpenXML a Pct table width is in fiftieths of a percent, so 5000 means the full
            // page width.
            TableProperties tableProperties1 = new TableProperties(new TableStyle() { Val = "TableGrid" }, new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct },
                                                                                                                    new TableJustification() { Val = TableRowAlignmentValues.Left }, WordTables.GenerateOutsideTableBorders("000000", 8),
                                                                                                                    WordTables.GenerateZeroDefaultMargins(), new TableLook() { Val = "04A0", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true });


            TableRow tableRow1 = WordTables.GenerateStandardRow("0", 240U);
            tableRow1.Append(WordTables.GenerateStandardCell("5000"));

            // The second row is 500 high against 240 for the first, and both hold one cell.
            TableRow tableRow2 = WordTables.GenerateStandardRow("0", 500U, true);

            tableRow2.Append(WordTables.GenerateStandardCell("5000"));


            result.Append(tableProperties1);
            result.Append(tableGrid1);
            result.Append(tableRow1);
            result.Append(tableRow2);


            return result;

        }



    }
}
