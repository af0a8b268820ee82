/*
 * Builds a Word document that lists note macros with the Open XML SDK, one table row per macro
 * showing its name, type, point value and description. CreatePackage stores the data and the
 * page-header column definitions in fields, then creates the package. CreateParts adds the main
 * part, two footers and two headers. Their relationship ids rId1 to rId4 must match the references
 * that GenerateMainDocumentPart1Content writes into the section properties. GenerateHeaderDefault
 * reads both fields, so CreatePackage must set them before CreateParts runs.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using ReportsGenerator.WordReports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// NoteMacroReport produces a Word document using the OpenXML libraries. 
    /// </summary>
    public class NoteMacroReport
    {
        /// <summary>
        /// Holds the data for the current CreatePackage call; the body, footer, header and
        /// package-title code all read it instead of taking a parameter.
        /// </summary>
        private NoteMacrosData report;
        /// <summary>
        /// Column titles and widths for the table inside each page header. It is an instance field
        /// reused across calls, which is why CreatePackage clears it first.
        /// </summary>
        List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
        /// <summary>
        /// CreatePackage: Creates a Word report at the given path from the note macro data.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="noteMacrosData"></param>
        public void CreatePackage(string filePath, NoteMacrosData noteMacrosData)
        {
            // Must be set before CreateParts, because every generator below reads this field.
            report = noteMacrosData;
            // Without this clear, a second CreatePackage call on the same instance would append
            // four more columns, and the header would have eight.
            pageHeaderColumns.Clear();
            //define header page columns: Use up to 100
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Macro Name", 23.5f));
            // The four widths sum to 97.5, under the 100 noted above. Their ratios roughly follow
            // the body grid of 1200/600/450/2675 (about 24%, 12%, 9% and 54% of 4925).
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Macro Type",12f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Point Value",9f));
            pageHeaderColumns.Add(new WordHeaders.HeaderValues("Description",53));
            // Disposing the document at the end of the using block closes the package and flushes
            // every part written in CreateParts to filePath.
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                // All part creation must happen while the package is still open inside this using
                // block.
                CreateParts(document);
            }
        }      
        // Create the document parts and fill them with content.
        private void CreateParts(DocumentFormat.OpenXml.Packaging.WordprocessingDocument document)
        {
           // The main part is added first, because every header, footer and image part below is
           // created as its child.
           DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            // The body refers to headers and footers only by the id strings rId1 to rId4. So it
            // can be built before those parts exist, as long as the ids given below match.
            GenerateMainDocumentPart1Content(mainDocumentPart1);
            // One timestamp is taken so that both footers show the same creation time.
            DateTime documentCreated = DateTime.Now;

            // Create Footer Part 1.           
            DocumentFormat.OpenXml.Packaging.FooterPart footPart1 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.FooterPart>("rId3");
            // The report's displayPageNumbers flag is passed through, so the data decides whether
            // the footer shows page numbers.
            WordFooter.GenerateFooter(footPart1, false, report.reportData.displayPageNumbers, documentCreated);
            // Custom Image
            WordFooter.GenerateFooterImagePart(footPart1.AddNewPart<ImagePart>("image/png", "rId7"));
            // External relationship to image
            footPart1.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // Create Header Part 1.
            DocumentFormat.OpenXml.Packaging.HeaderPart headPart1 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.HeaderPart>("rId1");                                
            // The default header (rId1) and the first-page header (rId2) get identical content
            // from the same method.
            GenerateHeaderDefault(headPart1);

            // Create Footer Part 2.          
            DocumentFormat.OpenXml.Packaging.FooterPart footPart2 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.FooterPart>("rId4");
            // A second footer with the same content as the first. The body references it as the
            // first-page footer, so it appears on page one.
            WordFooter.GenerateFooter(footPart2, false, report.reportData.displayPageNumbers,documentCreated);
            // Custom Image
            WordFooter.GenerateFooterImagePart(footPart2.AddNewPart<ImagePart>("image/png", "rId7"));
            // External relationship to image
            footPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // Create Header Part 2.
            DocumentFormat.OpenXml.Packaging.HeaderPart headPart2 = mainDocumentPart1.AddNewPart<DocumentFormat.OpenXml.Packaging.HeaderPart>("rId2");
            // First-page header. It is shown only because the section properties include
            // TitlePage.
            GenerateHeaderDefault(headPart2);

            // Set up part properties information.
            document.PackageProperties.Creator = "MIBEMEX®";
            // The package title comes from the report's own title via PackageTitle, so each report
            // file carries its own title.
            document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);

            // Save all the settings and data into the document part.
            document.MainDocumentPart.Document.Save();
        }
        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart1)
        {
            // The document root comes from a shared helper; this method only adds the body and
            // section properties.
            Document document1 = WordReportParts.GenerateStandardDocument();
            Body body1 = new Body();

            // A single table holds every macro. The loop below appends one row to it per macro.
            Table table_header_2col_2 = new Table();

            // The Pct unit counts fiftieths of a percent, so 5000 means the table spans 100% of
            // the text width.
            TableProperties tableProperties_header3 = new TableProperties(new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct }); // 5000 = 100% width

            // The Dxa unit is twentieths of a point, so 20 gives 1 point of spacing between cells.
            tableProperties_header3.Append(new TableCellSpacing() { Width = "20", Type = TableWidthUnitValues.Dxa });

            tableProperties_header3.Append(WordTables.GenerateNoTableBorders());
            // A fixed layout takes column widths from the grid instead of stretching them to fit
            // long descriptions.
            tableProperties_header3.Append(new TableLayout() { Type = TableLayoutValues.Fixed });
            tableProperties_header3.Append(WordTables.GenerateZeroDefaultMargins());

            // All first/last row and column flags are false and banding is off, so no conditional
            // table style formatting applies to the rows.
            tableProperties_header3.Append(new TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true });

            table_header_2col_2.Append(tableProperties_header3);

            // There is one width per cell created in the loop, and they must stay in the same
            // order. They sum to 4925, and the table's 100% width scales them.
            string[] columnWidths = { "1200", "600", "450", "2675" };

            TableGrid tbl3_grid = WordTables.GenerateTableGrid(columnWidths);
            table_header_2col_2.Append(tbl3_grid);

            // Table cell borders

            TableCellBorders Table3tcb = new TableCellBorders();
            Table3tcb.Append(new TopBorder() { Val = BorderValues.Nil });
            Table3tcb.Append(new LeftBorder() { Val = BorderValues.Nil });
            // Only the bottom edge is drawn. Border Size is in eighths of a point, so 8 gives a
            // 1-point line under each row.
            Table3tcb.Append(new BottomBorder() { Val = BorderValues.Single, Color = "006699", Size = 8, Space = 0 });
            Table3tcb.Append(new RightBorder() { Val = BorderValues.Nil });
            Table3tcb.Append(new InsideHorizontalBorder() { Val = BorderValues.Nil });
            Table3tcb.Append(new InsideVerticalBorder() { Val = BorderValues.Nil });




            // Declared here but assigned only after the loop, once all rows exist.
            SectionProperties sectionProperties1;
            // If the collection is empty, the table keeps its properties and grid but has no rows.
            foreach (NoteMacrosData.macroStruct macro in report.noteMacro)
            {

                TableRow tr3tr1 = WordTables.GenerateStandardRow("20", 420, false, true);
                TableCell tr3tr1c1 = WordTables.GenerateStandardCell("1200", 1);
                // An Open XML element can have only one parent. Each cell therefore gets its own
                // deep copy of the border set instead of sharing Table3tcb.
                tr3tr1c1.TableCellProperties.TableCellBorders = (TableCellBorders)Table3tcb.CloneNode(true);
                Paragraph tr3tr1c1p1 = WordParagraphs.GenerateStandardParagraph("200", "120", "120");
                tr3tr1c1p1.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                // This is the only run built with the extra arguments, which sets the macro name
                // apart from the other three columns.
                Run tr3tr1c1p1r1 = WordReportParts.GenerateStandardRun("17", true, "FF3333");
                // Preserve keeps leading and trailing spaces in the text; without it they would be
                // dropped.
                tr3tr1c1p1r1.Append(new Text(macro.name) { Space = SpaceProcessingModeValues.Preserve });
                tr3tr1c1p1.Append(tr3tr1c1p1r1);
                tr3tr1c1.Append(tr3tr1c1p1);
                TableCell tr3tr1c2 = WordTables.GenerateStandardCell("600", 1);
                tr3tr1c2.TableCellProperties.TableCellBorders = (TableCellBorders)Table3tcb.CloneNode(true);
                Paragraph tr3tr1c2p1 = WordParagraphs.GenerateStandardParagraph("200", "120", "120");
                tr3tr1c2p1.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };

                Run tr3tr1c2p1r1 = WordReportParts.GenerateStandardRun("17");
                tr3tr1c2p1r1.Append(new Text(macro.type) { Space = SpaceProcessingModeValues.Preserve });
                tr3tr1c2p1.Append(tr3tr1c2p1r1);
                tr3tr1c2.Append(tr3tr1c2p1);
                TableCell tr3tr1c3 = WordTables.GenerateStandardCell("450", 1);
                tr3tr1c3.TableCellProperties.TableCellBorders = (TableCellBorders)Table3tcb.CloneNode(true);
                Paragraph tr3tr1c3p1 = WordParagraphs.GenerateStandardParagraph("200", "120", "120");
                tr3tr1c3p1.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };

                Run tr3tr1c3p1r1 = WordReportParts.GenerateStandardRun("17");
                // pointValue goes straight into a Text node with no formatting step, so it is
                // written exactly as stored.
                tr3tr1c3p1r1.Append(new Text(macro.pointValue) { Space = SpaceProcessingModeValues.Preserve });
                tr3tr1c3p1.Append(tr3tr1c3p1r1);
                tr3tr1c3.Append(tr3tr1c3p1);
                TableCell tr3tr1c4 = WordTables.GenerateStandardCell("2675", 1);
                tr3tr1c4.TableCellProperties.TableCellBorders = (TableCellBorders)Table3tcb.CloneNode(true);
                Paragraph tr3tr1c4p1 = WordParagraphs.GenerateStandardParagraph("200", "120", "120");
                tr3tr1c4p1.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Center };
                Run tr3tr1c4p1r1 = WordReportParts.GenerateStandardRun("17");
                tr3tr1c4p1r1.Append(new Text(macro.description) { Space = SpaceProcessingModeValues.Preserve });
                tr3tr1c4p1.Append(tr3tr1c4p1r1);
                tr3tr1c4.Append(tr3tr1c4p1);
                // Cells are appended in the grid's column order so each one lines up with its
                // width in columnWidths.
                tr3tr1.Append(tr3tr1c1);
                tr3tr1.Append(tr3tr1c2);
                tr3tr1.Append(tr3tr1c3);
                tr3tr1.Append(tr3tr1c4);
                table_header_2col_2.Append(tr3tr1);
            }

            // The table is appended before the section properties, because the body's section
            // properties must be its last child.
            body1.Append(table_header_2col_2);

            sectionProperties1 = new SectionProperties();
            // These ids must match the ids passed to AddNewPart in CreateParts. If one changes,
            // the reference points at no part.
            sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });
            sectionProperties1.Append(new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" });
            sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
            sectionProperties1.Append(new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" });
            // Page size is in twips (1440 per inch): 12240 by 15840 is 8.5 by 11 inches, portrait.
            sectionProperties1.Append(new PageSize() { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U, Orient = PageOrientationValues.Portrait });
            // Top and bottom margins are 432 twips, or 0.3 inch. Left and right margins, and the
            // header and footer distances, are 720 twips, or 0.5 inch.
            sectionProperties1.Append(new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U });
            // TitlePage turns on the distinct first-page header and footer. Without it the First
            // references to rId2 and rId4 are ignored.
            sectionProperties1.Append(new TitlePage());

            body1.Append(sectionProperties1);

            document1.Append(body1);

            // Attaching the finished tree to the part is what makes the later Save in CreateParts
            // write this content.
            mainDocumentPart1.Document = document1;
         }
        
        // Generates content of headerPart1.
        private void GenerateHeaderDefault(HeaderPart headerPart2)
        {
            // <Header MarkupCompatibilityAttributes Ignorable="w14 wp14">
            Header header2 = new Header();
            // Ignorable lets consumers that do not know the w14 and wp14 namespaces skip that
            // content instead of rejecting the header.
            header2.MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" };
            // These prefixes are declared on the header root so that any child element using them
            // serializes under one shared declaration.
            header2.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            header2.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            header2.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
            header2.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            header2.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            header2.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
            header2.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            header2.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            header2.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            header2.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            header2.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
            header2.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
            header2.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
            header2.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
            header2.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");

            // When onlyOfficeID is set, the header shows that office's entry from dictOffices, and
            // an id missing from the dictionary makes the indexer throw. Otherwise the literal
            // "Office" is used.
            if (report.officeData.onlyOfficeID != null)
            {
                // Table Header Logo & Title            
                header2.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData.title));     // Static table header        
            }
            else
            {
                // Table Header Logo & Title            
                header2.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData.title));     // Static table header        
            }
                // Blank Paragraph to space between table header and report data table.    
                header2.Append(WordParagraphs.GenerateSpaceParagraph());
            // Page Header Table
            header2.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));
            // Blank Paragraph to whit space at end of the table.    
            header2.Append(WordParagraphs.GenerateSpaceParagraph());
            // The header is assigned to the part last, after all four blocks have been appended in
            // display order.
            headerPart2.Header = header2;
        }
    }

}
