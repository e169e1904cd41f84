using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;

namespace MelmeTor.Application.Analytics
{
    /// <summary>
    /// Reports exceptions that nothing caught as usage events, through the container's IAnalytics
    /// component, while analytics is enabled. The custom properties go with every report.
    /// </summary>
    public class ExceptionAnalytics : Base
    {
        public const string EVENT_EXCEPTION = "application_exception";

        public ExceptionAnalytics(Container container) : base(container)
        {
            CustomProperties = new Dictionary<string, string>();
        }

        public DocObj<bool> Enabled { get; private set; }

        public Dictionary<string, string> CustomProperties { get; private set; }

        public bool IsAttached { get; private set; }

        public void Init(DocObj<bool> enabled)
        {
            Enabled = enabled;
            if (!IsAttached)
            {
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
                IsAttached = true;
            }
        }

        public void Exit()
        {
            if (IsAttached)
            {
                AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
                IsAttached = false;
            }
        }

        /// <summary>
        /// Later values replace earlier ones of the same name.
        /// </summary>
        public void SetCustomProperties(Dictionary<string, string> properties)
        {
            foreach (var pair in properties)
                CustomProperties[pair.Key] = pair.Value;
        }

        void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Report(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Sends one event naming the exception's type and message; nothing is sent while analytics
        /// is disabled, or when no IAnalytics component exists.
        /// </summary>
        public virtual void Report(Exception exception)
        {
            if (exception == null || Enabled == null || !Enabled.Value)
                return;
            var analytics = Container.AllComponents().OfType<IAnalytics>().FirstOrDefault();
            if (analytics == null)
                return;
            var properties = new Dictionary<string, string>(CustomProperties);
            properties["type"] = exception.GetType().FullName;
            properties["message"] = exception.Message;
            Execute.Call(() => analytics.Track(new AnalyticsEvent(EVENT_EXCEPTION, properties)), Execute.Mode.NeverFailLogExceptions);
        }
    }
}
