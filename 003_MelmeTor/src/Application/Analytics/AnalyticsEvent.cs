using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Application.Analytics
{
    /// <summary>
    /// One usage event: a name and its properties. LogEntry marks an event that is recorded even
    /// while analytics is switched off (such as switching it off).
    /// </summary>
    public class AnalyticsEvent
    {
        public AnalyticsEvent(String name)
            : this(name, null)
        {
        }

        public AnalyticsEvent(String name, Dictionary<String, String> properties)
            : this(name, properties, false)
        {
        }

        public AnalyticsEvent(String name, Dictionary<String, String> properties, Boolean logEntry)
        {
            Name = name;
            Properties = properties == null
                ? new Dictionary<String, Object>()
                : properties.ToDictionary(pair => pair.Key, pair => (Object)pair.Value);
            LogEntry = logEntry;
        }

        public String Name { get; private set; }
        public Dictionary<String, Object> Properties { get; private set; }
        public Boolean LogEntry { get; set; }

        /// <summary>
        /// How often sending this event has failed before.
        /// </summary>
        public Int32 NumTimesFailed { get; set; }
    }
}
