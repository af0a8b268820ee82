/*
 * Builds a single-column Word table that lists each recommendation from the report's
 * RecommendationsList. The table properties, including the border choice, are filled in first. The
 * column grid comes next, then a header row. After that, each list entry adds two rows: one
 * holding its macroName in bold and one holding its macroContents, indented. The shared
 * WordTables, WordParagraphs and WordReportParts helpers create the rows, cells, paragraphs and
 * runs, so every cell here is filled the same way.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    public partial class issuesRecommendationsReport
    {
        /// <summary>
        ///     Generates a table containing information from an issue recommendation object.
        /// </summary>
        /// <param name="addBottomBorder">  If true, adds a black bottom border to the table. </param>
        /// <returns>   The formatted recommendations table.</returns>
        private DocumentFormat.OpenXml.Wordprocessing.Table GenerateRecommendationsTable(bool addBottomBorder)
        {
            DocumentFormat.OpenXml.Wordprocessing.Table recommendationTable = new DocumentFormat.OpenXml.Wordprocessing.Table();
            // A Pct width is measured in fiftieths of a percent, so 5000 makes the table span the
            // full available width.
            DocumentFormat.OpenXml.Wordprocessing.TableProperties documentSettingsTable = new TableProperties(new TableStyle { Val = "TableGrid" }, new TableWidth { Width = "5000", Type = TableWidthUnitValues.Pct }, new TableJustification { Val = TableRowAlignmentValues.Center }, new TableCellSpacing { Width = "0", Type = TableWidthUnitValues.Dxa });
            DocumentFormat.OpenXml.Wordprocessing.TableRow tableRow;
            DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell;
            DocumentFormat.OpenXml.Wordprocessing.Paragraph tableParagraph;
            DocumentFormat.OpenXml.Wordprocessing.Run tableRun;

            // The border element is appended after the style, width, justification and spacing
            // elements and before layout, margins and look. This keeps the children of the table
            // properties in the order the WordprocessingML schema expects.
            if (addBottomBorder)
            {
                // Only the bottom edge is drawn, so a table that follows this one is visually
                // separated from it. Border Size is in eighths of a point, so 6 gives a 0.75 pt
                // line.
                TableBorders tableBorder = new TableBorders(
                                        new TopBorder { Val = BorderValues.Nil },
                                        new LeftBorder { Val = BorderValues.Nil },
                                        new BottomBorder { Val = BorderValues.Single, Color = "000000", Size = 6u, Space = 0 },
                                        new RightBorder { Val = BorderValues.Nil },
                                        new InsideHorizontalBorder { Val = BorderValues.Nil },
                                        new InsideVerticalBorder { Val = BorderValues.Nil });

                documentSettingsTable.Append(tableBorder);
            }
            else
            {
                // Without a bottom border the table shows no lines at all, even though its style
                // is TableGrid.
                documentSettingsTable.Append(WordTables.GenerateNoTableBorders());
            }

            // A fixed layout keeps the column at the width set by the grid instead of resizing it
            // to fit the text.
            documentSettingsTable.Append(new TableLayout { Type = TableLayoutValues.Fixed },
                                    WordTables.GenerateZeroDefaultMargins(),
                                    new TableLook { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true });

            //Assembles the table.
            recommendationTable.Append(documentSettingsTable,
                                       WordTables.GenerateTableGrid(new string[] { "9576" }));

            //Adds the header row.
            tableRow = WordTables.GenerateStandardRow("0", 576, false);
            // Marking this row as a table header makes Word repeat it at the top of every page the
            // table spans.
            tableRow.TableRowProperties.Append(new TableHeader());
            tableCell = WordTables.GenerateStandardCell("5000", 1);
            // Each list entry produces two rows, so a list of three entries gives seven rows in
            // total, counting the header. An empty list leaves only the header row.
            tableParagraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            tableRun = WordReportParts.GenerateStandardRun("27", true);
            tableRun.Append(new Text("Recommendations") { Space = SpaceProcessingModeValues.Preserve });
            tableParagraph.Append(tableRun);
            tableCell.Append(tableParagraph);
            tableRow.Append(tableCell);
            recommendationTable.Append(tableRow);

            //Adds rows with issue name and macro contents.
            foreach (issuesRecommendationsData.IssuesAndRecommendations recommendation in report.RecommendationsList)
            {
                //First row contains issue name.
                tableRow = WordTables.GenerateStandardRow("0", 230, false);
                tableCell = WordTables.GenerateStandardCell("5000", 1);
                tableParagraph = WordParagraphs.GenerateStandardParagraph("230", "0", "60");
                tableRun = WordReportParts.GenerateStandardRun("20", true);
                // Preserve keeps leading and trailing spaces in the name instead of letting Word
                // collapse them.
                tableRun.Append(new Text(recommendation.macroName) { Space = SpaceProcessingModeValues.Preserve });
                tableParagraph.Append(tableRun);
                tableCell.Append(tableParagraph);
                tableRow.Append(tableCell);
                recommendationTable.Append(tableRow);

                //Second row contains recommendations.
                tableRow = WordTables.GenerateStandardRow("0", 230, false);
                tableCell = WordTables.GenerateStandardCell("5000", 2);
                tableParagraph = WordParagraphs.GenerateStandardParagraph("230", "0", "175");
                // The indentation is set after the helper creates the paragraph and replaces any
                // left indent it set. The value of 300 is in twentieths of a point, which is 15
                // pt, so the contents sit inset under the bold name above.
                tableParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                tableRun = WordReportParts.GenerateStandardRun("20", false);
                tableRun.Append(new Text(recommendation.macroContents) { Space = SpaceProcessingModeValues.Preserve });
                tableParagraph.Append(tableRun);
                tableCell.Append(tableParagraph);
                tableRow.Append(tableCell);
                recommendationTable.Append(tableRow);
            }

            // The table is returned without being attached to anything, so the caller decides
            // where it goes in the document body.
            return recommendationTable;
        }
    }
}
