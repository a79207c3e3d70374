using System.Text.RegularExpressions;

namespace MP3db
{
    /// <summary>
    /// Role attributes are the bracketed parts of a name that say what a person did,
    /// e.g. "Yo-Yo Ma (cello)" or "Karajan [conductor]".
    /// </summary>
    public static class RoleAttributes
    {
        private static readonly Regex roles = new Regex(@"\s*(\([^)]*\)|\[[^\]]*\])", RegexOptions.Compiled);

        /// <summary>
        /// The name without its role attributes, e.g. "Yo-Yo Ma (cello)" gives "Yo-Yo Ma".
        /// </summary>
        public static string Strip(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            return roles.Replace(name, "").Trim();
        }
    }
}
