/*
 * Tests for the start chain and the main window, run against session values that each test resets
 * and against server addresses that do not answer. WhileShown lets a test react to forms that a
 * blocking call opens: a Windows Forms timer ticks on the UI thread while that call pumps
 * messages, and each tick hands the matching open forms to a callback that can close them.
 * MainWindow puts a connection and an office into the session before it builds and shows frmMain,
 * and most tests start from it.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Security.Office_Login;
using System.Windows.Forms;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The start chain behind the licence gate: connection, main window, login, lock, screens.</summary>
    public class StartTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the session values are set again before
        /// every test.
        /// </summary>
        public StartTests() { Program.SetSessionValues(); }

        /// <summary>Runs action while a timer hands each open form of type T to onShown.</summary>
        internal static void WhileShown<T>(System.Action action, System.Action<T> onShown) where T : Form
        {
            // A Windows Forms timer only ticks while the UI thread pumps messages, for example
            // inside a modal dialog's loop or Application.DoEvents, so the callback runs in step
            // with the blocking action.
            var timer = new Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                // ToList takes a snapshot first, because closing a form in onShown removes it from
                // OpenForms while the loop is still going.
                foreach (var form in Application.OpenForms.OfType<T>().ToList())
                    onShown(form);
            };
            timer.Start();
            // The finally block disposes the timer even when action throws, so no later tick hands
            // forms from another test to this callback.
            try { action(); }
            finally { timer.Dispose(); }
        }

        [Fact]
        public void WithNoSavedConnectionTheStartOpensTheConnectionScreen()
        {
            bool opened = false;
            // The callback records that the connection screen appeared and closes it so the start
            // does not keep waiting on it.
            WhileShown<frm_Connection>(() => Program.Run(new Licensing.Licensing()), screen => { opened = true; screen.Close(); });
            Assert.True(opened);
            Assert.False(MibemexVariables.DataExists("IsValidConnection"));
        }

        [Fact]
        public void TheConnectionScreenShowsTheSavedConnectionAndKeepsItOutOfTheSessionWhenNoServerAnswers()
        {
            // The address points at a port where no server answers, so the connect attempt below
            // has to fail.
            var saved = new clsConnection { OfficePath = "127.0.0.1,2", OfficeDatabase = "Office", OfficeUsername = "sa", OfficePassword = "pw", ProvidedPath = "127.0.0.1,2", ProvidedDatabase = "Provided", ProvidedUsername = "sa", ProvidedPassword = "pw", IsServer = true };
            var config = new MibemexConfiguration();
            config.SetSavedConnection(saved);
            // The screen gets a new configuration object, so the values it shows must come from
            // what SetSavedConnection stored, not from the config instance above.
            using (var screen = new frm_Connection(new MibemexConfiguration()))
            {
                Assert.Equal("Provided", screen.Connection.ProvidedDatabase);
                Assert.Equal("pw", screen.Connection.OfficePassword);
                Assert.False(Program.Connect(screen.Connection));
            }
            // A failed connect must leave the saved path out of the session.
            MibemexVariables.TryGetData("OfficePath", out string sessionPath);
            Assert.NotEqual("127.0.0.1,2", sessionPath);
        }
    
        /// <summary>The main window as the start leaves it: connected (to a server that doesn't answer here).</summary>
        static frmMain MainWindow()
        {
            MibemexVariables.SetConnection(new clsConnection { OfficePath = "127.0.0.1,1", OfficeDatabase = "Office", OfficeUsername = "u", OfficePassword = "p", ProvidedPath = "127.0.0.1,1", ProvidedDatabase = "Provided", ProvidedUsername = "u", ProvidedPassword = "p" });
            MibemexVariables.SetData("OfficeID", "O1");
            var main = new frmMain(new Licensing.Licensing());
            main.Show();
            return main;
        }

        static readonly clsUsersData Ann = new clsUsersData { UserID = "ann", FirstName = "Ann", LastName = "Lee" };

        [Fact]
        public void TheIdleTimerLocksTheMainWindowAndTheScreensOpenOnIt()
        {
            using (var main = MainWindow())
            using (var offices = new frmOffices(Ann, main))
            {
                main.SelectedUser = Ann;
                // A 100 ms interval stands in for the idle time, and starting the timer arms the
                // lock.
                main.frmMain_IdleTimer.Interval = 100;
                main.frmMain_IdleTimer.Start();
                // DoEvents pumps messages so the timer can tick, and after 10 seconds the loop
                // gives up and lets the assert fail instead of hanging.
                var until = System.DateTime.Now.AddSeconds(10);
                while (!main.Locked && System.DateTime.Now < until)
                    Application.DoEvents();
                Assert.True(main.Locked);
                // frmOffices was built with main, and it must lock together with main.
                Assert.True(offices.Locked);
                main.Unlock(main, System.EventArgs.Empty);
                Assert.False(main.Locked);
            }
        }

        [Fact]
        public void TheLockCoversTheMenuBar()
        {
            using (var main = MainWindow())
            {
                main.SelectedUser = Ann;
                main.Lock(main, System.EventArgs.Empty);
                Control menu = main.MainMenuStrip;
                // The point lies 10 px in from the menu bar's left edge at half its height.
                // GetChildAtPoint must return the control named "Redacted" there, not the menu
                // strip.
                Assert.Same(main.Controls["Redacted"], main.GetChildAtPoint(new System.Drawing.Point(menu.Left + 10, menu.Top + menu.Height / 2)));
            }
        }

        [Fact]
        public void AWrongPasswordShowsTheRefusalAndStaysOnTheLogin()
        {
            using (var main = MainWindow())
            {
                var users = (ComboBox)main.Controls.Find("cboUsers", true).Single();
                users.DataSource = new List<iLoginUser> { Ann };
                main.Controls.Find("txtPassword", true).Single().Text = "wrong";
                Assert.NotEqual(LoginResult.Success, main.AttemptLogin());
                Assert.True(main.Controls.Find("pnlLogin", true).Single().Visible);
                Assert.NotEqual("", main.Controls.Find("lblLoginMessage", true).Single().Text);
                // A refused login must not leave a user selected.
                Assert.Null(main.SelectedUser);
            }
        }

        [Fact]
        public void TheMainWindowOpensItsScreensBehindTheirGates()
        {
            using (var main = MainWindow())
            {
                main.SelectedUser = Ann;
                main.SelectedOffice = new clsOfficesData { OfficeID = "O1", Name = "East" };
                var seen = new List<System.Type>();
                WhileShown<Form>(() =>
                {
                    main.OpenVisitSummaries();
                    main.OpenGarrirex();
                    main.OpenAdmin();
                    main.ChooseOffice();
                }, screen => { if (screen != main && screen.Visible) { seen.Add(screen.GetType()); screen.Close(); } });
                Assert.Contains(typeof(Business.Visit_Summary.frmVisitSummaries), seen);
                // Garrirex and admin must not open, while an unlock prompt does appear.
                Assert.DoesNotContain(typeof(Garrirex_11.frmGarrirex), seen);
                Assert.Contains(typeof(UIControls.frmUnlock), seen);
                Assert.DoesNotContain(typeof(Security.Administration.frmAdmin), seen);
                Assert.Contains(typeof(frmOffices), seen);
            }
        }
    
        [Fact]
        public void TheReportScreenOfAScreenThatIsNoReportSourceUnlocksForItsLockSourcesUser()
        {
            using (var main = MainWindow())
            using (var options = new Business.Reports.Reporting.frmReportOptionsMin("<table/>", "Payor", main))
            {
                main.SelectedUser = Ann;
                string asked = null;
                WhileShown<UIControls.frmUnlock>(
                    () => typeof(Business.Reports.Reporting.frmReportOptionsMin).GetMethod("unLockClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(options, new object[] { options, System.EventArgs.Empty }),
                    unlock => { asked = unlock.Controls.OfType<Label>().First().Text; unlock.Close(); });
                // The prompt's first label must name the selected user, whose last name is Lee.
                Assert.Contains("Lee", asked);
            }
        }
    }
}
