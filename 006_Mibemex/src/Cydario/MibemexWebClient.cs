/*
 * Defines the callback contract that a download progress window implements, plus a WebClient
 * subclass that turns off keep-alive on HTTP requests and wires such a window to its async
 * download events. When a file download finishes, the client first copies the response headers
 * into dictHeaders. The window's own completion handler runs after that, so it can read the map
 * through the sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;

namespace Cydario
{
    public interface iCancelProgressBar
    {
        void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e);
        void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e);
        void SetCancelAction(Action cancel);
        void SetWebClient(WebClient client);
        void DetachWebClient();
    }
    public class MibemexWebClient : WebClient
    {
        /// <summary>
        /// Maps lower-cased response header names to their values. When headers exist and the
        /// download ended without an error, it also holds "status" = "200". It is replaced with a
        /// fresh map on each completed download.
        /// </summary>
        public Dictionary<string,string> dictHeaders;
        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request is HttpWebRequest)
            {
                (request as HttpWebRequest).KeepAlive = false;
            }
            return request;
        }

        public void AttachProgressBar(iCancelProgressBar bar)
        {
            bar.SetWebClient(this);
            DownloadProgressChanged += bar.DownloadProgressChanged;
            // This is subscribed before the bar's handler, and delegates run in subscription
            // order. So dictHeaders is already filled when the bar's completion handler reads it.
            DownloadFileCompleted += MibemexWebClient_DownloadFileCompleted;
            DownloadFileCompleted += bar.DownloadFileCompleted;
            bar.SetCancelAction(CancelAsync);
        }

        private void MibemexWebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var retDict = new Dictionary<string, string>();
            if (ResponseHeaders != null)
            {
                string[] headerKeys = ResponseHeaders.AllKeys;
                foreach (string header in headerKeys)
                {
                    retDict[header.ToLower()] = ResponseHeaders[header];
                }

                if(e.Error == null)
                {
                    retDict["status"] = "200";
                }
            }
            dictHeaders = retDict;
        }
    }
}
