using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MultiDropDown
{
    /// <summary>
    /// User control that shows the selected display values as one "; "-joined line in a text box.
    /// The list opens in a separate borderless form holding a multi-select ListBox and a Done
    /// button.
    /// </summary>
    public class MultiDropDown : UserControl
    {
        public bool DroppedDown;
        public event EventHandler SelectedUpdated;  //event for dropdown closed and checks are different
        Point ListStart = new Point(0, 0);
        Point locationOnForm = new Point(0, 0);
        int ListWidth;  //form width (added from textbox)
        private string _ExpandedText = "";  //the text to show when select items are expanded
        private string _NoFilterText;  //the text value when nothing is selected
        private string _CollapsedText = "";  //the text shown before the list was expanded

        private System.ComponentModel.IContainer components = null;
        private TextBox textBox;

        //child controls
        Form form = new Form();
        ListBox listBox = new ListBox();
        Button bttnClose = new Button();
        ToolTip textBoxTip = new ToolTip();
        private string _DisplayName;
        private string _ValueName;
        private DataTable _DataTable;
        public string DisplayMember
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }
        public string ValueMember
        {
            get { return _ValueName; }
            set { _ValueName = value; }
        }
        /// <summary>
        /// Data source must have at least the fields defined in the DisplayMember & ValueMember
        /// property or an invalid cast exception error is returned
        /// </summary>
        public DataTable DataSource
        {
            get { return _DataTable; }
            set
            {
                _DataTable = value;
                // Binds at once using the current DisplayMember and ValueMember, so set those
                // before DataSource.
                SetListBoxDataSource(_DisplayName, _ValueName);
            }
        }
        public void SetDataSource(DataTable source, string ValueName = null, string DisplayName = null)
        {
            // Runs on the UI thread. Invoke throws if the control's handle has not been created
            // yet.
            this.Invoke((MethodInvoker)delegate
            {
                // Members go first because the DataSource setter binds immediately.
                DisplayMember = DisplayName;
                ValueMember = ValueName;
                DataSource = source;
            });
        }
        private List<Object> _SelectedObjectItems;  //user selected items
        public List<Object> SelectedItems
        {
            get { return _SelectedObjectItems; }
            set
            {
                // Skips only a null-to-null assignment. Any other assignment raises
                // SelectedUpdated, even when the list is unchanged.
                if (value != null || _SelectedObjectItems != null)
                {
                    _SelectedObjectItems = value;
                    SelectedUpdated?.Invoke(new object(), new EventArgs());
                }
            }
        }
        public int SelectedIndex
        {
            get { return listBox.SelectedIndex; }
            set { listBox.SelectedIndex = value; }
        }
        public List<Object> Items
        {
            get
            {
                // Returns a snapshot copy. When bound to a DataTable the items are DataRowView
                // objects.
                return listBox.Items.OfType<Object>().ToList();
            }
        }
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }
        public string ExpandedText
        {
            set { _ExpandedText = value; }
        }
        public string NoFilterText
        {
            get { return _NoFilterText; }
            set { _NoFilterText = value; }
        }
        //custom hashset compare
        private HashSet<string> oldItems;

        public MultiDropDown()
        {
            InitializeComponent();
            form.VisibleChanged += Form_VisibleChanged;
            bttnClose.Click += bttnClose_Click;
            listBox.LostFocus += listBox_LostFocus;
            listBox.KeyUp += listBox_KeyUp;
            listBox.KeyDown += listBox_KeyDown;
            listBox.DoubleClick += listBox_DoubleClick;
            textBox.KeyUp += textBox_KeyUp;

            //dropdown location
            textBox.BackColor = Color.White;
            textBox.Enabled = true; // true allows mouse clicks to show dropdown list when in the text box
            int TBLeft = textBox.Location.X;
            int TBTop = textBox.Location.Y;
            ListWidth = textBox.Size.Width;
            int TBHeight = textBox.Size.Height + textBox.Margin.Vertical;
            // Initial drop-down position below the text box in control coordinates.
            // Form_VisibleChanged replaces it with screen coordinates each time the list is shown.
            int LeftEnd = TBTop + TBHeight;  //TOP Area

            ListStart = new Point(TBLeft, LeftEnd);
        }

        //set the form location to the control when its shown
        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (form.Visible)
            {
                // The drop-down is a top-level form, so its location must be in screen
                // coordinates.
                Point pt = textBox.PointToScreen(Point.Empty);
                ListStart = new Point(pt.X - 2, pt.Y + textBox.Height);
                form.SetDesktopLocation(ListStart.X, ListStart.Y);

                // Correct the listbox height (number of items shown) to account for margins etc.
                int TBTop = listBox.ItemHeight * 8 + listBox.Margin.Vertical;
                int TBHeight = bttnClose.Height + bttnClose.Margin.Vertical;
                form.Height = TBTop + TBHeight;
                form.Width = textBox.Width;
                listBox.Height = TBTop;
            }
        }

        /// <summary>
        /// The drop-down form and its children are not in this control's Controls collection, so
        /// they are disposed here explicitly.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
            listBox.Dispose();
            bttnClose.Dispose();
            base.Dispose();
        }

        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            processCloseActions();
        }
        //build the multiple selection drop down
        public void DDBox(string DisplayMember, string ValueMember)
        {
            listBox.DisplayMember = DisplayMember;
            listBox.ValueMember = ValueMember;
            listBox.DataSource = _DataTable;

            form.Show();
        }

        /// <summary>
        /// Clicking away from the open list commits the selection the same way Done does.
        /// </summary>
        private void listBox_LostFocus(object sender, EventArgs e)
        {
            processCloseActions();
        }

        private void bttnClose_Click(object sender, EventArgs e)
        {
            processCloseActions();
        }

        //list and close the drop down selections
        private void processCloseActions()
        {
            //clear the current list
            string old_list = DroppedDown ? _CollapsedText : textBox.Text;
            textBox.Text = "";
            string list = "";
            // Set-based change detection only applies to tables with an OfficeID column. Without
            // one, only a change in the displayed text raises the event.
            bool offices = _DataTable.Columns.Contains("OfficeID");
            HashSet<string> newItems = new HashSet<string>();

            foreach (DataRowView item in listBox.SelectedItems)
            {
                string item_name = item[listBox.DisplayMember]?.ToString();
                list += "; " + item_name;
                if (offices)
                {
                    // The key joins the name with OfficeID, so equal names in different offices
                    // stay distinct. OfficeID must hold strings or this cast throws.
                    newItems.Add(item_name + (string)item["OfficeID"]);
                }
            }

            // Strips the leading separator, e.g. "; A; B" becomes "A; B". A leading ';' or space
            // in the first name is stripped too.
            list = list.TrimStart(';', ' ');
            textBox.Text = list.ToString();
            textBox.Enabled = true; // true allows mouse clicks to show dropdown list when in the text box
            _SelectedObjectItems = listBox.SelectedItems.OfType<Object>().ToList();
            // With nothing selected the text box shows NoFilterText instead of an empty string.
            if (_SelectedObjectItems.Count < 2 && list == "")
            {
                textBox.Text = _NoFilterText;
            }
            //fire event for any action triggered after the dropdown changes
            if (old_list != textBox.Text || (offices && !SetsMatch(newItems)))
            {
                SelectedUpdated?.Invoke(new object(), new EventArgs());
            }
            if (offices)
            {
                // Baseline is replaced only after the comparison above has used it.
                oldItems = newItems;  //update the offices that are currently found for comparison
            }
            DroppedDown = false;

            // Hidden rather than closed so the same form is reused on the next open.
            form.Hide();
        }
        /// <summary>
        /// True only when both sets have the same count and every new key is in the old set.
        /// Returns false on the first call, while no baseline exists.
        /// </summary>
        private bool SetsMatch(HashSet<string> newItems)
        {
            //if all new items in old items, then return false so the SelectedUpdate fires
            if (oldItems == null || newItems.Count != oldItems.Count)
            {
                return false;
            }
            foreach (string item in newItems)
            {
                if (!oldItems.Contains(item))
                {
                    return false;
                }
            }
            return true;
        }

        //the drop down list
        private void MultiDropDown_Load(object sender, EventArgs e)
        {
            // Remove non-client border since control is drawn 
            // in client area of form
            //keep the border around the control looking clean
            form.FormBorderStyle = FormBorderStyle.None;

            // Position all controls to display when form opens
            listBox.SetBounds(3, 3, ListWidth - 5, 107);
            listBox.DisplayMember = DisplayMember;
            listBox.ValueMember = ValueMember;
            listBox.DataSource = _DataTable;
            listBox.SelectionMode = SelectionMode.MultiExtended;
            listBox.IntegralHeight = false;  // added to differentiate horizontal scrollbar vs. word wrap
            listBox.Refresh();
            form.ClientSize = new Size(ListWidth, 137);
            form.Controls.AddRange(new Control[] { listBox });

            // Locate parent form
            locationOnForm = listBox.FindForm().PointToClient(listBox.Parent.PointToScreen(listBox.Location));
            // Dock listbox to top of form
            listBox.Dock = DockStyle.Top;

            bttnClose.SetBounds(3, 107, ListWidth - 5, 20);
            form.Controls.AddRange(new Control[] { bttnClose });
            bttnClose.Dock = DockStyle.Bottom;
            bttnClose.AutoSize = true;

            // Set border space to 3 pixels
            // (mimic raised border)
            Padding p = new Padding
            {
                Bottom = 3
            };
            p.Left = p.Right = 1;
            form.Padding = p;
            bttnClose.Text = "Done";
            bttnClose.BringToFront();
        }

        private void textBox_DropDown(object sender, EventArgs e)
        {
            // A disabled text box raises no Click, so clicks cannot reopen the list while it is
            // open. processCloseActions re-enables it.
            textBox.Enabled = false;
            textBox.BackColor = System.Drawing.Color.White;
            _CollapsedText = textBox.Text;
            if (_ExpandedText != "")
            {
                textBox.Text = _ExpandedText;
            }
            DDBox(_DisplayName, _ValueName);
            // Focus must be in the list so that its LostFocus can close the drop-down later.
            listBox.Focus();
            DroppedDown = true;
        }

        private void textBox_MouseHover(object sender, EventArgs e)
        {
            //add a tooltip to the textbox so when the cursor hovers over the items are displayed
            //at times the list may be longer than the displayed field
            string tipText = textBox.Text;
            textBoxTip.RemoveAll();
            textBoxTip.SetToolTip(textBox, tipText);
            // Setting AutomaticDelay also resets AutoPopDelay, InitialDelay and ReshowDelay, so
            // the order of these assignments decides the final values.
            textBoxTip.AutoPopDelay = 1000;
            textBoxTip.AutomaticDelay = 2000;
            textBoxTip.ReshowDelay = 100;
            textBoxTip.ShowAlways = true;
        }

        private void SetListBoxDataSource(string DisplayMember, string ValueMember)
        {
            listBox.DisplayMember = DisplayMember;
            listBox.ValueMember = ValueMember;
            listBox.DataSource = _DataTable;
        }

        /// <summary>
        /// Updates the stored selection directly, without raising SelectedUpdated.
        /// </summary>
        public void SetItemSelection(int index, bool state)
        {
            listBox.SetSelected(index, state);

            //If no record is selected, select the first one...
            listBox.SetSelected(0, listBox.SelectedItems.Count == 0);

            _SelectedObjectItems = listBox.SelectedItems.OfType<Object>().ToList();
        }

        private void listBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Space in the open list commits and closes it. KeyDown suppresses the list's own
            // Space handling.
            if (e.KeyCode == Keys.Space && DroppedDown)
            {
                processCloseActions();
                e.Handled = true;
            }
        }
        private void listBox_KeyDown(object sender, KeyEventArgs e)
        {
            //a space dropdown box is defined as the Selection Change Space Bar event
            //prevent the first space from toggling selections  (causes errors)
            if (e.KeyCode == Keys.Space && DroppedDown)
            {
                e.Handled = true;
            }
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Space in the closed text box opens the list, like a click does.
            if (e.KeyCode == Keys.Space && !DroppedDown)
            {
                textBox_DropDown(this, e);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Selects rows whose display text equals one of the given strings exactly
        /// (case-sensitive). Strings with no match are ignored. No SelectedUpdated is raised.
        /// </summary>
        public void SetSelection(string[] ieDisplay)
        {
            Text = string.Empty;
            listBox.ClearSelected();
            for (int i = 0; i < ieDisplay.Length; ++i)
            {
                var item = (DataRowView)Items.Find(o => ((DataRowView)o).Row[DisplayMember].ToString() == ieDisplay[i]);

                if (item != null)
                {
                    var index = Items.IndexOf(item);
                    SetItemSelection(index, true);
                    Text += "; " + item.Row[DisplayMember]?.ToString();
                }
            }

            if (SelectedItems != null && SelectedItems.Count > 0)
            {
                Text = Text.TrimStart(';', ' ');
            }
            else
            {
                Text = NoFilterText;
            }
        }

        public List<T> GetSelectedValues<T>()
        {
            // Cast<T> unboxes, so T must be the exact column type. For example, an int column read
            // with T = long throws. Before any selection is committed the list is empty.
            return (SelectedItems ?? new List<Object>()).Select(o => ((DataRowView)o)[ValueMember]).Cast<T>().ToList();
        }
        public List<T> GetSelectedDisplays<T>()
        {
            return (SelectedItems ?? new List<Object>()).Select(o => ((DataRowView)o)[DisplayMember]).Cast<T>().ToList();
        }
        public void SetSelectedItems<T>(string SelectField, IEnumerable<T> SelectValues)
        {
            // A null or empty input clears the selection and commits, which raises the event only
            // if the text changes.
            if (SelectValues != null && SelectValues.Count() > 0)
            {
                HashSet<T> HashSelect = new HashSet<T>(SelectValues);
                SetSelectedItems(SelectField, HashSelect);
            }
            else
            {
                listBox.ClearSelected();
                processCloseActions();
            }
        }
        public void SetSelectedItems<T>(string SelectField, HashSet<T> HashSelect)
        {
            listBox.ClearSelected();

            if (HashSelect != null && HashSelect.Count > 0)
            {
                var x = 0;
                var indexes = new List<int>();
                foreach (DataRowView item in listBox.Items)
                {
                    // The unboxing cast requires T to match the type of SelectField exactly.
                    if (HashSelect.Contains((T)item[SelectField]))
                    {
                        indexes.Add(x);
                    }
                    x++;
                }

                foreach (var index in indexes)
                {
                    listBox.SetSelected(index, true);
                }
            }

            processCloseActions();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                form.Dispose();
                listBox.Dispose();
                bttnClose.Dispose();
                textBoxTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Location = new System.Drawing.Point(5, 3);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(197, 20);
            this.textBox.TabIndex = 1;
            this.textBox.Click += new System.EventHandler(this.textBox_DropDown);
            this.textBox.MouseHover += new System.EventHandler(this.textBox_MouseHover);
            // 
            // MultiDropDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox);
            this.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.Name = "MultiDropDown";
            this.Size = new System.Drawing.Size(205, 222);
            this.Load += new System.EventHandler(this.MultiDropDown_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
