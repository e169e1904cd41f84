/*
 * Command that runs a BuilderGenerator for the builder tree containing the given node, then hides
 * the builder document view.
 */
using MelmeTor.Model.Commands;
using CalvaTia.Builder.Models;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Builder.Commands
{
    public class CommandBuilderGenerate : CommandCustomBase
    {
        private BuilderNodeBase _parent;
        private ViewRegistry _viewRegistry;

        public CommandBuilderGenerate(Container container, BuilderNodeBase parent) : base(container, IconId.Empty)
        {
            Parent = parent;
            // Fills the injected ViewRegistry, which ExecuteCore needs to hide the view.
            Container.ResolveDependencies(this);
        }

        public BuilderNodeBase Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        protected override void ExecuteCore(object parameter)
        {
            // Generation starts from the nearest BuilderNodeRoot above Parent, so any node in the
            // tree can be passed, and it finishes before the view is hidden.
            Container.Factory.Create<BuilderGenerator>(Container, Parent.ParentOfType<BuilderNodeRoot>()).Run();
			ViewRegistry.Hide(typeof(BuilderDocument));
        }

        [Inject]
        public ViewRegistry ViewRegistry
        {
            get { return _viewRegistry; }
            set { _viewRegistry = value; }
        }
    }
}
