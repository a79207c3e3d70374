/*
 * Canvas that keeps its own list of visuals and reports them to WPF through VisualChildrenCount
 * and GetVisualChild, so they are rendered and hit-tested as its children. NotifyLayoutChange
 * forwards a scale and offset to LayoutChange subscribers. Dispose detaches every visual and
 * disposes those that can be disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PivotViewer
{
    /// <summary>
    /// Canvas that hosts the album and band visuals directly, and tells them when the view is scaled or moved.
    /// </summary>
    public class DrawingCanvas : Canvas, IDisposable
    {
        private List<Visual> visuals = new List<Visual>();

        public event LayoutChangeHandler LayoutChange;

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        public void AddVisual(Visual visual)
        {
            // Visuals must be added here rather than through Children, since only this list is
            // reported to WPF; its order is the drawing order.
            visuals.Add(visual);
            base.AddVisualChild(visual);
            base.AddLogicalChild(visual);
        }

        public DrawingVisual GetVisual(Point point)
        {
            HitTestResult hitResult = VisualTreeHelper.HitTest(this, point);
            // Null when nothing is hit or the topmost hit is not a DrawingVisual.
            return hitResult == null ? null : hitResult.VisualHit as DrawingVisual;
        }

        public void NotifyLayoutChange(double scale, double offsetX, double offsetY)
        {
            if (LayoutChange != null)
                LayoutChange(this, new LayoutChangeEventArgs(scale, offsetX, offsetY));
        }

        public void Dispose()
        {
            foreach (Visual visual in visuals)
            {
                base.RemoveVisualChild(visual);
                base.RemoveLogicalChild(visual);
                if (visual is IDisposable)
                    ((IDisposable)visual).Dispose();
            }
            visuals.Clear();
        }
    }
}
