/*
 * Builds two pieces of the report body as Open XML elements: a one-row page header table and a
 * paragraph that holds an inline chart. The header table puts the office name, the report title
 * and the data year from reportData into three cells. The chart method adds a chart part and an
 * embedded workbook part under the main document part and fills both through helper methods. It
 * then returns a centered paragraph whose drawing points to that chart part by its relationship
 * id. The ChartData field is assigned from GenerateChartWorkbook just before the embedded package
 * content is generated.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using M = DocumentFormat.OpenXml.Math;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using ReportsGenerator.DataLoading;


namespace ReportsGenerator.WordReports
{
	public partial class GarrirexReport
	{
		private Table GeneratePageHeaderTable() {
		  Table table = new Table();
		  TableProperties tableProperties = new TableProperties();
		  // Pct widths are in fiftieths of a percent, so 5000 makes the table span the full text
		  // width (5000 / 50 = 100%).
		  tableProperties.Append(new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct });
		  tableProperties.Append(new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa });
		  // Fixed layout takes column widths from the grid below rather than resizing them to fit
		  // the cell text.
		  tableProperties.Append(new TableLayout() { Type = TableLayoutValues.Fixed });
		  tableProperties.Append(WordTables.GenerateZeroDefaultMargins());
		  tableProperties.Append(new TableLook() { Val = "0600",
		                                           FirstRow = false, LastRow = false,
		                                           FirstColumn = false, LastColumn = false,
		                                           NoHorizontalBand = true, NoVerticalBand = true });
		  table.Append(tableProperties);
		  // Grid widths are in twentieths of a point: 4654 + 5092 + 4654 = 14400, which is ten
		  // inches across the three columns.
		  table.Append(WordTables.GenerateTableGrid(new string[] { "4654", "5092", "4654" }));

		  TableRow row = WordTables.GenerateStandardRow("0",240);
		  TableCell cell = WordTables.GenerateStandardCell("1600");
		  Paragraph paragraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
		  Run run = WordReportParts.GenerateStandardRun("20");
		  // Preserve keeps any leading or trailing spaces in the office name when Word renders the
		  // text.
		  run.Append(new Text(reportData.officeName) { Space = SpaceProcessingModeValues.Preserve });
		  paragraph.Append(run);
		  cell.Append(paragraph);
		  row.Append(cell);

		  cell = WordTables.GenerateStandardCell("1750");
		  paragraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
		  paragraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
		  run = WordReportParts.GenerateStandardRun("23", true);
		  run.Append(new Text(reportData.reportTitle) { Space = SpaceProcessingModeValues.Preserve });
		  paragraph.Append(run);
		  cell.Append(paragraph);
		  row.Append(cell);

		  cell = WordTables.GenerateStandardCell("1600");
		  paragraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
		  paragraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
		  run = WordReportParts.GenerateStandardRun("18", true);
		  // The label keeps its trailing space through Preserve and sits in a bold run, while the
		  // year value follows in a separate plain run.
		  run.Append(new Text("Data Year: ") { Space = SpaceProcessingModeValues.Preserve });
		  paragraph.Append(run);
		  run = WordReportParts.GenerateStandardRun("18");
		  run.Append(new Text(reportData.dataYear) { Space = SpaceProcessingModeValues.Preserve });
		  paragraph.Append(run);
		  cell.Append(paragraph);
		  row.Append(cell);
		  
		  table.Append(row);

		  return table;
		}

		private Paragraph GenerateSummaryChart(MainDocumentPart mainDocumentPart1,  
			                          ReportsGenerator.DataLoading.GarrirexData.SubServiceStruct service,
			                          UInt32Value chartIds) {
		  // The same relationship string is reused in the ChartReference below, so the inline
		  // drawing resolves to this chart part; for example, chartIds 5 gives "rId5".
		  string chartFileId = "rId" + chartIds.ToString();
		  ChartPart chartPart = mainDocumentPart1.AddNewPart<ChartPart>(chartFileId);
		  GenerateSummaryChartPartContent(chartPart, service);
		  // The "rId1" id belongs to the chart part's own relationships, so it does not collide
		  // with the "rId" ids added to the main document part.
		  EmbeddedPackagePart excelPackagePart = chartPart.AddNewPart<EmbeddedPackagePart>("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "rId1");
		  ChartData = GenerateChartWorkbook(service);
		  GenerateSummaryEmbeddedPackagePartContent(excelPackagePart);

		  Paragraph paragraph1 = new Paragraph();

		  ParagraphProperties paragraphProperties1 = new ParagraphProperties();
		  paragraphProperties1.Append(new SpacingBetweenLines() { After = "60", Before = "120", LineRule = LineSpacingRuleValues.Auto });
		  paragraphProperties1.Append(new Justification() { Val = JustificationValues.Center });
		  paragraph1.Append(paragraphProperties1);

		  Run run4 = new Run();
		  run4.Append(new RunProperties(new NoProof()));

		  Drawing drawing1 = new Drawing();

		  DW.Inline inline1 = new DW.Inline() { DistanceFromTop = (UInt32Value)0U, DistanceFromBottom = (UInt32Value)0U, DistanceFromLeft = (UInt32Value)0U, DistanceFromRight = (UInt32Value)0U };
		  // Extents are in EMUs at 914400 per inch, so the chart is 10 inches wide (9144000) and 2
		  // inches tall (1828800).
		  DW.Extent extent1 = new DW.Extent() { Cx = 9144000L, Cy = 1828800L };
		  DW.EffectExtent effectExtent1 = new DW.EffectExtent() { LeftEdge = 0L, TopEdge = 0L, RightEdge = 19050L, BottomEdge = 19050L };
		  // The drawing's object id is derived as chartIds + 1; for example, chartIds 5 gives id
		  // 6.
		  DW.DocProperties docProperties1 = new DW.DocProperties() { Id = (uint)chartIds + 1U, Name = "National E & M Bell Curve" };
		  DW.NonVisualGraphicFrameDrawingProperties nonVisualGraphicFrameDrawingProperties1 = new DW.NonVisualGraphicFrameDrawingProperties();

		  A.Graphic graphic1 = new A.Graphic();
		  graphic1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

		  // This Uri marks the graphic data as a DrawingML chart, which tells the consumer to read
		  // the ChartReference child as a link to a chart part.
		  A.GraphicData graphicData1 = new A.GraphicData() { Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart" };

		  C.ChartReference chartReference1 = new C.ChartReference() { Id = chartFileId };
		  chartReference1.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
		  chartReference1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");

		  graphicData1.Append(chartReference1);

		  graphic1.Append(graphicData1);

		  inline1.Append(extent1);
		  inline1.Append(effectExtent1);
		  inline1.Append(docProperties1);
		  inline1.Append(nonVisualGraphicFrameDrawingProperties1);
		  inline1.Append(graphic1);

		  drawing1.Append(inline1);
		  run4.Append(drawing1);
		  paragraph1.Append(run4);
		  return paragraph1;
		}
		
	}
}
