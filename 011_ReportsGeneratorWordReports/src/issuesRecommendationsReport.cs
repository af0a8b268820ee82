/*
 * Builds a Word issues-and-recommendations report from an issuesRecommendationsData object and
 * writes it to a file. CreatePackage keeps the data in a field, and every generator method then
 * reads from it: CreateParts adds the main document, two footers and two headers, and
 * GenerateMainDocumentPart1Content fills the body in a fixed order. The relationship ids given to
 * the header and footer parts ("rId1" to "rId4") must match the ids that the section properties
 * reference, or the document will point at parts that do not exist. Tables, paragraphs, headers
 * and footers are built by shared helper classes; this class chooses which ones to use and in what
 * order.
 */
using System;
using ReportsGenerator.DataLoading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
namespace ReportsGenerator.WordReports
{
    public partial class issuesRecommendationsReport
    {
        /// <summary>
        /// Set only by CreatePackage, then read by every generator method. Calling CreateParts or
        /// the Generate methods before it is assigned would dereference null.
        /// </summary>
        private ReportsGenerator.DataLoading.issuesRecommendationsData report;
        /// <summary>
        /// The data is stored before the package is created because CreateParts and the methods it
        /// calls read it through the field rather than taking it as a parameter. The using block
        /// disposes the WordprocessingDocument when generation finishes.
        /// </summary>
        public void CreatePackage(string filePath, issuesRecommendationsData data)
        {
            report = data;
            using (WordprocessingDocument document = WordprocessingDocument.Create( filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(document);
            }
        }
        // Adds child parts and generates content of the specified part.
        private void CreateParts(WordprocessingDocument document)
        {
            // The main part must exist first, because every header and footer part is added as its
            // child.
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            // This builds the body and section properties, and it assigns
            // mainDocumentPart1.Document, which the Save call at the end of CreateParts relies on.
            GenerateMainDocumentPart1Content(mainDocumentPart1);
            
            // FOOTER REFERENCES 1 Id = 3
            DateTime generationTime = DateTime.Now;

            // "rId3" is the id that the Default FooterReference in the section properties points
            // to.
            FooterPart footerPart1 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            // Both footers receive the same generationTime captured above, so the default and
            // first-page footers show an identical timestamp.
            WordFooter.GenerateFooter(footerPart1, false, report.reportData.displayPageNumbers, generationTime);
            // Relationship ids are scoped to their owning part, so reusing "rId7" and "rId8" in
            // the second footer does not clash with the ones used here.
            ImagePart imagePart5 = footerPart1.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart5);
            footerPart1.AddExternalRelationship(
                  "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
WordReportUtilities.GetLogoImageURI(), "rId8");

            // HEADER REFERENCES 2 ID = 1
            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            // The same generator fills both headers, so the default header and the first-page
            // header have identical content.
            GenerateHeaderFirstPage(headerPart1);

            // FOOTER REFERENCES 3 Id = 4
            FooterPart footerPart3 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            // "rId4" matches the First FooterReference, which applies to page one because the
            // section includes TitlePage.
            WordFooter.GenerateFooter(footerPart3, false, report.reportData.displayPageNumbers, generationTime);
            ImagePart imagePart6 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart6);
            footerPart3.AddExternalRelationship(
                  "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
WordReportUtilities.GetLogoImageURI(), "rId8");

            // HEADER REFFERENCES 4 ID = 2
            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            // "rId2" is referenced as the First header type in the section properties.
            GenerateHeaderFirstPage(headerPart2);

            document.PackageProperties.Creator = ("MIBEMEX®");
            // The package title is derived from the report title through a shared helper.
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            // Save Document Part 1
            document.MainDocumentPart.Document.Save();
        }

        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            // The body is appended in reading order: summary, issues table, recommendations table,
            // optional other-notes table, signature lines, optional offices page and optional
            // providers page. SectionProperties is appended last, after all content.
            DocumentFormat.OpenXml.Wordprocessing.Document document1 = WordReportParts.GenerateStandardDocument();

            Body body1 = new Body();

            body1.Append(GenerateReportSummary());
            body1.Append(WordParagraphs.GenerateSpaceParagraph());

            body1.Append(GenerateIssuesTable());
            body1.Append(WordParagraphs.GenerateSpaceParagraph());

            // IncludeOtherNotes is passed in here and also decides below whether the separate
            // other table is added, so the two stay in step.
            body1.Append(GenerateRecommendationsTable(report.IncludeOtherNotes));
            body1.Append(WordParagraphs.GenerateSpaceParagraph());
            
            if (report.IncludeOtherNotes)
            {
                body1.Append(GenerateOtherTable());
                body1.Append(WordParagraphs.GenerateSpaceParagraph());
            }

            // One signature line per count. A totalSignatureLines of 0 or less adds none.
            for (int i = 0; (report.totalSignatureLines > i); i = (i + 1))
            {
                body1.Append(GenerateSignatureLine());
            }

