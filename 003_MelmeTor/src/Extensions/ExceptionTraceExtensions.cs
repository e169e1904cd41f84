using System;
using MelmeTor.Logging;

namespace MelmeTor.Extensions
{
    public static class ExceptionTraceExtensions
    {
        /// <summary>
        /// Writes the exception, with its stack trace, to the debug log only: for failures that
        /// are expected and handled, which the error log should not report.
        /// </summary>
        public static void TraceToDebugLog(this Exception exception)
        {
            Logger.Debug((object)exception.ToString());
        }
    }
}
