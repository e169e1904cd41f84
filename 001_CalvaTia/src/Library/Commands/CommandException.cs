namespace CalvaTia.Library.Commands
{
    using System;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    /// <summary>
    /// Shows the details of the exception it is executed with (the parameter) to the user.
    /// </summary>
    public class CommandException : CommandCustomBase
    {
        public CommandException(Container container) : base(container)
        {
        }

        protected override void ExecuteCore(object value)
        {
            var exception = value as Exception;
            if (exception != null)
                Logger.LogExceptionUI(exception);
        }
    }
}
