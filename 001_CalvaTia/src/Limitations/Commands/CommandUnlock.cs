/*
 * Opens the unlock view: on execution it fetches the active window context from WindowManagement
 * and, if one exists, shows a newly created PaneUnlock in its big pane, so each run gets a fresh
 * pane; with no active window nothing happens.
 */
namespace CalvaTia.Limitations.Commands
{
    using CalvaTia.Limitations.Models;
    using CalvaTia.WindowManagement.Models;
    using MelmeTor;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public class CommandUnlock : CommandCustomBase
    {
        #region Public Constructors

        public CommandUnlock(Container container)
            : base(container)
        { }

        #endregion Public Constructors

        #region Protected Methods

        protected override void ExecuteCore(object parameter)
        {
            var wc = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            if (wc.IsNotNull())
            {
                wc.ShowView(PaneSize.Big, new PaneUnlock(Container));
            }
        }

        #endregion Protected Methods
    }
}
