/*
 * Static front for logging: each call forwards to Instance, a replaceable ILogger that starts as a
 * SinkLogger. LogExceptionToDesktop also writes an exception report to a text file on the user's
 * desktop, through Execute.Call in NeverFailLogExceptions mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using MelmeTor.Extensions;

namespace MelmeTor.Logging
{

    public static partial class Logger
    {
        static Logger()
        {
            Instance = new SinkLogger();
        }

        /// <summary>
        /// Replacing Instance redirects every later call made through these static methods.
        /// </summary>
        public static ILogger Instance { get; set; }


        public static void LogException(Exception ex)
        {
            Instance.LogException(ex);
        }

        public static void LogExceptionUI(Exception ex)
        {
            Instance.LogExceptionUI(ex);
        }

        public static void Debug(object obj)
        {
            Instance.Debug(obj);
        }

        public static void Debug(string message, params object[] args)
        {
            Instance.Debug(message, args);
        }

        public static void LogExceptionToDesktop(Exception ex, string fileName)
        {
            Execute.Call(() =>
                {
                    // Without a fileName, the executing assembly's name is used, giving
                    // %USERPROFILE%\Desktop\<name>_Exception.txt.
                    var debugFileName = fileName ?? Assembly.GetExecutingAssembly().GetName().Name;
                    var desktopText = String.Format(@"{0}\Desktop\{1}_Exception.txt",
                                                    Environment.GetEnvironmentVariable("USERPROFILE"),
                                                    debugFileName);

                    var debugInfo = new FileInfo(desktopText);

                    // Any earlier report at that path is deleted, so the file holds only this
                    // run's output.
                    if (debugInfo.Exists)
                        debugInfo.Delete();

                    using (var stream = debugInfo.CreateText())
                    using (new LogScope(new SinkLogger(stream)))
                    {
                        WriteException(stream, ex);
                        Instance.Debug("--------------------"); Environment.NewLine.ForEachPrint(stream.Write);
                        WriteException(stream, ex);
                    }
                }, Execute.Mode.NeverFailLogExceptions);
        }

        /// <summary>
        /// Writes the type name and message on one line, then the stack trace only when there is
        /// one; an exception that was never thrown, for example, has none.
        /// </summary>
        private static void WriteException(TextWriter stream, Exception ex)
        {
            stream.WriteLine(ex.GetType().Name + ": " + ex.Message);
            if (!string.IsNullOrEmpty(ex.StackTrace))
                stream.WriteLine(ex.StackTrace);
        }

    }
}
