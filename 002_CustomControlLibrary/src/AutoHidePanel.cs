using System;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    /// <summary>
    /// Panel that, once unpinned, shrinks to a narrow strip and slides back out to its full
    /// width while the mouse is over it. Speed is the number of pixels it moves per step, so a
    /// large value shows or hides it at once.
    /// </summary>
    public class AutoHidePanel : Panel
    {
        const int HiddenWidth = 8;

        bool _pinned = true;
        int _fullWidth;
        readonly Timer _timer = new Timer();

        public int Speed { get; set; } = 50;

        public AutoHidePanel()
        {
            _timer.Interval = 20;
            _timer.Tick += timer_Tick;
        }

        public bool Pinned()
        {
            return _pinned;
        }

        public void Pin()
        {
            if (_pinned) return;
            _pinned = true;
            _timer.Stop();
            Width = _fullWidth;
        }

        public void UnPin()
        {
            if (!_pinned) return;
            _pinned = false;
            _fullWidth = Width;
            _timer.Start();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Children take the mouse events, so the cursor position is polled instead.
            bool over = IsHandleCreated && ClientRectangle.Contains(PointToClient(Cursor.Position));
            int target = over ? _fullWidth : HiddenWidth;
            if (Width < target)
                Width = Math.Min(target, Width + Math.Max(1, Speed));
            else if (Width > target)
                Width = Math.Max(target, Width - Math.Max(1, Speed));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
