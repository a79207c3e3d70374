/*
 * Declares the two timeline shapes, Straight and Chevron.
 */
using CustomFunctions;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    public enum TimelineStyle
    {
        Straight, Chevron
    }
}
