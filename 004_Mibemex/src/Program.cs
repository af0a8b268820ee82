/*
 * Starts the Windows Forms program and decides whether the main window opens at all. Main adds a
 * UI-thread error dialog, stores session values in MibemexVariables and has the configuration set
 * its defaults. PassesLicenceGate and then Run must each succeed in turn. Run stores the product
 * ID and tests a saved connection through Connect, falling back to the connection dialog. It then
 * lets CheckVersions upgrade the office and Provided databases and run the optional update and
 * what's-new steps, and only then runs frmMain. A false result at any step returns without a main
 * window.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Downloader;
using Mibemex.DataAccess.Office.Versioning;
using Mibemex.DataAccess.Provided;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Licensing;

namespace Mibemex
{
    /// <summary>The start: session values, the licence gate, then the program behind it.</summary>
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            // Both calls must come before the first window is created;
            // SetCompatibleTextRenderingDefault throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // This handler is added before any form opens. An exception left uncaught on the UI
            // thread is then shown as an application error dialog, and the message loop keeps
            // running instead of ending the process.
            Application.ThreadException += (sender, e) => frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Mibemex", DlgReason = "An error occurred.", DlgMessage = e.Exception.Message, DlgButtons = DialogButtons.OK, DlgType = DialogType.APPLICATIONERROR }, e.Exception, null);
            // Session values are stored before the configuration, the licence and every screen, so
            // later reads of isCitrix, MibemexVersion or TransactionOptions find them.
            SetSessionValues();
            new MibemexConfiguration().EnsureDefaultsSet();

            var licence = new Licensing.Licensing();
            if (!PassesLicenceGate(licence))
                return;
            Run(licence);
        }

        /// <summary>Session values that the code reads and nothing else writes.</summary>
        public static void SetSessionValues()
        {
            // An unset SESSIONNAME becomes an empty string and so false. The prefix test ignores
            // case: "ICA-tcp#2" gives true and "Console" gives false.
            MibemexVariables.SetData("isCitrix", (Environment.GetEnvironmentVariable("SESSIONNAME") ?? "").StartsWith("ICA", StringComparison.OrdinalIgnoreCase));
            MibemexVariables.SetData("MibemexVersion", Application.ProductVersion);
            MibemexVariables.SetData("TransactionOptions", new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted, Timeout = TransactionManager.DefaultTimeout });
        }

        /// <summary>The licence check: the stored licence, else the activation screen. False ends the program.</summary>
        public static bool PassesLicenceGate(Licensing.Licensing licence)
        {
            licence.LoadLicenseFromRegistry();
            if (licence.VerifyMibemexInformation())
                return true;
            // Only OK from the activation screen passes; closing or cancelling it ends the
            // program. The using block disposes the form either way.
            using (var activation = new frmActivation(licence))
                return activation.ShowDialog() == DialogResult.OK;
        }

        /// <summary>What runs behind the licence gate.</summary>
        public static void Run(Licensing.Licensing licence)
        {
            MibemexVariables.SetData("ProductID", licence.GetMibemexProductID());
            var config = new MibemexConfiguration();
            // The current connection is tried first and the last saved one only when the current
            // is null. If Connect fails, the connection dialog is shown, and any result but OK
            // ends the program.
            if (!Connect(config.GetCurrentConnection() ?? config.GetLastSavedConnection()))
                using (var connection = new frm_Connection(config))
                    if (connection.ShowDialog() != DialogResult.OK)
                        return;
            // A false result, from an upgrade error or a pending restart, ends Run without a main
            // window.
            if (!CheckVersions(config))
                return;
            Application.Run(new frmMain(licence));
        }

        /// <summary>
        /// After connecting: brings the office database up to this version, then, where the configuration asks for
        /// them, the Provided update check and the notice of what is new. False when the program must restart.
        /// </summary>
        public static bool CheckVersions(MibemexConfiguration config)
        {
            try
            {
                using (SqlConnection connection = new clsOffice().GetSQLConnection())
                using (SqlConnection provided = new SqlConnection(clsProvided.GetSqlConnectionStringBuilder().ConnectionString))
                {
                    // Both connections are opened before any upgrade. If either cannot open,
                    // neither database is changed and the catch below ends start-up.
                    connection.Open();
                    provided.Open();
                    var versioning = new Versioning();
                    // The office database is upgraded before Provided. A throw here skips the
                    // Provided step, and the using blocks dispose both connections either way.
                    versioning.RunChanges(connection, versioning.checkVersion(connection), false);
                    versioning.RunChanges(provided, versioning.checkVersion(provided), true);
                }
            }
            catch (Exception ex)
            {
                frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Database Upgrade", DlgReason = "The office or Provided database could not be upgraded.", DlgMessage = ex.Message, DlgButtons = DialogButtons.OK, DlgType = DialogType.Error }, ex, null);
                return false;
            }
            // When the configuration has no AutomaticUpdates value, the default false skips the
            // update step.
            if (config.GetBool("AutomaticUpdates", false))
            {
                new clsProvidedUpdater().RunUpdateProcess(null, new clsLoadingImage(), out bool restartNeeded, out bool cancelUpdate, out DialogInfo updateDialog);
                if (updateDialog != null)
                    frmError.ShowErrorDialog(updateDialog, null, null);
                if (restartNeeded)
                {
                    // Application.Restart closes this instance and starts a new one; returning
                    // false keeps Run from also opening frmMain here.
                    Application.Restart();
                    return false;
                }
            }
            if (clsChangelog.ShouldShowNotice())
            {
                List<ChangeData> whatsNew = new clsChangelog(null, null).GetPastChanges();
                // A null or empty list shows nothing. Each entry becomes its version with its
                // DateString in brackets, then one line per issue. Version "5.2" with issues A and
                // B gives "5.2 (…)", then A, then B; a null issue list gives the header line only.
                if (whatsNew != null && whatsNew.Count > 0)
                    frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "What's New", DlgReason = "Mibemex " + MibemexVariables.GetData<string>("MibemexVersion"), DlgMessage = string.Join(Environment.NewLine, whatsNew.Select(c => c.version + " (" + c.DateString + ")" + Environment.NewLine + string.Join(Environment.NewLine, c.issues ?? new List<string>()))), DlgButtons = DialogButtons.OK, DlgType = DialogType.Information }, null, null);
            }
            return true;
        }

        /// <summary>Tests both databases of a connection and, when both answer, sets it in the session.</summary>
        public static bool Connect(clsConnection conn)
        {
            // The tests short-circuit: Provided is tested only when the connection is present, not
            // blank, and the office database answers. Both tests use the same IsServer and
            // IsWindowsAuthentication flags.
            if (conn == null || conn.IsBlank
                || !OfficeDatabase.TestConnection(conn.OfficePath, conn.OfficeDatabase, conn.OfficeUsername, conn.OfficePassword, conn.IsServer, conn.IsWindowsAuthentication)
                || !OfficeDatabase.TestConnection(conn.ProvidedPath, conn.ProvidedDatabase, conn.ProvidedUsername, conn.ProvidedPassword, conn.IsServer, conn.IsWindowsAuthentication))
                return false;
            // The session connection and IsValidConnection are set only after both tests pass, so
            // a failing connection leaves the session unchanged.
            MibemexVariables.SetConnection(conn);
            MibemexVariables.SetData("IsValidConnection", true);
            return true;
        }
    }
}
