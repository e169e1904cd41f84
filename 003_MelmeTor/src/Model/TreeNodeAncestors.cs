using System.Collections.Generic;

namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// The parents of this node, nearest first, without the node itself.
		/// </summary>
		public IEnumerable<TreeNode> Ancestors()
		{
			return PreviousParents();
		}
	}
}
