/*
 * Paints a DataGridView cell as five outlined stars, filled in gold from the left for a value
 * counted in half stars. Paint lets the base cell draw everything except the text. It then builds
 * each star with Star and fills the whole star, half of it through a clip, or none of it, before
 * drawing the outline. The Graphics object's smoothing mode and clip are changed only while the
 * stars are drawn, and are put back afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Muso
{
    /// <summary>
    /// Draws a rating of 0 to 10 half stars as five stars, 15 pixels apart (the width that
    /// trackView_CellMouseClick reads clicks with).
    /// </summary>
    public class StarGridCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Background, selection and border only; the stars take the place of the text.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, (object)"", errorText, cellStyle, advancedBorderStyle, paintParts);

            // DBNull and null both count as zero, so an empty rating draws five empty outlines.
            int halves = Convert.IsDBNull(value) || value == null ? 0 : Convert.ToInt32(value);
            SmoothingMode sm = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < 5; i++)
            {
                // Star i sits 2 + 15i pixels from the cell's left edge, in a 13-pixel square
                // centred vertically, which leaves 2 pixels between stars.
                RectangleF r = new RectangleF(cellBounds.X + 2 + i * 15, cellBounds.Y + (cellBounds.Height - 13) / 2f, 13, 13);
                using (GraphicsPath star = Star(r))
                {
                    // Example: halves 7 fills stars 0 to 2, which need 2, 4 and 6. It half-fills
                    // star 3, since 7 equals 2*3+1, and leaves star 4 empty.
                    if (halves >= 2 * i + 2)
                        graphics.FillPath(Brushes.Gold, star);
                    else if (halves == 2 * i + 1)
                    {
                        // The clip is saved and restored so that the half-star clip does not cut
                        // off the outline or the later stars.
                        Region clip = graphics.Clip;
                        graphics.SetClip(new RectangleF(r.X, r.Y, r.Width / 2, r.Height), CombineMode.Intersect);
                        graphics.FillPath(Brushes.Gold, star);
                        graphics.Clip = clip;
                    }
                    graphics.DrawPath(Pens.DarkGray, star);
                }
            }
            graphics.SmoothingMode = sm;
        }

        // A five-pointed star inside r.
        private static GraphicsPath Star(RectangleF r)
        {
            PointF[] p = new PointF[10];
            float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            for (int k = 0; k < 10; k++)
            {
                double a = -Math.PI / 2 + k * Math.PI / 5;
                float rad = (k % 2 == 0 ? r.Width / 2 : r.Width / 5);
                p[k] = new PointF(cx + (float)(rad * Math.Cos(a)), cy + (float)(rad * Math.Sin(a)));
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(p);
            return path;
        }
    }
}
