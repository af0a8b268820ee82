using System;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Versioning
{
    /// <summary>
    /// The window an upgrade step shows while it reads and then writes records. It is shown
    /// modally on its own thread; the step calls these members through Invoke.
    /// </summary>
    public partial class progress
    {
        /// <summary>
        /// Shows the window for a step that reports counts through loadTot and loadMax.
        /// </summary>
        public void doprog()
        {
            progAmountComplete.Maximum = 100;
            progAmountComplete.Value = 0;
            ShowDialog();
        }

        /// <summary>
        /// Shows the window for the read phase (part 1 of 2) of a step that moves the bar with
        /// placelist.
        /// </summary>
        public void opt1()
        {
            Text = "Updating Database (Part 1/2)";
            progAmountComplete.Maximum = 100;
            progAmountComplete.Step = 1;
            progAmountComplete.Value = 0;
            ShowDialog();
        }

        /// <summary>
        /// Switches the window to the write phase (part 2 of 2) and empties the bar.
        /// </summary>
        public void opt2()
        {
            Text = "Saving to Database (Part 2/2)";
            progAmountComplete.Value = 0;
        }

        /// <summary>
        /// Moves the bar one step for each record handled; a full bar starts again from empty.
        /// </summary>
        public void placelist()
        {
            if (progAmountComplete.Value >= progAmountComplete.Maximum)
                progAmountComplete.Value = progAmountComplete.Minimum;
            progAmountComplete.PerformStep();
        }

        /// <summary>
        /// Shows how many records are done, kept within the bar's range.
        /// </summary>
        public void loadTot(int tot)
        {
            progAmountComplete.Value = Math.Max(progAmountComplete.Minimum, Math.Min(tot, progAmountComplete.Maximum));
            Text = "Updating Database: Record " + tot.ToString() + " of " + progAmountComplete.Maximum.ToString();
        }

        /// <summary>
        /// Sets the number of records the bar stands for.
        /// </summary>
        public void loadMax(int max)
        {
            progAmountComplete.Maximum = Math.Max(max, 1);
            if (progAmountComplete.Value > progAmountComplete.Maximum)
                progAmountComplete.Value = progAmountComplete.Maximum;
        }

        /// <summary>
        /// Closes the window once the step is finished.
        /// </summary>
        public void earlyClose()
        {
            Close();
        }
    }
}
