/*
 * Lists CheckedLabel buttons stacked vertically in a scrollable panel, driven by an
 * ExamListCollection. Adding to Items puts each label on the panel at its index times its height.
 * Removing detaches labels and restacks while visible, and a Reset only empties the panel.
 * CheckedLabel is a flat button that toggles Checked on click while Checkable is true. It shows
 * checked labels in bold maroon and raises CheckChange on each real change. ExamListCollection
 * adds convenience Add overloads that create unchecked labels from text and an optional tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace Mibemex.UIControls
{
    public class ExamListView : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        public ExamListCollection Items;
        public ExamListView()
        {
            this.InitializeComponent();
            this.Items = new ExamListCollection();
            this.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_ListChanged);
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            this.Reposition();
            base.OnVisibleChanged(e);
        }

        private void Items_ListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (CheckedLabel item in e.NewItems)
                {
                    
                    panel1.Controls.Add(item);
                    // AutoScrollPosition.Y is zero or negative once the panel is scrolled, so it
                    // is added to keep rows in scrolled coordinates; e.g. height 23, index 3,
                    // scrolled 40 down gives 69 - 40 = 29.
                    item.Location = new Point(item.Location.X, item.Height * this.Items.IndexOf(item) + panel1.AutoScrollPosition.Y);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                panel1.Controls.Clear();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (CheckedLabel item in e.OldItems)
                {
                    panel1.Controls.Remove(item);
                }
                // Must be visible to reposition
                if (this.Visible)
                {
                    this.Reposition();
                }
            }
        }
        /// <summary>
        /// Empties the panel and unchecks every label, but Items keeps all of its labels.
        /// </summary>
        public void Clear()
        {

            panel1.Controls.Clear();
            foreach (CheckedLabel item in this.Items)
            {
                item.Checked = false;
            }
            
        }
        private void Reposition()
        {
            foreach(CheckedLabel item in this.Items)
            {
                // X is kept as it is; only the vertical slot is recomputed from the current index
                // and scroll offset.
                item.Location = new Point(item.Location.X ,  item.Height * this.Items.IndexOf(item) + panel1.AutoScrollPosition.Y);
            }
        }
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 455);
            this.panel1.TabIndex = 0;
            // 
            // ExamListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel1);
            this.Name = "ExamListView";
            this.Size = new System.Drawing.Size(496, 455);
            this.ResumeLayout(false);
            
        }
		#endregion
	}
    public class CheckedLabel : System.Windows.Forms.Button
    {
        private bool isChecked;
        


        #region Colours
        private System.Drawing.Color CheckedColour = System.Drawing.Color.Maroon;
        private System.Drawing.Color UncheckedColour = System.Drawing.Color.Black;
        private System.Drawing.Color UncheckableForeColour = System.Drawing.Color.White;

        private System.Drawing.Color unCheckableBackground = System.Drawing.Color.DarkGray;
        private System.Drawing.Color CheckableBackground = Control.DefaultBackColor;
        #endregion
        private bool _Checkable = true;
        public bool Checkable
        {
            get
            {
                return this._Checkable;
            }
            set
            {
                this._Checkable = value;
                // Turning Checkable back on restores the colours but does not reset the bold font
                // or the checked state.
                if (value == true)
                {
                    this.BackColor = CheckableBackground;
                    this.ForeColor = UncheckedColour;                    
                }
                else
                {
                    this.BackColor = unCheckableBackground;
                    this.ForeColor = UncheckableForeColour;
                    this.Font = new System.Drawing.Font(this.Font, FontStyle.Bold);
                    // This writes the field directly, so CheckChange is not raised when an
                    // uncheckable label loses its check.
                    this.isChecked = false;
                }
            }
        }
        public CheckedLabel()
        {
            this.SetDefaultVariables();
        }
        public CheckedLabel(bool IsChecked)
        {
            // Only the field is set, so no colour or font for the checked state is applied until
            // Checked is assigned.
            this.isChecked = IsChecked;
            this.SetDefaultVariables();
        }
        public CheckedLabel(string Text, object tag = null)
        {

            this.Text = Text;
            this.Tag = tag;
            this.SetDefaultVariables();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
           
            base.OnKeyUp(e);
        }

       
        protected override void OnClick(EventArgs e)
        {
            if (_Checkable == true)
            {
                // Each click flips the state through the Checked setter; clicks on an uncheckable
                // label change nothing.
                this.Checked = isChecked != true ? true : false;
            }
            base.OnClick(e);
        }
        public delegate void OnCheckChange(object sender, bool NewValue);
        public event OnCheckChange CheckChange;
        public bool Checked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                //if the value has changed and the event is subscribed to by one or more, invoke the event
                if (isChecked != value && CheckChange != null)
                {
                    // Handlers run before isChecked is assigned, so reading Checked inside a
                    // handler still gives the old value, while NewValue gives the new one.
                    CheckChange(this, value);
                }
                isChecked = value;
                if (isChecked)
                {
                    this.ForeColor = CheckedColour;
                    // A new Font is built from the current one each time, so only the style
                    // changes.
                    this.Font = new System.Drawing.Font(this.Font, FontStyle.Bold);
                }
                else
                {
                    this.ForeColor = UncheckedColour;
                    this.Font = new System.Drawing.Font(this.Font, FontStyle.Regular);

                }
            }
        }
        private void SetDefaultVariables()
        {

            this.Cursor = Cursors.Hand;
            // GrowAndShrink with AutoSize lets the button fit its text exactly; zero padding and
            // margin keep rows tight.
            this.SetAutoSizeMode(System.Windows.Forms.AutoSizeMode.GrowAndShrink);
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.BorderColor = Control.DefaultBackColor;
            this.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Padding = new Padding(0);
            this.Margin = new Padding(0);

        }
        
    }
   public class ExamListCollection : ObservableCollection<CheckedLabel>
    {
        
       public ExamListCollection() : base()
       {
           
       }
        public ExamListCollection(IEnumerable<CheckedLabel> Collection) : base(Collection)
       {}
       public ExamListCollection(List<CheckedLabel> Collection): base(Collection)
       {}

        public CheckedLabel Add(string Text)
        {
            // Setting Checked to false raises no event, because the value does not change, but it
            // applies the unchecked colour and regular font.
            CheckedLabel chk = new CheckedLabel(){Checked = false, Text = Text};
            base.Add(chk);
            return chk;
        }
        public CheckedLabel Add(string Text, object tag)
       {
           CheckedLabel chk = new CheckedLabel() { Checked = false, Text = Text, Tag = tag };
           base.Add(chk);
           return chk;
       }

        public int IndexOf(CheckedLabel item)
        {
          return  base.IndexOf(item);
        }
   }
}
