/*
 * Captures the form's starting size and, for every control in its tree, the original height,
 * width, top, left and font size. Each value goes into its own Hashtable keyed by the control
 * object. Private getters read these back as Size, Point and float values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace Mibemex
{
    public class WindowsFormFunctions
    {

        /// <summary>
        /// Keeps each control recorded once, since Hashtable.Add throws on a duplicate key.
        /// </summary>
        HashSet<Control> hs_Controls;

        Hashtable ht_ControlHeight;

        Hashtable ht_ControlWidth;

        Hashtable ht_ControlTop;

        Hashtable ht_ControlLeft;

        Hashtable ht_ControlFontSize;

        int int_InitialWidth;

        int int_InitialHeight;

        public WindowsFormFunctions(Form _frm)
        {
            // Fixed at construction and never updated later.
            int_InitialHeight = _frm.Height;
            int_InitialWidth = _frm.Width;
            ht_ControlHeight = new Hashtable();
            ht_ControlWidth = new Hashtable();
            ht_ControlTop = new Hashtable();
            ht_ControlLeft = new Hashtable();
            ht_ControlFontSize = new Hashtable();
            hs_Controls = new HashSet<Control>();
            SaveOriginalControls(_frm.Controls);
        }

        private void SaveOriginalControls(Control.ControlCollection _Collection)
        {
            foreach (Control _ctrl in _Collection)
            {
                if (!hs_Controls.Contains(_ctrl))
                {
                    hs_Controls.Add(_ctrl);
                    ht_ControlHeight.Add(_ctrl, _ctrl.Height);
                    ht_ControlWidth.Add(_ctrl, _ctrl.Width);
                    ht_ControlTop.Add(_ctrl, _ctrl.Top);
                    ht_ControlLeft.Add(_ctrl, _ctrl.Left);
                    // Stored as a boxed float, which GetControlFontSize unboxes. A control that
                    // was never recorded yields null there, and the unboxing throws.
                    ht_ControlFontSize.Add(_ctrl, _ctrl.Font.Size);
                }
                // Recurses into containers such as panels, so nested controls are recorded too.
                if (_ctrl.HasChildren)
                {
                    SaveOriginalControls(_ctrl.Controls);
                }
            }
        }

        private void RemoveOldControls(Control.ControlCollection _Collection)
        {

            foreach (Control _ctrl in _Collection)
            {

            }
        }

        private float GetControlFontSize(Control _ctrl)
        {
            return (float)ht_ControlFontSize[_ctrl];
        }

        private Size GetControlSize(Control _ctrl)
        {
            // Convert.ToInt32 turns a missing entry into 0, so an unrecorded control gives a 0x0
            // size.
            Int32 _height = Convert.ToInt32(ht_ControlHeight[_ctrl]);
            Int32 _width = Convert.ToInt32(ht_ControlWidth[_ctrl]);
            return new Size(_width, _height);
        }

        private Point GetControlLocation(Control _ctrl)
        {

            // As with the size, an unrecorded control maps to the point (0, 0).
            Int32 _Left = Convert.ToInt32(ht_ControlLeft[_ctrl]);
            Int32 _Top = Convert.ToInt32(ht_ControlTop[_ctrl]);
            return new Point(_Left, _Top);
        }
    }
}
