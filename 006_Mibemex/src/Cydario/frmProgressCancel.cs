/*
 * Runs one update-file download in a small window that shows megabytes received, total size and
 * percent. The user can cancel, restart to a new path, open the containing folder or run the
 * installer. Loading the form creates the request, which attaches this form through
 * iCancelProgressBar. The web client then feeds its progress and completion events here and hands
 * over its cancel action. IsDownloading is the shared state that decides which buttons and labels
 * are active, and completion, cancel and restart all change it.
 */
using Mibemex.DataAccess.Downloader;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Mibemex.Dialog;

namespace Cydario
{
    public partial class frmProgressCancel : Form, iCancelProgressBar
    {
        /// <summary>
        /// Setting this reconfigures the UI. True disables the file buttons and shows the cancel
        /// text. False resets the size labels to zero and turns the button into a restart. The four
        /// size labels are visible only while downloading.
        /// </summary>
        bool IsDownloading { 
            get 
            { 
                return _IsDownloading; 
            } 
            set
            {
                _IsDownloading = value;
                if (value)
                {
                    bttnOpenFolder.Enabled = false;
                    bttnRun.Enabled = false;
                    lblProgress.Text = "Downloading:";
                    bttnCancelRetry.Text = "Cancel Download";
                }
                else
                {
                    ResetLabels();
                    bttnCancelRetry.Text = "Restart Download";
                }
                lblTotal.Visible = value;
                lblDownloaded.Visible = value;
                lblSlash.Visible = value;
                lblPercent.Visible = value;
            } 
        }
        /// <summary>
        /// This starts as true without going through the setter. The designer's initial control
        /// states (file buttons disabled, "Cancel Download") therefore have to match the
        /// downloading state.
        /// </summary>
        private bool _IsDownloading = true;

        smallRequest Request;
        /// <summary>
        /// The web client sets this to its CancelAsync through SetCancelAction. DetachWebClient
        /// sets it back to null, which is why the calls use the null-conditional operator.
        /// </summary>
        Action CancelAction = null;
        string OriginalFileName;
        string FilePath;
        string TargetURL;
        WebClient AttachedClient;

        

        public frmProgressCancel(string URL, string path, string origName)
        {
            InitializeComponent();
            OriginalFileName = origName;
            FilePath = path;
            TargetURL = URL;
        }

        private void ResetLabels()
        {
            lblDownloaded.Text = "00.00 MB";
            lblTotal.Text = "00.00 MB";
            lblPercent.Text = "0 %";
        }

        private void frmProgressCancel_Load(object sender, EventArgs e)
        {
            // Starts the async download to FilePath as soon as the form loads. TargetURL is passed
            // as the file part that gets appended to the download host.
            Request = smallRequest.GetUpdateFileRequest(TargetURL,this,FilePath);
        }

        private void bttnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmProgressCancel_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A form that is no longer downloading closes without a prompt. While downloading, a
            // confirmed close cancels the client, detaches it and disposes the request.
            if (IsDownloading)
            {
                if (HandleCancel())
                {
                    CancelAction?.Invoke();
                    DetachWebClient();
                    Request?.Dispose();
                }
                else
                {
                    // The user declined, so the form stays open and the download keeps running.
                    e.Cancel = true;
                }
            }
        }

        private void bttnCancelRetry_Click(object sender, EventArgs e)
        {
            if (IsDownloading)
            {
                if (HandleCancel())
                {
                    CancelAction?.Invoke();
                    // IsDownloading is also cleared by the cancelled completion handler, but
                    // setting it here switches the button to restart right away.
                    IsDownloading = false;
                }
            }
            else
            {
                //Restart Download
                SaveFileDialog rep = new SaveFileDialog();
                rep.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                rep.Title = "Save Update File";
                rep.FileName = OriginalFileName;
                rep.ValidateNames = true;
                rep.Filter = "Executable File (*.exe)|*.exe";
                // A restart writes to the path the user picks. The bar is reset, the old request
                // is disposed, and a new request attaches this form to a new client.
                if (rep.ShowDialog() == DialogResult.OK)
                {
                    FilePath = rep.FileName;
                    pbDownloadProgress.Value = pbDownloadProgress.Minimum;
                    Request?.Dispose();
                    Request = smallRequest.GetUpdateFileRequest(TargetURL,this, FilePath);
                    IsDownloading = true;
                }
            }
        }

