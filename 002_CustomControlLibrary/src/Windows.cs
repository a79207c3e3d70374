/*
 * Win32 helpers around the foreground window. One checks whether the current foreground window
 * exactly covers its monitor, and the other minimizes a window by handle without activating it.
 * Both call user32 functions through P/Invoke. RECT matches the native rectangle layout that
 * GetWindowRect fills.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
        public override string ToString()
        {
            // The text lists Bottom-Top, then Right-Left, so it reads as height-extent first and
            // width-extent second.
            return "[" + Bottom + "-" + Top + "," + Right + "-" + Left + "]";
        }
    }
    public class Windows
    {
        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll")]
        static extern IntPtr GetShellWindow();
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowRect(IntPtr hwnd, out RECT rc);

        /// <summary>
        /// These handles are refreshed at the start of every DetectFullScreenApplication call, so
        /// their values between calls are simply those from the last check.
        /// </summary>
        static IntPtr desktopHandle;
        static IntPtr shellHandle;


        public static bool DetectFullScreenApplication()
        {
            desktopHandle = GetDesktopWindow();
            shellHandle = GetShellWindow();

            bool fullScreenAppExists = false;
            RECT appBounds;

            IntPtr hWnd = GetForegroundWindow();
            if (!hWnd.Equals(IntPtr.Zero))
            {
                // The desktop and shell windows are excluded because they span the screen without
                // being applications.
                if (!(hWnd.Equals(desktopHandle) || hWnd.Equals(shellHandle)))
                {
                    GetWindowRect(hWnd, out appBounds);
                    // The comparison uses the full bounds of the monitor that holds the window,
                    // not its working area. A maximized window that leaves the taskbar visible
                    // therefore does not count, while an exact full-monitor window does.
                    Rectangle screenBounds = Screen.FromHandle(hWnd).Bounds;
                    if ((appBounds.Bottom - appBounds.Top) == screenBounds.Height && (appBounds.Right - appBounds.Left) == screenBounds.Width)
                    {
                        fullScreenAppExists = true;
                    }
                }
            }
            return fullScreenAppExists;
        }
        private const Int32 SW_SHOWMINNOACTIVE = 7;
        /// <summary>
        /// Show command 7 minimizes the window without taking focus from the currently active
        /// window.
        /// </summary>
        public static void MinimizeWindow(IntPtr handle)  
        {
            ShowWindow(handle, SW_SHOWMINNOACTIVE);
        }

    }
}
