using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    /// <summary>
    /// Five stars showing a rating in half stars (0-10). A click sets the rating from the x
    /// position: the left half of a star gives a half star, the right half a whole one, and a
    /// click left of the first star gives 0.
    /// </summary>
    public class RatingPanel : Panel
    {
        const int StarSize = 16;
        const int Inset = 2;

        short _rating;
        Color _borderColor = Color.Gray;

        public event RatingChangedHandler RatingChanged;

        public RatingPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Size = new Size(5 * StarSize + 2 * Inset, StarSize + 2 * Inset);
        }

        /// <summary>
        /// Setting the value repaints; only a click raises RatingChanged.
        /// </summary>
        public short Rating
        {
            get { return _rating; }
            set
            {
                _rating = value;
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // count the half stars up to and including the one clicked
            int halves = (int)Math.Ceiling((e.X - Inset) / (StarSize / 2.0));
            Rating = (short)Math.Max(0, Math.Min(10, halves));
            // reported even when unchanged: a click on the rating a track has takes half a star off
            RatingChanged?.Invoke(this, new RatingEventArgs(Rating));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < 5; i++)
            {
                using (GraphicsPath star = StarPath(Inset + i * StarSize, Inset))
                {
                    int filled = _rating - i * 2;
                    if (filled >= 2)
                        g.FillPath(Brushes.Gold, star);
                    else if (filled == 1)
                    {
                        // half star: only the left half of the star is filled
                        g.SetClip(new Rectangle(Inset + i * StarSize, Inset, StarSize / 2, StarSize));
                        g.FillPath(Brushes.Gold, star);
                        g.ResetClip();
                    }
                    g.DrawPath(Pens.DarkGoldenrod, star);
                }
            }
            using (Pen p = new Pen(_borderColor))
                g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
        }

        static GraphicsPath StarPath(int x, int y)
        {
            PointF[] pts = new PointF[10];
            float c = StarSize / 2f;
            for (int i = 0; i < 10; i++)
            {
                double angle = Math.PI * i / 5 - Math.PI / 2;
                float r = (i % 2 == 0) ? c - 1 : c / 2.5f;
                pts[i] = new PointF(x + c + (float)(r * Math.Cos(angle)), y + c + (float)(r * Math.Sin(angle)));
            }
            GraphicsPath gp = new GraphicsPath();
            gp.AddPolygon(pts);
            return gp;
        }
    }
}
