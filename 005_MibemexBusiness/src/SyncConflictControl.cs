/*
 * Lets the user resolve one sync conflict, showing the new-ID box only while "different" is
 * checked.
 */
using System;
using System.Windows.Forms;


namespace Mibemex.Business
{
    public partial class SyncConflictControl : UserControl
    {
        public SyncConflictControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unchecking "different" fires this too, so the box hides when any other option is chosen.
        /// </summary>
        private void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnDifferent.Checked == true)
            {
                gbxNewID.Visible = true;
                txtNewID.Focus();

            }
            else
            {
                gbxNewID.Visible = false;
            }
        }
    }
}
