/*
 * Fills or outlines rounded rectangles on a Graphics. Each call builds a path with
 * RoundedPanel2.GetRoundPath, uses it for one FillPath or DrawPath, and then disposes it. The
 * float overloads round their bounds to a whole-pixel Rectangle and then use the integer versions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CustomControlLibrary
{
    /// <summary>
    /// Rounded rectangles drawn on the outline of RoundedPanel2.GetRoundPath. The corner radius
    /// is capped at half the shorter side, so a large radius gives round ends.
    /// </summary>
    public static class Imaging3
    {
        public static void FillRoundedRectangle(Graphics g, Brush brush, Rectangle rect, int radius)
        {
            using (GraphicsPath gp = RoundPath(rect, radius))
                g.FillPath(brush, gp);
        }

        public static void FillRoundedRectangle(Graphics g, Brush brush, float x, float y, float width, float height, int radius)
        {
            // Rectangle.Round rounds each of x, y, width and height to the nearest integer, so
            // 10.6 becomes 11.
            FillRoundedRectangle(g, brush, Rectangle.Round(new RectangleF(x, y, width, height)), radius);
        }

        public static void DrawRoundedRectangle(Graphics g, Pen pen, Rectangle rect, int radius)
        {
            using (GraphicsPath gp = RoundPath(rect, radius))
                g.DrawPath(pen, gp);
        }

        public static void DrawRoundedRectangle(Graphics g, Pen pen, float x, float y, float width, float height, int radius)
        {
            DrawRoundedRectangle(g, pen, Rectangle.Round(new RectangleF(x, y, width, height)), radius);
        }

        static GraphicsPath RoundPath(Rectangle rect, int radius)
        {
            // Passes twice the radius, capped at the shorter side. A 100x30 rectangle with radius
            // 20 gives Min(40, 30) = 30, and radius 10 gives 20.
            GraphicsPath gp = RoundedPanel2.GetRoundPath(rect, Math.Min(radius * 2, Math.Min(rect.Width, rect.Height)));
            // Closing the figure makes DrawPath join the last segment back to the first, so the
            // outline has no gap.
            gp.CloseFigure();
            return gp;
        }
    }
}
