using System.Windows.Forms;

namespace CustomControlLibrary
{
    /// <summary>
    /// ListView whose items can be reordered by dragging one onto another (when AllowDragSort);
    /// ListViewSorted then tells where the item came from and where it went.
    /// </summary>
    public class ListViewSortable : ListView
    {
        ListViewItem _dragItem;

        public event ListViewSortedHandler ListViewSorted;

        public bool AllowDragSort { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _dragItem = (AllowDragSort && e.Button == MouseButtons.Left) ? ItemAtY(e.Y) : null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_dragItem == null) return;
            ListViewItem item = _dragItem;
            _dragItem = null;
            ListViewItem target = ItemAtY(e.Y);
            int from = item.Index;
            // dropped below the last item: move to the end
            int to = target != null ? target.Index : (e.Y > Items[Items.Count - 1].Bounds.Bottom ? Items.Count - 1 : from);
            if (to == from) return;
            Items.RemoveAt(from);
            Items.Insert(to, item);
            item.Selected = true;
            ListViewSorted?.Invoke(this, new ListViewSortedEventArgs(from, to));
        }

        ListViewItem ItemAtY(int y)
        {
            foreach (ListViewItem it in Items)
                if (y >= it.Bounds.Top && y < it.Bounds.Bottom) return it;
            return null;
        }
    }
}
