/*
 * Forms the root of the proofing warning tree, and arranges its child output nodes according to a
 * grouping type kept in preferences. The current grouping type selects one grouper from a table;
 * changing the type, through the grouping commands or directly, regroups the whole tree. When the
 * warning-level filter predicate changes, or hidden items are toggled, only the nodes whose
 * membership changed are added or removed. Both of these paths end by rebuilding the LevelUpNode,
 * which is placed after the last child when warnings at a higher level exist. Nodes that become
 * invisible are removed after a short delay while Animated is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Warnings;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using MelmeTor.Patterns.Filtering;
using MelmeTor.Threading;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Proofing.Nodes
{
    public class RootNode: Common.Nodes.RootNode
	{
		private ICommand commandGroupingNone;
		private ICommand commandGroupingBySlide;
		private ICommand commandGroupingByCheck;
		private ICommand commandGroupingTool;
		private CommandOnOff commandShowHidden;

		static RootNode()
		{
			// Registers OutputNode as the child type of this root class, once for the type.
			SetChildType(typeof (RootNode), typeof(OutputNode));
		}
		


		public RootNode()
		{
		}

		public RootNode(Container container) : base(container)
		{
			// The grouping type is stored under the preference key "GroupingType", with Slide as
			// the stored default.
			GroupingType = new DocObj<GroupingType>(Container, new BackingStorePreferencesEnum<GroupingType>(container, "GroupingType", CalvaTia.Proofing.Warnings.GroupingType.Slide));
			Filter = Container.Factory.Create<WarningLevelFilter>(container, GroupingType);
			WarningLevelFilter.PredicateChanged += RootWarningLevelFilterPredicateChanged;
			// Slide and Category grouping leave out tool warnings, while Tools uses slide grouping
			// that keeps only tool warnings; None groups nothing.
			Groupers = new Dictionary<Warnings.GroupingType, IGrouper>
			           	{
			           		{ Warnings.GroupingType.None, new GrouperNone() },
			           		{ Warnings.GroupingType.Slide, new GrouperSlide(container, new FilterFunc<TreeNode>(ExcludeTools)) },
			           		{ Warnings.GroupingType.Category, new WarningGroupingByCategory(container, new FilterFunc<TreeNode>(ExcludeTools)) },
							{ Warnings.GroupingType.Tools, new GrouperSlide(container, new FilterFunc<TreeNode>(IncludeTools)) } 
			           	};
			
			var proofing = Container.ComponentByType<Proofing>();
			
			// A default grouping of Persistent keeps the value loaded from preferences, and any
			// other default overwrites it.
			if (proofing.DefaultGroupingType.ValueT != Warnings.GroupingType.Persistent)
			{
				GroupingType.Value = proofing.DefaultGroupingType.ValueT;
			}
			
			// Attached after the default is applied; subscribing groups the tree once with it.
			GroupingType.PropertyChangedInit += GroupingTypeOnPropertyChangedInit;
			// Each grouping command only sets GroupingType.Value, and the change handler then
			// regroups the tree.
			CommandGroupingNone = Container.Factory.CreateCallback(Container, () => { GroupingType.Value = Warnings.GroupingType.None;}, new LocalizedText("Niet groeperen"));
			CommandGroupingBySlide = Container.Factory.CreateCallback(Container, () => { GroupingType.Value = Warnings.GroupingType.Slide;}, new LocalizedText("Groepeer op dia door toevoegen verborgen items"));
			CommandGroupingByCheck = Container.Factory.CreateCallback(Container, () => { GroupingType.Value = Warnings.GroupingType.Category; }, new LocalizedText("Groepeer op controle door toevoegen verborgen items"));
			CommandGroupingTool = Container.Factory.CreateCallback(Container, () => { GroupingType.Value = Warnings.GroupingType.Tools; }, new LocalizedText("Toon alleen basificiteiten"));
			// The on/off state is read from the filter's ShowHidden flag; switching it writes the
			// flag and refilters the tree.
			CommandShowHidden = Container.Factory.CreateOnOff(Container, () => WarningLevelFilter.ShowHidden.Value, state => { RootShowHidden(state); }, new LocalizedText("Toon alle controles"));
			Animated = true;
		}

		/// <summary>
		/// After the base adds the nodes, the level-up node is rebuilt so it stays last, and the
		/// first warning gets focus if nothing is selected yet.
		/// </summary>
		public override void AddChildNodes(IEnumerable<TreeNode> nodes)
		{
			base.AddChildNodes(nodes);
			UpdateLevelUpNode();

			if (!HasSelectedItem())
			{
				FocusFirstItem();
			}
		}

		public bool IncludeTools(TreeNode node)
		{
			// True only for warning nodes whose check is configured as a tool; it is used by the
			// Tools grouper.
			return node is WarningNode && (node as WarningNode).CheckProcessor.Config.WarningType == WarningType.Tool;
		}

		public bool ExcludeTools(TreeNode node)
		{
			// The complement of IncludeTools: any non-warning node passes, and so does any warning
			// that is not a tool.
			return !(node is WarningNode) || (node as WarningNode).CheckProcessor.Config.WarningType != WarningType.Tool;
		}


		public IEnumerable<TreeNode> AllContent
		{
			get { return ChildrenNodes; }
		}
		
		
		public ICommand CommandGroupingNone
		{
			get { return commandGroupingNone; }
			private set { commandGroupingNone = value; }
		}
		public ICommand CommandGroupingBySlide
		{
			get { return commandGroupingBySlide; }
			private set { commandGroupingBySlide = value; }
		}
		public ICommand CommandGroupingByCheck
		{
			get { return commandGroupingByCheck; }
			private set { commandGroupingByCheck = value; }
		}
		public ICommand CommandGroupingTool
		{
			get { return commandGroupingTool; }
			private set { commandGroupingTool = value; }
		}
		
		public CommandOnOff CommandShowHidden
		{
			get { return commandShowHidden; }
			private set { commandShowHidden = value; }
		}
		
		

		/// <summary>
		/// Runs the regroup inside one document transaction and with grouping-node updates blocked
		/// until both scopes are disposed.
		/// </summary>
		private void GroupingTypeOnPropertyChangedInit(object sender, PropertyChangedEventArgs e)
		{
			using (DocFactory.CreateTransaction(TransactionCounter))
			using (GroupingNode.CreateUpdateBlocker(this))
			{
				Regroup();
			}
		}

		private void RootWarningLevelFilterPredicateChanged(object sender, EventArgs eventArgs)
		{
			using (DocFactory.CreateTransaction(TransactionCounter))
			using (GroupingNode.CreateUpdateBlocker(this))
			{
				UpdateFilter();
			}
		}

		/// <summary>
		/// The flat child list is captured before teardown, so the same nodes can be handed to the
		/// new grouper.
		/// </summary>
		private void Regroup()
		{
			TreeNode selectedNode = null;
			var nodes = ChildrenNodes.ToArray();
			if (Utils.IsNotNull(Grouping))
			{
				// The selected node is deselected before the tree is cleared, then reselected
				// through its new path afterwards.
				selectedNode = nodes.FirstOrDefault(n => n.IsSelected.Value);

				if (selectedNode != null)
				{
					selectedNode.IsSelected.Value = false;
				}

				ClearNode();
				foreach (var node in nodes)
				{
					// Each node is detached from any grouping parent, so the new grouper can
					// attach it afresh.
					if (node.Parent != null)
					{
						node.Parent.RemoveNode(node);
					}
				}
				Grouping = null;
				SortingComparer = null;
			}

			// The grouper is looked up by the current grouping type, and its comparer becomes the
			// sort order of the tree.
			Grouping = Groupers[GroupingType.Value];

			if (Utils.IsNotNull(Grouping))
			{
				SortingComparer = Grouping.SortingComparer;
			}

			if (Utils.IsNotNull(ChildrenNodes))
			{
				AddChildNodes(nodes);
			}

			// With Category grouping the previous selection is not restored.
			if (GroupingType.Value != Warnings.GroupingType.Category)
			{
				if (selectedNode != null)
				{
					ExpandAndSelect(PathTo(selectedNode));
				}
			}

			UpdateLevelUpNode();
		}

		private void UpdateFilter()
		{
			// The nodes that Filter returns are the ones that should be displayed: those without a
			// document yet get added, and displayed nodes missing from that set get removed.
			var hidden = Filter.Filter(ChildrenNodes).ToHashSet();
			var shown = ChildrenNodes.Where(n => n.HasDocument).ToArray();
			var unshown = hidden
				.Where(n => !n.HasDocument)
				.ToArray();
			var obsolete = shown
				.Where(n => !hidden.Contains(n))
				.ToArray();

			Grouping.AddNodeRange(unshown, this);
			Grouping.RemoveNodeRange(obsolete, this);
			// Groups left empty by the removals are dropped afterwards.
			Grouping.RemoveEmptyGroupingNodes(this);

			UpdateLevelUpNode();
		}

		private void RootShowHidden(bool state)
		{
			WarningLevelFilter.ShowHidden.Value = state;
			UpdateFilter();
		}

		/// <summary>
		/// Any previous level-up node is deselected, detached and discarded, so there is at most
		/// one at a time.
		/// </summary>
		public void UpdateLevelUpNode()
		{
			if (Utils.IsNotNull(LevelUpNode))
			{
				if (LevelUpNode.IsSelected.Value)
				{
					LevelUpNode.IsSelected.Value = false;
				}


				if (Utils.IsNotNull(LevelUpNode.Parent))
				{
					LevelUpNode.Parent.RemoveNode(LevelUpNode);
				}

				LevelUpNode = null;
			}

			if (WarningLevelFilter.Level.ValueT < WarningLevels.Level5)
			{
				var nextLevel = WarningLevelFilter.Level.Value;
				var hiddenCount = 0;

				// Example: at level 1, the first pass counts warnings at level 2 or lower and
				// moves nextLevel to 2; if that count is zero, the second pass counts warnings at
				// level 3 or lower and moves nextLevel to 3, where the loop stops.
				while (hiddenCount == 0 && nextLevel < 3)
				{
					hiddenCount = ChildrenNodes.OfType<WarningNode>().Count(o => o.CheckProcessor.ProductContext.WarningLevel <= nextLevel + 1);
					nextLevel++;
				}

				// No level-up node is shown under Tools grouping, and none is shown when the count
				// is still zero.
				if (hiddenCount > 0 && GroupingType.Value != Warnings.GroupingType.Tools)
				{
					LevelUpNode = new LevelUpNode(Container, WarningLevelFilter.Level.Value + 1, nextLevel + 1, hiddenCount);
					// Inserting at Children.Count puts the node after every existing child.
					AddNode(LevelUpNode, Children.Count);
				}
			}
		}
		
		
		private bool HasSelectedItem()
		{
			return AllNodes().Any(n => n.IsSelected.Value);
		}

		private void FocusFirstItem()
		{
			// Picks the first WarningNode among the nodes that AllNodes yields for the
			// expanded-node predicate, and expands and selects the path to it.
			var node = AllNodes(n => n.IsExpanded.Value).FirstOrDefault(n => n is WarningNode);
			if (node != null)
			{
				ExpandAndSelect(PathTo(node));
			}
		}


		public override void OnMessage(TreeNodeMessage message)
		{
			base.OnMessage(message);
			if (message is TreeNodeCommandBeforeExecutedMessage)
			{
				// After a hide command, selection moves to the next warning node following the
				// sender.
				if ((message as TreeNodeCommandExecutedMessage).Command is CommandTaskNodeHide)
				{
					// focus the next warning in the list
					var warning = message.Sender.NextWhere(node => { return node is WarningNode; });
					if (Utils.IsNotNull(warning))
					{
						warning.IsSelected.Value = true;
					}
				}
				else
				{
					var node = message.Sender;
					var parent = node.ParentOfType<WarningNode>();
					// Other commands select their sender unless an enclosing warning already
					// contains a selected node.
					if (Utils.IsNull(parent) || !parent.AllNodes().Any(n => n.IsSelected.Value))
					{
						node.IsSelected.Value = true;
					}
				}
			}
			else
			if (message is OutputNode.IsVisibleChangedMessage)
			{
				var output = (message as OutputNode.IsVisibleChangedMessage).Sender as OutputNode;
				// When an output becomes invisible and hidden items are not being shown, its
				// parent group is removed instead if the output is its only child and that parent
				// is not the root.
				if (!output.IsVisible.Value && !WarningLevelFilter.ShowHidden.Value)
				{
					var more = output.Parent;
					RemoveDelayed(more.Children.Count == 1 && more != this ? more : output);
				}
			}
		}
		

		public bool Animated { get; set; }
		
		public void RemoveDelayed(TreeNode node)
		{
			// The IsDeleting flag keeps the same node from being scheduled for removal twice.
			if (node.IsDeleting.Value)
			{
				return;
			}
			node.IsDeleting.Value = true;
			InvokeDelayed(() => node.Parent.RemoveNode(node));
		}

		public void InvokeDelayed(Action action)
		{
			if (Animated)
			{
				// When animated, the action runs once after 300 milliseconds; otherwise it runs
				// immediately on the calling thread.
				TimerUtils.Once(new TimeSpan(0, 0, 0, 0, 300), action, Execute.Mode.Auto);
			}
			else
			{
				action.Invoke();
			}
		}

		public DocObj<GroupingType> GroupingType { get; private set; }
		
		private Dictionary<Warnings.GroupingType, IGrouper> Groupers { get; set; }

		public ISequenceFilter<Slide> CheckSlideFilter { get; set; }

		public LevelUpNode LevelUpNode { get; set; }
		
		public WarningLevelFilter WarningLevelFilter
		{
			get { return Filter as WarningLevelFilter; }
		}

		/// <summary>
		/// Builds a chooser over the given grouping types and stores the chosen int under the key
		/// "GroupingType." followed by the name; the same key is used for the annotation title.
		/// </summary>
		public static DocObjChooser<Warnings.GroupingType> CreateChooser(Container container, string name, int defaultValue, params Warnings.GroupingType[] levels)
		{
			var key = typeof(Warnings.GroupingType).Name + "." + name;
			var chooser = new DocObjChooser<Warnings.GroupingType>(container, levels.Select(t => t.ToLocalizedKeyValue()).ToArray(), new BackingStorePreferences<int>(container, key, defaultValue));
			chooser.Annotation = new Annotation
									 {
									 	Title = new LocalizedText(key),
									 	Description = new LocalizedText(key + " is opgeslagen in het bestand Preferences.xml")
									 };
			return chooser;
		}
	}
}
