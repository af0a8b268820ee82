/*
 * Builds a Word paragraph reading "Signature:" and "Date:", each followed by a blank line drawn by
 * an underscore tab leader.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;

namespace ReportsGenerator.WordReports
{
	public partial class issuesRecommendationsReport
	{
		private Paragraph GenerateSignatureLine()
		{
			var paragraph = WordParagraphs.GenerateStandardParagraph("244", "120", "240"
			);
			var tabs = new Tabs();
			// Tab positions are in twentieths of a point; the first stop underscores up to 5040,
			// and the second skips to 6480 without a leader to start "Date:".
			tabs.Append(
			new TabStop() {Val = TabStopValues.Left, Leader = TabStopLeaderCharValues.Underscore, Position = 5040}
			);
			tabs.Append(
			new TabStop() {Val = TabStopValues.Left, Position = 6480}
			);
			tabs.Append(
			new TabStop() { Val = TabStopValues.Left, Leader = TabStopLeaderCharValues.Underscore, Position = 9000 }
			);
			paragraph.ParagraphProperties.Tabs = tabs;

			var run = WordReportParts.GenerateStandardRun("20");
			run.Append(new Text("Signature:") {Space = SpaceProcessingModeValues.Preserve});
			run.Append(new TabChar());
			run.Append(new TabChar());
			run.Append(new Text("Date:") {Space = SpaceProcessingModeValues.Preserve});
			// Reaches the 9000 stop, drawing the date line.
			run.Append(new TabChar());
			paragraph.Append(run);
			return paragraph;
		}
	}
}
