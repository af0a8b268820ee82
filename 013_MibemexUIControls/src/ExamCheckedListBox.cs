/*
 * Shows a scrollable, vertically stacked list of checkboxes that follows the public Items
 * collection. Each change to Items runs Items_ListChanged, which adds checkboxes to the inner
 * panel, removes them, or rebuilds the panel. Each checkbox is placed at X = BorderLeft and Y =
 * its own height times its index in Items. Reposition runs again whenever visibility changes, and
 * after removals while the control is visible.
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
	public class ExamCheckedListBox : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		public ObservableCollection<CheckBox> Items;
		/// <summary>
		/// Left offset in pixels for every checkbox; it is read each time items are placed, so a
		/// change applies at the next placement.
		/// </summary>
		public int BorderLeft = 5;
        public ExamCheckedListBox()
        {


            this.InitializeComponent();
            this.Items = new ObservableCollection<CheckBox>();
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
                foreach (CheckBox item in e.NewItems)
                {
                    item.AutoSize = true;
                   panel1.Controls.Add(item);
                    // Items already contains the new item here, so IndexOf gives its slot; e.g.
                    // index 2 with height 24 gives (5, 48).
                    item.Location = new Point(BorderLeft, item.Height * this.Items.IndexOf(item));
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (CheckBox item in e.OldItems)
                {
                    // A removed checkbox leaves the list with Checked set to false.
                    item.Checked = false;
                   panel1.Controls.Remove(item);
                }
                // Must be visible to reposition
                if (this.Visible)
                {
                    // Restacking closes the gap, moving every later item up one slot.
                    this.Reposition();
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // After Items.Clear, Items is empty, so every checkbox on the panel is unchecked
                // here.
                foreach (Control control in panel1.Controls)
                {
                    CheckBox item = control as CheckBox;
                    if (item != null && !this.Items.Contains(item))
                    {
                        item.Checked = false;
                    }
                }
                // The panel is rebuilt from whatever Items holds now.
                panel1.Controls.Clear();
                foreach (CheckBox item in this.Items)
                {
                    item.AutoSize = true;
                    panel1.Controls.Add(item);
                    item.Location = new Point(BorderLeft, item.Height * this.Items.IndexOf(item));
                }
            }
        }
        private void Reposition()
        {
            foreach (CheckBox item in this.Items)
            {
                item.Location = new Point(BorderLeft,  item.Height * this.Items.IndexOf(item));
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
			this.panel1.Size = new System.Drawing.Size(263, 422);
			this.panel1.TabIndex = 0;
			// 
			// ExamCheckedListBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panel1);
			this.Name = "ExamCheckedListBox";
			this.Size = new System.Drawing.Size(263, 422);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
