/*
 * Adds a "Management Options" section to a Word document body. It writes an underlined heading
 * paragraph, then one indented plain paragraph for each flag that is true in the visit's
 * ManagementTrailblazerStruct. The WordParagraphs and WordReportParts helpers build the paragraphs
 * and runs, and each is appended straight to the body. The output order follows the order of the
 * if blocks, not anything in the data. If every flag is false, only the heading is written.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2010.ExcelAc;
using DocumentFormat.OpenXml.Office2013.Excel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System;
using System.Linq;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// Appends to body1 in place and returns nothing, so the caller decides where the section
        /// sits relative to other content already appended. Each option is a separate boolean test
        /// rather than a loop over a list, so adding an option means adding a struct field and a
        /// new block here.
        /// </summary>
        private void GenerateDiagnosisManagementTrailblazer(Body body1, encounterDetailData.ManagementTrailblazerStruct visitOptions)
        {
            Paragraph para = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // The helper's paragraph must already carry ParagraphProperties, because this line
            // assigns into it without a null check. OpenXML indentation is measured in twentieths
            // of a point, so 300 equals 15 points.
            para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
            Run run = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
            // Underline is added after the helper returns, which relies on GenerateStandardRun
            // having created RunProperties.
            run.RunProperties.Underline = new Underline { Val = UnderlineValues.Single };
            // Preserve keeps any leading or trailing spaces in the text, which Word would
            // otherwise trim.
            run.Append(new Text("Management Options") { Space = SpaceProcessingModeValues.Preserve });
            para.Append(run);
            // The heading is appended before any flag is checked, so it appears even when no
            // option follows it.
            body1.Append(para);

            // Every block creates a new paragraph and run and only reuses the variables. An
            // OpenXML element can belong to only one parent, so appending the same instance again
            // would fail.
            if (visitOptions.openProcedure)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                // Option lines are built with different arguments from the heading ("000000"
                // instead of "232369", false instead of true, 2 instead of 1), and they get no
                // underline.
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Open or percutaneous therapeutic cardia, surgical or radiological procedure; minor or major") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            // Each flag is tested on its own, so any combination can print. For example, if only
            // physicalTherapy and admitHospital are true, exactly two option paragraphs follow the
            // heading, in block order.
            if (visitOptions.physicalTherapy)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Physical, occupational, or speech therapy or other manipulation") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.closedTreatment)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Closed treatment for fracture or dislocation") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.IVFluids)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                // The inner quotes are escaped so the printed line contains literal quotation
                // marks around protocol.
                run.Append(new Text("IV fluid or fluid component replacement, or establish TV access when record is clear that such involved physician decision-making and was not standard facility \"protocol\"") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.complexInsulin)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                // Each option's wording is hardcoded in its block, so the printed text changes
                // only here, not through the struct.
                run.Append(new Text("Complex insulin prescription (SC or combo of SC/IV), hyperalimention, insulin drip or other complex IV admix prescription") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.conservativeMeasures)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Conservative measures such as rest, ice/heat, specific diet, etc") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.radiationTherapy)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Radiation therapy") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.jointInjection)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Joint, body cavity, soft tissue, etc injection/aspiration") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.patientEducation)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Patient education regarding self or home care") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            if (visitOptions.admitHospital)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Decision to admit to hospital") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            // The struct field is used under its existing spelling, so renaming it means changing
            // this line to match.
            if (visitOptions.discussCaseMaganagement_Options)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Discuss case with other physician") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                body1.Append(para);
            }
            // Only the fixed word "Other" is printed here. No further detail is appended even when
            // the flag is set.
            if (visitOptions.other)
            {
                para = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                para.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                run = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run.Append(new Text("Other") { Space = SpaceProcessingModeValues.Preserve });
                para.Append(run);
                // After the last block the method ends without a closing element, so whatever the
                // caller appends next directly follows the last option paragraph.
                body1.Append(para);
            }
        }
    }
}
