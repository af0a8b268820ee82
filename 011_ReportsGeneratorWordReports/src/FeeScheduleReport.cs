/*
 * Writes a landscape Word file that lists fee schedule entries, one small table per entry, using
 * the Open XML SDK. CreatePackage stores the data and first builds pageHeaderColumns, the column
 * captions and widths. It then creates the package, and CreateParts adds the main document, two
 * footers that carry a logo image, and two headers. The headers show those captions, so
 * pageHeaderColumns must be filled before CreateParts runs. GenerateMainDocumentPart1Content links
 * the parts to the page through the relationship ids rId1 to rId4, which must match the ids used
 * in CreateParts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ReportsGenerator;
using ReportsGenerator.DataLoading;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using d = DocumentFormat.OpenXml.Drawing;
using dw = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using m = DocumentFormat.OpenXml.Math;
using pic = DocumentFormat.OpenXml.Drawing.Pictures;
using x = DocumentFormat.OpenXml;
using xm = DocumentFormat.OpenXml.Math;
using a14 = DocumentFormat.OpenXml.Office2010.Drawing;
using w = DocumentFormat.OpenXml.Wordprocessing;
using w10 = DocumentFormat.OpenXml.Office2010.Word;
using w14 = DocumentFormat.OpenXml.Office2010.Word;
using w15 = DocumentFormat.OpenXml.Office2013.Word;
using wp = DocumentFormat.OpenXml.Drawing.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Writes one fee schedule document per call. pageHeaderColumns is cleared and filled by
    /// CreatePackage.
    /// </summary>
    public class FeeScheduleReport
    {
        /// <summary>
        /// Assigned only by CreatePackage; every other method reads it, so they work only after
        /// CreatePackage has set it.
        /// </summary>
        private FeeScheduleData report;
        /// <summary>
        /// Built with the same headerColumns order and headerText lookup as the row cells, so
        /// captions line up with the data they label in the custom layout.
        /// </summary>
        private List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
        public void CreatePackage(string filePath, FeeScheduleData a)
        {
            this.report = a;
            pageHeaderColumns.Clear();
            // A configured column missing from headerText is skipped; one present there must also
            // be in headerWidth, or the indexer throws KeyNotFoundException.
            if (report.headerColumns.Count > 0)
            {
                foreach (var column in report.headerColumns)
                {
                    if (report.headerText.ContainsKey(column))
                        pageHeaderColumns.Add(new WordHeaders.HeaderValues(report.headerText[column], report.headerWidth[column]));
                }
            }
            else
            {
                // With no configured columns the header uses ten fixed captions of width 10 each,
                // totalling 100.
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Code", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Facility Fee", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Non Facility Fee", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Work RVU", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Facility PE-RVU", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Facility Total RVU", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Non Facility PE-RVU", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Non Facility Total RVU", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Malpractice RVU", 10f));
                pageHeaderColumns.Add(new WordHeaders.HeaderValues("Modifier", 10f));
            }

            // Disposing the document at the end of the using block saves and closes the package on
            // disk.
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(document);
            }
        }


        /// <summary>
        /// Adds the main part first so the header and footer parts can be attached to it under the
        /// ids the section properties refer to.
        /// </summary>
        private void CreateParts(WordprocessingDocument document)
        {
            var mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            // Read once so both footers show the same time.
            var curTime = DateTime.Now;

            // rId3 is the default footer and rId4 the first-page footer. rId7 and rId8 are scoped
            // to each footer part, so the second footer can reuse them without a clash.
            var footerPart3 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footerPart3, false, report.reportData.displayPageNumbers, curTime, null);
            WordFooter.GenerateFooterImagePart(footerPart3.AddNewPart<ImagePart>("image/png", "rId7"));
            footerPart3.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");
            // rId1 and rId2 are the default and first-page headers; both get identical content
            // from GenerateHeaderDefault.
            var headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart1);

            var footerPart4 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPart4, false, report.reportData.displayPageNumbers, curTime, null);
            WordFooter.GenerateFooterImagePart(footerPart4.AddNewPart<ImagePart>("image/png", "rId7"));
            footerPart4.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");
            var headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart2);

            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);
            // Saves the main document XML; the package as a whole is written when CreatePackage
            // disposes the document.
            document.MainDocumentPart.Document.Save();
        }


        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document1 = WordReportParts.GenerateStandardDocument();
            Body body1 = new Body();

            // Each entry becomes its own table appended to the body. An empty list leaves a body
            // holding only the section properties, though the headers still show the captions.
            foreach (var result in report.feeScheduleList)
            {
                // Page header values
                List<WordHeaders.HeaderValues> dataHeaderValues = new List<WordHeaders.HeaderValues>();

                // Page columns
                string l1HeaderText = string.Empty;
                // The row cells follow headerColumns order, and the caption text picks the field.
                // A caption that matches no case adds no cell for that row.
                if (report.headerColumns.Count > 0)
                {
                    foreach (var column in report.headerColumns)
                    {
                        if (report.headerText.TryGetValue(column, out string currentValue))
                        {
                            switch (currentValue)
                            {
                                case "Code":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.code,report.headerWidth[column]));
                                    break;
                                case "Facility Fee":
                                    // Fees get a "$" prefix and culture-dependent ToString, e.g.
                                    // 12.5 becomes "$12.5". The RVU columns have no prefix.
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues("$" + result.facilityFee.ToString(), report.headerWidth[column]));
                                    break;
                                case "Non Facility Fee":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues("$" + result.nonFacilityFee.ToString(), report.headerWidth[column]));
                                    break;
                                case "Work RVU":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.workRVU.ToString(), report.headerWidth[column]));
                                    break;
                                case "Facility PE-RVU":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.facilityPERVU.ToString(), report.headerWidth[column]));
                                    break;
                                case "Facility Total RVU":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.facilityTotalRVU.ToString(), report.headerWidth[column]));
                                    break;
                                case "Non Facility PE-RVU":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.nonFacilityPERVU.ToString(), report.headerWidth[column]));
                                    break;
                                case "Non Facility Total RVU":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.nonFacilityTotalRVU.ToString(), report.headerWidth[column]));
                                    break;
                                case "Malpractice RVU":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.malpracticeRVU.ToString(), report.headerWidth[column]));
                                    break;
                                case "Modifier":
                                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.modifier, report.headerWidth[column]));
                                    break;
                            }
                            
                        }

                    }

                    // Built from the cells of this row only, so each entry is a separate table.
                    var DataTable = WordTables.GenerateVisitDataTable(dataHeaderValues, 20);
                    body1.Append(DataTable);

                }
                else
                {
                    // The fixed layout uses ten cells whose widths sum to 100.
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.code, 6.9f));
                    // This layout adds no "$" to the fee values.
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.facilityFee.ToString(), 9.2f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.nonFacilityFee.ToString(), 10.7f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.workRVU.ToString(), 9.3f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.facilityPERVU.ToString(), 10.6f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.facilityTotalRVU.ToString(), 12.0f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.nonFacilityPERVU.ToString(), 13.6f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.nonFacilityTotalRVU.ToString(), 13.7f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.malpracticeRVU.ToString(), 10.7f));
                    dataHeaderValues.Add(new WordHeaders.HeaderValues(result.modifier, 3.3f));

                    var visionProviderDataTable = WordTables.GenerateVisitDataTable(dataHeaderValues, 17);
                    // Walks fixed child positions inside the generated table to reach a properties
                    // element, then swaps its second child for a red Color. This depends on the
                    // exact structure WordTables.GenerateVisitDataTable returns; a change there
                    // shifts these indices or makes ElementAt throw.
                    visionProviderDataTable.ElementAt(2).ElementAt(1).ElementAt(1).ElementAt(1).ElementAt(0).ReplaceChild<OpenXmlElement>(new w.Color() { Val = "FF0000" }, visionProviderDataTable.ElementAt(2).ElementAt(1).ElementAt(1).ElementAt(1).ElementAt(0).ElementAt(1));
                    // Both inserts go at index 1, and Bold is inserted last. The result is Bold,
                    // then BoldComplexScript, then Color, which is the order the schema expects
                    // for these run properties.
                    visionProviderDataTable.ElementAt(2).ElementAt(1).ElementAt(1).ElementAt(1).ElementAt(0).InsertAt<w.BoldComplexScript>(new w.BoldComplexScript(), 1);
                    visionProviderDataTable.ElementAt(2).ElementAt(1).ElementAt(1).ElementAt(1).ElementAt(0).InsertAt<w.Bold>(new w.Bold(), 1);
                    body1.Append(visionProviderDataTable);
                } 
            }

            // Section properties must be the last child of the body, so they are appended after
            // all tables.
            SectionProperties sectionProperties1 = new SectionProperties();
            sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });
            // The First references apply only because TitlePage is appended below, which gives
            // page one its own header and footer.
            sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" });
            sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
            sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" });
            // Landscape Letter, in twentieths of a point.
            sectionProperties1.Append(new PageSize() { Width = (UInt32Value)15840U, Height = (UInt32Value)12240U, Orient = PageOrientationValues.Landscape });
            // Values are in twentieths of a point: 432 is 0.3 inch top and bottom, 720 is 0.5 inch
            // at the sides and for the header and footer distance.
            sectionProperties1.Append(new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U });
            sectionProperties1.Append(new Columns() { Space = "720" });
            sectionProperties1.Append(new TitlePage());
            sectionProperties1.Append(new DocGrid() { LinePitch = 360 });

            body1.Append(sectionProperties1);
            document1.Append(body1);
            mainDocumentPart1.Document = document1;
        }


        // Generates content of headerPart1.
        private void GenerateHeaderDefault(HeaderPart headerPart2)
        {
            // Marks the w14 and wp14 prefixes as ignorable, so readers that lack those extensions
            // skip them. Both prefixes are declared below, which the Ignorable list requires.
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

            // With a single office selected, its entry from dictOffices titles the header, and the
            // id must exist there or the lookup throws. Otherwise a generic "Office" label is
            // shown.
            if (report.officeData.onlyOfficeID != null)
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title));
            }
            else
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));
            }

            // Generate another space paragraph
            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            // Placing the captions in the header repeats them at the top of every page above the
            // per-entry tables.
            header1.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));

            // Generate another space paragraph
            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            // Called for both header parts, each time with a new Header element, so the two parts
            // hold separate but identical content.
            headerPart2.Header = header1;
        }
    }
}
