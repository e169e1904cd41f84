using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Patterns.Filtering;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// The document root of a task pane. It keeps every content node it was given in
    /// ChildrenNodes; of these, the ones the Filter lets through are shown, placed under grouping
    /// nodes by the Grouping.
    /// </summary>
    public class RootNode : TreeNode, IDocument
    {
        private readonly List<TreeNode> childrenNodes = new List<TreeNode>();

        /// <summary>
        /// False where the host cannot undo a task, so a processed task is not undone before it
        /// runs again.
        /// </summary>
        public static bool SupportsUndo { get; set; } = true;

        public RootNode() : this(Container.CreateTestContainer())
        {
        }

        public RootNode(Container container) : base(container)
        {
            TransactionCounter = new DocObj<int>(container, 0);
            SelectedNode = new DocObj<TreeNode>(container);
        }

        /// <summary>
        /// The node selected last, or null once it has left the tree.
        /// </summary>
        public DocObj<TreeNode> SelectedNode { get; private set; }

        public override void OnMessage(TreeNodeMessage message)
        {
            base.OnMessage(message);
            if (message is TreeNodeSelectedMessage)
            {
                SelectedNode.Value = message.Sender;
            }
            else if (message is TreeNodeRemovedMessage && SelectedNode.Value != null
                && (message as TreeNodeRemovedMessage).AllNodes.Any(node => ReferenceEquals(node, SelectedNode.Value)))
            {
                SelectedNode.Value = null;
            }
        }

        /// <summary>
        /// Every content node of the document, shown or not.
        /// </summary>
        public IEnumerable<TreeNode> ChildrenNodes
        {
            get { return childrenNodes; }
        }

        public IGrouper Grouping { get; set; }

        public ISequenceFilter<TreeNode> Filter { get; set; }

        /// <summary>
        /// Greater than zero while a batch of changes of the tree is under way.
        /// </summary>
        public DocObj<int> TransactionCounter { get; private set; }

        /// <summary>
        /// Set when the shapes of a task are highlighted with an animation before the task runs.
        /// </summary>
        public bool AnimateHighlighting { get; set; }

        /// <summary>
        /// Nodes already held are not added twice. The new nodes that pass the filter are shown at
        /// once.
        /// </summary>
        public virtual void AddChildNodes(IEnumerable<TreeNode> nodes)
        {
            var added = nodes.Where(node => !childrenNodes.Any(held => ReferenceEquals(held, node))).ToArray();
            childrenNodes.AddRange(added);

            var all = nodes.ToArray();
            var shown = Filter != null ? Filter.Filter(all).ToArray() : all;
            if (Grouping != null)
            {
                Grouping.AddNodeRange(shown, this);
            }
            else
            {
                foreach (var node in shown.Where(node => node.Parent != this))
                {
                    if (node.Parent != null)
                        node.Parent.RemoveNode(node);
                    AddNode(node);
                }
            }
        }

        public void AddChildNodes(params TreeNode[] nodes)
        {
            AddChildNodes((IEnumerable<TreeNode>)nodes);
        }

        /// <summary>
        /// Takes the nodes out of the document and drops the groups left empty.
        /// </summary>
        public virtual void RemoveChildNodes(IEnumerable<TreeNode> nodes)
        {
            var removed = nodes.ToArray();
            childrenNodes.RemoveAll(held => removed.Any(node => ReferenceEquals(held, node)));

            if (Grouping != null)
            {
                Grouping.RemoveNodeRange(removed, this);
                Grouping.RemoveEmptyGroupingNodes(this);
            }
            else
            {
                foreach (var node in removed.Where(node => node.Parent != null))
                    node.Parent.RemoveNode(node);
            }
        }

        public void RemoveChildNodes(params TreeNode[] nodes)
        {
            RemoveChildNodes((IEnumerable<TreeNode>)nodes);
        }

        /// <summary>
        /// Empties the document: the nodes shown and the content nodes held, so that a following
        /// check shows all it finds again.
        /// </summary>
        public new IEnumerable<TreeNode> ClearNode()
        {
            childrenNodes.Clear();
            return base.ClearNode();
        }

        /// <summary>
        /// The nodes from below the root down to node, the root left out; empty when node is not
        /// in this tree.
        /// </summary>
        public IEnumerable<TreeNode> PathTo(TreeNode node)
        {
            var path = node.DirectPreviousParents().TakeWhile(item => !ReferenceEquals(item, this)).Reverse().ToArray();
            return path.Length > 0 && ReferenceEquals(path[0].Parent, this) ? path : Enumerable.Empty<TreeNode>();
        }

        /// <summary>
        /// Expands every node along the path and selects its last node.
        /// </summary>
        public void ExpandAndSelect(IEnumerable<TreeNode> path)
        {
            var nodes = path.ToArray();
            if (nodes.Length == 0)
                return;

            foreach (var node in nodes.Take(nodes.Length - 1))
                node.IsExpanded.Value = true;
            nodes.Last().IsSelected.Value = true;
        }

        /// <summary>
        /// Undoes the task that was executed last, then calls after. Where undo is not supported,
        /// only after is called.
        /// </summary>
        public void UndoLastTask(Action after)
        {
            if (SupportsUndo)
            {
                var last = AllNodes().OfType<TreeNodeCommands>()
                    .SelectMany(node => node.Commands)
                    .OfType<CommandTaskBase>()
                    .FirstOrDefault(command => command.IsThisTaskExecuted != null && command.IsThisTaskExecuted.Value);
                if (last != null)
                    last.IsChecked = false;
            }

            after();
        }
    }
}
