using System;
using System.Diagnostics;
using System.IO;

using CustomFunctions;

namespace MP3db
{
    /// <summary>
    /// The system's own player for a file: the file is handed to the shell, to play ("open") or,
    /// when enqueued, with the "Enqueue" verb that media players register. With a buffer folder
    /// set, the file is first copied there and the copy is played. Each command is logged.
    /// </summary>
    public class DefaultPlayer : Player
    {
        /// <summary>
        /// Buffer folder; "" plays the files where they are.
        /// </summary>
        public static string bpath = "";

        private bool connected;

        /// <summary>
        /// The shell can open files: on Windows always, elsewhere when xdg-open is there.
        /// </summary>
        public static bool IsAvailable()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT || File.Exists("/usr/bin/xdg-open");
        }

        public void Connect()
        {
            connected = IsAvailable();
        }

        public override bool IsConnected()
        {
            return connected;
        }

        protected override void PlayFile(Track t, bool enqueue, int position)
        {
            string file = HTMLGenerator.musoPath(t.FullPath);
            if (!string.IsNullOrEmpty(bpath) && Directory.Exists(bpath))
            {
                string copy = Path.Combine(bpath, file.GetKeysFromPath()[1]);
                File.Copy(file, copy, true);
                file = copy;
            }
            Open(file, enqueue ? "Enqueue" : "open");
        }

        /// <summary>
        /// Hands the file to the system's program for it: the shell verb on Windows, xdg-open
        /// elsewhere (which knows no verbs). The command is logged.
        /// </summary>
        public static void Open(string file, string verb)
        {
            ProcessStartInfo psi;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                psi = new ProcessStartInfo(file);
                psi.UseShellExecute = true;
                psi.Verb = verb;
            }
            else
            {
                psi = new ProcessStartInfo("/usr/bin/xdg-open", "\"" + file.Replace('\\', '/') + "\"");
                psi.UseShellExecute = false;
            }
            LogDebug.WriteLine("DefaultPlayer: {0} {1} {2}", verb, psi.FileName, psi.Arguments);
            Process.Start(psi);
        }
    }
}
