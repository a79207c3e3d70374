/*
 * Helpers that test form and point positions against the working areas of all attached screens,
 * meaning the screen space left after taskbars and docked toolbars.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Diagnostics.Eventing.Reader;
using EventLogEntryType = System.Diagnostics.EventLogEntryType;
using Timer = System.Windows.Forms.Timer;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;
using System.Linq;
using CustomControlLibrary.Properties;
using CustomFunctions;

namespace CustomControlLibrary
{
    public class Utils
    {
        public static bool FormFullyOnScreen(Form form)
        {
            Rectangle formRectangle = new Rectangle(form.Left, form.Top, form.Width, form.Height);
            // This is true as soon as any part of the form overlaps any screen's working area, so
            // a form that is mostly off-screen still passes.
            return Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(formRectangle));
        }

        public static bool PointIsOnScreen(Point pt)
        {
            // Contains counts the left and top edges but not the right and bottom edges.
            return Screen.AllScreens.Any(s => s.WorkingArea.Contains(pt));
        }
    }
}
