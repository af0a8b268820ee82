/*
 * Builds an audit summary as a Word document and writes it to the given path. CreatePackage stores
 * the data in both the base-class field and this class's typed field, then CreateParts adds the
 * main part, the default header and footer, and finishing touches in that order.
 * GenerateMainDocumentPart1Content walks offices, then providers, then visits, and appends one
 * Body per block to a single Document. After the visits it appends the closing comments, the
 * summary table built by GenerateSummaryDataTable, an optional provider list and the section
 * properties. It then passes the Document to MergeBodies before giving it to the part.
 * GenerateSummaryDataTable lays out its rows from the report's display flags, and
 * GenerateSummaryDataParagraph formats each plain value cell.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ReportsGenerator.DataLoading;
using static ReportsGenerator.DataLoading.OfficeInformation;
using WindowsBase = System.Windows;
using Itenso.Rtf.Support;
using Itenso.Rtf.Interpreter;
using RichText2WordML;
using Itenso.Rtf.Parser;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Report class that turns an auditSummaryData object into a .docx. CreatePackage is the entry
    /// point; it must set the data fields before any other member runs.
    /// </summary>
    public class auditSummaryReport : BaseWordReport
    {
        /// <summary>
        /// The same object as baseReportData, kept under its concrete type so the code can reach
        /// GrandTotal and displayAuditedDocument without a cast.
        /// </summary>
        private auditSummaryData report;

        /// <summary>
        /// Both fields are assigned first because every later step reads them, either through
        /// baseReportData or through report. The using block disposes the WordprocessingDocument
        /// after CreateParts returns, which closes the package on disk.
        /// </summary>
        public void CreatePackage(string filePath, auditSummaryData a)
        {
            this.baseReportData = a;
            this.report = a;

            // Runs before the document is created, so whatever it prepares is in place before the
            // content builder checks baseReportData.headerColumns.
            LoadSelectedPageHeaderColumns();


            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(document);
            }
        }

        /// <summary>
        /// The order matters. The main part has to exist and hold its Document before the header
        /// and footer are attached to it, and FinishReport runs last on the completed package.
        /// </summary>
        private void CreateParts(WordprocessingDocument document)
        {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            AddDefaultHeaderFooter(mainDocumentPart1, true);

            FinishReport(document);

        }

        #region generate parts

        /// <summary>
        /// Builds the whole body in one pass. Each office, provider, visit and closing section gets
        /// its own Body appended to document21, and MergeBodies is called on the result just before
        /// it is assigned to the part.
        /// </summary>
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document21 = WordReportParts.GenerateStandardDocument();
            // These two Text objects are handed to the title table builder once. For each provider
            // the code overwrites their Text and then deep-clones provTitleTable, so each clone is
            // made from the values current at that point.
            Text textForSummary = new Text() { Space = SpaceProcessingModeValues.Preserve, Text = "notSet" };
            Text text2ForSummary = new Text() { Space = SpaceProcessingModeValues.Preserve, Text = "" };
            DocumentFormat.OpenXml.Wordprocessing.Table provTitleTable = WordTables.GenerateProviderTitleTable(textForSummary, text2ForSummary, "232369");
            // Passed by ref to GenerateAttachedDocumentAndNotesBody, so any change that call makes
            // carries over from one visit to the next across the whole report.
            int docImgAdded = 6;

            // One converter is created and reused for the notes of every visit.
            RichText2WordML.RtfOpenXMLConverter rtfToOpenXml = new RtfOpenXMLConverter();

            bool hasAdditionalData = false;

            // The services, diagnosis and notes flags depend on which header columns were chosen,
            // while the modifiers flag comes from report settings. Calling .Value on that nullable
            // setting throws InvalidOperationException if it was never set.
            bool displayServices = baseReportData.headerColumns.Contains("Procedures");

            bool displayModifiers = baseReportData.reportData.displayModifiers.Value;
            bool displayDx = baseReportData.headerColumns.Contains("Diagnosis");

            bool displayVisitNotes = baseReportData.headerColumns.Contains("Notes");


            // When none of services, modifiers or diagnoses is shown, no services table or its
            // spacer is added for any visit.
            if (displayServices || displayModifiers || displayDx)
            {
                hasAdditionalData = true;
            }

            // officeItor is 1-based and advanced at the end of each office, so officeItor ==
            // officeCount is true only while the last office is being processed.
            int officeCount = baseReportData.officeData.dictOffices.Count; int officeItor = 1;

            foreach (var officeDataStruct in baseReportData.officeData.dictOffices)
            {
                int providerItor = 1;

                // A single-office report has no office banner; the banner and a spacer appear only
                // when there are two or more offices.
                if (officeCount > 1)
                {
                    //display office summary
                    Body officeBody = new Body();
                    officeBody.Append(WordTables.GenerateOfficeTable(officeDataStruct.Value, "232369", "D7FCFE"));
                    officeBody.Append(WordParagraphs.GenerateSpaceParagraph());

                    document21.Append(officeBody);
                }


                foreach (ProviderClassVisits provider in officeDataStruct.Value.providerVisitList)
                {
                    // The provider list is typed as ProviderClassVisits, so this cast throws
                    // InvalidCastException for any entry that is not an auditSummaryProviderClass.
                    auditSummaryData.auditSummaryProviderClass providerClass = (auditSummaryData.auditSummaryProviderClass)provider;

                    Body providerBody = new Body();
                    // When byProvider is off, providerBody stays empty but is still appended
                    // below.
                    if (baseReportData.reportData.byProvider.Value)
                    {
                        //display provider title setup and point totals

                        textForSummary.Text = providerClass.ProviderName;
                        if (baseReportData.reportData.displayPoints.Value)
                        { 
                        // Set only when points are displayed; otherwise the second title text
                        // keeps its initial empty value for every provider.
                        text2ForSummary.Text = "Points: " + providerClass.ProviderPointString;
                        }

                        // A deep clone is needed because an OpenXml element can have only one
                        // parent. The clone also captures the provider name and points set just
                        // above, so later changes to the shared Text objects do not alter it.
                        providerBody.Append((DocumentFormat.OpenXml.Wordprocessing.Table)provTitleTable.CloneNode(true));
                        providerBody.Append(WordParagraphs.GenerateSpaceParagraph());


                    }

                    // Appended whether or not it holds a title table.
                    document21.Append(providerBody);
                    //iterate thru visits
                    int visitNum = 1;

                    // visitNum is 1-based, matching provider.visitList.Count for the last visit of
                    // a provider.
                    foreach (LoadVisitData visit in provider.visitList)
                    {
                        Body visitBody = new Body();
                        //display visit info

                        List<WordHeaders.HeaderValues> columnList = new List<WordHeaders.HeaderValues>();

                        // Fills columnList with the values for the chosen header columns; the list
                        // then drives the visit data table.
                        AddSelectedColumnValues(columnList, visit, true);

                        // get visit color
                        string visitAttColor = WordReportUtilities.GetVisitColor(visit.isSickVisit, visit.isPreventativeVisit, false);

                        // The visit table goes first, then a spacer, then the optional services
                        // table and notes, all in this visit's Body.
                        visitBody.Append(WordTables.GenerateVisitDataTable(visitAttColor, columnList));
                        visitBody.Append(WordParagraphs.GenerateSpaceParagraph());

                        // load services, mods, dx etc
                        if (hasAdditionalData)
                        {
                            // One table carries services, modifiers and diagnoses; the three flags
                            // decide which of them it shows.
                            visitBody.Append(WordReportParts.GenerateServicesTable(visit.services, displayServices, displayModifiers, displayDx));
                            visitBody.Append(WordParagraphs.GenerateSpaceParagraph());
                        }

                        // write out visit notes
                        if (displayVisitNotes && visit.notes.Length > 0)
                        {
                            // Reached only when the Notes column is chosen and the notes string is
                            // non-empty. A null notes string would already have thrown in the
                            // Length check above.
                            WordReportParts.AddVisitNotes(rtfToOpenXml, visitBody, visit.notes);
                        }

                        // The visit body is appended before any attached-document body, so
                        // attached pages follow right after their visit.
                        document21.Append(visitBody);

                        //now add in the doc images since they go by page and need to be appended right after
                        if (report.displayAuditedDocument)
                        {

                            // This ignores visitNum, so it is true for every visit of the last
                            // provider in the last office. For example, with 2 offices and 3
                            // providers in the second one, it holds throughout provider 3 of
                            // office 2.
                            bool bIsLastVisitInWholeReport = (officeItor == officeCount) && (providerItor == officeDataStruct.Value.providerVisitList.Count);
                            // True only on the final visit in this provider's list; with 4 visits,
                            // only when visitNum is 4.
                            bool bIsLastVisitForThisProvider = (visitNum == provider.visitList.Count);


                            Body attachedDocMainDocBody = new Body();

                            AttachedDocumentation attachedDoc = new AttachedDocumentation();
                            bool bHasNotes = false;
                            // Holds the number of elements already in this visit's Body: the visit
                            // table and spacer, plus the services table, its spacer and any notes
                            // elements when those were added.
                            int amtBodyItemsAddedByAttachedDoc = visitBody.ChildElements.Count;
                            // Any notes shorter than 500 characters, including empty notes, set
                            // the flag. A 600-character note leaves it false.
                            if (visit.notes.Length < 500)
                            {
                                bHasNotes = true;
                            }

                            // Returns a body for the attached document and notes, or null.
                            // docImgAdded is updated through ref for the visits that follow.
                            attachedDocMainDocBody = attachedDoc.GenerateAttachedDocumentAndNotesBody(visit.attachedDocument, mainDocumentPart1, ref docImgAdded, bIsLastVisitForThisProvider, bIsLastVisitInWholeReport, bHasNotes, amtBodyItemsAddedByAttachedDoc, 5300000L, 9000000L, false, false);
                            // A null result means nothing is appended for this visit's attached
                            // document.
                            if (attachedDocMainDocBody != null)
                            {
                                document21.Append(attachedDocMainDocBody);
                            }
                        }


                        // The counters advance after each loop body, so comparisons against Count
                        // inside the loops use 1-based positions.
                        visitNum++;
                    }
                    providerItor++;
                }
                officeItor++;
            }

            // The closing section follows all visits: the comments title, the comments text, the
            // boxed summary table, then the asterisk footnote.
            Body endOfReportBody = new Body();

            //display the audit report comments

            endOfReportBody.Append(WordParagraphs.GenerateSummaryCommentsTitle());
            // Receives baseReportData.summaryComments as is.
            endOfReportBody.Append(WordParagraphs.GenerateSummaryCommentsParagraph(baseReportData.summaryComments));

            //Draw the Summary Data table
            endOfReportBody.Append(GenerateSummarySection());

            //before we close up lets put a * next to some statistics numbers


            Paragraph starSpaceP = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // Indentation Left is measured in twentieths of a point, so 500 sets the footnote in
            // by 25 points.
            starSpaceP.ParagraphProperties.Indentation = new Indentation() { Left = "500" };


            Run starSpaceRun = WordReportParts.GenerateStandardRun("15", true);
            // This footnote explains the red asterisks that GenerateSummaryDataTable places on the
            // Accurately, Under, Over and Wrong Category headers.
            starSpaceRun.Append(new Text("Combined number of accurately, under, over, and WC can exceed number of total visits. WC may also be counted as under or over coded.") { Space = SpaceProcessingModeValues.Preserve });

            // The asterisk is appended before the text run, so it leads the footnote line.
            starSpaceP.Append(WordReportParts.GenerateRedAsterik("15"));
            starSpaceP.Append(starSpaceRun);


            endOfReportBody.Append(starSpaceP);
            // Appended before the optional provider list, so the summary always comes before that
            // list.
            document21.Append(endOfReportBody);

            // if all providers cant be displayed in the header, add a list of them the end

            if (baseReportData.reportData.totalProvidersFilteredBy > baseReportData.reportData.maxProvsInHeader)
            {
                // The list is added only when more providers were filtered than the header can
                // show. For example, 12 filtered against a maximum of 10 adds it, while 10 against
                // 10 does not.
                Body provListBody = new Body();
                // A page break so the provider list starts on its own page.
                Break breakForProv = new Break() { Type = BreakValues.Page };
                Paragraph paraForProv = new Paragraph();
                Run runForProv = new Run();
                // The page break is cloned into a run inside a paragraph, and that paragraph is
                // put into the body.
                runForProv.Append((Break)breakForProv.CloneNode(true));
                paraForProv.Append((Run)runForProv.CloneNode(true));
                provListBody.Append(paraForProv);

                // A title paragraph introduces the list, followed by a spacer.
                Paragraph provListTitleParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                // create the title
                Run provListTitleRun = WordReportParts.GenerateStandardRun("20");
                provListTitleRun.Append(new Text("The following providers were used for this report:"));
                provListTitleParagraph.Append(provListTitleRun);

                provListBody.Append(provListTitleParagraph);
                provListBody.Append(WordParagraphs.GenerateSpaceParagraph());

                // create a paragraph for each line of the provider names table
                // we cant put a table inside a table

                String[] providerLines = baseReportData.reportData.providerFilter.Split('\n');

                // Each line of providerFilter becomes its own paragraph plus a spacer. A trailing
                // newline yields an empty last line that still gets a paragraph, and "\r\n" line
                // ends would leave a '\r' on each name.
                foreach (String providerLine in providerLines)
                {
                    Text textForProviderTitle = new Text(providerLine);
                    // Each name is rendered as a paragraph rather than a table row because this
                    // output cannot nest tables.
                    provListBody.Append(WordParagraphs.GenerateProviderTitleParagraph(textForProviderTitle, "232369", "CCCCFF"));
                    provListBody.Append(WordParagraphs.GenerateSpaceParagraph());
                }

                // An extra spacer closes the list.
                provListBody.Append(WordParagraphs.GenerateSpaceParagraph());

                document21.Append(provListBody);
            }

            //add section properties at the end
            Body sectionBody0 = new Body();
            // Section properties go into the last Body appended, after every content block.
            AddDefaultSectionProperties(sectionBody0, false);

            document21.Append(sectionBody0);

            // Called only after every Body has been appended, since the blocks are built
            // separately above. The Document is assigned to the part right after this call.
            WordReportParts.MergeBodies(document21);
            mainDocumentPart1.Document = document21;


        }

        /// <summary>
        /// Wraps the summary table in a rounded rectangle; the table is built fresh on each call.
        /// </summary>
        private DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateSummarySection()
        {
            return CreateRoundRectangle(5u, GenerateSummaryDataTable(), "808080", "E8E8E8", false, 9.8f, -1f);
        }


        /// <summary>
        /// Builds the summary grid. The three core rows are headers, counts with percents, and
        /// money amounts. An RVU or points value row is added when either flag is set, and
        /// header-plus-value pairs follow for diagnoses and procedures and for modifiers when their
        /// options are on. Each category header spans two grid columns so that its count and
        /// percent sit beneath it.
        /// </summary>
        private DocumentFormat.OpenXml.Wordprocessing.Table GenerateSummaryDataTable()
        {

            //Inner text to output
            Paragraph rowParagraph;
            // rowParagraph, rowCell and tableRow1 are reused for every cell and row. Each is
            // reassigned before use, and every finished element is appended before the variable is
            // replaced.
            TableCell rowCell = null;

            DocumentFormat.OpenXml.Wordprocessing.Table table1 = new DocumentFormat.OpenXml.Wordprocessing.Table();

            TableProperties tableProperties1 = new TableProperties();
            // Points at report.GrandTotal, the same object the RVU and points cells read directly
            // further down.
            clsReportTotals summaryGrandTotals = report.GrandTotal;

            // A Pct table width is in fiftieths of a percent, so 5000 makes the table span the
            // full available width.
            tableProperties1.Append(new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct });
            tableProperties1.Append(new TableJustification() { Val = TableRowAlignmentValues.Center });
            tableProperties1.Append(new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa });
            tableProperties1.Append(WordTables.GenerateNoTableBorders());
            tableProperties1.Append(WordTables.GenerateZeroDefaultMargins());

            tableProperties1.Append(new TableLook() { Val = "0600" });

            table1.Append(tableProperties1);

            // Defines 11 grid columns. Row 2 fills all of them: nine single-span cells plus a
            // two-span financial error cell, 9 + 2 = 11.
            table1.Append(WordTables.GenerateTableGrid("1800", "1075", "1075", "1075", "1075", "1075", "1075", "1350", "1099", "1000", "1500"));

            // Row 1 - all headers
            TableRow tableRow1 = WordTables.GenerateStandardRow();

            rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");

            rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };

            // The Total Visits header spans one column because row 2 has a single count beneath
            // it.
            rowCell = WordTables.GenerateStandardCell("500", 1);

            Run rowRunHeader = WordReportParts.GenerateStandardRun("20", true, "232369");
            rowRunHeader.Append(new Text("Total Visits") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(rowRunHeader);
            rowCell.Append(rowParagraph);
            tableRow1.Append(rowCell);

            //

            rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
            // Spans two columns so the count and its percent in row 2 sit under this header; the
            // same holds for Under, Over and Wrong Category.
            rowCell = WordTables.GenerateStandardCell("375", 2);

            Run rowRunHeader2 = WordReportParts.GenerateStandardRun("20", true, "232369");
            rowRunHeader2.Append(new Text("Accurately Coded") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(rowRunHeader2);
            // The red asterisk ties this header to the footnote written under the summary box.
            rowParagraph.Append(WordReportParts.GenerateRedAsterik("20"));

            rowCell.Append(rowParagraph);
            tableRow1.Append(rowCell);

            //

            rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
            rowCell = WordTables.GenerateStandardCell("375", 2);

            Run rowRunHeader3 = WordReportParts.GenerateStandardRun("20", true, "232369");
            rowRunHeader3.Append(new Text("Under Coded/Billed") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(rowRunHeader3);
            rowParagraph.Append(WordReportParts.GenerateRedAsterik("20"));
            rowCell.Append(rowParagraph);
            tableRow1.Append(rowCell);

            //

            rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
            rowCell = WordTables.GenerateStandardCell("375", 2);

            Run rowRunHeader4 = WordReportParts.GenerateStandardRun("20", true, "232369");
            rowRunHeader4.Append(new Text("Over Coded/Billed(+)") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(rowRunHeader4);
            rowParagraph.Append(WordReportParts.GenerateRedAsterik("20"));
            rowCell.Append(rowParagraph);
            tableRow1.Append(rowCell);

            //

            rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
            rowCell = WordTables.GenerateStandardCell("500", 2);

            Run rowRunHeader5 = WordReportParts.GenerateStandardRun("20", true, "232369");
            rowRunHeader5.Append(new Text("Wrong Category (WC)") { Space = SpaceProcessingModeValues.Preserve });

            rowParagraph.Append(rowRunHeader5);
            rowParagraph.Append(WordReportParts.GenerateRedAsterik("20"));
            rowCell.Append(rowParagraph);
            tableRow1.Append(rowCell);

            //

            rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
            rowCell = WordTables.GenerateStandardCell("800", 3);

            Run rowRunHeader6 = WordReportParts.GenerateStandardRun("20", true, "232369");

            // Only the exact string "N" selects the Net label; any other value, including null or
            // "n", shows the Gross label.
            if (baseReportData.reportData.finErrror == "N")
            {
                rowRunHeader6.Append(new Text("Net Financial Error (%)") { Space = SpaceProcessingModeValues.Preserve });
            }
            else
            {
                rowRunHeader6.Append(new Text("Gross Financial Error (%)") { Space = SpaceProcessingModeValues.Preserve });
            }

            rowParagraph.Append(rowRunHeader6);
            rowCell.Append(rowParagraph);
            tableRow1.Append(rowCell);

            //Append Row 
            table1.Append(tableRow1);

            // Row 2 - initial summary  values
            tableRow1 = WordTables.GenerateStandardRow();
            rowCell = WordTables.GenerateStandardCell("500", 1);
            // Row 2 follows the header order: total visits, then a count and percent pair for each
            // category, then the financial error percent.
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.totalVisits.ToString()));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.totalAccuratelyCoded.ToString()));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            // Percents come from reportData already computed; this code only formats them with
            // ToString and adds "%".
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.percentAccuratelyCoded.ToString() + "%"));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.totalUnderCoded.ToString()));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.percentUnderCoded.ToString() + "%"));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.totalOverCoded.ToString()));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.percentOverCoded.ToString() + "%"));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.totalWrongCategory.ToString()));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("375", 1);
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.percentWrongCategory + "%"));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("800", 2);
            // The value cell spans two columns.
            rowCell.Append(GenerateSummaryDataParagraph(baseReportData.reportData.percentFinancialError.ToString() + "%"));
            tableRow1.Append(rowCell);

            //Append Row 2
            table1.Append(tableRow1);

            // Row 3 - final summary data
            tableRow1 = WordTables.GenerateStandardRow();
            rowCell = WordTables.GenerateStandardCell("500", 1);
            // Row 3 puts the billed total under Total Visits and money amounts under the Under and
            // Over headers. The cell under Accurately Coded is left blank.
            rowCell.Append(GenerateSummaryDataParagraph(WordReportUtilities.DisplayAsMoney(baseReportData.reportData.totalBilled)));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("500", 2);

            Run rowRunHeader20 = WordReportParts.GenerateStandardRun("20");
            // An empty two-span cell keeps the under-billed and over-billed amounts aligned with
            // their headers above.
            rowCell.Append(GenerateSummaryDataParagraph(""));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("500", 2);
            // Spans two columns, matching the Under Coded count and percent pair above it.
            rowCell.Append(GenerateSummaryDataParagraph(WordReportUtilities.DisplayAsMoney(baseReportData.reportData.amountUnderBilled)));
            tableRow1.Append(rowCell);

            //

            rowCell = WordTables.GenerateStandardCell("500", 2);
            rowCell.Append(GenerateSummaryDataParagraph(WordReportUtilities.DisplayAsMoney(baseReportData.reportData.amountOverBilled)));
            tableRow1.Append(rowCell);

            // each report needs to display 7 cells at all times, but the first one is blank if the user doesnt want rvus
            if (baseReportData.reportData.displayWorkRVUTotals.Value)
            {
                // With RVUs on, two one-span labels follow the money cells. Otherwise a blank
                // two-span cell takes the same room, so the Points label lands in the same
                // position either way.
                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("500", 1);

                Run rowRunHeader19 = WordReportParts.GenerateStandardRun("20", true, "FF3333");

                rowRunHeader19.Append(new Text("Provider RVUs") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader19);
                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                //

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("500", 1);

                Run rowRunHeader21 = WordReportParts.GenerateStandardRun("20", true, "FF3333");
                rowRunHeader21.Append(new Text("User RVUs") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader21);

                rowCell.Append(rowParagraph);

                tableRow1.Append(rowCell);


            }
            else
            {
                // This blank cell has no indentation set, unlike the label cells it replaces.
                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                rowCell = WordTables.GenerateStandardCell("500", 2);

                Run rowRunHeader22 = WordReportParts.GenerateStandardRun("20");
                rowRunHeader22.Append(new Text("") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader22);
                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);
            }

            // audit points are handled thru the display audit point totals checkbox, but we want it value to be displayed right next to the normal check box
            // so we pass the provider rvu and user rvu cells into the point cells so it looks like we are justifying the points value right

            if (baseReportData.reportData.displayAuditPointTotals.Value)
            {

                // Added only when audit point totals are shown; without it, row 3 ends after the
                // RVU cells or the blank cell.
                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("800", 2);

                Run rowRunHeader23 = WordReportParts.GenerateStandardRun("20", true, "FF3333");

                rowRunHeader23.Append(new Text("Points") { Space = SpaceProcessingModeValues.Preserve });

                rowParagraph.Append(rowRunHeader23);

                rowCell.Append(rowParagraph);

                tableRow1.Append(rowCell);
            }
            // Row 3 is appended in every case; only the labels at its end vary.
            table1.Append(tableRow1);

            // A value row appears only under labels that exist. Its first cell spans 7 columns,
            // the same as the cells before the labels in row 3 (1 + 2 + 2 + 2 = 7), so the RVU and
            // points values line up under those labels.
            if (baseReportData.reportData.displayWorkRVUTotals.Value || baseReportData.reportData.displayAuditPointTotals.Value)
            {
                //append extra blank row
                tableRow1 = WordTables.GenerateStandardRow();
                rowCell = WordTables.GenerateStandardCell("500", 7);
                rowCell.Append(GenerateSummaryDataParagraph(""));
                tableRow1.Append(rowCell);
                //
                if (baseReportData.reportData.displayWorkRVUTotals.Value)
                {
                    // The two RVU values come from the grand total, in the same order as the
                    // Provider and User labels above.
                    rowCell = WordTables.GenerateStandardCell("500", 1);
                    rowCell.Append(GenerateSummaryDataParagraph(report.GrandTotal.AuditSummaryStats.ProviderRVU.ToString()));
                    tableRow1.Append(rowCell);

                    rowCell = WordTables.GenerateStandardCell("500", 1);
                    rowCell.Append(GenerateSummaryDataParagraph(report.GrandTotal.AuditSummaryStats.UserRVU.ToString()));
                    tableRow1.Append(rowCell);
                }
                else
                {
                    // Mirrors the blank two-span cell in row 3, so the points value stays under
                    // its label.
                    rowCell = WordTables.GenerateStandardCell("500", 2);
                    rowCell.Append(GenerateSummaryDataParagraph(""));
                    tableRow1.Append(rowCell);
                }

                // audit points are handled thru the display audit point totals checkbox, but we want it value to be displayed right next to the normal check box
                // so we pass the provider rvu and user rvu cells into the point cells so it looks like we are justifying the points value right


                if (baseReportData.reportData.displayAuditPointTotals.Value)
                {
                    // Shows the points fraction followed by its percent in parentheses, both read
                    // from the grand total.
                    rowCell = WordTables.GenerateStandardCell("500", 2);
                    rowCell.Append(GenerateSummaryDataParagraph(report.GrandTotal.AuditSummaryStats.ProviderPointFraction + " (" + report.GrandTotal.AuditSummaryStats.ProviderPointPercent.ToString() + "%)"));
                    tableRow1.Append(rowCell);
                }

                table1.Append(tableRow1);
            }

            // The diagnosis and procedure block has a header row, then a value row. Header spans
            // of 1, 2, 2, 2, 2 and 3 sit over value spans of 1, 1+1, 1+1, 2, 1+1 and 1+2.
            if (baseReportData.reportData.IncludeAdditionalStatistics)
            {
                // create the total dx row first
                //Row 1
                tableRow1 = WordTables.GenerateStandardRow("0", 300u, true);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("500", 1);

                Run rowRunHeader24 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader24.Append(new Text("Total Diagnoses") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader24);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("375", 2);

                Run rowRunHeader25 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader25.Append(new Text("Diagnoses Correct") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader25);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("375", 2);

                Run rowRunHeader26 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader26.Append(new Text("Diagnoses Incorrect") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader26);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("375", 2);

                Run rowRunHeader27 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader27.Append(new Text("Total Procedures") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader27);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("375", 2);

                Run rowRunHeader28 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader28.Append(new Text("Procedures Correct") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader28);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("375", 3);

                Run rowRunHeader29 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader29.Append(new Text("Procedures Incorrect") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader29);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                //
                table1.Append(tableRow1);
                //Row 2
                tableRow1 = WordTables.GenerateStandardRow();

                // All values in this row come from summaryGrandTotals.DxStats and ProcedureStats.
                // The percent cells use the ...Word properties with "%" appended.
                rowCell = WordTables.GenerateStandardCell("500", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.DxStats.Total.ToString())); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("375", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.DxStats.Correct.ToString())); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("375", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.DxStats.PercentCorrectWord + "%")); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("500", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.DxStats.Incorrect.ToString())); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("375", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.DxStats.PercentIncorrectWord.ToString() + "%")); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("500", 2); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.ProcedureStats.Total.ToString())); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("375", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.ProcedureStats.Correct.ToString())); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("375", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.ProcedureStats.PercentCorrectWord + "%")); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("375", 1); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.ProcedureStats.Incorrect.ToString())); tableRow1.Append(rowCell);

                //

                rowCell = WordTables.GenerateStandardCell("375", 2); rowCell.Append(GenerateSummaryDataParagraph(summaryGrandTotals.ProcedureStats.PercentIncorrectWord.ToString() + "%")); tableRow1.Append(rowCell);

                //
                table1.Append(tableRow1);
            }

            // The modifier block uses the same layout: a Total Modifiers label over one value and
            // two two-span labels over count and percent pairs.
            if (baseReportData.reportData.ShowModStats)
            {
                //Row 1
                tableRow1 = WordTables.GenerateStandardRow("0", 300u, true);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("500", 1);

                Run rowRunHeader30 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader30.Append(new Text("Total Modifiers") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader30);
                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("375", 2);

                Run rowRunHeader31 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader31.Append(new Text("Modifiers Correct") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader31);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                rowParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); rowParagraph.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
                rowCell = WordTables.GenerateStandardCell("375", 2);

                Run rowRunHeader32 = WordReportParts.GenerateStandardRun("20", true, "232369");
                rowRunHeader32.Append(new Text("Modifiers Incorrect") { Space = SpaceProcessingModeValues.Preserve });
                rowParagraph.Append(rowRunHeader32);

                rowCell.Append(rowParagraph);
                tableRow1.Append(rowCell);

                //
                table1.Append(tableRow1);

                //Row 2
                tableRow1 = WordTables.GenerateStandardRow();

                // The values are built with the base-class CreateSummaryTableCell instead of
                // GenerateSummaryDataParagraph. Spans of 1, 1, 1, 1 and 2 put each count and
                // percent pair under its header.
                tableRow1.Append(this.CreateSummaryTableCell(summaryGrandTotals.ModStats.Total.ToString(),
                    false, 1, "500", false, false, JustificationValues.Left, 125));

                //

                tableRow1.Append(this.CreateSummaryTableCell(summaryGrandTotals.ModStats.Correct.ToString(),
                    false, 1, "375", false, false, JustificationValues.Left, 125));

                //

                tableRow1.Append(this.CreateSummaryTableCell(summaryGrandTotals.ModStats.PercentCorrectWord + "%",
                    false, 1, "375", false, false, JustificationValues.Left, 125));

                //

                tableRow1.Append(this.CreateSummaryTableCell(summaryGrandTotals.ModStats.Incorrect.ToString(),
                    false, 1, "375", false, false, JustificationValues.Left, 125));

                //

                tableRow1.Append(this.CreateSummaryTableCell(summaryGrandTotals.ModStats.PercentIncorrectWord + "%",
                    false, 2, "375", false, false, JustificationValues.Left, 125));


                //
                table1.Append(tableRow1);
            }


            // The caller wraps the returned table; it has no parent yet.
            return table1;
        }

        /// <summary>
        /// Every plain value cell uses this paragraph: the standard paragraph, a left indent of 125
        /// twentieths of a point, and one run. Preserve keeps leading and trailing spaces, and an
        /// empty string produces a paragraph with an empty text, which the table uses for blank
        /// cells.
        /// </summary>
        private Paragraph GenerateSummaryDataParagraph(String dataText)
        {
            Paragraph reportInformationP2 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            reportInformationP2.ParagraphProperties.Indentation = new Indentation() { Left = "125" };
            Run pageLabelText2 = WordReportParts.GenerateStandardRun("20");
            pageLabelText2.Append(new Text(dataText) { Space = SpaceProcessingModeValues.Preserve });
            reportInformationP2.Append(pageLabelText2);

            return reportInformationP2;
        }



        #endregion part generation
    }


}
