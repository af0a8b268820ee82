/*
 * Extension methods that freeze and unfreeze redrawing of a control through the Win32
 * LockWindowUpdate call. Suspend locks the control's window, and Resume passes a zero handle to
 * unlock.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public static class ControlFreezer
    {
        [DllImport("user32.dll")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);

        public static void Suspend(this Control control)
        {
            try
            {
                // Reading Handle creates the window if needed; only one window can be locked at a
                // time, so pair each Suspend with Resume.
                LockWindowUpdate(control.Handle);
            }
            // Mono outside Windows has no LockWindowUpdate: drawing is then simply not frozen.
            catch (EntryPointNotFoundException) { }
            catch (DllNotFoundException) { }
        }

        public static void Resume(this Control control)
        {
            try
            {
                // Zero unlocks whichever window is locked, not specifically this control.
                LockWindowUpdate(IntPtr.Zero);
            }
            catch (EntryPointNotFoundException) { }
            catch (DllNotFoundException) { }
        }
    }
}
