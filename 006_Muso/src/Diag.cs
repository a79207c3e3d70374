/*
 * Keeps a debug flag in the user's stored "xSettings" hashtable, and opens and closes a trace log
 * in the shared folder. Active reads the flag from storage on every get, and a set writes the
 * table straight back, so storage rather than the field holds the real value. OpenLog switches
 * tracing on, with timings when the flag is present, then writes the version and time as a header.
 * CloseLog writes a closing line and switches tracing off.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using CustomFunctions;
using muso = MP3db.MyMusic;

namespace Muso
{
    // For capturing initialisation issues
    public static class Diag
    {
        private static bool _isActive;

        public static bool Active
        {
            get
            {
                // Each get overwrites the field from storage, so a flag changed by any other route
                // shows up on the next read.
                _isActive = AppStorageUser.GetHashtable("xSettings").ContainsKey("Muso_Debug");
                return _isActive;
            }
            set
            {
                _isActive = value;
                // The stored table is updated in place, so turning the flag off removes "Muso_Debug"
                // entirely rather than storing a zero.
                var ht = AppStorageUser.GetHashtable("xSettings");
                if (_isActive)
                    ht["Muso_Debug"] = 1;
                else
                    ht.Remove("Muso_Debug");
                AppStorageUser.SetHashtable("xSettings", ht);
            }
        }

        public static void OpenLog(string fileName, bool append, bool openFolder)
        {
            var sharedFolder = muso.SharedMusoFolder;
            var file = Path.Combine(sharedFolder, fileName + ".log");

            if (openFolder)
            {
                // through xdg-open off Windows: Mono's shell opens files but not folders
                MP3db.DefaultPlayer.Open(sharedFolder, "open");
            }

            try
            {
                if (Active)
                {
                    // Timings are switched on here but never switched off in this class.
                    LogDebug.ShowTimings = true;
                }
                LogDebug.TraceFileOn(file, append);
            }
            catch (Exception)
            {
                // Any exception in the try lands here, including one from reading Active. The
                // retry uses a per-user name, so "muso" for user name "u" becomes "muso_u.log".
                file = Path.Combine(sharedFolder, string.Format(fileName + "_{0}.log", Environment.UserName));
                LogDebug.TraceFileOn(file, append);
            }

            LogDebug.WriteLine("muso version " + muso.Version);
            LogDebug.WriteLine(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
        }

        public static void CloseLog()
        {
            LogDebug.WriteLine("Diagnostics turned off " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
            LogDebug.TraceFileOff();
        }
    }
}
