/*
 * Writes part of the encounter-detail Word report body using the Open XML SDK. One method writes a
 * "Diagnosis or Management Options" heading, with an underlined level when present, then one
 * indented line per nonzero count in the management struct. Another writes one dash-prefixed line
 * per risk string. A third hands a trailblazer visit's sections to other generators, each only
 * when its data check passes. Every paragraph is appended straight to the given Body, so document
 * order follows call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// Writes the heading paragraph, then up to five count paragraphs in a fixed order. A count
        /// of zero or below writes nothing. Counts at or above a cap print as "N+", and the cap is
        /// 2 or 4 depending on the category.
        /// </summary>
        private void GenerateDiagnosisManagementMarshfield(Body body1, DataLoading.encounterDetailData.ManagementMarshfieldStruct visitOptions)
        {
            Paragraph paragraph3 = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // Indentation is in twentieths of a point, so 300 is 15 points. The count lines below
            // use the same value so they line up under the heading.
            paragraph3.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
            // The tab run appended before the level text jumps to this stop, so the level starts
            // at LEVEL_TAB_INDENT whatever the heading's width.
            paragraph3.ParagraphProperties.Tabs = new Tabs(
                new TabStop
                {
                    Val = TabStopValues.Left,
                    Position = LEVEL_TAB_INDENT
                }
            );
            Run run4 = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
            run4.RunProperties.Underline = new Underline() {  Val = UnderlineValues.Single };
            run4.Append(new Text("Diagnosis or Management Options") { Space = SpaceProcessingModeValues.Preserve });
            paragraph3.Append(new OpenXmlElement[] { run4 });

            // The tab and the level are appended only together, so an empty or null level leaves
            // just the heading, with no trailing tab.
            if (!String.IsNullOrEmpty(visitOptions.level))
            {
                Run levelLabel = WordReportParts.GenerateStandardRun("18");
                levelLabel.Append(new TabChar());
                paragraph3.Append(levelLabel);

                Run run12 = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
                run12.RunProperties.Underline = new Underline();
                run12.Append(new Text(visitOptions.level) { Space = SpaceProcessingModeValues.Preserve });
                paragraph3.Append(new OpenXmlElement[] { run12 });
            }
            // The heading paragraph goes into the body before any count line, so it always comes
            // first in this section.
            body1.Append(new OpenXmlElement[] { paragraph3 });

            // Add Self List
            if (visitOptions.self > 0)
            {
                // For self the cap is 2: a count of 1 prints "1 Self …", while 2 or 3 both print
                // "2+ Self …".
                Paragraph paragraph4 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paragraph4.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run13 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                // Run is a reference type, so run14 is the same object as run13. Text appended
                // through run14 is what ends up in paragraph4.
                Run run14 = run13;
                // Preserve keeps the spaces inside the joined string when Word renders it.
                run14.Append(new OpenXmlElement[] { new Text((visitOptions.self < 2 ? visitOptions.self.ToString() : "2+") + " Self - limited or minor problem(s)") { Space = SpaceProcessingModeValues.Preserve } });
                paragraph4.Append(new OpenXmlElement[] { run13 });
                body1.Append(new OpenXmlElement[] { paragraph4 });
            };

            // Add Established Improved List
            if (visitOptions.establishedImproved > 0)
            {
                // For established-improved the cap is 4: a count of 3 prints "3 …", and 4 or 7
                // print "4+ …".
                Paragraph paragraph6 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paragraph6.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run16 = WordReportParts.GenerateStandardRun("17", false);
                // This alias points to run16, the run that is appended below, as with run13 and
                // run14 above.
                Run run17 = run16;
                run17.Append(new OpenXmlElement[] { new Text((visitOptions.establishedImproved < 4 ? visitOptions.establishedImproved.ToString() : "4+") + " Established diagnosis - improved, well-controlled, resolving, or resolved") { Space = SpaceProcessingModeValues.Preserve } });
                paragraph6.Append(new OpenXmlElement[] { run16 });
                body1.Append(new OpenXmlElement[] { paragraph6 });
            };

            // Add Established Inadequately List
            if (visitOptions.establishedInadequately > 0)
            {
                // For established-inadequately the cap is 2, as for self: a count of 1 prints "1
                // …", and 2 or more print "2+ …".
                Paragraph paragraph7 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paragraph7.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run18 = WordReportParts.GenerateStandardRun("17", false);
                Run run19 = run18;
                run19.Append(new OpenXmlElement[] { new Text((visitOptions.establishedInadequately < 2 ? visitOptions.establishedInadequately.ToString() : "2+") + " Established diagnosis - inadequately controlled, worsening, or failing to change as expected") { Space = SpaceProcessingModeValues.Preserve } });
                paragraph7.Append(new OpenXmlElement[] { run18 });
                body1.Append(new OpenXmlElement[] { paragraph7 });
            };

            // Add New Problem No Workup List
            if (visitOptions.newProblemNoWorkUp > 0)
            {
                // For new problems with no work-up the cap is 4: a count of 5 prints "4+ New
                // Problem - No additional work-up planned".
                Paragraph paragraph8 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paragraph8.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run20 = WordReportParts.GenerateStandardRun("17", false);
                Run run21 = run20;
                run21.Append(new OpenXmlElement[] { new Text((visitOptions.newProblemNoWorkUp < 4 ? visitOptions.newProblemNoWorkUp.ToString() : "4+") + " New Problem - No additional work-up planned") { Space = SpaceProcessingModeValues.Preserve } });
                paragraph8.Append(new OpenXmlElement[] { run20 });
                body1.Append(new OpenXmlElement[] { paragraph8 });
            };

            //Add New Problem Additional Work Up
            if (visitOptions.newProblemAdditionalWorkUp > 0)
            {
                // For new problems with added work-up the cap is 4, as above; this is the last
                // line of the section.
                Paragraph paragraph9 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paragraph9.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run22 = WordReportParts.GenerateStandardRun("17", false);
                Run run23 = run22;
                run23.Append(new OpenXmlElement[] { new Text((visitOptions.newProblemAdditionalWorkUp < 4 ? visitOptions.newProblemAdditionalWorkUp.ToString() : "4+") + " New Problem - Additional work-up planned") { Space = SpaceProcessingModeValues.Preserve } });
                paragraph9.Append(new OpenXmlElement[] { run22 });
                body1.Append(new OpenXmlElement[] { paragraph9 });
            };
        }
        /// <summary>
        /// Writes one paragraph per entry, in list order. An empty list writes nothing, and the
        /// list must not be null because foreach dereferences it.
        /// </summary>
        private void GenerateRisksDetails(Body body1, List<string> risks)
        {
            foreach (var item in risks)
            {
                // New Paragraph for each risk.
                Paragraph paragraph11 = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                // The indent of 600 is twice the 300 used for the management lines, so risk items
                // sit one level deeper.
                paragraph11.ParagraphProperties.Indentation = new Indentation() {Left = "600"};
                Run run30 = WordReportParts.GenerateStandardRun("17", false);
                Run run31 = run30;
                // Each item gets a "- " prefix. Preserve keeps that space, and any edge spaces in
                // the item, when Word renders it.
                run31.Append(new OpenXmlElement[] { new Text("- " + item) { Space = SpaceProcessingModeValues.Preserve } });
                paragraph11.Append(new OpenXmlElement[] { run30 });
                body1.Append(new OpenXmlElement[] { paragraph11 });
            }
        }
        /// <summary>
        /// Writes the visit's sections in a fixed order: problems, management, amount and
        /// complexity, then risks. Each is skipped when its check finds no data. visit.problems
        /// must not be null, because Any() is called on it directly.
        /// </summary>
        private void GenerateTrailBlazerDecision(Body body1, DataLoading.encounterDetailData.TrailblazerStruct visit)
        {
                if (visit.problems.Any()) {
                    GenerateProblems(body1, visit.problems);
                }
                // CheckForValues gates both struct sections, so an empty struct adds no heading to
                // the document.
                if (CheckForValues(visit.TrailblazerManagement))
                {
                    GenerateDiagnosisManagementTrailblazer(body1, visit.TrailblazerManagement);
                }
                if (CheckForValues(visit.amountComplexity))
                {
                    GenerateAmountComplexityTrailblazer(body1, visit.amountComplexity);
                }
                if (CheckForRisks(visit.risks)) {
                    GenerateRisk(body1, visit.risks, null);
                }
        }
    }
}
