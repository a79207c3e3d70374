/*
 * Carries a zoom scale and the viewport's top-left offset in canvas units to LayoutChange
 * subscribers such as AlbumVisual.
 */
using System;
using System.Windows.Controls;


namespace PivotViewer
{
    public class LayoutChangeEventArgs : EventArgs
    {
        public double Scale;
        public double OffsetX;
        public double OffsetY;
        public LayoutChangeEventArgs(double scale, double offsetX, double offsetY)
        {
            Scale = scale;
            OffsetX = offsetX;
            OffsetY = offsetY;
        }
    }
}
