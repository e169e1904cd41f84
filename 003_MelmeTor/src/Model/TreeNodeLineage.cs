using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// This node, then its parents, nearest first (DirectPreviousParents).
		/// </summary>
		public IEnumerable<TreeNode> ThisAndAncestors()
		{
			return DirectPreviousParents();
		}

		/// <summary>
		/// All nodes below this one, pre-order, without the node itself.
		/// </summary>
		public IEnumerable<TreeNode> AllDescendants()
		{
			return AllNodes().Skip(1);
		}

		/// <summary>
		/// Inserts the nodes in their order at the given child position (at the end when the
		/// position is past it).
		/// </summary>
		public void AddNodeRange(IEnumerable<TreeNode> nodes, int index)
		{
			var added = nodes.ToArray();
			var position = System.Math.Min(System.Math.Max(index, 0), Children.Count);
			foreach (var node in added)
				Children.Insert(position++, node);

			if (added.Length > 0)
				OnMessage(new TreeNodeAddedMessage(this, added));
		}

		/// <summary>
		/// Number of parents: 0 for a root.
		/// </summary>
		public int Depth
		{
			get { return PreviousParents().Count(); }
		}
	}
}
