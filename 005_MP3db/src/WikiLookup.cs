using System;
using System.Web;
using System.Xml;

namespace MP3db
{
    /// <summary>
    /// Looks up Wikipedia pages about an artist's work.
    /// </summary>
    public static class WikiLookup
    {
        public static string WikiHost = "https://en.wikipedia.org";

        public static string PageUrl(string pageTitle)
        {
            return WikiHost + "/wiki/" + HttpUtility.UrlEncode(pageTitle.Replace(' ', '_')).Replace("%2f", "/");
        }

        /// <summary>
        /// Pages found searching for the artist with the title; none when the search cannot be made.
        /// </summary>
        public static WikiPageCollection PageLinks(string artist, string title)
        {
            WikiPageCollection pages = new WikiPageCollection();
            string query = string.Format("{0}/w/api.php?action=query&list=search&format=xml&srlimit=5&srsearch={1}",
                WikiHost, HttpUtility.UrlEncode("\"" + artist + "\" " + title));
            string error;
            string xml = WebStuff.GetWebContent(query, out error);
            if (error != "")
                return pages;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode p in doc.GetElementsByTagName("p"))
            {
                pages.Add(new WikiPage() { PageTitle = p.Attributes["title"].Value, Snippet = p.Attributes["snippet"] == null ? "" : p.Attributes["snippet"].Value });
            }
            return pages;
        }
    }
}
