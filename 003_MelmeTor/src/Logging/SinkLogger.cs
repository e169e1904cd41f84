/*
 * Builds one text line per entry, a local timestamp, the upper-cased level and the text, adds the
 * exception's stack trace when there is one, and writes it under a lock shared by all calls on
 * this instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using NLog;

namespace MelmeTor.Logging
{
    /// <summary>
    /// Writes each line to a TextWriter, or to System.Diagnostics.Trace when none is given (the
    /// start-up logger before NLogLogger.Init).
    /// </summary>
    public class SinkLogger : LoggerBase
    {
        private readonly TextWriter writer;
        private readonly object sync = new object();

        /// <summary>
        /// Leaves writer null, which sends every line to Trace.
        /// </summary>
        public SinkLogger()
        {
        }

        public SinkLogger(TextWriter writer)
        {
            this.writer = writer;
        }

        protected override void Write(LogLevel level, string text, Exception ex)
        {
            // An Info entry "started" gives "14:03:07.125 INFO started".
            var line = string.Format("{0:HH:mm:ss.fff} {1} {2}", DateTime.Now, level.Name.ToUpperInvariant(), text);
            // Only the stack trace is added, not the exception's message.
            if (ex != null && !string.IsNullOrEmpty(ex.StackTrace))
                line += Environment.NewLine + ex.StackTrace;

            // Keeps lines from concurrent calls from mixing on one writer.
            lock (sync)
            {
                if (writer != null)
                    writer.WriteLine(line);
                else
                    Trace.WriteLine(line);
            }
        }
    }
}
