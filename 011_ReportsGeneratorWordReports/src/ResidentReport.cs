/*
 * Writes a word-processing document that lists residents as one small table per resident, under a
 * page header holding an office title table and the column headings. CreatePackage must run first:
 * it stores the resident data and fills pageHeaderColumns, which GenerateHeaderDefault reads for
 * every header part it writes. CreateParts then adds the body, two footer parts and two header
 * parts under fixed relationship IDs, and the section properties in the body point at those IDs.
 * Columns follow report.headerColumns when it has entries; otherwise four fixed columns with fixed
 * widths are used.
 */
using DocumentFormat.OpenXml;
using System;
using System.Collections.Generic;
using System.Linq;
using ReportsGenerator.DataLoading;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public class ResidentReport
    {
        /// <summary>
        /// Cleared and filled again by each CreatePackage call.
        /// </summary>
        List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
        /// <summary>
        /// Set by CreatePackage and read by every private method, so those methods depend on
        /// CreatePackage having run first.
        /// </summary>
        ResidentData report;

        public void CreatePackage(string filePath, ResidentData residentData)
        {
            report = residentData;
            pageHeaderColumns.Clear();
            // A key listed in headerColumns but absent from headerText is skipped here, and the
            // body loop skips it the same way, so heading count and cell count per row stay equal.
            if (report.headerColumns.Count > 0)
            {
                foreach (string k in report.headerColumns)
                {
                    if (report.headerText.ContainsKey(k))
                    {
                        // headerWidth is indexed without a check, so a key present in headerText
                        // but missing from headerWidth throws KeyNotFoundException.
                        pageHeaderColumns.Add(new WordHeaders.HeaderValues(report.headerText[k], report.headerWidth[k]));
                    }
                }
            }
            else
            {
                // These four widths (28.8 + 20.9 + 34.8 + 14 = 98.5) repeat in the body's fallback
                // branch, so headings and data cells line up.
                pageHeaderColumns.Add(new WordHeaders.HeaderValues(@"Resident ID", 28.8f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues(@"First Name", 20.9f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues(@"Last Name", 34.8f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues(@"Archived?", 14f));
            }

            // The package is written out when the using block disposes it, so all parts must be
            // built inside CreateParts before the block ends.
            using (WordprocessingDocument package = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(package);
            }
        }

        // Adds child parts and generates content of the specified part.
        private void CreateParts(WordprocessingDocument document)
        {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);
            // One timestamp is taken and passed to both footers, so the first-page and other-page
            // footers show the same print time.
            DateTime printTime = DateTime.Now;
            // rId3 must match the default FooterReference Id in the section properties, or the
            // footer will not be linked.
            FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footerPart2, false, report.reportData.displayPageNumbers, printTime, null);


            // Relationship IDs are scoped to the owning part, so reusing rId7 and rId8 under
            // footerPart3 does not clash with these.
            ImagePart wmf = footerPart2.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(wmf);
            footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");


            // rId1 is the default header and rId2 (below) the first-page header; both get
            // identical content, so the first page looks the same as the rest.
            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart2);

            FooterPart footerPart3 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPart3, false, report.reportData.displayPageNumbers, printTime, null);

            ImagePart wmf2 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(wmf2);
            footerPart3.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");



            HeaderPart headerPart3 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart3);

            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            // Saves the main document XML into its part before the package is disposed.
            document.MainDocumentPart.Document.Save();
        }

        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            // Create the document structure.
            Document document = WordReportParts.GenerateStandardDocument();

            Body body = new Body();

            // Every resident gets its own table rather than a row in one shared table.
            foreach (ResidentData.residentStruct c in report.residentList)
            {
                List<WordHeaders.HeaderValues> currentValues = new List<WordHeaders.HeaderValues>();

                if (report.headerColumns.Count > 0)
                {
                    foreach (string k in report.headerColumns)
                    {
                        // Uses the same key filter as CreatePackage, so this row's cells match the
                        // headings in order.
                        if (report.headerText.TryGetValue(k, out string columnValue))
                        {
                            // Matching is on the display text, not the key; a column whose text is
                            // none of these four gets a heading and an empty data cell.
                            if (columnValue == @"Resident ID")
                            {
                                currentValues.Add(new WordHeaders.HeaderValues(c.ID, report.headerWidth[k]));
                            }
                            else if (columnValue == @"First Name")
                            {
                                currentValues.Add(new WordHeaders.HeaderValues(c.firstName, report.headerWidth[k]));
                            }
                            else if (columnValue == @"Last Name")
                            {
                                currentValues.Add(new WordHeaders.HeaderValues(c.lastName, report.headerWidth[k]));
                            }
                            else if (columnValue == @"Archived?")
                            {
                                currentValues.Add(new WordHeaders.HeaderValues(c.archived.ToString(), report.headerWidth[k]));
                            }
                            else
                            {
                                currentValues.Add(new WordHeaders.HeaderValues(string.Empty, report.headerWidth[k]));
                            }
                        }


                    }
                    // The values list is built fresh per resident, so no cells carry over between
                    // residents.
                    body.Append(WordTables.GenerateVisitDataTable(currentValues, 20 ));
                }
                else
                {
                    // Same widths as the fallback headings in CreatePackage.
                    currentValues.Add(new WordHeaders.HeaderValues(c.ID, 28.8f));
                    currentValues.Add(new WordHeaders.HeaderValues(c.firstName, 20.9f));
                    currentValues.Add(new WordHeaders.HeaderValues(c.lastName, 34.8f));
                    currentValues.Add(new WordHeaders.HeaderValues(c.archived.ToString(), 14f));
                    body.Append(WordTables.GenerateVisitDataTable(currentValues, 20));
                }
            }

            // The section properties must be the last child of the body, which is why they are
            // appended after all resident tables.
            SectionProperties sectionProperties = new SectionProperties();
            sectionProperties.Append(new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });
            sectionProperties.Append(new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" });
            sectionProperties.Append(new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
            sectionProperties.Append(new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" });
            // Sizes are in twentieths of a point: 12240 by 15840 is 8.5 by 11 inches, in portrait.
            sectionProperties.Append(new PageSize() { Width = 12240U, Height = 15840U, Orient = PageOrientationValues.Portrait });
            // 432 is 0.3 inch for the top and bottom margins; 720 is 0.5 inch for the sides and
            // the header and footer distances.
            sectionProperties.Append(new PageMargin() { Top = 432, Right = 720U, Bottom = 432, Left = 720U, Header = 720U, Footer = 720U });
            // TitlePage makes the first page use the First-type references, rId2 and rId4, instead
            // of the default ones.
            sectionProperties.Append(new TitlePage());

            body.Append(sectionProperties);

            document.Append(body);

            mainDocumentPart1.Document = document;
        }

        // Generates content of headerPart2.
        private void GenerateHeaderDefault(HeaderPart headerPart2)
        {
            // The Ignorable prefixes w14 and wp14 must be declared on this element, which the
            // declarations below do.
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


            // With a single office selected, its name is looked up in dictOffices, and a missing
            // key throws; otherwise the generic text "Office" is used as the title.
            if (report.officeData.onlyOfficeID != null)
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID],
                    report.reportData.title));
            }
            else
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(@"Office",
                    report.reportData.title));
            }


            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            // Relies on pageHeaderColumns having been filled by CreatePackage for the current
            // report.
            header1.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));

            // A spacer paragraph separates the column headings from the page body.
            header1.Append(WordParagraphs.GenerateSpaceParagraph());



            headerPart2.Header = header1;
        }

    }
}
