using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Muso
{
    /// <summary>
    /// Draws three fixed icons instead of text and highlights the one matching the cell's level.
    /// </summary>
    public class CollateGridCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Paint base with error, but formattedValue=(object)"" to prevent other painting
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, (object)"", errorText, cellStyle, advancedBorderStyle, paintParts);

            // Get level of score for hightlighting column
            int d = 0;
            if (Convert.IsDBNull(value))
            {
                d = 0;
            }
            else
            {
                // Throws if the value cannot be converted to an integer, so the bound column must
                // hold numeric levels.
                d = Convert.ToInt32(value);
            }

            // This to fix the default selection colouring - selection pb with textonly
            if (this.Selected == true)
            {
                // The fill covers the whole cell, so the border is repainted at the end.
                graphics.FillRectangle(new SolidBrush(this.DataGridView.DefaultCellStyle.SelectionBackColor), cellBounds);
            }
            else
            {
                graphics.FillRectangle(new SolidBrush(this.DataGridView.DefaultCellStyle.BackColor), cellBounds);
            }
          
            // Highlight the icon of the current level
            int m = 5;  // margin
            int e = m;  // Current X Position, being incremented at end of each drawing command by  image width  + margin
            int w = 12; //  image width 
            // Values outside 1 to 3, including the 0 used for DBNull, draw all icons without a
            // highlight.
            if (d >= 1 && d <= 3)
            {
                // The highlight square is offset by (w + m) per level, the same step as each icon,
                // and grows 2 pixels on every side of the 12-pixel icon; level 2 gives X + 5 + 17
                // - 2 = X + 20, size 16.
                graphics.FillRectangle(Brushes.LightBlue, cellBounds.X + e + (w + m) * (d - 1) - 2, cellBounds.Y + m - 2, w + 4, w + 4);
            }
            
            CustomControlLibrary.Imaging.DrawScaledImage(graphics, Properties.Resources.foldr_16, new Rectangle(cellBounds.X + e, cellBounds.Y + m, w, w));
            e = e + w + m;
            CustomControlLibrary.Imaging.DrawScaledImage(graphics, Properties.Resources.OrgChartHS, new Rectangle(cellBounds.X + e, cellBounds.Y + m, w, w));
            e = e + w + m;
            CustomControlLibrary.Imaging.DrawScaledImage(graphics, Properties.Resources.RadialChartHS, new Rectangle(cellBounds.X + e,cellBounds.Y + m, w, w));
            e = e + w + m;

            // Paint border again
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, (object)"", errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.Border);
        }
    }
    public class CollateGridColumn : DataGridViewColumn
    {
        public CollateGridColumn()
        {
            this.CellTemplate = new CollateGridCell();
            // Three 12-pixel icons with 5-pixel margins need 5 + 3 × 17 = 56 pixels, which fits in
            // 75.
            this.Width = 75;
            
            this.ReadOnly = true;
            this.SortMode = DataGridViewColumnSortMode.Automatic;
        }
    }
}
