/*
 * Builds a Word document that lists patients, with one small table per patient under a page header
 * of column captions. CreatePackage first fills pageHeaderColumns from the configured columns, or
 * from a fixed four-column default. It then creates the package, and CreateParts adds the body,
 * two footers that each carry a logo image, and two headers. The header code reads
 * pageHeaderColumns, so that list must be built before any part is generated. The relationship ids
 * given to the parts here must match the ids that the section properties in the body reference.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System;
using System.Collections.Generic;

namespace ReportsGenerator.WordReports
{
	public class PatientReport
	{
		/// <summary>
		/// Captions and widths drawn in the page header. CreatePackage fills this list, and
		/// GenerateHeaderDefault reads it.
		/// </summary>
		private List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();

		/// <summary>
		/// Patient data set by CreatePackage and read by every generator method below, so none of
		/// them may run before it is assigned.
		/// </summary>
		private Patients report;

		/// <summary>
		/// Creates the Patient Report document
		/// </summary>
		public void CreatePackage(string filePath, Patients patients)
		{
			// Clearing first lets one instance build several reports without columns from an
			// earlier run piling up.
			pageHeaderColumns.Clear();
			report = patients;
			// Only column keys that have caption text become header columns; a key with no
			// headerText entry is skipped. A key that has text but no headerWidth entry throws
			// KeyNotFoundException.
			if (report.headerColumns.Count > 0)
			{
				foreach (var columnIndex in report.headerColumns)
				{
					if (report.headerText.ContainsKey(columnIndex))
					{
						pageHeaderColumns.Add(new WordHeaders.HeaderValues(report.headerText[columnIndex],
																		   report.headerWidth[columnIndex]));
					}
				}
			}
			else
			{
				// These default widths add up to 99.1 and match the fallback row widths in
				// GenerateMainDocumentPart1Content, so the captions line up with the cells.
				pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient Name", 40.6f));
				pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient ID", 25.1f));
				pageHeaderColumns.Add(new WordHeaders.HeaderValues("Gender", 16.7f));
				pageHeaderColumns.Add(new WordHeaders.HeaderValues("Date of Birth", 16.7f));
			}
			// Disposing the document at the end of the using block writes the finished package to
			// filePath.
			using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
			{
				CreateParts(document);
			}
		}

		private void CreateParts(WordprocessingDocument document)
		{
			MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
			GenerateMainDocumentPart1Content(mainDocumentPart1);
			// A single timestamp is taken so both footers show the same time.
			var currentTime = DateTime.Now;

			// The ids rId1 to rId4 must match the HeaderReference and FooterReference ids that the
			// body's section properties point to.
			FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
			WordFooter.GenerateFooter(footerPart2, false, report.reportData.displayPageNumbers, currentTime, null);

			ImagePart imagePart11 = footerPart2.AddNewPart<ImagePart>("image/png", "rId7");
			WordFooter.GenerateFooterImagePart(imagePart11);

			footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
												WordReportUtilities.GetLogoImageURI(), "rId8");

			HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
			GenerateHeaderDefault(headerPart2);
			FooterPart footerPart3 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
			WordFooter.GenerateFooter(footerPart3, false, report.reportData.displayPageNumbers, currentTime, null);

			// Relationship ids are scoped to the part that owns them, so the second footer can
			// reuse rId7 and rId8 without clashing with the first.
			ImagePart imagePart12 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
			WordFooter.GenerateFooterImagePart(imagePart12);

			footerPart3.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
												WordReportUtilities.GetLogoImageURI(), "rId8");

			HeaderPart headerPart3 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
			GenerateHeaderDefault(headerPart3);

			document.PackageProperties.Creator = "REPORTWARE®";
			document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);
			// The Document object was assigned in GenerateMainDocumentPart1Content; saving here
			// writes it into the main part.
			document.MainDocumentPart.Document.Save();
		}

		// Generates content of mainDocumentPart1.
		private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
		{
			Document document1 = WordReportParts.GenerateStandardDocument();

			Body body1 = new Body();
			// Each patient becomes a separate table built by GenerateVisitDataTable, so there is
			// one table per patient rather than one shared table.
			foreach (Patients.patientStruct patient in report.singlePatient)
			{
				List<WordHeaders.HeaderValues> rowValues = new List<WordHeaders.HeaderValues>();
				if (report.headerColumns.Count > 0)
				{
					foreach (var columnIndex in report.headerColumns)
					{
						string headerText;
						if (report.headerText.TryGetValue(columnIndex, out headerText))
						{
							// Cells are chosen by caption text, not by column key. A configured
							// caption other than these four adds no cell, so a row can have fewer
							// cells than the header has columns.
							if (headerText == "Patient Name")
							{
								// A row with both names reads "Smith, Ann", and a row with only
								// one name shows that name alone. The width always comes from the
								// "FirstName" key, so headerWidth needs that key whenever a
								// Patient Name column is configured.
								if (patient.lastName.Length < 1)
								{
									rowValues.Add(new WordHeaders.HeaderValues(patient.firstName, report.headerWidth["FirstName"]));
								}
								else if (patient.firstName.Length < 1)
								{
									rowValues.Add(new WordHeaders.HeaderValues(patient.lastName, report.headerWidth["FirstName"]));
								}
								else
								{
									rowValues.Add(new WordHeaders.HeaderValues(patient.lastName + ", " + patient.firstName, report.headerWidth["FirstName"]));
								}
							}
							else if (headerText == "Date of Birth")
							{
								rowValues.Add(new WordHeaders.HeaderValues(patient.DOB, report.headerWidth[columnIndex]));
							}
							else if (headerText == "Gender")
							{
								rowValues.Add(new WordHeaders.HeaderValues(patient.gender, report.headerWidth[columnIndex]));
							}
							else if (headerText == "Patient ID")
							{
								rowValues.Add(new WordHeaders.HeaderValues(patient.patientID, report.headerWidth[columnIndex]));
							}
						}
					}

					body1.Append(WordTables.GenerateVisitDataTable(rowValues, 20));
				}
				else
				{
					// Fixed widths mirror the default header columns set up in CreatePackage.
					rowValues.Add(new WordHeaders.HeaderValues(patient.lastName + ", " + patient.firstName, 40.6f));
					rowValues.Add(new WordHeaders.HeaderValues(patient.patientID, 25.1f));
					rowValues.Add(new WordHeaders.HeaderValues(patient.gender, 16.7f));
					rowValues.Add(new WordHeaders.HeaderValues(patient.DOB, 16.7f));
					body1.Append(WordTables.GenerateVisitDataTable(rowValues, 20));
				}
			}

			SectionProperties sectionProperties1 = new SectionProperties();
			// Default and even pages point to identically generated headers and footers, so all
			// pages carry the same content.
			sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });
			sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.Even, Id = "rId2" });
			sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
			sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.Even, Id = "rId4" });
			// Page size is in twips, at 1440 per inch: 12240 by 15840 gives an 8.5 by 11 inch
			// portrait page. The 432 twip margins are 0.3 inch, and the 720 twip margins are 0.5
			// inch.
			sectionProperties1.Append(new PageSize() { Width = (UInt32Value)(12240U), Height = (UInt32Value)(15840U), Orient = PageOrientationValues.Portrait });
			sectionProperties1.Append(new PageMargin() { Top = new Int32Value(432), Right = 720U, Bottom = new Int32Value(432), Left = 720U, Header = 720U, Footer = 720U });
			// With TitlePage off, the first page uses the same header and footer as the rest.
			sectionProperties1.Append(new TitlePage() { Val = false });

			body1.Append(sectionProperties1);
			document1.Append(body1);

			mainDocumentPart1.Document = document1;
		}

		// Generates content of headerPart2.
		private void GenerateHeaderDefault(HeaderPart headerPart2)
		{
			// Marking w14 and wp14 as ignorable lets readers that don't know those prefixes skip
			// them. The declarations below bind every prefix used.
			Header header1 = new Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };

			header1.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
			header1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
			header1.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
			header1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			header1.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
			header1.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
			header1.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
			header1.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
			header1.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
			header1.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			header1.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
			header1.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
			header1.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
			header1.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
			header1.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");

			// first row of header: office name/logo and Title
			if (report.officeData.onlyOfficeID != null)
			{
				header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID],
																	 report.reportData.title));
			}
			else
			{
				header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));
			}

			// Space between rows
			header1.Append(WordParagraphs.GenerateSpaceParagraph());

			// Putting the caption table in the header repeats the column titles above each page of
			// patient tables.
			header1.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));

			// Space between rows
			header1.Append(WordParagraphs.GenerateSpaceParagraph());

			headerPart2.Header = header1;
		}
	}
}
