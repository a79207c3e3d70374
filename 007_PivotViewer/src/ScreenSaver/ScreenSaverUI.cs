using System;
using System.Collections.Generic;
using MP3db;

namespace ScreenSaver
{
    /// <summary>
    /// Shows the playing track full screen, on the primary screen or on every screen, until any
    /// input closes it.
    /// </summary>
    public static class ScreenSaverUI
    {
        // The appearance fonts, used when Start is asked to use them: a size is a percentage and a
        // case is "lower", "UPPER" or anything else for initial capitals.
        public static string artistFont = "";
        public static decimal artistFontSize = 100;
        public static string artistCase = "";
        public static string composerFont = "";
        public static decimal composerFontSize = 100;
        public static string composerCase = "";
        public static string headingFont = "";
        public static decimal headingFontSize = 100;
        public static string headingCase = "";

        public static event ScreenSaverUIClosedHandler ScreenSaverUIClosed;

        internal static bool useFonts = false;

        // Held as object, so that the class loads, and IsActive and Abort answer, where WPF is missing (Mono).
        private static List<object> windows = new List<object>();

        public static bool IsActive
        {
            get { return windows.Count > 0; }
        }

        public static void Start(Track playingTrack, bool manuallyInvoked, bool multipleScreens, bool fonts)
        {
            if (IsActive) return;
            useFonts = fonts;

            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                if (!multipleScreens && !screen.Primary) continue;

                MainWindow w = new MainWindow(screen.Bounds, manuallyInvoked);
                w.ShowTrack(playingTrack);
                w.Closed += Window_Closed;
                windows.Add(w);
                w.Show();
            }
        }

        public static MainWindow[] GetWindows()
        {
            return windows.ConvertAll(w => (MainWindow)w).ToArray();
        }

        public static void TrackTransition(Track t)
        {
            foreach (MainWindow w in windows.ToArray())
                w.Dispatcher.Invoke(new Action(() => w.TrackTransition(t)));
        }

        public static void RatingTransition(Track t)
        {
            foreach (MainWindow w in windows.ToArray())
                w.Dispatcher.Invoke(new Action(() => w.RatingTransition(t)));
        }

        /// <summary>
        /// Closes every window; the closed event is raised as after input.
        /// </summary>
        public static void Abort()
        {
            if (IsActive)
                CloseFirst();
        }

        private static void CloseFirst()
        {
            MainWindow w = (MainWindow)windows[0];
            w.Dispatcher.Invoke(new Action(() => w.Close()));
        }

        // Input on one screen ends the screensaver on all of them: each closed window closes the
        // next, and the last one raises ScreenSaverUIClosed.
        private static void Window_Closed(object sender, EventArgs e)
        {
            windows.Remove((MainWindow)sender);
            if (windows.Count > 0)
                ((MainWindow)windows[0]).Close();
            else if (ScreenSaverUIClosed != null)
                ScreenSaverUIClosed(EventArgs.Empty);
        }
    }
}
