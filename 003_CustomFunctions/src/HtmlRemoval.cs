using System.Text.RegularExpressions;

namespace CustomFunctions
{
    public static class HtmlRemoval
    {
        private static readonly Regex tags = new Regex("<[^>]*>", RegexOptions.Compiled);

        /// <summary>
        /// Removes every HTML tag and keeps the text between them.
        /// </summary>
        public static string StripTagsRegexCompiled(string source)
        {
            return tags.Replace(source, string.Empty);
        }
    }
}
