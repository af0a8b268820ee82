// Stand-in for NHunspellComponent.Spelling.CustomPaintRichText (the NHunspellComponent library is
// not served): a RichTextBox that underlines the misspelled words its SpellingWorker finds.
// Only the members the program calls are here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NHunspellComponent.Spelling
{
    public class CustomPaintRichText : RichTextBox
    {
        private const int WM_PAINT = 0x000F;

        /// <summary>Set by SpellingWorker.Editor.</summary>
        internal SpellingWorker Worker;

        /// <summary>A password box is never spell checked.</summary>
        public bool IsPassWordProtected { get; set; }

        public bool IsSpellingEnabled { get; set; }

        /// <summary>CustomPaint checks the text again before it draws.</summary>
        public bool IsSpellingAutoEnabled { get; set; }

        /// <summary>Start index and length of each word drawn underlined.</summary>
        public Dictionary<int, int> UnderlinedSections { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// Checks the text (when spelling is on and automatic) and redraws the underlines.
        /// </summary>
        public void CustomPaint()
        {
            if (IsSpellingEnabled && IsSpellingAutoEnabled && !IsPassWordProtected && Worker != null)
            {
                UnderlinedSections = Worker.FindMisspelledSections(Text);
            }
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && IsSpellingEnabled && !IsPassWordProtected && UnderlinedSections != null && UnderlinedSections.Count > 0)
            {
                using (Graphics g = CreateGraphics())
                {
                    DrawUnderlines(g);
                }
            }
        }

        private void DrawUnderlines(Graphics g)
        {
            int textLength = TextLength;
            int lineHeight = Font.Height;
            foreach (KeyValuePair<int, int> section in UnderlinedSections)
            {
                if (section.Key < 0 || section.Value <= 0 || section.Key + section.Value > textLength) continue;
                Point start = GetPositionFromCharIndex(section.Key);
                Point end = GetPositionFromCharIndex(section.Key + section.Value - 1);
                if (end.Y != start.Y) continue;
                int right = end.X + TextRenderer.MeasureText(Text.Substring(section.Key + section.Value - 1, 1), Font).Width;
                int y = start.Y + lineHeight;
                // A wavy line under the word.
                for (int x = start.X; x < right - 2; x += 4)
                {
                    g.DrawLine(Pens.Red, x, y, x + 2, y - 2);
                    g.DrawLine(Pens.Red, x + 2, y - 2, x + 4, y);
                }
            }
        }
    }
}
