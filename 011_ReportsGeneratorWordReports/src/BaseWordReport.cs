/*
 * Shared building blocks for Word reports written with the Open XML SDK: a derived report loads
 * the selected page-header columns, adds header and footer parts, appends body content built with
 * the cell and rounded-rectangle helpers, then appends the closing section properties and finishes
 * the package. Header and footer parts are registered under fixed relationship ids rId1 to rId4,
 * and AddDefaultSectionProperties points at exactly those ids, so the two methods belong together.
 * LoadSelectedPageHeaderColumns fills pageHeaderColumns and pageHeaderWidth, which
 * GenerateDefaultHeader and AddSelectedColumnValues read later, so it has to run first.
 * FinishReport saves and closes the package and must be the last call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Office2010.Word.DrawingShape;
using Drawing = DocumentFormat.OpenXml.Drawing;
using Vml = DocumentFormat.OpenXml.Vml;
using Wordprocessing = DocumentFormat.OpenXml.Wordprocessing;
using Wp = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using Wps = DocumentFormat.OpenXml.Office2010.Word.DrawingShape.WordprocessingShape;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{
    public class BaseWordReport
    {
        /// <summary>
        /// Source of the selected columns, office data, report settings and summary comments; it
        /// must be assigned before calling any method here that reads it, since none of them check
        /// it for null.
        /// </summary>
        protected BaseReportData baseReportData;
        /// <summary>
        /// Text and width pairs for the page-header table, rebuilt by LoadSelectedPageHeaderColumns
        /// and drawn by GenerateDefaultHeader.
        /// </summary>
        protected List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();
        public Dictionary<string, string> pageHeaderText;
        /// <summary>
        /// Stays null until LoadSelectedPageHeaderColumns runs; AddSelectedColumnValues indexes it,
        /// so that load must come first.
        /// </summary>
        public Dictionary<string, float> pageHeaderWidth;

        protected void LoadSelectedPageHeaderColumns()
        {
            // Clearing first lets the method be called again without duplicating columns.
            pageHeaderColumns.Clear();
            //loads the page header text for the graphs 

            this.pageHeaderText = ReportColumns.GetColumnHeaderText(true);
            this.pageHeaderWidth = ReportColumns.GetHeaderWidths();
            // With no selected columns the list stays empty and the header table is built from an
            // empty list.
            if (baseReportData.headerColumns != null)
            {
                foreach (string c in baseReportData.headerColumns)
                {
                    string colHeaderText;
                    // Columns without header text are silently skipped, so the order of
                    // pageHeaderColumns follows headerColumns minus unknown keys.
                    if (pageHeaderText.TryGetValue(c, out colHeaderText) == true)
                    {
                        // Any column that has header text must also have a width entry, otherwise
                        // this indexer throws KeyNotFoundException.
                        pageHeaderColumns.Add(new WordHeaders.HeaderValues(colHeaderText, pageHeaderWidth[c]));
                    }
                }
            }

        }

        /// <summary>
        /// Adds the default footer as rId3 and the first-page footer as rId4, plus the matching
        /// headers as rId1 and rId2 when IncludeDefaultHeader is true; these ids must match the
        /// references written by AddDefaultSectionProperties.
        /// </summary>
        protected void AddDefaultHeaderFooter(MainDocumentPart mainDocumentPart, Boolean IncludeDefaultHeader = false)
        {
            //Add the default header and footer to the document - provides the context for section breaks
            Boolean showPageNumber = baseReportData.reportData.displayPageNumbers;

            FooterPart footerPart3 = mainDocumentPart.AddNewPart<FooterPart>("rId3");
            // One timestamp is taken and passed to both footers so they show the same date even if
            // generation crosses a clock tick.
            DateTime todaysDate = DateTime.Now;
            WordFooter.GenerateFooter(footerPart3, true, showPageNumber, todaysDate);
            // Relationship ids are scoped to their owning part, so reusing rId7 and rId8 in the
            // second footer does not clash with the first.
            ImagePart imagePart1 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart1);
            footerPart3.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // The header depends on pageHeaderColumns, so LoadSelectedPageHeaderColumns should
            // have run before this point.
            if (IncludeDefaultHeader)
            {
                HeaderPart headerPart3 = mainDocumentPart.AddNewPart<HeaderPart>("rId1");
                GenerateDefaultHeader(headerPart3);
            }

            //only the first page has a different footer  
            FooterPart footerPart4 = mainDocumentPart.AddNewPart<FooterPart>("rId4");
            // Built with the same arguments as the default footer, so the first-page footer
            // currently renders identically.
            WordFooter.GenerateFooter(footerPart4, true, showPageNumber, todaysDate);
            ImagePart imagePart2 = footerPart4.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart2);
            footerPart4.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            if (IncludeDefaultHeader)
            {
                HeaderPart headerPart4 = mainDocumentPart.AddNewPart<HeaderPart>("rId2");
                GenerateDefaultHeader(headerPart4);
            }
        }

        /// <summary>
        /// Generates the default header with the office and the page column headers. 
        /// </summary>
        /// <param name="headerPart">
        /// Header = headerPart.
        /// </param>
        private void GenerateDefaultHeader(HeaderPart headerPart)
        {
            // Marking w14 and wp14 as ignorable only works when those prefixes are declared on
            // this element, which the declarations below do.
            var header = new Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
            header.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            header.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            header.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
            header.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            header.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            header.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
            header.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            header.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            header.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            header.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            header.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
            header.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
            header.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
            header.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
            header.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
            // check to see if there are multiple offices
            if (this.baseReportData.officeData.dictOffices.Count > 1)
            {
                //multple offices
                header.Append(WordHeaders.GenerateOfficeHeaderTable("Multiple Offices", this.baseReportData.reportData));
            }
            else if (this.baseReportData.officeData.onlyOfficeID != null)
            { //single office
                // Assumes onlyOfficeID is a key of dictOffices; a missing key throws here.
                header.Append(WordHeaders.GenerateOfficeHeaderTable(this.baseReportData.officeData.dictOffices[this.baseReportData.officeData.onlyOfficeID], this.baseReportData.reportData));
            }
            else
            {
                header.Append(WordHeaders.GenerateOfficeHeaderTable("Office", this.baseReportData.reportData));
            }

            // Spacer paragraphs separate the office table from the column-header table and the
            // header from the page body.
            header.Append(WordParagraphs.GenerateSpaceParagraph());

            // now do the column headers
            header.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));
            header.Append(WordParagraphs.GenerateSpaceParagraph());
            // Assigning the root element attaches it to the part; nothing is written until the
            // package is saved.
            headerPart.Header = header;
        }

        /// <summary>
        /// Sets package metadata, saves the main document and closes the package; the document
        /// cannot be used after this call.
        /// </summary>
        protected void FinishReport(WordprocessingDocument document)
        {
            document.PackageProperties.Creator = "MIBEMEX®";
            // The title is derived from the report title through WordReportParts.PackageTitle.
            document.PackageProperties.Title = WordReportParts.PackageTitle(this.baseReportData.reportData.title);
            document.MainDocumentPart.Document.Save();
            document.Close();
        }

        /// <summary>
        /// Appends the body's closing section properties; in WordprocessingML the final sectPr must
        /// be the last child of the body, so call this after all content has been appended.
        /// </summary>
        protected void AddDefaultSectionProperties(Body body, Boolean isPortrait)
        {

            //this needs to happen once for all reports - 
            // Create an empy section property

            SectionProperties sectionProperties1 = new SectionProperties();

            // These four references point at the part ids created in AddDefaultHeaderFooter: rId1
            // and rId3 for default pages, rId2 and rId4 for the first page.
            sectionProperties1.Append(
              new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" });
            sectionProperties1.Append(
             new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" });
            sectionProperties1.Append(
              new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" });
            sectionProperties1.Append(
             new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" });

            // Values are in twentieths of a point: 432 is 0.3 inch top and bottom, 720 is 0.5 inch
            // for the sides and the header and footer distances.
            sectionProperties1.Append(new PageMargin()
            {
                Top = 432,
                Right = (UInt32Value)720U,
                Bottom = 432,
                Left = (UInt32Value)720U,
                Header = (UInt32Value)720U,
                Footer = (UInt32Value)720U
            });
            // TitlePage tells Word to use the First header and footer on page one instead of the
            // Default ones.
            sectionProperties1.Append(new TitlePage());

            if (isPortrait) //portrait mode
            {
                // 12240 by 15840 twips is 8.5 by 11 inches; the landscape branch swaps the two
                // values and sets the orientation.
                sectionProperties1.Append(new PageSize()
                {
                    Width = (UInt32Value)12240U,
                    Height = (UInt32Value)15840U,
                    Orient = PageOrientationValues.Portrait
                });

            }
            else
            {
                sectionProperties1.Append(new PageSize()
                {
                    Width = (UInt32Value)15840U,
                    Height = (UInt32Value)12240U,
                    Orient = PageOrientationValues.Landscape
                });

            }

            body.Append(sectionProperties1);

        }

        /// <summary>
        /// Appends one value per selected column the visit knows about, using the width loaded for
        /// that column, so the row lines up with the page-header table.
        /// </summary>
        protected void AddSelectedColumnValues(List<WordHeaders.HeaderValues> visitDataColumns, LoadVisitData visit, Boolean blankIfEmpty = false)
        {
            //used for the patient v.visit headers
            if (baseReportData.headerColumns != null && baseReportData.headerColumns.Count > 0)
            {
                foreach (string c in baseReportData.headerColumns)
                {
                    string headerVar;
                    // HeaderVariables maps a column key to the variable name passed to
                    // GetHeaderData; keys the visit lacks are skipped, so the row can end up
                    // shorter than the header.
                    if (visit.HeaderVariables.TryGetValue(c, out headerVar))
                    {
                        // pageHeaderWidth must already be loaded and contain key c, otherwise this
                        // line throws.
                        visitDataColumns.Add(new WordHeaders.HeaderValues(visit.GetHeaderData(headerVar), pageHeaderWidth[c]));
                    }

                }
            }
            else if (blankIfEmpty == true)
            {
                // Only reached when no columns are selected at all; a selection that matches
                // nothing adds no placeholder.
                visitDataColumns.Add(new WordHeaders.HeaderValues("", 100));
            }
        }
        /// <summary>
        /// Returns a centered paragraph holding an inline rounded rectangle that wraps the content
        /// table, written as AlternateContent with a DrawingML shape for readers that support wps
        /// and a VML roundrect fallback. roundRectangleIds becomes the drawing's docPr id and part
        /// of the VML id, so each shape in a document should get a distinct value. content must not
        /// already have a parent, because it is appended directly into the fallback.
        /// </summary>
        protected Paragraph CreateRoundRectangle(UInt32Value roundRectangleIds, Table content,
                                             String lineColor, string fillColor = null, bool autoFit = false, float inWidth = -1, float inHeight = -1)
        {

            // A null fill means unfilled: the DrawingML shape still gets a white fill, while the
            // VML fallback is rebuilt below with Filled set to false.
            var filled = fillColor != null; // If no fill color, don't use it

            if( filled == false )
                fillColor = "FFFFFF";

            // If no height provided, calculate from rows

            if (inHeight < 0)
            {
                // Sums the table's row heights in twips; rows whose height has no value fail
                // TryParse and add nothing.
                int nHeight = 0;
                foreach (var row in content.Descendants<TableRowHeight>().Select(r => r.Val))
                {
                    int nLineHeight = 0;
                    if ((int.TryParse(row?.ToString(), out nLineHeight) ))
                    {
                        nHeight = nHeight + nLineHeight;
                    }

                }

                

                // Twips to inches with a 0.12 inch border allowance, for example rows of 400 and
                // 300 twips give 700 / 20 / 72 = 0.486, then 0.606 inches.
                inHeight = (float)(Math.Round(nHeight / 20.0 / 72.0, 3)  + 0.12); // .12 in border
            }

            // If no Width provided, calculate from columns

            if (inWidth < 0)
            {
                int nWidth = 0;
                // Same summation over grid column widths, which are also in twips.
                foreach (var col in content.Descendants<GridColumn>().Select(r => r.Width ))
                {
                    int nLineWidth = 0;
                    if ((int.TryParse(col?.ToString(), out nLineWidth) ))
                    {
                        nWidth = nWidth + nLineWidth;
                    }

                }

                // For example columns totalling 5000 twips give 3.472 plus 0.12, so 3.592 inches.
                inWidth = (float)(Math.Round(nWidth / 20.0 / 72.0, 3) + 0.12); // .12 in border
            }


            // Convert height point size to inches
            double inRHeight = Math.Round(inHeight / 72.0, 6);
            // The VML style width and height are taken from these values, each being inWidth or
            // inHeight divided by 72 and rounded to six places.
            double inRWidth = Math.Round(inWidth / 72.0, 6);
            long htIn = (long)(inHeight * 914400.0f);
            // 914400 EMUs per inch, so 0.606 inches becomes about 554126 EMUs; both the inline
            // extent and the shape transform use these sizes so they agree.
            long wdIn = (long)(inWidth * 914400.0f);
                        
            var statsPara2 = new Paragraph();
            var statsPara1Props = new ParagraphProperties(
                                    new SpacingBetweenLines() { Before = "50", After = "0" },
                                    new Justification() { Val = JustificationValues.Center });

            // The run carries the whole AlternateContent block; its size argument only affects the
            // run properties.
            Run run1 = WordReportParts.GenerateStandardRun("16");

            var alternateContent = new AlternateContent();

            // The Choice is used only by consumers that understand the wps namespace; others take
            // the Fallback.
            var alternateContentChoice2 = new AlternateContentChoice()
            { Requires = "wps" };

            var drawing2 = new Wordprocessing.Drawing();

            var inline2 = new Wp.Inline()
            {
                DistanceFromTop = ((UInt32Value)0U),
                DistanceFromBottom = ((UInt32Value)0U),
                DistanceFromLeft = ((UInt32Value)0U),
                DistanceFromRight = ((UInt32Value)0U)
            };



            var extent2 = new Wp.Extent() { Cx = wdIn, Cy = htIn};

            var effectExtent2 = new Wp.EffectExtent()
            {
                LeftEdge = 0L,
                TopEdge = 0L,
                RightEdge = 0L,
                BottomEdge = 0L
            };

            // docPr ids are expected to be unique across the document, hence the caller-supplied
            // id.
            var docProperties2  = new Wp.DocProperties()
            {
                Id = roundRectangleIds,
                Name = "Rounded Rectangle"
            };

            var nonVisualGraphicFrameDrawingProperties1 = new Wp.NonVisualGraphicFrameDrawingProperties();

            var graphicFrameLocks1 = new Drawing.GraphicFrameLocks();
            graphicFrameLocks1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            nonVisualGraphicFrameDrawingProperties1.Append(graphicFrameLocks1);

            var graphic1 = new Drawing.Graphic();
            graphic1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            var graphicData1 = new Drawing.GraphicData()
            {
                Uri = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape"
            };

            var wordprocessingShape1 = new Wps();

            var nonVisualDrawingShapeProperties1 = new NonVisualDrawingShapeProperties();
            // NoChangeArrowheads only locks arrowhead editing; the shape itself stays editable.
            var shapeLocks1 = new Drawing.ShapeLocks() { NoChangeArrowheads = true };

            nonVisualDrawingShapeProperties1.Append(shapeLocks1);

            var shapeProperties1 = new ShapeProperties()
            {
                BlackWhiteMode =
                    Drawing.BlackWhiteModeValues.Auto
            };

            var transform2D1 = new Drawing.Transform2D();
            var offset1 = new Drawing.Offset() { X = 0L, Y = 0L };

            transform2D1.Append(offset1);
            var extents2 = new Drawing.Extents() { Cx = wdIn , Cy = htIn };

            transform2D1.Append(extents2);

            var presetGeometry1 =
                new Drawing.PresetGeometry() { Preset = Drawing.ShapeTypeValues.RoundRectangle };

            var adjustValueList1 = new Drawing.AdjustValueList();

            var shapeGuide1 =
                new Drawing.ShapeGuide() { Name = "adj", Formula = "val 10000" };

            adjustValueList1.Append(shapeGuide1);

            presetGeometry1.Append(adjustValueList1);

            var solidFill1 = new Drawing.SolidFill();
            var rgbColorModelHex1 = new Drawing.RgbColorModelHex() { Val = fillColor };

            solidFill1.Append(rgbColorModelHex1);

            // Outline width is in EMUs, and 12700 EMUs is one point.
            var outline1 = new Drawing.Outline() { Width = 12700 };
            var solidFill2 = new Drawing.SolidFill();
            var rgbColorModelHex2 = new Drawing.RgbColorModelHex() { Val = lineColor };

            solidFill2.Append(rgbColorModelHex2);

            outline1.Append(solidFill2);
            outline1.Append(new Drawing.Round());
            outline1.Append(new Drawing.HeadEnd());
            outline1.Append(new Drawing.TailEnd());

            shapeProperties1.Append(transform2D1);
            shapeProperties1.Append(presetGeometry1);
            shapeProperties1.Append(solidFill1);
            shapeProperties1.Append(outline1);

            var textBoxInfo2 = new TextBoxInfo2();

            var alternateContentFallback2 = new AlternateContentFallback();

            var picture3 = new Wordprocessing.Picture();

            // VML fallback sized from inRWidth and inRHeight and stroked and filled with the same
            // colors as the DrawingML shape, with the hex colors prefixed by a hash as VML
            // expects.
            var roundRectangle2 = new Vml.RoundRectangle()
            {
                Id = "statsRect" + roundRectangleIds,
                Style = String.Format("width:{0}pt;height:{1}pt;visibility:visible;mso-wrap-style:square;mso-left-percent:-10001;mso-top-percent:-10001;mso-position-horizontal:absolute;mso-position-horizontal-relative:char;mso-position-vertical:absolute;mso-position-vertical-relative:line;mso-left-percent:-10001;mso-top-percent:-10001;v-text-anchor:top", inRWidth, inRHeight),
                OptionalString = "_x0000_s1026",
                ArcSize = "6554f",
                FillColor = "#" + fillColor,
                StrokeColor = "#" + lineColor
            };

            if (filled == false)
            {
                // Replaces the filled rectangle entirely, dropping FillColor and setting Filled to
                // false; the DrawingML branch is not changed.
                roundRectangle2 = new Vml.RoundRectangle()
                {
                    Id = "statsRect" + roundRectangleIds,
                    Style = String.Format("width:{0}pt;height:{1}pt;visibility:visible;mso-wrap-style:square;mso-left-percent:-10001;mso-top-percent:-10001;mso-position-horizontal:absolute;mso-position-horizontal-relative:char;mso-position-vertical:absolute;mso-position-vertical-relative:line;mso-left-percent:-10001;mso-top-percent:-10001;v-text-anchor:top", inRWidth, inRHeight),
                    OptionalString = "_x0000_s1026",
                    ArcSize = "6554f",
                    Filled = false,
                    StrokeColor = "#" + lineColor
                };
            }
            // A 1.5 point top inset matches the 19050 EMU TopInset on the DrawingML body below.
            var textBox3 = new Vml.TextBox() { Inset = "0,1.5pt,0,0" };
            var textBoxContent3 = new Wordprocessing.TextBoxContent();

            // The original table goes into the fallback; the DrawingML branch gets a deep clone,
            // because an element with a parent cannot be appended a second time.
            textBoxContent3.Append(content);
            var statsParagraph3 = WordParagraphs.GenerateStandardParagraph("1", "0", "0");

            // A trailing paragraph follows the table, and a font size value of 1 is half a point,
            // so it adds almost no height.
            statsParagraph3.ParagraphProperties.ParagraphMarkRunProperties = new ParagraphMarkRunProperties(new FontSize() { Val = "1" });

            textBoxContent3.Append(statsParagraph3);
            textBox3.Append(textBoxContent3);

            roundRectangle2.Append(textBox3);
            roundRectangle2.Append(new DocumentFormat.OpenXml.Vml.Wordprocessing.AnchorLock());
            picture3.Append(roundRectangle2);

            alternateContentFallback2.Append(picture3);

            var textBoxContent2 = new Wordprocessing.TextBoxContent();
            // Deep clone so each branch owns its own copy of the table.
            textBoxContent2.Append(content.CloneNode(true));
            var statsParagraph2 = WordParagraphs.GenerateStandardParagraph("1", "0", "0");
            statsParagraph2.ParagraphProperties.ParagraphMarkRunProperties = new ParagraphMarkRunProperties(new FontSize() { Val = "1" });
            textBoxContent2.Append(statsParagraph2);
            textBoxInfo2.Append(textBoxContent2);

            var bodyProperties2 = new TextBodyProperties()
            {
                Rotation = 0,
                Vertical = Drawing.TextVerticalValues.Horizontal,
                Wrap = Drawing.TextWrappingValues.Square,
                LeftInset = 0,
                TopInset = 19050,
                RightInset = 0,
                BottomInset = 0,
                Anchor = Drawing.TextAnchoringTypeValues.Top,
                AnchorCenter = false,
                UpRight = true
            };

            // ShapeAutoFit lets the shape grow to fit its text; NoAutoFit keeps the computed
            // extents fixed.
            if (autoFit == true)
            {
                bodyProperties2.Append(new Drawing.ShapeAutoFit());
            }
            else
            {
                bodyProperties2.Append(new Drawing.NoAutoFit());
            }



            // Child order inside the wps shape follows the schema sequence: non-visual properties,
            // shape properties, text box, body properties.
            wordprocessingShape1.Append(nonVisualDrawingShapeProperties1);
            wordprocessingShape1.Append(shapeProperties1);
            wordprocessingShape1.Append(textBoxInfo2);
            wordprocessingShape1.Append(bodyProperties2);

            graphicData1.Append(wordprocessingShape1);

            graphic1.Append(graphicData1);

            // Extent must precede effect extent, docPr, frame properties and graphic to keep the
            // inline element schema-valid.
            inline2.Append(extent2);
            inline2.Append(effectExtent2);
            inline2.Append(docProperties2);
            inline2.Append(nonVisualGraphicFrameDrawingProperties1);
            inline2.Append(graphic1);

            drawing2.Append(inline2);

            alternateContentChoice2.Append(drawing2);
            // The Choice is added before the Fallback, which is the order AlternateContent
            // requires.
            alternateContent.Append(alternateContentChoice2);
            alternateContent.Append(alternateContentFallback2);
            run1.Append(alternateContent);

            statsPara2.Append(statsPara1Props);
            statsPara2.Append(run1);
            return statsPara2;
        }

        protected void AddSummaryParagraph(Body body)
        {
            //comments
            body.Append(WordParagraphs.GenerateSummaryCommentsTitle());
            // The summary title is always written, even when summaryComments is empty.
            body.Append(WordParagraphs.GenerateSummaryCommentsParagraph(this.baseReportData.summaryComments));
        }
        /// <summary>
        /// Builds a one-paragraph table cell for statistics tables; minWidth and colSpan go to the
        /// standard cell, LIndent is a left indent in twips applied only when positive.
        /// </summary>
        protected TableCell CreateSummaryTableCell(string text, Boolean boldTitle, int colSpan, string minWidth, Boolean alternateHeader = false, Boolean showRedAstrisk = false, JustificationValues Justify = JustificationValues.Center, int LIndent = 0)
        {
            //used for statistics
            //creates the default style for all Standard Tables
            //centers the text in the cell
            //Spans one row

            var tableCell = WordTables.GenerateStandardCell(minWidth, colSpan);
            var para = WordParagraphs.GenerateStandardParagraph("240", "0", "20");
            para.ParagraphProperties.Justification = new Justification() { Val = Justify };
            // KeepNext and KeepLines keep the row text together with what follows so tables are
            // less likely to split across pages.
            para.ParagraphProperties.Append(new KeepNext());          
            para.ParagraphProperties.Append(new KeepLines());
            if (LIndent > 0)
            {
                para.ParagraphProperties.Indentation = new Indentation() { Left = LIndent.ToString() };
            }

            Run cellRun;
            if (boldTitle)
            {
                // Font size 20 is half-points, so 10 point; titles are bold in one of two colors
                // depending on alternateHeader.
                cellRun = WordReportParts.GenerateStandardRun("20", bold: true, colorHex: (alternateHeader == true)?"FF3333":"232369");
            }
            else
            {
                cellRun = WordReportParts.GenerateStandardRun("20");
            }
            // Preserve keeps leading and trailing spaces in the text instead of letting them
            // collapse.
            cellRun.Append(new Wordprocessing.Text(text) { Space = SpaceProcessingModeValues.Preserve });
            para.Append(cellRun);
            if (showRedAstrisk)
            {
                // The asterisk is appended after the text run so it sits at the end of the cell
                // text.
                para.Append(WordReportParts.GenerateRedAsterik("15"));
            }
            tableCell.Append(para);
            return tableCell;

        }
        /// <summary>
        /// Produces an empty padding cell, 350 twips wide by default, that still carries a normal
        /// paragraph and run so row height matches neighbouring cells.
        /// </summary>
        protected TableCell CreateFillerCell(string width = "350", int colSpan = 1)
        {
           
            var tableCell = WordTables.GenerateStandardCell(width, colSpan);
            var para = WordParagraphs.GenerateStandardParagraph("240", "0", "0");

            para.ParagraphProperties.Indentation = new Indentation() { Left = "125" };

            Run cellRun = WordReportParts.GenerateStandardRun("20");
            // An empty text element with preserved spacing keeps the run present even though it
            // shows nothing.
            cellRun.Append(new Wordprocessing.Text() { Space = SpaceProcessingModeValues.Preserve });
            para.Append(cellRun);
            tableCell.Append(para);
            return tableCell;

        }
    }
}
