/*
 * Copies the chart data into an embedded package part and builds a one-row summary table of report
 * totals. The table's grid columns and its row cells are both chosen by the same two flags,
 * showRVUs and showDifference. The row holds a blank leading cell, then a right-aligned "Total:"
 * label, then optional centred cells for the two RVU figures and the money difference. Each shown
 * cell except the leading blank one gets a single black bottom border.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;
using System.IO;

namespace ReportsGenerator.WordReports
{
    public partial class providerNetFeeTotalsReport
    {
        // Generates Content of embeddedPackagePart1.
        private void GenerateSummaryEmbeddedPackagePartContent(EmbeddedPackagePart embeddedPackagePart1)
        {
            // FeedData copies the whole stream into the part, so the stream is closed only after
            // feeding it; closing it first would leave nothing to read.
            System.IO.Stream data3 = WordReportUtilities.GetBinaryDataStream(this.ChartData);

            embeddedPackagePart1.FeedData(data3);
            data3.Close();
        }

        /// <summary>
        /// Static and stateless: the table is built only from the given totals and flags, and the
        /// caller decides where it goes in the document.
        /// </summary>
        static Table GenerateReportSummary(ProviderTotals totals, bool showRVUs, bool showDifference)
        {
            Table table = new Table();

            TableProperties tableProperties = new TableProperties();
            // Pct widths are in fiftieths of a percent, so 5000 makes the table span the full
            // available width.
            tableProperties.Append(new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct });
            tableProperties.Append(new TableJustification() { Val = TableRowAlignmentValues.Right });
            tableProperties.Append(new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa });
            tableProperties.Append(WordTables.GenerateNoTableBorders());
            tableProperties.Append(WordTables.GenerateZeroDefaultMargins());
            tableProperties.Append(new TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true });
            table.Append(tableProperties);

            string col1Size = "3600";
            string col2Size = "400";
            string col3Size = "350";
            string col4Size = "400";

            // With both flags true the grid is 3600, 400, 350, 350, 400; with showRVUs only it is
            // 3600, 400, 350, 350; with showDifference only it is 3600, 400, 400.
            var colSizes = new System.Collections.Generic.List<string>();
            colSizes.Add(col1Size);
            // The 400 column holds the Total label, so it is added when either optional figure
            // column is shown after it.
            if (showRVUs || showDifference)
                colSizes.Add(col2Size);
            if (showRVUs)
            {
                colSizes.Add(col3Size);
                colSizes.Add(col3Size);
            }
            if (showDifference)
                colSizes.Add(col4Size);
            var widths = colSizes.ToArray();

            table.Append(WordTables.GenerateTableGrid(widths));

            // Every cell goes into this single row, which is appended to the table only after all
            // optional cells are added.
            var tr = WordTables.GenerateStandardRow("0", 400, false);

            // spacer
            var p = WordParagraphs.GenerateStandardParagraph("200", "600", "0");
            var tc = WordTables.GenerateStandardCell(col1Size, 1);
            var reportRun = WordReportParts.GenerateStandardRun("20", true);
            // Preserved empty text gives the wide first cell a run with no visible content,
            // leaving it blank so the totals sit towards the right.
            reportRun.Append(new Text() { Text = "", Space = SpaceProcessingModeValues.Preserve });
            p.Append(reportRun);
            tc.Append(p);
            tr.Append(tc);

            // totals 
            p = WordParagraphs.GenerateStandardParagraph("200", "600", "0");
            p.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
            // Border Size is in eighths of a point, so 6 gives a three-quarter-point line; the
            // same border is repeated on each figure cell below.
            tc = WordTables.GenerateStandardCell(col2Size, 1);
            // bottom border
            tc.TableCellProperties.TableCellBorders.BottomBorder = new BottomBorder
            {
                Val = BorderValues.Single,
                Color = "000000",
                Size = 6,
                Space = 0
            };
            reportRun = WordReportParts.GenerateStandardRun("20", true);
            reportRun.Append(new Text() { Text = "Total:", Space = SpaceProcessingModeValues.Preserve });
            p.Append(reportRun);
            tc.Append(p);
            tr.Append(tc);

            if (showRVUs)
            {
                // The two RVU cells both use the 350 width and come in the order provider then
                // user, matching the two 350 entries added to the grid.
                p = WordParagraphs.GenerateStandardParagraph("200", "600", "0");
                p.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                tc = WordTables.GenerateStandardCell(col3Size, 1);
                tc.TableCellProperties.TableCellBorders.BottomBorder = new BottomBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };
                reportRun = WordReportParts.GenerateStandardRun("20", true);
                reportRun.Append(new Text() { Text = totals.providerRVUs.ToString(), Space = SpaceProcessingModeValues.Preserve });
                p.Append(reportRun);
                tc.Append(p);
                tr.Append(tc);

                p = WordParagraphs.GenerateStandardParagraph("200", "600", "0");
                p.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                tc = WordTables.GenerateStandardCell(col3Size, 1);
                tc.TableCellProperties.TableCellBorders.BottomBorder = new BottomBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };
                reportRun = WordReportParts.GenerateStandardRun("20", true);
                reportRun.Append(new Text() { Text = totals.userRVUs.ToString(), Space = SpaceProcessingModeValues.Preserve });
                p.Append(reportRun);
                tc.Append(p);
                tr.Append(tc);
            }
            if (showDifference)
            {
                // The difference cell uses the 400 width pushed last into the grid, so it is
                // always the rightmost column when shown.
                p = WordParagraphs.GenerateStandardParagraph("200", "600", "0");
                p.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                tc = WordTables.GenerateStandardCell(col4Size, 1);
                tc.TableCellProperties.TableCellBorders.BottomBorder = new BottomBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = 6,
                    Space = 0
                };
                reportRun = WordReportParts.GenerateStandardRun("20", true);
                // Unlike the RVU figures, which use plain ToString, the difference is passed
                // through DisplayAsMoney.
                reportRun.Append(new Text() { Text = WordReportUtilities.DisplayAsMoney(totals.difference), Space = SpaceProcessingModeValues.Preserve });
                p.Append(reportRun);
                tc.Append(p);
                tr.Append(tc);
            }

            // The row is appended after the properties and grid, because in the table markup the
            // rows follow the table properties and grid.
            table.Append(tr);

            return table;
        }
    }
}
