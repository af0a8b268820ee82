/*
 * Builds a modal message box from a DialogInfo: an icon by type, a bold reason, a message, and
 * buttons parsed from the words of the DialogButtons name. Callers may set the public fields e,
 * originalStackTrace, linkLocation and LinkMsg before showing the dialog. OnLoad reads them to
 * show the link and the exception details, grows the form to fit, and logs the exception. The
 * static helpers build or show a dialog for an exception, and logException appends to a log file
 * while swallowing file errors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mibemex.Dialog.DialogInfo;

namespace Mibemex.Dialog
{
    /// <summary>
    /// The program's message and error dialog: a title, a reason, a message, the details of an exception,
    /// an optional link, confirmation and prompt, and the buttons that DialogInfo names.
    /// </summary>
    public class frmError : Form
    {
        /// <summary>The exception whose details the dialog shows, if any.</summary>
        public Exception e;
        /// <summary>Where the error first happened, when e was caught and thrown again (shown under e).</summary>
        public string originalStackTrace;
        public string linkLocation;
        public string LinkMsg;
        public TextBox txtPrompt;

        private readonly DialogInfo.DialogInfo info;
        private Label lblReason, lblMessage;
        private LinkLabel lnkLink;
        private CheckBox chkConfirm;
        private TextBox txtDetails;
        private FlowLayoutPanel pnlButtons;
        private readonly List<Button> confirmButtons = new List<Button>();

        /// <summary>
        /// A null info becomes an empty DialogInfo, whose defaults give the title "Mibemex", the
        /// error icon and, from DialogButtons.None, a single Close button.
        /// </summary>
        public frmError(DialogInfo.DialogInfo info)
        {
            this.info = info ?? new DialogInfo.DialogInfo();
            InitializeComponent();
        }

        /// <summary>
        /// chkConfirm is created before AddButtons runs because MakeButton reads its Visible.
        /// Without a DlgTitle, the title is "Mibemex" for that product and otherwise the enum name,
        /// such as "Garrirex".
        /// </summary>
        private void InitializeComponent()
        {
            Text = info.DlgTitle ?? (info.DlgProduct == DialogProduct.Mibemex ? "Mibemex" : info.DlgProduct.ToString());
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 190);

            var icon = new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32), Image = GetIcon(info.DlgType).ToBitmap() };
            lblReason = new Label { Location = new Point(56, 12), Size = new Size(392, 20), Font = new Font(Font, FontStyle.Bold), Text = info.DlgReason ?? "" };
            lblMessage = new Label { Location = new Point(56, 36), Size = new Size(392, 60), Text = info.DlgMessage ?? "" };
            lnkLink = new LinkLabel { Location = new Point(56, 98), Size = new Size(392, 18), Visible = false };
            lnkLink.LinkClicked += (s, a) => { try { Process.Start(lnkLink.Tag as string); } catch (Exception ex) { logException(ex); } };
            chkConfirm = new CheckBox { Location = new Point(56, 98), Size = new Size(392, 34), Text = info.ConfirmText ?? "", Visible = !string.IsNullOrEmpty(info.ConfirmText) };
            chkConfirm.CheckedChanged += (s, a) => confirmButtons.ForEach(b => b.Enabled = chkConfirm.Checked);
            txtPrompt = new TextBox { Location = new Point(56, 118), Size = new Size(392, 20), Visible = false };
            txtDetails = new TextBox { Location = new Point(12, 190), Size = new Size(436, 120), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Visible = false };
            pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            Controls.AddRange(new Control[] { icon, lblReason, lblMessage, lnkLink, chkConfirm, txtPrompt, txtDetails, pnlButtons });
            AddButtons(info.DlgButtons);
        }

        /// <summary>Adds one button for each word of the DialogButtons name, first word rightmost last.</summary>
        private void AddButtons(DialogButtons buttons)
        {
            // The longer alternatives come first so that YesToAll is not split into Yes, and
            // No(?!ne) keeps "None" from matching. For example, YesNoYesToAllNoToAllCancel yields
            // Yes, No, YesToAll, NoToAll, Cancel, while None yields nothing. IgnoreCase lets
            // YESNOCANCELABORTRETRY parse.
            var words = Regex.Matches(buttons.ToString(), "YesToAll|NoToAll|YesAll|Yes|No(?!ne)|OK|Cancel|Retry|Abort|All", RegexOptions.IgnoreCase);
            var added = new List<Button>();
            foreach (Match word in words)
            {
                switch (word.Value.ToLowerInvariant())
                {
                    case "yes": added.Add(MakeButton("&Yes", DialogResult.Yes, true)); break;
                    case "no": added.Add(MakeButton("&No", DialogResult.No, false)); break;
                    case "ok": added.Add(MakeButton("&OK", DialogResult.OK, true)); break;
                    case "cancel": added.Add(MakeButton("&Cancel", DialogResult.Cancel, false)); break;
                    case "retry": added.Add(MakeButton("&Retry", DialogResult.Retry, true)); break;
                    case "abort": added.Add(MakeButton("&Abort", DialogResult.Abort, false)); break;
                    case "notoall": added.Add(MakeButton("No to A&ll", DialogResult.Abort, false)); break;
                    // Reached by yestoall, yesall and all, which all answer Retry.
                    default: added.Add(MakeButton("Yes to &All", DialogResult.Retry, true)); break;
                }
            }
            if (added.Count == 0)
                added.Add(MakeButton("&Close", DialogResult.Cancel, false));
            // The panel flows right to left, so adding the buttons in reverse puts the first word
            // leftmost: YesNoCancel reads Yes, No, Cancel.
            for (int i = added.Count - 1; i >= 0; i--)
                pnlButtons.Controls.Add(added[i]);
            AcceptButton = added[0];
            // Esc presses the first button that answers Cancel, or else the last button, such as
            // No for YesNo.
            CancelButton = added.Find(b => b.DialogResult == DialogResult.Cancel) ?? added[added.Count - 1];
        }

        /// <summary>
        /// needsConfirm is true for the accepting answers (Yes, OK, Retry, Yes to All). Buttons
        /// listed in confirmButtons follow the checkbox's Checked state.
        /// </summary>
        private Button MakeButton(string text, DialogResult result, bool needsConfirm)
        {
            var button = new Button { Text = text, DialogResult = result, AutoSize = true };
            if (needsConfirm && chkConfirm.Visible)
            {
                button.Enabled = false;
                confirmButtons.Add(button);
            }
            return button;
        }

        /// <summary>
        /// Information, Close, OK, OKOnly and MESSAGE fall through to the information icon.
        /// </summary>
        private static Icon GetIcon(DialogType type)
        {
            switch (type)
            {
                case DialogType.Error: case DialogType.APPLICATIONERROR: case DialogType.CollapsedError: case DialogType.IT_ERROR:
                    return SystemIcons.Error;
                case DialogType.Warning: case DialogType.Alert:
                    return SystemIcons.Warning;
                case DialogType.Question: case DialogType.Modify:
                    return SystemIcons.Question;
                default:
                    return SystemIcons.Information;
            }
        }

        protected override void OnLoad(EventArgs args)
        {
            // The public fields override info: linkLocation beats LinkURL, and LinkMsg beats
            // LinkText, which beats the URL itself. Newlines become spaces because the label is
            // one line high.
            string url = linkLocation ?? info.LinkURL;
            if (!string.IsNullOrEmpty(url))
            {
                lnkLink.Text = (LinkMsg ?? info.LinkText ?? url).Replace("\n", " ");
                lnkLink.Tag = url;
                lnkLink.Visible = true;
                // The link and the checkbox start at the same top, so the checkbox moves below the
                // link.
                chkConfirm.Top = lnkLink.Bottom + 2;
            }
            if (e != null)
            {
                txtDetails.Text = e.ToString() + (string.IsNullOrEmpty(originalStackTrace) ? "" : Environment.NewLine + originalStackTrace);
                txtDetails.Visible = true;
                // For example, txtDetails' bottom of 190 + 120 = 310, plus the 40-pixel button
                // panel and 8, makes the client height 358.
                ClientSize = new Size(ClientSize.Width, txtDetails.Bottom + pnlButtons.Height + 8);
                // Because logging happens here, each exception dialog that is shown writes one log
                // entry.
                logException(e);
            }
            base.OnLoad(args);
        }

        /// <summary>Appends the exception to the error log in the user's application data folder.</summary>
        public static void logException(Exception ex)
        {
            // Only IO and access errors are swallowed, so a log that cannot be written does not
            // stop the dialog; other exceptions still propagate.
            if (ex == null) return;
            try
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mibemex");
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "ErrorLog.txt"), DateTime.Now.ToString("s") + Environment.NewLine + ex + Environment.NewLine + Environment.NewLine);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        /// <summary>Builds the error dialog for an exception; the caller shows it.</summary>
        public static frmError MakeExceptionMessage(Exception ex, string title, string message, string reason)
        {
            // The reason falls back to ex.Message. The caller shows the form and owns its
            // disposal.
            return new frmError(new DialogInfo.DialogInfo
            {
                DlgTitle = title,
                DlgReason = reason ?? ex?.Message,
                DlgMessage = message,
                DlgButtons = DialogButtons.OK,
                DlgType = DialogType.Error
            }) { e = ex };
        }

        /// <summary>Shows the dialog for info, with the details of ex, over parent.</summary>
        public static DialogResult ShowErrorDialog(DialogInfo.DialogInfo info, Exception ex, IWin32Window parent)
        {
            // The dialog is disposed once it closes. With no parent, ShowDialog uses the active
            // window as owner.
            using (var dlg = new frmError(info) { e = ex })
                return parent == null ? dlg.ShowDialog() : dlg.ShowDialog(parent);
        }
    }
}
