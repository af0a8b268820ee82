/*
 * Wraps the application's HTTP calls to its activation and download servers. Without a progress
 * window, the constructor runs a blocking request through MibemexWebClient. It stores lower-cased
 * response headers plus "status" and "body" in headers, keeps raw bytes for executable or zip
 * responses in FileData, and sets connected or lastError. GetJsonRequest turns that result into a
 * typed object or an ErrorJson. With a progress window, the constructor starts an async file
 * download that reports to the window and keeps the target so RetryAsync can restart it. Both
 * paths go through the system proxy and, on HTTP 407, ask GetCredentials for proxy credentials,
 * limited by proxyAttempts.
 */
using Mibemex.Dialog;
using Mibemex.DataAccess.Downloader;
using Mibemex.Dialog.DialogInfo;
using Cydario;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Mibemex.Encryption;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.IO;

namespace Cydario
{
    public class smallRequest : IDisposable
    {
        public byte[] FileData;
        /// <summary>
        /// proxyAttempts is compared against this with &lt;=, so credential lookups are allowed
        /// while the count is 0 through 3.
        /// </summary>
        const int MAX_PROXY_ATTEMPTS = 3;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public bool connected;
        public static string authString = "";
        public Exception lastError;

        private int proxyAttempts;
        private iCancelProgressBar ProgressBar;

        string asyncHost;
        string asyncFile;
        string asyncSaveFile;
        /// <summary>
        /// The whole request runs inside the constructor. It is synchronous when progressBar is
        /// null; otherwise this only starts the async download.
        /// </summary>
        public smallRequest(string host, string file, string auth = "", iCancelProgressBar progressBar = null, string SaveFile = null, System.Collections.Specialized.NameValueCollection PostData = null)
        {
            if (progressBar == null)
            {
                WebClientRequest(host, file, null, PostData);
            }
            else
            {
                ProgressBar = progressBar;
                asyncHost = host;
                asyncFile = file;
                // These are kept for RetryAsync, which restarts the same download with new proxy
                // credentials.
                asyncSaveFile = SaveFile;
                AsyncWebClientRequest(host, file,SaveFile);
            }
        }

        public static smallRequest GetActivationRequest(string systemID)
        {
            string fileString = "/CydarioAct/getActivation.php?systemID=" + systemID;

            smallRequest req = new smallRequest("activation.example", fileString, "");
            return req;
        }

        [Obsolete("Replaced by changelog functionality in Mibemex.DataAccess.Downloader.clsChangelog.GetUpdateNotificationData()")]
        public static smallRequest GetVersionRequest(string version)
        {
            string fileString = "/cydarioAct/getVersion.php?version=" + version;

            smallRequest req = new smallRequest("activation.example", fileString, "");
            return req;
        }

        [Obsolete("Replaced by GetJsonRequest call through Mibemex.DataAccess.Office.Versioning.clsProvidedUpdater.CheckForUpdate()")]
        public static smallRequest GetProvidedVersionRequest()
        {
            string fileString = "/cydarioAct/provided.xml";

            smallRequest req = new smallRequest("activation.example", fileString);
            return req;
        }

        /// <summary>
        /// Returns T from a successful JSON response. A status other than "200" deserializes the
        /// body into errorJson instead.
        /// </summary>
        public static T GetJsonRequest<T>(string host, string file, NameValueCollection param, out Exception e, out ErrorJson errorJson)
        {
            e = null;
            errorJson = null;
            smallRequest req = new smallRequest(host,file,"",null,null, param);
            var head = req.headers;
            bool error = true;
            // Throws only when nothing connected and no body was captured. An HTTP error that
            // carried a body still returns normally.
            if (!req.connected && !req.headers.ContainsKey("body"))
            {
                throw new Exception("Unable to connect to the server. Please check vendor.example/updates for the latest version.", req.lastError);
            }

            // error stays true when no status was recorded, so a missing status counts as a
            // failure.
            if (req.headers.TryGetValue("status", out var status))
            {
                error = status != "200";
            }

            if (head.TryGetValue("content-type", out var contentType) && head.TryGetValue("body", out var body))
            {
                if (string.IsNullOrEmpty(body))
                {
                    return default(T);
                }
                // This is an exact comparison: a header such as "application/json; charset=utf-8"
                // is not treated as JSON and falls through to the default return.
                if (contentType == "application/json")
                {
                    try
                    {
                        if (error)
                        {
                            errorJson = JsonConvert.DeserializeObject<ErrorJson>(body);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<T>(body);
                        }
                    }
                    catch (Exception ex)
                    {
                        e = ex;
                    }
                }
            }

            // A parse exception takes precedence. Otherwise the request's own error, which may be
            // null, is reported.
            if (e == null)
            {
                e = req.lastError;
            }

            return default(T);
        }

