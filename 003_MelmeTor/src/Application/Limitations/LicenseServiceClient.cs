/*
 * Sends one license query through a new ILicenseService channel from the shared WebServiceFactory.
 * The using block disposes that channel when the call returns or throws.
 */
using System.ServiceModel;
using MelmeTor.Application.Online;

namespace MelmeTor.Application.Limitations
{
    public class LicenseServiceClient : ILicenseService
    {
        public LicenseServiceClient()
        {
        }

       public LicenseServiceResponse QueryLicense(LicenseServiceArgument arg)
        {
            using (var client = Patterns.Singleton<WebServiceFactory>.Instance.CreateClient<ILicenseService>())
            {
                return client.Channel.QueryLicense(arg);
            }
        }
    }
}
