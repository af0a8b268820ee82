/*
 * Builds a one-row Word table of provider totals with the Open XML SDK, full page width,
 * right-justified, borderless and lightly shaded. Its grid columns are listed first and match, in
 * count and order, the cells appended afterwards: a wide blank leading cell, then optionally two
 * RVU cells and one difference cell. Shared helpers supply the standard paragraphs, cells and
 * runs, and this code only overrides their justification, shading and borders. The finished table
 * is returned, not inserted, so the caller places it in the document.
 */
namespace ReportsGenerator.WordReports
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Forms;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Validation;
    using DocumentFormat.OpenXml.Wordprocessing;
    using paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
    using text = DocumentFormat.OpenXml.Wordprocessing.Text;

    #region netFeeTotalsReport

    public partial class providerNetFeeTotalsReport
    {
        /// <summary>
        /// Builds the summary table, with the two flags choosing its columns: with both false it
        /// has one 4105-wide column, and with both true its grid is 4105, 300, 300, 300, with cells
        /// added in the same order.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private static Table GenerateProviderSummary(ProviderTotals totals, bool showRVUs, bool showDifference)
        {
            //  The main table's properties.

            Table table = new Table();
            // A Pct width of 5000 is in fiftieths of a percent, so it means 100% of the available
            // width, and zero cell spacing keeps adjacent cell shading touching.
            TableProperties tblProp = new TableProperties(
                new TableWidth { Width = "5000", Type = TableWidthUnitValues.Pct },
                new TableJustification { Val = TableRowAlignmentValues.Right },
                new TableCellSpacing { Width = "0", Type = TableWidthUnitValues.Dxa },
                WordTables.GenerateNoTableBorders(),
                new Shading { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F0F8FF" },
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false,
                    LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true }
                );

            //  Apply properties to the table.

            table.Append(tblProp);

            // Widths are kept as strings in the order the cells are appended below, so column
            // index and cell index line up.
            List<string> gridColumns = new List<string>();

            //  Build the column grid.

            const string netFeeWidth = "4105";
            // Both RVU columns share this width, one for provider RVUs and one for user RVUs.
            const string totalRVUsWidth = "300";
            const string totalDifferenceWidth = "300";
            
            gridColumns.Add(netFeeWidth);
            
            if (showRVUs)
            {
                // Two entries are added because two RVU cells are appended when showRVUs is set.
                gridColumns.Add(totalRVUsWidth);
                gridColumns.Add(totalRVUsWidth);
            }

            if (showDifference)
            {
                gridColumns.Add(totalDifferenceWidth);
            }

            // If a flag test here and the matching cell block below ever disagree, the grid and
            // the row end up with different column counts.
            string[] gridArgs = gridColumns.ToArray();
            table.Append(WordTables.GenerateTableGrid(gridArgs));

            //  Create the first row.

            TableRow tableRow = WordTables.GenerateStandardRow("0", 400u, false);

            //  Generate the net fee value.

            paragraph headerRow = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerRow.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Right };
            
            // The leading cell takes the wide column and holds only empty text, so it acts as a
            // shaded spacer that pushes the totals to the right.
            TableCell headerCell = WordTables.GenerateStandardCell(netFeeWidth, 1);
            // The cell fill is a slightly different tone from the table-wide fill set in the table
            // properties.
            headerCell.TableCellProperties.Shading = new Shading
            { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };

            Run headerRun = WordReportParts.GenerateStandardRun("20", true);
            // Preserve keeps the run's text exactly as given, here an empty string, so the cell
            // renders blank.
            headerRun.Append(new text { Space = SpaceProcessingModeValues.Preserve, Text = "" });
            headerRow.Append(headerRun);
            headerCell.Append(headerRow);
            tableRow.Append(headerCell);

            // The headerRow, headerCell and headerRun variables are reassigned to new objects for
            // each cell, so earlier cells keep their own content.
            if (showRVUs)
            {
                //  Generate the total RVUs value.

                headerRow = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                headerRow.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };
                
                headerCell = WordTables.GenerateStandardCell(totalRVUsWidth, 1);
                headerCell.TableCellProperties.Shading = new Shading
                { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
                // Border size is in eighths of a point, so 6 draws a 0.75 pt rule. Only the top
                // and bottom are set, which frames each value between two horizontal lines.
                headerCell.TableCellProperties.TableCellBorders.TopBorder = new TopBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };
                headerCell.TableCellProperties.TableCellBorders.BottomBorder = new BottomBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };

                headerRun = WordReportParts.GenerateStandardRun("18", true);
                // The provider RVU total is shown with its default ToString form, with no money
                // formatting, unlike the difference cell.
                headerRun.Append(new text { Space = SpaceProcessingModeValues.Preserve, Text = totals.providerRVUs.ToString() });
                
                headerRow.Append(headerRun);
                headerCell.Append(headerRow);
                tableRow.Append(headerCell);

                // This second RVU cell repeats the first cell's formatting but shows the user RVU
                // total.
                headerRow = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                headerRow.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };
                
                headerCell = WordTables.GenerateStandardCell(totalRVUsWidth, 1);
                headerCell.TableCellProperties.Shading = new Shading
                { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
                headerCell.TableCellProperties.TableCellBorders.TopBorder = new TopBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };
                headerCell.TableCellProperties.TableCellBorders.BottomBorder = new BottomBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };

                headerRun = WordReportParts.GenerateStandardRun("18", true);
                headerRun.Append(new text { Space = SpaceProcessingModeValues.Preserve, Text = totals.userRVUs.ToString() });

                headerRow.Append(headerRun);
                headerCell.Append(headerRow);
                tableRow.Append(headerCell);
            }

            // The difference cell uses the same shading and borders as the RVU cells, and is the
            // last column when present.
            if (showDifference)
            {
                //  Generate the total difference value.

                headerRow = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                headerRow.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

                headerCell = WordTables.GenerateStandardCell(totalDifferenceWidth, 1);
                headerCell.TableCellProperties.Shading = new Shading
                { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
                headerCell.TableCellProperties.TableCellBorders.TopBorder = new TopBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };
                headerCell.TableCellProperties.TableCellBorders.BottomBorder = new BottomBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };

                headerRun = WordReportParts.GenerateStandardRun("18", true);
                // Unlike the RVU values, the difference is passed through DisplayAsMoney before it
                // is shown.
                headerRun.Append(new text { Space = SpaceProcessingModeValues.Preserve, Text = WordReportUtilities.DisplayAsMoney(
                    totals.difference) });
                
                headerRow.Append(headerRun);
                headerCell.Append(headerRow);
                tableRow.Append(headerCell);
            }
            
            //  All done.

            table.Append(tableRow);

            // The returned table holds its properties, the grid and exactly one row.
            return table;
        }
    }

    #endregion netFeeTotalsReport
}
