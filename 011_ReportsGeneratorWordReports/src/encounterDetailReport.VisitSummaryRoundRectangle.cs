/*
 * Builds a centered paragraph whose single run holds one rounded, outlined box with the visit
 * summary table inside it. The box is written twice inside one AlternateContent element. The
 * Choice holds a DrawingML inline shape and is used by readers that understand the wps prefix. The
 * Fallback holds a VML round rectangle and is used by all other readers. The caller's table goes
 * into the VML text box, and a deep copy of it goes into the DrawingML text box, so both
 * renderings show the same content.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2010.Word;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Drawing;


namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// summaryTable must not already have a parent, because it is appended directly into the
        /// VML text box below. roundRectangleIds becomes the drawing's DocProperties Id and the
        /// suffix of the VML id, so each call should get a value not used by another drawing in the
        /// document.
        /// </summary>
        private OpenXmlElement GenerateVisitSummaryRoundRectangle(Table summaryTable, DocumentFormat.OpenXml.UInt32Value roundRectangleIds)
        {            
            Paragraph paragraph = new Paragraph();
            
            // Before is measured in twentieths of a point, so "50" leaves 2.5pt above the box and
            // nothing below it.
            ParagraphProperties paragraphProperties = new ParagraphProperties(
                new SpacingBetweenLines() { Before = "50", After = "0" });

            paragraphProperties.Append(new Justification() { Val = JustificationValues.Center });

            Run run8 = WordReportParts.GenerateStandardRun("16");

            // AlternateContent needs the Choice first and the Fallback after it; the two are
            // appended in that order near the end.
            AlternateContent alternateContent2 = new AlternateContent();

            AlternateContentChoice alternateContentChoice2 = new AlternateContentChoice() { Requires = "wps" };

            DocumentFormat.OpenXml.Wordprocessing.Drawing drawing1 = new DocumentFormat.OpenXml.Wordprocessing.Drawing() { };

            // All four distances are zero, so the inline shape sits flush with the surrounding
            // text.
            DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline inline1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline() { DistanceFromTop = (UInt32Value)0U, DistanceFromBottom = (UInt32Value)0U, DistanceFromLeft = (UInt32Value)0U, DistanceFromRight = (UInt32Value)0U };
            // Extents are in EMUs (12700 per point): 6903720 / 12700 = 543.6pt, which matches the
            // VML width; 2029968 / 12700 ≈ 159.8pt.
            DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent extent1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent() { Cx = 6903720L, Cy = 2029968L };
            DocumentFormat.OpenXml.Drawing.Wordprocessing.EffectExtent effectExtent1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.EffectExtent() { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L };
            // The same UInt32Value instance is reused later when the VML id string is built.
            DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties docProperties1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties() { Id = roundRectangleIds, Name = "Rounded Rectangle" };

            DocumentFormat.OpenXml.Drawing.Wordprocessing.NonVisualGraphicFrameDrawingProperties nonVisualGraphicFrameDrawingProperties1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.NonVisualGraphicFrameDrawingProperties();
            DocumentFormat.OpenXml.Drawing.GraphicFrameLocks graphicFrameLocks1 = new DocumentFormat.OpenXml.Drawing.GraphicFrameLocks() { };
            graphicFrameLocks1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            nonVisualGraphicFrameDrawingProperties1.Append(graphicFrameLocks1);

            DocumentFormat.OpenXml.Drawing.Graphic graphic1 = new DocumentFormat.OpenXml.Drawing.Graphic();
            graphic1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

            DocumentFormat.OpenXml.Drawing.GraphicData graphicData1 = new DocumentFormat.OpenXml.Drawing.GraphicData() { Uri = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape" };

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.WordprocessingShape wordprocessingShape1 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.WordprocessingShape() { };

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.NonVisualDrawingShapeProperties nonVisualDrawingShapeProperties1 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.NonVisualDrawingShapeProperties();
            DocumentFormat.OpenXml.Drawing.ShapeLocks shapeLocks1 = new DocumentFormat.OpenXml.Drawing.ShapeLocks() { NoChangeArrowheads = true };

            nonVisualDrawingShapeProperties1.Append(shapeLocks1);

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.ShapeProperties shapeProperties1 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.ShapeProperties() { BlackWhiteMode = DocumentFormat.OpenXml.Drawing.BlackWhiteModeValues.Auto };

            DocumentFormat.OpenXml.Drawing.Transform2D transform2D11 = new DocumentFormat.OpenXml.Drawing.Transform2D();
            DocumentFormat.OpenXml.Drawing.Offset offset11 = new DocumentFormat.OpenXml.Drawing.Offset() { X = 0L, Y = 0L };            

            transform2D11.Append(offset11);

            // This height, 1806855 EMU ≈ 142.3pt, differs from the inline extent and from the VML
            // height of 165pt. ShapeAutoFit, added further down, lets Word resize the shape to fit
            // its text.
            DocumentFormat.OpenXml.Drawing.Extents extents11 = new DocumentFormat.OpenXml.Drawing.Extents() { Cx = 6903720L, Cy = 1806855L };

            transform2D11.Append(extents11);

            DocumentFormat.OpenXml.Drawing.PresetGeometry presetGeometry1 = new DocumentFormat.OpenXml.Drawing.PresetGeometry() { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.RoundRectangle };

            DocumentFormat.OpenXml.Drawing.AdjustValueList adjustValueList1 = new DocumentFormat.OpenXml.Drawing.AdjustValueList();
            // The roundRect adjust value is in 1/100000 of the shorter side, so "val 10000" makes
            // the corner radius 10%. The VML ArcSize of 6554f (6554 / 65536 ≈ 0.1) gives the same
            // curvature.
            DocumentFormat.OpenXml.Drawing.ShapeGuide shapeGuide1 = new DocumentFormat.OpenXml.Drawing.ShapeGuide() { Name = "adj", Formula = "val 10000" };

            adjustValueList1.Append(shapeGuide1);

            presetGeometry1.Append(adjustValueList1);

            DocumentFormat.OpenXml.Drawing.SolidFill solidFill5 = new DocumentFormat.OpenXml.Drawing.SolidFill();
            DocumentFormat.OpenXml.Drawing.RgbColorModelHex rgbColorModelHex5 = new DocumentFormat.OpenXml.Drawing.RgbColorModelHex() { Val = "FFFFFF" };

            solidFill5.Append(rgbColorModelHex5);

            // A width of 12700 EMU is a 1pt border. Its colour, 800000, matches StrokeColor in the
            // VML fallback.
            DocumentFormat.OpenXml.Drawing.Outline outline7 = new DocumentFormat.OpenXml.Drawing.Outline() { Width = 12700 };

            DocumentFormat.OpenXml.Drawing.SolidFill solidFill6 = new DocumentFormat.OpenXml.Drawing.SolidFill();
            DocumentFormat.OpenXml.Drawing.RgbColorModelHex rgbColorModelHex6 = new DocumentFormat.OpenXml.Drawing.RgbColorModelHex() { Val = "800000" };

            solidFill6.Append(rgbColorModelHex6);
            DocumentFormat.OpenXml.Drawing.Round round1 = new DocumentFormat.OpenXml.Drawing.Round();
            DocumentFormat.OpenXml.Drawing.HeadEnd headEnd1 = new DocumentFormat.OpenXml.Drawing.HeadEnd();
            DocumentFormat.OpenXml.Drawing.TailEnd tailEnd1 = new DocumentFormat.OpenXml.Drawing.TailEnd();

            outline7.Append(solidFill6);
            outline7.Append(round1);
            outline7.Append(headEnd1);
            outline7.Append(tailEnd1);

            // The Open XML SDK's Append does not enforce schema order, so these children must be
            // added as transform, geometry, fill, then outline, or Word may reject the file.
            shapeProperties1.Append(transform2D11);
            shapeProperties1.Append(presetGeometry1);
            shapeProperties1.Append(solidFill5);
            shapeProperties1.Append(outline7);

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBoxInfo2 textBoxInfo21 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBoxInfo2();
                        
            AlternateContentFallback alternateContentFallback1 = new AlternateContentFallback { };
            Picture picture1 = new Picture();

            // The VML id is "statsRect" followed by the numeric id, so repeated calls with
            // distinct ids give distinct ids here. FillColor, StrokeColor and the 543.6pt width
            // mirror the DrawingML settings above.
            DocumentFormat.OpenXml.Vml.RoundRectangle roundRectangle1 = new DocumentFormat.OpenXml.Vml.RoundRectangle() { Id = "statsRect" + (OpenXmlSimpleType)roundRectangleIds, Style = "width:543.6pt;height:165pt;visibility:visible;mso-wrap-style:square;mso-left-percent:-10001;mso-top-percent:-10001;mso-position-horizontal:absolute;mso-position-horizontal-relative:char;mso-position-vertical:absolute;mso-position-vertical-relative:line;mso-left-percent:-10001;mso-top-percent:-10001;v-text-anchor:top", OptionalString = "_x0000_s1026", FillColor = "#FFFFFF", StrokeColor = "#800000", ArcSize = "6554f" };
            // The 1.5pt top inset matches TopInset = 19050 EMU (19050 / 12700 = 1.5) on the
            // DrawingML side.
            DocumentFormat.OpenXml.Vml.TextBox textBox1 = new DocumentFormat.OpenXml.Vml.TextBox() { Inset = "0,1.5pt,0,0" };
            TextBoxContent textBoxContent1 = new TextBoxContent();

            // A paragraph must follow the table inside the text box. Its mark is set to FontSize
            // "1", which is one half-point, so it adds almost no height under the table.
            Paragraph paragraph2 = WordParagraphs.GenerateStandardParagraph("1", "0","0");
            FontSize fontSize11 = new FontSize() { Val = "1" };
            paragraph2.ParagraphProperties.ParagraphMarkRunProperties = new ParagraphMarkRunProperties(fontSize11);

            // This attaches the caller's actual table instance, so it now has a parent and cannot
            // be appended anywhere else.
            textBoxContent1.Append(summaryTable);
            textBoxContent1.Append(paragraph2);
            textBox1.Append(textBoxContent1);
            roundRectangle1.Append(textBox1);
            roundRectangle1.Append(new DocumentFormat.OpenXml.Vml.Wordprocessing.AnchorLock());
            picture1.Append(roundRectangle1);

            alternateContentFallback1.Append(picture1);

            TextBoxContent textBoxContent2 = new TextBoxContent();
            // A deep clone is needed because an element that already belongs to a tree cannot be
            // appended to a second parent; appending summaryTable itself would throw.
            textBoxContent2.Append(summaryTable.CloneNode(true) as Table);
            // The DrawingML copy needs the same near-invisible trailing paragraph as the VML copy,
            // built here as a separate instance.
            Paragraph paragraph3 = WordParagraphs.GenerateStandardParagraph("1", "0", "0");
            FontSize fontSize7 = new FontSize() { Val = "1" };
            paragraph3.ParagraphProperties.ParagraphMarkRunProperties = new ParagraphMarkRunProperties(fontSize7);

            textBoxContent2.Append(paragraph3);
            textBoxInfo21.Append(textBoxContent2);

            // Insets are in EMUs: only the top has one, 19050 (1.5pt). Text is horizontal,
            // anchored to the top, and wraps within the shape.
            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBodyProperties textBodyProperties1 = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBodyProperties() { Rotation = 0, Vertical = DocumentFormat.OpenXml.Drawing.TextVerticalValues.Horizontal, Wrap = DocumentFormat.OpenXml.Drawing.TextWrappingValues.Square, LeftInset = 0, TopInset = 19050, RightInset = 0, BottomInset = 0, Anchor = DocumentFormat.OpenXml.Drawing.TextAnchoringTypeValues.Top, AnchorCenter = false, UpRight = true };

            DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBodyProperties textBodyProperties2 = textBodyProperties1;
            DocumentFormat.OpenXml.Drawing.ShapeAutoFit shapeAutoFit1 = new DocumentFormat.OpenXml.Drawing.ShapeAutoFit();

            textBodyProperties2.Append(shapeAutoFit1);

            // These children follow the wps schema order: non-visual properties, shape properties,
            // text box, then body properties.
            wordprocessingShape1.Append(nonVisualDrawingShapeProperties1);
            wordprocessingShape1.Append(shapeProperties1);
            wordprocessingShape1.Append(textBoxInfo21);
            wordprocessingShape1.Append(textBodyProperties2);

            graphicData1.Append(wordprocessingShape1);

            graphic1.Append(graphicData1);

            // The inline children must stay in this order: extent, effect extent, docPr, frame
            // properties, then graphic.
            inline1.Append(extent1);
            inline1.Append(effectExtent1);
            inline1.Append(docProperties1);
            inline1.Append(nonVisualGraphicFrameDrawingProperties1);
            inline1.Append(graphic1);

            drawing1.Append(inline1);

            alternateContentChoice2.Append(drawing1);

            alternateContent2.Append(alternateContentChoice2);
            alternateContent2.Append(alternateContentFallback1);

            // The run's properties come from GenerateStandardRun and are kept; the
            // AlternateContent is added after them.
            run8.Append(alternateContent2);

            paragraph.Append(paragraphProperties);
            paragraph.Append(run8);
            
            // The return type is OpenXmlElement, but the value is always this one Paragraph, ready
            // to be inserted at body level by the caller.
            return paragraph;
        }
    }
}
