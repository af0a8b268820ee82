/*
 * Shows a borderless splash form that displays an embedded image, sized to that image and centered
 * on screen. The constructor sets locked, and the Shown and VisibleChanged handlers clear it.
 * Another thread calls finish, which waits for that flag to clear and then marshals onto the UI
 * thread to dispose the image, note whether this application owns the foreground window, and close
 * the form. On close, the callback form is activated only if the application was in the
 * foreground, judged by comparing process ids through user32 calls.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mibemex.Properties;

namespace Mibemex
{
    public partial class LoadingImage : Form
    {

        /// <summary>
        /// Serves two purposes: it is the form activated after closing, and its window's process id
        /// is the one AppIsActive compares against.
        /// </summary>
        public Form CallBackForm;

        /// <summary>
        /// Written in finish just before Close and read in the FormClosed handler.
        /// </summary>
        bool doCallback;
        bool locked;

        public void finish()
        {
            // Blocks until the form has been shown: the constructor sets locked and VisibleChanged
            // or Shown clears it (Mono raises no VisibleChanged for a dialog brought to front first). A call made before Show polls every 100 ms until then.
            while (locked)
            {
                System.Threading.Thread.Sleep(100);
            }
            // A form that is not visible after the wait is neither closed nor has its image
            // disposed.
            if (this.Visible)
            {
                // Invoke blocks the caller until the delegate has run on the UI thread, and
                // doCallback is set before Close so that FormClosed can read it.
                this.Invoke(new MethodInvoker(() =>
                {
                    this.pictureBox1.Image.Dispose(); doCallback = AppIsActive();
                    this.Close();
                }));
            }

        }

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);
        /// <summary>
        /// Static, so it is shared by every LoadingImage. The first instance that has a
        /// CallBackForm fixes the id, and later instances reuse it.
        /// </summary>
        private static int? _intHandle = null;

        public LoadingImage(Form callback = null)
        {
            locked = true;

            CallBackForm = callback;
            InitializeComponent();
            this.CenterToScreen();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        private void LoadingImage_Load(object sender, EventArgs e)
        {
            // Example: the designer's 250x109 picture box gives a form of 250x108.
            this.Size = new Size(pictureBox1.Size.Width, pictureBox1.Size.Height-1);
        }

        private void LoadingImage_VisibleChanged(object sender, EventArgs e)
        {
            locked = false;
        }

        private void LoadingImage_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (doCallback && CallBackForm != null && !CallBackForm.IsDisposed && !CallBackForm.Disposing)
            {
                CallBackForm?.Activate();
            }

        }

        /// <summary>
        /// Returns true when there is no callback form or any exception occurs. It returns false
        /// only when there is no foreground window or that window belongs to another process.
        /// </summary>
        public bool AppIsActive()
        {
            try
            {
                var varPId = AppProcessID;
                if (varPId != null)
                {
                    IntPtr hWnd = GetForegroundWindow();
                    if (hWnd == null || hWnd == IntPtr.Zero)
                    {
                        return false;
                    }
                    int intPID;
                    // The out parameter receives the process id, and the returned thread id is
                    // ignored.
                    GetWindowThreadProcessId(hWnd, out intPID);
                    return intPID == AppProcessID;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
        }


        /// <summary>
        /// When using multiple processes, this should help to figure out which one is active
        /// </summary>
        private int? AppProcessID
        {
            get
            {
                if (CallBackForm != null && !_intHandle.HasValue)
                {
                    int intHandle;
                    GetWindowThreadProcessId(CallBackForm.Handle, out intHandle);
                    _intHandle = intHandle;
                }
                return _intHandle;
            }
        }


    }
}