            // The office list gets its own page only when more than one office is involved. With a
            // single office, its details already appear in the header.
            if (report.officeData.dictOffices.Count > 1)
            {
                Paragraph paragraphPageBreak2 = new Paragraph();

                Run runPageBreaks2 = new Run();
                runPageBreaks2.Append(new Break() { Type = BreakValues.Page });
                paragraphPageBreak2.Append(runPageBreaks2);
                body1.Append(paragraphPageBreak2);
                
                Paragraph paragraphField3 = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); // 12pt space after (in this cas paragraph)
                Run runWelcomeToWord3 = WordReportParts.GenerateStandardRun("20");
                runWelcomeToWord3.Append(new Text("Report based on following offices:"));
                paragraphField3.Append(runWelcomeToWord3);
                body1.Append(paragraphField3);
                body1.Append(WordParagraphs.GenerateSpaceParagraph());
                // Each office is followed by a spacing paragraph, and one extra spacing paragraph
                // closes the list.
                foreach (ReportsGenerator.DataLoading.OfficeInformation.officeData officeItem in report.officeData.dictOffices.Values)
                {
                    body1.Append(WordTables.GenerateOfficesParagraph(officeItem));
                    body1.Append(WordParagraphs.GenerateSpaceParagraph());
                }
                body1.Append(WordParagraphs.GenerateSpaceParagraph());
            }
            
            // Providers are listed on a separate page only when there are more than the header can
            // show. For example, 12 filtered providers with maxProvsInHeader set to 5 adds the
            // page, while 5 providers does not.
            if (report.reportData.totalProvidersFilteredBy > report.reportData.maxProvsInHeader)
            {
                Paragraph paragraphPageBreak3 = new Paragraph();

                Run runPageBreaks3 = new Run();
                runPageBreaks3.Append(new Break() { Type = BreakValues.Page });
                paragraphPageBreak3.Append(runPageBreaks3);
                body1.Append(paragraphPageBreak3);
                
                Paragraph paragraphField4 = WordParagraphs.GenerateStandardParagraph("240", "0", "0"); // 12pt space after (in this cas paragraph)
                Run runWelcomeToWord4 = WordReportParts.GenerateStandardRun("20");
                runWelcomeToWord4.Append(new Text("The following providers were used for this report:"));
                paragraphField4.Append(runWelcomeToWord4);
                body1.Append(paragraphField4);
                body1.Append(WordParagraphs.GenerateSpaceParagraph());
                
                // providerFilter holds one provider per line. Splitting "A\nB" gives two entries,
                // and each one becomes its own styled title paragraph.
                string[] providerArrayToWordString = this.report.reportData.providerFilter.Split(new char[1]
                {
                    '\n'
                });
                for (int ypl_reportWord = 0; ypl_reportWord < providerArrayToWordString.Length; ++ypl_reportWord)
                {
                    Text textToAdd = new Text(providerArrayToWordString[ypl_reportWord]);
                    body1.Append(WordParagraphs.GenerateProviderTitleParagraph(textToAdd, "232369", "CCCCFF"));
                    body1.Append(WordParagraphs.GenerateSpaceParagraph());
                }
                body1.Append(WordParagraphs.GenerateSpaceParagraph());
            }

            // Page size and margins are in twentieths of a point: 12240 x 15840 is 8.5 x 11 inches
            // in portrait, 720 is a half-inch margin, and 432 gives 0.3-inch top and bottom
            // margins.
            SectionProperties sectionProperties1 = new SectionProperties();

            // These ids must equal the ones used with AddNewPart in CreateParts. The First
            // references take effect only because TitlePage is appended below.
            HeaderReference headerReference8 = new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" };
            HeaderReference headerReference9 = new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" };
            FooterReference footerReference8 = new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" };
            FooterReference footerReference9 = new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" };

            sectionProperties1.Append(headerReference8);
            sectionProperties1.Append(headerReference9);
            sectionProperties1.Append(footerReference8);
            sectionProperties1.Append(footerReference9);
            sectionProperties1.Append(new PageSize() { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U, Orient = PageOrientationValues.Portrait } );
            sectionProperties1.Append(new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U } );
            sectionProperties1.Append(new TitlePage());

            body1.Append(sectionProperties1);
            document1.Append(body1);
            mainDocumentPart1.Document = document1;
        }
        
        // Generates content of headerPart1.
        private void GenerateHeaderFirstPage(HeaderPart headerPart1)
        {
            Header header = new Header();
            // mc:Ignorable names the w14 and wp14 prefixes, and both are declared below, so
            // consumers that do not understand the Word 2010 extensions can skip them.
            header.MCAttributes = new MarkupCompatibilityAttributes()
            {
                Ignorable = "w14 wp14"
            };
            header.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            header.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            header.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
            header.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            header.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            header.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
            header.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            header.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            header.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            header.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            header.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
            header.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
            header.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
            header.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
            header.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
            
            // Header branding has three cases: several offices shows "Multiple Offices", a single
            // known onlyOfficeID shows that office's own details looked up in dictOffices, and
            // otherwise the generic "Office" label is used.
            if (report.officeData.dictOffices.Count > 1)
            {
                header.Append(WordHeaders.GenerateOfficeHeaderTable("Multiple Offices", report.reportData));
            }
            else if (report.officeData.onlyOfficeID != null)
            {
                header.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData));
            }
            else
            {
                header.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData));
            }

            header.Append(WordParagraphs.GenerateSpaceParagraph());
            // The summary follows a spacing paragraph, so it repeats under the office table on
            // every page that uses this header.
            header.Append(GenerateHeaderSummary());

            headerPart1.Header = header;
        }
    }
}