        /// <summary>
        /// Gets the provided file request.
        /// </summary>
        /// <returns>the request object</returns>
        public static smallRequest GetProvidedFileRequest(string URL)
        {
            // The URL is passed as the host with an empty file, so a full address that begins with
            // http is used unchanged.
            smallRequest req = new smallRequest(URL, "", "");
            return req;
        }

        public static smallRequest GetUpdateFileRequest(string File, iCancelProgressBar progressBar, string SaveFile)
        {
            // File is the path on the download host and SaveFile the local destination. Passing a
            // progress window makes this request asynchronous.
            smallRequest req = new smallRequest("download.vendor.example", File, "", progressBar,SaveFile);
            return req;
        }

        public void Dispose()
        {
            // Only clears the byte buffer and the progress window reference.
            FileData = null;
            ProgressBar = null;
        }

        void WebClientRequest(string host, string file, NetworkCredential ProxyCredential = null, NameValueCollection PostData = null)
        {
            try
            {
                using (var client = new MibemexWebClient())
                {
                    client.UseDefaultCredentials = false;
                    client.Credentials = null;

                    //use the ISPs proxy settings to facilitate connecting to the updates.
                    Uri uri2;
                    if (!host.StartsWith("http"))
                    {
                        uri2 = new Uri("http://" + host + file);
                    }
                    else
                    {
                        uri2 = new Uri(host + file);
                    }
                    // GetProxy returns the destination itself when the system settings bypass the
                    // proxy for it. In that case the comparison below leaves client.Proxy unset.
                    WebProxy proxy = new WebProxy(WebRequest.DefaultWebProxy.GetProxy(uri2).AbsoluteUri);
                    if (proxy != null && uri2.Equals(proxy.Address) == false)
                    {
                        // Without explicit credentials, the proxy uses the logged-on user's
                        // credentials. A retry after a 407 supplies the ones from GetCredentials
                        // instead.
                        if (ProxyCredential == null)
                        {
                            proxy.UseDefaultCredentials = true;
                        }
                        else
                        {
                            proxy.UseDefaultCredentials = false;
                            proxy.Credentials = ProxyCredential;
                        }
                        client.Proxy = proxy;
                    }

                    client.Headers.Add("user-agent", "Mibemex " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    Byte[] downloadfile;
                    // PostData switches the call from a GET download to a form POST through
                    // UploadValues.
                    if (PostData != null)
                    {
                        downloadfile = client.UploadValues(uri2, PostData);
                    }
                    else
                    {
                        downloadfile = client.DownloadData(uri2);
                    }

                    // ParseHeader records status "200" here, since reaching this line means no
                    // exception was thrown.
                    headers = ParseHeader(client.ResponseHeaders);
                    // Gzip bodies are decoded to text. Executable or zip content types keep the
                    // raw bytes in FileData with no body entry. Everything else is decoded as
                    // UTF-8.
                    if (headers.ContainsKey("content-encoding") && headers["content-encoding"] == "gzip")
                    {
                        headers["body"] = Mibemex.DataConversion.GZipToString(downloadfile);
                    }
                    else if(headers.ContainsKey("content-type") && (headers["content-type"] == "application/x-msdownload" || headers["content-type"] == "application/zip"))
                    {
                        FileData = downloadfile;
                    }
                    else
                    {
                        headers["body"] = Encoding.UTF8.GetString(downloadfile);
                    }


                    connected = true;
                }
            }
            catch (WebException we)
            {
                //cast the WebException Response into a HttpWebResponse
                try
                {
                    // Headers from the error response replace the map first, so the real status
                    // and any JSON body below are added to them.
                    HttpWebResponse httpResp = we.Response as HttpWebResponse;
                    if (httpResp != null)
                    {
                        headers = ParseHeader(httpResp.Headers);
                    }
                }
                catch { }
                try
                {
                    // A WebException with no HTTP response, such as a connection failure, makes
                    // this line throw. The outer catch then records the WebExceptionStatus name,
                    // for example "ConnectFailure".
                    int statusCode = (int)((HttpWebResponse)we.Response).StatusCode;

                    //if the code is proxy auth required
                    if (statusCode == 407 && proxyAttempts <= MAX_PROXY_ATTEMPTS)
                    {
                        ProxyCredential = GetCredentials();
                        proxyAttempts++;
                        // A cancelled prompt returns null. The 401 status it wrote is replaced by
                        // the real status code below, while its placeholder body stays.
                        if (ProxyCredential != null)
                        {
                            WebClientRequest(host, file, ProxyCredential, PostData);
                            return;
                        }
                    }
                    headers["status"] = statusCode.ToString();
                    // A JSON error body is read from the error response, so GetJsonRequest can
                    // deserialize it into ErrorJson.
                    if (headers.TryGetValue("content-type", out string contType) && contType == "application/json")
                    {
                        try
                        {
                            using (var reader = new StreamReader(we.Response.GetResponseStream()))
                            {
                                string body = reader.ReadToEnd();
                                headers["body"] = body;
                            }
                        }
                        catch { }
                    }
                }
                catch
                {
                    headers["status"] = we.Status.ToString();
                }
                lastError = we;
            }
            catch (Exception e)
            {
                this.lastError = e;

                // An empty status makes GetJsonRequest treat the call as an error.
                headers["status"] = "";
            }
        }
        
        void AsyncWebClientRequest(string host, string file, string saveFile, NetworkCredential ProxyCredential = null)
        {
            try
            {
                using (var client = new MibemexWebClient())
                {
                    client.UseDefaultCredentials = false;
                    client.Credentials = null;

                    //use the ISPs proxy settings to facilitate connecting to the updates.
                    Uri uri2;
                    uri2 = new Uri("https://" + host + file);
                    WebProxy proxy = new WebProxy(WebRequest.DefaultWebProxy.GetProxy(uri2).AbsoluteUri);
                    if (proxy != null && uri2.Equals(proxy.Address) == false)
                    {
                        if (ProxyCredential == null)
                        {
                            proxy.UseDefaultCredentials = true;
                        }
                        else
                        {
                            proxy.UseDefaultCredentials = false;
                            proxy.Credentials = ProxyCredential;
                        }
                        client.Proxy = proxy;
                    }

                    client.Headers.Add("user-agent", "Mibemex " + Assembly.GetExecutingAssembly().GetName().Version.ToString());

                    // Hooks the progress window to this client's events and gives it the client's
                    // CancelAsync. DownloadFileAsync returns at once, and progress and completion
                    // arrive through those events.
                    client.AttachProgressBar(ProgressBar);
                    client.DownloadFileAsync(uri2,saveFile);

                    connected = true;
                }
            }
            catch (WebException we)
            {
                //cast the WebException Response into a HttpWebResponse
                try
                {
                    // As in WebClientRequest, a missing HTTP response sends control to the catch,
                    // which records the WebExceptionStatus name.
                    int statusCode = (int)((HttpWebResponse)we.Response).StatusCode;

                    //if the code is proxy auth required
                    if (statusCode == 407 && proxyAttempts <= MAX_PROXY_ATTEMPTS)
                    {
                        ProxyCredential = GetCredentials();
                        proxyAttempts++;
                        if (ProxyCredential != null)
                        {
                            AsyncWebClientRequest(host,file,saveFile, ProxyCredential);
                            return;
                        }
                    }
                    headers["status"] = statusCode.ToString();
                }
                catch
                {
                    headers["status"] = we.Status.ToString();
                }
                lastError = we;
            }
            catch (Exception e)
            {
                lastError = e;
                headers["status"] = "";
            }
        }

        /// <summary>
        /// Called by the progress window after a failed download whose message mentions 407. It
        /// shares the attempt counter with the first request. It returns false once the count
        /// passes 3 or when the prompt is cancelled, and true after asking AsyncWebClientRequest to
        /// start a new download.
        /// </summary>
        public bool RetryAsync()
        {
            if(proxyAttempts <= MAX_PROXY_ATTEMPTS)
            {
                NetworkCredential ProxyCredential;
                ProxyCredential = GetCredentials();
                proxyAttempts++;
                if (ProxyCredential != null)
                {
                    AsyncWebClientRequest(asyncHost, asyncFile,asyncSaveFile, ProxyCredential);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keys are lower-cased, so lookups like "content-type" match any casing the server sends.
        /// If two names differ only by case, the later one wins. "status" is always set to "200"
        /// here, so error paths overwrite it afterwards.
        /// </summary>
        Dictionary<string, string> ParseHeader(WebHeaderCollection heads)
        {
            var retDict = new Dictionary<string,string>();
            string[] headerKeys = heads.AllKeys;
            foreach (string header in headerKeys)
            {
                retDict[header.ToLower()] = heads[header];
            }

            retDict["status"] = "200";

            return retDict;
        }

        /// <summary>
        /// Gets the proxy credentials from user preferences and/or prompts the user for the credentials.
        /// </summary>
        /// <returns></returns>
        NetworkCredential GetCredentials()
        {
            authenticate proxyCreds;
            // Saved credentials are tried only on the first attempt. Any exception while reading
            // them, including a missing registry key, sets proxyAttempts to 1 and moves on to the
            // prompt.
            if (proxyAttempts == 0)
            {
                try
                {
                    RegistryKey proxyKey = Registry.CurrentUser.OpenSubKey(@"Software\Mibemex\Mibemex", true);

                    string proxyUsername = (proxyKey.GetValue("pu")).ToString();
                    string proxyPassword = (proxyKey.GetValue("pp")).ToString();

                    if (proxyUsername != null && proxyPassword != null)
                    {
                        return new NetworkCredential(Encryption.Decrypt(proxyUsername), Encryption.Decrypt(proxyPassword));
                    }
                }
                catch
                {
                    //No Credentials Exist, fall to prompt the user.
                    proxyAttempts = 1;
                }
            }

            proxyCreds = new authenticate();
            //Prompt the user for credentials
            if (proxyCreds.ShowDialog() == DialogResult.Cancel)
            {
                setErrorHeaders();
                return null;
            }
            NetworkCredential ProxyCredential = new NetworkCredential(proxyCreds.UN.Text, proxyCreds.PWD.Text);

            return ProxyCredential;

        }

        void setErrorHeaders()
        {
            // The non-empty placeholder body means GetJsonRequest finds a "body" entry and does
            // not throw its connection error.
            headers["body"] = " \r\n";
            headers["status"] = "401"; //force error
        }


        /// <summary>
        /// Shows the innermost exception's message. When both req and ex carry errors, both are
        /// logged and ex's innermost message wins. For example, a WebException wrapping an
        /// IOException shows the IOException text.
        /// </summary>
        public static void ShowDownloadError(smallRequest req = null,Exception ex = null,Form owner = null)
        {
            string message = null;
            if (req?.lastError != null)
            {
                message = req.lastError.Message;
                Exception iE = req.lastError.InnerException;
                while (iE != null) 
                {
                    message = iE.Message; 
                    iE = iE.InnerException;
                }
                frmError.logException(req.lastError);
            }
            if (ex != null)
            {
                message = ex.Message;
                Exception iE = ex.InnerException;
                while (iE != null)
                {
                    message = iE.Message;
                    iE = iE.InnerException;
                }
                frmError.logException(ex);
            }

            DialogInfo inf = new DialogInfo();
            inf.DlgType = DialogType.IT_ERROR;
            inf.DlgTitle = "Mibemex Update Error";
            inf.DlgButtons = DialogButtons.OK;
            // With no message, the dialog shows only the generic reason and points to the update
            // page.
            if (message != null)
            {
                inf.DlgReason = "The update could not be downloaded automatically.\nPlease go to the Mibemex Update Page to download the update.";
                inf.DlgMessage = "Exception message: " + message;
            }
            else
            {
                inf.DlgReason = "The update could not be downloaded automatically.";
                inf.DlgMessage = "Please go to the Mibemex Update Page to download the update.";
            }
            frmError dlg = new frmError(inf);
            dlg.linkLocation = "http://vendor.example/update";
            dlg.LinkMsg = "Update Page";
            dlg.TopLevel = true;
            if (owner != null)
            {
                // An owner makes the error dialog modal to that window, which is how the progress
                // form calls it.
                dlg.ShowDialog(owner);
            }
            else
            {
                dlg.ShowDialog();
            }
        }
    }
}
