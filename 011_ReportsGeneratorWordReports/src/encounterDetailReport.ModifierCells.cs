/*
 * Builds the two Word table cells used for a modifier row: a bold 8.5 pt title cell and a plain
 * 7.5 pt text cell, both red. Each method creates a fresh cell, paragraph and run, and fills them
 * in schema order: cell properties, then paragraph properties, then run properties, then text.
 * Font and color come from the shared WordReportParts helpers.
 */
using System;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
		private TableCell GenerateModifiersTitleCell(string titleText)
		{
			TableCell tableCell = new TableCell();
			Paragraph paragraph = new Paragraph();
			Run run = new Run();

			TableCellProperties tableCellProperties = new TableCellProperties();
			// With Pct units the width counts fiftieths of a percent, so 825 is 16.5% of the table
			// width.
			tableCellProperties.Append(new TableCellWidth() { Width = "825", Type = TableWidthUnitValues.Pct });
			tableCellProperties.Append(new NoWrap());
			tableCellProperties.Append(new TableCellVerticalAlignment() { Val = TableVerticalAlignmentValues.Center });
			// HideMark lets an empty cell ignore its end-of-cell mark height, so a row with blank
			// cells can shrink.
			tableCellProperties.Append(new HideMark());
			// Cell properties are appended before the paragraph because Open XML expects tcPr to
			// be the cell's first child.
			tableCell.Append(tableCellProperties);

			ParagraphProperties paragraphProperties = new ParagraphProperties();
			// With the Auto rule, Line counts 240ths of a line, so 220 gives about 0.92 single
			// spacing with no gap before or after.
			paragraphProperties.Append(new SpacingBetweenLines() { Line = "220", LineRule = LineSpacingRuleValues.Auto, Before = "0", After = "0" });
			paragraphProperties.Append(new Indentation() { Left = "175" });
			paragraphProperties.Append(new Justification() { Val = JustificationValues.Left });
			paragraph.Append(paragraphProperties);

			RunProperties runProperties = new RunProperties();
			runProperties.Append(WordReportParts.GenerateStandardFont());
			runProperties.Append(new Bold());
			runProperties.Append(new BoldComplexScript());
			runProperties.Append(WordReportParts.GenerateModifierRed());
			// FontSize is in half-points, so 17 gives 8.5 pt.
			runProperties.Append(new FontSize() { Val = "17" });
			runProperties.Append(new FontSizeComplexScript() { Val = "17" });
			run.Append(runProperties);

			// Preserve keeps any leading or trailing spaces in the title instead of letting Word
			// trim them.
			run.Append(new Text() { Space = SpaceProcessingModeValues.Preserve, Text = titleText });
			paragraph.Append(run);
			tableCell.Append(paragraph);
			return tableCell;
		}

		private TableCell GenerateModifiersTextCell(string modifierText)
		{
			TableCell tableCell = new TableCell();
			Paragraph paragraph = new Paragraph();
			Run run = new Run();

			TableCellProperties tableCellProperties = new TableCellProperties();
			// 1640 fiftieths of a percent is 32.8%, about twice the title cell's width.
			tableCellProperties.Append(new TableCellWidth() { Width = "1640", Type = TableWidthUnitValues.Pct });
			tableCellProperties.Append(new NoWrap());
			tableCellProperties.Append(new TableCellVerticalAlignment() { Val = TableVerticalAlignmentValues.Center });
			tableCellProperties.Append(new HideMark());
			tableCell.Append(tableCellProperties);

			ParagraphProperties paragraphProperties = new ParagraphProperties();
			paragraphProperties.Append(new SpacingBetweenLines() { Line = "220", LineRule = LineSpacingRuleValues.Auto, Before = "0", After = "0" });
			// Indentation is in twentieths of a point, so 200 is 10 pt, slightly deeper than the
			// title's 175 (8.75 pt).
			paragraphProperties.Append(new Indentation() { Left = "200" });
			paragraphProperties.Append(new Justification() { Val = JustificationValues.Left });
			paragraph.Append(paragraphProperties);

			RunProperties runProperties = new RunProperties();
			runProperties.Append(WordReportParts.GenerateStandardFont());
			runProperties.Append(WordReportParts.GenerateModifierRed());
			// Unlike the title run this one has no Bold, and 15 half-points gives 7.5 pt.
			runProperties.Append(new FontSize() { Val = "15" });
			runProperties.Append(new FontSizeComplexScript() { Val = "15" });
			run.Append(runProperties);

			run.Append(new Text() { Space = SpaceProcessingModeValues.Preserve, Text = modifierText });
			paragraph.Append(run);
			tableCell.Append(paragraph);
			return tableCell;
		}
    }
}
