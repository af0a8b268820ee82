/*
 * Builds and returns an eight-row, three-column Word table in Open XML. Each row holds a label, a
 * count and a percentage read from report.reportData. The table-level properties are assembled
 * first and then rows are appended one at a time, using the WordTables, WordParagraphs and
 * WordReportParts helpers for rows, cells, paragraphs and runs. Only a bottom rule is drawn under
 * the table. The method only builds the element; placing it in a document body is left to whoever
 * calls it.
 */
using System;
using System.Linq;
using System.Windows;
using Word = DocumentFormat.OpenXml.Wordprocessing;
using System.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class issuesRecommendationsReport
    {
        /// <summary>
        /// Each row repeats the same nesting: text goes in a run, the run in a paragraph, the
        /// paragraph in a cell, and the cells in a row appended to the table. Rows appear in the
        /// document in the order they are appended, so moving a block here reorders the printed
        /// summary. Values come straight from report.reportData and are formatted as they are read,
        /// with no rounding or validation.
        /// </summary>
        private Word.Table GenerateReportSummary()
        {
            Word.Table table = new Word.Table();
            Word.TableProperties tblProp = new Word.TableProperties();

            // Every edge is set to Nil except the bottom one, so the table shows a single black
            // line under its last row. Border Size is measured in eighths of a point, so 6U gives
            // a 0.75 pt line.
            Word.TableBorders tblBorders = new Word.TableBorders();
            tblBorders.Append(new Word.TopBorder { Val = Word.BorderValues.Nil });
            tblBorders.Append(new Word.LeftBorder { Val = Word.BorderValues.Nil });
            tblBorders.Append(new Word.BottomBorder { Val = Word.BorderValues.Single, Color = "000000", Size = 6U, Space = 0U });
            tblBorders.Append(new Word.RightBorder { Val = Word.BorderValues.Nil });
            tblBorders.Append(new Word.InsideHorizontalBorder { Val = Word.BorderValues.Nil });
            tblBorders.Append(new Word.InsideVerticalBorder { Val = Word.BorderValues.Nil });


            // The style is referenced only by its id; the border and margin settings appended
            // below are direct properties on this table.
            Word.TableStyle tableStyle = new Word.TableStyle() { Val = "TableGrid" };


            // With type Pct the width is in fiftieths of a percent, so 5000 means 100% of the
            // available text width.
            Word.TableWidth tableWidth = new Word.TableWidth() { Width = "5000", Type = Word.TableWidthUnitValues.Pct };
            Word.TableJustification tableJustification = new Word.TableJustification() { Val = Word.TableRowAlignmentValues.Center };

            // Cell spacing is in dxa (twentieths of a point); 0 places the cells edge to edge.
            Word.TableCellSpacing tblSpacing = new Word.TableCellSpacing() { Width = "0", Type = Word.TableWidthUnitValues.Dxa };

            // create the layout
            Word.TableLayout tblLayout = new Word.TableLayout() { Type = Word.TableLayoutValues.Fixed };

            // create the row style
            Word.TableLook tblLook = new Word.TableLook()
            {
                Val = "04A0",
                FirstRow = false,
                LastRow = false,
                FirstColumn = false,
                LastColumn = false,
                NoHorizontalBand = false,
                NoVerticalBand = true
            };

            // The Open XML schema fixes the order of tblPr children: style, width, justification,
            // cell spacing, borders, layout, cell margins, look. Appending them out of this
            // sequence can give a file that Word rejects as unreadable, so keep the order when
            // adding a property.
            tblProp.Append(tableStyle, tableWidth, tableJustification, tblSpacing, tblBorders, tblLayout, WordTables.GenerateZeroDefaultMargins(), tblLook);
            // The properties must be the table's first child, followed by the grid and then the
            // rows. The grid's column widths in dxa add up to 3630 + 990 + 4795 = 9415, about 6.5
            // inches. Each row below supplies exactly three cells to match these three grid
            // columns.
            table.Append(tblProp);
            // Add TableGrid
            table.Append(WordTables.GenerateTableGrid(new string[] { "3630", "990", "4795" }));
            // Generate Row 1:
            Word.TableRow trow = WordTables.GenerateStandardRow("0", 430, false);

            // A table cell must contain at least one paragraph for Word to open the file, so every
            // cell here gets one even when its text is empty.
            Word.TableCell tcel1 = WordTables.GenerateStandardCell("182", 1);
            Word.Paragraph pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            Word.Run run1 = WordReportParts.GenerateStandardRun("20", false);
            // Preserve writes xml:space="preserve", so leading or trailing spaces in the text are
            // kept instead of being trimmed by XML whitespace rules.
            run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Records Accurately Coded" });
            pcm1.Append(run1);
            tcel1.Append(pcm1);

            Word.TableCell tcel2 = WordTables.GenerateStandardCell("50", 1);
            Word.Paragraph pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            Word.Run run2 = WordReportParts.GenerateStandardRun("20", false);
            // The count is rendered with its own ToString(); for numeric types that uses the
            // current culture, so separators depend on the machine producing the report.
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.totalAccuratelyCoded.ToString() });
            pcm2.Append(run2);
            tcel2.Append(pcm2);

            Word.TableCell tcel4 = WordTables.GenerateStandardCell("240", 1);
            Word.Paragraph pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            Word.Run run4 = WordReportParts.GenerateStandardRun("20", false);
            // The percent sign is concatenated after the value with no rounding, so a stored 87.5
            // prints as "87.5%" and 87.456 prints with every digit.
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentAccuratelyCoded.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);

            // The argument order sets the column order: label, count, percentage.
            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);


            // Generate Row 2:

            trow = WordTables.GenerateStandardRow("0", 430, false);

            // Fresh cells, paragraphs and runs are created for every row and only the variables
            // are reused. An Open XML element can have only one parent, so appending an element
            // that is already in the table would throw.
            tcel1 = WordTables.GenerateStandardCell("182", 1);
            pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run1 = WordReportParts.GenerateStandardRun("20", false);
            run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Records Over Coded" });
            pcm1.Append(run1);
            tcel1.Append(pcm1);

            tcel2 = WordTables.GenerateStandardCell("50", 1);
            pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run2 = WordReportParts.GenerateStandardRun("20", false);
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.totalOverCoded.ToString() });
            pcm2.Append(run2);
            tcel2.Append(pcm2);

            tcel4 = WordTables.GenerateStandardCell("240", 1);
            pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run4 = WordReportParts.GenerateStandardRun("20", false);
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentOverCoded.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);

            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);

            // Generate Row 3:

            trow = WordTables.GenerateStandardRow("0", 430, false);

            // The under-coded row follows the same three-cell pattern as the rows above.
            tcel1 = WordTables.GenerateStandardCell("182", 1);
            pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run1 = WordReportParts.GenerateStandardRun("20", false);
            run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Records Under Coded" });
            pcm1.Append(run1);
            tcel1.Append(pcm1);

            tcel2 = WordTables.GenerateStandardCell("50", 1);
            pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run2 = WordReportParts.GenerateStandardRun("20", false);
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.totalUnderCoded.ToString() });
            pcm2.Append(run2);
            tcel2.Append(pcm2);

            tcel4 = WordTables.GenerateStandardCell("240", 1);
            pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run4 = WordReportParts.GenerateStandardRun("20", false);
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentUnderCoded.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);

            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);


            // Generate Row 4:

            trow = WordTables.GenerateStandardRow("0", 430, false);

            // The label text, including the "(WC)" suffix with no space before it, is written
            // exactly as given here.
            tcel1 = WordTables.GenerateStandardCell("182", 1);
            pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run1 = WordReportParts.GenerateStandardRun("20", false);
            run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Records Wrong Category(WC)" });
            pcm1.Append(run1);
            tcel1.Append(pcm1);

            tcel2 = WordTables.GenerateStandardCell("50", 1);
            pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run2 = WordReportParts.GenerateStandardRun("20", false);
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.totalWrongCategory.ToString() });
            pcm2.Append(run2);
            tcel2.Append(pcm2);

            tcel4 = WordTables.GenerateStandardCell("240", 1);
            pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run4 = WordReportParts.GenerateStandardRun("20", false);
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentWrongCategory.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);


            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);

            // Generate Row 5:

            trow = WordTables.GenerateStandardRow("0", 430, false);

            // The procedure and diagnosis rows, here and next, again pair a total with its
            // percentage.
            tcel1 = WordTables.GenerateStandardCell("182", 1);
            pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run1 = WordReportParts.GenerateStandardRun("20", false);
            run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Procedure Accuracy" });
            pcm1.Append(run1);
            tcel1.Append(pcm1);

            tcel2 = WordTables.GenerateStandardCell("50", 1);
            pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run2 = WordReportParts.GenerateStandardRun("20", false);
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.totalProcedureAccuracy.ToString() });
            pcm2.Append(run2);
            tcel2.Append(pcm2);

            tcel4 = WordTables.GenerateStandardCell("240", 1);
            pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run4 = WordReportParts.GenerateStandardRun("20", false);
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentProcedureAccuracy.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);


            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);

            // Generate Row 6:

            trow = WordTables.GenerateStandardRow("0", 430, false);

            // The diagnosis row mirrors the procedure row above it, reading the matching diagnosis
            // fields.
            tcel1 = WordTables.GenerateStandardCell("182", 1);
            pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run1 = WordReportParts.GenerateStandardRun("20", false);
            run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Diagnosis Accuracy" });
            pcm1.Append(run1);
            tcel1.Append(pcm1);

            tcel2 = WordTables.GenerateStandardCell("50", 1);
            pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run2 = WordReportParts.GenerateStandardRun("20", false);
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.totalDiagnosisAccuracy.ToString() });
            pcm2.Append(run2);
            tcel2.Append(pcm2);

            tcel4 = WordTables.GenerateStandardCell("240", 1);
            pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run4 = WordReportParts.GenerateStandardRun("20", false);
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentDiagnosisAccuracy.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);


            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);

            // Generate Row 7:

            trow = WordTables.GenerateStandardRow("0", 430, false);

            tcel1 = WordTables.GenerateStandardCell("182", 1);
            pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run1 = WordReportParts.GenerateStandardRun("20", false);
            // The comparison is an exact, case-sensitive string match. Only "N" selects the Net
            // label; any other value, including "n", null or an empty string, selects Gross.
            if (report.reportData.finErrror == "N")
                run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Net Financial Error" });
            else
                run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Gross Financial Error" });

            pcm1.Append(run1);
            tcel1.Append(pcm1);

            tcel2 = WordTables.GenerateStandardCell("50", 1);
            pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run2 = WordReportParts.GenerateStandardRun("20", false);
            // The middle cell stays in place with empty text so the row still has three cells
            // lined up with the grid. This row shows only a percentage.
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "" });
            pcm2.Append(run2);
            tcel2.Append(pcm2);

            tcel4 = WordTables.GenerateStandardCell("240", 1);
            pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run4 = WordReportParts.GenerateStandardRun("20", false);
            // The financial percentage is shown under either label; only the label text changes
            // with the flag checked above.
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentFinancialError.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);

            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);

            // Generate Row 8:

            trow = WordTables.GenerateStandardRow("0", 430, false);

            tcel1 = WordTables.GenerateStandardCell("182", 1);
            pcm1 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run1 = WordReportParts.GenerateStandardRun("20", false);
            run1.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = "Audit Points" });
            pcm1.Append(run1);
            tcel1.Append(pcm1);

            // This cell is built by hand instead of through GenerateStandardCell. Its properties
            // are set inline: a Pct-typed width of "50", a span of one grid column, no borders, a
            // 25 dxa (1.25 pt) right margin and top vertical alignment.
            tcel2 = new Word.TableCell();
            Word.TableCellProperties tcp2 = new Word.TableCellProperties(new Word.TableCellWidth() { Width = "50", Type = Word.TableWidthUnitValues.Pct },
                new Word.GridSpan() { Val = new Int32Value(1) }, WordTables.GenerateNoBorders(),
                new Word.TableCellMargin(new Word.TableCellRightMargin() { Width = 25, Type = Word.TableWidthValues.Dxa }), new Word.TableCellVerticalAlignment() { Val = Word.TableVerticalAlignmentValues.Top });
            pcm2 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run2 = WordReportParts.GenerateStandardRun("20", false);
            // Achieved and possible points are joined with "/ ", so 45 out of 50 prints as "45/
            // 50", with a space only after the slash.
            run2.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.totalPointsAchieved.ToString() + "/ " + report.reportData.totalPointsPossible.ToString() });
            pcm2.Append(run2);
            // The cell properties are appended before the paragraph because the schema requires
            // tcPr to be the first child of a cell.
            tcel2.Append(tcp2, pcm2);

            tcel4 = WordTables.GenerateStandardCell("240", 1);
            pcm4 = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
            run4 = WordReportParts.GenerateStandardRun("20", false);
            // This percentage is read from its own field, percentPointsAchieved, and is not
            // computed from the two point totals in this method.
            run4.Append(new Word.Text() { Space = SpaceProcessingModeValues.Preserve, Text = report.reportData.percentPointsAchieved.ToString() + "%" });
            pcm4.Append(run4);
            tcel4.Append(pcm4);

            trow.Append(tcel1, tcel2, tcel4);
            table.Append(trow);

            // The table is returned without a parent, so it can be appended to a body or another
            // container exactly once.
            return table;
        }
    }
}
