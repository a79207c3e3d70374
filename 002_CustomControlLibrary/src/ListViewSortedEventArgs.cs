using System;

namespace CustomControlLibrary
{
    /// <summary>
    /// An item dragged from FromIndex now stands at ToIndex.
    /// </summary>
    public class ListViewSortedEventArgs : EventArgs
    {
        public readonly int FromIndex;
        public readonly int ToIndex;

        public ListViewSortedEventArgs(int fromIndex, int toIndex)
        {
            FromIndex = fromIndex;
            ToIndex = toIndex;
        }
    }
}
