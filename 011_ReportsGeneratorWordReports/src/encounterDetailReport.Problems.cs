/*
 * Writes the diagnosis section of an encounter detail report into a Word document body using the
 * Open XML SDK. GenerateProblems appends four things in call order: an underlined heading, a
 * sentence giving the problem count, a "Problems:" label and a three-column table. Their order in
 * the document follows that call order. Shared helpers build the standard paragraphs, runs, rows
 * and cells, and this method only sets indentation, justification, text and table layout on them.
 * Each entry of the problems list becomes one table row.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// Each problems entry must hold at least three strings, read as problem, plausible
        /// diagnoses and drugs, or indexing it throws. An empty list still yields a count line
        /// reading 0 and a table with only its header row.
        /// </summary>
        private void GenerateProblems(Body body1, List<string[]> problems)
        {
            Paragraph paragraph_game_control = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // Indentation is in twentieths of a point, so 300 gives a 15-point left indent; the
            // "Problems:" label below uses 600 to sit one step deeper.
            paragraph_game_control.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
            Run run_game_control = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
            run_game_control.RunProperties.Underline = new Underline() { Val = UnderlineValues.Single };
            run_game_control.Append(new Text("Number of Diagnosis") { Space = SpaceProcessingModeValues.Preserve });
            paragraph_game_control.Append(run_game_control);
            body1.Append(paragraph_game_control);

            Paragraph paragraph_game_control_2 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            paragraph_game_control_2.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
            Run run_game_control_2 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
            // Counts below four are written as they are, and larger ones collapse to a fixed
            // label. For example, 2 problems give "2 New or established problems...", while 7 give
            // "4+ New or established problems...".
            run_game_control_2.Append(new Text(((problems.Count < 4) ? problems.Count().ToString() : "4+") + " New or established problems for which the diagnosis and/or treatment plan is evident with or without diagnostic confirmation") { Space = SpaceProcessingModeValues.Preserve });
            paragraph_game_control_2.Append(run_game_control_2);
            body1.Append(paragraph_game_control_2);
            Paragraph paragraph_1 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            paragraph_1.ParagraphProperties.Indentation = new Indentation() { Left = "600" };
            Run run1 = WordReportParts.GenerateStandardRun("15", true, "000000", 1);
            run1.Append(new Text("Problems:") { Space = SpaceProcessingModeValues.Preserve });
            paragraph_1.Append(run1);
            body1.Append(paragraph_1);
            Table table2 = new Table();
            // A percentage table width is given in fiftieths of a percent, so 4900 makes the table
            // 98% of the text width. It is centered, with 15 twentieths of a point of spacing
            // between cells.
            TableProperties tableProperties2 = new TableProperties(new TableWidth() { Width = "4900", Type = TableWidthUnitValues.Pct }, new TableJustification() { Val = TableRowAlignmentValues.Center }, new TableCellSpacing() { Width = "15", Type = TableWidthUnitValues.Dxa }, WordTables.GenerateZeroDefaultMargins(), new TableLook() { Val = "04A0" });
            // Properties go in first and the grid second, before any row, because the
            // WordprocessingML schema expects table properties, then the grid, then the rows.
            table2.Append(tableProperties2);
            // The grid declares three column widths, one for each of the three cells that the
            // header and every data row add.
            table2.Append(WordTables.GenerateTableGrid(new string[] { "5626", "1762", "2062" }));

            TableRow tableRow2 = new TableRow();
            // TableHeader marks this row as a header row, which Word repeats at the top of each
            // page the table spans.
            TableRowProperties tableRowProperties2 = new TableRowProperties(new TableHeader(), new TableCellSpacing() { Width = "15", Type = TableWidthUnitValues.Dxa }, new TableRowHeight() { Val = 240U }, new TableJustification() { Val = TableRowAlignmentValues.Center });
            tableRow2.Append(tableRowProperties2);
            TableCell tableCell2 = WordTables.GenerateStandardCell("2900", 1);
            Paragraph paragraph2 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            paragraph2.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            Run run2 = WordReportParts.GenerateStandardRun("20", true, "232369");
            run2.Append(new Text("Problem") { Space = SpaceProcessingModeValues.Preserve });
            paragraph2.Append(run2);
            tableCell2.Append(paragraph2);
            tableRow2.Append(tableCell2);
            TableCell tableCell3 = WordTables.GenerateStandardCell("900", 1);
            Paragraph paragraph3 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            paragraph3.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            Run run3 = WordReportParts.GenerateStandardRun("20", true, "232369");
            run3.Append(new Text("Plausible Diagnoses") { Space = SpaceProcessingModeValues.Preserve });
            paragraph3.Append(run3);
            tableCell3.Append(paragraph3);
            tableRow2.Append(tableCell3);
            TableCell tableCell4 = WordTables.GenerateStandardCell("1048", 1);
            Paragraph paragraph4 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
            paragraph4.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
            Run run4 = WordReportParts.GenerateStandardRun("20", true, "232369");
            run4.Append(new Text("New or Current Drugs") { Space = SpaceProcessingModeValues.Preserve });
            paragraph4.Append(run4);
            tableCell4.Append(paragraph4);
            tableRow2.Append(tableCell4);
            table2.Append(tableRow2);

            // One row is added per entry, in list order, with its cells in the same order and
            // widths as the header cells above.
            foreach (var problems_item in problems)
            {
                TableRow tableRow3 = WordTables.GenerateStandardRow("40", 240U, false, true);
                TableCell tableCell5 = WordTables.GenerateStandardCell("2900", 1);
                Paragraph paragraph5 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                paragraph5.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run run5 = WordReportParts.GenerateStandardRun("20");
                // The problem text gets a much larger truncateText limit (3500) than the diagnoses
                // and drugs columns, which are each cut at 25.
                run5.Append(new Text(WordReportUtilities.truncateText(problems_item[0], 3500)) { Space = SpaceProcessingModeValues.Preserve });
                paragraph5.Append(run5);
                tableCell5.Append(paragraph5);
                tableRow3.Append(tableCell5);
                TableCell tableCell6 = WordTables.GenerateStandardCell("900", 1);
                Paragraph paragraph6 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                paragraph6.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run run6 = WordReportParts.GenerateStandardRun("20");
                run6.Append(new Text(WordReportUtilities.truncateText(problems_item[1], 25)) { Space = SpaceProcessingModeValues.Preserve });
                paragraph6.Append(run6);
                tableCell6.Append(paragraph6);
                tableRow3.Append(tableCell6);
                TableCell tableCell7 = WordTables.GenerateStandardCell("1048", 1);
                Paragraph paragraph7 = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                paragraph7.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run run7 = WordReportParts.GenerateStandardRun("20");
                run7.Append(new Text(WordReportUtilities.truncateText(problems_item[2], 25)) { Space = SpaceProcessingModeValues.Preserve });
                paragraph7.Append(run7);
                tableCell7.Append(paragraph7);
                tableRow3.Append(tableCell7);
                table2.Append(tableRow3);
            }
            // The table is appended only after all rows are built, so it lands in the body
            // directly after the "Problems:" label.
            body1.Append(table2);
        }
    }
}
