// Stand-in for the retired Amazon product advertising web service client (MP3db.AmazonWebService).
namespace MP3db.AmazonWebService
{
    public class ItemSearchRequest
    {
        public string[] ResponseGroup;
        public string SearchIndex;
        public string Artist;
        public string Title;
    }
}
