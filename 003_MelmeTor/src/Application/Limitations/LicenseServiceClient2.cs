/*
 * Forwards query and request calls to ILicenseService2. Each call opens its own channel from the
 * shared WebServiceFactory and disposes it afterwards, so no channel state carries over between
 * calls.
 */
using System.ServiceModel;
using MelmeTor.Application.Online;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Limitations
{
    public class LicenseServiceClient2 : ILicenseService2
    {
        public LicenseServiceClient2()
        {
        }

       public LicenseServiceResponse2 QueryLicense(LicenseServiceArgument2 arg)
        {
            using (var client = Singleton<WebServiceFactory>.Instance.CreateClient<ILicenseService2>())
            {
                return client.Channel.QueryLicense(arg);
            }
        }

        public LicenseServiceResponse2 RequestLicense(LicenseServiceArgument2 arg)
        {
            using (var client = Patterns.Singleton<WebServiceFactory>.Instance.CreateClient<ILicenseService2>())
            {
                return client.Channel.RequestLicense(arg);
            }
        }
    }
}
