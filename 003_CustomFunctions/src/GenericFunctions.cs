using System;
using System.Globalization;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace CustomFunctions
{
    public static class GenericFunctions
    {
        /// <summary>
        /// Capitalises the first letter of each word and lower-cases the rest, e.g. "JOHN SMITH"
        /// gives "John Smith".
        /// </summary>
        public static string InitCap(this string s)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s.ToLower());
        }

        /// <summary>
        /// Capitalises the first letter of each word; words written all in capitals stay so.
        /// </summary>
        public static string ToTitleCase(this string s)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s);
        }

        /// <summary>
        /// True when value lies from low to high, both ends included.
        /// </summary>
        public static bool IsBetween<T>(this T value, T low, T high) where T : IComparable<T>
        {
            return value.CompareTo(low) >= 0 && value.CompareTo(high) <= 0;
        }

        public static int ToInt32(this object o)
        {
            return Convert.ToInt32(o);
        }

        /// <summary>
        /// A key that sorts numbers in the text by value, so "Track 2" comes before "Track 10".
        /// Every run of digits is padded with zeros to 10 places; the text itself follows, so two
        /// texts such as "Track 02" and "Track 2" still give different keys.
        /// </summary>
        public static string AlphaNumericSortKey(string s)
        {
            return Regex.Replace(s, @"\d+", m => m.Value.PadLeft(10, '0')) + "|" + s;
        }

        /// <summary>
        /// Directory.Exists that gives up with false after the given time, for shares that do not answer.
        /// </summary>
        public static bool DirectoryExistsTimeout(string path, int milliseconds)
        {
            Task<bool> task = Task.Run(() => System.IO.Directory.Exists(path));
            return task.Wait(milliseconds) && task.Result;
        }

        /// <summary>
        /// The user name without the domain.
        /// </summary>
        public static string WindowsUsername()
        {
            return Environment.UserName;
        }

        /// <summary>
        /// Splits at any of the delimiters, trims each item and leaves out empty ones.
        /// </summary>
        public static string[] Split(string s, string[] delimiters)
        {
            string[] items = s.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            int n = 0;
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                if (item != "") { items[n++] = item; }
            }
            Array.Resize(ref items, n);
            return items;
        }

        /// <summary>
        /// True when the process runs with administrator rights.
        /// </summary>
        public static bool HasAdminPrivilege()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// The leading characters of s that are among chars, e.g. "03." from "03. Intro".
        /// </summary>
        public static string Prefix(string s, params char[] chars)
        {
            int i = 0;
            while (i < s.Length && Array.IndexOf(chars, s[i]) >= 0) { i++; }
            return s.Substring(0, i);
        }
    }
}
