using System;
using System.Collections.Generic;

namespace MelmeTor.Model
{
	public partial class TreeNode : ModelBase
	{
		#region Iterators

		/// <summary>
		/// Alls the nodes.
		/// </summary>
		/// <returns>The nodes.</returns>
		public IEnumerable<TreeNode> AllNodes()
		{
			// Pre-order: each node comes before all of its descendants.
			yield return this;
			foreach (TreeNode item in Children)
			{
				foreach (TreeNode subItem in item.AllNodes())
				{
					yield return subItem;
				}
			}
		}
		/// <summary>
		/// Alls the nodes.
		/// </summary>
		/// <returns>The nodes.</returns>
		/// <param name="func">Func.</param>
		public IEnumerable<TreeNode> AllNodes(Func<TreeNode, bool> func)
		{
			yield return this;
			// The node is returned even when func rejects it. func only decides whether its
			// children are visited.
			if (func(this))
			{
				foreach (TreeNode item in Children)
				{
					foreach (TreeNode allNode in item.AllNodes(func))
					{
						yield return allNode;
					}
				}
			}
		}
		/// <summary>
		/// Previouss the parents.
		/// </summary>
		/// <returns>The parents.</returns>
		public IEnumerable<TreeNode> PreviousParents()
		{
			// This node is left out, and the nearest parent comes first.
			for (TreeNode parent = Parent; parent != null; parent = parent.Parent)
			{
				yield return parent;
			}
		}
		/// <summary>
		/// Directs the previouss parents.
		/// </summary>
		/// <returns>The previouss parents.</returns>
		public IEnumerable<TreeNode> DirectPreviousParents()
		{
			// Same as PreviousParents but starts with this node.
			for (TreeNode item = this; item != null; item = item.Parent)
			{
				yield return item;
			}
		}
		/// <summary>
		/// Paths the indexes.
		/// </summary>
		/// <returns>The indexes.</returns>
		/// <param name="treeNode">Tree node.</param>
		public IEnumerable<int> PathIndexes(TreeNode treeNode)
		{
			TreeNode item = treeNode;
			// Indexes come deepest first, so reverse them for a root-to-node path. treeNode equal
			// to this yields nothing. The walk stops at this or at a root.
			while (!ReferenceEquals(item, this) && item.Parent != null)
			{
				yield return item.Parent.Children.IndexOf(item);
				item = item.Parent;
			}
		}
		#endregion
	}
}
