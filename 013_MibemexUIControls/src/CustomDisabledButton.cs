/*
 * Repaints a Button in an embossed grey style while it is disabled, on top of whatever the base
 * Button has already drawn. It draws a navy outline, fills the area one pixel inside it with light
 * grey, and then draws the text twice. The StringFormat that lays out the text is static, so every
 * instance shares it, and it is built on the first disabled paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    public class CustomDisabledButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Built from the TextAlign of whichever button first paints while disabled, and then
        /// reused by all instances.
        /// </summary>
        public static StringFormat format = null;
        public static Brush DisabledBackBrush = new SolidBrush(Color.FromArgb(0xcc, 0xcc, 0xcc));
        public static Brush DisabledTextBrush = new SolidBrush(Color.FromArgb(0xa0, 0xa0, 0xa0));

        private System.ComponentModel.IContainer components = null;

        public CustomDisabledButton()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (!Enabled)
            {
                if (format == null)
                {
                    int align = (int)(Math.Log((double)TextAlign, 2));
                    format = new StringFormat();
                    format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
                    format.LineAlignment = (StringAlignment)(align / 4);
                    format.Alignment = (StringAlignment)(align % 4);
                }
                pe.Graphics.DrawRectangle(Pens.Navy, new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height));
                pe.Graphics.FillRectangle(DisabledBackBrush, new Rectangle(ClientRectangle.X + 1, ClientRectangle.Y + 1,
                    ClientRectangle.Width - 2, ClientRectangle.Height - 2));
                // White copy shifted one pixel down-right, then the grey copy on top, which
                // produces the engraved look.
                pe.Graphics.DrawString(this.Text, this.Font, Brushes.White, new Rectangle(ClientRectangle.X + 1, ClientRectangle.Y + 1, ClientRectangle.Width, ClientRectangle.Height), format);
                pe.Graphics.DrawString(this.Text, this.Font, DisabledTextBrush, ClientRectangle, format);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
