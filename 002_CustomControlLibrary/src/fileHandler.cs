using System;
using System.IO;
using CustomFunctions;

namespace CustomControlLibrary
{
	/// <summary>
	/// Helper function for file opp's
	/// </summary>
	public class FileHandler
	{
		/// <summary>
		/// DeleteFile (backup existing file to recycle bin)
		/// </summary>
		/// <param name="fname"></param>
		/// <returns></returns>
		public static void DeleteFile(string fname)
		{
			// A missing file is ignored with no log entry.
			if (File.Exists(fname))
			{
				InteropSHFileOperation iso = new InteropSHFileOperation();
				iso.wFunc = InteropSHFileOperation.FO_Func.FO_DELETE;
				// ALLOWUNDO sends the file to the Recycle Bin instead of deleting it outright, and
				// NOCONFIRMATION suppresses the shell prompt. Failure is only logged, never
				// thrown.
				iso.fFlags.FOF_ALLOWUNDO = true;
				iso.fFlags.FOF_NOCONFIRMATION = true;
				iso.pFrom = fname;
				if (iso.Execute())
				{
					LogDebug.WriteLine(fname + " recycled");
				}
				else
				{
					LogDebug.WriteLine("Unable to delete " + fname);
				}
			}
		}

		/// <summary>
		/// Move/Rename a file and create destination folder if not already existing
		/// </summary>
		/// <param name="fromName"></param>
		/// <param name="toName"></param>
		public static void MoveRenameFile(string fromName, string toName)
		{
			FileInfo file = new FileInfo(fromName);
			// The folder is everything before the last backslash, so toName must contain one.
			// MoveTo throws if the destination file already exists.
			DirectoryInfo folder = new DirectoryInfo(toName.Substring(0, toName.LastIndexOf("\\")));
			if (folder.Exists == false) folder.Create();
			file.MoveTo(toName);
			LogDebug.WriteLine("# . Moved");
		}
	}
}
