/*
 * Writes the footer of a Word report into a footer part. Its first paragraph holds the logo at the
 * left, the time the report was made at a centre tab stop and, optionally, Page n of m at a right
 * tab stop. An optional centred paragraph after it holds a copy of the caller's audit run. The
 * logo picture holds only relationship ids, so GenerateFooterImagePart has to fill the image part
 * the footer part knows as rId7 for the logo to show.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Mibemex;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;

namespace ReportsGenerator.WordReports
{
    /// <summary>
    /// The report footer: the logo (embedded as rId7, linked as rId8 by the caller), the time the
    /// report was made, the page numbers when asked for, and the audit reason run when given.
    /// </summary>
    class WordFooter
    {
        // A 1x1 transparent PNG, used when the logo file is not there.
        private const string BlankImage = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

        public static void GenerateFooter(FooterPart footerPart, bool autoGenerate, bool displayPageNumbers, DateTime time, Run auditRun = null)
        {
            Footer footer = new Footer();

            Paragraph paragraph = new Paragraph();
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            // Positions are in twentieths of a point: 5400 is 3.75 inches, centred, and 10800 is
            // 7.5 inches, right-aligned; each TabChar below jumps to the next of these stops.
            paragraphProperties.Append(new Tabs(
                new TabStop() { Val = TabStopValues.Center, Position = 5400 },
                new TabStop() { Val = TabStopValues.Right, Position = 10800 }));
            paragraphProperties.Append(new SpacingBetweenLines() { After = "0", Line = "240", LineRule = LineSpacingRuleValues.Auto });
            paragraph.Append(paragraphProperties);

            paragraph.Append(new Run(new Drawing(GenerateLogo())));

            Run timeRun = WordReportParts.GenerateStandardRun("15", false);
            timeRun.Append(new TabChar());
            timeRun.Append(new Text((autoGenerate ? "Auto-generated " : "Generated ") + time.ToString("MM/dd/yyyy h:mm tt")) { Space = SpaceProcessingModeValues.Preserve });
            paragraph.Append(timeRun);

            if (displayPageNumbers)
            {
                Run pageRun = WordReportParts.GenerateStandardRun("15", false);
                pageRun.Append(new TabChar());
                pageRun.Append(new Text("Page ") { Space = SpaceProcessingModeValues.Preserve });
                paragraph.Append(pageRun);
                // Word fills in the PAGE and NUMPAGES fields when it lays out the pages.
                paragraph.Append(GeneratePageField(" PAGE "));
                Run ofRun = WordReportParts.GenerateStandardRun("15", false);
                ofRun.Append(new Text(" of ") { Space = SpaceProcessingModeValues.Preserve });
                paragraph.Append(ofRun);
                paragraph.Append(GeneratePageField(" NUMPAGES "));
            }
            footer.Append(paragraph);

            if (auditRun != null)
            {
                Paragraph auditParagraph = new Paragraph(new ParagraphProperties(new Justification() { Val = JustificationValues.Center }));
                // A deep copy is appended because an Open XML element can have only one parent,
                // and the caller's run may already sit in another tree.
                auditParagraph.Append(auditRun.CloneNode(true));
                footer.Append(auditParagraph);
            }

            footerPart.Footer = footer;
        }

        private static SimpleField GeneratePageField(string instruction)
        {
            Run run = WordReportParts.GenerateStandardRun("15", false);
            run.Append(new Text("1"));
            return new SimpleField(run) { Instruction = instruction };
        }

        /// <summary>Feeds the logo PNG (mibemexlogo1.png in the program's folder) into the image part.</summary>
        public static void GenerateFooterImagePart(ImagePart imagePart)
        {
            string logo = MibemexVariables.MibemexDirectory + "mibemexlogo1.png";
            // When the logo file is missing, the blank image is fed instead, so the image part
            // still gets data and the footer still shows a picture.
            using (Stream data = File.Exists(logo) ? (Stream)File.OpenRead(logo) : WordReportUtilities.GetBinaryDataStream(BlankImage))
            {
                imagePart.FeedData(data);
            }
        }

        /// <summary>
        /// The logo as an inline picture of fixed size; the Extent and the Transform2D extents both
        /// come from cx and cy, so the two sizes stay equal.
        /// </summary>
        private static DW.Inline GenerateLogo()
        {
            // 1.1 by 0.3 inches, in EMUs (914400 an inch).
            const long cx = 1005840L, cy = 274320L;
            PIC.Picture picture = new PIC.Picture(
                new PIC.NonVisualPictureProperties(
                    new PIC.NonVisualDrawingProperties() { Id = 0U, Name = "mibemexlogo1.png" },
                    new PIC.NonVisualPictureDrawingProperties()),
                new PIC.BlipFill(
                    new A.Blip() { Embed = "rId7", Link = "rId8" },
                    new A.Stretch(new A.FillRectangle())),
                new PIC.ShapeProperties(
                    new A.Transform2D(new A.Offset() { X = 0L, Y = 0L }, new A.Extents() { Cx = cx, Cy = cy }),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));

            // NoChangeAspect keeps the logo from being stretched out of proportion when it is
            // resized; the drawing id is fixed at 9000 whatever else the document holds.
            return new DW.Inline(
                new DW.Extent() { Cx = cx, Cy = cy },
                new DW.EffectExtent() { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                new DW.DocProperties() { Id = 9000U, Name = "Logo" },
                new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks() { NoChangeAspect = true }),
                new A.Graphic(new A.GraphicData(picture) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
            { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U };
        }
    }
}
