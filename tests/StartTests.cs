using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The start chain behind the licence gate: connection, main window, login, lock, screens.</summary>
    public class StartTests
    {
        public StartTests() { Program.SetSessionValues(); }

        /// <summary>Runs action while a timer hands each open form of type T to onShown.</summary>
        internal static void WhileShown<T>(System.Action action, System.Action<T> onShown) where T : Form
        {
            var timer = new Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.OfType<T>().ToList())
                    onShown(form);
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }

        [Fact]
        public void WithNoSavedConnectionTheStartOpensTheConnectionScreen()
        {
            bool opened = false;
            WhileShown<frm_Connection>(() => Program.Run(new Licensing.Licensing()), screen => { opened = true; screen.Close(); });
            Assert.True(opened);
            Assert.False(MibemexVariables.DataExists("IsValidConnection"));
        }

        [Fact]
        public void TheConnectionScreenShowsTheSavedConnectionAndKeepsItOutOfTheSessionWhenNoServerAnswers()
        {
            var saved = new clsConnection { OfficePath = "127.0.0.1,1", OfficeDatabase = "Office", OfficeUsername = "sa", OfficePassword = "pw", ProvidedPath = "127.0.0.1,1", ProvidedDatabase = "Provided", ProvidedUsername = "sa", ProvidedPassword = "pw", IsServer = true };
            var config = new MibemexConfiguration();
            config.SetSavedConnection(saved);
            using (var screen = new frm_Connection(new MibemexConfiguration()))
            {
                Assert.Equal("Provided", screen.Connection.ProvidedDatabase);
                Assert.Equal("pw", screen.Connection.OfficePassword);
                Assert.False(Program.Connect(screen.Connection));
            }
            MibemexVariables.TryGetData("OfficePath", out string sessionPath);
            Assert.NotEqual("127.0.0.1,1", sessionPath);
        }
    }
}
