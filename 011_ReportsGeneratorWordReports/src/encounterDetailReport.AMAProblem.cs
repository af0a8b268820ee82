/*
 * Adds the "Number and Complexity of Problems Addressed" section of an encounter report to a Word
 * document body. It first writes a heading paragraph, with the level string after a tab on the
 * same line when one is present. It then writes one indented paragraph for each problem category
 * whose count is above zero. Formatting comes from the WordParagraphs and WordReportParts helpers.
 * Paragraphs are appended directly to the body, so the order of the blocks below is the order
 * readers see.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// The counts in visitProblems only decide whether a category appears; the number itself is
        /// never printed, only the matching Text string. When every count is zero or below, the
        /// section is just the heading line.
        /// </summary>
        private void GenerateAMAProblem(Body body, encounterDetailData.AMAReportProblem visitProblems)
        {
            // The heading paragraph passes "240" as its first spacing argument, where every
            // category paragraph below passes "200", so the heading is set apart from its items.
            Paragraph paraAmaPro = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // A left indent of 300 twentieths of a point (15pt) is repeated on every category
            // paragraph, so items line up under the heading.
            paraAmaPro.ParagraphProperties.Indentation = new Indentation()
            {
                Left = "300"
            };
            // The tab stop at LEVEL_TAB_INDENT is where the TabChar added below lands, which puts
            // the level text in a fixed column whatever the title's width. The discard only drops
            // the value of the assignment expression.
            _ = paraAmaPro.ParagraphProperties.Tabs = new Tabs(new TabStop() { Val = TabStopValues.Left, Position = LEVEL_TAB_INDENT });
            Run runAMATitle = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
            // An explicit Underline of None keeps the title plain even if the run helper's
            // defaults add underlining.
            runAMATitle.RunProperties.Underline = new Underline() { Val = UnderlineValues.None };
            // Preserve writes xml:space="preserve", so Word keeps any leading or trailing spaces
            // in the text.
            runAMATitle.Append(new Text("Number and Complexity of Problems Addressed") { Space = SpaceProcessingModeValues.Preserve });
            paraAmaPro.Append(runAMATitle);

            // The level is written only when it is neither null nor empty. A string of only spaces
            // still passes and produces an underlined blank after the tab.
            if (!(string.IsNullOrEmpty(visitProblems.strLevel)))
            {
                // The tab sits in its own run so that the level run's underline and colour do not
                // extend across the tab gap.
                Run runSpace = WordReportParts.GenerateStandardRun("18");
                runSpace.Append(new TabChar());
                paraAmaPro.Append(runSpace);
                // The level is drawn bold in a different colour from the title, and a bare
                // Underline element is set on it, so it stands out from the heading text.
                Run runAMALevel = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
                runAMALevel.RunProperties.Underline = new Underline();
                runAMALevel.Append(new Text(visitProblems.strLevel) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaPro.Append(runAMALevel);
            }
            // The heading is appended before any category paragraph, so it always opens the
            // section.
            body.Append(paraAmaPro);

            // Each category block is independent. Any number of them can appear, and zero or
            // negative counts suppress only that one line.
            if (visitProblems.SelfLimited > 0)
            {
                // Category paragraphs share one layout: "200"/"0"/"0" spacing, the 300 indent, and
                // a size "17" non-bold run in colour "000000". To add a category, copy a block and
                // change its count and text properties.
                Paragraph paraAmaSelfL = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaSelfL.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                // The run's last argument is 2 here, the same value the level run uses, while the
                // title run uses 1.
                Run runAmaSelfL = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaSelfL.Append(new Text(visitProblems.SelfLimitedText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaSelfL.Append(runAmaSelfL);
                body.Append(paraAmaSelfL);
            }

            // Stable chronic problems follow self-limited ones. For example, counts of 1 and 0
            // give the heading plus only the self-limited line.
            if (visitProblems.StableChronic > 0)
            {
                Paragraph paraAmaStable = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaStable.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaStable = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaStable.Append(new Text(visitProblems.StableChronicText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaStable.Append(runAmaStable);
                body.Append(paraAmaStable);
            }

            // Acute uncomplicated is tested separately from its hospital variant further down, so
            // both can print.
            if (visitProblems.AcuteUncomplicated > 0)
            {
                Paragraph paraAmaAcUn = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaAcUn.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaAcUn = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaAcUn.Append(new Text(visitProblems.AcuteUncomplicatedText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaAcUn.Append(runAmaAcUn);
                body.Append(paraAmaAcUn);
            }

            // Stable acute comes after acute uncomplicated in the output, regardless of which
            // count is larger.
            if (visitProblems.StableAcute > 0)
            {
                Paragraph paraAmaStAc = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaStAc.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaStAc = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaStAc.Append(new Text(visitProblems.StableAcuteText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaStAc.Append(runAmaStAc);
                body.Append(paraAmaStAc);
            }

            // Acute uncomplicated hospital uses its own count and text, independent of the plain
            // acute uncomplicated block.
            if (visitProblems.AcuteUncomplicatedHospital > 0)
            {
                Paragraph paraAmaAcUnHo = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaAcUnHo.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaAcUnHo = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaAcUnHo.Append(new Text(visitProblems.AcuteUncomplicatedHospitalText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaAcUnHo.Append(runAmaAcUnHo);
                body.Append(paraAmaAcUnHo);
            }

            // Chronic exacerbated is checked after all of the acute and stable categories.
            if (visitProblems.ChronicExacerbated > 0)
            {
                Paragraph paraAmaChEx = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaChEx.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaChEx = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaChEx.Append(new Text(visitProblems.ChronicExacerbatedText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaChEx.Append(runAmaChEx);
                body.Append(paraAmaChEx);
            }

            // Undiagnosed new problems print only when that count is positive.
            if (visitProblems.UndiagnosedNew > 0)
            {
                Paragraph paraAmaUndia = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaUndia.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaUndia = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaUndia.Append(new Text(visitProblems.UndiagnosedNewText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaUndia.Append(runAmaUndia);
                body.Append(paraAmaUndia);
            }

            // Acute systemic follows undiagnosed new in the fixed order.
            if (visitProblems.AcuteSystemic > 0)
            {
                Paragraph paraAmaAcSys = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaAcSys.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaAcSys = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaAcSys.Append(new Text(visitProblems.AcuteSystemicText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaAcSys.Append(runAmaAcSys);
                body.Append(paraAmaAcSys);
            }

            // Acute complicated is placed after acute systemic, not next to acute uncomplicated.
            if (visitProblems.AcuteComplicated > 0)
            {
                Paragraph paraAmaAcCom = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaAcCom.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaAcCom = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaAcCom.Append(new Text(visitProblems.AcuteComplicatedText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaAcCom.Append(runAmaAcCom);
                body.Append(paraAmaAcCom);
            }

            // Chronic severe appears separately from chronic exacerbated. When both counts are
            // positive, both lines print, about sixty points of blocks apart in the order.
            if (visitProblems.ChronicSevere > 0)
            {
                Paragraph paraAmaChSe = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaChSe.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaChSe = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaChSe.Append(new Text(visitProblems.ChronicSevereText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaChSe.Append(runAmaChSe);
                body.Append(paraAmaChSe);
            }

            // Acute threat is the second-to-last category appended.
            if (visitProblems.AcuteThreat > 0)
            {
                Paragraph paraAmaAcTh = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaAcTh.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaAcTh = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaAcTh.Append(new Text(visitProblems.AcuteThreatText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaAcTh.Append(runAmaAcTh);
                body.Append(paraAmaAcTh);
            }

            // Multiple morbidities is always the last possible line of the section, because no
            // other content follows this block in the method.
            if (visitProblems.MultipleMorbidities > 0)
            {
                Paragraph paraAmaMulti = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                paraAmaMulti.ParagraphProperties.Indentation = new Indentation()
                {
                    Left = "300"
                };
                Run runAmaMulti = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                runAmaMulti.Append(new Text(visitProblems.MultipleMorbiditiesText) { Space = SpaceProcessingModeValues.Preserve });
                paraAmaMulti.Append(runAmaMulti);
                body.Append(paraAmaMulti);
            }
        }
    }
}
