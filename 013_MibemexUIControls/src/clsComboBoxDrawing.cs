/*
 * Owner-draw event handlers for ComboBox controls, each taking the combo as sender. The DrawItem
 * handlers paint the item background, then its text: white when selected and black otherwise. They
 * differ in where the text comes from: a bound DataRowView's DisplayMember column, the item's
 * ToString, or the combo's GetItemText. MeasureItem sizes items from font size and screen DPI. The
 * resize handler clears edit-text highlighting on combos without focus.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    public static class clsComboBoxDrawing
    {
        public static void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Outside the try, so a sender that is not a ComboBox throws to the caller.
            var cbo = (ComboBox)sender;
            try
            {
                e.DrawBackground();
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Index is -1 when there is no item to draw, leaving only the background.
                if (e.Index != -1)
                {
                    // Items must be DataRowView, as from a DataTable or DataView source; any other
                    // item makes the cast throw, which the catch absorbs.
                    DataRow row = ((DataRowView)cbo.Items[e.Index]).Row;
                    // Values of deleted rows cannot be read, so these rows keep only the
                    // background.
                    if (row == null || row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                    {
                        return;
                    }
                    else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        e.Graphics.DrawString(((DataRowView)cbo.Items[e.Index])[cbo.DisplayMember].ToString(), cbo.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

                    }
                    else
                    {
                        //do not draw if the cell being indexed does not exist in the row table
                        if (!row.Table.Columns.Contains(cbo.DisplayMember))
                        {
                            return;
                        }
                        e.Graphics.DrawString(((DataRowView)cbo.Items[e.Index])[cbo.DisplayMember].ToString(), cbo.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    }
                }
            } catch(Exception ex)
            {
                // Any failure is only written to the console; the item keeps whatever was drawn
                // before it.
                Console.WriteLine(ex.Message);
            }
        }
        public static void ComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            var cbo = (ComboBox)sender;
            float dpiScaleFactor;
            using (Graphics graphics = cbo.CreateGraphics())
            {
                // 96 DPI is the baseline; at 144 DPI the factor is 1.5.
                dpiScaleFactor = graphics.DpiY / 96;
            }

            // Define the size of each item in the combo, according to current DPI
            int height = (int)Math.Round(cbo.Font.Size * dpiScaleFactor * 1.7);
            // For example, a 9-point font at 144 DPI gives round(9 × 1.5 × 1.7) = round(22.95) =
            // 23 pixels.
            e.ItemHeight = height;
            // Width is fixed and not scaled by DPI.
            e.ItemWidth = 233;
        }
        public static void ComboBoxWithString_DrawItem(object sender, DrawItemEventArgs e)
        {
            var cbo = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    // Uses ToString, so DisplayMember is ignored; suited to plain string items.
                    e.Graphics.DrawString(cbo.Items[e.Index].ToString(), cbo.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

                }
                else
                {
                    e.Graphics.DrawString(cbo.Items[e.Index].ToString(), cbo.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
        }

        public static void ComboBoxWithDisplayMember_DrawItem(object sender, DrawItemEventArgs e)
        {
            var cbo = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    // GetItemText applies DisplayMember and formatting, so it handles both bound
                    // and plain items.
                    e.Graphics.DrawString(cbo.GetItemText(cbo.Items[e.Index]), cbo.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

                }
                else
                {
                    e.Graphics.DrawString(cbo.GetItemText(cbo.Items[e.Index]), cbo.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
        }

        public static void ComboBoxResizeRemoveHighlight(object sender, EventArgs e)
        {
            var cbo = sender as ComboBox;

            if (cbo != null && !cbo.Focused)
            {
                // Clears the highlighted edit text; a focused combo keeps the user's selection.
                cbo.SelectionLength = 0;
            }
        }
    }
}
