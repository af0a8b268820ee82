/*
 * Writes the "Amount/Complexity of Data" section into a Word body. It adds a heading paragraph,
 * with the level text on the same line when one is set, followed by one indented line for each
 * true flag in the struct. Every paragraph is appended to body1 as soon as it is built, so the
 * order in the document follows the order of the checks below. Formatting comes from the
 * WordParagraphs and WordReportParts factories.
 */
using System;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using static ReportsGenerator.DataLoading.encounterDetailData;

namespace ReportsGenerator.WordReports
{
	public partial class encounterDetailReport
	{
		/// <summary>
		/// Returns nothing and only appends to body1. If every flag is false, the section is just
		/// the heading line.
		/// </summary>
		private void GenerateAmountComplexityMarshfield(Body body1, CMSAmountComplexityStruct amountComplexity)
		{
			Paragraph p;
			Run r;

			//Amount / Complexity Of Data
			p = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
			// Both this line and the Tabs assignment dereference ParagraphProperties, so they rely
			// on GenerateStandardParagraph returning a paragraph that already has properties.
			p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
			// This left tab stop is where the TabChar in the level branch jumps to, so the level
			// text lines up at LEVEL_TAB_INDENT instead of following the heading directly.
			p.ParagraphProperties.Tabs = new Tabs(new TabStop() { Val = TabStopValues.Left, Position = LEVEL_TAB_INDENT });
			r = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
			r.RunProperties.Underline = new Underline() { Val = UnderlineValues.Single };
			// Preserve writes xml:space="preserve", so Word keeps any leading or trailing spaces
			// in the text.
			r.Append(new Text("Amount/Complexity of Data") { Space = SpaceProcessingModeValues.Preserve });
			p.Append(r);

			// When level is null or empty, both the tab run and the level run are skipped, and the
			// heading stands alone.
			if(!string.IsNullOrEmpty(amountComplexity.level))
			{
				r = WordReportParts.GenerateStandardRun("18");
				r.Append(new TabChar());
				p.Append(r);

				r = WordReportParts.GenerateStandardRun("18", true, "800000", 2);
				// This Underline has no Val, unlike the heading, which sets Single explicitly.
				r.RunProperties.Underline = new Underline();
				r.Append(new Text(amountComplexity.level) { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
			}

			// The heading is appended only after the optional level runs have been added, so the
			// heading and the level appear in one paragraph.
			body1.Append(p);

			// Each flag block reassigns p and r to new objects. The paragraph appended before this
			// is already in body1, so the reassignment leaves it unchanged.
			if (amountComplexity.review80000)
			{
				p = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
				r = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
				r.Append(new Text("- Review and/or order of clinical lab tests (CPT codes in the 80000 series)") { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
				body1.Append(p);
			}

			// The 70000 line is checked after the 80000 line, so it appears below it when both
			// flags are set.
			if(amountComplexity.review70000)
			{
				p = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
				r = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
				r.Append(new Text("- Review and/or order of tests in CPT radiology section (nuclear medicine and all imaging except echocardiography and cardiac cath) (CPT codes in the 70000 series)") { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
				body1.Append(p);
			}

			if (amountComplexity.review90000)
			{
				p = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
				r = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
				r.Append(new Text("- Review and/or order of tests in CPT medicine section (EEG, EKG, echocardiography, cardiac cath, non-invasive vascular studies, pulmonary function studies) (CPT codes in the 90000 series)") { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
				body1.Append(p);
			}

			if (amountComplexity.discussion)
			{
				p = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
				r = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
				r.Append(new Text("- Discussion of tests with performing physician") { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
				body1.Append(p);
			}

			if (amountComplexity.independent)
			{
				p = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
				r = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
				r.Append(new Text("- Independent review of image, tracing, or specimen") { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
				body1.Append(p);
			}

			if (amountComplexity.decisionOld)
			{
				p = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
				r = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
				r.Append(new Text("- Decision to obtain old records and/or obtain history from someone other than the patient") { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
				body1.Append(p);
			}

			// This check is separate from decisionOld, so both record lines appear when both flags
			// are true.
			if (amountComplexity.reviewOld)
			{
				p = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				p.ParagraphProperties.Indentation = new Indentation() { Left = "300" };
				r = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
				r.Append(new Text("- Review and summarization of old records and/or obtaining history from someone other than the patient") { Space = SpaceProcessingModeValues.Preserve });
				p.Append(r);
				body1.Append(p);
			}
		}
	}
}
