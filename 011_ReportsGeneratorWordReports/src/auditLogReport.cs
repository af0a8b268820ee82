/*
 * Builds a Word report of an audit log from a tree of TreeNode entries, writing one line per node
 * with indentation by depth. CreatePackage checks and stores the tree and metadata in fields, then
 * opens the package. CreateParts fills the body first, then adds two header and two footer parts.
 * Those parts sit under the relationship ids that the section properties in the body already
 * reference. WriteTree walks the tree depth-first and copies each node's red text and yellow
 * background into run formatting.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using ReportsGenerator.DataLoading;

namespace ReportsGenerator.WordReports
{

    public class auditLogReport
    {
        /// <summary>
        /// Root of the tree to print, set by CreatePackage before any part is generated.
        /// </summary>
        private TreeNode reportData;
        /// <summary>
        /// Holds the office data and report settings that the header, footer and title read.
        /// </summary>
        private auditLogReportData reportMetadata;
        /// <summary>
        /// Indentation unit repeated once per tree level in front of each entry.
        /// </summary>
        string strTreeTab = @"|    ";
        /// <summary>
        /// Character limit for an entry line, indentation included, above which WriteTree wraps the
        /// text once at a space.
        /// </summary>
        int maxLength = 110;

        public void CreatePackage(string filePath, auditLogReportData data)
        {
            // A null dataRoot also fails this test, so it throws ArgumentException like any
            // non-TreeNode root.
            if (data.dataRoot is TreeNode)
            {
                this.reportData = (TreeNode)data.dataRoot;
            }
            else
            {
                throw new ArgumentException();
            }
            // Both fields must be set before the package is built, because the part generators
            // read them.
            this.reportMetadata = data;

            using (WordprocessingDocument package = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                #region full parts
                CreateParts(package);
                #endregion
            }
        }

        // Adds child parts and generates content of the specified part.
        private void CreateParts(WordprocessingDocument document)
        {
            MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
            GenerateMainDocumentPart1Content(mainDocumentPart1);

            // One timestamp taken here is passed to both footers, so the first-page and default
            // footers show the same time.
            DateTime time = DateTime.Now;
            FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
            WordFooter.GenerateFooter(footerPart2, false, reportMetadata.reportData.displayPageNumbers, time, null);
            // Relationship ids are scoped to their owning part, so each footer can reuse rId7 and
            // rId8 without conflict.
            ImagePart imagePart1 = footerPart2.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart1);
            footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

            // The ids rId1 to rId4 must match the HeaderReference and FooterReference ids
            // hard-coded in GenerateMainDocumentPart1Content.
            HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
            GenerateHeaderDefault(headerPart1);
            FooterPart footerPart3 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
            WordFooter.GenerateFooter(footerPart3, false, reportMetadata.reportData.displayPageNumbers, time, null);
            ImagePart imagePart2 = footerPart3.AddNewPart<ImagePart>("image/png", "rId7");
            WordFooter.GenerateFooterImagePart(imagePart2);
            footerPart3.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");
            HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
            GenerateHeaderDefault(headerPart2);
            document.PackageProperties.Creator = "MIBEMEX®";
            document.PackageProperties.Title = WordReportParts.PackageTitle(reportMetadata.reportData.title);
            document.MainDocumentPart.Document.Save();
        }

        // Generates content of mainDocumentPart1.
        private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1)
        {
            Document document = WordReportParts.GenerateStandardDocument();
            Body body = new Body();
            // Every tree entry goes into this single paragraph, with its line spacing overridden
            // below.
            Paragraph paragraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
            Run run1 = new Run();
            int level = 0;
            // With the Auto rule, Line is in 240ths of a line, so 200 gives about 0.83 line
            // spacing.
            SpacingBetweenLines spacingBetweenLines = new SpacingBetweenLines() { Line = "200", LineRule = (EnumValue<LineSpacingRuleValues>)LineSpacingRuleValues.Auto };
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            paragraphProperties.Append(new OpenXmlElement[] { spacingBetweenLines });
            paragraph.Append(new OpenXmlElement[] { paragraphProperties });

            // The empty run is attached before WriteTree runs, so WriteTree can insert later runs
            // after it with InsertAfterSelf.
            paragraph.Append(new OpenXmlElement[] { run1 });
            if (reportData != null)
            {
                // All entries go into one paragraph, separated by breaks, not into a
                // paragraph each.
                WriteTree(reportData, level, ref run1);
            }
            body.Append(new OpenXmlElement[] { paragraph });
            SectionProperties sectionProperties = new SectionProperties();
            HeaderReference headerReference = new HeaderReference() { Type = (EnumValue<HeaderFooterValues>)HeaderFooterValues.Default, Id = "rId1" };
            HeaderReference headerReference2 = new HeaderReference() { Type = (EnumValue<HeaderFooterValues>)HeaderFooterValues.First, Id = "rId2" };
            FooterReference footerReference = new FooterReference() { Type = (EnumValue<HeaderFooterValues>)HeaderFooterValues.Default, Id = "rId3" };
            FooterReference footerReference2 = new FooterReference() { Type = (EnumValue<HeaderFooterValues>)HeaderFooterValues.First, Id = "rId4" };
            // Sizes are in twentieths of a point: 12240 by 15840 is 8.5 by 11 inches, portrait.
            PageSize pageSize = new PageSize() { Width = 12240U, Height = 15840U, Orient = (EnumValue<PageOrientationValues>)PageOrientationValues.Portrait };
            // 432 gives 0.3 inch top and bottom margins, and 720 gives half an inch elsewhere.
            PageMargin pageMargin = new PageMargin() { Top = 432, Right = (UInt32Value)720U, Bottom = 432, Left = (UInt32Value)720U, Header = (UInt32Value)720U, Footer = (UInt32Value)720U };
            // TitlePage turns on the First header and footer, so the rId2 and rId4 parts appear on
            // page one and rId1 and rId3 on the later pages.
            TitlePage titlePage1 = new TitlePage();
            sectionProperties.Append(new OpenXmlElement[] { headerReference });
            sectionProperties.Append(new OpenXmlElement[] { headerReference2 });
            sectionProperties.Append(new OpenXmlElement[] { footerReference });
            sectionProperties.Append(new OpenXmlElement[] { footerReference2 });
            sectionProperties.Append(new OpenXmlElement[] { pageSize });
            sectionProperties.Append(new OpenXmlElement[] { pageMargin });
            sectionProperties.Append(new OpenXmlElement[] { titlePage1 });
            body.Append(new OpenXmlElement[] { sectionProperties });
            document.Append(new OpenXmlElement[] { body });
            mainDocumentPart1.Document = document;
        }

        // Generates content of a header part.
        private void GenerateHeaderDefault(HeaderPart headerPart2)
        {
            Header header = new Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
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

            // With more than one office the header says "Multiple Offices". With exactly one known
            // office ID it shows that office's entry. Otherwise it falls back to the word
            // "Office".
            if (reportMetadata.officeData.dictOffices.Count > 1)
            {
                header.Append(new OpenXmlElement[] { WordHeaders.GenerateOfficeHeaderTable("Multiple Offices", reportMetadata.reportData) });
            }
            else if (reportMetadata.officeData.onlyOfficeID != null)
            {
                header.Append(new OpenXmlElement[] { WordHeaders.GenerateOfficeHeaderTable(reportMetadata.officeData.dictOffices[reportMetadata.officeData.onlyOfficeID], reportMetadata.reportData) });
            }
            else
            {
                header.Append(new OpenXmlElement[] { WordHeaders.GenerateOfficeHeaderTable("Office", reportMetadata.reportData) });
            }
            header.Append(new OpenXmlElement[] { WordParagraphs.GenerateSpaceParagraph() });
            headerPart2.Header = header;
        }

        /// <summary>
        /// The run is passed by ref so that the caller's variable always points at the last run
        /// written. Without that, later entries would be placed out of order. With
        /// ShouldPrintSiblings true, the node's following siblings are printed in a loop. Those
        /// siblings are called with false so the loop is not repeated for each of them.
        /// </summary>
        private void WriteTree(TreeNode node, int level, ref Run run1, bool ShouldPrintSiblings = true)
        {
            RunProperties runProperties2 = new RunProperties();
            // Only an exact Red foreground and an exact Yellow background change the formatting.
            // Any other colour gives black text with no highlight.
            if (node.ForeColor == System.Drawing.Color.Red)
            {
                runProperties2.Color = new DocumentFormat.OpenXml.Wordprocessing.Color() { Val = "FF0000" };
            }
            else
            {
                runProperties2.Color = new DocumentFormat.OpenXml.Wordprocessing.Color() { Val = "000000" };
            }
            if (node.BackColor == System.Drawing.Color.Yellow)
            {
                runProperties2.Highlight = new Highlight() { Val = HighlightColorValues.Yellow };
            }
            else
            {
                runProperties2.Highlight = new Highlight() { Val = HighlightColorValues.None };
            }

            // Every node after the first starts a new run after the previous one, so each entry
            // carries its own properties.
            if (run1.HasChildren)
            {
                Run nextRun = new Run();
                run1.InsertAfterSelf(nextRun);
                run1 = nextRun;
            }
            run1.Append(new OpenXmlElement[] { runProperties2 });

            // At level 2 this gives "|    |    ", so entries show their depth as repeated bars.
            string strTreeCarrotL = string.Concat(Enumerable.Repeat(strTreeTab, level));
            string appendText = strTreeCarrotL + @"- " + node.Text;
            
            if (appendText.Length > maxLength)
            {
                // Example: with a 10-character prefix and a 130-character line, the last space
                // within the first 110 characters, say at index 104, sets the split. Characters 0
                // to 103 form the first line. The rest, starting at 105, goes on the next line.
                int targetLength = appendText.Substring(0, maxLength).LastIndexOf(" ");
                string firstPartString = appendText.Substring(0, targetLength);
                run1.Append(new OpenXmlElement[] { new Text(firstPartString) });
                run1.Append(new OpenXmlElement[] { new Break() });
                appendText = appendText.Substring(targetLength + 1);
                // The continuation keeps the same indentation plus eight spaces, so it sits under
                // the entry's text rather than its dash.
                run1.Append(new OpenXmlElement[] { new Text(strTreeCarrotL + @"        " + appendText) });
                run1.Append(new OpenXmlElement[] { new Break() });
            }
            else
            {
                run1.Append(new OpenXmlElement[] { new Text(appendText) });
                run1.Append(new OpenXmlElement[] { new Break() });
            }

            // Children are written before siblings, at one more level of indentation. This
            // produces depth-first order.
            if (node.FirstNode != null)
            {
                // Passing true lets the first child print its own sibling chain, which covers all
                // of this node's children.
                WriteTree(node.FirstNode, level + 1, ref run1, true);
            }
            if (ShouldPrintSiblings)
            {
                TreeNode currentNode = node.NextNode;
                while (currentNode != null)
                {
                    // Siblings are printed at the same level. Each one recurses into its own
                    // children, but false stops it from starting a second sibling loop.
                    WriteTree(currentNode, level, ref run1, false);
                    currentNode = currentNode.NextNode;
                }
            }
        }
    }
}
