/*
 * Root of the builder tree, owning a single-selection controller and next/previous navigation
 * commands. Selection changes are clamped so the selection cannot move past a node that cannot
 * proceed, and the selected node and its ancestors are marked visited. Child messages saying a
 * node's ability to proceed changed make both commands re-query their enabled state.
 */
using System.ComponentModel;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Builder.Models
{
	public class BuilderNodeRoot : BuilderNodeBase
	{
		private TreeNodeSingleSelectionController<BuilderNodeBase> selection;
		private CommandBase commandNavigateNext;
		private CommandBase commandNavigatePrevious;

		/// <summary>
		/// The selection controller must exist before the navigation commands, which listen to it.
		/// </summary>
		public BuilderNodeRoot(MelmeTor.Model.Container container, string id, BuilderNodeBase[] children)
			: base(container, id, children)
		{
			Selection = new TreeNodeSingleSelectionController<BuilderNodeBase>(container, this);
			Selection.PropertyChanged += sSelectionController_PropertyChanged;
			MessageReceived += sModel_MessageReceived;
			CommandNavigateNext = container.Factory.Create<CalvaTia.Builder.Commands.CommandBuilderNavigate>(container, this, CalvaTia.Builder.Commands.CommandBuilderNavigate.Direction.Next);
			CommandNavigatePrevious = container.Factory.Create<CalvaTia.Builder.Commands.CommandBuilderNavigate>(container, this, CalvaTia.Builder.Commands.CommandBuilderNavigate.Direction.Previous);
		}

		private void sModel_MessageReceived(object sender, TreeNodeMessage e)
		{
			// Only this message type matters here, because whether the navigation commands can
			// execute depends on CanProceed, so they must be told to re-check.
			if (e is TreeNodeMessageCanProceedChanged)
			{
				CommandNavigateNext.NotifyCanExecuteChanged();
				CommandNavigatePrevious.NotifyCanExecuteChanged();
			}
		}

		private void sSelectionController_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{

			// Picks the first node in AllNodes order that is either the current selection or
			// cannot proceed. For example, selecting the fourth node while the second cannot
			// proceed moves the selection back to the second; if neither holds for any node, the
			// selection becomes null.
			Selection.Value = AllNodes().OfType<BuilderNodeBase>().FirstOrDefault(a => a.Equals( Selection.Value) || !a.CanProceed());
			if (Selection.Value.IsNotNull())
			{
				foreach (var node in Selection.Value.ThisAndAncestors().OfType<BuilderNodeBase>())
				{
					node.IsVisited.Value = true;
				}
			}
		}

		public TreeNodeSingleSelectionController<BuilderNodeBase> Selection
		{
			get { return selection; }
			set { selection = value; }
		}

		public CommandBase CommandNavigateNext
		{
			get { return commandNavigateNext; }
			set { commandNavigateNext = value; }
		}

		public CommandBase CommandNavigatePrevious
		{
			get { return commandNavigatePrevious; }
			set { commandNavigatePrevious = value; }
		}
	}
}
