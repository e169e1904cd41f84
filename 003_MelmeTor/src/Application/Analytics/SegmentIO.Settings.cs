using System;
using System.Text;
using MelmeTor.Application.Preferences;

namespace MelmeTor.Application.Analytics
{
    public partial class SegmentIO
    {
        /// <summary>
        /// Preference holding the address of the analytics service (scheme and host, no trailing
        /// slash). Unset, the requests have no host and fail before any connection.
        /// </summary>
        public static readonly string PREFERENCE_SERVICE_URL = "AnalyticsServiceUrl";

        private String ServiceUrl
        {
            get { return Container.ComponentByType<AppPreferences>().GetOrElse(PREFERENCE_SERVICE_URL, String.Empty).TrimEnd('/'); }
        }

        /// <summary>
        /// The write key as basic authentication user name with an empty password, base64.
        /// </summary>
        private String GetEncodedWriteKey()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(this.writeKey + ":"));
        }
    }
}
