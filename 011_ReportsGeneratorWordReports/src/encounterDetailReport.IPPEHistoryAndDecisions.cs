/*
 * Builds parts of an encounter detail Word report with the Open XML SDK: six IPPE history
 * sections, plus decision sections for the Marshfield and AMA data. Each history section is a
 * bold, underlined header paragraph followed by one paragraph whose single run joins the list
 * items with commas. The decision methods add a subsection only when its check finds values, and
 * hand the drawing to generators elsewhere in this partial class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;


namespace ReportsGenerator.WordReports
{
	public partial class encounterDetailReport
	{

		private void GenerateIPPEHistory(Body body1, ReportsGenerator.DataLoading.encounterDetailData.IPPEListsStruct visit)
		{
			//Adds History Lists
			GenerateIPPEHistoryListParagraph("Review Medical and Social History", visit.HistoryList, body1);
			GenerateIPPEHistoryListParagraph("Review Potential Risk Factors for Depression", visit.ReviewPotentialRiskFactorsList, body1);
			GenerateIPPEHistoryListParagraph("Review Functional Ability and Level of Safety", visit.RequiredScreeningList, body1);
			GenerateIPPEHistoryListParagraph("Examination", visit.ExamComponenetsRequiredList, body1);
			GenerateIPPEHistoryListParagraph("End of Life Planning", visit.EndOfLifePlanningList, body1);
			GenerateIPPEHistoryListParagraph("Education, Counseling, and Referrals", visit.EducationCounselingAndReferralsList, body1);

			// A spacer paragraph after the sixth section separates the history block from whatever
			// the body gets next.
			body1.Append(WordParagraphs.GenerateSpaceParagraph());
		}

		private void GenerateIPPEHistoryListParagraph(string paragraphHeaderText, List<string> historyList, Body body1)
		{
			Paragraph paragraph = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
			// Header and details both use a left indent of 300 twips, so each list lines up under
			// its header.
			paragraph.ParagraphProperties.Indentation = new Indentation { Left = "300" };
			Run EvalAndManagementHeaderRun = WordReportParts.GenerateStandardRun("17", true, "232369", 1);
			EvalAndManagementHeaderRun.RunProperties.Underline = new Underline() { Val = UnderlineValues.Single };
			EvalAndManagementHeaderRun.Append(new OpenXmlElement[]
			{
				new Text
				{
					Space = SpaceProcessingModeValues.Preserve,
					Text = paragraphHeaderText
				}
			});
			paragraph.Append(EvalAndManagementHeaderRun);
			body1.Append(paragraph);
			body1.Append(GenerateHistoryDetailsParagraph(historyList));
		}

		//subroutine of the function above this 
		//fills out the items in the run 
		private Paragraph GenerateHistoryDetailsParagraph(List<string> historyList)
		{
			Paragraph paragraph = WordParagraphs.GenerateStandardParagraph("200", "0", "60");
			paragraph.ParagraphProperties.Indentation = new Indentation { Left = "300" };
			Run NotesRun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
			// An empty list skips the loop, and the paragraph keeps an empty run.
			foreach (string functionAbil in historyList)
			{
				// The last item is found by value rather than by position, so any item equal to
				// the final string gets no comma; ["x","y"] writes "x, " then "y".
				if (functionAbil.Equals(historyList.LastOrDefault()))
				{
					NotesRun.Append(new OpenXmlElement[]
					{
						new Text
						{
							Space = SpaceProcessingModeValues.Preserve,
							Text = functionAbil
						}
					});
				}
				else
				{
					NotesRun.Append(new OpenXmlElement[]
					{
						new Text
						{
							// Preserve stops Word from dropping the trailing space after the
							// comma.
							Space = SpaceProcessingModeValues.Preserve,
							Text = functionAbil + ", "
						}
					});
				}
			}
			paragraph.Append(NotesRun);

			return paragraph;
		}

		private void GenerateMarshFieldDecision(Body body1, ReportsGenerator.DataLoading.encounterDetailData.marshfieldStruct visit)
		{
			if (CheckForValues(visit.MarshfieldManagement))
			{
				GenerateDiagnosisManagementMarshfield(body1, visit.MarshfieldManagement);
			}

			if (CheckForValues(visit.amountComplexity))
			{
				GenerateAmountComplexityMarshfield(body1, visit.amountComplexity);
			}

			if (CheckForRisks(visit.risks))
			{
				// Marshfield risks pass no risk level, unlike the AMA path.
				GenerateRisk(body1, visit.risks, null);
			}
		}

		private void GenerateAMADecision(Body body1, ReportsGenerator.DataLoading.encounterDetailData.AMAReportDecision AMA)
		{
			// A null AMA decision adds nothing to the body.
			if(AMA!=null)
			{
				bool ProblemsExist = CheckForValues(AMA.problems);
				bool RisksExist = CheckForValues(AMA.risks);

				//Inserts data into the problem part 
				if (ProblemsExist)
				{
					GenerateAMAProblem(body1, AMA.problems);
				}

				//Inserts the data into the Data Part
				if(AMA.data.level > 0 || ProblemsExist || RisksExist)
				{
					// The data part appears when its level is above zero, or when problems or
					// risks exist, so it can show with level 0.
					GenerateAMAData(body1, AMA.data);
				}
				//Inserts the data into the risk part 
				if (RisksExist)
				{
					GenerateRisk(body1, AMA.risks, AMA.riskLevel);
				}
			}
		}

	}
}
