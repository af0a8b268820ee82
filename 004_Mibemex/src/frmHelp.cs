/*
 * A help window that shows a local HTML help page in an embedded browser and replaces any earlier
 * help window through the shared "Help" entry in MibemexVariables. The static ShowHelp instead
 * opens the compiled help file, or one topic of it, in hh.exe.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using System.Diagnostics;

namespace Mibemex
{
	public partial class frmHelp : Form
	{
		public string helpID;
		public string heading;
		public frmHelp(string _helpID, string _heading)
		{
            // A new help window closes the one registered under "Help" and then registers itself,
            // so opening help again replaces the old window.
            if(MibemexVariables.DataExists("Help")) {
                MibemexVariables.GetData<frmHelp>("Help").Close();
            }
			InitializeComponent();
			helpID = _helpID;
            heading = _heading;
            MibemexVariables.SetData<frmHelp>("Help", this);
		}

		private void frmHelp_Load(object sender, EventArgs e)
		{
            // The relative path resolves against the current working directory.
            webHelp.Navigate("file://" + Path.GetFullPath("Help/help.html") + "?id=" + helpID + "&heading=" + heading);
			
		}

        public static void ShowHelp(string Topic="")
        {
            if (Topic != "")
            {
                ProcessStartInfo theInfo = new ProcessStartInfo { FileName = "hh.exe", Arguments = @"./Help/Mibemex_Help.chm::" + Topic, Verb = "Open" };
                Process.Start(theInfo);

                return;
            }
            ProcessStartInfo Info = new ProcessStartInfo { FileName = "hh.exe", Arguments = @"./Help/Mibemex_Help.chm", Verb = "Open" };

            Process.Start(Info);
        }
	}
}
