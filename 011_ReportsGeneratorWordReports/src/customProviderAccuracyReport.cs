/*
 * Builds a provider accuracy report as a Word document with the Open XML SDK. CreatePackage stores
 * the loaded data, adds four accuracy header columns after the selected page headers, creates the
 * file and passes the package to CreateParts. CreateParts fills the main part, adds the header and
 * footer, and finishes the report before the package is disposed. The body walks offices, then
 * each office's providers, then each provider's visits, writing a visit table, an optional
 * services table and optional notes per visit, and a boxed summary table per provider. It ends
 * with summary comments, a grand-total summary table, an optional footnote and an optional
 * diagnosis and procedure chart, and every summary table is built on one eleven-column grid by
 * GenerateProviderSummaryTable.
 */
using System;
using System.Collections.Generic;


using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;


namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// One report is built per CreatePackage call, and every generation method reads the report
    /// field that CreatePackage sets, so CreatePackage must run first.
    /// </summary>
    public class customProviderAccuracyReport : BaseWordReport
    {
        /// <summary>
        /// Typed reference to the same object that CreatePackage also assigns to baseReportData;
        /// the body and summary-table builders read their settings and totals from it.
        /// </summary>
        ReportsGenerator.DataLoading.customProviderAccuracyData report;
        public void CreatePackage(string filePath, ReportsGenerator.DataLoading.customProviderAccuracyData a)
        {
            // Both fields point at the same data object, so the base-class helpers and this class
            // work from one source.
            this.baseReportData = a;
            this.report = a;

            // The selected columns load first, so the four accuracy headers come after them; each
            // header is 13.2 wide because every visit row fills it with a count cell and a percent
            // cell of 6.6 each (6.6 + 6.6 = 13.2).
            base.LoadSelectedPageHeaderColumns();
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Diagnoses Correct", 13.2f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Diagnoses Incorrect", 13.2f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Procedures Correct", 13.2f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Procedures Incorrect", 13.2f));


            // The using block disposes the package once CreateParts returns, which is when the
            // Open XML SDK saves and closes the file; the package is still disposed if CreateParts
            // throws.
            using (WordprocessingDocument package = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                this.CreateParts(package);
            }
        }

        
        /// <summary>
        /// Main content is generated first, so mainDocumentPart1 already holds its Document when
        /// AddDefaultHeaderFooter receives the part; FinishReport then runs on the whole package.
        /// </summary>
        private void CreateParts(WordprocessingDocument document)
        {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            AddDefaultHeaderFooter(mainDocumentPart1, true);

            FinishReport(document);
        }

        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document = WordReportParts.GenerateStandardDocument();
            Body body = new Body();

            // The services table is shown when any of the procedure, modifier or diagnosis flags
            // is on, and the same three flags are passed to GenerateServicesTable.
            bool includeProcedureInfo = false;


            // Procedures, Diagnosis and Notes are looked up by those names in the chosen header
            // columns; the modifier flag comes from the displayModifiers setting instead.
            bool isProcedureInReportColuumns = report.headerColumns.Contains("Procedures");
            bool isModifierInReportColumns = report.reportData.displayModifiers.Value;
            bool isDiagnosisInResultColumns = report.headerColumns.Contains("Diagnosis");

            bool isNoteInreportColumns = report.headerColumns.Contains("Notes");

            if(isProcedureInReportColuumns || isModifierInReportColumns || isDiagnosisInResultColumns)
            {
                includeProcedureInfo = true;
            }

            // One converter is created for the whole body and reused for every visit's notes.
            RichText2WordML.RtfOpenXMLConverter converter = new RichText2WordML.RtfOpenXMLConverter();

            // Id counter for provider summary rectangles: each provider takes the current value
            // and the counter then moves up by one, so three providers get 10000, 10001 and 10002,
            // and the chart at the end receives 10003.
            UInt32Value providerRoundRectangleIds = 10000;


            foreach (KeyValuePair<string, ReportsGenerator.DataLoading.OfficeInformation.officeData> office in report.officeData.dictOffices)
            {

                // An office banner table is written only when there are at least two offices; a
                // single-office report starts straight with its providers.
                if (report.officeData.dictOffices.Count > 1)
                {

                    body.Append(WordTables.GenerateOfficeTable(office.Value, "232369", "D7FCFE"));

                    body.Append(WordParagraphs.GenerateSpaceParagraph());
                }

                foreach (ReportsGenerator.DataLoading.OfficeInformation.ProviderClassVisits providerVisits in office.Value.providerVisitList)
                {
                    // This report reads accuracy totals from providerTotalsClass, so the provider
                    // list must hold that type; any other element type makes this cast throw
                    // InvalidCastException.
                    ReportsGenerator.DataLoading.customProviderAccuracyData.providerTotalsClass providerClassVisit =
                        (ReportsGenerator.DataLoading.customProviderAccuracyData.providerTotalsClass)providerVisits;

                    // Preserve keeps leading and trailing spaces in the provider name as written.
                    body.Append(WordParagraphs.GenerateProviderTitleParagraph(new Text(providerClassVisit.ProviderName) { Space = SpaceProcessingModeValues.Preserve }, "232369", "CCCCFF"));


                    foreach (ReportsGenerator.DataLoading.LoadVisitData visit in providerClassVisit.visitList)
                    {


                        // The row colour depends on whether the visit is flagged sick or
                        // preventative; the third argument is always false here.
                        string visitColor = WordReportUtilities.GetVisitColor(visit.isSickVisit, visit.isPreventativeVisit, false);


                        List<WordHeaders.HeaderValues> visitColumns = new List<WordHeaders.HeaderValues>();

                        // The selected-column values come first, matching CreatePackage, where the
                        // four accuracy headers were added after the selected ones.
                        AddSelectedColumnValues(visitColumns, visit);


                        // Each accuracy header gets two cells, the count and then its percent with
                        // a '%' suffix, so a percent of 75 prints as 75%.
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.diagnosisAccurate.ToString(), 6.6f));
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.diagnosisAccuratePercent.ToString() + "%", 6.6f));
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.diagnosisInaccurate.ToString(), 6.6f));
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.diagnosisInaccuratePercent.ToString() + "%", 6.6f));
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.proceduresAccurate.ToString(), 6.6f));
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.proceduresAccuratePercent.ToString() + "%", 6.6f));
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.proceduresInaccurate.ToString(), 6.6f));
                        visitColumns.Add(new WordHeaders.HeaderValues(visit.proceduresInaccuratePercent.ToString() + "%", 6.6f));

                        body.Append(
                            WordTables.GenerateVisitDataTable(visitColor, visitColumns)
                        );

                        // A spacer paragraph follows the visit table; the services table, when
                        // shown, gets its own spacer as well.
                        body.Append(WordParagraphs.GenerateSpaceParagraph());

                        if (includeProcedureInfo)
                        {

                            body.Append(WordReportParts.GenerateServicesTable(visit.services, isProcedureInReportColuumns, isModifierInReportColumns, isDiagnosisInResultColumns));

                            body.Append(WordParagraphs.GenerateSpaceParagraph());
                        }//IF display proce table

                        // Notes need both the Notes column and a non-empty notes string; they are
                        // passed to AddVisitNotes together with the shared converter.
                        if (isNoteInreportColumns && visit.notes.Length > 0)
                        {
                            WordReportParts.AddVisitNotes(converter, body, visit.notes);
                        }


                    }//foreach visit


                    // After all of a provider's visits, the provider's totals go into a rounded
                    // box; the id is taken before the counter is incremented.
                    body.Append(GenerateProviderSummarySection(providerClassVisit.Stats, providerRoundRectangleIds));

                    providerRoundRectangleIds++;
                }
            }//foreach Office

            #region Summary Comments
            // Summary comments are written once, after all offices and providers.
            body.Append(WordParagraphs.GenerateSummaryCommentsTitle());
            body.Append(WordParagraphs.GenerateSummaryCommentsParagraph(report.summaryComments));
            #endregion
            // Chart inputs are gathered even when the graph is turned off; only the chart call
            // below reads them.
            WordReportParts.DiagnosisProceduresInfo chartData = new WordReportParts.DiagnosisProceduresInfo()
            {
                title = "Overall Provider Summary",

                chartWidth = 7315200,
                chartHeight = 4270248,

                diagnoses = report.reportData.totalDiagnosisAccuracy.Value,
                procedures = report.reportData.totalProcedureAccuracy.Value,

                diagnosesCorrect = report.reportData.totalDiagnosisCorrect,
                proceduresCorrect = report.reportData.totalProceduresCorrect,

                diagnosesIncorrect = report.reportData.totalDiagnosisIncorrect,
                proceduresIncorrect = report.reportData.totalProceduresIncorrect,

                percentDiagnosesCorrect = report.reportData.percentDiagnosisCorrect,
                percentProceduresCorrect = report.reportData.percentProceduresCorrect,

                percentDiagnosesIncorrect = report.reportData.percentDiagnosisIncorrect,
                percentProceduresIncorrect = report.reportData.percentProceduresIncorrect,
            };


            // Both branches append the same grand-total table with a top border; the
            // additional-statistics branch also adds an indented footnote whose red asterisk
            // matches the asterisks on the Accurately, Under, Over and WC headings.
            if (report.reportData.IncludeAdditionalStatistics)
            {
                body.Append(GenerateProviderSummaryTable(report.GrandTotal.Stats, true));

                Paragraph temp = WordParagraphs.GenerateStandardParagraph("240", "120", "0");

                // The left indent is in twentieths of a point, so 500 moves the footnote 25 points
                // in.
                temp.ParagraphProperties.Indentation = new Indentation() { Left = "500" };

                // The same size, 15, is passed to the text run and to the asterisk so the two
                // match.
                Run additionalStatsComments = WordReportParts.GenerateStandardRun("15", true);
                additionalStatsComments.Append(new Text("Combined number of accurately, under, over, and WC can exceed number of total visits. WC may also be counted as under or over coded.") { Space = SpaceProcessingModeValues.Preserve });
                temp.Append(WordReportParts.GenerateRedAsterik("15"));
                temp.Append(additionalStatsComments);

                body.Append(temp);
            }
            else
            {
                body.Append(GenerateProviderSummaryTable(report.GrandTotal.Stats, true));
            }

            //Include Diagnosis and Procedures
            if (report.reportData.displayGraph.Value)

            {
                // The chart call takes the main part as well as the data, and it uses the id left
                // over after the last provider rectangle.
                body.Append(WordCharts.GenerateDiagnosisProceduresChart(mainDocumentPart1, chartData, providerRoundRectangleIds));
            }

            // Section properties go last in the body; only then is the body attached to the
            // document and the document to the part.
            AddDefaultSectionProperties(body, false);
            document.Append(body);
            mainDocumentPart1.Document = document;
        }






        /// <summary>
        /// Provider tables skip the top border used by the grand total; instead they are wrapped in
        /// a rounded rectangle with outline colour 808080 and the given id.
        /// </summary>
        Paragraph GenerateProviderSummarySection(DataLoading.clsReportTotals totals, UInt32Value providerRoundRectangleIds)
        {

            Table table = GenerateProviderSummaryTable(totals, false);




            return CreateRoundRectangle(providerRoundRectangleIds, table, "808080");


        }
        /// <summary>
        /// Builds a summary table on an eleven-column grid, and every row must have column spans
        /// that add up to 11 so the cells stay aligned. The rows are, in order, the optional audit
        /// heading, values, billing and RVU/points rows, then diagnosis and procedure heading and
        /// values, then optional modifier rows. With addTopBorder set, only a single top line in
        /// 232369 is drawn.
        /// </summary>
        DocumentFormat.OpenXml.Wordprocessing.Table GenerateProviderSummaryTable(DataLoading.clsReportTotals totals, bool addTopBorder)
        {

            Table table1 = new Table();

            // Pct width is given in fiftieths of a percent, so 5000 makes the table full width.
            TableProperties tablePropertiesTable1 = new TableProperties(
                new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct }
                );

            tablePropertiesTable1.Append( 
                new TableJustification() { Val = TableRowAlignmentValues.Center });

            // Zero cell spacing, together with the zero default margins added below, lets the
            // cells sit flush against each other.
            tablePropertiesTable1.Append(
                new TableCellSpacing()
                {
                    Width = "0",
                    Type = TableWidthUnitValues.Dxa
                });

            if (addTopBorder)
            {
                TableBorders tableBorders1 = new TableBorders(
                new TopBorder()
                {
                    Val = BorderValues.Single,
                    Color = "232369",
                    Size = 12,
                    Space = 0U
                },

              new LeftBorder()
              {
                  Val = BorderValues.Nil,
              },

              new BottomBorder()
              {
                  Val = BorderValues.Nil,
              },

              new RightBorder()
              {
                  Val = BorderValues.Nil,
              },

              new InsideHorizontalBorder()
              {
                  Val = BorderValues.Nil,
              },
              new InsideVerticalBorder()
              {
                  Val = BorderValues.Nil,
              });

                tablePropertiesTable1.Append(tableBorders1);
            }


            tablePropertiesTable1.Append(WordTables.GenerateZeroDefaultMargins());

            // TableLook turns off first and last row and column styling and all banding, so no row
            // or column gets special formatting from the style.
            tablePropertiesTable1.Append(
            new TableLook()
            {
                Val = "0600",
                FirstRow = false,
                LastRow = false,
                FirstColumn = false,
                LastColumn = false,
                NoHorizontalBand = true,
                NoVerticalBand = true
            });



            table1.Append(tablePropertiesTable1);


            // There are eleven grid columns; the first and widest (2000) holds the total labels
            // and values.
            table1.Append(
                WordTables.GenerateTableGrid("2000", "1075", "1075", "1075",
                "1075", "1100", "1100", "1075", "1350", "1099", "1075"));

            // This flag stays false when the audit block is skipped, and only that block reads it.
            bool includeHippaFinancialError = false;

            // The audit block needs both the setting and non-null AuditSummaryStats; without
            // either, the table starts at the diagnosis rows.
            if (report.reportData.IncludeAdditionalStatistics && totals.AuditSummaryStats != null)
            {
                // A finErrror value of N selects the Net heading; any other value, including null,
                // selects Gross.
                includeHippaFinancialError = report.reportData.finErrror == "N";

                // Heading spans are 1 + 2 + 2 + 2 + 2 + 2 = 11.
                TableRow tableRow = WordTables.GenerateStandardRow("0", 288, true);

                tableRow.Append(
                    CreateSummaryTableCell("Total Visits",
                    boldTitle: true, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell("Accurately Coded",
                    boldTitle: true, colSpan: 2, minWidth: "350", showRedAstrisk: true));


                tableRow.Append(
                    CreateSummaryTableCell("Under Coded/Billed",
                    boldTitle: true, colSpan: 2, minWidth: "350", showRedAstrisk: true));

                tableRow.Append(
                    CreateSummaryTableCell("Over Coded/Billed(+)",
                    boldTitle: true, colSpan: 2, minWidth: "350", showRedAstrisk: true));


                tableRow.Append(
                    CreateSummaryTableCell("Wrong Category (WC)",
                    boldTitle: true, colSpan: 2, minWidth: "375", showRedAstrisk: true));


                if (includeHippaFinancialError)
                {
                    tableRow.Append(
                   CreateSummaryTableCell("Net Financial Error",
                    boldTitle: true, colSpan: 2, minWidth: "700"));
                }
                else
                {
                    tableRow.Append(
                    CreateSummaryTableCell("Gross Financial Error",
                    boldTitle: true, colSpan: 2, minWidth: "700"));
                }


                table1.Append(tableRow);



                // Values row: the total, then count and percent pairs for accurate, under, over
                // and WC, then the financial error over two columns, giving 1 + 8 × 1 + 2 = 11, so
                // each count sits under the left half of its two-column heading.
                tableRow = WordTables.GenerateStandardRow("0", 288, true);

                tableRow.Append(
                    CreateSummaryTableCell(totals.AuditSummaryStats.VisitCount.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "700"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.AuditSummaryStats.EMAccurate.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                    tableRow.Append(
                        CreateSummaryTableCell(totals.AuditSummaryStats.EMAccuratePercentWord + "%",
                        boldTitle: false, colSpan: 1, minWidth: "350"));

               

                tableRow.Append(
                    CreateSummaryTableCell(totals.AuditSummaryStats.UnderCoded.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                

                    tableRow.Append(
                        CreateSummaryTableCell(totals.AuditSummaryStats.UnderCodedPercentWord + "%",
                        boldTitle: false, colSpan: 1, minWidth: "350"));

                


                tableRow.Append(
                    CreateSummaryTableCell(totals.AuditSummaryStats.OverCoded.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                

                    tableRow.Append(
                        CreateSummaryTableCell(totals.AuditSummaryStats.OverCodedPercentWord + "%",
                        boldTitle: false, colSpan: 1, minWidth: "350"));

                


                tableRow.Append(
                    CreateSummaryTableCell(totals.AuditSummaryStats.WrongCategory.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                
                    tableRow.Append(
                        CreateSummaryTableCell(totals.AuditSummaryStats.WrongCategoryPercentWord + "%",
                        boldTitle: false, colSpan: 1, minWidth: "350"));

                



                // The same flag that chose the Net or Gross heading goes to GetFinancialErrorWord,
                // so the heading and the value are chosen by one test; the percent sign is added
                // here in both cases.
                tableRow.Append(
                    CreateSummaryTableCell(totals.AuditSummaryStats.GetFinancialErrorWord(includeHippaFinancialError) + "%",
                    boldTitle: false, colSpan: 2, minWidth: "350"));

                table1.Append(tableRow);




                // Billing row: the amounts sit under the total, under and over count columns, and the
                // filler cells under the accurate and percent columns. The last four columns carry
                // either the RVU and points titles or fillers, so the row still adds up to 11.
                tableRow = WordTables.GenerateStandardRow("0", 288, true);

                tableRow.Append(
                    CreateSummaryTableCell(WordReportUtilities.DisplayAsMoney(totals.AuditSummaryStats.TotalBilled),
                    boldTitle:false, colSpan: 1, minWidth: "700"));

                   

                tableRow.Append(
                    CreateFillerCell(width:"350", colSpan: 1));

                   



                tableRow.Append(
                    CreateFillerCell(width:"350", colSpan: 1));

                tableRow.Append(
                    CreateSummaryTableCell(WordReportUtilities.DisplayAsMoney(totals.AuditSummaryStats.UnderBilled),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                
                tableRow.Append(
                    CreateFillerCell(width: "350", colSpan: 1));

                tableRow.Append(
                    CreateSummaryTableCell(WordReportUtilities.DisplayAsMoney(totals.AuditSummaryStats.OverBilled),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

               
                tableRow.Append(
                    CreateFillerCell(width: "350", colSpan: 1));


                // The Provider and User RVU titles fill grid columns 8 and 9; otherwise a single
                // filler spanning two keeps the row at 11.
                if (report.reportData.displayWorkRVUTotals == true)
                {
                    tableRow.Append(
                        CreateSummaryTableCell("Provider RVUs", true, 1,
                        "375", true));

                    tableRow.Append(
                        CreateSummaryTableCell("User RVUs", true, 1,
                        "350", true));

                }
                else
                {
                    tableRow.Append(
                    CreateFillerCell(width: "350", colSpan: 2));
                }


                // The Points title, or its filler, spans columns 10 and 11 to complete the row.
                if (report.reportData.displayAuditPointTotals == true)
                {
                    tableRow.Append(
                        CreateSummaryTableCell("Points", true, 2,
                        "350", true));
                }
                else
                {
                    tableRow.Append(
                    CreateFillerCell(width: "350", colSpan: 2));
                }


                table1.Append(tableRow);


                // This fourth row is written only when either total is shown: a span-7 filler
                // covers columns 1 to 7, so the RVU values fall under their titles in 8 and 9 and
                // the points fraction under 10 and 11, giving 7 + 2 + 2 = 11.
                if (report.reportData.displayWorkRVUTotals == true || report.reportData.displayAuditPointTotals == true)
                {
                    tableRow = WordTables.GenerateStandardRow("0", 288, true);



                    tableRow.Append(
                        CreateFillerCell(width: "350", colSpan: 7));




                    if (report.reportData.displayWorkRVUTotals == true)
                    {
                        tableRow.Append(
                            CreateSummaryTableCell(totals.AuditSummaryStats.ProviderRVU.ToString(),
                            boldTitle: false, colSpan: 1, minWidth: "375"));

                        tableRow.Append(
                            CreateSummaryTableCell(totals.AuditSummaryStats.UserRVU.ToString(),
                            boldTitle: false, colSpan: 1, minWidth: "350"));

                    }
                    else
                    {
                        tableRow.Append(
                        CreateFillerCell(width: "350", colSpan: 2));
                    }


                    if (report.reportData.displayAuditPointTotals == true)
                    {
                        tableRow.Append(
                            CreateSummaryTableCell(totals.AuditSummaryStats.ProviderPointFraction,
                            boldTitle: false, colSpan: 2, minWidth: "350"));
                    }
                    else
                    {
                        tableRow.Append(
                        CreateFillerCell(width: "350", colSpan: 2));
                    }

                    table1.Append(tableRow);
                }



            }//if IncludeAdditionalStatistics

            #region Diagnosis & Procedures
            {
                //Diagnosis and Procedure Section

                TableRow tableRow = WordTables.GenerateStandardRow("0", 288, true);

                // Diagnosis and procedure rows are always written, whatever the flags; the heading
                // spans are 1 + 2 + 2 + 2 + 2 + 2 = 11.
                tableRow.Append(
                    CreateSummaryTableCell("Total Diagnoses",
                    boldTitle: true, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell("Diagnoses Correct",
                    boldTitle: true, colSpan: 2, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell("Diagnoses Incorrect",
                    boldTitle: true, colSpan: 2, minWidth: "350"));


                tableRow.Append(
                    CreateSummaryTableCell("Total Procedures (+)",
                    boldTitle: true, colSpan: 2, minWidth: "700"));

                tableRow.Append(
                    CreateSummaryTableCell("Procedures Correct",
                    boldTitle: true, colSpan: 2, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell("Procedures Incorrect",
                    boldTitle: true, colSpan: 2, minWidth: "350"));

                table1.Append(tableRow);


                //Values


                tableRow = WordTables.GenerateStandardRow("0", 288, true);

                // Values: the diagnosis total, its correct and incorrect count and percent pairs,
                // then the procedure total over two columns and its two pairs, giving 1 + 4 + 2 +
                // 4 = 11.
                tableRow.Append(
                    CreateSummaryTableCell(totals.DxStats.Total.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "700"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.DxStats.Correct.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.DxStats.PercentCorrectWord + "%",
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.DxStats.Incorrect.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.DxStats.PercentIncorrectWord + "%",
                    boldTitle: false, colSpan: 1, minWidth: "350"));


                // The procedure total spans two columns to sit under the Total Procedures (+)
                // heading.
                tableRow.Append(
                    CreateSummaryTableCell(totals.ProcedureStats.Total.ToString(),
                    boldTitle: false, colSpan: 2, minWidth: "700"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ProcedureStats.Correct.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ProcedureStats.PercentCorrectWord + "%",
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ProcedureStats.Incorrect.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ProcedureStats.PercentIncorrectWord + "%",
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                table1.Append(tableRow);
            }
            #endregion

            #region Modifiers
            // Modifier rows appear only with ShowModStats and use spans 1 + 2 + 2 and 1 + 4 × 1,
            // so they cover only the first five grid columns.
            if (report.reportData.ShowModStats)
            {
                //Modifier Section

                var tableRow = WordTables.GenerateStandardRow("0", 288, true);

                tableRow.Append(
                    CreateSummaryTableCell("Total Modifiers", boldTitle: true, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell("Modifiers Correct", boldTitle: true, colSpan: 2, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell("Modifiers Incorrect", boldTitle: true, colSpan: 2, minWidth: "350"));

                table1.Append(tableRow);


                //Values

                tableRow = WordTables.GenerateStandardRow("0", 288, true);

                // Modifier values follow the diagnosis layout: the total, then the correct count
                // and percent, then the incorrect count and percent.
                tableRow.Append(
                    CreateSummaryTableCell(totals.ModStats.Total.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "700"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ModStats.Correct.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ModStats.PercentCorrectWord + "%",
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ModStats.Incorrect.ToString(),
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                tableRow.Append(
                    CreateSummaryTableCell(totals.ModStats.PercentIncorrectWord + "%",
                    boldTitle: false, colSpan: 1, minWidth: "350"));

                table1.Append(tableRow);

            }
            #endregion

            // The caller either appends this table directly, as for the grand total, or wraps it
            // in a rounded box, as for providers.
            return table1;
        }
    }
}
