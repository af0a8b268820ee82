/*
 * Converts an RTF document parsed by Itenso.Rtf into an Open XML Word Body, and strips control
 * characters from RTF text through a Windows Forms RichTextBox. Convert walks the document's
 * visual content with this visitor: text and special characters become runs held in a pending
 * list, and each break appends a new paragraph into which the pending runs are then moved. The
 * alignment of the most recently visited text decides the justification of the next paragraph.
 * RtfOpenXMLSettings carries options, of which only IsShowHiddenText is read here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Itenso.Rtf;
using Itenso.Rtf.Support;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace RichText2WordML
{
    internal class RtfOpenXMLConverter : RtfVisualVisitorBase
    {

        private IRtfDocument rtfDocument;
        /// <summary>
        /// Matches ASCII control characters other than tab, line feed and carriage return, plus
        /// DEL; it is static and compiled, so all instances share it.
        /// </summary>
        private static Regex regNonPrintableCharacters = new Regex(@"[\x00-\x08\x0B\x0C\x0E-\x1F\x7F]", RegexOptions.Compiled);
        private readonly RtfOpenXMLSettings settings;
        /// <summary>
        /// Alignment of the last visited text, including hidden text; DoVisitBreak reads it to
        /// justify the paragraph it creates.
        /// </summary>
        private RtfTextAlignment currentAlignment;
        /// <summary>
        /// Body being built by Convert; a new one is created on every call, so earlier results are
        /// not changed by later conversions.
        /// </summary>
        private Body notesHolder;
        /// <summary>
        /// Runs produced since the last break that are not yet placed in a paragraph.
        /// </summary>
        private List<Run> notesText = new List<Run>();
        /// <summary>
        /// Created on first use by GetPrintableNotesRtf and reused by later calls.
        /// </summary>
        private RichTextBox rtb;

        /// <summary>
        /// Leaves the RTF document null, so RtfDocument must be set before Convert is called.
        /// </summary>
        public RtfOpenXMLConverter()
        {
            this.settings = new RtfOpenXMLSettings();
        }
        public RtfOpenXMLConverter(IRtfDocument rtfDoc) : this(rtfDoc, new RtfOpenXMLSettings()) { }

        public RtfOpenXMLConverter(IRtfDocument rtfDoc, RtfOpenXMLSettings settings)
        {
            if (rtfDoc == null)
                throw new ArgumentNullException("rtfDocument");
            if (settings == null)
                throw new ArgumentNullException("settings");
            this.rtfDocument = rtfDoc;
            this.settings = settings;
        }

        ~RtfOpenXMLConverter()
        {
            rtb?.Dispose();
        }

        /// <summary>
        /// Gets or sets the RTF document to convert
        /// </summary>
        public IRtfDocument RtfDocument
        {
            get { return rtfDocument; }
            set { rtfDocument = value; }
        }
        
        /// <summary>
        /// Open xml settings.
        /// </summary>
        public RtfOpenXMLSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// Converts the RTF to open xml
        /// </summary>
        /// <returns>The open xml representation of the RTF content</returns>
        public Body Convert()
        {
            // Reset per call so each conversion starts with an empty body and left alignment.
            notesHolder = new Body();
            currentAlignment = RtfTextAlignment.Left;
            // visit all visual elements for conversion
            foreach (IRtfVisual rtfVisual in rtfDocument.VisualContent)
            {
                rtfVisual.Visit(this);

                // DoVisitBreak has just appended a paragraph, so LastChild is that paragraph, and
                // the runs gathered before the break are moved into it. For the visuals text "A",
                // break, text "B", "A" lands in the break's paragraph and "B" is left pending.
                if (rtfVisual.Kind == RtfVisualKind.Break)
                {
                    // word 2010 hack...
                    foreach (var run in notesText)
                    {
                        notesHolder.LastChild.Append(run);
                    }
                    notesText.Clear();
                }
            }
            // Runs after the last break still need a paragraph; it gets the same spacing and
            // indents as break paragraphs but is always left justified.
            if (notesText.Count() > 0)
            {
                Paragraph notesPara = new Paragraph();
                ParagraphProperties notesTemplate = new ParagraphProperties(new SpacingBetweenLines()
                {
                    Line = "240",
                    LineRule = LineSpacingRuleValues.Auto,
                    Before = "0",
                    After = "40"
                });
                // 720 twips indents both sides by half an inch.
                notesTemplate.Append(new Indentation()
                {
                    Left = "720",
                    Right = "720"
                });
                notesTemplate.Append(new Justification()
                {
                    Val = JustificationValues.Left
                });
                notesPara.Append(notesTemplate);
                foreach (var run in notesText)
                {
                    notesPara.Append(run);
                }
                notesHolder.Append(notesPara);
            }
            // Clearing here leaves the list empty for the next Convert call on this instance.
            notesText.Clear();
            return notesHolder;
        }

        protected override void DoVisitText(IRtfVisualText visualText)
        {
            // Text whose content is exactly this string is dropped without producing a run or
            // changing alignment.
            if (visualText.Text.Equals("Mibemex Sans Serif;")) return;

            // Hidden text produces no run when hidden text is not shown, but its alignment is
            // still recorded for the following break.
            if (visualText.Format.IsHidden && !settings.IsShowHiddenText)
            {
                currentAlignment = visualText.Format.Alignment;
                return;
            }
            Run runNote1 = new Run();
            var properties = new RunProperties();
            RunFonts runNoteFonts = new RunFonts() { Ascii = visualText.Format.Font.Name, HighAnsi = visualText.Format.Font.Name };
            properties.Append(runNoteFonts);
            if (visualText.Format.IsBold)
            {
                properties.Append(new Bold());
            }
            if (visualText.Format.IsItalic)
            {
                properties.Append(new Italic());
            }
            if (visualText.Format.IsStrikeThrough)
            {
                properties.Append(new Strike());
            }

            // For a colour whose Name is its eight-digit ARGB hex, such as ff1f497d, dropping the
            // first two characters leaves the RGB value 1f497d that Color.Val takes.
            string colourRGB = visualText.Format.ForegroundColor.AsDrawingColor.Name.ToString().Substring(2);
            properties.Append(new Color() { Val = colourRGB });
            FontSize fontSize = new FontSize()
                { Val = (visualText.Format.FontSize).ToString() };
            properties.Append(fontSize);
            if (visualText.Format.IsUnderline)
            {
                properties.Append(new Underline() { Val = UnderlineValues.Single });
            }
            // Preserve keeps leading and trailing spaces, which Word would otherwise collapse
            // between adjacent runs.
            Text t1 = new Text { Space = SpaceProcessingModeValues.Preserve };
            t1.Text = visualText.Text;
            runNote1.Append(properties);
            runNote1.Append(t1);
            // Recorded after the run is built so the next break justifies its paragraph by this
            // text's alignment.
            currentAlignment = visualText.Format.Alignment;
            notesText.Add(runNote1);
        }

        protected override void DoVisitImage(IRtfVisualImage visualImage)
        {
        }

        /// <summary>
        /// Each known special character becomes its Unicode character followed by a space; any
        /// other kind gives a run with empty text. These runs carry no run properties, so they use
        /// default formatting.
        /// </summary>
        protected override void DoVisitSpecial(IRtfVisualSpecialChar visualSpecialChar)
        {
            Run runNoteSpecial = new Run();
            Text tSpecial = new Text(){ Space = SpaceProcessingModeValues.Preserve };
            switch (visualSpecialChar.CharKind)
            {
                case RtfVisualSpecialCharKind.Bullet:
                    tSpecial.Text = "• ";
                    break;
                case RtfVisualSpecialCharKind.EmDash:
                    tSpecial.Text = "— ";
                    break;
                case RtfVisualSpecialCharKind.EmSpace:
                    tSpecial.Text = "\u2003 ";
                    break;
                case RtfVisualSpecialCharKind.EnDash:
                    tSpecial.Text = "– ";
                    break;
                case RtfVisualSpecialCharKind.EnSpace:
                    tSpecial.Text = "\u2002 ";
                    break;
                case RtfVisualSpecialCharKind.LeftDoubleQuote:
                    tSpecial.Text = "“ ";
                    break;
                case RtfVisualSpecialCharKind.LeftSingleQuote:
                    tSpecial.Text = "‘ ";
                    break;
                case RtfVisualSpecialCharKind.NonBreakingHyphen:
                    tSpecial.Text = "‑ ";
                    break;
                case RtfVisualSpecialCharKind.NonBreakingSpace:
                    tSpecial.Text = "\u00A0 ";
                    break;
                case RtfVisualSpecialCharKind.OptionalHyphen:
                    tSpecial.Text = "\u00AD ";
                    break;
                case RtfVisualSpecialCharKind.RightDoubleQuote:
                    tSpecial.Text = "” ";
                    break;
                case RtfVisualSpecialCharKind.RightSingleQuote:
                    tSpecial.Text = "’ ";
                    break;
                default:
                    tSpecial.Text = "";
                    break;
            }
            runNoteSpecial.Append(tSpecial);
            notesText.Add(runNoteSpecial);
        }

        /// <summary>
        /// Appends an empty paragraph with the standard spacing and indents; Convert fills it
        /// afterwards with the runs gathered before this break. Center and Right alignments map
        /// directly, and every other alignment becomes Left justification.
        /// </summary>
        protected override void DoVisitBreak(IRtfVisualBreak visualBreak)
        {
            Paragraph tmo = new Paragraph();
            ParagraphProperties tmp = new ParagraphProperties(new SpacingBetweenLines()
            {
                Line = "240",
                LineRule = LineSpacingRuleValues.Auto,
                Before = "0",
                After = "40"
            });
            tmp.Append(new Indentation()
            {
                Left = "720",
                Right = "720"
            });
            Justification ju;
            switch (currentAlignment)
            {
                case RtfTextAlignment.Center:
                    ju = new Justification() { Val = JustificationValues.Center };
                    break;
                case RtfTextAlignment.Right:
                    ju = new Justification() { Val = JustificationValues.Right };
                    break;
                default:
                    ju = new Justification() { Val = JustificationValues.Left };
                    break;
            }
            if (visualBreak.BreakKind == RtfVisualBreakKind.Paragraph)
            {
                tmp.Append(ju);
                tmo.Append(tmp);
                notesHolder.Append(tmo);
            }
            else
            {
                tmp.Append(ju);
                tmo.Append(tmp);
                notesHolder.Append(tmo);
            }
        }

        /// <summary>
        /// Loads the RTF into the RichTextBox, then repeatedly finds the first control character in
        /// its plain text and replaces it through the selection, so the RTF formatting is kept. A
        /// match at index 0 is removed and any other is replaced by a space: "\x01ab\x02c" becomes
        /// "ab\x02c" and then "ab c". Each pass rescans from the start, and the loop ends when no
        /// match remains; the reserialized RTF is returned.
        /// </summary>
        public string GetPrintableNotesRtf(string notesRtf)
        {
            if (rtb == null)
                rtb = new RichTextBox();

            rtb.Rtf = notesRtf;

            while (true)
            {
                int firstNonPrintableChar = this.GetFirstNonPrintableCharacterMatchIndex(rtb.Text);
                if ((firstNonPrintableChar < 0) || (firstNonPrintableChar >= rtb.Text.Length))
                    break;

                rtb.SelectionStart = firstNonPrintableChar;
                rtb.SelectionLength = 1;
                if ((firstNonPrintableChar == 0))
                    rtb.SelectedText = "";
                else
                    rtb.SelectedText = " ";
            }

            return rtb.Rtf;
        }

        /// <summary>
        /// Returns the index of the first control character matched by the shared regex, or -1 when
        /// there is none.
        /// </summary>
        private int GetFirstNonPrintableCharacterMatchIndex(string txt)
        {
            var m = regNonPrintableCharacters.Match(txt);
            if (m.Success)
                return m.Index;

            return -1;
        }
    }

    /// <summary>
    /// Options for the converter; Prefix and Ns are stored as given, and IsShowHiddenText defaults
    /// to false, so hidden text is skipped unless it is set.
    /// </summary>
    internal class RtfOpenXMLSettings
    {
        public RtfOpenXMLSettings() : this(null, null) { }
        public RtfOpenXMLSettings(string ns) : this(null, ns) { }
        public RtfOpenXMLSettings(string prefix, string ns)
        {
            this.Prefix = prefix;
            this.Ns = ns;
        }
        public string Prefix { get; set; }
        public string Ns { get; set; }
        public bool IsShowHiddenText { get; set; }

    }
}
