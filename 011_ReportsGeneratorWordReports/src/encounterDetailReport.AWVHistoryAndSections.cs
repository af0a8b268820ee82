/*
 * Builds parts of the encounter detail Word report: the Annual Wellness Visit history block, a
 * "Reason Unobtainable" paragraph, and the section properties and page headers for the cover
 * section and for each later section. GenerateAWVHistory appends labelled list paragraphs to the
 * body through GenerateIPPEHistoryListParagraph, with labels and the set of items chosen by
 * whether the visit is initial. Each section builder adds new HeaderPart objects to the main
 * document part and fills them with GenerateHeader. It then returns SectionProperties that point
 * at those parts by relationship id. GenerateHeader reads the shared report.officeData to pick
 * which office table tops each page.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using Drawing = DocumentFormat.OpenXml.Drawing;
using WP = DocumentFormat.OpenXml.Drawing.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// The call order here fixes the order of paragraphs in the body; the label for each list
        /// comes from the visit type, e.g. isInitialVisit true gives "Establish Medical/Family
        /// History" and false gives "Update Medical/Family History".
        /// </summary>
        private void GenerateAWVHistory(Body bodyContent, encounterDetailData.AWVListsStruct AWVListsStruct, bool isInitialVisit)
        {
            // Annual Wellness Visit History
            string verb1;
            string prefix;
            // verb1 and prefix are always set together so that every label below reads
            // consistently as either an establishing or an updating visit.
            if (isInitialVisit)
            {
                verb1 = "Establish";
                prefix = "Health Risk Assessment";
            }
            else
            {
                verb1 = "Update";
                prefix = "Update Health Risk Assessment";
            }

            GenerateIPPEHistoryListParagraph(prefix, AWVListsStruct.HealthRiskAssessmentList, bodyContent);
            GenerateIPPEHistoryListParagraph(verb1 + " Medical/Family History", AWVListsStruct.EstablishMedicalFamilyHistoryList, bodyContent);
            // The depression and functional ability items appear only on initial visits, so an
            // initial visit writes ten list paragraphs and a follow-up visit writes eight.
            if (isInitialVisit == true)
            {
                GenerateIPPEHistoryListParagraph("Review Potential Risk Factors for Depression", AWVListsStruct.PotentialRiskFacorsList, bodyContent);
                GenerateIPPEHistoryListParagraph("Review Functional Ability and Level of Safety", AWVListsStruct.FunctionalAbilityLevelSafetyList, bodyContent);
            }
            GenerateIPPEHistoryListParagraph("Assessment", AWVListsStruct.AssessmentList, bodyContent);
            GenerateIPPEHistoryListParagraph(verb1 + " List of Providers and Suppliers", AWVListsStruct.ProvidersAndSuppliersList, bodyContent);
            GenerateIPPEHistoryListParagraph("Detection of Cognitive Impairment", AWVListsStruct.CognitiveImpairmentList, bodyContent);
            GenerateIPPEHistoryListParagraph(verb1 + " Written Screening Schedule", AWVListsStruct.CounselBeneficiaryList, bodyContent);
            GenerateIPPEHistoryListParagraph(verb1 + " List of Risk Factors and Conditions", AWVListsStruct.RiskFactorsAndConditionsList, bodyContent);
            GenerateIPPEHistoryListParagraph("Furnish Personalized Health Advice and Referral", AWVListsStruct.PersonalizedHealthAdviceList, bodyContent);
            // The trailing space paragraph separates the history block from whatever is appended
            // to the body next.
            bodyContent.Append(WordParagraphs.GenerateSpaceParagraph());
        }



        /// <summary>
        /// Returns a detached paragraph holding a bold label run followed by a plain run with the
        /// reason; both runs share size and colour and differ only in the bold flag.
        /// </summary>
        private Paragraph GenerateHistoryUnobtainableParagraph(string reason)
        {
            Paragraph result = WordParagraphs.GenerateStandardParagraph("240", "120", "0");
            // This relies on GenerateStandardParagraph having created ParagraphProperties, since a
            // null there would throw; the left indent of 300 is in twentieths of a point, about
            // 0.21 inch.
            result.ParagraphProperties.Indentation = new Indentation()
            {
                Left = "300"
            };

            Run labelRun = WordReportParts.GenerateStandardRun("16", true, "000000", 1);
            // Preserve keeps the two trailing spaces after the colon, which Word would otherwise
            // trim, so the reason does not run into the label.
            labelRun.Append(new OpenXmlElement[1]
                        {
                            new Text ("Reason Unobtainable:  ") {Space = SpaceProcessingModeValues.Preserve}
                        });

            Run reasonRun = WordReportParts.GenerateStandardRun("16", false, "000000", 1);
            reasonRun.Append(new OpenXmlElement[1]
                        {
                            new Text (reason) {Space = SpaceProcessingModeValues.Preserve}
                        });

            result.Append(labelRun);
            result.Append(reasonRun);
            return result;
        }


        /// <summary>
        /// first report section is the cover page
        /// </summary>
        /// <param name="mainDocumentPart1"></param>
        /// <param name="visit"></param>
        /// <param name="sectionCounter"></param>
        /// <param name="currentOffice"></param>
        /// <returns></returns>
        private SectionProperties GenerateFirstReportSection(MainDocumentPart mainDocumentPart1, encounterDetailData.visitStruct visit, int sectionCounter,
            OfficeInformation.officeData currentOffice)
        {
            // Create the header of the document
            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>();
            // Two header parts with identical content are created: the first serves as the default
            // header and the second as the first-page header.
            GenerateHeader(headerPart1, visit, currentOffice);

            // Create the first page header of the document
            HeaderPart footerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>();
            // A first-page header only takes effect because TitlePage is appended at the end of
            // these properties; without it Word would show the default header on the cover page
            // too.
            GenerateHeader(footerPart1, visit, currentOffice);


            SectionProperties sectionProperties1 = new SectionProperties();
            // Header references use the relationship ids that AddNewPart assigned above, so they
            // always resolve to the parts just created.
            HeaderReference headerReference2 = new HeaderReference() { Type = HeaderFooterValues.First, Id = mainDocumentPart1.GetIdOfPart(footerPart1) };
            HeaderReference headerReference1 = new HeaderReference() { Type = HeaderFooterValues.Default, Id = mainDocumentPart1.GetIdOfPart(headerPart1) };
            // These footer ids are fixed strings and no footer part is created here, so they
            // resolve only if the main document part already holds relationships with exactly
            // these ids.
            FooterReference footerReference1 = new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" };
            FooterReference footerReference2 = new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" };
            // Children are appended in the order the sectPr schema requires (references, type,
            // page size, margins, title page); reordering these appends can make the document
            // invalid.
            sectionProperties1.Append(headerReference2);
            sectionProperties1.Append(headerReference1);
            sectionProperties1.Append(footerReference1);
            sectionProperties1.Append(footerReference2);

            // NextPage makes the section start on a new page.
            SectionType sectionType1 = new SectionType() { Val = SectionMarkValues.NextPage };
            sectionProperties1.Append(sectionType1);

            // PageSize PageMargin
            var PageSize1 = new PageSize() { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U, Orient = PageOrientationValues.Portrait };
            // 12240 by 15840 twentieths of a point is 8.5 by 11 inches, portrait letter; 432 gives
            // 0.3 inch top and bottom margins, and 720 gives 0.5 inch for the side margins and the
            // header and footer distances.
            var pageMargin1 = new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U };
            sectionProperties1.Append(PageSize1);
            sectionProperties1.Append(pageMargin1);

            // has titlepage at the end
            sectionProperties1.Append(new TitlePage());
            return sectionProperties1;
        }

        /// <summary>
        /// Generates a new report section
        /// </summary>
        /// <param name="mainDocumentPart1"></param>
        /// <param name="visit"></param>
        /// <param name="sectionCounter"></param>
        /// <param name="currentOffice"></param>
        /// <returns></returns>
        private SectionProperties GenerateNewReportSection(MainDocumentPart mainDocumentPart1, encounterDetailData.visitStruct visit, int sectionCounter,
            OfficeInformation.officeData currentOffice)
        {
            // Create the header of the document
            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>();
            // Every call adds a fresh HeaderPart, so each section owns its own header even when
            // the content repeats.
            GenerateHeader(headerPart1, visit, currentOffice);


            SectionProperties sectionProperties1 = new SectionProperties();
            // Only a default header is referenced, with no footer references and no TitlePage, so
            // all pages of the section use this one header.
            HeaderReference headerReference1 = new HeaderReference() { Type = HeaderFooterValues.Default, Id = mainDocumentPart1.GetIdOfPart(headerPart1) };
            sectionProperties1.Append(headerReference1);

            SectionType sectionType1 = new SectionType() { Val = SectionMarkValues.NextPage };
            sectionProperties1.Append(sectionType1);

            // PageSize 
            var PageSize1 = new PageSize() { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U, Orient = PageOrientationValues.Portrait };
            var pageMargin1 = new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U };
            sectionProperties1.Append(PageSize1);
            sectionProperties1.Append(pageMargin1);
            return sectionProperties1;
        }

        /// <summary>
        /// Generates the header of the report
        /// </summary>
        /// <param name="headerPart1"></param>
        /// <param name="visit"></param>
        /// <param name="currentOffice"></param>
        private void GenerateHeader(HeaderPart headerPart1, encounterDetailData.visitStruct visit, OfficeInformation.officeData currentOffice)
        {
            // The mc:Ignorable prefixes w14 and wp14 must be declared on the element, which the
            // declarations below provide.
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

            // Add office location header table
            if(report.officeData.dictOffices.Count > 1)
            {
                // if more than one office then print the office of the provider line
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(currentOffice, report.reportData));
            }
            else if(report.officeData.onlyOfficeID != null)
            {
                // otherwise print, patient's home office if the encounter is not for that office
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData));
            }
            else
            {
                // Reached when there is at most one office and no onlyOfficeID is set; it uses the
                // provider's office, the same choice made in the multi-office branch.
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(currentOffice, report.reportData));
            }

            // A space paragraph separates the office table from the visit table.
            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            // The visit table comes from the visit passed in, so headers made for different visits
            // differ only in this table and in the office chosen above.
            header1.Append(GenerateVisitHeaderTable(visit));
           
            // Assigning the built element as the part's root is what writes the header into the
            // part.
            headerPart1.Header = header1;
        }
    }
}
