/*
 * Writes a Word document that lists payors, with one table per payor under a page header of column
 * titles. CreatePackage stores the payor data and the three column titles with their widths, then
 * creates the package and passes it to CreateParts. CreateParts builds the body, two footers and
 * two headers, then sets the package properties. The body and header generators both read the
 * stored report and column list, so these must be set before any part is built. The body's section
 * properties point at the header and footer parts by relationship id, so the ids used when adding
 * parts must match the ids in those references.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    //Class holds the word portion of the Payor Report.
    public class PayorReport
    {
        /// <summary>
        /// Payor data for the document being built. CreatePackage sets it, and every generator
        /// method reads it.
        /// </summary>
        private Payor report;
        /// <summary>
        /// Column titles, with widths that each payor's row repeats (14.1, 56.8 and 28), so the
        /// header columns line up with the body columns.
        /// </summary>
        private List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();

        public void CreatePackage(string filePath, Payor payor)
        {
            report = payor;
            // Cleared before refilling so that a second call on the same instance does not add
            // three more columns to the header.
            pageHeaderColumns.Clear();
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Payor ID", 14.1f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Payor", 56.8f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Default Fee Schedule", 28f));
            // Disposing the package at the end of the using block finishes writing it to filePath.
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(document);
            }
        }

        private void CreateParts(WordprocessingDocument document)
        {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            // Read once so that both footers print the same run time.
            DateTime runTime = DateTime.Now;

            // "rId3" must match the default FooterReference in the section properties, and "rId4"
            // below must match the first-page one.
            FooterPart footerPart3 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footerPart3, false, report.reportData.displayPageNumbers, runTime, null);
            // "rId7" and "rId8" are used again in the second footer. Relationship ids only need to
            // be unique within the part that owns them, so the two footers do not clash.
            ImagePart imagePart3 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart3);
            footerPart3.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart1);

            FooterPart footerPart4 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPart4, false, report.reportData.displayPageNumbers, runTime, null);
            ImagePart imagePart4 = footerPart4.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart4);
            footerPart4.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // Same content as the default header. The two differ only in which pages use them,
            // because TitlePage gives the first page its own header and footer.
            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart2);


            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            // Saves the main document part after every part it references has been added.
            document.MainDocumentPart.Document.Save();
        }

        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document = WordReportParts.GenerateStandardDocument();
            Body body = new Body();

            // If indvPayor is empty, the body holds only the section properties, which gives a
            // single page with just the header and footer.
            foreach (Payor.payorStruct item in report.indvPayor)
            {
                List<WordHeaders.HeaderValues> headerRow = new List<WordHeaders.HeaderValues>();
                headerRow.Add(new WordHeaders.HeaderValues(item.payorID, 14.1f));
                headerRow.Add(new WordHeaders.HeaderValues(item.payorName, 56.8f));
                headerRow.Add(new WordHeaders.HeaderValues(item.defaultFeeSchedule, 28f));

                body.Append
                (
                    WordTables.GenerateVisitDataTable(headerRow, 20)
                );
            }

            // Sizes are in twentieths of a point, so 12240 by 15840 is an 8.5 by 11 inch portrait
            // page. The 720 side margins are half an inch and the 432 top and bottom margins are
            // 0.3 inch.
            SectionProperties sectionProperties1 = new SectionProperties();
            sectionProperties1.Append
            (
                //Header
                new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" },
                new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" },
                //Footer
                new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" },
                new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" },
                //Page size
                new PageSize() { Width = 12240U, Height = 15840U, Orient = PageOrientationValues.Portrait },
                //Page margins
                new PageMargin() { Top = 432, Right = 720U, Bottom = 432, Left = 720U, Header = 720U, Footer = 720U },
                //Different first page header and footer
                new TitlePage()
            );

            // Appended after all the tables because the final section properties must be the last
            // element of the body.
            body.Append
            (
                sectionProperties1
            );

            document.Append
            (
                body
            );

            mainDocumentPart1.Document = document;
        }

        private void GenerateHeaderDefault(HeaderPart headerPart2)
        {
            // The Ignorable value names the w14 and wp14 prefixes, which need the namespace
            // declarations that follow.
            Header header = new Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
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

            // With a single office selected, the header shows that office's entry from
            // dictOffices. Otherwise it falls back to the generic label "Office".
            if(report.officeData.onlyOfficeID != null)
            {
                header.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title));
            }
            else
            {
                header.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));
            }

            header.Append(
                WordParagraphs.GenerateSpaceParagraph()
            );

            // The column titles sit in the header, so they repeat on every page above the payor
            // rows.
            header.Append
            (
                WordHeaders.GeneratePageHeaderTable(pageHeaderColumns)
            );

            header.Append(
                WordParagraphs.GenerateSpaceParagraph()
            );

            headerPart2.Header = header;
        }

    }
}
