/*
 * Extends the date picker with an empty state. A null or DateTime.MinValue Value hides the date
 * behind a blank custom format, and while the control lacks focus, custom painting shows
 * NullString in gray. Gaining focus switches back to native painting with the MM/dd/yyyy format,
 * and leaving restores custom painting. Key handlers track digit entry and a reflected
 * notification to send a follow-up key pair, and Delete clears the date and moves focus on.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.ComponentModel;

namespace Mibemex.UIControls
{  
    public class MibemexDateTimePicker : DateTimePicker
    {

        /// <summary>
        /// Mirrors the Win32 NMHDR header so a reflected WM_NOTIFY's LParam can be read for its
        /// notification code.
        /// </summary>
        private struct NMHDR
        {
            public IntPtr hwndFrom;
            public IntPtr idFrom;
            public int Code;
        }

        [Category("Misc"), Description("Specifies the Text Shown When Value is Null.")]
        public string NullString { get; set; }

        bool selectionComplete = false;
        bool numberKeyPressed = false;

        const int WM_KEYUP = 0x101;
        const int WM_KEYDOWN = 0x100;
        const int WM_REFLECT = 0x2000;
        const int WM_NOTIFY = 0x4E;
        const int WM_ERASEBKGND = 0x14;
        protected static int WM_PAINT = 0xF;

        public Color _backColor = System.Drawing.Color.White;
        public Color _foreColor = System.Drawing.Color.Black;

        public MibemexDateTimePicker()
            : base()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            _backDisabledColor = Color.FromKnownColor(KnownColor.White);
        }

        private bool bIsNull = false;
        

        public Color BackDisabledColor
        {
            get { return _backDisabledColor; }
            set { _backDisabledColor = value; }
        }
        private Color _backDisabledColor;

        protected override void OnKeyDown(KeyEventArgs e)
        {

            // True only for unmodified digit keys, top-row or keypad. Every key down also resets
            // selectionComplete, so a notification from an earlier key is not reused.
            numberKeyPressed = (e.Modifiers == System.Windows.Forms.Keys.None 
                    && (((((e.KeyCode >= System.Windows.Forms.Keys.D0) && (e.KeyCode <= System.Windows.Forms.Keys.D9)) 
                    || (e.KeyCode != System.Windows.Forms.Keys.Back ) && (e.KeyCode >= System.Windows.Forms.Keys.NumPad0)) 
                    && (e.KeyCode <= System.Windows.Forms.Keys.NumPad9))));
            selectionComplete = false;
            base.OnKeyDown(e);
        }
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (WM_REFLECT + WM_NOTIFY))
            {
                NMHDR hdr = (NMHDR)m.GetLParam(typeof(NMHDR));
                // The flag counts for OnKeyUp only when this notification arrives between a
                // digit's key down and its key up.
                if (hdr.Code == -759)
                {
                    selectionComplete = true;
                }
            }

             else if (m.Msg == WM_ERASEBKGND)
            {
                // The background is erased here with _backColor and the message is not passed on,
                // so the default erase never runs.
                Graphics g = Graphics.FromHdc(m.WParam);
                using(SolidBrush brush = new SolidBrush(_backColor))
                    g.FillRectangle(brush, this.ClientRectangle);
                g.Dispose();
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (numberKeyPressed && selectionComplete && e.Modifiers == Keys.None &&
              ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
              (e.KeyCode != Keys.Back && e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)))
            {

                // The synthetic key down and key up go straight to base.WndProc, skipping this
                // override. Both flags are then cleared, so one digit sends the pair only once.
                Message msg = new Message();
                msg.HWnd = this.Handle;
                msg.LParam = IntPtr.Zero;
                msg.WParam = new IntPtr(0x27);
                msg.Msg = WM_KEYDOWN;
                base.WndProc(ref msg);

                msg.Msg = WM_KEYUP;
                base.WndProc(ref msg);

                numberKeyPressed = false;
                selectionComplete = false;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // MinValue puts the control into the empty state. base.OnValueChanged is called
                // directly because the override would clear bIsNull again. Parent must be non-null
                // here.
                this.Value = DateTime.MinValue;
                base.OnValueChanged(e);
                Control next = this.Parent.GetNextControl(this, true);
                if (next != null)
                {
                    next.Focus();
                }
            }
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Brush brush = new SolidBrush(this.BackColor))
            {
                ComboBoxState cbState = ComboBoxState.Normal;
                ButtonState state = ButtonState.Normal;
                g.FillRectangle(brush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
                // The drop-down button is drawn in a 17-by-16 area at the right edge, using visual
                // styles when the renderer supports them.
                Rectangle rect = new Rectangle(this.ClientRectangle.Width - 17, 0, 17, 16);

                

                if (!(bIsNull))
                {
                    g.DrawString(this.Text, Font, Brushes.Black, 0f, 2);
                }
                else
                {
                    g.DrawString(NullString, Font, Brushes.Gray, 0f, 2);
                }
               
                
                if (!ComboBoxRenderer.IsSupported)
                {
                    ControlPaint.DrawComboButton(g, rect, state);
                }
                else
                {
                    ComboBoxRenderer.DrawDropDownButton(g, rect, cbState);
                }
            }
            base.OnPaint(e);
        }
        
        public new object Value
        {
            get
            {
                // In the empty state the getter returns DateTime.MinValue, never null, so callers
                // test for MinValue.
                if (bIsNull)
                {
                    return DateTime.MinValue;
                }
                else return base.Value;
            }
            set
            {
                if (value == null)
                {

                    CustomFormat = " ";
                    bIsNull = true;
                }
                else if (!(value is DateTime))
                {
                    throw new Exception("Value must be a date time");
                }
                else if (value is DateTime && ((DateTime)value) == DateTime.MinValue)
                {
                    CustomFormat = " ";
                    bIsNull = true;
                } 
                else
                {

                    base.Value = (DateTime)value;
                    CustomFormat = "MM/dd/yyyy";
                    bIsNull = false;
                }
            }
        }
        
        protected override void OnEnter(EventArgs e)
        {
            CustomFormat = "MM/dd/yyyy";
            // While focused, the native control paints and edits. If a date is set, it is re-read
            // from Text and reassigned through the Value setter, and ValueChanged is raised.
            this.SetStyle(ControlStyles.UserPaint, false);
            base.OnEnter(e);
            if (!bIsNull)
            {
                Value = DateTime.Parse(this.Text);
                base.OnValueChanged(e);
            }

        }
        
        protected override void OnLeave(EventArgs e)
        {
            if (bIsNull)
            {
                CustomFormat = " ";
            }
            this.SetStyle(ControlStyles.UserPaint, true);
            base.OnLeave(e);
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            // Any change reported by the native control, such as the user picking a date, ends the
            // empty state.
            bIsNull = false;
            base.OnValueChanged(eventargs);
        }


      
    }
}
