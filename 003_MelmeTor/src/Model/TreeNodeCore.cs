using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MelmeTor.Serialization.Xml;

namespace MelmeTor.Model
{
	/// <summary>
	/// A node of a model tree. Children keeps each child's Parent up to date, however a child is
	/// added or removed. AddNode, RemoveNode and their range forms also send the matching
	/// TreeNode messages, which travel from this node up to the root.
	/// </summary>
	public partial class TreeNode
	{
		public TreeNode(Container container)
			: base(container)
		{
			Children = new TreeNodeCollection(this);
			IsSelected = new DocObj<bool>(container, false);
			IsSelected.PropertyChanged += (sender, e) => OnMessage(IsSelected.Value ? new TreeNodeSelectedMessage(this) : (TreeNodeMessage)new TreeNodeDeselectedMessage(this));
			IsExpanded = new DocObj<bool>(container, false);
		}

		public TreeNode(Container container, IEnumerable<TreeNode> nodes)
			: this(container)
		{
			AddNodeRange(nodes);
		}

		public TreeNode Parent { get; private set; }

		[SerializeElements]
		public ObservableCollection<TreeNode> Children { get; private set; }

		public DocObj<bool> IsSelected { get; set; }
		public DocObj<bool> IsExpanded { get; set; }

		/// <summary>
		/// Raised for every message that reaches this node, its own and those of its descendants.
		/// </summary>
		public event EventHandler<TreeNodeMessage> MessageReceived;

		/// <summary>
		/// Raises MessageReceived and hands the message on to the parent. Overrides must call the
		/// base method, or the message stops here.
		/// </summary>
		public virtual void OnMessage(TreeNodeMessage message)
		{
			var handler = MessageReceived;
			if (handler != null)
				handler(this, message);

			if (Parent != null)
				Parent.OnMessage(message);
		}

		/// <summary>
		/// Sets the container this node works in and resolves the node's dependencies from it
		/// (Components.ResolveDependencies runs this for each component before Init).
		/// </summary>
		public void AttachParent(Container container)
		{
			Container = container;
			container.ResolveDependencies(this);
		}

		public void AddNode(TreeNode node)
		{
			AddNodeRange(new[] { node });
		}

		public void AddNodeRange(IEnumerable<TreeNode> nodes)
		{
			var added = nodes.ToArray();
			foreach (var node in added)
				Children.Add(node);

			if (added.Length > 0)
				OnMessage(new TreeNodeAddedMessage(this, added));
		}

		public void RemoveNode(TreeNode node)
		{
			RemoveNodeRange(new[] { node });
		}

		/// <summary>
		/// Nodes that are not children of this node are left out, and no message names them.
		/// </summary>
		public void RemoveNodeRange(IEnumerable<TreeNode> nodes)
		{
			var removed = nodes.Where(node => Children.Contains(node)).ToArray();
			if (removed.Length == 0)
				return;

			OnMessage(new TreeNodeBeforeRemovedMessage(this, removed));
			foreach (var node in removed)
				Children.Remove(node);
			OnMessage(new TreeNodeRemovedMessage(this, removed));
		}

		/// <summary>
		/// As RemoveNodeRange, but a child goes only for the very same object, not for one that
		/// is merely equal to it.
		/// </summary>
		public void RemoveNodeRangeRef(IEnumerable<TreeNode> nodes)
		{
			var removed = nodes.Where(node => Children.Any(child => ReferenceEquals(child, node))).ToArray();
			if (removed.Length == 0)
				return;

			OnMessage(new TreeNodeBeforeRemovedMessage(this, removed));
			foreach (var node in removed)
			{
				for (var i = Children.Count - 1; i >= 0; i--)
				{
					if (ReferenceEquals(Children[i], node))
						Children.RemoveAt(i);
				}
			}
			OnMessage(new TreeNodeRemovedMessage(this, removed));
		}

		/// <summary>
		/// Removes all children and returns them, in their former order.
		/// </summary>
		public IEnumerable<TreeNode> ClearNode()
		{
			var children = Children.ToArray();
			RemoveNodeRange(children);
			return children;
		}

		public IEnumerable<T> ChildrenOfType<T>()
		{
			return Children.OfType<T>();
		}

		/// <summary>
		/// The nearest ancestor of type T, or null.
		/// </summary>
		public T ParentOfType<T>() where T : class
		{
			return PreviousParents().OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// This node when it is a T, else its nearest ancestor of type T, or null.
		/// </summary>
		public T ThisOrParentOfType<T>() where T : class
		{
			return DirectPreviousParents().OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// All descendants in pre-order, without this node.
		/// </summary>
		public IEnumerable<TreeNode> AllChildren()
		{
			return AllNodes().Skip(1);
		}

		/// <summary>
		/// The next child of the same parent, or null for the last child and for a root.
		/// </summary>
		public TreeNode Sibling()
		{
			if (Parent == null)
				return null;

			var index = Parent.Children.IndexOf(this);
			return index + 1 < Parent.Children.Count ? Parent.Children[index + 1] : null;
		}

		/// <summary>
		/// The first node after this one, in pre-order over the whole tree, that matches
		/// predicate; null when there is none.
		/// </summary>
		public TreeNode NextWhere(Func<TreeNode, bool> predicate)
		{
			var root = DirectPreviousParents().Last();
			return root.AllNodes().SkipWhile(node => !ReferenceEquals(node, this)).Skip(1).FirstOrDefault(predicate);
		}

		/// <summary>
		/// Keeps Parent of the items pointing at the owner.
		/// </summary>
		class TreeNodeCollection : ObservableCollection<TreeNode>
		{
			readonly TreeNode _owner;

			public TreeNodeCollection(TreeNode owner)
			{
				_owner = owner;
			}

			protected override void InsertItem(int index, TreeNode item)
			{
				item.Parent = _owner;
				base.InsertItem(_owner.SortedIndex(item, index), item);
				NotifyAdded(item, _owner.Document);
			}

			protected override void SetItem(int index, TreeNode item)
			{
				var root = _owner.Document;
				var old = this[index];
				NotifyBeforeRemoved(old, root);
				Release(old);
				item.Parent = _owner;
				base.SetItem(index, item);
				NotifyRemoved(old, root);
				NotifyAdded(item, root);
			}

			protected override void RemoveItem(int index)
			{
				var root = _owner.Document;
				var old = this[index];
				NotifyBeforeRemoved(old, root);
				Release(old);
				base.RemoveItem(index);
				NotifyRemoved(old, root);
			}

			protected override void ClearItems()
			{
				var root = _owner.Document;
				var old = this.ToArray();
				foreach (var item in old)
					NotifyBeforeRemoved(item, root);
				foreach (var item in old)
					Release(item);
				base.ClearItems();
				foreach (var item in old)
					NotifyRemoved(item, root);
			}

			void Release(TreeNode item)
			{
				if (ReferenceEquals(item.Parent, _owner))
					item.Parent = null;
			}
		}
	}
}
