/*
 * Builds a landscape Word document that lists attending providers, one small table per provider,
 * under a repeated header that shows the office, the report title and the column headings.
 * CreatePackage stores the data and builds the heading list, either from the configured columns or
 * from a fixed default set. It then creates the package and calls CreateParts. CreateParts writes
 * the body first, then two footers and two headers under fixed relationship ids that the body's
 * section properties point to. The report and pageHeaderColumns fields are shared state set in
 * CreatePackage, so every other method depends on it running first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReportsGenerator.DataLoading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public class AttendingProviderReport
    {
        /// <summary>
        /// Null until CreatePackage assigns it; every other method reads from it.
        /// </summary>
        private AttendingProvidersData report;
        /// <summary>
        /// Heading cells for the page header, read by GenerateHeaderDefault; cleared at the start
        /// of each CreatePackage call so reusing an instance does not pile up headings.
        /// </summary>
        private List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
        
        /// <summary>
        /// Entry point: fills the fields, then writes the whole document to filePath.
        /// </summary>
        public void CreatePackage(string filePath, AttendingProvidersData a)
        {
            report = a;
            pageHeaderColumns.Clear();
            // Configured columns keep their configured order; a column with no entry in headerText
            // gets no heading, and headerWidth must hold an entry for each column that does.
            if(report.headerColumns.Count > 0)
            {
                foreach (String c in report.headerColumns)
                {
                    if(report.headerText.ContainsKey(c))
                    {
                        pageHeaderColumns.Add(new WordHeaders.HeaderValues(report.headerText[c], report.headerWidth[c]));
                    }
                }
            }
            else
            {
                // Default headings used when no columns are configured; their widths add up to 100
                // (26.5 + 11.5 + 16 + 24 + 17 + 5).
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Provider Name", (float)26.5));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Provider ID", (float)11.5));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Specialty", (float)16));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Exam Type", (float)24));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Fee Schedule", (float)17));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Archived", (float)5));
            }
            // Disposing the package at the end of the using block writes the finished document to
            // filePath.
            using (WordprocessingDocument package = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(package);
            }
        }

        private void CreateParts(WordprocessingDocument document)
        {
            // The body is generated first because it sets mainDocumentPart1.Document, which the
            // Save call at the end needs.
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            // One timestamp is taken so both footers show the same time.
            DateTime now = DateTime.Now;

            // The ids rId1 to rId4 must match the HeaderReference and FooterReference ids written
            // into the section properties; changing one side alone breaks the link.
            FooterPart footer = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footer, true, report.reportData.displayPageNumbers, now);
            // Relationship ids are scoped to each part, so the second footer can reuse rId7 and
            // rId8 without clashing with the first.
            ImagePart footerImage = footer.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(footerImage);
            footer.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart1);

            // Second footer, built the same way as the first, registered under the id the section
            // properties use for even pages.
            FooterPart footer2 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footer2, true, report.reportData.displayPageNumbers, now);
            ImagePart footerImage2 = footer2.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(footerImage2);
            footer2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // Even-page header, identical to the default one.
            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart2);

            document.PackageProperties.Creator = "MIBEMEX\u00AE";
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            // Saves the main part's XML; the headers and footers were saved as they were
            // generated.
            document.MainDocumentPart.Document.Save();
        }

        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document = WordReportParts.GenerateStandardDocument();
            Body body = new Body();
            // Each provider becomes its own table appended to the body; an empty list leaves a
            // body holding only the section properties.
            foreach (AttendingProvidersData.attendingProviderStruct attendingProvider in report.attendingProviderList)
            {
                List<WordHeaders.HeaderValues> providerValues = new List<WordHeaders.HeaderValues>();

                // With configured columns, the heading text rather than the column key decides
                // which provider field fills each cell.
                if (report.headerColumns.Count > 0)
                {
                    foreach (String c in report.headerColumns)
                    {
                        if (report.headerText.TryGetValue(c, out string value))
                        {
                            if (value == "Provider Name")
                            {
                                // Joins the name as "last, first", falling back to whichever part
                                // is non-empty; e.g. lastName "" and firstName "Ann" gives "Ann".
                                // The width is always looked up under the key "FirstName",
                                // whatever c is.
                                if (attendingProvider.lastName.Count() < 1)
                                {
                                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.firstName, report.headerWidth["FirstName"]));
                                }
                                else if (attendingProvider.firstName.Count() < 1)
                                {
                                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.lastName, report.headerWidth["FirstName"]));
                                }
                                else providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.lastName + ", " + attendingProvider.firstName,
                                                                                            report.headerWidth["FirstName"]));
                            }
                            else if (value == "Exam Type")
                            {
                                // Any heading text not matched by one of these branches adds no
                                // cell, so such a row has fewer cells than the heading table.
                                providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.defaultExamType, report.headerWidth[c]));
                            }

                            else if (value == "Fee Schedule")
                            {
                                providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.defaultFeeSchedule, report.headerWidth[c]));
                            }
                            else if (value == "Provider ID")
                            {
                                providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.ID, report.headerWidth[c]));
                            }
                            else if (value == "Specialty")
                            {
                                providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.specialty, report.headerWidth[c]));
                            }
                            else if (value == "Archived")
                            {
                                providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.archived.ToString(), report.headerWidth[c]));
                            }
                        }
                    }
                    // Rows built from configured columns pass 20 to the table builder, while the
                    // default layout below passes 18.
                    body.Append(WordTables.GenerateVisitDataTable(providerValues, 20));
                }
                else
                {
                    // Default layout: six fixed cells in the same order as the default headings.
                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.lastName + ", " + attendingProvider.firstName, (float)27.7));
                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.ID.ToString(), (float)11.8));
                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.specialty.ToString(), (float)16.3));
                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.defaultExamType.ToString(), (float)24.9));
                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.defaultFeeSchedule.ToString(), (float)17.4));
                    providerValues.Add(new WordHeaders.HeaderValues(attendingProvider.archived.ToString(), (float)5));

                    body.Append(WordTables.GenerateVisitDataTable(providerValues, 18));
                }
            }

            // Sizes are in twentieths of a point: 15840 by 12240 is 11 by 8.5 inches in landscape,
            // and the margins are 0.3 inch top and bottom and 0.5 inch at the sides.
            SectionProperties sectionProperties = new SectionProperties();
            // Default and even pages are given identical headers and footers, so every page looks
            // the same whichever one Word applies.
            sectionProperties.Append(new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });
            sectionProperties.Append(new HeaderReference() { Type = HeaderFooterValues.Even, Id = "rId2" });
            sectionProperties.Append(new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
            sectionProperties.Append(new FooterReference() { Type = HeaderFooterValues.Even, Id = "rId4" });
            sectionProperties.Append(new PageSize() { Width = (UInt32Value)15840U, Height = (UInt32Value)12240U, Orient = PageOrientationValues.Landscape });
            sectionProperties.Append(new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U });
            sectionProperties.Append(new Columns() { Space = "720" });
            // TitlePage is off, so the first page uses the same header and footer as other pages.
            sectionProperties.Append(new TitlePage() { Val = false });
            sectionProperties.Append(new DocGrid() { LinePitch = 360 });

            // The section properties are appended after all the tables so that they end up as the
            // body's last child.
            body.Append(sectionProperties);
            document.Append(body);
            mainDocumentPart1.Document = document;
        }

        /// <summary>
        /// Builds a page header holding the office and title table, a spacer, the column heading
        /// table and another spacer.
        /// </summary>
        private void GenerateHeaderDefault(HeaderPart headerPart1)
        {
            // Marking w14 and wp14 as ignorable lets readers that do not know those namespaces
            // skip their content instead of rejecting the part.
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

            // When one office is selected, its entry in dictOffices supplies the name shown;
            // otherwise the generic text "Office" is shown.
            if(report.officeData.onlyOfficeID != null)
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title));
            }
            else
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));
            }
            header1.Append(WordParagraphs.GenerateSpaceParagraph());
            // Uses the heading list built in CreatePackage, so the headings on every page match
            // the configured or default columns of the rows.
            header1.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));
            header1.Append(WordParagraphs.GenerateSpaceParagraph());
            headerPart1.Header = header1;
        }
    }
}
