/*
 * Forces a synchronous redraw of a WPF element by waiting on an empty delegate queued at Render
 * priority.
 */
using System;
using System.Windows.Threading;
using System.Windows;

namespace PivotViewer
{
    public static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate () { };

        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
