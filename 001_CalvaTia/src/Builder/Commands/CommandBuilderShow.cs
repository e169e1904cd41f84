/*
 * Command that opens a new builder window each time it runs, creating a fresh BuilderDocument and
 * showing it through the injected ViewRegistry.
 */
using MelmeTor.Model.Commands;
using CalvaTia.Builder.Models;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Builder.Commands
{
    public class CommandBuilderShow : CommandCustomBase
    {
        private ViewRegistry _viewRegistry;

        public CommandBuilderShow(Container container) : base(container, new IconId("Builder"))
        {
            // Fills the injected ViewRegistry, which must be set before ExecuteCore runs.
            Container.ResolveDependencies(this);
        }

        protected override void ExecuteCore(object parameter)
        {
            ViewRegistry.Show(Container.Factory.Create<BuilderDocument>(Container), WindowShowMode.CreateNew);
        }

        [Inject]
        public ViewRegistry ViewRegistry
        {
            get { return _viewRegistry; }
            set { _viewRegistry = value; }
        }
    }
}
