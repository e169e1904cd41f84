/*
 * Creates WCF clients for service contracts and sets process-wide networking defaults. Init
 * changes ServicePointManager settings that apply to connections opened afterwards, so it belongs
 * before any client is used. CreateClient derives each endpoint from the contract type name
 * through Configuration. It uses the Windows-authenticated HTTPS binding from CreateWSHttpBinding
 * and lets the service impersonate the calling user.
 */
using System.ServiceModel;
using MelmeTor.Patterns;
using MelmeTor.Model;

namespace MelmeTor.Application.Online
{
    public class WebServiceFactory : Singleton<WebServiceFactory>
    {
        public static void Init()
        {
            // The block ORs Tls12 into the existing SecurityProtocol flags, so protocols already
            // enabled stay enabled; for example, Tls|Tls11 becomes Tls|Tls11|Tls12.
            Execute.Call
            (delegate
                {
                    #region - Allow backwards compatibility with TLS1.1 and 1.0 protocols -
                    // With Expect100Continue off, requests send their body at once instead of
                    // first waiting for a 100-Continue reply.
                    System.Net.ServicePointManager.Expect100Continue = false;
                    // Lets the default proxy authenticate with the current user's network
                    // credentials.
                    System.Net.WebRequest.DefaultWebProxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;

                    // Setup our implementation options
                    System.Net.SecurityProtocolType getProtocol = System.Net.SecurityProtocolType.Tls12;

                    // Preserve existing and add our chosen options
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.ServicePointManager.SecurityProtocol | getProtocol;
                    #endregion
                }, Execute.Mode.NeverFailLogExceptions);
        }

        public virtual IWebServiceClient<TService>
                                                CreateClient<TService>() where TService : class
                                                                    {
                                                                        // Drops the first character of the contract name, so
                                                                        // ILicenceService becomes LicenceService and the
                                                                        // path LicenceService.svc. The character is dropped
                                                                        // whatever it is, so contract names must carry a
                                                                        // one-letter prefix.
                                                                        var epAddr = new EndpointAddress(Configuration.CreateWebServiceUrl(typeof(TService).Name.Substring(1)));
                                                                        // Impersonation level Impersonation lets the service
                                                                        // act as the calling Windows user on the service's
                                                                        // own machine.
                                                                        return new WebServiceClient<TService>(CreateWSHttpBinding(), epAddr)
                                                                        {
                                                                            ChannelFactory =
                                                                            {
                                                                                Credentials =
                                                                                {
                                                                                    Windows =
                                                                                    {
                                                                                        AllowedImpersonationLevel   = System.Security.Principal.TokenImpersonationLevel.Impersonation
                                                                                    }
                                                                                }
                                                                            }
                                                                        };
                                                                    }

        /// <summary>
        /// Transport mode means HTTPS carries the security and the client authenticates with its
        /// Windows credentials. WCF uses the Message settings only in the Message and
        /// TransportWithMessageCredential modes.
        /// </summary>
        public System.ServiceModel.Channels.Binding           CreateWSHttpBinding()
                                                                    {
                                                                        // 1024 * 1024 = 1,048,576 bytes, up from the WCF
                                                                        // default of 65,536. Larger responses are rejected
                                                                        // by WCF.
                                                                        return new WSHttpBinding
                                                                        {
                                                                            Security                    =
                                                                            {
                                                                                Mode                    = SecurityMode.Transport,
                                                                                Transport               =
                                                                                {
                                                                                    ClientCredentialType = HttpClientCredentialType.Windows,
                                                                                    ProxyCredentialType = HttpProxyCredentialType.None,
                                                                                    Realm               = string.Empty
                                                                                },
                                                                                Message                 =
                                                                                {
                                                                                    ClientCredentialType=   MessageCredentialType.UserName,
                                                                                    AlgorithmSuite      =   System.ServiceModel.Security.SecurityAlgorithmSuite.Default
                                                                                }
                                                                            },
                                                                            MaxReceivedMessageSize      =   1024 * 1024
                                                                        };
                                                                    }
    }
}
