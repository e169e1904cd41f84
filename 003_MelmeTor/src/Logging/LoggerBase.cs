using System;
using System.Threading;
using NLog;

namespace MelmeTor.Logging
{
    /// <summary>
    /// Shared part of the loggers: formatting, indentation (per thread, two spaces a level) and the
    /// exception layout. Subclasses only write the finished line.
    /// </summary>
    public abstract class LoggerBase : ILogger
    {
        private readonly ThreadLocal<int> indent = new ThreadLocal<int>(() => 0);

        protected abstract void Write(LogLevel level, string text, Exception ex);

        public void Debug(object obj)                            { Write(LogLevel.Debug, Indented(Convert.ToString(obj)), null); }
        public void Debug(string message, params object[] args)  { Write(LogLevel.Debug, Indented(Format(message, args)), null); }
        public void Info(string message, params object[] args)   { Write(LogLevel.Info, Indented(Format(message, args)), null); }
        public void Error(Exception ex, string message)          { Write(LogLevel.Error, Indented(message), ex); }
        public void LogException(Exception ex)                   { Write(LogLevel.Error, Indented(Describe(ex)), ex); }
        public void LogException(Exception ex, string description) { Write(LogLevel.Error, Indented(description + ": " + Describe(ex)), ex); }
        public void LogExceptionUI(Exception ex)                 { Write(LogLevel.Error, Indented("UI: " + Describe(ex)), ex); }

        public void IncIndent() { indent.Value++; }
        // Never below zero, so an unpaired DecIndent cannot break later lines.
        public void DecIndent() { indent.Value = System.Math.Max(0, indent.Value - 1); }

        private string Indented(string text)
        {
            return new string(' ', indent.Value * 2) + text;
        }

        /// <summary>
        /// Without arguments the message is taken as it is, braces included. A message that is not a
        /// composite format (such as a named template "{name}") keeps its text and lists the
        /// arguments after it instead of throwing.
        /// </summary>
        public static string Format(string message, object[] args)
        {
            if (args == null || args.Length == 0)
                return message;
            try
            {
                return string.Format(message, args);
            }
            catch (FormatException)
            {
                return message + " [" + string.Join(", ", args) + "]";
            }
        }

        private static string Describe(Exception ex)
        {
            return ex == null ? "(null exception)" : ex.GetType().Name + ": " + ex.Message;
        }
    }
}
