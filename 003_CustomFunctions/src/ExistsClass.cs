using System;
using System.Collections.Generic;
using System.IO;

namespace CustomFunctions
{
    /// <summary>
    /// File and folder existence tests that probe each drive or share once, with a time limit, and
    /// then answer false at once for paths on a drive or share that did not answer.
    /// </summary>
    public class ExistsClass
    {
        private readonly int timeoutSeconds;
        // Drive or share root to whether it answered.
        private readonly Dictionary<string, bool> roots = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <param name="timeoutSeconds">How long to wait for a drive or share to answer.</param>
        public ExistsClass(int timeoutSeconds)
        {
            this.timeoutSeconds = timeoutSeconds;
        }

        public bool FileExists(string path)
        {
            return RootAvailable(path) && File.Exists(path);
        }

        public bool DirectoryExists(string path)
        {
            return RootAvailable(path) && Directory.Exists(path);
        }

        private bool RootAvailable(string path)
        {
            string root;
            try
            {
                root = Path.GetPathRoot(path);
            }
            catch (ArgumentException)
            {
                return false;
            }
            if (string.IsNullOrEmpty(root)) { return true; }
            bool available;
            lock (roots)
            {
                if (!roots.TryGetValue(root, out available))
                {
                    available = GenericFunctions.DirectoryExistsTimeout(root, timeoutSeconds * 1000);
                    roots[root] = available;
                }
            }
            return available;
        }
    }
}
