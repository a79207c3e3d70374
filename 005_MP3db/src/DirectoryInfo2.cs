using System.IO;

namespace MP3db
{
    /// <summary>
    /// A folder to scan, and whether a quick check (new files only) is enough for it.
    /// </summary>
    public class DirectoryInfo2
    {
        public DirectoryInfo DirectoryInfo;
        public bool QuickCheck;

        public DirectoryInfo2(DirectoryInfo directoryInfo, bool quickCheck)
        {
            DirectoryInfo = directoryInfo;
            QuickCheck = quickCheck;
        }
    }
}
