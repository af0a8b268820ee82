/*
 * Builds Word (Open XML) content for a report: a data table for one service type with its codes,
 * and the page headers. GenerateSubServiceTable reads the shared reportData.totalNumberOfDataSets
 * to choose a column grid. It then writes a title row from the SubServiceStruct names, followed by
 * one row per service code holding a frequency cell and a percent cell for each of that code's
 * data sets. The two header methods build identical Header roots, each holding a page header table
 * and a spacer paragraph, and attach them to the HeaderPart the caller passes in. Rows, cells,
 * paragraphs and runs come from the WordTables, WordParagraphs and WordReportParts helpers.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Linq;
using System.Globalization;


namespace ReportsGenerator.WordReports
{
    public partial class GarrirexReport
    {
        /// <summary>
        /// Generates a standard zero margins table
        /// </summary>
        /// <returns></returns>
        private DocumentFormat.OpenXml.Wordprocessing.Table GenerateSubServiceTable(ReportsGenerator.DataLoading.GarrirexData.SubServiceStruct codes)
        {
            // Result table; callers get it detached and must append it into the document body
            // themselves.
            DocumentFormat.OpenXml.Wordprocessing.Table table7 = new DocumentFormat.OpenXml.Wordprocessing.Table();

            DocumentFormat.OpenXml.Wordprocessing.TableProperties tableProperties7 = new DocumentFormat.OpenXml.Wordprocessing.TableProperties();
            // Pct widths are in fiftieths of a percent, so "5000" stretches the table to the full
            // available width.
            DocumentFormat.OpenXml.Wordprocessing.TableWidth tableWidth7 = new DocumentFormat.OpenXml.Wordprocessing.TableWidth() { Width = "5000", Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Pct };
            DocumentFormat.OpenXml.Wordprocessing.TableJustification tableJustification7 = new DocumentFormat.OpenXml.Wordprocessing.TableJustification() { Val = DocumentFormat.OpenXml.Wordprocessing.TableRowAlignmentValues.Center };
            DocumentFormat.OpenXml.Wordprocessing.TableCellSpacing tableCellSpacing7 = new DocumentFormat.OpenXml.Wordprocessing.TableCellSpacing() { Width = "0", Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Dxa };
            DocumentFormat.OpenXml.Wordprocessing.TableLayout tableLayout7 = new DocumentFormat.OpenXml.Wordprocessing.TableLayout() { Type = DocumentFormat.OpenXml.Wordprocessing.TableLayoutValues.Fixed };

            // Banding and first/last row or column emphasis are switched off so that any table
            // style adds no extra formatting to the rows built below.
            DocumentFormat.OpenXml.Wordprocessing.TableLook tableLook7 = new DocumentFormat.OpenXml.Wordprocessing.TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true };

            // These appends follow the child order the WordprocessingML schema sets for table
            // properties (width, justification, spacing, borders, layout, cell margins, look);
            // reordering them can produce a file Word reports as invalid.
            tableProperties7.Append(tableWidth7);
            tableProperties7.Append(tableJustification7);
            tableProperties7.Append(tableCellSpacing7);
            tableProperties7.Append(WordTables.GenerateNoTableBorders());
            tableProperties7.Append(tableLayout7);
            tableProperties7.Append(WordTables.GenerateZeroDefaultMargins());
            tableProperties7.Append(tableLook7);

            // Properties must come before the grid and the rows, which is why they are attached
            // first.
            table7.Append(tableProperties7);

            string[] columnSizes;
            string firstColumnWidth;
            string otherColumnWidths;

            // One grid column for the code plus two per data set (frequency and percent), so 2
            // data sets give 5 columns and 5 give 11. In every case the widths sum to 14420, for
            // example 2340 + 4 × 3020 or 1040 + 10 × 1338, so the table keeps the same total width
            // as columns are added.
            switch (reportData.totalNumberOfDataSets)
            {
                case 2:
                    columnSizes = new[] { "2340", "3020", "3020", "3020", "3020" };
                    firstColumnWidth = "813";
                    otherColumnWidths = "1047";
                    break;
                case 3:
                    columnSizes = new[] { "1652", "2128", "2128", "2128", "2128", "2128", "2128" };
                    firstColumnWidth = "574";
                    otherColumnWidths = "738";
                    break;
                case 4:
                    columnSizes = new[] { "1276", "1643", "1643", "1643", "1643", "1643", "1643", "1643", "1643" };
                    firstColumnWidth = "443";
                    otherColumnWidths = "570";
                    break;
                case 5:
                    columnSizes = new[] { "1040", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338" };
                    firstColumnWidth = "500";
                    otherColumnWidths = "464";
                    break;
                // Any other count, including 0, 1 or more than 5, falls back to the same 11-column
                // values as case 5.
                default:
                    columnSizes = new[] { "1040", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338", "1338" };
                    firstColumnWidth = "500";
                    otherColumnWidths = "464";
                    break;
            }
            // The grid is appended after the properties and before any row, as the schema
            // requires.
            table7.Append(WordTables.GenerateTableGrid(columnSizes));

            //Row 1
            TableRow firstRow = WordTables.GenerateStandardRow("0", 144, false, true);

            // The title cell is given totalNumberOfDataSets * 2 as its second argument (6 for
            // three data sets), while the code and value cells below pass 1.
            TableCell emptyTableCell = WordTables.GenerateStandardCell(firstColumnWidth, reportData.totalNumberOfDataSets * 2);
            Paragraph emptyTableCellPara = WordParagraphs.GenerateStandardParagraph("240", "80", "40");
            emptyTableCellPara.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Left };
            emptyTableCellPara.ParagraphProperties.KeepLines = new KeepLines();
            Run emptyTableCellParaRun = WordReportParts.GenerateStandardRun("20", true);


            // A null, empty or whitespace sub-service name leaves just the service type name;
            // otherwise both are joined with " - ", for example "A - B".
            if (String.IsNullOrWhiteSpace(codes.subServiceTypeName))
                emptyTableCellParaRun.Append(new Text(codes.serviceTypeName) { Space = SpaceProcessingModeValues.Preserve });
            else
                emptyTableCellParaRun.Append(new Text(codes.serviceTypeName + " - " + codes.subServiceTypeName) { Space = SpaceProcessingModeValues.Preserve });

            emptyTableCellPara.Append(emptyTableCellParaRun);
            emptyTableCell.Append(emptyTableCellPara);
            firstRow.Append(emptyTableCell);
            table7.Append(firstRow);

            // Each code produces one row, so the table has the title row plus one row per entry in
            // codes.serviceCodes; an empty list leaves only the title row.
            foreach (var serviceCode in codes.serviceCodes)
            {
                TableRow codeRow = WordTables.GenerateStandardRow("0", 144, false, true);

                // The code cell uses the same first-column width as the title cell.
                TableCell codeCell = WordTables.GenerateStandardCell(firstColumnWidth, 1);
                Paragraph codeCellPara = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                codeCellPara.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };
                codeCellPara.ParagraphProperties.KeepLines = new KeepLines();
                Run codeCellParaRun = WordReportParts.GenerateStandardRun("18", true, "232369");
                codeCellParaRun.Append(new Text(serviceCode.code) { Space = SpaceProcessingModeValues.Preserve });
                codeCellPara.Append(codeCellParaRun);
                codeCell.Append(codeCellPara);
                codeRow.Append(codeCell);

                // Cells are appended in pairs, frequency then percent, in the order of
                // serviceCode.dataSets. The cell count per row therefore depends on each code's
                // own dataSets rather than on the grid chosen above.
                foreach (var dataSet in serviceCode.dataSets)
                {
                    TableCell frequencyCell = WordTables.GenerateStandardCell(otherColumnWidths, 1);
                    // Only the frequency cell is shaded, which gives the light grey and white
                    // alternation across each pair.
                    frequencyCell.TableCellProperties.Shading = new Shading { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "F2F2F2" };
                    Paragraph frequencyCellPara = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                    frequencyCellPara.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };
                    frequencyCellPara.ParagraphProperties.KeepLines = new KeepLines();
                    Run frequencyCellParaRun = WordReportParts.GenerateStandardRun("18", true, "232369");
                    // "N0" with the en-US culture gives group separators and no decimals, so 12345
                    // becomes "12,345" whatever the server culture is.
                    frequencyCellParaRun.Append(new Text(dataSet.frequency.ToString("N0", new CultureInfo("en-us"))) { Space = SpaceProcessingModeValues.Preserve });
                    frequencyCellPara.Append(frequencyCellParaRun);
                    frequencyCell.Append(frequencyCellPara);
                    codeRow.Append(frequencyCell);

                    TableCell percentCell = WordTables.GenerateStandardCell(otherColumnWidths, 1);
                    Paragraph percentCellPara = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                    percentCellPara.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };
                    percentCellPara.ParagraphProperties.KeepLines = new KeepLines();
                    Run percentCellParaRun = WordReportParts.GenerateStandardRun("18", true, "232369");
                    // "F" without a precision uses the culture's default of two decimals, so 12.5
                    // becomes "12.50%".
                    percentCellParaRun.Append(new Text(dataSet.percent.ToString("F", new CultureInfo("en-us")) + "%") { Space = SpaceProcessingModeValues.Preserve });
                    percentCellPara.Append(percentCellParaRun);
                    percentCell.Append(percentCellPara);
                    codeRow.Append(percentCell);
                }

                table7.Append(codeRow);
            }

            return table7;
        }

        /// <summary>
        /// Generates a regular header part for the first page of a document
        /// </summary>
        /// <param name="headerPart1"></param>
        private void GenerateHeaderFirstPage(HeaderPart headerPart1)
        {
            // Ignorable tells readers that do not understand the w14 and wp14 prefixes to skip
            // them. Those prefixes must be declared on the element, which the declarations below
            // do.
            DocumentFormat.OpenXml.Wordprocessing.Header header5 = new DocumentFormat.OpenXml.Wordprocessing.Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
            header5.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            header5.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            header5.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
            header5.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            header5.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            header5.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
            header5.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            header5.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            header5.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            header5.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            header5.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
            header5.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
            header5.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
            header5.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
            header5.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");


            // The page header table comes first and a spacing paragraph follows it, so header
            // content does not run straight into the page body.
            header5.Append(GeneratePageHeaderTable());
            header5.Append(WordParagraphs.GenerateSpaceParagraph());

            // Assigning the root replaces any Header the part already holds.
            headerPart1.Header = header5;
        }

        /// <summary>
        /// Generates a regular header part for all except first page of a document
        /// </summary>
        /// <param name="headerPart2"></param>
        private void GenerateHeaderDefault(HeaderPart headerPart2)
        {
            // Identical in content to GenerateHeaderFirstPage; only the part it fills differs, so
            // a change to one header is usually needed in the other too.
            DocumentFormat.OpenXml.Wordprocessing.Header header6 = new DocumentFormat.OpenXml.Wordprocessing.Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
            header6.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            header6.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            header6.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
            header6.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            header6.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            header6.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
            header6.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            header6.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            header6.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            header6.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            header6.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
            header6.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
            header6.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
            header6.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
            header6.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");


            // GeneratePageHeaderTable is called again here instead of sharing an element with the
            // first-page header, because an Open XML element can have only one parent.
            header6.Append(GeneratePageHeaderTable());
            header6.Append(WordParagraphs.GenerateSpaceParagraph());

            // The caller supplies a part already created in the package; this method only sets its
            // root element.
            headerPart2.Header = header6;
        }
    }

}
