/*
 * Asks the Windows shell, through AssocQueryString, for the executable associated with a given
 * file type.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace CustomControlLibrary
{
	public class FileAssociation
	{
		[DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In][Out] ref uint pcchOut);

		public static string Get(string doctype)
		{
			// The first call, with no buffer, returns the required length in pcchOut; the second
			// fills a buffer of that size.
			uint pcchOut = 0;

			// sample only gets .exe file type associated!
			AssocQueryString(AssocF.Verify, AssocStr.Executable, doctype, null, null, ref pcchOut);

			StringBuilder pszOut = new StringBuilder((int)pcchOut);
			AssocQueryString(AssocF.Verify, AssocStr.Executable, doctype, null, pszOut, ref pcchOut);

			return pszOut.ToString();
		}
	}
}
