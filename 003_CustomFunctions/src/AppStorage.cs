using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CustomFunctions
{
    /// <summary>
    /// Keeps named hashtables as files in a folder; the folder is given by AppStorageMachine or
    /// AppStorageUser.
    /// </summary>
    internal static class AppStorage
    {
        /// <summary>
        /// The stored table, or an empty one when nothing is stored under the name.
        /// </summary>
        internal static Hashtable GetHashtable(string folder, string name)
        {
            string file = Path.Combine(folder, name + ".dat");
            if (!File.Exists(file)) { return new Hashtable(); }
            using (FileStream fs = File.OpenRead(file))
            {
                return (Hashtable)new BinaryFormatter().Deserialize(fs);
            }
        }

        internal static void SetHashtable(string folder, string name, Hashtable table)
        {
            Directory.CreateDirectory(folder);
            using (FileStream fs = File.Create(Path.Combine(folder, name + ".dat")))
            {
                new BinaryFormatter().Serialize(fs, table);
            }
        }
    }
}
