/*
 * Builds the summary table of the billed-code totals report and fills an embedded package part
 * from the ChartData field. GenerateReportSummary makes a borderless table at full page width with
 * one grid column per displayed cell. It then adds a single row: a blank spacer, a right-aligned
 * "Totals for all codes:" label, optional provider and user RVU cells, an optional difference cell
 * formatted as money, and a blank trailing cell. The widths given to the grid and the widths given
 * to each cell must name the same values in the same order, or columns and cells fall out of line
 * when the flags change. GenerateSummaryEmbeddedPackagePartContent only streams the chart data
 * into the part it is given.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office.Word;
using DocumentFormat.OpenXml.Office2010.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class billedCodeTotalsReport
    {
        /// <summary>
        /// Returns a new detached Table and leaves its placement in the document to the caller. The
        /// two flags decide both the grid and which cells are appended, so the result has three to
        /// six columns, and totals fields are read only for the cells that are shown.
        /// </summary>
        static Table GenerateReportSummary(billedCodeTotalsReport.CodeTotals totals, bool showRVUs, bool showDifference)
        {
            Table table = new Table();
            TableProperties tableProperties1 = new TableProperties();
            // In WordprocessingML a Pct width is counted in fiftieths of a percent, so 5000 makes
            // the table span 100% of the available width.
            tableProperties1.Append(new OpenXmlElement[1]
              {
                (OpenXmlElement) new TableWidth()
                {
                  Width = (StringValue) "5000",
                  Type = (EnumValue<TableWidthUnitValues>) TableWidthUnitValues.Pct
                }
              });
            tableProperties1.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) new TableJustification() { Val = (EnumValue<TableRowAlignmentValues>) TableRowAlignmentValues.Center }
            });
            // Zero spacing in Dxa (twentieths of a point) keeps neighbouring cells flush, so the
            // bottom borders of the value cells meet without gaps.
            tableProperties1.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) new TableCellSpacing()
        {
          Width = (StringValue) "0",
          Type = (EnumValue<TableWidthUnitValues>) TableWidthUnitValues.Dxa
        }
            });
            tableProperties1.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) WordTables.GenerateNoTableBorders()
            });
            tableProperties1.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) WordTables.GenerateZeroDefaultMargins()
            });
            // All first/last row and column emphasis and both kinds of banding are switched off,
            // so conditional formatting from a table style cannot restyle the single summary row.
            tableProperties1.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) new TableLook()
        {
          Val = (HexBinaryValue) "0600",
          FirstRow =  (OnOffValue) false,
          LastRow = (OnOffValue) false,
          FirstColumn = (OnOffValue) false,
          LastColumn = (OnOffValue) false,
          NoHorizontalBand = (OnOffValue) true,
          NoVerticalBand = (OnOffValue) true
        }
            });
            TableProperties tableProperties2 = tableProperties1;
            table.Append(new OpenXmlElement[1]
            { (OpenXmlElement) tableProperties2});

            string[] widths;

            // The widths follow the order in which cells are appended below: spacer 2000, label
            // 1050, then the two RVU cells at 425 each, the difference at 525 and the trailing
            // 330. For example, with showRVUs true and showDifference false the grid is 2000,
            // 1050, 425, 425, 330, which gives five columns matching five cells. The
            // non-short-circuit & gives the same result as && here because both operands are plain
            // bools.
            if (showRVUs & showDifference)
                widths = new string[6] { "2000", "1050", "425", "425", "525", "330" };
            else if (showRVUs)
                widths = new string[5] { "2000", "1050", "425", "425", "330" };
            else if (showDifference)
                widths = new string[4] { "2000", "1050", "525", "330" };
            else
                widths = new string[3] { "2000", "1050", "330" };

            // The schema orders table children as properties, then grid, then rows, so the grid is
            // appended after the properties and before the row.
            table.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) WordTables.GenerateTableGrid( widths )
            });
            // All summary cells go into this one row, which is appended to the table only after
            // every optional cell has been added.
            TableRow row = WordTables.GenerateStandardRow("0", (uint)400);
            Paragraph paragraph1 = WordParagraphs.GenerateStandardParagraph("200", "600", "0");
            // The first cell is a blank spacer matching the 2000 grid column. It still holds a run
            // with empty preserved text, so the cell keeps a paragraph and run formatted like the
            // others.
            TableCell tableCell1 = WordTables.GenerateStandardCell("2000", 1);
            Run run1 = WordReportParts.GenerateStandardRun("20");
            run1.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) new Text() { Space = (EnumValue<SpaceProcessingModeValues>) SpaceProcessingModeValues.Preserve, Text = "" }
            });
            paragraph1.Append(new OpenXmlElement[1] { (OpenXmlElement)run1 });
            tableCell1.Append(new OpenXmlElement[1]
            { (OpenXmlElement) paragraph1});
            row.Append(new OpenXmlElement[1]
            { (OpenXmlElement) tableCell1 });
            Paragraph paragraph2 = WordParagraphs.GenerateStandardParagraph("200", "600", "0");

            // Right alignment pushes the label against the value cells that follow it.
            paragraph2.ParagraphProperties.Justification = new Justification()
            { Val = (EnumValue<JustificationValues>) JustificationValues.Right };
            TableCell tableCell2 = WordTables.GenerateStandardCell("1050", 1);

            // Border Size is in eighths of a point, so 6 gives a 3/4 pt single black underline
            // beneath the label. The value cells below repeat the same border so the line runs
            // continuously across them.
            tableCell2.TableCellProperties.TableCellBorders = new TableCellBorders()
            {
                BottomBorder = new BottomBorder()
                {
                    Val = new
                EnumValue<BorderValues>(BorderValues.Single),
                    Color = (StringValue)"000000",
                    Size = (UInt32Value)6U,
                    Space = (UInt32Value)0U
                }
            };

            Run run2 = WordReportParts.GenerateStandardRun("20");
            run2.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) new Text() { Space = (EnumValue<SpaceProcessingModeValues>) SpaceProcessingModeValues.Preserve, Text = "Totals for all codes:" }
            });
            paragraph2.Append(new OpenXmlElement[1]
            { (OpenXmlElement) run2 });
            tableCell2.Append(new OpenXmlElement[1]
            { (OpenXmlElement) paragraph2 });
            row.Append(new OpenXmlElement[1]
            { (OpenXmlElement) tableCell2 });


            // Provider RVUs

            if (showRVUs)
            {
                // The provider RVU cell is centred under its 425 grid column.
                Paragraph paragraph3 = WordParagraphs.GenerateStandardParagraph("200", "600", "0");
                paragraph3.ParagraphProperties.Justification = new Justification()
                { Val = (EnumValue<JustificationValues>) JustificationValues.Center };
                TableCell tableCell3 = WordTables.GenerateStandardCell("425", 1);

                tableCell3.TableCellProperties.TableCellBorders = new TableCellBorders()
                {
                    BottomBorder = new BottomBorder()
                    {
                        Val = new
                    EnumValue<BorderValues>(BorderValues.Single),
                        Color = (StringValue)"000000",
                        Size = (UInt32Value)6U,
                        Space = (UInt32Value)0U
                    }
                };

                Run run3 = WordReportParts.GenerateStandardRun("20");
                run3.Append(new OpenXmlElement[1]
                {
            (OpenXmlElement) new Text() { Space = (EnumValue<SpaceProcessingModeValues>) SpaceProcessingModeValues.Preserve, Text = totals.providerRVUs.ToString() }
                });
                paragraph3.Append(new OpenXmlElement[1]
                { (OpenXmlElement) run3 });
                tableCell3.Append(new OpenXmlElement[1]
                { (OpenXmlElement) paragraph3});
                row.Append(new OpenXmlElement[1]
                { (OpenXmlElement) tableCell3 });

                // User RVUs

                Paragraph paragraph4 = WordParagraphs.GenerateStandardParagraph("200", "600", "0");

                paragraph4.ParagraphProperties.Justification = new Justification()
                { Val = (EnumValue<JustificationValues>) JustificationValues.Center}
                ;
                // The user RVU cell takes the second 425 column, which is why both RVU widths are
                // present in the grid only when showRVUs is set.
                TableCell tableCell4 = WordTables.GenerateStandardCell("425", 1);

                tableCell4.TableCellProperties.TableCellBorders = new TableCellBorders()
                {
                    BottomBorder = new BottomBorder()
                    {
                        Val = new
                    EnumValue<BorderValues>(BorderValues.Single),
                        Color = (StringValue)"000000",
                        Size = (UInt32Value)6U,
                        Space = (UInt32Value)0U
                    }
                };

                Run run4 = WordReportParts.GenerateStandardRun("20");
                run4.Append(new OpenXmlElement[1]
                {
            (OpenXmlElement) new Text() { Space = (EnumValue<SpaceProcessingModeValues>) SpaceProcessingModeValues.Preserve, Text = totals.userRVUs.ToString() }
                });
                paragraph4.Append(new OpenXmlElement[1]
                { (OpenXmlElement) run4 });
                tableCell4.Append(new OpenXmlElement[1]
                {(OpenXmlElement) paragraph4});
                row.Append(new OpenXmlElement[1]
                { (OpenXmlElement) tableCell4 });
            }

            // The difference cell is appended after the RVU cells, matching the position of 525 in
            // the widths array when both flags are on.
            if (showDifference)
            {
                Paragraph paragraph5 = WordParagraphs.GenerateStandardParagraph("200", "600", "0");

                paragraph5.ParagraphProperties.Justification = new Justification()
                { Val = (EnumValue<JustificationValues>) JustificationValues.Center }
                ;
                TableCell tableCell5 = WordTables.GenerateStandardCell("525", 1);

                tableCell5.TableCellProperties.TableCellBorders = new TableCellBorders()
                {
                    BottomBorder = new BottomBorder()
                    {
                        Val = new
                    EnumValue<BorderValues>(BorderValues.Single),
                        Color = (StringValue)"000000",
                        Size = (UInt32Value)6U,
                        Space = (UInt32Value)0U
                    }
                };

                Run run5 = WordReportParts.GenerateStandardRun("20");
                run5.Append(new OpenXmlElement[1]
                {
            (OpenXmlElement) new Text() { Space = (EnumValue<SpaceProcessingModeValues>) SpaceProcessingModeValues.Preserve, Text = WordReportUtilities.DisplayAsMoney(totals.difference) }
                });
                paragraph5.Append(new OpenXmlElement[1]
                { (OpenXmlElement) run5 });
                tableCell5.Append(new OpenXmlElement[1]
                { (OpenXmlElement) paragraph5});
                row.Append(new OpenXmlElement[1]
                { (OpenXmlElement) tableCell5 });
            }

            // The trailing cell is added whatever the flags are and always fills the last 330 grid
            // column. It has no border, so the underline stops before it.
            Paragraph paragraph6 = WordParagraphs.GenerateStandardParagraph("200", "600", "0");

            paragraph6.ParagraphProperties.Justification = new Justification()
            { Val = (EnumValue<JustificationValues>) JustificationValues.Center}
            ;
            TableCell tableCell6 = WordTables.GenerateStandardCell("330", 1);
            Run run6 = WordReportParts.GenerateStandardRun("20");
            run6.Append(new OpenXmlElement[1]
            {
        (OpenXmlElement) new Text() { Space = (EnumValue<SpaceProcessingModeValues>) SpaceProcessingModeValues.Preserve, Text = "" }
            });
            paragraph6.Append(new OpenXmlElement[1]
            { (OpenXmlElement) run6 });
            tableCell6.Append(new OpenXmlElement[1]
            { (OpenXmlElement) paragraph6});
            row.Append(new OpenXmlElement[1]
            { (OpenXmlElement) tableCell6 });

            // The row is attached only now, after the optional cells, so the cell order matches
            // the grid order chosen above.
            table.Append(new OpenXmlElement[1]
            { (OpenXmlElement) row});
            return table;
        }


        /// <summary>
        /// Writes the bytes produced from ChartData into the given embedded part and replaces the
        /// part's content with them.
        /// </summary>
        private void GenerateSummaryEmbeddedPackagePartContent(
       EmbeddedPackagePart embeddedPackagePart1)
        {
            Stream instance = WordReportUtilities.GetBinaryDataStream(ChartData);
            // FeedData copies the stream's contents into the part, so the stream is no longer
            // needed once this returns.
            embeddedPackagePart1.FeedData(instance);
            // Closing releases the stream after its data has been copied into the part.
            instance.Close();
        }


    }
}
