/*
 * Dismisses the registration pane while flagging registration as done. It sets the shared
 * DocObj<bool> passed in at construction to true, then, if a window is active, hides the big pane
 * by setting its IsPaneVisible value to false.
 */
namespace CalvaTia.Limitations.Commands
{
    using CalvaTia.WindowManagement.Models;
    using MelmeTor;
    using MelmeTor.Application.Preferences;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    public class CommandPostponeRegistration : CommandCustomBase
    {
        #region Private Fields

        private DocObj<bool> _isRegistered;

        #endregion Private Fields

        #region Public Constructors

        public CommandPostponeRegistration(Container container, DocObj<bool> isRegistered)
            : base(container)
        {
            IsRegistered = isRegistered;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override void ExecuteCore(object parameter)
        {
            // The flag is set first and whether or not a window is active, so anything else
            // holding this DocObj sees the change even when no pane gets hidden.
            IsRegistered.Value = true;

            var wc = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            if (wc.IsNotNull())
            {
                wc.PaneBySize(PaneSize.Big).IsPaneVisible.Value = false;
            }
        }

        #endregion Protected Methods

        #region Private Properties

        private DocObj<bool> IsRegistered
        {
            get { return _isRegistered; }
            set { _isRegistered = value; }
        }

        #endregion Private Properties
    }
}
