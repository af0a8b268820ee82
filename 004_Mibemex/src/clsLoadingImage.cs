/*
 * Shows a loading form on its own thread. ShowWorkingImage starts a thread that opens the form
 * modally and hooks the form's finish handler to onFinish. CloseWorkingImage waits for that hook,
 * raises it and joins the thread. A static list tracks started images so Nuke can close them all.
 * While one image is marked blocking, no other image can show.
 */
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex {
    public class clsLoadingImage {
        private static List<clsLoadingImage> Images = new List<clsLoadingImage>();
        public static clsLoadingImage BlockingImage = null;
        public static Form MainForm = null;
        public Thread Working_Thread;
        public Form ParentForm = null;

        public clsLoadingImage(Form parent = null) {
            ParentForm = parent;
        }
        public void ShowWorkingImage(bool isBlocking = false) {
            // While this instance's form thread still runs, a second call does nothing.
            if (Working_Thread != null && Working_Thread.IsAlive) {
                return;
            }
            if (BlockingImage == null || BlockingImage == this) {
                if (isBlocking) BlockingImage = this;
                ThreadStart me = new ThreadStart(WorkingThreadRoutine);
                Working_Thread = new Thread(me);
                Working_Thread.Start();
                Images.Add(this);
            }
        }
        public void CloseWorkingImage() {
            // onFinish stays null until the thread has hooked up the form, so this polls every 100
            // ms; if the thread has already ended, the instance only leaves the list.
            while (onFinish == null) {
                if (Working_Thread == null || !Working_Thread.IsAlive) {
                    Images.Remove(this);
                    return;
                }
                Thread.Sleep(100);
            }

            if (onFinish != null) {
                onFinish();
                // Join waits for the thread routine, which ends only after ShowDialog returns and
                // the form is disposed.
                Working_Thread.Join();
                Images.Remove(this);
            }
            if (BlockingImage != null && BlockingImage == this) BlockingImage = null;
        }
        public delegate void onFinishDel();
        public event onFinishDel onFinish;
        private void WorkingThreadRoutine() {
            LoadingImage loading_Frm = new LoadingImage(ParentForm ?? MainForm);
            onFinish += loading_Frm.finish;
            loading_Frm.ShowInTaskbar = false;
            loading_Frm.BringToFront();
            // ShowDialog blocks this thread until the form closes; only then is the handler
            // unhooked and the form disposed.
            loading_Frm.ShowDialog();
            onFinish -= loading_Frm.finish;
            loading_Frm.Dispose();
        }
        public static void Nuke() {
            BlockingImage = null;
            // Fixes Enumeration issues because of threads trying to access this while we're nuking
            foreach (clsLoadingImage image in Images.ToList()) {
                try {
                    image?.CloseWorkingImage();
                } catch {
                    // can't do anything about it
                }
            }
        }
    }
}
