using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Model
{
	/// <summary>
	/// A node belongs to a document while this node or one of its ancestors is an IDocument.
	/// Children that join or leave a document hear of it through OnAfterAddedToDocument and
	/// OnAfterRemovedFromDocument, each node of the moved subtree once.
	/// </summary>
	public partial class TreeNode
	{
		static readonly Dictionary<Type, Type> ChildTypes = new Dictionary<Type, Type>();

		/// <summary>
		/// Records the type of the children that nodes of nodeType hold.
		/// </summary>
		protected static void SetChildType(Type nodeType, Type childType)
		{
			lock (ChildTypes)
				ChildTypes[nodeType] = childType;
		}

		/// <summary>
		/// The root of the document this node is part of, or null.
		/// </summary>
		public TreeNode Document
		{
			get { return DirectPreviousParents().FirstOrDefault(node => node is IDocument); }
		}

		public bool HasDocument
		{
			get { return Document != null; }
		}

		DocObj<bool> _isDeleting;

		/// <summary>
		/// Set while a removal of this node is pending.
		/// </summary>
		public DocObj<bool> IsDeleting
		{
			get { return _isDeleting ?? (_isDeleting = new DocObj<bool>(Container, false)); }
		}

		IComparer<TreeNode> _sortingComparer;

		/// <summary>
		/// When set, children are kept in the order it gives; a new child goes after the children
		/// that compare equal to it.
		/// </summary>
		public IComparer<TreeNode> SortingComparer
		{
			get { return _sortingComparer; }
			set
			{
				_sortingComparer = value;
				if (value == null)
					return;
				var sorted = Children.OrderBy(child => child, value).ToArray();
				for (var i = 0; i < sorted.Length; i++)
				{
					var index = Children.IndexOf(sorted[i]);
					if (index != i)
						Children.Move(index, i);
				}
			}
		}

		/// <summary>
		/// True when the very object is a child of this node.
		/// </summary>
		public bool ContainsRef(TreeNode node)
		{
			return Children.Any(child => ReferenceEquals(child, node));
		}

		/// <summary>
		/// Called on each node of a subtree that has just joined the document of root. A plain
		/// node keeps nothing that depends on its document; derived nodes override this.
		/// </summary>
		protected virtual void OnAfterAddedToDocument(TreeNode root)
		{
		}

		/// <summary>
		/// Called on each node of a subtree that has just left the document of root.
		/// </summary>
		protected virtual void OnAfterRemovedFromDocument(TreeNode root)
		{
		}

		int SortedIndex(TreeNode item, int index)
		{
			if (_sortingComparer == null)
				return index;
			var i = 0;
			while (i < Children.Count && _sortingComparer.Compare(Children[i], item) <= 0)
				i++;
			return i;
		}

		static void NotifyAdded(TreeNode node, TreeNode root)
		{
			if (root == null)
				return;
			foreach (var item in node.AllNodes().ToArray())
				item.OnAfterAddedToDocument(root);
		}

		static void NotifyRemoved(TreeNode node, TreeNode root)
		{
			if (root == null)
				return;
			foreach (var item in node.AllNodes().ToArray())
				item.OnAfterRemovedFromDocument(root);
		}
	}
}
