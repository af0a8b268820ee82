namespace Mibemex.Dialog.DialogInfo
{
    /// <summary>
    /// What frmError shows: title, reason, message, buttons, icon, product and an optional link or confirmation.
    /// </summary>
    public class DialogInfo
    {
        public string DlgTitle { get; set; }
        public string DlgReason { get; set; }
        public string DlgMessage { get; set; }
        public DialogButtons DlgButtons { get; set; }
        public DialogType DlgType { get; set; }
        public DialogProduct DlgProduct { get; set; }
        public string LinkText { get; set; }
        public string LinkURL { get; set; }
        /// <summary>When set, the user must tick this statement before Yes or OK can be pressed.</summary>
        public string ConfirmText { get; set; }
    }

    /// <summary>
    /// The buttons of the dialog, named in the order they appear. "YesToAll"/"All"/"YesAll" answers come back as
    /// DialogResult.Retry and "NoToAll" as DialogResult.Abort.
    /// </summary>
    public enum DialogButtons
    {
        None, OK, OKCancel, Cancel, YesCancel, CancelYesNo, YesNo, YesNoCancel,
        YesNoAll, YesNoAllAbort, YesNoAllCancel, YesNoCancelAll, YesYesAllNoCancel, AllNoAbortCancel,
        YesNoAbortCancel, YesNoAbortRetry, YesNoRetryAbort, YesNoRetryCancel, YesNoCancelAbort,
        YESNOCANCELABORTRETRY, YesRetryNoAbortCancel, YesNoYesToAllNoToAllCancel
    }

    public enum DialogType
    {
        Error, Information, Question, Warning, Alert, Close, OK, OKOnly, MESSAGE, Modify,
        APPLICATIONERROR, CollapsedError, IT_ERROR
    }

    public enum DialogProduct { Mibemex, Garrirex, software_universe }
}
