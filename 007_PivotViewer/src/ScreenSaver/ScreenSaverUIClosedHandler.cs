using System;

namespace ScreenSaver
{
    /// <summary>
    /// Raised once every screensaver window has closed.
    /// </summary>
    public delegate void ScreenSaverUIClosedHandler(EventArgs e);
}
