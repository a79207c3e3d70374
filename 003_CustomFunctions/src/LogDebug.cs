using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace CustomFunctions
{
    /// <summary>
    /// Writes log lines to the trace listeners; TraceFileOn/TraceFileOff copy them to a file.
    /// </summary>
    public static class LogDebug
    {
        private static readonly object sync = new object();
        // Files opened by TraceFileOn; TraceFileOff closes the most recent one.
        private static readonly Stack<TextWriterTraceListener> files = new Stack<TextWriterTraceListener>();

        /// <summary>
        /// While true, WriteLine writes nothing.
        /// </summary>
        public static bool SuspendLogging { get; set; }

        /// <summary>
        /// Starts each line with the time of day.
        /// </summary>
        public static bool ShowTimings { get; set; }

        public static void WriteLine(string message)
        {
            if (SuspendLogging) { return; }
            if (ShowTimings)
            {
                message = DateTime.Now.ToString("HH:mm:ss.fff") + " " + message;
            }
            lock (sync)
            {
                Trace.WriteLine(message);
            }
        }

        public static void WriteLine(string format, params object[] args)
        {
            if (SuspendLogging) { return; }
            WriteLine(string.Format(format, args));
        }

        public static void ShowMemoryUsage()
        {
            using (Process p = Process.GetCurrentProcess())
            {
                WriteLine("Memory: managed {0:N0} bytes, working set {1:N0} bytes", GC.GetTotalMemory(false), p.WorkingSet64);
            }
        }

        public static void TraceFileOn(string path, bool append)
        {
            lock (sync)
            {
                StreamWriter writer = new StreamWriter(path, append);
                TextWriterTraceListener listener = new TextWriterTraceListener(writer, Path.GetFileName(path));
                Trace.Listeners.Add(listener);
                Trace.AutoFlush = true;
                files.Push(listener);
            }
        }

        public static void TraceFileOn(LogDebugFileType fileType)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName(), "logs");
            Directory.CreateDirectory(folder);
            TraceFileOn(Path.Combine(folder, fileType + ".log"), false);
        }

        /// <summary>
        /// Closes the file opened last.
        /// </summary>
        public static void TraceFileOff()
        {
            TraceFileOff(false);
        }

        /// <summary>
        /// Closes the file opened last, or every file opened when all is true.
        /// </summary>
        public static void TraceFileOff(bool all)
        {
            lock (sync)
            {
                while (files.Count > 0)
                {
                    TextWriterTraceListener listener = files.Pop();
                    Trace.Listeners.Remove(listener);
                    listener.Flush();
                    listener.Close();
                    if (!all) { break; }
                }
            }
        }

        private static string AppName()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            return (entry != null) ? entry.GetName().Name : "CustomFunctions";
        }
    }
}
