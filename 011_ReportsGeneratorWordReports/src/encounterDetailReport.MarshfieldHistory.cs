/*
 * Appends the history section of an encounter detail report to a Word document body. It writes an
 * optional chief complaint line, then header paragraphs for HPI, ROS and PFSH, each showing a
 * level value after a tab stop. HPI and ROS each get a detail element after their header. The PFSH
 * lists go into a borderless three-row table labelled PAST, FAMILY and SOCIAL. Every element is
 * appended to body1 in the order it is built, so the order of statements is the order in the
 * document.
 */
#region

using System;
using System.Linq;
using ReportsGenerator.DataLoading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

#endregion

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// Modifies body1 in place and returns nothing. visit supplies every text and list shown.
        /// When SkipEmptyHistory is true, only the chief complaint block runs.
        /// </summary>
        private void GenerateMarshFieldHistory(Body body1, encounterDetailData.PFSHStruct visit, bool SkipEmptyHistory)
        {
            //-----------------------------------------------
            // CHIEF COMPLAINT
            //-----------------------------------------------
            if (visit.chiefComplaintIsDocumented)
            {
                // The label run and the value run share one paragraph, so the complaint text
                // follows on the same line as its label. Left indentation is in twentieths of a
                // point, so 300 is 15 pt, the same indent the header paragraphs below use.
                var paragraph9 = WordParagraphs.GenerateStandardParagraph("240", "0", "20");
                paragraph9.ParagraphProperties.Indentation = new Indentation {Left = "300"};
                var run7 = WordReportParts.GenerateStandardRun("15", true, "FF0000");
                // Preserve keeps the three trailing spaces after the colon. Without it Word trims
                // them, and the complaint would sit directly against the label.
                run7.Append
                (
                    new Text("Chief Complaint Documented:   ") {Space = SpaceProcessingModeValues.Preserve}
                );
                var run8 = WordReportParts.GenerateStandardRun("15", false, "000000");
                run8.Append
                (
                    new Text(visit.chiefComplaint) {Space = SpaceProcessingModeValues.Preserve}
                );
                paragraph9.Append(run7);
                paragraph9.Append(run8);
                body1.Append(paragraph9);
            }

            //-----------------------------------------------
            if (SkipEmptyHistory)
                return;

            // run1 holds only a tab character and is never appended itself. It acts as a template
            // that is cloned into each header, so the level text jumps to the LEVEL_TAB_INDENT
            // stop.
            var run1 = WordReportParts.GenerateStandardRun("18");
            run1.Append(new TabChar());
            //-----------------------------------------------
            var paragraph3 = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            paragraph3.ParagraphProperties.Indentation = new Indentation {Left = "300"};
            // Setting this one left tab stop on every header paragraph lines the HPI, ROS and PFSH
            // level values up in the same column.
            paragraph3.ParagraphProperties.Tabs = new Tabs
            (
                new TabStop {Val = TabStopValues.Left, Position = LEVEL_TAB_INDENT}
            );
            //-----------------------------------------------
            var run2 = WordReportParts.GenerateStandardRun("17", true, "232369");
            run2.RunProperties.Underline = new Underline {Val = UnderlineValues.Single};
            run2.Append(new Text("History of Present Illness (HPI)") {Space = SpaceProcessingModeValues.Preserve});
            // The level run is built like the title run but with different arguments, and it comes
            // after the tab. visit.HPILevel is written verbatim.
            var run3 = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
            run3.RunProperties.Underline = new Underline();
            run3.Append(new Text(visit.HPILevel) {Space = SpaceProcessingModeValues.Preserve});
            //-----------------------------------------------
            paragraph3.Append(run2);
            // A deep clone is required because an Open XML element can have only one parent.
            // Appending run1 itself to a second paragraph would throw.
            paragraph3.Append(run1.CloneNode(true));
            paragraph3.Append(run3);
            body1.Append(paragraph3);
            //-----------------------------------------------
            body1.Append(GenerateHistoryDetailsParagraph(visit.HPIList));
            //-----------------------------------------------
            var paragraph4 = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            paragraph4.ParagraphProperties.Indentation = new Indentation {Left = "300"};
            paragraph4.ParagraphProperties.Tabs = new Tabs
            (
                new TabStop {Val = TabStopValues.Left, Position = LEVEL_TAB_INDENT}
            );
            //-----------------------------------------------
            var run4 = WordReportParts.GenerateStandardRun("17", true, "232369");
            run4.RunProperties.Underline = new Underline {Val = UnderlineValues.Single};
            run4.Append(new Text("Review of Systems (ROS)") {Space = SpaceProcessingModeValues.Preserve});
            var run5 = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
            run5.RunProperties.Underline = new Underline();
            run5.Append(new Text(visit.ROSLevel) {Space = SpaceProcessingModeValues.Preserve});
            //-----------------------------------------------
            paragraph4.Append(run4);
            paragraph4.Append(run1.CloneNode(true));
            paragraph4.Append(run5);
            body1.Append(paragraph4);
            //-----------------------------------------------
            body1.Append(GenerateHistoryDetailsParagraph(visit.ROSList));
            //-----------------------------------------------
            var paragraph5 = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            paragraph5.ParagraphProperties.Indentation = new Indentation {Left = "300"};
            paragraph5.ParagraphProperties.Tabs = new Tabs
            (
                new TabStop {Val = TabStopValues.Left, Position = LEVEL_TAB_INDENT}
            );
            //-----------------------------------------------
            var run6 = WordReportParts.GenerateStandardRun("17", true, "232369");
            run6.RunProperties.Underline = new Underline {Val = UnderlineValues.Single};
            run6.Append
            (
                new Text("Past, Family & Social History (PFSH)") {Space = SpaceProcessingModeValues.Preserve}
            );
            var run9 = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
            run9.RunProperties.Underline = new Underline();
            run9.Append(new Text(visit.PFSHLevel) {Space = SpaceProcessingModeValues.Preserve});
            //-----------------------------------------------
            paragraph5.Append(run6);
            paragraph5.Append(run1.CloneNode(true));
            paragraph5.Append(run9);
            body1.Append(paragraph5);
            //-----------------------------------------------
            var table2 = new Table();
            var tableProperties2 = new TableProperties();
            var tableStyle2 = new TableStyle {Val = "TableGrid"};
            //-----------------------------------------------
            var tableWidth2 = new TableWidth {Width = "4663", Type = TableWidthUnitValues.Pct};
            var tableJustification4 = new TableJustification {Val = TableRowAlignmentValues.Right};
            // Cell spacing of 72 dxa is 3.6 pt between cells. The fixed layout keeps the column
            // widths as set instead of letting Word autofit to the content.
            var tableCellSpacing2 = new TableCellSpacing {Width = "72", Type = TableWidthUnitValues.Dxa};
            var tableLayout2 = new TableLayout {Type = TableLayoutValues.Fixed};
            //-----------------------------------------------
            var tableLook2 = new TableLook {Val = "04A0"};
            //-----------------------------------------------
            var tableGrid2 = WordTables.GenerateTableGrid("930", "9410");
            //-----------------------------------------------
            tableProperties2.Append(tableStyle2);
            tableProperties2.Append(tableWidth2);
            tableProperties2.Append(tableJustification4);
            tableProperties2.Append(tableCellSpacing2);
            tableProperties2.Append(WordTables.GenerateNoTableBorders());
            tableProperties2.Append(tableLayout2);
            tableProperties2.Append(WordTables.GenerateZeroDefaultMargins());
            tableProperties2.Append(tableLook2);
            //-----------------------------------------------
            table2.Append(tableProperties2);
            table2.Append(tableGrid2);
            //-----------------------------------------------
            // section header/sub-headers
            //-----------------------------------------------
            var tableRow = WordTables.GenerateStandardRow("72", 240);
            var tableCell = WordTables.GenerateStandardCell("345");
            var tableCellProperties = tableCell.TableCellProperties;
            // Top alignment keeps the short label level with the first line of the detail text
            // when that text runs over several lines.
            var tableCellVerticalAlignment = new TableCellVerticalAlignment {Val = TableVerticalAlignmentValues.Top};
            tableCellProperties.TableCellVerticalAlignment = tableCellVerticalAlignment;
            var paragraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            var run = WordReportParts.GenerateStandardRun("15", true, "000000");
            run.Append(new Text("PAST:") {Space = SpaceProcessingModeValues.Preserve});
            //-----------------------------------------------
            paragraph.Append(run);
            tableCell.Append(paragraph);
            var tableCell2 = WordTables.GenerateStandardCell("4450");
            var tableCellProperties2 = tableCell2.TableCellProperties;
            var tableCellVerticalAlignment2 = new TableCellVerticalAlignment {Val = TableVerticalAlignmentValues.Top};
            tableCellProperties2.TableCellVerticalAlignment = tableCellVerticalAlignment2;
            // The past-history details fill the right-hand cell of the first row.
            tableCell2.Append(GenerateHistoryDetailsParagraph(visit.PastList));
            //-----------------------------------------------
            tableRow.Append(tableCell);
            tableRow.Append(tableCell2);
            table2.Append(tableRow);
            //-----------------------------------------------
            var tableRow2 = WordTables.GenerateStandardRow("72", 240);
            var tableCell3 = WordTables.GenerateStandardCell("345");
            var tableCellProperties3 = tableCell3.TableCellProperties;
            var tableCellVerticalAlignment3 = new TableCellVerticalAlignment {Val = TableVerticalAlignmentValues.Top};
            tableCellProperties3.TableCellVerticalAlignment = tableCellVerticalAlignment3;
            var paragraph7 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            var run10 = WordReportParts.GenerateStandardRun("15", true, "000000");
            run10.Append(new Text("FAMILY:") {Space = SpaceProcessingModeValues.Preserve});
            //-----------------------------------------------
            paragraph7.Append(run10);
            tableCell3.Append(paragraph7);
            var tableCell4 = WordTables.GenerateStandardCell("4450");
            var tableCellProperties4 = tableCell4.TableCellProperties;
            var tableCellVerticalAlignment4 = new TableCellVerticalAlignment {Val = TableVerticalAlignmentValues.Top};
            tableCellProperties4.TableCellVerticalAlignment = tableCellVerticalAlignment4;
            // Family-history details go in the second row, after its FAMILY label cell.
            tableCell4.Append(GenerateHistoryDetailsParagraph(visit.FamilyList));
            tableRow2.Append(tableCell3);
            tableRow2.Append(tableCell4);
            //-----------------------------------------------
            table2.Append(tableRow2);
            //-----------------------------------------------
            var tableRow3 = WordTables.GenerateStandardRow("72", 240);
            var tableCell5 = WordTables.GenerateStandardCell("345");
            var tableCellProperties5 = tableCell5.TableCellProperties;
            var tableCellVerticalAlignment5 = new TableCellVerticalAlignment {Val = TableVerticalAlignmentValues.Top};
            tableCellProperties5.TableCellVerticalAlignment = tableCellVerticalAlignment5;
            var paragraph8 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            var run11 = WordReportParts.GenerateStandardRun("15", true, "000000");
            run11.Append(new Text("SOCIAL:") {Space = SpaceProcessingModeValues.Preserve});
            //-----------------------------------------------
            paragraph8.Append(run11);
            tableCell5.Append(paragraph8);
            var tableCell6 = WordTables.GenerateStandardCell("4450");
            var tableCellProperties6 = tableCell6.TableCellProperties;
            var tableCellVerticalAlignment6 = new TableCellVerticalAlignment {Val = TableVerticalAlignmentValues.Top};
            tableCellProperties6.TableCellVerticalAlignment = tableCellVerticalAlignment6;
            // Social-history details fill the last row's detail cell.
            tableCell6.Append(GenerateHistoryDetailsParagraph(visit.SocialList));
            tableRow3.Append(tableCell5);
            tableRow3.Append(tableCell6);
            table2.Append(tableRow3);
            // The table is attached to body1 only after all three rows are added. The PFSH header
            // paragraph therefore sits directly above it.
            body1.Append(table2);
            // The extra paragraph after the table separates it from whatever is appended to body1
            // next.
            body1.Append(WordParagraphs.GenerateSpaceParagraph());
        }
    }
}
