using System;
using System.Runtime.InteropServices;

namespace CustomFunctions
{
    public static class SleepUtil
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        /// <summary>
        /// Keeps the display and the system on, so Windows neither sleeps nor starts its own screen
        /// saver while this thread runs. Does nothing on other systems.
        /// </summary>
        public static void PreventScreenSaver()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) { return; }
            SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
        }
    }
}
