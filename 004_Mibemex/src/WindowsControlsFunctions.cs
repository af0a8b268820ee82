/*
 * Wraps one list-style control, chosen by the constructor that is called, with helpers to check,
 * uncheck, select and bind items. Only the matching field is set, so each method works only for
 * the control type it touches. SelectItem tries the ListBox and then the ComboBox. Items are
 * matched either by a DataRowView column converted to a string, or by the item's ToString when it
 * is not a DataRowView. LoadItems binds a data source, posting the binding to the UI thread when
 * the control already has a handle.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;

namespace Mibemex
{
    public class WindowsControlsFunctions
    {
        /// <summary>
        /// Exactly one of these three is non-null, set by the constructor.
        /// </summary>
        CheckedListBox clbx_Control;
        ListBox lbx_Control;
        ComboBox cbo_Control;

        public WindowsControlsFunctions(CheckedListBox _clbx)
        {
            this.clbx_Control = _clbx;
        }

        public WindowsControlsFunctions(ListBox _lbx)
        {
            this.lbx_Control = _lbx;
        }

        public WindowsControlsFunctions(ComboBox _cbo)
        {
            this.cbo_Control = _cbo;
        }

        /// <summary>
        /// Requires the ComboBox constructor. The first item whose ToString equals _Value is
        /// selected, and with no match the selection stays unchanged.
        /// </summary>
        public void SelectValue(string _Value)
        {
            for (Int32 i = 0; i < cbo_Control.Items.Count; i++)
            {
                if (cbo_Control.Items[i].ToString() == _Value)
                {
                    this.cbo_Control.SelectedIndex = i;
                    break;
                }
            }

        }

        public void UncheckAll()
        {
            for (int row = 0; row < clbx_Control.Items.Count; row++)
            {

                clbx_Control.SetItemChecked(row, false);

            }
            // Also clears the highlighted selection, which is separate from the check states.
            this.clbx_Control.SelectedIndex = -1;

        }

        /// <summary>
        /// Leaves the item at _index as it was rather than checking it. An index outside the list
        /// unchecks every item.
        /// </summary>
        public void UncheckAll(int _index)
        {
            for (int row = 0; row < clbx_Control.Items.Count; row++)
            {
                if (row != _index)
                {
                    clbx_Control.SetItemChecked(row, false);
                }
            }

        }

        public void CheckAll()
        {
            for (int row = 0; row < clbx_Control.Items.Count; row++)
            {

                clbx_Control.SetItemChecked(row, true);

            }
        }

        public void DeselectAll()
        {
            this.lbx_Control.SelectedIndex = -1;
        }

        /// <summary>
        /// Returns value for selected item, either the row or a string, depending on the object type.
        /// </summary>
        public string Value(string _Column, object _item)
        {
            // An exact type check, so only DataRowView items are read by column. Example: a row
            // whose "Name" column holds "Bob" yields "Bob".
            if (_item.GetType() ==  typeof(DataRowView))
            {
                DataRowView drv_Item = (DataRowView)_item;
                return drv_Item[_Column].ToString();
            }
            else
            {
                return _item.ToString();
            }
        }
        public T GetItem<T>(object _item)
        {
            // A plain cast, which throws InvalidCastException when _item is not a T.
            return (T)_item;
        }

        /// <summary>
        /// Selects the first match only. If nothing matches, the current selection is kept.
        /// </summary>
        public void SelectItem(string _Column, string _Item)
        {
            if (lbx_Control != null)
            {
                for (Int32 i = 0; i < lbx_Control.Items.Count; i++)
                {
                    if (lbx_Control.Items[i].GetType() == typeof(DataRowView))
                    {
                        DataRowView drv_Item = (DataRowView)lbx_Control.Items[i];
                        if (drv_Item[_Column].ToString() == _Item)
                        {
                            this.lbx_Control.SelectedIndex = i;
                            break;
                        }
                    }
                    else
                    {
                        if (lbx_Control.Items[i].ToString() == _Item)
                        {
                            lbx_Control.SelectedIndex = i;
                            break;
                        }
                    }
                }
                return;
            }
            if (cbo_Control != null)
            {
                for (Int32 i = 0; i < cbo_Control.Items.Count; i++)
                {
                    if (cbo_Control.Items[i].GetType() == typeof(DataRowView))
                    {
                        DataRowView drv_Item = (DataRowView)cbo_Control.Items[i];
                        if (drv_Item[_Column].ToString() == _Item)
                        {
                            this.cbo_Control.SelectedIndex = i;
                            break;
                        }
                    }
                    else
                    {
                        if (cbo_Control.Items[i].ToString() == _Item)
                        {
                            cbo_Control.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks every matching item, not just the first, and never unchecks anything.
        /// </summary>
        public void SetCheckedItem<T>(string _Column, string _Item)
        {
            for (int row = 0; row < clbx_Control.Items.Count; row++)
            {
                if (clbx_Control.Items[row].GetType() == typeof(DataRowView))
                {
                    DataRowView drv_Item = (DataRowView)clbx_Control.Items[row];
                    if (drv_Item[_Column].ToString() == _Item)
                    {
                        this.clbx_Control.SetItemChecked(row, true);
                    }
                }
                else
                if (clbx_Control.Items[row].ToString() == _Item)
                {
                    clbx_Control.SetItemChecked(row, true);
                }
            }
        }

        public void SetCheckedItems(string _Column, DataTable dt_Items)
        {
            for (int i = 0; i < clbx_Control.Items.Count; i++)
            {
                // Every item must be a DataRowView, because this cast sits outside the try.
                DataRowView _drv = (DataRowView)clbx_Control.Items[i];
                try
                {
                    // First throws when dt_Items has no row whose _Column string equals the
                    // item's, and the catch turns that into unchecking. Example: rows with ID "2"
                    // and "5" leave exactly those items checked.
                    EnumerableRowCollectionExtensions.Where<DataRow>(dt_Items.AsEnumerable(), (o) => o[_Column].ToString() == _drv[_Column].ToString()).First();
                    this.clbx_Control.SetItemChecked(i, true);
                }
                catch
                {
                    this.clbx_Control.SetItemChecked(i, false);
                }
            }
        }

        /// <summary>
        /// Returns at once. Binding happens later on the UI thread, so the items may not exist yet
        /// when the caller continues. Before the control handle exists, binding runs on the calling thread.
        /// </summary>
        public void LoadItems<T>(T _Data, string _KeyField, string _ValueField)
        {
            // Whichever control the constructor set, tried in the order ComboBox, ListBox,
            // CheckedListBox.
            Control ctl = (Control)cbo_Control ?? (Control)lbx_Control ?? clbx_Control;
            // Without a handle the control cannot marshal through BeginInvoke, so binding happens
            // synchronously.
            if (ctl != null && !ctl.IsHandleCreated)
            {
                Run(_Data, _KeyField, _ValueField);
                return;
            }
            // The new thread only posts the binding delegate with BeginInvoke. The assignments
            // themselves run on the UI thread.
            Thread t = new Thread(() => Run(_Data, _KeyField, _ValueField));
            t.Start();
        }

        private void Run<T>(T _Data, string _KeyField, string _ValueField)
        {
            if (cbo_Control != null)
            {
                MethodInvoker del = delegate
                {
                    cbo_Control.DisplayMember = _ValueField;
                    cbo_Control.ValueMember = _KeyField;
                    cbo_Control.DataSource = _Data;
                };
                if (cbo_Control.InvokeRequired)
                {
                    cbo_Control.BeginInvoke(del);
                }
                else
                {
                    del.Invoke();
                }
                return;
            }
            if (lbx_Control != null)
            {
                MethodInvoker del = delegate
                {
                    this.lbx_Control.DisplayMember = _ValueField;
                    this.lbx_Control.ValueMember = _KeyField;
                    this.lbx_Control.DataSource = _Data;
                };
                if (lbx_Control.InvokeRequired)
                {
                    lbx_Control.BeginInvoke(del);
                }
                else
                {
                    del.Invoke();
                }
                return;
            }
            if (clbx_Control != null)
            {
                MethodInvoker del = delegate
                {
                    // Here DataSource is assigned before the member names. SelectedIndex is then
                    // reset so that no item is left selected after binding.
                    this.clbx_Control.DataSource = _Data;
                    this.clbx_Control.DisplayMember = _ValueField;
                    this.clbx_Control.ValueMember = _KeyField;
                    this.clbx_Control.SelectedIndex = -1;
                };
                if (clbx_Control.InvokeRequired)
                {
                    clbx_Control.BeginInvoke(del);
                }
                else
                {
                    del.Invoke();
                }
            }
        }
    }
}
