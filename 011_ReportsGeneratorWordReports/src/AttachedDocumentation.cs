/*
 * Turns a loaded attached document into Word body content. Each page image arrives as an encoded
 * string with its size. It is stored as a JPEG image part, scaled to fit the page limits, and
 * placed as a floating picture under a bordered one-cell header table that names the document and
 * page. After the last page, any notes follow on numbered notes pages, coloured by note type, and
 * a row counter decides where new note headers go. GenerateAttachedDocumentAndNotesBody drives
 * this path and calls the other methods, while the caller owns the drawing id counter, which
 * advances once per page.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System;
using System.IO;
using System.Linq;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;
using Break = DocumentFormat.OpenXml.Wordprocessing.Break;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using TableProperties = DocumentFormat.OpenXml.Wordprocessing.TableProperties;
using TableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
using TableCell = DocumentFormat.OpenXml.Wordprocessing.TableCell;
using TableLayout = DocumentFormat.OpenXml.Wordprocessing.TableLayout;
using Outline = DocumentFormat.OpenXml.Drawing.Outline;
using NonVisualGraphicFrameDrawingProperties = DocumentFormat.OpenXml.Drawing.Wordprocessing.NonVisualGraphicFrameDrawingProperties;
using Picture = DocumentFormat.OpenXml.Drawing.Pictures.Picture;
using NonVisualPictureProperties = DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureProperties;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Drawing.Pictures.NonVisualDrawingProperties;
using NonVisualPictureDrawingProperties = DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureDrawingProperties;
using BlipFill = DocumentFormat.OpenXml.Drawing.Pictures.BlipFill;
using ShapeProperties = DocumentFormat.OpenXml.Drawing.Pictures.ShapeProperties;
using Anchor = DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// Holds no fields; every value arrives through parameters, and the only state shared across
    /// calls is the id counter the caller passes by reference.
    /// </summary>
    class AttachedDocumentation
    {
        //This function appends a page to the report for each page in the attached document, and appends a corresponding list of notes
        public Body GenerateAttachedDocumentAndNotesBody(AttachedDocumentLoadUtilities attachedDocument, MainDocumentPart mainDocumentPart1, ref int id, bool isFinalVisit, bool isFinalProvider, bool trySkipPageBreakBeforeFirstPage = false, int numParagraphsOnPageBeforeDoc = -1, Int64 maxPageHeight = 7518782, Int64 maxPageWidth = 6805082, bool isPortrait = true, bool SkipBreaks = false)
        {

            // Returns null when no attached document exists, so callers must check the result;
            // otherwise a new Body is returned, which holds at most a trailing page break when
            // base64Pages is null.
            if (attachedDocument.attachedDocumentStruct.attachedDocExists)
            {
                Body documentBody = new Body();
                Int64 pageHeight;
                Int64 pageWidth;
                //Document Page
                var break1 = new Break { Type = BreakValues.Page };
                // pb is a template page-break paragraph that is never added itself; each use
                // appends a deep clone, because an OpenXML element that already has a parent
                // cannot be appended to another tree.
                Paragraph pb = new Paragraph();
                Run rb = new Run();
                rb.Append(break1);
                pb.Append(rb);
                // currentPage is 1-based and feeds the header text, the first-page break logic and
                // the test for the last page.
                int currentPage = 1;
                if (attachedDocument.attachedDocumentStruct.base64Pages != null)
                {
                    foreach (AttachedDocumentLoadUtilities.PageStruct page in attachedDocument.attachedDocumentStruct.base64Pages)
                    {
                        string customID = "";
                        // Each page gets its own JPEG image part, and its relationship id is what
                        // the Blip built in AddPage embeds to show this image.
                        ImagePart imagePart1 = mainDocumentPart1.AddImagePart(ImagePartType.Jpeg);
                        customID = mainDocumentPart1.GetIdOfPart(imagePart1);
                        GeneratePageImagePart(imagePart1, page.base64Page);
                        pageHeight = page.pageHeight;
                        pageWidth = page.pageWidth;

                        // Both ratios come from the original size before any clamping, so the
                        // derived side keeps the page's proportions.
                        float ratioPageSize = (float)pageHeight / (float)pageWidth;
                        float inverseRatioPageSize = (float)pageWidth / (float)pageHeight;

                        // When both sides are too large, the side with the larger overshoot is
                        // clamped and the other is derived from the ratio. With the defaults,
                        // 8,000,000 by 7,000,000 overshoots by 481,218 and 194,918, so height
                        // becomes 7,518,782 and width about 6,578,934 (7,518,782 × 0.875).
                        if (pageHeight > maxPageHeight && pageWidth > maxPageWidth)
                        {
                            Int64 diffMaxHeight = Math.Abs(pageHeight - maxPageHeight);
                            Int64 diffMaxWidth = Math.Abs(pageWidth - maxPageWidth);
                            if (diffMaxHeight < diffMaxWidth)
                            {
                                pageWidth = maxPageWidth;
                                pageHeight = (Int64)Math.Round(pageWidth * ratioPageSize, 0);
                            }
                            else
                            {
                                pageHeight = maxPageHeight;
                                pageWidth = (Int64)Math.Round(pageHeight * inverseRatioPageSize, 0);
                            }

                        }
                        else
                        if (pageHeight > maxPageHeight)
                        {
                            // Only one side exceeds its limit, so it is clamped and the other side
                            // is derived from the ratio; pages already within both limits keep
                            // their size and are never enlarged.
                            pageHeight = maxPageHeight;
                            pageWidth = (Int64)Math.Round(pageHeight * inverseRatioPageSize, 0);
                        }
                        else if (pageWidth > maxPageWidth)
                        {
                            pageWidth = maxPageWidth;
                            pageHeight = (Int64)Math.Round(pageWidth * ratioPageSize, 0);
                        }

                        // With SkipBreaks set, no spacer, leading break or trailing break is
                        // added, so only headers, pictures, inter-page breaks and notes go in.
                        if (SkipBreaks == false)
                        {
                            // A spacer precedes every page; on the first page the body is still
                            // empty, so this spacer becomes the first paragraph, the one
                            // ContainsLastRenderedPageBreakOrNormalPageBreak inspects.
                            documentBody.Append(WordParagraphs.GenerateSpaceParagraph());

                            if (currentPage == 1)
                            {
                                if (trySkipPageBreakBeforeFirstPage == true)
                                {
                                    // parHeight is a per-paragraph height, slightly smaller in
                                    // portrait, multiplied by the number of paragraphs already on
                                    // the page to work out how much room is left.
                                    int parHeight = 425915;
                                    if (isPortrait == true)
                                    {
                                        parHeight = 425912;
                                    }
                                    // A break is forced only when the scaled image is taller than
                                    // the room left and no break is already present. Example:
                                    // portrait with 10 paragraphs before leaves 7,518,782 −
                                    // 4,259,120 = 3,259,662, so a taller image gets a break; the
                                    // default of -1 raises the threshold above maxPageHeight.
                                    if (pageHeight > (maxPageHeight - (parHeight * numParagraphsOnPageBeforeDoc)) && !ContainsLastRenderedPageBreakOrNormalPageBreak(documentBody))
                                    {
                                        documentBody.Append(pb.CloneNode(true));
                                        documentBody.Append(WordParagraphs.GenerateSpaceParagraph());
                                    }
                                }
                                else
                                {
                                    // Without the skip option, the first page is preceded by a
                                    // break unless the first paragraph already carries a page
                                    // break or a last-rendered page break.
                                    if (!ContainsLastRenderedPageBreakOrNormalPageBreak(documentBody))
                                    {
                                        documentBody.Append(pb.CloneNode(true));
                                        documentBody.Append(WordParagraphs.GenerateSpaceParagraph());
                                    }
                                }

                            }
                        }

                        /* Document Header */
                        documentBody.Append(GenerateAttachedDocumentHeaderTable("Attached Document - " + attachedDocument.attachedDocumentStruct.DocumentName + " - Page " + currentPage.ToString()));

                        /*Document Picture Paragraph*/
                        documentBody.Append(AddPage(customID, id, pageHeight, pageWidth));

                        // Every page but the last is followed by a page break; after the last page
                        // the notes section starts only when Notes is non-null and non-empty.
                        if (currentPage < attachedDocument.attachedDocumentStruct.base64Pages.Count())
                        {
                            documentBody.Append(pb.CloneNode(true));
                        }
                        else if (attachedDocument.attachedDocumentStruct.Notes != null && attachedDocument.attachedDocumentStruct.Notes.Any())
                        {
                            // Notes pages continue the numbering after the document pages, so a
                            // 3-page document's first notes header reads Page 4.
                            int noteCurrentPage = currentPage + 1;
                            documentBody.Append(pb.CloneNode(true));
                            documentBody.Append(WordParagraphs.GenerateSpaceParagraph());
                            string noteDocumentName = "Attached Document - " + attachedDocument.attachedDocumentStruct.DocumentName + " - Notes - Page " + noteCurrentPage.ToString();
                            documentBody.Append(GenerateAttachedDocumentHeaderTable(noteDocumentName));


                            // docRowNum counts lines used on the current notes page, starting at
                            // 1; pageBreakRowNum is the line budget, 50 in portrait and 35 in
                            // landscape.
                            int docRowNum = 1;
                            int pageBreakRowNum = 50;
                            if (isPortrait == false)
                            {
                                pageBreakRowNum = 35;
                            }
                            foreach (AttachedDocumentLoadUtilities.DocumentNotesStruct note in attachedDocument.attachedDocumentStruct.Notes)
                            {
                                // Once the budget is exceeded, a fresh header with the next page
                                // number is appended before this note, and the counter restarts at
                                // 2, or at 3 for notes the description test treats as double
                                // height; no page-break paragraph is appended here.
                                if (docRowNum > pageBreakRowNum)
                                {
                                    noteCurrentPage++;
                                    documentBody.Append(GenerateAttachedDocumentHeaderTable("Attached Document - " + attachedDocument.attachedDocumentStruct.DocumentName + " - Notes - Page " + noteCurrentPage.ToString()));
                                    // Descriptions containing "echocardiography", or
                                    // "summarization" in portrait, count as two lines, except that
                                    // in landscape an echocardiography note whose description also
                                    // contains "radiology" does not.
                                    if ((isPortrait == true && note.description.Contains("summarization")) || note.description.Contains("echocardiography"))
                                    {
                                        if ((isPortrait == false && !note.description.Contains("radiology")) || isPortrait == true)
                                        {
                                            docRowNum = 3;
                                        }
                                    }
                                    else
                                    {
                                        docRowNum = 2;
                                    }
                                }
                                else
                                {
                                    // An ordinary note takes one more line and never triggers a
                                    // new header until the next note finds the budget exceeded.
                                    docRowNum++;
                                    if ((isPortrait == true && note.description.Contains("summarization")) || note.description.Contains("echocardiography"))
                                    {
                                        if ((isPortrait == false && !note.description.Contains("radiology")) || isPortrait == true)
                                        {
                                            // A double-height note that reaches the budget gets a
                                            // spacer paragraph and a new header first. In
                                            // portrait, a counter of 49 becomes 50 on the
                                            // increment above and meets the limit, so it resets to
                                            // 1, and the increment below leaves it at 2.
                                            if (docRowNum >= pageBreakRowNum)
                                            {
                                                documentBody.Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));
                                                noteCurrentPage++;
                                                documentBody.Append(GenerateAttachedDocumentHeaderTable("Attached Document - " + attachedDocument.attachedDocumentStruct.DocumentName + " - Notes - Page " + noteCurrentPage.ToString()));
                                                if (docRowNum > pageBreakRowNum)
                                                {
                                                    docRowNum = 2;
                                                }
                                                else
                                                {
                                                    docRowNum = 1;
                                                }

                                            }
                                            // This second increment charges the extra line of a
                                            // double-height note.
                                            docRowNum++;
                                        }
                                    }
                                }

                                // Every note becomes one coloured paragraph, whichever branch ran
                                // above.
                                documentBody.Append(GenerateDocumentNotes(note));
                            }
                        }
                        // id advances once per page, not per note, and is passed by ref, so the
                        // caller's counter moves past every drawing id used here.
                        currentPage++;
                        id++;
                    }
                }
                // A closing page break is added unless this is both the final visit and the final
                // provider, so any content that follows starts on a new page.
                if (SkipBreaks == false)
                {
                    if (isFinalVisit == false || isFinalProvider == false)
                    {
                        documentBody.Append(pb.CloneNode(true));
                    }
                }
                return documentBody;
            }
            return null;
        }

        /// <summary>
        /// Looks only at the body's first paragraph and returns true if any of its runs holds a
        /// LastRenderedPageBreak or a Break of type Page; later paragraphs are ignored.
        /// </summary>
        public bool ContainsLastRenderedPageBreakOrNormalPageBreak(Body b)
        {
            return (b.Elements<Paragraph>().FirstOrDefault().Elements<Run>().FirstOrDefault(r => r.Elements<LastRenderedPageBreak>().FirstOrDefault() != null) != null) || (b.Elements<Paragraph>().FirstOrDefault().Elements<Run>().FirstOrDefault(r => r.Elements<Break>().FirstOrDefault(a => (BreakValues)a.Type == BreakValues.Page) != null) != null) ? true : false;
        }

        public Paragraph GenerateDocumentNotes(AttachedDocumentLoadUtilities.DocumentNotesStruct note)
        {
            string color = "Black";
            // Maps typeID to a hex colour for the note's run; 4 and any unlisted value fall to the
            // default, which gives the same colour as 6.
            switch (note.typeID)
            {
                case 0:
                    color = "800080";
                    break;
                case 1:
                    color = "008000";
                    break;
                case 2:
                    color = "0000FF";
                    break;
                case 3:
                    color = "FF0000";
                    break;
                case 5:
                    color = "FF8C00";
                    break;
                case 6:
                    color = "000000";
                    break;
                default:
                    color = "000000";
                    break;

            }
            // Each note is a single paragraph with one run holding the subscript, a dash, then the
            // description, with spaces preserved.
            Paragraph notesParagraph = WordParagraphs.GenerateStandardParagraph("240", "0", "0");

            Run noteIndicatorRun = WordReportParts.GenerateStandardRun("16",false, color);
            noteIndicatorRun.Append(new Text(note.subscript.ToString() + " - " + note.description) { Space = SpaceProcessingModeValues.Preserve });

            notesParagraph.Append(noteIndicatorRun);

            return notesParagraph;
        }

        /// <summary>
        /// Builds a paragraph holding one floating picture, anchored relative to the page rather
        /// than the text, at fixed offsets, with no text wrapping, and sized to the scaled page.
        /// </summary>
        public Paragraph AddPage(string customID, int id, Int64 pageHeight, Int64 pageWidth)
        {
            Paragraph pagePar = WordParagraphs.GenerateStandardParagraph("210", "0", "0");

            Run run2 = WordReportParts.GenerateStandardRun("15");

            Drawing drawing1 = new Drawing();

            // The anchor sits in front of the text, since BehindDoc is false, with overlap
            // disallowed; it lives in this paragraph's run, but its position comes from the page
            // offsets below.
            Anchor anchor1 = new Anchor() { DistanceFromTop = (UInt32Value)0U, DistanceFromBottom = (UInt32Value)0U, DistanceFromLeft = (UInt32Value)114300U, DistanceFromRight = (UInt32Value)114300U, SimplePos = false, RelativeHeight = (UInt32Value)251658240U, BehindDoc = false, Locked = false, LayoutInCell = true, AllowOverlap = false };

            HorizontalPosition horizontalPosition1 = new HorizontalPosition() { RelativeFrom = HorizontalRelativePositionValues.Page };
            PositionOffset positionOffset1 = new PositionOffset();
            // Offsets are in EMUs from the page's left edge here and its top edge below, so every
            // attached page lands at the same spot.
            positionOffset1.Text = "50000";

            horizontalPosition1.Append(positionOffset1);

            VerticalPosition verticalPosition1 = new VerticalPosition() { RelativeFrom = VerticalRelativePositionValues.Page };
            PositionOffset positionOffset2 = new PositionOffset();
            positionOffset2.Text = "100000";

            verticalPosition1.Append(positionOffset2);
            // The docPr id comes from the caller's counter, which is why
            // GenerateAttachedDocumentAndNotesBody increments id per page; the inner picture
            // properties use 0.
            DocProperties docProperties = new DocProperties() { Id = new UInt32Value((uint)id), Description = "BraleNia Page", Name = "BraleNia Page" };

            NonVisualGraphicFrameDrawingProperties nonVisualGraphicFrameDrawingProperties = new NonVisualGraphicFrameDrawingProperties();

            GraphicFrameLocks graphicFrameLocks1 = new GraphicFrameLocks();
            graphicFrameLocks1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            nonVisualGraphicFrameDrawingProperties.Append(graphicFrameLocks1);

            Graphic graphic = new Graphic();
            graphic.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            GraphicData graphicData = new GraphicData() { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" };

            Picture picture1 = new Picture();
            picture1.AddNamespaceDeclaration("pic", "http://schemas.openxmlformats.org/drawingml/2006/picture");

            NonVisualPictureProperties nonVisualPictureProperties1 = new NonVisualPictureProperties();

            NonVisualDrawingProperties nonVisualDrawingProperties1 = new NonVisualDrawingProperties() { Id = (UInt32Value)0U, Description = "BraleNia Page", Name = "BraleNia Page" };
            NonVisualPictureDrawingProperties nonVisualPictureDrawingProperties1 = new NonVisualPictureDrawingProperties();
            nonVisualPictureDrawingProperties1.Append(new PictureLocks());


            nonVisualPictureProperties1.Append(nonVisualDrawingProperties1);
            nonVisualPictureProperties1.Append(nonVisualPictureDrawingProperties1);

            BlipFill blipFill1 = new BlipFill();
            Stretch stretch1 = new Stretch();
            stretch1.Append(new FillRectangle());

            // Embed links to the image part through the relationship id returned by GetIdOfPart,
            // so the id passed in must belong to a part of this main document part.
            blipFill1.Append(new Blip() { Embed = customID, CompressionState = BlipCompressionValues.Print });
            blipFill1.Append(new SourceRectangle());
            blipFill1.Append(stretch1);

            ShapeProperties shapeProperties1 = new ShapeProperties() { BlackWhiteMode = BlackWhiteModeValues.White };

            Transform2D transform2D1 = new Transform2D();
            // Extents here and Extent on the anchor both take the same scaled width and height in
            // EMUs.
            Extents extents1 = new Extents() { Cx = pageWidth, Cy = pageHeight};

            transform2D1.Append(extents1);

            PresetGeometry presetGeometry1 = new PresetGeometry() { Preset = ShapeTypeValues.Rectangle };
            presetGeometry1.Append(new AdjustValueList());

            // The outline has a width but NoFill, so no visible border is drawn around the page
            // image.
            Outline outline1 = new Outline() { Width = 88900, CapType = LineCapValues.Round };
            outline1.Append(new NoFill());

            shapeProperties1.Append(transform2D1);
            shapeProperties1.Append(presetGeometry1);
            shapeProperties1.Append(outline1);

            picture1.Append(nonVisualPictureProperties1);
            picture1.Append(blipFill1);
            picture1.Append(shapeProperties1);

            graphicData.Append(picture1);

            graphic.Append(graphicData);
            // Child order follows the schema sequence for an anchor: simple position, horizontal
            // and vertical position, extent, wrap, docPr, frame properties, then graphic; changing
            // it can produce a document Word will not open.
            anchor1.Append(new SimplePosition() { X = 0L, Y = 0L });        
            anchor1.Append(horizontalPosition1);
            anchor1.Append(verticalPosition1);
            anchor1.Append(new Extent() { Cx = pageWidth, Cy = pageHeight});
            anchor1.Append(new WrapNone());
            anchor1.Append(docProperties);
            anchor1.Append(nonVisualGraphicFrameDrawingProperties);
            anchor1.Append(graphic);

            drawing1.Append(anchor1);

            run2.Append(drawing1);

            pagePar.Append(run2);

            return pagePar;
        }
        /// <summary>
        /// Builds the bordered, fixed-layout table, with one row and one cell, that titles each
        /// attached page and each notes page.
        /// </summary>
        public Table GenerateAttachedDocumentHeaderTable(string documentName)
        {
            Table Header = new Table();

            TableProperties tableProperties4 = new TableProperties();
            tableProperties4.Append(WordTables.GenerateOutsideTableBorders("000000", 8));
            tableProperties4.Append(new TableLayout() { Type = TableLayoutValues.Fixed });

            Header.Append(tableProperties4);

            /*Report Title*/
            TableRow noteHeaderRow = WordTables.GenerateStandardRow("0", 240);

            TableCell noteHeaderCell1 = WordTables.GenerateStandardCell("0", 1);

            Paragraph noteHeader = WordParagraphs.GenerateStandardParagraph("240", "0", "0");

            Run noteHeaderRun = WordReportParts.GenerateStandardRun("20");

            // Spaces are preserved so that leading or trailing spaces in the title survive.
            noteHeaderRun.Append(new Text(documentName) { Space = SpaceProcessingModeValues.Preserve });
            noteHeader.Append(noteHeaderRun);
            noteHeaderCell1.Append(noteHeader);
            noteHeaderRow.Append(noteHeaderCell1);
            Header.Append(noteHeaderRow);
            return Header;
        }
        /// <summary>
        /// Copies the bytes from the stream that WordReportUtilities.GetBinaryDataStream builds out
        /// of the encoded string into the image part, then closes that stream; it uses no instance
        /// state, hence static.
        /// </summary>
        static void GeneratePageImagePart(ImagePart pageImagePart, string encodedPage)
        {
            Stream data = WordReportUtilities.GetBinaryDataStream(encodedPage); // Returns System.IO.Stream
            pageImagePart.FeedData(data);
            data.Close();
        }
    }
}
