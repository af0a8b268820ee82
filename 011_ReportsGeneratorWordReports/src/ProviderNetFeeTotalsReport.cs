/*
 * Builds a landscape Word report of provider visits and fee totals. CreatePackage stores the data,
 * sets the RVU and fee-difference flags, and builds the page-header column list. It then creates
 * the package and hands it to CreateParts, which fills the body and adds the headers and footers.
 * The body code and the header code both read those flags and that column list, so the body's
 * visit rows line up under the header columns. Part relationship ids are fixed strings that the
 * body's section properties refer to.
 */
namespace ReportsGenerator.WordReports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Wordprocessing;
    using ReportsGenerator.DataLoading;
    using static ReportsGenerator.DataLoading.OfficeInformation;
    using static WordHeaders;

    /// <summary>
    /// Provider Net Fee Totals Report.
    /// </summary>
    public partial class providerNetFeeTotalsReport
    {
        /// <summary>
        /// Report data set by CreatePackage; the generation methods below read it and expect it to
        /// be set first.
        /// </summary>
        private providerNetFeeTotalsData report;
        /// <summary>
        /// Adds the provider and user RVU columns to the header and rows, and turns on the RVU
        /// parts of the summaries.
        /// </summary>
        private bool displayRVUs = false;
        /// <summary>
        /// Adds the fee-difference column and turns on the difference parts of the summaries.
        /// </summary>
        private bool displayFeeDifference = false;
        /// <summary>
        /// Header column titles and widths in display order. Each visit row built in
        /// GenerateMainDocumentPart1Content must use the same order and widths so its cells line up
        /// under these titles.
        /// </summary>
        private List<HeaderValues> pageHeaderColumns = new List<HeaderValues>();

        /// <summary>
        /// Create a Provider Net Fee Total Report.
        /// </summary>
        /// <param name="filePath">file path.</param>
        /// <param name="providerNetFeeData">Provider Net Fee Data.</param>
        public void CreatePackage(string filePath, providerNetFeeTotalsData providerNetFeeData)
        {
            this.report = providerNetFeeData;
            // A null setting leaves the flag as it was: false on a new instance, or whatever an
            // earlier call on the same instance set.
            if (this.report.reportData.displayWorkRVUTotals != null)
            {
                if ((bool)this.report.reportData.displayWorkRVUTotals == true)
                {
                    this.displayRVUs = true;
                }
                else
                {
                    this.displayRVUs = false;
                }
            }

            if (this.report.reportData.displayFeeDifference != null)
            {
                if ((bool)this.report.reportData.displayFeeDifference == true)
                {
                    this.displayFeeDifference = true;
                }
                else
                {
                    this.displayFeeDifference = false;
                }
            }

            // Cleared so calling CreatePackage again on the same instance does not repeat columns.
            // The ten base widths add up to 82. RVUs add 12 for a total of 94, the difference
            // column adds 6 for 88, and both give 100.
            this.pageHeaderColumns.Clear();
            this.pageHeaderColumns.Add(new HeaderValues("Patient ID", 10));
            this.pageHeaderColumns.Add(new HeaderValues("Patient", 14));
            this.pageHeaderColumns.Add(new HeaderValues("Visit Date", 7));
            this.pageHeaderColumns.Add(new HeaderValues("Service Type", 20.7f));
            this.pageHeaderColumns.Add(new HeaderValues("Rev Code", 7.5f));
            this.pageHeaderColumns.Add(new HeaderValues("DC", 4));
            this.pageHeaderColumns.Add(new HeaderValues("IT", 3.6f));
            this.pageHeaderColumns.Add(new HeaderValues("TP", 3.5f));
            this.pageHeaderColumns.Add(new HeaderValues("Prov Code", 7.5f));
            this.pageHeaderColumns.Add(new HeaderValues("Var", 4.2f));

            if (this.displayRVUs)
            {
                this.pageHeaderColumns.Add(new HeaderValues("Prov RVU", 6));
                this.pageHeaderColumns.Add(new HeaderValues("User RVU", 6));
            }

            if (this.displayFeeDifference == true)
            {
                this.pageHeaderColumns.Add(new HeaderValues("Diff", 6));
            }

            // Disposing the document at the end of the using block writes the package to filePath.
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                this.CreateParts(document);
            }
        }

        /// Generates the initial word report file with all of the parts.
        private void CreateParts(WordprocessingDocument document)
        {
            // The body is generated first; its section properties name the header and footer ids
            // created below.
            MainDocumentPart mainDocumentPart = document.AddMainDocumentPart();
            this.GenerateMainDocumentPart1Content(mainDocumentPart);
            // Taken once so both footers show the same timestamp.
            DateTime now = DateTime.Now;

            // The ids rId3, rId4, rId1 and rId2 must match the FooterReference and HeaderReference
            // ids in the section properties, or Word cannot resolve them.
            FooterPart footer1 = mainDocumentPart.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footer1, true, this.report.reportData.displayPageNumbers, now, null);
            // Relationship ids belong to their source part, so each footer can reuse rId7 and rId8
            // for its own image part and external logo link.
            ImagePart imagePart1 = footer1.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart1);

            footer1.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // The default and first-page headers get the same content from GenerateHeaderDefault.
            HeaderPart headerPart1 = mainDocumentPart.AddNewPart<HeaderPart>("rId1");
            this.GenerateHeaderDefault(headerPart1);

            FooterPart footer2 = mainDocumentPart.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footer2, true, this.report.reportData.displayPageNumbers, now, null);
            ImagePart imagePart2 = footer2.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart2);

            footer2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            HeaderPart headerPart2 = mainDocumentPart.AddNewPart<HeaderPart>("rId2");
            this.GenerateHeaderDefault(headerPart2);
            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(this.report.reportData.title);

            document.MainDocumentPart.Document.Save();
        }

        /// <summary>
        /// Builds the body in this order: per-office tables of providers and visits, overall
        /// totals, optional charts, summary comments, then section properties. The result is set as
        /// the main document.
        /// </summary>
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document1 = WordReportParts.GenerateStandardDocument();
            Body body1 = new Body();

            foreach (var eachOffice in this.report.officeData.dictOffices)
            {
                // The office banner appears only when there are several offices. With one office
                // its name is shown in the page header instead.
                if (this.report.officeData.dictOffices.Count > 1)
                {
                    body1.Append(WordTables.GenerateOfficeTable(eachOffice.Value, "232369", "C5D9F1"));
                    body1.Append(WordParagraphs.GenerateSpaceParagraph());
                }

                foreach (providerNetFeeTotalsData.providerTotalsClass eachProvider in eachOffice.Value.providerVisitList)
                {
                    Table providerVisitTable = this.GenerateProviderTable();
                    // The indexes depend on the layout GenerateProviderTable returns. Child 2,
                    // then its child 1, takes the provider title; child 3 takes the visit rows;
                    // child 4 takes the totals summary.
                    providerVisitTable.ElementAt(2).ElementAt(1).Append(
                        WordParagraphs.GenerateProviderTitleParagraph(new Text { Space = SpaceProcessingModeValues.Preserve, Text = eachProvider.providerName }, "232369", "B0C4DF"));

                    foreach (LoadVisitData eachProviderVisit in eachProvider.visitList)
                    {
                        // Values and widths follow the order of pageHeaderColumns, including the
                        // same optional columns under the same flags.
                        List<HeaderValues> reportValues = new List<HeaderValues>();
                        reportValues.Add(new HeaderValues(eachProviderVisit.patientID, 10));
                        reportValues.Add(new HeaderValues(eachProviderVisit.patient, 14));
                        reportValues.Add(new HeaderValues(eachProviderVisit.visitDate, 7));
                        reportValues.Add(new HeaderValues(eachProviderVisit.serviceType, 20.7f));
                        reportValues.Add(new HeaderValues(eachProviderVisit.ReviewerCode, 7.5f));
                        reportValues.Add(new HeaderValues(eachProviderVisit.DC, 4));
                        reportValues.Add(new HeaderValues(eachProviderVisit.incidentTo, 3.6f));
                        reportValues.Add(new HeaderValues(eachProviderVisit.teachingPhysicianCode, 3.5f));
                        reportValues.Add(new HeaderValues(eachProviderVisit.ProviderCode, 7.5f));
                        reportValues.Add(new HeaderValues(eachProviderVisit.variance, 4.2f));

                        if (this.displayRVUs)
                        {
                            reportValues.Add(new HeaderValues(eachProviderVisit.providerRVU.ToString(), 6));
                            reportValues.Add(new HeaderValues(eachProviderVisit.userRVU.ToString(), 6));
                        }

                        if (this.displayFeeDifference)
                        {
                            reportValues.Add(new HeaderValues(WordReportUtilities.DisplayAsMoney(eachProviderVisit.feeDifference), 6));
                        }

                        // The row stripe color is chosen from the visit's sick and preventative
                        // flags.
                        string stripeColor = WordReportUtilities.GetVisitColor(eachProviderVisit.isSickVisit, eachProviderVisit.isPreventativeVisit, true);
                        providerVisitTable.ElementAt(3).ElementAt(1).Append(WordTables.GenerateVisitDataTable(reportValues, stripeColor));
                    }

                    providerVisitTable.ElementAt(3).ElementAt(1).Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));
                    // Uses the provider's precomputed totals; the code does not add them up from
                    // the visit rows.
                    providerNetFeeTotalsReport.ProviderTotals visitTotals = new providerNetFeeTotalsReport.ProviderTotals
                    {
                        providerRVUs = eachProvider.providerRVUsTotal,
                        userRVUs = eachProvider.userRVUsTotal,
                        difference = eachProvider.feeDifferenceTotal,
                    };

                    providerVisitTable.ElementAt(4).ElementAt(1).Append(GenerateProviderSummary(visitTotals, this.displayRVUs, this.displayFeeDifference));
                    providerVisitTable.ElementAt(4).ElementAt(1).Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));

                    body1.Append(providerVisitTable);
                    body1.Append(WordParagraphs.GenerateSpaceParagraph());
                    body1.Append(WordParagraphs.GenerateSpaceParagraph());
                }
            }

            // The overall summary is skipped when neither RVUs nor fee difference are shown,
            // because it would have nothing to display.
            if (this.displayRVUs || this.displayFeeDifference)
            {
                providerNetFeeTotalsReport.ProviderTotals reportTotals = new providerNetFeeTotalsReport.ProviderTotals
                {
                    providerRVUs = (double)this.report.reportData.providerRVUTotal,
                    userRVUs = (double)this.report.reportData.userRVUTotal,
                    difference = this.report.reportData.totalFeeDifference,
                };

                body1.Append(GenerateReportSummary(reportTotals, this.displayRVUs, this.displayFeeDifference));
            }

            body1.Append(WordParagraphs.GenerateSpaceParagraph());
            body1.Append(WordParagraphs.GenerateSpaceParagraph());

            // A null graph setting counts as false.
            if ((this.report.reportData.displayGraph != null) && (this.report.reportData.displayGraph == true))
            {
                List<List<GraphData>> graphDataSets = this.CompileChartData(this.report.allProviderVisitsAndTotals);

                // Each chart gets a starting id 2 higher than the one before. Three charts start
                // at 10000, 10002 and 10004.
                UInt32Value idStart = 10000;

                foreach (var eachGraphData in graphDataSets)
                {
                    body1.Append(this.GenerateSummaryChart(mainDocumentPart1, eachGraphData, idStart));
                    idStart += 2;
                }
            }

            // The summary comments title and paragraph are added whether or not there are totals
            // or charts.
            body1.Append(WordParagraphs.GenerateSummaryCommentsTitle());
            body1.Append(WordParagraphs.GenerateSummaryCommentsParagraph(this.report.summaryComments));

            SectionProperties sectionProperties1 = new SectionProperties();
            HeaderReference headerReference1 = new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" };
            // The First references give page one its own header and footer (rId2, rId4); other
            // pages use the Default ones (rId1, rId3).
            HeaderReference headerReference2 = new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" };

            FooterReference footerReference1 = new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" };
            FooterReference footerReference2 = new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" };

            // Sizes are in twentieths of a point. 15840 by 12240 is an 11 by 8.5 inch landscape
            // page; 432 gives 0.3 inch top and bottom margins and 720 gives half-inch sides and
            // header and footer distances.
            PageSize pageSize1 = new PageSize() { Width = (UInt32Value)15840U, Height = (UInt32Value)12240U, Orient = PageOrientationValues.Landscape };
            PageMargin pageMargin1 = new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U };
            // Without TitlePage, Word ignores the First header and footer references.
            TitlePage titlePage1 = new TitlePage();

            // The children follow the schema order: header references, footer references, page
            // size, margins, then title page.
            sectionProperties1.Append(headerReference1);
            sectionProperties1.Append(headerReference2);

            sectionProperties1.Append(footerReference1);
            sectionProperties1.Append(footerReference2);

            sectionProperties1.Append(pageSize1);
            sectionProperties1.Append(pageMargin1);
            sectionProperties1.Append(titlePage1);

            // The section properties go last in the body, after all content, as the body-level
            // section properties of the document.
            body1.Append(sectionProperties1);
            document1.Append(body1);

            mainDocumentPart1.Document = document1;
        }

        /// <summary>
        /// Builds the header used on every page: an office banner, a spacer, the column-title table
        /// from pageHeaderColumns, and a spacer. CreatePackage must fill pageHeaderColumns before
        /// this runs.
        /// </summary>
        private void GenerateHeaderDefault(HeaderPart headerPart1)
        {
            // The prefixes listed as ignorable, w14 and wp14, must also be declared below for the
            // markup to be valid.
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

            // Several offices get a generic label. A single known office id is looked up in
            // dictOffices, which throws if the id is not a key. With no id, a plain label is used.
            if (this.report.officeData.dictOffices.Count > 1)
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable("Multiple Offices", this.report.reportData));
            }
            else if (this.report.officeData.onlyOfficeID != null)
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(this.report.officeData.dictOffices[this.report.officeData.onlyOfficeID], this.report.reportData));
            }
            else
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", this.report.reportData));
            }

            header1.Append(WordParagraphs.GenerateSpaceParagraph());
            // Putting the column titles in the page header repeats them on every page above the
            // visit rows.
            header1.Append(WordHeaders.GeneratePageHeaderTable(this.pageHeaderColumns));
            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            headerPart1.Header = header1;
        }
    }
}
