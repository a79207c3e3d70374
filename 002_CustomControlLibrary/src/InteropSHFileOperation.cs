using System.IO;

namespace CustomControlLibrary
{
    /// <summary>
    /// The shell file operation as FileHandler uses it. The delete is done managed-side, so it
    /// also works under Mono; the file is removed, not sent to the Recycle Bin.
    /// </summary>
    public class InteropSHFileOperation
    {
        public enum FO_Func
        {
            FO_DELETE = 3
        }

        public class FILEOP_FLAGS
        {
            public bool FOF_ALLOWUNDO;
            public bool FOF_NOCONFIRMATION;
        }

        public FO_Func wFunc;
        public FILEOP_FLAGS fFlags = new FILEOP_FLAGS();
        public string pFrom;

        public bool Execute()
        {
            try
            {
                File.Delete(pFrom);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
