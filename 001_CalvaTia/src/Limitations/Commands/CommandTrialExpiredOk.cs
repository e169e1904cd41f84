/*
 * A command that does nothing when executed; whatever effect choosing it has comes only from
 * handlers attached to its events.
 */
namespace CalvaTia.Limitations.Commands
{
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public class CommandTrialExpiredOk : CommandCustomBase
    {
        #region Public Constructors

        public CommandTrialExpiredOk(Container container)
            : base(container)
        { }

        #endregion Public Constructors

        #region Protected Methods

        protected override void ExecuteCore(object value)
        {
        }

        #endregion Protected Methods
    }
}
