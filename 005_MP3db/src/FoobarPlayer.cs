using System;
using System.Diagnostics;
using System.IO;

using CustomFunctions;
using Microsoft.Win32;

namespace MP3db
{
    /// <summary>
    /// foobar2000, driven through its command line: each file and each transport command starts
    /// the program with it, and the running program takes it over. Each command is logged.
    /// </summary>
    public class FoobarPlayer : Player
    {
        private string exe;

        /// <summary>
        /// The program's path, from its App Paths registration or its usual folder; null when not
        /// installed.
        /// </summary>
        private static string findExe()
        {
            try
            {
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\foobar2000.exe"))
                {
                    string p = k == null ? null : k.GetValue("") as string;
                    if (!string.IsNullOrEmpty(p) && File.Exists(p))
                        return p;
                }
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("FoobarPlayer: " + e.Message);
            }
            foreach (Environment.SpecialFolder f in new[] { Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.ProgramFiles })
            {
                string p = Path.Combine(Environment.GetFolderPath(f), "foobar2000", "foobar2000.exe");
                if (Environment.GetFolderPath(f) != "" && File.Exists(p))
                    return p;
            }
            return null;
        }

        public static bool IsAvailable()
        {
            return findExe() != null;
        }

        public void Connect()
        {
            exe = findExe();
        }

        public override bool IsConnected()
        {
            return exe != null;
        }

        private void run(string args)
        {
            LogDebug.WriteLine("Foobar: \"{0}\" {1}", exe, args);
            Process.Start(exe, args);
        }

        protected override void PlayFile(Track t, bool enqueue, int position)
        {
            string file = "\"" + HTMLGenerator.musoPath(t.FullPath) + "\"";
            run(enqueue ? "/add " + file : file);
        }

        public override void Play() { run("/play"); }
        public override void Pause() { run("/pause"); }
        public override void Stop() { run("/stop"); }
        public override void Back() { run("/prev"); }
        public override void Forward() { run("/next"); }
        public override void Focus() { run("/show"); }
        public override bool SupportsPlayerControls() { return true; }
    }
}
