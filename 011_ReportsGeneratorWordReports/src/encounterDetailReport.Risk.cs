/*
 * Writes the risk section of an encounter report into a Word document body. It first appends a
 * heading paragraph with the label "Risk", a tab and the risk level. Then, for each non-empty
 * category of the risk data (presenting problems, diagnostic procedures, management options and
 * complication risks), it appends a subheading paragraph and hands that category to
 * GenerateRisksDetails. Everything is appended in sequence, so the order of the steps in the code
 * is the order in the document.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System;
using System.Linq;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// A non-empty level overrides the level stored in risks; null or omitted falls back to
        /// risks.riskLevel.
        /// </summary>
        private void GenerateRisk(Body body1, encounterDetailData.RiskStruct risks, string level = null)
        {
            Paragraph paragraph3 = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // The heading is indented by 300, half the 600 used by the category subheadings below,
            // so the subheadings nest under it.
            paragraph3.ParagraphProperties.Indentation = new Indentation() { Left = "300" };

            // The tab run inserted between label and level jumps to this stop, lining the level up
            // at LEVEL_TAB_INDENT.
            paragraph3.ParagraphProperties.Tabs = new Tabs(
                new TabStop() { Val = TabStopValues.Left, Position = LEVEL_TAB_INDENT }
            );
            Run run15 = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
            run15.RunProperties.Underline = new Underline { Val = UnderlineValues.Single };
            run15.Append(new Text("Risk") { Space = SpaceProcessingModeValues.Preserve });

            // An empty string counts as absent too, so passing "" still shows risks.riskLevel.
            if (String.IsNullOrEmpty(level))
            {
                level = risks.riskLevel;
            }
            Run run17 = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
            run17.RunProperties.Underline = new Underline();
            run17.Append(new Text(level) { Space = SpaceProcessingModeValues.Preserve });

            Run run18 = WordReportParts.GenerateStandardRun("18");
            run18.Append(new TabChar());

            // Append order sets the visual order: "Risk", then the tab, then the level text.
            paragraph3.Append(run15);
            paragraph3.Append(run18.CloneNode(true));
            paragraph3.Append(run17);

            body1.Append(paragraph3);

            // An empty category writes nothing, not even its subheading.
            if (risks.presentingProblems.Any())
            {
                String risklabel = "";
                // One problem gives the singular label; two or more give "Presenting Problem(s)".
                if (risks.presentingProblems.Count() == 1)
                {
                    risklabel = "Presenting Problem";
                }
                else
                {
                    risklabel = "Presenting Problem(s)";
                }

                Paragraph paragraph9 = WordParagraphs.GenerateStandardParagraph("200", "120", "0");
                paragraph9.ParagraphProperties.Indentation = new Indentation() { Left = "600" };
                Run run14 = WordReportParts.GenerateStandardRun("15", true, "000000", 1);
                run14.Append(new Text(risklabel) { Space = SpaceProcessingModeValues.Preserve });

                paragraph9.Append(run14);
                body1.Append(paragraph9);

                // The details land after the subheading because both are appended to the same body
                // in turn.
                GenerateRisksDetails(body1, risks.presentingProblems);
            }

            // The next three blocks repeat the subheading layout of the presenting-problem block,
            // with fixed labels.
            if (risks.diagnosticProcedures.Any())
            {
                Paragraph paragraph9 = WordParagraphs.GenerateStandardParagraph("200", "120", "0");
                paragraph9.ParagraphProperties.Indentation = new Indentation() { Left = "600" };
                Run run14 = WordReportParts.GenerateStandardRun("15", true, "000000", 1);
                run14.Append(new Text("Diagnostic Procedures") { Space = SpaceProcessingModeValues.Preserve });

                paragraph9.Append(run14);
                body1.Append(paragraph9);

                GenerateRisksDetails(body1, risks.diagnosticProcedures);
            }

            if (risks.managementOptions.Any())
            {
                Paragraph paragraph9 = WordParagraphs.GenerateStandardParagraph("200", "120", "0");
                paragraph9.ParagraphProperties.Indentation = new Indentation() { Left = "600" };
                Run run14 = WordReportParts.GenerateStandardRun("15", true, "000000", 1);
                run14.Append(new Text("Management Options") { Space = SpaceProcessingModeValues.Preserve });

                paragraph9.Append(run14);
                body1.Append(paragraph9);

                GenerateRisksDetails(body1, risks.managementOptions);
            }

            if (risks.amaRisks.Any())
            {
                Paragraph paragraph9 = WordParagraphs.GenerateStandardParagraph("200", "120", "0");
                paragraph9.ParagraphProperties.Indentation = new Indentation() { Left = "600" };
                Run run14 = WordReportParts.GenerateStandardRun("15", true, "000000", 1);
                run14.Append(new Text("Risk of Complications and/or Morbidity or Mortality of Patient Management") { Space = SpaceProcessingModeValues.Preserve });

                paragraph9.Append(run14);
                body1.Append(paragraph9);

                GenerateRisksDetails(body1, risks.amaRisks);
            }
        }
    }
}
