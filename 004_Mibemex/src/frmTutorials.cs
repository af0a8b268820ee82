/*
 * A fixed-size window that loads the local tutorials page in an embedded browser, passing the
 * tutorial id as a query parameter.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;

namespace Mibemex
{
	public partial class frmTutorials : Form
	{
		public string tutorialID;

		public frmTutorials(string _tutorialID)
		{
			InitializeComponent();
			tutorialID = _tutorialID;
		}

		private void frmTutorials_Load(object sender, EventArgs e)
		{
			webTutorials.Navigate("file://"+Path.GetFullPath("Help/Tutorials.html") + "?id="+tutorialID);
			
		}
	}
}
