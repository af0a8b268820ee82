/*
 * Writes a Word file that lists specialties, one small two-column table per specialty, under a
 * repeated page header of matching column titles. CreatePackage stores the data, resets the header
 * column labels and creates the package. CreateParts fills it: first the body, then two footers
 * and two headers. Their relationship ids must equal the ids referenced in the body's section
 * properties. The shared field report must be set by CreatePackage before any generator method
 * runs, since each one reads it.
 */
using System;
using System.Collections.Generic;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Office2010.Word.Drawing;

using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports 
{
    public class SpecialtyReport
    {
        /// <summary>
        /// Column titles for the page header table; both header parts read this same list, and the
        /// widths match those used for each data row so titles line up with the cells.
        /// </summary>
        private List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues> ();
        private SpecialtyData report;

        public void CreatePackage (string filePath, SpecialtyData a)
        {
            report = a;
            // Without clearing, a second CreatePackage call on the same instance would append
            // another pair of titles and the header table would grow to four columns.
            pageHeaderColumns.Clear ();

            pageHeaderColumns.Add (new WordHeaders.HeaderValues ("Specialty Code", 29));
            pageHeaderColumns.Add (new WordHeaders.HeaderValues ("Specialty Name", 71));

            // Disposing the package at the end of the using block closes it and writes the
            // finished document to filePath.
            using (WordprocessingDocument package = WordprocessingDocument.Create (filePath, WordprocessingDocumentType.Document)) {
                CreateParts (package);
            }
        }

        private void CreateParts (WordprocessingDocument document) 
        {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart ();
            GenerateMainDocumentPart1Content (mainDocumentPart1);

            // Taken once so both footers show the same timestamp instead of two slightly different
            // clock readings.
            DateTime reportTime = DateTime.Now;

            // The id "rId3" must match the first-page FooterReference added in
            // GenerateMainDocumentPart1Content.
            FooterPart footerPart3 = mainDocumentPart1.AddNewPart<FooterPart> ("rId3");
            WordFooter.GenerateFooter (footerPart3, false, report.reportData.displayPageNumbers, reportTime, null);

            // Footer image 1
            ImagePart imagePart7 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart7);
            footerPart3.AddExternalRelationship ("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI (), "rId8");

            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart1);

            FooterPart footerPart4 = mainDocumentPart1.AddNewPart<FooterPart> ("rId4");
            WordFooter.GenerateFooter (footerPart4, false, report.reportData.displayPageNumbers, reportTime, null);

            // Footer image 2
            ImagePart imagePart8 = footerPart4.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart8);
            footerPart4.AddExternalRelationship ("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI (), "rId8");

            // Both headers are built by the same method, so the first page and later pages carry
            // identical header content even though separate first-page parts exist.
            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart2);

            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            // Save the in memory WordProcessor document
            document.MainDocumentPart.Document.Save ();
        }

        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content (MainDocumentPart mainDocumentPart1)
        {
            Document sdocument = WordReportParts.GenerateStandardDocument ();
            Body body = new Body();

            // Each specialty becomes its own table appended to the body. With an empty
            // SpecialtyList the body holds only the section properties, so the pages show just
            // headers and footers.
            foreach (SpecialtyData.SpecialtyStruct item in report.SpecialtyList) {
                List<WordHeaders.HeaderValues> row   = new List<WordHeaders.HeaderValues> ();
                row.Add    (new WordHeaders.HeaderValues (item.code, 29));
                row.Add    (new WordHeaders.HeaderValues (item.specialtyName, 71));
                body.Append (WordTables.GenerateVisitDataTable (row, 20));
            }

            // SectionProperties describes the page layout for the section,
            // including page size and orientation, margins, number of columns, header and footer references, and so on.
            SectionProperties sectionProperties1 = new SectionProperties ();
            // These four ids tie the section to the parts created in CreateParts; changing one
            // side without the other leaves a reference that points at nothing.
            sectionProperties1.Append(new OpenXmlElement[] { new HeaderReference () {Type = HeaderFooterValues.First, Id = "rId1"} });
            sectionProperties1.Append(new OpenXmlElement[] { new HeaderReference () {Type = HeaderFooterValues.Default, Id = "rId2"} });
            sectionProperties1.Append(new OpenXmlElement[] { new FooterReference () {Type = HeaderFooterValues.First, Id = "rId3"} });
            sectionProperties1.Append(new OpenXmlElement[] { new FooterReference () {Type = HeaderFooterValues.Default, Id = "rId4"} });

            // Sizes are in twentieths of a point: 12240 by 15840 is 8.5 by 11 inches. Margins of
            // 432 and 720 are 0.3 and 0.5 inches.
            sectionProperties1.Append(new OpenXmlElement[] { new PageSize () {Width = (UInt32Value) 12240U, Height = (UInt32Value)15840U, Orient = PageOrientationValues.Portrait} });
            sectionProperties1.Append(new OpenXmlElement[] { new PageMargin () {Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U} });
            sectionProperties1.Append(new OpenXmlElement[] { new Columns () {Space = "720"} });

            // Without TitlePage the First-type header and footer references are not used, and page
            // one would show the Default ones instead.
            sectionProperties1.Append(new OpenXmlElement[] { new TitlePage () });    // Gives the headers and footers on the first page of each section
            sectionProperties1.Append(new OpenXmlElement[] { new DocGrid () {LinePitch = 360} });     // establishes an inter-line pitch to be used when document grid is enabled for the parent context

            // Section properties are appended after every table so they end up as the last child
            // of the body, where the final section's layout is read from.
            body.Append (sectionProperties1);
            sdocument.Append (body);
            mainDocumentPart1.Document = sdocument;
        }
        
        private void GenerateHeaderDefault (DocumentFormat.OpenXml.Packaging.HeaderPart headerPart2)
        {
            Header header1 = new Header();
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
            // Marks the w14 and wp14 prefixes as ignorable so consumers that do not understand
            // them can skip that markup; both prefixes are declared just above.
            header1.MCAttributes = new DocumentFormat.OpenXml.MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" };
            // When a single office id is set, its entry in dictOffices supplies the header text.
            // For example, id "7" maps to whatever name that dictionary holds. Otherwise the
            // literal "Office" is shown.
            if (report.officeData.onlyOfficeID != null) header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title));
            else header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));
            header1.Append(WordParagraphs.GenerateSpaceParagraph());
            // The column title table sits between two spacing paragraphs, separating it from the
            // office header above and from the body tables below.
            header1.Append (WordHeaders.GeneratePageHeaderTable (pageHeaderColumns));
            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            headerPart2.Header = header1;
        }
    }
}
