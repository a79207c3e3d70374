// Stand-in for the retired Amazon product advertising web service client (MP3db.AmazonWebService).
namespace MP3db.AmazonWebService
{
    /// <summary>
    /// The items found for one request, and the errors the request met.
    /// </summary>
    public class Items
    {
        public class Error
        {
            public string Message;
        }

        public class RequestInfo
        {
            public Error[] Errors;
        }

        public RequestInfo Request;
        public Item[] Item;
    }
}
