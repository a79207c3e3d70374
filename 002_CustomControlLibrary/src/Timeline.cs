/*
 * A thin owner-drawn progress bar. Setting Duration or Position repaints it, and OnPaint fills the
 * played share from the left in ForeColor over BackColor. Mouse clicks and moves turn the
 * pointer's x into a time through TimeAt, which feeds both the TimelineClick event and the tooltip
 * text. While Duration is zero or less, nothing is raised, shown or filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    /// <summary>
    /// Bar showing Position within Duration. A click raises TimelineClick with the time under the
    /// mouse; a registered ToolTip shows that time while the mouse moves over the bar.
    /// </summary>
    public class Timeline : Control
    {
        TimeSpan _duration;
        TimeSpan _position;
        ToolTip _toolTip;

        public event TimelineClickHandler TimelineClick;

        public Timeline()
        {
            // Double buffering with all painting in WM_PAINT stops the bar flickering as Position
            // changes, and ResizeRedraw repaints it when its size changes.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Height = 8;
        }

        public TimeSpan Duration
        {
            get { return _duration; }
            set { _duration = value; Invalidate(); }
        }

        public TimeSpan Position
        {
            get { return _position; }
            set { _position = value; Invalidate(); }
        }

        /// <summary>
        /// Until this is called _toolTip stays null and OnMouseMove shows no time.
        /// </summary>
        public void RegisterTooltop(ToolTip toolTip)
        {
            _toolTip = toolTip;
        }

        TimeSpan TimeAt(int x)
        {
            // Clamps x to 0..Width and divides by at least 1, so a zero-width control never
            // divides by zero. Width 200, Duration 300 s and x = 50 give 300 * 50 / 200 = 75 s.
            return TimeSpan.FromSeconds(_duration.TotalSeconds * Math.Max(0, Math.Min(x, Width)) / Math.Max(1, Width));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_duration > TimeSpan.Zero)
                TimelineClick?.Invoke(this, new TimelineArgs(TimeAt(e.X)));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_toolTip != null && _duration > TimeSpan.Zero)
            {
                TimeSpan t = TimeAt(e.X);
                // Shows whole minutes and two-digit seconds, so 75 s reads "1:15" and 3725 s reads
                // "62:05".
                _toolTip.SetToolTip(this, ((int)t.TotalMinutes) + ":" + t.Seconds.ToString("00"));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            if (_duration > TimeSpan.Zero)
            {
                // The played width is capped at the full bar. Width 200 with Position 150 s of 300
                // s gives 100 pixels, and any Position past Duration gives 200.
                int w = (int)(Width * Math.Min(1.0, _position.TotalSeconds / _duration.TotalSeconds));
                using (Brush b = new SolidBrush(ForeColor))
                    e.Graphics.FillRectangle(b, 0, 0, w, Height);
            }
        }
    }
}
