/*
 * Builds the Open XML pieces a Word report needs to show a chart. GenerateDiagnosisProceduresChart
 * shows the usual flow: it adds a chart part to the main document part and fills it with a bar
 * chart whose series cache their values and point by formula into Sheet1. It then embeds a
 * workbook made by GenerateChartWorkbook under relationship rId1 so those formulas resolve. Last,
 * it returns the inline paragraph from GenerateChartParagraph, which references the chart part by
 * its relationship id. Ids passed in by the caller number the chart part and the drawing, so the
 * caller keeps them distinct across the document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using S = DocumentFormat.OpenXml.Spreadsheet;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Shared chart parts: data labels, titles, the inline drawing that shows a chart part, the
    /// workbook embedded behind a chart, and the diagnosis and procedures chart.
    /// </summary>
    class WordCharts
    {
        /// <summary>
        /// Data labels that show each point's value and nothing else, plus its percent when
        /// showPercent is set. Children are appended in the order the chart schema's sequence lists
        /// them, which Word expects.
        /// </summary>
        public static C.DataLabels GenerateStandardDataLabels(bool showPercent)
        {
            C.DataLabels dataLabels = new C.DataLabels();
            dataLabels.Append(new C.ShowLegendKey() { Val = false });
            dataLabels.Append(new C.ShowValue() { Val = true });
            dataLabels.Append(new C.ShowCategoryName() { Val = false });
            dataLabels.Append(new C.ShowSeriesName() { Val = false });
            dataLabels.Append(new C.ShowPercent() { Val = showPercent });
            dataLabels.Append(new C.ShowBubbleSize() { Val = false });
            return dataLabels;
        }

        /// <summary>
        /// A chart title holding the text as a single bold run; Overlay false keeps the title
        /// outside the plot area instead of drawing it over the plot.
        /// </summary>
        public static C.Title GenerateChartTitle(string title)
        {
            A.Paragraph paragraph = new A.Paragraph();
            // Bold is set both as the paragraph's default and on the run itself.
            paragraph.Append(new A.ParagraphProperties(new A.DefaultRunProperties() { Bold = true }));
            A.Run run = new A.Run();
            run.Append(new A.RunProperties() { Language = "en-US", Bold = true });
            run.Append(new A.Text(title));
            paragraph.Append(run);

            C.RichText richText = new C.RichText();
            richText.Append(new A.BodyProperties());
            richText.Append(new A.ListStyle());
            richText.Append(paragraph);

            C.Title chartTitle = new C.Title();
            chartTitle.Append(new C.ChartText(richText));
            chartTitle.Append(new C.Overlay() { Val = false });
            return chartTitle;
        }

        /// <summary>
        /// The paragraph that shows chart part chartFileId inline, cx by cy EMUs; the drawing
        /// takes docPropertiesId.
        /// </summary>
        public static Paragraph GenerateChartParagraph(string chartFileId, UInt32Value docPropertiesId, long cx, long cy, string name)
        {
            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            // Spacing is in twentieths of a point: 6 pt before the chart and 3 pt after it, with
            // the chart centred.
            paragraphProperties.Append(new SpacingBetweenLines() { After = "60", Before = "120", LineRule = LineSpacingRuleValues.Auto });
            paragraphProperties.Append(new Justification() { Val = JustificationValues.Center });
            paragraph.Append(paragraphProperties);

            // Id must be the relationship id the chart part got from the main document part, or
            // the drawing points at nothing.
            C.ChartReference chartReference = new C.ChartReference() { Id = chartFileId };
            chartReference.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            chartReference.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            A.Graphic graphic = new A.Graphic(new A.GraphicData(chartReference) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart" });
            graphic.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            DW.Inline inline = new DW.Inline() { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U };
            inline.Append(new DW.Extent() { Cx = cx, Cy = cy });
            // Leaves 19050 EMUs (1.5 pt at 12700 EMUs a point) of extra room to the right of and
            // below the chart's own extent.
            inline.Append(new DW.EffectExtent() { LeftEdge = 0L, TopEdge = 0L, RightEdge = 19050L, BottomEdge = 19050L });
            // Drawing ids are meant to be distinct within a document, which is why the caller
            // passes docPropertiesId in.
            inline.Append(new DW.DocProperties() { Id = docPropertiesId, Name = name });
            inline.Append(new DW.NonVisualGraphicFrameDrawingProperties());
            inline.Append(graphic);

            // NoProof keeps spelling and grammar checking off the run that carries the drawing.
            Run run = new Run(new RunProperties(new NoProof()), new Drawing(inline));
            paragraph.Append(run);
            return paragraph;
        }

        /// <summary>
        /// A workbook (.xlsx bytes) whose Sheet1 holds the given rows from A1: strings as text,
        /// numbers as numbers. Charts embed it as their editable source data.
        /// </summary>
        public static byte[] GenerateChartWorkbook(IEnumerable<IEnumerable<object>> rows)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The package is written into the stream when this inner using disposes the
                // document, so stream.ToArray runs only after it has closed.
                using (SpreadsheetDocument workbook = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
                {
                    WorkbookPart workbookPart = workbook.AddWorkbookPart();
                    // The sheet's Id set further down must equal this relationship id for the
                    // workbook to find its worksheet.
                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>("rId1");
                    S.SheetData sheetData = new S.SheetData();
                    // Rows are numbered from 1, one per input sequence in order.
                    uint rowIndex = 1;
                    foreach (IEnumerable<object> values in rows)
                    {
                        S.Row row = new S.Row() { RowIndex = rowIndex };
                        int column = 0;
                        foreach (object value in values)
                        {
                            // The column advances even for a null value, so a null leaves its cell
                            // empty instead of shifting later values left: {null, "Correct",
                            // "Incorrect"} fills B1 and C1 and leaves A1 blank.
                            string reference = ColumnName(column++) + rowIndex;
                            if (value == null)
                                continue;
                            // Strings go in as inline strings, so no shared string table is
                            // needed; any other value is written with the invariant culture, so
                            // 12.5 stays "12.5" under any locale.
                            if (value is string)
                                row.Append(new S.Cell(new S.InlineString(new S.Text((string)value))) { CellReference = reference, DataType = S.CellValues.InlineString });
                            else
                                row.Append(new S.Cell(new S.CellValue(Convert.ToString(value, CultureInfo.InvariantCulture))) { CellReference = reference });
                        }
                        sheetData.Append(row);
                        rowIndex++;
                    }
                    worksheetPart.Worksheet = new S.Worksheet(sheetData);
                    workbookPart.Workbook = new S.Workbook(new S.Sheets(new S.Sheet() { Name = "Sheet1", SheetId = 1U, Id = "rId1" }));
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Turns a zero-based column index into a spreadsheet column name in bijective base 26: 0
        /// gives A, 25 gives Z, 26 gives AA.
        /// </summary>
        private static string ColumnName(int index)
        {
            string name = "";
            // Tracing 26: index becomes 27, (27-1)%26 = 0 gives A and index becomes 26/26 = 1;
            // then (1-1)%26 = 0 gives another A and index becomes 0, so the result is AA.
            for (index++; index > 0; index = (index - 1) / 26)
                name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        /// <summary>
        /// A column chart of correct and incorrect diagnoses and procedures, sized by the info's
        /// chartWidth and chartHeight. Uses chartIds for the chart part and chartIds + 1 for the drawing.
        /// </summary>
        public static Paragraph GenerateDiagnosisProceduresChart(MainDocumentPart mainDocumentPart1, WordReportParts.DiagnosisProceduresInfo info, UInt32Value chartIds)
        {
            // The chart part's relationship id is built from chartIds and the drawing takes
            // chartIds + 1, so the ids given to two calls in one document must differ by at least
            // two for both to stay distinct.
            string chartFileId = "rId" + chartIds.ToString();
            ChartPart chartPart = mainDocumentPart1.AddNewPart<ChartPart>(chartFileId);

            string[] categories = { "Diagnoses", "Procedures" };
            string[] seriesNames = { "Correct", "Incorrect" };
            // values[s][i] is series s at category i: values[1][0] is diagnosesIncorrect.
            double[][] values =
            {
                new double[] { info.diagnosesCorrect, info.proceduresCorrect },
                new double[] { info.diagnosesIncorrect, info.proceduresIncorrect }
            };
            // One RGB hex fill per series, matched to seriesNames by index.
            string[] colors = { "4F81BD", "C0504D" };

            C.BarChart barChart = new C.BarChart();
            barChart.Append(new C.BarDirection() { Val = C.BarDirectionValues.Column });
            barChart.Append(new C.BarGrouping() { Val = C.BarGroupingValues.Clustered });
            barChart.Append(new C.VaryColors() { Val = false });
            for (int s = 0; s < seriesNames.Length; s++)
            {
                // Series 0 reads column B and series 1 reads column C, since column A holds the
                // category names.
                string column = ColumnName(s + 1);
                C.BarChartSeries series = new C.BarChartSeries();
                series.Append(new C.Index() { Val = (uint)s });
                series.Append(new C.Order() { Val = (uint)s });
                // The series name points at row 1 of its column, where the embedded workbook puts
                // Correct or Incorrect; the cache lets Word draw the name without opening the
                // workbook.
                series.Append(new C.SeriesText(new C.StringReference(
                    new C.Formula("Sheet1!$" + column + "$1"),
                    new C.StringCache(new C.PointCount() { Val = 1U }, new C.StringPoint(new C.NumericValue(seriesNames[s])) { Index = 0U }))));
                series.Append(new C.ChartShapeProperties(new A.SolidFill(new A.RgbColorModelHex() { Val = colors[s] })));
                series.Append(new C.InvertIfNegative() { Val = false });
                series.Append(GenerateStandardDataLabels(false));

                // The category and number caches repeat what the workbook holds in rows 2 and 3,
                // so the chart renders from the document alone; the workbook matters only when the
                // data is edited.
                C.StringCache categoryCache = new C.StringCache(new C.PointCount() { Val = (uint)categories.Length });
                C.NumberingCache numberCache = new C.NumberingCache(new C.FormatCode("General"), new C.PointCount() { Val = (uint)categories.Length });
                for (int i = 0; i < categories.Length; i++)
                {
                    categoryCache.Append(new C.StringPoint(new C.NumericValue(categories[i])) { Index = (uint)i });
                    // The invariant culture keeps a period as the decimal point in the cached
                    // values, matching the workbook.
                    numberCache.Append(new C.NumericPoint(new C.NumericValue(values[s][i].ToString(CultureInfo.InvariantCulture))) { Index = (uint)i });
                }
                series.Append(new C.CategoryAxisData(new C.StringReference(new C.Formula("Sheet1!$A$2:$A$3"), categoryCache)));
                series.Append(new C.Values(new C.NumberReference(new C.Formula("Sheet1!$" + column + "$2:$" + column + "$3"), numberCache)));
                barChart.Append(series);
            }
            barChart.Append(new C.GapWidth() { Val = 150 });
            // These two axis ids tie the chart to the category and value axes built below; each
            // axis names the other as its CrossingAxis, so all four values must stay paired.
            barChart.Append(new C.AxisId() { Val = 48650112U });
            barChart.Append(new C.AxisId() { Val = 48672768U });

            C.CategoryAxis categoryAxis = new C.CategoryAxis(
                new C.AxisId() { Val = 48650112U },
                new C.Scaling(new C.Orientation() { Val = C.OrientationValues.MinMax }),
                new C.Delete() { Val = false },
                new C.AxisPosition() { Val = C.AxisPositionValues.Bottom },
                new C.NumberingFormat() { FormatCode = "General", SourceLinked = false },
                new C.TickLabelPosition() { Val = C.TickLabelPositionValues.NextTo },
                new C.CrossingAxis() { Val = 48672768U },
                new C.Crosses() { Val = C.CrossesValues.AutoZero },
                new C.AutoLabeled() { Val = true },
                new C.LabelAlignment() { Val = C.LabelAlignmentValues.Center },
                new C.LabelOffset() { Val = (UInt16Value)100U });
            C.ValueAxis valueAxis = new C.ValueAxis(
                new C.AxisId() { Val = 48672768U },
                new C.Scaling(new C.Orientation() { Val = C.OrientationValues.MinMax }),
                new C.Delete() { Val = false },
                new C.AxisPosition() { Val = C.AxisPositionValues.Left },
                new C.MajorGridlines(),
                new C.NumberingFormat() { FormatCode = "General", SourceLinked = true },
                new C.TickLabelPosition() { Val = C.TickLabelPositionValues.NextTo },
                new C.CrossingAxis() { Val = 48650112U },
                new C.Crosses() { Val = C.CrossesValues.AutoZero },
                new C.CrossBetween() { Val = C.CrossBetweenValues.Between });

            C.Chart chart = new C.Chart();
            chart.Append(GenerateChartTitle(info.title));
            chart.Append(new C.AutoTitleDeleted() { Val = false });
            // An empty Layout lets Word place the plot area itself.
            chart.Append(new C.PlotArea(new C.Layout(), barChart, categoryAxis, valueAxis));
            chart.Append(new C.Legend(new C.LegendPosition() { Val = C.LegendPositionValues.Right }, new C.Overlay() { Val = false }));
            chart.Append(new C.PlotVisibleOnly() { Val = true });

            C.ChartSpace chartSpace = new C.ChartSpace();
            chartSpace.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            chartSpace.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            chartSpace.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            chartSpace.Append(new C.RoundedCorners() { Val = false });
            chartSpace.Append(chart);
            // Id rId1 must match the relationship id given to the embedded workbook part below;
            // AutoUpdate false means the chart is not refreshed automatically from that data.
            chartSpace.Append(new C.ExternalData(new C.AutoUpdate() { Val = false }) { Id = "rId1" });
            chartPart.ChartSpace = chartSpace;

            EmbeddedPackagePart excelPackagePart = chartPart.AddNewPart<EmbeddedPackagePart>("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "rId1");
            // The workbook layout matches the formulas: a header row of blank, Correct and
            // Incorrect, then rows 2 and 3 with Diagnoses and Procedures in column A and their two
            // counts in B and C.
            List<object[]> rows = new List<object[]> { new object[] { null, seriesNames[0], seriesNames[1] } };
            for (int i = 0; i < categories.Length; i++)
                rows.Add(new object[] { categories[i], values[0][i], values[1][i] });
            // The stream is disposed once FeedData has read it into the part.
            using (Stream data = WordReportUtilities.GetBinaryDataStream(GenerateChartWorkbook(rows)))
            {
                excelPackagePart.FeedData(data);
            }

            // The drawing takes chartIds + 1 and is named after the chart title.
            return GenerateChartParagraph(chartFileId, (uint)chartIds + 1U, info.chartWidth, info.chartHeight, info.title);
        }
    }
}
