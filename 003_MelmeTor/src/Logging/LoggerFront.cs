using System;
using MelmeTor.Application.Deployment;

namespace MelmeTor.Logging
{
    /// <summary>
    /// The remaining static forwards to Logger.Instance, and the values that log lines name.
    /// </summary>
    public static partial class Logger
    {
        public static void Info(string message, params object[] args)
        {
            Instance.Info(message, args);
        }

        public static void LogException(Exception ex, string description)
        {
            Instance.LogException(ex, description);
        }

        public static void Error(Exception ex, string message)
        {
            Instance.Error(ex, message);
        }

        public static void ErrorException(string message, Exception ex)
        {
            Instance.Error(ex, message);
        }

        /// <summary>
        /// Version of the running application; empty before AppInfo.Init.
        /// </summary>
        public static string AppVersion
        {
            get { return ReferenceEquals(AppInfo.CurrentVersion, null) ? string.Empty : AppInfo.CurrentVersion.ToString(); }
        }

        /// <summary>
        /// The system the application runs on, e.g. "Microsoft Windows NT 10.0.19045.0 (64 bit)".
        /// </summary>
        public static string SourceSystem
        {
            get { return string.Format("{0} ({1} bit)", Environment.OSVersion, IntPtr.Size * 8); }
        }
    }
}
