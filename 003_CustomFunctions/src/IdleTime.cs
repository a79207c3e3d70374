using System;
using System.Runtime.InteropServices;

namespace CustomFunctions
{
    public static class IdleTime
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Time since the last keyboard or mouse input. Other systems than Windows give no such
        /// time, and there it is always zero.
        /// </summary>
        public static TimeSpan GetIdleTime()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) { return TimeSpan.Zero; }
            LASTINPUTINFO info = new LASTINPUTINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            GetLastInputInfo(ref info);
            return TimeSpan.FromMilliseconds(unchecked((uint)Environment.TickCount - info.dwTime));
        }
    }
}
