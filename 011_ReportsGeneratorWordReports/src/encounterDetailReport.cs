/*
 * Builds a Word report with one or more pages per visit from an encounterDetailData object and
 * writes it to a file. CreatePackage stores the data in the report field, which every other method
 * reads, so it must run first. CreateParts fills the main part, then adds two footers that share
 * one timestamp and an optional audit run. The main loop builds one Body per visit, with sections
 * in a fixed order, plus an optional attachment Body. It ends each Body with section properties
 * and merges all bodies at the end. The helpers take rectangleID by ref, so each rounded-rectangle
 * header gets the next id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using System.Resources;
using System.IO;
using Mibemex.DataAccess.Forms;
using Mibemex.DataAccess.Provided.Questions;
using ReportsGenerator.DataLoading;
using RichText2WordML;

namespace ReportsGenerator.WordReports
{
	public partial class encounterDetailReport
	{
		/// <summary>
		/// Evaluates to 9900.
		/// </summary>
		private const int LEVEL_TAB_INDENT = 90 * 110;
		/// <summary>
		/// Assigned only in CreatePackage; null until then.
		/// </summary>
		encounterDetailData report;

		/// <summary>
		/// The using block disposes the package even if building a part throws.
		/// </summary>
		public void CreatePackage(string filePath, encounterDetailData a)
		{
			report = a;

			// Create a Wordprocessing document.
			using (WordprocessingDocument package = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
			{
				CreateParts(package);
			}
		}

		private void CreateParts(WordprocessingDocument document)
		{
			// The main part is filled before the footers are added, so the body content exists
			// before any footer part.
			MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
			GenerateMainDocumentPart1Content(mainDocumentPart1);

			// Null when there is no audit reason; the same Run is passed to both footers.
			Run audit = GenerateEditReasonRun();

			// Captured once so both footers print the same generation time.
			DateTime generatedTime = DateTime.Now;

			// Relationship ids are scoped per part. Each footer is its own part, so both can reuse
			// rId7 and rId8.
			FooterPart footerPart1 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
			WordFooter.GenerateFooter(footerPart1, false, report.reportData.displayPageNumbers, generatedTime, audit);

			WordFooter.GenerateFooterImagePart(footerPart1.AddNewPart<ImagePart>("image/png", "rId7"));
			// The logo is attached as an external relationship pointing at a URI, separate from
			// the embedded image part rId7.
			footerPart1.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

			FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
			WordFooter.GenerateFooter(footerPart2, false, report.reportData.displayPageNumbers, generatedTime, audit);

			WordFooter.GenerateFooterImagePart(footerPart2.AddNewPart<ImagePart>("image/png", "rId7"));
			footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

			document.PackageProperties.Creator = "MIBEMEX®";
			document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

			document.MainDocumentPart.Document.Save();
			document.Close();
		}

		/// <summary>
		/// Produces a red (FF0000) run holding the audit reason text, or null when that text is
		/// null or empty.
		/// </summary>
		private Run GenerateEditReasonRun()
		{
			if (!String.IsNullOrEmpty(report.AuditReasonText))
			{
				Run audit = WordReportParts.GenerateStandardRun("15", false, "FF0000", 1);
				audit.Append(
					new Text
					{
						Space = SpaceProcessingModeValues.Preserve,
						Text = report.AuditReasonText
					});
				return audit;
			}
			return null;
		}

		// Generates content of mainDocumentPart1.
		private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
		{
			Document document1 = WordReportParts.GenerateStandardDocument();

			// Holds the section properties of the visit being processed; null means no visit has
			// been processed yet.
			SectionProperties firstPage = null;

			// Incremented after every header shape, so ids stay distinct across all visits. For
			// example, the first visit summary gets 100000 and the next header gets 100001.
			UInt32Value rectangleID = 100000;
			string[] data;
			// 1-based count of visits processed; it equals the visit count only on the final
			// iteration.
			int attachmentPage = 1;
			// Passed by ref to the attachment builder, so image ids keep rising across visits.
			int imageId = 6;

			// One converter is reused for every visit's notes.
			RtfOpenXMLConverter converter = new RtfOpenXMLConverter();

			foreach (encounterDetailData.visitStruct visit in report.visits)
			{
				Body body1 = new Body();

				body1.Append(GenerateVisitSummaryRoundRectangle(GenerateVisitSummaryTable(visit), rectangleID));
				rectangleID++;

				body1.Append(WordParagraphs.GenerateSpaceParagraph());
				body1.Append(GenerateServicesTable(visit));
				body1.Append(WordParagraphs.GenerateSpaceParagraph());

				string historyText = "History";
				if (visit.historyIsUnobtainable)
				{
					historyText = "History Unobtainable";
				}
				// For MDM history, the section is skipped only when SkipEmptyHistory is set, no
				// chief complaint is documented and the history is obtainable.
				if (visit.historyType == AssessmentData.HISTORY_MDM)
				{
					if (!visit.SkipEmptyHistory || visit.PFSHLists.chiefComplaintIsDocumented || visit.historyIsUnobtainable)
					{
						data = new string[] { historyText, visit.PFSHLists.chronicDiseaseCount, visit.historyLevel };
						body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
						rectangleID++;
						if (visit.historyIsUnobtainable)
						{
							body1.Append(GenerateHistoryUnobtainableParagraph(visit.historyUnobtainableReason));
						}
						GenerateMarshFieldHistory(body1, visit.PFSHLists, visit.SkipEmptyHistory);
						body1.Append(WordParagraphs.GenerateSpaceParagraph());
					}
				}
				else if (visit.historyType == AssessmentData.HISTORY_IPPE || visit.historyType == AssessmentData.HISTORY_AWV)
				{
					// Met if any answer is exactly "Yes". Answers {"No","Yes"} give Met; an empty
					// answer list gives Not Met.
					bool met = visit.IPPEQA.answer.Any(o => o == "Yes");
					data = new string[] { "Eligibility", "", (met ? "Met" : "Not Met") };
					body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
					rectangleID++;

					body1.Append(GenerateQuestionAnswerTable(visit.IPPEQA, false, false));

					data = new string[] { historyText, "", visit.historyLevel };
					body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
					rectangleID++;

					if (visit.historyType == AssessmentData.HISTORY_IPPE)
						GenerateIPPEHistory(body1, visit.IPPELists);
					else
						GenerateAWVHistory(body1, visit.AWVLists, visit.serviceType.Contains("G0438"));
					body1.Append(WordParagraphs.GenerateSpaceParagraph());
				}

				// The exam section is left out entirely when SkipEmptyExam is set.
				if (!visit.SkipEmptyExam)
				{
					data = new string[] { "Examination", visit.examType, visit.examLevel };
					body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
					rectangleID++;

					foreach (string exam in visit.examList)
					{
						Paragraph paragraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
						paragraph.ParagraphProperties.Indentation = new Indentation()
						{
							Left = "300"
						};
						Run examRun = WordReportParts.GenerateStandardRun("17", false, "000000", 2);
						examRun.Append(
							new Text
							{
								Space = SpaceProcessingModeValues.Preserve,
								Text = exam
							});
						paragraph.Append(examRun);
						body1.Append(paragraph);
					}
					body1.Append(WordParagraphs.GenerateSpaceParagraph());
				}

				data = new string[] { "Medical Decision", visit.decisionTypeText, visit.decisionLevel };
				body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
				rectangleID++;

				// Any decision type other than these three prints only the section header.
				switch (visit.decisionType)
				{
					case MedicalDecisionForm.METHOD_MARSH:
						GenerateMarshFieldDecision(body1, visit.marshfield);
						break;
					case MedicalDecisionForm.METHOD_GUIDELINES:
						GenerateTrailBlazerDecision(body1, visit.trailblazer);
						break;
					case MedicalDecisionForm.METHOD_AMA:
						GenerateAMADecision(body1, visit.amaDecision);
						break;
				}
				body1.Append(WordParagraphs.GenerateSpaceParagraph());

				AddOtherQuestionType(ref body1, ref rectangleID, visit, OtherQuestionTypes.PhysicianDurationOfTime);

				body1.Append(WordParagraphs.GenerateSpaceParagraph());

				if (visit.hasConsultRequirements)
				{
					// The consult section needs both the visit flag and non-null question data;
					// otherwise nothing is printed.
					OtherQuestionData consultRequirements = visit.otherQuestions.GetQuestions(OtherQuestionTypes.Consult);
					if (consultRequirements != null)
					{
						data = new string[] { "Consult Requirements", "", visit.consultationRequirementsLevel };
						body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
						rectangleID++;
						body1.Append(GenerateQuestionAnswerTable(consultRequirements.QuestionData, false, false));
					}
				}

				if (visit.hasMedicalNecessity)
				{
					data = new string[] { "Medical Necessity", "", "" };
					body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
					rectangleID++;
					body1.Append(GenerateQuestionAnswerTable(visit.medicalNecessityQA, false, false));
				}

				if (visit.hasIncidentToRequirements)
				{
					OtherQuestionData incidentTo = visit.otherQuestions.GetQuestions(OtherQuestionTypes.IncidentTo);
					if (incidentTo != null)
					{
						data = new string[] { "Incident to Requirements", "", visit.incidentTo };
						body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
						rectangleID++;
						body1.Append(GenerateQuestionAnswerTable(incidentTo.QuestionData, false, false));
					}
				}

				AddOtherQuestionType(ref body1, ref rectangleID, visit, OtherQuestionTypes.ReasonForAmbulance);
				AddOtherQuestionType(ref body1, ref rectangleID, visit, OtherQuestionTypes.ReasonForBlueCardv2);
				AddOtherQuestionType(ref body1, ref rectangleID, visit, OtherQuestionTypes.ReasonForBlueCard);
				AddOtherQuestionType(ref body1, ref rectangleID, visit, OtherQuestionTypes.ReasonForNonUnionBrokered);
				AddOtherQuestionType(ref body1, ref rectangleID, visit, OtherQuestionTypes.FiveDayPostopCriteria);
				AddOtherQuestionType(ref body1, ref rectangleID, visit, OtherQuestionTypes.OutpatAdmitCriteria);

				// These two types are flagged before AddOtherQuestions asks for the remaining
				// questions. They are printed later, by the teaching physician block and by
				// PrintSplitShared.
				visit.otherQuestions.FlagQuestionRetrieved((int)OtherQuestionTypes.SplitShared);
				visit.otherQuestions.FlagQuestionRetrieved((int)OtherQuestionTypes.PerformedOnRequestOf);

				AddOtherQuestions(ref body1, ref rectangleID, visit);

				if (visit.hasTeachingPhysician)
				{
					data = new string[] { "Teaching Physician Documentation", "", visit.teachingPhysicianCode };
					body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
					rectangleID++;

					Paragraph paragraph = WordParagraphs.GenerateStandardParagraph("240", "60", "0");
					paragraph.ParagraphProperties.Indentation = new Indentation()
					{
						Left = "175"
					};
					Run residentRun = WordReportParts.GenerateStandardRun("15", true, "000000", 1);
					residentRun.Append(
						new Text
						{
							Space = SpaceProcessingModeValues.Preserve,
							Text = "Attending Resident: " + visit.resident
						});
					paragraph.Append(residentRun);
					body1.Append(paragraph);

					// The performed-on-request-of questions appear only when a teaching physician
					// code is present and the data exists.
					if (!String.IsNullOrEmpty(visit.teachingPhysicianCode))
					{
						OtherQuestionData performOn = visit.otherQuestions.GetQuestions(OtherQuestionTypes.PerformedOnRequestOf);
						if (performOn != null)
						{
							body1.Append(GenerateQuestionAnswerTable(performOn.QuestionData, false, false));
						}
					}
				}

				PrintSplitShared(ref body1, ref rectangleID, visit);

				body1.Append(WordParagraphs.GenerateSpaceParagraph());

				// The Encounter Notes header is always printed; note text follows only when the
				// notes are non-null and non-empty.
				data = new string[] { "Encounter Notes", "", "" };
				body1.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(data, false), rectangleID));
				rectangleID++;

				if (visit.notes != null && visit.notes.Length > 0)
				{
					body1.Append(WordParagraphs.GenerateSpaceParagraph());
					WordReportParts.AddVisitNotes(converter, body1, visit.notes);
				}

				Body body2 = null;
				bool hasBodyTwo = false;
				if (visit.attachedDocument != null)
				{
					// True only on the last visit, counted by the number of visits processed.
					bool lastPage = (attachmentPage == report.visits.Count());
					body2 = new Body();
					AttachedDocumentation attachDoc = new AttachedDocumentation();
					bool hasImage = false;

					// Element count of this visit's body so far, passed to the attachment builder.
					int childCount = body1.ChildElements.Count;
					// hasImage becomes true only when the notes exist and their length is below
					// 500; null notes leave it false.
					if (visit.notes != null)
					{
						if (visit.notes.Length < 500)
							hasImage = true;
					}
					body2 = attachDoc.GenerateAttachedDocumentAndNotesBody(visit.attachedDocument, mainDocumentPart1, ref imageId, lastPage, true, hasImage, childCount, 7518782L, 6805082L, true, true);
					if (body2 != null)
					{
						hasBodyTwo = true;
					}
				}

				// Only the first visit uses the first-section generator; later visits get a new
				// section.
				if (firstPage == null)
				{
					firstPage = GenerateFirstReportSection(mainDocumentPart1, visit, 0, report.officeData.dictOffices[visit.officeID]);
				}
				else
				{
					firstPage = GenerateNewReportSection(mainDocumentPart1, visit, 0, report.officeData.dictOffices[visit.officeID]);
				}

				// In WordprocessingML, the final section properties sit directly in the body,
				// while earlier ones live inside a paragraph's properties. The direct form is used
				// only when this body ends the document: last visit and no attachment body.
				if (!hasBodyTwo && visit.Equals(report.visits.LastOrDefault()))
				{
					body1.Append(firstPage);
				}
				else
				{
					Paragraph paragraph = new Paragraph();
					ParagraphProperties properties = new ParagraphProperties();
					properties.Append(firstPage);
					paragraph.Append(properties);
					body1.Append(paragraph);
				}

				// The deep copy goes into document1, so several Body elements accumulate there
				// until MergeBodies runs.
				document1.Append(body1.CloneNode(true));
				if (hasBodyTwo)
				{
					if (visit.Equals(report.visits.LastOrDefault()))
					{
						// firstPage already has a parent in body1, and an OpenXML element can have
						// only one parent, so a clone is appended here.
						body2.Append(firstPage.CloneNode(true));
					}
					else
					{
						Paragraph paragraph = new Paragraph();
						ParagraphProperties properties = new ParagraphProperties();
						properties.Append(firstPage.CloneNode(true));
						paragraph.Append(properties);
						body2.Append(paragraph);
					}
					document1.Append(body2.CloneNode(true));
				}

				// Incremented even for visits without an attachment, so it tracks visits, not
				// attachments.
				attachmentPage++;
			}
			// document1 holds one or two Body elements per visit at this point and is merged
			// before becoming the part's document.
			WordReportParts.MergeBodies(document1);
			mainDocumentPart1.Document = document1;
		}

		/// <summary>
		/// Looks up one question type; a null result prints nothing because PrintOtherQuestionType
		/// ignores null.
		/// </summary>
		private void AddOtherQuestionType(ref Body bodyContent, ref UInt32Value rectangleID, encounterDetailData.visitStruct visit, OtherQuestionTypes type)
		{
			PrintOtherQuestionType(ref bodyContent, ref rectangleID, visit.otherQuestions.GetQuestions(type));
		}

		/// <summary>
		/// Prints every remaining question except UserData1 to UserData3, in the order
		/// GetRemainingQuestions returns them. ToList takes a snapshot before printing.
		/// </summary>
		private void AddOtherQuestions(ref Body bodyContent, ref UInt32Value rectangleID, encounterDetailData.visitStruct visit)
		{
			List<OtherQuestionData> otherQuestions = visit.otherQuestions.GetRemainingQuestions().ToList();
			foreach (OtherQuestionData data in otherQuestions)
			{
				switch ((OtherQuestionTypes)data.QuestionType)
				{
					case OtherQuestionTypes.UserData1:
					case OtherQuestionTypes.UserData2:
					case OtherQuestionTypes.UserData3:
						break;
					default:
						PrintOtherQuestionType(ref bodyContent, ref rectangleID, data);
						break;
				}
			}
		}

		/// <summary>
		/// Prints a header and a question table only when data is non-null and HasData is true. The
		/// header's third column uses the validator string when a validator exists, otherwise
		/// isMet. This is the only header built with true as the second argument.
		/// </summary>
		private void PrintOtherQuestionType(ref Body bodyContent, ref UInt32Value rectangleID, OtherQuestionData data)
		{
			if (data != null)
			{
				if (data.HasData)
				{
					string validationString;
					if (data.Validator != null)
					{
						validationString = data.Validator.ValidationString;
					}
					else
					{
						validationString = data.isMet;
					}
					string[] headerData = new string[] { data.TypeName, "", validationString };
					bodyContent.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(headerData, true), rectangleID));
					rectangleID++;
					bodyContent.Append(GenerateQuestionAnswerTable(data.QuestionData, data.printOnlyIfYes, data.printOnlyIfNotBlank));
				}
			}
		}

		/// <summary>
		/// Runs only when SplitSharedCode is non-empty. A validator on the split/shared questions
		/// replaces the code shown in the header. The question table is added only when those
		/// questions exist, while the provider line is always printed.
		/// </summary>
		private void PrintSplitShared(ref Body bodyContent, ref UInt32Value rectangleID, encounterDetailData.visitStruct visit)
		{
			if (!String.IsNullOrEmpty(visit.SplitSharedCode))
			{
				string sharedCode = visit.SplitSharedCode;
				OtherQuestionData actsAsScribe = visit.otherQuestions.GetQuestions(OtherQuestionTypes.SplitShared);
				if (actsAsScribe?.Validator != null)
				{
					sharedCode = actsAsScribe.Validator.ValidationString;
				}

				string[] headerData = new string[]
				{
					OtherQuestionSet.GetName(OtherQuestionTypes.SplitShared), "", sharedCode
				};
				bodyContent.Append(GenerateEncounterSectionHeaderRoundRectangle(GenerateEncounterSectionHeaderTable(headerData, false), rectangleID));
				rectangleID++;

				Paragraph paragraph = WordParagraphs.GenerateStandardParagraph("240", "60", "0");
				paragraph.ParagraphProperties.Indentation = new Indentation()
				{
					Left = "175"
				};
				Run providerRun = WordReportParts.GenerateStandardRun("15", true, "000000", 1);
				providerRun.Append(
					new Text
					{
						Space = SpaceProcessingModeValues.Preserve,
						Text = "Additional Provider: " + visit.additionalProvider
					});
				paragraph.Append(providerRun);
				bodyContent.Append(paragraph);

				if (actsAsScribe != null)
				{
					bodyContent.Append(GenerateQuestionAnswerTable(actsAsScribe.QuestionData, actsAsScribe.printOnlyIfYes, actsAsScribe.printOnlyIfNotBlank));
				}
			}
		}
	}
}
