// Stand-in for the retired Amazon product advertising web service client (MP3db.AmazonWebService).
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace MP3db.AmazonWebService
{
    /// <summary>
    /// The service is gone: every call answers with an error, as the service did for an item it
    /// could not find, and sends nothing.
    /// </summary>
    public class AWSECommerceServicePortTypeClient : IDisposable
    {
        public const string NotFound = "The Amazon product service is retired: item not found.";

        public class EndpointHolder
        {
            public ServiceEndpoint Endpoint;
        }

        public EndpointHolder ChannelFactory;

        public AWSECommerceServicePortTypeClient(Binding binding, EndpointAddress remoteAddress)
        {
            ChannelFactory = new EndpointHolder() { Endpoint = new ServiceEndpoint(new ContractDescription("AWSECommerceServicePortType"), binding, remoteAddress) };
        }

        private static Items[] NotFoundItems()
        {
            return new Items[] { new Items() { Request = new Items.RequestInfo() { Errors = new Items.Error[] { new Items.Error() { Message = NotFound } } } } };
        }

        public ItemSearchResponse ItemSearch(ItemSearch itemSearch)
        {
            return new ItemSearchResponse() { Items = NotFoundItems() };
        }

        public SimilarityLookupResponse SimilarityLookup(SimilarityLookup similarityLookup)
        {
            return new SimilarityLookupResponse() { Items = NotFoundItems() };
        }

        public void Dispose()
        {
        }
    }
}
