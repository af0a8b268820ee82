/*
 * Builds a Word document that lists modifiers with their descriptions, taken from a ModifiersData
 * object. CreatePackage stores the data and the page-header column titles in fields, then creates
 * the package. CreateParts adds the main part, whose body holds one table per modifier and a
 * section that points by relationship id at three header parts and three footer parts. Each header
 * repeats the office table, the report title and the column titles. Each footer gets the same
 * date, a logo image part and an external logo relationship. The fields must be set before
 * CreateParts runs, because the body and header generators read them.
 */
namespace ReportsGenerator.WordReports
{
using DataLoading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;


public class ModifierReport
{

    /// <summary>
    /// Column titles drawn at the top of every page; rebuilt on each CreatePackage call.
    /// </summary>
    private List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
    /// <summary>
    /// Data for the report being built; set by CreatePackage and read by every generator below.
    /// </summary>
    private ModifiersData report;

    /// <summary>
    /// Writes a new document at filePath from the given data; the package is closed when the using
    /// block disposes it.
    /// </summary>
    public void CreatePackage(string filePath, ModifiersData a)
    {
        report = a;
        // Cleared first so a second call on the same instance does not add the titles twice.
        pageHeaderColumns.Clear();
        // The 20 and 80 widths are the same ones each body row uses for its modifier and
        // description cells.
        pageHeaderColumns.Add(new WordHeaders.HeaderValues("Modifier", 20));
        pageHeaderColumns.Add(new WordHeaders.HeaderValues("Description", 80));
        using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
        {
            CreateParts(document);
        }
    }

    // Adds child parts and generates content of the specified part.
    private void CreateParts(WordprocessingDocument document)
    {
        // The main part must exist before any header or footer part can be added under it.
        MainDocumentPart mainDocumentPart = document.AddMainDocumentPart();
        GenerateMainDocumentPart1Content(mainDocumentPart);

        // The time is read once so every footer prints the same creation date.
        var date = DateTime.Now;

        // The ids rId1 to rId6 must match the HeaderReference and FooterReference ids set in
        // GenerateMainDocumentPart1Content, or Word cannot resolve the section's headers and
        // footers.
        FooterPart footerPart3 = mainDocumentPart.AddNewPart<FooterPart>("rId3");
        // The false and null arguments are the same in all three footers, so the footers differ
        // only in their relationship id.
        WordFooter.GenerateFooter(footerPart3, false, report.reportData.displayPageNumbers, date, null);

        // Relationship ids are scoped to their owning part, so every footer can use rId7 and rId8
        // without clashing.
        ImagePart ft2image1 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
        WordFooter.GenerateFooterImagePart(ft2image1);

        // The logo is also linked by an external relationship whose target comes from
        // WordReportUtilities.GetLogoImageURI.
        footerPart3.AddExternalRelationship(
            @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");


        // rId1 is the default header; rId2 and rId5 below are the even and first-page headers, and
        // all three get the same content.
        HeaderPart headerPart3 = mainDocumentPart.AddNewPart<HeaderPart>("rId1");
        GenerateHeaderDefault(headerPart3);

        FooterPart footerPart4 = mainDocumentPart.AddNewPart<FooterPart>("rId4");
        WordFooter.GenerateFooter(footerPart4, false, report.reportData.displayPageNumbers, date, null);

        ImagePart ft3image1 = footerPart4.AddNewPart<ImagePart>("image/png", "rId7");
        WordFooter.GenerateFooterImagePart(ft3image1);

        footerPart4.AddExternalRelationship(
            @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
            WordReportUtilities.GetLogoImageURI(),
            "rId8");

        HeaderPart headerPart4 = mainDocumentPart.AddNewPart<HeaderPart>("rId2");
        GenerateHeaderDefault(headerPart4);

        FooterPart footerPart5 = mainDocumentPart.AddNewPart<FooterPart>("rId6");
        WordFooter.GenerateFooter(footerPart5, false, report.reportData.displayPageNumbers, date, null);

        ImagePart ft4image1 = footerPart5.AddNewPart<ImagePart>("image/png", "rId7");
        WordFooter.GenerateFooterImagePart(ft4image1);

        footerPart5.AddExternalRelationship(
            @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
            WordReportUtilities.GetLogoImageURI(),
            "rId8");

        HeaderPart headerPart5 = mainDocumentPart.AddNewPart<HeaderPart>("rId5");
        GenerateHeaderDefault(headerPart5);

        // Sets the author and title stored in the package properties; the title is passed through
        // WordReportParts.PackageTitle.
        document.PackageProperties.Creator = "MIBEMEX®";
        document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);
        // Saves the main document XML before CreatePackage disposes the package.
        document.MainDocumentPart.Document.Save();
    }

    /// <summary>
    /// Builds the body as one table per entry of report.ModifiersList, in list order, followed by
    /// the section properties. An empty list gives a body with only the section properties, so
    /// pages show just headers and footers.
    /// </summary>
    private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
    {
        Document document1 = WordReportParts.GenerateStandardDocument();

        Body body1 = new Body();

        foreach (var item in report.ModifiersList)
        {
            // A fresh list for each entry, holding the modifier and its description as the two
            // cells passed to the table helper.
            List<WordHeaders.HeaderValues> heads = new List<WordHeaders.HeaderValues>();

            heads.Add(new WordHeaders.HeaderValues(item.modifier, 20));
            heads.Add(new WordHeaders.HeaderValues(item.description, 80));

            body1.Append(WordTables.GenerateVisitDataTable(heads));

        }

        // Word requires the section properties to be the last child of the body, so they are
        // appended after all tables.
        SectionProperties sectionProperties1 = new SectionProperties();
        sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });

        sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.Even, Id = "rId2" });

        sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
        sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.Even, Id = "rId4" });
        sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId5" });
        sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.First, Id = "rId6" });

        // Sizes are in twentieths of a point: 12240 by 15840 is 8.5 by 11 inches, portrait.
        sectionProperties1.Append(new PageSize() { Width = (UInt32Value)(12240U), Height = (UInt32Value)(15840U), Orient = PageOrientationValues.Portrait });
        // Top and bottom margins of 432 are 0.3 inch; left, right, header and footer distances of
        // 720 are 0.5 inch.
        sectionProperties1.Append(new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U });
        sectionProperties1.Append(new Columns() { Space = "720" });
        // TitlePage turns on a distinct first page, so the First references to rId5 and rId6 apply
        // to page one.
        sectionProperties1.Append(new TitlePage());
        sectionProperties1.Append(new DocGrid() { LinePitch = 360 });

        body1.Append(sectionProperties1);
        document1.Append(body1);

        mainDocumentPart1.Document = document1;
    }

    // Generates content of headerPart2.
    private void GenerateHeaderDefault(HeaderPart headerPart2)
    {
        // Builds one header from the current report; CreateParts calls this for all three header
        // parts, so the same header appears on every page. The Ignorable markup lets readers skip
        // the w14 and wp14 extensions they do not support.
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

        // When a single office is chosen, its entry from dictOffices heads the page; the id must
        // be a key there or the lookup throws KeyNotFoundException. Otherwise the generic label
        // "Office" is used.
        if(report.officeData.onlyOfficeID != null)
        {
            header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title));
        }
        else
        {
            header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));
        }

        // Spacer paragraphs separate the office table from the column titles, and the column
        // titles from the body.
        header1.Append(WordParagraphs.GenerateSpaceParagraph());
        header1.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));
        header1.Append(WordParagraphs.GenerateSpaceParagraph());
        headerPart2.Header = header1;
    }

}
}
