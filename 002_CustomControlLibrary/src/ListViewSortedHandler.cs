/*
 * Declares the handler delegate type for events that carry ListViewSortedEventArgs.
 */
using System.Drawing.Drawing2D;

namespace CustomControlLibrary
{
    public delegate void ListViewSortedHandler(object sender, ListViewSortedEventArgs e);
}
