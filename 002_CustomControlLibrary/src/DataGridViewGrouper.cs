/*
 * Groups a DataGridView's rows into runs of equal group values and draws a clickable header band
 * on each run. Rebinding and sorting the grid call Refresh, which sorts the bound list so equal
 * values sit together, scans the rows into GroupRow runs and indexes each run by its first row,
 * then calls LayoutRows to set heights and visibility. Cell painting moves a first row's contents
 * below the band, row post-painting draws the band, and a click on the band toggles that group's
 * value in the collapsed set. The busy flag stops Refresh and LayoutRows from running again while
 * either is already running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    /// <summary>
    /// Groups the rows of a DataGridView on a value: the bound list is sorted on it, the first row
    /// of each group is made taller and carries a header band above its cells (DisplayGroup, raised
    /// as it is painted, sets its text and look), and clicking the band collapses or expands the
    /// group's other rows.
    /// </summary>
    public class DataGridViewGrouper : IGrouper
    {
        readonly DataGridView grid;
        /// <summary>
        /// Null means no grouping: Refresh builds no groups, and LayoutRows gives every row its
        /// plain height and shows it.
        /// </summary>
        GroupingInfo groupOn;
        readonly List<GroupRow> groups = new List<GroupRow>();
        /// <summary>
        /// Maps the grid row index of each group's first row to its group; only these rows get a
        /// band, so painting and clicks look rows up here.
        /// </summary>
        readonly Dictionary<int, GroupRow> groupStarts = new Dictionary<int, GroupRow>();
        /// <summary>
        /// Holds group values rather than GroupRow objects, so collapsed state survives Refresh
        /// rebuilding the groups; values are matched with Equals and GetHashCode.
        /// </summary>
        readonly HashSet<object> collapsed = new HashSet<object>();
        /// <summary>
        /// Set while Refresh or LayoutRows runs, because sorting the list or changing rows can
        /// raise grid events that would start Refresh again.
        /// </summary>
        bool busy;
        /// <summary>
        /// Built from grid.Font on the first header paint and reused after that.
        /// </summary>
        Font headerFont;

        public event EventHandler<GroupDisplayEventArgs> DisplayGroup;
        public event EventHandler PropertiesChanged;
        public event EventHandler GroupingChanged;

        public DataGridViewGrouper(DataGridView grid)
        {
            this.grid = grid;
            // Rebinding or a column sort can reorder rows, so the runs must be found again.
            grid.DataBindingComplete += delegate { Refresh(); };
            grid.Sorted += delegate { Refresh(); };
            grid.DataSourceChanged += delegate { PropertiesChanged?.Invoke(this, EventArgs.Empty); };
            grid.CellPainting += grid_CellPainting;
            grid.RowPostPaint += grid_RowPostPaint;
            grid.MouseClick += grid_MouseClick;
        }

        public GroupingInfo GroupOn
        {
            get { return groupOn; }
            set
            {
                groupOn = value;
                // Collapsed values belong to the old grouping, so they are dropped.
                collapsed.Clear();
                Refresh();
                GroupingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetGroupOn(string col)
        {
            // First throws InvalidOperationException when no property has that name; the
            // comparison is case-sensitive.
            GroupOn = GetProperties().First(p => p.Name == col);
        }

        public void SetGroupOn(PropertyDescriptor col)
        {
            GroupOn = col;
        }

        public void RemoveGrouping()
        {
            GroupOn = null;
        }

        public void CollapseAll()
        {
            // Groups are unchanged here, so only the layout is redone, not a full Refresh.
            foreach (GroupRow g in groups) collapsed.Add(g.Value);
            LayoutRows();
        }

        public void ExpandAll()
        {
            collapsed.Clear();
            LayoutRows();
        }

        public IEnumerable<PropertyDescriptor> GetProperties()
        {
            return ListBindingHelper.GetListItemProperties(ListBindingHelper.GetList(grid.DataSource, grid.DataMember)).Cast<PropertyDescriptor>();
        }

        /// <summary>
        /// Sorts the bound list on the group value (keeping any column sort as the second key),
        /// then finds the groups and lays out the rows.
        /// </summary>
        void Refresh()
        {
            if (busy) return;
            busy = true;
            try
            {
                // Sorts first so the scan below sees equal values next to each other.
                SortOnGroup();
                groups.Clear();
                groupStarts.Clear();
                if (groupOn != null)
                {
                    GroupRow g = null;
                    foreach (DataGridViewRow row in grid.Rows)
                    {
                        if (row.IsNewRow) continue;
                        // An unbound row has no DataBoundItem, so the row itself is passed to
                        // GetGroupValue.
                        object item = row.DataBoundItem ?? row;
                        object value = groupOn.GetGroupValue(item);
                        // A new group starts whenever the value differs from the previous row's;
                        // with values A, A, B, A (an unsorted list) the groups are A(2), B(1),
                        // A(1) starting at rows 0, 2 and 3.
                        if (g == null || !Equals(value, g.Value))
                        {
                            g = new GroupRow(groups.Count, row.Index, value);
                            groups.Add(g);
                            groupStarts[row.Index] = g;
                        }
                        g.Items.Add(item);
                    }
                }
            }
            finally
            {
                busy = false;
            }
            // Runs after busy is cleared, since LayoutRows returns at once while busy is set.
            LayoutRows();
        }

        void SortOnGroup()
        {
            PropertyGrouper pg = groupOn as PropertyGrouper;
            IBindingList list = ListBindingHelper.GetList(grid.DataSource, grid.DataMember) as IBindingList;
            // Only a PropertyGrouper on a sortable IBindingList is sorted; any other grouping
            // keeps the list's order.
            if (pg == null || list == null || !list.SupportsSorting) return;
            if (list.IsSorted && list.SortProperty != null && list.SortProperty.Name == pg.Prop.Name) return;
            IBindingListView view = list as IBindingListView;
            // With an existing column sort and advanced sorting, the group property becomes the
            // first key and the old sort the second; otherwise the group sort replaces the column
            // sort.
            if (list.IsSorted && list.SortProperty != null && view != null && view.SupportsAdvancedSorting)
                view.ApplySort(new ListSortDescriptionCollection(new[] {
                    new ListSortDescription(pg.Prop, ListSortDirection.Ascending),
                    new ListSortDescription(list.SortProperty, list.SortDirection) }));
            else
                list.ApplySort(pg.Prop, ListSortDirection.Ascending);
        }

        /// <summary>
        /// The band is one template row tall, so a group's first row is two rows tall when expanded
        /// and only the band when collapsed.
        /// </summary>
        int HeaderHeight
        {
            get { return grid.RowTemplate.Height; }
        }

        /// <summary>
        /// Gives each group's first row its header band and hides the other rows of collapsed
        /// groups; rows outside any group get back their plain height.
        /// </summary>
        void LayoutRows()
        {
            if (busy) return;
            busy = true;
            try
            {
                // This first pass resets every row, so rows of groups that are no longer collapsed
                // become visible again.
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (row.IsNewRow) continue;
                    GroupRow g;
                    if (!groupStarts.TryGetValue(row.Index, out g))
                        row.Height = grid.RowTemplate.Height;
                    else
                        row.Height = collapsed.Contains(g.Value) ? HeaderHeight : HeaderHeight + grid.RowTemplate.Height;
                    row.Visible = true;
                }
                foreach (GroupRow g in groups)
                {
                    bool hide = collapsed.Contains(g.Value);
                    // a bound grid cannot hide its current row, so the current cell moves up to the header row
                    if (hide && grid.CurrentCell != null && grid.CurrentCell.RowIndex > g.Start && grid.CurrentCell.RowIndex < g.Start + g.Count)
                        grid.CurrentCell = grid.Rows[g.Start].Cells[grid.CurrentCell.ColumnIndex];
                    // hide is part of the loop condition, so nothing runs for expanded groups; a
                    // group with Start 4 and Count 3 hides rows 5 and 6.
                    for (int r = g.Start + 1; hide && r < g.Start + g.Count; r++)
                        grid.Rows[r].Visible = false;
                }
            }
            finally
            {
                busy = false;
            }
        }

        /// <summary>
        /// A group's first row paints its cell contents below the header band: moved down by half
        /// the band (they are centred in the taller row) and clipped to the part below it.
        /// </summary>
        void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            GroupRow g;
            if (e.RowIndex < 0 || !groupStarts.TryGetValue(e.RowIndex, out g)) return;
            int hh = HeaderHeight;
            // Background, selection and border are drawn across the whole cell, band area
            // included.
            e.Paint(e.ClipBounds, e.PaintParts & (DataGridViewPaintParts.Background | DataGridViewPaintParts.SelectionBackground | DataGridViewPaintParts.Border));
            GraphicsState state = e.Graphics.Save();
            // Math.Max keeps the clip from having a negative height; a collapsed first row is
            // exactly one band tall, so its clip is empty and its contents are not drawn.
            e.Graphics.SetClip(Rectangle.FromLTRB(e.CellBounds.Left, e.CellBounds.Top + hh, e.CellBounds.Right, Math.Max(e.CellBounds.Top + hh, e.CellBounds.Bottom)));
            // Contents are centred in the whole row, so moving them down half a band centres them
            // in the lower part: with a band of 22 in a 44-high row, a centre of 22 moves to 33.
            e.Graphics.TranslateTransform(0, hh / 2);
            e.Paint(e.ClipBounds, e.PaintParts & (DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus));
            e.Graphics.Restore(state);
            // Stops the grid from painting the cell again over this.
            e.Handled = true;
        }

        void grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            GroupRow g;
            // Runs after the cells are painted, so the band is drawn over the background that
            // CellPainting left in the top part.
            if (!groupStarts.TryGetValue(e.RowIndex, out g)) return;
            GroupDisplayEventArgs d = new GroupDisplayEventArgs(g);
            d.BackColor = SystemColors.ControlLight;
            d.ForeColor = SystemColors.ControlText;
            d.Font = headerFont ?? (headerFont = new Font(grid.Font, FontStyle.Bold));
            d.Header = groupOn + ":";
            d.Summary = "(" + g.Count + ")";
            // The grouping sets its values over these defaults, and DisplayGroup handlers may then
            // change any of them.
            groupOn.SetDisplayValues(d);
            DisplayGroup?.Invoke(this, d);
            // A cancelled header leaves the row tall with its contents still moved down; only the
            // band is not drawn.
            if (d.Cancel) return;
            Rectangle r = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, e.RowBounds.Width, HeaderHeight);
            using (Brush b = new SolidBrush(d.BackColor))
                e.Graphics.FillRectangle(b, r);
            // expand/collapse box: a minus, with a plus upright when collapsed
            Rectangle box = new Rectangle(r.Left + 4, r.Top + (r.Height - 9) / 2, 8, 8);
            e.Graphics.DrawRectangle(Pens.Gray, box);
            e.Graphics.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
            if (collapsed.Contains(g.Value))
                e.Graphics.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
            TextRenderer.DrawText(e.Graphics, d.Header + " " + d.DisplayValue + " " + d.Summary, d.Font,
                new Rectangle(box.Right + 6, r.Top, Math.Max(0, r.Right - box.Right - 6), r.Height), d.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        void grid_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = grid.HitTest(e.X, e.Y);
            GroupRow g;
            if (hit.RowIndex < 0 || !groupStarts.TryGetValue(hit.RowIndex, out g)) return;
            // Clicks on the cell part of the row below the band are ignored; the display rectangle
            // keeps this right when the grid is scrolled.
            if (e.Y >= grid.GetRowDisplayRectangle(hit.RowIndex, false).Top + HeaderHeight) return;
            // Remove returns false when the value was not collapsed, and it is then added, so each
            // click toggles.
            if (!collapsed.Remove(g.Value)) collapsed.Add(g.Value);
            LayoutRows();
        }

        /// <summary>
        /// A run of rows sharing one group value, starting at row Start.
        /// </summary>
        class GroupRow : IGroupRow
        {
            /// <summary>
            /// The group covers the contiguous rows Start to Start + Count - 1.
            /// </summary>
            public readonly int Start;
            public readonly List<object> Items = new List<object>();

            public GroupRow(int index, int start, object value)
            {
                // Index is the group's position in the grouper's list of groups.
                Index = index;
                Start = start;
                Value = value;
            }

            public int Index { get; }
            public object Value { get; }
            public int Count { get { return Items.Count; } }
            /// <summary>
            /// Builds a new array on every read.
            /// </summary>
            public object[] Rows { get { return Items.ToArray(); } }
        }
    }
}
