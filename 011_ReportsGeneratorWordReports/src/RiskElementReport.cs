/*
 * Builds a Word .docx listing risk elements. CreatePackage stores the RiskElement data, fills
 * pageHeaderColumns and creates the file. CreateParts then adds the body, two headers and two
 * footers. The body holds one small table per risk, and each table uses the same column order and
 * widths as the table in the page header, so data cells line up under the titles. The header parts
 * read pageHeaderColumns, so it must be filled before CreateParts runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports {
    public class RiskElementReport {
        /// <summary>
        /// Column titles and widths for the table repeated in every page header; CreatePackage
        /// clears it first so reusing an instance does not stack columns from an earlier report.
        /// </summary>
        private List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
        private ReportsGenerator.DataLoading.RiskElement report;

        public void CreatePackage(string filePath, ReportsGenerator.DataLoading.RiskElement a) {
            report = a;
            pageHeaderColumns.Clear();
            //Create header
            if (report.headerColumns.Count > 0) {
                // Only header types that have an entry in headerText become columns, but
                // headerWidth is then indexed directly, so each such key must also exist there or
                // a KeyNotFoundException is thrown.
                foreach (string headerType in report.headerColumns) {
                    if (report.headerText.ContainsKey(headerType)) {
                        pageHeaderColumns.Add(new WordHeaders.HeaderValues(report.headerText[headerType], report.headerWidth[headerType]));
                    }
                }
            }
            else {
                // With no configured columns, three fixed titles are used; their widths sum to 100
                // (33.4 + 33.4 + 32.8) and match the fallback row widths used in
                // GenerateMainDocumentPart1Content.
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Risk Element", 33.4f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Type of Risk", 33.4f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Risk Level", 32.8f));
            }

            //Create parts
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document)) {
                CreateParts(document);
            }
        }

        /// <summary>
        /// The relationship ids given here must match the ones referenced by the section
        /// properties: rId1 and rId2 for headers, rId3 and rId4 for footers.
        /// </summary>
        private void CreateParts(WordprocessingDocument document) {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            // One timestamp is taken and passed to both footers so they print the same time.
            DateTime timestamp = DateTime.Now;

            FooterPart footerPartLandscape = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footerPartLandscape, false, report.reportData.displayPageNumbers, timestamp, null);

            // Relationship ids are scoped to their owning part, so each footer can use rId7 for
            // its image and rId8 for the external logo without clashing with the other footer or
            // the main part.
            ImagePart imagePart7 = footerPartLandscape.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart7);

            footerPartLandscape.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // rId1 is bound as the Default header and rId2 as the First-page header; both receive
            // identical content from GenerateHeaderDefault, so the pairing does not change the
            // output. The same holds for footers rId3 and rId4.
            HeaderPart headerPartLandscapeFirst = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPartLandscapeFirst);

            FooterPart footerPartLandscapeFirst = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPartLandscapeFirst, false, report.reportData.displayPageNumbers, timestamp, null);

            ImagePart imagePartLandscapeFirst7 = footerPartLandscapeFirst.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePartLandscapeFirst7);

            footerPartLandscapeFirst.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            HeaderPart headerPartLandscape = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPartLandscape);

            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            document.MainDocumentPart.Document.Save();
        }

        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1) {
            Document document1 = WordReportParts.GenerateStandardDocument();
            Body body1 = new Body();

            // Each risk becomes its own table appended to the body, in the order of
            // report.riskList.
            foreach (ReportsGenerator.DataLoading.RiskElement.riskElementStruct risk in report.riskList) {
                List<WordHeaders.HeaderValues> riskList = new List<WordHeaders.HeaderValues>();
                string elementText = string.Empty;
                if (report.headerColumns.Count > 0) {
                    foreach (string headerType in report.headerColumns) {
                        // The displayed title, not the header key, chooses which risk field fills
                        // the cell. A title other than the three literals adds no cell, so that
                        // row has fewer cells than the page header. For example, with keys a→"Risk
                        // Level" and b→"Notes", the header shows two columns but each row holds
                        // only risk.level.
                        if (report.headerText.TryGetValue(headerType, out elementText)) {
                            switch (elementText) {
                                case "Risk Element":
                                    riskList.Add(new WordHeaders.HeaderValues(risk.element, report.headerWidth[headerType]));
                                    break;
                                case "Type of Risk":
                                    riskList.Add(new WordHeaders.HeaderValues(risk.type, report.headerWidth[headerType]));
                                    break;
                                case "Risk Level":
                                    riskList.Add(new WordHeaders.HeaderValues(risk.level, report.headerWidth[headerType]));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    body1.Append(WordTables.GenerateVisitDataTable(riskList, 20));
                }
                else {
                    // Fallback widths mirror the default page header columns so the cells align.
                    riskList.Add(new WordHeaders.HeaderValues(risk.element, 33.4f));
                    riskList.Add(new WordHeaders.HeaderValues(risk.type, 33.4f));
                    riskList.Add(new WordHeaders.HeaderValues(risk.level, 32.8f));

                    body1.Append(WordTables.GenerateVisitDataTable(riskList, 20));
                }
            }

            // The section properties are appended after all tables, so they form the last child of
            // the body.
            SectionProperties sectionProperties1 = new SectionProperties();
            sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });
            sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" });
            sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
            sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" });
            // Sizes are in twentieths of a point: 12240 × 15840 is 8.5 × 11 inches, portrait;
            // margins of 720 are 0.5 inch and 432 is 0.3 inch.
            sectionProperties1.Append(new PageSize() { Width = 12240U, Height = 15840U, Orient = PageOrientationValues.Portrait });
            sectionProperties1.Append(new PageMargin() { Top = 432, Right = 720U, Bottom = 432, Left = 720U, Header = 720U, Footer = 720U });

            // TitlePage tells Word to use the First header and footer on page one and the Default
            // ones after it.
            sectionProperties1.Append(new TitlePage());

            body1.Append(sectionProperties1);

            document1.Append(body1);

            mainDocumentPart1.Document = document1;
        }

        private void GenerateHeaderDefault(HeaderPart headerPart2) {
            // Marking w14 and wp14 as ignorable requires those prefixes to be declared, which the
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

            // With a single office selected, its entry is read straight from dictOffices, so a
            // missing id throws; otherwise the literal "Office" is shown with the report title.
            if (report.officeData.onlyOfficeID != null) {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title));
            }
            else {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));
            }
            header1.Append(WordParagraphs.GenerateSpaceParagraph());
            // The column-title table sits in the header, so it repeats at the top of every page
            // above the per-risk tables.
            header1.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));
            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            headerPart2.Header = header1;
        }
    }
}
