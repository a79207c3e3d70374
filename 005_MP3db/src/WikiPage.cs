namespace MP3db
{
    /// <summary>
    /// One Wikipedia search hit.
    /// </summary>
    public class WikiPage
    {
        public string PageTitle;
        public string Snippet;
    }
}
