/*
 * Declares a click handler delegate that takes TimelineArgs, and an enum of corner bits for
 * filtering rectangle edges.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    public delegate void TimelineClickHandler(object sender, TimelineArgs e);

    public enum RectangleEdgeFilter
    {
        None = 0x0,
        TopLeft = 0x1,
        TopRight = 0x2,
        BottomLeft = 0x4,
        BottomRight = 0x8,
        /// <summary>
        /// 0xF is the OR of the four corner bits.
        /// </summary>
        All = 0xF
    }
}
