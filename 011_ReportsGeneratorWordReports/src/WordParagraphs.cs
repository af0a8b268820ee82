using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Static builders for report paragraphs. Each call returns a new, unattached Paragraph, so the
    /// caller must append it to the document body. Inside every properties element, children are
    /// appended in the order the Open XML schema requires: shading, spacing, indentation and
    /// justification in paragraph properties, then the mark run properties last; font, bold, colour
    /// and size in run properties. Reordering them can produce a file Word reports as corrupt.
    /// </summary>
    class WordParagraphs
    {

        /// <summary>
        /// Generates a space paragraph to be placed at the begining of the report. Parameters for
        /// this paragraph specify that the paragraph will have a 2 pt font size, centered alignment,
        /// 0 pt spacing after the paragraph, so line spacing is 1.
        /// </summary>
        /// <returns>A standard space paragraph at the begining of the report.</returns>
        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateSpaceParagraph()
        {
            // Declare a new paragraph.
            Paragraph paragraph = new Paragraph();

            // Declare paragraph properties and append them to the paragraph
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            ParagraphMarkRunProperties paragraphMarkRunProperties1 = new ParagraphMarkRunProperties();
            // FontSize is in half-points, so "4" is 2 pt. The paragraph has no run, so the mark's
            // size alone sets the spacer's height.
            paragraphMarkRunProperties1.Append(new FontSize() { Val = "4" });
            paragraphMarkRunProperties1.Append(new FontSizeComplexScript() { Val = "4" });
            // With the Auto rule, Line is in 240ths of a line, so "240" is single spacing. After
            // "0" keeps the spacer from adding extra gap below itself.
            paragraphProperties.Append(new SpacingBetweenLines() { After = "0", Line = "240", LineRule = LineSpacingRuleValues.Auto });
            paragraphProperties.Append(new Justification() { Val = JustificationValues.Center });
            // Mark run properties must be the last child of the paragraph properties.
            paragraphProperties.Append(paragraphMarkRunProperties1);
            paragraph.Append(paragraphProperties);

            // Return the paragraph.
            return paragraph;
        }

        /// <summary>
        /// Builds the fixed bold, standard-blue "Summary Comments:" heading that is placed above
        /// the comment text.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateSummaryCommentsTitle()
        {
            // Declare a new paragraph, new paragraph properties, new run and a new run properties.
            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            Run run = new Run();
            RunProperties runProperties = new RunProperties();

            // Declare paragraph properties and append them to the paragraph properties. 
            paragraphProperties.Append(new SpacingBetweenLines() { Before = "120", After = "40", Line = "240", LineRule = LineSpacingRuleValues.Auto });
            paragraphProperties.Append(new Justification() { Val = JustificationValues.Left });
            // Declare run properties and append them to the run properties. 
            runProperties.Append(WordReportParts.GenerateStandardFont());
            runProperties.Append(new Bold());
            runProperties.Append(new BoldComplexScript());
            runProperties.Append(WordReportParts.GenerateStandardBlue());
            // "20" half-points is 10 pt.
            runProperties.Append(new FontSize() { Val = "20" });
            runProperties.Append(new FontSizeComplexScript() { Val = "20" });
            
            // Append the run properties, and create the text to be appended to the run, finally appending the
            // run to the paragraph.
            run.Append(runProperties);
            run.Append(new Text("Summary Comments:") { Space = SpaceProcessingModeValues.Preserve });
            // Paragraph properties must precede the run, so they are appended first.
            paragraph.Append(paragraphProperties);
            paragraph.Append(run);

            // Return the paragraph.
            return paragraph;
        }

        /// <summary>
        /// Builds the comment body. Line breaks in the text are turned into breaks inside one run
        /// instead of separate paragraphs.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateSummaryCommentsParagraph(
            string summaryComments)
        {
            // Declare a new paragraph, new paragraph properties, new run and a new run properties.
            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            Run run = new Run();
            RunProperties runProperties = new RunProperties();

            // Declare paragraph properties and append them to the paragraph properties. 
            paragraphProperties.Append(new SpacingBetweenLines() { Before = "0", After = "0", Line = "240", LineRule = LineSpacingRuleValues.Auto });
            // Indents are in twips: 175 is 8.75 pt on the left and 125 is 6.25 pt on the right.
            paragraphProperties.Append(new Indentation() { Left = "175", Right = "125" });
            paragraphProperties.Append(new Justification() { Val = JustificationValues.Left });
            // Declare run properties and append them to the run properties.
            // The comment is written in black at 9 pt, so the color and size are set manually
            // after the standard font.
            runProperties.Append(WordReportParts.GenerateStandardFont());
            runProperties.Append(new Color() { Val = "000000" });
            // "18" half-points is 9 pt.
            runProperties.Append(new FontSize() { Val = "18" });
            runProperties.Append(new FontSizeComplexScript() { Val = "18" });
            // Append the run properties, and create the text to be appended to the run, then append the
            // run to the paragraph.
            run.Append(runProperties);

            // A lone "\n" or "\r" is enough to route the text through ConvertBreaks. Contains
            // throws on a null string, so callers must pass text; an empty string gives a run with
            // an empty Text.
            if (summaryComments.Contains("\n") || summaryComments.Contains("\r"))
                WordReportUtilities.ConvertBreaks(ref run, summaryComments);
            else
                run.Append(new Text(summaryComments) { Space = SpaceProcessingModeValues.Preserve });

            paragraph.Append(paragraphProperties);
            paragraph.Append(run);

            // Return the paragraph.
            return paragraph;
        }

        /// <summary>
        /// Provider heading in bold black on no shading. The overload below takes its own colours
        /// and a prebuilt Text.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateProviderTitleParagraph(string providerText)
        {
            // Declare a new paragraph, new paragraph properties, new run and a new run properties.
            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            Run run = new Run();
            RunProperties runProperties = new RunProperties();

            // Declare paragraph properties and append them to the paragraph properties.
            paragraphProperties.Append(new SpacingBetweenLines() { Before = "120", After = "0", Line = "345", LineRule = LineSpacingRuleValues.AtLeast });
            // FirstLine is added to Left, so the first line starts at 400 twips (20 pt). Later
            // lines start at 100 twips.
            paragraphProperties.Append(new Indentation() { Left = "100", Right = "288", FirstLine = "300" });
            // Declare run properties and append them to the run properties
            // In this case we are not using WordReportParts.GenerateStandardBoldBlack() as we want
            // the provider title to be size 10.5.
            runProperties.Append(WordReportParts.GenerateStandardFont());
            runProperties.Append(new Bold());
            runProperties.Append(new BoldComplexScript());
            runProperties.Append(new Color() { Val = "000000" });
            // "21" half-points is the 10.5 pt size.
            runProperties.Append(new FontSize() { Val = "21" });
            runProperties.Append(new FontSizeComplexScript() { Val = "21" });
            // Append the run properties, and create the text to be appended to the run, then append the
            // run to the paragraph.
            run.Append(runProperties);
            run.Append(new Text(providerText) { Space = SpaceProcessingModeValues.Preserve });
            paragraph.Append(paragraphProperties);
            paragraph.Append(run);

            // Return the paragraph.
            return paragraph;
        }

        /// <summary>
        /// Caller-supplied colours are hex RGB strings placed as-is in the XML.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateProviderTitleParagraph(
            DocumentFormat.OpenXml.Wordprocessing.Text providerText, string textColor, string backGroundColor)
        {
            // Declare a new paragraph, new paragraph properties, new run and a new run properties.
            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            Run run = new Run();
            RunProperties runProperties = new RunProperties();

            // Declare paragraph properties and append them to the paragraph properties.
            paragraphProperties.Append(new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = backGroundColor });
            paragraphProperties.Append(new SpacingBetweenLines() { Before = "120", After = "0", Line = "345", LineRule = LineSpacingRuleValues.AtLeast });
            paragraphProperties.Append(new Indentation() { Left = "100", Right = "288", FirstLine = "300" });
            // Declare run properties and append them to the run properties
            // In this case we are not using WordReportParts.GenerateStandardBoldBlack() as we want
            // the provider title to be size 10.5.
            runProperties.Append(WordReportParts.GenerateStandardFont());
            runProperties.Append(new Bold());
            runProperties.Append(new BoldComplexScript());
            runProperties.Append(new Color() { Val = textColor });
            runProperties.Append(new FontSize() { Val = "21" });
            runProperties.Append(new FontSizeComplexScript() { Val = "21" });
            // Append the run properties, and create the text to be appended to the run, then append the
            // run to the paragraph.
            run.Append(runProperties);
            // The caller's Text element is attached directly, not copied. An element can have only
            // one parent, so it must not already belong to another tree. Whitespace preservation
            // is up to the caller, because Space is not set here.
            run.Append(providerText);
            paragraph.Append(paragraphProperties);
            paragraph.Append(run);

            // Return the paragraph.
            return paragraph;
        }

        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateOfficeTitleParagraph(
            DocumentFormat.OpenXml.Wordprocessing.Text officeText, string textColor, string backGroundColor)
        {
            // Declare a new paragraph, new paragraph properties, new run and a new run properties.
            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            Run run = new Run();
            RunProperties runProperties = new RunProperties();

            // Declare paragraph properties and append them to the paragraph properties.
            paragraphProperties.Append(new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = backGroundColor });
            paragraphProperties.Append(new SpacingBetweenLines() { Before = "120", After = "0", Line = "345", LineRule = LineSpacingRuleValues.AtLeast });
            // Unlike the provider heading, there are no side indents, so shading spans the full
            // text width and only the first line is indented.
            paragraphProperties.Append(new Indentation() { Left = "0", Right = "0", FirstLine = "300" });
            // Declare run properties and append them to the run properties
            // In this case we are not using WordReportParts.GenerateStandardBoldBlack() as we want
            // the office title to be size 11.
            runProperties.Append(WordReportParts.GenerateStandardFont());
            runProperties.Append(new Bold());
            runProperties.Append(new BoldComplexScript());
            runProperties.Append(new Color() { Val = textColor });
            // "22" half-points is 11 pt.
            runProperties.Append(new FontSize() { Val = "22" });
            runProperties.Append(new FontSizeComplexScript() { Val = "22" });
            // Append the run properties, and create the text to be appended to the run, then append the
            // run to the paragraph.
            run.Append(runProperties);
            run.Append(officeText);
            paragraph.Append(paragraphProperties);
            paragraph.Append(run);

            // Return the paragraph.
            return paragraph;
        }

        /// <summary>
        /// Arguments are twips strings. With the Exact rule, lineHeight fixes every line's height,
        /// so text taller than it is clipped. The paragraph has no run; callers append their own.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateStandardParagraph(
            string lineHeight, string spacingBefore, string spacingAfter)
        {
            // Declare a new paragraph and new paragraph properties.
            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();

            // Before and After are twips, for example "120" is 6 pt.
            paragraphProperties.Append(new SpacingBetweenLines() { After = spacingAfter, Before = spacingBefore, Line = lineHeight, LineRule = LineSpacingRuleValues.Exact });

            // Append the properties to the paragraph properties, then append the paragraph properties to the
            // paragraph, then return the paragraph.
            paragraphProperties.Append(new Justification() { Val = JustificationValues.Left });
            paragraph.Append(paragraphProperties);
            return paragraph;
        }

        public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GenerateReportTitleParagraph(string title)
        {
            // Declare a new 12 pt, justified center, spacing adjusted paragraph.
            Paragraph paragraph = GenerateStandardParagraph("240", "0", "120");
            // Setting the typed property replaces the Left justification added by
            // GenerateStandardParagraph instead of adding a second one. ParagraphProperties is
            // never null here because GenerateStandardParagraph always appends it.
            paragraph.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };

            // Declare a new standard run with provided properties. Font size is 11 pt, not bold.
            Run run = WordReportParts.GenerateStandardRun("22", false);

            // Set the text for the run and append the run to the paragraph.
            run.Append(new Text(title) { Space = SpaceProcessingModeValues.Preserve });
            paragraph.Append(run);

            // Return the paragraph.
            return paragraph;
        }
    }
}
