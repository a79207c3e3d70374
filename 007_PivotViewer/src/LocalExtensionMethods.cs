/*
 * String helpers for display: one turns a delimited artist list into names joined by " + ", the
 * other gives an upper-case index letter or "#".
 */
using System;
using MP3db;

namespace PivotViewer
{
    public static class LocalExtensionMethods
    {
        public static string OutputTitledArtists(this string s)
        {
            string str = s;
            char[] delimiters = MyMusic.DelimiterString.ToCharArray();
            foreach (char delim in delimiters)
            {
                // Each character of MyMusic.DelimiterString becomes " + ", and one pass collapses
                // the double space left when a space followed the delimiter. An empty result reads
                // "(compilations)".
                str = str.Replace(delim.ToString(), " + ").Replace("  ", " ");
            }
            if (str == "")
            {
                str = "(compilations)";
            }
            return str;
        }

        public static string FirstLetter(this string s)
        {
            if (s.Trim() == "")
            {
                return "";
            }
            // After AlbumCollection.stripPrefixes and MyMusic.RemoveAccents, a result that is
            // empty or starts with a non-letter gives "#"; otherwise the first character is
            // returned upper-cased.
            string str2 = MyMusic.RemoveAccents(AlbumCollection.stripPrefixes(s));
            if (!string.IsNullOrEmpty(str2) && char.IsLetter(str2[0]))
            {
                return str2.Substring(0, 1).ToUpper();
            }
            return "#";
        }
    }
}
