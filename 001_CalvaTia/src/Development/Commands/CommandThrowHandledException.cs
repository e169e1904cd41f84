/*
 * Command that throws an InvalidProgramException through ThrowUtils on the thread running the
 * command. The exception leaves ExecuteCore and reaches whatever invoked the command.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Throws an exception on the calling thread
    /// </summary>
    public class CommandThrowHandledException : CommandCustomBase
    {
        #region Constructor

        public CommandThrowHandledException(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        protected override void ExecuteCore(object value)
        {
            ThrowUtils.Throw<System.InvalidProgramException>("Handled exception triggered");
        }

        #endregion
    }
}
