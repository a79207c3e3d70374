using System;
using System.Collections;

namespace CustomControlLibrary
{
    /// <summary>
    /// Compares values of one type: IComparable values by their own order, others by their
    /// text. Null (and DBNull) sorts first; Descending reverses the order.
    /// </summary>
    public class GenericComparer : IComparer
    {
        public readonly Type Type;
        public bool Descending;

        public GenericComparer(Type type)
        {
            this.Type = type;
        }

        public int Compare(object x, object y)
        {
            int result;
            bool xnull = x == null || x is DBNull, ynull = y == null || y is DBNull;
            if (xnull || ynull)
                result = (xnull ? 0 : 1) - (ynull ? 0 : 1);
            else if (typeof(IComparable).IsAssignableFrom(Type) && x.GetType() == y.GetType())
                result = ((IComparable)x).CompareTo(y);
            else
                result = string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            return Descending ? -result : result;
        }
    }
}
