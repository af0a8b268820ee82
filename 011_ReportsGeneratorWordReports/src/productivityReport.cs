/*
 * Builds a productivity audit report as a Word document with the Open XML SDK, from a
 * productivityReportData object. CreatePackage stores the data, loads the chosen page header
 * columns, creates the file and passes the open document to CreateParts. CreateParts adds the main
 * part, fills its body, adds the header and footer, then finishes the report. The body is walked
 * office by office and group by group, emitting a title, one table per visit, and summary boxes
 * either before or after the visits depending on StatFirst. Each summary box is a table from
 * MakeSummaryTable wrapped in a round rectangle whose id comes from a counter shared across all
 * boxes.
 */
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using System.IO;
using System.Collections.Generic;
using WordHeaders = ReportsGenerator.WordReports.WordHeaders;
using WordParagraphs = ReportsGenerator.WordReports.WordParagraphs;
using WordTables = ReportsGenerator.WordReports.WordTables;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Holds state for one generation run: the typed report data and the running shape id counter,
    /// both read by the private helpers below.
    /// </summary>
    public class productivityReport : BaseWordReport
    {
        /// <summary>
        /// Same object as baseReportData, kept with its productivity type so members such as
        /// officeData, GrandTotal, ByOffice and isNetFinancialError can be read without casting.
        /// </summary>
        private productivityReportData report;

        /// <summary>
        /// Id given to the next round rectangle, starting at 10000 and raised by one per summary
        /// box; nothing shown resets it, so a second CreatePackage on the same instance continues
        /// numbering from where the first stopped.
        /// </summary>
        private DocumentFormat.OpenXml.UInt32Value RoundRectangleIds = 10000U;

        /// <summary>     
        /// Creates a new WordprocessingDocument from the passed document path and reportData 
        /// and saves it to disk.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="a"></param>
        public void CreatePackage(string filePath, productivityReportData a)
        {
            // Both fields are assigned before any inherited helper runs, so the base class and
            // this class see the same data for the whole run.
            baseReportData = a;
            report = a;
            // Must come before document generation, because the visit rows and page header tables
            // are built from pageHeaderColumns.
            LoadSelectedPageHeaderColumns();

            // The using block disposes the package when CreateParts returns or throws, which
            // closes the file at filePath.
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                this.CreateParts(document);
            }
        }

        private void CreateParts(WordprocessingDocument document)
        {
            // The main part is added first because the body content, header and footer all attach
            // to it, and FinishReport runs last on the complete package.
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();

            GenerateMainDocumentPart1Content(mainDocumentPart1);

            AddDefaultHeaderFooter(mainDocumentPart1, true);

            FinishReport(document);
        }

        /// <summary>
        /// Fills the main part with one body; the order of Append calls is the order of content in
        /// the printed report.
        /// </summary>
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document = WordReportParts.GenerateStandardDocument();
            Body body = new Body();

            // With StatFirst set, the grand total box opens the report; otherwise it is added at
            // the very end.
            if (report.reportData.StatFirst) { AddSummaryBox(body, report.GrandTotal); }

            //Loop through each part of the office dictionary, which is a class containing provider lists and visits
            foreach (var od in report.officeData.dictOffices)
            {
                foreach (var pv in od.Value.providerVisitList)
                {
                    // The cast throws InvalidCastException if any list entry is not a TotalsClass.
                    productivityReportData.TotalsClass pv2 = (productivityReportData.TotalsClass)pv;

                    // The title text becomes, for example, "East: Group A" when grouping by
                    // office, or just "Group A" otherwise; the two hex strings are passed the same
                    // in both branches.
                    if (report.ByOffice)
                    {
                        body.Append(new OpenXmlElement[] { WordParagraphs.GenerateProviderTitleParagraph(new Text() { Space = SpaceProcessingModeValues.Preserve, Text = pv2.OfficeName + ": " + pv2.GroupName }, "232369", "CCCCFF")
                    });
                    }
                    else
                    {
                        body.Append(new OpenXmlElement[] { WordParagraphs.GenerateProviderTitleParagraph(new Text() { Space = SpaceProcessingModeValues.Preserve, Text = pv2.GroupName }, "232369", "CCCCFF")
                    });
                    }

                    // Only in the StatFirst layout does each group get its page header table,
                    // placed after its summary box and before its visits.
                    if (report.reportData.StatFirst)
                    {
                        AddSummaryBox(body, pv2);
                        body.Append(new OpenXmlElement[] { WordHeaders.GeneratePageHeaderTable(pageHeaderColumns) });
                        body.Append(new OpenXmlElement[] { WordParagraphs.GenerateSpaceParagraph() });
                    }

                    // Each visit becomes its own table followed by a spacer paragraph, so an empty
                    // visitList leaves only the title and summary box for that group.
                    foreach (LoadVisitData visit in pv2.visitList)
                    {
                        // The table color depends on the sick and preventative flags of the visit;
                        // the third argument is always false here.
                        string tableColor = WordReportUtilities.GetVisitColor(visit.isSickVisit, visit.isPreventativeVisit, false);
                        List<WordHeaders.HeaderValues> rowValues = new List<WordHeaders.HeaderValues>();

                        // Fills rowValues in the order of the selected header columns loaded in
                        // CreatePackage.
                        AddSelectedColumnValues(rowValues, visit);

                        body.Append(new OpenXmlElement[] { WordTables.GenerateVisitDataTable(tableColor, rowValues) });
                        body.Append(new OpenXmlElement[] { WordParagraphs.GenerateSpaceParagraph() });
                    }

                    // Without StatFirst, the group summary follows its visits instead of preceding
                    // them.
                    if (!report.reportData.StatFirst) { AddSummaryBox(body, pv2); }
                }
            }

            AddSummaryParagraph(body);

            // Passing isLast true suppresses the trailing spacer paragraph after the final box.
            if (!report.reportData.StatFirst) { AddSummaryBox(body, report.GrandTotal, true); }

            AddDefaultSectionProperties(body, false);

            document.Append(new OpenXmlElement[] { body });
            // The Document is assigned to the part only after the body is fully built and
            // appended.
            mainDocumentPart1.Document = document;
        }

        /// <summary>
        /// Adds a box at the top of the report with various stats on it
        /// </summary>
        /// <param name="body"></param>
        /// <param name="group"></param>
        /// <param name="isLast"></param>
        private void AddSummaryBox(Body body, productivityReportData.TotalsClass group, bool isLast = false)
        {
            // The shape uses the current counter value, and the counter is raised afterwards, so
            // the first box gets id 10000, the second 10001, and so on.
            Table table = MakeSummaryTable(group);

            body.Append(new OpenXmlElement[] { CreateRoundRectangle(RoundRectangleIds, table, "808080") });

            // The cast unwraps the UInt32Value so the addition is done on a plain uint before it
            // is wrapped again.
            RoundRectangleIds = (uint)RoundRectangleIds + 1U;

            if (!isLast) { body.Append(new OpenXmlElement[] { WordParagraphs.GenerateSpaceParagraph() }); }
        }

        /// <summary>
        /// Builds the table shown inside one summary box, reading stats from the given group; the
        /// same method serves both group totals and the grand total.
        /// </summary>
        private Table MakeSummaryTable(productivityReportData.TotalsClass group)
        {
            Table summaryTable = new Table();
            // Read once so the header label and the financial error value below both follow the
            // same setting.
            bool IsNetFinancialError = report.isNetFinancialError;
            AuditSummaryStatistics ass = group.Stats.AuditSummaryStats;
            clsReportTotals crt = group.Stats;

            //header
            TableProperties tableProperties = new TableProperties(new OpenXmlElement[] { new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct },
                        new TableJustification() { Val = TableRowAlignmentValues.Center },
                        new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa },
                        WordTables.GenerateZeroDefaultMargins(),
                        new TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true }
                    });

            summaryTable.Append(tableProperties);

            // Defines eleven grid columns, and each row below lays out its cells against them.
            summaryTable.Append(WordTables.GenerateTableGrid("2000", "1075", "1075", "1075", "1075", "1100", "1100", "1075", "1350", "1099", "1075"));

            //Gross/net financial error header
            TableRow tableRow = WordTables.GenerateStandardRow("0", 288U, true);
            // The third arguments in this row add up to 11 (1+2+2+2+2+2), one count plus a pair of
            // columns for each category.
            tableRow.Append(CreateSummaryTableCell("Total Visits", true, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell("Accurately Coded", true, 2, "350", false, true));
            tableRow.Append(CreateSummaryTableCell("Under Coded/Billed", true, 2, "350", false, true));
            tableRow.Append(CreateSummaryTableCell("Over Coded/Billed(+)", true, 2, "350", false, true));
            tableRow.Append(CreateSummaryTableCell("Wrong Category (WC)", true, 2, "375", false, true));

            // The label is chosen by the same flag that picks the value in GetFinancialErrorWord,
            // so heading and figure always agree.
            if (IsNetFinancialError) { tableRow.Append(CreateSummaryTableCell("Net Financial Error", true, 2, "700", false, false)); }
            else { tableRow.Append(CreateSummaryTableCell("Gross Financial Error", true, 2, "700", false, false)); }

            summaryTable.Append(new OpenXmlElement[] { tableRow });

            //Stats
            tableRow = WordTables.GenerateStandardRow("0", 288U, true);
            // Each category fills its pair of columns with a count then a percentage, e.g.
            // EMAccurate and EMAccuratePercentWord under "Accurately Coded".
            tableRow.Append(CreateSummaryTableCell(ass.VisitCount.ToString(), false, 1, "700", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.EMAccurate.ToString(), false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.EMAccuratePercentWord + "%", false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.UnderCoded.ToString(), false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.UnderCodedPercentWord + "%", false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.OverCoded.ToString(), false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.OverCodedPercentWord + "%", false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.WrongCategory.ToString(), false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.WrongCategoryPercentWord + "%", false, 1, "350", false, false));
            tableRow.Append(CreateSummaryTableCell(ass.GetFinancialErrorWord(IsNetFinancialError) + "%", false, 2, "350", false, false));
            summaryTable.Append(new OpenXmlElement[] { tableRow });

            //Gross/net financial error detail header
            tableRow = WordTables.GenerateStandardRow("0", 288U, true);
            // Dollar amounts sit under the first column of their category, with filler cells
            // keeping the seven leading columns aligned with the header row.
            tableRow.Append(CreateSummaryTableCell(WordReportUtilities.DisplayAsMoney(ass.TotalBilled), false, 1, "700", false, false));
            tableRow.Append(CreateFillerCell("350"));
            tableRow.Append(CreateFillerCell("350"));
            tableRow.Append(CreateSummaryTableCell(WordReportUtilities.DisplayAsMoney(ass.UnderBilled), false, 1, "350", false, false));
            tableRow.Append(CreateFillerCell("350"));
            tableRow.Append(CreateSummaryTableCell(WordReportUtilities.DisplayAsMoney(ass.OverBilled), false, 1, "350", false, false));
            tableRow.Append(CreateFillerCell("350"));

            // Columns eight and nine carry RVU labels or blanks, so the points cell always lands
            // in the last two columns.
            if (report.reportData.displayWorkRVUTotals == true) 
            { 
                tableRow.Append(CreateSummaryTableCell("Provider RVUs", true, 1, "375", true, false));
                tableRow.Append(CreateSummaryTableCell("User RVUs", true, 1, "350", true, false)); 
            }
            else 
            {
                tableRow.Append(CreateFillerCell("350", 2)); 
            }

            if (report.reportData.displayAuditPointTotals == true) 
            {
                tableRow.Append(CreateSummaryTableCell("Points", true, 2, "350", true, false));
            }
            else 
            {
                tableRow.Append(CreateFillerCell("350", 2)); 
            }
            
            summaryTable.Append(new OpenXmlElement[] { tableRow });

            //Gross/net financial error detail stats
            if (report.reportData.displayWorkRVUTotals == true || report.reportData.displayAuditPointTotals == true) 
            { 
                tableRow = WordTables.GenerateStandardRow("0", 288U, true);
                // Seven filler columns push the values under the RVU and points labels from the
                // row above.
                tableRow.Append(CreateFillerCell("350", 7));
                if (report.reportData.displayWorkRVUTotals == true)
                {
                    tableRow.Append(CreateSummaryTableCell(ass.ProviderRVU.ToString(), false, 1, "375", false, false));
                    tableRow.Append(CreateSummaryTableCell(ass.UserRVU.ToString(), false, 1, "350", false, false));
                }
                else
                {
                    tableRow.Append(CreateFillerCell("350", 2));
                }
                if (report.reportData.displayAuditPointTotals == true)
                {
                    tableRow.Append(CreateSummaryTableCell(ass.ProviderPointFraction, false, 2, "350", false, false));
                }
                else
                {
                    tableRow.Append(CreateFillerCell("350", 2));
                }
                summaryTable.Append(new OpenXmlElement[] { tableRow });
            }

            // Adds a diagnosis and procedure header row and a value row, each again totalling 11
            // columns, with procedure totals taking the pair beneath "Total Procedures (+)".
            if (report.reportData.IncludeAdditionalStatistics == true) 
            {
                tableRow = WordTables.GenerateStandardRow("0", 288U, true);
                tableRow.Append(CreateSummaryTableCell("Total Diagnoses", true, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell("Diagnoses Correct", true, 2, "350", false, false));
                tableRow.Append(CreateSummaryTableCell("Diagnoses Incorrect", true, 2, "350", false, false));
                tableRow.Append(CreateSummaryTableCell("Total Procedures (+)", true, 2, "700", false, false));
                tableRow.Append(CreateSummaryTableCell("Procedures Correct", true, 2, "350", false, false));
                tableRow.Append(CreateSummaryTableCell("Procedures Incorrect", true, 2, "350", false, false));
                summaryTable.Append(new OpenXmlElement[] { tableRow });

                tableRow = WordTables.GenerateStandardRow("0", 288U, true);
                tableRow.Append(CreateSummaryTableCell(crt.DxStats.Total.ToString(), false, 1, "700", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.DxStats.Correct.ToString(), false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.DxStats.PercentCorrectWord + "%", false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.DxStats.Incorrect.ToString(), false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.DxStats.PercentIncorrectWord + "%", false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ProcedureStats.Total.ToString(), false, 2, "700", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ProcedureStats.Correct.ToString(), false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ProcedureStats.PercentCorrectWord + "%", false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ProcedureStats.Incorrect.ToString(), false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ProcedureStats.PercentIncorrectWord + "%", false, 1, "350", false, false));
                summaryTable.Append(new OpenXmlElement[] { tableRow });
            }

            // The modifier rows total only five columns (1+2+2 and 1+1+1+1+1), so they cover just
            // the left part of the grid.
            if (report.reportData.ShowModStats == true)
            {
                tableRow = WordTables.GenerateStandardRow("0", 288U, true);
                tableRow.Append(CreateSummaryTableCell("Total Modifiers", true, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell("Modifiers Correct", true, 2, "350", false, false));
                tableRow.Append(CreateSummaryTableCell("Modifiers Incorrect", true, 2, "350", false, false));
                summaryTable.Append(new OpenXmlElement[] { tableRow });

                tableRow = WordTables.GenerateStandardRow("0", 288U, true);
                tableRow.Append(CreateSummaryTableCell(crt.ModStats.Total.ToString(), false, 1, "700", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ModStats.Correct.ToString(), false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ModStats.PercentCorrectWord + "%", false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ModStats.Incorrect.ToString(), false, 1, "350", false, false));
                tableRow.Append(CreateSummaryTableCell(crt.ModStats.PercentIncorrectWord + "%", false, 1, "350", false, false));
                summaryTable.Append(new OpenXmlElement[] { tableRow });
            }

            // The caller wraps the returned table in a round rectangle; this method adds no shape
            // itself.
            return summaryTable;
        }
    }
}
