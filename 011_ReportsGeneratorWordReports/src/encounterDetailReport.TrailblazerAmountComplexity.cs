/*
 * Appends the "Amount and Complexity of Data Reviewed or Ordered" section of an encounter detail
 * Word report to a document body. The single method writes an underlined heading paragraph. It
 * then adds one indented paragraph for each of the four counts above zero and for each of the five
 * flags that is true, in a fixed order: lab, radiology, medical, visualizations, then the flag
 * items. Any count of four or more is printed as "4+". Paragraphs come from the WordParagraphs and
 * WordReportParts helpers and are appended straight onto the caller's Body, so the section lands
 * wherever the body currently ends.
 */
using RG = ReportsGenerator;
using System.Linq;
using System;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;
using System.ComponentModel.Design;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// Modifies body1 in place and returns nothing, so the order in which the caller invokes
        /// section generators decides where this section appears. The heading is written
        /// unconditionally, so if every count is zero and every flag is false the report shows a
        /// heading with no items under it.
        /// </summary>
        void GenerateAmountComplexityTrailblazer(Body body1, RG.DataLoading.encounterDetailData.TrailblazerAmountComplexityStruct amountComplexity)
        {
            Paragraph hpara = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // Indentation Left is measured in twentieths of a point in WordprocessingML, so "300"
            // indents 15 points; every item paragraph below uses the same value so the list lines
            // up with the heading.
            hpara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
            Run run = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
            // RunProperties returned by the helper is changed directly, so the helper must hand
            // back a run whose properties already exist, or this line throws a
            // NullReferenceException.
            run.RunProperties.Underline = new Underline() { Val = UnderlineValues.Single };
            // Preserve tells Word to keep leading and trailing spaces in the text instead of
            // trimming them.
            run.Append(new Text("Amount and Complexity of Data Reviewed or Ordered") { Space = SpaceProcessingModeValues.Preserve });
            hpara.Append(run);
            body1.Append(hpara);
            // Only counts greater than zero produce a line; a count of zero, or a negative count,
            // adds nothing to the body.
            if(amountComplexity.labProcedures > 0)
            {
                Paragraph lpara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                lpara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run lrun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                // The count prefix is capped: labProcedures 2 gives "2 Order and/or review...",
                // while 7 gives "4+ Order and/or review...".
                lrun.Append(new Text((amountComplexity.labProcedures >= 4 ? "4+" : amountComplexity.labProcedures.ToString()) + " Order and/or review medically reasonable and necessary clinical laboratory procedures Note: Count laboratory panels as one procedure") { Space = SpaceProcessingModeValues.Preserve });
                lpara.Append(lrun);
                body1.Append(lpara);
            }
            // Same pattern as the lab line, with the same cap at "4+" and the same paragraph and
            // run formatting.
            if(amountComplexity.radiologyProcedures > 0)
            {
                Paragraph rpara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                rpara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run rrun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                rrun.Append(new Text((amountComplexity.radiologyProcedures >= 4 ? "4+" : amountComplexity.radiologyProcedures.ToString()) + " Order and/or review medically reasonable and necessary diagnostic imaging studies in Radiology section") { Space = SpaceProcessingModeValues.Preserve });
                rpara.Append(rrun);
                body1.Append(rpara);
            }
            // Same count-and-cap pattern, here for the medical procedure count.
            if(amountComplexity.medicalProcedures > 0)
            {
                Paragraph mpara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                mpara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run mrun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                mrun.Append(new Text((amountComplexity.medicalProcedures >= 4 ? "4+" : amountComplexity.medicalProcedures.ToString()) + " Order and/or review medically reasonable and necessary diagnostic procedures in Medical section of CPT") { Space = SpaceProcessingModeValues.Preserve });
                mpara.Append(mrun);
                body1.Append(mpara);
            }
            // Last of the counted items. Like the others, it is skipped when the count is not
            // positive and prints "4+" for four or more.
            if(amountComplexity.independentVisualizations > 0)
            {
                Paragraph ipara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                ipara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run irun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                irun.Append(new Text((amountComplexity.independentVisualizations >= 4 ? "4+" : amountComplexity.independentVisualizations.ToString()) + " Independent visualization and interpretation of an image, EKG, or laboratory specimen not report for separate payment Note: Each visualization and interpretation is allowed one point") { Space = SpaceProcessingModeValues.Preserve });
                ipara.Append(irun);
                body1.Append(ipara);
            }
            // From here on each item is a boolean flag that prints a fixed sentence with no count
            // prefix, one paragraph per true flag.
            if(amountComplexity.discussTestResults)
            {
                Paragraph dpara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                dpara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run drun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                drun.Append(new Text("Discuss test results with performing physician") { Space = SpaceProcessingModeValues.Preserve });
                dpara.Append(drun);
                body1.Append(dpara);
            }
            if(amountComplexity.discussCaseDataReviewed)
            {
                Paragraph dcrpara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                dcrpara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run dcrrun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                // The text contains apostrophes and parentheses in a regular string literal; only
                // quotes or backslashes would need escaping here.
                dcrrun.Append(new Text("Discuss case with other physician(s) involved in patient's care or consult another physician (i.e., true consultation meaning seeking opinion or advice of another physician regarding the patient's care.) This does not include referring patient to another physician for future care") { Space = SpaceProcessingModeValues.Preserve });
                dcrpara.Append(dcrrun);
                body1.Append(dcrpara);
            }
            if(amountComplexity.physiologicMonitoring)
            {
                Paragraph ppara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                ppara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run prun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                prun.Append(new Text("Review of significant physiologic monitoring or testing of data not reported for separate payment (e.g., prolonged or serial cardiac monitoring data not qualifying for payment as rhythm electrocardiograms)") { Space = SpaceProcessingModeValues.Preserve });
                ppara.Append(prun);
                body1.Append(ppara);
            }
            // orderNoSummary and orderSummary are tested independently, so if both are true both
            // lines are printed, with the "without summary" line first.
            if(amountComplexity.orderNoSummary)
            {
                Paragraph onspara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                onspara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run onsrun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                onsrun.Append(new Text("Order/Review without summary") { Space = SpaceProcessingModeValues.Preserve });
                onspara.Append(onsrun);
                body1.Append(onspara);
            }
            // Final item of the section; nothing follows it, so the next paragraph in body1 is
            // whatever the caller appends after this method returns.
            if(amountComplexity.orderSummary)
            {
                Paragraph ospara = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                ospara.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run osrun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                osrun.Append(new Text("Order/Review with summary") { Space = SpaceProcessingModeValues.Preserve });
                ospara.Append(osrun);
                body1.Append(ospara);
            }
        }
    }
}
