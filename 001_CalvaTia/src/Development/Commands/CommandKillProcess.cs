/*
 * Command that ends the running process at once through Process.Kill on the current process. No
 * cleanup, finally blocks or disposal get a chance to run.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Kills the running process
    /// </summary>
    public class CommandKillProcess : CommandCustomBase
    {
        #region Constructor

        public CommandKillProcess(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        protected override void ExecuteCore(object value)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        #endregion
    }
}
