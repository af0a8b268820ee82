/*
 * Builds a landscape Word report from a GarrirexData object and writes it to a file. CreatePackage
 * stores the data in the reportData field and creates the package, and CreateParts then fills the
 * main document before adding footer and header parts. The body repeats a block for each
 * sub-service: the shared service header table, the sub-service table and one or more summary
 * charts, with a page break between blocks. The section properties refer to headers and footers by
 * the ids "rId1", "rId3" and "rId4", so these must match the ids given when the parts are added.
 */
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;

using System.Linq;
using System.Collections.Generic;

namespace ReportsGenerator.WordReports
{
    public partial class GarrirexReport
    {
        /// <summary>
        /// Assigned by CreatePackage and read by the other methods, so it must be set before
        /// CreateParts runs.
        /// </summary>
        GarrirexData reportData;

        // Creates a WordprocessingDocument.
        public void CreatePackage(string filePath, GarrirexData a)
        {
            reportData = a;
            // Disposing the package at the end of the using block closes it and writes it to
            // filePath.
            using (WordprocessingDocument package = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                CreateParts(package);
            }
        }


        // Adds child parts and generates content of the specified part.
        private void CreateParts(WordprocessingDocument document)
        {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            // This sets mainDocumentPart1.Document, which the Save call at the end of CreateParts
            // depends on.
            GenerateMainDocumentPart1Content(mainDocumentPart1);
            // One timestamp is taken and passed to both footers, so they show the same time.
            DateTime date = DateTime.Now;

            // Doc footers
            FooterPart footerPart = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footerPart, true, reportData.displayPageNumbers, date, null);
            // Relationship ids are scoped to each part, so this footer and the second footer can
            // both use "rId7" and "rId8".
            ImagePart footerImagePart = footerPart.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(footerImagePart);
            footerPart.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            HeaderPart headerPart = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart);
            FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPart2, true, reportData.displayPageNumbers, date, null);
            ImagePart footerImagePart2 = footerPart2.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(footerImagePart2);
            footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderFirstPage(headerPart2);

            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(reportData.reportTitle);
            document.MainDocumentPart.Document.Save();
        }

        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document1 = WordReportParts.GenerateStandardDocument();
            Body body1 = new Body();
            // Built once from the first code of the first sub-service, then cloned into every
            // block.
            Table servHead = GenerateServiceHeaderTable(reportData.services.FirstOrDefault().serviceCodes.FirstOrDefault());
            Paragraph space = WordParagraphs.GenerateSpaceParagraph();
            // KeepNext keeps each copy of the spacer on the same page as the element that follows
            // it.
            space.ParagraphProperties.KeepNext = new KeepNext();
            // imageID starts at 10000 and rises by one per chart, so each chart gets its own id.
            // cnt counts the finished blocks.
            UInt32Value imageID = 10000; int cnt = 0;
            foreach (GarrirexData.SubServiceStruct subserv in reportData.services)
            {
                // Cloning is needed because an OpenXml element can have only one parent, so the
                // shared table and spacer cannot be appended twice.
                body1.Append(servHead.CloneNode(true));
                body1.Append(space.CloneNode(true));
                body1.Append(GenerateSubServiceTable(subserv));
                body1.Append(space.CloneNode(true)); body1.Append(space.CloneNode(true));
                List<GarrirexData.SubServiceStruct> charts = new List<GarrirexData.SubServiceStruct>();
                // A sub-service with more than five codes is split by CompileChartData into
                // several charts. Five or fewer gives a single chart.
                if(subserv.serviceCodes.Count()>5)
                {
                    charts = CompileChartData(subserv);
                }
                else
                {
                    charts.Add(subserv);
                }
                foreach(GarrirexData.SubServiceStruct s in charts)
                {
                    body1.Append(GenerateSummaryChart(mainDocumentPart1, s, imageID));
                    imageID++;
                }
                body1.Append(WordParagraphs.GenerateSpaceParagraph());
                cnt++;
                // With three sub-services, page breaks follow only the first and second blocks, so
                // the document does not end with an empty page.
                if (cnt < reportData.services.Count())
                {
                    Paragraph parag = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
                    Run run = WordReportParts.GenerateStandardRun("16");
                    run.Append(new Break()
                    { Type = BreakValues.Page });
                    parag.Append(run);
                    body1.Append(parag);
                }
            }
            SectionProperties docSectionHF1 = new SectionProperties();
            HeaderReference docSectionHS1 = new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" };
            FooterReference docSectionH2 = new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" };
            FooterReference docSectionH3 = new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" };
            // 15840 by 12240 twips is 11 by 8.5 inches in landscape. The margins are 0.3 inch at
            // top and bottom and 0.5 inch at the sides.
            PageSize pageSize1 = new PageSize() { Width = (UInt32Value)15840U, Height = (UInt32Value)12240U, Orient = PageOrientationValues.Landscape };
            PageMargin pageMargin1 = new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U };
            docSectionHF1.Append(docSectionHS1);
            docSectionHF1.Append(docSectionH2);
            docSectionHF1.Append(docSectionH3);
            docSectionHF1.Append(pageSize1);
            docSectionHF1.Append(pageMargin1);

            // Appended after all content, because the body's last SectionProperties sets the
            // layout of the whole section.
            body1.Append(docSectionHF1);

            document1.Append(body1);
            mainDocumentPart1.Document = document1;
        }
    }
}
