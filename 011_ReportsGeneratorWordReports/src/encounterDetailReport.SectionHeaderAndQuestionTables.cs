/*
 * Builds two Word tables for the encounter detail report with the Open XML SDK: a one-row section
 * header and a question-and-answer table. The header places three strings left, centre and right,
 * or in two cells when ExpandFirst widens the first cell and drops the centre one. The question
 * table walks paired question and answer lists and adds one row per pair that passes the optional
 * filters. Both methods assemble cells from the shared WordTables, WordParagraphs and
 * WordReportParts helpers and return a new Table that is not attached to any document.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ReportsGenerator.DataLoading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{/// <summary>
/// Encounter Detail Report
/// </summary>
    public partial class encounterDetailReport
    {
        /// <summary>
        /// headerText must hold at least three entries even when ExpandFirst is true, because index
        /// 2 is always read; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        Table GenerateEncounterSectionHeaderTable(string[] headerText, bool ExpandFirst = false)
        {
            Table enSectionHeaderTable = new Table();

            // Width uses the Pct unit, which counts fiftieths of a percent, so 4900 spans 98% of
            // the available width; the fixed layout keeps the cell widths below from resizing to
            // fit the text.
            TableProperties enSectionHeaderTableProperties = new TableProperties(
                new TableWidth() { Width = "4900", Type = TableWidthUnitValues.Pct },
                new TableJustification() { Val = TableRowAlignmentValues.Center },
                new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa },
                WordTables.GenerateNoTableBorders(),
                new TableLayout() { Type = TableLayoutValues.Fixed },
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook() { Val = "04A0" });
            enSectionHeaderTable.Append(enSectionHeaderTableProperties);

            enSectionHeaderTable.Append(WordTables.GenerateTableGrid(new string[] { "3196", "3112", "3196" }));

            TableRow enSectionHeaderFirstTableRow = WordTables.GenerateStandardRow("0", 150, false, true);

            // The expanded width 3345 is the normal first cell (1675) plus the centre cell (1670),
            // so the row totals 5020 in both cases: 3345 + 1675 or 1675 + 1670 + 1675.
            TableCell enSectionHeaderFirstTableFirstCell = WordTables.GenerateStandardCell(ExpandFirst ? "3345" : "1675", 1);

            Paragraph enSectionHeaderParagraph11 = WordParagraphs.GenerateStandardParagraph("220", "0", "0");
            // The left header text is bold and shares its run settings with the right-hand text
            // further down.
            Run enSectionHeaderParagraphRun = WordReportParts.GenerateStandardRun("20", true, "000000", 2); ;
            Text enSectionHeaderParagraphTaxt11 = new Text() { Text = headerText[0], Space = SpaceProcessingModeValues.Preserve };

            enSectionHeaderParagraphRun.Append(enSectionHeaderParagraphTaxt11);
            enSectionHeaderParagraph11.Append(enSectionHeaderParagraphRun);

            enSectionHeaderFirstTableFirstCell.Append(enSectionHeaderParagraph11);

            enSectionHeaderFirstTableRow.Append(enSectionHeaderFirstTableFirstCell);


            // The centre cell, and with it headerText[1], is used only in the three-cell layout.
            if (!ExpandFirst)
            {
                TableCell enSectionHeaderFirstTableSecondCell = WordTables.GenerateStandardCell("1670", 1);

                Paragraph enSectionHeaderParagraph12 = WordParagraphs.GenerateStandardParagraph("220", "0", "0");
                // Replaces the justification on the paragraph properties from the helper, so the
                // centre text is centred within its cell.
                enSectionHeaderParagraph12.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run enSectionHeaderParagraph12Run = WordReportParts.GenerateStandardRun("17", false, "000000", 1); ;
                Text enSectionHeaderParagraph12Text = new Text(headerText[1]) { Space = SpaceProcessingModeValues.Preserve };

                enSectionHeaderParagraph12Run.Append(enSectionHeaderParagraph12Text);
                enSectionHeaderParagraph12.Append(enSectionHeaderParagraph12Run);

                enSectionHeaderFirstTableSecondCell.Append(enSectionHeaderParagraph12);
                enSectionHeaderFirstTableRow.Append(enSectionHeaderFirstTableSecondCell);
            }

            // The right-hand cell is added in both layouts and always ends the row.
            TableCell enSectionHeaderFirstTableThirdCell = WordTables.GenerateStandardCell("1675", 1);

            Paragraph enSectionHeaderParagraph13 = WordParagraphs.GenerateStandardParagraph("220", "0", "0");
            enSectionHeaderParagraph13.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
            Run enSectionHeaderParagraph13Run = WordReportParts.GenerateStandardRun("20", true, "000000", 2); ;
            Text enSectionHeaderParagraph13Text = new Text(headerText[2]) { Space = SpaceProcessingModeValues.Preserve };

            enSectionHeaderParagraph13Run.Append(enSectionHeaderParagraph13Text);
            enSectionHeaderParagraph13.Append(enSectionHeaderParagraph13Run);

            enSectionHeaderFirstTableThirdCell.Append(enSectionHeaderParagraph13);

            enSectionHeaderFirstTableRow.Append(enSectionHeaderFirstTableThirdCell);
            enSectionHeaderTable.Append(enSectionHeaderFirstTableRow);

            return enSectionHeaderTable;
        }

        /// <summary>
        /// question and answer are read as parallel lists matched by index. printOnlyIfYes keeps
        /// only answers exactly equal to "Yes", case-sensitive. printOnlyIfNotBlank drops answers
        /// equal to the empty string. When both flags are set, only "Yes" rows remain.
        /// </summary>
        Table GenerateQuestionAnswerTable(encounterDetailData.QAStruct qAndAs, bool printOnlyIfYes = false,bool printOnlyIfNotBlank = false)
        {
            Table enSQuestionAnswerHeaderTable = new Table();

            TableProperties enSQuestionAnswerHeaderTableProperties = new TableProperties(
                new TableWidth() { Width = "4950", Type = TableWidthUnitValues.Pct },
                new TableJustification() { Val = TableRowAlignmentValues.Center },
                new TableCellSpacing() { Width = "72", Type = TableWidthUnitValues.Dxa },
                new TableLayout() { Type = TableLayoutValues.Fixed },
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook() { Val = "04A0" });
            enSQuestionAnswerHeaderTable.Append(enSQuestionAnswerHeaderTableProperties);

            // Two columns hold the question text and its answer; the rows below pass their own
            // cell widths of 4535 and 270.
            enSQuestionAnswerHeaderTable.Append(WordTables.GenerateTableGrid(new string[]{"10168","809"}));

            for (int questionCouont = 0; questionCouont < qAndAs.question.Count; questionCouont++)
            {
                // Stops at the first question that has no answer. For example, with 5 questions
                // and 3 answers, only indices 0 to 2 are considered. Answers beyond the last
                // question are never read, because the loop is bounded by the question count.
                if(qAndAs.answer.Count-1 < questionCouont)
                    break;
                string answer = qAndAs.answer[questionCouont];
                // The condition is true when the filter is off or the answer is "Yes". For
                // example, with printOnlyIfYes set, an answer of "No" or "yes" is skipped.
                if (answer == "Yes" || !printOnlyIfYes)
                {
                    // Only the exact empty string is treated as blank, so an answer of a single
                    // space still produces a row.
                    if (answer != "" || !printOnlyIfNotBlank)
                    {
                        // Each kept pair becomes one row holding two cells, in the same order as
                        // the source lists.
                        TableRow enSQuestionAnswerFirstTableRow = WordTables.GenerateStandardRow("72", 240, false, true);

                        TableCell enSQuestionAnswerFirstTableFirstCell = WordTables.GenerateStandardCell("4535", 1);

                            Paragraph enSQuestionAnswerFirstTableParagraph11 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
                            Run enSQuestionAnswerParagraphRun = WordReportParts.GenerateStandardRun("15", true, "232369", 1); ;
                            Text enSQuestionAnswerParagraphText11 = new Text(qAndAs.question[questionCouont]) { Space = SpaceProcessingModeValues.Preserve };

                            enSQuestionAnswerParagraphRun.Append(enSQuestionAnswerParagraphText11);
                            enSQuestionAnswerFirstTableParagraph11.Append(enSQuestionAnswerParagraphRun);

                        enSQuestionAnswerFirstTableFirstCell.Append(enSQuestionAnswerFirstTableParagraph11);

                        TableCell enSQuestionAnswerFirstTableSecondCell = WordTables.GenerateStandardCell("270", 1);

                            Paragraph enSQuestionAnswerFirstTableParagraph12 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
                            enSQuestionAnswerFirstTableParagraph12.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
                            // The answer is right-aligned and uses a different colour, size and
                            // style from the question, so it reads apart from the question text.
                            Run enSQuestionAnswerParagraphRun2 = WordReportParts.GenerateStandardRun("18", false, "800000", 2); ;
                            Text enSQuestionAnswerParagraphText12 = new Text(answer) { Space = SpaceProcessingModeValues.Preserve };

                            enSQuestionAnswerParagraphRun2.Append(enSQuestionAnswerParagraphText12);
                            enSQuestionAnswerFirstTableParagraph12.Append(enSQuestionAnswerParagraphRun2);

                        enSQuestionAnswerFirstTableSecondCell.Append(enSQuestionAnswerFirstTableParagraph12);

                        enSQuestionAnswerFirstTableRow.Append(enSQuestionAnswerFirstTableFirstCell);
                        enSQuestionAnswerFirstTableRow.Append(enSQuestionAnswerFirstTableSecondCell);
                        enSQuestionAnswerHeaderTable.Append(enSQuestionAnswerFirstTableRow);
                    }
                }
            }

            // If no pair passes the filters, the returned table holds only its properties and
            // grid, with no rows.
            return enSQuestionAnswerHeaderTable;
        }
    }
}
