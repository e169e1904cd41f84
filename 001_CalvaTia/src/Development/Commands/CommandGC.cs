/*
 * Command that, when executed, calls the framework's two-pass garbage collection helper. It
 * ignores its parameter and has no precondition of its own.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Forces gc
    /// </summary>
    public class CommandGC : CommandCustomBase
    {
        #region Constructor

        public CommandGC(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        protected override void ExecuteCore(object value)
        {
            Utils.TwoPassGC();
        }

        #endregion
    }
}
