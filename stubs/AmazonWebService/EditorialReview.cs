// Stand-in for the retired Amazon product advertising web service client (MP3db.AmazonWebService).
namespace MP3db.AmazonWebService
{
    public class EditorialReview
    {
        public string Source;
        public string Content;
    }
}
