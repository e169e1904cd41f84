/*
 * A WCF client whose Channel is public and virtual, so callers and test doubles can reach or
 * replace the service proxy.
 */
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.ServiceModel.Channels;

namespace MelmeTor.Application.Online
{
    public class WebServiceClient<TService> : ClientBase<TService>, IWebServiceClient<TService> where TService : class
    {
        /// <summary>
        /// Uses a basic HTTP binding and a fixed licence service endpoint.
        /// </summary>
        public WebServiceClient() : base(new BasicHttpBinding(), new EndpointAddress("https://licenceserver.example/service/LicenceService.svc")) {}
        public WebServiceClient(Binding binding, EndpointAddress endpoint) : base(binding, endpoint) {}

        public new virtual TService Channel                                 { get { return base.Channel; } }
    }
}
