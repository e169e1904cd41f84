/*
 * A command that starts a license check when executed. It builds a StateCheckLicense through the
 * container's factory from the injected Limitations object and calls Start on it; the command
 * parameter is not used.
 */
namespace CalvaTia.Limitations.Commands
{
    using System.IO;
    using CalvaTia.Library.Index;
    using CalvaTia.Library.Models;
    using CalvaTia.Limitations.Models;
    using MelmeTor.Extensions;
    using MelmeTor.IO;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Security.Cryptography;

    public class CommandCheckLicense : CommandCustomBase
    {
        #region Private Fields

        private Limitations _limitations;

        #endregion Private Fields

        #region Public Constructors

        public CommandCheckLicense(Container container)
            : base(container)
        {
            // Runs in the constructor so that the [Inject]-marked Limitations property is filled
            // before ExecuteCore can read it.
            Container.ResolveDependencies(this);
        }

        #endregion Public Constructors

        #region Public Properties

        [Inject]
        public Limitations Limitations
        {
            get { return _limitations; }
            set { _limitations = value; }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void ExecuteCore(object parameter)
        {
            var state = Container.Factory.Create<StateCheckLicense>(Limitations);

            state.Start();
        }

        #endregion Protected Methods
    }
}
