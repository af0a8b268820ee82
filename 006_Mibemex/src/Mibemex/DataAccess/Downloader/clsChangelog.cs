/*
 * Fetches changelog entries from the site's JSON endpoint and keeps track of which version's
 * release notes the user has seen. GetPastChanges and GetUpdateNotificationData both pass the
 * running version from MibemexVariables to GetSiteChangelog, show an optional loading image around
 * the call, and send failures to ShowErrorMessage. ShowErrorMessage either shows an frmError
 * dialog or only logs, depending on which constructor built the object. WasError reports the
 * result of the most recent fetch. A successful full fetch records the running version as
 * WhatsNewVersion in configuration, and ShouldShowNotice compares that stored value with the
 * running version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Newtonsoft.Json;

namespace Mibemex.DataAccess.Downloader
{
    public class clsChangelog
    {
        private const string SITE_ADDRESS = "https://vendor.example";
        private const string CHANGELOG_TARGET = "/changelog/retrieve";

        /// <summary>
        /// True only with the two-argument constructor. The parameterless one leaves
        /// cls_LoadingImage and parentForm null and limits error handling to logging exceptions.
        /// </summary>
        private bool ShowErrorDialog;
        private clsLoadingImage cls_LoadingImage;
        private bool wasError;

        private Form parentForm;

        public bool WasError => wasError;

        public clsChangelog(clsLoadingImage loadingImage, Form parent)
        {
            cls_LoadingImage = loadingImage;
            parentForm = parent;
            ShowErrorDialog = true;
        }

        public clsChangelog()
        {
            ShowErrorDialog = false;
        }

        /// <summary>
        /// Asks the site for changes up to the running version (showNewer "0"). The list is
        /// returned as received, or null if an exception was thrown.
        /// </summary>
        public List<ChangeData> GetPastChanges()
        {
            string currentVersion = MibemexVariables.GetData<string>("mibemexVersion");

            // Reset on each call so that WasError describes only this fetch.
            wasError = false;

            List<ChangeData> retVal = null;
            bool haveRetVal;

            try
            {
                if (cls_LoadingImage != null)
                    cls_LoadingImage.ShowWorkingImage(false);

                retVal = GetSiteChangelog(currentVersion, false, out Exception loadError, out ErrorJson errorJson);

                // An empty list is treated like a failed fetch: a message is shown and WasError is
                // set, but the empty list is still returned.
                haveRetVal = (retVal != null && retVal.Count > 0);

                if (!haveRetVal)
                {
                    ShowErrorMessage(parentForm, loadError, errorJson);
                }
            }
            catch (Exception exp)
            {
                retVal = null;
                haveRetVal = false;
                wasError = true;

                ShowErrorMessage(parentForm, exp, null);
            }

            // Only a non-empty result shows the site was reached, so only then is WhatsNewVersion
            // moved forward.
            if (haveRetVal)
                UpdateWhatsNewVersion(currentVersion); // since we got the data from the site, we are current
            else
                wasError = true;

            // ShowErrorMessage may already have closed the image; this close runs on every path.
            if (cls_LoadingImage != null)
                cls_LoadingImage.CloseWorkingImage();

            return retVal;
        }

        /// <summary>
        /// Asks for entries newer than the running version (showNewer "1") and merges them into one
        /// ChangeData. Unlike GetPastChanges, an empty list is not an error here: FirstOrDefault
        /// returns null and WasError stays false.
        /// </summary>
        public ChangeData GetUpdateNotificationData()
        {
            wasError = false;
            List<ChangeData> updateData;

            try
            {
                // go to the site and get the pertinent changelog messages
                string oldVersion = MibemexVariables.GetData<string>("mibemexVersion");

                if (cls_LoadingImage != null)
                    cls_LoadingImage.ShowWorkingImage(false);

                updateData = GetSiteChangelog(oldVersion, true,
                    out Exception loadError, out ErrorJson errorJson);

                if (updateData == null)
                {
                    ShowErrorMessage(parentForm, loadError, errorJson);
                }
            }
            catch (Exception exp)
            {
                updateData = null;
                wasError = true;

                ShowErrorMessage(parentForm, exp, null);
            }

            if (cls_LoadingImage != null)
                cls_LoadingImage.CloseWorkingImage();

            // Null here covers both a failed request and a thrown exception.
            if (updateData == null)
            {
                wasError = true;
                return null;
            }

            // otherwise, merge the issue lists   
            if (updateData.Count > 1)
            {
                // The first entry's object is kept and every later entry's issues are appended to
                // it. For entries A (2 issues), B (3) and C (1), the result is A with 6 issues,
                // and A's version, date and database are unchanged. The object in the list itself
                // is modified.
                ChangeData retVal = updateData.FirstOrDefault();
                for (int idx = 1; idx < updateData.Count; idx++)
                {
                    retVal.issues.AddRange(updateData[idx].issues);
                }
                return retVal;
            }

            return updateData.FirstOrDefault();
        }

        /// <summary>
        /// With no exception and no error JSON, which is the empty-result case, it shows an
        /// information box. Otherwise it shows an error box whose text comes from the server's
        /// error message first, and from the exception only if there is none.
        /// </summary>
        private void ShowErrorMessage(Form parentForm, Exception e, ErrorJson errorJson)
        {
            if (!ShowErrorDialog)
            {
                if (e != null)
                    frmError.logException(e);
                return;
            }

            DialogInfo msg = new DialogInfo();

            if (e == null && errorJson == null)
            {
                msg.DlgType = DialogType.Information;
                msg.DlgTitle = "No Changelog Found";
                msg.DlgReason = $"Changelog data could not be found. ";
                msg.DlgMessage = "Please check your internet connection and try again, or check the Update page at vendor.example/update.";
            }
            else
            {
                msg.DlgType = DialogType.Error;
                msg.DlgTitle = "Error Retrieving Changelog";
                msg.DlgReason = "Changelog data could not be retrieved.";

                if (errorJson != null)
                {
                    msg.DlgMessage = errorJson.message;
                }
                else
                {
                    msg.DlgMessage = e.Message;
                }
            }

            using (frmError frmErr = new frmError(msg))
            {
                // An exception is handed to the form so it can be logged. Without one, the form
                // gets a link to the update page instead.
                if (e != null)
                {
                    frmErr.e = e; // frmError has the ability to log
                }
                else
                {
                    frmErr.linkLocation = "http://vendor.example/update";
                    frmErr.LinkMsg = "Update Page";
                }

                // Closed before the modal dialog opens so the working image does not stay up
                // behind it.
                if (cls_LoadingImage != null)
                    cls_LoadingImage.CloseWorkingImage();

                frmErr.ShowDialog(parentForm); // show it in the parent application
            }
        }

        /// <summary>
        /// Writes currentVersion only when the stored value is blank or not greater. For example,
        /// stored "1.2.10" and current "1.2.9" pad to "01.02.10" and "01.02.09"; the stored value
        /// compares greater, so nothing is written.
        /// </summary>
        private void UpdateWhatsNewVersion(string currentVersion)
        {
            MibemexConfiguration icConfig = new MibemexConfiguration();
            string oldVersion = icConfig.TryGetValue("WhatsNewVersion", false);

            if (oldVersion != currentVersion) // no need to update if that is up to date
            {
                if (CompareVersionNumbers(oldVersion, currentVersion) <= 0) // only if this thing's version is bigger than what was stored
                {
                    icConfig.SetValue("WhatsNewVersion", currentVersion, false);
                    icConfig.SaveChanges();
                }
            }
        }

        // calls the site's changelog endpoint, returning the changelog data
        private List<ChangeData> GetSiteChangelog(string version, bool showNewer,
            out Exception e, out ErrorJson errorJson)
        {
            e = null;
            errorJson = null;
            // Both values are sent as request parameters, with showNewer as "1" or "0". The
            // request's out values are handed straight back to callers as e and errorJson.
            System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
            nvc.Add("version", version);
            nvc.Add("showNewer", showNewer ? "1" : "0");

            var retVal = Cydario.smallRequest.GetJsonRequest<List<ChangeData>>(
                SITE_ADDRESS, CHANGELOG_TARGET, nvc, out e, out errorJson);

            return retVal;
        }

        /* Compares the versions by padding each part with leading zeroes.
         * If either is null or empty, then the empty one should sort before the non-empty one
         */
        private static int CompareVersionNumbers(string v1, string v2)
        {
            // Padding each dot-separated part to two digits makes a plain string comparison follow
            // numeric order for one- and two-digit parts: "1.2.9" and "1.2.10" become "01.02.09"
            // and "01.02.10", so the first sorts lower.
            if (v1 == v2) // if they are the same
                return 0;
            if (string.IsNullOrWhiteSpace(v1)) // if v1 is null or empty
            {
                if (!string.IsNullOrWhiteSpace(v2)) // then make sure v2 is not null or empty
                    return -1; // v1 is smaller
                return 0; // else both are null
            }
            if (string.IsNullOrWhiteSpace(v2)) // if we made it here, then v1 exists. Check to see if v2 is null or empty
                return 1;


            // strings of the form 0.0.# where 0 is the major version and # is sub version
            string[] s1 = v1.Split('.');

            // pad each with leading zeroes
            string exp1 = string.Join(".", s1.Select(s => s.PadLeft(2, '0')));

            string[] s2 = v2.Split('.');

            // pad each with leading zeroes
            string exp2 = string.Join(".", s2.Select(s => s.PadLeft(2, '0')));

            return string.Compare(exp1, exp2);
        }

        /// <summary>
        /// True only when the WhatsNewNotify setting is on and the stored WhatsNewVersion sorts
        /// below the running version. This includes the case where no version has been stored yet,
        /// because a blank value sorts first.
        /// </summary>
        public static bool ShouldShowNotice()
        {
            MibemexConfiguration icConfig = new MibemexConfiguration();
            if (icConfig.GetBool("WhatsNewNotify", false))
            {
                string whatsNewVersion = icConfig.TryGetValue("WhatsNewVersion", false);
                string currentVersion = MibemexVariables.GetData<string>("mibemexVersion");
                return CompareVersionNumbers(whatsNewVersion, currentVersion) < 0;
            }
            return false;
        }
    }

    // json from API call
    [JsonObject]
    public class ErrorJson
    {
        /// <summary>
        /// The shape of an error reply. When present, ShowErrorMessage shows its message instead of
        /// the exception text.
        /// </summary>
        [JsonProperty("code")]
        public string code { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }
    }

    // outcome from API call
    [JsonObject]
    public class ChangeData
    {
        [JsonProperty("version")]
        public string version { get; set; }

        [JsonProperty("date")]
        public DateTime date { get; set; }

        [JsonProperty("database")]
        public string database { get; set; }

        /// <summary>
        /// The individual change lines for one version. GetUpdateNotificationData merges these
        /// across versions.
        /// </summary>
        [JsonProperty("issues")]
        public List<string> issues { get; set; }

        /// <summary>
        /// Month, day and four-digit year, separated by dashes.
        /// </summary>
        public string DateString => date.ToString("MM-dd-yyyy");
    }

    // incoming json from API call
    [JsonObject]
    public class ProvidedData
    {
        [JsonProperty("major")]
        public int major { get; set; }

        [JsonProperty("minor")]
        public int minor { get; set; }

        [JsonProperty("notes")]
        public string notes { get; set; }


        [JsonProperty("url")]
        public string url { get; set; }
    }
}
