/*
 * Command that throws an InvalidProgramException on a newly started thread. Nothing on that thread
 * catches it, so it takes .NET's unhandled-exception path, which by default ends the process.
 */
using System;
using System.Threading;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Throws an exception on a separate thread
    /// </summary>
    public class CommandThrowUnhandledException : CommandCustomBase
    {
        #region Constructor

        public CommandThrowUnhandledException(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods
        protected override void ExecuteCore(object value)
        {
            var thread = new Thread(() => ThrowUtils.Throw<System.InvalidProgramException>("Unhandled exception triggered"));
            // ExecuteCore returns right after Start without waiting for the thread.
            thread.Start();
        }

        #endregion
    }
}
