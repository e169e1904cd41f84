/*
 * Closes the view shown in the big pane of the active window: it asks WindowManagement for the
 * active window context and, when there is one, calls HideView on its big pane; with no active
 * window it does nothing.
 */
namespace CalvaTia.Limitations.Commands
{
    using CalvaTia.WindowManagement.Models;
    using MelmeTor;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public class CommandPaneOK : CommandCustomBase
    {
        #region Public Constructors

        public CommandPaneOK(Container container)
            : base(container)
        { }

        #endregion Public Constructors

        #region Protected Methods

        protected override void ExecuteCore(object parameter)
        {
            var wc = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            if (wc.IsNotNull())
            {
                wc.PaneBySize(PaneSize.Big).HideView();
            }
        }

        #endregion Protected Methods
    }
}
