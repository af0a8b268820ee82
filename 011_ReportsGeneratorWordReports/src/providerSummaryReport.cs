/*
 * Builds a Word report that, for each office and each provider in it, lists every visit as a row
 * of header values plus points. Under the visits it shows two rounded-rectangle summaries: one for
 * coding accuracy, with optional RVU and points rows, and one for diagnosis and procedure
 * correctness. CreatePackage stores the data, adds the Points column to the page header and opens
 * the package. CreateParts fills the main part through GenerateMainDocumentPart1Content, then adds
 * headers, footers and finishing properties. For each provider, GenerateProviderTable supplies a
 * one-column frame of four rows that is filled by position, and
 * GenerateProviderSummaryRoundRectangle wraps each summary table in an inline shape whose id comes
 * from a counter shared by all providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Office2010.Word.DrawingCanvas;
using DocumentFormat.OpenXml.Office2010.Word.DrawingShape;
using static ReportsGenerator.WordReports.WordHeaders;
using static ReportsGenerator.DataLoading.OfficeInformation;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// One instance carries one report's data from CreatePackage through the generation methods;
    /// the report field is the only state it sets, and the generation methods read it rather than
    /// take it as a parameter.
    /// </summary>
    public class providerSummaryReport: BaseWordReport
    {
        /// <summary>
        /// Typed reference to the data passed to CreatePackage; it stays null until CreatePackage
        /// runs, so the private generation methods only work when reached from there.
        /// </summary>
        private providerSummaryData report;

        /// <summary>
        /// Value bundle of one provider's coding results, copied field by field from
        /// providerTotalsClass so GenerateProviderCodingSummary takes a single argument; the
        /// percentages arrive already computed and nothing here recalculates them.
        /// </summary>
        struct CodingTotals
        {
            /// <summary>
            /// Printed as the Total Visits figure; the accuracy counts below need not add up to it,
            /// which the footnote under the report states.
            /// </summary>
            public int visits;
            public int totalEM;
            /// <summary>
            /// Each count below is shown next to its matching percent field, as a count cell
            /// followed by a percent cell in the value row.
            /// </summary>
            public int accuratelyCoded;
            public int underCoded;
            public int overCoded;
            public int wrongCategory;
            /// <summary>
            /// Printed together with pointsTotal and pointsPercent only when points display is on.
            /// </summary>
            public int pointsAchieved;
            public int pointsTotal;
            /// <summary>
            /// Float percentages are printed with default ToString, so the current culture picks
            /// the decimal mark and no rounding is applied in this class.
            /// </summary>
            public float pointsPercent;
            public float overCodedPercent;
            public float underCodedPercent;
            public float wrongCategoryPercent;
            /// <summary>
            /// RVU totals print with Double.ToString and appear only when work RVU totals are
            /// switched on.
            /// </summary>
            public Double providerRVUs;
            public Double userRVUs;
            public float accuratelyCodedPercent;
        }

        /// <summary>
        /// One provider's diagnosis and procedure counts with their ready-made percentages; each
        /// correct or incorrect figure becomes a count cell followed by a percent cell in
        /// GenerateProviderDiagnosisProceduresSummaryTable.
        /// </summary>
        struct ServicesTotals
        {
            /// <summary>
            /// The two totals get one cell each; the correct and incorrect figures below get two
            /// cells each.
            /// </summary>
            public int diagnoses;
            public int procedures;
            public int diagnosesCorrect;
            public int proceduresCorrect;
            public int diagnosesIncorrect;
            public int proceduresIncorrect;
            /// <summary>
            /// Percent fields are printed as they are with a % appended, so any rounding must
            /// already be done in the source data.
            /// </summary>
            public float percentDiagnosesCorrect;
            public float percentProceduresCorrect;
            public float percentDiagnosesIncorrect;
            public float percentProceduresIncorrect;
        }


        /// <summary>
        /// Entry point. It needs a fully loaded providerSummaryData and must run before any
        /// generation method, since those read the report field.
        /// </summary>
        public void CreatePackage(string filePath, providerSummaryData a)
        {
            // baseReportData serves the shared base routines while report keeps the typed
            // reference; both refer to the same object.
            baseReportData = a;
            this.report = a;

            LoadSelectedPageHeaderColumns(); 
            // The Points header is added after LoadSelectedPageHeaderColumns so it lands last.
            // This matches each visit row, which adds its points value after the selected header
            // values, and both use width 3.
            this.pageHeaderColumns.Add(new HeaderValues("Points", 3));

            // Disposing the package at the end of the using block writes and closes the document
            // at filePath.
            using (WordprocessingDocument package = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(package);
            }
        }

        // Adds child parts and generates content of the specified part.
        private void CreateParts(WordprocessingDocument document)
        {
            // The header and footer step receives this same part, so the body is generated into it
            // first and the part is then passed on.
            MainDocumentPart mainDocPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocPart1);


            // Runs after mainDocPart1.Document has been assigned, so the body, including its
            // closing section properties, is already in place when headers and footers are added.
            AddDefaultHeaderFooter(mainDocPart1, true);

            //Finish create report part and setup extended properties for the document
            FinishReport(document);
        }

        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            // Starts from the shared standard document element and gives it a new body, which is
            // filled in office order, then provider order, then visit order.
            Document document = WordReportParts.GenerateStandardDocument();

            Body body = new Body();
            // Running id for the drawing shapes. Each summary shape takes the current value and
            // the counter then moves on by 2, so with two providers the shapes get 10000, 10002,
            // 10004 and 10006. It is declared outside the office loop so ids do not repeat across
            // offices.
            UInt32Value providerRoundRectangleIds = 10000;

            // Offices come out in the dictionary's enumeration order, and providers in the order
            // of each office's providerVisitList.
            foreach (KeyValuePair<string, officeData> officeEntry in report.officeData.dictOffices)
            {
                // An office heading table and a spacer paragraph are added only when there is more
                // than one office; with a single office the providers follow straight on.
                if (report.officeData.dictOffices.Count > 1)
                {
                    // The office heading uses fill and accent colors passed as hex strings.
                    body.Append(WordTables.GenerateOfficeTable(officeEntry.Value, "232369", "D7FCFE"));
                    body.Append(WordParagraphs.GenerateSpaceParagraph());
                }

                foreach (ProviderClassVisits providerTotalsData in officeEntry.Value.providerVisitList)
                {
                    // Each entry is cast to the summary-specific totals class; an entry of any
                    // other ProviderClassVisits type raises InvalidCastException here.
                    providerSummaryData.providerTotalsClass provTotals = (providerSummaryData.providerTotalsClass)providerTotalsData;

                    // Fresh frame table per provider. Its children are, in order, properties,
                    // grid, the header row and three blank rows, and the ElementAt calls below
                    // depend on that order.
                    Table providerTable = GenerateProviderTable();

                    // Index 2 is the header row, and index 1 inside that row is taken as its cell;
                    // the provider's name goes there as the title.
                    providerTable.ElementAt(2).ElementAt(1).Append(WordParagraphs.GenerateProviderTitleParagraph(provTotals.providerName));

                    // Each visit becomes one nested table inside the first blank row (index 3), in
                    // visitList order.
                    foreach (LoadVisitData visit in provTotals.visitList)
                    {
                        // Cells for this visit, built in the same order as report.headerColumns so
                        // each value sits under its page heading.
                        List<HeaderValues> headerValues = new List<HeaderValues>();

                        if (report.headerColumns.Count > 0)
                        {
                            foreach (string headerColumn in report.headerColumns)
                            {
                                string visitHeaderValue;

                                // A header column the visit has no value for is skipped, so that
                                // visit's row has fewer cells than the page header. Values that
                                // are found are passed through GetHeaderData and given the column
                                // width from pageHeaderWidth.
                                if (visit.HeaderVariables.TryGetValue(headerColumn, out visitHeaderValue))
                                    headerValues.Add(new HeaderValues(visit.GetHeaderData(visitHeaderValue), pageHeaderWidth[headerColumn]));
                            }
                        }
                        // Points always come last with width 3, matching the Points header that
                        // CreatePackage appends.
                        headerValues.Add(new HeaderValues(visit.points.ToString(), 3));

                        string visitShading;

                        // Shading depends on whether the visit is sick or preventative; the last
                        // argument is true for every visit in this report.
                        visitShading = WordReportUtilities.GetVisitColor(visit.isSickVisit, visit.isPreventativeVisit, true);

                        providerTable.ElementAt(3).ElementAt(1).Append(WordTables.GenerateVisitDataTable(headerValues, visitShading));
                    }

                    // Closing paragraph after the last nested visit table. Word expects a table
                    // cell's content to end with a paragraph, and this one also spaces the visit
                    // list from the summary below.
                    providerTable.ElementAt(3).ElementAt(1).Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));

                    //Coding Totals
                    CodingTotals codingTotals = new CodingTotals();
                    // Coding figures are copied, not computed: counts and percentages come
                    // straight from provTotals.
                    codingTotals.visits = provTotals.totalVisits;
                    codingTotals.totalEM = provTotals.totalEM;
                    codingTotals.accuratelyCoded = provTotals.totalAccuratelyCoded;
                    codingTotals.accuratelyCodedPercent = provTotals.percentAccuratelyCoded;
                    codingTotals.underCoded = provTotals.totalUnderCoded;
                    codingTotals.underCodedPercent = provTotals.percentUnderCoded;
                    codingTotals.overCoded = provTotals.totalOverCoded;
                    codingTotals.overCodedPercent = provTotals.percentOverCoded;
                    codingTotals.wrongCategory = provTotals.totalWrongCategory;
                    codingTotals.wrongCategoryPercent = provTotals.percentWrongCategory;

                    // RVU values keep their double precision here and are formatted only when
                    // printed.
                    codingTotals.providerRVUs = provTotals.providerRVUs;
                    codingTotals.userRVUs = provTotals.userRVUs;

                    // Points are copied even when points display is off; the table only prints
                    // them when showPoints is true.
                    codingTotals.pointsAchieved = provTotals.totalPoints;
                    codingTotals.pointsTotal = provTotals.totalPossiblePoints;
                    codingTotals.pointsPercent = provTotals.percentTotalPoints;

                    bool useLargerShape;

                    // The taller shape is used when either optional figure (points or RVU totals)
                    // will be drawn, because GenerateProviderCodingSummary then adds three more
                    // rows to the table inside it.
                    if ((report.reportData.displayPoints.Value == true) || (report.reportData.displayWorkRVUTotals.Value == true))
                        useLargerShape = true;
                    else
                        useLargerShape = false;

                    // The same two flags choose the rows in the table here and, through
                    // useLargerShape, the shape height, so the two must stay in step.
                    Table summaryTable = GenerateProviderCodingSummary(codingTotals, report.reportData.displayWorkRVUTotals.Value, report.reportData.displayPoints.Value);

                    // The coding summary goes into the second blank row (index 4), wrapped in an
                    // inline rounded rectangle that takes the current id.
                    providerTable.ElementAt(4).ElementAt(1).Append(GenerateProviderSummaryRoundRectangle(summaryTable, providerRoundRectangleIds, useLargerShape));

                    // Move past the id just used before the next shape takes one.
                    providerRoundRectangleIds = providerRoundRectangleIds + 2;

                    //DiagnosesProceduresSummary
                    ServicesTotals totals = new ServicesTotals();
                    // Diagnosis and procedure figures are likewise copied as they are from
                    // provTotals.
                    totals.diagnoses = provTotals.totalDiagnoses;
                    totals.procedures = provTotals.totalProcedures;
                    totals.diagnosesCorrect = provTotals.totalDiagnosesCorrect;
                    totals.proceduresCorrect = provTotals.totalProceduresCorrect;
                    totals.diagnosesIncorrect = provTotals.totalDiagnosesIncorrect;
                    totals.proceduresIncorrect = provTotals.totalProceduresIncorrect;
                    totals.percentDiagnosesCorrect = provTotals.percentDiagnosesCorrect;
                    totals.percentProceduresCorrect = provTotals.percentProceduresCorrect;
                    totals.percentDiagnosesIncorrect = provTotals.percentDiagnosesIncorrect;
                    totals.percentProceduresIncorrect = provTotals.percentProceduresIncorrect;

                    // This table always has two rows, so its shape is always the short one
                    // (false).
                    Table diagProceduresRoundRec = GenerateProviderDiagnosisProceduresSummaryTable(totals);

                    // The third blank row (index 5) holds the diagnosis and procedure shape.
                    providerTable.ElementAt(5).ElementAt(1).Append(GenerateProviderSummaryRoundRectangle(diagProceduresRoundRec, providerRoundRectangleIds, false));
                    // Advance again so the next provider's first shape gets a new id.
                    providerRoundRectangleIds = providerRoundRectangleIds + 2;

                    // The frame is added to the body only after all of its rows are filled; three
                    // spacer paragraphs then separate it from the next provider, or from the
                    // footnote after the last one.
                    body.Append(providerTable);
                    body.Append(WordParagraphs.GenerateSpaceParagraph());
                    body.Append(WordParagraphs.GenerateSpaceParagraph());
                    body.Append(WordParagraphs.GenerateSpaceParagraph());
                }
            }

            // Footnote placed once under all providers. Its red asterisk matches the asterisks on
            // the four coding labels in GenerateProviderCodingSummary.
            Paragraph asQuestionParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            // Left indent of 500 twentieths of a point (25 pt) sets the note in from the margin.
            asQuestionParagraph.ParagraphProperties.Indentation = new Indentation { Left = "500" };

            Run asQuestionRun = WordReportParts.GenerateStandardRun("15", true);
            // Preserve writes xml:space="preserve", so spaces at the ends of the text are kept.
            asQuestionRun.Append(new Text("Combined number of Accurately, Under, Over, and WC can exceed number of Total Visits. WC may also be counted as Under or Over Coded.") { Space = SpaceProcessingModeValues.Preserve });

            // The asterisk is appended before the text run so it comes first on the line.
            asQuestionParagraph.Append(WordReportParts.GenerateRedAsterik("15"));
            asQuestionParagraph.Append(asQuestionRun);

            body.Append(asQuestionParagraph);
            // Summary title and the report's free-text comments follow the footnote.
            body.Append(WordParagraphs.GenerateSummaryCommentsTitle());
            body.Append(WordParagraphs.GenerateSummaryCommentsParagraph(report.summaryComments));

            // Section properties are appended after every paragraph and table, because in
            // WordprocessingML the body's sectPr must be its last child.
            AddDefaultSectionProperties(body, true);
            document.Append(body);

            // Assigning the finished Document to the part is what puts the content into the
            // package.
            mainDocumentPart1.Document = document;
        }

        /// <summary>
        /// Builds an empty one-column frame: a header row with a bottom rule for the provider
        /// title, then three identical blank rows for the visits, the coding summary and the
        /// diagnosis and procedure summary. The caller fills these rows by position, so adding,
        /// removing or reordering rows here means changing every ElementAt index in
        /// GenerateMainDocumentPart1Content.
        /// </summary>
        private Table GenerateProviderTable()
        {
            Table table = new Table();

            //Table Grid - Cell Sizes
            TableGrid gridTable = new TableGrid();
            // Single grid column 10600 twentieths of a point (530 pt) wide.
            GridColumn gc1 = new GridColumn {Width = "10600"};

            gridTable.Append(new OpenXmlElement[] { gc1 });

            //Table Defaults
            TableProperties defaultTbProperties = new TableProperties();

            // TableProperties children are appended in the order the schema lists them (style,
            // width, justification, borders, shading, margins, look); appending them in another
            // order can make the file invalid.
            defaultTbProperties.Append(new OpenXmlElement[] { new TableStyle { Val = "TableGrid" } });
            // Type Pct with 5000 means 100%, since percentage widths are counted in fiftieths of a
            // percent.
            defaultTbProperties.Append(new OpenXmlElement[] { new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct } });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableJustification() { Val = TableRowAlignmentValues.Left } });
            defaultTbProperties.Append(new OpenXmlElement[] { WordTables.GenerateOutsideTableBorders("BFBFBF", 8) });
            // Fill DEFADE is set for the whole table; the header and blank cells set the same fill
            // again at cell level.
            defaultTbProperties.Append(new OpenXmlElement[] { new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "DEFADE" } });
            defaultTbProperties.Append(new OpenXmlElement[] { WordTables.GenerateZeroDefaultMargins() });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableLook() { Val = "04A0", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true } });

            //End Default Table Properties====================================

            //Start Row 1

            TableRow headerRow = WordTables.GenerateStandardRow("0", 240, false);

            TableCell headerCell = WordTables.GenerateStandardCell("5000", 1);


            // Properties of the cell returned by GenerateStandardCell are changed in place rather
            // than replaced.
            TableCellProperties headerCellProperties = headerCell.TableCellProperties;

            headerCellProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "DEFADE" };

            TableCellBorders headerCellBorders = new TableCellBorders();

            // Top, left and right are set to Nil so only the bottom rule shows under the title;
            // cell borders take precedence over the table's outside borders on those sides.
            headerCellBorders.Append(new OpenXmlElement[] { new TopBorder() { Val = BorderValues.Nil } });
            headerCellBorders.Append(new OpenXmlElement[] { new LeftBorder() { Val = BorderValues.Nil } });
            // Bottom rule: single line in 404040 with theme tint BF, size 12 eighths of a point
            // (1.5 pt).
            headerCellBorders.Append(new OpenXmlElement[] { new BottomBorder {Val = BorderValues.Single, Color = "404040", ThemeTint = "BF", Size = 12, Space = 0} });
            headerCellBorders.Append(new OpenXmlElement[] { new RightBorder() { Val = BorderValues.Nil } });

            headerCell.TableCellProperties.TableCellBorders = headerCellBorders;

            headerRow.Append(new OpenXmlElement[] { headerCell });
            //Standard Shaded Header End

            TableRow rowBlank = WordTables.GenerateStandardRow("0", 240, false);

            // One blank cell is built once and cloned, so the three body rows share formatting but
            // no elements.
            TableCell cellBlank = WordTables.GenerateStandardCell("5000", 1);

            TableCellProperties cellPropertiesBlank = cellBlank.TableCellProperties;

            cellPropertiesBlank.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = "DEFADE" };

            // Cloning follows the SDK rule that an element can have only one parent; cellBlank and
            // rowBlank themselves are never inserted, only their copies.
            rowBlank.Append(new OpenXmlElement[] { cellBlank.CloneNode(true) });

            //Build Table
            table.Append(new OpenXmlElement[] { defaultTbProperties });
            // The grid follows the properties, as the schema orders tblPr, then tblGrid, then
            // rows. This fixes child indexes 0 and 1 and puts the header row at index 2.
            table.Append(new OpenXmlElement[] { gridTable });

            table.Append(new OpenXmlElement[] { headerRow });

            // Rows at indexes 3, 4 and 5 hold the visit list, the coding summary shape and the
            // diagnosis and procedure shape. Deep clones give each row its own cell, so content
            // added to one row does not appear in another.
            table.Append(new OpenXmlElement[] { rowBlank.CloneNode(true) });
            table.Append(new OpenXmlElement[] { rowBlank.CloneNode(true) });
            table.Append(new OpenXmlElement[] { rowBlank.CloneNode(true) });

            return table;
        }

        /// <summary>
        /// Wraps summaryTable in an inline rounded rectangle inside one centered paragraph, written
        /// as mc:AlternateContent. The Choice holds a 2010 wordprocessing shape for readers that
        /// support the wps namespace, and the Fallback holds a VML roundrect for readers that do
        /// not. Both forms carry the table, so the Fallback gets the element passed in and the
        /// shape gets a deep clone. The id becomes the drawing's DocProperties Id and the suffix of
        /// the VML id, so the caller must pass a value no other shape in the document uses. Width
        /// is fixed; useLargerShape only picks the height.
        /// </summary>
        private Paragraph GenerateProviderSummaryRoundRectangle(Table summaryTable, UInt32Value providerRoundRectangleIds, bool useLargerShape)
        {
            long imageEdge;
            string pointsHeight;

            if (useLargerShape == true)
            {
                // 667512 EMU is 52.56 pt at 12700 EMU per point, the same height written into the
                // VML style, and leaves room for the five-row coding table.
                imageEdge = 667512;
                pointsHeight = "52.56";
            }
            else
            {
                // 329184 EMU is about 25.9 pt, enough for a two-row table.
                imageEdge = 329184;
                pointsHeight = "25.9";
            }

            Paragraph paragraph = new Paragraph() ;

            ParagraphProperties paragraphProperties = new ParagraphProperties();

            // 60 twentieths of a point (3 pt) of space before the shape and none after.
            paragraphProperties.Append(new OpenXmlElement[] { new SpacingBetweenLines() { Before = "60", After = "0" } });

            paragraphProperties.Append(new OpenXmlElement[] { new Justification() { Val = JustificationValues.Center } });

            // A single run carries the whole AlternateContent, so the shape sits in the paragraph
            // like a character.
            Run run = WordReportParts.GenerateStandardRun("16");

            AlternateContent alternateContent = new AlternateContent();

            // Readers that understand the wps namespace use this branch; others use the Fallback
            // below.
            AlternateContentChoice alternateContentChoice1 = new AlternateContentChoice() { Requires = "wps" };

            Drawing drawing = new Drawing();

            // Inline placement with zero distance on every side makes the shape flow within the
            // text line instead of floating.
            DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline inlineImage = new DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline() { DistanceFromTop = (UInt32Value)0U, DistanceFromBottom = (UInt32Value)0U, DistanceFromLeft = (UInt32Value)0U, DistanceFromRight = (UInt32Value)0U };
            // Cx 6748272 EMU is 531.36 pt, the same width written into the VML style; Cy is the
            // height chosen above.
            DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent extent = new DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent() { Cx = (Int64Value)6748272L, Cy = imageEdge };
            // Extra room of 11430 EMU (0.9 pt) on the right and 26670 EMU (2.1 pt) at the bottom
            // is reserved around the shape for effects.
            DocumentFormat.OpenXml.Drawing.Wordprocessing.EffectExtent effectExtent = new DocumentFormat.OpenXml.Drawing.Wordprocessing.EffectExtent() { LeftEdge = (Int64Value)0L, TopEdge = (Int64Value)0L, RightEdge = (Int64Value)11430L, BottomEdge = (Int64Value)26670L };

            // This Id must be unique among drawing objects in the document; the caller's counter
            // provides it, e.g. 10000 for the first provider's coding shape.
            DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties docProperties1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties() { Id = providerRoundRectangleIds, Name = "Rounded Rectangle" };

            DocumentFormat.OpenXml.Drawing.Wordprocessing.NonVisualGraphicFrameDrawingProperties nonVisualGraphicFrameDrawingProperties1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.NonVisualGraphicFrameDrawingProperties();
            DocumentFormat.OpenXml.Drawing.GraphicFrameLocks graphicFrameLocks1 = new DocumentFormat.OpenXml.Drawing.GraphicFrameLocks();

            // The DrawingML main namespace is declared on each element that writes a: children.
            graphicFrameLocks1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            nonVisualGraphicFrameDrawingProperties1.Append(new OpenXmlElement[] { graphicFrameLocks1 });

            DocumentFormat.OpenXml.Drawing.Graphic graphic = new DocumentFormat.OpenXml.Drawing.Graphic();
            graphic.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            // This URI marks the graphic data as a 2010 wordprocessing shape, which is what the
            // wps requirement on the Choice refers to.
            DocumentFormat.OpenXml.Drawing.GraphicData graphicData = new DocumentFormat.OpenXml.Drawing.GraphicData() { Uri = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape" };

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.WordprocessingShape wordprocessingShape = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.WordprocessingShape();

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.NonVisualDrawingShapeProperties nonVisualDrawingShapeProperties1 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.NonVisualDrawingShapeProperties();

            DocumentFormat.OpenXml.Drawing.ShapeLocks shapeLocks1 = new DocumentFormat.OpenXml.Drawing.ShapeLocks() { NoChangeArrowheads = true };

            nonVisualDrawingShapeProperties1.Append(new OpenXmlElement[] { shapeLocks1 });

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.ShapeProperties shapeProperties1 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.ShapeProperties() { BlackWhiteMode = DocumentFormat.OpenXml.Drawing.BlackWhiteModeValues.Auto };

            DocumentFormat.OpenXml.Drawing.Transform2D transform2D = new DocumentFormat.OpenXml.Drawing.Transform2D();
            DocumentFormat.OpenXml.Drawing.Offset offset1 = new DocumentFormat.OpenXml.Drawing.Offset() { X = 0L, Y = 0L };
            // Extents repeat the inline extent, so the shape's own size matches its layout box.
            DocumentFormat.OpenXml.Drawing.Extents extents1 = new DocumentFormat.OpenXml.Drawing.Extents() { Cx = 6748272L, Cy = imageEdge };

            transform2D.Append(new OpenXmlElement[] { offset1 });
            transform2D.Append(new OpenXmlElement[] { extents1 });

            // Preset roundRect; the adj guide of 10000 sets the corner radius to 10000/100000, a
            // tenth of the shorter side.
            DocumentFormat.OpenXml.Drawing.PresetGeometry presetGeometry1 = new DocumentFormat.OpenXml.Drawing.PresetGeometry() { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.RoundRectangle };

            DocumentFormat.OpenXml.Drawing.AdjustValueList adjustValueList1 = new DocumentFormat.OpenXml.Drawing.AdjustValueList();
            DocumentFormat.OpenXml.Drawing.ShapeGuide shapeGuide1 = new DocumentFormat.OpenXml.Drawing.ShapeGuide() { Name = "adj", Formula = "val 10000" };

            adjustValueList1.Append(new OpenXmlElement[] { shapeGuide1 });

            presetGeometry1.Append(new OpenXmlElement[] { adjustValueList1 });

            // Fill and outline share color D6DBE0, so the edge blends with the fill.
            DocumentFormat.OpenXml.Drawing.SolidFill solidFill1 = new DocumentFormat.OpenXml.Drawing.SolidFill();
            DocumentFormat.OpenXml.Drawing.RgbColorModelHex rgbColorModelHex1 = new DocumentFormat.OpenXml.Drawing.RgbColorModelHex() { Val = "D6DBE0" };

            solidFill1.Append(new OpenXmlElement[] { rgbColorModelHex1 });

            // Outline width 19050 EMU is 1.5 pt; Round gives rounded line joins, and the head and
            // tail ends take their defaults.
            DocumentFormat.OpenXml.Drawing.Outline outline1 = new DocumentFormat.OpenXml.Drawing.Outline() { Width = 19050 };

            DocumentFormat.OpenXml.Drawing.SolidFill solidFill2 = new DocumentFormat.OpenXml.Drawing.SolidFill();
            DocumentFormat.OpenXml.Drawing.RgbColorModelHex rgbColorModelHex2 = new DocumentFormat.OpenXml.Drawing.RgbColorModelHex() { Val = "D6DBE0" };

            solidFill2.Append(new OpenXmlElement[] { rgbColorModelHex2 });

            outline1.Append(new OpenXmlElement[] { solidFill2 });
            outline1.Append(new OpenXmlElement[] { new DocumentFormat.OpenXml.Drawing.Round() });
            outline1.Append(new OpenXmlElement[] { new DocumentFormat.OpenXml.Drawing.HeadEnd() });
            outline1.Append(new OpenXmlElement[] { new DocumentFormat.OpenXml.Drawing.TailEnd() });

            // Shape properties keep schema order: transform, geometry, fill, then outline.
            shapeProperties1.Append(new OpenXmlElement[] { transform2D });
            shapeProperties1.Append(new OpenXmlElement[] { presetGeometry1 });
            shapeProperties1.Append(new OpenXmlElement[] { solidFill1 });
            shapeProperties1.Append(new OpenXmlElement[] { outline1 });

            // The Fallback branch repeats the same box in VML for readers that ignore the Choice.
            AlternateContentFallback alternateContentFallback = new AlternateContentFallback();

            Picture picture = new Picture();

            // The VML form repeats the geometry in points: width 531.36 pt and the height picked
            // above, filled with d6dbe0. ArcSize 6554f is 6554/65536, about one tenth, close to
            // the adj value in the DrawingML branch. The id becomes e.g. statsRect10000.
            DocumentFormat.OpenXml.Vml.RoundRectangle roundRectangle1 = new DocumentFormat.OpenXml.Vml.RoundRectangle() { Id = "statsRect" + (providerRoundRectangleIds), Style = "width:531.36pt;height:" + pointsHeight + "pt;visibility:visible;mso-wrap-style:square;mso-left-percent:-10001;mso-top-percent:-10001;mso-position-horizontal:absolute;mso-position-horizontal-relative:char;mso-position-vertical:absolute;mso-position-vertical-relative:line;mso-left-percent:-10001;mso-top-percent:-10001;v-text-anchor:top", OptionalString = "_x0000_s1026", FillColor = "#d6dbe0", StrokeColor = "#e4e7eb", ArcSize = "6554f" };
            // Inset puts 1.5 pt above the text and none elsewhere, like TopInset 19050 EMU in
            // TextBodyProperties.
            DocumentFormat.OpenXml.Vml.TextBox textBox1 = new DocumentFormat.OpenXml.Vml.TextBox() { Inset = "0,1.5pt,0,0" };

            DocumentFormat.OpenXml.Wordprocessing.TextBoxContent textBoxContent1 = new DocumentFormat.OpenXml.Wordprocessing.TextBoxContent();

            // The original summaryTable is placed here. The Choice branch gets a clone, because
            // appending an element that already has a parent throws in the SDK.
            textBoxContent1.Append(new OpenXmlElement[] { summaryTable });

            textBox1.Append(new OpenXmlElement[] { textBoxContent1 });

            roundRectangle1.Append(new OpenXmlElement[] { textBox1 });
            roundRectangle1.Append(new OpenXmlElement[] { new DocumentFormat.OpenXml.Vml.Wordprocessing.AnchorLock() });

            picture.Append(new OpenXmlElement[] { roundRectangle1 });

            alternateContentFallback.Append(new OpenXmlElement[] { picture });

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBoxInfo2 textBoxInfo22 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBoxInfo2();

            DocumentFormat.OpenXml.Wordprocessing.TextBoxContent textBoxContent2 = new DocumentFormat.OpenXml.Wordprocessing.TextBoxContent();
            // Deep clone, so this copy and the Fallback's table are separate trees with identical
            // content.
            textBoxContent2.Append(new OpenXmlElement[] { summaryTable.CloneNode(true) });

            textBoxInfo22.Append(new OpenXmlElement[] { textBoxContent2 });

            // Text body is horizontal, square-wrapped and top-anchored, with a 1.5 pt top inset
            // (19050 EMU) and no other insets.
            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBodyProperties textBodyProperties1 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBodyProperties() { Rotation = 0, Vertical = DocumentFormat.OpenXml.Drawing.TextVerticalValues.Horizontal, Wrap = DocumentFormat.OpenXml.Drawing.TextWrappingValues.Square, LeftInset = 0, TopInset = 19050, RightInset = 0, BottomInset = 0, Anchor = DocumentFormat.OpenXml.Drawing.TextAnchoringTypeValues.Top, AnchorCenter = false, UpRight = true };
            // NoAutoFit keeps the shape at its set height rather than resizing it to fit the
            // table, which is why the caller must pick the right height.
            textBodyProperties1.Append(new OpenXmlElement[] { new DocumentFormat.OpenXml.Drawing.NoAutoFit() });

            // Children go in schema order: non-visual properties, shape properties, text box, then
            // body properties.
            wordprocessingShape.Append(new OpenXmlElement[] { nonVisualDrawingShapeProperties1 });
            wordprocessingShape.Append(new OpenXmlElement[] { shapeProperties1 });
            wordprocessingShape.Append(new OpenXmlElement[] { textBoxInfo22 });
            wordprocessingShape.Append(new OpenXmlElement[] { textBodyProperties1 });

            graphicData.Append(new OpenXmlElement[] { wordprocessingShape });

            graphic.Append(new OpenXmlElement[] { graphicData });

            inlineImage.Append(new OpenXmlElement[] { extent });
            inlineImage.Append(new OpenXmlElement[] { effectExtent });
            inlineImage.Append(new OpenXmlElement[] { docProperties1 });
            inlineImage.Append(new OpenXmlElement[] { nonVisualGraphicFrameDrawingProperties1 });
            // Inline children follow the schema order of extent, effect extent, doc properties,
            // frame properties, then graphic.
            inlineImage.Append(new OpenXmlElement[] { graphic });

            drawing.Append(new OpenXmlElement[] { inlineImage });

            alternateContentChoice1.Append(new OpenXmlElement[] { drawing });

            // Choice comes before Fallback, as AlternateContent requires.
            alternateContent.Append(new OpenXmlElement[] { alternateContentChoice1 });
            alternateContent.Append(new OpenXmlElement[] { alternateContentFallback });

            run.Append(new OpenXmlElement[] { alternateContent });

            // Paragraph properties must be the paragraph's first child, so they are appended
            // before the run.
            paragraph.Append(new OpenXmlElement[] { paragraphProperties });

            paragraph.Append(new OpenXmlElement[] { run });

            return paragraph;
        }

        /// <summary>
        /// Builds a two-row table: a row of six labels and a row of ten values. The two totals get
        /// one cell each, and the correct and incorrect figures for diagnoses and procedures each
        /// get a count cell and a percent cell. It reads only its argument, so it is static.
        /// </summary>
        private static Table GenerateProviderDiagnosisProceduresSummaryTable(ServicesTotals totals)
        {
            Table table = new Table();

            TableProperties defaultTbProperties = new TableProperties();

            // Full width, centered, with no borders, zero cell spacing and zero cell margins, so
            // the table fills the shape it is placed in.
            defaultTbProperties.Append(new OpenXmlElement[] { new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct } });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableJustification() { Val = TableRowAlignmentValues.Center } });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa } });
            defaultTbProperties.Append(new OpenXmlElement[] { WordTables.GenerateNoTableBorders() });
            defaultTbProperties.Append(new OpenXmlElement[] { WordTables.GenerateZeroDefaultMargins() });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true } });

            //End Default Table Properties==========================================

            string[] columns = "1900,1075,1075,1075,1075,2200,1075,1350,1099,1075".Split(',');

            // Ten grid widths in twentieths of a point, in the order total diagnoses, diagnoses
            // correct count and percent, diagnoses incorrect count and percent, total procedures,
            // and the two procedure pairs.
            table.Append(new OpenXmlElement[] { defaultTbProperties });
            table.Append(new OpenXmlElement[] { WordTables.GenerateTableGrid(columns) });

            //Table Header
            TableRow tableHeader = WordTables.GenerateStandardRow("0", 230, true);

            Paragraph headerParagraph;

            //Total Diagnoses Colum-Begin

            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");
            // headerParagraph is reused for every cell, but a fresh paragraph is assigned before
            // each use, because the previous one is already parented by its cell.
            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell totalDiagnosesCell = WordTables.GenerateStandardCell("300", 1);

            Run totalDiagnosesRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            totalDiagnosesRun.Append(new Text("Total Diagnoses") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { totalDiagnosesRun });
            totalDiagnosesCell.Append(new OpenXmlElement[] { headerParagraph });

            tableHeader.Append(new OpenXmlElement[] { totalDiagnosesCell });


            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");
            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            // Second arguments across the label cells are 1, 2, 2, 1, 2, 2, which add up to 10,
            // the number of grid columns and of cells in the value row; each label with 2 sits
            // above a count and its percent.
            TableCell diagnosesCorrectCell = WordTables.GenerateStandardCell("350", 2);

            Run diagnosesCorrectRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            diagnosesCorrectRun.Append(new Text("Diagnoses Correct") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { diagnosesCorrectRun });
            diagnosesCorrectCell.Append(new OpenXmlElement[] { headerParagraph });

            tableHeader.Append(new OpenXmlElement[] { diagnosesCorrectCell });


            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");
            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell diagnosesIncorrectCell = WordTables.GenerateStandardCell("350", 2);

            Run diagnosesIncorrectRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            diagnosesIncorrectRun.Append(new Text("Diagnoses Incorrect") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { diagnosesIncorrectRun });
            diagnosesIncorrectCell.Append(new OpenXmlElement[] { headerParagraph });

            tableHeader.Append(new OpenXmlElement[] { diagnosesIncorrectCell });


            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");
            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell totalProceduresCell = WordTables.GenerateStandardCell("700", 1);

            Run totalProceduresRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            totalProceduresRun.Append(new Text("Total Procedures (+)") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { totalProceduresRun });
            totalProceduresCell.Append(new OpenXmlElement[] { headerParagraph });

            tableHeader.Append(new OpenXmlElement[] { totalProceduresCell });


            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");
            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell proceduresCorrectCell = WordTables.GenerateStandardCell("350", 2);

            Run proceduresCorrectRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            proceduresCorrectRun.Append(new Text("Procedures Correct") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { proceduresCorrectRun });
            proceduresCorrectCell.Append(new OpenXmlElement[] { headerParagraph });

            tableHeader.Append(new OpenXmlElement[] { proceduresCorrectCell });


            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell proceduresIncorrectCell = WordTables.GenerateStandardCell("350", 2);

            Run proceduresIncorrectRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            proceduresIncorrectRun.Append(new Text("Procedures Incorrect") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { proceduresIncorrectRun });
            proceduresIncorrectCell.Append(new OpenXmlElement[] { headerParagraph });

            tableHeader.Append(new OpenXmlElement[] { proceduresIncorrectCell });


            // The label row is complete with six cells and is appended before the value row.
            table.Append(new OpenXmlElement[] { tableHeader });

            //Table Total Row

            TableRow tableTotals = WordTables.GenerateStandardRow("0", 210, true);

            //Total Diagnoses Cell - Begin
            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell totalDiagnosesCellTotal = WordTables.GenerateStandardCell("600", 1);

            Run totalDiagnosesRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            // Counts are ints printed without digit grouping, e.g. 1234 rather than 1,234.
            totalDiagnosesRunTotal.Append(new Text(totals.diagnoses.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { totalDiagnosesRunTotal });
            totalDiagnosesCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { totalDiagnosesCellTotal });
            //Total Diagnoses Cell - End

            //Diagnoses Correct - Begin
            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell diagnosesCorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            Run diagnosesCorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            diagnosesCorrectRunTotal.Append(new Text(totals.diagnosesCorrect.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { diagnosesCorrectRunTotal });
            diagnosesCorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { diagnosesCorrectCellTotal });

            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            // The variable is pointed at a new cell for the percent; the count cell has already
            // been appended, so reusing the name does not move it.
            diagnosesCorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            diagnosesCorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            // Percent cells append % to float.ToString(), so 66.66667 prints as 66.66667%; any
            // rounding must happen before the value reaches this class.
            diagnosesCorrectRunTotal.Append(new Text(totals.percentDiagnosesCorrect.ToString() + "%") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { diagnosesCorrectRunTotal });
            diagnosesCorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { diagnosesCorrectCellTotal });
            //Diagnoses Correct - End

            //Diagnoses Incorrect - Begin
            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell diagnosesIncorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            Run diagnosesIncorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            diagnosesIncorrectRunTotal.Append(new Text(totals.diagnosesIncorrect.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { diagnosesIncorrectRunTotal });
            diagnosesIncorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { diagnosesIncorrectCellTotal });

            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            diagnosesIncorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            diagnosesIncorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            diagnosesIncorrectRunTotal.Append(new Text(totals.percentDiagnosesIncorrect.ToString() + "%") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { diagnosesIncorrectRunTotal });
            diagnosesIncorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { diagnosesIncorrectCellTotal });
            //Diagnoses Incorrect - End

            //Total Procedures - Begin
            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            // Total procedures takes a single value cell, matching its single-width label above.
            TableCell totalProceduresCellTotal = WordTables.GenerateStandardCell("700", 1);

            Run totalProceduresRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            totalProceduresRunTotal.Append(new Text(totals.procedures.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { totalProceduresRunTotal });
            totalProceduresCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { totalProceduresCellTotal });

            //Total Procedures - End

            //Procedures Correct - Begin
            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            // Procedure pairs follow the same count-then-percent order as the diagnosis pairs.
            TableCell proceduresCorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            Run proceduresCorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            proceduresCorrectRunTotal.Append(new Text(totals.proceduresCorrect.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { proceduresCorrectRunTotal });
            proceduresCorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { proceduresCorrectCellTotal });


            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            proceduresCorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            proceduresCorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            proceduresCorrectRunTotal.Append(new Text(totals.percentProceduresCorrect.ToString() + "%") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { proceduresCorrectRunTotal });
            proceduresCorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { proceduresCorrectCellTotal });
            //Procedures Correct - End

            //Procedures Incorrect - Begin
            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell proceduresIncorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            Run proceduresIncorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            proceduresIncorrectRunTotal.Append(new Text(totals.proceduresIncorrect.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { proceduresIncorrectRunTotal });
            proceduresIncorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            tableTotals.Append(new OpenXmlElement[] { proceduresIncorrectCellTotal });

            headerParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            headerParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            proceduresIncorrectCellTotal = WordTables.GenerateStandardCell("350", 1);

            proceduresIncorrectRunTotal = WordReportParts.GenerateStandardRun("18", true, "232369");

            proceduresIncorrectRunTotal.Append(new Text(totals.percentProceduresIncorrect.ToString() + "%") { Space = SpaceProcessingModeValues.Preserve });

            headerParagraph.Append(new OpenXmlElement[] { proceduresIncorrectRunTotal });
            proceduresIncorrectCellTotal.Append(new OpenXmlElement[] { headerParagraph });

            // The last of the ten value cells; the row now lines up with the ten grid columns.
            tableTotals.Append(new OpenXmlElement[] { proceduresIncorrectCellTotal });
            //Procedures Incorrect - End

            table.Append(new OpenXmlElement[] { tableTotals });

            // Returns the table unwrapped; the caller passes it to
            // GenerateProviderSummaryRoundRectangle.
            return table;
        }

        /// <summary>
        /// Builds the coding accuracy table: a label row and a value row for total visits and count
        /// and percent pairs for accurate, under, over and wrong-category coding. When showRVUs or
        /// showPoints is set, it adds a spacer row, a label row and a value row for the optional
        /// figures. That makes 2 rows with both options off and 5 with either on, which is why the
        /// caller picks the taller shape whenever one is on.
        /// </summary>
        private static Table GenerateProviderCodingSummary(CodingTotals totals, bool showRVUs, bool showPoints)
        {
            Table table = new Table();

            TableProperties defaultTbProperties = new TableProperties();

            // Same layout properties as the diagnosis table: full width, centered, no borders,
            // zero spacing and zero margins.
            defaultTbProperties.Append(new OpenXmlElement[] { new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct } });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableJustification() { Val = TableRowAlignmentValues.Center } });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa } });
            defaultTbProperties.Append(new OpenXmlElement[] { WordTables.GenerateNoTableBorders() });
            defaultTbProperties.Append(new OpenXmlElement[] { WordTables.GenerateZeroDefaultMargins() });
            defaultTbProperties.Append(new OpenXmlElement[] { new TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true } });

            //End Default Table Properties==========================================

            string[] columns = "1800,1075,1075,1075,1075,1075,1075,1350,1099".Split(',');

            // Nine grid widths: total visits, then count and percent for each of the four coding
            // columns.
            table.Append(new OpenXmlElement[] { defaultTbProperties });
            table.Append(new OpenXmlElement[] { WordTables.GenerateTableGrid(columns) });

            TableRow rowVisits = WordTables.GenerateStandardRow("0", 230, false);

            //Total Visits Column-Begin
            Paragraph rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            // Second arguments of the label cells are 1, 2, 2, 2, 2, which add up to 9, the grid
            // column count; each label with 2 sits above a count and its percent in the next row.
            TableCell totalVisitsCell = WordTables.GenerateStandardCell("500", 1);

            Run totalVisitsRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            totalVisitsRun.Append(new Text("Total Visits") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { totalVisitsRun });
            totalVisitsCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisits.Append(new OpenXmlElement[] { totalVisitsCell });

            //Accurately Coded Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell accuratelyCodedCell = WordTables.GenerateStandardCell("375", 2);

            Run accuratelyCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            accuratelyCodedRun.Append(new Text("Accurately Coded") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { accuratelyCodedRun });

            // The red asterisk after each coding label points to the footnote under the report,
            // which says these counts can overlap.
            rowParagraph.Append(new OpenXmlElement[] { WordReportParts.GenerateRedAsterik("18") });

            accuratelyCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisits.Append(new OpenXmlElement[] { accuratelyCodedCell });

            //Under Coded Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell underCodedCell = WordTables.GenerateStandardCell("375", 2);

            Run underCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            underCodedRun.Append(new Text("Under Coded/Billed") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { underCodedRun });

            rowParagraph.Append(new OpenXmlElement[] { WordReportParts.GenerateRedAsterik("18") });

            underCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisits.Append(new OpenXmlElement[] { underCodedCell });

            //Over Coded Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell overCodedCell = WordTables.GenerateStandardCell("375", 2);

            Run overCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            overCodedRun.Append(new Text("Over Coded/Billed(+)") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { overCodedRun });

            rowParagraph.Append(new OpenXmlElement[] { WordReportParts.GenerateRedAsterik("18") });

            overCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisits.Append(new OpenXmlElement[] { overCodedCell });

            //WC Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            TableCell WCCell = WordTables.GenerateStandardCell("500", 2);

            Run WCRun = WordReportParts.GenerateStandardRun("18", true, "232369");
            WCRun.Append(new Text("Wrong Category (WC)") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { WCRun });

            rowParagraph.Append(new OpenXmlElement[] { WordReportParts.GenerateRedAsterik("18") });

            WCCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisits.Append(new OpenXmlElement[] { WCCell });

            // The label row is complete and is appended before its value row.
            table.Append(new OpenXmlElement[] { rowVisits });

            //Table Visit Totals - Begin
            TableRow rowVisitsTotal = WordTables.GenerateStandardRow("0", 210, false);

            //Total Visits Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            totalVisitsCell = WordTables.GenerateStandardCell("500", 1);

            totalVisitsRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            // visits prints as a plain int.
            totalVisitsRun.Append(new Text(totals.visits.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { totalVisitsRun });
            totalVisitsCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { totalVisitsCell });

            //Accurately Coded Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            accuratelyCodedCell = WordTables.GenerateStandardCell("375", 1);

            accuratelyCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            accuratelyCodedRun.Append(new Text(totals.accuratelyCoded.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { accuratelyCodedRun });
            accuratelyCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { accuratelyCodedCell });

            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            accuratelyCodedCell = WordTables.GenerateStandardCell("375", 1);

            accuratelyCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            // The empty string at the front makes the float concatenate as text, e.g. 91.5 gives
            // "91.5%"; the current culture decides the decimal mark.
            accuratelyCodedRun.Append(new Text("" + totals.accuratelyCodedPercent + "%") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { accuratelyCodedRun });
            accuratelyCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { accuratelyCodedCell });

            //Under Coded Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            underCodedCell = WordTables.GenerateStandardCell("375", 1);

            underCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            underCodedRun.Append(new Text(totals.underCoded.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { underCodedRun });
            underCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { underCodedCell });

            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            underCodedCell = WordTables.GenerateStandardCell("375", 1);

            underCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            underCodedRun.Append(new Text("" + totals.underCodedPercent + "%") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { underCodedRun });
            underCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { underCodedCell });

            //Over Coded Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            overCodedCell = WordTables.GenerateStandardCell("375", 1);

            overCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            // Over- and under-coded figures follow the same count-then-percent order as accurate
            // coding.
            overCodedRun.Append(new Text(totals.overCoded.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { overCodedRun });
            overCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { overCodedCell });

            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            overCodedCell = WordTables.GenerateStandardCell("375", 1);

            overCodedRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            overCodedRun.Append(new Text("" + totals.overCodedPercent + "%") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { overCodedRun });
            overCodedCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { overCodedCell });

            //WC Column-Begin
            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            WCCell = WordTables.GenerateStandardCell("375", 1);

            WCRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            WCRun.Append(new Text(totals.wrongCategory.ToString()) { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { WCRun });
            WCCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { WCCell });

            rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "20");

            rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

            WCCell = WordTables.GenerateStandardCell("375", 1);

            WCRun = WordReportParts.GenerateStandardRun("18", true, "232369");

            WCRun.Append(new Text("" + totals.wrongCategoryPercent + "%") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(new OpenXmlElement[] { WCRun });
            WCCell.Append(new OpenXmlElement[] { rowParagraph });

            rowVisitsTotal.Append(new OpenXmlElement[] { WCCell });
            // The value row closes the always-present part; nothing below is added unless an
            // optional figure is on.
            table.Append(new OpenXmlElement[] { rowVisitsTotal });

            //Table Visit Totals - End

            //Table RVU/Point Headers - Begin
            if (showRVUs | showPoints)
            {
                // Entered when either flag is true; the non-short-circuit | gives the same result
                // as || for bools. This first row, with height argument 36, holds only an empty
                // paragraph and spaces the optional figures from the coding rows above.
                TableRow rowRVUHeader = WordTables.GenerateStandardRow("0", 36, true);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                //Header Cell Begin
                TableCell rvuHeaderCell = WordTables.GenerateStandardCell("500", 1);

                rvuHeaderCell.Append(new OpenXmlElement[] { rowParagraph });

                rowRVUHeader.Append(new OpenXmlElement[] { rvuHeaderCell });


                table.Append(new OpenXmlElement[] { rowRVUHeader });


                // Label row for the optional figures: an empty first cell under Total Visits, then
                // the RVU labels and/or the points label in dark red (800000).
                rowRVUHeader = WordTables.GenerateStandardRow("0", 230, false);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                //Header Cell Begin
                rvuHeaderCell = WordTables.GenerateStandardCell("500", 1);

                rvuHeaderCell.Append(new OpenXmlElement[] { rowParagraph });

                rowRVUHeader.Append(new OpenXmlElement[] { rvuHeaderCell });

                // With both flags on, the cells are empty, Provider RVUs, User RVUs, Total Points;
                // with only points on, they are empty, Total Points.
                if (showRVUs)
                {
                    rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                    rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };


                    rvuHeaderCell = WordTables.GenerateStandardCell("375", 2);

                    Run rvuHeaderRun = WordReportParts.GenerateStandardRun("18", true, "800000");

                    rvuHeaderRun.Append(new Text("Provider RVUs") { Space = SpaceProcessingModeValues.Preserve });

                    rowParagraph.Append(new OpenXmlElement[] { rvuHeaderRun });

                    rvuHeaderCell.Append(new OpenXmlElement[] { rowParagraph });

                    rowRVUHeader.Append(new OpenXmlElement[] { rvuHeaderCell });

                    rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                    rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };


                    rvuHeaderCell = WordTables.GenerateStandardCell("375", 2);

                    rvuHeaderRun = WordReportParts.GenerateStandardRun("18", true, "800000");

                    rvuHeaderRun.Append(new Text("User RVUs") { Space = SpaceProcessingModeValues.Preserve });

                    rowParagraph.Append(new OpenXmlElement[] { rvuHeaderRun });

                    rvuHeaderCell.Append(new OpenXmlElement[] { rowParagraph });

                    rowRVUHeader.Append(new OpenXmlElement[] { rvuHeaderCell });
                }

                if (showPoints)
                {
                    rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                    rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };


                    rvuHeaderCell = WordTables.GenerateStandardCell("375", 2);

                    Run rvuHeaderRun = WordReportParts.GenerateStandardRun("18", true, "800000");

                    rvuHeaderRun.Append(new Text("Total Points") { Space = SpaceProcessingModeValues.Preserve });

                    rowParagraph.Append(new OpenXmlElement[] { rvuHeaderRun });

                    rvuHeaderCell.Append(new OpenXmlElement[] { rowParagraph });

                    rowRVUHeader.Append(new OpenXmlElement[] { rvuHeaderCell });
                }

                // The label row is appended only after all optional label cells have been added.
                table.Append(new OpenXmlElement[] { rowRVUHeader });

                //Table RVU/Point Headers - End

                //Table RVU/Point Totals - Begin
                TableRow rowRVUTotals = WordTables.GenerateStandardRow("0", 210, false);

                // Value row for the optional figures, laid out cell for cell like the label row
                // above.
                rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                //RVU TOTALS Cell Begin
                TableCell rvuTotalsCell = WordTables.GenerateStandardCell("500", 1);

                // The empty first cell keeps the values in step with their labels.
                rvuTotalsCell.Append(new OpenXmlElement[] { rowParagraph });

                rowRVUTotals.Append(new OpenXmlElement[] { rvuTotalsCell });

                if (showRVUs)
                {

                    rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                    rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

                    rvuTotalsCell = WordTables.GenerateStandardCell("375", 2);

                    Run rvuTotalsRun = WordReportParts.GenerateStandardRun("18", true, "232369");

                    // Double.ToString with no format prints the value as stored, e.g. 12.5 or
                    // 12.345678; any rounding has to come from the data.
                    rvuTotalsRun.Append(new Text(totals.providerRVUs.ToString()) { Space = SpaceProcessingModeValues.Preserve });

                    rowParagraph.Append(new OpenXmlElement[] { rvuTotalsRun });

                    rvuTotalsCell.Append(new OpenXmlElement[] { rowParagraph });

                    rowRVUTotals.Append(new OpenXmlElement[] { rvuTotalsCell });

                    rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                    rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

                    rvuTotalsCell = WordTables.GenerateStandardCell("375", 2);

                    rvuTotalsRun = WordReportParts.GenerateStandardRun("18", true, "232369");

                    rvuTotalsRun.Append(new Text(totals.userRVUs.ToString()) { Space = SpaceProcessingModeValues.Preserve });

                    rowParagraph.Append(new OpenXmlElement[] { rvuTotalsRun });

                    rvuTotalsCell.Append(new OpenXmlElement[] { rowParagraph });

                    rowRVUTotals.Append(new OpenXmlElement[] { rvuTotalsCell });

                }

                if (showPoints)
                {
                    rowParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");

                    rowParagraph.ParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

                    rvuTotalsCell = WordTables.GenerateStandardCell("375", 2);

                    Run rvuTotalsRun = WordReportParts.GenerateStandardRun("18", true, "232369");

                    // Points appear as achieved / possible (percent%); for example 42, 48 and 87.5
                    // give "42 / 48 (87.5%)".
                    rvuTotalsRun.Append(new Text(totals.pointsAchieved + " / " + totals.pointsTotal + " (" + totals.pointsPercent + "%)") { Space = SpaceProcessingModeValues.Preserve });

                    rowParagraph.Append(new OpenXmlElement[] { rvuTotalsRun });

                    rvuTotalsCell.Append(new OpenXmlElement[] { rowParagraph });

                    rowRVUTotals.Append(new OpenXmlElement[] { rvuTotalsCell });
                }

                // This completes the five-row layout that the taller shape height is sized for.
                table.Append(new OpenXmlElement[] { rowRVUTotals });

                //Table RVU/Point Totals - End
            }
            return table;
        }
    }
}
