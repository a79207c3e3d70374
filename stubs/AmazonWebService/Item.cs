// Stand-in for the retired Amazon product advertising web service client (MP3db.AmazonWebService).
namespace MP3db.AmazonWebService
{
    public class Item
    {
        public class ImageInfo
        {
            public string URL;
        }

        public class Price
        {
            public string FormattedPrice;
        }

        public class Attributes
        {
            public string[] Artist;
            public string Title;
            public Price ListPrice;
        }

        public class Offers
        {
            public Price LowestNewPrice;
        }

        public class SimilarProduct
        {
            public string ASIN;
        }

        public string ASIN;
        public string DetailPageURL;
        public ImageInfo SmallImage;
        public ImageInfo MediumImage;
        public ImageInfo LargeImage;
        public Attributes ItemAttributes;
        public Offers OfferSummary;
        public SimilarProduct[] SimilarProducts;
        public TracksDisc[] Tracks;
        public EditorialReview[] EditorialReviews;
        public CustomerReviews CustomerReviews;
    }
}
