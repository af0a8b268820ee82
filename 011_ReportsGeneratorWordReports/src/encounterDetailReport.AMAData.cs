/*
 * Adds the "Amount and/or Complexity of Data to be Reviewed and Analyzed" section of an encounter
 * report to a Word document body, as one part of the partial encounterDetailReport class.
 * GenerateAMAData appends a heading paragraph, which may also show the level, and then one
 * indented paragraph for each data item that is present, in a fixed order. CheckForValues and
 * CheckForRisks are separate predicates. They report whether a struct holds any positive int, true
 * bool or non-empty string field, or whether any of four risk lists has entries.
 */
using System;
using System.Data;
using System.Reflection;
using System.Linq;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.VariantTypes;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {

        /// <summary>
        /// Each paragraph is appended to body1 as soon as it is built, so the section's order in
        /// the document is the order of the blocks below: heading, note review, test review, test
        /// order, historian, interpretation, discussion.
        /// </summary>
        private void GenerateAMAData(Body body1, DataLoading.encounterDetailData.AMAReportDataItems visitData)
        {
            Paragraph workPrgf = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            workPrgf.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
            // The tab stop is where the TabChar added before the level text lands, so the level
            // lines up at LEVEL_TAB_INDENT instead of right after the heading text.
            workPrgf.ParagraphProperties.Tabs = new Tabs(new TabStop() { Val = TabStopValues.Left, Position = LEVEL_TAB_INDENT });

            Run workRun = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
            workRun.RunProperties.Underline = new Underline() { Val = UnderlineValues.Single };
            workRun.Append(new Text("Amount and/or Complexity of Data to be Reviewed and Analyzed") { Space = SpaceProcessingModeValues.Preserve });
            workPrgf.Append(workRun);

            //and the level associated with them
            if (!string.IsNullOrEmpty(visitData.strLevel))
            {
                // This run holds only a tab character, which pushes the following level run to the
                // paragraph's tab stop.
                Run run3 = WordReportParts.GenerateStandardRun("18");
                run3.Append(new TabChar());
                workPrgf.Append(run3);
                Run run2 = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
                run2.RunProperties.Underline = new Underline();
                run2.Append(new Text(visitData.strLevel) { Space = SpaceProcessingModeValues.Preserve });
                workPrgf.Append(run2);
            }
            // The heading is appended even when none of the items below qualifies, so the section
            // title can stand alone.
            body1.Append(workPrgf);

            // The count only gates the item and is never printed; the paired text property is what
            // appears. A zero or negative count hides the item.
            if (visitData.NoteReview > 0)
            {
                // Each item builds a fresh paragraph and reassigns workPrgf, so paragraphs already
                // appended to body1 are left unchanged.
                workPrgf = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                workPrgf.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run1 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run1.Append(new Text(visitData.NoteReviewText) { Space = SpaceProcessingModeValues.Preserve });
                workPrgf.Append(run1);
                body1.Append(workPrgf);
            }
            if (visitData.TestReview > 0)
            {
                workPrgf = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                workPrgf.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run1 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run1.Append(new Text(visitData.TestReviewText) { Space = SpaceProcessingModeValues.Preserve });
                workPrgf.Append(run1);
                body1.Append(workPrgf);
            }
            if (visitData.TestOrder > 0)
            {
                workPrgf = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                workPrgf.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run1 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run1.Append(new Text(visitData.TestOrderText) { Space = SpaceProcessingModeValues.Preserve });
                workPrgf.Append(run1);
                body1.Append(workPrgf);
            }
            // From here the items are gated by boolean flags instead of counts.
            if (visitData.Historian)
            {
                workPrgf = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                workPrgf.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run1 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run1.Append(new Text(visitData.HistorianText) { Space = SpaceProcessingModeValues.Preserve });
                workPrgf.Append(run1);
                body1.Append(workPrgf);
            }
            if (visitData.Interpretation)
            {
                workPrgf = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                workPrgf.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run1 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run1.Append(new Text(visitData.InterpretationText) { Space = SpaceProcessingModeValues.Preserve });
                workPrgf.Append(run1);
                body1.Append(workPrgf);
            }
            if (visitData.Discussion)
            {
                workPrgf = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
                workPrgf.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
                Run run1 = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
                run1.Append(new Text(visitData.DiscussionText) { Space = SpaceProcessingModeValues.Preserve });
                workPrgf.Append(run1);
                body1.Append(workPrgf);
            }
        }

        /// <summary>
        /// GetFields() with no arguments returns only public fields, so properties and non-public
        /// fields are never examined. The loop returns true at the first qualifying field. For
        /// example, fields (int 0, bool false, string "x") give true on the string, while a type
        /// with no public fields gives false. A null argument throws at GetType.
        /// </summary>
        private bool CheckForValues(object theStructToCheck)
        {
            foreach(System.Reflection.FieldInfo info in theStructToCheck.GetType().GetFields())
            {
                object fieldValue = info.GetValue(theStructToCheck);
                if(fieldValue != null)
                {
                    // The match uses the short type name, so only int, bool and string fields can
                    // count. Fields of other types, such as lists, doubles or nullable ints (named
                    // "Nullable`1"), fall through and are ignored.
                    switch(info.FieldType.Name)
                    {
                        case "Int32":
                            if ((int)fieldValue > 0)
                                return true;
                            break;
                        case "Boolean":
                            if ((bool)fieldValue)
                                return true;
                            break;
                        case "String":
                            // A non-null but empty string does not count as a value.
                            if (fieldValue.ToString().Length > 0)
                                return true;
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The lists are checked in turn and the first non-empty one returns true. Each list must
        /// be non-null, since reading Count on a null list throws.
        /// </summary>
        private bool CheckForRisks(DataLoading.encounterDetailData.RiskStruct risks)
        {
            if (risks.diagnosticProcedures.Count > 0)
                return true;
            if (risks.managementOptions.Count > 0)
                return true;
            if (risks.presentingProblems.Count > 0)
                return true;
            if (risks.amaRisks.Count > 0)
                return true;
            return false;
        }
    }
}
