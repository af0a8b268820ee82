/*
 * Helpers for owner-drawn TabControls. AdjustDPI scales the tab item size by the screen's vertical
 * DPI. The two DrawTabControl overloads paint one tab from a DrawItem handler. A selected tab gets
 * a maroon fill and white text. In the overload with a condition, unselected tabs the predicate
 * accepts get a goldenrod fill. Other tabs get the default background and fore colour. Text is
 * trimmed and centred with mnemonic underlines hidden, and kept on one line unless the control is
 * multiline.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    public static class clsTabControlDrawing
    {

        public delegate bool TabHighlightCondition(TabPage page);

        /// <summary>
        /// Scales the current ItemSize, so a second call scales again. For example, 120×25 at 120
        /// DPI (factor 1.25) becomes 150×31 after truncation.
        /// </summary>
        public static void AdjustDPI(TabControl control)
        {
            float dpiScaleFactor;
            using (Graphics graphics = control.CreateGraphics())
            {
                dpiScaleFactor = graphics.DpiY / 96;
            }

            control.ItemSize = new Size(
            (int)(control.ItemSize.Width * dpiScaleFactor),
            (int)(control.ItemSize.Height * dpiScaleFactor)
            );
        }
        public static void DrawTabControl(object sender, DrawItemEventArgs e, Font TabFont = null)
        {

            Graphics g = e.Graphics;
            TabControl tc = (TabControl)sender;
            TabPage tp = tc.TabPages[e.Index];
            // Text is laid out in the tab's own rectangle from GetTabRect, while fills use
            // e.Bounds.
            Rectangle r = tc.GetTabRect(e.Index);
            Color colorSelected;
            if (e.State == DrawItemState.Selected)
            {
                g.FillRectangle(Brushes.Maroon, e.Bounds);
                colorSelected = Color.White;
            }
            else
            {
                colorSelected = e.ForeColor;
                e.DrawBackground();
            }
            TextFormatFlags defaultTextFormatFlags;
            if (tc.Multiline)
            {
                // Multiline tabs allow the text to wrap; the other branch adds SingleLine.
                defaultTextFormatFlags = TextFormatFlags.HidePrefix | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding;
            }
            else
            {
                defaultTextFormatFlags = TextFormatFlags.HidePrefix | TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding;
            }
            // A null TabFont falls back to the control's font.
            TextRenderer.DrawText(g, tp.Text.Trim(), TabFont == null ? tc.Font : TabFont, r, colorSelected, defaultTextFormatFlags);
        }

        public static void DrawTabControl(TabHighlightCondition condition, object sender, DrawItemEventArgs e, Font TabFont = null)
        {
            Graphics g = e.Graphics;
            TabControl tc = (TabControl)sender;
            TabPage tp = tc.TabPages[e.Index];
            Rectangle r = tc.GetTabRect(e.Index);
            Color colorSelected;
            if (e.State == DrawItemState.Selected)
            {
                g.FillRectangle(Brushes.Maroon, e.Bounds);
                colorSelected = Color.White;
            }
            else if (condition.Invoke(tp))
            {
                g.FillRectangle(Brushes.Goldenrod, e.Bounds);
                colorSelected = Color.White;
            }
            else
            {
                colorSelected = e.ForeColor;
                e.DrawBackground();
            }
            TextFormatFlags defaultTextFormatFlags;
            if (tc.Multiline)
            {
                defaultTextFormatFlags = TextFormatFlags.HidePrefix | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding;
            }
            else
            {
                defaultTextFormatFlags = TextFormatFlags.HidePrefix | TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding;
            }
            TextRenderer.DrawText(g, tp.Text.Trim(), TabFont == null ? tc.Font : TabFont, r, colorSelected, defaultTextFormatFlags);
        }


    }
}
