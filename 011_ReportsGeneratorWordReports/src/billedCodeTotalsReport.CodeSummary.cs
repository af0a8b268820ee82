/*
 * Builds a one-row Word table that sums up the billed totals for a single code, as part of a
 * partial report class. GenerateCodeSummary sets the table-wide properties, picks a column grid
 * from the two flags, then appends cells left to right: label, code, optional provider and user
 * RVUs, optional money difference, and count. The grid widths and the cells appended must stay in
 * the same order and count.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;

using System.IO.Packaging;
using Itenso.Rtf;
using Itenso.Rtf.Parser;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Support;



namespace ReportsGenerator.WordReports
{
    public partial class billedCodeTotalsReport
    {
        /// <summary>
        /// Returns a new table that the caller must place in the document; it holds exactly one row
        /// and reads totals.code, providerRVUs, userRVUs, difference and count.
        /// </summary>
        private static Table GenerateCodeSummary(CodeTotals totals, bool showRVUs, bool showDifference)
        {
            Table table = new Table();

            TableProperties tableProperties = new TableProperties();
            // Pct widths are in fiftieths of a percent, so 5000 makes the table span the full
            // available width.
            tableProperties.Append(new TableWidth()  { Width = "5000", Type = TableWidthUnitValues.Pct });
            tableProperties.Append(new TableJustification() { Val = TableRowAlignmentValues.Center });
            // Zero Dxa cell spacing keeps adjacent cells touching, so the per-cell fills form one
            // continuous band.
            tableProperties.Append(new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa });
            tableProperties.Append(WordTables.GenerateNoTableBorders());
            // This table-level fill is a fallback; every cell below sets its own Shading, which
            // takes precedence inside the cells.
            tableProperties.Append(new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F0F8FF" });
            tableProperties.Append(WordTables.GenerateZeroDefaultMargins());
            // All conditional-format flags are off, so no table style banding or first/last row
            // emphasis is applied to the single row.
            tableProperties.Append(new TableLook() { Val="0600", FirstRow=false, LastRow=false, FirstColumn=false, LastColumn=false, NoHorizontalBand=true, NoVerticalBand=true });
            table.Append(tableProperties);

            string[] columnWidth;

            // Each array lists one width per cell in append order. For example, showRVUs true and
            // showDifference false gives 2575, 475, 425, 425, 330, matching label, code, provider
            // RVUs, user RVUs and count.
            if (showRVUs && showDifference)
                columnWidth = new string[] { "2575", "475", "425", "425", "525", "330" };
            else if (showRVUs)
                columnWidth = new string[] { "2575", "475", "425", "425", "330" };
            else if (showDifference)
                columnWidth = new string[] { "2575", "475", "525", "330" };
            else
                columnWidth = new string[] { "2575", "475", "330" };

            // The grid comes from the chosen array, so adding or removing a cell below requires
            // the matching width change here.
            table.Append(WordTables.GenerateTableGrid(columnWidth));
            
            // One row is created and reused for every cell; it is appended to the table only after
            // all cells are added.
            TableRow currentRow = WordTables.GenerateStandardRow("0", 400, false);
            Paragraph currentParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            // This relies on GenerateStandardParagraph having created ParagraphProperties, and the
            // same is true for TableCellProperties on each generated cell.
            currentParagraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
            TableCell currentCell = WordTables.GenerateStandardCell("2575", 1);
            // A fresh paragraph, cell and run is generated for every column, because an Open XML
            // element that already has a parent cannot be appended again.
            currentCell.TableCellProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
            Run currentRun = WordReportParts.GenerateStandardRun("20", true);
            // Preserve keeps any leading or trailing spaces in the text when the document is
            // saved.
            currentRun.Append(new Text("Totals for Code:") { Space = SpaceProcessingModeValues.Preserve });
            currentParagraph.Append(currentRun);
            currentCell.Append(currentParagraph);
            currentRow.Append(currentCell);

            currentParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            currentParagraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            currentCell = WordTables.GenerateStandardCell("475", 1);
            currentCell.TableCellProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
            currentRun = WordReportParts.GenerateStandardRun("20", true);
            // The code text is written as-is and centered under its 475-wide column.
            currentRun.Append(new Text(totals.code) { Space = SpaceProcessingModeValues.Preserve });
            currentParagraph.Append(currentRun);
            currentCell.Append(currentParagraph);
            currentRow.Append(currentCell);

            // These two cells must appear together because the RVU grids reserve two 425 columns;
            // provider RVUs come before user RVUs.
            if (showRVUs)
            {
                currentParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                currentParagraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                currentCell = WordTables.GenerateStandardCell("425", 1);
                currentCell.TableCellProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
                currentRun = WordReportParts.GenerateStandardRun("20", true);
                // ToString uses the current culture's default formatting for the RVU values.
                currentRun.Append(new Text(totals.providerRVUs.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                currentParagraph.Append(currentRun);
                currentCell.Append(currentParagraph);
                currentRow.Append(currentCell);

                currentParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                currentParagraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                currentCell = WordTables.GenerateStandardCell("425", 1);
                currentCell.TableCellProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
                currentRun = WordReportParts.GenerateStandardRun("20", true);
                currentRun.Append(new Text(totals.userRVUs.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                currentParagraph.Append(currentRun);
                currentCell.Append(currentParagraph);
                currentRow.Append(currentCell);

            }

            // The difference cell sits after the RVU cells and before the count, matching the 525
            // slot in the grid arrays.
            if (showDifference)
            {
                currentParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                currentParagraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                currentCell = WordTables.GenerateStandardCell("525", 1);
                currentCell.TableCellProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
                // This only replaces the top border and assumes GenerateStandardCell created
                // TableCellBorders. Size is in eighths of a point, so 6 gives a 0.75 pt single
                // black rule above the amount.
                currentCell.TableCellProperties.TableCellBorders.TopBorder = new TopBorder() { Val = BorderValues.Single, Color = "000000", Size = 6, Space = 0 };
                currentRun = WordReportParts.GenerateStandardRun("20", true);
                // The money formatting is delegated to WordReportUtilities.DisplayAsMoney.
                currentRun.Append(new Text(WordReportUtilities.DisplayAsMoney(totals.difference)) { Space = SpaceProcessingModeValues.Preserve });
                currentParagraph.Append(currentRun);
                currentCell.Append(currentParagraph);
                currentRow.Append(currentCell);
            }

            // The count cell is always last and always present, matching the trailing 330 in every
            // grid array.
            currentParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            currentParagraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            currentCell = WordTables.GenerateStandardCell("330", 1);
            currentCell.TableCellProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F1F9FF" };
            currentRun = WordReportParts.GenerateStandardRun("20", true);
            currentRun.Append(new Text(totals.count.ToString()) { Space = SpaceProcessingModeValues.Preserve });
            currentParagraph.Append(currentRun);
            currentCell.Append(currentParagraph);
            currentRow.Append(currentCell);

            // The row is attached only after all its cells are built.
            table.Append(currentRow);

            return table;
        }

    }

}
