using System;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace MelmeTor.Application.Messages
{
    /// <summary>
    /// A message about a failure: its command (the context) is run with the exception as
    /// parameter.
    /// </summary>
    public class ExceptionMessage : TextMessage
    {
        public ExceptionMessage(Container container, CommandBase command, LocalizedText title, LocalizedText text, Exception exception, object source)
            : base(container, null, title, text, source, null, command)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}

namespace MelmeTor.Extensions
{
    public static class MessageDisplayExtensions
    {
        /// <summary>
        /// Shows an ExceptionMessage for the exception.
        /// </summary>
        public static void AddMessage(this MessageDisplay display, CommandBase command, LocalizedText title, LocalizedText text, Exception exception, object source)
        {
            display.AddMessage(new ExceptionMessage(display.Container, command, title, text, exception, source));
        }
    }
}
