using System;
using System.Collections;
using System.IO;

namespace CustomFunctions
{
    /// <summary>
    /// Hashtables kept for every user of the machine, in the common application data folder.
    /// </summary>
    public static class AppStorageMachine
    {
        /// <summary>
        /// Where the tables are kept.
        /// </summary>
        public static string Folder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CustomFunctions", "AppStorage");

        public static Hashtable GetHashtable(string name)
        {
            return AppStorage.GetHashtable(Folder, name);
        }

        public static void SetHashtable(string name, Hashtable table)
        {
            AppStorage.SetHashtable(Folder, name, table);
        }
    }
}
