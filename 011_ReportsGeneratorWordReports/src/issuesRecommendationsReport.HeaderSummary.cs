/*
 * Builds the header table for the summary page of the issues and recommendations report. The table
 * is a two-column label and value grid with only a bottom rule. Each row pairs a bold label cell
 * with a plain value cell, built from the shared WordTables, WordParagraphs and WordReportParts
 * helpers, with values read from report.reportData and report.officeData. Rows are appended in a
 * fixed order: date range, reviewer, provider, number of reports audited, a "Comments:" row with a
 * blank value, and a last row holding the summary comments. The finished Table is returned
 * unattached, so the caller decides where it goes in the document.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Windows.Forms;

namespace ReportsGenerator.WordReports
{
    public partial class issuesRecommendationsReport
    {
        /// <summary>
        /// Returns a new table on every call, so calling it twice gives two independent copies that
        /// can each be placed in a document.
        /// </summary>
        private Table GenerateHeaderSummary()
        {
            // Table that contains the Summary page's header
            Table head_issueTypeCounts = new Table();

            // Every border is Nil except the bottom one, which is a single black line of size 6;
            // border sizes are in eighths of a point, so that is three quarters of a point. Width
            // 5000 of type Pct is in fiftieths of a percent, which is the full available width.
            // Fixed layout makes Word keep the grid column widths instead of resizing to content.
            // NoVerticalBand is set to true.
            TableProperties headStats_Props = new TableProperties(
                new TableBorders(
                    new TopBorder() { Val = new EnumValue<BorderValues>(BorderValues.Nil) },
                    new LeftBorder() { Val = new EnumValue<BorderValues>(BorderValues.Nil) },
                    new BottomBorder() { Val = new EnumValue<BorderValues>(BorderValues.Single), Color = "000000", Size = 6U, Space = 0U },
                    new RightBorder() { Val = new EnumValue<BorderValues>(BorderValues.Nil) },
                    new InsideHorizontalBorder() { Val = new EnumValue<BorderValues>(BorderValues.Nil) },
                    new InsideVerticalBorder() { Val = new EnumValue<BorderValues>(BorderValues.Nil) }),
                new TableStyle() { Val = "TableGrid" },
                new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct },
                new TableJustification() { Val = new EnumValue<TableRowAlignmentValues>(TableRowAlignmentValues.Center) },
                new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa },
                new TableLayout() { Type = new EnumValue<TableLayoutValues>(TableLayoutValues.Fixed) },
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook() { Val = "04A0", FirstRow = (OnOffValue)false, LastRow = (OnOffValue)false, FirstColumn = (OnOffValue)false, LastColumn = (OnOffValue)false, NoHorizontalBand = (OnOffValue)false, NoVerticalBand = (OnOffValue)true });

            // The properties are appended before the grid and the rows because the Open XML schema
            // expects tblPr, then tblGrid, then the rows, and Word may reject a table in any other
            // order.
            head_issueTypeCounts.AppendChild(headStats_Props);
            // The two grid columns are 2880 and 6480 twips, which is 2 and 4.5 inches, for 9360 in
            // total. The cell widths passed below, 144 and 324, are each one twentieth of these
            // and keep the same 4:9 ratio.
            head_issueTypeCounts.AppendChild(WordTables.GenerateTableGrid(new string[] { "2880", "6480" }));

            TableRow head_headerRow2 = WordTables.GenerateStandardRow(wTH: "0");
            TableCell head_headerRow2_cell1 = WordTables.GenerateStandardCell("144");
            Paragraph head_headerRow2_cell1_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            // The label is left empty when filterByVisitDate has no value, so the row is still
            // written with the date range but without a label.
            string visitOrAuditText = "";
            if (report.reportData.filterByVisitDate.HasValue)
            {   // Guard a potential null value of this type.
                // true gives the visit wording and false gives the audit wording.
                if (report.reportData.filterByVisitDate.Value == true)
                {
                    visitOrAuditText = "Visit Date Range:";
                }
                else
                {
                    visitOrAuditText = "Audit Date Range:";
                }
            }
            // The second argument is true for every label run and false for every value run in
            // this table, which is how the bold labels differ from the plain values.
            Run head_headerRow2_cell1_paragraph_run = WordReportParts.GenerateStandardRun("20", true);
            head_headerRow2_cell1_paragraph_run.AppendChild(new Text(visitOrAuditText) { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell1_paragraph.AppendChild(head_headerRow2_cell1_paragraph_run);
            head_headerRow2_cell1.AppendChild(head_headerRow2_cell1_paragraph);

            TableCell head_headerRow2_cell2 = WordTables.GenerateStandardCell("324");
            Paragraph head_headerRow2_cell2_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            Run head_headerRow2_cell2_paragraph_run = WordReportParts.GenerateStandardRun("20", false);
            // The value is both range ends joined with " to ", for example "X to Y". String
            // concatenation renders a null end as empty text rather than throwing.
            head_headerRow2_cell2_paragraph_run.AppendChild(new Text(report.reportData.dateFrom + " to " + report.reportData.dateTo) { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell2_paragraph.AppendChild(head_headerRow2_cell2_paragraph_run);
            head_headerRow2_cell2.AppendChild(head_headerRow2_cell2_paragraph);

            head_headerRow2.AppendChild(head_headerRow2_cell1);
            head_headerRow2.AppendChild(head_headerRow2_cell2);
            head_issueTypeCounts.AppendChild(head_headerRow2);

            // The same local variables are reassigned to newly created objects for each row rather
            // than reused. An Open XML element can have only one parent, and appending an already
            // attached element would throw.
            head_headerRow2 = WordTables.GenerateStandardRow(wTH: "0");
            head_headerRow2_cell1 = WordTables.GenerateStandardCell("144");
            head_headerRow2_cell1_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell1_paragraph_run = WordReportParts.GenerateStandardRun("20", true);
            head_headerRow2_cell1_paragraph_run.AppendChild(new Text("Reviewer:") { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell1_paragraph.AppendChild(head_headerRow2_cell1_paragraph_run);
            head_headerRow2_cell1.AppendChild(head_headerRow2_cell1_paragraph);

            head_headerRow2_cell2 = WordTables.GenerateStandardCell("324");
            head_headerRow2_cell2_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell2_paragraph_run = WordReportParts.GenerateStandardRun("20", false);
            // The reviewer comes from officeData rather than reportData, unlike the other values
            // in this table.
            head_headerRow2_cell2_paragraph_run.AppendChild(new Text(report.officeData.reviewer) { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell2_paragraph.AppendChild(head_headerRow2_cell2_paragraph_run);
            head_headerRow2_cell2.AppendChild(head_headerRow2_cell2_paragraph);

            head_headerRow2.AppendChild(head_headerRow2_cell1);
            head_headerRow2.AppendChild(head_headerRow2_cell2);
            head_issueTypeCounts.AppendChild(head_headerRow2);

            head_headerRow2 = WordTables.GenerateStandardRow(wTH: "0");
            head_headerRow2_cell1 = WordTables.GenerateStandardCell("144");
            head_headerRow2_cell1_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell1_paragraph_run = WordReportParts.GenerateStandardRun("20", true);
            head_headerRow2_cell1_paragraph_run.AppendChild(new Text("Provider:") { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell1_paragraph.AppendChild(head_headerRow2_cell1_paragraph_run);
            head_headerRow2_cell1.AppendChild(head_headerRow2_cell1_paragraph);

            head_headerRow2_cell2 = WordTables.GenerateStandardCell("324");
            head_headerRow2_cell2_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell2_paragraph_run = WordReportParts.GenerateStandardRun("20", false);
            // The Text element is created before the branch, so each case only sets its Text and
            // the append that follows is shared.
            Text head_headerRow2_cell2_paragraph_run_text = new Text() { Space = SpaceProcessingModeValues.Preserve };
            // Three cases, in this order. A non-empty filter with a provider count within
            // maxProvsInHeader prints the filter itself. A null or empty filter within that limit
            // prints "All Providers". Any count above the limit prints "Multiple Providers"
            // whatever the filter holds. For example, with a limit of 3: a count of 2 with filter
            // "A, B" shows "A, B", a count of 2 with an empty filter shows "All Providers", and a
            // count of 5 shows "Multiple Providers".
            if (report.reportData.providerFilter != null && report.reportData.providerFilter != "" && report.reportData.totalProvidersFilteredBy <= report.reportData.maxProvsInHeader)
                head_headerRow2_cell2_paragraph_run_text.Text = report.reportData.providerFilter;
            else if (report.reportData.totalProvidersFilteredBy <= report.reportData.maxProvsInHeader)
                head_headerRow2_cell2_paragraph_run_text.Text = "All Providers";
            else
                head_headerRow2_cell2_paragraph_run_text.Text = "Multiple Providers";

            head_headerRow2_cell2_paragraph_run.AppendChild(head_headerRow2_cell2_paragraph_run_text);
            head_headerRow2_cell2_paragraph.AppendChild(head_headerRow2_cell2_paragraph_run);
            head_headerRow2_cell2.AppendChild(head_headerRow2_cell2_paragraph);

            head_headerRow2.AppendChild(head_headerRow2_cell1);
            head_headerRow2.AppendChild(head_headerRow2_cell2);
            head_issueTypeCounts.AppendChild(head_headerRow2);

            head_headerRow2 = WordTables.GenerateStandardRow(wTH: "0");
            head_headerRow2_cell1 = WordTables.GenerateStandardCell("144");
            head_headerRow2_cell1_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell1_paragraph_run = WordReportParts.GenerateStandardRun("20", true);
            // The label says reports audited, but the value printed is totalVisits.
            head_headerRow2_cell1_paragraph_run.AppendChild(new Text("Number of Reports Audited:") { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell1_paragraph.AppendChild(head_headerRow2_cell1_paragraph_run);
            head_headerRow2_cell1.AppendChild(head_headerRow2_cell1_paragraph);

            head_headerRow2_cell2 = WordTables.GenerateStandardCell("324");
            head_headerRow2_cell2_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell2_paragraph_run = WordReportParts.GenerateStandardRun("20", false);
            head_headerRow2_cell2_paragraph_run.AppendChild(new Text(report.reportData.totalVisits.ToString()) { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell2_paragraph.AppendChild(head_headerRow2_cell2_paragraph_run);
            head_headerRow2_cell2.AppendChild(head_headerRow2_cell2_paragraph);

            head_headerRow2.AppendChild(head_headerRow2_cell1);
            head_headerRow2.AppendChild(head_headerRow2_cell2);
            head_issueTypeCounts.AppendChild(head_headerRow2);

            head_headerRow2 = WordTables.GenerateStandardRow(wTH: "0");
            head_headerRow2_cell1 = WordTables.GenerateStandardCell("144");
            head_headerRow2_cell1_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell1_paragraph_run = WordReportParts.GenerateStandardRun("20", true);
            head_headerRow2_cell1_paragraph_run.AppendChild(new Text("Comments:") { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell1_paragraph.AppendChild(head_headerRow2_cell1_paragraph_run);
            head_headerRow2_cell1.AppendChild(head_headerRow2_cell1_paragraph);

            head_headerRow2_cell2 = WordTables.GenerateStandardCell("324");
            head_headerRow2_cell2_paragraph = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            head_headerRow2_cell2_paragraph_run = WordReportParts.GenerateStandardRun("20", false);
            // The value cell of the Comments row is written with empty text. The comments
            // themselves go in the row after this one, so they can use the full table width.
            head_headerRow2_cell2_paragraph_run.AppendChild(new Text("") { Space = SpaceProcessingModeValues.Preserve });
            head_headerRow2_cell2_paragraph.AppendChild(head_headerRow2_cell2_paragraph_run);
            head_headerRow2_cell2.AppendChild(head_headerRow2_cell2_paragraph);

            head_headerRow2.AppendChild(head_headerRow2_cell1);
            head_headerRow2.AppendChild(head_headerRow2_cell2);
            head_issueTypeCounts.AppendChild(head_headerRow2);

            head_headerRow2 = WordTables.GenerateStandardRow(wTH: "0");
            // Unlike the label and value rows above, this row is built with a single cell and an
            // extra argument of 2.
            head_headerRow2_cell1 = WordTables.GenerateStandardCell("144", 2);

            // Building the comments paragraph from report.summaryComments is left to the helper.
            // This method does not check or format that text itself.
            head_headerRow2_cell1.AppendChild(WordParagraphs.GenerateSummaryCommentsParagraph(report.summaryComments));

            head_headerRow2.AppendChild(head_headerRow2_cell1);
            head_issueTypeCounts.AppendChild(head_headerRow2);

            // Rows come out in the order they were appended above, so moving a block of code moves
            // that row in the printed header.
            return head_issueTypeCounts;

        }
    }
}
