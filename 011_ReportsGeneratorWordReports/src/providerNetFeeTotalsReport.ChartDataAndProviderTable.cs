/*
 * Turns provider fee-difference rows into chart pages and builds a three-row placeholder table for
 * the provider section. CompileChartData copies each row's fee difference and provider name into
 * GraphData objects and groups them into lists of at most 15, one per chart. GenerateProviderTable
 * builds a full-width, single-column bordered table from the shared WordTables row and cell
 * helpers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DT = DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using Itenso.Rtf;
using Itenso.Rtf.Support;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Parser;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    public partial class providerNetFeeTotalsReport
    {

        #region helper methods to generate chart data

        private List<List<GraphData>> CompileChartData(List<ReportsGenerator.DataLoading.providerNetFeeTotalsData.providerTotalsClass> dataList)
        {

            // Chunks keep input order. For example, 32 rows give lists of 15, 15 and 2.
            List<List<GraphData>> chartList = new List<List<GraphData>>();

            List<GraphData> currentList = new List<GraphData>();
            // i is always one more than the number of items in currentList, so i > 15 means the
            // list holds 15.
            int i = 1;


            foreach (ReportsGenerator.DataLoading.providerNetFeeTotalsData.providerTotalsClass row in dataList)
            {
                GraphData obj = new GraphData();

                obj.feeDifference = row.feeDifferenceTotal;
                obj.provider = row.providerName;

                

                currentList.Add(obj);

                i++;

                // if 15 add to new graph

                if (i > 15)
                {
                    chartList.Add(currentList);

                    currentList = new List<GraphData>();
                    // Resetting here means exactly 15 rows give one list and no empty trailing
                    // list. An empty input returns an empty chartList.
                    i = 1;
                }
            }

            // if there is any left over items then add them
            if (i > 1)
            {
                // add to the list 
                chartList.Add(currentList);
            }

            return chartList;
        }

        #endregion

        #region helper methods to provider tables

        private Table GenerateProviderTable()
        {
            Table table1 = new Table();

            // Create a TableGrid object.
            TableGrid tableGrid1 = new TableGrid(new GridColumn() { Width = "10600" });

            // Create a TableProperties object and specify its border information.
            TableProperties tableProperties1 = new TableProperties(
                new TableStyle() { Val = "TableGrid" },
                new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct },
                new TableJustification() { Val = TableRowAlignmentValues.Left },
                WordTables.GenerateOutsideTableBorders("808080",8),
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook()
                {
                    Val = "04A0",
                    FirstRow = false,
                    LastRow = false,
                    FirstColumn = false,
                    LastColumn = false,
                    NoHorizontalBand = true,
                    NoVerticalBand = true
                });

            // The table has two identical rows of height 240 followed by one row of height 500,
            // each holding a single cell.
            TableRow tr1 = WordTables.GenerateStandardRow("0",240,false);
            tr1.Append(WordTables.GenerateStandardCell("5000", 1));

            TableRow tr2 = WordTables.GenerateStandardRow("0", 500, true);
            tr2.Append(WordTables.GenerateStandardCell("5000", 1));

            // Properties, then the grid, then the rows, which is the child order WordprocessingML
            // expects inside a table.
            table1.Append(tableProperties1);
            table1.Append(tableGrid1);
            table1.Append(tr1);
            // A deep clone is needed because an OpenXML element can have only one parent, so tr1
            // cannot be appended twice.
            table1.Append(tr1.CloneNode(true));
            table1.Append(tr2);
            return table1;
        }

        #endregion
    }
}
