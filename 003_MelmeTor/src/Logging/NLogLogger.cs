using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MelmeTor.Application.Deployment;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace MelmeTor.Logging
{
    /// <summary>
    /// ILogger over NLog. Init writes to "name.log" in AppInfo.AppDataPath (AppInfo.Init must run
    /// first) and makes the new logger Logger.Instance.
    /// </summary>
    public class NLogLogger : LoggerBase
    {
        /// <summary>
        /// Log files not written for this many days are deleted by Cleanup.
        /// </summary>
        public static readonly int KEEP_LOG_DAYS = 14;
        public static readonly long MAX_LOG_BYTES = 10 * 1024 * 1024;

        private const string LAYOUT = "${longdate} ${level:uppercase=true} [${threadid}] ${message}${onexception:${newline}${exception:format=tostring}}";

        public NLogLogger(NLog.Logger logger)
        {
            NLogger = logger;
        }

        public NLog.Logger NLogger { get; private set; }

        public static void Init(Assembly assembly)
        {
            Init(assembly.GetName().Name);
        }

        /// <summary>
        /// Used by BasicApplication with its first command line argument: only the argument's file
        /// name (without extension) names the log, so no path given there is ever written to. Null
        /// or empty uses the name of AppInfo.Assembly.
        /// </summary>
        public static void Bootstrap(string logName)
        {
            Init(string.IsNullOrEmpty(logName) ? AppInfo.Assembly.GetName().Name : Path.GetFileNameWithoutExtension(logName));
        }

        private static void Init(string name)
        {
            var config = new LoggingConfiguration();
            var file = new FileTarget("file")
            {
                FileName = Path.Combine(AppInfo.AppDataPath, name + ".log"),
                Layout = LAYOUT,
                ArchiveAboveSize = MAX_LOG_BYTES,
                MaxArchiveFiles = 2,
                KeepFileOpen = false,
            };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, file);
            LogManager.Configuration = config;

            Logger.Instance = new NLogLogger(LogManager.GetLogger(name));
        }

        /// <summary>
        /// Also writes every message to the console, as the command line program does.
        /// </summary>
        public void InitLoggerConsole()
        {
            var config = LogManager.Configuration ?? new LoggingConfiguration();
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, new ConsoleTarget("console") { Layout = "${message}" });
            // Assigning again makes NLog apply the added rule.
            LogManager.Configuration = config;
        }

        /// <summary>
        /// Deletes the *.log files in the folder that were not written for KEEP_LOG_DAYS days. A
        /// missing folder is no error; a file in use is left in place.
        /// </summary>
        public static void Cleanup(string path)
        {
            if (!Directory.Exists(path))
                return;

            var limit = DateTime.UtcNow.AddDays(-KEEP_LOG_DAYS);
            foreach (var file in new DirectoryInfo(path).GetFiles("*.log").Where(f => f.LastWriteTimeUtc < limit))
            {
                try
                {
                    file.Delete();
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        protected override void Write(LogLevel level, string text, Exception ex)
        {
            // The text is already formatted; NLog gets no parameters, so braces stay as they are.
            NLogger.Log(new LogEventInfo(level, NLogger.Name, null, text, null, ex));
        }
    }
}
