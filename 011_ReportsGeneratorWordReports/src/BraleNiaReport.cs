/*
 * Builds a Word package in which each page of an attached document, supplied as base64 image data
 * with its size, becomes one picture page, followed after the last picture by paged notes when
 * there are any. CreatePackage stores the report data in a field that every other method reads, so
 * it has to run before them. It then opens the package, and CreateParts adds the main document,
 * two footers with their logo image parts and two headers. The body is assembled page by page, and
 * its section properties tie the default and first-page headers and footers to the relationship
 * ids given to those parts. Each header repeats an office table and a two-row patient and visit
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DocumentFormat.OpenXml;
using ReportsGenerator.DataLoading;


namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Each CreatePackage call replaces the stored report, so an instance holds the data of the
    /// latest call only.
    /// </summary>
    public class BraleNiaReport
    {
        List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();

        /// <summary>
        /// Set by CreatePackage and read by the body, header and visit-table builders; it is null
        /// until the first call.
        /// </summary>
        braleNiaData report;

        

        /// <summary>
        /// A new package is created at filePath, and a is stored in the report field before any
        /// part is built. The using block disposes the package, which writes and closes it, even
        /// when part building throws.
        /// </summary>
        public void CreatePackage(string filePath, braleNiaData a)
        {
            this.report = a;
            
            // Cleared and filled again on every call.
            pageHeaderColumns.Clear();
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient ID", 27.7f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient Name", 11.8f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Gender", 16.3f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("DOB", 24.9f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Attending Provider", 17.4f));
            
            using (DocumentFormat.OpenXml.Packaging.WordprocessingDocument package = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Create(filePath, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                CreateParts(package);
            }
        }

        private void CreateParts(DocumentFormat.OpenXml.Packaging.WordprocessingDocument document)
        {
            // The main part and its body are built before any header or footer part exists. This
            // works because the body refers to those parts only by the id strings they are given
            // below.
            DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            // Read once so that both footers are given the same time.
            DateTime now = DateTime.Now;

            // Id rId3 has to equal the default FooterReference id in the section properties built
            // in GenerateMainDocumentPart1Content.
            DocumentFormat.OpenXml.Packaging.FooterPart footerPart1 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.FooterPart>("rId3");
            WordFooter.GenerateFooter(footerPart1, false, report.displayPageNumbers, now, null);

            // Relationship ids belong to their source part, so the second footer can reuse rId7
            // and rId8 without a clash.
            DocumentFormat.OpenXml.Packaging.ImagePart imagePart1 = footerPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart1);

            // The logo is linked by its URI as an external image relationship instead of being
            // embedded in the package.
            footerPart1.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");
            
            //Header
            DocumentFormat.OpenXml.Packaging.HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.HeaderPart>("rId1");
            // rId1 is the default header and rId2 below is the first-page header; both are filled
            // by the same method, so their content is identical.
            GenerateHeaderDefault(headerPart1);

            // Second footer, rId4, used on the first page; it is built exactly like rId3.
            DocumentFormat.OpenXml.Packaging.FooterPart footerPart2 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPart2, false, report.displayPageNumbers, now, null);

            DocumentFormat.OpenXml.Packaging.ImagePart imagePart2 = footerPart2.AddNewPart<DocumentFormat.OpenXml.Packaging.ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart2);

            footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            DocumentFormat.OpenXml.Packaging.HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart2);
            
            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle("BraleNia Report");
            // Saves the main document's XML into its part; the package file itself is written when
            // CreatePackage disposes it.
            document.MainDocumentPart.Document.Save();
        }

        /// <summary>
        /// Turns the encoded page string into a stream through WordReportUtilities, copies its
        /// bytes into the image part with FeedData, and closes the stream afterwards.
        /// </summary>
        private static void GeneratePageImagePart(DocumentFormat.OpenXml.Packaging.ImagePart pageImagePart, string encodedPage)
        {
            Stream stream = WordReportUtilities.GetBinaryDataStream(encodedPage);

            pageImagePart.FeedData(stream);

            stream.Close();


        }

        
        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart1)
        {
            // The standard document shell comes from WordReportParts; the body assembled below is
            // appended to it at the end.
            DocumentFormat.OpenXml.Wordprocessing.Document document = WordReportParts.GenerateStandardDocument();

            // Passed to AddPage and raised by one per image page, so each page gets a distinct
            // value starting at 10.
            int currentRel = 10;
            // One-based page counter. It labels the page captions and decides whether a page break
            // or the notes follow the current picture.
            int currentPage = 1;
            DocumentFormat.OpenXml.Wordprocessing.Body documentBody = new DocumentFormat.OpenXml.Wordprocessing.Body();

            // If base64Pages is empty the loop never runs, so neither pictures nor notes are
            // written and the body holds only the section properties.
            foreach (AttachedDocumentLoadUtilities.PageStruct b64Page in report.attachedDocumentStruct.base64Pages)
            {
                // A null id lets the SDK assign the relationship id, which GetIdOfPart then reads
                // back for the picture reference.
                DocumentFormat.OpenXml.Packaging.ImagePart pageImagePart = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.ImagePart>("image/jpg", null);

                string pageImageRID = mainDocumentPart1.GetIdOfPart(pageImagePart);

                GeneratePageImagePart(pageImagePart, b64Page.base64Page);

                // Largest size a page picture may take. Larger pages are scaled down below,
                // keeping their height-to-width ratio; pages within both limits keep their own
                // size.
                long pageHeight = 7518782;
                long pageWidth = 6805082;


                long oriPageHeight = b64Page.pageHeight;
                long oriPageWidth = b64Page.pageWidth;


                // Both ratios come from the original size before any clamping, so clamping one
                // side rescales the other in proportion.
                float heightRatio = (float)oriPageHeight / (float)oriPageWidth;
                float widthRatio = (float)oriPageWidth / (float)oriPageHeight;


                // Example: height 8000000 and width 7000000 are both over the limits, with
                // heightDif 481218 and widthDif 194918.
                if (oriPageHeight > pageHeight && oriPageWidth > pageWidth)
                {
                    long heightDif = Math.Abs(oriPageHeight - pageHeight);
                    long widthDif = Math.Abs(oriPageWidth - pageWidth);

                    // The side that overshoots its limit more is clamped. In the example height
                    // overshoots more, so height becomes 7518782 and width becomes round(7518782 ×
                    // 0.875) = 6578934, which fits.
                    if (heightDif < widthDif)
                    {
                        oriPageWidth = pageWidth;
                        oriPageHeight = (long)Math.Round(oriPageWidth * heightRatio, 0);
                    }
                    else
                    {
                        oriPageHeight = pageHeight;
                        oriPageWidth = (long)Math.Round(oriPageHeight * widthRatio, 0);
                    }
                }
                else if(oriPageHeight > pageHeight)
                {
                    oriPageHeight = pageHeight;
                    oriPageWidth = (long)Math.Round(oriPageHeight * widthRatio, 0);
                }
                else if (oriPageWidth > pageWidth)
                {
                    oriPageWidth = pageWidth;
                    oriPageHeight = (long)Math.Round(oriPageWidth * heightRatio, 0);
                }


                // A scratch body collects this page's elements. Its children are deep-cloned into
                // documentBody afterwards, because an Open XML element that already has a parent
                // cannot be appended elsewhere.
                DocumentFormat.OpenXml.Wordprocessing.Body bodyPageContent = new DocumentFormat.OpenXml.Wordprocessing.Body();
                AttachedDocumentation AttachedDocPagePicture = new AttachedDocumentation();

                // The page caption table is added only when the document name is non-empty. For
                // page 2 it reads "Attached Document - name - Page 2".
                if (report.attachedDocumentStruct.DocumentName != null && report.attachedDocumentStruct.DocumentName != "")
                {
                    bodyPageContent.Append(WordParagraphs.GenerateSpaceParagraph());
                    bodyPageContent.Append(AttachedDocPagePicture.GenerateAttachedDocumentHeaderTable("Attached Document - "+ report.attachedDocumentStruct.DocumentName + " - Page " + currentPage.ToString()));
                }

                // The picture uses the clamped height and width and the relationship id of this
                // page's image part.
                bodyPageContent.Append(AttachedDocPagePicture.AddPage(pageImageRID, currentRel, oriPageHeight, oriPageWidth));

                // Every page before the last ends with a page-break paragraph. The last page gets
                // one only when notes follow, so no empty page trails the pictures.
                if (currentPage < report.attachedDocumentStruct.base64Pages.Count)
                {
                    //Add page break
                    DocumentFormat.OpenXml.Wordprocessing.Break docBreakPage = new DocumentFormat.OpenXml.Wordprocessing.Break() { Type = DocumentFormat.OpenXml.Wordprocessing.BreakValues.Page };
                    DocumentFormat.OpenXml.Wordprocessing.Paragraph paraNewPage = new DocumentFormat.OpenXml.Wordprocessing.Paragraph(new DocumentFormat.OpenXml.Wordprocessing.Run(docBreakPage.CloneNode(true)));
                    bodyPageContent.Append(paraNewPage.CloneNode(true));
                }
                else if(report.attachedDocumentStruct.Notes.Count > 0)
                {
                    // Notes start on a fresh page numbered one after the last picture page. After
                    // 3 pictures, the first notes caption says "Notes - Page 4"; the notes
                    // captions are added even when the document name is empty.
                    int currentDocPageNotes = currentPage + 1;

                    DocumentFormat.OpenXml.Wordprocessing.Break docBreakPage = new DocumentFormat.OpenXml.Wordprocessing.Break() { Type = DocumentFormat.OpenXml.Wordprocessing.BreakValues.Page };
                    DocumentFormat.OpenXml.Wordprocessing.Paragraph paraNewPage = new DocumentFormat.OpenXml.Wordprocessing.Paragraph(new DocumentFormat.OpenXml.Wordprocessing.Run(docBreakPage.CloneNode(true)));
                    bodyPageContent.Append(paraNewPage.CloneNode(true));

                    bodyPageContent.Append(WordParagraphs.GenerateSpaceParagraph());
                    bodyPageContent.Append(AttachedDocPagePicture.GenerateAttachedDocumentHeaderTable("Attached Document - " + report.attachedDocumentStruct.DocumentName + " - Notes - Page " + currentDocPageNotes.ToString()));

                    //paging notes
                    int NotePageLine = 1;
                    // NotePageLine counts the lines used on the current notes page against a limit
                    // of 50. A rollover appends a new caption table with the next page number but
                    // adds no page break element.
                    int noLeadingRow = 50;

                    foreach (AttachedDocumentLoadUtilities.DocumentNotesStruct note in report.attachedDocumentStruct.Notes)
                    {
                        // Checked before the current note is counted. When the previous note
                        // pushed the count past 50, the caption goes before this note and the
                        // count restarts at 2, or at 3 for a note whose description contains
                        // either keyword.
                        if (NotePageLine > noLeadingRow)
                        {
                            currentDocPageNotes = currentDocPageNotes + 1;
                            bodyPageContent.Append(AttachedDocPagePicture.GenerateAttachedDocumentHeaderTable("Attached Document - " + report.attachedDocumentStruct.DocumentName + " - Notes - Page " + currentDocPageNotes.ToString()));

                            if (note.description.Contains("summarization") || note.description.Contains("echocardiography"))
                            {
                                NotePageLine = 3;
                            }
                            else
                            {
                                NotePageLine = 2;

                            }
                            
                        }
                        else
                        {
                            // Every note counts one line here; a note whose description contains
                            // either keyword counts one more line below.
                            NotePageLine = NotePageLine + 1;

                            if (note.description.Contains("summarization") || note.description.Contains("echocardiography"))
                            {
                               
                                // Example: a count of 49 before a keyword note becomes 50 here, so
                                // a spacing paragraph and a caption follow, the count resets to 1
                                // and then becomes 2. From 50 it becomes 51, resets to 2 and then
                                // becomes 3.
                                if (NotePageLine >= noLeadingRow)
                                {
                                    bodyPageContent.Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));

                                    currentDocPageNotes = currentDocPageNotes + 1;
                                    bodyPageContent.Append(AttachedDocPagePicture.GenerateAttachedDocumentHeaderTable("Attached Document - " + report.attachedDocumentStruct.DocumentName + " - Notes - Page " + currentDocPageNotes.ToString()));

                                    if (NotePageLine > noLeadingRow)
                                    {
                                        NotePageLine = 2;

                                    }
                                    else
                                    {
                                        NotePageLine = 1;

                                    }
                                }
                                NotePageLine = NotePageLine + 1;

                            }

                           

                        }

                        // The note is appended after any caption its line count triggered, so each
                        // caption comes before the note that opens the new page.
                        bodyPageContent.Append(AttachedDocPagePicture.GenerateDocumentNotes(note));

                    }
                }


                // Each image page is built as its own Body and its content is copied into the
                // single document body in page order. The section properties are appended last.
                documentBody.Append(bodyPageContent.ChildElements.Select(e => e.CloneNode(true)));
                
                // Both counters advance together, once per image page.
                currentPage = currentPage + 1;
                currentRel = currentRel + 1;
            }


            

            // endBody refers to the same Body object as documentBody, not to a copy.
            DocumentFormat.OpenXml.Wordprocessing.Body endBody = documentBody;
            // WordprocessingML requires section properties to be the last child of the body, which
            // is why they are appended after all page content.
            DocumentFormat.OpenXml.Wordprocessing.SectionProperties sectionProperties1 = new DocumentFormat.OpenXml.Wordprocessing.SectionProperties();

            // These four ids have to equal the ids given to the header and footer parts in
            // CreateParts.
            sectionProperties1.Append(new DocumentFormat.OpenXml.Wordprocessing.HeaderReference() { Type = DocumentFormat.OpenXml.Wordprocessing.HeaderFooterValues.Default, Id = "rId1" });
            sectionProperties1.Append(new DocumentFormat.OpenXml.Wordprocessing.HeaderReference() { Type = DocumentFormat.OpenXml.Wordprocessing.HeaderFooterValues.First, Id = "rId2" });
            sectionProperties1.Append(new DocumentFormat.OpenXml.Wordprocessing.FooterReference() { Type = DocumentFormat.OpenXml.Wordprocessing.HeaderFooterValues.Default, Id = "rId3" });
            sectionProperties1.Append(new DocumentFormat.OpenXml.Wordprocessing.FooterReference() { Type = DocumentFormat.OpenXml.Wordprocessing.HeaderFooterValues.First, Id = "rId4" });

            // PageSize and PageMargin values are in twentieths of a point, so the page is 8.5 by
            // 11 inches in portrait.
            DocumentFormat.OpenXml.Wordprocessing.PageSize pageSize1 = new DocumentFormat.OpenXml.Wordprocessing.PageSize() { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U, Orient = DocumentFormat.OpenXml.Wordprocessing.PageOrientationValues.Portrait };
            DocumentFormat.OpenXml.Wordprocessing.PageMargin pageMargin1 = new DocumentFormat.OpenXml.Wordprocessing.PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U };

            sectionProperties1.Append(pageSize1);
            sectionProperties1.Append(pageMargin1);
            // TitlePage makes Word use the First header and footer on page one; without it the
            // rId2 and rId4 parts are not shown.
            sectionProperties1.Append(new DocumentFormat.OpenXml.Wordprocessing.TitlePage());
            endBody.Append(sectionProperties1);
            


            document.Append(endBody);
            // Assigning Document attaches the finished tree to the main part; CreateParts saves it
            // later.
            mainDocumentPart1.Document = document;
        }


        // Generates header
        private void GenerateHeaderDefault(DocumentFormat.OpenXml.Packaging.HeaderPart headerPart1)
        {
            // The Ignorable list names the w14 and wp14 prefixes, so both have to be declared on
            // this element, as they are below.
            DocumentFormat.OpenXml.Wordprocessing.Header header1 = new DocumentFormat.OpenXml.Wordprocessing.Header() { MCAttributes = new DocumentFormat.OpenXml.MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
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
            
            // With an office id set, that office's entry from dictOffices fills the office table.
            // Otherwise a fixed placeholder string goes to the other GenerateOfficeHeaderTable
            // overload.
            if(report.officeData.onlyOfficeID != null)
            {
                var office = report.officeData.dictOffices[report.officeData.onlyOfficeID];
                header1.Append(WordHeaders.GenerateOfficeHeaderTable(office, "BraleNia Report"));
            }
            else
            {
                header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", "BraleNiaReport"));
            }

            // Spacing paragraphs separate the office table from the visit table and the header
            // from the body content.
            header1.Append(WordParagraphs.GenerateSpaceParagraph());
            header1.Append(GenerateVisitHeaderTable());
            header1.Append(WordParagraphs.GenerateSpaceParagraph());

            

            headerPart1.Header = header1;
        }

        /// <summary>
        /// Builds a two-row, six-column table with bold labels in the first row and the matching
        /// report values beneath them in the second. It reads the report field, so CreatePackage
        /// has to have set it.
        /// </summary>
        private DocumentFormat.OpenXml.Wordprocessing.Table GenerateVisitHeaderTable()
        {
            DocumentFormat.OpenXml.Wordprocessing.Table visitHeaderTable = new DocumentFormat.OpenXml.Wordprocessing.Table();
            // A width of 5000 of type Pct is counted in fiftieths of a percent, so the table spans
            // the full width between the margins.
            DocumentFormat.OpenXml.Wordprocessing.TableProperties visitHeaderTableProp = new DocumentFormat.OpenXml.Wordprocessing.TableProperties() { TableWidth = new DocumentFormat.OpenXml.Wordprocessing.TableWidth() { Width = "5000", Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Pct }, TableCellSpacing = new DocumentFormat.OpenXml.Wordprocessing.TableCellSpacing() { Width = "0", Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Dxa } };
            DocumentFormat.OpenXml.Wordprocessing.TableBorders visitHeaderTableBorder = WordTables.GenerateOutsideTableBorders("000000", 8);

            visitHeaderTableProp.Append(visitHeaderTableBorder);
            // Fixed layout makes Word use the given widths instead of fitting the columns to their
            // text.
            visitHeaderTableProp.Append(new DocumentFormat.OpenXml.Wordprocessing.TableLayout() { Type = DocumentFormat.OpenXml.Wordprocessing.TableLayoutValues.Fixed });
            visitHeaderTableProp.Append(WordTables.GenerateZeroDefaultMargins());
            visitHeaderTableProp.Append(new DocumentFormat.OpenXml.Wordprocessing.TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true });

            visitHeaderTable.Append(visitHeaderTableProp);
            // The grid declares six columns, one for each cell in every row.
            visitHeaderTable.Append(WordTables.GenerateTableGrid(new string[] { "2330", "3403", "535", "1435", "1576", "1577" }));

            // The label row and the data row share these width strings, so each value lines up
            // under its label.
            string firstCell = "800";
            string secondCell = "1254";
            string thirCell = "434";
            string fourtCell = "648";
            string fiftCell = "710";
            string sixtCell = "1010";

            // Label row; its six cells are built one by one in column order.
            DocumentFormat.OpenXml.Wordprocessing.TableRow titleHeaderRow = WordTables.GenerateStandardRow("14", 170);

            DocumentFormat.OpenXml.Wordprocessing.TableCell titleHeaderCell1 = WordTables.GenerateStandardCell(firstCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph titleHeaderParagraph1 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            // Only the first label is indented, by 50; every data cell below is indented by 200.
            titleHeaderParagraph1.ParagraphProperties.Indentation = new DocumentFormat.OpenXml.Wordprocessing.Indentation() { Left = "50" };
            DocumentFormat.OpenXml.Wordprocessing.Run titleHeaderRun1 = WordReportParts.GenerateStandardRun("18", true, "232693");
            titleHeaderRun1.Append(new DocumentFormat.OpenXml.Wordprocessing.Text("Patient ID:"));

            titleHeaderParagraph1.Append(titleHeaderRun1);
            titleHeaderCell1.Append(titleHeaderParagraph1);

            titleHeaderRow.Append(titleHeaderCell1);



            DocumentFormat.OpenXml.Wordprocessing.TableCell titleHeaderCell2 = WordTables.GenerateStandardCell(secondCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph titleHeaderParagraph2 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            DocumentFormat.OpenXml.Wordprocessing.Run titleHeaderRun2 = WordReportParts.GenerateStandardRun("18", true, "232693");
            titleHeaderRun2.Append(new DocumentFormat.OpenXml.Wordprocessing.Text("Patient Name:"));

            titleHeaderParagraph2.Append(titleHeaderRun2);
            titleHeaderCell2.Append(titleHeaderParagraph2);

            titleHeaderRow.Append(titleHeaderCell2);



            DocumentFormat.OpenXml.Wordprocessing.TableCell titleHeaderCell3 = WordTables.GenerateStandardCell(thirCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph titleHeaderParagraph3 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            DocumentFormat.OpenXml.Wordprocessing.Run titleHeaderRun3 = WordReportParts.GenerateStandardRun("18", true, "232693");
            titleHeaderRun3.Append(new DocumentFormat.OpenXml.Wordprocessing.Text("Gender:"));

            titleHeaderParagraph3.Append(titleHeaderRun3);
            titleHeaderCell3.Append(titleHeaderParagraph3);

            titleHeaderRow.Append(titleHeaderCell3);



            DocumentFormat.OpenXml.Wordprocessing.TableCell titleHeaderCell4 = WordTables.GenerateStandardCell(fourtCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph titleHeaderParagraph4 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            DocumentFormat.OpenXml.Wordprocessing.Run titleHeaderRun4 = WordReportParts.GenerateStandardRun("18", true, "232693");
            titleHeaderRun4.Append(new DocumentFormat.OpenXml.Wordprocessing.Text("DOB:"));

            titleHeaderParagraph4.Append(titleHeaderRun4);
            titleHeaderCell4.Append(titleHeaderParagraph4);

            titleHeaderRow.Append(titleHeaderCell4);



            DocumentFormat.OpenXml.Wordprocessing.TableCell titleHeaderCell5 = WordTables.GenerateStandardCell(fiftCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph titleHeaderParagraph5 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            DocumentFormat.OpenXml.Wordprocessing.Run titleHeaderRun5 = WordReportParts.GenerateStandardRun("18", true, "232693");
            titleHeaderRun5.Append(new DocumentFormat.OpenXml.Wordprocessing.Text("Visit Date:"));

            titleHeaderParagraph5.Append(titleHeaderRun5);
            titleHeaderCell5.Append(titleHeaderParagraph5);

            titleHeaderRow.Append(titleHeaderCell5);



            DocumentFormat.OpenXml.Wordprocessing.TableCell titleHeaderCell6 = WordTables.GenerateStandardCell(sixtCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph titleHeaderParagraph6 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            DocumentFormat.OpenXml.Wordprocessing.Run titleHeaderRun6 = WordReportParts.GenerateStandardRun("18", true, "232693");
            titleHeaderRun6.Append(new DocumentFormat.OpenXml.Wordprocessing.Text("Attending Provider:"));

            titleHeaderParagraph6.Append(titleHeaderRun6);
            titleHeaderCell6.Append(titleHeaderParagraph6);

            titleHeaderRow.Append(titleHeaderCell6);





            visitHeaderTable.Append(titleHeaderRow);





            // Data row built with the same row settings as the label row, so the two rows match.
            DocumentFormat.OpenXml.Wordprocessing.TableRow dataRow = WordTables.GenerateStandardRow("14", 170);

            DocumentFormat.OpenXml.Wordprocessing.TableCell dataRowCell1 = WordTables.GenerateStandardCell(firstCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph dataRowParagraph1 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            dataRowParagraph1.ParagraphProperties.Indentation = new DocumentFormat.OpenXml.Wordprocessing.Indentation() { Left = "200" };
            DocumentFormat.OpenXml.Wordprocessing.Run dataRowRun1 = WordReportParts.GenerateStandardRun("18");
            // Report values are placed as given, without formatting, in the same column order as
            // the labels.
            dataRowRun1.Append(new DocumentFormat.OpenXml.Wordprocessing.Text(report.patID));

            dataRowParagraph1.Append(dataRowRun1);
            dataRowCell1.Append(dataRowParagraph1);

            dataRow.Append(dataRowCell1);



            DocumentFormat.OpenXml.Wordprocessing.TableCell dataRowCell2 = WordTables.GenerateStandardCell(secondCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph dataRowParagraph2 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            dataRowParagraph2.ParagraphProperties.Indentation = new DocumentFormat.OpenXml.Wordprocessing.Indentation() { Left = "200" };
            DocumentFormat.OpenXml.Wordprocessing.Run dataRowRun2 = WordReportParts.GenerateStandardRun("18");
            dataRowRun2.Append(new DocumentFormat.OpenXml.Wordprocessing.Text(report.patName));

            dataRowParagraph2.Append(dataRowRun2);
            dataRowCell2.Append(dataRowParagraph2);

            dataRow.Append(dataRowCell2);



            DocumentFormat.OpenXml.Wordprocessing.TableCell dataRowCell3 = WordTables.GenerateStandardCell(thirCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph dataRowParagraph3 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            dataRowParagraph3.ParagraphProperties.Indentation = new DocumentFormat.OpenXml.Wordprocessing.Indentation() { Left = "200" };
            DocumentFormat.OpenXml.Wordprocessing.Run dataRowRun3 = WordReportParts.GenerateStandardRun("18");
            dataRowRun3.Append(new DocumentFormat.OpenXml.Wordprocessing.Text(report.gender));

            dataRowParagraph3.Append(dataRowRun3);
            dataRowCell3.Append(dataRowParagraph3);

            dataRow.Append(dataRowCell3);



            DocumentFormat.OpenXml.Wordprocessing.TableCell dataRowCell4 = WordTables.GenerateStandardCell(fourtCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph dataRowParagraph4 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            dataRowParagraph4.ParagraphProperties.Indentation = new DocumentFormat.OpenXml.Wordprocessing.Indentation() { Left = "200" };
            DocumentFormat.OpenXml.Wordprocessing.Run dataRowRun4 = WordReportParts.GenerateStandardRun("18");
            dataRowRun4.Append(new DocumentFormat.OpenXml.Wordprocessing.Text(report.DOB));

            dataRowParagraph4.Append(dataRowRun4);
            dataRowCell4.Append(dataRowParagraph4);

            dataRow.Append(dataRowCell4);



            DocumentFormat.OpenXml.Wordprocessing.TableCell dataRowCell5 = WordTables.GenerateStandardCell(fiftCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph dataRowParagraph5 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            dataRowParagraph5.ParagraphProperties.Indentation = new DocumentFormat.OpenXml.Wordprocessing.Indentation() { Left = "200" };
            DocumentFormat.OpenXml.Wordprocessing.Run dataRowRun5 = WordReportParts.GenerateStandardRun("18");
            dataRowRun5.Append(new DocumentFormat.OpenXml.Wordprocessing.Text(report.visitDate));

            dataRowParagraph5.Append(dataRowRun5);
            dataRowCell5.Append(dataRowParagraph5);

            dataRow.Append(dataRowCell5);



            DocumentFormat.OpenXml.Wordprocessing.TableCell dataRowCell6 = WordTables.GenerateStandardCell(sixtCell);
            DocumentFormat.OpenXml.Wordprocessing.Paragraph dataRowParagraph6 = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            dataRowParagraph6.ParagraphProperties.Indentation = new DocumentFormat.OpenXml.Wordprocessing.Indentation() { Left = "200" };
            DocumentFormat.OpenXml.Wordprocessing.Run dataRowRun6 = WordReportParts.GenerateStandardRun("18");
            dataRowRun6.Append(new DocumentFormat.OpenXml.Wordprocessing.Text(report.attendingProv));

            dataRowParagraph6.Append(dataRowRun6);
            dataRowCell6.Append(dataRowParagraph6);

            dataRow.Append(dataRowCell6);



            // Both rows are appended after the table properties and grid, which precede the rows
            // in table markup.
            visitHeaderTable.Append(dataRow);



            // The caller appends the returned table to the header between the two spacing
            // paragraphs.
            return visitHeaderTable;
        }

    }
}
