namespace CustomFunctions
{
    /// <summary>
    /// Path parts by plain string work: both '\' and '/' separate, and no check of the characters or
    /// length is made, so stored paths of any platform can be split.
    /// </summary>
    public static class Pathing
    {
        private static readonly char[] separators = new char[] { '\\', '/' };

        /// <summary>
        /// The folder part of a path, without the trailing separator; "" when there is none.
        /// </summary>
        public static string GetDirectoryName(this string path)
        {
            int p = path.LastIndexOfAny(separators);
            return (p < 0) ? "" : path.Substring(0, p);
        }

        /// <summary>
        /// The folder above the folder of a path.
        /// </summary>
        public static string GetParentDirectoryName(this string path)
        {
            return GetDirectoryName(GetDirectoryName(path));
        }

        /// <summary>
        /// The keys a track is stored under: the name of its folder, then its file name.
        /// </summary>
        public static string[] GetKeysFromPath(this string path)
        {
            string folder = GetDirectoryName(path);
            return new string[] { folder.Substring(folder.LastIndexOfAny(separators) + 1), path.Substring(path.LastIndexOfAny(separators) + 1) };
        }
    }
}