        private void bttnOpenFolder_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(FilePath))
            {
                System.Diagnostics.Process.Start("explorer.exe", "/select, " + FilePath);
            }
            else
            {
                MessageBox.Show(this, "The file was not found. It may have been deleted.", "File Not Found");
            }
        }

        private void bttnRun_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(FilePath))
            {
                // TopMost is raised only for the confirmation box, so it is not hidden behind
                // other windows, and then restored.
                TopMost = true;
                DialogResult res = MessageBox.Show(this,"Mibemex must be closed to install the update.\nDo you want to close Mibemex?", "Exit Mibemex", MessageBoxButtons.YesNo);
                TopMost = false;
                if (res == DialogResult.Yes)
                {
                    // Stores true under the "Aborting" key, then launches the installer with the
                    // /qr argument and exits the application.
                    Mibemex.MibemexVariables.SetData<bool>("Aborting", true);
                    System.Diagnostics.Process.Start(FilePath, "/qr");
                    Application.Exit();
                }
            }
            else
            {
                MessageBox.Show(this, "The file was not found. It may have been deleted.", "File Not Found");
            }
        }

        public void SetCancelAction(Action cancel)
        {
            CancelAction = cancel;
        }

        public void DownloadProgressChanged(object sender,DownloadProgressChangedEventArgs e)
        {
            // lblTotal gets TotalBytesToReceive and lblDownloaded gets BytesReceived, each divided
            // by 1024 twice and rounded to two places. For example, 5,242,880 total bytes shows "5
            // MB" in lblTotal. lblDownloaded always uses two decimals, so 524,288 bytes shows
            // "0.50 MB".
            double bytesIn = Math.Round(e.TotalBytesToReceive / 1024.0 / 1024.0, 2);
            double totalBytes = Math.Round(e.BytesReceived / 1024.0 / 1024.0, 2);

            lblPercent.Text = string.Format($"{e.ProgressPercentage} %");
            lblTotal.Text = string.Format($"{bytesIn} MB");
            lblDownloaded.Text = totalBytes.ToString("F2") + " MB";
            pbDownloadProgress.Value = e.ProgressPercentage;
        }

        public void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A cancelled download deletes the partial file and resets the bar. Failures to delete
            // are ignored.
            if (e.Cancelled)
            {
                IsDownloading = false;
                try
                {
                    System.IO.File.Delete(FilePath);
                }
                catch
                {
                    //dangling file is not a big deal, Windows will clean up eventually.
                }
                lblProgress.Text = "Download Canceled";
                pbDownloadProgress.Value = pbDownloadProgress.Minimum;
                return;
            }

            if (e.Error != null)
            {
                bool retry = false;
                // A proxy authentication failure is recognised only by this text in the exception
                // message. RetryAsync prompts for credentials and starts a new download. It
                // returns false when the attempt limit is passed or the prompt is cancelled.
                if (e.Error.Message.Contains("(407) Proxy Authentication Required"))
                {
                    retry = Request.RetryAsync();
                }

                // If a retry started, the form stays in the downloading state and waits for the
                // new client's events.
                if (!retry)
                {
                    IsDownloading = false;
                    try{ System.IO.File.Delete(FilePath); }catch{}
                    lblProgress.Text = "Download Failed";
                    pbDownloadProgress.Value = pbDownloadProgress.Minimum;
                    
                    smallRequest.ShowDownloadError(null, e.Error, this);
                    return;
                }
            }
            else
            {
                IsDownloading = false;
                // sender is the MibemexWebClient whose own completion handler has already filled
                // dictHeaders. Anything other than a "status" of "200" is shown as a generic
                // download error.
                Dictionary<string, string> headers = ((MibemexWebClient)sender).dictHeaders;
                if (headers != null && headers.ContainsKey("status") && headers["status"] == "200")
                {
                    bttnOpenFolder.Enabled = true;
                    bttnRun.Enabled = true;
                    bttnRun.Focus();
                    pbDownloadProgress.Value = pbDownloadProgress.Maximum;
                    lblProgress.Text = "Download Completed";
                }
                else
                {
                    smallRequest.ShowDownloadError();
                }
                this.BringToFront();
            }
        }

        private bool HandleCancel()
        {
            DialogResult dg = MessageBox.Show(this, "Are you sure you want to cancel?", "Cancel Download", MessageBoxButtons.YesNo);
            // The download can finish while this modal box is open, which sets IsDownloading to
            // false. In that case a late Yes still returns false, and nothing is cancelled.
            return dg == DialogResult.Yes && IsDownloading;
        }

        public void SetWebClient(WebClient client)
        {
            // Detaching the previous client first stops an earlier download's events from updating
            // this form after a restart.
            if (AttachedClient != null)
            {
                DetachWebClient();
            }
            AttachedClient = client;
        }

        public void DetachWebClient()
        {
            if (AttachedClient != null)
            {
                // Unhooks this form's handlers and clears CancelAction before disposing the
                // client, so a later close or cancel does not call into it.
                AttachedClient.DownloadProgressChanged -= DownloadProgressChanged;
                AttachedClient.DownloadFileCompleted -= DownloadFileCompleted;
                CancelAction = null;
                AttachedClient.Dispose();
            }
        }
    }
}
