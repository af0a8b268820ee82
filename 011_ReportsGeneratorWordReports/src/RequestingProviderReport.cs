/*
 * Builds a Word report listing requesting providers with the Open XML SDK, one single-row table
 * per provider. CreatePackage stores the data and works out the page-heading columns, then creates
 * the package and hands it to CreateParts, which writes the body, two headers and two footers. The
 * body's section properties refer to the headers and footers by the relationship IDs rId1 to rId4,
 * and CreateParts must give the parts exactly those IDs. Both headers are built from the shared
 * column list, so that list has to be filled before CreateParts runs.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReportsGenerator.WordReports
{
    public class RequestingProviderReport
    {
        /// <summary>
        /// Set at the start of CreatePackage and read by every private method, so those methods
        /// depend on a CreatePackage call having set it.
        /// </summary>
        private RequestingProviderData report;
        /// <summary>
        /// Cleared and filled again by each CreatePackage call.
        /// </summary>
        List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
        public void CreatePackage(string filePath, RequestingProviderData a)
        {
            report = a;
            pageHeaderColumns.Clear();

            // Heading columns follow the order of headerColumns. A key with no headerText entry is
            // skipped, so the heading can have fewer columns than headerColumns lists.
            if(report.headerColumns.Count > 0)
            {
                foreach(string h in report.headerColumns)
                {
                    if (report.headerText.ContainsKey(h))
                        pageHeaderColumns.Add(new WordHeaders.HeaderValues(report.headerText[h], report.headerWidth[h]));
                }
            }
            else
            {
                // Default widths add up to 38+24+31+7 = 100. The body rows use the same widths
                // when no columns are configured, so headings and cells line up.
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Provider Name", 38));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Provider ID", 24));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Specialty", 31));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Archived", 7));
            }

            // Disposing the document at the end of the using block closes the package and writes
            // it to filePath.
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {

                CreateParts(document);
            }
        }

        private void CreateParts(WordprocessingDocument document)
        {

            // The body is generated first. Its section properties already name rId1 to rId4, and
            // the parts added below get those IDs.
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            // A single timestamp is taken so the first-page footer and the other pages' footer
            // show the same time.
            var now = DateTime.Now;

            // rId3 is the default footer named in the section properties, so it is used on every
            // page after the first.
            FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            
            WordFooter.GenerateFooter(footerPart2, false, report.reportData.displayPageNumbers , now);
            // rId7 and rId8 are reused in the second footer. This works because relationship IDs
            // are scoped to the part that owns them, and each footer keeps its own relationships.
            var imagePartId5 = footerPart2.AddNewPart<ImagePart>(
                "image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePartId5);
            footerPart2.AddExternalRelationship(
                "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
                WordReportUtilities.GetLogoImageURI(), "rId8");

            // rId1 and rId2 get identical content. Each part still needs its own call, because one
            // Header element cannot belong to two parts.
            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart1);

            // rId4 is the first-page footer. It only takes effect because the section properties
            // include TitlePage.
            FooterPart footerPart1 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPart1, false, report.reportData.displayPageNumbers, now);
                
            var imagePart3 = footerPart1.AddNewPart<ImagePart>(
                "image/png", "rId7");
        
            WordFooter.GenerateFooterImagePart(imagePart3);
            footerPart1.AddExternalRelationship(
                "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",
                WordReportUtilities.GetLogoImageURI(), "rId8");

            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart2);

            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            document.MainDocumentPart.Document.Save();
        }

        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document1 = WordReportParts.GenerateStandardDocument();

            Body body1 = new Body();
            foreach (RequestingProviderData.requestingProviderStruct r in report.requestingProvider)
            {

                // Cells for one provider. Each provider's row is appended to the body as its own
                // table.
                List<WordHeaders.HeaderValues> row1 = new List<WordHeaders.HeaderValues>();
                string val = string.Empty;

                if (report.headerColumns.Count > 0)
                {
                    foreach (string j in report.headerColumns)
                    {
                       
                        // The match is on the heading's display text, not on the column key. A
                        // column whose text is none of the four names adds no cell, and neither
                        // does a key that is missing from headerText.
                        if (report.headerText.TryGetValue(j, out val))
                        {
                            // Names are formatted as "last, first", for example "Smith, Ann". If
                            // one part is empty, the other is used alone, and if both are empty
                            // the cell gets the empty first name.
                            if (val == "Provider Name")
                            {
                                if (r.lastName.Length < 1)
                                {
                                    // The width for the name cell is read from the "FirstName"
                                    // entry of headerWidth, not from key j. The other three
                                    // columns use j.
                                    row1.Add(new WordHeaders.HeaderValues(r.firstName, report.headerWidth["FirstName"]));
                                }
                                else if (r.firstName.Length < 1)
                                {
                                    row1.Add(new WordHeaders.HeaderValues(r.lastName, report.headerWidth["FirstName"]));
                                }
                                else
                                {
                                    row1.Add(new WordHeaders.HeaderValues(r.lastName + ", " + r.firstName, report.headerWidth["FirstName"]));
                                }

                            }
                            else if (val == "Provider ID")
                            {

                                row1.Add(new WordHeaders.HeaderValues(r.ID, report.headerWidth[j]));

                            }
                            else if (val == "Specialty")
                            {
                                row1.Add(new WordHeaders.HeaderValues(r.specialty, report.headerWidth[j]));
                            }
                            else if (val == "Archived")
                            {

                                row1.Add(new WordHeaders.HeaderValues(r.archived.ToString(), report.headerWidth[j]));
                            }
                    }
                }

                    body1.Append(WordTables.GenerateVisitDataTable(row1, 20));
                }
                else
                {
                    // Default row has four cells summing to 38+24+31+7 = 100, matching the
                    // default page heading columns.
                    if (r.lastName.Length < 1)
                    {

                        row1.Add(new WordHeaders.HeaderValues(r.firstName, 38.0f));
                    }
                    else if (r.firstName.Length < 1)
                    {

                        row1.Add(new WordHeaders.HeaderValues(r.lastName, 38.0f));
                    }
                    else
                    {

                        row1.Add(new WordHeaders.HeaderValues(r.lastName + ", " + r.firstName, 38.0f));
                    }
                    row1.Add(new WordHeaders.HeaderValues(r.ID, 24.0f));
                    row1.Add(new WordHeaders.HeaderValues(r.specialty, 31.0f));
                    row1.Add(new WordHeaders.HeaderValues(r.archived.ToString(), 7.0f));
                    body1.Append(WordTables.GenerateVisitDataTable(row1, 20));
                }
            }

            SectionProperties sectionProperties1 = new SectionProperties();
            sectionProperties1.Append(new OpenXmlElement[] { new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" } });
            sectionProperties1.Append(new OpenXmlElement[] { new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" } });
            sectionProperties1.Append(new OpenXmlElement[] { new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" } });
            sectionProperties1.Append(new OpenXmlElement[] { new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" } });
            // The size is given in twentieths of a point: 12240 by 15840 is 8.5 by 11 inches in
            // portrait.
            sectionProperties1.Append(new OpenXmlElement[] { new PageSize() { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U, Orient = PageOrientationValues.Portrait } });
            // The top and bottom margins of 432 are 0.3 inch, and the side margins of 720 are 0.5
            // inch. The header and footer sit 0.5 inch from the page edge.
            sectionProperties1.Append(new OpenXmlElement[] { new DocumentFormat.OpenXml.Wordprocessing.PageMargin() { Top = 432, Right = 720U, Bottom = 432, Left = 720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U } });
            // TitlePage makes the first page use the First references, rId2 and rId4, and later
            // pages use the Default ones.
            sectionProperties1.Append(new TitlePage());

            // The section properties are appended after all the tables, so they form the last
            // child of the body, which is where WordprocessingML expects section properties for
            // the body.
            body1.Append(new OpenXmlElement[] { sectionProperties1 });

            document1.Append(new OpenXmlElement[] { body1 });

            mainDocumentPart1.Document = document1;
        }

        private void GenerateHeaderDefault(HeaderPart headerPart2)
        {
            // The prefixes "w14" and "wp14" are marked ignorable, so both must be among the
            // namespaces declared below.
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


            // If onlyOfficeID is set, that office's entry from dictOffices goes into the office
            // header next to the report title. Otherwise the literal text "Office" is used.
            if (report.officeData.onlyOfficeID != null)
                header1.Append(new OpenXmlElement[] { WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title) });
            else
                header1.Append(new OpenXmlElement[] { WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title) });


            header1.Append(new OpenXmlElement[] { WordParagraphs.GenerateSpaceParagraph() });
            
            // The column headings come from pageHeaderColumns as CreatePackage built them. Space
            // paragraphs before and after the table separate it from the office table and from the
            // body.
            header1.Append(new OpenXmlElement[] { WordHeaders.GeneratePageHeaderTable(pageHeaderColumns) });
            header1.Append(new OpenXmlElement[] { WordParagraphs.GenerateSpaceParagraph() });

            headerPart2.Header = header1;
        }
    }
}
