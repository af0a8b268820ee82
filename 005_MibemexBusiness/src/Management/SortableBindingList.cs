/*
 * Adds sorting to BindingList<T>: when a bound grid sorts by a column, ApplySortCore reorders the
 * wrapped list in place and records the property and direction that the Core getters report.
 * RemoveSortCore only clears the sorted flag and property, so rows stay in their sorted order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Mibemex.Business.Management
{
    /// <summary>
    /// A BindingList the fee schedule grid can sort by clicking a column header: the rows are
    /// ordered by the clicked property, ascending or descending.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private ListSortDirection sortDirection;
        private PropertyDescriptor sortProperty;

        public SortableBindingList()
        {
        }

        public SortableBindingList(IList<T> list)
            : base(list)
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return isSorted; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // If the wrapped list is not a List<T>, such as an array given to the second
            // constructor, the request is ignored and the sort state stays as it was.
            List<T> items = this.Items as List<T>;
            if (items == null)
                return;
            List<T> sorted = direction == ListSortDirection.Ascending
                ? items.OrderBy(o => prop.GetValue(o)).ToList()
                : items.OrderByDescending(o => prop.GetValue(o)).ToList();
            // The same list is refilled rather than replaced, so the base class keeps wrapping the
            // same object.
            items.Clear();
            items.AddRange(sorted);
            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            isSorted = false;
            sortProperty = null;
        }
    }
}
