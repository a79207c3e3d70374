using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace CustomControlLibrary
{
    /// <summary>
    /// Writes strings, images, bytes and files into a folder (made if missing). An existing file
    /// is replaced only when overwrite is true.
    /// </summary>
    public static class CopyUtility
    {
        /// <summary>
        /// How embedded files are laid out: Files puts them all in the destination folder; Folder
        /// takes every part of a dotted name before name.ext as a subfolder, as manifest names do
        /// ("themes.dark.images.play.png" gives dark\images\play.png).
        /// </summary>
        public enum CopyTo
        {
            Files = 1,
            Folder = 3
        }

        public enum OverwriteConditions
        {
            NeverOverwrite,
            AlwaysOverwrite
        }

        public static void CopyStringToFolder(string folder, string text, string name, bool overwrite)
        {
            CopyStringToFolder(folder, text, name, overwrite, new UTF8Encoding(false));
        }

        public static void CopyStringToFolder(string folder, string text, string name, bool overwrite, Encoding encoding)
        {
            string path = Target(folder, name, overwrite);
            if (path != null) File.WriteAllText(path, text, encoding);
        }

        public static void CopyImageToFolder(string folder, Image image, string name, bool overwrite)
        {
            string path = Target(folder, name, overwrite);
            if (path != null) image.SaveCopy(path);
        }

        public static void CopyFileToFolder(string folder, byte[] content, string name, bool overwrite)
        {
            string path = Target(folder, name, overwrite);
            if (path != null) File.WriteAllBytes(path, content);
        }

        /// <summary>
        /// Copies every file under source, subfolders included, into destination.
        /// </summary>
        public static void CopyAllFiles(string source, string destination, bool overwrite)
        {
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                string path = Target(Path.GetDirectoryName(Path.Combine(destination, relative)), Path.GetFileName(file), overwrite);
                if (path != null) File.Copy(file, path, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyAllEmbeddedFiles(string prefix, string folder, int copyTo, bool overwrite)
        {
            CopyEmbedded(Assembly.GetCallingAssembly(), prefix, folder, (CopyTo)copyTo, overwrite);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyAllEmbeddedFiles(string prefix, string folder, CopyTo copyTo, bool overwrite)
        {
            CopyEmbedded(Assembly.GetCallingAssembly(), prefix, folder, copyTo, overwrite);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyAllEmbeddedFiles(string prefix, string folder, OverwriteConditions overwrite, bool subFolders)
        {
            CopyEmbedded(Assembly.GetCallingAssembly(), prefix, folder, subFolders ? CopyTo.Folder : CopyTo.Files, overwrite == OverwriteConditions.AlwaysOverwrite);
        }

        /// <summary>
        /// Writes the manifest resources of assembly whose names hold ".prefix." (or start with
        /// "prefix.") into folder, under the rest of the name.
        /// </summary>
        static void CopyEmbedded(Assembly assembly, string prefix, string folder, CopyTo copyTo, bool overwrite)
        {
            foreach (string res in assembly.GetManifestResourceNames())
            {
                int at = res.StartsWith(prefix + ".") ? 0 : res.IndexOf("." + prefix + ".");
                if (at < 0) continue;
                string name = res.Substring(at == 0 ? prefix.Length + 1 : at + prefix.Length + 2);
                string target = folder;
                string[] parts = name.Split('.');
                if (copyTo == CopyTo.Folder && parts.Length > 2)
                {
                    target = Path.Combine(folder, Path.Combine(parts.Take(parts.Length - 2).ToArray()));
                    name = parts[parts.Length - 2] + "." + parts[parts.Length - 1];
                }
                string path = Target(target, name, overwrite);
                if (path == null) continue;
                using (Stream s = assembly.GetManifestResourceStream(res))
                using (FileStream f = File.Create(path))
                    s.CopyTo(f);
            }
        }

        /// <summary>
        /// The file's path, with its folder made; null when the file exists and is to be kept.
        /// </summary>
        static string Target(string folder, string name, bool overwrite)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            return (overwrite || !File.Exists(path)) ? path : null;
        }
    }
}
