/*
 * Talks to ILicenseService3 with string-keyed dictionaries instead of data contracts, opening a
 * new channel from the shared WebServiceFactory for each call and disposing it afterwards.
 * CreateArgs builds the request dictionary from stored preferences, the CPU id, the user id and
 * the machine name. QueryPreferences hands off to PreferencesServiceClient with the installed
 * product's id. Container comes from Base and supplies the preferences and the factory used here.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Online;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Os;

namespace MelmeTor.Application.Limitations
{
    public class LicenseServiceClient3 : Base, ILicenseService3
    {
        public LicenseServiceClient3(Container container) : base(container)
        {
        }

      public Dictionary<string, object> QueryLicense(Dictionary<string,object> args)
        {
            using (var client = Patterns.Singleton<WebServiceFactory>.Instance.CreateClient<ILicenseService3>())
            {
                return client.Channel.QueryLicense(args);
            }
        }

        public Dictionary<string, object> RequestLicense(Dictionary<string, object> args)
        {
            using (var client = Patterns.Singleton<WebServiceFactory>.Instance.CreateClient<ILicenseService3>())
            {
                return client.Channel.RequestLicense(args);
            }
        }

        /// <summary>
        /// The preferences set online for this installation's product; empty when there are none
        /// or the preferences service cannot be reached.
        /// </summary>
        public Dictionary<string, object> QueryPreferences()
        {
            var product = MelmeTor.Application.Deployment.AppInfo.Product;
            // When there is no product info, the id passed on is null.
            return new PreferencesServiceClient().QueryPreferences(Container, product == null ? null : product.Id);
        }

        public Dictionary<string, object> CreateArgs()
        {
            // Email falls back to an empty string when no preference is stored.
            var args = new Dictionary<string, object>() {
                { LicenseService3Consts.KEY_EMAIL, Container.ComponentByType<AppPreferences>().Get<string>(LicenseService3Consts.KEY_EMAIL, string.Empty)},
                { LicenseService3Consts.KEY_CPU_ID, CpuId.GetCPUId(Container)},
                { LicenseService3Consts.KEY_USER_ID, Container.Factory.Create<UserIdExtractor>(Container).UserId()},
                { LicenseService3Consts.KEY_MACHINE_NAME, System.Environment.MachineName},
            };
            // The configuration entry is added only when a non-empty value is stored; otherwise
            // the key is absent rather than empty.
            var configValue = Container.ComponentByType<AppPreferences>().Get<string>(LicenseService3Consts.KEY_CONFIGURATION, string.Empty);
            if (!string.IsNullOrEmpty(configValue))
            {
                args[LicenseService3Consts.KEY_CONFIGURATION] = configValue;
            }
            return args;
        }
    }
}
