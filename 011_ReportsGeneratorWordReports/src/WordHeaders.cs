/*
 * Builds the header tables that go at the top of Word reports, using the Open XML SDK. Several
 * GenerateOfficeHeaderTable overloads take a bare office name or report title, fill placeholder
 * office and report records, and pass them on. They end either in a dispatcher that picks provider
 * and date-range visibility from the title, or in the core builder that lays out a fixed
 * three-column table. GeneratePageHeaderTable separately builds a one-row bordered heading table
 * whose column widths come from a list of HeaderValues. Rows, cells, paragraphs and runs all come
 * from the WordTables, WordParagraphs and WordReportParts helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Every member is static and no state is kept between calls, so each call returns a new Table
    /// that is not yet attached to any document.
    /// </summary>
    public class WordHeaders
    {
        // Office Header
        public static Table GenerateOfficeHeaderTable(ReportsGenerator.DataLoading.OfficeInformation.officeData currentOffice, string reportTitle)
        {
            // Wraps the title in a report record whose nullable flags are all null, so the
            // calculation-type and date-range texts come out empty. The call goes through the
            // title-based dispatcher, which decides whether the provider and date cells are shown.
            ReportsGenerator.DataLoading.ReportInformation tempReport = new DataLoading.ReportInformation();
            tempReport.title = reportTitle;
            tempReport.calculationTypeIsEM = null;
            tempReport.byProvider = null;
            tempReport.byOffice = null;
            tempReport.filterByVisitDate = null;
            return GenerateOfficeHeaderTable(currentOffice, tempReport);
        }
        /// <summary>
        /// Only the name is real here; the other office fields are set to empty strings so the
        /// phone, fax and address cells render blank. The explicit flags bypass the title check.
        /// </summary>
        public static Table GenerateOfficeHeaderTable(string currentOfficeName, ReportsGenerator.DataLoading.ReportInformation currentReport, bool printProvider, bool printDateRange)
        {
            ReportsGenerator.DataLoading.OfficeInformation.officeData tempOfficeRow = new DataLoading.OfficeInformation.officeData();
            tempOfficeRow.name = currentOfficeName;
            tempOfficeRow.id = "";
            tempOfficeRow.fax = "";
            tempOfficeRow.location = "";
            tempOfficeRow.phone = "";
            tempOfficeRow.streetAddress = "";
            return GenerateOfficeHeaderTable(tempOfficeRow, currentReport, printProvider, printDateRange);
        }
        /// <summary>
        /// Uses the same name-only placeholder office as the overload above, but leaves the
        /// provider and date-range visibility to the title check in the two-argument overload.
        /// </summary>
        public static Table GenerateOfficeHeaderTable(string currentOfficeName, ReportsGenerator.DataLoading.ReportInformation currentReport)
        {
            ReportsGenerator.DataLoading.OfficeInformation.officeData tempOfficeRow = new DataLoading.OfficeInformation.officeData();
            tempOfficeRow.name = currentOfficeName;
            tempOfficeRow.id = "";
            tempOfficeRow.fax = "";
            tempOfficeRow.location = "";
            tempOfficeRow.phone = "";
            tempOfficeRow.streetAddress = "";
            return GenerateOfficeHeaderTable(tempOfficeRow, currentReport);
        }
        /// <summary>
        /// Combines both placeholders, an office with only a name and a report with only a title,
        /// then uses the title-based dispatcher.
        /// </summary>
        public static Table GenerateOfficeHeaderTable(string currentOfficeName, string reportTitle)
        {
            ReportsGenerator.DataLoading.OfficeInformation.officeData tempOfficeRow = new DataLoading.OfficeInformation.officeData();
            tempOfficeRow.name = currentOfficeName;
            tempOfficeRow.id = "";
            tempOfficeRow.fax = "";
            tempOfficeRow.location = "";
            tempOfficeRow.phone = "";
            tempOfficeRow.streetAddress = "";

            ReportsGenerator.DataLoading.ReportInformation tempReport = new DataLoading.ReportInformation();
            tempReport.title = reportTitle;
            tempReport.calculationTypeIsEM = null;
            tempReport.byProvider = null;
            tempReport.byOffice = null;
            tempReport.filterByVisitDate = null;
            return GenerateOfficeHeaderTable(tempOfficeRow, tempReport);
        }
        /// <summary>
        /// Core builder for the office header. Rows 1 to 3 put office details on the left,
        /// report-wide notes centred in the middle and contact numbers on the right. Row 4 holds
        /// the sort text and, when requested, a date-range cell spanning the two right-hand
        /// columns. printProvider only blanks the sort text and keeps its cell, so the date cell
        /// still starts in the second column.
        /// </summary>
        public static Table GenerateOfficeHeaderTable(ReportsGenerator.DataLoading.OfficeInformation.officeData currentOffice, ReportsGenerator.DataLoading.ReportInformation currentReport, bool printProvider, bool printDateRange)
        {
            // Width 5000 with the Pct type is measured in fiftieths of a percent, so the table
            // spans the full text width. The fixed layout keeps Word from resizing columns to fit
            // their content.
            TableProperties tableProp = new TableProperties(
                new TableWidth { Width = "5000", Type = TableWidthUnitValues.Pct },
                new TableCellSpacing { Width = "0", Type = TableWidthUnitValues.Dxa },
                new TableLayout { Type = TableLayoutValues.Fixed },
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook() { Val = "0600" }
                );
            Table headerTable = new Table();
            headerTable.Append(tableProp);
            // Sets the grid widths for the left, middle and right columns. These are separate from
            // the widths passed to each cell below.
            headerTable.Append(WordTables.GenerateTableGrid("4654", "5092", "4654"));

            // Row 1
            TableRow row1 = WordTables.GenerateStandardRow("0", 240, false);
            TableCell r1c1 = WordTables.GenerateStandardCell("1600", 1);
            Paragraph p1c1 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            Run r1c1r1 = WordReportParts.GenerateStandardRun("20");
            // Preserve writes xml:space="preserve", so leading or trailing spaces in the data
            // survive when Word reads the text.
            r1c1r1.Append(new Text() { Text = currentOffice.name, Space = SpaceProcessingModeValues.Preserve }); // PRACTICE NAME
            p1c1.Append(r1c1r1);
            r1c1.Append(p1c1);
            row1.Append(r1c1);

            TableCell r1c2 = WordTables.GenerateStandardCell("1750", 1);
            Paragraph p1c2 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            // Sets the alignment on the ParagraphProperties that GenerateStandardParagraph is
            // expected to have created; if that property were null, this assignment would throw.
            p1c2.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            Run r1c2r1 = WordReportParts.GenerateStandardRun("23", true);
            r1c2r1.Append(new Text() { Text = currentReport.title, Space = SpaceProcessingModeValues.Preserve }); // REPORT TITLE
            p1c2.Append(r1c2r1);
            r1c2.Append(p1c2);
            row1.Append(r1c2);

            TableCell r1c3 = WordTables.GenerateStandardCell("1600", 1);
            Paragraph p1c3 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            p1c3.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
            Run r1c3r1 = WordReportParts.GenerateStandardRun("20");
            r1c3r1.Append(new Text() { Text = currentOffice.phone, Space = SpaceProcessingModeValues.Preserve }); // PHONE
            p1c3.Append(r1c3r1);
            r1c3.Append(p1c3);
            row1.Append(r1c3);
            headerTable.Append(row1);

            TableRow row2 = WordTables.GenerateStandardRow("0", 240, false);
            TableCell r2c1 = WordTables.GenerateStandardCell("1600", 1);
            Paragraph p2c1 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            Run r2c1r1 = WordReportParts.GenerateStandardRun("20");
            r2c1r1.Append(new Text() { Text = currentOffice.streetAddress, Space = SpaceProcessingModeValues.Preserve }); // STREET ADDRESS
            p2c1.Append(r2c1r1);
            r2c1.Append(p2c1);
            row2.Append(r2c1);

            TableCell r2c2 = WordTables.GenerateStandardCell("1750", 1);
            Paragraph p2c2 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            p2c2.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            Run r2c2r1 = WordReportParts.GenerateStandardRun("12");
            // The nullable flag has three outcomes. Null leaves the string empty, so the cell is
            // still written but blank. True gives the Total Services wording and false the E/M
            // wording, exactly as mapped below.
            string calculationTypeDisplay = ""; // CALCULATION TYPE
            if (currentReport.calculationTypeIsEM != null)
            {
                if (currentReport.calculationTypeIsEM == true)
                {
                    calculationTypeDisplay = "Calculations based on Total Services";
                }
                else
                {
                    calculationTypeDisplay = "Calculations based on E/M Services";
                }
            }
            r2c2r1.Append(new Text() { Text = calculationTypeDisplay, Space = SpaceProcessingModeValues.Preserve });
            p2c2.Append(r2c2r1);
            r2c2.Append(p2c2);
            row2.Append(r2c2);

            TableCell r2c3 = WordTables.GenerateStandardCell("1600", 1);
            Paragraph p2c3 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            p2c3.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
            Run r2c3r1 = WordReportParts.GenerateStandardRun("20");
            r2c3r1.Append(new Text() { Text = currentOffice.fax, Space = SpaceProcessingModeValues.Preserve }); // FAX
            p2c3.Append(r2c3r1);
            r2c3.Append(p2c3);
            row2.Append(r2c3);
            headerTable.Append(row2);

            TableRow row3 = WordTables.GenerateStandardRow("0", 240, false);
            TableCell r3c1 = WordTables.GenerateStandardCell("1600", 1);
            Paragraph p3c1 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            Run r3c1r1 = WordReportParts.GenerateStandardRun("20");
            r3c1r1.Append(new Text() { Text = currentOffice.location, Space = SpaceProcessingModeValues.Preserve }); // LOCAL ADDRESS
            p3c1.Append(r3c1r1);
            r3c1.Append(p3c1);
            row3.Append(r3c1);

            // The middle note appears only when procedure-only visits are excluded. Row 3 never
            // gets a right-hand cell, so it can hold fewer cells than the grid defines.
            if (currentReport.ExcludeProcedureOnly)
            {
                TableCell r3c2n = WordTables.GenerateStandardCell("1750", 1);
                Paragraph p3c2n = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                p3c2n.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run r3c2r1n = WordReportParts.GenerateStandardRun("12");
                string procedureOnlyDisplay = "Procedure Only visits are excluded from visit accuracy statistics";
                r3c2r1n.Append(new Text() { Text = procedureOnlyDisplay, Space = SpaceProcessingModeValues.Preserve });
                p3c2n.Append(r3c2r1n);
                r3c2n.Append(p3c2n);
                row3.Append(r3c2n);
            }

            // Row 4 is built before row 3 is appended. The append order at the end, not the build
            // order, fixes where each row sits in the table.
            TableRow row4 = WordTables.GenerateStandardRow("0", 240, false);
            TableCell r4c1 = WordTables.GenerateStandardCell("1600", 1);
            Paragraph p4c1 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            p4c1.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            Run r4c1r1 = WordReportParts.GenerateStandardRun("20", true, "232369");
            if (printProvider)
            {
                r4c1r1.Append(new Text() { Text = currentReport.sortedBy, Space = SpaceProcessingModeValues.Preserve });
            }
            else
            {
                // An empty Text keeps the cell and its paragraph in place, so the optional
                // date-range cell still lines up under the middle column.
                r4c1r1.Append(new Text() { Text = "", Space = SpaceProcessingModeValues.Preserve });
            }
            p4c1.Append(r4c1r1);
            r4c1.Append(p4c1);
            row4.Append(r4c1);
            if (printDateRange)
            {
                // Spans two grid columns with width 3350, which is the sum of the middle and right
                // cell widths, 1750 and 1600, used in the rows above.
                TableCell r4c2 = WordTables.GenerateStandardCell("3350", 2);
                Paragraph p4c2 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                p4c2.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run r4c2r1 = WordReportParts.GenerateStandardRun("20");
                string dateRange = "";
                // When filterByVisitDate is null, the cell is still added but left empty. True
                // labels the range by visit date and false by audit date. dateFrom and dateTo are
                // joined as they stand, so their text format comes from the report record.
                if (currentReport.filterByVisitDate != null)
                {
                    if (currentReport.filterByVisitDate == true)
                    {
                        dateRange = "Visit Date Range: " + currentReport.dateFrom + " to " + currentReport.dateTo;
                    }
                    else
                    {
                        dateRange = "Audit Date Range: " + currentReport.dateFrom + " to " + currentReport.dateTo;
                    }
                }
                r4c2r1.Append(new Text() { Text = dateRange, Space = SpaceProcessingModeValues.Preserve });
                p4c2.Append(r4c2r1);
                r4c2.Append(p4c2);
                row4.Append(r4c2);
            }
            // Appending here places row 3 above row 4; swapping these two lines would swap the
            // rows in the output.
            headerTable.Append(row3);
            headerTable.Append(row4);
            return headerTable;
        }
        /// <summary>
        /// Chooses visibility from substrings of the title, checked in order. A title containing
        /// "Issues" hides both the provider and the date range, even if it also contains "Audit
        /// Log". "Audit Log" shows only the date range, and every other title shows both. The match
        /// is case-sensitive, and a null title throws before any table is built.
        /// </summary>
        public static Table GenerateOfficeHeaderTable(ReportsGenerator.DataLoading.OfficeInformation.officeData currentOffice, ReportsGenerator.DataLoading.ReportInformation currentReport)
        {
            if (currentReport.title.Contains("Issues"))
            {
                return GenerateOfficeHeaderTable(currentOffice, currentReport, false, false);
            }
            else if (currentReport.title.Contains("Audit Log"))
            {
                return GenerateOfficeHeaderTable(currentOffice, currentReport, false, true);
            }
            else
            {
                return GenerateOfficeHeaderTable(currentOffice, currentReport, true, true);
            }
        }
        /// <summary>
        /// Builds a one-row column-heading table with an outer border. Each HeaderValues entry
        /// gives one grid column and one centred cell, in list order. An empty list yields a table
        /// with an empty grid and a row without cells.
        /// </summary>
        public static Table GeneratePageHeaderTable(List<HeaderValues> currentHeaders)
        {
            Table pageHeader = new Table();
            TableProperties tableProp = new TableProperties(
                new TableWidth { Width = "5000", Type = TableWidthUnitValues.Pct },
                new TableCellSpacing { Width = "0", Type = TableWidthUnitValues.Dxa },
                WordTables.GenerateOutsideTableBorders("232369", 8),
                new TableLayout {  Type = TableLayoutValues.Fixed},
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook() { Val = "0600" });
            pageHeader.Append(tableProp);

            TableGrid pageHeaderGrid = new TableGrid();
            foreach (HeaderValues headerValue in currentHeaders)
            {
                // Scales widthPercent by 50 into fiftieths of a percent, and the cast truncates.
                // For example, 25.0 becomes 1250 and 33.33 becomes 1666. The same number is used
                // again below for the cell width.
                uint uintWidth = (uint)(headerValue.widthPercent * 50.0);
                pageHeaderGrid.Append(new GridColumn() { Width = uintWidth.ToString() });
            }
            pageHeader.Append(pageHeaderGrid);

            TableRow pageHeaderRow1 = WordTables.GenerateStandardRow("0", 144, false);
            foreach (HeaderValues headerValue in currentHeaders)
            {
                uint uintWidth = (uint)(headerValue.widthPercent * 50.0);
                // Recomputes the width with the same formula as the grid loop, so each cell
                // matches its grid column exactly.
                TableCell pageHeaderRow1Cell = WordTables.GenerateStandardCell(uintWidth.ToString(), 1);
                Paragraph pageHeaderRow1Para = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                pageHeaderRow1Para.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run pageHeaderRow1Run = WordReportParts.GenerateStandardRun("18", true, "232369");
                pageHeaderRow1Run.Append(new Text() { Text = headerValue.text, Space = SpaceProcessingModeValues.Preserve });
                pageHeaderRow1Para.Append(pageHeaderRow1Run);
                pageHeaderRow1Cell.Append(pageHeaderRow1Para);
                pageHeaderRow1.Append(pageHeaderRow1Cell);
            }
            pageHeader.Append(pageHeaderRow1);

            return pageHeader;
        }
        /// <summary>
        /// Pairs a column heading with its share of the table width in percent.
        /// GeneratePageHeaderTable reads entries in list order, and they are not expected to sum to
        /// any particular total.
        /// </summary>
        public struct HeaderValues
        {
            public string text;
            public float widthPercent;
            /// <summary>
            /// Lets callers build an entry inline, for example new HeaderValues("Provider", 25f)
            /// for a column a quarter of the table wide.
            /// </summary>
            public HeaderValues(string t, float w)
            {
                text = t;
                widthPercent = w;
            }
        }
    }
}
