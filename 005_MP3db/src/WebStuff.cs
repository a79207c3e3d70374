using System;
using System.Net;
using System.Text;

namespace MP3db
{
    /// <summary>
    /// Fetches a web page as text.
    /// </summary>
    public static class WebStuff
    {
        /// <summary>
        /// The page at url; on failure "" with the reason in error (error is "" on success).
        /// </summary>
        public static string GetWebContent(string url, out string error)
        {
            error = "";
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    return client.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return "";
            }
        }
    }
}
