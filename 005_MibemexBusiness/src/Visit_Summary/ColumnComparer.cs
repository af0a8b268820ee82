namespace Mibemex.Business.Visit_Summary
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// Orders the saved grid columns by their display ordinal (Item1), so LoadGridLayout places
    /// them in ascending DisplayIndex order.
    /// </summary>
    public class ColumnComparer : IComparer<Tuple<int, XElement>>
    {
        public int Compare(Tuple<int, XElement> x, Tuple<int, XElement> y)
        {
            return x.Item1.CompareTo(y.Item1);
        }
    }
}
