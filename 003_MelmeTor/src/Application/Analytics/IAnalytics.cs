using System;

namespace MelmeTor.Application.Analytics
{
    /// <summary>
    /// Receiver of usage events: Identify describes the user, Track records an event, Alias joins
    /// an earlier user id to the current one.
    /// </summary>
    public interface IAnalytics
    {
        void Identify(AnalyticsEvent e);
        void Track(AnalyticsEvent e);
        void Alias(String previousId);
    }
}
