/*
 * Declares the handler delegate for rating-change events, which receives a sender and
 * RatingEventArgs.
 */
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;
namespace CustomControlLibrary
{
    public delegate void RatingChangedHandler(object sender, RatingEventArgs e);
}
