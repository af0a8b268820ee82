/*
 * Builds the two-row header table for one service in a Word report. The left column holds a "Code"
 * cell merged across both rows; each data set adds a name cell in the first row and a "Frequency"
 * and a "%" cell in the second. Column widths come from the shared
 * reportData.totalNumberOfDataSets, while cells are created for each entry of service.dataSets.
 * Element construction goes through the WordTables, WordParagraphs and WordReportParts helpers,
 * and the caller places the returned Table.
 */
using System;
using System.Linq;
using System.Windows;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;

using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    public partial class GarrirexReport
    {
        private Table GenerateServiceHeaderTable(GarrirexData.ServiceCodeStruct service)
        {
            string[] tableGridColumWidthArray;
            string serviceChargeTypesColumnWidth;
            string serviceChargeTypesValueColumnWidth;
            Table tableServicesHeader = new Table();
            // A Pct width of 5000 means 100%, since the unit is fiftieths of a percent. The fixed
            // layout makes Word use the grid widths below instead of resizing columns to fit their
            // content. With no banding and no first- or last-row or column flags, style-based
            // conditional formatting stays off.
            TableProperties tablePropertiesServicesHeader = new TableProperties(
              new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct },
              new TableJustification() { Val = TableRowAlignmentValues.Center },
              new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa },
              WordTables.GenerateOutsideTableBorders("232369", 8u),
              new TableLayout() { Type = TableLayoutValues.Fixed },
              WordTables.GenerateZeroDefaultMargins(),
              new TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true });
            tableServicesHeader.Append(tablePropertiesServicesHeader);

            // The grid has 1 + 2 × N columns for N data sets: one Code column plus two per data
            // set. Every grid array totals 14420, for example 2340 + 4 × 3020 when N is 2. The
            // cell widths for N from 2 to 4 total about 5000, for example 813 + 4 × 1047 = 5001.
            // Any count other than 2 to 5, including 0 and 1, falls to the five-data-set layout.
            switch (reportData.totalNumberOfDataSets)
            {
                case 2:
                    tableGridColumWidthArray = new string[] { "2340", "3020", "3020", "3020", "3020" };
                    serviceChargeTypesColumnWidth = "813";
                    serviceChargeTypesValueColumnWidth = "1047";
                    break;

                case 3:
                    tableGridColumWidthArray = new string[] { "1652", "2128", "2128", "2128", "2128", "2128", "2128" };
                    serviceChargeTypesColumnWidth = "574";
                    serviceChargeTypesValueColumnWidth = "738";
                    break;

                case 4:
                    tableGridColumWidthArray = new string[] { "1276", "1643", "1643", "1643", "1643", "1643", "1643", "1643", "1643" };
                    serviceChargeTypesColumnWidth = "443";
                    serviceChargeTypesValueColumnWidth = "570";
                    break;

                case 5:
                    tableGridColumWidthArray = new string[] { "1040", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338" };
                    serviceChargeTypesColumnWidth = "500";
                    serviceChargeTypesValueColumnWidth = "464";
                    break;

                default:
                    tableGridColumWidthArray = new string[] { "1040", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338" };
                    serviceChargeTypesColumnWidth = "500";
                    serviceChargeTypesValueColumnWidth = "464";
                    break;
            }
            // The grid must come after the table properties and before any row, because OOXML
            // requires the order tblPr, tblGrid, tr.
            tableServicesHeader.Append(WordTables.GenerateTableGrid(tableGridColumWidthArray));

            TableRow tableServiceHeaderRow0 = WordTables.GenerateStandardRow("0", 144, false, true);
            TableCell serviceChargeTypesHeaderCell0r0c1 = WordTables.GenerateStandardCell(serviceChargeTypesColumnWidth, 1);
            // Restart begins a vertical merge that the matching cell in row 1 continues, so "Code"
            // fills both header rows.
            serviceChargeTypesHeaderCell0r0c1.TableCellProperties.VerticalMerge = new VerticalMerge() { Val = MergedCellValues.Restart };
            Paragraph serviceHeaderParagraph0r0c1 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            serviceHeaderParagraph0r0c1.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            serviceHeaderParagraph0r0c1.ParagraphProperties.KeepLines = new KeepLines();
            // KeepNext and KeepLines hold the header paragraph on the same page as what follows.
            // Every header paragraph here repeats both settings.
            serviceHeaderParagraph0r0c1.ParagraphProperties.KeepNext = new KeepNext();
            Run runServiceHeader0r0c1 = WordReportParts.GenerateStandardRun("18", true, "232369");
            runServiceHeader0r0c1.Append(new Text("Code") { Space = SpaceProcessingModeValues.Preserve });
            serviceHeaderParagraph0r0c1.Append(runServiceHeader0r0c1);
            serviceChargeTypesHeaderCell0r0c1.Append(serviceHeaderParagraph0r0c1);
            tableServiceHeaderRow0.Append(serviceChargeTypesHeaderCell0r0c1);

            TableRow tableServiceHeaderRow1 = WordTables.GenerateStandardRow("0", 144, false, true);
            TableCell serviceChargeTypesHeaderCell0r1c1 = WordTables.GenerateStandardCell(serviceChargeTypesColumnWidth, 1);
            // A VerticalMerge without a Val continues the merge started above, so this cell shows
            // no content of its own.
            serviceChargeTypesHeaderCell0r1c1.TableCellProperties.VerticalMerge = new VerticalMerge();
            Paragraph serviceHeaderParagraph0r1c1 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            serviceHeaderParagraph0r1c1.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            serviceHeaderParagraph0r1c1.ParagraphProperties.KeepLines = new KeepLines();
            serviceHeaderParagraph0r1c1.ParagraphProperties.KeepNext = new KeepNext();
            // This cell's paragraph stays empty. It is still needed, because OOXML requires every
            // table cell to contain at least one paragraph.
            serviceChargeTypesHeaderCell0r1c1.Append(serviceHeaderParagraph0r1c1);
            tableServiceHeaderRow1.Append(serviceChargeTypesHeaderCell0r1c1);

            // This loop builds row 0 and row 1 in step. Each pass appends one cell to the first
            // row and two to the second. It assumes that service.dataSets has
            // totalNumberOfDataSets entries; otherwise the cells no longer match the chosen grid.
            foreach (GarrirexData.DataSetStruct dataSet in service.dataSets)
            {
                // The second argument is 2 here and 1 for the Frequency and % cells added below,
                // so each name sits above its pair of cells.
                TableCell serviceDataSetHeaderCell0r0cX = WordTables.GenerateStandardCell(serviceChargeTypesValueColumnWidth, 2);
                Paragraph serviceDataSetHeaderParagraph0r0cX = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                serviceDataSetHeaderParagraph0r0cX.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                serviceDataSetHeaderParagraph0r0cX.ParagraphProperties.KeepLines = new KeepLines();
                serviceDataSetHeaderParagraph0r0cX.ParagraphProperties.KeepNext = new KeepNext();
                Run runServiceDataSetHeader0r0cX = WordReportParts.GenerateStandardRun("18", true, "232369");
                // Preserve keeps any leading or trailing spaces in the data set name when the XML
                // is read.
                runServiceDataSetHeader0r0cX.Append(new Text(dataSet.name) { Space = SpaceProcessingModeValues.Preserve });
                serviceDataSetHeaderParagraph0r0cX.Append(runServiceDataSetHeader0r0cX);
                serviceDataSetHeaderCell0r0cX.Append(serviceDataSetHeaderParagraph0r0cX);
                tableServiceHeaderRow0.Append(serviceDataSetHeaderCell0r0cX);



                TableCell serviceDataSetHeaderCell0r1cX = WordTables.GenerateStandardCell(serviceChargeTypesValueColumnWidth, 1);

                TableCellProperties serviceDataSetHeaderCell0r1c1 = serviceDataSetHeaderCell0r1cX.TableCellProperties;

                // A Clear pattern with fill F2F2F2 gives only the Frequency cell a light grey
                // background. The "%" cell built below is not shaded.
                serviceDataSetHeaderCell0r1c1.Shading = new Shading
                {
                    Val = ShadingPatternValues.Clear,
                    Color = "auto",
                    Fill = "F2F2F2"
                };


                Paragraph serviceDataSetHeaderParagraph0r1cX = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                serviceDataSetHeaderParagraph0r1cX.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                serviceDataSetHeaderParagraph0r1cX.ParagraphProperties.KeepLines = new KeepLines();
                serviceDataSetHeaderParagraph0r1cX.ParagraphProperties.KeepNext = new KeepNext();
                Run runServiceDataSetHeader0r1cX = WordReportParts.GenerateStandardRun("18", true, "232369");
                runServiceDataSetHeader0r1cX.Append(new Text("Frequency") { Space = SpaceProcessingModeValues.Preserve });
                serviceDataSetHeaderParagraph0r1cX.Append(runServiceDataSetHeader0r1cX);
                serviceDataSetHeaderCell0r1cX.Append(serviceDataSetHeaderParagraph0r1cX);
                tableServiceHeaderRow1.Append(serviceDataSetHeaderCell0r1cX);

                TableCell serviceDataSetHeaderCell1r1cX = WordTables.GenerateStandardCell(serviceChargeTypesValueColumnWidth, 1);

                Paragraph serviceDataSetHeaderParagraph1r1cX = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                serviceDataSetHeaderParagraph1r1cX.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                serviceDataSetHeaderParagraph1r1cX.ParagraphProperties.KeepLines = new KeepLines();
                serviceDataSetHeaderParagraph1r1cX.ParagraphProperties.KeepNext = new KeepNext();
                Run runServiceDataSetHeader1r1cX = WordReportParts.GenerateStandardRun("18", true, "232369");
                runServiceDataSetHeader1r1cX.Append(new Text("%") { Space = SpaceProcessingModeValues.Preserve });
                serviceDataSetHeaderParagraph1r1cX.Append(runServiceDataSetHeader1r1cX);
                serviceDataSetHeaderCell1r1cX.Append(serviceDataSetHeaderParagraph1r1cX);
                tableServiceHeaderRow1.Append(serviceDataSetHeaderCell1r1cX);
            }

            // The rows are appended only after the loop has added every data set's cells to them.
            // They follow the properties and grid already in the table, as the schema order
            // requires.
            tableServicesHeader.Append(tableServiceHeaderRow0);
            tableServicesHeader.Append(tableServiceHeaderRow1);

            return tableServicesHeader;
        }
    }
}
