/*
 * Builds a Word report of billed code totals, with one table of visits per provider, a code
 * summary under each table, an optional report-wide total line, optional charts, and optional
 * appendix pages for offices and providers. CreatePackage stores the data and the two display
 * flags, fills the pageHeaderColumns list and creates the package. CreateParts then builds the
 * body, two headers and two footers. The relationship ids given to those parts must match the
 * references in the body's section properties. Every generator reads the report field, so it must
 * be set before any part is built.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2013.Word;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System;
using System.Collections.Generic;
using System.Linq;
using static ReportsGenerator.WordReports.WordHeaders;

namespace ReportsGenerator.WordReports
{
	public partial class billedCodeTotalsReport
	{
		/// <summary>
		/// Assigned only by CreatePackage; all the generators below read from it.
		/// </summary>
		private billedCodeTotalsData report;
		/// <summary>
		/// Null flags in reportData leave these fields unchanged: false on a new instance, but the
		/// previous run's value if the instance is reused.
		/// </summary>
		private bool displayRVUs;
		private bool displayFeeDifference;

		/// <summary>
		/// Columns are defined before the package is created because GenerateHeaderDefault reads
		/// pageHeaderColumns while CreateParts runs.
		/// </summary>
		public void CreatePackage(string filePath, billedCodeTotalsData data)
		{
			report = data;

			//Display work rvu totals
			if (report.reportData.displayWorkRVUTotals != null)
			{
				if (report.reportData.displayWorkRVUTotals == true)
					displayRVUs = true;
				else
					displayRVUs = false;
			}

			//Display fee difference totals
			if (report.reportData.displayFeeDifference != null)
			{
				if (report.reportData.displayFeeDifference == true)
					displayFeeDifference = true;
				else
					displayFeeDifference = false;
			}

			//Define header columns
			pageHeaderColumns.Clear();
			// Widths must equal the row cell widths in GenerateMainDocumentPart1Content so headers
			// line up with data: 14+20+10+10+10 = 64, plus 18 for RVUs, 11 for difference and 7
			// for count gives 100 when both flags are on, or 71 when both are off.
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient ID", (float)14.0));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient", (float)20.0));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Visit Date.", (float)10.0));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Rev Code", (float)10.0));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Prov Code", (float)10.0));

			if (displayRVUs)
			{
				pageHeaderColumns.Add(new WordHeaders.HeaderValues("ProvRVU", 9));
				pageHeaderColumns.Add(new WordHeaders.HeaderValues("UserRVU", 9));
			}

			if (displayFeeDifference)
				pageHeaderColumns.Add(new WordHeaders.HeaderValues("Difference", 11));

			// Count is always the last column; visit rows leave it blank and the count appears in
			// the code summary.
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Count", 7));

			// Disposing the document at the end of the using block closes the package written to
			// filePath.
			using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
			{
				//Create parts
				CreateParts(document);
			}
		}

		private void CreateParts(WordprocessingDocument document)
		{
			MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
			GenerateMainDocumentPart1Content(mainDocumentPart1);

			// One timestamp is taken so both footers show the same time.
			DateTime now = DateTime.Now;

			// Ids rId1 to rId4 are referenced by the HeaderReference and FooterReference entries
			// in the section properties, so changing one here means changing it there too.
			FooterPart footerPart1 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
			WordFooter.GenerateFooter(footerPart1, false, report.reportData.displayPageNumbers, now);
			// rId7 and rId8 are scoped to each footer part, so the second footer can reuse them.
			WordFooter.GenerateFooterImagePart(footerPart1.AddNewPart<ImagePart>("image/png", "rId7"));
			footerPart1.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

			// Both headers are generated identically; one serves the first page and the other the
			// remaining pages.
			HeaderPart headerPartMain = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
			GenerateHeaderDefault(headerPartMain);

			FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
			WordFooter.GenerateFooter(footerPart2, false, report.reportData.displayPageNumbers, now);
			WordFooter.GenerateFooterImagePart(footerPart2.AddNewPart<ImagePart>("image/png", "rId7"));
			footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

			HeaderPart headerPartDefault = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
			GenerateHeaderDefault(headerPartDefault);

			document.PackageProperties.Creator = "MIBEMEX®";
			document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

			// Saved after all header and footer parts exist, so the relationships the body refers
			// to are present.
			document.MainDocumentPart.Document.Save();
		}

		/// <summary>
		/// Relies on the layout from GenerateCodeTable: the table's third child's second child
		/// receives the visit rows, and the fourth child's second child receives the code summary.
		/// </summary>
		private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
		{
			Document document = WordReportParts.GenerateStandardDocument();
			Body body = new Body();

			foreach (billedCodeTotalsData.providerTotalsStruct provider in report.providerVisitsAndTotals)
			{
				Table table = GenerateCodeTable();

				foreach (LoadVisitData row in provider.visitList)
				{
					// Same order and widths as the header columns set in CreatePackage.
					List<HeaderValues> rowValues = new List<HeaderValues>();

					rowValues.Add(new HeaderValues(row.patientID, (float)14.0));
					rowValues.Add(new HeaderValues(row.patient, (float)20.0));
					rowValues.Add(new HeaderValues(row.visitDate, (float)10.0));
					rowValues.Add(new HeaderValues(row.ReviewerCode, (float)10.0));
					rowValues.Add(new HeaderValues(row.ProviderCode, (float)10.0));

					if (this.displayRVUs)
					{
						rowValues.Add(new HeaderValues(row.providerRVU.ToString(), 9));
						rowValues.Add(new HeaderValues(row.userRVU.ToString(), 9));
					}

					if (this.displayFeeDifference)
						rowValues.Add(new HeaderValues(WordReportUtilities.DisplayAsMoney(row.feeDifference), 11));

					// The blank cell keeps the Count column aligned with the header.
					rowValues.Add(new HeaderValues("", 7));

					// Row shading depends on whether the visit is a sick or preventative visit.
					string fillColor = WordReportUtilities.GetVisitColor(row.isSickVisit, row.isPreventativeVisit, true);

					table.ElementAt(2).ElementAt(1).Append(WordTables.GenerateVisitDataTable(rowValues, fillColor));
				}

				//Formatting Paragraph
				table.ElementAt(2).ElementAt(1).Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));//Adds the interval after table is created

				//Code Summary
				billedCodeTotalsReport.CodeTotals totals = new CodeTotals
				{
					code = provider.billedCPT,
					count = provider.totalVisits,
					providerRVUs = provider.providerRVUsTotal,
					userRVUs = provider.userRVUsTotal,
					difference = provider.totalFeeDifference
				};

				// The summary gets both flags so it shows the same optional totals as the visit
				// rows.
				table.ElementAt(3).ElementAt(1).Append(GenerateCodeSummary(totals, this.displayRVUs, this.displayFeeDifference));

				//Spacing paragraphs
				table.ElementAt(3).ElementAt(1).Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));//Adds the interval after table is created

				// Appended only after it is filled, followed by two blank paragraphs to separate
				// providers.
				body.Append(table);

				//Break
				body.Append(WordParagraphs.GenerateSpaceParagraph());
				body.Append(WordParagraphs.GenerateSpaceParagraph());
			}

			//Add Footer line with total RVUs and Total Fee difference
			if (displayRVUs || displayFeeDifference)
			{
				// Uses report-level totals, not a sum of the provider loop. Both RVU totals are
				// read with .Value whenever either flag is on, so they must have values even if
				// only the fee difference is shown.
				billedCodeTotalsReport.CodeTotals summaryTotal = new CodeTotals
				{
					providerRVUs = (double)report.reportData.providerRVUTotal.Value,
					userRVUs = (double)report.reportData.userRVUTotal.Value,
					difference = report.totalFeeDifference
				};

				body.Append(GenerateReportSummary(summaryTotal, displayRVUs, displayFeeDifference));
			}

			//Space before summary comments
			body.Append(WordParagraphs.GenerateSpaceParagraph());

			//Title for summary comments
			body.Append(WordParagraphs.GenerateSummaryCommentsTitle());

			//Summary comment itself, need spacing
			body.Append(WordParagraphs.GenerateSummaryCommentsParagraph(report.summaryComments));

			body.Append(WordParagraphs.GenerateSpaceParagraph());

			//Graph
			if (report.reportData.displayGraph.HasValue && report.reportData.displayGraph.Value)
			{
				// Each inner list becomes one chart.
				List<List<billedCodeTotalsReport.GraphData>> graphs = CompileChartData(this.report.providerVisitsAndTotals);

				// Ids advance by 2 per chart, so three charts get 10000, 10002 and 10004.
				UInt32Value graphID = 10000;

				foreach (List<GraphData> graphPart in graphs)
				{
					body.Append(this.GenerateSummaryChart(mainDocumentPart1, graphPart, graphID));

					graphID += 2;
				}
			}

			// Offices Breakdown
			if (this.report.officeData.dictOffices.Count > 1)
			{
				//New Page
				DocumentFormat.OpenXml.Wordprocessing.Break breakPageOfices = new DocumentFormat.OpenXml.Wordprocessing.Break() { Type = BreakValues.Page };
				// The offices page appears only when more than one office is involved; a single
				// office is already named in the header.
				Paragraph breakParagraphOffices = new Paragraph();
				Run breakRunOffices = new Run();
				// CloneNode(true) makes deep copies, so the appended nodes are new elements rather
				// than the original break and run.
				breakRunOffices.Append(breakPageOfices.CloneNode(true));
				breakParagraphOffices.Append(breakRunOffices.CloneNode(true));
				body.Append(breakParagraphOffices);

				Paragraph singleOfficeP = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
				Run officeRun = WordReportParts.GenerateStandardRun("20");
				officeRun.Append(new Text("Report based on following offices:"));
				singleOfficeP.Append(officeRun);
				body.Append(singleOfficeP);
				body.Append(WordParagraphs.GenerateSpaceParagraph());

				// Offices are listed in the dictionary's enumeration order, each followed by a
				// blank paragraph.
				foreach (OfficeInformation.officeData o in this.report.officeData.dictOffices.Values)
				{
					body.Append(WordTables.GenerateOfficesParagraph(o));
					body.Append(WordParagraphs.GenerateSpaceParagraph());
				}

				//Spacing
				body.Append(WordParagraphs.GenerateSpaceParagraph());
			}

			//Provider List listing of providers
			if (this.report.reportData.totalProvidersFilteredBy > this.report.reportData.maxProvsInHeader)
			{
				//New Page
				DocumentFormat.OpenXml.Wordprocessing.Break breakPageOfices = new DocumentFormat.OpenXml.Wordprocessing.Break() { Type = BreakValues.Page };
				// The provider list page appears only when more providers were filtered than the
				// header can show (maxProvsInHeader).
				Paragraph breakParagraphOffices = new Paragraph();
				Run breakRunOffices = new Run();
				breakRunOffices.Append(breakPageOfices.CloneNode(true));
				breakParagraphOffices.Append(breakRunOffices.CloneNode(true));
				body.Append(breakParagraphOffices);

				Paragraph singleOfficeP = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
				Run officeRun = WordReportParts.GenerateStandardRun("20");
				officeRun.Append(new Text("The following providers were used for this report:"));
				singleOfficeP.Append(officeRun);
				body.Append(singleOfficeP);
				body.Append(WordParagraphs.GenerateSpaceParagraph());

				// One paragraph per line of the filter text. A trailing newline yields an empty
				// entry, so "A\nB\n" gives three paragraphs, and "\r\n" line ends leave a '\r' on
				// each name.
				string[] providersUsed = report.reportData.providerFilter.Split('\n');

				foreach (string p in providersUsed)
				{
					Text providerText = new Text(p);
					// The two hex strings are the text and fill colors passed to the provider
					// title paragraph.
					body.Append(WordParagraphs.GenerateProviderTitleParagraph(providerText, "232369", "CCCCFF"));
					body.Append(WordParagraphs.GenerateSpaceParagraph());
				}

				//Spacing
				body.Append(WordParagraphs.GenerateSpaceParagraph());
			}

			//End of report, consistent for lastpage

			SectionProperties sectionProperties1 = new SectionProperties();
			// The Default header and footer (rId1, rId3) apply to every page after the first; the
			// First ones (rId2, rId4) apply to page one.
			HeaderReference reportHeaderFloating = new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" };
			HeaderReference pageHeader = new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" };
			FooterReference footerReference1 = new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" };
			FooterReference footerReference2 = new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" };
			// Sizes are in twentieths of a point, 1440 to the inch: 12240 by 15840 is an 8.5 by 11
			// inch page, 432 is 0.3 inch and 720 is 0.5 inch.
			PageSize pageSize1 = new PageSize() { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U, Orient = PageOrientationValues.Portrait };
			PageMargin pageMargin1 = new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U };
			// Without TitlePage, Word ignores the First header and footer references and uses the
			// Default ones on page one too.
			TitlePage titlePage = new TitlePage();
			sectionProperties1.Append(reportHeaderFloating);
			sectionProperties1.Append(pageHeader);
			sectionProperties1.Append(footerReference1);
			sectionProperties1.Append(footerReference2);
			sectionProperties1.Append(pageSize1);
			sectionProperties1.Append(pageMargin1);
			sectionProperties1.Append(titlePage);
			// Section properties are appended after all content so they sit at the end of the body
			// and govern the whole document.
			body.Append(sectionProperties1);

			document.Append(body);

			mainDocumentPart1.Document = document;
		}

		private void GenerateHeaderDefault(HeaderPart headerPart2)
		{
			// The Ignorable prefixes w14 and wp14 must be declared among the namespaces below for
			// the header to be valid markup.
			Header header2 = new Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
			header2.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
			header2.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
			header2.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
			header2.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			header2.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
			header2.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
			header2.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
			header2.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
			header2.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
			header2.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			header2.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
			header2.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
			header2.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
			header2.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
			header2.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");

			// With more than one office the header says "Multiple Offices". With exactly one
			// identified office it shows that office's details, which needs onlyOfficeID to be a
			// key of dictOffices. Otherwise it shows the generic "Office".
			if (this.report.officeData.dictOffices.Count > 1)
				header2.Append(WordHeaders.GenerateOfficeHeaderTable("Multiple Offices", report.reportData));
			else if (this.report.officeData.onlyOfficeID != null)
				header2.Append(WordHeaders.GenerateOfficeHeaderTable(this.report.officeData.dictOffices[this.report.officeData.onlyOfficeID], report.reportData));
			else
				header2.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData));
			
			header2.Append(WordParagraphs.GenerateSpaceParagraph());
			// Built from the columns CreatePackage filled, so every page repeats the same column
			// headings above the visit rows.
			header2.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));
			header2.Append(WordParagraphs.GenerateSpaceParagraph());

			headerPart2.Header = header2;
		}
	}
}
