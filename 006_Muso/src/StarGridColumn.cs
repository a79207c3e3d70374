/*
 * Grid column of StarGridCell cells, 80 pixels wide and read-only, sorted automatically by cell
 * value.
 */
using System.Windows.Forms;

namespace Muso
{
    public class StarGridColumn : DataGridViewColumn
    {
        public StarGridColumn()
        {
            this.CellTemplate = new StarGridCell();
            // Five stars, 15 pixels apart.
            this.Width = 80;
            this.ReadOnly = true;
            this.SortMode = DataGridViewColumnSortMode.Automatic;
        }
    }
}
