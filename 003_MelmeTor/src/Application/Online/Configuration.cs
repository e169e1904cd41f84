/*
 * Static settings for locating the online services: production mode, a host taken from an
 * environment variable, and port 443, combined into HTTPS service URLs.
 */
using System;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Online
{
    public class Configuration
    {
        public static ConfigurationType Config                 { get; set; }
        public static string            DefaultUrl             { get; set; }
        public static int               DefaultPort            { get; set; }

        /// <summary>
        /// Environment setting naming the licence server host; unset, the reserved name
        /// "licenceserver.example" is used, which resolves nowhere.
        /// </summary>
        public const string             LICENCE_SERVER_SETTING = "MELMETOR_LICENCE_SERVER";

        static Configuration()
        {
            Config      = ConfigurationType.Production;
            DefaultUrl  = Environment.GetEnvironmentVariable(LICENCE_SERVER_SETTING) ?? "licenceserver.example";
            DefaultPort = 443;
        }

        /// <summary>
        /// Reads the properties on every call, so later assignments take effect. For example,
        /// service "LicenceService" with the defaults gives scheme https, host DefaultUrl, port 443
        /// and path LicenceService.svc.
        /// </summary>
        public static string CreateWebServiceUrl(string service)
        {
            return String.Format("https://{0}:{1}/{2}.svc", DefaultUrl, DefaultPort, service);
        }
    }
}
