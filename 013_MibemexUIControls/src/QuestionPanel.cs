/*
 * Panel whose mouse wheel scrolls by a fixed step of ScrollIncrement pixels per wheel event. When
 * the step is zero or negative, the base behavior is used instead.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Mibemex.UIControls
{
    public class QuestionPanel : Panel
    {
        public int ScrollIncrement = 30;
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (ScrollIncrement > 0)
            {
                ((HandledMouseEventArgs)e).Handled = true;
                int value;
                if (e.Delta > 0)
                {
                    value = this.VerticalScroll.Value - ScrollIncrement;
                    if (value < this.VerticalScroll.Minimum)
                        value = this.VerticalScroll.Minimum;
                }
                else
                {
                    // Example: Value 100, Maximum 120 and step 30 give 130, which is clamped to
                    // 120.
                    value = this.VerticalScroll.Value + ScrollIncrement;
                    if (value > this.VerticalScroll.Maximum)
                        value = this.VerticalScroll.Maximum;
                }
                // AutoScrollPosition reads back negative offsets, so X is negated to keep the
                // horizontal position unchanged.
                this.AutoScrollPosition = new Point(-this.AutoScrollPosition.X, value);
                this.VerticalScroll.Value = value;
            }
            else base.OnMouseWheel(e);
        }
    }
}
