using System;

namespace CustomFunctions
{
    /// <summary>
    /// Escaping of paths and URLs for the music server's command line interface, which percent-escapes
    /// its parameters as UTF-8.
    /// </summary>
    public static class myFormatting
    {
        /// <summary>
        /// The platform the music server runs on. When it is not Windows, backslashes in paths sent
        /// to it become slashes.
        /// </summary>
        public static string ssPlatform { get; set; }

        public static string SQEncode(string s)
        {
            if (!string.IsNullOrEmpty(ssPlatform) && !ssPlatform.StartsWith("win", StringComparison.OrdinalIgnoreCase))
            {
                s = s.Replace('\\', '/');
            }
            return Uri.EscapeDataString(s);
        }

        public static string SQDecode(string s)
        {
            return Uri.UnescapeDataString(s);
        }

        /// <summary>
        /// Decodes a URL-encoded string, where '+' stands for a space.
        /// </summary>
        public static string urlDecode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
