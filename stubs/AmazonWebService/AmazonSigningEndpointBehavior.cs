// Stand-in for the retired Amazon product advertising web service client (MP3db.AmazonWebService).
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace MP3db.AmazonWebService
{
    /// <summary>
    /// Holds the keys requests were signed with; no request is sent any more, so nothing is signed.
    /// </summary>
    public class AmazonSigningEndpointBehavior : IEndpointBehavior
    {
        public string AccessKeyId;
        public string SecretKey;

        public AmazonSigningEndpointBehavior(string accessKeyId, string secretKey)
        {
            AccessKeyId = accessKeyId;
            SecretKey = secretKey;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }
        public void Validate(ServiceEndpoint endpoint) { }
    }
}
