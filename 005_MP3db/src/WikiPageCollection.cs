using System.Collections.Generic;

namespace MP3db
{
    /// <summary>
    /// Wikipedia search hits in the order found.
    /// </summary>
    public class WikiPageCollection : List<WikiPage>
    {
    }
}
