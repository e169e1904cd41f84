using System;
using System.Linq;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;

namespace MelmeTor.Application.Analytics
{
    /// <summary>
    /// The anonymous id that usage events are sent under: made once, at random, and kept in the
    /// preferences, so it stays the same from run to run.
    /// </summary>
    public static class AnalyticsUserId
    {
        public static readonly string PREFERENCE_ANALYTICS_USER_ID = "PREFERENCE_ANALYTICS_USER_ID";

        /// <summary>
        /// The stored id; the first call stores a new one. Without preferences a new id is made
        /// each time and kept nowhere.
        /// </summary>
        public static string Id(Container container)
        {
            var preferences = container.AllComponents().OfType<AppPreferences>().FirstOrDefault();
            var id = preferences == null ? null : preferences.Get(PREFERENCE_ANALYTICS_USER_ID, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                if (preferences != null)
                    preferences.Set(PREFERENCE_ANALYTICS_USER_ID, id);
            }
            return id;
        }
    }
}
