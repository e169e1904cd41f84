using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// The topmost ancestor; a node without a parent is its own root.
		/// </summary>
		public TreeNode Root
		{
			get { return ThisAndAncestors().Last(); }
		}

		/// <summary>
		/// The positions of the nodes from the root down to this one, each among its parent's
		/// children; empty for the root itself.
		/// </summary>
		public IEnumerable<int> PathToThis()
		{
			return ThisAndAncestors().Reverse().Skip(1).Select(node => node.Parent.Children.IndexOf(node));
		}
	}
}
