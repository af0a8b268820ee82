using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace Mibemex.UIControls
{
    public partial class NullableDateTimePicker : UserControl
    {
        /// <summary>
        /// The offsets fit the "00/00/0000" mask. SelectedPart indexes both arrays: 0 is month, 1
        /// is day, 2 is year.
        /// </summary>
        int[] partIndex = { 0, 3, 6 };
        int[] partLength = { 2, 2, 4 };

        /// <summary>
        /// The mask text with no digits entered, ten characters long.
        /// </summary>
        string nullString = "  /  /    ";
        string dateText;

        /// <summary>
        /// DateTime.MinValue marks a blank field. The Value getter returns it wrapped, so it never
        /// reads null.
        /// </summary>
        DateTime DateValue;
        int SelectedPart;

        /// <summary>
        /// While true, dtpBackground_ValueChanged leaves Value alone, so moving the hidden picker
        /// during a clear does not re-enter the setter.
        /// </summary>
        bool isSettingNull = false;
        bool _ReadOnly;
        bool MaxDynamic;

        public NullableDateTimePicker()
        {
            InitializeComponent();
            dateText = nullString;
            DateValue = DateTime.MinValue;
            NoteDodgyDateFormat();
        }

        #region Properties
        /// <summary>
        /// Writes only the mask box; DateValue and the picker are unchanged.
        /// </summary>
        public string Text
        {
            get { return dateText; }
            set
            {
                dateText = value;
                //This creates something of a weird loop with mtbDate_Validated
                mtbDate.Text = dateText;
            }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                _ReadOnly = value;
                this.mtbDate.ReadOnly = _ReadOnly;
                this.dtpBackground.Enabled = !_ReadOnly;
            }
        }

        /// <summary>
        /// Null or out-of-range input clears the field. ValueChanged fires on every set, clears
        /// included. The first set also lifts MaxDate to the end of today.
        /// </summary>
        public Nullable<DateTime> Value
        {
            get { return this.DateValue; }
            set
            {
                if (!MaxDynamic) SetDynamicMaxDate();
                if (value == null || value.Value < MinDate || value.Value > MaxDate)
                {
                    //Set the backing field to minvalue
                    //And the text to the null string
                    //Set the picker to either today or its own max date (-1 tick);
                    isSettingNull = true;
                    DateTime dtToday = DateTime.Now.AddTicks(1);
                    // Keeps the picker value below its MaxDate, since DateTimePicker rejects
                    // values outside its range.
                    if (dtToday > dtpBackground.MaxDate) dtToday = dtpBackground.MaxDate.AddTicks(-1);
                    dtpBackground.Value = dtToday;
                    DateValue = DateTime.MinValue;
                    isSettingNull = false;
                    // Set after the flag is reset; Text does not touch the picker.
                    Text = nullString;
                }
                else
                {
                    this.DateValue = value.Value;
                    // The text drops the time part, but DateValue keeps it.
                    this.Text = this.DateValue.Date.ToString("MM/dd/yyyy");
                    this.dtpBackground.Value = value.Value;
                }

                //Finally, fire the valueChanged event
                if (ValueChanged != null)
                {
                    this.ValueChanged(this, new EventArgs());
                }
            }
        }



        /// <summary>
        /// Both bounds live on the hidden picker.
        /// </summary>
        public DateTime MaxDate
        {
            get { return this.dtpBackground.MaxDate; }
            set { this.dtpBackground.MaxDate = value; }
        }

        public DateTime MinDate
        {
            get { return dtpBackground.MinDate; }
            set { this.dtpBackground.MinDate = value; }
        }
        #endregion
        #region Events

        public delegate void ValueChangedHandler(object sender, EventArgs e);
        public event ValueChangedHandler ValueChanged;

        #endregion

        #region UIEvents
        /// <summary>
        /// The mask is read month-first as MM/dd/yyyy, with the current culture's date separator,
        /// matching how the Value setter writes it.
        /// </summary>
        private void mtbDate_Validated(object sender, EventArgs e)
        {
            DateTime dtParsed;
            if (DateTime.TryParseExact(mtbDate.Text, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out dtParsed))
            {
                if (dtParsed >= dtpBackground.MinDate && dtParsed <= dtpBackground.MaxDate)
                {
                    dtpBackground.Value = dtParsed;
                    Value = dtpBackground.Value.Date;
                }
                else
                {
                    MessageBox.Show(this, "Please enter a valid date (MM/DD/YYYY) between " +
                        MinDate.ToString("MM/dd/yyyy") + " and " + MaxDate.ToString("MM/dd/yyyy") + " or leave this blank.");
                    this.Focus();
                }
            }
            else
            {
                // The blank mask becomes empty after removing slashes and trimming, which clears
                // the value. A partial entry such as "03/  /    " shows the warning instead.
                if (mtbDate.Text.Replace("/", "").Trim().Length != 0)
                {
                    MessageBox.Show(this, "Please enter a valid date (MM/DD/YYYY) between " +
                        MinDate.ToString("MM/dd/yyyy") + " and " + MaxDate.ToString("MM/dd/yyyy") + " or leave this blank.");

                    this.Focus();
                }
                else
                {
                    //This is a fully blank held date - that's allowed.
                    Value = null;
                }
            }
        }

        private void dtpBackground_ValueChanged(object sender, EventArgs e)
        {
            //Since this fires immediately on setting, check that we're not currently setting a null.
            if (!isSettingNull) Value = dtpBackground.Value;
        }

        private void mtbDate_KeyUp(object sender, KeyEventArgs e)
        {
            //To handle section selection
            if (_ReadOnly) return;
            if (e.KeyCode == Keys.Right)
            {
                GetDatePart();
                if (SelectedPart < 2) SelectDatePart(SelectedPart + 1);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                GetDatePart();
                if (SelectedPart > 0) SelectDatePart(SelectedPart - 1);
                e.Handled = true;
            }

            //And some edge-case handling
            if (this.mtbDate.Text.Length == 10) this.mtbDate.InsertKeyMode = InsertKeyMode.Overwrite;
            else if (mtbDate.IsOverwriteMode) this.mtbDate.InsertKeyMode = InsertKeyMode.Insert;
        }

        private void mtbDate_Enter(object sender, EventArgs e)
        {
            if (!_ReadOnly) SelectDatePart(0);

        }

        /// <summary>
        /// part must be 0 to 2. The selection is posted so it applies after a click has moved the
        /// caret.
        /// </summary>
        private void SelectDatePart(int part)
        {
            //This needs to be lazy-loaded because the GotFocus
            //Event can call it before the selected index has been changed - 
            //Clicking causes the index set to the click, which does not
            //call the event until after. By doing this with a lag, it catches
            //the newly set selection.KeyPress
            this.BeginInvoke((MethodInvoker)delegate { mtbDate.Select(partIndex[part], partLength[part]); });
            SelectedPart = part;
        }

        /// <summary>
        /// Caret 0 to 2 selects month, 3 to 5 day, 6 and up year.
        /// </summary>
        private void GetDatePart()
        {
            int part = 0;
            if (mtbDate.SelectionStart >= partIndex[2])
                part = 2;
            else
                if (mtbDate.SelectionStart >= partIndex[1])
                part = 1;
            SelectedPart = part;
        }

        private void mtbDate_KeyDown(object sender, KeyEventArgs e)
        {
            //Since KeyPress (only) will ignore the delete and back keys, I prefer to manually
            //deal with validation on KeyUp
            if (_ReadOnly) return;

            if (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete && e.KeyCode.HasFlag(Keys.Control))
            {
                if (mtbDate.SelectionLength > 0) mtbDate.SelectionLength = 0;
            }

            // Backspace is consumed entirely and never removes characters.
            if (e.KeyCode == Keys.Back)
            {
                //Need to suppress the backspace default behavior:
                e.SuppressKeyPress = true;
                e.Handled = true;
                return;
            }
            else if (e.KeyCode == Keys.Left)
            {
                // Swallows the arrow at a selected inner part so KeyUp can select the neighbouring
                // part.
                if (SelectedPart != 0 && mtbDate.SelectionLength != 0)
                {
                    e.SuppressKeyPress = true;
                    return;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (SelectedPart != 2 && mtbDate.SelectionLength != 0)
                {
                    e.SuppressKeyPress = true;
                    return;
                }
            }
            //Special handling for the Up and Down keys
            if (e.KeyCode == Keys.Up && mtbDate.Text.Length == 10)
            {
                DateTime dtToken;
                if (DateTime.TryParseExact(mtbDate.Text, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out dtToken))
                {
                    GetDatePart();
                    if (dtToken < MinDate) dtToken = MinDate;
                    // A date beyond MaxDate restarts from now before stepping.
                    if (dtToken > MaxDate) dtToken = DateTime.Now;
                    switch (SelectedPart)
                    {
                        // Months wrap within the year: December up becomes January of the same
                        // year. AddMonths clamps the day, so 31 Jan gives 28 or 29 Feb.
                        case 0:
                            //Month
                            int curYear = dtToken.Year;
                            dtToken = dtToken.AddMonths(1);
                            if (dtToken.Year != curYear) dtToken = dtToken.AddYears(-1);
                            break;
                        // Days wrap within the month: 31 Jan gives 1 Feb, which becomes 1 Jan.
                        case 1:
                            //Day
                            int curMonth = dtToken.Month;
                            dtToken = dtToken.AddDays(1);
                            if (dtToken.Month != curMonth) dtToken = dtToken.AddMonths(-1);
                            break;
                        case 2:
                            //Year
                            dtToken = dtToken.AddYears(1);
                            if (dtToken > MaxDate) dtToken = dtToken.AddYears(-1);
                            break;
                    }
                    if (dtToken < MinDate) dtToken = MinDate;
                    if (dtToken > MaxDate) dtToken = MaxDate.Date;
                    Value = dtToken;
                }

                SelectDatePart(SelectedPart);
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down && mtbDate.Text.Length == 10)
            {
                DateTime dtToken;
                if (DateTime.TryParseExact(mtbDate.Text, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out dtToken))
                {
                    if (dtToken < MinDate) dtToken = MinDate;
                    if (dtToken > MaxDate) dtToken = DateTime.Now;
                    GetDatePart();
                    switch (SelectedPart)
                    {
                        case 0:
                            //Month
                            int curYear = dtToken.Year;
                            dtToken = dtToken.AddMonths(-1);
                            if (dtToken.Year != curYear) dtToken = dtToken.AddYears(1);
                            break;
                        // Days wrap to the month's end. 1 May gives 30 Apr, then 30 May, then 31
                        // May. 1 Mar gives 28 Feb, then 28 Mar, then 31 Mar.
                        case 1:
                            //Day
                            int curMonth = dtToken.Month;
                            dtToken = dtToken.AddDays(-1);
                            int curDay = dtToken.Day;
                            if (dtToken.Month != curMonth)
                            {
                                dtToken = dtToken.AddMonths(1);
                                //Moving back from January or March will make us skip February or April because 
                                //There aren't 31 days, just 28/29, so add days to fill the month to swap

                                //Skipping back from late january to the late december, have to watch for a weird wrap around here
                                //As Oct-March all have 31 days.
                                if (curMonth == 1 || curMonth == 3)
                                {
                                    //COuld do more condtional checks here on leap years for a pristine list, but 28 is close enough in the future
                                    dtToken = dtToken.AddDays(31 - dtToken.Day);
                                }
                                else if (curMonth != 2 && curDay == 30)
                                {
                                    //Swap happens here from Aug-April starting from 30 days, need to hit 31.
                                    dtToken = dtToken.AddDays(1);
                                }
                            }
                            break;
                        case 2:
                            //Year
                            dtToken = dtToken.AddYears(-1);
                            if (dtToken < MinDate) dtToken = dtToken.AddYears(1);
                            break;
                    }
                    if (dtToken < MinDate) dtToken = MinDate;
                    if (dtToken > MaxDate) dtToken = MaxDate.Date;
                    Value = dtToken;
                }

                SelectDatePart(SelectedPart);
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }
        #endregion
        /// <summary>
        /// Flags year-first patterns without a four-digit year, such as "yy/MM/dd", with a tooltip
        /// and a tinted box.
        /// </summary>
        private void NoteDodgyDateFormat()
        {
            string strShort = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            if (strShort.StartsWith("yy") && !strShort.Contains("yyyy"))
            {
                //YY / MM format, indicate this is a mappable issue
                ToolTip ttoToggleMenu = new ToolTip();
                String strMessage = @"The system's short date format is set to """ + strShort + @""" and may cause errors when sharing data with users using other formats.";
                ttoToggleMenu.SetToolTip(this, strMessage);
                ttoToggleMenu.SetToolTip(mtbDate, strMessage);
                ttoToggleMenu.SetToolTip(dtpBackground, strMessage);
                mtbDate.BackColor = Color.PaleGoldenrod;
            }
        }

        /// <summary>
        /// Only raises MaxDate, to 23:59:59 today, and never lowers it.
        /// </summary>
        public void SetDynamicMaxDate()
        {
            DateTime defaultMax = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 23, 59, 59);
            if (defaultMax > MaxDate) MaxDate = defaultMax;
            MaxDynamic = true;
        }
    }
}
