namespace CalvaTia.Common.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Models;
    using MelmeTor;
    using MelmeTor.Application.Localization;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Patterns;
    using Container = MelmeTor.Model.Container;

    /// <summary>
    /// An instance of this class represents a visual tree node, that is displayed in the tasks pane. The GroupingNode references a list containing TaskNodes
    /// and related CommandBase objects. All TaskNodes using the same CommandBase referring to the same placeholder are group together.
    /// </summary>
    /// <remarks>
    /// <para><b>Commands</b></para>
    /// <para>GroupingNodes can have up to four commands attached:</para>
    /// <para>a) At least one of the <see cref="CommandBase"/> objects in the collections <see cref="OutputNode.Commands"/> 
    /// or <see cref="OutputNode.Items"/> implements <see cref="ITaskCommand"/>. If true, an instance of <see cref="CommandGroup"/> is also added to 
    /// <see cref="OutputNode.Commands"/> referring to this GroupingNode.</para>
    /// <para>b) At least one TaskNode has a command of type <see cref="CommandTaskNodeHide"/>. If true, an instance of <see cref="CommandTaskNodeHide"/> is also added
    /// to <see cref="OutputNode.Commands"/> referring to this GroupingNode.</para>
    /// <para>The update of the commands is encapsulated. During the lifetime of an instance of <see cref="TreeNode.UpdateBlocker"/> these commands can be removed. </para>
    /// <para>Further derived GroupingNodes or TaskNodes can prevent the generation of these commands by making the respective properties 
    /// <see cref="GroupingSupportsExecuteAll"/> resp. <see cref="GroupingSupportsHideAll"/> return false.</para>
    /// <para><b>Title</b></para>
    /// <para>The GroupingNode can have an additional title. The widget displaying the GroupingNode also uses this title. The default visibility of the 
    /// title is off. It can be made permanently visible by setting the property <see cref="GroupingSupportsExecuteAll"/> to true. If there is no TaskNode associated with 
    /// the GroupingNode, the title should always by visible, to indicate that there is an empty group. </para>
    /// <para><b>State</b></para>
    /// <para>The state of the GroupingNode is the minimum of all associated TaskNodes. For example, if there is a TaskNode with the state New and a second
    /// TaskNode with the state Rejected, the GroupingNode reports the minimum state New. The visibility of the task icon must also be set ON.</para>
    /// <para><b>Phase</b></para>
    /// <para>The phase is only visible if at least one TaskNode has set the state to non-zero. If the first fond node has a phase other than 0, the phase of the 
    /// associated GroupingNodes will show the same phase. Otherwise the GroupingNode also has a zero phase.</para>
    /// </remarks>
    public class GroupingNode : OutputNode, IMatchable
    {
        private DocObj<LocalizedText> title;

        private bool groupingSupportsExecuteAll;

        private bool groupingSupportsHideAll;

        // This variable allows to disable some update functions. 
        // It enables the encapsulated update mechanism.
        private static bool isUpdatingBlocked = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingNode"/> class with a test container.
        /// </summary>
        public GroupingNode() : this(Container.CreateTestContainer())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingNode"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        public GroupingNode(Container container) : base(container)
        {
            this.State = new DocObj<TaskState>(container, TaskState.New);
            this.Phase = new DocObj<TaskPhase>(container, TaskPhase.None);
            this.Title = new DocObj<LocalizedText>(container, LocalizedText.Empty);
            this.SortingComparer = Singleton<ComparerTaskNode>.Instance;
            this.GroupingSupportsExecuteAll = true;
            this.GroupingSupportsHideAll = true;
            // The group's own State is registered for visual change notification; Phase and Title
            // are not added here.
            this.VisualStateNotifier.Add(this.State);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingNode"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        /// <param name="children">A list of child nodes under this node.</param>
        public GroupingNode(Container container, params OutputNode[] children) : this(container)
        {
            this.AddNodeRange(children);
        }

        /// <summary>
        /// Checks whether one of the child nodes matches the given node.
        /// </summary>
        /// <param name="other">The node to compare with.</param>
        /// <returns><c>True</c> if a matching child node was found.</returns>
        public bool IsMatching(TreeNode other)
        {
            return this.Children.OfType<IMatchable>()
                .Any(m => m.IsMatching(other));
        }

        /// <summary>
        /// The method updates the internal state and the commands of this node depending on the messages it receives.
        /// </summary>
        /// <param name="message">Specifies the message received by this node</param>
        public override void OnMessage(TreeNodeMessage message)
        {
            // The base handler runs first, so the child collection already reflects the add or
            // remove when titles, commands and state are recomputed below.
            base.OnMessage(message);

            // when a TaskNode is added or removed update the visual title of the GroupingNode
            if (message is TreeNodeAddedMessage || message is TreeNodeRemovedMessage)
            {
                if (!isUpdatingBlocked)
                {
                    // Title is refreshed for add and remove messages from any sender, including
                    // ones from deeper nodes, unlike the command updates below which require this
                    // node as sender.
                    this.UpdateTitle();
                }
            }

            // when a TaskNode is added, the required GroupingNodes are already there so 
            // only the respective commands are added ...
            if ((message is TreeNodeAddedMessage) &&
                ((message as TreeNodeAddedMessage).Sender == this))
            {
                if (!isUpdatingBlocked)
                {
                    this.UpdateGroupCommand();
                    this.UpdateHideAllCommand();
                    this.UpdateState();
                    this.UpdateReadState();
                }
            }

            // but when a task is removed, the last GroupingNode is not removed. therefore the commands must be removed ...
            else if ((message is TreeNodeRemovedMessage) &&
                ((message as TreeNodeRemovedMessage).Sender == this))
            {
                if (!isUpdatingBlocked)
                {                 
                    // Removal only drops group-level commands when no remaining task still offers
                    // the matching kind; nothing is added back here.
                    this.RemoveGroupCommand();
                    this.RemoveHideAllCommand();
                    this.UpdateState();
                    this.UpdateReadState();
                }
            }

            // also if the state of a child node changes ...
            else if ((message is StateChangedMessage))
            {
                // Any StateChangedMessage triggers a recompute regardless of sender, and this path
                // ignores the update blocker.
                this.UpdateState();
            }

            // update the phase when a child's phase changes
            else if ((message is PhaseChangedMessage) && ((message as PhaseChangedMessage).Sender.Parent == this))
            {
                // Phase is only recomputed for direct children; a phase change further down the
                // tree is ignored here.
                this.UpdatePhase();
            }

            // when the read state of the node changes
            else if (message is ReadStateChangedMessage)
            {
                // Like state, the read state is recomputed for every such message, including the
                // one this node raises itself when its own ReadState changes.
                this.UpdateReadState();
            }
        }

        private void UpdateGroupCommand()
        {
            if (this.GroupingSupportsExecuteAll)
            {
                // if there is not allready a group command ...
                if (!this.Commands.Any(c => c is ITaskCommand))
                {
                    // check if the sub notes do exectue commands and if yes 
                    // take the first suitable command and create an instance ...
                    var commands = this.TaskNodes.SelectMany(tn => tn.AllCommands()).OfType<ITaskCommand>();

                    if (commands.Any())
                    {
                        // The group command is created by the task command itself, so the group's
                        // command type follows whatever the first task supplies.
                        this.AddCommand((CommandBase)commands.First().CreateGroupCommand(this));
                    }
                }
            }
        }

        private void UpdateHideAllCommand()
        {
            if (this.GroupingSupportsHideAll)
            {
                // are any hide all commands left?
                if (!this.Commands.Any(c => c is CommandTaskNodeHide))
                {
                    // check if the sub notes use hide commands and if yes 
                    // create an instance ...
                    var commands = this.TaskNodes.SelectMany(tn => tn.AllCommands()).OfType<CommandTaskNodeHide>();

                    if (commands.Any())
                    {
                        // The hide-all command targets this GroupingNode rather than a single
                        // task.
                        this.AddCommand(this.Container.Factory.Create<CommandTaskNodeHide>(this.Container, this, CommandCaptions.HideAll(), false));
                    }
                }
            }
        }

        private void RemoveGroupCommand()
        {
            if (this.GroupingSupportsExecuteAll)
            {
                // check if there is a group command ...
                if (this.Commands.Any(c => c is ITaskCommand))
                {
                    // check if the exiting sub nodes don't use commands anymore ...
                    var commands = this.TaskNodes.SelectMany(tn => tn.AllCommands()).OfType<ITaskCommand>();

                    if (!commands.Any())
                    {
                        // Cast to CommandBase is needed because RemoveCommandRange takes commands,
                        // while the filter is by interface.
                        this.RemoveCommandRange(this.Commands.OfType<ITaskCommand>().Cast<CommandBase>().ToArray());
                    }
                }
            }
        }

        private void RemoveHideAllCommand()
        {
            if (this.GroupingSupportsHideAll)
            {
                // check if there is still a hide command
                if (this.Commands.Any(c => c is CommandTaskNodeHide))
                {
                    // check if the exiting sub nodes don't use commands anymore ...
                    var commands = this.TaskNodes.SelectMany(tn => tn.AllCommands()).OfType<CommandTaskNodeHide>();

                    if (!commands.Any())
                    {
                        this.RemoveCommandRange(this.Commands.OfType<CommandTaskNodeHide>().ToArray());
                    }
                }
            }
        }

        private void UpdateState()
        {
            // With no task carrying an ITaskCommand the previous State value is kept, so an
            // emptied group does not reset to New.
            if (this.TaskNodesWithCommands.Any())
            {
                // The minimum uses the enum order of TaskState; e.g. tasks New and Rejected give
                // New if New is the lower value. Tasks without an ITaskCommand do not count.
                this.State.Value = this.TaskNodesWithCommands.Min(t => t.State.Value);
            }
        }

        private void UpdatePhase()
        {
            // Takes the phase of the first task in tree order that has one, not the highest; with
            // none the group falls back to TaskPhase.None.
            var taskWithPhase = this.TaskNodes.FirstOrDefault(node => node.Phase.Value != TaskPhase.None);
            this.Phase.Value = Utils.IsNotNull(taskWithPhase) ? taskWithPhase.Phase.Value : TaskPhase.None;
        }

        private void UpdateReadState()
        {
            // are there any childs that are unread?
            this.ReadState.Value = (this.TaskNodes.Any(node => node.ReadState.Value == Nodes.ReadState.Unread) ? Nodes.ReadState.Unread : Nodes.ReadState.Read);
        }

        private IEnumerable<TaskState> CollectStates(IEnumerable<TaskNode> nodes)
        {
            return nodes.Select(node => node.State.Value);
        }

        /// <summary>
        /// All TaskNodes found in the tree that have at least one command assigned.
        /// </summary>
        public IEnumerable<TaskNode> TaskNodesWithCommands
        {
            // Only ITaskCommand counts; tasks with hide or goto commands alone are left out of the
            // state minimum.
            get { return this.TaskNodes.Where(node => (node.Commands != null) && node.Commands.Any(command => command is ITaskCommand)); }
        }

        /// <summary>
        /// All TaskNodes found in the tree.
        /// </summary>
        public IEnumerable<TaskNode> TaskNodes
        {
            // Recursive: includes TaskNodes at any depth below, not only direct children.
            get { return this.AllNodes().OfType<TaskNode>(); }
        }

        /// <summary>
        /// The title of the TaskTree.
        /// </summary>
        public DocObj<LocalizedText> Title
        {
            get { return this.title; }
            private set { this.title = value; }
        }

        /// <summary>
        /// Updates the value of the title according to the state of the child nodes.
        /// </summary>
        public virtual void UpdateTitle()
        {
        }

        /// <summary>
        /// Specifies if the GroupingNode should support a CommandGroup command. The presentation, page, layout and new slide groupings don't support thos command.
        /// </summary>
        public bool GroupingSupportsExecuteAll
        {
            get { return this.groupingSupportsExecuteAll; }
            set { this.groupingSupportsExecuteAll = value; }
        }

        /// <summary>
        /// Specifies if the GroupingNode should support a CommandGroup command. The grouping page, layout and new slide don't support this command.
        /// </summary>
        public bool GroupingSupportsHideAll
        {
            get { return this.groupingSupportsHideAll; }
            set { this.groupingSupportsHideAll = value; }
        }

        /// <summary>
        /// Specifies the text displayed as tool tips for all derived tasks in the NodeTree.
        /// </summary>
        public virtual LocalizedText ToolTip
        {
            // Only subclasses provide a tooltip; reading it on the base type throws.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Creates an instance of an <see cref="IDisposable"/> class to subscribe changes within a tree structure. Use this method with a using statement to wrap code that changes many times the content of
        /// the tree. Without using this function the methods <see cref="GroupingNode.UpdateTitle"/> resp. <see cref="UpdateGroupCommand"/> resp. <see cref="UpdateHideAllCommand"/> could be called unnetired.
        /// In the method background if the dispose occurs the last time these methods are called. Watch out: All subscribed virtual <see cref="GroupingNode.UpdateTitle"/> functions are no longer 
        /// overwriteable - all will be called.
        /// </summary>
        /// <param name="root">Specifies the root of the tree structure</param>
        /// <returns>Specifies the <see cref="IDisposable"/> instance.</returns>
        public static IDisposable CreateUpdateBlocker(TreeNode root)
        {
            // Intended for a using block; the caller must dispose it, or updates stay off for all
            // groups.
            return new UpdateBlocker(root);
        }

        /// <summary>
        /// The UpdateBlocker Helper class to encapsulate the update mechanism.
        /// </summary>
        private class UpdateBlocker : IDisposable
        {
            private TreeNode root;

            public UpdateBlocker(TreeNode r)
            {
                this.Root = r;
                // Set at construction, so updates stop as soon as the blocker exists.
                isUpdatingBlocked = true;
            }

            private TreeNode Root
            {
                get { return this.root; }
                set { this.root = value; }
            }

            public void Dispose()
            {
                // The flag is cleared before the replay so the catch-up calls below are not
                // themselves suppressed.
                isUpdatingBlocked = false;

                foreach (var groupNode in this.Root.AllNodes().OfType<GroupingNode>())
                {
                    // Every GroupingNode under the root is brought up to date in one pass. Update
                    // and remove calls both run because during the block adds and removes may both
                    // have been skipped; each guard checks current tasks, so the pair yields
                    // exactly the commands the tasks now need.
                    groupNode.UpdateTitle();
                    groupNode.UpdateGroupCommand();
                    groupNode.UpdateHideAllCommand();
                    groupNode.RemoveGroupCommand();
                    groupNode.RemoveHideAllCommand();
                    groupNode.UpdateState();
                    groupNode.UpdateReadState();
                }
            }
        }

        /// <summary>
        /// This class provides the <see cref="IIndicatorFactory"/> implementation for elementary shapes.
        /// </summary>
        public class IndicatorFactoryGroupingNode : Singleton<IndicatorFactoryGroupingNode>, IIndicatorFactory
        {
            /// <summary>
            /// Creates an Indicator for a <see cref="OutputNode"/> recursively.
            /// </summary>
            /// <param name="node">The <see cref="OutputNode"/> to convert to an Indicator.</param>
            /// <returns>An indicator of type <see cref="ScreenIndicator"/> is returned.</returns>
            public IEnumerable<ScreenIndicator> Create(OutputNode node)
            {
                // Covers all descendants, not only direct children, so each OutputNode below
                // contributes its own indicators once through its factory.
                return node.AllChildren().OfType<OutputNode>().SelectMany(n => n.CreateIndicators());
            }
        }
    }
}
